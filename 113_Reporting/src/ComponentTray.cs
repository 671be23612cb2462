/*
 * Keeps a list of the components a designer shows in a tray. AddComponent admits a component only
 * if it is not already listed and its DesignTimeVisible attribute, as TypeDescriptor reports it,
 * equals Yes. ContainsComponent and ComponentCount read that list. AutoArrange and ShowLargeIcons
 * are stored flags that start false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

/// <summary>
/// Defines a container for component icons.
/// </summary>
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ProvideProperty("TrayLocation", typeof(IComponent))]
internal class ComponentTray : ScrollableControl, IExtenderProvider
{
	private class TrayCanvas : Control
	{
		public TrayCanvas(ComponentTray parent, IComponent associatedComponent)
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
		}
	}

	public ComponentTray(IDesigner associatedDesigner, IServiceProvider serviceProvider)
	{
		this.associatedDesigner = associatedDesigner;
		this.serviceProvider = serviceProvider;
		this.components = new List<IComponent>();
		autoArrange = false;
		showLargeIcons = false;
	}

	public bool CanExtend(object extendee)
	{
		return false;
	}

	/// <summary>
	/// The check goes through TypeDescriptor rather than reflection on the class, so attributes
	/// supplied by a type description provider count too.
	/// </summary>
	protected virtual bool IsDesignTimeVisible(IComponent comp)
	{
		AttributeCollection attrs = TypeDescriptor.GetAttributes(comp);
		return (attrs.Contains(DesignTimeVisibleAttribute.Yes));
	}

	public virtual void AddComponent(IComponent comp)
	{
		// A component that is already listed is ignored, so adding it again leaves ComponentCount
		// unchanged.
		if (components.Contains(comp))
			return;

		if (!IsDesignTimeVisible(comp))
			return;

		components.Add(comp);
	}

	public virtual void VerifyComponent(IComponent comp)
	{
		components.Contains(comp);
	}

	[DesignOnly(true)]
	public Point GetTrayLocation(IComponent extendee)
	{
		return Point.Empty;
	}

	public void SetTrayLocation(IComponent extendee, Point value)
	{
	}

	public bool ContainsComponent(IComponent comp)
	{
		return components.Contains(comp);
	}

	public bool AutoArrange
	{
		get
		{
			return autoArrange;
		}
		set
		{
			if (autoArrange == value)
				return;
			autoArrange = value;
		}
	}

	public bool ShowLargeIcons
	{
		get
		{
			return showLargeIcons;
		}
		set
		{
			if (showLargeIcons == value)
				return;
			showLargeIcons = value;
		}
	}

	public int ComponentCount
	{
		get
		{
			return components.Count;
		}
	}

	private bool autoArrange;
	private bool showLargeIcons;
	private IDesigner associatedDesigner;
	private IServiceProvider serviceProvider;
	/// <summary>
	/// Holds the components admitted by AddComponent in the order they were added. It is created
	/// empty in the constructor and is never null afterwards.
	/// </summary>
	private List<IComponent> components;
}
