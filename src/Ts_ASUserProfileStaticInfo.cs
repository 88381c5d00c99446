using System.Runtime.InteropServices;

namespace ZentaRel
{
	/// <summary>
	/// This is three 20-byte fields, 60 bytes in total. The output buffer given to
	/// GALTEMEXRetrieveUserProfilePackageStaticData must hold at least this much.
	/// </summary>
	public struct Ts_ASUserProfileStaticInfo
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] UserID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] Name;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] Surname;
	}
}
