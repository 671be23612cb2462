using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Maui.Graphics;
using IxvoTran.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Represents a tool for displaying a collection of diagram nodes and allowing interactive modification of the diagram.
    /// </summary>
    public class Palette
    {
        public Palette()
          : this("")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <i>Palette</i> class.
        /// </summary>
        public Palette(string id)
        {
            this.id = id;

            // register default item type
            RegisterItemType(typeof(ControlNode), "std:ControlNode", "IxvoTran.Diagramming.ControlNode", 1);
        }

        /// <summary>
        /// Initializes a new instance of the <i>Palette</i> class from the supplied HTTP request.
        /// </summary>       
        /// <param name="id">The Id of the palette to restore.</param>
        /// <param name="request">The HTTP request containing diagram info.</param>
        public static Palette FromRequest(string id, HttpRequest request)
        {
            // The hidden input written by Render uses this same name, so the client posts its
            // state back under "<id>_PostData".
            string name = id + "_PostData";
            // Form is read only for form content types; any other request, or an empty field,
            // yields a fresh palette with default settings.
            if (request.HasFormContentType &&
                !string.IsNullOrEmpty(request.Form[name]))
            {
                // FromJson HTML-decodes the posted text before parsing it.
                Palette palette = FromJson(id, request.Form[name]);
                return palette;
            }
            return new Palette(id);
        }

        /// <summary>
        /// Builds the extra attributes of the palette div. A "style" entry is always present, so a
        /// width and height always reach the element.
        /// </summary>
        private string GetAttributesSerialized()
        {
            StringBuilder sb = new StringBuilder();

            // Creates the dictionary on first use, so later calls reuse it and keep the added
            // "style" entry.
            if (attributes == null)
                attributes = new Dictionary<string, object>();

            // add default properties

            if (!attributes.ContainsKey("style"))
                attributes.Add("style", "");

            if (attributes != null)
            {
                foreach (KeyValuePair<string, object> pair in attributes)
                {
                    string name = pair.Key;
                    // Invariant culture keeps numbers and dates in attribute values independent of
                    // the server locale.
                    string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);

                    if (string.Equals(name, "style"))
                    {
                        // The check is a plain substring test, so any style text containing
                        // "width" (such as "min-width" or "border-width") suppresses the default
                        // width. With the defaults an empty style becomes
                        // ";width:100px;;height:400px;" before the ";;" replacement.
                        if (value.IndexOf("width") == -1)
                            value += string.Format(";width:{0}px;", width.ToString());
                        if (value.IndexOf("height") == -1)
                            value += string.Format(";height:{0}px;", height.ToString());

                        // Collapses the doubled separators left by appending to text that already
                        // ends in ";", giving ";width:100px;height:400px;" in the example above.
                        value = value.Replace(";;", ";");
                    }

                    // Empty values are dropped, and an "id" attribute is skipped because Render
                    // writes the id itself.
                    if (!string.IsNullOrEmpty(value) &&
                        !string.Equals(name, "id"))
                    {
                        // Encoding keeps quotes in user values from closing the attribute early.
                        value = HttpUtility.HtmlAttributeEncode(value);
                        sb.Append(' ').Append(name).Append("=\"").Append(value).Append('"');
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Generates Html markup for the view.
        /// </summary>
        public string Render()
        {
            StringBuilder sb = new StringBuilder();

            // The hidden field receives the client state on submit; FromRequest reads it back by
            // the same name.
            sb.Append(string.Format("<input type='hidden' id='{0}' name='{0}'>", id + "_PostData"));
            // The JSON is attribute-encoded so it can sit inside a single-quoted attribute; the
            // client reads it back with getAttribute, which undoes the encoding.
            sb.Append(string.Format("<div {0} id='{1}' data-json='{2}'></div>", GetAttributesSerialized(), Id, HttpUtility.HtmlAttributeEncode(ToJson(this))));

            return sb.ToString();
        }

        /// <summary>
        /// Generates a JavaScript function that creates rendered view instance and loads view state from JSON. 
        /// The generated script should be called after the time when Html for the view 
        /// is rendered.
        /// </summary>
        /// <param name="functionName">Name of the JavaScript function generated to initialize view state.</param>
		public string Init(string functionName)
        {
            // The output is a script block that defines a named function but does not call it. The
            // page must call it after the markup from Render is in the document.
            StringBuilder sb = new StringBuilder();

            // include js libraries
            if (AddScriptReferences)
                sb.Append(IncludeJsLibs());

            sb.Append("<script type=\"text/javascript\">");

            // create function that loads client-side controls
            sb.Append(string.Format("function {0}() ", functionName));
            sb.Append("{");

            // find element
            sb.Append(string.Format("var element = document.getElementById('{0}');", Id));

            // during init element width and height are lost - so get them
            sb.Append(string.Format("var w = element.style.width; var h = element.style.height;"));

            // apply properties to palette
            sb.Append(string.Format("var palette = IxvoTran.Diagramming.Controls.Palette.create(element);"));
            // Restores the sizes read before create, because create loses them from the element.
            sb.Append(string.Format("palette.element.style.width = w;palette.element.style.height = h;"));
            // Hooks the client palette to the hidden "<id>_PostData" field so its state is posted
            // with the form.
            sb.Append(string.Format("palette.registerForSubmit('{0}');", id + "_PostData"));
            // Loads the settings from the data-json attribute that Render wrote.
            sb.Append("palette.fromJson(palette.element.getAttribute('data-json')); }");

            sb.Append("</script>");

            return sb.ToString();
        }

        internal string IncludeJsLibs()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("<script src='{0}' type='text/javascript'></script>", ClientScriptLocation));

            return sb.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <i>Palette</i> class from JSON.
        /// </summary>
        /// <param name="json">The palette in JSON format.</param>
        public static Palette FromJson(string json)
        {
            Palette palette = new Palette();
            // Decodes first because the stored JSON may carry HTML entities from attribute
            // encoding.
            palette.InternalLoadFromJson(HttpUtility.HtmlDecode(json));

            return palette;
        }

        /// <summary>
        /// Initializes a new instance of the <i>Palette</i> class from JSON.
        /// </summary>
        /// <param name="id">The Id of the palette.</param>
        /// <param name="json">The palette in JSON format.</param>
        public static Palette FromJson(string id, string json)
        {
            Palette view = new Palette(id);
            // Same as the id-less overload, but the palette keeps the given id so it can be
            // rendered again under the same element and field names.
            view.InternalLoadFromJson(HttpUtility.HtmlDecode(json));

            return view;
        }

        /// <summary>
        /// Loads view from JSON.
        /// </summary>
        /// <param name="json">The view in JSON format.</param>
        public void LoadFromJson(string json)
        {
            // Unlike FromJson, this passes the text through without HTML decoding.
            InternalLoadFromJson(json);
        }

        /// <summary>
        /// Null or empty input leaves every setting unchanged. Each key is applied only when
        /// present, so a partial JSON keeps the current values for the rest.
        /// </summary>
        internal void InternalLoadFromJson(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                // A throwaway view provides the diagram the persist context needs to read items
                // and fonts.
                DiagramView view = new DiagramView();
                JsonPersistContext context = new JsonPersistContext(view.Diagram, 1, false);
                JsonObject obj = context.Parse(json);

                if (obj.GetValue("enabled") != null)
                    Enabled = (bool)obj["enabled"];

                if (obj.GetValue("measureUnit") != null)
                    MeasureUnit = MeasureUnit.FromId((int)obj["measureUnit"]);
                if (obj.GetValue("iconSize") != null)
                    this.IconSize = (SizeF)context.ReadSizeF(obj["iconSize"]);
                if (obj.GetValue("newInstanceSize") != null)
                    this.NewInstanceSize = (SizeF)context.ReadSizeF(obj["newInstanceSize"]);
                if (obj.GetValue("padding") != null)
                    this.Padding = (int)obj["padding"];

                if (obj.GetValue("orientation") != null)
                    this.Orientation = (Orientation)context.ReadEnum(obj["orientation"]);
                if (obj.GetValue("columns") != null)
                    this.Columns = (int)obj["columns"];

                if (obj.GetValue("labelPosition") != null)
                    this.LabelPosition = (LabelPosition)context.ReadEnum(obj["labelPosition"]);

                if (obj.GetValue("autoConnectLinks") != null)
                    this.AutoConnectLinks = (bool)obj["autoConnectLinks"];
                if (obj.GetValue("autoConnectDistance") != null)
                    this.AutoConnectDistance = (float)(float)obj["autoConnectDistance"];

                if (obj.GetValue("minVisibleFontSize") != null)
                    this.MinVisibleFontSize = (float)(float)obj["minVisibleFontSize"];

                if (obj.GetValue("backColor") != null)
                    this.BackColor = (Microsoft.Maui.Graphics.Color)context.ReadColor(obj["backColor"]);
                if (obj.GetValue("textColor") != null)
                    this.TextColor = (Microsoft.Maui.Graphics.Color)context.ReadColor(obj["textColor"]);
                if (obj.GetValue("captionFont") != null)
                    this.CaptionFont = (IxvoTran.Drawing.Font)context.ReadFont((JsonObject)obj["captionFont"]);

                if (obj.GetValue("theme") != null)
                    this.Theme = (string)obj["theme"];
                if (obj.GetValue("shapeLibraryLocation") != null)
                    this.shapeLibraryLocation = (string)obj["shapeLibraryLocation"];

                if (obj.GetValue("categories") != null)
                {
                    foreach (JsonObject item in obj["categories"].ToArrayList())
                    {
                        PaletteCategory category = new PaletteCategory();
                        category.FromJson(item, context);
                        // Categories are appended rather than replaced, so loading into a palette
                        // that already has categories keeps the old ones as well.
                        categories.Add(category);
                    }
                }

                if (obj.GetValue("expandedItems") != null)
                    expandedItems = context.ReadIntArray(obj["expandedItems"]).ToArray();
            }
        }

        /// <summary>
        /// Serializes given view into JSON.
        /// </summary>
        /// <param name="view">The view to serialize.</param>
        public static string ToJson(Palette view)
        {
            return view.InternalToJson();
        }


        /// <summary>
        /// Serializes view into JSON.
        /// </summary>
        public string SaveToJson()
        {
            return InternalToJson();
        }

        internal string InternalToJson()
        {
            // An empty diagram exists only to back the persist context; the palette's own items
            // are written through it.
            Diagram diagram = new Diagram();
            int format = JsonPersistContext.LatestFormat;
            JsonPersistContext context = new JsonPersistContext(diagram, format);
            JsonObject obj = new JsonObject();

            obj.Add("enabled", Enabled);
            obj.Add("iconSize", context.WriteSizeF(IconSize));
            obj.Add("newInstanceSize", context.WriteSizeF(NewInstanceSize));
            obj.Add("padding", Padding);
            obj.Add("columns", Columns);
            obj.Add("labelPosition", context.WriteEnum(LabelPosition));
            obj.Add("autoConnectLinks", AutoConnectLinks);
            obj.Add("autoConnectDistance", AutoConnectDistance);
            obj.Add("minVisibleFontSize", MinVisibleFontSize);
            obj.Add("measureUnit", MeasureUnit.Id);
            obj.Add("orientation", context.WriteEnum(Orientation));
            obj.Add("backColor", context.WriteColor(BackColor));
            obj.Add("textColor", context.WriteColor(TextColor));
            obj.Add("captionFont", context.WriteFont(CaptionFont));

            if (!string.IsNullOrEmpty(Theme))
                obj.Add("theme", Theme);
            if (!string.IsNullOrEmpty(ShapeLibraryLocation))
                obj.Add("shapeLibraryLocation", ShapeLibraryLocation);

            ArrayList items = new ArrayList();
            foreach (PaletteCategory item in this.categories)
            {
                JsonObject itemObj = item.ToJson(context);
                items.Add(itemObj);
            }
            obj.Add("categories", new JsonValue(items));

            // Auto classes are emitted once per resolver. With a session that means once per
            // session, so later renders leave the key out.
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Session);
            if (!resolver.written)
            {
                obj.Add("autoClasses", JsonObject.FromDictionary(resolver.AutoClasses));
                // Marking the classes as produced prevents them from being sent again on the next
                // serialization.
                resolver.written = true;
            }

            // Copies the indexes into an ArrayList so the JSON writer can emit them as an array.
            obj.Add("expandedItems", new JsonValue(new ArrayList(expandedItems)));

            // additional scripts
            obj.Add("controlLoadedScript", controlLoadedScript);
            obj.Add("nodeSelectedScript", nodeSelectedScript);
            obj.Add("linkSelectedScript", linkSelectedScript);
            obj.Add("shapeLibraryLoadedScript", shapeLibraryLoadedScript);

            return context.Serialize(obj);
        }

        /// <summary>
        /// Adds a new category to the palette.
        /// </summary>
        /// <param name="title">The category title.</param>
        public void AddCategory(string title)
        {
            AddCategory(title, null);
        }

        /// <summary>
        /// Adds a new category to the palette.
        /// </summary>
        /// <param name="title">The category title.</param>
        /// <param name="imageUrl">URL to the background image.</param>
        public void AddCategory(string title, string imageUrl)
        {
            categories.Add(new PaletteCategory(title, imageUrl));
        }

        /// <summary>
        /// Removes the specified category and all its items from the palette.
        /// </summary>
        /// <param name="title">The category title.</param>
        public void RemoveCategory(string title)
        {
            // Matches the title exactly and removes only the first match, so duplicate titles need
            // repeated calls.
            var category = categories.Where(a => a.Title == title).FirstOrDefault();
            if (category != null)
            {
                categories.Remove(category);
            }
        }

        /// <summary>
        /// Adds a new diagram item to the palette
        /// </summary>
        /// <param name="item">The item to add</param>
        /// <param name="category">The category to which to add the item</param>
        /// <param name="caption">The caption to display for the item</param>
        public void AddItem(DiagramItem item, string category, string caption)
        {
            // An unknown category title makes this a silent no-op. Items and captions are appended
            // together so that equal indexes stay paired.
            var cat = categories.Where(c => c.Title == category).FirstOrDefault();
            if (cat != null)
            {
                cat.Items.Add(item);        
                cat.Captions.Add(caption);
            }
        }

        /// <summary>
        /// Removes a diagram item from the palette
        /// </summary>                     
        /// <param name="item">The item to be removed</param>
        public void RemoveItem(DiagramItem item)
        {
            // Removing the item and its caption at the same index keeps the two lists aligned;
            // only the first category that contains the item is affected.
            var cat = categories.Where(c => c.Items.Contains(item)).FirstOrDefault();
            if (cat != null)
            {
                int i = cat.Items.IndexOf(item);
                cat.Items.RemoveAt(i);
                cat.Captions.RemoveAt(i);
            }
        }

        /// <summary>
        /// Register Session instance to use with the control
        /// </summary>        
        /// <param name="session">The HTTP session instance.</param>
        public Palette RegisterSession(ISession session)
        {
            // Call this before RegisterItemType, because registration and AutoClasses look up the
            // resolver by this session.
            Session = session;
            return this;
        }

        /// <summary>
        /// Registers item type to be persisted as a specified client side type
        /// </summary>
        /// <param name="itemClass">Registered type</param>
        /// <param name="classId">Json id of registered type</param>
        /// <param name="clientClassId">Json id of client type (will be returned by GetType() method of instance)</param>
        /// <param name="classVersion">Version of type to register</param>
        public Palette RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
        {
            // The registration goes to the resolver shared for the current session, not to this
            // instance alone.
            ItemTypeResolver.GetResolver(Session).RegisterItemType(itemClass, classId, clientClassId, classVersion);
            return this;
        }

        /// <summary>
        /// Registers item type to be persisted as a specified client side type
        /// </summary>
        /// <param name="itemClass">Registered type</param>
        /// <param name="classId">Json id of registered type</param>
        /// <param name="clientClassId">Json id of client type (will be returned by GetType() method of instance)</param>
        /// <param name="classVersion">Version of type to register</param>
        /// <param name="jsonTemplate">Client type full name or Json definition object</param>
        public Palette RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion, string jsonTemplate)
        {
            ItemTypeResolver.GetResolver(Session).RegisterItemType(itemClass, classId, clientClassId, classVersion, jsonTemplate);
            return this;
        }

        /// <summary>
        /// Gets/sets id of palette, used to reference the palette in scripts and send data to server
        /// </summary>
        /// <remarks>If there is only one palette on page, <i>id</i> is not required but still must have value.</remarks>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Gets/sets size of icons (default value is 6x6)
        /// </summary>
        public SizeF IconSize
        {
            get
            {
                return iconSize;
            }
            set
            {
                iconSize = value;
            }
        }

        /// <summary>
        /// Gets/sets size of new item displayed in the overview control
        /// </summary>
        /// <remarks>If this value is not set, item has the size defined by the palette icons.</remarks>
        public SizeF NewInstanceSize
        {
            get
            {
                return newItemSize;
            }
            set
            {
                newItemSize = value;
            }
        }

        /// <summary>
        /// Gets/sets number of columns on each row in the palette
        /// </summary>
        public int Columns
        {
            get
            {
                return columns;
            }
            set
            {
                columns = value;
            }
        }

        /// <summary>
        /// Gets/sets position of the items' captions
        /// </summary>
        public LabelPosition LabelPosition
        {
            get
            {
                return labelPosition;
            }
            set
            {
                labelPosition = value;
            }
        }

        /// <summary>
        /// Gets/sets flag if items should be connect with each other when dragged and dropped near the target items
        /// </summary>
        /// <remarks>The autoconnection happens when new item is dragged and dropped from palette to overview control (empty space inside).</remarks>
        public bool AutoConnectLinks
        {
            get
            {
                return autoConnectLinks;
            }
            set
            {
                autoConnectLinks = value;
            }
        }

        /// <summary>
        /// Gets/sets distance between drop point of new item and existing items in the attached diagram to not be connected
        /// </summary>
        public float AutoConnectDistance
        {
            get
            {
                return autoConnectDistance;
            }
            set
            {
                autoConnectDistance = value;
            }
        }

        /// <summary>
        /// Gets/sets padding of the palette
        /// </summary>
        public int Padding
        {
            get
            {
                return padding;
            }
            set
            {
                padding = value;
            }
        }


        /// <summary>
        /// Gets/sets measure unit - determines unit of measure for coordinate values in the palette
        /// </summary>
		public MeasureUnit MeasureUnit
        {
            get
            {
                return units;
            }
            set
            {
                units = value;
            }
        }

        /// <summary>
        /// Gets/sets location to load predefined shape library from.
        /// </summary>
        public string ShapeLibraryLocation
        {
            get
            {
                return shapeLibraryLocation;
            }
            set
            {
                // Setting the same value again skips a reload of the library.
                if (shapeLibraryLocation != value)
                {
                    shapeLibraryLocation = value;
                    try
                    {
                        // Failures while loading are swallowed, so the location is stored even
                        // when the library could not be loaded.
                        ShapeLibrary.LoadFrom(value);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Gets/sets flag that indicates whether interaction with the user beyond scrolling is enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Gets/sets value that determines the smallest font size used in rendering text in the palette
        /// </summary>
        public float MinVisibleFontSize
        {
            get
            {
                return minFontVisible;
            }
            set
            {
                minFontVisible = value;
            }
        }

        /// <summary>
        /// Gets/sets the color to paint control's background
        /// </summary>
        public Microsoft.Maui.Graphics.Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// Gets/sets the color to paint control's foreground (title and captions)
        /// </summary>
        public Microsoft.Maui.Graphics.Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
            }
        }

        /// <summary>
        /// Gets/sets the font to use for captions
        /// </summary>
        public IxvoTran.Drawing.Font CaptionFont
        {
            get
            {
                return captionFont;
            }
            set
            {
                captionFont = value;
            }
        }

        /// <summary>
        /// Gets/sets name of style to apply to the palette and its contents. 
        /// If style is not given, default style is used.
        /// </summary>
        public string Theme
        {
            get
            {
                return theme;
            }
            set
            {
                theme = value;
            }
        }

        /// <summary>
        /// Gets dictionary that maps CSS classes to item types
        /// </summary>
        /// <remarks>Applies only to predefined item types</remarks>
        public Dictionary<string, string> AutoClasses
        {
            get
            {
                // Returns the session resolver's live dictionary, so changes made through it
                // affect every palette using that resolver.
                return ItemTypeResolver.GetResolver(Session).AutoClasses;
            }
        }

        /// <summary>
        /// Gets/sets palette orientation flow
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                orientation = value;
            }
        }

        /// <summary>
        /// Gets/sets dictionary of HTML attributes of the element representing the palette 
        /// </summary>
        internal IDictionary<string, object> AdditionalAttributes
        {
            get
            {
                return attributes;
            }
            set
            {
                attributes = value;
            }
        }

        public string ClientScriptLocation
        {
            get
            {
                return clibLocation;
            }
            set
            {
                clibLocation = value;
            }
        }

        /// <summary>
        /// Despite the field name, a true value makes Init emit the script tag, and the default
        /// false leaves it out.
        /// </summary>
        public bool AddScriptReferences
        {
            get
            {
                return supressJsInclude;
            }
            set
            {
                supressJsInclude = value;
            }
        }

        #region Fluent Api
        public Palette SetEnabled(bool value) { this.enabled = value; return this; }
        public Palette SetIconSize(SizeF value) { this.iconSize = value; return this; }
        public Palette SetNewInstanceSize(SizeF value) { this.newItemSize = value; return this; }
        public Palette SetColumns(int value) { this.columns = value; return this; }
        public Palette SetLabelPosition(LabelPosition value) { this.labelPosition = value; return this; }
        public Palette SetAutoConnectLinks(bool value) { this.autoConnectLinks = value; return this; }
        public Palette SetAutoConnectDistance(float value) { this.autoConnectDistance = value; return this; }
        public Palette SetMinVisibleFontSize(float value) { this.minFontVisible = value; return this; }
        public Palette SetBackColor(Microsoft.Maui.Graphics.Color value) { this.backColor = value; return this; }
        public Palette SetTextColor(Microsoft.Maui.Graphics.Color value) { this.textColor = value; return this; }
        public Palette SetCaptionFont(IxvoTran.Drawing.Font value) { this.captionFont = value; return this; }
        public Palette SetTheme(string value) { this.theme = value; return this; }
        public Palette SetAddScriptReferences(bool value) { this.supressJsInclude = value; return this; }
        public Palette SetOrientation(Orientation value) { this.orientation = value; return this; }


        /// <summary>
        /// Sets JavaScript code to execute after the control is initialized.
        /// Object member within global scope and name 'sender' is used to reference the control.
        /// </summary>
        public Palette ControlLoadedScript(string value) { this.controlLoadedScript = value; return this; }

        /// <summary>
        /// Sets JavaScript code to execute when a node is selected.
        /// Object member within global scope and name 'sender' is used to reference the control.
        /// </summary>
        public Palette NodeSelectedScript(string value) { this.nodeSelectedScript = value; return this; }

        /// <summary>
        /// Sets JavaScript code to execute when a link is selected.
        /// Object member within global scope and name 'sender' is used to reference the control.
        /// </summary>
        public Palette LinkSelectedScript(string value) { this.linkSelectedScript = value; return this; }

        /// <summary>
        /// Sets JavaScript code to execute after an associated shape library is loaded.
        /// Object member within global scope and name 'sender' is used to reference the control.
        /// </summary>
        public Palette ShapeLibraryLoadedScript(string value) { this.shapeLibraryLoadedScript = value; return this; }

        #endregion

        // internal properties

        private string id;
        /// <summary>
        /// Values here are in MeasureUnit units, millimeters by default.
        /// </summary>
        private SizeF iconSize = new SizeF(6, 6);
        private SizeF newItemSize = new SizeF(24, 24);
        private MeasureUnit units = MeasureUnit.Millimeter;
        private int columns = 1;
        private LabelPosition labelPosition;
        private bool autoConnectLinks = true;
        private float autoConnectDistance = 5;
        private int padding = 1;
        private string shapeLibraryLocation = "";
        /// <summary>
        /// Default pixel size written into the style when the attributes give no width or height.
        /// These values are not serialized.
        /// </summary>
        private int width = 100;
        private int height = 400;
        private bool enabled = true;
        private float minFontVisible;
        private Microsoft.Maui.Graphics.Color backColor = Microsoft.Maui.Graphics.Colors.Transparent;
        private Microsoft.Maui.Graphics.Color textColor = Microsoft.Maui.Graphics.Colors.Black;
        private IxvoTran.Drawing.Font captionFont;
        private string theme;
        private Orientation orientation = Orientation.Vertical;
        private string controlLoadedScript = "";
        private string nodeSelectedScript = "";
        private string linkSelectedScript = "";
        private string shapeLibraryLoadedScript = "";

        // dictionary of HTML attributes
        private IDictionary<string, object> attributes;
        /// <summary>
        /// May be null. In that case GetResolver decides which resolver applies.
        /// </summary>
        internal ISession Session;

        private string clibLocation = "/js/IxvoTran.Diagramming.js";
        private bool supressJsInclude;

        private List<PaletteCategory> categories = new List<PaletteCategory>();
        /// <summary>
        /// Indexes of expanded items, kept across a post back. An empty array writes an empty JSON
        /// list.
        /// </summary>
        private int[] expandedItems = new int[] { };
    }

    /// <summary>
    /// One titled group of palette items. Items and Captions are parallel lists matched by index.
    /// </summary>
    internal class PaletteCategory
    {
        public PaletteCategory()
        {
            items = new DiagramItemCollection();
            captions = new ArrayList();
        }

        public PaletteCategory(string title, string image)
        {
            items = new DiagramItemCollection();
            captions = new ArrayList();

            this.title = title;
            this.image = image;
        }
        protected internal virtual void FromJson(JsonObject obj, JsonPersistContext context)
        {
            if (obj.GetValue("title") != null)
                title = obj["title"].ToString();

            if (obj.GetValue("imageLocation") != null)
                image = obj["imageLocation"].ToString();

            if (obj.GetValue("captions") != null)
                captions = obj["captions"].ToArrayList();

            if (obj.GetValue("items") != null)
            {
                foreach (JsonObject item in obj["items"].ToArrayList())
                {
                    // Each item is created by the resolver registrations that are active for the
                    // context.
                    DiagramItem dh = context.LoadItem(item);
                    items.Add(dh);
                }
            }
        }

        public JsonObject ToJson(JsonPersistContext context)
        {
            JsonObject obj = new JsonObject();

            obj.Add("title", title);
            obj.Add("imageLocation", image);

            ArrayList items = new ArrayList();
            foreach (DiagramItem item in this.Items)
            {
                JsonObject itemObj = context.SaveItem(item);
                items.Add(itemObj);
            }
            obj.Add("items", new JsonValue(items));
            // Captions are written in the same order as the items, so index i in one list pairs
            // with index i in the other.
            obj.Add("captions", new JsonValue(captions));

            return obj;
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
      
        public string Image
        {
            get 
            { 
                return image; 
            }
            set
            {
                image = value;
            }
        }

        public DiagramItemCollection Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        public ArrayList Captions
        {
            get
            {
                return captions;
            }
            set
            {

                captions = value;
            }
        }

        private string title = "";
        private string image;
        private DiagramItemCollection items;
        private ArrayList captions;
    }
}
