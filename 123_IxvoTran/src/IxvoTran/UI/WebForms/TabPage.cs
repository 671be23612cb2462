using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Xml;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a page in a <see cref="TabControl" /> or <see cref="Accordion" />.
	/// Can contain any controls or HTML elements.
	/// </summary>
	[ParseChildren(true)]
	[ToolboxItem(false)]
	[PersistChildren(true)]
	public class TabPage : 
		WindowBase,
		IItemStateManager,
		IStateManager,
		IScriptControl
	{
		private StateBag viewState;

		public TabPage() : base()
		{
			// Caches the inherited view-state bag, so the IStateManager members below all work on
			// this one instance.
			viewState = ViewState;
			useFrameTitle = true;
			imageUrl = "";
		}

		public TabPage(string title) : this()
		{
			this.Title = title;
		}

		#region IScriptControl Members

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor(
				"IxvoTran.UI.WebForms.TabPage", this.ClientID);

			JavaScriptSerializer serializer = new JavaScriptSerializer();
			// Each handler name is sent both as a client event and as a property, and only when it
			// is non-empty.
			if (!String.IsNullOrEmpty(this.FrameLoadedScript))
			{
				descriptor.AddEvent("frameLoaded", this.FrameLoadedScript);
				descriptor.AddProperty("frameLoadedHandler", this.FrameLoadedScript);
			}

			if (!String.IsNullOrEmpty(this.ControlLoadedScript))
			{
				descriptor.AddEvent("ctrlLoaded", this.ControlLoadedScript);
				descriptor.AddProperty("ctrlLoadedHandler", this.ControlLoadedScript);
			}

			if (!String.IsNullOrEmpty(this.HeaderClickScript))
			{
				descriptor.AddEvent("headerClick", this.HeaderClickScript);
				descriptor.AddProperty("headerClickHandler", this.HeaderClickScript);
			}

			descriptor.AddProperty("title", this.Title);
			// ResolveClientUrl turns app-relative "~/" paths into URLs the browser can use.
			descriptor.AddProperty("url", this.ResolveClientUrl(this.NavigateUrl));
			descriptor.AddProperty("imageUrl", this.ResolveClientUrl(this.ImageUrl));
			descriptor.AddProperty("toolTip", this.ToolTip);
			descriptor.AddProperty("useFrameTitle", this.UseFrameTitle);
			descriptor.AddProperty("enabled", this.Enabled);

			return new ScriptDescriptor[] { descriptor };
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			return new List<ScriptReference>();
		}
		#endregion	//IScriptControl Members

		/// <summary>
		/// Even when savedState is null, the four keys are still read from the bag, so those
		/// properties may become null.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState != null)
				((IStateManager)viewState).LoadViewState(savedState);

			// Writes the field directly, bypassing the Title setter.
			title = (string)viewState["title"];
			this.ID = (string)viewState["id"];
			NavigateUrl = (string)viewState["url"];
			this.HeaderCssClass = (string)viewState["headerCssClass"];
		}

		object IStateManager.SaveViewState()
		{
			// Only title, id, url and headerCssClass round-trip through view state. Every other
			// property must come from markup, XML or client state.
			StateItem title = viewState.Add("title", this.Title);
			StateItem id = viewState.Add("id", this.ID);
			StateItem navigateUrl = viewState.Add("url", this.NavigateUrl);
			StateItem headerCssClass = viewState.Add("headerCssClass", this.HeaderCssClass);
			return ((IStateManager)viewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)viewState).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)viewState).IsTrackingViewState; }
		}

		#region IItemStateManager Members

		void IItemStateManager.SetDirty()
		{
			viewState.SetDirty(true);
		}
		#endregion


		/// <summary>
		/// Throws when the page has no ScriptManager. This must run before Render, which uses sm to
		/// register descriptors.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			this.sm = System.Web.UI.ScriptManager.GetCurrent(this.Page);

			if (this.sm == null)
				throw new HttpException("TabPage requires a ScriptManager control.");

			this.sm.RegisterScriptControl<TabPage>(this);

			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// In the designer, a hosted page renders nothing.
			if (this.DesignMode && ParentHost != null)
				return;

			// The page's own CssClass replaces the host's TabCssClass rather than being combined
			// with it.
			string cssClass = "yui-content";
			if (!String.IsNullOrEmpty(this.CssClass))
				cssClass += " " + this.CssClass;
			else if (ParentHost != null)
				if (!String.IsNullOrEmpty(ParentHost.TabCssClass))
					cssClass += " " + ParentHost.TabCssClass;

			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

			// The class attribute must be added before base.Render so that it applies to the outer
			// tag.
			base.Render(writer);

			if (!this.DesignMode)
				this.sm.RegisterScriptDescriptors(this);
		}

		/// <summary>
		/// tabWidth and tabHeight size the li element, while width and height size the inner span.
		/// </summary>
		internal void RenderHeader(HtmlTextWriter writer, Unit tabWidth, Unit tabHeight, Unit width, Unit height)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, tabHeight.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, tabWidth.ToString());

			string tabCssClass = "yui-navset";
			// A header class on the page takes priority over the host's TabHeaderCssClass.
			if (!String.IsNullOrEmpty(this.HeaderCssClass))
				tabCssClass += " " + this.HeaderCssClass;
			else if (ParentHost != null)
				if (!String.IsNullOrEmpty(ParentHost.TabHeaderCssClass))
					tabCssClass += " " + ParentHost.TabHeaderCssClass;

			writer.AddAttribute(HtmlTextWriterAttribute.Class, tabCssClass);
			// Top and bottom strips use inline-block; every other placement, or a page with no
			// host, uses block.
			if (ParentHost != null && (
				ParentHost.TabStripPlacement == TabAlignment.Top ||
				ParentHost.TabStripPlacement == TabAlignment.Bottom))
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
			else
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");

			writer.RenderBeginTag(HtmlTextWriterTag.Li);

			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, height.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, width.ToString());
			// Making line-height equal to height centres single-line header text vertically.
			writer.AddStyleAttribute("line-height", height.ToString());
			
			// The client locates the header through this "_tab" suffix on ClientID.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_tab");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "phtml_tab_item");

			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			if (!String.IsNullOrEmpty(this.ImageUrl))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "phtml_tab_image");
				writer.AddStyleAttribute("vertical-align", "middle");
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.ResolveClientUrl(this.ImageUrl));
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}

			// The tooltip goes on the title span only, not on the image.
			if (!String.IsNullOrEmpty(this.ToolTip))
				writer.AddAttribute(HtmlTextWriterAttribute.Title, this.ToolTip);
			
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "title");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			// The title is HTML-encoded, so markup in it shows as literal text.
			writer.Write(HttpUtility.HtmlEncode(this.Title));

			// These three calls close the title span, the item span and the li, in that order.
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Always returns false. A null serializer is replaced but never used.
		/// </summary>
		internal bool TryLoadState(Dictionary<string, object> state, JavaScriptSerializer serializer)
		{
			bool changed = false;

			if (serializer == null)
				serializer = new JavaScriptSerializer();

			// "title" and "TabIndex" are required keys, and a missing one throws. The int cast is
			// an unboxing, so it throws if the stored value is not a boxed int.
			this.Title = (string)state["title"];
			this.TabIndex = (int)state["TabIndex"];

			// Optional keys leave the current value unchanged when they are absent.
			if (state.ContainsKey("imageUrl"))
				this.ImageUrl = (string)state["imageUrl"];
			if (state.ContainsKey("url"))
				this.NavigateUrl = (string)state["url"];

			//... control loaded script
			if (Window.IsHandlerName(state, "ctrlLoadedHandler"))
				this.ControlLoadedScript = (string)state["ctrlLoadedHandler"];

			//... frame loaded script
			if (Window.IsHandlerName(state, "frameLoadedHandler"))
				this.FrameLoadedScript = (string)state["frameLoadedHandler"];

			//... header click script
			if (Window.IsHandlerName(state, "headerClickHandler"))
				this.HeaderClickScript = (string)state["headerClickHandler"];

			return changed;
		}

		#region State Persistance Code

		protected internal void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			// When unaltered properties are excluded, values at their defaults are skipped. Name,
			// Title and TabIndex are always written.
			bool complete = context.IncludeUnalteredProperties;

			context.WriteString(this.ID, "Name", element);
			XmlElement title = context.WriteString(this.Title, "Title", element);
			XmlElement tabIndex = context.WriteInt(this.TabIndex, "TabIndex", element);

			if (complete || !String.IsNullOrEmpty(this.NavigateUrl))
				context.WriteString(this.NavigateUrl, "NavigateUrl", element);

			if (complete || !String.IsNullOrEmpty(this.ImageUrl))
				context.WriteString(this.ImageUrl, "ImageUrl", element);

			// UseFrameTitle defaults to true, so it is only written when it is false (or in
			// complete mode).
			if (complete || !this.UseFrameTitle)
				context.WriteBool(this.UseFrameTitle, "UseFrameTitle", element);

			if (complete || !String.IsNullOrEmpty(this.CssClass))
				context.WriteString(this.CssClass, "CssClass", element);

			if (complete || !String.IsNullOrEmpty(this.HeaderCssClass))
				context.WriteString(this.HeaderCssClass, "HeaderCssClass", element);
		}

		protected internal TabPage LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			// These fallbacks mirror the values that SaveToXml skips. A missing Title loads as ""
			// rather than null, so the collection's Add will not replace it.
			this.ID = context.ReadString("Name", element, "");
			this.TabIndex = context.ReadInt("TabIndex", element, 0);
			this.Title = context.ReadString("Title", element, "");
			this.NavigateUrl = context.ReadString("NavigateUrl", element, "");
			this.ImageUrl = context.ReadString("ImageUrl", element, "");
			this.UseFrameTitle = context.ReadBool("UseFrameTitle", element, true);
			this.CssClass = context.ReadString("CssClass", element, "");
			this.HeaderCssClass = context.ReadString("HeaderCssClass", element, "");
			
			// Returns the same instance, which allows a call like new TabPage().LoadFromXml(...).
			return this;
		}

		#endregion

		/// <summary>
		/// Gets the client-side name of the tab page.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get { return ID; }
		}

		/// <summary>
		/// Specifies whether to take the title of the content frame as the tab page's title.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool UseFrameTitle
		{
			get { return useFrameTitle; }
			set { useFrameTitle = value; }
		}

		/// <summary>
		/// Gets or sets the text to be displayed in tab's header.
		/// </summary>
		[Category("Appearance"), Description("The text to be displayed in tab's header.")]
		[NotifyParentProperty(true)]
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// Gets or sets the URL of an image to display in the tab page's header element.
		/// </summary>
		[UrlProperty]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string ImageUrl
		{
			get { return imageUrl; }
			set { imageUrl = value; }
		}

		/// <summary>
		/// Gets or sets the name of the CSS class used for styling the header element.
		/// </summary>
		[CssClassProperty]
		[Category("Appearance")]
		[Description("The name of the CSS class used for styling the header element.")]
		[DefaultValue("")]
		public string HeaderCssClass
		{
			get { return headerCssClass; }
			set { headerCssClass = value; }
		}

		/// <summary>
		/// Hides WebControl.TabIndex. This is the page's position among its siblings, not its
		/// keyboard tab order.
		/// </summary>
		internal new int TabIndex
		{
			get { return tabPosition; }
			set { tabPosition = value; }
		}

		/// <summary>
		/// Gets the owner tab control.
		/// </summary>
		[Browsable(false)]
		public TabControl ParentHost
		{
			get { return parentHost; }
			internal set { parentHost = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control is loaded.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be invoked when 
		/// the content iframe element finishes loading.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that should be invoked when the content iframe element finishes loading.")]
		public string FrameLoadedScript
		{
			get { return frameLoadedScript; }
			set { frameLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be invoked when the user clicks the tab header.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that should be invoked when the user clicks the tab header.")]
		public string HeaderClickScript
		{
			get { return headerClickScript; }
			set { headerClickScript = value; }
		}

		/// <summary>
		/// Set in OnPreRender and used in Render; it stays null in design mode.
		/// </summary>
		private ScriptManager sm = null;
		private TabControl parentHost;
		private string title = null;
		private int tabPosition = 0;
		private bool useFrameTitle = true;
		private string frameLoadedScript = null;
		private string controlLoadedScript = null;
		private string headerClickScript = null;
		private string imageUrl = "";
		private string headerCssClass = null;
	}

	/// <summary>
	/// Provides data for events that involve a <see cref="TabPage" />.
	/// </summary>
	public class TabPageEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageEventArgs" /> class.
		/// </summary>
		public TabPageEventArgs(TabPage tabPage)
		{
			this.page = tabPage;
		}

		/// <summary>
		/// Gets the tab page that is being added or removed.
		/// </summary>
		/// <value>The tab page that is being added or removed.</value>
		public TabPage TabPage
		{
			get { return page; }
		}

		private TabPage page;
	}
}
