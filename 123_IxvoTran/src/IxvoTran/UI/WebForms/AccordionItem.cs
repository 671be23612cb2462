using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.ComponentModel;

using System.Xml;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.IO;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;

namespace IxvoTran.UI.WebForms
{
	#region AccordionItem

	/// <summary>
	/// Represents an item of the <see cref="Accordion"/> control.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Accordion items work in a similar way to child windows. Displays styled text 
	/// and (or) iframe content. Has its own theming support that is inherited from the 
	/// Accordion control.
	/// </para>
	/// <para>
	/// Each item in the accordion control is an instance of the AccordionItem class. 
	/// The items can be declared both at form design time, both in the <see cref="Accordion.Items">Items collection editor</see>,
	/// and at runtime by loading the AccordionItem instances from a serialized representation (xml, JSON, REST URL),
	/// or by creating them in in code:
	/// <code>
	/// AccordionItem item = new AccordionItem();
	/// item.Title = "Item 1";
	/// item.Content = "Item text";
	/// 
	/// Accordion1.Items.Add(item);
	/// Accordion1.Initialize();
	/// </code>
	/// To ensure all client-exposed properties are properly initialized, call the <see cref="Accordion.Initialize"/> 
	/// method after changing any of them programmatically.
	/// </para>
	/// </remarks>
	/// <example>
	/// <para>
	/// The following section demonstrates a simple markup creation of two accordion items with iframe content:
	/// </para>
	/// <para>
	/// Markup
	/// <code>
	/// &lt;wpc:Accordion Id="Accordion1" runat="server" 
	///		Width="300px" Height="400px"&gt;
	///		&lt;Items&gt;
	///			&lt;wpc:AccordionItem Id="AccordionItem1" Title="Page 1" NavigateUrl="/aspx-DemoPage.1.html" /&gt;
	///			&lt;wpc:AccordionItem Id="AccordionItem2" Title="Page 2" NavigateUrl="/aspx-DemoPage.2.html" /&gt;
	///		&lt;/Items&gt;
	///	&lt;/wpc:Accordion&gt;
	/// &lt;script type="text/javascript" id="clientEvents1"&gt;
	///		//&lt;![CDATA[
	///			function UpdateFrameSize(sender, args)
	///			{
	///				sender._update_size();
	///			}
	///		//]]&gt;	
	///	&lt;/script&gt;
	/// </code>
	/// </para>
	/// Code-behind
	/// <code>
	///	protected void Page_Load(object sender, EventArgs e)
	///	{
	///		if( !Page.IsPostBack)
	///		{
	///			if (Request.QueryString["cmd"] == null)
	///			{
	///				Response.Redirect(Request.RawUrl + "?cmd=SaveToXml", true);
	///			}
	///			else if (Request.QueryString["cmd"].Equals("SaveToJs"))
	///			{
	///				StringBuilder sb = new StringBuilder();
	///				Accordion1.SaveToJson(sb);
	///				string result = sb.ToString();
	///
	///				Response.Clear();
	///				Response.Write(result);
	///				Response.End();
	///			}
	///			else if (Request.QueryString["cmd"].Equals("LoadFromJs"))
	///			{
	///				string result = File.ReadAllText(Server.MapPath("~/AccordionResult/DemoConfig.js"));
	///
	///				Response.Clear();
	///				Response.Write(result);
	///				Response.End();
	///			}
	///			else if (Request.QueryString["cmd"].Equals("SaveToXml"))
	///			{
	///				StringBuilder sb = new StringBuilder();
	///				Accordion1.SaveToXml(sb);
	///				string result = sb.ToString();
	///
	///				Response.Clear();
	///				Response.Write(result);
	///				Response.End();
	///			}
	///			else if (Request.QueryString["cmd"].Equals("LoadFromXml"))
	///			{
	///				string result = File.ReadAllText(Server.MapPath("~/AccordionResult/DemoConfig.xml"));
	///
	///				Response.Clear();
	///				Response.Write(result);
	///				Response.End();
	///			}
	///			else if (Request.QueryString["cmd"].Equals("ResetFromFile"))
	///			{
	///				Accordion1.LoadFromXml(Server.MapPath("~/AccordionResult/ReloadConfigXml.xml"));
	///				Response.Redirect(Request.RawUrl.Substring(0,Request.RawUrl.IndexOf('?')));
	///				return;
	///			}
	///		}
	///	}
	/// </code>
	/// </example>
	[System.Web.UI.ParseChildren(true)]
	[System.Web.UI.PersistChildren(true)]
	[ToolboxItem(false)]
	public class AccordionItem : WindowBase, IScriptControl, IItemStateManager, IStateManager, IThemable
	{
		#region Fields

