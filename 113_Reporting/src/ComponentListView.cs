/*
 * List view that mirrors a set of design-time components, one row per component showing its site
 * name and toolbox image. It pushes the user's row selection to the designer's ISelectionService.
 * Rows are added and removed through AddComponent and RemoveComponent, and they also follow rename
 * and removal notifications from IComponentChangeService, which the constructor subscribes to and
 * Dispose unsubscribes from. Each row's Tag holds its component, and rows are matched to it by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

[ToolboxItem(false)]
class ComponentListView : ListView
{
	IServiceProvider provider;
	ImageList imageList;

	#region Constructors

	/// <summary>
	/// provider must not be null: it is queried here, in Dispose, and on every selection change.
	/// </summary>
	public ComponentListView(IServiceProvider provider)
	{
		this.provider = provider;
		this.View = View.Details;
		this.HeaderStyle = ColumnHeaderStyle.None;
		this.BorderStyle = System.Windows.Forms.BorderStyle.None;

		ColumnHeader col = new ColumnHeader();
		col.Text = "Component";
		// The single column, with its header hidden, spans the control width less a vertical
		// scroll bar; OnResize keeps it in step.
		col.Width = this.Width - SystemInformation.VerticalScrollBarWidth;
		this.Columns.Add(col);

		this.imageList = new ImageList();
		imageList.ImageSize = new Size(16, 16);
		this.SmallImageList = imageList;

		IComponentChangeService componentChange = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
		if (componentChange != null)
		{
			componentChange.ComponentRename += new ComponentRenameEventHandler(OnComponentRenamed);
			componentChange.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
		}
	}

	protected override void OnResize(EventArgs e)
	{
		this.Columns[0].Width = this.Width - SystemInformation.VerticalScrollBarWidth;
		base.OnResize (e);
	}

	private void OnComponentRemoved(object sender, ComponentEventArgs e)
	{
		foreach (ListViewItem item in this.Items)
		{
			// Compares Tag by reference and removes only the first matching row; returning at once
			// stops enumerating the collection after it has changed.
			if (item.Tag == e.Component)
			{
				this.Items.Remove(item);
				return;
			}
		}
	}

	private void OnComponentRenamed(object sender, ComponentRenameEventArgs e)
	{
		foreach (ListViewItem item in Items)
		{
			if (item.Tag == e.Component)
			{
				// The text is taken from the component's site again, so the row shows the new
				// name.
				item.Text = GetComponentName(e.Component as IComponent);
				return;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Looks the service up again and detaches with new delegates, which match the ones
			// attached in the constructor because they share the same target and method.
			IComponentChangeService componentChange = provider.GetService(
				typeof(IComponentChangeService)) as IComponentChangeService;
			if (componentChange != null)
			{
				componentChange.ComponentRename -= new ComponentRenameEventHandler(OnComponentRenamed);
				componentChange.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
			}
			if (imageList != null)
				imageList.Dispose();
		}
		base.Dispose (disposing);
	}

	#endregion

	#region Methods

	public void AddComponent(IComponent component)
	{
		AttributeCollection attributes = TypeDescriptor.GetAttributes(component);

		int imageIndex = -1;
		Image image = GetComponentImage(component);
		if (image != null)
		{
			// Each component that has an image adds it to the list, so its index is the last one;
			// without a ToolboxBitmapAttribute the row keeps index -1 and shows no image.
			imageList.Images.Add(image);
			imageIndex = imageList.Images.Count - 1;
		}

		ListViewItem item = new ListViewItem(GetComponentName(component));
		item.Tag = component;
		item.ImageIndex = imageIndex;
		this.Items.Add(item);
	}
	
	private Image GetComponentImage(IComponent component)
	{
		ToolboxBitmapAttribute bmpAttrib = 
			TypeDescriptor.GetAttributes(component)[typeof(ToolboxBitmapAttribute)] as ToolboxBitmapAttribute;

		if (bmpAttrib != null)
			return bmpAttrib.GetImage(component, false);

		return null;
	}
	private Image GetComponentImageLarge(IComponent component)
	{
		ToolboxBitmapAttribute bmpAttrib = 
			TypeDescriptor.GetAttributes(component)[typeof(ToolboxBitmapAttribute)] as ToolboxBitmapAttribute;

		if (bmpAttrib != null)
		{
			return bmpAttrib.GetImage(component, true);
		}

		return null;
	}
	private string GetComponentName(IComponent component)
	{
		if (component == null)
			return String.Empty;

		// A component without a site falls back to its type name, for example "Button" for a
		// Button.
		ISite site = component.Site;
		if (site != null)
			return site.Name;

		return component.GetType().Name;			
	}

	public void RemoveComponent(IComponent component)
	{
		foreach (ListViewItem lvi in this.Items)
		{
			if (lvi.Tag == component)
			{
				this.Items.Remove(lvi);
				return;
			}
		}
	}

	protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
	{
		base.OnItemSelectionChanged (e);

		ISelectionService selectionService = provider.GetService(typeof(ISelectionService)) as ISelectionService;
		if (selectionService == null)
			return;

		// Gathers every selected row, not only the one named in the event, and replaces the whole
		// designer selection; with nothing selected, an empty list is passed.
		List<IComponent> components = new List<IComponent>();
		foreach (ListViewItem lvi in this.Items)
		{
			if (lvi.Selected)
			{
				components.Add(lvi.Tag as IComponent);
			}
		}
		selectionService.SetSelectedComponents(components, SelectionTypes.Replace);
	}

	#endregion

	#region Properties
		
	public int ComponentCount
	{
		get { return this.Items.Count; }
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public new ListViewItemCollection Items
	{
		get { return base.Items; }
	}
	#endregion
}
