// Stand-in for the VSTO runtime (Microsoft.Office.Tools, not served, needs Office): the add-in
// base, the factories the host hands in, and the ribbon designer's controls as plain objects
// holding what the add-in sets. No Office ribbon is shown; the host raises Load and Click.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
	public abstract class AddInBase
	{
		protected AddInBase(Factory factory)
		{
			Factory = factory;
		}

		protected Factory Factory { get; private set; }

		/// <summary>
		/// The ribbons the host creates for the add-in.
		/// </summary>
		protected virtual IRibbonExtension[] CreateRibbonObjects()
		{
			return new IRibbonExtension[0];
		}

		/// <summary>
		/// The host's part on loading the add-in: it takes the ribbons the add-in creates and
		/// raises each one's Load, as Office does once the ribbon is up.
		/// </summary>
		public IRibbonExtension[] LoadRibbons()
		{
			IRibbonExtension[] ribbons = CreateRibbonObjects();
			foreach (IRibbonExtension ribbon in ribbons)
			{
				(ribbon as RibbonBase)?.RaiseLoad();
			}
			return ribbons;
		}
	}

	public class Factory
	{
		public RibbonFactory GetRibbonFactory()
		{
			return new RibbonFactory();
		}
	}
}

namespace Microsoft.Office.Tools.Excel
{
	public class ApplicationFactory : Factory
	{
	}
}

namespace Microsoft.Office.Tools.Ribbon
{
	public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

	public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

	public class RibbonUIEventArgs : EventArgs
	{
	}

	public class RibbonControlEventArgs : EventArgs
	{
		public RibbonControlEventArgs(RibbonControl control)
		{
			Control = control;
		}

		public RibbonControl Control { get; private set; }
	}

	public class RibbonFactory
	{
		public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
		public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
		public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
		public RibbonSplitButton CreateRibbonSplitButton() { return new RibbonSplitButton(); }
		public RibbonMenu CreateRibbonMenu() { return new RibbonMenu(); }
		public RibbonSeparator CreateRibbonSeparator() { return new RibbonSeparator(); }
	}

	public abstract class RibbonComponent : Component
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public object Tag { get; set; }

		public void SuspendLayout() { }
		public void ResumeLayout(bool performLayout = true) { }
		public void PerformLayout() { }
	}

	public abstract class RibbonControl : RibbonComponent
	{
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public Image Image { get; set; }
		public bool ShowImage { get; set; }
		public RibbonControlSize ControlSize { get; set; }
	}

	public class RibbonButton : RibbonControl
	{
		public event RibbonControlEventHandler Click;

		/// <summary>A press on the button: Office raises Click only while it is enabled and shown.</summary>
		public void PerformClick()
		{
			if (Enabled && Visible)
			{
				Click?.Invoke(this, new RibbonControlEventArgs(this));
			}
		}
	}

	public class RibbonSplitButton : RibbonControl
	{
		public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
		public event RibbonControlEventHandler Click;
	}

	public class RibbonMenu : RibbonControl
	{
		public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
		public bool Dynamic { get; set; }
		public event RibbonControlEventHandler ItemsLoading;

		/// <summary>Opening the menu: Office raises ItemsLoading for a dynamic menu each time it opens.</summary>
		public void Open()
		{
			if (Dynamic)
			{
				ItemsLoading?.Invoke(this, new RibbonControlEventArgs(this));
			}
		}

		/// <summary>Shows the items as they stand now (a dynamic menu, after ItemsLoading).</summary>
		public void PerformDynamicLayout() { }
	}

	public class RibbonSeparator : RibbonControl
	{
	}

	public class RibbonGroup : RibbonComponent
	{
		public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
	}

	public class RibbonTab : RibbonComponent
	{
		public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
	}

	public interface IRibbonExtension
	{
	}

	public abstract class RibbonBase : Component, IRibbonExtension
	{
		protected RibbonBase(RibbonFactory factory)
		{
			Factory = factory;
		}

		public RibbonFactory Factory { get; private set; }
		public string Name { get; set; }
		public string RibbonType { get; set; }
		public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
		public event RibbonUIEventHandler Load;

		internal void RaiseLoad()
		{
			Load?.Invoke(this, new RibbonUIEventArgs());
		}

		public void SuspendLayout() { }
		public void ResumeLayout(bool performLayout = true) { }
		public void PerformLayout() { }
	}
}
