using System.Collections;
using System.Configuration.Install;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace IxvoTran.Installer.Tests
{
	public class InstallerTests
	{
		static string MakeTree(params string[] files)
		{
			string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			foreach (string f in files)
			{
				string path = Path.Combine(root, f);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, f);
			}
			return root;
		}

		static void Run(params string[] parameters)
		{
			var installer = new IxvoTran.Installer.Installer();
			// The installer host fills the parameters from the custom action's "/name=value" data.
			installer.Context = new InstallContext();
			for (int i = 0; i < parameters.Length; i += 2)
				installer.Context.Parameters[parameters[i]] = parameters[i + 1];
			installer.Install(new Hashtable());
		}

		[Fact]
		public void DeleteTaskRemovesFilesMatchingAnyWildcardIgnoringCase()
		{
			string root = MakeTree("App.suo", "app.csproj", "Sub/Form1.USER", "Sub/b.cs", "Only/x.user", "Data/a1.txt", "Data/a12.txt");

			Run("task", "delete", "folder", root, "pattern", "*.suo|*.user|a?.txt", "recursive", "true");

			Assert.False(File.Exists(Path.Combine(root, "App.suo")));
			Assert.True(File.Exists(Path.Combine(root, "app.csproj")));
			Assert.False(File.Exists(Path.Combine(root, "Sub", "Form1.USER")));
			Assert.True(File.Exists(Path.Combine(root, "Sub", "b.cs")));
			Assert.False(Directory.Exists(Path.Combine(root, "Only")));
			Assert.False(File.Exists(Path.Combine(root, "Data", "a1.txt")));
			Assert.True(File.Exists(Path.Combine(root, "Data", "a12.txt")));
			Directory.Delete(root, true);
		}

		[Fact]
		public void MoveTaskWithExclusionMovesTheFilesThatDoNotMatchCaseSensitively()
		{
			string root = MakeTree("src/a.cs", "src/B.CS", "src/c.txt");
			string target = Path.Combine(root, "out");

			Run("task", "move", "source", Path.Combine(root, "src"), "target", target, "pattern", "!*.cs");

			Assert.True(File.Exists(Path.Combine(root, "src", "a.cs")));
			Assert.True(File.Exists(Path.Combine(target, "B.CS")));
			Assert.True(File.Exists(Path.Combine(target, "c.txt")));
			Assert.False(File.Exists(Path.Combine(root, "src", "c.txt")));
			Directory.Delete(root, true);
		}

		[Fact]
		public void CopyTasksCopyTheTreeOrOnlyTheListedFiles()
		{
			string root = MakeTree("src/a.dll", "src/b.dll", "src/sub/c.xml", "list.txt");
			File.WriteAllLines(Path.Combine(root, "list.txt"), new[] { "b.dll" });
			Directory.CreateDirectory(Path.Combine(root, "only"));

			Run("task", "copy", "source", Path.Combine(root, "src"), "target", Path.Combine(root, "all"));
			Run("task", "copylist", "list", Path.Combine(root, "list.txt"), "source", Path.Combine(root, "src"), "target", Path.Combine(root, "only"));

			Assert.Equal("src/sub/c.xml", File.ReadAllText(Path.Combine(root, "all", "sub", "c.xml")));
			Assert.True(File.Exists(Path.Combine(root, "all", "a.dll")));
			Assert.Equal(new[] { Path.Combine(root, "only", "b.dll") }, Directory.GetFiles(Path.Combine(root, "only")));
			Directory.Delete(root, true);
		}

		[Fact]
		public void DllsTaskCopiesTheAssembliesIntoEveryBinFolderOfTheSamples()
		{
			string root = MakeTree("lib/Controls.dll", "lib/readme.txt", "samples/A/Bin/keep.txt", "samples/B/src/bin/x.txt", "samples/C/obj/y.txt");

			Run("task", "dlls", "source", Path.Combine(root, "lib"), "target", Path.Combine(root, "samples"));

			Assert.True(File.Exists(Path.Combine(root, "samples", "A", "Bin", "Controls.dll")));
			Assert.True(File.Exists(Path.Combine(root, "samples", "B", "src", "bin", "Controls.dll")));
			Assert.False(File.Exists(Path.Combine(root, "samples", "A", "Bin", "readme.txt")));
			Assert.False(File.Exists(Path.Combine(root, "samples", "C", "obj", "Controls.dll")));
			Directory.Delete(root, true);
		}

		[Fact]
		public void UnzipTaskExtractsTheArchiveIntoTheTargetFolder()
		{
			string root = MakeTree("pack/Samples/App.sln", "pack/readme.txt");
			string zip = Path.Combine(root, "samples.zip");
			new FastZip().CreateZip(zip, Path.Combine(root, "pack"), true, null);

			Run("task", "unzip", "zipfile", zip, "targetfolder", Path.Combine(root, "out"));

			Assert.Equal("pack/Samples/App.sln", File.ReadAllText(Path.Combine(root, "out", "Samples", "App.sln")));
			Assert.True(File.Exists(Path.Combine(root, "out", "readme.txt")));
			Directory.Delete(root, true);
		}
	}
}
