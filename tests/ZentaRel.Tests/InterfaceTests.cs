/*
 * Checks the interface lifecycle. Calls after destroy fail with code 1 until the interface is
 * created again, creation compares the file versions of ZentaRel.dll and an ASIntegrationDll.dll
 * beside it, and the library reports version 100.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace ZentaRel.Tests
{
	public class InterfaceTests
	{
		[Fact]
		public void CreateAndDestroyReturnZeroAndCallsBeforeCreateReturnOne()
		{
			IASCommunication client = new ManagedClass();
			client.GALTEMEXCreateInterface();
			Assert.Equal(0, client.GALTEMEXDestroyInterface());

			// Once destroyed, sign-off returns 1, and the last message can still be read and says
			// the interface is not created.
			Assert.Equal(1, client.GALTEMEXSignOffCurrentUser());
			int code = -1;
			string message = TestData.LastMessage((ManagedClass)client, out code);
			Assert.Equal(1, code);
			Assert.Equal("Interface not created", message);

			Assert.Equal(0, client.GALTEMEXCreateInterface());
			Assert.Equal(0, client.GALTEMEXDestroyInterface());
		}

		[Fact]
		public void CreateComparesTheVersionsBesideZentaRelAndThrowsWhenTheyDiffer()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string previous = Environment.CurrentDirectory;
			string other = typeof(Assert).Assembly.Location;
			Directory.CreateDirectory(folder);
			File.Copy(typeof(ManagedClass).Assembly.Location, Path.Combine(folder, "ZentaRel.dll"));
			File.Copy(other, Path.Combine(folder, "ASIntegrationDll.dll"));
			try
			{
				Environment.CurrentDirectory = folder;
				// The current directory is the temp folder, yet the ZentaRel loaded from the test
				// output still creates fine. The check therefore follows the folder of the loaded
				// ZentaRel.dll, not the current directory.
				Assert.Equal(0, new ManagedClass().GALTEMEXCreateInterface());

				Type copy = Assembly.LoadFile(Path.Combine(folder, "ZentaRel.dll")).GetType("ZentaRel.ManagedClass");
				// Reflection wraps the throw in a TargetInvocationException, whose InnerException
				// carries the mismatch text.
				Exception thrown = Assert.Throws<TargetInvocationException>(() =>
					copy.GetMethod("GALTEMEXCreateInterface").Invoke(Activator.CreateInstance(copy), null)).InnerException;
				Assert.Equal("ASIntegrationDll file version " + FileVersionInfo.GetVersionInfo(other).FileVersion
					+ " mismatch with ZentaRel file version 1.0.0.0", thrown.Message);
			}
			finally
			{
				Environment.CurrentDirectory = previous;
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void GetVersionReturnsTheLibraryVersion()
		{
			Assert.Equal(100, TestData.CreatedInterface().GALTEMEXGetVersion());
		}
	}
}
