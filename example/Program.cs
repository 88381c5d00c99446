/*
 * Runs one ZentaRel session from the command line. It creates the interface, sets the capture and
 * verification hosts, and signs an operator on online. It then captures the person given by the
 * arguments into a native package, reads the package back, uploads it, asks for the result and
 * verifies the ID number. Finally it frees the package, signs off and destroys the interface.
 * Report prints each call's return value with the last message and passes the value through, so
 * only the capture's result decides whether the package steps run.
 */
using System;
using System.Text;
using ZentaRel;

namespace Example
{
	/// <summary>
	/// A client of ZentaRel: captures a person offline, sends the package to the AS host and
	/// verifies the ID number. Run it from its output folder: Example.exe ID-number first-names surname.
	/// </summary>
	static class Program
	{
		static readonly ManagedClass s_as = new ManagedClass();

		/// <summary>
		/// Reads the last message into a pinned 256-byte buffer and prints it beside i_ret.
		/// Returning i_ret lets a call be wrapped and tested in one expression.
		/// </summary>
		static unsafe int Report(string i_call, int i_ret)
		{
			int code = 0;
			byte[] message = new byte[256];
			fixed (byte* pMessage = message)
			{
				s_as.GALTEMEXGetLastMessage(ref code, pMessage);
			}
			Console.WriteLine(i_call + " returned " + i_ret + ": " + Text(message));
			return i_ret;
		}

		/// <summary>
		/// Copies at most i_size - 1 characters into a zeroed field, so the last byte stays NUL:
		/// "abcdef" in a 4-byte field becomes "abc" followed by a NUL.
		/// </summary>
		static byte[] Ascii(string i_text, int i_size)
		{
			byte[] o_field = new byte[i_size];
			Encoding.ASCII.GetBytes(i_text, 0, Math.Min(i_text.Length, i_size - 1), o_field, 0);
			return o_field;
		}

		static byte[] Ascii(string i_text)
		{
			return Ascii(i_text, i_text.Length + 1);
		}

		static string Text(byte[] i_field)
		{
			// Drops the trailing NULs that pad a fixed field.
			return Encoding.ASCII.GetString(i_field).TrimEnd('\0');
		}

		static unsafe void Main(string[] args)
		{
			string idNumber = args[0];
			const uint uploadReference = 1001;
			// The fields are 20, 50 and 50 bytes, so at most 19 and 49 characters survive.
			Ts_ASStaticInfo info = new Ts_ASStaticInfo();
			info.Identifier = Ascii(idNumber, 20);
			info.FirstNames = Ascii(args[1], 50);
			info.Surname = Ascii(args[2], 50);
			IntPtr package = IntPtr.Zero;

			Report("GALTEMEXCreateInterface", s_as.GALTEMEXCreateInterface());
			// These buffers stay pinned for the whole signed-on session because every native call
			// takes raw byte pointers to them.
			fixed (byte* ip = Ascii("localhost"), port = Ascii("5000"), verificationPort = Ascii("5001"), user = Ascii("operator1"))
			fixed (byte* staticInfo = ManagedClass.RawSerializeEx(info), identifier = Ascii(idNumber), reference = Ascii("REF-1"))
			{
				Report("GALTEMEXSetConnectionDetails", s_as.GALTEMEXSetConnectionDetails(ip, port));
				Report("GALTEMEXSetVerificationConnectionDetails", s_as.GALTEMEXSetVerificationConnectionDetails(ip, verificationPort));
				Report("GALTEMEXUserSignOn", s_as.GALTEMEXUserSignOn(user, false, true));
				if (Report("GALTEMEXOfflineCapturePS", s_as.GALTEMEXOfflineCapturePS(user, 1, 1, 1, 1, 1, staticInfo, &package, false, 0)) == 0)
				{
					// The package's byte size is the int at offset 4 of the captured package.
					int size = *(int*)((byte*)package + 4);
					// 585 bytes is the serialized size of Ts_ASStaticInfo.
					byte[] captured = new byte[585];
					short identifierType, gender, populationGroup, searchType;
					ushort[] fingerNumbers = new ushort[10], fingerQualities = new ushort[10];
					fixed (byte* pCaptured = captured)
					{
						Report("GALTEMEXRetrieveOfflineStaticData", s_as.GALTEMEXRetrieveOfflineStaticData((byte*)package, size,
							&identifierType, &gender, &populationGroup, &searchType, pCaptured));
						Ts_ASStaticInfo capturedInfo = (Ts_ASStaticInfo)ManagedClass.RawDeserializeEx(captured, typeof(Ts_ASStaticInfo));
						Console.WriteLine("  " + Text(capturedInfo.Identifier) + ": " + Text(capturedInfo.FirstNames) + " " + Text(capturedInfo.Surname)
							+ ", identifier type " + identifierType + ", gender " + gender + ", population group " + populationGroup + ", search type " + searchType);
						Report("GALTEMEXRetrieveOfflineStaticDataAndFingerQuality", s_as.GALTEMEXRetrieveOfflineStaticDataAndFingerQuality((byte*)package, size,
							pCaptured, fingerNumbers, fingerQualities));
						// Stops at the first finger number 0 or after ten entries.
						for (int finger = 0; finger < 10 && fingerNumbers[finger] != 0; finger++)
							Console.WriteLine("  finger " + fingerNumbers[finger] + ": quality " + fingerQualities[finger]);
					}

					Report("GALTEMEXUpdateAndTransmitOfflineDataPackagePS", s_as.GALTEMEXUpdateAndTransmitOfflineDataPackagePS(uploadReference, 1, 0,
						(byte*)package, size, 1, 1, 1, 1, staticInfo, false, 0));
					Report("GALTEMEXRequestResult", s_as.GALTEMEXRequestResult(false, identifier, (int)uploadReference));

					byte[] result = new byte[290];
					fixed (byte* pResult = result)
					{
						Report("DNASIDVerifivation", s_as.DNASIDVerifivation(user, 1, null, identifier, null, 0, 1, reference, (int)uploadReference, pResult));
					}
					Ts_ASStaticIDVerificationInfoResult verification = (Ts_ASStaticIDVerificationInfoResult)ManagedClass.RawDeserializeEx(result, typeof(Ts_ASStaticIDVerificationInfoResult));
					Console.WriteLine("  " + Text(verification.Status) + ": " + Text(verification.FirstNames) + " " + Text(verification.Surname));

					// Only the success branch has a package to free.
					Report("GALTEMEXDestroyAllocatedMemory", s_as.GALTEMEXDestroyAllocatedMemory(&package));
				}
				Report("GALTEMEXSignOffCurrentUser", s_as.GALTEMEXSignOffCurrentUser());
			}
			Report("GALTEMEXDestroyInterface", s_as.GALTEMEXDestroyInterface());
		}
	}
}
