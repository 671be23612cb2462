/*
 * Models one node in a tree of menu items. Simple properties live in a lazily created StateBag,
 * and each getter returns a fixed default when its key is absent. Child items live in a lazily
 * created MenuItemCollection whose insert hook links each child back to this item and to the
 * owning Menu. SaveToXml and LoadFromXml recurse over that tree and use the same defaults, so
 * omitted elements read back unchanged. View state is saved as an object array holding the bag,
 * the children and ItemId, and tracking must reach the bag and collection even when they are
 * created after TrackViewState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Xml;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents an item of a Menu control.
	/// </summary>
	[ParseChildren(true, "Children")]
	[PersistChildren(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MenuItem : IItemStateManager, IStateManager
	{
		/// <summary>
		/// Creates new instance of MenuItem class.
		/// </summary>
		public MenuItem()
		{
			// A fresh GUID string gives each new item its own identifier for FindById and
			// SaveViewState; LoadFromXml and LoadViewState replace it.
			jsId = Guid.NewGuid().ToString();
			// These setters create the StateBag before any tracking has started, so the defaults
			// written here are not marked dirty.
			Title = "";
			NavigateUrl = "#";
			Content = null;
			IsSeparator = false;
			Enabled = true;
		}

		#region Xml Persistence

		/// <summary>
		/// Writes jsId and Index always, and other properties only when they differ from the
		/// defaults LoadFromXml falls back on, unless the context asks for unaltered properties
		/// too.
		/// </summary>
		protected internal void SaveToXml(XmlDocument document, XmlElement element, XmlPersistContext context)
		{
			bool includeUnaltered = context.IncludeUnalteredProperties;

			XmlElement jsId = context.WriteString(ItemId, "jsId", element);
			XmlElement index = context.WriteInt(Index, "Index", element);

			if (Content != null)
			{
				SaveContentToXml(element, context);
			}

			if (includeUnaltered || !string.IsNullOrEmpty(Title))
			{
				XmlElement title = context.WriteString(Title, "Title", element);
			}

			if (includeUnaltered || NavigateUrl != "#")
			{
				XmlElement navigateUrl = context.WriteString(NavigateUrl, "NavigateUrl", element);
			}

			if (includeUnaltered || !string.IsNullOrEmpty(ImageUrl))
			{
				XmlElement imageUrl = context.WriteString(ImageUrl, "ImageUrl", element);
			}

			if (includeUnaltered || !string.IsNullOrEmpty(ToolTip))
			{
				XmlElement toolTip = context.WriteString(ToolTip, "ToolTip", element);
			}

			// Enabled defaults to true, so only a false value needs writing.
			if (includeUnaltered || !Enabled)
			{
				XmlElement enabled = context.WriteBool(Enabled, "Enabled", element);
			}

			if (includeUnaltered || IsSeparator)
			{
				XmlElement isSeparator = context.WriteBool(IsSeparator, "IsSeparator", element);
			}

			if (includeUnaltered || !string.IsNullOrEmpty(CssClass))
			{
				XmlElement cssClass = context.WriteString(CssClass, "CssClass", element);
			}

			if (includeUnaltered || !string.IsNullOrEmpty(RootCssClass))
			{
				XmlElement rootCssClass = context.WriteString(RootCssClass, "RootCssClass", element);
			}

			// Value is an arbitrary object, so it goes through the context's serialized-tag writer
			// rather than WriteString.
			if (includeUnaltered || Value != null)
			{
				XmlElement cssClass = context.WriteSerializedTag(this, Value, "Value", element);
			}

			// The Children element is always written, even when empty, and each child recurses
			// into its own MenuItem element, which is the layout LoadFromXml selects.
			XmlElement children = context.AddChildElement("Children", element, "");
			foreach (MenuItem child in Children)
			{
				XmlElement childElement = document.CreateElement("MenuItem");
				XmlNode childNode = children.AppendChild(childElement);
				child.SaveToXml(document, childElement, context);
			}
		}

		/// <summary>
		/// Reads every field with the same default SaveToXml omits, then returns this; loaded
		/// children are added after any items already in Children.
		/// </summary>
		protected internal MenuItem LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			jsId = context.ReadString("jsId", element, "");
			Index = context.ReadInt("Index", element, 0);
			Value = context.ReadSerializedTag(this, "Value", element);
			Content = LoadContentFromXml(element, context);
			Title = context.ReadString("Title", element, "");
			NavigateUrl = context.ReadString("NavigateUrl", element, "#");
			ImageUrl = context.ReadString("ImageUrl", element, "");
			ToolTip = context.ReadString("ToolTip", element, "");
			Enabled = context.ReadBool("Enabled", element, true);
			IsSeparator = context.ReadBool("IsSeparator", element, false);
			CssClass = context.ReadString("CssClass", element, "");
			RootCssClass = context.ReadString("RootCssClass", element, "");

			// Matches the "Children/MenuItem" nesting written by SaveToXml.
			foreach (XmlElement childElement in element.SelectNodes("Children/MenuItem"))
			{
				MenuItem child = new MenuItem();
				// Children.Add runs the collection's insert hook, which replaces the child's
				// loaded Index with its position, sets Parent and owner, and renames an empty
				// title: the third child with no Title gets Index 2 and Title "Item 3".
				child = child.LoadFromXml(childElement, context);
				Children.Add(child);
			}

			return this;
		}

		/// <summary>
		/// Only the tag name and inner HTML of Content are written; other attributes of the control
		/// are not.
		/// </summary>
		void SaveContentToXml(XmlElement element, XmlPersistContext context)
		{
			XmlElement content = context.AddChildElement("Content", element, "");
			XmlElement innerHtml = context.WriteString(Content.InnerHtml, "InnerHtml", content);
			XmlElement innerContent = context.WriteString(Content.TagName, "TagName", content);
		}

		/// <summary>
		/// Returns null when no Content element exists, which is the case SaveToXml produces for a
		/// null Content.
		/// </summary>
		HtmlGenericControl LoadContentFromXml(XmlElement element, XmlPersistContext context)
		{
			XmlElement content = (XmlElement)element.SelectSingleNode("Content");
			if (content != null)
			{
				HtmlGenericControl control = new HtmlGenericControl(context.ReadString("TagName", content, ""));
				control.InnerHtml = context.ReadString("InnerHtml", content, "");
				return control;
			}
			else return null;
		}
		#endregion

		/// <summary>
		/// Remembers that TrackViewState was called, so a StateBag or child collection created
		/// later starts tracking too.
		/// </summary>
		bool isTrackingViewState = false;
		private StateBag viewState;

		/// <summary>
		/// Gets the collection of child items.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.InnerDefaultProperty),
		RefreshProperties(RefreshProperties.Repaint),
		Description("The collection of child items."),
		TypeConverter(typeof(ExpandableObjectConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true)
		]
		public MenuItemCollection Children
		{
			get
			{
				// Created on first access with this item as parent; if tracking has already begun,
				// the new collection is told to track so later changes reach its saved state.
				if (children == null)
				{
					children = new MenuItemCollection(Owner, this);
					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)children).TrackViewState();
				}
				return children;
			}
		}

		/// <summary>
		/// Reading Children here creates the collection if it did not exist yet.
		/// </summary>
		private bool ShouldSerializeChildren()
		{
			return Children.Count > 0;
		}

		MenuItemCollection children;
		Menu owner;

		/// <summary>
		/// Gets or sets the parent MenuItem object.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public MenuItem Parent
		{
			get
			{
				if (parent == null) return null;
				return parent;
			}

			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// Gets the root of the tree.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public MenuItem Root
		{
			// Walks the parent chain recursively; an item with no parent is its own root, so a
			// grandchild resolves through its parent to the top item.
			get
			{
				if (parent == null) return this;
				return parent.Root;
			}
		}

		/// <summary>
		/// Gets the StateManagedCollection that owns the MenuItem object.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public Menu Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		/// <summary>
		/// Pushes the owner down the whole subtree, unlike the Owner setter, which changes only
		/// this item.
		/// </summary>
		internal void SetOwner(Menu owner)
		{
			this.owner = owner;

			foreach (MenuItem item in Children)
			{
				item.SetOwner(this.owner);
			}
		}

		MenuItem parent;

		/// <summary>
		/// Gets or sets the index of the menu item.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
		private int index = 0;


		/// <summary>
		/// Gets the name of the menu item.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string Name
		{
			// Returns the same constant text for every item, whatever its index.
			get { return "Item "; }
		}

		string jsId;

		/// <summary>
		/// Gets the ID of the MenuItem control that can be used in JavaScript.
		/// </summary>
		internal string ItemId
		{
			get { return jsId; }
			set { jsId = value; }
		}

		/// <summary>
		/// Gets or sets the title of the menu item.
		/// </summary>
		[DefaultValue("")]
		public string Title
		{
			// An unset or null Title reads back as an empty string.
			get
			{
				if (ViewState["Title"] == null)
					return string.Empty;
				else
					return ((string)ViewState["Title"]);
			}
			set
			{
				ViewState["Title"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text of the item.
		/// </summary>
		[
		Description("The tooltip text displayed by this item."),
		DefaultValue("")
		]
		public string ToolTip
		{
			get
			{
				if (ViewState["ToolTip"] == null)
					return string.Empty;
				else
					return (string)ViewState["ToolTip"];
			}
			set
			{
				ViewState["ToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a user-defined value that identifies the MenuItem object.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		DefaultValue(null)
		]
		public object Value
		{
			get
			{
				if (ViewState["Value"] == null)
					return null;
				else
					return ViewState["Value"];
			}
			set
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the menu item is enabled.
		/// </summary>
		[
		Description("Indicating whether the MenuItem is enabled."),
		DefaultValue(true)
		]
		public bool Enabled
		{
			// An unset Enabled reads as true; a stored value must be a bool for the cast.
			get
			{
				if (ViewState["Enabled"] == null)
					return true;
				else
					return (bool)ViewState["Enabled"];
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}

		/// <summary>
		/// Gets and sets the content of the menu item.
		/// </summary>
		[
		Browsable(false),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null)
		]
		public HtmlGenericControl Content
		{
			get { return content; }
			set { content = value; }
		}

		HtmlGenericControl content;

		/// <summary>
		/// Gets or sets the navigate URL of the menu item.
		/// </summary>
		[
		Description("The URL of the page that will be navigated to when a user clicks the MenuItem."),
		DefaultValue("#"),
		Editor(typeof(UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		UrlProperty
		]
		public string NavigateUrl
		{
			// An unset NavigateUrl reads as "#", the same default SaveToXml compares against.
			get
			{
				if (ViewState["NavigateUrl"] == null)
					return "#";
				else
					return ViewState["NavigateUrl"].ToString();
			}
			set
			{
				ViewState["NavigateUrl"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the image URL of the menu item.
		/// </summary>
		[
		Description("The URL of the image."),
		DefaultValue(""),
		Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		UrlProperty
		]
		public string ImageUrl
		{
			get
			{
				if (ViewState["ImageUrl"] == null)
					return string.Empty;
				else
					return ViewState["ImageUrl"].ToString();
			}
			set
			{
				ViewState["ImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the menu item is a separator.
		/// </summary>
		[
		Description("Indicating whether the item is a separator."),
		DefaultValue(false)
		]
		public bool IsSeparator
		{
			get
			{
				if (ViewState["IsSeparator"] == null)
					return false;
				else
					return (bool)ViewState["IsSeparator"];
			}
			set
			{
				ViewState["IsSeparator"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the CSS class of the menu item.
		/// </summary>
		[
		Category("Appearance"),
		CssClassProperty,
		Description("The name of the CSS class used for styling this menu item."),
		DefaultValue("")
		]
		public string CssClass
		{
			get
			{
				if (ViewState["CssClass"] == null)
					return string.Empty;
				else
					return ViewState["CssClass"].ToString();
			}
			set
			{
				ViewState["CssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the CSS class of the menu item, when this item belongs to the root of the tree.
		/// </summary>
		[
		Category("Appearance"),
		CssClassProperty,
		Description("The name of the CSS class used for styling this root menu item."),
		DefaultValue("")
		]
		public string RootCssClass
		{
			get
			{
				if (ViewState["RootCssClass"] == null)
					return string.Empty;
				else
					return ViewState["RootCssClass"].ToString();
			}
			set
			{
				ViewState["RootCssClass"] = value;
			}
		}

		/// <summary>
		/// Internal method
		/// </summary>
		internal bool LoadFromDictionary(Dictionary<string, object> dictionary, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			// Copies only the Title and ImageUrl entries; a missing key throws
			// KeyNotFoundException from the dictionary indexer, and the method returns false.
			bool hasChanged = false;
			if (serializer == null)
				serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

			Title = (string)dictionary["Title"];
			ImageUrl = (string)dictionary["ImageUrl"];

			return hasChanged;
		}

		/// <summary>
		/// Depth-first, checking this item before its children in order; the first match wins and
		/// null means none in this subtree.
		/// </summary>
		internal MenuItem FindById(string jsIdKey)
		{
			if (this.jsId == jsIdKey) return this;

			foreach (MenuItem childItem in Children)
			{
				MenuItem result = childItem.FindById(jsIdKey);
				if (result != null) return result;
			}

			return null;
		}

		/// <summary>
		/// Lazily created; if this item is already tracking, the new bag is made to track as well.
		/// </summary>
		private System.Web.UI.StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					viewState = new StateBag();
					if (isTrackingViewState)
						((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}

		/// <summary>
		/// Expects the array built by SaveViewState: slot 0 is the bag, slot 1 the children and
		/// slot 2 ItemId; a null savedState or null slot leaves that part unchanged.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = (object[])savedState;
			if (state != null)
			{
				if (state[0] != null)
					((IStateManager)ViewState).LoadViewState(state[0]);

				if (state[1] != null)
					((IStateManager)Children).LoadViewState(state[1]);

				if (state[2] != null)
					ItemId = state[2].ToString();
			}
		}

		/// <summary>
		/// Slot 3 of the array is never filled; null is returned only when all three used slots are
		/// null, which needs ItemId to be null.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] state = new object[4];

			if (this.viewState != null)
				state[0] = ((IStateManager)ViewState).SaveViewState();

			if (children != null)
				state[1] = ((IStateManager)children).SaveViewState();

			state[2] = ItemId;

			if (state[0] == null && state[1] == null && state[2] == null)
				return null;
			else
				return state;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set first so that bags or collections created afterwards also begin
			// tracking.
			isTrackingViewState = true;
			if (viewState != null)
				((IStateManager)viewState).TrackViewState();
			if (children != null)
				((IStateManager)children).TrackViewState();
		}

		/// <summary>
		/// Forces MenuItem to detect state changes in sub properties
		/// </summary>
		public void SetDirty()
		{
			// Marks every entry in the bag dirty so all values are saved, and repeats this through
			// the children.
			ViewState.SetDirty(true);
			if (Children.Count > 0)
				Children.SetDirty();
		}

		/// <summary>
		/// Gets whether the control is tracking its view state changes.
		/// </summary>
		[Browsable(false)]
		public bool IsTrackingViewState
		{
			get
			{
				// Reads the StateBag's own flag rather than isTrackingViewState; the constructor's
				// property writes have already created the bag.
				return ((IStateManager)this.viewState).IsTrackingViewState;
			}
		}

	}
}
