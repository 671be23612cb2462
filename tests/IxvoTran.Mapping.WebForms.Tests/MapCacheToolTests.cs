using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IxvoTran.Mapping.WebForms.Tests
{
	public class MapCacheToolTests
	{
		/// <summary>
		/// MapCacheTool reads its argument names and messages from a hidden string table whose
		/// resource isn't in the program: with or without its required argument it stops at the
		/// first lookup, before it reads any argument or writes anything.
		/// </summary>
		[Theory]
		[InlineData("")]
		[InlineData("map.shp")]
		public void StopsAtTheHiddenStringTable(string arguments)
		{
			string folder = Path.Combine(Path.GetTempPath(), "ixvotran-mapcachetool-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				ProcessStartInfo info = new ProcessStartInfo("mono",
					"\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapCacheTool.exe") + "\" " + arguments);
				info.WorkingDirectory = folder;
				info.UseShellExecute = false;
				info.RedirectStandardOutput = true;
				info.RedirectStandardError = true;
				using (Process process = Process.Start(info))
				{
					string output = process.StandardOutput.ReadToEnd();
					string error = process.StandardError.ReadToEnd();
					process.WaitForExit();

					Assert.Equal(1, process.ExitCode);
					Assert.Equal("", output);
					Assert.Contains("The type initializer for 'MapCacheTool.StringResources' threw an exception", error);
					Assert.Empty(Directory.GetFileSystemEntries(folder));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
