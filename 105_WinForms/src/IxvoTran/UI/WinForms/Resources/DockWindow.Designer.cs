namespace IxvoTran.UI.WinForms.Resources
{
	/// <summary>
	/// The texts of a dock window's context menu, read by name from DockWindow.resx.
	/// </summary>
	internal class DockWindow
	{
		private static System.Resources.ResourceManager resourceManager;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
					resourceManager = new System.Resources.ResourceManager(
						"IxvoTran.UI.WinForms.Resources.DockWindow", typeof(DockWindow).Assembly);
				return resourceManager;
			}
		}

		internal static string ContextMenu_Docked
		{
			get { return ResourceManager.GetString("ContextMenu_Docked"); }
		}

		internal static string ContextMenu_Floating
		{
			get { return ResourceManager.GetString("ContextMenu_Floating"); }
		}

		internal static string ContextMenu_Tabbed
		{
			get { return ResourceManager.GetString("ContextMenu_Tabbed"); }
		}

		internal static string ContextMenu_AutoHide
		{
			get { return ResourceManager.GetString("ContextMenu_AutoHide"); }
		}

		internal static string ContextMenu_Dialog
		{
			get { return ResourceManager.GetString("ContextMenu_Dialog"); }
		}
	}
}
