/*
 * Holds a flat, uncategorised list of toolbox items that starts with a pointer item. Selecting the
 * pointer means no tool is chosen, so GetSelectedToolboxItem then returns null. Additions,
 * removals and selection changes are reported through events. After a tool has been used, or the
 * selected tool removed, the selection falls back to the pointer. IsToolboxItem and
 * DeserializeToolboxItem also recognise items wrapped in a DataObject.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using IxvoTran.Reporting.WinForms.Properties;

internal class ToolboxService : IToolboxService, INotifyPropertyChanged
{
	public ToolboxService()
		: base()
	{
		items = new List<ToolboxItem>();

		// The pointer doubles as the nothing-selected marker, and RemoveToolboxItem refuses to
		// remove it.
		pointerItem = new ToolboxItem();
		pointerItem.DisplayName = StringResources.GetString(37388);
		pointerItem.Bitmap = Resources.Pointer;
		items.Add(pointerItem);

		selectedItem = pointerItem;
	}

	#region IToolboxService Members

	public CategoryNameCollection CategoryNames
	{
		// No categories are kept; each call returns a new, empty collection.
		get { return new CategoryNameCollection(new string[] { }); }
	}

	public string SelectedCategory
	{
		get { return category; }
		set { category = value; }
	}

	public void AddToolboxItem(ToolboxItem item)
	{
		AddToolboxItem(item, "");
	}

	public void AddToolboxItem(ToolboxItem item, string category)
	{
		// Duplicates are not checked, and the category is not stored; it only travels in the
		// ItemAdded event arguments, after PropertyChanged has been raised.
		items.Add(item);

		OnPropertyChanged(new PropertyChangedEventArgs(StringResources.GetString(37380)));
		OnItemAdded(new ToolboxItemEventArgs(item, category));
	}

	public void AddLinkedToolboxItem(ToolboxItem item, IDesignerHost host)
	{
	}

	public void AddLinkedToolboxItem(ToolboxItem item, string category, IDesignerHost host)
	{
	}

	public void RemoveToolboxItem(ToolboxItem item)
	{
		RemoveToolboxItem(item, "");
	}

	public void RemoveToolboxItem(ToolboxItem item, string category)
	{
		if (item == null)
			throw new ArgumentNullException(StringResources.GetString(37412));
		if (item == pointerItem)
			throw new InvalidOperationException(StringResources.GetString(37452));

		items.Remove(item);
		// Removing the selected tool first reselects the pointer and raises SelectedItemChanged,
		// then raises ItemRemoved.
		if (selectedItem == item)
		{
			selectedItem = pointerItem;
			OnSelectedItemChanged(new ToolboxItemEventArgs(selectedItem));
		}
		OnItemRemoved(new ToolboxItemEventArgs(item));
	}

	public void AddCreator(ToolboxItemCreatorCallback creator, string format)
	{
	}

	public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
	{
	}

	public void RemoveCreator(string format)
	{
	}

	public void RemoveCreator(string format, IDesignerHost host)
	{
	}

	public ToolboxItemCollection GetToolboxItems()
	{
		return GetToolboxItems("", null);
	}

	public ToolboxItemCollection GetToolboxItems(string category)
	{
		return GetToolboxItems(category, null);
	}

	public ToolboxItemCollection GetToolboxItems(IDesignerHost host)
	{
		return GetToolboxItems("", host);
	}

	public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
	{
		// Category and host are ignored; every call returns a new collection of all items, the
		// pointer included.
		return new ToolboxItemCollection(items.ToArray());
	}

	public ToolboxItem GetSelectedToolboxItem()
	{
		return GetSelectedToolboxItem(null);
	}

	public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
	{
		// The pointer maps to null here, so callers see no tool selected.
		if (selectedItem != pointerItem)
			return selectedItem;
		else
			return null;
	}

	public void SetSelectedToolboxItem(ToolboxItem item)
	{
		if (selectedItem == item)
			return;

		// Null, or an item not in the list, selects the pointer, and the event is raised even if
		// the pointer was already selected.
		if (items.Contains(item))
			selectedItem = item;
		else
			selectedItem = pointerItem;

		OnSelectedItemChanged(new ToolboxItemEventArgs(selectedItem));
	}

	public void SelectedToolboxItemUsed()
	{
		// Once a tool has been used, the selection returns to the pointer; no event fires if the
		// pointer was already selected.
		if (selectedItem == pointerItem)
			return;

		selectedItem = pointerItem;
		OnSelectedItemChanged(new ToolboxItemEventArgs(selectedItem));
	}

	public object SerializeToolboxItem(ToolboxItem item)
	{
		return null;
	}

	public ToolboxItem DeserializeToolboxItem(object serializedObject)
	{
		return DeserializeToolboxItem(serializedObject, null);
	}

	public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
	{
		if (serializedObject is ToolboxItem)
			return serializedObject as ToolboxItem;

		// Drag-and-drop data arrives as a DataObject; the item is taken from its ToolboxItem-typed
		// payload, or null is returned if there is none.
		var dataObj = serializedObject as DataObject;
		if (dataObj != null) return dataObj.GetData(typeof(ToolboxItem)) as ToolboxItem;

		return null;
	}

	public bool IsSupported(object serializedObject, System.Collections.ICollection filterAttributes)
	{
		return false;
	}

	public bool IsSupported(object serializedObject, IDesignerHost host)
	{
		return false;
	}

	public bool IsToolboxItem(object serializedObject)
	{
		return IsToolboxItem(serializedObject, null);
	}

	public bool IsToolboxItem(object serializedObject, IDesignerHost host)
	{
		if (serializedObject is ToolboxItem)
		{
			return true;
		}

		var dataObj = serializedObject as DataObject;
		return (dataObj != null && dataObj.GetDataPresent(typeof(ToolboxItem)));
	}

	public void Refresh()
	{
	}

	public bool SetCursor()
	{
		return false;
	}

	#endregion

	protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		if (PropertyChanged != null)
			PropertyChanged(this, e);
	}

	protected virtual void OnItemAdded(ToolboxItemEventArgs e)
	{
		if (ItemAdded != null)
			ItemAdded(this, e);
	}

	protected virtual void OnItemRemoved(ToolboxItemEventArgs e)
	{
		if (ItemRemoved != null)
			ItemRemoved(this, e);
	}

	protected virtual void OnSelectedItemChanged(ToolboxItemEventArgs e)
	{
		if (SelectedItemChanged != null)
			SelectedItemChanged(this, e);
	}

	private List<ToolboxItem> items;
	private ToolboxItem pointerItem;
	private ToolboxItem selectedItem;
	private string category;

	// Raised when a toolbox item is added.
	public event EventHandler<ToolboxItemEventArgs> ItemAdded;

	// Raised when a toolbox item is removed.
	public event EventHandler<ToolboxItemEventArgs> ItemRemoved;

	// Raised when the selected toolbox item changes.
	public event EventHandler<ToolboxItemEventArgs> SelectedItemChanged;

	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Exposes the live list; changes made through it raise none of the service's events.
	/// </summary>
	public List<ToolboxItem> Items
	{
		get { return items; }
	}

}
