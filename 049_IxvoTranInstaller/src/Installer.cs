/*
 * Runs as an installer class driven by System.Configuration.Install: Install and Uninstall read a
 * "task" value from the install context parameters and call one helper per task. The helpers copy,
 * move, delete or unzip files, grant a user full control over folders, register COM controls with
 * regsvr32, and install Visual Studio item templates and toolbox entries. They also upgrade
 * solutions with devenv and rewrite the target framework of project files. Visual Studio versions
 * given as years or major numbers are mapped to registry version keys under
 * HKLM\SOFTWARE\Microsoft\VisualStudio and, for the "all versions" tasks, filtered to those keys
 * that exist. Toolbox installs append assembly names to a per-version log file next to this
 * assembly, and toolbox uninstall reads that file back to delete the same registry keys and lower
 * a counter, so both steps need the same installer folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using System.Text.RegularExpressions;


namespace IxvoTran.Installer
{
	/// <summary>
	/// RunInstaller(true) marks this class so the installer tooling creates it and calls its
	/// Install and Uninstall overrides.
	/// </summary>
	[RunInstaller(true)]
	public class Installer : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Folder of the running installer assembly, always ending in a separator, so file names
		/// can be appended directly; the toolbox log files, FullName.exe and vswhere.exe are all
		/// resolved against it.
		/// </summary>
		private string instAsmFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
			+ System.IO.Path.DirectorySeparatorChar;

		private System.ComponentModel.IContainer components;


		public Installer()
			: base()
		{
			//This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Dispatches on the "task" parameter after the base install has run; every branch reads
		/// its own named parameters from Context.Parameters, and a parameter that was not passed
		/// comes back as null.
		/// </summary>
		public override void Install(IDictionary savedState)
		{
			LogMessage("installing...");

			// A missing "task" gives null, which matches no branch, so only the base install and
			// the log calls run.
			string task = Context.Parameters["task"];

			LogMessage("task: " + task);

			// call the base
			base.Install(savedState);


			// Each task is tested with its own if rather than else-if, but a single string can
			// equal only one name, so at most one branch does work per call.
			if (task == "acl")
			{
				string folder = Context.Parameters["folder"];
				string user = Context.Parameters["user"];
				SetSampleFoldersSecurity(folder, user);
			}

			if (task == "jar")
			{
				string jarLocation = Context.Parameters["source"];
				string targetFolder = Context.Parameters["target"];
				CopyJar(jarLocation, targetFolder);
			}

			if (task == "jarr")
			{
				string jarLocation = Context.Parameters["source"];
				string targetFolder = Context.Parameters["target"];
				CopyJarRecursive(jarLocation, targetFolder);
			}

			if (task == "dlls")
			{
				string dllDir = Context.Parameters["source"];
				string targetDir = Context.Parameters["target"];
				CopyBin(dllDir, targetDir);
			}

			if (task == "copy")
			{
				string source = Context.Parameters["source"];
				string target = Context.Parameters["target"];
				CopyRecursively(source, target);
			}

			if (task == "copylist")
			{
				string listFile = Context.Parameters["list"];
				string source = Context.Parameters["source"];
				string target = Context.Parameters["target"];
				CopyList(listFile, source, target);
			}

			if (task == "vst")
			{
				string itemTemplateFile = Context.Parameters["name"];
				string itemTemplateDirCS = Context.Parameters["csfolder"];
				string itemTemplateDirVB = Context.Parameters["vbfolder"];
				string vsver = Context.Parameters["vsver"];
				// With no vsver the three-argument overload installs into the 2005, 2008 and 2010
				// folders; otherwise only the one named version is used.
				if (String.IsNullOrEmpty(vsver))
					 InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB);
				else InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, vsver);
			}

			// Unlike "vst", this filters the requested versions down to those registered in the
			// registry and also copies into the per-user 2017, 2019 and 2022 template folders.
			if (task == "vsta")
			{
				string itemTemplateFile = Context.Parameters["name"];
				string itemTemplateDirCS = Context.Parameters["csfolder"];
				string itemTemplateDirVB = Context.Parameters["vbfolder"];
				string vsver = Context.Parameters["vsver"];
				InstallTemplateAllStudioVersions(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, vsver);
			}

			if (task == "vst2005")  // deprecated
			{
				string itemTemplateFile = Context.Parameters["name"];
				string itemTemplateDirCS = Context.Parameters["csfolder"];
				string itemTemplateDirVB = Context.Parameters["vbfolder"];
				InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, "2005");
			}

			if (task == "vst2008")  // deprecated
			{
				string itemTemplateFile = Context.Parameters["name"];
				string itemTemplateDirCS = Context.Parameters["csfolder"];
				string itemTemplateDirVB = Context.Parameters["vbfolder"];
				InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, "2008");
			}

			if (task == "vst2010")  // deprecated
			{
				string itemTemplateFile = Context.Parameters["name"];
				string itemTemplateDirCS = Context.Parameters["csfolder"];
				string itemTemplateDirVB = Context.Parameters["vbfolder"];
				InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, "2010");
			}

			// Registers a single assembly on one toolbox tab for one Visual Studio version; "tcia"
			// does the same for every matching registered version.
			if (task == "tci")
			{				
				string dll = Context.Parameters["dll"];
				string platform = Context.Parameters["platform"];
				string vsver = Context.Parameters["vsver"];
				string tabName = Context.Parameters["tabname"];
				InstallToolboxItems(dll, platform, vsver, tabName);
			}

			if (task == "tcia")
			{
				string dll = Context.Parameters["dll"];
				string platform = Context.Parameters["platform"];
				string vsver = Context.Parameters["vsver"];
				string tabName = Context.Parameters["tabname"];
				InstallToolboxAllStudioVersions(dll, platform, vsver, tabName);
			}

			// Reads the tab, platform, version and assembly list from an XML file instead of from
			// separate parameters.
			if (task == "tcix")
			{
				string xml = Context.Parameters["xml"];
				string vsver = Context.Parameters["vsver"];
				InstallToolboxItems(xml, vsver);
			}

			if (task == "tcixa")
			{
				string xml = Context.Parameters["xml"];
				string vsver = Context.Parameters["vsver"];
				InstallToolboxAllStudioVersions(xml, vsver);
			}

			// This InvokeVs overload takes the version first and the command line second, the
			// reverse of the array overload it forwards to.
			if (task == "devenv")
			{
				string vsver = Context.Parameters["vsver"];
				InvokeVs(vsver, Context.Parameters["params"]);
			}

			if (task == "devenva")
			{
				string vsver = Context.Parameters["vsver"];
				InvokeVsAllStudioVersions(Context.Parameters["params"], vsver);
			}

			// For "pkg" only the presence of the vs2005 and vs2008 keys matters, not their values;
			// each present key runs that version's devenv with /setup.
			if (task == "pkg")  //package
			{				
				bool vs2005 = Context.Parameters.ContainsKey("vs2005");
				bool vs2008 = Context.Parameters.ContainsKey("vs2008");
				InvokeVs("/setup", vs2005, vs2008);
			}

			if (task == "unzip")
			{
				string zipFile = Context.Parameters["zipfile"];
				string targetFolder = Context.Parameters["targetfolder"];
				Unzip(zipFile, targetFolder);
			}

			if (task == "upgrade")
			{
				string folder = Context.Parameters["folder"];
				string targetVs = Context.Parameters["vs"];
				string targetFramework = Context.Parameters["framework"];
				Upgrade(folder, targetVs, targetFramework);
			}

			if (task == "unzipupgrade")
			{
				string zipFile = Context.Parameters["zipfile"];
				string targetFolder = Context.Parameters["targetfolder"];
				string targetVs = Context.Parameters["vs"];
				string targetFramework = Context.Parameters["framework"];

				// The upgrade runs only when extraction succeeded, because Unzip returns false
				// after logging any exception.
				if (Unzip(zipFile, targetFolder))
					Upgrade(targetFolder, targetVs, targetFramework);
			}

			// Backslashes doubled by the caller's quoting are collapsed first; recursion is on
			// only for the value "true" in any letter case, so any other value, or none, means the
			// top folder only.
			if (task == "delete")
			{
				string folder = NormalizePath(Context.Parameters["folder"]);
				string pattern = Context.Parameters["pattern"];
				bool recursive = string.Equals(Context.Parameters["recursive"], "true", StringComparison.InvariantCultureIgnoreCase);

				LogMessage("folder = " + folder);
				LogMessage("pattern = " + pattern);
				LogMessage("recursive = " + recursive.ToString());
				DeleteFolderContent(folder, pattern, recursive);
			}

			// Move uses the same pattern syntax as delete: "|" separates wildcards and a leading
			// "!" inverts the selection.
			if (task == "move")
			{
				string source = NormalizePath(Context.Parameters["source"]);
				string target = NormalizePath(Context.Parameters["target"]);
				string pattern = Context.Parameters["pattern"];
				bool recursive = string.Equals(Context.Parameters["recursive"], "true", StringComparison.InvariantCultureIgnoreCase);
				MoveFolderContent(source, target, pattern, recursive);
			}

			// The process is started without waiting and without capturing its output, so the
			// install continues while it runs.
			if (task == "call")
			{
				string exe = Context.Parameters["exe"];
				string args = Context.Parameters["args"];
				CallProcess(exe, args, false);
			}

			if (task == "ocx")
			{
				string dll = Context.Parameters["dll"];
				RegisterOcx(dll);
			}

			LogMessage("return...");
			LogMessage("");
		}


		/// <summary>
		/// Undoes the matching Install tasks where an undo exists; tasks such as "copy", "dlls" or
		/// "move" have no branch here, while "delete", "call" and "ocx" act again with the
		/// uninstall-time parameters.
		/// </summary>
		public override void Uninstall(IDictionary savedState)
		{
			string task = Context.Parameters["task"];

			LogMessage("task: " + task);
			
			// call the base
			base.Uninstall(savedState);

			// uninstall from the appropriate folders
			if (task == "jar")
			{
				string targetFolder = Context.Parameters["target"];
				DeleteJar(targetFolder);
			}

			if (task == "pkg") //package
			{
				bool vs2005 = Context.Parameters.ContainsKey("vs2005");
				bool vs2008 = Context.Parameters.ContainsKey("vs2008");

				// The file named by codeBase is deleted before devenv /setup runs, and a failed
				// delete is ignored so the setup call still happens.
				string codeBase = Context.Parameters["codeBase"];
				if (File.Exists(codeBase))
				{
					try
					{
						File.Delete(codeBase);
					}
					catch { }
				}

				InvokeVs("/setup", vs2005, vs2008);
			}

			// Toolbox removal needs no assembly name, because the names come from the log file
			// written when the items were installed.
			if (task == "tci")
			{
				string vsver = Context.Parameters["vsver"];
				UninstallToolboxItems(vsver);
			}

			if (task == "tcia")
			{
				string vsver = Context.Parameters["vsver"];
				UninstallToolboxAllStudioVersions(vsver);
			}

			if (task == "unvst")
			{
				LogMessage("Uninstalling templates...");

				string itemTemplateFile = Context.Parameters["name"];
				string vsver = Context.Parameters["vsver"];
				LogMessage("itemTemplateFile: " + itemTemplateFile);

				// Mirrors "vst": an empty vsver removes the template from the 2005, 2008 and 2010
				// folders.
				if (String.IsNullOrEmpty(vsver))
					 UninstallTemplate(itemTemplateFile);
				else UninstallTemplate(itemTemplateFile, vsver);
			}

			if (task == "unvsta")
			{
				string itemTemplateFile = Context.Parameters["name"];
				string vsver = Context.Parameters["vsver"];
				UninstallTemplateAllStudioVersions(itemTemplateFile, vsver);
			}

			if (task == "unvst2005")  // deprecated 
			{
				LogMessage("Uninstalling templates...");

				string itemTemplateFile = Context.Parameters["name"];
				LogMessage("itemTemplateFile: " + itemTemplateFile);
				UninstallTemplate(itemTemplateFile, "2005");
			}
		

			if (task == "unvst2008")  // deprecated 
			{
				LogMessage("Uninstalling templates...");

				string itemTemplateFile = Context.Parameters["name"];
				LogMessage("itemTemplateFile: " + itemTemplateFile);
				UninstallTemplate(itemTemplateFile, "2008");
			}

			if (task == "unvst2010")  // deprecated 
			{
				LogMessage("Uninstalling templates...");

				string itemTemplateFile = Context.Parameters["name"];
				LogMessage("itemTemplateFile: " + itemTemplateFile);
				UninstallTemplate(itemTemplateFile, "2010");
			}

			// Deletes the whole extraction folder recursively, including files that were added to
			// it after extraction; errors are swallowed by DeleteFolder.
			if (task == "unzip")
			{
				string targetFolder = Context.Parameters["targetfolder"];
				DeleteFolder(targetFolder, true);
			}

			if (task == "delete")
			{
				string folder = NormalizePath(Context.Parameters["folder"]);
				string pattern = Context.Parameters["pattern"];
				bool recursive = string.Equals(Context.Parameters["recursive"], "true", StringComparison.InvariantCultureIgnoreCase);

				LogMessage("folder = " + folder);
				LogMessage("pattern = " + pattern);
				LogMessage("recursive = " + recursive.ToString());
				DeleteFolderContent(folder, pattern, recursive);
			}

			if (task == "call")
			{
				string exe = Context.Parameters["exe"];
				string args = Context.Parameters["args"];
				CallProcess(exe, args, false);
			}

			if (task == "ocx")
			{
				string dll = Context.Parameters["dll"];
				UnregisterOcx(dll);
			}
		}


		// ---------------------------------------------------------------------

		private void RegisterOcx(string dll)
		{
			LogMessage("RegisterOcx: " + dll);

			// The path is wrapped in quotes so a path containing spaces reaches regsvr32 as one
			// argument.
			string args = String.Format("\"{0}\"", dll);
			CallProcess("regsvr32.exe", args, false);
		}

		private void UnregisterOcx(string dll)
		{
			LogMessage("UnregisterOcx: " + dll);

			// The /u switch makes regsvr32 unregister the control instead of registering it.
			string args = String.Format("/u \"{0}\"", dll);
			CallProcess("regsvr32.exe", args, false);
		}

		private void InvokeVsAllStudioVersions(string parameters)
		{
			// With ">2010" GetStudioVersions returns the versions after 2010 in its list, namely
			// 2012, 2013 and 2015, before the registry filter is applied.
			InvokeVsAllStudioVersions(parameters, ">2010");
		}

		private void InvokeVsAllStudioVersions(string parameters, string vsver)
		{
			LogMessage("InvokeVsAllStudioVersions parameters: " + parameters);

			// Only versions whose registry key exists are passed on, so devenv is not looked up
			// for versions that are not installed.
			InvokeVs(parameters,
				GetStudioVersions(vsver).Where(vs => StudioRegistryKeyExists(vs)).ToArray());
		}

		/// <summary>
		/// Wraps a single version in an array so the loop overload can handle it.
		/// </summary>
		private void InvokeVs(string vsVersion, string parameters)
		{
			InvokeVs(parameters, new string[] { vsVersion });
		}

		/// <summary>
		/// Runs devenv once per version with the same command line, waiting for each to exit before
		/// starting the next, so the runs never overlap.
		/// </summary>
		private void InvokeVs(string parameters, string[] vsVersions)
		{
			LogMessage("InvokeVs");

			foreach (string vsver in vsVersions)
			{
				string devenvPath = Path.Combine(GetVsInstallationFolder(vsver), "devenv.exe");

				if (string.IsNullOrEmpty(devenvPath))
					continue;

				// A version with no InstallDir value gives just "devenv.exe" as a relative path,
				// which normally fails this check and is skipped with a log entry.
				if (!File.Exists(devenvPath))
				{
					LogMessage(devenvPath + " not found.");
					continue;
				}

				LogMessage("devenvPath: " + devenvPath);
				// A failure to start or wait is logged and the loop moves on to the next version
				// rather than stopping.
				try
				{
					// start the vs setup process and wait
					Process.Start(devenvPath, parameters).WaitForExit();
				}
				catch (Exception e)
				{
					LogMessage(e.Message);
				}
			}
		}

		/// <summary>
		/// Older form used by the "pkg" task: devenv is located through the EnvironmentPath value
		/// under each version's Setup\VS key instead of through InstallDir.
		/// </summary>
		private void InvokeVs(string parameters, bool vs80, bool vs90)
		{
			// register template item for Visual Studio 2005
			if (vs80)
			{
				using (RegistryKey keyVs80 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0\Setup\VS"))
				{
					if (keyVs80 != null)
					{
						string vs = keyVs80.GetValue("EnvironmentPath").ToString();
						if (!string.IsNullOrEmpty(vs) && File.Exists(vs))
						{
							try
							{
								// start the vs setup process and wait
								Process.Start(vs, parameters).WaitForExit();
							}
							catch (Exception e)
							{
								LogMessage(e.Message);
							}
						}
					}
				}
			}

			// register template item for Visual Studio 2008
			if (vs90)
			{
				using (RegistryKey keyVs90 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS"))
				{
					if (keyVs90 != null)
					{
						string vs = keyVs90.GetValue("EnvironmentPath").ToString();
						if (!string.IsNullOrEmpty(vs) && File.Exists(vs))
						{
							try
							{
								// start the vs setup process and wait
								Process.Start(vs, parameters).WaitForExit();
							}
							catch (Exception e)
							{
								LogMessage(e.Message);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Entry point for the "acl" task; any failure, such as a missing folder, is logged with
		/// its stack trace and not rethrown, so the install continues.
		/// </summary>
		private void SetSampleFoldersSecurity(string samplesFolder, string userName)
		{
			LogMessage("samplesFolder: " + samplesFolder);
			LogMessage("userName: " + userName);

			try
			{
				DirectoryInfo dinfo = new DirectoryInfo(samplesFolder);
				SetSampleFoldersSecurity(dinfo, userName, 0);
			}
			catch (Exception e)
			{ 
				LogMessage(e.Message); 
				LogMessage(e.StackTrace); 
			}
		}


		/// <summary>
		/// Adds an allow rule giving the user full control to one file's existing access list,
		/// keeping its other rules; errors are logged and swallowed.
		/// </summary>
		private void SetFileSecurity(string fileName, string userName)
		{
			try
			{
				FileInfo finfo = new FileInfo(fileName);
				System.Security.AccessControl.FileSecurity fsec = finfo.GetAccessControl();

				fsec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(userName, 
					System.Security.AccessControl.FileSystemRights.FullControl,
					System.Security.AccessControl.AccessControlType.Allow));

				finfo.SetAccessControl(fsec);
			}
			catch (Exception e)
			{ 
				LogMessage(e.Message); 
				LogMessage(e.StackTrace); 
			}
		}


		/// <summary>
		/// Walks the folder tree adding a full-control rule for the user to every file and
		/// subfolder; the root folder itself is not changed, only its contents.
		/// </summary>
		private void SetSampleFoldersSecurity(System.IO.DirectoryInfo dirInfo, string userName, int depth)
		{
			// Depth starts at 0 for the root, so folders down to depth 13 are processed and
			// anything deeper is left unchanged.
			if (depth > 13)
				return;

			try
			{
				// An exception on any file ends the work on this folder, because the catch wraps
				// the whole body; the files and subfolders after it at this level are skipped.
				FileInfo[] files = dirInfo.GetFiles();
				for (int i = 0; i < files.Length; i++)
				{
					FileInfo fInfo = files[i];
					System.Security.AccessControl.FileSecurity fsec = fInfo.GetAccessControl();

					fsec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(userName,
						System.Security.AccessControl.FileSystemRights.FullControl,
						System.Security.AccessControl.AccessControlType.Allow));

					fInfo.SetAccessControl(fsec);
				}

				DirectoryInfo[] dirs = dirInfo.GetDirectories();
				foreach (DirectoryInfo dInfo in dirs)
				{
					System.Security.AccessControl.DirectorySecurity dsec = dInfo.GetAccessControl();

					dsec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(userName,
						System.Security.AccessControl.FileSystemRights.FullControl,
						System.Security.AccessControl.AccessControlType.Allow));

					dInfo.SetAccessControl(dsec);

					// Each recursive call has its own try, so a failure deep in one subfolder does
					// not stop the siblings at this level.
					SetSampleFoldersSecurity(dInfo, userName, depth+1);
				}
			}
			catch (Exception e)
			{ 
				LogMessage(e.Message); 
				LogMessage(e.StackTrace); 
			}
		}


		/// <summary>
		/// Copies JDiagram.jar from the source folder into every direct child folder of the target,
		/// overwriting existing copies; the first failure silently ends the loop.
		/// </summary>
		private void CopyJar(string jarLocation, string targetFolder)
		{
			try
			{
				if (!jarLocation.EndsWith("\\"))
					jarLocation += "\\";

				jarLocation += ("JDiagram.jar");

				DirectoryInfo dirInfo = new DirectoryInfo(targetFolder);
				DirectoryInfo[] dirs = dirInfo.GetDirectories();
                foreach (DirectoryInfo dir in dirs)
				{
					string fileName = dir.FullName;
					if (!fileName.EndsWith("\\"))
						fileName += "\\";

					fileName += ("JDiagram.jar");

					File.Copy(jarLocation, fileName, true);
				}
			}
			catch { }
		}


		/// <summary>
		/// Copies JDiagram.jar into every folder that holds a solution file, searching downward
		/// from the target folder.
		/// </summary>
		private void CopyJarRecursive(string jarLocation, string targetFolder)
		{
			try
			{
				if (!jarLocation.EndsWith("\\"))
					jarLocation += "\\";

				jarLocation += ("JDiagram.jar");

				DirectoryInfo dirInfo = new DirectoryInfo(targetFolder);
				CopyRecursive(jarLocation, dirInfo, "*.sln");
			}
			catch { }
		}


		/// <summary>
		/// When the folder holds a file matching the condition, the file is copied there and the
		/// search stops for that branch; otherwise every subfolder is searched. Example: with
		/// target\A\x.sln and target\A\B\y.sln, only A receives the copy.
		/// </summary>
		private void CopyRecursive(string file, DirectoryInfo targetFolder, string condition)
		{
			try
			{
				FileInfo[] files = targetFolder.GetFiles(condition);

				if (files.Length != 0)
				{
					string fileName = Path.Combine(targetFolder.FullName, 
						Path.GetFileName(file));

					File.Copy(file, fileName, true);
				}
				else
				{
					DirectoryInfo[] dirs = targetFolder.GetDirectories();
					foreach (DirectoryInfo dir in dirs)
						CopyRecursive(file, dir, condition);
				}
			}
			catch { }
		}


		/// <summary>
		/// Deletes JDiagram.jar from every direct child folder of the target; File.Delete does not
		/// fail for a missing file, but any other error silently stops the loop.
		/// </summary>
		private void DeleteJar(string targetFolder)
		{
			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(targetFolder);
				DirectoryInfo[] dirs = dirInfo.GetDirectories();
				foreach (DirectoryInfo dir in dirs)
				{
					string fileName = dir.FullName;
					if (!fileName.EndsWith("\\"))
						fileName += "\\";

					fileName += ("JDiagram.jar");

					File.Delete(fileName);
				}
			}
			catch { }
		}


		/// <summary>
		/// Deletes the folder, with its contents when recursive is true; all errors, including a
		/// missing folder, are swallowed.
		/// </summary>
		private void DeleteFolder(string folder, bool recursive)
		{
			try
			{
				DirectoryInfo dir = new DirectoryInfo(folder);
				dir.Delete(recursive);
			}
			catch { }
		}


		private void DeleteFolderContent(string folder, string pattern, bool recursive)
		{
			DeleteFolderContent(new DirectoryInfo(folder), pattern, recursive);
		}

		/// <summary>
		/// The pattern must not be null, because StartsWith is called on it; exceptions from file
		/// deletion are not caught here and reach the caller.
		/// </summary>
		private void DeleteFolderContent(DirectoryInfo dir, string pattern, bool recursive)
		{
			LogMessage("DeleteFolderContent: " + dir.FullName + ", pattern: " + pattern + ", recursive: " + recursive.ToString());

			// Example: "!*.pdb|*.xml" sets exclusion and yields the wildcards "*.pdb" and "*.xml",
			// so every file except .pdb and .xml files is deleted.
			bool exclusion = false;
			string wildcards = pattern;
			if (wildcards.StartsWith("!"))
			{
				exclusion = true;
				wildcards = wildcards.Substring(1);
			}
			string[] wilds = wildcards.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			// Each wildcard is matched ignoring case against the file name only, not the full
			// path.
			Wildcard[] wc = new Wildcard[wilds.Length];
			for (int i = 0; i < wilds.Length; i++)
			{
				LogMessage("wildcard: " + wilds[i]);
				wc[i] = new Wildcard(wilds[i], RegexOptions.IgnoreCase);
			}

			FileInfo[] files = dir.GetFiles();
			foreach (FileInfo f in files)
			{
				LogMessage("matching file: " + f.FullName);

				bool match = false;
				foreach (Wildcard w in wc)
				{
					if (w.IsMatch(f.Name))
					{
						match = true;
						break;
					}
				}

				// XOR picks matching files in normal mode and non-matching files in exclusion
				// mode. An empty pattern gives no wildcards, so nothing matches and nothing is
				// deleted, while "!" alone deletes every file.
				if (exclusion ^ match)
				{
					LogMessage("matched");
					f.Delete();
				}
			}

			if (recursive)
			{
				DirectoryInfo[] subdirs = dir.GetDirectories();
				foreach (DirectoryInfo subdir in subdirs)
				{
					DeleteFolderContent(subdir, pattern, recursive);
					// A subfolder is removed only after its own cleanup leaves it with no files
					// and no folders, so folders that still hold kept files survive.
					if (subdir.GetFiles().Length == 0 && subdir.GetDirectories().Length == 0)
					{
						subdir.Delete();
					}
				}
			}
		}


		private void MoveFolderContent(string source, string target, string pattern, bool recursive)
		{
			MoveFolderContent(new DirectoryInfo(source), new DirectoryInfo(target), pattern, recursive);
		}

		/// <summary>
		/// Files are moved by copying them and then deleting the originals, and target folders are
		/// created as the recursion reaches them.
		/// </summary>
		private void MoveFolderContent(DirectoryInfo source, DirectoryInfo target, string pattern, bool recursive)
		{
			if (!target.Exists)
				target.Create();

			bool exclusion = false;
			string wildcards = pattern;
			if (wildcards.StartsWith("!"))
			{
				exclusion = true;
				wildcards = wildcards.Substring(1);
			}
			string[] wilds = wildcards.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			Wildcard[] wc = new Wildcard[wilds.Length];
			// Unlike DeleteFolderContent, these wildcards are built without
			// RegexOptions.IgnoreCase.
			for (int i = 0; i < wilds.Length; i++)
				wc[i] = new Wildcard(wilds[i]);

			FileInfo[] files = source.GetFiles();
			foreach (FileInfo f in files)
			{
				bool match = false;
				foreach (Wildcard w in wc)
				{
					if (w.IsMatch(f.Name))
					{
						match = true;
						break;
					}
				}

				if (exclusion ^ match)
				{
					// CopyTo is called without overwrite, so an existing file of the same name in
					// the target throws; the source file then stays in place and the exception
					// ends the move.
					f.CopyTo(Path.Combine(target.FullName, f.Name));
					f.Delete();
				}
			}

			if (recursive)
			{
				// use this to check that target is not subfolder of source
				Uri targetUri = new Uri(target.FullName);

				DirectoryInfo[] subdirs = source.GetDirectories();
				foreach (DirectoryInfo subdir in subdirs)
				{
					DirectoryInfo nextTargetSubDir = new DirectoryInfo(Path.Combine(target.FullName, subdir.Name));
					// A source subfolder whose URI equals the target folder is skipped, so moving
					// into a child of the source does not recurse into the files already moved
					// there.
					if (new Uri(subdir.FullName) != targetUri)
					{
						MoveFolderContent(subdir, nextTargetSubDir, pattern, recursive);
						// Source subfolders left empty after the move are deleted, the same rule
						// DeleteFolderContent uses.
						if (subdir.GetFiles().Length == 0 && subdir.GetDirectories().Length == 0)
						{
							subdir.Delete();
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Copies every .dll found directly in dllDir into each folder named "bin" anywhere below
		/// targetDir; nothing happens when dllDir has no .dll files, and any error is swallowed.
		/// </summary>
		private void CopyBin(string dllDir, string targetDir)
		{
			LogMessage("dllDir: " + dllDir);
			LogMessage("targetDir: " + targetDir);

			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(targetDir);

				DirectoryInfo dllDirInfo = new DirectoryInfo(dllDir);
				FileInfo[] files = dllDirInfo.GetFiles("*.dll");
				if (files.Length == 0)
					return;

				CopyFiles(files, dirInfo, "bin");
			}
			catch { }
		}


		// Reqursivelly search for a directory with name equal to matchinDirName. 
		// If found, copy all files in it.
		private void CopyFiles(FileInfo[] files, DirectoryInfo targetDir, string matchingDirName)
		{
			try
			{
				DirectoryInfo[] dirs = targetDir.GetDirectories();
				foreach (DirectoryInfo t in dirs)
				{
					// The name comparison ignores case, so "Bin" and "BIN" also match.
					if (String.Compare(t.Name, matchingDirName, true) == 0)
					{
						foreach (FileInfo f in files)
						{
							string fileName = Path.Combine(t.FullName, f.Name);
							File.Copy(f.FullName, fileName, true);
						}
					}

					// The recursion runs for every subfolder, matched or not, so "bin" folders
					// nested inside other "bin" folders also receive the files.
					CopyFiles(files, t, matchingDirName);
				}				
			}
			catch { }
		}
		
		
		/// <summary>
		/// Public entry point that logs any exception instead of throwing; files copied before the
		/// failure stay in the target.
		/// </summary>
		public static void CopyRecursively(string source, string target)
		{
			LogMessage(string.Format("CopyRecursively: from {0} to {1}", source, target));

			try
			{
				CopyRecursively(new DirectoryInfo(source), new DirectoryInfo(target));
			}
			catch (Exception e)
			{
				LogMessage(e.Message);
			}
		}
		
		
		/// <summary>
		/// Creates the target when missing, copies every file with overwrite, then repeats for each
		/// subfolder, so the target ends up with the full source tree.
		/// </summary>
		public static void CopyRecursively(DirectoryInfo source, DirectoryInfo target)
		{
			// copy the current  
            if (!Directory.Exists(target.FullName))
				Directory.CreateDirectory(target.FullName);
			
            FileInfo[] files = source.GetFiles();
            foreach (FileInfo f in files)
               f.CopyTo(Path.Combine(target.ToString(), f.Name), true);

			// proceed with subdirs
            DirectoryInfo[] dirs = source.GetDirectories();
            foreach (DirectoryInfo s in dirs)
			{
				// CreateSubdirectory returns the existing folder when it is already present, so
				// repeated copies into the same target are fine.
				DirectoryInfo destination = target.CreateSubdirectory(s.Name);
				CopyRecursively(s, destination);
			}
		}
		
		
		/// <summary>
		/// Copies from the top level of source into target only those files whose names appear as
		/// whole lines in the list file; subfolders are not searched.
		/// </summary>
		public static void CopyList(string listFile, string source, string target)
		{
			try
			{
				// read the file list
				string[] files = File.ReadAllLines(listFile);

				// resolve the source & target
				DirectoryInfo dInfoSrc = new DirectoryInfo(source);
				DirectoryInfo dInfoTrg = new DirectoryInfo(target);
				
				// copy
				FileInfo[] srcFiles = dInfoSrc.GetFiles();
				for (int i = 0; i < srcFiles.Length; i++)
				{
					FileInfo f = srcFiles[i];
					// The match is exact and case-sensitive, so a list line with extra spaces or
					// different case does not select the file.
					if (files.Contains(f.Name))
						f.CopyTo(Path.Combine(target.ToString(), f.Name), true);
				}
			}
			catch (Exception e)
			{
				LogMessage(e.Message);
			}
		}
		
		
		// deprecated
		private void InstallTemplate(string itemTemplateFile, string itemTemplateDirCS, string itemTemplateDirVB)
		{
			// Each call returns early when that version has no InstallDir in the registry, so
			// unregistered versions are skipped.
			InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, "2005");
			InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, "2008");
			InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, "2010");
		}


		/// <summary>
		/// Resolves the version's install folder from the registry and hands it to
		/// InstallTemplateDir.
		/// </summary>
		private void InstallTemplate(string itemTemplateFile, string itemTemplateDirCS, string itemTemplateDirVB, string vsVersion)
		{
			string vInstallDir = GetVsInstallationFolder(vsVersion);
			LogMessage("Installing template in " + vsVersion + "...");
			InstallTemplateDir(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, vInstallDir);
		}
		
		
		/// <summary>
		/// Copies one template file into the English (1033) C# and VB item template folders of the
		/// given install folder, then runs devenv /installvstemplates so the new template is picked
		/// up.
		/// </summary>
		private void InstallTemplateDir(string itemTemplateFile, string itemTemplateDirCS, string itemTemplateDirVB, string vsInstallDir)
		{
			LogMessage("itemTemplateFile: " + itemTemplateFile);
			LogMessage("itemTemplateDirCS: " + itemTemplateDirCS);
			LogMessage("itemTemplateDirVB: " + itemTemplateDirVB);
			LogMessage("vInstallDir: " + vsInstallDir);

			// An empty folder means the version is not registered, so nothing is copied and devenv
			// is not run.
			if (string.IsNullOrEmpty(vsInstallDir))
				return;

			string itemTemplatesDirCS = Path.Combine(vsInstallDir, "ItemTemplates\\CSharp\\1033");
			string itemTemplatesDirVB = Path.Combine(vsInstallDir, "ItemTemplates\\VisualBasic\\1033");

			string vDevenvFilePath = Path.Combine(vsInstallDir, "devenv.exe");
			LogMessage("vDevenvFilePath: " + vDevenvFilePath);

			try
			{
				// copy the item templates
				string sourceItemTemplateCS = Path.Combine(itemTemplateDirCS, itemTemplateFile);
				string sourceItemTemplateVB = Path.Combine(itemTemplateDirVB, itemTemplateFile);

				string vDestItemTemplateCS = Path.Combine(itemTemplatesDirCS, itemTemplateFile);
				string vDestItemTemplateVB = Path.Combine(itemTemplatesDirVB, itemTemplateFile);

				// Both copies share one try, so if the C# copy fails the VB copy is skipped; the
				// devenv refresh below still runs.
				File.Copy(sourceItemTemplateCS, vDestItemTemplateCS, true);
				File.Copy(sourceItemTemplateVB, vDestItemTemplateVB, true);

				LogMessage("sourceItemTemplateCS: " + sourceItemTemplateCS);
				LogMessage("vDestItemTemplateCS: " + vDestItemTemplateCS);
				LogMessage("sourceItemTemplateVB: " + sourceItemTemplateVB);
				LogMessage("vDestItemTemplateVB: " + vDestItemTemplateVB);
			}
			catch { }


			// run Visual Studio to refresh the template cache
			if (File.Exists(vDevenvFilePath))
			{
				try
				{
					Process proc = Process.Start(vDevenvFilePath, "/installvstemplates");
					proc.WaitForExit();
					LogMessage("vs exit code: " + proc.ExitCode);
				}
				catch (Exception e)
				{ 
					LogMessage(e.Message);
				}
			}
		}


		/// <summary>
		/// Copies the C# and VB template into the per-user Documents template folders for 2017,
		/// 2019 and 2022, and grants the "user" parameter full control over each copy.
		/// </summary>
		private void InstallTemplateDir2017Plus(string itemTemplateFile, string itemTemplateDirCS, string itemTemplateDirVB)
		{
			string pathToDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (!Directory.Exists(pathToDocuments))
				return;
			// The folder paths below are built by string concatenation, so a trailing separator is
			// added first.
			if (!pathToDocuments.EndsWith("" + Path.DirectorySeparatorChar))
				pathToDocuments += Path.DirectorySeparatorChar;

			string itemTemplatesDir2017CS = pathToDocuments + @"Visual Studio 2017\Templates\ItemTemplates\Visual C#\";
			string itemTemplatesDir2017VB = pathToDocuments + @"Visual Studio 2017\Templates\ItemTemplates\Visual Basic\";

			string itemTemplatesDir2019CS = pathToDocuments + @"Visual Studio 2019\Templates\ItemTemplates\Visual C#\";
			string itemTemplatesDir2019VB = pathToDocuments + @"Visual Studio 2019\Templates\ItemTemplates\Visual Basic\";

			string itemTemplatesDir2022CS = pathToDocuments + @"Visual Studio 2022\Templates\ItemTemplates\Visual C#\";
			string itemTemplatesDir2022VB = pathToDocuments + @"Visual Studio 2022\Templates\ItemTemplates\Visual Basic\";

			string user = Context.Parameters["user"];

			try
			{
				// copy the item templates
				string sourceItemTemplateCS = Path.Combine(itemTemplateDirCS, itemTemplateFile);
				string sourceItemTemplateVB = Path.Combine(itemTemplateDirVB, itemTemplateFile);

				// Each version and language is copied only when its folder already exists; missing
				// folders are not created.
				if (Directory.Exists(itemTemplatesDir2017CS))
				{
					string vItemTemplateCS2017 = Path.Combine(itemTemplatesDir2017CS, itemTemplateFile);
					File.Copy(sourceItemTemplateCS, vItemTemplateCS2017, true);
					this.SetFileSecurity(vItemTemplateCS2017, user);
				}

				if (Directory.Exists(itemTemplatesDir2017VB))
				{
					string vItemTemplateVB2017 = Path.Combine(itemTemplatesDir2017VB, itemTemplateFile);
					File.Copy(sourceItemTemplateVB, vItemTemplateVB2017, true);
					this.SetFileSecurity(vItemTemplateVB2017, user);
				}


				if (Directory.Exists(itemTemplatesDir2019CS))
				{
					string vItemTemplateCS2019 = Path.Combine(itemTemplatesDir2019CS, itemTemplateFile);
					File.Copy(sourceItemTemplateCS, vItemTemplateCS2019, true);
					this.SetFileSecurity(vItemTemplateCS2019, user);
				}

				if (Directory.Exists(itemTemplatesDir2019VB))
				{
					string vItemTemplateVB2019 = Path.Combine(itemTemplatesDir2019VB, itemTemplateFile);
					File.Copy(sourceItemTemplateVB, vItemTemplateVB2019, true);
					this.SetFileSecurity(vItemTemplateVB2019, user);
				}


				if (Directory.Exists(itemTemplatesDir2022CS))
				{
					string vItemTemplateCS2022 = Path.Combine(itemTemplatesDir2022CS, itemTemplateFile);
					File.Copy(sourceItemTemplateCS, vItemTemplateCS2022, true);
					this.SetFileSecurity(vItemTemplateCS2022, user);
				}

				if (Directory.Exists(itemTemplatesDir2022VB))
				{
					string vItemTemplateVB2022 = Path.Combine(itemTemplatesDir2022VB, itemTemplateFile);
					File.Copy(sourceItemTemplateVB, vItemTemplateVB2022, true);
					this.SetFileSecurity(vItemTemplateVB2022, user);
				}
			}
			catch { }
		}


		/// <summary>
		/// Removes the template from the same six per-user folders that InstallTemplateDir2017Plus
		/// writes to; missing folders or files are skipped, and any other error stops the rest
		/// silently.
		/// </summary>
		private void UninstallTemplateDir2017Plus(string itemTemplateFile)
		{
			string pathToDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (!Directory.Exists(pathToDocuments))
				return;
			if (!pathToDocuments.EndsWith("" + Path.DirectorySeparatorChar))
				pathToDocuments += Path.DirectorySeparatorChar;

			string itemTemplatesDir2017CS = pathToDocuments + @"Visual Studio 2017\Templates\ItemTemplates\Visual C#\";
			string itemTemplatesDir2017VB = pathToDocuments + @"Visual Studio 2017\Templates\ItemTemplates\Visual Basic\";

			string itemTemplatesDir2019CS = pathToDocuments + @"Visual Studio 2019\Templates\ItemTemplates\Visual C#\";
			string itemTemplatesDir2019VB = pathToDocuments + @"Visual Studio 2019\Templates\ItemTemplates\Visual Basic\";

			string itemTemplatesDir2022CS = pathToDocuments + @"Visual Studio 2022\Templates\ItemTemplates\Visual C#\";
			string itemTemplatesDir2022VB = pathToDocuments + @"Visual Studio 2022\Templates\ItemTemplates\Visual Basic\";

			string user = Context.Parameters["user"];

			try
			{
				if (Directory.Exists(itemTemplatesDir2017CS))
				{
					string vItemTemplateCS2017 = Path.Combine(itemTemplatesDir2017CS, itemTemplateFile);
					if (File.Exists(vItemTemplateCS2017))
						File.Delete(vItemTemplateCS2017);
				}

				if (Directory.Exists(itemTemplatesDir2017VB))
				{
					string vItemTemplateVB2017 = Path.Combine(itemTemplatesDir2017VB, itemTemplateFile);
					if (File.Exists(vItemTemplateVB2017))
						File.Delete(vItemTemplateVB2017);
				}


				if (Directory.Exists(itemTemplatesDir2019CS))
				{
					string vItemTemplateCS2019 = Path.Combine(itemTemplatesDir2019CS, itemTemplateFile);
					if (File.Exists(vItemTemplateCS2019))
						File.Delete(vItemTemplateCS2019);
				}

				if (Directory.Exists(itemTemplatesDir2019VB))
				{
					string vItemTemplateVB2019 = Path.Combine(itemTemplatesDir2019VB, itemTemplateFile);
					if (File.Exists(vItemTemplateVB2019))
						File.Delete(vItemTemplateVB2019);
				}


				if (Directory.Exists(itemTemplatesDir2022CS))
				{
					string vItemTemplateCS2022 = Path.Combine(itemTemplatesDir2022CS, itemTemplateFile);
					if (File.Exists(vItemTemplateCS2022))
						File.Delete(vItemTemplateCS2022);
				}

				if (Directory.Exists(itemTemplatesDir2022VB))
				{
					string vItemTemplateVB2022 = Path.Combine(itemTemplatesDir2022VB, itemTemplateFile);
					if (File.Exists(vItemTemplateVB2022))
						File.Delete(vItemTemplateVB2022);
				}
			}
			catch { }
		}


		/// <summary>
		/// Installs into each listed version in order; each version handles its own errors.
		/// </summary>
		private void InstallTemplate(string itemTemplateFile, string itemTemplateDirCS, string itemTemplateDirVB, string[] vsVersions)
		{
			foreach (string vsver in vsVersions)
				InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB, vsver);
		}

		
		/// <summary>
		/// vsver selects the candidate versions as GetStudioVersions describes, and the per-user
		/// 2017, 2019 and 2022 folders are filled afterwards, whatever versions were selected.
		/// </summary>
		private void InstallTemplateAllStudioVersions(string itemTemplateFile, string itemTemplateDirCS, string itemTemplateDirVB, string vsver)
		{
			InstallTemplate(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB,
				GetStudioVersions(vsver).Where(vs => StudioRegistryKeyExists(vs)).ToArray());

			InstallTemplateDir2017Plus(itemTemplateFile, itemTemplateDirCS, itemTemplateDirVB);
		}


		/// <summary>
		/// After the per-version removals, the per-user 2017+ folders are always cleaned as well,
		/// even when the array is empty.
		/// </summary>
		private void UninstallTemplate(string itemTemplateFile, string[] vsVersions)
		{
			foreach (string vsver in vsVersions)
				UninstallTemplate(itemTemplateFile, vsver);

			UninstallTemplateDir2017Plus(itemTemplateFile);
		}


		/// <summary>
		/// A null vsver gives all five listed versions before the registry filter.
		/// </summary>
		private void UninstallTemplateAllStudioVersions(string itemTemplateFile, string vsver)
		{
			UninstallTemplate(itemTemplateFile, GetStudioVersions(vsver).Where(vs => StudioRegistryKeyExists(vs)).ToArray());
		}


		/// <summary>
		/// Covers only the 2005, 2008 and 2010 install folders; the per-user 2017+ folders are not
		/// touched by this form.
		/// </summary>
		private void UninstallTemplate(string itemTemplateFile) // deprecated
		{
			UninstallTemplate(itemTemplateFile, "2005");
			UninstallTemplate(itemTemplateFile, "2008");
			UninstallTemplate(itemTemplateFile, "2010");
		}


		/// <summary>
		/// Deletes the template from the C# and VB 1033 folders of the registered install folder,
		/// then runs devenv /installvstemplates so the removal takes effect.
		/// </summary>
		private void UninstallTemplate(string itemTemplateFile, string vsVersion)
		{
			// retrieve Visual Studio installation folder
			string vsInstallDir = GetVsInstallationFolder(vsVersion);
			if (string.IsNullOrEmpty(vsInstallDir))
				return;

			string templatesDirCS = Path.Combine(vsInstallDir, "ItemTemplates\\CSharp\\1033");
			string templatesDirVB = Path.Combine(vsInstallDir, "ItemTemplates\\VisualBasic\\1033");

			string vsDevenvFilePath = Path.Combine(vsInstallDir, "devenv.exe");
			LogMessage("vsDevenvFilePath: " + vsDevenvFilePath);

			// delete the item templates
			try
			{
				string vsDestItemTemplateCS = Path.Combine(templatesDirCS, itemTemplateFile);
				string vsDestItemTemplateVB = Path.Combine(templatesDirVB, itemTemplateFile);
				if (File.Exists(vsDestItemTemplateCS))
					File.Delete(vsDestItemTemplateCS);

				if (File.Exists(vsDestItemTemplateVB))
					File.Delete(vsDestItemTemplateVB);

				LogMessage("vsDestItemTemplateCS: " + vsDestItemTemplateCS);
				LogMessage("vsDestItemTemplateVB: " + vsDestItemTemplateVB);
			}
			catch { }

			// run Visual Studio to refresh the template cache
			if (File.Exists(vsDevenvFilePath))
			{
				try
				{
					Process proc = Process.Start(vsDevenvFilePath, "/installvstemplates");
					proc.WaitForExit();
				}
				catch (Exception e)
				{
					LogMessage(e.Message); 
				}
			}
		}


		/// <summary>
		/// Example: "2012" becomes "11.0", so this checks HKLM\SOFTWARE\Microsoft\VisualStudio\11.0
		/// and closes the key when it is found.
		/// </summary>
		private bool StudioRegistryKeyExists(string vsVersion)
		{
			vsVersion = NormalizeVsVersion(vsVersion);
			string keyReg = String.Format("SOFTWARE\\Microsoft\\VisualStudio\\{0}", vsVersion);

			RegistryKey keyVsStudio = Registry.LocalMachine.OpenSubKey(keyReg);
			if (keyVsStudio == null)
				return false;

			keyVsStudio.Close();
			return true;
		}

		
		private string[] GetStudioVersions()
		{
			return GetStudioVersions(null);
		}


		/// <summary>
		/// Turns a version spec into a list of version names: null gives the five known versions
		/// 2008 to 2015, "&gt;X" gives those after X in that list, and anything else is split on
		/// commas, spaces and semicolons.
		/// </summary>
		private string[] GetStudioVersions(string vsver)
		{
			List<string> versions =
				new List<string> { "2008", "2010", "2012", "2013", "2015" };
			
			if (vsver == null)
				return versions.ToArray();
			
			// Example: ">2010" finds index 1 and skips two entries, giving 2012, 2013 and 2015. A
			// name not in the list gives index -1, so Skip(0) returns the whole list. An explicit
			// list such as "2010; 2013" is returned as written, without checking it against the
			// known versions.
			if (vsver.StartsWith(">"))
			{
				int startIndex = versions.IndexOf(vsver.Substring(1));
				return versions.Skip(startIndex + 1).ToArray();
			}
			else
				return vsver.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);				
		}


		/// <summary>
		/// Filters the requested versions to registered ones and installs every assembly named in
		/// the XML file into each of them.
		/// </summary>
		private void InstallToolboxAllStudioVersions(string xml, string vsver)
		{
			InstallToolboxItems(xml,
				GetStudioVersions(vsver).Where(vs => StudioRegistryKeyExists(vs)).ToArray());
		}


		/// <summary>
		/// A null version is passed on as a null array, which tells the XML overload to use the
		/// StudioVersion element from the file.
		/// </summary>
		private void InstallToolboxItems(string xml, string vsVersion)
		{
			if (vsVersion != null) 
				 InstallToolboxItems(xml, new string[] { vsVersion });
			else InstallToolboxItems(xml, (string[]) null);
		}


		/// <summary>
		/// Expects a Toolbox root holding TabName, StudioVersion, Platform and ControlAssemblies
		/// with Assembly children; when any of these is missing, nothing is installed. Load errors
		/// are not caught here and reach Install.
		/// </summary>
		private void InstallToolboxItems(string xml, string[] vsVersions)
		{
			// what is the toolbox tab name?
			LogMessage("InstallToolboxItems: start");
			LogMessage("InstallToolboxItems: xml " + xml);

			XmlDocument doc = new XmlDocument();
			doc.Load(xml);

			XmlElement root = doc.SelectSingleNode("Toolbox") as XmlElement;
			if (root == null)
			{
				LogMessage("ERROR: root element Toolbox not found");
				return;
			}

			XmlElement xmlTab = root.SelectSingleNode("TabName") as XmlElement;
			XmlElement xmlStudio = root.SelectSingleNode("StudioVersion") as XmlElement;
			XmlElement xmlPlatform = root.SelectSingleNode("Platform") as XmlElement;
			XmlElement xmlControlAssemblies = root.SelectSingleNode("ControlAssemblies") as XmlElement;
			
			if (xmlTab == null || xmlStudio == null || xmlPlatform == null || xmlControlAssemblies == null)
			{
				LogMessage("ERROR: one of the elements: TabName, StudioVersion, Platform or ControlAssemblies not found");
				return;
			}
			
			string tabName = xmlTab.InnerText;
			// Versions passed in take priority over the file's StudioVersion element, which is
			// used as a single version only when none are given.
			string[] studioVersions = vsVersions ?? new string[] { xmlStudio.InnerText };
			string platform = xmlPlatform.InnerText;

			LogMessage("InstallToolboxItems: tabName " + tabName);
			
			// enumerate assemblies
			foreach (XmlElement xmlAssembly in xmlControlAssemblies.SelectNodes("Assembly"))
			{
				string platformCurrent = platform;
				// A Platform attribute on an Assembly element overrides the file-wide platform for
				// that assembly only.
				if (xmlAssembly.HasAttribute("Platform"))
					platformCurrent = xmlAssembly.Attributes["Platform"].Value;
				
				// Assembly paths are resolved relative to the XML file's folder, and assemblies
				// that do not exist are skipped without a log entry.
				string assemblyFileName = Path.Combine(Path.GetDirectoryName(xml), xmlAssembly.InnerText);

				if (File.Exists(assemblyFileName))
				{
					InstallToolboxItems(assemblyFileName, platformCurrent, studioVersions, tabName);
				}
			}
		}
		
		
		/// <summary>
		/// Registers the assembly with every version from vsver that has a registry key.
		/// </summary>
		private void InstallToolboxAllStudioVersions(string dll, string platform, string vsver, string tabName)
		{
			InstallToolboxItems(dll, platform,
				GetStudioVersions(vsver).Where(vs => StudioRegistryKeyExists(vs)).ToArray(),
				tabName);
		}
		
		
		private void InstallToolboxItems(string dll, string platform, string vsVersion, string tabName)
		{
			InstallToolboxItems(dll, platform, new string[] { vsVersion }, tabName);
		}
		
		
		/// <summary>
		/// For each version, writes a ToolboxControlsInstaller subkey named after the assembly's
		/// full name, records that name in the version's log file and raises the toolbox item
		/// counter by one.
		/// </summary>
		private void InstallToolboxItems(string dll, string platform, string[] vsVersions, string tabName)
		{
			LogMessage("InstallToolboxItems: start");
			LogMessage("InstallToolboxItems: assembly " + dll);
			LogMessage("InstallToolboxItems: platform " + platform);
			LogMessage("InstallToolboxItems: tab " + tabName);

			try
			{
				LogMessage("trying to get full assembly name");
				// Without a full assembly name there is no key name to write, so nothing is
				// registered for any version.
				string assemblyName = FullAssemblyName(dll);
				if (string.IsNullOrEmpty(assemblyName))
					return;

				foreach (string vsver in vsVersions)
				{
					LogMessage("InstallToolboxItems: vsver " + vsver);

					// remove periods and spaces (normalize)
					string vsv = NormalizeVsVersion(vsver);

					LogMessage("opening ToolboxControlsInstaller reg.key");
					string path = String.Format("SOFTWARE\\Microsoft\\VisualStudio\\{0}\\ToolboxControlsInstaller", vsv);

					// CreateSubKey opens the key when it exists and creates it otherwise, so
					// registering twice writes into the same subkey.
					RegistryKey key = Registry.LocalMachine.CreateSubKey(path);
					if (key != null)
					{
						// note the toolbox items added in this session in a file (<installation folder>/toolbox.<studio version>.log)
						LogMessage("creating log file");
						// The log is opened in append mode, so each install adds one line per
						// assembly; uninstall later deletes one key and lowers the counter once
						// for each line.
						StreamWriter logFile = new StreamWriter(new FileStream(instAsmFolder + String.Format("toolbox.{0}.log", vsv), FileMode.Append, FileAccess.Write));
						logFile.WriteLine(assemblyName);
						logFile.Close();

						// create the toolbox item registry key
						LogMessage("creating toolbox assembly key");
						RegistryKey keyToolbox = key.CreateSubKey(assemblyName);
						keyToolbox.SetValue("", tabName);
						keyToolbox.SetValue("CodeBase", dll);
						// Platform names are compared exactly, so only "WPF" and "Silverlight" set
						// their flag values; any other platform writes just the tab and code base.
						if (platform == "WPF")
							keyToolbox.SetValue("WPFControls", "1");
						if (platform == "Silverlight")
							keyToolbox.SetValue("SilverlightControls", "1");
						keyToolbox.Close();
						key.Close();

						// increase the toolbox items counter
						string regPath = "SOFTWARE\\Microsoft\\VisualStudio\\" + vsv + "\\Packages\\{2c298b35-07da-45f1-96a3-be55d91c8d7a}\\Toolbox";
						LogMessage("opening toolbox items counter reg.key");
						RegistryKey regKey = Registry.LocalMachine.CreateSubKey(regPath);
						if (regKey != null)
						{
							// A missing counter value reads as 0, so the first install sets it to
							// 1.
							int count = (int)regKey.GetValue("Default Items", 0);
							regKey.SetValue("Default Items", count + 1);
							regKey.Close();
						}
					}
				}
			}
			catch (Exception e)
			{
				LogMessage(e.Message);
			}
		}


		/// <summary>
		/// Removes the logged toolbox items from every version in vsver that has a registry key.
		/// </summary>
		private void UninstallToolboxAllStudioVersions(string vsver)
		{
			UninstallToolboxItems(
				GetStudioVersions(vsver).Where(vs => StudioRegistryKeyExists(vs)).ToArray());
		}


		private void UninstallToolboxItems(string vsVersion)
		{
			UninstallToolboxItems(new string[] { vsVersion });
		}


		/// <summary>
		/// For each version, deletes the subkeys named in that version's log file, deletes the log,
		/// and subtracts the number of names read from the counter; a failure in one version is
		/// swallowed and the next version is tried.
		/// </summary>
		private void UninstallToolboxItems(string[] vsVersions)
		{
			foreach (string vsver in vsVersions)
			{
				// remove periods and spaces (normalize)
				string vsv = NormalizeVsVersion(vsver);
				LogMessage("UninstallToolboxItems " + vsv);

				try
				{
					// recover and delete the toolbox items registry keys
					string keyPath = String.Format("SOFTWARE\\Microsoft\\VisualStudio\\{0}\\ToolboxControlsInstaller", vsv);
					RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath, true);
					LogMessage("path: " + keyPath);

					if (key == null)
						continue;

					// find the log file (<installation folder>/toolbox.<studio version>.log)
					string fullLogFileName = instAsmFolder + String.Format("toolbox.{0}.log", vsv);
					// Without the log there is no record of what was installed, so the version is
					// skipped and its counter left as it is.
					if (!File.Exists(fullLogFileName))
					{
						LogMessage("Toolbox log file not found.");
						key.Close();
						continue;
					}

					StreamReader logFile = new StreamReader(new FileStream(fullLogFileName, FileMode.Open, FileAccess.Read));
					int removedItems = 0;
					string assembly;
					// Reading stops at the first empty line or at the end of the file;
					// DeleteSubKey is called with false, so names whose key is already gone are
					// still counted.
					while (!String.IsNullOrEmpty(assembly = logFile.ReadLine()))
					{
						LogMessage("Uninstalling key: " + assembly);
						key.DeleteSubKey(assembly, false);
						removedItems++;
					}
					logFile.Close();

					LogMessage("Deleting log file " + fullLogFileName + "...");
					File.Delete(fullLogFileName);
					LogMessage("File deleted");

					key.Close();

					// recover and adjust the counter
					LogMessage("Adjusting counter...");
					string regPath = "SOFTWARE\\Microsoft\\VisualStudio\\" + vsv + "\\Packages\\{2c298b35-07da-45f1-96a3-be55d91c8d7a}\\Toolbox";
					RegistryKey regKey = Registry.LocalMachine.OpenSubKey(regPath, true);
					if (regKey != null)
					{
						// Example: a counter of 5 with two logged names becomes 3. The value is
						// not clamped, so it can go below zero when the counter was changed
						// elsewhere.
						int count = (int) regKey.GetValue("Default Items", 0);
						LogMessage("...from " + count + " to " + (count - removedItems));
						regKey.SetValue("Default Items", count - removedItems);
						regKey.Close();
						LogMessage("Counter adjusted.");
					}
					else
					{
						LogMessage("Counter key not found.");
					}
				}
				catch (Exception)
				{
				}
			}
		}


		/// <summary>
		/// Returns the assembly's full display name, or an empty string when both the reflection
		/// call and the helper tool fail.
		/// </summary>
		private string FullAssemblyName(string dll)
		{
			LogMessage("FullAssemblyName: " + dll);

			string assemblyName = "";
			try
			{
				LogMessage("trying with AssemblyName.GetAssemblyName()");
				AssemblyName asmName = AssemblyName.GetAssemblyName(dll);
				assemblyName = asmName.FullName;
				LogMessage(assemblyName);
			}
			catch (Exception)
			{
				// if that call fails (this happens if the assembly is x64), then try
				// to call the console application FullName which handles the situation
				LogMessage("trying with FullName.exe");

				string exe = instAsmFolder + "FullName.exe";
				LogMessage("path: " + exe);

				string args = String.Format("\"{0}\"", dll);
				LogMessage("args: " + args);

				// The helper's output is read to the end and trailing whitespace, including the
				// newline, is trimmed so the result can be used directly as a registry key name.
				assemblyName = CallProcess(exe, args, true).TrimEnd();
				LogMessage("returned: " + assemblyName);
			}

			return assemblyName;
		}


		/// <summary>
		/// Runs vswhere.exe from the installer folder to list Visual Studio installation paths, one
		/// per output line, each returned with a trailing separator.
		/// </summary>
		private string[] VisualStudioWhere()
		{
			string exe = instAsmFolder + "vswhere.exe";
			LogMessage("path: " + exe);

			string args = "-property installationPath";
			string assemblyName = CallProcess(exe, args, true).TrimEnd();
			LogMessage("returned: " + assemblyName);

			// split the list of paths to individual paths
			List<string> paths = new List<string>();
			StringReader reader = new StringReader(assemblyName);
			string line = reader.ReadLine();
			// Collection stops at the first empty line, so lines after a blank one are not
			// returned.
			while (!String.IsNullOrEmpty(line))
			{
				if (!line.EndsWith("" + Path.DirectorySeparatorChar))
					line += Path.DirectorySeparatorChar;

				paths.Add(line);
				line = reader.ReadLine();
			}

			return paths.ToArray();
		}


		/// <summary>
		/// Starts a process with no window. With wait set it returns the captured standard output;
		/// otherwise, or when starting fails, it returns an empty string.
		/// </summary>
		private string CallProcess(string exe, string args, bool wait)
		{
			try
			{
				Process proc = new Process();
				proc.StartInfo.UseShellExecute = false;
				proc.StartInfo.RedirectStandardOutput = wait;
				proc.StartInfo.FileName = exe;
				proc.StartInfo.Arguments = args;
				proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				proc.StartInfo.CreateNoWindow = true;

				proc.Start();

				if (wait)
				{
					// Standard output is read to the end before WaitForExit, so a child that fills
					// the pipe buffer can keep writing instead of blocking while the parent waits.
					string returnedValue = proc.StandardOutput.ReadToEnd();
					proc.WaitForExit();
					return returnedValue;
				}

				// Without wait, the child keeps running and its output is not redirected.
				return "";
			}
			catch (Exception e)
			{
				LogMessage(e.Message);
				return "";
			}
		}
		
		
		/// <summary>
		/// Returns the InstallDir value for the version, or an empty string when the version is
		/// null, empty, not registered or has no InstallDir.
		/// </summary>
		private static string GetVsInstallationFolder(string vs)
		{
			vs = NormalizeVsVersion(vs);
			if (String.IsNullOrEmpty(vs))
				return "";

			using (RegistryKey keyStudioInstallDir = Registry.LocalMachine.OpenSubKey(String.Format(@"SOFTWARE\Microsoft\VisualStudio\{0}", vs)))
			{
				if (keyStudioInstallDir == null)
					return "";

				object installDir = keyStudioInstallDir.GetValue("InstallDir");
				if (installDir != null)
					return installDir.ToString();
			}

			return "";
		}

		
		/// <summary>
		/// Fills the 8.0, 9.0 and 10.0 InstallDir values by walking Software\Microsoft\VisualStudio
		/// one key at a time; each one stays empty when its key or value is missing.
		/// </summary>
		private static void GetVsInstallationFolders(ref string v80, ref string v90, ref string v2010)
		{
			v80 = string.Empty;
			v90 = string.Empty;
			v2010 = string.Empty;

			RegistryKey keyLM = Registry.LocalMachine.OpenSubKey("Software");
			if (keyLM == null) { return; }

			RegistryKey keyMS = keyLM.OpenSubKey("Microsoft");
			if (keyMS == null) { return; }

			RegistryKey keyVS = keyMS.OpenSubKey("VisualStudio");
			if (keyVS == null) { return; }

			RegistryKey key8 = keyVS.OpenSubKey("8.0");
			if (key8 != null)
			{
				object v80Reg = key8.GetValue("InstallDir");
				if (v80Reg != null)
					v80 = v80Reg.ToString();
			}

			RegistryKey key9 = keyVS.OpenSubKey("9.0");
			if (key9 != null)
			{
				object v90Reg = key9.GetValue("InstallDir");
				if (v90Reg != null)
					v90 = v90Reg.ToString();
			}

			RegistryKey key10 = keyVS.OpenSubKey("10.0");
			if (key10 != null)
			{
				object v2010Reg = key10.GetValue("InstallDir");
				if (v2010Reg != null)
					v2010 = v2010Reg.ToString();
			}
		}

		/// <summary>
		/// Gives the Controls folder under the per-user "Visual Studio 2005" and "Visual Studio
		/// 2008" Documents folders, only where that version folder exists, and an empty string
		/// otherwise.
		/// </summary>
		private static void GetVsControlsFolders(ref string v80, ref string v90)
		{
			v80 = string.Empty;
			v90 = string.Empty;

			string pathToDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (!Directory.Exists(pathToDocuments))
				return;

			string keyPath = Path.Combine(pathToDocuments, "Visual Studio 2005");
			if (Directory.Exists(keyPath))
				v80 = Path.Combine(keyPath, @"Controls");

			string keyPath2008 = Path.Combine(pathToDocuments, "Visual Studio 2008");
			if (Directory.Exists(keyPath2008))
				v90 = Path.Combine(keyPath2008, @"Controls");
		}


		/// <summary>
		/// Reports true when any running process name contains "devenv"; the substring test is
		/// case-sensitive.
		/// </summary>
		private bool CheckVsRunning()
		{
			Process[] currProcs = Process.GetProcesses();
			for (int i = 0; i < currProcs.Length; i++)
			{
				if (currProcs[i].ProcessName.Contains("devenv"))
					return true;
			}

			return false;
		}


		private bool Unzip(string zipFile, string targetFolder)
		{
			try
			{
				FastZip fz = new FastZip();
				// A null file filter extracts every entry; any exception is logged and reported as
				// false, so files already written stay on disk.
				fz.ExtractZip(zipFile, targetFolder, null);
			}
			catch (Exception e)
			{
				LogMessage(e.Message);
				return false;
			}
			return true;
		}


		/// <summary>
		/// Strips a trailing "client" and maps bare major versions to version numbers. Example: "4
		/// Client" becomes "4" and then "4.0"; "3.5" is returned unchanged.
		/// </summary>
		private static string NormalizeFramework(string framework)
		{
			framework = framework.Trim();
			if (framework.EndsWith("client", StringComparison.InvariantCultureIgnoreCase))
				framework = framework.Substring(0, framework.Length - "client".Length).Trim();

			if (framework == "2") return "2.0";
			if (framework == "4") return "4.0";
			return framework;
		}


		/// <summary>
		/// True when the text ends with "client" in any letter case, for example "4.0Client";
		/// surrounding whitespace is ignored.
		/// </summary>
		private static bool IsClientProfile(string framework)
		{
			return framework.Trim().EndsWith("client", StringComparison.InvariantCultureIgnoreCase);
		}


		/// <summary>
		/// Collapses each doubled backslash into one, for example a\\b becomes a\b; the path must
		/// not be null.
		/// </summary>
		private static string NormalizePath(string path)
		{
			return path.Replace(@"\\", @"\");
		}


		/// <summary>
		/// Maps a year or bare major version to the registry version key, for example "2013" or
		/// "12" to "12.0"; any other value, including "12.0" itself and null, is returned
		/// unchanged.
		/// </summary>
		private static string NormalizeVsVersion(string vsVersion)
		{
			if (vsVersion == "2005" || vsVersion == "8")
				return "8.0";
			if (vsVersion == "2008" || vsVersion == "9")
				return "9.0";
			if (vsVersion == "2010" || vsVersion == "10")
				return "10.0";
			if (vsVersion == "2012" || vsVersion == "11")
				return "11.0";
			if (vsVersion == "2013" || vsVersion == "12")
				return "12.0";
			if (vsVersion == "2015" || vsVersion == "14")
				return "14.0";
			if (vsVersion == "2017" || vsVersion == "15")
				return "15.0";
			if (vsVersion == "2019" || vsVersion == "16")
				return "16.0";
			if (vsVersion == "2022" || vsVersion == "17")
				return "17.0";

			return vsVersion;
		}


		/// <summary>
		/// Resolves devenv for the target version and upgrades every solution found under the
		/// folder.
		/// </summary>
		private static void Upgrade(string folder, string targetVs, string targetFramework)
		{			
			string devenvPath = Path.Combine(GetVsInstallationFolder(targetVs), "devenv.exe");
			if (string.IsNullOrEmpty(devenvPath))
				return;

			UpgradeProjects(new DirectoryInfo(folder), devenvPath, targetFramework);
		}


		/// <summary>
		/// Searches down the tree; in the first folder that has .sln files, only the first one is
		/// upgraded and no deeper folders are searched. A failure to start devenv returns before
		/// any cleanup.
		/// </summary>
		private static void UpgradeProjects(System.IO.DirectoryInfo dir, string devenvPath, string targetFramework)
		{			
			if (!File.Exists(devenvPath))
				return;

			// find solution file
			FileInfo[] files = dir.GetFiles("*.sln");
			if (files.Length != 0)
			{
				try
				{
					Process p = Process.Start(devenvPath, string.Format("/upgrade \"{0}\"", files[0].FullName));
					p.WaitForExit();
				}
				catch (Exception e)
				{
					LogMessage(e.Message); 
					return;
				}

				// cleanup
				DirectoryInfo[] dirs = dir.GetDirectories("_UpgradeReport_Files");
                foreach (DirectoryInfo di in dirs)
					di.Delete(true);

				dirs = dir.GetDirectories("Backup*");
				foreach (DirectoryInfo di in dirs)
					di.Delete(true);

				files = dir.GetFiles("UpgradeLog*.XML");
				foreach (FileInfo f in files)
					f.Delete();

				// The target framework is written only into project files in the same folder as
				// the solution, matched with "*.*proj", so projects in subfolders keep their
				// setting.
				if (!string.IsNullOrEmpty(targetFramework))
				{
					files = dir.GetFiles("*.*proj");
					foreach (FileInfo f in files)
						UpgradeTargetFramework(f.FullName, NormalizeFramework(targetFramework), IsClientProfile(targetFramework));
				}
			}
			else
			{
				DirectoryInfo[] dirs = dir.GetDirectories();
                foreach (DirectoryInfo di in dirs)
                    UpgradeProjects(di, devenvPath, targetFramework);
			}
		}
		
		
		/// <summary>
		/// Sets the target framework version, and for client profiles also the profile, in an
		/// MSBuild project file; returns false when the file cannot be loaded or saved as XML or
		/// has no PropertyGroup.
		/// </summary>
		private static bool UpgradeTargetFramework(string projectFileName, string targetFramework, bool isClientProfile)
		{
			XmlDocument doc = new XmlDocument();
			
			try
			{
				doc.Load(projectFileName);
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			catch (System.Xml.XmlException)
			{
				return false;
			}

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			string ns = "http://schemas.microsoft.com/developer/msbuild/2003";
			nsmgr.AddNamespace("ns", ns);

			// Only the first PropertyGroup is changed; elements are looked up and created in the
			// MSBuild namespace so they match existing project content.
			XmlNode node = doc.SelectSingleNode("/ns:Project/ns:PropertyGroup", nsmgr);
			if (node == null)
				return false;

			XmlElement xmlTargetFramework = node.SelectSingleNode("ns:TargetFrameworkVersion", nsmgr) as XmlElement;
			if (xmlTargetFramework == null)
			{
				xmlTargetFramework = doc.CreateElement("TargetFrameworkVersion", ns);
				node.AppendChild(xmlTargetFramework);
			}
			// Example: NormalizeFramework("4") gives "4.0", written here as "v4.0".
			xmlTargetFramework.InnerText = "v" + targetFramework;

			// A non-client target leaves an existing TargetFrameworkProfile element as it is; only
			// the client case writes the value "Client".
			if (isClientProfile)
			{
				XmlElement xmlTargetProfile = node.SelectSingleNode("ns:TargetFrameworkProfile", nsmgr) as XmlElement;
				if (xmlTargetProfile == null)
				{
					xmlTargetProfile = doc.CreateElement("TargetFrameworkProfile", ns);
					node.AppendChild(xmlTargetProfile);
				}
				xmlTargetProfile.InnerText = "Client";
			}
			
			try
			{
				doc.Save(projectFileName);
			}
			catch (System.IO.IOException)
			{
				return false;
			}

			return true;
		}


        public static void LogMessage(string message)
        {
        }


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on an explicit Dispose call, then lets the base
			// class release its own resources.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
