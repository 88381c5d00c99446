/*
 * Checks that the firmware version text names the device type set before the call, and that its
 * native buffer can be freed only once.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace ZentaRel.Tests
{
	public class ScannerTests
	{
		[Fact]
		public unsafe void FirmwareVersionNamesTheDeviceTypeAndIsReleased()
		{
			ManagedClass client = TestData.CreatedInterface();
			Assert.Equal(0, client.GALTEMEXSetFingerCaptureDevice(3));
			IntPtr buffer = IntPtr.Zero;
			int size = 0;

			Assert.Equal(0, client.GALTEMEXGetDeviceFirmwareVersion(&buffer, ref size));

			// size counts the trailing NUL, hence size - 1.
			Assert.Equal("Stand-in scanner firmware 1.0, device type 3", Marshal.PtrToStringAnsi(buffer, size - 1));
			Assert.Equal(0, client.GALTEMEXDestroyAllocatedMemory(&buffer));
			Assert.Equal(IntPtr.Zero, buffer);
			// A second free of the now-zero pointer returns 3.
			Assert.Equal(3, client.GALTEMEXDestroyAllocatedMemory(&buffer));
		}
	}
}
