/*
 * An ID verification result made only of inline byte arrays, with no pointer, so its marshalled
 * size is 50+10+10+100+10+50+50+10 = 290 bytes whatever the process bitness.
 */
using System.Runtime.InteropServices;

namespace ZentaRel
{
	public struct Ts_ASStaticIDVerificationInfoResult
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] FirstNames;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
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
