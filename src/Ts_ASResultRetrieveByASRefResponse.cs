/*
 * Gives a fixed byte layout to a retrieval response. It lays fields out in declaration order,
 * because C# structs default to sequential layout, so the order and SizeConst values must match
 * the native record.
 */
using System.Runtime.InteropServices;

namespace ZentaRel
{
	public struct Ts_ASResultRetrieveByASRefResponse
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] VerificationReference;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] FirstNames;
		/// <summary>
		/// The portrait is held by address, not inline. VerificationReference (10) plus FirstNames
		/// (50) end at 60, so this pointer sits at offset 60 in a 32-bit process and at 64 in a
		/// 64-bit one.
		/// </summary>
		public unsafe byte* Portrait;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] PortraitSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] ResponseCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public byte[] ResponseMessage;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] ResultsDateTime;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public byte[] Status;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] Surname;
	}
}
