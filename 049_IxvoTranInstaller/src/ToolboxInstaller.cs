namespace IxvoTran.Installer
{
	using EnvDTE;
	using EnvDTE80;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading;
	using Thread = System.Threading.Thread;


	/// <summary>
	/// This class allows adding .NET controls to tool boxes in
	/// VS2005 and VS2008.
	/// </summary>
	class ToolboxInstaller : IOleMessageFilter, IDisposable
	{
		/// <summary>
		/// Initializes the ToolboxInstaller. Creates DTE interfaces
		/// and registers COM message filter to handle VS busy state.
		/// </summary>
		public bool Initialize()
		{
			// The filter must be registered before any DTE call, so that calls the busy IDE
			// rejects go to RetryRejectedCall. If registration throws, no IDE is started.
			try
			{
				IOleMessageFilter oldFilter;
				CoRegisterMessageFilter(this, out oldFilter);
			}
			catch
			{
				return false;
			}

			// Each IDE is started separately and failures are ignored, so a missing version leaves
			// its field null. Install and Uninstall then throw for it inside their own try blocks
			// and move on.
			try
			{
				dte80 = (DTE2)Activator.CreateInstance(Type.GetTypeFromProgID(
					"VisualStudio.DTE.8.0"), true);
			}
			catch
			{
			}
			try
			{
				dte90 = (DTE2)Activator.CreateInstance(Type.GetTypeFromProgID(
					"VisualStudio.DTE.9.0"), true);
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Unloads the VSs and removes the message filter.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// The flag is set first, so a second call does nothing even if this one throws
				// partway.
				if (!isDisposed)
				{
					isDisposed = true;
					GC.SuppressFinalize(this);

					// Closing with false discards the temporary solution without saving, so it
					// holds no references when the IDE quits.
					if (dte80 != null)
					{
						// Close project to release references
						try
						{
							dte80.Solution.Close(false);
						}
						catch
						{
						}
						// Try multiple times to unload instance of Visual Studio
                        int i = 0;
                        // Quit is tried up to 10 times, 5 seconds apart, so it can block for about
                        // 50 seconds for each IDE.
                        while (i++ < 10)
                        {
                            try
                            {
                                dte80.Quit();
                                break;
                            }
                            catch
                            {
                                Thread.Sleep(5000);
                            }
                        }
						
						Marshal.ReleaseComObject(dte80);
						dte80 = null;
					}
					if (dte90 != null)
					{
						// Close project to release references
						try
						{
							dte90.Solution.Close(false);
						}
						catch
						{
						}
						// Try multiple times to unload instance of Visual Studio
                        int i = 0;
                        while (i++ < 10)
                        {
                            try
                            {
                                dte90.Quit();
                                break;
                            }
                            catch
                            {
                                Thread.Sleep(5000);
                            }
                        }
						
						Marshal.ReleaseComObject(dte90);
                        dte90 = null;
					}
					// Unregistering restores the default filter. This also runs when neither IDE
					// was created.
					IOleMessageFilter oldFilter;
					CoRegisterMessageFilter(null, out oldFilter);

					// Remove the temporary solution folders once the IDEs have quit.
					foreach (string tempPath in tempSolutionPaths)
					{
						try
						{
							if (Directory.Exists(tempPath))
								Directory.Delete(tempPath, true);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds controls as items to VS 2005 and VS 2008
		/// toolboxes.
		/// </summary>
		/// <param name="projectTemplate">Path to the project template.</param>
		/// <param name="assemblyPaths">Assemblies containing controls.</param>
		/// <param name="toolboxTab">Toolbox tab that will host the controls.</param>
		public void Install(string projectTemplate, string[] assemblyPaths, string toolboxTab)
		{
			// Each version has its own try block, so a failure in VS2005 does not stop the VS2008
			// install.
			try
			{
                Installer.LogMessage("dte80s");
                Install(dte80, projectTemplate, assemblyPaths, toolboxTab);
                Installer.LogMessage("dte80e");
            }
			catch 
			{
			}

			try
            {
                Installer.LogMessage("dte90s");
                Install(dte90, projectTemplate, assemblyPaths, toolboxTab);
                Installer.LogMessage("dte90e");
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Adds controls as items to toolbox.
		/// </summary>
		/// <param name="dte">The DTE.</param>
		/// <param name="projectTemplate">Path to the project template.</param>
		/// <param name="assemblyPaths">Assemblies containing controls.</param>
		/// <param name="toolboxTab">Toolbox tab that will host the controls.</param>
		private void Install(DTE2 dte, string projectTemplate, string[] assemblyPaths, string toolboxTab)
		{
            Installer.LogMessage("1");
			// generate random solution and project names
			string solutionName = Path.GetFileNameWithoutExtension(
				Path.GetRandomFileName());
                Installer.LogMessage("2");

			// GetTempPath ends with a separator, so plain concatenation gives a valid folder path.
			string solutionPath = string.Format("{0}{1}", Path.GetTempPath(), 
				solutionName);
			tempSolutionPaths.Add(solutionPath);
                Installer.LogMessage("3");

			// create a temp solution
			Solution2 solution = dte.Solution as Solution2;
                Installer.LogMessage("4");
			string solutionTemplatePath = solution.GetProjectTemplate(
				projectTemplate, "CSharp");
                Installer.LogMessage("5");
			// The false argument keeps the solution from being made exclusive. The toolbox is only
			// reached after a project is open.
			solution.AddFromTemplate(solutionTemplatePath, solutionPath, solutionName, false);
                Installer.LogMessage("6");

			// get the toolbox of the instance
			ToolBox toolBox = null;
            ToolBoxTabs tabs = null;
            int ii = 0;
            // Up to 10 attempts 5 seconds apart. If all fail, toolBox stays null, the next step
            // throws, and the caller swallows the exception.
            while (ii++ < 10)
            {
                try
			    {
                    Installer.LogMessage("7");
				    toolBox = (ToolBox)dte.Windows.Item(
					    "{B1E99781-AB81-11D0-B683-00AA00A3EE26}").Object;
                }
                catch
                {
                    Installer.LogMessage("8");
                    Thread.Sleep(5000);
                    continue;
                }
                break;
            }
            // The same retry pattern is used, because reading the tabs can fail while the IDE is
            // still loading.
            ii = 0;
            while (ii++ < 10)
            {
                try
                {
                    Installer.LogMessage("9");
                    tabs = toolBox.ToolBoxTabs;
                }
                catch
                {
                    Installer.LogMessage("10");
                    Thread.Sleep(5000);
                    continue;
                }
                break;
            }

			// get the toolbox tab
            Installer.LogMessage("11");
            ToolBoxTab tab = null;
            // Names are compared with ordinal, case-sensitive equality, and the first match wins.
            // A tab that differs only in case is not reused.
            foreach (ToolBoxTab t in tabs)
            {
                if (t.Name == toolboxTab)
                {
                    tab = t;
                    break;
                }
            }

			// if not found, create it
            Installer.LogMessage("12");
			if (tab == null)
				tab = toolBox.ToolBoxTabs.Add(toolboxTab);

			// activate it
			tab.Activate();

			// add items to tab
			foreach (string path in assemblyPaths)
            {
                ii = 0;
                // Each assembly gets up to 10 attempts. An assembly that fails all of them is
                // skipped silently and the loop goes on to the next path.
                while (ii++ < 10)
                {
                    try
			        {
                        Installer.LogMessage("13");
				        tab.ToolBoxItems.Add(
					        "IxvoTran",
					        path,
					        vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
                    }
                    catch
                    {
                        Installer.LogMessage("14");
                        Thread.Sleep(5000);
                        continue;
                    }
                    break;
			    }
			}
		}

		/// <summary>
		/// Removes controls from VS 2005 and VS 2008
		/// toolboxes.
		/// </summary>
		/// <param name="toolboxTab">Toolbox tab containing the controls.</param>
		/// <remarks>
		/// This implementation simply removes the whole tab.
		/// If tab contains other controls, they will be deleted.
		/// </remarks>
		public void Uninstall(string toolboxTab)
		{
			try
			{
				Uninstall(dte80, toolboxTab);
			}
			catch
			{
			}
			try
			{
				Uninstall(dte90, toolboxTab);
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Removes controls from VS 2005 and VS 2008
		/// toolboxes.
		/// </summary>
		/// <param name="dte">The DTE.</param>
		/// <param name="toolboxTab">Toolbox tab containing the controls.</param>
		/// <remarks>
		/// This implementation simply removes the whole tab.
		/// If tab contains other controls, they will be deleted.
		/// </remarks>
		private void Uninstall(DTE2 dte, string toolboxTab)
		{
			// get the toolbox of the instance
			ToolBox toolBox = (ToolBox)dte.Windows.Item(
				"{B1E99781-AB81-11D0-B683-00AA00A3EE26}").Object;

			// get specific toolbox tab
            ToolBoxTab tab = null;
            // The lookup has no retry here, so a busy IDE makes uninstall for that version fail
            // through the caller's catch.
            foreach (ToolBoxTab t in toolBox.ToolBoxTabs)
            {
                if (t.Name == toolboxTab)
                {
                    tab = t;
                    break;
                }
            }
			// delete it
			if (tab != null)
			{
				tab.Activate();
				// Deleting the tab also removes any controls the user added to it.
				tab.Delete();
			}
		}


		#region Implementation

		private DTE2 dte80;
		private DTE2 dte90;
		private bool isDisposed;
		private List<string> tempSolutionPaths = new List<string>();

		private enum SERVERCALL
		{
			SERVERCALL_ISHANDLED = 0,
			SERVERCALL_REJECTED = 1,
			SERVERCALL_RETRYLATER = 2
		}

		private enum PENDINGMSG
		{
			PENDINGMSG_CANCELCALL = 0,
			PENDINGMSG_WAITNOPROCESS = 1,
			PENDINGMSG_WAITDEFPROCESS = 2
		}

		[DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
		private static extern int CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter oldFilter);

		/// <summary>
		/// Every incoming call is accepted, because this process serves no calls of its own.
		/// </summary>
		int IOleMessageFilter.HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
		{
			return (int)SERVERCALL.SERVERCALL_ISHANDLED;
		}

		int IOleMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
		{
			if (dwRejectType == (int)SERVERCALL.SERVERCALL_RETRYLATER)
			{
				return 50;
			}
			return -1;
		}

		/// <summary>
		/// Pending messages keep default processing, so the installer's UI can still repaint while
		/// it waits on the IDE.
		/// </summary>
		int IOleMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
		{
			return (int)PENDINGMSG.PENDINGMSG_WAITDEFPROCESS;
		}

		#endregion
	}

	/// <summary>
	/// This identifier must match the COM message filter interface, or CoRegisterMessageFilter
	/// cannot use this object.
	/// </summary>
	[ComImport, Guid("00000016-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IOleMessageFilter
	{
		/// <summary>
		/// PreserveSig returns the raw integer to COM instead of turning it into HRESULT
		/// exceptions, which these return codes require.
		/// </summary>
		[PreserveSig]
		int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo);

		[PreserveSig]
		int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

		[PreserveSig]
		int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
	}
}
