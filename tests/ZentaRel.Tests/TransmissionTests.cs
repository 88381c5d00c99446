/*
 * Checks uploading a captured package and fetching what the host filed, asked for by identifier
 * and reference. An update-and-transmit files the package under its reference with the new static
 * record, while a plain transmit keeps the captured names. It also checks refusals for a wrong
 * size and with nobody signed on, and that demo mode files nothing. Finally, it checks that an
 * uploaded package whose identifier is a user ID becomes a downloadable user profile that allows
 * offline sign-on.
 */
using System;
using Xunit;

namespace ZentaRel.Tests
{
	public class TransmissionTests
	{
		[Fact]
		public unsafe void UpdatedUploadIsFiledUnderItsReferenceWithItsNewNames()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(client, "7001015009084", "Bongani", "Khumalo");
			int size = TestData.PackageSize(package);
			int code;
			fixed (byte* renamed = ManagedClass.RawSerializeEx(TestData.StaticInfo("7001015009084", "Bongani Peter", "Mthembu")))
			fixed (byte* identifier = TestData.Ascii("7001015009084"), subUser = TestData.Ascii(""))
			{
				// The renamed record replaces the captured names, as the result for 2001 shows.
				Assert.Equal(0, client.GALTEMEXUpdateAndTransmitOfflineDataPackagePS(2001, 7, 9, (byte*)package, size, 1, 2, 3, 4, renamed, false, 0));
				Assert.Equal(0, client.GALTEMEXRequestResult(false, identifier, 2001));
				Assert.Equal("Result for 7001015009084 under host reference 2001: Bongani Peter Mthembu", TestData.LastMessage(client, out code));
				// A reference nothing was filed under returns 5.
				Assert.Equal(5, client.GALTEMEXRequestResult(false, identifier, 2002));

				// The Ext form with an empty sub-user string also returns 0.
				Assert.Equal(0, client.GALTEMEXUpdateAndTransmitExtOfflineDataPackagePS(subUser, 2003, 7, 9, (byte*)package, size, 1, 2, 3, 4, renamed, false, 0, 0));
				Assert.Equal(0, client.GALTEMEXTransmitOfflineDataPackage(2004, 7, (byte*)package, size));
				// The last message reports the package's byte count and one packet under the
				// reference.
				Assert.Equal("Transmitted " + size + " bytes in 1 packets under host reference 2004", TestData.LastMessage(client, out code));
				Assert.Equal(0, client.GALTEMEXRequestResult(false, identifier, 2004));
				// A plain transmit keeps the names from the capture.
				Assert.Contains("Bongani Khumalo", TestData.LastMessage(client, out code));
			}
			client.GALTEMEXDestroyAllocatedMemory(&package);
		}

		[Fact]
		public unsafe void TransmissionNeedsAValidPackageAndASignedOnUserAndFilesNothingInDemoMode()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(client, "7001015009085", "Naledi", "Mokoena");
			int size = TestData.PackageSize(package);
			fixed (byte* identifier = TestData.Ascii("7001015009085"))
			{
				// A size one past the stored size is refused with 4.
				Assert.Equal(4, client.GALTEMEXTransmitOfflineDataPackage(2011, 7, (byte*)package, size + 1));
				Assert.Equal(0, client.GALTEMEXSetDemoModeOn());
				Assert.Equal(0, client.GALTEMEXTransmitOfflineDataPackage(2011, 7, (byte*)package, size));
				// In demo mode the transmit still returns 0 but nothing is filed, so the result
				// lookup gives 5.
				Assert.Equal(5, client.GALTEMEXRequestResult(false, identifier, 2011));
				Assert.Equal(0, client.GALTEMEXSignOffCurrentUser());
				// After sign-off, transmit returns 2.
				Assert.Equal(2, client.GALTEMEXTransmitOfflineDataPackage(2011, 7, (byte*)package, size));
			}
			client.GALTEMEXDestroyAllocatedMemory(&package);
		}

		[Fact]
		public unsafe void DownloadedProfileDecodesToTheEnrolmentAndSignsItsUserOnOffline()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(client, "op7001015009086", "Zanele Precious", "Ndlovu");
			IntPtr profile = IntPtr.Zero;
			int profileSize = 0;
			byte[] staticDataEx = new byte[81], staticData = new byte[60];
			fixed (byte* user = TestData.Ascii("op7001015009086"), pStaticDataEx = staticDataEx, pStaticData = staticData)
			{
				// No profile is found for this user ID until a package with that identifier is
				// uploaded.
				Assert.Equal(5, client.GALTEMEXDownloadUserProfilePackage(user, &profile, ref profileSize, false));
				// 2021 and 77 come back as the profile's user and institution references.
				Assert.Equal(0, client.GALTEMEXTransmitOfflineDataPackage(2021, 77, (byte*)package, TestData.PackageSize(package)));
				Assert.Equal(0, client.GALTEMEXDownloadUserProfilePackage(user, &profile, ref profileSize, false));
				Assert.NotEqual(IntPtr.Zero, profile);
				Assert.Equal(0, client.GALTEMEXRetrieveUserProfilePackageStaticDataEx((byte*)profile, profileSize, pStaticDataEx));
				Assert.Equal(0, client.GALTEMEXRetrieveUserProfilePackageStaticData((byte*)profile, profileSize, pStaticData));
				// Loading a profile one byte short is refused with 4.
				Assert.Equal(4, client.GALTEMEXLoadUserProfilePackage((byte*)profile, profileSize - 1));
				Assert.Equal(0, client.GALTEMEXLoadUserProfilePackage((byte*)profile, profileSize));
				Assert.Equal(0, client.GALTEMEXSignOffCurrentUser());
				// With the profile loaded, offline sign-on with the third argument false succeeds,
				// where SignOnTests gets 5.
				Assert.Equal(0, client.GALTEMEXUserSignOn(user, false, false));
			}
			client.GALTEMEXDestroyAllocatedMemory(&profile);
			client.GALTEMEXDestroyAllocatedMemory(&package);

			Ts_ASUserProfileStaticInfoEx infoEx = (Ts_ASUserProfileStaticInfoEx)ManagedClass.RawDeserializeEx(staticDataEx, typeof(Ts_ASUserProfileStaticInfoEx));
			Assert.Equal("op7001015009086", TestData.Text(infoEx.UserID));
			Assert.Equal("Zanele Precious", TestData.Text(infoEx.Name));
			Assert.Equal("Ndlovu", TestData.Text(infoEx.Surname));
			// The references are 4-byte fields, read back as Int32 with BitConverter.
			Assert.Equal(2021, BitConverter.ToInt32(infoEx.UserReference, 0));
			Assert.Equal(77, BitConverter.ToInt32(infoEx.InstitutionReference, 0));
			Assert.Equal(10, infoEx.NumberOfFingersAvailable);
			Ts_ASUserProfileStaticInfo info = (Ts_ASUserProfileStaticInfo)ManagedClass.RawDeserializeEx(staticData, typeof(Ts_ASUserProfileStaticInfo));
			// The 60-byte record carries the same user ID and names as the 81-byte extended one.
			Assert.Equal(infoEx.UserID, info.UserID);
			Assert.Equal(infoEx.Name, info.Name);
			Assert.Equal(infoEx.Surname, info.Surname);
		}
	}
}