		ScriptManager sm;
		string title;
		Unit headerHeight;
		ThemeType theme;
		bool useFrameTitle;
		Accordion parentHost;
		StateBag viewState;
		string headerCssClass;
		string contentCssClass;
		string frameLoadedScript = string.Empty;
		string controlLoadedScript = string.Empty;
		string headerClickScript = string.Empty;
		bool isThemed;
		#endregion

		/// <summary>
		/// Initializes a new instance of the AccordionItem class.
		/// </summary>
		public AccordionItem()
		{
			// Keeps a reference to the control's own StateBag so the explicit IStateManager
			// members below read and write the same bag the base control tracks.
			viewState = ViewState;

			Title = "";

			// The default header is 30 pixels. Render writes only its numeric value followed by
			// "px", so a Unit in another unit type would still be emitted as pixels.
			headerHeight = new Unit(30, UnitType.Pixel);
			// Assigning through the property also sets isThemed, here to false, which keeps the
			// two fields in step from construction on.
			Theme = ThemeType.Inherit;
			useFrameTitle = true;

			headerCssClass = string.Empty;
			contentCssClass = string.Empty;
		}

		/// <summary>
		/// Gets the effective theme of the item.
		/// </summary>
		internal string GetThemeName()
		{
			// Resolution order: the item's own theme, then the host accordion's theme, then
			// "Office2007" when there is no host. The result forms part of the "cl_" class name
			// written in Render.
			if (Theme == ThemeType.Inherit)
			{
				if (ParentHost != null)
					return ParentHost.Theme.ToString();
				else
					return "Office2007";
			}
			else
				return Theme.ToString();
		}


		#region LoadJSON
		/// <summary>
		/// Reads item settings from a dictionary produced by JavaScriptSerializer. "title",
		/// "headerHeight" and "navigateUrl" must be present, or the indexer throws
		/// KeyNotFoundException. The three client script names are optional and are left unchanged
		/// when absent or not a JavaScript function name. The return value is always false.
		/// </summary>
		internal bool LoadFromDictionary(Dictionary<string, object> depJSON, JavaScriptSerializer oSerializer)
		{
			bool bResult = false;

			if (oSerializer == null) oSerializer = new JavaScriptSerializer();

			Title = (string)depJSON["title"];

			// The header height is taken as a whole number of pixels. For example,
			// {"headerHeight": 40} becomes a 40px Unit. A fractional or string value fails the int
			// cast.
			HeaderHeight = new Unit((int)depJSON["headerHeight"], UnitType.Pixel);

			// ToString is used here rather than a cast, so a null value for this key throws
			// NullReferenceException, while a null title is accepted.
			NavigateUrl = depJSON["navigateUrl"].ToString();

			if (Window.IsHandlerName(depJSON, "ControlLoadedScript")) ControlLoadedScript = (string)depJSON["ControlLoadedScript"];
			if (Window.IsHandlerName(depJSON, "FrameLoadedScript")) FrameLoadedScript = (string)depJSON["FrameLoadedScript"];
			if (Window.IsHandlerName(depJSON, "HeaderClickScript")) HeaderClickScript = (string)depJSON["HeaderClickScript"];

			return bResult;
		}
		#endregion

		#region Control overrides

		/// <summary>
		/// Registers the item with the ScriptManager of the page.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// OnPreRender stores the ScriptManager in sm, and Render uses that field later, so the
			// PreRender step must run before Render outside the designer.
			sm = ScriptManager.GetCurrent(this.Page);

