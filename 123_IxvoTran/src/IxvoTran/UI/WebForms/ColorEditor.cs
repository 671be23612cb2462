using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Reflection;
using IxvoTran.Licensing;
using System.Collections.Generic;
using System.Web;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Xml;
using IxvoTran.UI.WebForms.Design;
using IxvoTran.Common.WebForms;
using System.Linq;
using App.About;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// An ASP.NET composite control for selecting a color value.
	/// </summary>
	[Designer(typeof(ColorEditorDesigner))]
	public class ColorEditor : CompositeControl, IScriptControl, IPostBackDataHandler, IThemable
	{
		#region Life cycle

		public ColorEditor()
			: base()
		{
            this.PaletteMode = IxvoTran.UI.WebForms.PaletteMode.HSV;
		}

        internal static string clientResourceText = @"This {0} evaluation version has expired. Please visit us at http://www.ixvotran.eu to obtain the latest fully functional version.";

		#endregion

		#region Child controls

		/// <summary>
		/// Only one palette exists at a time, and it is chosen by PaletteMode. Only the RGB palette
		/// is configured with the control's Width.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clearing prevents duplicate palettes when this runs again, as Render does in design
			// mode.
			this.Controls.Clear();
            if (PaletteMode == PaletteMode.RGB)
            {
                palette = new RgbPalette();
                palette.Configure(true, this.Width);
            }
            else if (PaletteMode == PaletteMode.HSV)
            {
                 palette = new HsvPalette();
            }
            else if (PaletteMode == PaletteMode.HSB)
            {
                 palette = new HsbPalette();
            }
   
			this.Controls.Add(palette);
            
		}
		
		#endregion

		#region Client report

		/// <summary>
		/// Registers the client scripts, the hidden state field and the submit hook. Running this
		/// before base.OnPreRender keeps the stylesheet link in the header before it is rendered.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
            // register the required scripts with the client manager of the page 
            ClientManager cm = new ClientManager();
            bool scriptsAdded = cm.AddScriptsToPage(Page);

            sm = ScriptManager.GetCurrent(Page);
            // GetCurrent returns null when the page has no ScriptManager. The control's client
            // half cannot work without one, so this fails early.
            if (sm == null)
                throw new HttpException("ScriptManager required.");

            // Register the control as script control with the ScriptManager
            sm.RegisterScriptControl(this);

            CheckCssReference();
            base.OnPreRender(e);

			// create and initialize a hidden input that would be used
			// to submit the properties of the palette

			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");

			// request a post back to be caused when the control is rendered
			// on the client. Usually, postback only occurs when the rendered
			// control is a submit button, but this call may cause post back
			// on the client even if the rendered control is not such
			Page.RegisterRequiresPostBack(this);

			// prepare the submit statement that calls the client control
            string script = "var sm = Sys.WebForms.PageRequestManager.getInstance(); if (sm.get_isInAsyncPostBack()==false) {";
            script += "return Get_" + ClientID + "().OnPageSubmit();";
            script += "} return false; ";

			// The key includes ClientID so each editor on the page registers its own submit
			// statement.
			Page.ClientScript.RegisterOnSubmitStatement(GetType(), ClientID + "_OnSubmitStatement", script);
		}

        /// <summary>
        /// Adds the embedded stylesheet to the page header once, even when several editors are on
        /// the page, because they all resolve to the same resource URL.
        /// </summary>
        private void CheckCssReference()
		{
			// we need path to the referenced resource -->
			string cssFilePath = Page.ClientScript.GetWebResourceUrl(
				this.GetType(), "IxvoTran.UI.WebForms.Client.ColorEditor.css");
				
			// get all link controls in the header and select only the ColorEditor since
			// this will be the only one with the specified href
			if (Page.Header == null)
				return;
			List<HtmlLink> linkedControls = Page.Header.Controls.OfType<HtmlLink>().Where(pr => pr.Href == cssFilePath).ToList();

			// reference only when page doesn't include one
			if (linkedControls.Count == 0)
			{
				HtmlLink link = new HtmlLink();
				link.Href = cssFilePath;
				link.Attributes.Add("rel", "stylesheet");
				link.Attributes.Add("type", "text/css");

				// add the generated link controls to the header of the page
				Page.Header.Controls.Add(link);
			}
		}
		#endregion

		#region Control rendering methods

		protected override void Render(HtmlTextWriter writer)
		{
			// At design time OnPreRender does not run, so the stylesheet link and the child
			// palette are produced here instead.
			if (DesignMode)
			{
				// the designer component doesn't do this for us
				string cssFilePath = Page.ClientScript.GetWebResourceUrl(
					this.GetType(), "IxvoTran.UI.WebForms.Client.ColorEditor.css");

				writer.Write( 
					"<link href=\"" + cssFilePath + 
					"\" type=\"text/css\" rel=\"stylesheet\" />");
				CreateChildControls();
			}
			else
				writer.AddStyleAttribute("font-family", "Verdana, Sans-Serif");

			// we render width here because the control's dimension
			// shouldn't be changed during client processing
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, 
				(Width.IsEmpty ? (PaletteMode == PaletteMode.HSB ? "224px" : "210px") : Width.ToString()));

            // compose the class value according to the selected theme
            string cls = string.Format("{0}ColorEditorStyleTheme", Theme);

            // store it as class, so designers can lookup it
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cls);

			base.Render(writer);

            // Script descriptors are registered during Render, as ScriptManager requires. sm is
            // only assigned in OnPreRender, which does not run at design time.
            if (!DesignMode)
                sm.RegisterScriptDescriptors(this);
		}


        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderApply(writer);
            //draw the palette
            palette.RenderControl(writer);
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        private void RenderApply(HtmlTextWriter writer)
        {
            // draw the "link"
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ColorEditor_selectedColor");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ColorEditor_colorRect");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ColorEditor_selectedColorText");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "textbox");
            writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, "7");
            // Shows the current color as "#RRGGBB", which is always exactly 7 characters, matching
            // the maxlength.
            writer.AddAttribute(HtmlTextWriterAttribute.Value, GetHex(SelectedColor));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            string cls = "ColorEditor_applyLink";
            // The apply link is always rendered so the client can show it later. Hiding it is only
            // done through a CSS class.
            if (!ShowButton)
                cls += " ColorEditor_buttonHidden";
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cls);
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write("Apply");
            writer.RenderEndTag();

            writer.RenderEndTag();
        }

        private string GetHex(Color c)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }

        /// <summary>
        /// Parses a hex color from the end of the string backwards, two digits at a time, so that
        /// missing leading digits count as zero. For example, "#FF8000" becomes "FF8000", then
        /// "00", "80" and "FF" are read in turn, giving Color.FromArgb(255, 128, 0).
        /// </summary>
        private Color GetColor(string text)
        {
            // Accepts 3 to 7 characters before the "#" is removed. Null or out-of-range input
            // throws here instead of failing later in Substring.
            if (text == null || text.Length < 3 || text.Length > 7)
                throw new Exception("The string is not a color.");
            text = text.Replace("#", "");
            int B, G, R;
            int length = 2;
            // Takes the last two hex digits. These become the third argument of FromArgb, which is
            // the blue channel.
            R = int.Parse(text.Substring(text.Length - length), System.Globalization.NumberStyles.AllowHexSpecifier);
            text = text.Substring(0, text.Length - length);
            // When only one digit is left (for example "F80" leaves "F"), that single digit is
            // read as the middle channel and the first channel stays 0.
            length = text.Length == 1 ? 1 : 2;
            string last = text.Substring(text.Length - length);
            text = text.Substring(0, text.Length - length);
            G = int.Parse(last, System.Globalization.NumberStyles.AllowHexSpecifier);
            // Nothing is left for a four-character value such as "8000", so the leading channel
            // becomes 0.
            if (text.Length == 0)
                B = 0;
            else
                B = int.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier);

            // The parsed values are passed in the order they appear in the text, so the first pair
            // of digits becomes red. Any value above 255 makes FromArgb throw.
            return Color.FromArgb(B,G,R);
        }

        /// <summary>
        /// Needed for the client, because of the different enumartion types in JS and C#
        /// </summary>
        private string PaletteType
        {
            get {
                if (palette is HsbPalette)
                    return "hsb";
                if (palette is HsvPalette)
                    return "hsv";
                return "rgb";
            }

        }
        #endregion

        #region IScriptControl Members

        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // The client type name and the property keys below must match what ColorEditor.js
            // expects.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor(
                "IxvoTran.Calendar.ColorEditor", this.ClientID);

            // Client handlers are only attached when a function name has been set.
            if (!string.IsNullOrEmpty(ControlSubmitScript)) { descriptor.AddEvent("scHandler", ControlSubmitScript); }
            if (!string.IsNullOrEmpty(ColorChangedScript)) { descriptor.AddEvent("onchange", ColorChangedScript); }
            if (!string.IsNullOrEmpty(ControlLoadedScript)) { descriptor.AddEvent("load", ControlLoadedScript); }
            
           descriptor.AddProperty(AutoPostBackClientKey, AutoPostBack);
           descriptor.AddProperty(EnabledClientKey, Enabled);
           descriptor.AddProperty(ShowButtonClientKey, ShowButton);
           descriptor.AddProperty(PaletteTypeClientKey, PaletteType);
           descriptor.AddProperty(SelectedColorClientKey, string.Format("#{0:X2}{1:X2}{2:X2}", SelectedColor.R, SelectedColor.G, SelectedColor.B));

            return new ScriptDescriptor[] { descriptor };
        }

        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            // Scripts are loaded in this order, and ColorEditor.js is last so the scripts listed
            // before it are already loaded.
            return new List<ScriptReference> {
				new ScriptReference("IxvoTran.UI.WebForms.Client.ord.js", 
					this.GetType().Assembly.FullName),
            				new ScriptReference("IxvoTran.UI.WebForms.Client.cal.js",
					this.GetType().Assembly.FullName),
            				new ScriptReference("IxvoTran.UI.WebForms.Client.ae.js",
					this.GetType().Assembly.FullName),
            				new ScriptReference("IxvoTran.UI.WebForms.Client.js.js",
					this.GetType().Assembly.FullName),
            				new ScriptReference("IxvoTran.UI.WebForms.Client.xhr.js",
					this.GetType().Assembly.FullName),
            				new ScriptReference("IxvoTran.UI.WebForms.Client.main.js",
					this.GetType().Assembly.FullName),

            new ScriptReference("IxvoTran.UI.WebForms.Client.ColorEditor.js", 
					this.GetType().Assembly.FullName)
			            };
        }
        #endregion

        #region IPostBackDataHandler Members

        /// <summary>
        /// Reads the JSON state that the client script writes into the hidden field on submit.
        /// Returning true makes the page call RaisePostDataChangedEvent later in the life cycle.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Retrieve the properties from the hidden input,
            // which was populated on the client.
            bool changed = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            string val = postCollection[HiddenFieldName];

            // An empty field means the client did not submit state, so the current view state
            // values are kept and no change is reported.
            if (!string.IsNullOrEmpty(val))
            {
                // Deserialize the value from JSON format
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // JavaScriptSerializer rejects deeper nesting than its RecursionLimit, so this
                // keeps the limit at the default of 100.
                serializer.RecursionLimit = 100;
                Dictionary<string, object> d = serializer.Deserialize<Dictionary<string, object>>(val);

                Dictionary<string, object> htProps = (Dictionary<string, object>)d;
                // These keys must match the names the client script uses. A missing key throws
                // KeyNotFoundException, and a non-boolean value throws InvalidCastException.
                Enabled = (bool)htProps[EnabledClientKey];
                AutoPostBack = (bool)htProps[AutoPostBackClientKey];
                ShowButton = (bool)htProps[ShowButtonClientKey];

                // The client sends the color as "#RRGGBB", which is the same format
                // GetScriptDescriptors produces.
                Color col = GetColor(htProps[SelectedColorClientKey].ToString());
                if (col != SelectedColor)
                {
                    // Stores the old and new colors so the change event can report both after all
                    // post data has been loaded.
                    colorChanged = new Pair(SelectedColor, col);
                    SelectedColor = col;
                    changed = true;
                }
            }

            return changed;
        }

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			// colorChanged is only set when LoadPostData saw a different color, so the event never
			// fires for an unchanged value.
			if (colorChanged != null)
				OnColorChanged(new ValueChangedEventArgs<Color>(
					(Color)colorChanged.First,
					(Color)colorChanged.Second));
		}

        #endregion

        #region IVersioned members

        public void SaveToXml(string fileName,
          bool includeUnalteredProperties = true)
        {
            XmlDocument document = new XmlDocument();
            SaveToXml(document, includeUnalteredProperties);
            document.Save(fileName);
        }

        /// <summary>
        /// Appends the configuration of this component to the specified xml document.
        /// </summary>
        /// <param name="document">An Xml document to receive the configuration of this component.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // Files are always written in the latest format. The version is stored so LoadFromXml
            // can pass it to the context.
            int version = XmlPersistContext.LatestFormat;
            XmlElement root = document.CreateElement("ColorEditor");
            root.SetAttribute("Version", version.ToString());
            // When the document already has a root, the editor's element is nested under it so
            // several components can share one file.
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(root);
            else document.AppendChild(root);

            XmlPersistContext context =
            new XmlPersistContext(this, document, version);
            context.IncludeUnalteredProperties = includeUnalteredProperties;
            SaveSettings(PropertiesSection, root, context);
        }

        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(fileName);
            LoadFromXml(xml, loadProperties);
        }

        /// <summary>
        /// Reads the configuration of this component from the specified XML document.
        /// </summary>
        /// <param name="document">An xml document where the config of this component is stored.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            XmlElement root;
            // Accepts either a document whose root is the editor element or one where it is a
            // direct child of the root. If neither holds, root is null and the next line throws.
            if (document.DocumentElement.Name == "ColorEditor")
                root = document["ColorEditor"];
            else
                root = document.DocumentElement["ColorEditor"];

            int version = ValueConverter.ParseInt32(root.GetAttribute("Version"));
            XmlPersistContext context = new XmlPersistContext(this, document, version);

            try
            {
                OnBeginLoad(EventArgs.Empty);

                if (loadProperties)
                    LoadSettings(PropertiesSection, root, context);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // EndLoad is raised even when loading fails, so handlers of BeginLoad and EndLoad
                // always come in pairs.
                OnEndLoad(EventArgs.Empty);
            }
        }

        /// <summary>
        /// When includeUnalteredProperties is false, only values that differ from their defaults
        /// are written. The defaults here must match those in LoadSettings.
        /// </summary>
        internal void SaveSettings(string section, XmlElement parent, XmlPersistContext context)
        {
            XmlElement sect = context.AddChildElement(section, parent, "");

            // save properties
            bool noDef = context.IncludeUnalteredProperties;

            if (noDef || Theme != ThemeType.Standard)
                context.WriteEnum(Theme, ThemeProperty, sect);
            if (noDef || this.Width != Unit.Empty)
                context.WriteUnit(this.Width, WidthProperty, sect);
            if (noDef || this.Height != Unit.Empty)
                context.WriteUnit(this.Height, HeightProperty, sect);
            if (noDef || !string.IsNullOrEmpty(this.CssClass))
                context.WriteString(this.CssClass, CssClassProperty, sect);
            if (noDef || AutoPostBack)
                context.WriteBool(AutoPostBack, AutoPostBackProperty, sect);
            // ColorTranslator.ToHtml may write a known color by name rather than as hex. FromHtml
            // in LoadSettings reads both forms.
            if (noDef || SelectedColor != Color.White)
                context.WriteString(ColorTranslator.ToHtml(SelectedColor),
                    SelectedColorProperty, sect);
            if (noDef || !ShowButton)
                context.WriteBool(ShowButton, ShowButtonProperty, sect);
            if (noDef || this.PaletteMode != PaletteMode.HSV)
                context.WriteEnum(this.PaletteMode, PaletteModeProperty, sect);
        }

        internal void LoadSettings(string section, XmlElement parent,
            XmlPersistContext context)
        {
            // A missing section throws instead of silently resetting every property to its
            // default.
            XmlElement node = parent.SelectSingleNode(section) as XmlElement;

            if (node == null)
                throw new System.IO.FileLoadException("Unable to load configuration: wrong format or corrupted file");

            // load properties
            Theme = (ThemeType)context.ReadEnum(ThemeProperty,
                node, ThemeType.Standard);
            this.Width = context.ReadUnit(WidthProperty,
                node, Unit.Empty);
            this.Height = context.ReadUnit(HeightProperty,
                node, Unit.Empty);
            this.CssClass = context.ReadString(CssClassProperty,
                node, "");
            AutoPostBack = context.ReadBool(AutoPostBackProperty,
                node, false);
            // Values absent from the file fall back to the same defaults the property getters
            // return.
            SelectedColor = ColorTranslator.FromHtml(context.ReadString(SelectedColorProperty,
                node, "#FFFFFF"));
            ShowButton = context.ReadBool(ShowButtonProperty,
                node, true);
            // Changing PaletteMode here only takes effect when the child controls are created.
            this.PaletteMode = (PaletteMode)context.ReadEnum(PaletteModeProperty,
                node, PaletteMode.HSV);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the mode of the color palette.
        /// </summary>
        /// <value>The palette mode</value>
        /// Indicates whether RGB, HSV or HSB palette should be used.
        [RefreshProperties(RefreshProperties.Repaint)]
        [NotifyParentProperty(true)]
        [DefaultValue(PaletteMode.HSV)]
        public PaletteMode PaletteMode
        {
            // A missing view state entry means the default is returned, and the default is not
            // stored.
            get
            {
                if (this.ViewState[PaletteModeProperty] == null)
                    return PaletteMode.HSV;
                else return (PaletteMode)this.ViewState[PaletteModeProperty];
            }
            set
            {
                this.ViewState[PaletteModeProperty] = value;
            }
        }




        /// <summary>
        /// Indicates the colors currently selected by the user. 
        /// </summary>
        /// The color value.
        /// The value can be also changed from the client with the method setColor
        [DefaultValue(typeof(Color), "White")]
        [TypeConverter(typeof(WebColorConverter))]
        [Description("The selected color in the control")]
        public Color SelectedColor
        {
            get
            {
                if (this.ViewState[SelectedColorProperty] == null)
                    return Color.White;
                else
                    return (Color)this.ViewState[SelectedColorProperty];
            }
            set
            {
                this.ViewState[SelectedColorProperty] = value;
            }
        }

        ///<summary>
        /// Indicates whether the apply button is visible
        /// </summary>
        [Description("Indicating whether the apply button is visible.")]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowButton
        {
            get
            {
                if (ViewState[ShowButtonProperty] == null)
                    return true;
                else return (bool)ViewState[ShowButtonProperty];
            }
            set
            {
                ViewState[ShowButtonProperty] = value;
            }
        }

        /// <summary>
        /// Theme to apply. If you wish the theme to be inherited from 
        /// the parent, set this parameter to  ThemeType.Inherit.
        /// </summary>

        [Description("The theme applied to the control's UI elements.")]
        [Category("Appearance")]
        [DefaultValue(ThemeType.Standard)]
        public ThemeType Theme
        {
            get
            {
                if (ViewState[ThemeProperty] == null)
                    return ThemeType.Standard;
                else return (ThemeType)ViewState[ThemeProperty];
            }
            // Inherit cannot be honored, so it is stored as Standard and IsThemed is reported as
            // false.
            set
            {
                // we can't inherit anyway 
                if (value == ThemeType.Inherit)
                {
                    ViewState[ThemeProperty] = ThemeType.Standard;
                    this.isThemed = false;
                }
                else
                {
                    ViewState[ThemeProperty] = value;
                    this.isThemed = true;
                }
            }
        }

        /// <summary>
        ///  Gets or sets a value indicating whether the control causes post back operations.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("indicating whether the control will post back to the server when the value has changed.")]
        public bool AutoPostBack
        {
            get
            {
                if (ViewState[AutoPostBackProperty] == null)
                    return false;
                else
                    return (bool)ViewState[AutoPostBackProperty];
            }
            set
            {
                ViewState[AutoPostBackProperty] = value;
            }
        }

        /// <summary>
        /// Gets or sets the license key of the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The license key of the control.")]
		public string LicenseKey
        {
			get { return licenseKey; }
			// A license is only registered when the key actually changes, so setting the same key
			// again does nothing.
			set
			{
				if (licenseKey != value)
				{
					licenseKey = value;
					IxvoTran.Licensing.LicenseManager.AddLicense(value);
				}
			}
        }
        #endregion


        internal bool IsLicenseValid
        {
			get
			{ 
				// Takes the first ReleaseDateAttribute on the assembly. If the attribute is
				// missing, indexing the empty array throws.
				ReleaseDateAttribute rd = 
					(ReleaseDateAttribute)Assembly.GetExecutingAssembly()
					.GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0];

				return IxvoTran.Licensing.LicenseManager.CheckLicense(rd.ToDateTime(), new string[] { "MFUIWF", "MFALL" }) == KeyValidity.Valid;
			}
        }
        
        /// <summary>
        /// Includes ClientID so each editor posts to its own hidden field.
        /// </summary>
        internal string HiddenFieldName { get { return "colorEditor_AppliedProperties_" + ClientID + StringPool.ReadString(2162); } }

        /// <summary>
        /// Gets a value indicating whether a theme has been explicitly set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsThemed
        {
            get { return isThemed; }
        }

        #region Events
        /// <summary>
        /// Raised when the selected color has changed.
        /// </summary>
        [Description("Raised when the selected color has changed.")]
        [Category("Misc")]
        public event EventHandler<ValueChangedEventArgs<Color>> ColorChanged;

        protected virtual void OnColorChanged(ValueChangedEventArgs<Color> e)
        {
            if (ColorChanged != null)
                ColorChanged(this, e);
        }



        [Description("Raised when the component starts loading data from a file or memory stream.")]
        [Category("Misc")]
        public event EventHandler BeginLoad;

        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (BeginLoad != null)
                BeginLoad(this, e);
        }

        [Category("Misc")]
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad;

        protected virtual void OnEndLoad(EventArgs e)
        {
            if (EndLoad != null)
                EndLoad(this, e);
        }

        #endregion

        /// <summary>
        /// Gets or sets the client script mode used when rendering the control.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // This value is stored on ClientManager rather than on this instance, so it is not
            // per-control.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        #region Client events

        /// <summary>
        /// Sets the name of the client function to be called when the control is loaded on the client. 
        /// </summary>
        [Category("Client events")]
        [DefaultValue("")]
        [Description("The name of a JavaScript function that is invoked when the control is loaded.")]    
        public string ControlLoadedScript
        {
            get { return controlLoadedScript; }
            set { controlLoadedScript = value; }
        }


         /// <summary>
        /// Sets the name of the client function to bo invoked when document submiting.
        /// </summary>
        [Category("Client events")]
        [DefaultValue("")]
        [Description("The name of a JavaScript function that is invoked when the control's appy button is clicked.")]    
        public string ControlSubmitScript
        {
            get { return controlSubmitScript; }
            set { controlSubmitScript = value; }
        }

        /// <summary>
        /// Sets the name of the client function to be called when the colors is changed. 
        /// </summary>
        [Category("Client events")]
        [DefaultValue("")]
        [Description("The name of a JavaScript function that should be invoked when the selected color changes.")]   
        public string ColorChangedScript
        {
            get { return colorChangedScript; }
            set { colorChangedScript = value; }
        }
        #endregion

        private static readonly string ThemeProperty = StringPool.ReadString(1779);
        private static readonly string WidthProperty = StringPool.ReadString(1790);
        private static readonly string HeightProperty = StringPool.ReadString(1801);
        private static readonly string AutoPostBackProperty = StringPool.ReadString(1841);
        private static readonly string CssClassProperty = StringPool.ReadString(1866);
        private static readonly string SelectedColorProperty = StringPool.ReadString(7029);
        private static readonly string ShowButtonProperty = StringPool.ReadString(7056);
        private static readonly string PaletteModeProperty = StringPool.ReadString(7077);
        private static readonly string PropertiesSection = StringPool.ReadString(1737);

        private static readonly string AutoPostBackClientKey = StringPool.ReadString(774);
        private static readonly string EnabledClientKey = StringPool.ReadString(799);
        private static readonly string ShowButtonClientKey = StringPool.ReadString(6836);
        private static readonly string PaletteTypeClientKey = StringPool.ReadString(6857);
        private static readonly string SelectedColorClientKey = StringPool.ReadString(6880);

        private Palette palette;
        private Pair colorChanged;
        private ScriptManager sm;
        private string controlSubmitScript;
        private string colorChangedScript;
        private string controlLoadedScript;
        private bool isThemed;
        private string licenseKey = string.Empty;
    }
}
