using System;
using System.Drawing.Design;
using System.ComponentModel.Design;

internal class ToolboxItemEventArgs : EventArgs
{
	private ToolboxItem item;
	private string category;

	public ToolboxItemEventArgs(ToolboxItem item)
		: this(item, "")
	{
	}

	/// <summary>
	/// Category is empty rather than null when no category is given.
	/// </summary>
	public ToolboxItemEventArgs(ToolboxItem item, string category)
	{
		Item = item;
		Category = category;
	}

	// Gets the changed toolbox item.
	public ToolboxItem Item
	{
		get { return item; }
		private set { item = value; }
	}

	// Gets the category that the item belongs to.
	public string Category
	{
		get { return category; }
		private set { category = value; }
	}
}