			if (sm == null)
				throw new HttpException("You must put a ScriptManager control on the page!");

			// Registering here makes the ScriptManager call GetScriptReferences and load the
			// client scripts for this control before Render calls RegisterScriptDescriptors.
			sm.RegisterScriptControl<AccordionItem>(this);
			base.OnPreRender(e);
		}

		/// <summary>
		/// Writes the outer item div with the theme classes and inline positioning, then registers
		/// the script descriptors, so the client component is created only for items that actually
		/// render outside the designer.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (this.DesignMode)
			{
				// In the designer an item inside an accordion renders nothing of its own; only a
				// standalone item draws itself there.
				if (ParentHost != null)
					return;
			}

			// write the main AccordionItem div
			string cssClass = "cl_AccItem cl_" + GetThemeName();
			// The item's own CssClass takes precedence and the accordion's ItemCssClass is only
			// the fallback; the two are never combined. The header and content classes follow the
			// same rule.
			if (!string.IsNullOrEmpty(this.CssClass))
				cssClass += " " + this.CssClass;
			else if (ParentHost != null)
			{
				if (!string.IsNullOrEmpty(ParentHost.ItemCssClass))
					cssClass += " " + ParentHost.ItemCssClass;
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
			writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, "auto");
			base.Render(writer);

