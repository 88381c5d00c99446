using System.Runtime.InteropServices;

namespace ZentaRel
{
	/// <summary>
	/// This extends Ts_ASUserProfileStaticInfo by keeping its first 60 bytes identical, then adding
	/// five 4-byte fields and one byte, for 81 bytes in total.
	/// </summary>
	public struct Ts_ASUserProfileStaticInfoEx
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] UserID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] Name;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] Surname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] UserReference;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] InstitutionReference;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] UserSecurityLevel;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] EnrollDate;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] EnrollTime;
		/// <summary>
		/// This is a plain byte and not an array. It takes one byte at offset 80.
		/// </summary>
		public byte NumberOfFingersAvailable;
	}
}
