/*
 * A by-reference fingerprint response with sequential layout. Its first two fields are both
 * 50-byte arrays, which moves the pointer and everything after it relative to the other response
 * structs.
 */
using System.Runtime.InteropServices;

namespace ZentaRel
{
	public struct Ts_ASStaticFingerprintResponseByRef
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] FirstNames;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] IDNumber;
		/// <summary>
		/// FirstNames plus IDNumber take 100 bytes, so the portrait pointer lands at 100 in a
		/// 32-bit process and at 104 in a 64-bit one.
		/// </summary>
		public unsafe byte* Portrait;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] PortraitSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] Reference;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] ResponseCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public byte[] ResponseMessage;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] Status;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] Surname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] ResultDateTime;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] VerificationReference;
	}
}
