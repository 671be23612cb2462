/*
 * Renders a map inside an ASP.NET WebForms control in one of two client modes: GdiMap, where the
 * server draws the layers in Layers into tile image files, and a slippy-tile mode driven by
 * SlippyLayers. On each postback, LoadPostData reads the JSON the client keeps in a hidden field
 * and applies it through LoadProperties, and RaisePostDataChangedEvent turns a posted click into
 * MapElementClick or MapClick. OnPreRender registers the client scripts and that hidden field, and
 * Render writes the control state as JSON into a data-params attribute. GenerateImages,
 * WriteTileCache and GetTileUrls share zoomFactor, the view size and MaxImageSize, so written tile
 * files and served tile URLs follow the same naming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Diagnostics;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;
using System.Collections;
using System.Reflection;
using System.Globalization;
using Codec;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Represents a server-side map view control. 
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(IxvoTran.Mapping.WebForms.MapView), "MapView.bmp")]
    [System.ComponentModel.Designer(typeof(IxvoTran.Mapping.WebForms.Design.MapViewDesigner))]
    [System.Web.UI.ToolboxData("<{0}:MapView runat=server Width=\"500px\" Height=\"500px\"></{0}:MapView>")]
    public class MapView : System.Web.UI.WebControls.WebControl, System.Web.UI.IPostBackDataHandler, IZoomTarget
    {
        #region IZoomTarget Members

        /// <summary>
        /// Backing delegate for the explicitly implemented IZoomTarget event; it is reachable only
        /// through an IZoomTarget reference and is raised only from the ZoomFactor setter.
        /// </summary>
        private EventHandler zoomLevelChanged = null;
        event EventHandler IZoomTarget.ZoomLevelChanged
        {
            add { zoomLevelChanged += value; }
            remove { zoomLevelChanged -= value; }
        }

        /// <summary>
        /// Invokes the subscribers with this control as sender, and does nothing when nobody has
        /// subscribed.
        /// </summary>
        private void OnZoomLevelChanged(EventArgs eventArgs)
        {
            if (zoomLevelChanged != null)
                zoomLevelChanged(this, eventArgs);
        }
        #endregion

        /// <summary>
        /// Last license key given to LicenseKey; the control itself only reads it back through the
        /// getter.
        /// </summary>
        private string code = null;

        /// <summary>
        /// The license key of the control.
        /// </summary>
        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
          get
          {
            return code;
          }
          set
          {
            // Assigning the same key again returns early, so LicenseManager.AddLicense runs once
            // per distinct value set in a row rather than on every assignment.
            if(code == value)
              return;
            code = value;
            IxvoTran.Licensing.LicenseManager.AddLicense(value);
          }
        }

        /// <summary>
        /// Scans the GDI+ encoders installed on the machine for one whose MimeType equals the
        /// argument exactly (ordinal string equality), e.g. "image/png" returns the PNG encoder.
        /// When none matches it throws ArgumentException, so WriteTileCache, GenerateImages and
        /// GetTileUrls fail before touching any folder if ImageFormat names an unsupported type.
        /// </summary>
        private static ImageCodecInfo GetCodecForMimeType(string mimeType)
        {
            // Get image codecs for all image formats
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

            // Find the correct image codec
            for(int i = 0; i < codecs.Length; i++)
                if(codecs[i].MimeType == mimeType)
                    return codecs[i];

            throw new ArgumentException(string.Format("Codec for '{0}' format not found", mimeType), "mimeType");
        }

        private string GetMimeTypeExtension(string mimeType)
        {
            // Strips the "image/" part and anything after the first semicolon, e.g. "image/png"
            // gives "png" and "image/jpeg; x=1" gives "jpeg". The result is appended straight
            // after the tile's row and column numbers, with no dot added here.
            return mimeType.Replace("image/", "").Split(';')[0];
        }

        /// <summary>
        /// Removes one trailing forward slash, e.g. "/images/" becomes "/images", so the separator
        /// the callers append next does not double; a trailing backslash is left as it is.
        /// </summary>
        private static string FixDirectoryName(string dir)
        {
            if (dir.EndsWith("/"))
                return dir.Remove(dir.Length - 1, 1);
            else return dir;
        }

        /// <summary>
        /// A list of Layer objects rendered together in the map view.
        /// </summary>
        [Description("A list of Layer objects rendered together in the map view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("GdiMap")]
        public List<Layer<Color, GdiPalette>> Layers
        {
            // Returns the live list rather than a copy, so callers, LoadProperties and BaseMap all
            // change it in place. Index 0 has a special role: BaseMap reads and replaces it, and
            // DrawingTransform takes its bounding box to place every layer.
            get { return layers; }
        }

        /// <summary>
        /// Reads the ReleaseDateAttribute of this assembly and asks LicenseManager about two
        /// scopes; a result of 0 counts as valid. Tile generation uses the result to stamp "Dev
        /// Version" on the first tile, and the slippy branch of OnPreRender uses it to pick between
        /// two script fragments. An assembly without that attribute makes attributes[0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        internal bool IsLicenseValid
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(ReleaseDateAttribute), false);

                ReleaseDateAttribute releaseDate = attributes[0] as ReleaseDateAttribute;

                string[] scopes = { "Mapping_Net", "Mapping_ASPnetReporting" };
                return IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate.ToDateTime(), scopes) == 0;
            }
        }

        /// <summary>
        /// Read only by the slippy branch of OnPreRender, which adds the two postback script
        /// fragments when it is true, and written back from posted JSON.
        /// </summary>
        private bool autoPostBack = false;
        /// <summary>
        /// A value indicating whether a postback to the server automatically occurs when the user clicks the
        /// map.
        /// </summary>
        [Description("A value indicating whether a postback to the server automatically occurs when the user clicks the map.")]
        [Category("Behavior")]
        public bool AutoPostBack
        {
            get { return autoPostBack; }
            set { autoPostBack = value; }
        }

        /// <summary>
        /// Percentage scale of the GdiMap view: 100 draws the map at the control's size, 200
        /// doubles the area covered by ViewBounds.
        /// </summary>
        private double zoomFactor = 100;
        /// <summary>
        /// The zoom factor of the map.
        /// </summary>
        [DefaultValue(100)]
        [Category("GdiMap")]
        public double ZoomFactor
        {
            get { return zoomFactor; }
            set
            {
                // The early check compares against the unclamped value. At the maximum of 200,
                // setting 300 clamps back to 200 and shifts nothing, yet the event is still
                // raised.
                if (value != zoomFactor)
                {
                    // Math.Min is applied last, so when minZoomFactor is above maxZoomFactor the
                    // maximum wins, e.g. min 300 and max 200 give 200.
                    double clamped = Math.Min(maxZoomFactor, Math.Max(minZoomFactor, value));
                    // Scroll is shifted by half of the growth of the scaled view so that the same
                    // point stays centred. Example with a 500x500 control going from 100 to 200:
                    // zoom1 = 1, dx1 = 0, zoom2 = 2, dx2 = (1000 - 500) / 2 = 250, so scrollX and
                    // scrollY each grow by 250. Factors below 100 count as 1, so going from 50 to
                    // 80 leaves scroll untouched.
                    double zoom1 = Math.Max(zoomFactor / 100, 1);
                    double dx1 = (Width.Value * zoom1 - Width.Value) / 2;
                    double dy1 = (Height.Value * zoom1 - Height.Value) / 2;
                    double zoom2 = Math.Max(clamped / 100, 1);
                    double dx2 = (Width.Value * zoom2 - Width.Value) / 2;
                    double dy2 = (Height.Value * zoom2 - Height.Value) / 2;

                    zoomFactor = clamped;
                    scrollX = (float)(scrollX + dx2 - dx1);
                    scrollY = (float)(scrollY + dy2 - dy1);

                    // Raised only after zoomFactor and the scroll fields are updated, so handlers
                    // read the new state.
                    OnZoomLevelChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Lower clamp for ZoomFactor and the first zoom level written by WriteTileCache and
        /// GenerateImages. At the default of 0, DrawingTransform falls back to a 0.001 scale.
        /// </summary>
        private double minZoomFactor = 0;
        /// <summary>
        /// The minimum zoom level allowed to set through this control.
        /// </summary>
        [Description("The minimum zoom level allowed to set through this control.")]
        [Category("GdiMap")]
        [DefaultValue(0)]
        public double MinZoomFactor
        {
            get { return minZoomFactor; }
            set { minZoomFactor = value; }
        }

        /// <summary>
        /// Upper clamp for ZoomFactor; the tile loops keep producing levels while the factor is at
        /// or below this value.
        /// </summary>
        private double maxZoomFactor = 200;
        /// <summary>
        /// The maximum zoom level allowed to set through this control.
        /// </summary>
        [DefaultValue(200)]
        [Description("The maximum zoom level allowed to set through this control.")]
        [Category("GdiMap")]
        public double MaxZoomFactor
        {
            get { return maxZoomFactor; }
            set { maxZoomFactor = value; }
        }

        /// <summary>
        /// Increment between cached zoom levels. With the defaults of min 0, step 10 and max 200,
        /// the loops write 21 levels: 0, 10, ..., 200.
        /// </summary>
        private double zoomStep = 10;
        internal double ZoomStep
        {
            get { return zoomStep; }
            set { zoomStep = value; }
        }

        /// <summary>
        /// Size.Empty keeps the whole of ViewBounds as one tile; any other size makes TileBounds
        /// split the view into columns and rows no larger than this.
        /// </summary>
        private Size maxImageSize = Size.Empty;
        /// <summary>
        /// The size of image tiles of the map.
        /// </summary>
        [Category("GdiMap")]
        [Description("The size of image tiles of the map.")]
        public Size MaxImageSize 
        {
            get { return maxImageSize; }
            set { maxImageSize = value; }
        }

        /// <summary>
        /// When true, LoadPostData does not reload shapefile or XML data for the posted layers,
        /// which then carry only their file names and settings and rely on tiles that already
        /// exist.
        /// </summary>
        private bool useCaching = false;
        /// <summary>
        /// True to use cached images, otherwise false.
        /// </summary>
        [Category("GdiMap")]
        [Description("True to use cached images, otherwise false.")]
        [DefaultValue(false)]
        public bool UseCachedImages 
        {
            get { return useCaching; }
            set { useCaching = value; }
        }

        /// <summary>
        /// Sets the background color of the map view control.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            // Overridden only so the designer default matches the White that the constructor
            // assigns.
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// MIME type handed to GetCodecForMimeType; it must match an installed encoder exactly, and
        /// it also sets the tile file extension.
        /// </summary>
        private string imageFormat = null;
        /// <summary>
        /// The format of the generated images, specified as a MIME type string.
        /// </summary>
        [DefaultValue("image/png")]
        [Category("GdiMap")]
        [Description("The format of the generated images, specified as a MIME type string.")]
        public string ImageFormat 
        {
            get { return imageFormat; }
            set { imageFormat = value; }
        }

        /// <summary>
        /// Passed unchecked as the Encoder.Quality parameter when each tile is saved.
        /// </summary>
        private int imageQuality = 95;
        /// <summary>
        /// The quality of compressed images.
        /// </summary>
        [Description("The quality of compressed images. Accepted values are between 1 and 100. A greater value yields an image of higher quality, but with lower compression.")]
        [Category("GdiMap")]
        [DefaultValue(95)]
        public int ImageQuality 
        {
            get { return imageQuality; }
            set { imageQuality = value; }
        }

        /// <summary>
        /// Physical folder under which tile folders are written. An empty string falls back to
        /// Server.MapPath("/images"), which needs a current HttpContext. Posted values are accepted
        /// only when they resolve inside the application base directory.
        /// </summary>
        private string imageLocation = null;
        /// <summary>
        /// The name of the cached images folder.
        /// </summary>
        [Description("The name of the cached images folder.")]
        [Category("GdiMap")]
        public string ImageLocation
        {
            get { return imageLocation; }
            set { imageLocation = value; }
        }

        // Default service location
        private const string ServiceLocationDefault = "/MapService.asmx";
        /// <summary>
        /// The constructor assigns the same default again through ServiceLocation.
        /// </summary>
        private string serviceLocation = ServiceLocationDefault;
        /// <summary>
        /// The path to the image generating service.
        /// </summary>
        [Category("GdiMap")]
        [Description("The path to the image generating service.")]
        public string ServiceLocation
        {
            get { return serviceLocation; }
            set { serviceLocation = value; }
        }

        /// <summary>
        /// URL base that GetTileUrls puts in front of tile folder names; an empty string means
        /// "/images". It has to point at the folder ImageLocation writes to, or the URLs will not
        /// find the files.
        /// </summary>
        private string virtualLocation = null;
        /// <summary>
        /// The path to the virtual directory.
        /// </summary>
        [Category("GdiMap")]
        [Description("The path to the virtual directory.")]
        public string VirtualLocation 
        {
            get { return virtualLocation; }
            set { virtualLocation = value; }
        }

        /// <summary>
        /// The Map that should be displayed in the first layer or null if layer is not with Map type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Category("GdiMap")]
        [Description("The Map that should be displayed in the first layer.")]
        public Map BaseMap
        {
            // Returns the Map of layer 0 when that layer is a MapLayer or a StreetMapLayer, and
            // null when there are no layers or layer 0 is of another type.
            get
            {
                if (layers.Count == 0)
                    return null;

                Layer<Color, GdiPalette> baseLayer = layers[0];
                if (baseLayer is MapLayer)
                    return (baseLayer as MapLayer).Map;
                else if (baseLayer is StreetMapLayer)
                    return (baseLayer as StreetMapLayer).Map;
                return null;
            }
            set
            {
                // A value that compares equal to the current BaseMap changes nothing, so assigning
                // null to an empty control adds no layer.
                if(value == BaseMap) // No change
                    return;

                // A new MapLayer is always created, so assigning a map where layer 0 was a
                // StreetMapLayer or a DecorationLayer turns slot 0 into a MapLayer.
                MapLayer mapLayer = new MapLayer();
                mapLayer.Map = value;

                // Replacing slot 0 drops the old layer along with its FileName and Visible
                // settings.
                if (layers.Count == 0)
                    layers.Add(mapLayer);
                else layers[0] = mapLayer;
            }
        }

        /// <summary>
        /// Horizontal pixel offset of the inner div in RenderContents. The ZoomFactor setter and
        /// ScrollTo shift it, LoadFromFile and LoadFromXml reset it to 0, and posted JSON can
        /// overwrite it.
        /// </summary>
        private float scrollX = 0;
        internal float ScrollX
        {
            get { return scrollX; }
            set { scrollX = value; }
        }

        private float scrollY = 0;
        internal float ScrollY
        {
            get { return scrollY; }
            set { scrollY = value; }
        }

        /// <summary>
        /// Click position in control pixels, taken from posted JSON. Point.Empty means no click, so
        /// LoadPostData returns false; a click exactly at (0,0) also equals Point.Empty and is
        /// treated the same way.
        /// </summary>
        private System.Drawing.Point cursor = System.Drawing.Point.Empty;
        internal System.Drawing.Point Cursor
        {
            get { return cursor; }
            set { cursor = value; }
        }

        /// <summary>
        /// Posted mouse button; LoadProperties maps the value 2 to Right and anything else, or a
        /// missing value, to Left.
        /// </summary>
        private MouseButton button;
        internal MouseButton Button
        {
            get { return button; }
            set { button = value; }
        }

        /// <summary>
        /// Geographic position of a slippy-mode click, passed on to MapClick.
        /// </summary>
        private LatLong location;
        internal LatLong Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Decoration found from the posted decoration and layer indexes, or null when that lookup
        /// fails.
        /// </summary>
        private SlippyDecoration decoration;
        internal SlippyDecoration Decoration
        {
            get { return decoration; }
            set { decoration = value; }
        }

        internal string TileFilePrefix
        {
            // Taken from StringTable; both the tile writers and GetTileUrls build file names from
            // it, so written files and requested URLs stay in step.
            get { return StringTable.GetString(3940); }
        }
        
        internal string HiddenFieldName
        {
            // Derived from ClientID, e.g. "MapView1" gives "MapView1_cursorStorage". The same name
            // is registered as the hidden field, used in the submit script and read back in
            // LoadPostData.
            get { return this.ClientID + "_cursorStorage"; }
        }
        
        internal Rectangle ViewBounds
        {
            // Full size of the scaled map, with factors below 100 treated as 100 and the result
            // truncated to int. Example: a 500x400 control at 250 gives 1250x1000.
            get { return new Rectangle(0, 0, (int)(Math.Max(zoomFactor / 100, 1) * Width.Value),
                        (int)(Math.Max(zoomFactor / 100, 1) * Height.Value)); }
        }

        internal Rectangle TileBounds
        {
            get
            {
                // Without MaxImageSize, one tile covers the whole view. Example: a 1250x1000 view
                // with MaxImageSize 512x512 gives columns = ceil(2.44) = 3 and rows = ceil(1.95) =
                // 2, so tiles are 1250/3 = 416 by 1000/2 = 500. Integer division can leave the
                // tile grid a few pixels short of the view.
                Size size = ViewBounds.Size;
                if (!MaxImageSize.IsEmpty)
                {
                    double columns = Math.Ceiling((double)ViewBounds.Width / (double)MaxImageSize.Width);
                    double rows = Math.Ceiling((double)ViewBounds.Height / (double)MaxImageSize.Height);
                    size = new Size((int)ViewBounds.Width / (int)columns, (int)ViewBounds.Height / (int)rows);
                }
                return new Rectangle(new System.Drawing.Point(0, 0), size);
            }
        }

        internal int LayerCount
        {
            // When Layers is empty this returns the count stored through the setter; otherwise the
            // stored value is ignored.
            get { return Layers.Count() > 0 ? Layers.Count() : layerCount; }
            set { layerCount = value; }
        }

        internal int TileColumns
        {
            // Recomputed from the truncated tile width. In the 1250-wide example, ceil(1250 / 416)
            // = ceil(3.005) gives 4 columns, the last one starting at 1248.
            get { return (int)Math.Ceiling((float)ViewBounds.Width / (float)TileBounds.Width); }
        }

        internal int TileRows
        {
            // Same rule for rows; 1000 / 500 gives exactly 2.
            get { return (int)Math.Ceiling((float)ViewBounds.Height / (float)TileBounds.Height); }
        }

        /// <summary>
        /// Gets or sets the type of library used in the client-side scripts.
        /// </summary>
        [Category("Client side")]
        [Description("Specifies which library will be used in the control's client-side scripts.")]
        public ClientScriptMode ClientScriptMode
        {
            // ClientManager is reached through its type name here, so this setting lives on
            // ClientManager and is shared with every MapView in the application rather than held
            // per instance.
            get { return ClientManager.ClientScriptMode; }
            set 
            {
                ClientManager.ClientScriptMode = value;
            }
        }

        /// <summary>
        /// Script URL put into the reference template in OnPreRender when ClientSideMode is GdiMap.
        /// </summary>
        private string mappingJs = "";
        /// <summary>
        /// Specifies the URL to the IxvoTran.Mapping.js file.
        /// </summary>
        [Category("Client side")]
        [Description("Specifies the URL to the IxvoTran.Mapping.js file.")]
        public string ClientScriptLocation
        {
          get { return mappingJs; }
          set { mappingJs = value; }
        }

        /// <summary>
        /// Script URL put into the reference template for every ClientSideMode other than GdiMap.
        /// </summary>
        private string slippyMappingJs = "";
        /// <summary>
        /// Specifies the URL to the IxvoTran.Mapping.SlippyTiles.js file.
        /// </summary>
        [Category("Client side")]
        [Description("Specifies the URL to the IxvoTran.Mapping.SlippyTiles.js file.")]
        public string SlippyClientScriptLocation
        {
            get { return slippyMappingJs; }
            set { slippyMappingJs = value; }
        }
        /// <summary>
        /// Specifies the URL to the JQuery script file.
        /// </summary>
        [Description("Specifies the URL to the JQuery script file.")]
        [Category("Client side")]
        public string JQueryLocation
        {
            get
            {
                // Like ClientScriptMode, this reads and writes a value held on ClientManager
                // rather than on this control.
                return ClientManager.JQueryLocation;
            }
            set
            {
                ClientManager.JQueryLocation = value;
            }
        }

        /// <summary>
        /// Specifies the URL to the Microsoft Ajax script file.
        /// </summary>
        [Category("Client side")]
        [Description("Specifies the URL to the Microsoft Ajax script file.")]
        public string MsAjaxLocation
        {
            get
            {
                return ClientManager.MsAjaxLocation;
            }
            set
            {
                ClientManager.MsAjaxLocation = value;
            }
        }

        /// <summary>
        /// When false, OnPreRender skips registering the script reference built from
        /// ClientScriptLocation or SlippyClientScriptLocation; the mode-specific startup scripts
        /// are still registered.
        /// </summary>
        private bool addScriptReferences = true;
        /// <summary>
        /// Specifies whether the control should render references to the client scripts.
        /// </summary>
        [Description("Specifies whether the control should render references to the client scripts.")]
        [Category("Client side")]
        public bool AddScriptReferences
        {
            get { return addScriptReferences; }
            set { addScriptReferences = value; }
        }

        /// <summary>
        /// Chooses the branch in OnPreRender (GdiMap or not) and, in RaisePostDataChangedEvent,
        /// whether a click goes to MapClick (SlippyTiles) or to MapElementClick (any other mode).
        /// </summary>
        private ClientSideMode clientSideMode;
        /// <summary>
        /// Specifies the type of map rendered in the control.
        /// </summary>
        [Description("Specifies the type of map rendered in the control.")]
        [Category("Client side")]
        public ClientSideMode ClientSideMode
        {
            get { return clientSideMode; }
            set { clientSideMode = value; }
        }

        /// <summary>
        /// Constructs and initializes a new instance of the Mapview class.
        /// </summary>
        public MapView()
            : base(System.Web.UI.HtmlTextWriterTag.Div)
        {
            // Size, colour, image settings and locations are set through their properties so that
            // a control built in code, by GenerateMap or by GenerateCache starts from the same
            // values as the designer defaults.
            BackColor = Color.White;
            Width = new Unit(500, UnitType.Pixel);
            Height = new Unit(500, UnitType.Pixel);
            layers = new List<Layer<Color, GdiPalette>>();
            ImageFormat = "image/png";
            ImageQuality = 95;
            ImageLocation = "";
            VirtualLocation = "";
            ServiceLocation = "/MapService.asmx";
            // Runs on every construction, including the instances created by GenerateMap and
            // GenerateCache.
            RuntimePolicy.UseCaching = false;

            // SlippyTiles
            slippyLayers = new List<SlippyLayer>();
            MinZoomLevel = 0;
            MaxZoomLevel = 20;
            // An all-zero rectangle is the starting bounds until posted JSON supplies MapBounds.
            MapBounds = new LatLongRect(0, 0, 0, 0);
        }

        /// <summary>
        /// Processes the field names passed in the request to the browser, and returns a flag indicating
        /// whether the content of the published fields was changed due to the postback.
        /// </summary>
        /// <param name="postDataKey">A Generic Type collection of name/value pairs 
        /// as reported by HTTP for the current request.</param>
        /// <param name="postCollection">A NameValueCollection that contains collections of the query string, form,
        /// cookie and server variables.</param>
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            // Reads the hidden field by its computed name rather than by postDataKey. Because
            // OnPreRender calls RegisterRequiresPostBack, this runs on every postback even when no
            // field named after UniqueID was posted.
            string json = postCollection[HiddenFieldName];
            LoadProperties(this, json);
            // Only file names and flags travel in the JSON, so each MapLayer and StreetMapLayer is
            // reloaded from disk unless cached images are in use. Layers of other types are left
            // as posted.
            foreach (var v in Layers)
            {
                if (v is MapLayer)
                {
                    MapLayer m = v as MapLayer;
                    if (!UseCachedImages)
                        m.LoadFromFile(m.FileName, m.LoadDatabase, m.LabelField);
                }
                else if (v is StreetMapLayer)
                {
                    StreetMapLayer m = v as StreetMapLayer;
                    if (!UseCachedImages)
                        m.LoadFromXml(m.FileName);
                }
            }
            // Returning true makes ASP.NET call RaisePostDataChangedEvent later in the page cycle,
            // so only a posted cursor position leads to a click event.
            return !Cursor.IsEmpty;
        }

        /// <summary>
        /// Raises change events that have occurred between postbacks.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            // Slippy clicks report the posted location, cursor, decoration and button. Every other
            // mode converts the cursor into map coordinates and hit-tests the layers.
            if (ClientSideMode == ClientSideMode.SlippyTiles)
                RaiseMapClicked(Location, Cursor, Decoration, Button);
            else
                RaiseMapElementClick(Cursor, Button);
        }

        /// <summary>
        /// Raises the System.Web.UI.Control.PreRender event.
        /// </summary>
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            // The ClientManager adds the shared library scripts to the page before this control's
            // own scripts are registered.
            ClientManager client = new ClientManager();

            client.AddScriptsToPage(Page);

            if (AddScriptReferences)
            {
                // The StringTable entry is used as a format template with the chosen script URL
                // filled into its {0} slot. The key is built from UniqueID, so each control
                // instance registers its reference once per page.
                string script = StringTable.GetString(1257);
                string src;

                if (ClientSideMode != ClientSideMode.GdiMap)
                    src = SlippyClientScriptLocation;
                else
                    src = ClientScriptLocation;

                string main = string.Format(script, src);
                if (!this.Page.ClientScript.IsStartupScriptRegistered(this.GetType(), this.UniqueID + "_mapCS"))
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.UniqueID + "_mapCS", main);
            }

            // Both branches assemble a startup script from StringTable fragments around ClientID,
            // insert ControlLoadedScript only when it is not empty, and register it once under a
            // UniqueID-based key. Each branch then registers a submit statement that names the
            // hidden field.
            if (ClientSideMode == ClientSideMode.GdiMap)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(client.GetLoadScript());
                sb.Append(StringTable.GetString(1373) + this.ClientID + StringTable.GetString(1468));
                sb.Append(StringTable.GetString(1521) + this.ClientID + StringTable.GetString(1661));

                if (ControlLoadedScript != "")
                    sb.Append(StringTable.GetString(1670) + ControlLoadedScript + StringTable.GetString(1787));

                sb.Append(StringTable.GetString(1814));
                sb.Append(StringTable.GetString(1948));

                string cs = sb.ToString();
                if (!this.Page.ClientScript.IsStartupScriptRegistered(this.GetType(), this.UniqueID + StringTable.GetString(1957)))
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.UniqueID + StringTable.GetString(1957), cs, true);

                cs = StringTable.GetString(1986) + this.ClientID + StringTable.GetString(2053) + HiddenFieldName + StringTable.GetString(2116);
                this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.UniqueID + "_onsubmit", cs);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(StringTable.GetString(2148) + this.ClientID + StringTable.GetString(2237));
                sb.Append(StringTable.GetString(2242) + this.ClientID + StringTable.GetString(2271));
                sb.Append(StringTable.GetString(2278) + this.ClientID + StringTable.GetString(2412));

                // Which of two fragments goes into the slippy startup script depends on the
                // license check.
                if (IsLicenseValid)
                    sb.Append(StringTable.GetString(2423));
                else
                    sb.Append(StringTable.GetString(2510));

                if (ControlLoadedScript != "")
                    sb.Append(StringTable.GetString(2599) + ControlLoadedScript + StringTable.GetString(1787));

                sb.Append(StringTable.GetString(2708));

                // The two extra fragments are added only when AutoPostBack is set; both use the
                // same closing fragment.
                if (AutoPostBack)
                {
                    sb.Append(StringTable.GetString(2831) + this.ClientID + StringTable.GetString(3041));
                    sb.Append(StringTable.GetString(3056) + this.ClientID + StringTable.GetString(3041));
                }

                sb.Append(StringTable.GetString(3286));

                string cs = sb.ToString();
                if (!this.Page.ClientScript.IsStartupScriptRegistered(this.GetType(), this.UniqueID + StringTable.GetString(1957)))
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.UniqueID + StringTable.GetString(1957), cs, true);

                cs = StringTable.GetString(1986) + this.ClientID + StringTable.GetString(2053) + HiddenFieldName + StringTable.GetString(2116);
                this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.UniqueID + "_onsubmit", cs);
            }

            // The hidden field is registered empty on each render and filled on the client, and
            // RegisterRequiresPostBack makes sure LoadPostData sees it on the next request.
            Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
            Page.RegisterRequiresPostBack(this);
            // Requesting a postback event reference also makes the page emit its standard postback
            // script.
            string cv = Page.ClientScript.GetPostBackEventReference(this, HiddenFieldName);
        }

        /// <summary>
        /// Sends server control content to a provided System.Web.UI.HtmlTextWriter, which writes the content to
        /// be rendered on the browser.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // Attributes added before base.Render land on the outer div that base.Render opens.
            // The JSON state is left out in the designer, where SerializeToJson is not called.
            output.AddStyleAttribute("display", "inline-block");

            if (!this.DesignMode)
                output.AddAttribute("data-params", SerializeToJson());

            base.Render(output);
        }

        /// <summary>
        /// Renders the content of the control to the specified writer.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // The inner div fills the control and is offset by scrollX and scrollY in pixels. Any
            // exception is written to Trace and swallowed, so a failure here leaves the outer div
            // empty instead of breaking the page.
            try
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
                output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
                output.AddStyleAttribute(HtmlTextWriterStyle.Left, scrollX + "px");
                output.AddStyleAttribute(HtmlTextWriterStyle.Top, scrollY + "px");

                output.RenderBeginTag(HtmlTextWriterTag.Div);
                output.RenderEndTag();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Loads the map elements from an ESRI shapefile.
        /// </summary>
        /// <param name="fileName">The path to the file to be loaded. Relative paths are relative to the
        /// AppDomain.BaseDirectory property.</param>
        public void LoadFromFile(string fileName)
        {
            LoadFromFile(fileName, false, null);
        }

        /// <summary>
        /// Loads the map elements from an ESRI shapefile.
        /// </summary>
        /// <param name="fileName">The path to the file to be loaded. Relative paths are relative to the
        /// AppDomain.BaseDirectory property.</param>
        /// <param name="loadDatabase">true to load dBase database of shape file, otherwise false.</param>
        public void LoadFromFile(string fileName, bool loadDatabase)
        {
            LoadFromFile(fileName, loadDatabase, null);
        }

        /// <summary>
        /// Loads the map elements from an ESRI shapefile.
        /// </summary>
        /// <param name="fileName">The path to the file to be loaded. Relative paths are relative to the
        /// AppDomain.BaseDirectory property.</param>
        /// <param name="loadDatabase">true to load dBase database of shape file, otherwise false.</param>
        /// <param name="labelField">The name of a field into the shapefile database whose values will be
        /// shown in the map.</param>
        public void LoadFromFile(string fileName, bool loadDatabase, string labelField)
        {
            // Scroll is reset because the new data has its own bounds. When there is no base map,
            // or layer 0 is not a MapLayer, assigning a new Map through BaseMap puts a fresh
            // MapLayer at index 0, so the cast below finds a MapLayer.
            scrollX = scrollY = 0f;
            if (BaseMap == null || !(layers[0] is MapLayer))
                BaseMap = new Map();

            (layers[0] as MapLayer).LoadFromFile(fileName, loadDatabase, labelField);
        }

        /// <summary>
        /// Loads a street map from file. If the first layer in the control is not with StreetMap type then it will be replaced with new one.
        /// </summary>
        /// <param name="fileName">The name of the file containing the street map specification.</param>
        public void LoadFromXml(string fileName)
        {
            scrollX = scrollY = 0f;
            // A StreetMapLayer in slot 0 that has no Map, or any other layer type there, is
            // replaced by a new StreetMapLayer with an empty Map; an empty list gets one added.
            StreetMapLayer streetMapLayer = layers.Count > 0 ? layers[0] as StreetMapLayer : null;
            if (streetMapLayer == null || BaseMap == null)
            {
                streetMapLayer = new StreetMapLayer();
                streetMapLayer.Map = new Map();
                if (layers.Count == 0)
                    layers.Add(streetMapLayer);
                else layers[0] = streetMapLayer;
            }

            streetMapLayer.LoadFromXml(fileName);
        }

        /// <summary>
        /// Does nothing for null or empty JSON. Keys that are missing or null leave the current
        /// value untouched. When a non-null "Data" key is present, only the slippy keys are read
        /// and the method returns, so GdiMap keys in the same payload are ignored.
        /// </summary>
        private static void LoadProperties(MapView map, string json)
        {
            if (!String.IsNullOrEmpty(json))
            {
                // The registered converters let nested values be re-serialized and deserialized
                // into typed objects such as LatLong, Size and the slippy layers, which is why
                // each such value makes a Serialize/Deserialize round trip below.
                JavaScriptSerializer ser = new JavaScriptSerializer();
                ser.MaxJsonLength = int.MaxValue;
                ser.RegisterConverters(new JavaScriptConverter[] {
                        new RectConverter(),
                        new IxvoTran.Mapping.WebForms.PointConverter(),
                        new Codec.SizeConverter(),
                        new LatLongConverter(),
                        new LatLongRectConverter(),
                        new SlippyLayerConverter(),
                        new SlippyDecorationConverter()});

                Dictionary<string, object> o = ser.Deserialize<Dictionary<string, object>>(json);
                if (o.ContainsKey("AutoPostBack"))
                    if (o["AutoPostBack"] != null)
                        map.AutoPostBack = (bool)o["AutoPostBack"];

                if (o.ContainsKey("Data"))
                    if (o["Data"] != null)
                    {
                        ArrayList list;
                        if (o.ContainsKey("Center"))
                            if (o["Center"] != null)
                                map.Center = ser.Deserialize<LatLong>(ser.Serialize(o["Center"]));

                        if (o.ContainsKey("ZoomLevel"))
                            if (o["ZoomLevel"] != null)
                                map.ZoomLevel = Convert.ToInt32(o["ZoomLevel"], CultureInfo.InvariantCulture);

                        if (o.ContainsKey("MinZoomLevel"))
                            if (o["MinZoomLevel"] != null)
                                map.MinZoomLevel = Convert.ToInt32(o["MinZoomLevel"], CultureInfo.InvariantCulture);

                        if (o.ContainsKey("MaxZoomLevel"))
                            if (o["MaxZoomLevel"] != null)
                                map.MaxZoomLevel = Convert.ToInt32(o["MaxZoomLevel"], CultureInfo.InvariantCulture);

                        // Map layers are appended before overlays, and both go into the single
                        // SlippyLayers list. The "SlippyLayer" index in a posted click therefore
                        // counts map layers first, then overlays, in posted order, on top of any
                        // layers already in the list.
                        if (o.ContainsKey("SlippyLayers"))
                            if (o["SlippyLayers"] != null)
                            {
                                list = (ArrayList)o["SlippyLayers"];
                                foreach (object d in list)
                                {
                                    SlippyMapLayer mapLayer = ser.Deserialize<SlippyMapLayer>(ser.Serialize(d));
                                    map.SlippyLayers.Add(mapLayer);
                                }
                            }

                        if (o.ContainsKey("SlippyOverlays"))
                            if (o["SlippyOverlays"] != null)
                            {
                                list = (ArrayList)o["SlippyOverlays"];
                                foreach (object d in list)
                                {
                                    SlippyDecorationLayer overlay = ser.Deserialize<SlippyDecorationLayer>(ser.Serialize(d));
                                    map.SlippyLayers.Add(overlay);
                                }
                            }

                        if (o.ContainsKey("MapClick"))
                            if (o["MapClick"] != null)
                            {
                                Dictionary<string, object> mapclick = ser.Deserialize<Dictionary<string, object>>(ser.Serialize(o["MapClick"]));
                                if (mapclick.ContainsKey("Location"))
                                    if (mapclick["Location"] != null)
                                        map.Location = ser.Deserialize<LatLong>(ser.Serialize(mapclick["Location"]));
                                if (mapclick.ContainsKey("Cursor"))
                                    if (mapclick["Cursor"] != null)
                                    {
                                        var c = ser.Deserialize<PointF>(ser.Serialize(mapclick["Cursor"]));
                                        map.Cursor = new System.Drawing.Point((int)(c.X), (int)(c.Y));
                                    }
                                // A button value of 2 selects Right; any other value, or a missing
                                // one, selects Left.
                                if (mapclick.ContainsKey("Button") && mapclick["Button"] != null)
                                    map.Button = (MouseButton)((Convert.ToInt32(mapclick["Button"]) == 2) ? MouseButton.Right : MouseButton.Left);
                                else map.Button = MouseButton.Left;

                                if (mapclick.ContainsKey("Decoration"))
                                    if (mapclick["Decoration"] != null)
                                    {
                                        // An out-of-range index, or an index that points at a
                                        // layer that is not a SlippyDecorationLayer, throws inside
                                        // the try and leaves Decoration null.
                                        int decoration = ((int)mapclick["Decoration"]);
                                        int layer = ((int)mapclick["SlippyLayer"]);
                                        try
                                        {
                                            map.Decoration = (map.SlippyLayers[layer] as SlippyDecorationLayer).Decorations[decoration];
                                        }
                                        catch { map.Decoration = null; }
                                    }
                            }

                        if (o.ContainsKey("ActiveLayer"))
                            if (o["ActiveLayer"] != null)
                                map.ActiveLayer = map.SlippyMapLayers[(int)o["ActiveLayer"]];

                        if (o.ContainsKey("MapBounds"))
                            if (o["MapBounds"] != null)
                                map.MapBounds = ser.Deserialize<LatLongRect>(ser.Serialize(o["MapBounds"]));

                        return;
                    }

                if (o.ContainsKey("ServiceLocation"))
                    if (o["ServiceLocation"] != null)
                        map.ServiceLocation = (o["ServiceLocation"]).ToString();
                if (o.ContainsKey("ImageLocation"))
                    if (o["ImageLocation"] != null && IsInsideBaseDirectory((o["ImageLocation"]).ToString()))
                        map.ImageLocation = (o["ImageLocation"]).ToString();
                if (o.ContainsKey("VirtualLocation"))
                    if (o["VirtualLocation"] != null)
                        map.VirtualLocation = (o["VirtualLocation"]).ToString();

                if (o.ContainsKey("Layers"))
                    if (o["Layers"] != null)
                    {
                        // Each posted layer is recreated from its "type" name and appended to
                        // Layers, after any layers already there. Only the short type name is
                        // compared, and names other than the three below are skipped; a name
                        // Type.GetType cannot resolve returns null, and reading its Name throws.
                        foreach (object l in ser.Deserialize<System.Collections.ArrayList>(ser.Serialize(o["Layers"])))
                        {
                            IDictionary d = ser.Deserialize<IDictionary>(ser.Serialize(l));
                            Type type = Type.GetType(d["type"].ToString());
                            if (type.Name == "MapLayer")
                            {
                                MapLayer mapLayer = new MapLayer();
                                mapLayer.Visible = (bool)d["visible"];
                                // InsideBaseDirectory throws ArgumentException for a path that
                                // resolves outside the base directory, which stops the whole load
                                // at this layer.
                                mapLayer.FileName = InsideBaseDirectory(d["fileName"].ToString());
                                mapLayer.LoadDatabase = (bool)d["loadDatabase"];
                                if (d["labelField"] != null)
                                    mapLayer.LabelField = d["labelField"].ToString();
                                map.Layers.Add(mapLayer);
                            }
                            else if (type.Name == "StreetMapLayer")
                            {
                                StreetMapLayer streetMapLayer = new StreetMapLayer();
                                streetMapLayer.Visible = (bool)d["visible"];
                                streetMapLayer.FileName = InsideBaseDirectory(d["fileName"].ToString());
                                map.Layers.Add(streetMapLayer);
                            }
                            else if(type.Name == "DecorationLayer")
                            {
                                // A decoration layer carries only its bounding box and visibility;
                                // its content is not part of the posted JSON.
                                DecorationLayer decorationLayer = new DecorationLayer(ser.Deserialize<Rect>(ser.Serialize(d["boundingBox"])));
                                decorationLayer.Visible = (bool)d["visible"];
                                map.Layers.Add(decorationLayer);
                            }
                        }
                    }

                // Size is applied before the zoom keys so that the ZoomFactor setter shifts scroll
                // for the posted dimensions.
                if (o.ContainsKey("Size"))
                    if (o["Size"] != null)
                    {
                        Size size = ser.Deserialize<Size>(ser.Serialize(o["Size"]));
                        map.Width = new Unit(size.Width, UnitType.Pixel);
                        map.Height = new Unit(size.Height, UnitType.Pixel);
                    }

                if (o.ContainsKey("MaxImageSize"))
                    if (o["MaxImageSize"] != null)
                        map.MaxImageSize = ser.Deserialize<Size>(ser.Serialize(o["MaxImageSize"]));

                // The bounds are set before ZoomFactor so that the posted factor is clamped
                // against the posted range. ScrollX and ScrollY come after it, so the posted
                // offsets replace the shift the setter just made.
                if (o.ContainsKey("MinZoomFactor"))
                    if (o["MinZoomFactor"] != null)
                        map.MinZoomFactor = Convert.ToSingle(o["MinZoomFactor"], CultureInfo.InvariantCulture);

                if (o.ContainsKey("MaxZoomFactor"))
                    if (o["MaxZoomFactor"] != null)
                        map.MaxZoomFactor = Convert.ToSingle(o["MaxZoomFactor"], CultureInfo.InvariantCulture);

                if (o.ContainsKey("ZoomFactor"))
                    if (o["ZoomFactor"] != null)
                        map.ZoomFactor = Convert.ToSingle(o["ZoomFactor"], CultureInfo.InvariantCulture);

                if (o.ContainsKey("ScrollX"))
                    if (o["ScrollX"] != null)
                        map.ScrollX = Convert.ToSingle(o["ScrollX"], CultureInfo.InvariantCulture);

                if (o.ContainsKey("ScrollY"))
                    if (o["ScrollY"] != null)
                        map.ScrollY = Convert.ToSingle(o["ScrollY"], CultureInfo.InvariantCulture);

                if (o.ContainsKey("Cursor"))
                    if (o["Cursor"] != null)
                    {
                        // Fractional client coordinates are truncated toward zero when converted
                        // to Point.
                        var c = ser.Deserialize<PointF>(ser.Serialize(o["Cursor"]));
                        map.Cursor = new System.Drawing.Point((int)(c.X), (int)(c.Y));
                    }

                if (o.ContainsKey("Button") && o["Button"] != null)
                    map.Button = (MouseButton)((Convert.ToInt32(o["Button"]) == 2) ? MouseButton.Right : MouseButton.Left);
                else map.Button = MouseButton.Left;
            }
        }

        // A posted path is kept inside the application's base directory, the folder that Map
        // resolves relative file names against and that holds the files the page loads.
        private static bool IsInsideBaseDirectory(string path)
        {
            // A trailing separator is added so that a sibling folder sharing the prefix, such as
            // "app2" next to "app", does not pass. With base "C:\app\", "images" resolves to
            // "C:\app\images" and passes, while "..\x" resolves to "C:\x" and fails. Path.Combine
            // returns a rooted path unchanged, so absolute paths are checked as given, and the
            // comparison ignores case.
            string folder = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;
            return Path.GetFullPath(Path.Combine(folder, path)).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the path unchanged, not its resolved full form, so relative names are still
        /// resolved later by the layer that loads the file.
        /// </summary>
        private static string InsideBaseDirectory(string path)
        {
            if (!IsInsideBaseDirectory(path))
                throw new ArgumentException("The posted path is outside the application folder.", "path");
            return path;
        }

        /// <summary>
        /// MapViewConverter decides which members of the control appear in the JSON; the raised
        /// recursion and length limits let large layer data through.
        /// </summary>
        internal string SerializeToJson()
        {
            JavaScriptSerializer ser = new JavaScriptSerializer();
            ser.RecursionLimit = 10000;
            ser.MaxJsonLength = int.MaxValue;
            ser.RegisterConverters(new JavaScriptConverter[] {
                    new Codec.SizeConverter(),
                    new MapViewConverter()});
            return ser.Serialize(this); 
        }

        /// <summary>
        /// Initializes a new MapView and loads it with the provided initialization JSON.
        /// </summary>
        /// <param name="json">The initialization JSON.</param>
        public static string GenerateMap(string json)
        {
            // Works on a fresh control with no page attached, so the result reflects constructor
            // defaults plus what the JSON sets; GdiMap layers come back with the posted file names
            // but are not loaded from disk here.
            MapView mapView = new MapView();
            LoadProperties(mapView, json);

            JavaScriptSerializer ser = new JavaScriptSerializer();
            ser.RecursionLimit = 10000;
            ser.MaxJsonLength = int.MaxValue;
            ser.RegisterConverters(new JavaScriptConverter[] {
                    new Codec.SizeConverter(),
                    new MapViewConverter()});
            return ser.Serialize(mapView); 
        }

        /// <summary>
        /// Picks the layer's own file name and falls back to the file of layer 0 when that is a
        /// MapLayer. A DecorationLayer at index 2 over "C:\maps\world.shp" at factor 100 therefore
        /// gets the folder "world_zoom_100_layer_2"; with no usable name the folder begins with
        /// "_zoom_".
        /// </summary>
        private string getMapLayerName(Layer<Color, GdiPalette> layer)
        {
            if (layer is MapLayer && (layer as MapLayer).FileName != "")
                return (layer as MapLayer).FileName;

            if (layer is StreetMapLayer && (layer as StreetMapLayer).FileName != "")
                return (layer as StreetMapLayer).FileName;

            if (layers[0] is MapLayer && (layers[0] as MapLayer).FileName != "")
                return (layers[0] as MapLayer).FileName;

            return "";
        }

        /// <summary>
        /// Generates tile cache images.
        /// </summary>
        public static void GenerateCache(string mapFile, string outputFolder, Size viewSize, Size tileSize,
            double minZoomFactor, double maxZoomFactor, double zoomStep, string imageFormat, int imageQuality, int layerIndex)
        {
            // -1 for numbers and "" for the format mean that the constructor default is kept. For
            // tileSize only Width is tested, so a Width other than -1 applies both dimensions.
            MapView mapView = new MapView();
            mapView.ImageLocation = outputFolder;

            // Viewport size
            if (viewSize.Width != -1)
                mapView.Width = new Unit(viewSize.Width, UnitType.Pixel);
            if (viewSize.Height != -1)
                mapView.Height = new Unit(viewSize.Height, UnitType.Pixel);

            // Tile size
            if (tileSize.Width != -1)
                mapView.MaxImageSize = tileSize;

            // Zoom
            if (minZoomFactor != -1)
                mapView.MinZoomFactor = minZoomFactor;
            if (maxZoomFactor != -1)
                mapView.MaxZoomFactor = maxZoomFactor;
            if (zoomStep != -1)
                mapView.ZoomStep = zoomStep;

            // Image
            if (imageFormat != "")
                mapView.ImageFormat = imageFormat;
            if (imageQuality != -1)
                mapView.ImageQuality = imageQuality;


            // The extension test is an exact, case-sensitive match on ".osmxml"; every other file
            // is loaded as a shapefile.
            if (Path.GetExtension(mapFile) == ".osmxml")
            {
                StreetMapLayer streetMapLayer = new StreetMapLayer();
                mapView.Layers.Add(streetMapLayer);
                streetMapLayer.LoadFromXml(mapFile);
            }
            else
            {
                MapLayer mapLayer = new MapLayer();
                mapView.Layers.Add(mapLayer);
                mapLayer.LoadFromFile(mapFile);
            }

            // layerIndex only goes into the folder names; the map is always drawn from Layers[0].
            // An empty outputFolder makes WriteTileCache call Server.MapPath, which needs a
            // current HttpContext.
            mapView.WriteTileCache(layerIndex);
        }

        internal void WriteTileCache(int layerIndex)
        {
            // One encoder and one quality parameter are reused for every tile file written below.
            ImageCodecInfo imgCodInf = GetCodecForMimeType(ImageFormat);
            EncoderParameters enPrms = new EncoderParameters(1);

            enPrms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ImageQuality);

            bool isValid = IsLicenseValid;
            // zoomFactor is stepped through the field, not the property, so no clamping, no scroll
            // shift and no ZoomLevelChanged event happen while levels are generated. The saved
            // factor is put back after the last level.
            double tmp = ZoomFactor;
            this.zoomFactor = this.minZoomFactor;
            Layer<Color, GdiPalette> layer = Layers[0];
            do
            {
                // Cached layer state is cleared, and street labels are recomputed, for each zoom
                // level before any tile at that level is drawn.
                layer.ClearCache();
                DrawImagesLayer(ViewBounds, layer);
                string name = String.Format("{0}_zoom_{1}_layer_{2}", Path.GetFileNameWithoutExtension(getMapLayerName(layer)), zoomFactor.ToString(), layerIndex);
                string loc = FixDirectoryName(ImageLocation == "" ? HttpContext.Current.Server.MapPath("/images") : ImageLocation) + Path.DirectorySeparatorChar + name;
                // The folder for each level is deleted and recreated, so tiles left over from an
                // earlier run at that level are removed before new ones are written.
                if (Directory.Exists(loc))
                    Directory.Delete(loc, true);
                if (!Directory.Exists(loc))
                {
                    Directory.CreateDirectory(loc);

                    // Tiles are visited row by row; file names carry the row and then the column,
                    // the same order GetTileUrls lists them in.
                    Rectangle tile = TileBounds;
                    int height = TileRows;
                    int width = TileColumns;

                    for (int row = 0; row < height; row++)
                    {
                        tile.Y = row * tile.Height;

                        for (int col = 0; col < width; col++)
                        {
                            tile.X = col * tile.Width;

                            string file = TileFilePrefix + "x" + row + "x" + col +
                                                GetMimeTypeExtension(imgCodInf.MimeType);

                            string physicalFile = loc + Path.DirectorySeparatorChar + file;
                            if (!File.Exists(physicalFile))
                            {
                                // Without a valid license, only the top-left tile of each level
                                // gets the "Dev Version" label.
                                bool isFirst = !isValid && row == 0 && col == 0;
                                Bitmap image = DrawImageLayer(ViewBounds, tile, layer, isFirst);
                                image.Save(physicalFile, imgCodInf, enPrms);
                                image.Dispose();
                            }
                        }
                    }
                } 
                // The loop runs at least once and stops at the first factor above maxZoomFactor,
                // e.g. min 0, step 10 and max 25 give levels 0, 10 and 20.
                zoomFactor += zoomStep;
            } while (zoomFactor <= maxZoomFactor);
            zoomFactor = tmp;
        }

        /// <summary>
        /// Generates tile cache images.
        /// </summary>
        public void GenerateImages()
        {
            GenerateImages(false);
        }

        /// <summary>
        /// Generates tile cache images.
        /// </summary>
        public void GenerateImages(bool overwrite)
        {
            // Unlike WriteTileCache, every layer is rendered, each into folders named with its
            // position in the list.
            ImageCodecInfo imgCodInf = GetCodecForMimeType(ImageFormat);
            EncoderParameters enPrms = new EncoderParameters(1);

            enPrms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ImageQuality);
            bool isValid = IsLicenseValid;
            foreach (Layer<Color, GdiPalette> layer in layers)
            {
                // The user's zoom factor is saved per layer and restored after that layer's
                // levels, so the next layer starts again from minZoomFactor.
                double tmp = ZoomFactor;
                this.zoomFactor = this.minZoomFactor;
                do
                {
                    layer.ClearCache();
                    DrawImagesLayer(ViewBounds, layer);
                    // IndexOf returns the first position of the layer, so one instance added twice
                    // writes both passes into the same folders.
                    string name = String.Format("{0}_zoom_{1}_layer_{2}", Path.GetFileNameWithoutExtension(getMapLayerName(layer)), zoomFactor.ToString(), layers.IndexOf(layer));
                    string loc = FixDirectoryName(ImageLocation == "" ? HttpContext.Current.Server.MapPath("/images") : ImageLocation) + Path.DirectorySeparatorChar + name;
                    // Without overwrite, an existing folder for a level is skipped as a whole,
                    // even if it holds only some of the tiles; with overwrite it is deleted and
                    // regenerated.
                    if (Directory.Exists(loc) && overwrite )
                        Directory.Delete(loc, true);
                     
                    if (!Directory.Exists(loc))
                    {
                        Directory.CreateDirectory(loc);

                        Rectangle tile = TileBounds;
                        int height = TileRows;
                        int width = TileColumns;

                        for (int row = 0; row < height; row++)
                        {
                            tile.Y = row * tile.Height;

                            for (int col = 0; col < width; col++)
                            {
                                tile.X = col * tile.Width;

                                string file = TileFilePrefix + "x" + row + "x" + col +
                                                    GetMimeTypeExtension(imgCodInf.MimeType);

                                string physicalFile = loc + Path.DirectorySeparatorChar + file;
                                if (!File.Exists(physicalFile))
                                {
                                    bool isFirst = !isValid && row == 0 && col == 0;
                                    Bitmap image = DrawImageLayer(ViewBounds, tile, layer, isFirst);
                                    image.Save(physicalFile, imgCodInf, enPrms);
                                    image.Dispose();
                                }
                            }
                        }
                    }
                    zoomFactor += zoomStep;
                } while (zoomFactor <= maxZoomFactor);
                zoomFactor = tmp;
            }
        }

        /// <summary>
        /// Returns one list of URLs per layer, in row-major order, built with the same folder and
        /// file naming as the tile writers at the current zoomFactor. The URLs point at existing
        /// files only when that factor is one of the generated levels: with min 0 and step 10,
        /// factor 110 matches a folder but 105 does not.
        /// </summary>
        internal List<List<string>> GetTileUrls()
        {
            ImageCodecInfo imgCodInf = GetCodecForMimeType(ImageFormat);

            int tileRows = TileRows;
            int tileCols = TileColumns;

            List<List<String>> images = new List<List<string>>();
            
            for (int i = 0; i < layers.Count; ++i)
            {
                List<string> imagesLayer = new List<string>();
                
                string zoomImagesDirectory = String.Format("{0}_zoom_{1}_layer_{2}", Path.GetFileNameWithoutExtension(getMapLayerName(layers[i])), zoomFactor.ToString(), i);
                // The virtual base plus the folder name mirrors the physical path from
                // ImageLocation, and UrlPathEncode escapes characters such as spaces in the file
                // names.
                string imagesDirectory = FixDirectoryName(VirtualLocation == "" ? "/images" : VirtualLocation) + "/" + zoomImagesDirectory;
                
                for (int row = 0; row < tileRows; row++)
                {
                    for (int col = 0; col < tileCols; col++)
                    {
                        string file = TileFilePrefix + "x" + row + "x" + col + GetMimeTypeExtension(imgCodInf.MimeType);
                        string src = HttpUtility.UrlPathEncode(imagesDirectory + "/" + file);
                        imagesLayer.Add(src);
                    }
                }
                images.Add(imagesLayer);
            }
            return images;
        }

        /// <summary>
        /// Only street map layers need this step. A 1x1 bitmap just supplies a Graphics, and label
        /// placement is computed for the whole view at the current zoom before any tile of that
        /// level is drawn.
        /// </summary>
        private void DrawImagesLayer(Rectangle viewport, Layer<Color, GdiPalette> layer)
        {
            if (layer is StreetMapLayer)
            {
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    GdiCanvas graph = new GdiCanvas(g, new System.Drawing.Point(0, 0));
                    graph.Transform = DrawingTransform(layer, viewport, new Rectangle(0, 0, 1, 1));
                    graph.ZoomFactor = zoomFactor / 100;
                    (layer as StreetMapLayer).UpdateLabels(graph);
                }
            }
        }

        private Bitmap DrawImageLayer(Rectangle viewport, Rectangle tile,
            Layer<Color, GdiPalette> layer, bool isDevFirst)
        {
            // The caller owns the returned bitmap and has to dispose it; the Graphics is disposed
            // here before returning.
            Bitmap image = new Bitmap(tile.Width, tile.Height);
            Graphics graph = Graphics.FromImage(image);
            graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The transform is taken from layers[0] for every layer, so all layers are placed in
            // the base map's frame. It maps world coordinates to pixels of this tile, already
            // shifted by the tile's offset.
            graph.Transform = DrawingTransform(layers[0], viewport, tile);

            GdiCanvas gdicanvas = new GdiCanvas(graph, new System.Drawing.Point(0, 0));
            // Graphics.Transform hands back a copy, so the canvas keeps this matrix after
            // ResetTransform below clears the Graphics. The "Dev Version" text is then drawn in
            // plain tile pixels.
            gdicanvas.Transform = graph.Transform;
            gdicanvas.ZoomFactor = zoomFactor / 100;
            // worldbbox maps the viewport rectangle back to world coordinates, and devbbox does
            // the same for a tile-sized rectangle at the origin; Draw receives the first and
            // DrawLabels the second.
            Rect worldbbox = ToWorld(graph, viewport);
            Rect devbbox = ToWorld(graph, TileBounds);
            graph.ResetTransform();
            
            layer.Draw(gdicanvas, worldbbox);

            // For street maps the labels were placed in view pixels by DrawImagesLayer, so the
            // canvas transform is replaced with a plain translation by the tile offset rather than
            // the world transform.
            if (layer is StreetMapLayer)
            {
                gdicanvas.Transform = new System.Drawing.Drawing2D.Matrix();
                gdicanvas.Transform.Translate(tile.X, tile.Y);
            }

            layer.DrawLabels(gdicanvas, devbbox);

            if (isDevFirst)
            {
                Font dev = new Font("Arial", 10);
                graph.DrawString("Dev Version", dev, Brushes.Red, new PointF(2, 2));
                dev.Dispose();
            }

            graph.Dispose();
            return image;
        }

        // Sets transofrm and resolution for map elements
        private System.Drawing.Drawing2D.Matrix DrawingTransform(Layer<Color, GdiPalette> layer, Rectangle viewport, Rectangle tile)
        {
            // GDI+ Matrix operations prepend, so a point goes through these steps in reverse
            // order: move the bounding-box centre to the origin, scale with the y axis flipped so
            // north is up, apply the zoom, move to the viewport centre, then subtract the tile
            // offset. Example for a 500x500 viewport, a bbox from -180..180 by -90..90, zoom 100
            // and the tile at (0,0): scale = min(498/360, 498/180) = 1.383, and world (180, 0)
            // maps to (250 + 249, 250) = (499, 250).
            System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix();
            transform.Translate(-tile.X, -tile.Y);

            Rect bbox = layer.BoundingBox;

            // Two pixels are taken off each dimension to leave a one-pixel margin on either side,
            // and Math.Max keeps the numerator at least 1 for very small viewports. The smaller of
            // the two scales keeps the aspect ratio, so the whole bbox fits.
            double xscale = Math.Max((viewport.Width - 2), 1) / bbox.Width;
            double yscale = Math.Max((viewport.Height - 2), 1) / bbox.Height;
            float scale = (float)Math.Min(xscale, yscale);

            int cx = viewport.Width / 2;
            int cy = viewport.Height / 2;

            float mc_x = (float)(bbox.XMin + bbox.XMax) / 2;
            float mc_y = (float)(bbox.YMin + bbox.YMax) / 2;

            transform.Translate(cx, cy);
            // The 0.001 floor keeps the matrix invertible at a zoom factor of 0, which ToWorld and
            // RenderingTransform rely on when they invert it.
            transform.Scale(Math.Max((float)zoomFactor / 100, 0.001f), Math.Max((float)zoomFactor / 100, 0.001f));
            transform.Scale(scale, -scale);
            transform.Translate(-mc_x, -mc_y);
            return transform;
        }
      

        /// <summary>
        /// Inverse of the base layer's drawing transform, mapping view pixels to world coordinates;
        /// with no layers it returns the identity, so ClientToMap returns the pixel values
        /// unchanged.
        /// </summary>
        private System.Drawing.Drawing2D.Matrix RenderingTransform()
        {
            if(layers.Count == 0)
                return new System.Drawing.Drawing2D.Matrix();

            System.Drawing.Drawing2D.Matrix transform = DrawingTransform(layers[0], ViewBounds, TileBounds);
            transform.Invert();
            return transform;
        }

        private Rect ToWorld(System.Drawing.Graphics graph, Rectangle rect)
        {
            PointF pt1 = new PointF(rect.Left, rect.Top);
            PointF pt2 = new PointF(rect.Right, rect.Bottom);

            PointF[] tp = { pt1, pt2 };
            // Through the inverted world transform: Mono's libgdiplus leaves
            // Graphics.TransformPoints between coordinate spaces undone.
            System.Drawing.Drawing2D.Matrix deviceToWorld = graph.Transform;
            // The matrix read from graph.Transform is a copy, so inverting it leaves the Graphics
            // transform as it was.
            deviceToWorld.Invert();
            deviceToWorld.TransformPoints(tp);
            pt1 = tp[0];
            pt2 = tp[1];

            return new Rect(GdiCanvas.ToPoint(pt1), GdiCanvas.ToPoint(pt2));
        }

        /// <summary>
        /// Transforms a client point into a map point, without performing HitTesting.
        /// </summary>
        public IxvoTran.Mapping.Point ClientToMap(System.Drawing.Point point)
        {
            // The point is taken in ViewBounds pixels with the first tile at the origin; scrollX
            // and scrollY are not applied here.
            System.Drawing.Drawing2D.Matrix transform = RenderingTransform();
            PointF[] pts = new PointF[] { new PointF(point.X, point.Y) };
            transform.TransformPoints(pts);
            return GdiCanvas.ToPoint(pts[0]);
        }

        /// <summary>
        /// Calculates a device point from a map layer point.
        /// </summary>
        /// <param name="point">The map point to calculate device point for. </param>
        public System.Drawing.Point MapToClient(IxvoTran.Mapping.Point point)
        {
            // Needs at least one layer, because layers[0] is read directly. The result is
            // truncated to whole pixels in ViewBounds space.
            System.Drawing.Drawing2D.Matrix transform = DrawingTransform(layers[0], ViewBounds, TileBounds);
            PointF[] pts = new PointF[] { GdiCanvas.ToPointF(point) };
            transform.TransformPoints(pts);
            return new System.Drawing.Point((int)pts[0].X, (int)pts[0].Y);
        }

        /// <summary>
        /// Scrolls the map to the specified point.
        /// </summary>
        public void ScrollTo(IxvoTran.Mapping.Point point)
        {
            // Point stores longitude in X and latitude in Y, so the arguments are swapped into
            // latitude and longitude order here.
            ScrollTo(point.Y, point.X);
        }

        /// <summary>
        /// Scrolls to a GPS place to show it on the map.
        /// </summary>
        public void ScrollTo(double latitude, double longitude)
        {
            // The offset moves the requested place to the centre of the scaled view. Example with
            // a 500x500 view at zoom 100: if the place maps to (400, 300), then scrollX grows by
            // 150 and scrollY by 50.
            if (layers.Count == 0) return;

            System.Drawing.Point pt1 = new System.Drawing.Point(ViewBounds.Width / 2, ViewBounds.Height / 2);
            System.Drawing.Point pt2 = MapToClient(new IxvoTran.Mapping.Point(longitude, latitude));

            scrollX = scrollX + pt2.X - pt1.X;
            scrollY = scrollY + pt2.Y - pt1.Y;
        }
        
        public void SetZoomLevel(double zoom)
        {
            // Goes through the ZoomFactor setter, so the value is clamped, scroll is shifted and
            // ZoomLevelChanged fires; the float cast can round the value.
            ZoomFactor = (float)zoom;
        }

        public double GetZoomLevel()
        {
            return ZoomFactor;
        }
 
        public void SetZoomStep(double zoomStep)
        {
            // Unlike SetZoomLevel, the step is stored with no checks.
            this.ZoomStep = zoomStep;
        }

        public double GetZoomStep()
        {
            return ZoomStep;
        }

        public void SetScrollX(float scrollX)
        {
            // Stored directly, with no clamping to the view.
            this.ScrollX = scrollX;
        }

        public float GetScrollX()
        {
            return ScrollX;
        }

        public void SetScrollY(float scrollY)
        {
            this.ScrollY = scrollY;
        }

        public float GetScrollY()
        {
            return this.ScrollY;
        }

        #region SlippyTiles

        /// <summary>
        /// The geographical center of the map.
        /// </summary>
        [Description("The geographical center of the map.")]
        [Category("SlippyTiles")]
        [Browsable(false)]
        public LatLong Center
        {
            // Slippy-mode centre, set from posted JSON and handed back out through serialization.
            get { return center; }
            set { center = value; }
        }

        /// <summary>
        /// The geographical bounds of the map.
        /// </summary>
        [Browsable(false)]
        [Description("The geographical bounds of the map.")]
        [Category("SlippyTiles")]
        public LatLongRect MapBounds
        {
            get { return mapBounds; }
            set { mapBounds = value; }
        }

        private int zoomLevel = 0;
        /// <summary>
        /// The zoom level of the map.
        /// </summary>
        [Description("The zoom level of the map.")]
        [DefaultValue(0)]
        [Category("SlippyTiles")]
        public int ZoomLevel
        {
            // Slippy zoom level; it is not clamped against MinZoomLevel or MaxZoomLevel here.
            get { return zoomLevel; }
            set { zoomLevel = value; }
        }

        private int maxZoomLevel = 20;
        /// <summary>
        /// The maximum zoom level of the map.
        /// </summary>
        [Category("SlippyTiles")]
        [Description("The maximum zoom level of the map.")]
        [DefaultValue(20)]
        public int MaxZoomLevel
        {
            get { return maxZoomLevel; }
            set { maxZoomLevel = value; }
        }

        private int minZoomLevel = 0;
        /// <summary>
        /// The minimum zoom level of the map.
        /// </summary>
        [DefaultValue(0)]
        [Description("The minimum zoom level of the map.")]
        [Category("SlippyTiles")]
        public int MinZoomLevel
        {
            get { return minZoomLevel; }
            set { minZoomLevel = value; }
        }

        /// <summary>
        /// A list of SlippyLayer objects rendered together in the map view.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("A list of SlippyLayer objects rendered together in the map view.")]
        [Category("SlippyTiles")]
        public List<SlippyLayer> SlippyLayers
        {
            // Holds map layers and overlays together in insertion order; posted click and
            // decoration indexes refer to positions in this list.
            get {return slippyLayers; }
        }

        /// <summary>
        /// A list of SlippyMapLayer objects rendered together in the map view.
        /// </summary>
        [Category("SlippyTiles")]
        [Browsable(false)]
        [Description("A list of SlippyMapLayer objects rendered together in the map view.")]
        public List<SlippyMapLayer> SlippyMapLayers
        {
            // Builds a new filtered list on each call, so adding to the result does not change the
            // control.
            get { return slippyLayers.OfType<SlippyMapLayer>().ToList(); }
        }

        /// <summary>
        /// A list of SlippyDecorationLayer objects rendered together in the map view.
        /// </summary>
        [Browsable(false)]
        [Category("SlippyTiles")]
        [Description("A list of SlippyDecorationLayer objects rendered together in the map view.")]
        public List<SlippyDecorationLayer> SlippyOverlays
        {
            get { return slippyLayers.OfType<SlippyDecorationLayer>().ToList(); }
        }

        private SlippyMapLayer activeLayer = null;
        /// <summary>
        /// The active SlippyMap layer.
        /// </summary>
        [Category("SlippyTiles")]
        [Browsable(false)]
        [Description("The active SlippyMap layer.")]
        public SlippyMapLayer ActiveLayer
        {
            // An unset active layer falls back to the first SlippyMapLayer, or null when there is
            // none.
            get { return activeLayer ?? SlippyMapLayers.FirstOrDefault(); }
            set { activeLayer = value; }
        }
       
        /// <summary>
        /// The client script invoked on the client when control is first loaded.
        /// </summary>
        [Category("Client side")]
        [DefaultValue("")]
        [Description("Raised when the control is loaded on the client side.")]
        public string ControlLoadedScript
        {
            // Inserted into the startup script in either mode only when it is not empty.
            get { return controlLoadedScript; }
            set { controlLoadedScript = value; }
        }
        #endregion

        private void RaiseMapElementClick(System.Drawing.Point position, MouseButton button)
        {
            // Topmost layers are tested first, walking from the end of the list. Only visible
            // layers take part, and the first element found is the only one reported, so a click
            // over two overlapping layers reaches the higher one alone.
            Point point = ClientToMap(position);
            if (point == null)
                return;

            // Hit tests use the same base-layer transform as drawing, so pixel tolerances agree
            // with what is drawn on the tiles.
            GdiTransform transform = new GdiTransform(DrawingTransform(layers[0], ViewBounds, TileBounds));
            for (int index = layers.Count - 1; index >= 0; index--)
            {
                Layer<Color, GdiPalette> layer = layers[index];
                if (layer.Visible)
                {
                    MapElement element = layer.HitTest(point, transform);

                    if (element != null)
                    {
                        RaiseMapElementClick(element, position, button);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Raises MapElementClick.
        /// </summary>
        public void RaiseMapElementClick(MapElement mapElement, System.Drawing.Point position, MouseButton button)
        {
            // Public so that code which has already found an element can raise the event without a
            // hit test.
            OnMapElementClick(new MapEventArgs(mapElement, position, button));
        }

        /// <summary>
        /// Raises MapElementClick.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnMapElementClick(MapEventArgs e)
        {
            // Protected and virtual so that a derived control can act before or instead of the
            // event handlers.
            if (MapElementClick != null)
                MapElementClick(this, e);
        }

        /// <summary>Raised when the user clicks a map element.</summary>
        [Category("GdiMap")]
        [Description("Raised when the user clicks a map element.")]
        public event System.EventHandler<MapEventArgs> MapElementClick;

        /// <summary>
        /// Raises MapClick
        /// </summary>
        public void RaiseMapClicked(LatLong location, System.Drawing.Point position, SlippyDecoration decoration, MouseButton button)
        {
            // Without subscribers no event arguments are created.
            if (MapClick != null)
            {
                MapClick(this, new SlippyMapEventArgs(location, position, decoration, button));
            }
        }

        /// <summary>
        ///  Raised when the user clicks on the map surface.
        /// </summary>
        [Description("Raised when the user clicks on the map surface.")]
        [Category("SlippyTiles")]
        public event System.EventHandler<SlippyMapEventArgs> MapClick;

        /// <summary>
        /// Ordered list of GdiMap layers; index 0 is the base layer whose bounds drive every
        /// transform.
        /// </summary>
        private List<Layer<Color, GdiPalette>> layers;
        /// <summary>
        /// Only returned by LayerCount when Layers is empty.
        /// </summary>
        private int layerCount = 0;

        private LatLong center;
        private LatLongRect mapBounds;

        /// <summary>
        /// Created in the constructor and filled by LoadProperties or by code using SlippyLayers.
        /// </summary>
        private List<SlippyLayer> slippyLayers;
        /// <summary>
        /// Starts empty so that OnPreRender adds no ControlLoadedScript fragment by default.
        /// </summary>
        private string controlLoadedScript = "";
    }

}
