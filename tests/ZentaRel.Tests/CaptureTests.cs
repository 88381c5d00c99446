/*
 * Checks offline capture through ZentaRel. A captured package validates only at its exact size and
 * is zeroed when freed. Capture is refused before sign-on or without an identifier. Both
 * static-data retrievals return what was captured, and the display calls accept a captured
 * package. Each test starts from TestData.CreatedInterface and captures through
 * TestData.SignOnAndCapture.
 */
using System;
using Xunit;

namespace ZentaRel.Tests
{
	public class CaptureTests
	{
		[Fact]
		public unsafe void CaptureHandsBackAValidPackageThatIsReleased()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(client, "7001015009081", "Sipho", "Dlamini");
			int size = TestData.PackageSize(package);

			Assert.NotEqual(IntPtr.Zero, package);
			Assert.Equal(0, client.GALTEMEXValidateOfflineDataPackage((byte*)package, size));
			// One byte short of the size stored at offset 4 fails validation with 4.
			Assert.Equal(4, client.GALTEMEXValidateOfflineDataPackage((byte*)package, size - 1));
			Assert.Equal(0, client.GALTEMEXDestroyAllocatedMemory(&package));
			// Freeing writes IntPtr.Zero back through the pointer.
			Assert.Equal(IntPtr.Zero, package);
		}

		[Fact]
		public unsafe void CaptureRefusesWithoutSignOnOrIdentifier()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = IntPtr.Zero;
			fixed (byte* user = TestData.Ascii("operator1"), ip = TestData.Ascii("localhost"), port = TestData.Ascii("5000"))
			fixed (byte* info = ManagedClass.RawSerializeEx(TestData.StaticInfo("7001015009081", "Sipho", "Dlamini")))
			fixed (byte* noIdentifier = ManagedClass.RawSerializeEx(TestData.StaticInfo("", "Sipho", "Dlamini")))
			{
				// Capture before any sign-on is refused with 2.
				Assert.Equal(2, client.GALTEMEXOfflineCapturePS(user, 42, 1, 2, 3, 4, info, &package, false, 0));
				// Online sign-on needs connection details first; without them it returns 6.
				client.GALTEMEXSetConnectionDetails(ip, port);
				Assert.Equal(0, client.GALTEMEXUserSignOn(user, false, true));
				// Once signed on, an empty identifier is refused with 3, and neither refusal
				// allocates a package.
				Assert.Equal(3, client.GALTEMEXOfflineCapturePS(user, 42, 1, 2, 3, 4, noIdentifier, &package, false, 0));
			}
			Assert.Equal(IntPtr.Zero, package);
		}

		[Fact]
		public unsafe void StaticDataAndFingerQualitiesComeBackAsCaptured()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(client, "7001015009082", "Lerato", "Nkosi");
			byte[] info = new byte[585], qualityInfo = new byte[585];
			short identifierType, gender, populationGroup, searchType;
			ushort[] numbers = new ushort[10], qualities = new ushort[10];
			fixed (byte* pInfo = info, pQualityInfo = qualityInfo)
			{
				Assert.Equal(0, client.GALTEMEXRetrieveOfflineStaticData((byte*)package, TestData.PackageSize(package),
					&identifierType, &gender, &populationGroup, &searchType, pInfo));
				Assert.Equal(0, client.GALTEMEXRetrieveOfflineStaticDataAndFingerQuality((byte*)package, TestData.PackageSize(package),
					pQualityInfo, numbers, qualities));
			}
			// The package can be freed before the asserts because they read only managed copies.
			client.GALTEMEXDestroyAllocatedMemory(&package);

			// These echo the 1, 2, 3 and 4 that SignOnAndCapture passes to the capture after 42.
			Assert.Equal(new short[] { 1, 2, 3, 4 }, new[] { identifierType, gender, populationGroup, searchType });
			Ts_ASStaticInfo captured = (Ts_ASStaticInfo)ManagedClass.RawDeserializeEx(info, typeof(Ts_ASStaticInfo));
			Assert.Equal("7001015009082", TestData.Text(captured.Identifier));
			Assert.Equal("Lerato", TestData.Text(captured.FirstNames));
			Assert.Equal("Nkosi", TestData.Text(captured.Surname));
			// Both retrievals write the same 585-byte static record.
			Assert.Equal(info, qualityInfo);
			// Ten fingers come back numbered 1 to 10, each with a quality from 40 to 99.
			Assert.Equal(new ushort[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, numbers);
			Assert.All(qualities, quality => Assert.InRange(quality, (ushort)40, (ushort)99));
		}

		[Fact]
		public unsafe void DisplaysReturnZeroOnACapturedPackage()
		{
			ManagedClass client = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(client, "7001015009083", "Ayanda", "Zulu");

			Assert.Equal(0, client.GALTEMEXSetDisplayQualityScoreOn());
			Assert.Equal(0, client.GALTEMEXDisplayOfflineFingerData((byte*)package, TestData.PackageSize(package)));
			Assert.Equal(0, client.GALTEMEXDisplayOfflineFingerDataEx((byte*)package, TestData.PackageSize(package), 1, 1, 0));
			client.GALTEMEXDestroyAllocatedMemory(&package);
		}
	}
}
