/*
 * A static-information record built from fifteen inline byte arrays, totalling 585 bytes with no
 * padding because every element is a byte. When marshalling to unmanaged memory, each array's
 * length must equal its SizeConst or marshalling throws, so allocate exactly that many bytes per
 * field.
 */
using System.Runtime.InteropServices;

namespace ZentaRel
{
	public struct Ts_ASStaticInfo
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] Identifier;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] FirstNames;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] Surname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
		public byte[] ContactNumber;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
		public byte[] CountryOfBirth;
		/// <summary>
		/// This field starts at offset 163 (20+50+50+13+30) and occupies 8 bytes, so any change to
		/// an earlier SizeConst shifts it and all later fields.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] DateOfBirth;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
		public byte[] Address1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
		public byte[] Address2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 85)]
		public byte[] PreviousCharges1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 85)]
		public byte[] PreviousCharges2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
		public byte[] FingerPrintsTakenAt;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 47)]
		public byte[] ReasonForEnquiry1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 47)]
		public byte[] ReasonForEnquiry2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] BarcodeOrReference;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] ReceiptDetail;
	}
}
