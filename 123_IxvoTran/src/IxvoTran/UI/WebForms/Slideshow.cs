using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Reflection;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml;
using System.IO;
using App.About;
using IxvoTran.UI.WebForms;
using IxvoTran.UI.WebForms.Design;
using IxvoTran.Licensing;
using IxvoTran.Common.WebForms;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Provides an ASP.NET AJAX extended slideshow control.
	/// </summary>
	[ParseChildren(true, "Items")]
	[Designer(typeof(SlideshowDesigner))]
	[PersistChildren(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]	
	public class Slideshow : WebControl, IScriptControl, IPostBackDataHandler, IHostControl, IThemable, ITagSerializable
	{
		private List<string> imageSource;
		private EventHandler<EventArgs> click;
		private EventHandler beginLoad;
		private EventHandler endLoad;
		private EventHandler<SerializeTagEventArgs> serializeTag;
		private EventHandler<SerializeTagEventArgs> deserializeTag;
		private string controlLoadedScript = string.Empty;
		private string itemClickedScript = string.Empty;
		private string selectedIndexChangedScript = string.Empty;
		private ScriptManager sm;
		private SlideshowItemCollection items;
		private Unit width;
		private Unit height;
		private bool isThumbnailsHorizontal;
		private bool isThemed;
		private string licenseKey = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="Slideshow" /> class.
		/// </summary>
		public Slideshow() : base(HtmlTextWriterTag.Div)
		{
			width = new Unit(400d, UnitType.Pixel);
			height = new Unit(300d, UnitType.Pixel);			
		}						

		/// <summary>
		/// Occurs after the output was written to the containing page.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains event data.</param>
		protected override void OnPreRender(EventArgs e)
		{					
			bool waitingForCssJs = new ClientManager().AddScriptsToPage(this.Page);		

			// ScriptManager is required both here and in Render, which calls
			// RegisterScriptDescriptors on the stored reference; without one the page fails here
			// with a clear message.
			sm = ScriptManager.GetCurrent(this.Page);
			if (sm == null)
			{
				throw new HttpException("A ScriptManager control must exist on the current page.");
			}

			sm.RegisterScriptControl<Slideshow>(this);

			RegisterEmbeddedThemes();
			base.OnPreRender(e);

			// The hidden field name must match the one read back in LoadPostData; the submit
			// script below writes the client state into the element registered under that name.
			this.Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			// Registering for postback makes ASP.NET call LoadPostData on every postback, even
			// when no form field carries this control's ID.
			Page.RegisterRequiresPostBack(this);

			// Force save the data-carrying hidden field when the slideshow is submitting data 
			string onSubmitScript = "var slideshowId = '" + this.ClientID +
				"';var dataField = document.getElementById('" + HiddenFieldName + "');dataField.value = \"\";" +
				"if ($find(slideshowId)) dataField.value = $find(slideshowId).serializeItemState();";
			Page.ClientScript.RegisterOnSubmitStatement(
				GetType(), ClientID + "_OnSubmit", onSubmitScript);
		}

		/// <summary>
		/// Registers IxvoTran default theme.
		/// </summary>
		private void RegisterEmbeddedThemes()
		{
			string sThemeURL =
				this.Page.ClientScript.GetWebResourceUrl(
					this.GetType(), "IxvoTran.UI.WebForms.assets.slideshow.css");

			// The stylesheet link is added only once per page, so several slideshows on one page
			// share a single link. A page without a runat=server head gets no link.
			if (Page.Header == null)
				return;

			List<HtmlLink> links = 
				Page.Header.Controls.OfType<HtmlLink>().Where
					(x => x.Href == sThemeURL).ToList();

			if (links.Count == 0)
			{
				HtmlLink link = new HtmlLink();
				link.Href = sThemeURL;
				link.Attributes.Add("rel", "stylesheet");
				link.Attributes.Add("type", "text/css");

				Page.Header.Controls.Add(link);
			}
		}

		/// <summary>
		/// Renders the control to the specified HTML writer.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter" /> object that receives the control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// In the designer OnPreRender does not run against a real page, so sm is unset and
			// descriptors must not be registered.
			if (!this.DesignMode)
			{
				sm.RegisterScriptDescriptors(this);
				writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingRight, "0px");
			}

			string theme = string.Format("slideshow_{0}", this.Theme.ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Class, theme);

			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());

			base.Render(writer);
		}

		/// <summary>
		/// Renders the control to the specified HTML writer.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter" /> that receives the control content.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{			
            // An empty designer view shows a message in place of the layout; at run time an empty
            // collection still renders the full markup.
            if (DesignMode && (Items.Count == 0)) 
			{
                writer.Write("<div class=\"message_box\">Slideshow with ID \"" + this.ID + "\" does not contain any images</div>");				
				return;
			}

			// Left and Right placements put the thumbnail strip beside the image, so the image
			// area loses ThumbnailsWidth horizontally; Top and Bottom placements take
			// ThumbnailsHeight off the height instead.
			isThumbnailsHorizontal =
                ThumbnailsPlacement == TabAlignment.Left || 
				ThumbnailsPlacement == TabAlignment.Right;
			bool showThumbnails = ThumbnailsPlacement != TabAlignment.None;
			bool positionTitle = TitlePosition != VerticalAlign.NotSet;
			string buttonClassName = isThumbnailsHorizontal ? "slideshow_wrap" : "slideshow_vertical_wrap";

			if (ShowButtons)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "slideshow_prev_arrow " + buttonClassName);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.RenderEndTag();

				writer.AddAttribute(HtmlTextWriterAttribute.Class, "slideshow_next_arrow " + buttonClassName);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.RenderEndTag();
			}

            if (showThumbnails && ((ThumbnailsPlacement == TabAlignment.Top) || 
				(ThumbnailsPlacement == TabAlignment.Left)))
			{
				DrawThumbnail(writer);
			}

			if (isThumbnailsHorizontal)
			{
                // The container is shifted right by the strip width only for Left placement,
                // leaving room for the strip rendered before it.
                if (ThumbnailsPlacement == TabAlignment.Left)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Left, ThumbnailsWidth.ToString());
				// The image area is the control width minus the strip width, always emitted in
				// pixels; with the defaults 400px and 50px this gives 350px. Only the numeric
				// values are subtracted, so a percentage width yields a pixel result.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, new Unit(Width.Value - ThumbnailsWidth.Value, UnitType.Pixel).ToString());
				writer.AddStyleAttribute("height", Height.ToString());
			}
			else
			{
				writer.AddStyleAttribute("width", Width.ToString());
				// With the defaults 300px and 30px the image area height is 270px. When
				// ThumbnailsPlacement is None no strip is rendered, so the full height is kept.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, new Unit(showThumbnails ? Height.Value - ThumbnailsHeight.Value : Height.Value, UnitType.Pixel).ToString());
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "slideshow_container");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

            if (positionTitle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "slideshow_title");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());

                if (TitlePosition == VerticalAlign.Middle)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Top, "50%");
					writer.AddStyleAttribute(HtmlTextWriterStyle.MarginTop, "-20px");
				}

                if (TitlePosition == VerticalAlign.Bottom)
				{
                    // A bottom title is lifted by the strip height when the strip sits below the
                    // image, so the caption is not hidden behind the thumbnails.
                    if (ThumbnailsPlacement == TabAlignment.Bottom)
						writer.AddStyleAttribute("bottom", ThumbnailsHeight.ToString());
					else
                        writer.AddStyleAttribute("bottom", "10px");
				}

                if (isThumbnailsHorizontal)
				{
                    writer.AddStyleAttribute("right", "10px");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, new Unit(Width.Value - ThumbnailsWidth.Value, UnitType.Pixel).ToString());
				}

				writer.RenderBeginTag(HtmlTextWriterTag.P);
				writer.RenderEndTag();
			}

			// The anchor tag is opened before the size styles below are added, so those styles and
			// the src attribute accumulate on the following img tag rather than on the anchor.
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			if (isThumbnailsHorizontal)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, new Unit(Width.Value - ThumbnailsWidth.Value, UnitType.Pixel).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			}
			else
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, new Unit(showThumbnails ? Height.Value - ThumbnailsHeight.Value : Height.Value, UnitType.Pixel).ToString());
			}

			// Only the designer gets a server-side src; at run time the client script fills the
			// image from the serialized items. The thumbnail is preferred over the full image when
			// present.
			if (DesignMode)
			{
				if (Items.Count > 0)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Src,
						string.IsNullOrEmpty(Items[0].ThumbnailUrl) ?
						ResolveClientUrl(Items[0].ImageUrl) :
						ResolveClientUrl(Items[0].ThumbnailUrl));
				}
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "slideshow_img");
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();

			// These two end tags close the anchor and then the slideshow_container div.
			writer.RenderEndTag();
			writer.RenderEndTag();

            if (showThumbnails && ((ThumbnailsPlacement == TabAlignment.Bottom) || 
				(ThumbnailsPlacement == TabAlignment.Right)))
			{
				DrawThumbnail(writer);
			}
		}		

		private void DrawThumbnail(HtmlTextWriter writer)
		{			
			string className = "slideshow_tabstrip ";
			if (isThumbnailsHorizontal)
			{
				className += "slideshow_wrap";
				writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Center");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ThumbnailsWidth.ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
                if (ThumbnailsPlacement == TabAlignment.Right)
					writer.AddStyleAttribute("right", "0px");
			}
			else
			{
				className += "slideshow_vertical_wrap";
			}

			// The placement name is appended directly without a separator, giving classes such as
			// slideshow_wrapleft or slideshow_vertical_wraptop.
			className += ThumbnailsPlacement.ToString().ToLower();
			writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			className = "slideshow_navigation";
			if (isThumbnailsHorizontal)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ThumbnailsWidth.ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());				
			}
			else
			{
                writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		/// <summary>
		/// Adds the specified image to the collection of images, associated with this control.
		/// </summary>
		/// <param name="imageUrl">The URL to the image.</param>
		/// <param name="thumbnailUrl">The URL to the thumbnail.</param>
		/// <param name="navigateUrl">The target URL for the image.</param>
		/// <param name="title">The title of the image.</param>
		/// <param name="value">The value associated with the image.</param>
		public int AddItem(string imageUrl, string thumbnailUrl = "", string navigateUrl = "", string title = "", object value = null)
		{									
			SlideshowItem si = new SlideshowItem();
			si.ImageUrl = imageUrl;
			si.ThumbnailUrl = thumbnailUrl;
			si.NavigateUrl = navigateUrl;
			si.Title = title;
			si.Value = value;
			return Items.Add(si);
		}

		#region IScriptControl Members

		/// <summary>
		/// Gets information about the client script components to be created on the client.
		/// </summary>
		/// <returns>An <see cref="IEnumerable<T>" /> collection of <see cref="ScriptDescriptor" /> objects.</returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// The client type name here must match the type defined in slideshow.js, which is
			// listed last among the script references so its common dependencies load first.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.Slideshow", this.ClientID);

			// serialize complex properties
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.RegisterConverters(
			  new JavaScriptConverter[] { new SlideshowItemConverter() });

			if (!string.IsNullOrEmpty(this.ControlLoadedScript))
			{
				descriptor.AddEvent("controlLoaded", this.ControlLoadedScript);
			}
			if (!string.IsNullOrEmpty(this.ItemClickedScript))
			{
				descriptor.AddEvent("click", this.ItemClickedScript);
			}
			if (!string.IsNullOrEmpty(this.SelectedIndexChangedScript))
			{
				descriptor.AddEvent("selectedIndexChanged", this.SelectedIndexChangedScript);
			}

			descriptor.AddProperty("width", this.Width.Value);
			descriptor.AddProperty("height", this.Height.Value);

			descriptor.AddProperty("enabled", this.Enabled);
			descriptor.AddProperty("autoPostBack", this.AutoPostBack);
			descriptor.AddProperty("autoStart", this.AutoStart);
			descriptor.AddProperty("autoReverse", this.AutoReverse);
			// Items are passed as a JSON string produced with SlideshowItemConverter, not as a
			// nested object, so the client script has to parse the string itself.
			descriptor.AddProperty("items", serializer.Serialize(Items));
			descriptor.AddProperty("selectedIndex", this.SelectedIndex);

			descriptor.AddProperty("thumbnailsAlignment", this.ThumbnailsPlacement);
			// The client property names "thumbnailsWitdh" and "tranisitionInterval" are spelled
			// exactly as the client script expects them; renaming either side alone breaks the
			// binding.
			descriptor.AddProperty("thumbnailsWitdh", this.ThumbnailsWidth.Value);
			descriptor.AddProperty("thumbnailsHeight", this.ThumbnailsHeight.Value);
			descriptor.AddProperty("displayButtons", this.ShowButtons);
			descriptor.AddProperty("displayTitle", TitlePosition != VerticalAlign.NotSet);
			descriptor.AddProperty("switchInterval", SlideshowSpeed);
			descriptor.AddProperty("tranisitionInterval", TransitionSpeed);

			return new ScriptDescriptor[] { descriptor };
		}

		/// <summary>
		/// Gets the script libraries that a server control requires for the client script.
		/// </summary>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{					
			return new List<ScriptReference>
			{
				new ScriptReference("IxvoTran.UI.WebForms.assets.common.utils.js", 
					this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.assets.common.datamodel.js",
					this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.assets.common.events.js",
					this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.assets.common.control.js",
					this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.assets.common.validations.js",
					this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.assets.common.graphics.js",
					this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.assets.slideshow.js",
					this.GetType().Assembly.FullName)
			};
		}

		#endregion

		/// <summary>
		/// Writes the XML representation of this object to the file with the specified file name.
		/// </summary>
		/// <param name="fileName">The name of the file to be written.</param>
		/// <param name="includeUnalteredProperties">True if properties with default values
		/// are to be included.</param>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document, includeUnalteredProperties);
			document.Save(fileName);
		}

		/// <summary>
		/// Writes the XML representation of this object to an XML document.
		/// </summary>
		/// <param name="document">The <see cref="XmlDocument" /> to write the object to.</param>
		/// <param name="includeUnalteredProperties">True if properties with default values
		/// are to be included.</param>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
		{
            // Documents are always written in the latest format; the format attribute is read back
            // in LoadFromXml to build the matching persist context.
            int format = XmlPersistContext.LatestFormat;

            XmlElement slideshowElement = document.CreateElement("slideshow");
			slideshowElement.SetAttribute("format", format.ToString());

            // When the document already has a root, the slideshow element is nested under it, so a
            // slideshow can be saved into a larger document. LoadFromXml accepts either layout.
            if (document.DocumentElement != null)
            {
                document.DocumentElement.AppendChild(slideshowElement);
            }
            else
            {
                XmlNode node = document.AppendChild(slideshowElement);
            }

            XmlPersistContext context = new XmlPersistContext(this, document, format);
			context.IncludeUnalteredProperties = includeUnalteredProperties;
			
			XmlElement itemsElement = context.AddChildElement("items", slideshowElement, "");
			foreach (SlideshowItem item in Items)
			{
				XmlElement itemElement = document.CreateElement("item");
				XmlNode appended = itemsElement.AppendChild(itemElement);
				item.SaveToXml(document, itemElement, context);
			}

			// Settings go into a separate "moreProperties" child, which LoadProperties requires to
			// be present.
			SaveProperties("moreProperties", slideshowElement, context);
		}

        /// <summary>
        /// Reads the slideshow properties from the XML representation, stored in the file with the specified
        /// file name.
        /// </summary>
        /// <param name="fileName">The name of the file to be read.</param>
        /// <param name="loadProperties">True if these properties are to be loaded.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            LoadFromXml(document, loadProperties);
        }
        
        /// <summary>
		/// Load the slideshow by parsing the provided XML document.
		/// </summary>
		/// <param name="document">The XML document to be read.</param>
        /// <param name="loadProperties">True if these properties are to be loaded.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement mainElement;
			// The slideshow element is either the document root or a direct child of the root,
			// matching the two layouts SaveToXml produces. Anything else leaves mainElement null
			// and fails on the next line.
			if (document.DocumentElement.Name == "slideshow")
				mainElement = document["slideshow"];
			else
				mainElement = document.DocumentElement["slideshow"];

			// The format attribute is parsed outside the try block, so a malformed document at
			// this point raises neither BeginLoad nor EndLoad.
			int format = ValueConverter.ParseInt32(
				mainElement.GetAttribute("format"));
			XmlPersistContext context = new XmlPersistContext(this, document, format);

			try
			{
				OnBeginLoad(EventArgs.Empty);

				// Items are cleared before reading. On any failure the catch clears them again, so
				// a failed load leaves an empty collection rather than a partial one. EndLoad is
				// raised in either case.
				Items.Clear();
				// When loadProperties is false, only the items are replaced and the current
				// settings are kept.
				if (loadProperties)
                    LoadProperties("moreProperties", mainElement, context);

                foreach (XmlElement childElement in mainElement.SelectNodes("items/item"))
                {
					SlideshowItem item = new SlideshowItem();
					item.LoadFromXml(childElement, context);
					int index = Items.Add(item);
				}

				CreateChildControls();
			}
			catch (System.Exception x)
			{
				Items.Clear();
				// Rethrowing with "throw x" resets the stack trace to this line.
				throw x;
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

        internal void SaveProperties(string name, XmlElement parentElement, XmlPersistContext context)
        {
            XmlElement moreElement = context.AddChildElement(name, parentElement, "");

            bool full = context.IncludeUnalteredProperties;

            // Each setting is written only when full output is requested or it differs from its
            // default. The defaults here must stay equal to the property getters and to the
            // fallbacks in LoadProperties, otherwise a value left out on save would load back
            // differently.
            if (full || Theme != ThemeType.Standard)
                context.WriteEnum(Theme, "Theme", moreElement);

            if (full || Width != Unit.Pixel(400))
                context.WriteUnit(Width, "width", moreElement);
            if (full || Height != Unit.Pixel(300))
                context.WriteUnit(Height, "height", moreElement);

            if (full || !string.IsNullOrEmpty(CssClass))
                context.WriteString(CssClass, "cssClass", moreElement);

            if (full || ThumbnailsWidth != Unit.Pixel(50))
                context.WriteUnit(ThumbnailsWidth, "ThumbnailsWidth", moreElement);
            if (full || ThumbnailsHeight != Unit.Pixel(30))
                context.WriteUnit(ThumbnailsHeight, "ThumbnailsHeight", moreElement);

            if (full || AutoPostBack)
                context.WriteBool(AutoPostBack, "AutoPostBack", moreElement);
            if (full || AutoReverse)
                context.WriteBool(AutoReverse, "AutoReverse", moreElement);
            if (full || AutoStart)
                context.WriteBool(AutoStart, "AutoStart", moreElement);

            if (full || ShowButtons)
                context.WriteBool(ShowButtons, "ShowButtons", moreElement);
            if (full || SlideshowSpeed != 3000)
                context.WriteInt(SlideshowSpeed, "SlideshowSpeed", moreElement);
            if (full || TransitionSpeed != 500)
                context.WriteInt(TransitionSpeed, "TransitionSpeed", moreElement);
            if (full || SelectedIndex != 0)
                context.WriteInt(SelectedIndex, "SelectedIndex", moreElement);

            if (full || ThumbnailsPlacement != TabAlignment.Top)
                context.WriteEnum(ThumbnailsPlacement, "ThumbnailsPlacement", moreElement);
            if (full || TitlePosition != VerticalAlign.NotSet)
                context.WriteEnum(TitlePosition, "TitlePosition", moreElement);
        }

        internal void LoadProperties(string name, XmlElement parentElement, XmlPersistContext context)
        {
            // A missing properties element throws even when the items are present, so every
            // document this method reads must come from SaveProperties.
            XmlElement moreElement = parentElement.SelectSingleNode(name) as XmlElement;
            if (moreElement == null)
                throw new FileLoadException("Unable to find properties element");

            // Absent values fall back to the same defaults that SaveProperties uses when deciding
            // to omit them. A Theme of Inherit is stored as Standard by the setter.
            Theme = (ThemeType)context.ReadEnum("Theme", moreElement, ThemeType.Standard);

            Width = context.ReadUnit("width", moreElement, Unit.Pixel(400));
            Height = context.ReadUnit("height", moreElement, Unit.Pixel(300));

            CssClass = context.ReadString("cssClass", moreElement, "");

            ThumbnailsWidth = context.ReadUnit("ThumbnailsWidth", moreElement, Unit.Pixel(50));
            ThumbnailsHeight = context.ReadUnit("ThumbnailsHeight", moreElement, Unit.Pixel(30));

            AutoPostBack = context.ReadBool("AutoPostBack", moreElement, false);
            AutoReverse = context.ReadBool("AutoReverse", moreElement, false);
            AutoStart = context.ReadBool("AutoStart", moreElement, false);

            ShowButtons = context.ReadBool("ShowButtons", moreElement, false);
            SlideshowSpeed = context.ReadInt("SlideshowSpeed", moreElement, 3000);
            TransitionSpeed = context.ReadInt("TransitionSpeed", moreElement, 500);
            SelectedIndex = context.ReadInt("SelectedIndex", moreElement, 0);

            ThumbnailsPlacement = (TabAlignment)context.ReadEnum(
				"ThumbnailsPlacement", moreElement, TabAlignment.Top);
            TitlePosition = (VerticalAlign)context.ReadEnum(
				"TitlePosition", moreElement, VerticalAlign.NotSet);
        }

        #region IPostBackDataHandler Members

		/// <summary>
		/// Processes postback data for the control.
		/// </summary>
		/// <param name="postDataKey">An identifier that can be used to locate the original posted data.</param>
		/// <param name="postCollection">The <see cref="NameValueCollection" /> containing posted data for this control.</param>
		/// <returns>true if the control should raise the Click event as a result of posted data; otherwise, false.</returns>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool clicked = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            // The posted JSON comes from serializeItemState in the submit script. A missing or
            // empty field leaves all properties unchanged and reports no click.
            string data = postCollection[HiddenFieldName];

            if (!string.IsNullOrEmpty(data))
            {
                JavaScriptSerializer serializer =
                    new JavaScriptSerializer();
                Dictionary<string, object> state =
                    serializer.Deserialize<Dictionary<string, object>>(data);

                // The keys enabled, autoPostBack, autoStart, autoReverse, selectedIndex and items
                // must all be present; a missing key throws KeyNotFoundException, and a
                // non-boolean value throws on the cast.
                Enabled = (bool)state["enabled"];
                AutoPostBack = (bool)state["autoPostBack"];
                AutoStart = (bool)state["autoStart"];
                AutoReverse = (bool)state["autoReverse"];
                // The index is round-tripped through a string because the serializer may return a
                // numeric type other than int.
                SelectedIndex = int.Parse(state["selectedIndex"].ToString());

				// Restore items from the array list
				ArrayList itemsData = (ArrayList)state["items"];
                for (int i = 0, count = itemsData.Count; i < count; i++)
                {
                    // Only the presence of a "click" key on any item counts; its value is not
                    // read. A true result makes ASP.NET call RaisePostDataChangedEvent, which
                    // raises Click once per postback no matter how many items carry the key.
                    if ((itemsData[i] as IDictionary<string, object>).Keys.Contains("click"))
                        clicked = true;
                }
            }

            return clicked;
        }

		/// <summary>
		/// Processes a posted value of any kind.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
        {            
            OnClick(new EventArgs());
        }

		#endregion

		/// <summary>
		/// Saves control state for those controls that do not retain state by default.
		/// </summary>
		/// <returns>The current value of the <see cref="Slideshow"/> object if control state exists; otherwise, null.</returns>
		protected override object SaveViewState()
		{
			// Slot 0 holds the base view state and slot 1 holds the items' state; LoadViewState
			// reads the slots in the same order.
			object[] state = new object[2];

			state[0] = base.SaveViewState();
			state[1] = (Items != null) ? ((IStateManager)Items).SaveViewState() : null;

			return state;
		}

		/// <summary>
		/// Restores control-state information from a previous request that was saved with the SaveControlState method.
		/// </summary>
		/// <param name="savedState">An object that represents the control state to be restored.</param>
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				object[] state = (object[])savedState;

				base.LoadViewState(state[0]);
				if (state[1] != null)
				{
					((IStateManager)Items).LoadViewState(state[1]);
				}
			}
		}

		/// <summary>
		/// Marks the starting point at which to track changes to the control's view state.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (Items != null)
			{
				((IStateManager)Items).TrackViewState();
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="SlideshowItem"/> objects associated with this control.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(" IxvoTran.UI.WebForms.Design.SlideshowItemsEditor", typeof(UITypeEditor))]
		[Description("The collection of items, associated with this control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SlideshowItemCollection Items
		{
			get
			{
				if (items == null)
				{
					items = new SlideshowItemCollection();
					// A collection created after tracking has begun must start tracking at once,
					// or changes made in this request would not be saved in view state.
					if (IsTrackingViewState)
					{
						((IStateManager)items).TrackViewState();
					}
				}

				return items;
			}
		}

		/// <summary>
		/// Gets or sets the list of images to load in the control.
		/// </summary>
		/// <value>The image source.</value>                
		[Description("The list of images to load in the control.")]
		public List<string> ImageSource
		{
			get
			{
				return imageSource;
			}
			set
			{
				imageSource = value;
				// Setting the list appends one item per URL to the existing items without clearing
				// them, so assigning the same list twice duplicates items. Assigning null throws
				// here.
				foreach (string imageUrl in imageSource)
				{
					int addedItem = AddItem(imageUrl);
				}
			}
		}

        /// <summary>
        /// Gets or sets the index of the currently selected image.
        /// </summary>
        /// <value>The index of the selected image.</value>
        [DefaultValue(0)]
        [Description("The index of the currently selected image.")]
        public int SelectedIndex
        {
            get
            {
                if (this.ViewState["SelectedIndex"] == null)
                    return 0;
                return (int)this.ViewState["SelectedIndex"];
            }
            set
            {
                this.ViewState["SelectedIndex"] = value;
            }
        }

        /// <summary>
		/// Gets or sets the width of the control.
		/// </summary>
		/// <value>The width of the control.</value>
		[DefaultValue(typeof(Unit), "400px")]
		[Description("The width of the control.")]
		[Category("Layout")]
		public override Unit Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

        /// <summary>
		/// Gets or sets the height of the control.
		/// </summary>		
		[DefaultValue(typeof(Unit), "300px")]
		[Category("Layout")]
		[Description("The height of the control.")]
		public override Unit Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}      

        /// <summary>
        /// Gets or sets a value indicating whether to post back to the server automatically.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [Description("Automatically posts back to the server.")]
        public bool AutoPostBack
        {
            get
            {
                if (this.ViewState["AutoPostBack"] == null)
                    return false;
                return (bool)this.ViewState["AutoPostBack"];
            }
            set
            {
                this.ViewState["AutoPostBack"] = value;
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether the control should automatically start the slideshow.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[NotifyParentProperty(true)]
		[Description("true if the control should automatically start the slideshow when loaded, otherwise false.")]
		public bool AutoStart
		{
			get
			{
				if (this.ViewState["AutoStart"] == null)
					return false;
				return (bool)this.ViewState["AutoStart"];
			}
			set
			{
				this.ViewState["AutoStart"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should automatically replay the slideshow.
		/// </summary>
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Category("Behavior")]
		[Description("true if the control should automatically replay the slideshow, otherwise false.")]
		public bool AutoReverse
		{
			get
			{
				if (this.ViewState["AutoReverse"] == null)
					return false;
				return (bool)this.ViewState["AutoReverse"];
			}
			set
			{
				this.ViewState["AutoReverse"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display navigation buttons.
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Indicates whether the control should display navigation buttons.")]
		public bool ShowButtons
		{
			get				
			{
				if (this.ViewState["ShowButtons"] == null)
					return false;
				return (bool)this.ViewState["ShowButtons"];
			}
			set
			{
				this.ViewState["ShowButtons"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the thumbnails.
		/// </summary>
		[DefaultValue(typeof(Unit), "30")]
		[Category("Appearance")]
		[Description("The height of the thumbnails.")]
		[NotifyParentProperty(true)]
		public Unit ThumbnailsHeight
		{
			get
			{
				if (this.ViewState["ThumbnailsHeight"] == null)
					return new Unit(30d, UnitType.Pixel);
				return (Unit)this.ViewState["ThumbnailsHeight"];
			}
			set
			{
				this.ViewState["ThumbnailsHeight"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the thumbnails.
		/// </summary>
		[DefaultValue(typeof(Unit), "50")]
		[Category("Appearance")]
		[Description("The width of the thumbnails.")]
		[NotifyParentProperty(true)]
		public Unit ThumbnailsWidth
		{
			get
			{				
				if (this.ViewState["ThumbnailsWidth"] == null)
					return new Unit(50d, UnitType.Pixel);
				return (Unit)this.ViewState["ThumbnailsWidth"];
			}
			set
			{
				this.ViewState["ThumbnailsWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the thumbnails.
		/// </summary>
		[DefaultValue(typeof(TabAlignment), "Top")]
		[Category("Appearance")]
		[Description("The alignment of the thumbnails.")]
		[NotifyParentProperty(true)]
		public TabAlignment ThumbnailsPlacement
		{
			get
			{
				if (this.ViewState["ThumbnailsPlacement"] == null)
					return TabAlignment.Top;
				return (TabAlignment)this.ViewState["ThumbnailsPlacement"];
			}
			set
			{
				this.ViewState["ThumbnailsPlacement"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the title.
		/// </summary>
		[DefaultValue(typeof(VerticalAlign), "NotSet")]
		[Category("Appearance")]
		[Description("The alignment of the image title.")]
		[NotifyParentProperty(true)]
		public VerticalAlign TitlePosition
		{
			get
			{
				if (this.ViewState["TitlePosition"] == null)
					return VerticalAlign.NotSet;
				return (VerticalAlign)this.ViewState["TitlePosition"];
			}
			set
			{
				this.ViewState["TitlePosition"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the theme of the control.
		/// </summary>                
		[Category("Appearance")]
		[Description("The theme applied to the control.")]
		[DefaultValue(ThemeType.Standard)]
		public ThemeType Theme
		{
			get
			{
				if (this.ViewState["Theme"] == null)
					return ThemeType.Standard;
				return (ThemeType)this.ViewState["Theme"];
			}
			set
			{
				// The Inherit isn't implemented here, so treat it as Standard.
				if (value == ThemeType.Inherit)
				{
					this.ViewState["Theme"] = ThemeType.Standard;
					isThemed = false;
				}
				else
				{
					this.ViewState["Theme"] = value;
					isThemed = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the speed of switching images in milliseconds.
		/// </summary>
		[DefaultValue(3000)]
		[Category("Behavior")]
		[Description("The slideshow speed in milliseconds.")]
		public int SlideshowSpeed
		{
			get
			{
                if (this.ViewState["SlideshowSpeed"] == null)
					return 3000;
				return (int)this.ViewState["SlideshowSpeed"];
			}
			set
			{
				this.ViewState["SlideshowSpeed"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed of the image transition in milliseconds..
		/// </summary>
		[DefaultValue(500)]
		[Category("Behavior")]
		[Description("The image transition speed in milliseconds.")]
		public int TransitionSpeed
		{
			get
			{
				if (this.ViewState["TransitionSpeed"] == null)
					return 500;
				return (int)this.ViewState["TransitionSpeed"];
			}
			set
			{
				this.ViewState["TransitionSpeed"] = value;
			}
		}

		bool IHostControl.HasChildren
		{
			get
			{
				return Items != null && Items.Count > 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is themed.
		/// </summary>
		/// <value>
		/// true if this instance is themed; otherwise, false.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get { return isThemed; }
		}

		/// <summary>
		/// Gets or sets the license key.
		/// </summary>
		[DefaultValue("")]
        [Description("The license key of the control.")]
        public string LicenseKey
		{
			get	{ return this.licenseKey; }
			set
			{
				// A key is registered with the license manager only when it changes, so setting
				// the same value again does nothing.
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
				return IxvoTran.Licensing.LicenseManager.CheckLicense(
					((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(ReleaseDateAttribute), false)[0]).ToDateTime(), new string[] { "demo-host.example", "localhost" })
					== KeyValidity.Valid;
			}
		}

		internal string HiddenFieldName
		{
			get
			{
				// The ClientID is embedded in the name, so each slideshow on a page posts its
				// state under its own field.
				return "ixvotran_slideshow_" + this.ClientID + "_Data";
			}
		}

        /// <summary>   
        /// Gets or sets a value indicating how the control sets certain client properties.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // The mode is stored on ClientManager rather than on this instance, so setting it
            // affects every control that reads ClientManager.ClientScriptMode.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

		/// <summary>
		/// Raised when the user clicks on the image.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when an item's image is clicked.")]
		public event EventHandler<EventArgs> Click
		{
			add { click += value; }
			remove { click -= value; }
		}

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">The EventArgs that contains event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
			if (click != null)
				click(this, e);
		}

		/// <summary>
		/// Raised when the component starts loading data from a file or memory stream.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the component starts loading data from a file or memory stream.")]
		public event EventHandler BeginLoad
		{
			add { beginLoad += value; }
			remove { beginLoad -= value; }
		}

		/// <summary>
		/// Raises the BeginLoad event.
		/// </summary>
		/// <param name="e">The EventArgs that contains event data.</param>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			if (beginLoad != null)
				beginLoad(this, e);
		}

		/// <summary>
		/// Raised when the component ends loading data from a file or memory stream.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the component ends loading data from a file or memory stream.")]
		public event EventHandler EndLoad
		{
			add { endLoad += value; }
			remove { endLoad -= value; }
		}

		/// <summary>
		/// Raises the EndLoad event.
		/// </summary>
		/// <param name="e">The EventArgs that contains event data.</param>
		protected virtual void OnEndLoad(EventArgs e)
		{
			if (endLoad != null)
				endLoad(this, e);
		}

        /// <summary>
        /// Raised when serializing the object to XML, to enable serialization of unknown tag value,
        /// when a custom serialization strategy is used (or no strategy is applied).
        /// </summary>
        [Category("Misc")]
        [Description("Raised during XML serialization to enable users to perform custom serialization of the tag values of items.")]
		public event EventHandler<SerializeTagEventArgs> SerializeTag
        {
            add { serializeTag += value; }
            remove { serializeTag -= value; }
        }

        /// <summary>
        /// Returns true when a handler reports that it serialized the tag, so the caller can skip
        /// its own handling.
        /// </summary>
        internal bool FireSerializeTag(object o, object tag, XmlElement el, XmlPersistContext context)
        {
            SerializeTagEventArgs args = new SerializeTagEventArgs(o, tag, el, context);
            OnSerializeTag(args);
            return args.Handled;
        }
        
		/// <summary>
		/// Raises the SerializeTag event.
		/// </summary>
		/// <param name="e">The <see cref="SerializeTagEventArgs"/> instance containing the event data.</param>
		public virtual void OnSerializeTag(SerializeTagEventArgs e)
        {
            if (serializeTag != null)
                serializeTag(this, e);
        }

        /// <summary>
        /// Raised when deserializing the object from XML, to enable deserialization of tag values,
        /// which cannot be deserialized otherwise.
        /// </summary>
        [Category("Misc")]
        [Description("Raised during XML deserialization to enable users to perform custom deserialization of the tag values of items.")]
		public event EventHandler<SerializeTagEventArgs> DeserializeTag
        {
            add { deserializeTag += value; }
            remove { deserializeTag -= value; }
        }

        /// <summary>
        /// A handler may replace the tag through args.Tag; the new value is copied back to the
        /// caller through the ref parameter.
        /// </summary>
        internal bool FireDeserializeTag(object o, ref object tag, XmlElement el, XmlPersistContext context)
        {
            SerializeTagEventArgs args = new SerializeTagEventArgs(o, tag, el, context);
            OnDeserializeTag(args);
            tag = args.Tag;
            return args.Handled;
        }

		/// <summary>
		/// Raises the DeserializeTag event.
		/// </summary>
		/// <param name="e">The <see cref="SerializeTagEventArgs"/> instance containing the event data.</param>
		public virtual void OnDeserializeTag(SerializeTagEventArgs e)
        {
            if (deserializeTag != null)
                deserializeTag(this, e);
        }

		/// <summary>
		/// Gets or sets the client-script method to invoke when the control is loaded.
		/// </summary>
		/// <value>The name of a JavaScript function to call when the control is loaded.</value>        
		[Category("Client events")]
		[DefaultValue("")]
		[Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the client-script method to invoke when one of the items has been clicked.
		/// </summary>
		/// <value>The name of a JavaScript function to call when an item is clicked.</value>
		[Category("Client events")]
		[DefaultValue("")]
		[Description("The name of a JavaScript function that is invoked when a slideshow image is clicked.")]
		public string ItemClickedScript
		{
			get { return itemClickedScript; }
			set { itemClickedScript = value; }
		}

		/// <summary>
		/// Gets or sets the JavaScript to invoke client-side when the slideshow selected index has changed.
		/// </summary>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the selected image index has changed.")]
		[DefaultValue("")]
		public string SelectedIndexChangedScript
		{
			get { return selectedIndexChangedScript; }
			set { selectedIndexChangedScript = value; }
		}		
	}
}
