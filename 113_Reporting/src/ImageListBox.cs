/*
 * An owner-drawn list box that shows each entry as an icon from an assigned image list followed by
 * its text, together with the sortable entry type it holds. Callers fill it either with the
 * browsable public properties of a type or with a mix of methods, property descriptors, one fixed
 * entry and named report parameters. Both loaders sort the entries by text and select the first
 * one. A double-click raises Confirm, and a single click hands focus to the parent.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using IxvoTran.Reporting;

[System.ComponentModel.ToolboxItem(false)]
class ImageListBox : ListBox
{
	public ImageListBox()
	{
		DrawMode = DrawMode.OwnerDrawFixed;
		// OnDrawItem reads ImageList.ImageSize on every paint, so ImageList must be assigned
		// before any item is drawn.
		ItemHeight = 16;
		this.Font = new Font(ResourceStrings.GetString(12135), 8.0f);
		this.Cursor = Cursors.Default;
		this.BorderStyle = BorderStyle.None;
	}
	
	protected override void OnDoubleClick(EventArgs e)
	{
		base.OnDoubleClick(e);
		OnConfirm(EventArgs.Empty);
	}

	protected override void OnClick(EventArgs e)
	{
		base.OnClick(e);
		Parent.Focus();
	}

	protected override void OnDrawItem(DrawItemEventArgs evt)
	{
		// find out whether this is the selected item
		Rectangle itemRect = evt.Bounds;
		bool itemSelected = (evt.State & DrawItemState.Selected) == DrawItemState.Selected;
		
		// exclude padding area where image list will draw icons
		itemRect.X += ImageList.ImageSize.Width + 2;
		itemRect.Width -= ImageList.ImageSize.Width + 2;
		
		// fill the item background
		if (itemSelected)
			evt.Graphics.FillRectangle(SystemBrushes.Highlight, itemRect);
		else
			evt.Graphics.FillRectangle(SystemBrushes.Window, itemRect);
		
		// draw the item
		if (evt.Index < 0)
			return;
		// Each entry must be a ComboItem. Painting uses its Text, while FindString matches on
		// ToString, which differs for method and parameter tags.
		ComboItem item = Items[evt.Index] as ComboItem;
		Rectangle rect = evt.Bounds;
		
		SolidBrush itemText = new SolidBrush(evt.ForeColor);
		Size imageSize = ImageList.ImageSize;
		
		// place the image and the text after it
		if (item.ImageIndex != -1)
		{
			ImageList.Draw(evt.Graphics,
				rect.Left,
				rect.Top,
				item.ImageIndex);
		
			evt.Graphics.DrawString(item.Text, evt.Font, itemText,
				rect.Left + imageSize.Width + 2, rect.Top);
		}
		else
		{
			// if no image, place the text at the very left
			evt.Graphics.DrawString(item.Text, evt.Font,
				itemText, rect.Left, rect.Top);
		}

		itemText.Dispose();
		
		// draw focus rectangle after the item was painted
		if (itemSelected)
		{
			ControlPaint.DrawFocusRectangle(evt.Graphics, itemRect,
				SystemColors.Highlight, SystemColors.Highlight);
		}
		
		base.OnDrawItem(evt);
	}
	
	public void LoadProperties(Type type)
	{
		this.Items.Clear();

		// collect the properties of the type
		List<ComboItem> list = new List<ComboItem>();
		foreach (PropertyInfo prop in type.GetProperties())
		{
			// only include public properties and
			// exclude properties that by default are not browsable
			MethodInfo getter = prop.GetGetMethod();
			// Properties without a public getter, including write-only ones, are skipped.
			if (getter == null || !getter.IsPublic)
				continue;

			object[] browsable = prop.GetCustomAttributes(
				typeof(EditorBrowsableAttribute), false);
			// A property without EditorBrowsable is kept. One that has it is kept only when its
			// state is Always, so Never and Advanced are dropped.
			if (browsable.Length > 0)
			{
				EditorBrowsableAttribute att = browsable[0] as
					EditorBrowsableAttribute;
				if (att == null || att.State != EditorBrowsableState.Always)
					continue;
			}

			// Every property gets image 3 here. LoadItems gives methods 2, descriptors 1, the
			// fixed entry 0 and parameters 3.
			list.Add(new ComboItem(prop.Name, prop, 3));
		}
		// Entries are ordered by ComboItem.CompareTo, a culture-sensitive comparison of Text.
		list.Sort();
		
		// add all items to the list and select the first one
		this.Items.AddRange(list.ToArray());
		
		if (Items.Count > 0)
			SelectedIndex = 0;
	}
	
	/// <summary>
	/// methods must not be null, since its Length is read directly; properties and parameters may
	/// be null and are then skipped.
	/// </summary>
	public void LoadItems(MethodInfo[] methods, PropertyDescriptorCollection properties, List<ReportParameter> parameters)
	{
		Items.Clear();
		
		List<ComboItem> list = new List<ComboItem>();
		for (int i = 0; i < methods.Length; i++)
		{
			MethodInfo method = methods[i];
			list.Add(new ComboItem(method.Name, method, 2));
		}

		if (properties != null)
		{
			for (int i = 0; i < properties.Count; i++)
			{
				PropertyDescriptor property = properties[i];
				list.Add(new ComboItem(property.Name, property, 1));
			}
		}
					
		// This untagged entry is always added, so the list is never empty after LoadItems.
		list.Add(new ComboItem(ResourceStrings.GetString(12096), null, 0));
		
		if (parameters != null)
		{
			for (int i = 0; i < parameters.Count; i++)
			{
				ReportParameter parameter = parameters[i];
				// Parameters with a null or empty name are left out. The rest get a resource
				// prefix before the name.
				if (!String.IsNullOrEmpty(parameter.Name))
					list.Add(new ComboItem(ResourceStrings.GetString(12115) + parameter.Name, parameter, 3));
			}
		}
		
		list.Sort();
		Items.AddRange(list.ToArray());
		
		if (Items.Count > 0)
			SelectedIndex = 0;
	}
	
	public void SelectItemByText(string name)
	{
		// FindString does a case-insensitive prefix match, so "na" can select "Name". No match
		// leaves the current selection unchanged.
		int location = FindString(name);
		if (location != -1)
			SelectedIndex = location;
	}
	
	public ImageList ImageList
	{
		get { return imageList; }
		set { imageList = value; }
	}
	
	ImageList imageList;

	// Confirm event
	public event EventHandler Confirm;
	// Raises the Confirm event
	protected virtual void OnConfirm(EventArgs e)
	{
		if (Confirm != null)
			Confirm(this, e);
	}
}

/// <summary>
/// A list entry pairing display text, an image index (-1 for none) and an arbitrary tag, sortable
/// by text.
/// </summary>
class ComboItem : IComparable
{
	public ComboItem() : this(string.Empty, null, -1)
	{
	}

	public ComboItem(string text) : this (text, null, -1)
	{
	}

	public ComboItem(string text, int imageIndex) : this (text, null, imageIndex)
	{
	}

	public ComboItem(string text,
						object tag,
						int imageIndex)
	{
		this.tag = tag;
		this.text = text;
		this.imageIndex = imageIndex;
	}

	/// <summary>
	/// A MethodInfo tag yields the method name, a ReportParameter tag yields a resource prefix plus
	/// its name, and any other tag yields Text.
	/// </summary>
	public override string ToString()
	{
		// if the item's tag is a method information
		// return only its name

		MethodInfo mi = tag as MethodInfo;
		if (mi != null)
			return mi.Name;
		
		ReportParameter rp = tag as ReportParameter;
		if (rp != null)
			return ResourceStrings.GetString(11453) + rp.Name;
            
		return text;
	}
	
	public int CompareTo(object o)
	{
		// Null and objects that are not ComboItem compare as equal, so they get no defined place
		// in a sort.
		if (o == null)
			return 0;

		if (o is ComboItem)
		{
			ComboItem item = (ComboItem) o;
			return this.Text.CompareTo(item.Text);
		}
		return 0;
	}
	
	public object Tag
	{
		get {return tag;}
		set {tag = value;}
	}		
	
	public string Text
	{
		get {return text;}
		set {text = value;}
	}

	public int ImageIndex
	{
		get {return imageIndex;}
		set {imageIndex = value;}
	}

	object tag;
	string text;
	int imageIndex;
}
