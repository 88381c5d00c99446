/*
 * A fingerprint response record that uses sequential layout with fixed inline byte arrays. Field
 * order and SizeConst values define every offset.
 */
using System.Runtime.InteropServices;

namespace ZentaRel
{
	public struct Ts_ASStaticFingerprintResponse
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] VerificationReference;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] FirstNames;
		/// <summary>
		/// The pointer follows 60 inline bytes, putting it at 60 in a 32-bit process or 64 after
		/// padding in a 64-bit one.
		/// </summary>
		public unsafe byte* Portrait;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] PortraitSize;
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
	}
}
