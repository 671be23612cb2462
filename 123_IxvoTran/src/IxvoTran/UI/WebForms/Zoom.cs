using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;
using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.Web.UI.HtmlControls;
using ScriptReference = System.Web.UI.ScriptReference;
using ScriptDescriptor = System.Web.UI.ScriptDescriptor;
using System.Reflection;
using System.IO;
using App.About;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Displays a magnifier-like popup with a zoomed version of an image.
	/// </summary>
	[Designer(typeof(Design.ZoomDesigner))]
	public partial class Zoom : WebControl, IScriptControl, IStateManager, IThemable, IPostBackDataHandler
	{
		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)ViewState).IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				((IStateManager)ViewState).LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return ((IStateManager)ViewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)ViewState).TrackViewState();
		}

		ScriptManager sm; 
		bool themed = false;

		string popupOpeningScript = string.Empty;
		string popupClosingScript = string.Empty;
		string popupOpenScript = string.Empty;
		string popupCloseScript = string.Empty;
		string controlLoadedScript = string.Empty;
		string licenseKey = string.Empty;
	
		private EventHandler BeginLoad__;
		private EventHandler EndLoad__;

		public Zoom()
			: base(HtmlTextWriterTag.A)
		{
		}

		/// <summary>
		/// Order matters: the scripts and the ScriptManager registration must happen before Render,
		/// which calls RegisterScriptDescriptors on the stored sm. A page without a ScriptManager
		/// fails here with an exception rather than rendering a control with no client behaviour.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			new ClientManager().AddScriptsToPage(Page);
			sm = ScriptManager.GetCurrent(Page);

			if (sm == null)
				throw new HttpException("The control requires the AJAX ScriptManager.");
		   
			sm.RegisterScriptControl(this);

			AddHeaderStyles();

			base.OnPreRender(e);

			// The hidden field starts empty on every render; LoadPostData treats an empty value as
			// "nothing posted" and leaves the properties as they are.
			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			// Without this registration LoadPostData is not called, because no posted form field
			// carries this control's UniqueID as its name.
			Page.RegisterRequiresPostBack(this);

			// On submit the client component's _save() result is copied into the hidden field, so
			// state changed in the browser reaches LoadPostData.
			string saveInfoScript =
			"document.getElementById('" + HiddenFieldName + "').value = " +
			"$find('" + this.ClientID + "').get_component()._save();";

			Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.ClientID + "_SaveInfo", saveInfoScript);
		}

		private void AddHeaderStyles()
		{
			string path = Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.res.zoom.css");

			// The stylesheet link is added only once per page, even when several Zoom controls
			// share it, by comparing against the resource URL that is already in the header.
			if (Page.Header == null)
				return;
			List<HtmlLink> styles = Page.Header.Controls.OfType<HtmlLink>().Where(hl => hl.Href == path).ToList<HtmlLink>();

			if (styles.Count == 0)
			{
				HtmlLink cssLink = new HtmlLink();
				cssLink.Href = path;

				cssLink.Attributes.Add("type", "text/css");
				cssLink.Attributes.Add("rel", "stylesheet");

				Page.Header.Controls.Add(cssLink);
			}
		}

		/// <summary>
		/// The outer anchor is written hidden with display:none, and outside design mode with
		/// inline-block as well; the client script is expected to show it once the component
		/// starts.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!DesignMode)
			{
				sm.RegisterScriptDescriptors(this);
				writer.AddStyleAttribute("display", "inline-block");
			}

			string className = string.Format("IxvoTran-zoom IxvoTran-{0}", Theme.ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Class, className);

			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

			base.Render(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// In the designer, a control without an image shows a placeholder with its ID instead
			// of an img tag with an empty src.
			if (DesignMode)
			{
				if (string.IsNullOrEmpty(ImageUrl))
				{
					writer.Write(string.Format("Zoom tool<br>([{0}])", ID));
					return;
				}
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "IxvoTran-zoom-image");
			writer.AddStyleAttribute("border", "0");

			writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ImageUrl));

			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		#region IScriptControl Members
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// The first argument must match the client type registered in the zoom scripts below;
			// each event is attached only when a handler name is set, so empty strings add no
			// client handler.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.Components.Zoom", this.ClientID);

			var serializer = new JavaScriptSerializer();
			serializer.RegisterConverters(new JavaScriptConverter[] { new RatingItemJsonConverter() });

			if (!string.IsNullOrEmpty(this.ControlLoadedScript))
				descriptor.AddEvent("controlLoaded", this.ControlLoadedScript);

			if (!string.IsNullOrEmpty(this.PopupOpeningScript))
				descriptor.AddEvent("popupOpening", this.PopupOpeningScript);

			if (!string.IsNullOrEmpty(this.PopupClosingScript))
				descriptor.AddEvent("popupClosing", this.PopupClosingScript);

			if (!string.IsNullOrEmpty(this.PopupOpenScript))
				descriptor.AddEvent("popupOpen", this.PopupOpenScript);

			if (!string.IsNullOrEmpty(this.PopupCloseScript))
				descriptor.AddEvent("popupClose", this.PopupCloseScript);

			descriptor.AddProperty("enabled", this.Enabled);
			descriptor.AddProperty("imageUrl", this.ResolveClientUrl(this.ImageUrl));
			descriptor.AddProperty("zoomImageUrl", this.ResolveClientUrl(this.ZoomImageUrl));
			descriptor.AddProperty("showFullSize", this.ShowFullSize);
			// Only the number is sent, so the unit is dropped: a 20em popup reaches the client as
			// 20.
			descriptor.AddProperty("popupWidth", this.PopupWidth.Value);
			descriptor.AddProperty("popupHeight", this.PopupHeight.Value);
			descriptor.AddProperty("popupAlignRight", this.PopupAlignRight);
			descriptor.AddProperty("popupAlignTop", this.PopupAlignTop);
			descriptor.AddProperty("popupCssClass", this.PopupCssClass);
			descriptor.AddProperty("trackerCssClass", this.TrackerCssClass);

			return new ScriptDescriptor[] { descriptor };
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			// The scripts load in list order, so library and utility files come before zoom.js and
			// zoomscripts.js, which depend on them.
			return new List<ScriptReference>{
				new ScriptReference("IxvoTran.UI.WebForms.res.lib.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.res.utils.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.res.geom.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.res.drawing.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.res.input.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.res.zoom.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.res.zoomscripts.js", this.GetType().Assembly.FullName)};
		}
		#endregion

		#region IPostBackDataHandler

		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			bool result = false;

			// a control disabled on the server keeps its server-side state
			if (!IsEnabled)
				return false;

			// HiddenFieldName depends on ClientID, so the control must keep the same naming
			// container and ID across the postback, or the lookup returns null and nothing is
			// loaded.
			string storedInfo = postCollection[HiddenFieldName];

			if (!String.IsNullOrEmpty(storedInfo))
			{
				Dictionary<string, object> dict;
				// JavaScriptSerializer turns JSON numbers into int only when they fit, so the
				// (int) casts below throw InvalidCastException for fractional or very large sizes.
				// A missing key throws KeyNotFoundException.
				dict = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(storedInfo);

				Dictionary<string, object> JSONProperties = dict;

				// default properties
				Enabled = (bool)JSONProperties["enabled"];
				ImageUrl = JSONProperties["imageUrl"].ToString();
				ZoomImageUrl = JSONProperties["zoomImageUrl"].ToString();
				// Posted sizes are always read as pixels: a PopupWidth set as 50% comes back as
				// 50px after one postback.
				PopupWidth = new Unit((int)JSONProperties["popupWidth"],UnitType.Pixel);
				PopupHeight = new Unit((int)JSONProperties["popupHeight"], UnitType.Pixel);
				PopupAlignRight = (bool)JSONProperties["popupAlignRight"];
				PopupAlignTop = (bool)JSONProperties["popupAlignTop"];
				ShowFullSize = (bool)JSONProperties["showFullSize"];

				// Returning true would queue RaisePostDataChangedEvent, which does nothing here,
				// so this value has no further effect.
				result = true;
			}

			return result;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			// Do nothing
		}
		#endregion

		#region Designer Persistence

		/// <summary>
		/// Saves the current component state to an XML file.
		/// </summary>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document, includeUnalteredProperties);
			document.Save(fileName);
		}

		// The name of the element that holds the saved properties.
		const string kRootPropertyName = "Properties";

		/// <summary>
		/// Saves the current component state to an XML document.
		/// </summary>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
		{
			// New documents are always written in the latest format; the format attribute lets
			// LoadFromXml pass the reader the version the data was written with.
			int format = XmlPersistContext.LatestFormat;

			XmlElement root = document.CreateElement("Zoom");
			root.SetAttribute("format", format.ToString());
			// When the document already has a root, the Zoom element is nested under it, so a Zoom
			// element can share a file with other data. LoadFromXml looks in both places.
			if (document.DocumentElement != null)
				document.DocumentElement.AppendChild(root);
			else
				document.AppendChild(root);

			XmlPersistContext context = new XmlPersistContext(this, document, format);
			context.IncludeUnalteredProperties = includeUnalteredProperties;

			// When includeUnalteredProperties is false, SaveProperties skips values equal to their
			// defaults, and LoadProperties restores those defaults for any missing element; the
			// two lists of defaults must stay in step.
			SaveProperties(kRootPropertyName, root, context);
		}
		
		/// <summary>
		/// Loads the component state from an XML file.
		/// </summary>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities in the loaded file are not fetched.
			doc.XmlResolver = null;
			doc.Load(fileName);
			LoadFromXml(doc, loadProperties);
		}

		/// <summary>
		/// Loads the component state from an XML document.
		/// </summary>
		public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement root;

			// A document whose root is neither Zoom nor has a Zoom child gives a null root, and
			// the GetAttribute call below throws NullReferenceException.
			if (document.DocumentElement.Name == "Zoom")
				root = document["Zoom"];
			else
				root = document.DocumentElement["Zoom"];

			int format = ValueConverter.ParseInt32(root.GetAttribute("format"));
			XmlPersistContext context = new XmlPersistContext(this, document, format);

			try
			{
				// EndLoad is raised in the finally block, so handlers see it even when loading
				// throws; BeginLoad is always paired with EndLoad once it has run.
				OnBeginLoad(EventArgs.Empty);

				if (loadProperties)
					LoadProperties(kRootPropertyName, root, context);
			}
			catch (Exception error)
			{
				throw error;
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

		internal void SaveProperties(string name, XmlElement parent, XmlPersistContext context)
		{
			XmlElement me = context.AddChildElement(name, parent, "");
			bool all = context.IncludeUnalteredProperties;

			if (all || Theme != ThemeType.Standard)
				context.WriteEnum(Theme, "Theme", me);

			if (all || Width != Unit.Empty)
				context.WriteUnit(Width, "Width", me);

			if (all || Height != Unit.Empty)
				context.WriteUnit(Height, "Height", me);

			if (all || !string.IsNullOrEmpty(CssClass))
				context.WriteString(CssClass, "CssClass", me);

			if (all || !string.IsNullOrEmpty(ImageUrl))
				context.WriteString(ImageUrl, "ImageUrl", me);

			if (all || !string.IsNullOrEmpty(ZoomImageUrl))
				context.WriteString(ZoomImageUrl, "ZoomImageUrl", me);

			if (all || PopupAlignRight)
				context.WriteBool(PopupAlignRight, "PopupAlignRight", me);

			if (all || PopupAlignTop)
				context.WriteBool(PopupAlignTop, "PopupAlignTop", me);

			if (all || !string.IsNullOrEmpty(PopupCssClass))
				context.WriteString(PopupCssClass, "PopupCssClass", me);

			if (all || !string.IsNullOrEmpty(TrackerCssClass))
				context.WriteString(TrackerCssClass, "TrackerCssClass", me);

			// The 300px default here must match the getter defaults of PopupWidth and PopupHeight
			// and the fallbacks in LoadProperties.
			if (all || PopupWidth != new Unit(300, UnitType.Pixel))
				context.WriteUnit(PopupWidth, "PopupWidth", me);

			if (all || PopupHeight != new Unit(300, UnitType.Pixel))
				context.WriteUnit(PopupHeight, "PopupHeight", me);

			if (all || ShowFullSize)
				context.WriteBool(ShowFullSize, "ShowFullSize", me);
		}
		internal void LoadProperties(string name, XmlElement parent, XmlPersistContext context)
		{
			// A null result means no element with this name was saved, and loading stops with
			// FileLoadException before any property is changed.
			XmlElement me = parent.SelectSingleNode(name) as XmlElement;

			if (me == null)
				throw new FileLoadException("Missing data");

			// Every property is assigned, so values absent from the file reset to defaults instead
			// of keeping their current values.
			Theme = (ThemeType)context.ReadEnum("Theme", me, ThemeType.Standard);
			Width = context.ReadUnit("Width", me, Unit.Empty);
			Height = context.ReadUnit("Height", me, Unit.Empty);
			CssClass = context.ReadString("CssClass", me, "");
			ImageUrl = context.ReadString("ImageUrl", me, "");
			ZoomImageUrl = context.ReadString("ZoomImageUrl", me, "");
			PopupAlignRight = context.ReadBool("PopupAlignRight", me, false);
			PopupAlignTop = context.ReadBool("PopupAlignTop", me, false);
			PopupCssClass = context.ReadString("PopupCssClass", me, "");
			TrackerCssClass = context.ReadString("TrackerCssClass", me, "");
			PopupWidth = context.ReadUnit("PopupWidth", me, new Unit(300, UnitType.Pixel));
			PopupHeight = context.ReadUnit("PopupHeight", me, new Unit(300, UnitType.Pixel));
			ShowFullSize = context.ReadBool("ShowFullSize", me, false);
		}

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the URL of the image to be displayed by the control.
        /// </summary>
        [DefaultValue("")]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		[Category("Appearance")]
		[Description("The URL of the image to be displayed by the control.")]
		public string ImageUrl
        {
            get
            {
                if (this.ViewState["ImageUrl"] == null)
                    return String.Empty;
                else
                    return this.ViewState["ImageUrl"].ToString();
            }
            set
            {
                this.ViewState["ImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the zoomed image to be displayed by the control.
        /// </summary>
        [DefaultValue("")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		[Category("Appearance")]
		[Description("The URL of the zoomed image to be displayed by the control.")]
		public string ZoomImageUrl
        {
            get
            {
                if (this.ViewState["ZoomImageUrl"] == null)
                    return String.Empty;
                else
                    return this.ViewState["ZoomImageUrl"].ToString();
            }
            set
            {
                this.ViewState["ZoomImageUrl"] = value;
            }
        }

        /// <summary>
		/// Gets or sets whether the full-sized image should be displayed when clicked.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates whether the full-sized image should be displayed when clicked.")]
		[DefaultValue(false)]
		public bool ShowFullSize
		{
			get
			{
				if (this.ViewState["ShowFullSize"] == null)
					return false;
				else
					return (bool)this.ViewState["ShowFullSize"];
			}
			set
			{
				this.ViewState["ShowFullSize"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the zoom popup.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Unit), "300px")]
		[Description("The width of the zoom popup.")]
		public Unit PopupWidth
		{
			get
			{
				if (this.ViewState["PopupWidth"] == null)
					return new Unit(300, UnitType.Pixel);
				else
					return (Unit)this.ViewState["PopupWidth"];
			}
			set
			{
				this.ViewState["PopupWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the zoom popup.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Unit), "300px")]
		[Description("The height of the zoom popup.")]
		public Unit PopupHeight
		{
			get
			{
				if (this.ViewState["PopupHeight"] == null)
					return new Unit(300, UnitType.Pixel);
				else
					return (Unit)this.ViewState["PopupHeight"];
			}
			set
			{
				this.ViewState["PopupHeight"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the alignment of the zoom popup.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(false)]
		[Description("The alignment of the zoom popup.")]
		public bool PopupAlignRight
		{
			get
			{
				if (this.ViewState["PopupAlignRight"] == null)
					return false;
				else
					return (bool)this.ViewState["PopupAlignRight"];
			}
			set
			{
				this.ViewState["PopupAlignRight"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the zoom popup.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(false)]
		[Description("The vertical alignment of the zoom popup.")]
		public bool PopupAlignTop
		{
			get
			{
				if (this.ViewState["PopupAlignTop"] == null)
					return false;
				else
					return (bool)this.ViewState["PopupAlignTop"];
			}
			set
			{
				this.ViewState["PopupAlignTop"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the theme applied to the control.
		/// </summary>
		[DefaultValueAttribute(ThemeType.Standard)]
		[Category("Appearance")]
		[Description("The theme applied to the control.")]
		public ThemeType Theme
		{
			get
			{
				if (this.ViewState["Theme"] == null)
					return ThemeType.Standard;
				else
					return (ThemeType)this.ViewState["Theme"];
			}
			set
			{
				// Inherit is never stored: it is saved as Standard and only clears the themed
				// flag, so the getter can never return Inherit.
				if (value == ThemeType.Inherit)
				{
					ViewState["Theme"] = ThemeType.Standard;
					themed = false;
				}
				else
				{
					ViewState["Theme"] = value;
					themed = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the CSS class used for styling the zoom popup.
		/// </summary>
		[CssClassProperty]
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The name of the CSS class used for styling the zoom popup.")]
		public string PopupCssClass
		{
			get
			{
				if (this.ViewState["PopupCssClass"] == null)
					return String.Empty;
				else
					return this.ViewState["PopupCssClass"].ToString();
			}
			set
			{
				this.ViewState["PopupCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the CSS class used for styling the zoom tracker.
		/// </summary>
		[CssClassProperty]
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The name of the CSS class used for styling the zoom tracker.")]
		public string TrackerCssClass
		{
			get
			{
				if (this.ViewState["TrackerCssClass"] == null)
					return String.Empty;
				else
					return this.ViewState["TrackerCssClass"].ToString();
			}
			set
			{
				this.ViewState["TrackerCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the license key of the control.
		/// </summary>
		[DefaultValue("")]
		[Description("The license key of the control.")]
		public string LicenseKey
		{
			get
			{
				return licenseKey;
			}
			set
			{

				// A repeated value is ignored, so the same key is not added to the license manager
				// twice.
				if (licenseKey == value)
				{
					return;
				}

				licenseKey = value;
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}
		#endregion

		#region License stuff
		// The products whose keys license the control.
		static readonly string[] LicenseId = { "IxvoTran.UI.WebForms", "IxvoTran.UI.WebForms.Zoom" };

		internal bool IsLicenseValid
		{
			get
			{
				// Throws IndexOutOfRangeException if the executing assembly has no
				// ReleaseDateAttribute, since element 0 is read without a check.
				return IxvoTran.Licensing.LicenseManager.CheckLicense(((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime(), LicenseId) == KeyValidity.Valid;
			}
		}

		internal string HiddenFieldName
		{
			get
			{
				// Example: with ClientID "MainContent_Zoom1" the field name is "ZoomToolID" +
				// "MainContent_Zoom1" + "_Info".
				return "ZoomToolID" + this.ClientID + "_Info";
			}
		}

		#endregion

		#region Theming
		/// <summary>
		/// Indicates whether the control is themed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed { get { return themed; } }
		#endregion

		#region ClientScript
		/// <summary>
		/// Gets or sets the mode of registrating the JavaScript libraries from the WebResources.axd.
		/// </summary>
		public ClientScriptMode ClientScriptMode
		{
			// This setter writes a static member of ClientManager, so setting it on one control
			// affects every control that relies on ClientManager in the application domain.
			get { return ClientManager.ClientScriptMode; }
			set { ClientManager.ClientScriptMode = value; }
		}
		#endregion

		#region Client events
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control is loaded.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		[DefaultValue("")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control's popup is about to be opened.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the control's popup is about to be opened.")]
		[DefaultValue("")]
		public string PopupOpeningScript
		{
			get { return popupOpeningScript; }
			set { popupOpeningScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control's popup is about to be closed.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the control's popup is about to be closed.")]
		[DefaultValue("")]
		public string PopupClosingScript
		{
			get { return popupClosingScript; }
			set { popupClosingScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control's popup is opened.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the control's popup is opened.")]
		[DefaultValue("")]
		public string PopupOpenScript
		{
			get { return popupOpenScript; }
			set { popupOpenScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the control's popup is closed.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the control's popup is closed.")]
		[DefaultValue("")]
		public string PopupCloseScript
		{
			get { return popupCloseScript; }
			set { popupCloseScript = value; }
		}
		#endregion

		#region Loading events
		/// <summary>
		/// Raised when the component starts loading data from a file or memory stream.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the component starts loading data from a file or memory stream.")]
		public event EventHandler BeginLoad
		{
			// Handlers are held in explicitly managed delegate fields; removing a handler that was
			// never added leaves the list unchanged.
			add { BeginLoad__ = (EventHandler)Delegate.Combine(BeginLoad__, value); }
			remove { BeginLoad__ = (EventHandler)Delegate.Remove(BeginLoad__, value); }
		}

		/// <summary>
		/// Raises the BeginLoad event.
		/// </summary>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			if (BeginLoad__ != null)
				BeginLoad__(this, e);
		}

		/// <summary>
		/// Raised when the component ends loading data from a file or memory stream.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the component ends loading data from a file or memory stream.")]
		public event EventHandler EndLoad
		{
			add { EndLoad__ = (EventHandler)Delegate.Combine(EndLoad__, value); }
			remove { EndLoad__ = (EventHandler)Delegate.Remove(EndLoad__, value); }
		}

		/// <summary> 
		/// Raises the EndLoad event.
		/// </summary>
		protected virtual void OnEndLoad(EventArgs e)
		{
			if (EndLoad__ != null)
				EndLoad__(this, e);
		}
		#endregion
	}
}
