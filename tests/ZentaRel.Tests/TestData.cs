using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace ZentaRel.Tests
{
	/// <summary>
	/// Builds the fixed text fields of the records and reads them back.
	/// </summary>
	static class TestData
	{
		public static byte[] Field(string i_text, int i_size)
		{
			byte[] o_field = new byte[i_size];
			Encoding.ASCII.GetBytes(i_text, 0, i_text.Length, o_field, 0);
			return o_field;
		}

		/// <summary>NUL-terminated ASCII, as the native calls take their strings.</summary>
		public static byte[] Ascii(string i_text)
		{
			return Field(i_text, i_text.Length + 1);
		}

		public static string Text(byte[] i_raw, int i_offset, int i_size)
		{
			return Encoding.ASCII.GetString(i_raw, i_offset, i_size).TrimEnd('\0');
		}

		public static string Text(byte[] i_field)
		{
			return Text(i_field, 0, i_field.Length);
		}

		/// <summary>A ManagedClass whose interface is created, with the stand-in's default settings.</summary>
		public static ManagedClass CreatedInterface()
		{
			ManagedClass o_as = new ManagedClass();
			Assert.Equal(0, o_as.GALTEMEXCreateInterface());
			return o_as;
		}

		public static unsafe string LastMessage(ManagedClass i_as, out int o_code)
		{
			byte[] message = new byte[256];
			o_code = -1;
			fixed (byte* pMessage = message)
			{
				Assert.Equal(0, i_as.GALTEMEXGetLastMessage(ref o_code, pMessage));
			}
			return Text(message);
		}

		/// <summary>Signs operator1 on online and captures an enrolment package of that person.</summary>
		public static unsafe IntPtr SignOnAndCapture(ManagedClass i_as, string i_identifier, string i_firstNames, string i_surname)
		{
			IntPtr o_package = IntPtr.Zero;
			fixed (byte* ip = Ascii("localhost"), port = Ascii("5000"), user = Ascii("operator1"))
			fixed (byte* info = ManagedClass.RawSerializeEx(StaticInfo(i_identifier, i_firstNames, i_surname)))
			{
				Assert.Equal(0, i_as.GALTEMEXSetConnectionDetails(ip, port));
				Assert.Equal(0, i_as.GALTEMEXUserSignOn(user, false, true));
				Assert.Equal(0, i_as.GALTEMEXOfflineCapturePS(user, 42, 1, 2, 3, 4, info, &o_package, false, 0));
			}
			return o_package;
		}

		/// <summary>The package's size, which the capture calls leave at offset 4.</summary>
		public static int PackageSize(IntPtr i_package)
		{
			return Marshal.ReadInt32(i_package, 4);
		}

		public static Ts_ASStaticInfo StaticInfo(string i_identifier, string i_firstNames, string i_surname)
		{
			Ts_ASStaticInfo o_info = new Ts_ASStaticInfo();
			o_info.Identifier = Field(i_identifier, 20);
			o_info.FirstNames = Field(i_firstNames, 50);
			o_info.Surname = Field(i_surname, 50);
			return o_info;
		}
	}
}
