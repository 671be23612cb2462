using BrushSerialization;
using IxvoTran.Charting.Components;
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Reflection;
using IxvoTran.Licensing;
using System.Web;
using System.Collections.Specialized;
using System.Drawing.Design;
using IxvoTran.Common.WebForms;
using System.Security.Permissions;
using IxvoTran.Charting.WebForms.Design;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace IxvoTran.Charting.WebForms
{
	#region Dashboard

	/// <summary>
	/// Displays many different types of coordinate-based and polar charts and gauges.
	/// </summary>
    [ToolboxData("<{0}:Dashboard runat=server Width=\"300px\" Height=\"300px\"></{0}:Dashboard>")]
    [Designer(typeof(ChartDesigner))]
	public class Dashboard : WebControl, IPostBackDataHandler, RootControl
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dashboard()
            : base()
        {
            // Reset the size of the control.
            //
            Width = new Unit(300, UnitType.Pixel);
            Height = new Unit(300, UnitType.Pixel);
            Theme = new Theme();

            // Create the root panel.
            //
            RootPanel = new SimplePanel();

            _backgroundImage = new ImageComponent();
            _backgroundImage.ImageAlign = IxvoTran.Drawing.ImageAlign.Stretch;
            _backgroundImage.HorizontalAlignment = LayoutAlignment.Stretch;
            _backgroundImage.VerticalAlignment = LayoutAlignment.Stretch;
            _backgroundImage.Visibility = Visibility.Collapsed;
            RootPanel.Children.Add(_backgroundImage);

            StackPanel layoutPanel = new StackPanel();
            layoutPanel.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
            layoutPanel.HorizontalAlignment = LayoutAlignment.Stretch;
            layoutPanel.VerticalAlignment = LayoutAlignment.Stretch;
            LayoutPanel = layoutPanel;
            RootPanel.Children.Add(_layoutPanel);

            // Create the layout builder.
            //
            LayoutBuilder = new LayoutBuilder(this);

            // Create the serializer.
            //
            serializer = new JavaScriptSerializer(new TypeResolver(customTypeIds));
            serializer.RecursionLimit = 10000;
            serializer.MaxJsonLength = 9999999;

            // Setup default converters.
            //
            this.Converters.Add(new DashboardConverter());
            this.Converters.AddRange(new JavaScriptConverter[]{
                new ColorStopConverter(),
				new BrushConverter(),
                new FontJsonConverter(),
				new MarginsConverter(),
                new ThemeConverter(),

                // Add all known components converters
                //
                new ComponentConverter    (this),
				new PanelConverter        (this),
				new StackPanelConverter   (this),
				new GridPanelConverter	  (this),
				new TextComponentConverter(this),
				new ImageComponentConverter(this),

                // Add all known series converters
                //
                new SimpleSeriesConverter	 (),
                new BarSeriesConverter	     (),
                new PointSeriesConverter	 (),
                new PointSeries3DConverter	 (),
                new Series2DConverter		 (),
				new PieSeriesConverter       (),
                new StockPriceSeriesConverter(),
                new DateTimeSeriesConverter  (),
				new DataBoundSeriesConverter (),
			
				// Add all known plot converters
				//
				new PlotConverter(this),
                new Plot2DConverter(this),
                new Plot3DConverter(this),
                new PolarPlotConverter(this),
                new RadarPlotConverter(this),

                // Add all known axis and axis renderer converters
                //
                new AxisConverter(this),
                new AxisRendererConverter(this),
                new XAxisRendererConverter(this),
				new YAxisRendererConverter(this),
                new LegendRendererConverter(this),
                new AnnotationRendererConverter(this),

                // Add all known renderer converters
                //
                new Renderer2DConverter(this),
                new AreaRendererConverter(this),
                new StepAreaRendererConverter(this),
                new BarRendererConverter(this),
                new BarStackRendererConverter(this),
                new BarOverlayRendererConverter(this),
                new BarRenderer3DConverter(this),
                new BarStackRenderer3DConverter(this),
                new BarOverlayRenderer3DConverter(this),
                new BubbleRendererConverter(this),
                new CandlestickRendererConverter(this),
                new PieRendererConverter(this),
                new RadarRendererConverter(this),
                new PieRadarRendererConverter(this),
                new ScatterRendererConverter(this),
                new FunnelRendererConverter(this),

                // Add all known series style converter
                //
                new UniformSeriesStyleConverter(),
                new MixedSeriesStyleConverter(),
                new PerSeriesStyleConverter(),
                new PerElementSeriesStyleConverter(),
                new CandlestickSeriesStyleConverter(),
                new PenConverter()
                });
        }

        #endregion

        #region RootControl Members

        /// <summary>
        /// Invalidates the specified panel.
        /// </summary>
        /// <param name="panel">The panel.</param>
        public void InvalidateLayout(IxvoTran.Charting.Components.Component panel)
        {
        }

        /// <summary>
        /// Invalidates the visual appearance of the part of the control occupied by the specified panel.
        /// </summary>
        /// <param name="rect">The invalidated rectangle.</param>
        /// <param name="panel">The panel who issues the call.</param>
        public void Invalidate(RectD rect, IxvoTran.Charting.Components.Component panel)
        {
        }

        /// <summary>
        /// Binds the dashboard's layout, series and plots to their data sources.
        /// </summary>
        public override void DataBind()
        {
            if (skipDataBind)
                return;

            BindLayout();
            BindSeries();
            BindPlots();
        }

        #region DataSource Binding virtual methods

        internal virtual void BindSeries()
        {
        }

        internal virtual void BindLayout()
        {
        }

        internal virtual void BindPlots()
        {
        }
        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the root panel of the panel tree.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IxvoTran.Charting.Components.Panel RootPanel
        {
            get
            {
                return _root;
            }
            set
            {
                if (_root != null && _root.ParentControl == this)
                    _root.ParentControl = null;

                _root = value;
                _root.ParentControl = this;
            }
        }

        /// <summary>
        /// Gets or sets the root panel of the layout panel tree.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IxvoTran.Charting.Components.Panel LayoutPanel
        {
			get
			{
				return _layoutPanel;
			}
			set
			{
				_layoutPanel = value;
			}
        }

		/// <summary>
		/// List of java script converters the dashboard serializer.
		/// </summary>
		public List<JavaScriptConverter> Converters = new List<JavaScriptConverter>();

		#region Background Image properties

		private string _backgroundImageLocation;
        /// <summary>
        /// Gets or sets the location of the dashboard's background image.
        /// </summary>
        [Category("Appearance"), Description("Specifies the dashboard's background image.")]
        public string BackgroundImageLocation
        {
            get { return _backgroundImageLocation; }
            set
            {
                _backgroundImageLocation = value;
                _backgroundImage.Visibility = (value == null) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets or sets whether auto-size mode is enabled for the background image.
        /// </summary>
        [Category("Appearance"), Description("Specifies whether auto-size mode is enabled for BackgroundImage."),
        DefaultValue(false)]
        public bool BackgroundImageAutoSize
        {
            get { return _backgroundImage.AutoSize; }
            set
            {
                _backgroundImage.AutoSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the background image relative to
        /// dashboard boundaries.
        /// </summary>
        [Category("Appearance"), Description(
         "Specifies the alignment of BackgroundImage relatively to dashboard boundaries."),
        DefaultValue(typeof(IxvoTran.Drawing.ImageAlign), "Stretch")]
        public IxvoTran.Drawing.ImageAlign BackgroundImageAlign
        {
            get { return _backgroundImage.ImageAlign; }
            set { _backgroundImage.ImageAlign = value; }
        }

		#endregion

		#region zoom

		private bool _impl_zm = true;
		/// <summary>
		/// Gets or sets whether users are allowed to zoom into plots' data ranges
		/// using the mouse scroll wheel (down) and the legend (double-click).        
		/// </summary>
		[Category("Behavior"),
		Description("Specifies whether users are allowed to zoom into plots' data ranges."),
		DefaultValue(true)]
		public bool AllowZoom
		{
			get { return _impl_zm; }
			set
			{
                if (_impl_zm == value)
                    return;

				_impl_zm = value;
			}
		}

        #endregion

        #endregion

        #region Layouting

        private LayoutBuilder _layoutBuilder;

        /// <summary>
        /// Gets the layout builder instance.
        /// </summary>
        [Browsable(false)]
        public LayoutBuilder LayoutBuilder
        {
            get { return _layoutBuilder; }
            private set { _layoutBuilder = value; }
        }

        #endregion 
        
        #region Private methods

        #region private Fields

        private IxvoTran.Charting.Components.Panel _root;
        private ImageComponent _backgroundImage;
        private IxvoTran.Charting.Components.Panel _layoutPanel;
        private const string MF_SCRIPTS = "_mf:mfcscripts";
        internal bool skipDataBind = true;

        #endregion
		
        // Is assebly licensed
        internal bool IsLicenseValid
        {
            [SecuritySafeCritical]
            get
            {
                return IxvoTran.Licensing.LicenseManager.CheckLicense((
                        Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]
                            as ReleaseDateAttribute).ToDateTime(), "Web", "AjaxWeb", "AjaxCore") == KeyValidity.Valid;
            }
        }

        /// <summary>
        /// Specifies a JS library location, relative to the web application's folder.
        /// </summary>
        [Category("Client side mode"),
        Description("URL to the IxvoTran.Charting.js file."),
        // allows design-time URL resolution
        UrlProperty(),
        DefaultValue(JS_LIB_FILENAME)]
        public string JsLibraryLocation
        {
            get { return _jsLibUrl; }
            set { _jsLibUrl = value; }
        }

        // relative URL to the JS library containing the client logic
        private const string JS_LIB_FILENAME = "Scripts/IxvoTran.Charting.js";
        private string _jsLibUrl = JS_LIB_FILENAME;

        /// <summary>
        /// Specifies a client script mode.
        /// </summary>
        [DefaultValue(ClientScriptMode.NoScript)]
        public ClientScriptMode ClientScriptMode
        {
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        /// <summary>
        /// Specifies the relative path of the JQuery library.
        /// </summary>
        [DefaultValue("/Scripts/jquery-1.9.1.js")]
        public string JQueryLocation
        {
            get { return ClientManager.JQueryLocation; }
            set { ClientManager.JQueryLocation = value; }
        }

        /// <summary>
        /// Specifies the relative path of the AjaxMicrosoft library.
        /// </summary>
        [DefaultValue("/Scripts/MicrosoftAjax.js")]
        public string MsAjaxLocation
        {
            get { return ClientManager.MsAjaxLocation; }
            set { ClientManager.MsAjaxLocation = value; }
        }

        /// <summary>
        /// Gets or sets the theme of the dashboard.
        /// </summary>
        [Category("Appearance"), Description("A Theme specifying appearance of dashboard elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public Theme Theme
        {
            get { return _theme; }
            set
            {
                if (_theme != value)
                {
                    _theme = value;
                }
            }
        }
        private Theme _theme;

        /// <summary>
        /// Gets or sets the name of the JS function that will be called
        /// when the client representation of the component is initialized successfully.
        /// </summary>
        [Category("Client side events"),
        Description("Raised when the control is loaded on the client side."),
        DefaultValue("")]
        public string ControlLoadedScript
        {
            get { return _cls; }
            set { _cls = value; }
        }
        private string _cls;

        /// <summary>
        /// Gets or sets the name of the JS function that will be called
        /// when a user clicks on a data item inside a series.
        /// </summary>
        [Category("Client side events"),
        Description("Raised when the user clicks on a data item inside a plot."),
        DefaultValue("")]
        public string DataItemClickedScript
        {
            get { return _clk; }
            set { _clk = value; }
        }
        private string _clk;
        
        #region Serialization

        internal Dictionary<Type, string> customTypeIds = new Dictionary<Type, string>();

        /// <summary>
        /// Instantiates a dashboard object from the given json.
        /// </summary>
        /// <param name="json">The json data.</param>
        /// <returns>The created dictionary with instnantiaed objects.</returns>
        public virtual Dictionary<string, object> FromJson(string json)
        {
            idObjects = new Dictionary<int, object>();

            // Register all converters
            serializer.RegisterConverters(ConvertersInOrder());
            Dictionary<string, object> v = serializer.Deserialize<Dictionary<string, object>>(json);

            // Set all items from the result table to the dashboard
            if (v.ContainsKey("_panel"))
            {
                if (v["_panel"] != null)
                    RootPanel = (IxvoTran.Charting.Components.SimplePanel)v["_panel"];
            }

            if (v.ContainsKey("AllowZoom"))
            {
                if (v["AllowZoom"] != null)
                    AllowZoom = (bool)v["AllowZoom"];
            }

            if (v.ContainsKey("Theme"))
            {
                if (v["Theme"] != null)
                    this.Theme = (Theme)v["Theme"];
            }


            BackgroundImageLocation = null;

            if (v.ContainsKey("BackgroundImageLocation"))
            {
                if (v["BackgroundImageLocation"] != null)
                    this.BackgroundImageLocation = v["BackgroundImageLocation"].ToString();
            }


            if (v.ContainsKey("BackColor"))
            {
                if (v["BackColor"] != null)
                    this.BackColor = ConversionHelper.ParseColor(v["BackColor"].ToString());
            }


            if (v.ContainsKey("_tooltip.Brush"))
            {
                if (v["_tooltip.Brush"] != null)
                    IxvoTran.Charting.ToolTip.Brush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(v["_tooltip.Brush"]));
            }

            if (v.ContainsKey("_tooltip.TextBrush"))
            {
                if (v["_tooltip.TextBrush"] != null)
                    IxvoTran.Charting.ToolTip.TextBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(v["_tooltip.TextBrush"]));
            }

            if (v.ContainsKey("_tooltip.Pen"))
            {
                if (v["_tooltip.Pen"] != null)
                    IxvoTran.Charting.ToolTip.Pen = new IxvoTran.Drawing.Pen(ConversionHelper.ParseColor(v["_tooltip.Pen"].ToString()));
            }

            if (v.ContainsKey("_tooltip.Font") && v["_tooltip.Font"] != null)
                IxvoTran.Charting.ToolTip.Font = (System.Drawing.Font)v["_tooltip.Font"];

            if (v.ContainsKey("_tooltip.HorizontalOffset"))
            {
                if (v["_tooltip.HorizontalOffset"] != null)
                    IxvoTran.Charting.ToolTip.HorizontalOffset = (int)v["_tooltip.HorizontalOffset"];
            }

            if (v.ContainsKey("_tooltip.VerticalOffset"))
            {
                if (v["_tooltip.VerticalOffset"] != null)
                    IxvoTran.Charting.ToolTip.VerticalOffset = (int)v["_tooltip.VerticalOffset"];
            }

            if (v.ContainsKey("_tooltip.HorizontalPadding"))
            {
                if (v["_tooltip.HorizontalPadding"] != null)
                    IxvoTran.Charting.ToolTip.HorizontalPadding = (int)v["_tooltip.HorizontalPadding"];
            }

            if (v.ContainsKey("_tooltip.VerticalPadding"))
            {
                if (v["_tooltip.VerticalPadding"] != null)
                    IxvoTran.Charting.ToolTip.VerticalPadding = (int)v["_tooltip.VerticalPadding"];
            }

            return v;
        }

        /// <summary>
        /// Converts a dashboard object to its JSON representation.
        /// </summary>
        /// <returns>JSON representation of the dashboard.</returns>
        public string ToJson()
        {

            // Register all converters
            serializer.RegisterConverters(ConvertersInOrder());
            return serializer.Serialize(this);
        }

        /// <summary>
        /// Registers a custom type into the serializer.
        /// </summary>
        /// <param name="customType">The type to register.</param>
        /// <param name="clientTypeId">Client type id.</param>
        public void RegisterCustomType(Type customType, string clientTypeId)
        {
            customTypeIds.Add(customType, clientTypeId);  // add the new custom 
            serializer = new JavaScriptSerializer(new TypeResolver(customTypeIds));
            serializer.RecursionLimit = 10000;
            serializer.MaxJsonLength = int.MaxValue;
        }

        /// <summary>
        /// Gets the converters in the order the serializer is to try them, those of derived types
        /// first. .NET's JavaScriptSerializer looks for a converter of an object's own type, then
        /// of its base types; Mono's takes the first registered converter whose type the object
        /// derives from, so there a converter of a base type registered first would take the
        /// objects of all the types derived from it.
        /// </summary>
        internal JavaScriptConverter[] ConvertersInOrder()
        {
            return Converters.OrderByDescending(c => c.SupportedTypes.Max(t => BaseTypeCount(t))).ToArray();
        }

        static int BaseTypeCount(Type type)
        {
            int count = 0;
            for (Type t = type.BaseType; t != null; t = t.BaseType)
                count++;
            return count;
        }

        /// <summary>
        /// Registers the converters.
        /// </summary>
        /// <param name="converters">The collection of converters.</param>
        public void RegisterConverters(JavaScriptConverter[] converters)
        {
            this.Converters.AddRange(converters);
        }

        internal object RegisterObjectReference(object id)
        {
            if (id == null)
                return null;

            if (objectIds == null)
                objectIds = new Dictionary<object, int>();

            if (!objectIds.ContainsKey(id))
            {
                objectIds.Add(id, id.GetHashCode());
                return id;
            }
            return objectIds[id];
        }

        internal object ResolveObjectReference(object jid)
        {
            if (idObjects == null)
                idObjects = new Dictionary<int, object>();

            if (jid is int)
                return idObjects[(int)jid];
            return jid;
        }

        internal Dictionary<object, int> objectIds;
        internal Dictionary<int, object> idObjects;
        internal JavaScriptSerializer serializer;

        #endregion

        #region PostBack

        /// <summary>
        /// Gets the key of the hidden field.
        /// </summary>
        internal string PostDataKey
        {
            get { return this.ClientID + "_mf:dashboard_hidden"; }
        }

        #endregion

        /// <summary>
		/// Determines whether the specified controls has registered a script block.
		/// </summary>
		/// <param name="ctrl">The control.</param>
		/// <param name="key">The scrip's cleint ID.</param>
		/// <returns>Returns <c>true</c> if the script is already hooked; otherwise <c>false</c>.</returns>
		protected bool IsStartupScriptRegistered(WebControl ctrl, string key)
		{
			return ctrl.Page.ClientScript.IsStartupScriptRegistered(typeof(Dashboard), key);
        }
        #endregion

        #region ASP.NET
        /// <summary>
        /// Overrides the OnPreRender event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            this.Page.ClientScript.RegisterHiddenField(PostDataKey, "");

            ClientManager cm = new ClientManager();
            cm.AddScriptsToPage(this.Page);

            string jsLibHook = "<script src=\"" + this.ResolveUrl(JsLibraryLocation) + "\"></script>";
            if (!IsStartupScriptRegistered(this, "jslibhook"))
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "jslibhook", jsLibHook);

            // Init client logic
            string varToken = "clientObj" + this.GetType().Name;
            StringBuilder sb = new StringBuilder(
                "<script type=\"text/javascript\" language=\"javascript\">");
            sb.Append(cm.GetLoadScript());
            sb.Append("var " + varToken + " = null;if(typeof(IxvoTran.Charting.Dashboard) != \"undefined\") " + varToken + " = ");
            sb.Append(ResourceStrings.ReadString(7918) + this.ClientID + ResourceStrings.ReadString(7985));
            sb.Append(ResourceStrings.ReadString(8070) + this.ClientID + ResourceStrings.ReadString(8159));
            sb.Append(ResourceStrings.ReadString(8166) + varToken + ResourceStrings.ReadString(8227));
            if (IsLicenseValid)
                sb.Append(ResourceStrings.ReadString(8296));
            else
                sb.Append(ResourceStrings.ReadString(8379));
            sb.Append(ResourceStrings.ReadString(8464));
            sb.Append(ResourceStrings.ReadString(8579));
            sb.Append("});");
            sb.Append("</script>");

            if (!IsStartupScriptRegistered(this, "jslibhook" + this.UniqueID))
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "jslibhook" + this.UniqueID, sb.ToString());

            // Register OnSubmit statement
            sb = new StringBuilder(ResourceStrings.ReadString(7918) + this.ClientID + ResourceStrings.ReadString(8159));
            sb.Append("var postBackHolder=document.getElementById('" + PostDataKey + "');");

            this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.UniqueID + "OnSubmit", sb.ToString());
            this.Page.RegisterRequiresPostBack(this);
        }

        /// <summary>
        /// Renders the contents of the chart as a string of JSON data.
        /// </summary>
        /// <param name="output">A System.Web.UI.HtmlTextWriter that receives the server control content.</param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            if (this.DesignMode) return;

            output.Write("<input type=hidden name=\"{0}\" value=\"{1}\" />", this.ClientID, HttpUtility.HtmlAttributeEncode(this.ToJson()));
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.ClientID + "_Dashboard");
            base.AddAttributesToRender(writer);
        }

		#endregion
		#region License

		/// <summary>
		/// License key.
		/// </summary>
		string _license_key;

		/// <summary>
		/// Gets or sets license key for this application.
		/// </summary>
		[DefaultValue(""), Description("The license key of the control.")]
		public string LicenseKey
		{
			get { return _license_key; }
			[SecuritySafeCritical]
			set
			{
				if (_license_key == value)
					return;

				_license_key = value;
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		#endregion

		#region IPostBackDataHandler

		#region IPostBackDataHandler Members
	
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool _changed = false;
            string json = HttpUtility.HtmlDecode(postCollection[PostDataKey]);

			Dictionary<string, object> v = FromJson(json);
			
			return _changed;
		}

		public void RaisePostDataChangedEvent()
		{
		}

		#endregion

	
		#endregion

		#region Layout save and load

		/// <summary>
		/// Saves dashboard layout in an XML file.
		/// </summary>
		/// <param name="fileName">Name of the output file.</param>
		public void SaveToXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			SaveToXml(doc);
			doc.Save(fileName);
        }

		/// <summary>
		/// Saves the dashboard layout in the specified XmlDocument.
		/// Only properties that alter their default values are serialized.
		/// </summary>
		/// <param name="document">An XmlDocument object used to save the dashboard layout.</param>
		public virtual void SaveToXml(XmlDocument document)
		{
            SaveToXml(document, true);
		}

        /// <summary>
        /// Saves the dashboard layout in an XmlDocument.
        /// </summary>
        /// <param name="document">An XmlDocument.</param>
        /// <param name="includeUnalteredProperties">
        /// Determines whether properties that hold their default values should also be saved.
        /// </param>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties)
		{
		}

		/// <summary>
		/// Loads a dashboard layout from an XML file.
		/// </summary>
		/// <param name="fileName">The name of the layout file.</param>
		public void LoadFromXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			LoadFromXml(doc);
		}

		/// <summary>
		/// Loads the dashboard from a layout specified in the XmlDocument.
		/// </summary>
		/// <param name="document">An XmlDocument object from which the layout should be loaded.</param>
		public void LoadFromXml(XmlDocument document)
		{
		}

        #endregion

    }

	#endregion
}
