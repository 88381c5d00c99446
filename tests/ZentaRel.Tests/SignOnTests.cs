/*
 * Checks sign-on and sign-off, and that the host, verification-host, progress and transfer-size
 * settings read back as set.
 */
using Xunit;

namespace ZentaRel.Tests
{
	public class SignOnTests
	{
		[Fact]
		public unsafe void OnlineSignOnAndSignOffReturnZero()
		{
			ManagedClass client = TestData.CreatedInterface();
			fixed (byte* ip = TestData.Ascii("127.0.0.1"), port = TestData.Ascii("5000"), user = TestData.Ascii("operator1"))
			{
				Assert.Equal(0, client.GALTEMEXSetConnectionDetails(ip, port));
				// With the third argument false, this sign-on returns 5, while true signs on
				// online with the details just set. TransmissionTests shows the false form
				// succeeding once a user profile package is loaded.
				Assert.Equal(5, client.GALTEMEXUserSignOn(user, false, false));
				Assert.Equal(0, client.GALTEMEXUserSignOn(user, false, true));
				Assert.Equal(0, client.GALTEMEXSignOffCurrentUser());
			}
			// With nobody signed on, sign-off returns 2.
			Assert.Equal(2, client.GALTEMEXSignOffCurrentUser());
		}

		[Fact]
		public unsafe void OnlineSignOnNeedsConnectionDetails()
		{
			ManagedClass client = TestData.CreatedInterface();
			fixed (byte* user = TestData.Ascii("operator1"))
			{
				// Online sign-on without connection details returns 6.
				Assert.Equal(6, client.GALTEMEXUserSignOn(user, false, true));
			}
		}

		[Fact]
		public unsafe void HostSettingsReadBackAsSet()
		{
			ManagedClass client = TestData.CreatedInterface();
			byte[] ip = new byte[64], port = new byte[64], verificationIP = new byte[64], verificationPort = new byte[64];
			fixed (byte* hostIP = TestData.Ascii("localhost"), hostPort = TestData.Ascii("5000"))
			fixed (byte* otherIP = TestData.Ascii("127.0.0.1"), otherPort = TestData.Ascii("6000"))
			fixed (byte* pIP = ip, pPort = port, pVerificationIP = verificationIP, pVerificationPort = verificationPort)
			{
				// Reading the host before any is set also returns 6.
				Assert.Equal(6, client.GALTEMEXGetConnectionDetails(pIP, pPort));
				Assert.Equal(0, client.GALTEMEXSetConnectionDetails(hostIP, hostPort));
				Assert.Equal(0, client.GALTEMEXSetVerificationConnectionDetails(otherIP, otherPort));
				Assert.Equal(0, client.GALTEMEXGetConnectionDetails(pIP, pPort));
				// The verification host is kept apart from the capture host, as the two reads
				// show.
				Assert.Equal(0, client.GALTEMEXGetVerificationConnectionDetails(pVerificationIP, pVerificationPort));
			}
			Assert.Equal("localhost:5000", TestData.Text(ip) + ":" + TestData.Text(port));
			Assert.Equal("127.0.0.1:6000", TestData.Text(verificationIP) + ":" + TestData.Text(verificationPort));

			Assert.Equal(0, client.GALTEMEXSetVerificationShowProgress(1));
			Assert.Equal(1, client.GALTEMEXGetVerificationShowProgress());
			Assert.Equal(0, client.GALTEMEXSetTransPackageSize(512));
			Assert.Equal(512, client.GALTEMEXGetTransPackageSize());
			// A transfer package size of 0 is refused with 3.
			Assert.Equal(3, client.GALTEMEXSetTransPackageSize(0));
		}
	}
}
