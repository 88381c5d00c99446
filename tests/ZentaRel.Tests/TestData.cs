using System;
using System.Text;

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

		public static string Text(byte[] i_raw, int i_offset, int i_size)
		{
			return Encoding.ASCII.GetString(i_raw, i_offset, i_size).TrimEnd('\0');
		}

		public static string Text(byte[] i_field)
		{
			return Text(i_field, 0, i_field.Length);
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
