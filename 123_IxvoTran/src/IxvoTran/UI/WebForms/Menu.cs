using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;
using System.Web.Script.Serialization;
using System.Collections;
using System.Web.UI.HtmlControls;
using IxvoTran.UI.WebForms;
using System.Xml;
using App.About;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a standard horizontal or vertical menu widget.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Designer(typeof(IxvoTran.UI.WebForms.Design.MenuDesigner))]
	[ParseChildren(true, "Items")]
    [PersistChildren(false)]
    public class Menu : WebControl, IScriptControl, IPostBackDataHandler, IHostControl, IThemable, ITagSerializable
	{
		/// <summary> Fires when item is clicked.</summary>
		[Description("Raised when a MenuItem is clicked.")]
		[Category("Misc")]
		public event EventHandler<MenuItemEventArgs> ItemClicked;

		/// <summary>Raises the ItemClicked event.</summary>
		protected virtual void OnItemClicked(MenuItemEventArgs e)
		{
			if (ItemClicked != null)
				ItemClicked(this, e);
		}

		/// <summary> Fires after item is created.</summary>
		[Description("Raised when a new MenuItem is created.")]
		[Category("Misc")]
		public event EventHandler<MenuItemEventArgs> ItemCreated;

		/// <summary>Raises the ItemCreated event.</summary>
		protected virtual void OnItemCreated(MenuItemEventArgs e)
		{
			if (ItemCreated != null)
				ItemCreated(this, e);
		}

		/// <summary> Fires after item is deleted.</summary>
		[Category("Misc")]
		[Description("Raised when a MenuItem is deleted.")]
		public event EventHandler<MenuItemEventArgs> ItemDeleted;

		/// <summary>Raises the ItemDeleted event.</summary>
		protected virtual void OnItemDeleted(MenuItemEventArgs e)
		{
			if (ItemDeleted != null)
				ItemDeleted(this, e);
		}

		/// <summary> Raised when the component starts loading data from a file or memory stream.</summary>
		[Category("Misc")]
		[Description("Raised when the component starts loading data from a file or memory stream.")]
		public event EventHandler BeginLoad;

		/// <summary>Raises the BeginLoad event.</summary>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			if (BeginLoad != null)
				BeginLoad(this, e);
		}

		/// <summary> Raised when the component ends loading data from a file or memory stream.</summary>
		[Category("Misc")]
		[Description("Raised when the component ends loading data from a file or memory stream.")]
		public event EventHandler EndLoad;

		/// <summary>Raises the EndLoad event.</summary>
		protected virtual void OnEndLoad(EventArgs e)
		{
			if (EndLoad != null)
				EndLoad(this, e);
		}

		/// <summary> 
		/// Raised during XML serialization to enable users to perform custom serialization
		/// of the tag values of items.
		/// </summary>
		[Category("Misc")]
		[Description("Raised during XML serialization to enable users to " +
			"perform custom serialization of the tag values of items.")]
		public event EventHandler<SerializeTagEventArgs> SerializeTag;

		internal bool RaiseSerializeTag(
			object sender,
			object Tag,
			XmlElement parent,
			XmlPersistContext context)
		{
			SerializeTagEventArgs args = new SerializeTagEventArgs(
				sender, Tag, parent, context);

			OnSerializeTag(args);
			return args.Handled;
		}

		public virtual void OnSerializeTag(SerializeTagEventArgs e)
		{
			if (SerializeTag != null)
				SerializeTag(this, e);
		}

		/// <summary> 
		/// Raised during XML deserialization to enable users to perform custom deserialization
		/// of the tag values of items.
		/// </summary>
		[Category("Misc")]
		[Description("Raised during XML deserialization to enable users to " +
			"perform custom deserialization of the tag values of items.")]
		public event EventHandler<SerializeTagEventArgs> DeserializeTag;

		internal bool RaiseDeserializeTag(
			object sender,
			ref object Tag,
			XmlElement parent,
			XmlPersistContext context)
		{
			SerializeTagEventArgs args = new SerializeTagEventArgs(
				sender, Tag, parent, context);

			OnDeserializeTag(args);
			Tag = args.Tag;
			return args.Handled;
		}

		public virtual void OnDeserializeTag(SerializeTagEventArgs e)
		{
			if (DeserializeTag != null)
				DeserializeTag(this, e);
		}

		#region Data

		private ScriptManager sm;

		private MenuItemCollection items;

		private List<MenuItem> clickedItems;
		private List<MenuItem> createdItems; 
		private List<MenuItem> deletedItems;

		private bool isThemed;
		private string controlLoadedScript = string.Empty;
		private string itemClickedScript = string.Empty;
		private string licenseKey = string.Empty;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Menu"/> class.
		/// </summary>
		public Menu()
			: base()
		{
			Orientation = Orientation.Horizontal;
			clickedItems = new List<MenuItem>();
			createdItems = new List<MenuItem>();
			deletedItems = new List<MenuItem>();
		}


		#region Render

		/// <summary>
		/// Renders the control on the client.
		/// </summary>
		/// <param name="writer">A System.Web.UI.HtmlTextWriter that represents 
		/// the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (this.DesignMode)
			{
				if (this.Page != null)
				{
					string cdnPath = Page.ClientScript.GetWebResourceUrl(this.GetType(),
						"IxvoTran.UI.WebForms.Resources.Menu.IxvoTran.Menu.css");

					writer.Write(@"<link rel=""stylesheet"" type=""text/css"" href=""" + cdnPath + ((char)0x22) + @"/>");
				}
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);

			string klass = "ixvotran-menu theme-" +
				Theme.ToString() + " " +
				Orientation.ToString().ToLower();

			if (!String.IsNullOrEmpty(MenuCssClass))
				klass += " " + MenuCssClass;

			writer.AddAttribute(HtmlTextWriterAttribute.Class, klass);

			if (this.Orientation == Orientation.Horizontal)
			{
				if (!Width.IsEmpty)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			}

			if (this.Orientation == Orientation.Vertical)
			{
				if (!Height.IsEmpty)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			}

			if (!DesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                writer.AddStyleAttribute("z-index", "-1");
			}

			if (this.DesignMode)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				foreach (MenuItem c in Items)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "left");
					RenderItem(c, writer, true);
					writer.RenderEndTag();
					if (this.Orientation == Orientation.Vertical)
					{
						writer.RenderEndTag();
						writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					}
				}
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			else
				base.Render(writer);

			if (!DesignMode)
				sm.RegisterScriptDescriptors(this);
		}

		/// <summary>
		/// Renders the content of the control.
		/// </summary>
		/// <param name="writer">A System.Web.UI.HtmlTextWriter that represents 
		/// the output stream to render HTML content on the client.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "container " + Orientation.ToString().ToLower());

			if (this.Orientation == Orientation.Horizontal)
			{
				if (!Width.IsEmpty)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			}

			if (this.Orientation == Orientation.Vertical)
			{
				if (!Height.IsEmpty)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			}

			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "left");

			// <ul>
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			{
				foreach (MenuItem item in this.Items)
					RenderItem(item, writer, true);

				// </ul>
				writer.RenderEndTag();
			}
		}

		private void RenderItem(MenuItem item, HtmlTextWriter writer, bool topLevel)
		{
			if (item.IsSeparator && !topLevel)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "separator");

			writer.AddAttribute(HtmlTextWriterAttribute.Id, item.ItemId);

			if (topLevel && !String.IsNullOrEmpty(item.RootCssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, item.RootCssClass);
			else if (topLevel && !String.IsNullOrEmpty(RootItemCssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, RootItemCssClass);

			if (!topLevel && !String.IsNullOrEmpty(item.CssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, item.CssClass);

			if (!topLevel && !String.IsNullOrEmpty(ItemCssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, ItemCssClass);

			writer.RenderBeginTag(HtmlTextWriterTag.Li);

			if (item.IsSeparator && !topLevel)
			{
				writer.RenderEndTag();
				return;
			}

			// embed user content?
			if (item.Content == null)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
				writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, ItemPadding.ToString());
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				writer.RenderBeginTag(HtmlTextWriterTag.Table);

				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.AddAttribute(HtmlTextWriterAttribute.Width, "20px");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				if (!String.IsNullOrEmpty(item.ImageUrl))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "image");
					writer.AddAttribute(HtmlTextWriterAttribute.Src, this.ResolveClientUrl(item.ImageUrl));
					writer.RenderBeginTag(HtmlTextWriterTag.Img);
					writer.RenderEndTag();
				}
				writer.RenderEndTag();

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "link");
				writer.AddAttribute(HtmlTextWriterAttribute.Href,
					String.IsNullOrEmpty(item.NavigateUrl) ? "#" : this.ResolveClientUrl(item.NavigateUrl));

				if (!String.IsNullOrEmpty(item.ToolTip))
					writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);

				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(item.Title);
				writer.RenderEndTag();


				writer.RenderEndTag();

				if (item.Children.Count > 0 && !topLevel)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "sub");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					writer.RenderEndTag();
					writer.RenderEndTag();
				}

				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "content");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				item.Content.RenderControl(writer);
				writer.RenderEndTag();
			}

			if (!DesignMode)
			{
				if (item.Children.Count > 0)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "sub");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "subcontainer");
					writer.RenderBeginTag(HtmlTextWriterTag.Ul);

					foreach (MenuItem child in item.Children)
						RenderItem(child, writer, false);

					writer.RenderEndTag();
					writer.RenderEndTag();
				}
			}

			writer.RenderEndTag();
		}


		/// <summary>
		/// Returns an iterator to a collection of script behavior descriptors 
		/// that belong to this scripted client control.
		/// </summary>
		/// <returns>A collection of System.Web.UI.ScriptDescriptor objects.</returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.Menu", this.ClientID);
			JavaScriptSerializer ser = new JavaScriptSerializer();
			ser.RegisterConverters(new[] { new MenuItemJsonConverter() });

			if (!String.IsNullOrEmpty(ControlLoadedScript))
				descriptor.AddEvent("controlLoaded", ControlLoadedScript);

			if (!String.IsNullOrEmpty(ItemClickedScript))
				descriptor.AddEvent("itemClicked", ItemClickedScript);

			descriptor.AddProperty("width", Width.Value);
			descriptor.AddProperty("height", Height.Value);
			descriptor.AddProperty("autoPostBack", AutoPostBack);
			descriptor.AddProperty("enabled", this.Enabled);
			descriptor.AddProperty("orientation", this.Orientation);
			descriptor.AddProperty("navigationStyle", this.NavigationStyle);
			descriptor.AddProperty("closeTimeout", this.CloseTimeout);
			descriptor.AddProperty("showTrail", this.ShowTrail);
			descriptor.AddProperty("itemData", ser.Serialize(this.Items));
			descriptor.AddProperty("itemPadding", this.ItemPadding);

			return new ScriptDescriptor[] { descriptor };
		}


		/// <summary>
		/// Returns an iterator to a collection of script library references associated with this scripted client control.
		/// </summary>
		/// <returns>A collection of System.Web.UI.ScriptReference objects.</returns>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			return new List<ScriptReference>
            {
                new ScriptReference("IxvoTran.Menu.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Resource.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.EventHandling.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Animations.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.PersistData.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.ToolTips.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Geometry.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Drawing.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Common.js", this.GetType().Assembly.FullName)
            };
		}

		/// <summary>
		/// LOads the post data for this widget.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool changed = false;
			string data = postCollection[HiddenFieldName];
			if (!String.IsNullOrEmpty(data))
			{
				JavaScriptSerializer serializer = new JavaScriptSerializer();
				Dictionary<string, object> container = serializer.Deserialize<Dictionary<string, object>>(data);

				ArrayList changes = (ArrayList)container["Items"];
				int count = changes.Count;
				for (int i = 0; i < count; i++)
				{
					IDictionary<string, object> entry = changes[i] as IDictionary<string, object>;

					if (entry.Keys.Contains("itemClicked"))
					{
						MenuItem menuItem = FindItem(((IDictionary<string, object>)entry["itemClicked"])["id"].ToString());
						if (menuItem != null)
						{
							clickedItems.Add(menuItem);
							changed = true;
						}
					}

					if (entry.Keys.Contains("new"))
					{
						MenuItem menuItem = new MenuItem();
						menuItem.LoadFromDictionary((Dictionary<string, object>)entry["new"], serializer);
						menuItem.ItemId = ((Dictionary<string, object>)entry["new"])["id"].ToString();
						string parentID = ((IDictionary<string, object>)entry["new"])["parentId"].ToString();

						if (parentID == "")
							Items.Add(menuItem);
						else
							FindItem(parentID).Children.Add(menuItem);

						DataBind();

						createdItems.Add(menuItem);
						changed = true;
					}

					if (entry.Keys.Contains("deleted"))
					{
						MenuItem menuItem = FindItem(((IDictionary<string, object>)entry["deleted"])["id"].ToString());
						if (menuItem != null)
						{
							string parentID = ((IDictionary<string, object>)entry["deleted"])["parentId"].ToString();
							if (parentID == "")
								Items.Remove(menuItem);
							else
								FindItem(parentID).Children.Remove(menuItem);

							deletedItems.Add(menuItem);
							changed = true;
						}
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Raises changed events for this widget.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
			foreach (MenuItem item in clickedItems)
				OnItemClicked(new MenuItemEventArgs(item));

			foreach (MenuItem item in createdItems)
				OnItemCreated(new MenuItemEventArgs(item));

			foreach (MenuItem item in deletedItems)
				OnItemDeleted(new MenuItemEventArgs(item));
		}

		internal MenuItem FindItem(string clientid)
		{
			foreach (MenuItem item in Items)
			{
				MenuItem found = item.FindById(clientid);
				if (found != null)
					return found;
			}
			return null;
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Called when the Page object receives a call to its OnPreRender method.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			ClientManager manager = new ClientManager();
			bool initAll = manager.AddScriptsToPage(Page);

			base.OnPreRender(e);

			sm = ScriptManager.GetCurrent(this.Page);
			if (sm == null)
				throw new HttpException("A ScriptManager control must exist on the current page.");

			sm.RegisterScriptControl(this);

			AddCssLinks();

			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			Page.RegisterRequiresPostBack(this);
		}

		private void AddCssLinks()
		{
			if (Page.Header == null)
				return;

			string cdnPath = Page.ClientScript.GetWebResourceUrl(this.GetType(),
						"IxvoTran.UI.WebForms.Resources.Menu.IxvoTran.Menu.css");

			var link = from control in Page.Header.Controls.OfType<HtmlLink>()
					   where control.Href == cdnPath
					   select control;

			if (link.ToList().Count == 0)
			{
				HtmlLink css_main = new HtmlLink();
				css_main.Href = cdnPath;
				css_main.Attributes.Add("rel", "stylesheet");
				css_main.Attributes.Add("type", "text/css");
				if (Page.Header != null)
					Page.Header.Controls.Add(css_main);
			}
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets the tag of the System.Web.UI.WebControls.WebControl control, which is
		/// div.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		/// <summary>
		/// Saves any server control view-state changes made since the time the page was posted back to the server.
		/// </summary>
		protected override object SaveViewState()
		{
			object[] states = new object[2];
			states[0] = base.SaveViewState();
			states[1] = (Items != null) ? ((IStateManager)Items).SaveViewState() : null;
			return states;
		}

		/// <summary>
		/// Restores view-state information that was saved to the previous page request.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				object[] states = (object[])savedState;
				base.LoadViewState(states[0]);
				if (states[1] != null)
					((IStateManager)Items).LoadViewState(states[1]);
			}
		}

		/// <summary>
		/// Causes the control to track any state changes so they can be stored in the System.Web.UI.Control.ViewState object.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			if (Items != null)
				((IStateManager)Items).TrackViewState();
		}

		/// <summary>
		/// Saves the contents of the <see cref="Menu"/> object to the specified file.
		/// </summary>
		/// <param name="fileName">The name of the file where the menu will be saved.</param>
		/// <param name="includeUnalteredProperties">If this parameter is true,
		/// then all, including unaltered, properties will be serialized.</param>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document, includeUnalteredProperties);

			document.Save(fileName);
		}

		/// <summary>
		/// Saves the contents of the <see cref="Menu"/> object 
		/// to the specified xml document.
		/// </summary>
		/// <param name="document">The XmlDocument to append the serialized 
		/// Menu object.</param>
		/// <param name="includeUnalteredProperties">If this parameter is true,
		/// then all, including unaltered, properties will be serialized.</param>
		public virtual void SaveToXml(
			XmlDocument document, bool includeUnalteredProperties = true)
		{
			int XmlVersionToUse = XmlPersistContext.LatestFormat;
			XmlElement parent = document.CreateElement("MenuModel");
			parent.SetAttribute("XmlVersion", XmlVersionToUse.ToString());

			if (document.DocumentElement != null)
				document.DocumentElement.AppendChild(parent);
			else
				document.AppendChild(parent);

			XmlPersistContext context = new XmlPersistContext(
				this, document, XmlVersionToUse);

			context.IncludeUnalteredProperties = includeUnalteredProperties;
			XmlElement itemsParent =
				context.AddChildElement("Items", parent, "");

			foreach (MenuItem item in this.Items)
			{
				XmlElement MenuItemNode = document.CreateElement("MenuItem");
				itemsParent.AppendChild(MenuItemNode);

				item.SaveToXml(document, MenuItemNode, context);
			}

			SaveProperties("Properties", parent, context);
		}

		/// <summary>
		/// Loads the contents of a previously saved <see cref="Menu"/> object 
		/// from the specified file.
		/// </summary>
		/// <param name="fileName">The name of the file containing the saved 
		/// Menu object.</param>
		/// <param name="loadProperties">If this parameter is true
		/// the properties of the Menu object will be loaded.</param>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(fileName);

			LoadFromXml(document, loadProperties);
		}

		/// <summary>
		/// Loads the contents of a previously saved <see cref="Menu"/> object 
		/// from an Xml document.
		/// </summary>
		/// <param name="document">The xml document containing the saved 
		/// menu object.</param>
		/// <param name="loadProperties">If this parameter is true 
		/// the properties of the menu will be loaded.</param>
		public virtual void LoadFromXml(
			XmlDocument document, bool loadProperties = true)
		{
			XmlElement parent;

			if (document.DocumentElement.Name == "MenuModel")
				parent = document["MenuModel"];
			else
				parent = document.DocumentElement["MenuModel"];

			int version = ValueConverter.ParseInt32(parent.GetAttribute("XmlVersion"));
			XmlPersistContext context = new XmlPersistContext(
				this, document, version);

			try
			{
				OnBeginLoad(EventArgs.Empty);

				Items.Clear();
				if (loadProperties)
					LoadProperties("Properties", parent, context);

				foreach (XmlElement node in parent.SelectNodes("Items/MenuItem"))
				{
					MenuItem item = new MenuItem();
					item.LoadFromXml(node, context);
					Items.Add(item);
				}

				CreateChildControls();
			}
			catch (Exception ex)
			{
				Items.Clear();
				throw ex;
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

		internal void SaveProperties(
			string name,
			XmlElement parent,
			XmlPersistContext context)
		{
			XmlElement properties = context.AddChildElement(
				name, parent, "");

			bool includeUnaltered = context.IncludeUnalteredProperties;
			if (includeUnaltered || Theme != ThemeType.Standard)
				context.WriteEnum(Theme, "Theme", properties);

			if (includeUnaltered || this.Width != Unit.Empty)
				context.WriteUnit(Width, "Width", properties);

			if (includeUnaltered || this.Height != Unit.Empty)
				context.WriteUnit(Height, "Height", properties);

			if (includeUnaltered || !String.IsNullOrEmpty(CssClass))
				context.WriteString(CssClass, "CssClass", properties);

			if (includeUnaltered || this.AutoPostBack != false)
				context.WriteBool(AutoPostBack, "AutoPostBack", properties);

			if (includeUnaltered || CloseTimeout != 100)
				context.WriteInt(CloseTimeout, "CloseTimeout", properties);

			if (includeUnaltered || !String.IsNullOrEmpty(ItemCssClass))
				context.WriteString(ItemCssClass, "ItemCssClass", properties);

			if (includeUnaltered || this.ItemPadding != 5)
				context.WriteInt(ItemPadding, "ItemPadding", properties);

			if (includeUnaltered || !String.IsNullOrEmpty(MenuCssClass))
				context.WriteString(MenuCssClass, "MenuCssClass", properties);

			if (includeUnaltered || NavigationStyle != NavigationStyle.MouseOver)
				context.WriteEnum(NavigationStyle, "NavigationStyle", properties);

			if (includeUnaltered || Orientation != Orientation.Horizontal)
				context.WriteEnum(this.Orientation, "Orientation", properties);

			if (includeUnaltered || !String.IsNullOrEmpty(RootItemCssClass))
				context.WriteString(RootItemCssClass, "RootItemCssClass", properties);

			if (includeUnaltered || this.ShowTrail != false)
				context.WriteBool(ShowTrail, "ShowTrail", properties);
		}

		internal void LoadProperties(
			string name,
			XmlElement parent,
			XmlPersistContext context)
		{
			XmlElement propertiesNode = parent.SelectSingleNode(name) as XmlElement;
			if (propertiesNode == null)
				throw new FileLoadException("The Xml document is corrupted.");

			Theme = (ThemeType)context.ReadEnum("Theme", propertiesNode, ThemeType.Standard);
			Width = context.ReadUnit("Width", propertiesNode, System.Web.UI.WebControls.Unit.Empty);
			Height = context.ReadUnit("Height", propertiesNode, System.Web.UI.WebControls.Unit.Empty);
			CssClass = context.ReadString("CssClass", propertiesNode, "");
			AutoPostBack = context.ReadBool("AutoPostBack", propertiesNode, false);
			CloseTimeout = context.ReadInt("CloseTimeout", propertiesNode, 100);
			ItemCssClass = context.ReadString("ItemCssClass", propertiesNode, "");
			ItemPadding = context.ReadInt("ItemPadding", propertiesNode, 5);
			MenuCssClass = context.ReadString("MenuCssClass", propertiesNode, "");
			NavigationStyle = (NavigationStyle)context.ReadEnum("NavigationStyle", propertiesNode, NavigationStyle.MouseOver);
			Orientation = (Orientation)context.ReadEnum("Orientation", propertiesNode, Orientation.Horizontal);
			RootItemCssClass = context.ReadString("RootItemCssClass", propertiesNode, "");
			ShowTrail = context.ReadBool("ShowTrail", propertiesNode, false);
		}

		#endregion

		#region Properties

		/// <summary>Gets the item's collection.</summary>
		[Editor(" IxvoTran.UI.WebForms.Design.MenuItemsEditor", typeof(UITypeEditor))]
		[Description("The collection of menu items, associated with this menu.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[RefreshProperties(RefreshProperties.Repaint)]
        public MenuItemCollection Items
        {
            get
            {
                if (items == null)
                {
                    items = new MenuItemCollection(this);
                    if (IsTrackingViewState)
                        ((IStateManager)items).TrackViewState();
                }
                return items;
            }
        }

		/// <summary>
		/// Gets a value determining whether the menu has items.
		/// </summary>
		private bool ShouldSerializeItems()
		{
			return this.Items.Count > 0;
		}

		/// <summary>
		/// Gets or sets a theme for the widget.
		/// </summary>
		[Category("Appearance")]
		[Description("The theme applied to the control's UI elements.")]
		[NotifyParentProperty(true)]
		[DefaultValue(ThemeType.Standard)]
		public ThemeType Theme
		{
			get
			{
				if (ViewState["Theme"] == null)
					return ThemeType.Standard;

				return (ThemeType)ViewState["Theme"];
			}
			set
			{
				ViewState["Theme"] = value;
				isThemed = value != ThemeType.Inherit;
			}
		}

		/// <summary>
		/// Gets or sets a value determining whether postback will occure when m item is clicked.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("Automatically posts back to the server.")]
		public bool AutoPostBack
		{
			get
			{
				if (ViewState["AutoPostBack"] == null)
					return false;

				return (bool)ViewState["AutoPostBack"];
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the orientation of the menu.
		/// </summary>
		[DefaultValue(Orientation.Horizontal)]
		[Category("Appearance")]
		[Description("The orientation of the menu.")]
		public Orientation Orientation
		{
			get
			{
				if (ViewState["Orientation"] == null)
					return Orientation.Horizontal;

				return (Orientation)ViewState["Orientation"];
			}
			set
			{
				ViewState["Orientation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the navigation style.
		/// </summary>
		[DefaultValue(NavigationStyle.MouseOver)]
		[Category("Behavior")]
		[Description("The navigation style of the menu.")]
		public NavigationStyle NavigationStyle
		{
			get
			{
				if (ViewState["NavigationStyle"] == null)
					return NavigationStyle.MouseOver;

				return (NavigationStyle)ViewState["NavigationStyle"];
			}
			set
			{
				ViewState["NavigationStyle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the amount of time in milliseconds needed to close a submenu.
		/// </summary>
		[DefaultValue(100)]
		[Category("Animation")]
		[Description("The number of milliseconds to wait before closing an item.")]
		public int CloseTimeout
		{
			get
			{
				if (ViewState["CloseTimeout"] == null)
					return 100;

				return (int)ViewState["CloseTimeout"];
			}
			set
			{
				ViewState["CloseTimeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value determining whether all visible items trail up to the root item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("A value indication whether all opened items should be highlighted.")]
		public bool ShowTrail
		{
			get
			{
				if (ViewState["ShowTrail"] == null)
					return false;

				return (bool)ViewState["ShowTrail"];
			}
			set
			{
				ViewState["ShowTrail"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the amount of padding for item's inner content.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(5)]
		[Description("The padding of item's inner content.")]
		public int ItemPadding
		{
			get
			{
				if (ViewState["ItemPadding"] == null)
					return 5;

				return (int)ViewState["ItemPadding"];
			}
			set
			{
				ViewState["ItemPadding"] = value;
			}
		}

		/// <summary>
		/// Gets or sets custom css class for the menu.
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Description("The name of the CSS class used for styling the menu.")]
		[CssClassProperty]
		public string MenuCssClass
		{
			get
			{
				if (ViewState["MenuCssClass"] == null)
					return string.Empty;

				return ViewState["MenuCssClass"].ToString();
			}
			set
			{
				ViewState["MenuCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets custom css class for root items.
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Description("The name of the CSS class used for styling root menu items.")]
		[CssClassProperty]
		public string RootItemCssClass
		{
			get
			{
				if (ViewState["RootItemCssClass"] == null)
					return string.Empty;

				return ViewState["RootItemCssClass"].ToString();
			}
			set
			{
				ViewState["RootItemCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets custom css class for the item.
		/// </summary>
		[Description("The name of the CSS class used for styling menu items.")]
		[DefaultValue("")]
		[Category("Appearance")]
		[CssClassProperty]
		public string ItemCssClass
		{
			get
			{
				if (ViewState["ItemCssClass"] == null)
					return string.Empty;

				return ViewState["ItemCssClass"].ToString();
			}
			set
			{
				ViewState["ItemCssClass"] = value;
			}
		}
		#endregion

		#region Implementation of IHostControl
		bool IHostControl.HasChildren
		{
			get
			{
				return Items != null ? Items.Count > 0 : false;
			}
		}
		#endregion

		#region Implementation IThemable

		/// <summary>
		/// Gets a value indicating whether the control uses themes or not.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get { return isThemed; }
		}

		#endregion // End of Implementation IThemable

		#region Licensing

		/// <summary>
		/// Gets or sets the license key of the component
		/// </summary>
		[Description("The license key of the control.")]
		[DefaultValue("")]
		public string LicenseKey
		{
			get { return licenseKey; }
			set
			{
				if (licenseKey != value)
				{
					licenseKey = value;
					IxvoTran.Licensing.LicenseManager.AddLicense(value);
				}
			}
		}

		internal bool IsLicenseValid
		{
			get
			{
				DateTime dt = ((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(ReleaseDateAttribute), false)[0]).ToDateTime();

				return IxvoTran.Licensing.LicenseManager.CheckLicense(dt, "IxvoTran.UI.WebForms", "Menu") == KeyValidity.Valid;
			}
		}

		#endregion // Licensing

		#region Client manager methods

		internal string HiddenFieldName { get { return "hidden" + this.ClientID; } }

		/// <summary>
		/// Selects licensed or evaluation file version for client scripts.
		/// </summary>
		public ClientScriptMode ClientScriptMode
		{
			get { return ClientManager.ClientScriptMode; }
			set { ClientManager.ClientScriptMode = value; }
		}

		#endregion

		#region Script settings

		/// <summary>
		/// Gets or sets the name of the script that will be invoked when the control is loaded.
		/// </summary>
		[Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of the script that will be invoked when a menu item is clicked.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when a menu item is clicked.")]
		[DefaultValue("")]
		public string ItemClickedScript
		{
			get { return itemClickedScript; }
			set { itemClickedScript = value; }
		}

        #endregion
    }
}
