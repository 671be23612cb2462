using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;
using IxvoTran.UI.WebForms.Design;
using System.Xml;
using System.IO;
using IxvoTran;
using App.About;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a tab control.
	/// </summary>
	[Designer(typeof(TabControlDesigner))]
	public class TabControl : WebControl, INamingContainer, IScriptControl, IPostBackDataHandler, IPostBackEventHandler,
		IHostControl, IThemable
	{
		#region Fields

		/// <summary>
		/// Tabs in display order, refreshed from Tabs.GetOrderedTabs(). Rendering and client
		/// serialization walk this list, not Tabs itself.
		/// </summary>
		private IList<TabPage> myTabs;
		private TabCollection tabs;

		private string activeTabChangingScript;
		private string activeTabChangedScript;
		private string controlLoadedScript;

		/// <summary>
		/// Holds (to, from) indices of the last valid sort change in the current postback. It stays
		/// null when there was none, which suppresses the selection events.
		/// </summary>
		private Pair tabChanged;
		private ScriptManager sm;

		/// <summary>
		/// Pages created or deleted by the client during this postback. LoadPostData fills them and
		/// RaisePostDataChangedEvent reports them.
		/// </summary>
		IList<TabPage> createdTabs;
		IList<TabPage> deletedTabs;
		private string licenseKey = String.Empty;

		private bool isThemed = false;

		#endregion

		#region Public API

		/// <summary>
		/// Initializes a new instance of the TabControl class.
		/// </summary>
		public TabControl()
		{
			myTabs = new List<TabPage>();

			this.Width = new Unit(400, UnitType.Pixel);
			this.Height = new Unit(300, UnitType.Pixel);
			TabStripHeight = new Unit(30, UnitType.Pixel);
			TabStripWidth = new Unit(50, UnitType.Pixel);
			TabStripPlacement = TabAlignment.Top;
			this.Multiline = false;
			EnableReorder = false;
			AutoPostBack = false;

			this.createdTabs = new List<TabPage>();
			this.deletedTabs = new List<TabPage>();
		}

		/// <summary>
		/// Creates the child controls for the tab pages.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clear first so that repeated calls, from DataBind or LoadFromXml, do not add the
			// same pages twice.
			this.Controls.Clear();

			// Refresh the display order at the same time as the child set so the two never
			// disagree.
			this.myTabs = this.Tabs.GetOrderedTabs();

			// Controls are added in collection order, while rendering uses myTabs order.
			foreach (TabPage p in this.Tabs)
			{
				p.ParentHost = this;
				this.Controls.Add(p);
			}
		}

		/// <summary>
		/// Collection of TabControl controls.
		/// </summary>
		public override ControlCollection Controls
		{
			get
			{
				// Build the children before anyone reads the collection, so tab pages exist for
				// postback and view state.
				this.EnsureChildControls();

				return base.Controls;
			}
		}

		/// <summary>
		/// Registers Ajax script references.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnPreRender(EventArgs e)
		{
			ClientManager clientManager = new ClientManager();
			// Register the client resources before base.OnPreRender so they are on the page before
			// script registration.
			bool clientResourcesRegistered = clientManager.AddScriptsToPage(this.Page);

			base.OnPreRender(e);

			// The control cannot work without ScriptManager. Script registration here and in
			// Render needs it, so a missing one throws.
			sm = ScriptManager.GetCurrent(this.Page);

			if (sm == null)
			{
				throw new HttpException("A ScriptManager must be present " +
					"on the page in order to use the TabControl.");
			}

			sm.RegisterScriptControl<TabControl>(this);

			AddStyleSheetToPage();

			// The client script writes the JSON state of the tabs into this field. It starts empty
			// on every render.
			this.Page.ClientScript.RegisterHiddenField(StateFieldName, "");
			// Request LoadPostData on every postback, because no posted field carries this
			// control's UniqueID.
			this.Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Adds the embedded style sheet to the page header only once, even when the page holds
		/// several TabControls. A page without a runat="server" head gets no link.
		/// </summary>
		void AddStyleSheetToPage()
		{
			if (this.Page.Header == null)
				return;

			string cssLink = this.Page.ClientScript.GetWebResourceUrl(GetType(), 
				"IxvoTran.UI.WebForms.resources.TabControl.css");

			var existingLinks = from c in this.Page.Header.Controls.OfType<HtmlLink>()
								where c.Href == cssLink
								select c;

			// An HtmlLink with this Href already in the header means another instance registered
			// it.
			if (existingLinks.ToList().Count == 0)
			{
				HtmlLink link = new HtmlLink();
				link.Href = cssLink;
				link.Attributes.Add("type", "text/css");
				link.Attributes.Add("rel", "stylesheet");

				if (this.Page.Header != null)
					this.Page.Header.Controls.Add(link);
			}
		}

		/// <summary>
		/// Override of Render from WebControl.
		/// </summary>
		/// <param name="writer">The HtmlWriter to use for rendering.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Render div containing nested spans and the scripts to create client objects.

			string cssClass = "mf-tc-theme-" + this.Theme.ToString();

			// The theme class always comes first and the user CssClass is appended. For example,
			// Theme Standard with CssClass "x" gives "mf-tc-theme-Standard x".
			if (!string.IsNullOrEmpty(this.CssClass))
				cssClass += " " + this.CssClass;

			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());

			// The control is hidden until the client script lays it out and shows it. Design mode
			// has no script, so it stays visible there.
			if (!this.DesignMode)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");

			base.Render(writer);

			// ScriptManager requires descriptors to be registered during Render, after OnPreRender
			// registered the control. sm is set only outside design mode.
			if (!this.DesignMode)
				sm.RegisterScriptDescriptors(this);
		}

		/// <summary>
		/// Renders the contents of the control using the provided HtmlTextWriter.
		/// </summary>
		/// <param name="writer">An HtmlTextWriter that represents the output stream used for rendering on the client.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// The designer does not run OnPreRender, so the style sheet link is written inline and
			// myTabs is refreshed here.
			if (DesignMode)
			{
				if (Page != null)
				{
					string url = Page.ClientScript.GetWebResourceUrl(GetType(),
						"IxvoTran.UI.WebForms.resources.TabControl.css");

					writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + url + "\" />");

					this.myTabs = this.Tabs.GetOrderedTabs();
				}
			}

			// strip
			if (!this.DesignMode)
			{
				// These two hidden spans are emitted only for single-line strips outside the
				// designer. Their classes carry the placement.
				if (!Multiline)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-tc-strip-ph " + TabStripPlacement.ToString().ToLower());
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
					writer.AddStyleAttribute("TextAlign", "100%");
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
					writer.RenderEndTag();

					writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-tc-strip-pf " + TabStripPlacement.ToString().ToLower());
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
					writer.AddStyleAttribute("TextAlign", "100%");
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
					writer.RenderEndTag();
				}
			}

			// table
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-tc");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			// strip
			if (TabStripPlacement == TabAlignment.Top || TabStripPlacement == TabAlignment.Left)
				RenderStrip(writer);

			// End the strip row and open a full-height row for the body.
			if (TabStripPlacement == TabAlignment.Top)
			{
				writer.RenderEndTag();
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}

			// body
			if (!this.DesignMode)
				RenderBody(writer);

			// Bottom placement closes the body row and opens a new row for the strip.
			if (TabStripPlacement == TabAlignment.Bottom)
			{
				writer.RenderEndTag();
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}

			// strip
			if (TabStripPlacement == TabAlignment.Bottom || TabStripPlacement == TabAlignment.Right)
				RenderStrip(writer);

			// Closes the current row and then the table. Every branch above leaves exactly one row
			// open.
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Override of TagKey from WebControl.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		/// <summary>
		/// Binds the TabControl control to its specified data source.
		/// </summary>
		public override void DataBind()
		{
			// Rebuild the children directly and mark them created, so a later EnsureChildControls
			// does not rebuild them again.
			CreateChildControls();
			ChildControlsCreated = true;
			base.DataBind();
		}

		/// <summary>
		/// Gets any state that was saved for the control and modified by the LoadViewState method.
		/// </summary>
		/// <returns>An object that represents the current view state of the control.</returns>
		protected override object SaveViewState()
		{
			// Two-slot layout: [0] holds the base state and [1] holds the Tabs state.
			// LoadViewState reads the same order.
			return new object[] {
				base.SaveViewState(),
				Tabs == null ? null : ((IStateManager) Tabs).SaveViewState()};
		}

		/// <summary>
		/// Sets the view state of the TabControl to the specified value.
		/// </summary>
		/// <param name="savedState">The object that represents the state of the view.</param>
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				object[] states = (object[]) savedState;
				base.LoadViewState(states[0]);
				// A null slot means the tabs had no saved state. Nothing is loaded for them.
				if (states[1] != null)
					((IStateManager) Tabs).LoadViewState(states[1]);
			}
		}

		/// <summary>
		/// Sets the View state object to track changes to the nodes collections.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (Tabs != null)
				((IStateManager) Tabs).TrackViewState();
		}

		/// <summary>
		/// Loads the posted data from the web form to the tab control. Server.API method of IPostBackDataHandler.
		/// </summary>
		/// <param name="postDataKey">The key identifier for the control.</param>
		/// <param name="postCollection">The collection of all incoming name values.</param>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Children must exist before posted IDs are matched against them.
			EnsureChildControls();

			bool dataChanged = false;
			string postValue = postCollection[this.StateFieldName];

			if (!String.IsNullOrEmpty(postValue))
			{
				JavaScriptSerializer serializer = new JavaScriptSerializer();
				// The limit is kept at the serializer's default depth, so nested posted JSON
				// stays within a bounded recursion.
				serializer.RecursionLimit = 100;

				var all = serializer.Deserialize<Dictionary<string, Object>>(postValue);
				// TabsPlusAlien is an ordered log of client edits. Each entry may hold Created,
				// Deleted or SortChange.
				ArrayList tabsPlusAlien = (ArrayList)all["TabsPlusAlien"];

				for (var j = 0; j < tabsPlusAlien.Count; j++)
				{
					var entry = tabsPlusAlien[j] as IDictionary<string, object>;

					// The client ID becomes the server ID, so the "Tabs" update pass below and
					// FindTabByClientId can find the new page.
					if (entry.Keys.Contains("Created"))
					{
						TabPage page = new TabPage();
						page.TryLoadState((Dictionary<string, object>)entry["Created"], serializer);
						page.ID = ((Dictionary<string, Object>)entry["Created"])["ClientID"].ToString();

						int idx = this.Tabs.Add(page);
						this.createdTabs.Add(page);
						// Each create or delete rebinds at once, so the child controls always
						// match Tabs before the next entry is handled.
						DataBind();
						dataChanged = true;
					}

					if (entry.Keys.Contains("Deleted"))
					{
						TabPage deleted = FindTabByClientId(((Dictionary<string, Object>)entry["Deleted"])["ClientID"].ToString());
						// A delete for an unknown ID is ignored and does not count as a change.
						if (deleted != null)
						{
							this.Tabs.Remove(deleted);
							this.deletedTabs.Add(deleted);
							DataBind();
							this.myTabs = this.Tabs.GetOrderedTabs();

							dataChanged = true;
						}
					}
				}

				// update tab properties

				var updateTabs = (ArrayList)all["Tabs"];
				for (var k = 0; k < updateTabs.Count; k++)
				{
					var tabState = (Dictionary<string, Object>)updateTabs[k];
					var updateTab = FindTabByClientId(tabState["ClientID"].ToString());

					if (updateTab != null)
					{
						bool pageUpdated = updateTab.TryLoadState(tabState, serializer);

						// Any single change keeps the result true. A later unchanged page cannot
						// reset it.
						if (!dataChanged)
							dataChanged = pageUpdated;
					}
				}

				// Re-read the order after the updates, which may change the tabs' sort positions.
				this.myTabs = this.Tabs.GetOrderedTabs();

				// update sort order

				for (var j = 0; j < tabsPlusAlien.Count; j++)
				{
					var entry = tabsPlusAlien[j] as IDictionary<string, object>;
					if (entry.Keys.Contains("SortChange"))
					{
						int idx = int.Parse(((IDictionary<string, object>)entry["SortChange"])["to"].ToString());
						int old = int.Parse(((IDictionary<string, object>)entry["SortChange"])["from"].ToString());

						if (idx > -1 && idx < this.Tabs.Count)
						{
							if (old > -1 && old < this.Tabs.Count)
							{
								this.tabChanged = new Pair(idx, old);
								dataChanged = true;
							}
						}
					}
				}

				// JavaScriptSerializer yields an int for a JSON integer, so the direct cast holds.
				this.SelectedIndex = (int)all["SelectedIndex"];
			}

			// Returning true makes ASP.NET call RaisePostDataChangedEvent later in the page cycle.
			return dataChanged;
		}

		/// <summary>
		/// Raises the tab control events to the server. Server.API method of IPostBackDataHandler.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
			#region Events

			// Selection events fire only when a sort change was recorded. An index outside Tabs
			// gives a null page but still raises the events.
			if (this.tabChanged != null)
			{
				int selectedIndex = (int)this.tabChanged.First;
				TabPage selectedPage = (selectedIndex > -1 && selectedIndex < this.Tabs.Count) ? this.Tabs[selectedIndex] : null;

				int deselectedIndex = (int)this.tabChanged.Second;
				TabPage deselectedPage = (deselectedIndex > -1 && deselectedIndex < this.Tabs.Count) ? this.Tabs[deselectedIndex] : null;


				OnDeselected(new TabControlEventArgs(TabControlAction.Deselected, deselectedPage, deselectedIndex));
				OnSelected(new TabControlEventArgs(TabControlAction.Selected, selectedPage, selectedIndex));
				OnSelectedIndexChanged(new EventArgs());
			}

			// Created and deleted events fire after the selection events, in the order the client
			// sent them.
			foreach (TabPage p in this.createdTabs)
			{
				OnTabPageCreated(new TabPageEventArgs(p));
			}

			foreach (TabPage p in this.deletedTabs)
			{
				OnTabPageDeleted(new TabPageEventArgs(p));
			}

			#endregion
		}

		/// <summary>
		/// Raises the post back data handling control events to the server.  Server.API method of IPostBackEventHandler.
		/// </summary>
		/// <param name="eventArgument">The argument.</param>
		public void RaisePostBackEvent(string eventArgument) { }


		/// <summary>
		/// Gets the client script descriptors for the IxvoTran.UI.WebForms.TabControl.
		/// </summary>
		/// <returns>
		/// Client script descriptor.
		/// </returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// The client type name must match the type defined in TabControl.js.
			ScriptControlDescriptor desc = new ScriptControlDescriptor("IxvoTran.UI.TabControl", this.ClientID);
			JavaScriptSerializer serializer = new JavaScriptSerializer();

			// Add events to the control.

			if (!String.IsNullOrEmpty(this.ActiveTabChangingScript))
			{
				desc.AddEvent("activeTabChanging", this.ActiveTabChangingScript);
			}

			if (!String.IsNullOrEmpty(this.ActiveTabChangedScript))
			{
				desc.AddEvent("activeTabChanged", this.ActiveTabChangedScript);
			}

			if (!String.IsNullOrEmpty(this.ControlLoadedScript))
			{
				desc.AddEvent("controlLoaded", this.ControlLoadedScript);
			}

			// Add properties to the control.

			desc.AddProperty("Width", Width.Value);
			desc.AddProperty("Height", Height.Value);
			desc.AddProperty("enabled", Enabled);
			desc.AddProperty("autoPostBack", AutoPostBack);

			// Round-trips through the serializer so the descriptor gets an object rather than a
			// JSON string.
			desc.AddProperty("Tabs", serializer.Deserialize<object>(SerializeTabsAndProperties()));
			desc.AddProperty("TabStripPlacement", TabStripPlacement);
			desc.AddProperty("TabStripWidth", TabStripWidth.Value);
			desc.AddProperty("TabStripHeight", TabStripHeight.Value);
			desc.AddProperty("EnableReorder", EnableReorder);
			desc.AddProperty("Multiline", Multiline);
			desc.AddProperty("TabStripScroll", this.TabStripScroll);

			// Clamp the index to the last tab. With no tabs this sends -1.
			if (this.SelectedIndex >= this.Tabs.Count)
				this.SelectedIndex = this.Tabs.Count - 1;

			desc.AddProperty("SelectedIndex", this.SelectedIndex);

			return new ScriptDescriptor[] { desc };
		}

		/// <summary>
		/// Gets the script reference for the Ajax framework to load.
		/// </summary>
		/// <returns>The script reference for the Ajax framework to load.</returns>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			return new List<ScriptReference> {
				new ScriptReference("IxvoTran.UI.WebForms.resources.TabControl.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.Draggable.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.FX.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.Slider.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.Ghost.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.Sortable.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.swfobject-2.2.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.flare.0.6-min.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.resources.OpenFlashChart2.js", GetType().Assembly.FullName),
			};
		}


		void RenderStrip(HtmlTextWriter writer)
		{
			// Left and Right strips fix the cell width to TabStripWidth.
			if (TabStripPlacement == TabAlignment.Left || TabStripPlacement == TabAlignment.Right)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.TabStripWidth.ToString());

			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());

			Unit stripHeight = this.TabStripHeight;
			Unit stripWidth = Unit.Empty;

			string liClass = "mf-tc-tab-strip ";

			if (TabStripPlacement == TabAlignment.Top || TabStripPlacement == TabAlignment.Bottom)
			{
				liClass += this.TabStripPlacement.ToString().ToLower();

				if (!Multiline)
					writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
			}

			if (TabStripPlacement == TabAlignment.Left || TabStripPlacement == TabAlignment.Right)
			{
				liClass += " " + TabStripPlacement.ToString().ToLower();

				stripWidth = TabStripWidth;
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, stripWidth.ToString());

				if (!Multiline)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, liClass);
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);

			if (Tabs.Count > 0)
			{
				// Top and Bottom strips leave tabWidth empty outside the designer.
				Unit tabWidth = stripWidth;

				// The designer shares the control width evenly. For example, a width of 400 with 4
				// tabs gives 100px per tab.
				if (DesignMode)
					tabWidth = new Unit(Width.Value / Tabs.Count, UnitType.Pixel);

				// Right placement takes 5 off the width. For example, 50px becomes 45px.
				Unit tabHeightDesign = TabStripPlacement == TabAlignment.Right
					? new Unit(tabWidth.Value - 5, tabWidth.Type)
					: tabWidth;

				// Bottom placement takes 5 off the strip height. For example, 30px becomes 25px.
				Unit tabHeight = TabStripPlacement == TabAlignment.Bottom
					? new Unit(stripHeight.Value - 5, stripHeight.Type)
					: stripHeight;

				foreach (TabPage page in myTabs)
				{
					page.RenderHeader(writer, tabWidth, stripHeight, tabHeightDesign, tabHeight);
				}
			}

			writer.RenderEndTag(); // ul
			writer.RenderEndTag(); // td
		}

		void RenderBody(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			if (!Height.IsEmpty && Height.Type == UnitType.Pixel)
				writer.AddStyleAttribute("max-height", Height.Value + "px");

			if (!Width.IsEmpty && Width.Type == UnitType.Pixel)
				writer.AddStyleAttribute("max-width", Width.Value + "px");

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-tc-tab-content");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			foreach (TabPage page in myTabs)
				page.RenderControl(writer);

			writer.RenderEndTag(); // div
			writer.RenderEndTag(); // td
		}

		/// <summary>
		/// Serializes tabs and their properties into a json string.
		/// </summary>
		/// <returns>The tabs serialized as json</returns>
		string SerializeTabsAndProperties()
		{
			// Builds {"id1": {},"id2": {}} keyed by ClientID, with empty objects.
			StringBuilder sb = new StringBuilder("{");

			foreach (TabPage tab in myTabs)
			{
				StringBuilder startTab = sb.AppendFormat("\"{0}\": ", tab.ClientID);
				sb.Append("{},");
			}

			// Drops the trailing comma. With no tabs only "{" is present, so the result is "{}".
			if (sb.Length > 1)
				sb.Remove(sb.Length - 1, 1);

			sb.Append("}");

			return sb.ToString();
		}

		/// <summary>
		/// Matches a tab by its ClientID, by this control's ClientID + "_" + the tab ClientID, or
		/// by its ID. The first tab in Tabs order wins. Returns null when nothing matches.
		/// </summary>
		internal TabPage FindTabByClientId(string id)
		{
			foreach (TabPage tab in this.Tabs)
			{
				if (tab.ClientID != id)
				{
					if (this.ClientID + "_" + tab.ClientID != id)
					{
						if (tab.ID != id)
							continue;
					}
				}

				return tab;
			}

			return null;
		}

		/// <summary>
		/// Persists the TabControl to a XML stream.
		/// </summary>
		/// <remarks>
		/// Use this method to persist the properties and children of a TabControl to a XML stream. 
		/// Use the LoadFromXml method to recreate exactly the same tabs and properties 
		/// previously stored in a XML stream.
		/// </remarks>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			XmlDocument doc = new XmlDocument();
			SaveToXml(doc, includeUnalteredProperties);
			doc.Save(fileName);
		}

		/// <summary>
		/// Persists the TabControl to a XmlDocument.
		/// </summary>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
		{
			// The format number is written so LoadFromXml can construct the context for the same
			// format.
			int format = XmlPersistContext.LatestFormat;
			XmlElement root = document.CreateElement("TabControl");
			root.SetAttribute("format", format.ToString());

			// When the document already has a root, the control is nested under it. LoadFromXml
			// accepts both layouts.
			if (document.DocumentElement != null)
				document.DocumentElement.AppendChild(root);
			else
				document.AppendChild(root);

			XmlPersistContext context = new XmlPersistContext(this, document, format);
			context.IncludeUnalteredProperties = includeUnalteredProperties;

			XmlElement tabsElement = context.AddChildElement("Tabs", root, "");
			foreach (TabPage tab in this.Tabs)
			{
				XmlElement tabElement = document.CreateElement("TabPage");
				XmlNode child = tabsElement.AppendChild(tabElement);
				tab.SaveToXml(tabElement, context);
			}

			// Properties are written after the tabs. ReadProperties finds them by name, so order
			// does not matter when loading.
			WriteProperties("Properties", root, context);
		}

		/// <summary>
		/// Loads the TabControl from a XML stream.
		/// </summary>
		/// <remarks>
		/// Use this method to recreate exactly the same tabs and properties 
		/// previously stored in a XML stream with SaveToXml.
		/// </remarks>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			LoadFromXml(doc, loadProperties);
		}

		/// <summary>
		/// Loads the TabControl from a XmlDocument.
		/// </summary>
		public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement root;

			// Accepts TabControl as the root or as a direct child of the root, the two layouts
			// SaveToXml writes.
			if (document.DocumentElement.Name == "TabControl")
				root = document["TabControl"];
			else
				root = document.DocumentElement["TabControl"];

			int format = ValueConverter.ParseInt32(root.GetAttribute("format"));
			XmlPersistContext context = new XmlPersistContext(this, document, format);

			try
			{
				OnBeginLoad(EventArgs.Empty);
				// Loading replaces all existing tabs.
				Tabs.Clear();

				if (loadProperties)
					ReadProperties("Properties", root, context);

				XmlNodeList tabNodes = root.SelectNodes("Tabs/TabPage");
				foreach (XmlElement page in tabNodes)
				{
					TabPage tabPage = new TabPage();
					tabPage.LoadFromXml(page, context);

					int index = Tabs.Add(tabPage);
				}

				// Rebuild the children so the loaded tabs are rendered and postback data is
				// matched.
				this.CreateChildControls();
			}
			catch (Exception x)
			{
				// On any failure no partial tab set is left. EndLoad still fires from finally.
				Tabs.Clear();
				throw x;
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

		internal void WriteProperties(string viewName, XmlElement parent, XmlPersistContext context)
		{
			XmlElement view = context.AddChildElement(viewName, parent, "");

			// In incremental mode only values that differ from their defaults are written. Each
			// default here must match the fallback in ReadProperties, or omitted values load
			// differently.
			bool incremental = !context.IncludeUnalteredProperties;

			if (incremental == false || this.Theme != ThemeType.Standard)
				context.WriteEnum(Theme, "Theme", view);

			if (incremental == false || this.Width != new Unit(400))
				context.WriteUnit(this.Width, "Width", view);

			if (incremental == false || this.Height != new Unit(300))
				context.WriteUnit(this.Height, "Height", view);

			if (incremental == false || this.AutoPostBack != false)
				context.WriteBool(AutoPostBack, "AutoPostBack", view);

			if (incremental == false || this.EnableReorder != false)
				context.WriteBool(EnableReorder, "EnableReorder", view);

			if (incremental == false || this.Multiline != false)
				context.WriteBool(Multiline, "Multiline", view);

			if (incremental == false || this.SelectedIndex != 0)
				context.WriteInt(SelectedIndex, "SelectedIndex", view);

			if (incremental == false || this.TabStripHeight != new Unit(30))
				context.WriteUnit(this.TabStripHeight, "TabStripHeight", view);

			if (incremental == false || this.TabStripPlacement != TabAlignment.Top)
				context.WriteEnum(this.TabStripPlacement, "TabStripPlacement", view);

			if (incremental == false || this.TabStripScroll != TabStripScroll.None)
				context.WriteEnum(this.TabStripScroll, "TabStripScroll", view);

			if (incremental == false || this.TabStripWidth != new Unit(50))
				context.WriteUnit(this.TabStripWidth, "TabStripWidth", view);

			if (incremental == false || !String.IsNullOrEmpty(this.CssClass))
				context.WriteString(this.CssClass, "CssClass", view);

			if (incremental == false || !String.IsNullOrEmpty(this.TabCssClass))
				context.WriteString(this.TabCssClass, "TabCssClass", view);

			if (incremental == false || !String.IsNullOrEmpty(this.TabHeaderCssClass))
				context.WriteString(this.TabHeaderCssClass, "TabHeaderCssClass", view);
		}

		internal void ReadProperties(string viewName, XmlElement parent, XmlPersistContext context)
		{
			XmlElement view = parent.SelectSingleNode(viewName) as XmlElement;

			// A missing Properties element is treated as a bad file, even though each single
			// property has a fallback.
			if (view == null)
				throw new FileLoadException("Invalid XML file format.");

			this.Theme = (ThemeType)context.ReadEnum("Theme", view, ThemeType.Standard);
			this.Width = context.ReadUnit("Width", view, new Unit(400));
			this.Height = context.ReadUnit("Height", view, new Unit(300));
			this.AutoPostBack = context.ReadBool("AutoPostBack", view, false);
			this.EnableReorder = context.ReadBool("EnableReorder", view, false);
			this.Multiline = context.ReadBool("Multiline", view, false);
			this.SelectedIndex = context.ReadInt("SelectedIndex", view, 0);
			this.TabStripHeight = context.ReadUnit("TabStripHeight", view, new Unit(30));
			this.TabStripPlacement = (TabAlignment)context.ReadEnum("TabStripPlacement", view, TabAlignment.Top);
			this.TabStripScroll = (TabStripScroll)context.ReadEnum("TabStripScroll", view, TabStripScroll.None);
			this.TabStripWidth = context.ReadUnit("TabStripWidth", view, new Unit(50));
			this.CssClass = context.ReadString("CssClass", view, "");
			this.TabCssClass = context.ReadString("TabCssClass", view, "");
			this.TabHeaderCssClass = context.ReadString("TabHeaderCssClass", view, "");
		}

		#region Public API Properties

		#region Misc Properties

		/// <summary>
		/// Gets an object of type TabCollection representing the TabPage controls owned by the TabControl control.
		/// </summary>
		[EditorAttribute(" IxvoTran.UI.WebForms.Design.TabControlTabsEditor",
			 typeof(UITypeEditor)),
		 PersistenceModeAttribute(PersistenceMode.InnerProperty),
		 Description("The collection of TabPages for this control.")]
		public TabCollection Tabs
		{
			get
			{
				if (this.tabs == null)
				{
					this.tabs = new TabCollection();
				}

				return this.tabs;
			}
		}

		/// <summary>
		/// Gets or sets the currently selected tab page index.
		/// </summary>
		[Description("The index of the currently selected TabPage."),
		 DefaultValue(0)]
		public int SelectedIndex
		{
			get
			{
				return (ViewState["SelectedIndex"] == null) ? 0 : (int)ViewState["SelectedIndex"];
			}
			set
			{
				ViewState["SelectedIndex"] = value;
			}
		}

		/// <summary>
		/// Gets the currently selected tab page.
		/// </summary>
		[Description("The currently selected TabPage."),	
		 Browsable(false)]
		public TabPage SelectedTab
		{
			get
			{
				if (this.SelectedIndex == -1 || this.SelectedIndex >= this.Tabs.Count)
					return null;

				return this.Tabs[this.SelectedIndex];
			}
		}

		#endregion Misc Properties

		#region Appearance Properties

		/// <summary>
		/// Gets or sets the autoPostback.
		/// </summary>
		[Category("Behavior"),
		 DefaultValue(false),
		 Description("Automatically posts back to the server."),
		 NotifyParentProperty(true)]
		public bool AutoPostBack
		{
			get
			{
				return (ViewState["AutoPostBack"] == null) ? false : (bool)ViewState["AutoPostBack"];
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the theme settings used to render the tab control.
		/// </summary>
		[Description("The theme applied to the control's UI elements."),
		 NotifyParentProperty(true),
		 DefaultValue(ThemeType.Standard),
		 Category("Appearance")]
		public ThemeType Theme
		{
			get
			{
				return (ViewState["Theme"] == null) ? ThemeType.Standard : (ThemeType)ViewState["Theme"];
			}
			set
			{
				// Inherit is never stored. It falls back to Standard and sets IsThemed to false,
				// so the getter never returns Inherit.
				if (value == ThemeType.Inherit)
				{
					ViewState["Theme"] = ThemeType.Standard;
					isThemed = false;
				}
				else
				{
					ViewState["Theme"] = value;
					isThemed = true;
				}
			}
		}

		bool IHostControl.HasChildren
		{
			get { return this.Tabs.Count > 0; }
		}

		/// <summary>
		/// Gets or sets the height of the tabs header.
		/// </summary>
		[DefaultValue(typeof(Unit), "30"),
		 Category("Appearance"),
		 Description("The height of the tab headers"),
		 NotifyParentProperty(true)]
		public Unit TabStripHeight
		{
			get
			{
				return (ViewState["TabStripHeight"] == null) ? new Unit(30, UnitType.Pixel) : (Unit)ViewState["TabStripHeight"];
			}
			set
			{
				ViewState["TabStripHeight"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the tab header.
		/// </summary>
		[DefaultValue(typeof(Unit), "50"),
		 Category("Appearance"),
		 Description("The width of the tab headers"),
		 NotifyParentProperty(true)]
		public Unit TabStripWidth
		{
			get
			{
				return (ViewState["TabStripWidth"] == null) ? new Unit(50, UnitType.Pixel) : (Unit)ViewState["TabStripWidth"];
			}
			set
			{
				ViewState["TabStripWidth"] = value;
			}
		}

		/// <summary>
		/// Determines on which side of the control the tab headers are placed.
		/// </summary>
		[DefaultValue(typeof(TabAlignment), "Top"),
		 Category("Appearance"),
		 Description("The alignment of the tab headers"),
		 NotifyParentProperty(true)]
		public TabAlignment TabStripPlacement
		{
			get
			{
				return (ViewState["TabStripPlacement"] == null) ? TabAlignment.Top : (TabAlignment)ViewState["TabStripPlacement"];
			}
			set
			{
				ViewState["TabStripPlacement"] = value;
			}
		}

		/// <summary>
		/// Reorder tabs if specified.
		/// </summary>
		[DefaultValue(false),
		 Category("Behavior"),
		 NotifyParentProperty(true),
		 Description("Specifies whether users are allowed to reorder tabs.")]
		public bool EnableReorder
		{
			get
			{
				return (ViewState["EnableReorder"] == null) ? false : (bool)ViewState["EnableReorder"];
			}
			set
			{
				ViewState["EnableReorder"] = value;
			}
		}

		/// <summary>
		/// Specified whether tabs can be arranged in more than one row or column.
		/// </summary>
		[DefaultValue(false),
		 Category("Appearance"),
		 NotifyParentProperty(true),
		 Description("Specifies whether tabs can be arranged in more than one row or column.")]
		public bool Multiline
		{
			get
			{
				return (ViewState["Multiline"] == null) ? false : (bool)ViewState["Multiline"];
			}
			set
			{
				ViewState["Multiline"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of TabStrip scrolling.
		/// </summary>
		[DefaultValue(typeof(TabStripScroll), "None"),
		 Category("Behavior"),
		 NotifyParentProperty(true),
		 Description("Specifies the type of tab scrolling")]
		public TabStripScroll TabStripScroll
		{
			get
			{
				return (ViewState["TabStripScroll"] == null) ? TabStripScroll.None : (TabStripScroll)ViewState["TabStripScroll"];
			}
			set
			{
				ViewState["TabStripScroll"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the common css for all the child tabs of the TabControl.
		/// </summary>
		[Category("Appearance"),
		 Description("The CSS class, defining the common style of child tabs."),
		 DefaultValue(""),
		 CssClassProperty]
		public string TabCssClass
		{
			get
			{
				return (this.ViewState["TabCssClass"] == null) ? string.Empty : this.ViewState["TabCssClass"].ToString();
			}
			set
			{
				this.ViewState["TabCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the common css for all the headers of the child tabs.
		/// </summary>
		[Category("Appearance"),
		 Description("The CSS class, defining the common style of child tabs' header."),
		 DefaultValue(""),
		 CssClassProperty]
		public string TabHeaderCssClass
		{
			get
			{
				return (this.ViewState["TabHeaderCssClass"] == null) ? string.Empty : this.ViewState["TabHeaderCssClass"].ToString();
			}
			set
			{
				this.ViewState["TabHeaderCssClass"] = value;
			}
		}

		#endregion Appearance Properties

		#region License Properties

		/// <summary>
		/// Gets or sets the control's license key.
		/// </summary>
		[Description("The license key of the control."),
		 DefaultValue("")]
		public string LicenseKey
		{
			get { return this.licenseKey; }
			set
			{
				// Skipping an equal value avoids registering the same key with LicenseManager
				// again.
				if (this.licenseKey == value)
					return;

				this.licenseKey = value;
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		#endregion License Properties

		#region Software

		/// <summary>
		/// Gets the validity status of the control's license.
		/// </summary>
		internal bool IsLicenseValid
		{
			get
			{
				// The executing assembly must carry a ReleaseDateAttribute. Indexing [0] throws
				// when it is absent.
				KeyValidity error = IxvoTran.Licensing.LicenseManager.CheckLicense(
					((ReleaseDateAttribute)Assembly.GetExecutingAssembly().
						GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime(),
						new string[] { "IxvoTran.UI.WebForms", "IxvoTran.UI.WebForms.TabControl" });

				return error == KeyValidity.Valid;
			}
		}

		#endregion Software

		internal string StateFieldName
		{
			// The ClientID suffix keeps the hidden field unique per instance. The client script
			// must post to the same name.
			get { return "PostBackTrigger" + this.ClientID; }
		}

		#endregion Public API Properties

		#endregion Public API

		#region IThemable implementation

		/// <summary>
		/// Reflects the theme enabled status. If false, UI elements will not be themed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 Browsable(false)]
		public bool IsThemed
		{
			get { return isThemed; }
		}

		#endregion

		#region IHostControl implementation

		/// <summary>
		/// Gets or sets the scripting mode employed by the control.
		/// </summary>
		public ClientScriptMode ClientScriptMode
		{
			get { return ClientManager.ClientScriptMode; }
			set { ClientManager.ClientScriptMode = value; }
		}

		#endregion IHostControl implementation

		#region Client Events

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked right before the active tab is changed.
		/// </summary>
		[Description("The name of a JavaScript function that is invoked right before the active tab is changed."),
		 Category("Client events")]
		public string ActiveTabChangingScript
		{
			get { return this.activeTabChangingScript; }
			set { this.activeTabChangingScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the active tab is changed.
		/// </summary>
		[Description("The name of a JavaScript function that is invoked when the active tab is changed."),
		 Category("Client events")]
		public string ActiveTabChangedScript
		{
			get { return this.activeTabChangedScript; }
			set { this.activeTabChangedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control is loaded.
		/// </summary>
		[Description("The name of a JavaScript function that is invoked when the control is loaded."),
		 Category("Client events")]
		public string ControlLoadedScript
		{
			get { return this.controlLoadedScript; }
			set { this.controlLoadedScript = value; }
		}

		#endregion Client Events

		#region Server Events

		/// <summary>
		/// Occurs when the value of the SelectedIndex property has changed
		/// </summary>
		[Category("Misc"),
		 Description("Raised when the value of the SelectedIndex property has changed.")]
		public event System.EventHandler<EventArgs> SelectedIndexChanged;

		/// <summary>
		/// Provides subscribers with a way to be notified when the SelectedIndexChanged event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (this.SelectedIndexChanged != null)
				this.SelectedIndexChanged(this, e);
		}

		/// <summary>
		/// Occurs when a tab is selected.
		/// </summary>
		[Category("Misc"),
		 Description("Raised when a tab is selected.")]
		public event System.EventHandler<TabControlEventArgs> Selected;

		/// <summary>
		/// Provides subscribers with a way to be notified when the Selected event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnSelected(TabControlEventArgs e)
		{
			if (this.Selected != null)
				this.Selected(this, e);
		}

		/// <summary>
		/// Occurs when a tab is deselected.
		/// </summary>
		[Category("Misc"),
		 Description("Raised when a tab is deselected.")]
		public event System.EventHandler<TabControlEventArgs> Deselected;

		/// <summary>
		/// Provides subscribers with a way to be notified when the Deselected event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnDeselected(TabControlEventArgs e)
		{
			if (this.Deselected != null)
				this.Deselected(this, e);
		}

		/// <summary>
		/// Occurs when the component is beginning to load its data from a file or
		/// from a memory stream.
		/// </summary>
		[Category("Misc"),
		 Description("Raised when the component starts loading data from a file or memory stream.")]
		public event System.EventHandler BeginLoad;

		/// <summary>
		/// Provides subscribers with a way to be notified when the BeginLoad event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			if (this.BeginLoad != null)
				this.BeginLoad(this, e);
		}

		/// <summary>
		/// Occurs when the component is loaded.
		/// </summary>
		[Category("Misc"),
		 Description("Raised when the component ends loading data from a file or memory stream.")]
		public event System.EventHandler EndLoad;

		/// <summary>
		/// Provides subscribers with a way to be notified when the EndLoad event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnEndLoad(EventArgs e)
		{
			if (this.EndLoad != null)
				this.EndLoad(this, e);
		}

		/// <summary>
		/// Occurs when a tab page was created on the client side.
		/// </summary>
		[Description("Raised when a tab page is created."),
		 Category("Misc")]
		public event System.EventHandler<TabPageEventArgs> TabPageCreated;

		/// <summary>
		/// Provides subscribers with a way to be notified when the TabPageCreated event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnTabPageCreated(TabPageEventArgs e)
		{
			if (this.TabPageCreated != null)
				this.TabPageCreated(this, e);
		}

		/// <summary>
		/// Occurs when a tab page was deleted on the client side.
		/// </summary>
		[Category("Misc"),
		 Description("Raised when a tab page is deleted.")]
		public event System.EventHandler<TabPageEventArgs> TabPageDeleted;

		/// <summary>
		/// Provides subscribers with a way to be notified when the TabPageDeleted event occurs.
		/// </summary>
		/// <param name="e">Data for the event.</param>
		protected virtual void OnTabPageDeleted(TabPageEventArgs e)
		{
			if (this.TabPageDeleted != null)
				this.TabPageDeleted(this, e);
		}

		#endregion Server Events
	}
}