			// Descriptors are registered after rendering because the client component attaches to
			// the element with this ClientID, which must already be in the output. The designer
			// has no ScriptManager, and sm is set only in OnPreRender.
			if (!this.DesignMode)
				sm.RegisterScriptDescriptors(this);
		}

		/// <summary>
		/// Renders the item body as a borderless table: first the header row, then the content row.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter output)
		{
			string cssClass = "cl_AccItemContent";
			if (!string.IsNullOrEmpty(ContentCssClass))
				cssClass += " " + ContentCssClass;
			else if (ParentHost != null)
			{
				if (!string.IsNullOrEmpty(ParentHost.ItemContentCssClass))
					cssClass += " " + ParentHost.ItemContentCssClass;
			}

			output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			output.RenderBeginTag(HtmlTextWriterTag.Table);

			RenderItemContent(output);

			RenderContent(output);

			output.RenderEndTag();
		}

		/// <summary>
		/// Renders the header row. It contains a nested table with a 13px left cell holding an
		/// empty anchor for the header image, and a title cell. Every RenderBeginTag needs a
		/// matching RenderEndTag, so the six closing calls at the end must stay in step with the
		/// tags opened here.
		/// </summary>
		private void RenderItemContent(HtmlTextWriter output)
		{
			string cssClass = "cl_AccHeader";
			if (!string.IsNullOrEmpty(HeaderCssClass))
				cssClass += " " + HeaderCssClass;
			else if (ParentHost != null)
			{
				if (!string.IsNullOrEmpty(ParentHost.ItemHeaderCssClass))
					cssClass += " " + ParentHost.ItemHeaderCssClass;
			}

			// Only the numeric part of the Unit is used. For example, new Unit(2, UnitType.Em)
			// would be written as "2px".
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, headerHeight.Value.ToString() + "px");
			output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.AddAttribute(HtmlTextWriterAttribute.Class, "cl_AccHeader");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute(HtmlTextWriterAttribute.Class, "cl_AccHeader");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			//left padding
			output.AddAttribute(HtmlTextWriterAttribute.Class, "cl_AccHeaderLeft");
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, "13px");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute(HtmlTextWriterAttribute.Class, "cl_AccHeaderLeftImg");
			output.RenderBeginTag(HtmlTextWriterTag.A);
			output.RenderEndTag();

			//header title
			output.RenderEndTag();
			output.AddAttribute(HtmlTextWriterAttribute.Class, "title");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute(HtmlTextWriterAttribute.Class, "cl_AccHeaderTitle");
			output.RenderBeginTag(HtmlTextWriterTag.Span);
			// The title is HTML-encoded so any markup in it shows as text rather than being
			// injected into the page.
			output.Write(HttpUtility.HtmlEncode(Title));

			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}

		/// <summary>
		/// Wraps the content from the base window in its own row. The cl_AccIFrame class is added
		/// only when NavigateUrl is set, which marks the row as holding iframe content.
		/// </summary>
		protected override void RenderContent(HtmlTextWriter output)
		{
			string cssClass = "cl_AccItemContent";
			if (!string.IsNullOrEmpty(NavigateUrl))
				cssClass += " cl_AccIFrame";

			output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			output.AddAttribute(HtmlTextWriterAttribute.Class, "cl_AccItemContent");
			output.RenderBeginTag(HtmlTextWriterTag.Td);

			base.RenderContent(output);

			output.RenderEndTag();
			output.RenderEndTag();
		}

		#endregion

		#region IScriptControl Members

		/// <summary>
		/// Returns a collection of ScriptDescriptor objects that represent ScriptComponents,
		/// and sub controls that should be instantiated in the browser,
		/// and which have properties for the ScriptComponents created server side.
		/// </summary>
		/// <returns>Client ScriptDescriptors</returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// The type name must match the client class defined in the MFAccordionItem.js script,
			// or the browser cannot create the component.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.AccordionItem", this.ClientID);

			// Each handler is passed twice: as an event, so the client raises it, and as a
			// property, so the client component keeps the function name. An empty name adds
			// neither.
			if (!String.IsNullOrEmpty(FrameLoadedScript))
			{
				descriptor.AddEvent("frameLoaded", FrameLoadedScript);
				descriptor.AddProperty("FrameLoadedScript", FrameLoadedScript);
			}
			if (!String.IsNullOrEmpty(ControlLoadedScript))
			{
				descriptor.AddEvent("load", ControlLoadedScript);
				descriptor.AddProperty("ControlLoadedScript", ControlLoadedScript);
			}
			if (!String.IsNullOrEmpty(HeaderClickScript))
			{
				descriptor.AddEvent("headerClick", HeaderClickScript);
				descriptor.AddProperty("HeaderClickScript", HeaderClickScript);
			}

			// The client script receives the host accordion's client id so the browser-side item
			// can locate its container; this line reads ParentHost directly, so descriptors are
			// built only for an item that has a host.
			descriptor.AddProperty("parentHost", ParentHost.ClientID);
			descriptor.AddProperty("title", Title);
			// Resolves app-relative paths such as "~/page.aspx" into URLs relative to the current
			// request, so the browser can load them in the iframe.
			descriptor.AddProperty("navigateUrl", ResolveClientUrl(NavigateUrl));
			descriptor.AddProperty("headerHeight", headerHeight.Value);
			descriptor.AddProperty("useFrameTitle", UseFrameTitle);

			return new ScriptDescriptor[] { descriptor };
		}

		/// <summary>
		///  Returns a collection of ScriptReference objects that represent ScriptControls 
		///  or other ScriptComponent objects that should be instantiated in the browser.
		/// </summary>
		/// <returns>Client ScriptReferences</returns>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			// All scripts come from resources embedded in this assembly. The accordion scripts
			// depend on the window and control scripts, so their order in this list is kept.
			return new List<ScriptReference> { 
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFRenderer.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFControls.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFWindowManager.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFWindow.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFAccordion.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFAccordionItem.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ScriptControls.MFCommon.js", this.GetType().Assembly.FullName),
				};
		}

		#endregion IScriptControl Members

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)viewState).IsTrackingViewState; }
		}

		/// <summary>
		/// Restores the bag first and then copies each stored key back into the fields. A key that
		/// is missing leaves the current value, so defaults set in the constructor survive a
		/// partial state. The key names must match those written in SaveViewState.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				((IStateManager)viewState).LoadViewState(state);

			object s = viewState["Id"];
			if (s != null)
				this.ID = s.ToString();

			// AccordionItem
			s = viewState["title"];
			if (s != null)
				Title = s.ToString();

			s = viewState["headerHeight"];
			// The stored value is a Unit struct, so it is unboxed directly instead of being
			// rebuilt from a number.
			if (s != null)
				headerHeight = (Unit)s;

			s = viewState["navigateUrl"];
			if (s != null)
				NavigateUrl = (string)s;

			s = viewState["useFrameTitle"];
			if (s != null)
				UseFrameTitle = (bool)s;

			s = viewState["Theme"];
			if (s != null)
				Theme = (ThemeType)s;

			s = viewState["HeaderCssClass"];
			if (s != null)
				HeaderCssClass = s.ToString();

			s = viewState["ContentCssClass"];
			if (s != null)
				ContentCssClass = s.ToString();
		}

		/// <summary>
		/// Copies the current field values into the bag just before saving, so changes made through
		/// the plain field-backed properties are carried across postbacks.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			viewState["Id"] = this.ID;

			// AccordionItem.
			viewState["title"] = Title;
			viewState["headerHeight"] = headerHeight;

			viewState["navigateUrl"] = NavigateUrl;
			viewState["useFrameTitle"] = UseFrameTitle;
			viewState["Theme"] = Theme;
			viewState["HeaderCssClass"] = HeaderCssClass;
			viewState["ContentCssClass"] = ContentCssClass;

			return ((IStateManager)viewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)viewState).TrackViewState();
		}

		#endregion

		#region IItemStateManager Members

		/// <summary>
		/// Marks every entry dirty so the whole bag is saved, even entries set before tracking
		/// began.
		/// </summary>
		void IItemStateManager.SetDirty()
		{
			viewState.SetDirty(true);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Writes the definition of the accordion item to a given xml element.
		/// </summary>
		/// <param name="element">The element to populate with accordion item state.</param>
		/// <param name="context">The serialization context.</param>
		protected internal void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			bool all = context.IncludeUnalteredProperties;

			// Write the Id 
			context.WriteString(this.ID, "Id", element);

			// Write the width of the item (as it was set)
			if (all || Width != Unit.Empty)
				context.WriteUnit(Width, "Width", element);

			// Write the height of the item (as it was set)
			if (all || Height != Unit.Empty)
				context.WriteUnit(Height, "Height", element);

			// Write the title of the item (as it was set)
			if (all || !string.IsNullOrEmpty(Title))
				context.WriteString(Title, "Title", element);

			// Write the navigateUrl of the item (as it was set)
			if (all || !string.IsNullOrEmpty(NavigateUrl))
				context.WriteString(NavigateUrl, "NavigateUrl", element);

			// Save the useFrameTitle
			if (all || UseFrameTitle == false)
				context.WriteBool(UseFrameTitle, "UseFrameTitle", element);

			// Write the theme type of the item (as it was set)
			if (all || Theme != ThemeType.Inherit)
				context.WriteEnum(Theme, "Theme", element);

			if (all || !string.IsNullOrEmpty(CssClass))
				context.WriteString(CssClass, "CssClass", element);

			if (all || !string.IsNullOrEmpty(HeaderCssClass))
				context.WriteString(HeaderCssClass, "HeaderCssClass", element);

			if (all || !string.IsNullOrEmpty(ContentCssClass))
				context.WriteString(ContentCssClass, "ContentCssClass", element);
		}

		/// <summary>
		/// Loads the definition of the accordion item from a given xml element.
		/// </summary>
		/// <param name="element">The element to retrieve the accordion item state from.</param>
		/// <param name="context">The serialization context.</param>
		/// <returns>The newly serialized accordion item.</returns>
		protected internal AccordionItem LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			this.ID = context.ReadString("Id", element, "");
			Width = context.ReadUnit("Width", element, Unit.Empty);
			Height = context.ReadUnit("Height", element, Unit.Empty);
			Title = context.ReadString("Title", element, "");
			NavigateUrl = context.ReadString("NavigateUrl", element, "");
			UseFrameTitle = context.ReadBool("UseFrameTitle", element, true);
			// ReadEnum returns an untyped value, so it is cast back to ThemeType. The default of
			// Inherit makes an item saved without a theme follow its accordion.
			Theme = (ThemeType)context.ReadEnum("Theme", element, ThemeType.Inherit);

			this.CssClass = context.ReadString("CssClass", element, "");
			HeaderCssClass = context.ReadString("HeaderCssClass", element, "");
			ContentCssClass = context.ReadString("ContentCssClass", element, "");

			return this;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the width of the item.
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		/// <summary>
		/// Gets or sets the height of the item.
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		/// <summary>
		/// Gets the unique name of the item.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get { return this.ID; }
		}

		/// <summary>
		/// Gets or sets the title of this item.
		/// </summary>
		/// <value>The title of this item.</value>
		/// <remarks>
		/// <para>
		/// The title is displayed in the items header.
		/// </para>
		/// </remarks>
		[Category("Data")]
		[DefaultValue("")]
		[Bindable(true)]
		[Description("The title text of this item.")]
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// Gets or sets the height of the item header.
		/// </summary>
		[Category("Appearance")]
		internal Unit HeaderHeight
		{
			get { return headerHeight; }
			set { headerHeight = value; }
		}

		/// <summary>
		/// Gets or sets the theme of the item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(ThemeType), "Inherit")]
		[Description("The theme applied to the control.")]
		public ThemeType Theme
		{
			get { return theme; }
			// isThemed is derived here so IsThemed always matches the current Theme value.
			set
			{
				theme = value;
				isThemed = value != ThemeType.Inherit;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display the title of the item using
		/// the IFrame's title if there is any. If this value is <b>false</b> or the IFrame
		/// doesn't have a title, the title of the item is used.
		/// </summary>
		[DefaultValue(true)]
		[Description("Specifies whether the item will display the title of its content iframe.")]
		public bool UseFrameTitle
		{
			get { return useFrameTitle; }
			set { useFrameTitle = value; }
		}

		/// <summary>
		/// Gets or sets the name of the CSS class used for header element styling.
		/// </summary>
		/// <value>The name of the CSS class used for header element rendering.</value>
		/// <remarks>
		/// <para>
		/// The CSS class specified by the value of this property would be
		/// applied to specific AccordionItem.
		/// </para>
		/// </remarks>
		[CssClassProperty]
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The name of the CSS class used for styling the header element.")]
		public string HeaderCssClass
		{
			get { return headerCssClass; }
			set { headerCssClass = value; }
		}

		/// <summary>
		/// Gets or sets the name of the CSS class used for content element styling.
		/// </summary>
		/// <value>The name of the CSS class used for content element rendering.</value>
		/// <remarks>
		/// <para>
		/// The CSS class specified by the value of this property would be
		/// applied to specific AccordionItem.
		/// </para>
		/// </remarks>
		[CssClassProperty]
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The name of the CSS class used for styling the content element.")]
		public string ContentCssClass
		{
			get { return contentCssClass; }
			set { contentCssClass = value; }
		}

		/// <summary>
		/// Gets the accordion container that hosts this item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Accordion ParentHost
		{
			get { return parentHost; }
			internal set { parentHost = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the theme of the item is set explicitly
		/// rather than inherited from its parent accordion.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get { return isThemed; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the content iframe of the item becomes Loaded.
		/// </summary>
		/// <value>The function name.</value>
		/// <remarks>
		/// <para>
		/// The function specified will be invoked when the content iframe element of the item become fully Loaded.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[DefaultValue("")]
		[Description("The name of a JavaScript function that should be invoked when the content iframe element finishes loading.")]
		public string FrameLoadedScript
		{
			get { return frameLoadedScript; }
			set { frameLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the item finishes loading.
		/// </summary>
		/// <value>The function name.</value>
		/// <remarks>
		/// <para>
		/// The function specified will be invoked when the item has finished loading.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[DefaultValue("")]
		[Description("The name of a JavaScript function that should be invoked when the item finishes loading.")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the user clicks the item header.
		/// </summary>
		/// <value>The function name.</value>
		/// <remarks>
		/// <para>
		/// The function specified will be invoked when the user clicks the item header.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[DefaultValue("")]
		[Description("The name of a JavaScript function that should be invoked when the user clicks the item header.")]
		public string HeaderClickScript
		{
			get { return headerClickScript; }
			set { headerClickScript = value; }
		}

		#endregion
	}

	#endregion
}
