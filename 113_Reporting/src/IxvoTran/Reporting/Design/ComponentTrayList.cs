/*
 * A borderless, single-column detail list that shows components from a design surface. Each item's
 * Tag holds its component, and its icon comes from the component's ToolboxBitmapAttribute. Items
 * are added with AddComponent and removed by RemoveComponent or when IComponentChangeService
 * reports a removal; rename events update the item text. Selecting items replaces the designer
 * selection through ISelectionService. Both services come from the provider given to the
 * constructor, and the change handlers are detached again on disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
	internal class ComponentTrayList : ListView
	{
		/// <summary>
		/// Kept for the later lookups in Dispose and in the selection handler.
		/// </summary>
		IServiceProvider serviceProvider;
		ImageList imageList;
		public ComponentTrayList(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;

			View = System.Windows.Forms.View.Details;
			HeaderStyle = ColumnHeaderStyle.None;
			BorderStyle = BorderStyle.None;
			ColumnHeader header = new ColumnHeader();
			header.Text = "Components";
			// The column spans the control width minus the vertical scroll bar width, and OnResize
			// keeps it in step.
			header.Width = Width - SystemInformation.VerticalScrollBarWidth;
			Columns.Add(header);

			// Icons are only appended, and each item's ImageIndex points at the entry added for
			// it.
			imageList = new ImageList();
			imageList.ImageSize = new Size(16, 16);
			SmallImageList = imageList;

			IComponentChangeService ccs = serviceProvider.GetService(
				typeof(IComponentChangeService))
				as IComponentChangeService;
			// Without this service the list does not follow renames or removals.
			if (ccs != null)
			{
				ccs.ComponentRename += new ComponentRenameEventHandler(OnComponentRename);
				ccs.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			Columns[0].Width = Width - SystemInformation.VerticalScrollBarWidth;
			base.OnResize(e);
		}

		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			foreach (ListViewItem item in Items)
			{
				// Items match by reference to the Tag. The break stops enumeration right after the
				// collection changes and removes only the first match.
				if (item.Tag == e.Component)
				{
					Items.Remove(item);
					break;
				}
			}
		}

		private void OnComponentRename(object sender, ComponentRenameEventArgs e)
		{
			foreach (ListViewItem item in Items)
			{
				if (item.Tag == e.Component)
				{
					// The site's name is read after the rename, so the new name is shown.
					item.Text = GetComponentName(e.Component as System.ComponentModel.IComponent);
					break;
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				IComponentChangeService ccs = serviceProvider.GetService(
					typeof(IComponentChangeService))
					as IComponentChangeService;
				if (ccs != null)
				{
					// Removing a new delegate for the same method and target detaches the one
					// added in the constructor.
					ccs.ComponentRename -= new ComponentRenameEventHandler(OnComponentRename);
					ccs.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
				}
				if (imageList != null)
					imageList.Dispose();
			}

			base.Dispose (disposing);
		}

		public void AddComponent(System.ComponentModel.IComponent component)
		{
			System.ComponentModel.TypeDescriptor.GetAttributes(component);
			// An ImageIndex of -1 shows no icon when the type has no toolbox bitmap.
			int imageIndex = -1;
			Image image = this.GetComponentBitmapSmall(component);
			if (image != null)
			{
				imageList.Images.Add(image);
				// The new image is last, so the third icon added gets index 2.
				imageIndex = imageList.Images.Count - 1;
			}

			string name = GetComponentName(component);
			ListViewItem item = new ListViewItem(name);
			item.Tag = component;
			item.ImageIndex = imageIndex;
			Items.Add(item);
		}

		private Image GetComponentBitmapSmall(System.ComponentModel.IComponent component)
		{
			System.ComponentModel.AttributeCollection attrib = System.ComponentModel.TypeDescriptor.GetAttributes(component);
			ToolboxBitmapAttribute ba = attrib[typeof(ToolboxBitmapAttribute)] as ToolboxBitmapAttribute;
			if (ba != null)
				return ba.GetImage(component, false);

			return null;
		}

		private Image GetComponentBitmapLarge(System.ComponentModel.IComponent component)
		{
			System.ComponentModel.AttributeCollection attrib = System.ComponentModel.TypeDescriptor.GetAttributes(component);
			ToolboxBitmapAttribute ba = attrib[typeof(ToolboxBitmapAttribute)] as ToolboxBitmapAttribute;
			if (ba != null)
				return ba.GetImage(component, true);

			return null;
		}

		private string GetComponentName(System.ComponentModel.IComponent component)
		{
			if (component == null)
				return string.Empty;

			System.ComponentModel.ISite site = component.Site;
			// A sited component shows its designer name; an unsited one shows its type name.
			if (site != null)
				return site.Name;
			else
				return component.GetType().Name;
		}

		public void RemoveComponent(System.ComponentModel.IComponent component)
		{
			foreach (ListViewItem item in Items)
			{
				if (item.Tag == component)
				{
					Items.Remove(item);
					break;
				}
			}
		}

		protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
		{
			base.OnItemSelectionChanged(e);

			ISelectionService ss = serviceProvider.GetService(
				typeof(ISelectionService))
				as ISelectionService;

			if (ss == null)
				return;

			// Every selected item is gathered, not just e.Item, and Replace drops whatever the
			// designer had selected before.
			List<System.ComponentModel.IComponent> components = new List<System.ComponentModel.IComponent>();
			foreach (ListViewItem item in Items)
				if (item.Selected)
					components.Add(item.Tag as System.ComponentModel.IComponent);

			ss.SetSelectedComponents(components, SelectionTypes.Replace);
		}

		public int ComponentCount
		{
			get
			{
				return Items.Count;
			}
		}
		#region hiddenStuff
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		new public ListViewItemCollection Items
		{
			get
			{
				return base.Items;
			}
		}
		#endregion
	}
}
