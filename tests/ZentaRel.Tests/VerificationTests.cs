/*
 * Checks the verification calls against a person enrolled by Enrolled. It covers ID verification
 * by number, and fingerprint verification with finger data passed directly, taken from a
 * verification capture package, or matched through an upload reference. It also covers fetching a
 * kept result by reference. Each test reads the status text from the returned record and checks at
 * least one refusal or not-found code.
 */
using System;
using Xunit;

namespace ZentaRel.Tests
{
	public class VerificationTests
	{
		/// <summary>Enrols the person with an upload under the host reference and sets the verification host.</summary>
		static unsafe ManagedClass Enrolled(string i_idNumber, string i_firstNames, string i_surname, uint i_hostReference)
		{
			ManagedClass o_as = TestData.CreatedInterface();
			IntPtr package = TestData.SignOnAndCapture(o_as, i_idNumber, i_firstNames, i_surname);
			fixed (byte* ip = TestData.Ascii("localhost"), port = TestData.Ascii("5001"))
			{
				Assert.Equal(0, o_as.GALTEMEXTransmitOfflineDataPackage(i_hostReference, 7, (byte*)package, TestData.PackageSize(package)));
				Assert.Equal(0, o_as.GALTEMEXSetVerificationConnectionDetails(ip, port));
			}
			o_as.GALTEMEXDestroyAllocatedMemory(&package);
			return o_as;
		}

		[Fact]
		public unsafe void IDVerificationFindsTheEnrolledNamesAndNotTheOthers()
		{
			ManagedClass client = Enrolled("6001015009081", "Thabo", "Molefe", 3001);
			byte[] found = new byte[290], notFound = new byte[290];
			fixed (byte* user = TestData.Ascii("operator1"), reference = TestData.Ascii("REF-31"), pFound = found, pNotFound = notFound)
			fixed (byte* enrolled = TestData.Ascii("6001015009081"), stranger = TestData.Ascii("6001015009999"), empty = TestData.Ascii(""))
			{
				// The enrolled number returns 0 with FOUND, an unknown one returns 5, and an empty
				// number is refused with 3. The record read afterwards from notFound says NOT
				// FOUND.
				Assert.Equal(0, client.DNASIDVerifivation(user, 7, null, enrolled, null, 0, 1, reference, 3002, pFound));
				Assert.Equal(5, client.DNASIDVerifivation(user, 7, null, stranger, null, 0, 1, reference, 3003, pNotFound));
				Assert.Equal(3, client.DNASIDVerifivation(user, 7, null, empty, null, 0, 1, reference, 3003, pNotFound));
			}

			Ts_ASStaticIDVerificationInfoResult result = (Ts_ASStaticIDVerificationInfoResult)ManagedClass.RawDeserializeEx(found, typeof(Ts_ASStaticIDVerificationInfoResult));
			Assert.Equal("FOUND", TestData.Text(result.Status));
			Assert.Equal("Thabo Molefe", TestData.Text(result.FirstNames) + " " + TestData.Text(result.Surname));
			// Reference comes back as passed, and VerificationReference holds the passed number
			// 3002 as text.
			Assert.Equal("REF-31", TestData.Text(result.Reference));
			Assert.Equal("3002", TestData.Text(result.VerificationReference));
			result = (Ts_ASStaticIDVerificationInfoResult)ManagedClass.RawDeserializeEx(notFound, typeof(Ts_ASStaticIDVerificationInfoResult));
			Assert.Equal("NOT FOUND", TestData.Text(result.Status));
		}

		[Fact]
		public unsafe void FingerprintsMatchTheEnrolmentAndTheirPortraitComesBack()
		{
			ManagedClass client = Enrolled("6001015009082", "Palesa", "Sithole", 3011);
			byte[] match = new byte[304], noMatch = new byte[304], fromPackage = new byte[304], portraitOut = new byte[16];
			IntPtr package = IntPtr.Zero;
			fixed (byte* user = TestData.Ascii("operator1"), reference = TestData.Ascii("REF-32"), id = TestData.Ascii("6001015009082"))
			fixed (byte* finger1 = TestData.Ascii("6001015009082/1"), finger6 = TestData.Ascii("6001015009082/6"), other6 = TestData.Ascii("6001015009081/6"))
			fixed (byte* portrait = new byte[] { 1, 2, 3, 4 }, pPortraitOut = portraitOut, pMatch = match, pNoMatch = noMatch, pFromPackage = fromPackage)
			{
				Assert.Equal(0, client.GALTEMEXFingerprintVerifivation(user, 7, null, id, portrait, 4, 1, reference, 3012,
					finger1, 1, 15, finger6, 6, 15, pMatch, pPortraitOut));
				Ts_ASStaticFingerprintResponse result = (Ts_ASStaticFingerprintResponse)ManagedClass.RawDeserializeEx(match, typeof(Ts_ASStaticFingerprintResponse));
				// The response stores the address of the caller's portrait output buffer, which
				// receives the portrait bytes passed in.
				Assert.True(result.Portrait == pPortraitOut);

				Assert.Equal(0, client.GALTEMEXFingerprintVerifivation(user, 7, null, id, null, 0, 1, reference, 3013,
					finger1, 1, 15, other6, 6, 15, pNoMatch, null));
				// The same call with 0 in place of 15 for the second finger is refused with 3.
				Assert.Equal(3, client.GALTEMEXFingerprintVerifivation(user, 7, null, id, null, 0, 1, reference, 3013,
					finger1, 1, 15, other6, 6, 0, pNoMatch, null));

				// A verification capture allocates a package for the ID number. Verifying from
				// that package gives MATCH, and one byte short of its stored size gives 4.
				Assert.Equal(0, client.GALTEMEXOfflineCaptureVerification(user, 7, reference, null, id, &package));
				Assert.Equal(0, client.GALTEMEXFingerprintVerificationFromPackage(user, 7, null, id, null, 0, 1, reference, 3014,
					(byte*)package, TestData.PackageSize(package), pFromPackage, null));
				Assert.Equal(4, client.GALTEMEXFingerprintVerificationFromPackage(user, 7, null, id, null, 0, 1, reference, 3014,
					(byte*)package, TestData.PackageSize(package) - 1, pFromPackage, null));
			}
			client.GALTEMEXDestroyAllocatedMemory(&package);

			Ts_ASStaticFingerprintResponse matched = (Ts_ASStaticFingerprintResponse)ManagedClass.RawDeserializeEx(match, typeof(Ts_ASStaticFingerprintResponse));
			Assert.Equal("MATCH", TestData.Text(matched.Status));
			Assert.Equal("Palesa", TestData.Text(matched.FirstNames));
			// PortraitSize is text: "4" for the four bytes sent, and "0" when no portrait is sent.
			Assert.Equal("4", TestData.Text(matched.PortraitSize));
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, new ArraySegment<byte>(portraitOut, 0, 4));
			Ts_ASStaticFingerprintResponse other = (Ts_ASStaticFingerprintResponse)ManagedClass.RawDeserializeEx(noMatch, typeof(Ts_ASStaticFingerprintResponse));
			Assert.Equal("NO MATCH", TestData.Text(other.Status));
			// A no-match still returns 0; the outcome is carried by Status and by ResponseCode
			// "1".
			Assert.Equal("1", TestData.Text(other.ResponseCode));
			Assert.Equal("0", TestData.Text(other.PortraitSize));
			Ts_ASStaticFingerprintResponse packaged = (Ts_ASStaticFingerprintResponse)ManagedClass.RawDeserializeEx(fromPackage, typeof(Ts_ASStaticFingerprintResponse));
			Assert.Equal("MATCH", TestData.Text(packaged.Status));
		}

		[Fact]
		public unsafe void ByReferenceMatchesTheUploadAndItsResultIsKept()
		{
			ManagedClass client = Enrolled("6001015009083", "Kagiso", "Tau", 3021);
			// The by-reference response needs 408 bytes and the kept result 304, like the other
			// fingerprint responses; the portrait output gets 16 bytes.
			byte[] byReference = new byte[408], kept = new byte[304], portraitOut = new byte[16];
			IntPtr package = IntPtr.Zero;
			fixed (byte* user = TestData.Ascii("operator1"), reference = TestData.Ascii("REF-33"), id = TestData.Ascii("6001015009083"))
			fixed (byte* portrait = new byte[] { 9, 8, 7 }, pPortraitOut = portraitOut, pByReference = byReference, pKept = kept)
			{
				// The package is uploaded under 3022 so the by-reference call can find it; 3029
				// was never uploaded and gives 5.
				Assert.Equal(0, client.GALTEMEXOfflineCaptureVerification(user, 7, reference, null, id, &package));
				Assert.Equal(0, client.GALTEMEXTransmitOfflineDataPackage(3022, 7, (byte*)package, TestData.PackageSize(package)));
				Assert.Equal(0, client.GALTEMEXFingerprintVerificationByReference(user, 7, null, id, portrait, 3, 1, reference, 3022, pByReference, null));
				Assert.Equal(5, client.GALTEMEXFingerprintVerificationByReference(user, 7, null, id, portrait, 3, 1, reference, 3029, pByReference, null));

				// The by-reference result is kept under 3022 together with its portrait, which
				// comes back in pPortraitOut. 3023 holds nothing and gives 5.
				Assert.Equal(0, client.GALTEMEXVerificationResultByAfisReference(3022, id, pKept, pPortraitOut));
				Assert.Equal(5, client.GALTEMEXVerificationResultByAfisReference(3023, id, pKept, pPortraitOut));
			}
			client.GALTEMEXDestroyAllocatedMemory(&package);

			Ts_ASStaticFingerprintResponseByRef result = (Ts_ASStaticFingerprintResponseByRef)ManagedClass.RawDeserializeEx(byReference, typeof(Ts_ASStaticFingerprintResponseByRef));
			Assert.Equal("MATCH", TestData.Text(result.Status));
			Assert.Equal("6001015009083", TestData.Text(result.IDNumber));
			Assert.Equal("REF-33", TestData.Text(result.Reference));
			Ts_ASResultRetrieveByASRefResponse retrieved = (Ts_ASResultRetrieveByASRefResponse)ManagedClass.RawDeserializeEx(kept, typeof(Ts_ASResultRetrieveByASRefResponse));
			Assert.Equal("MATCH", TestData.Text(retrieved.Status));
			Assert.Equal("Kagiso Tau", TestData.Text(retrieved.FirstNames) + " " + TestData.Text(retrieved.Surname));
			Assert.Equal("3022", TestData.Text(retrieved.VerificationReference));
			Assert.Equal(new byte[] { 9, 8, 7 }, new ArraySegment<byte>(portraitOut, 0, 3));
		}
	}
}
