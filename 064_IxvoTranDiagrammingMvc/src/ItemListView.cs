using IxvoTran.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;

using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Maui.Graphics;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.Mvc;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Represents a list of <see cref="Node">nodes</see>.
    /// </summary>
    /// <remarks>
    /// An item list view displays a scrollable list of 
    /// <see cref="Node">node</see> instances
    /// that can be dragged into an instance of <see cref="DiagramView"/> 
    /// with a compatible configuration.
    /// </remarks>    
    public class ItemListView
    {
        private string id;
        internal ISession session;
        private DiagramItemCollection items;
        private ArrayList captions;
        private SizeF iconSize = new SizeF(6f, 6f);
        private SizeF newInstanceSize = new SizeF(24f, 24f);
        private MeasureUnit measureUnit = MeasureUnit.Millimeter;
        private int columns = 1;
        private LabelPosition labelPosition;
        private bool autoConnectLinks = true;
        private float autoConnectDistance = 5f;
        internal string controlLoadedScript = "";
        internal string nodeSelectedScript = "";
        internal string linkSelectedScript = "";
        internal string shapeLibraryLoadedScript = "";
        private string shapeLibraryLocation = "";
        private int padding = 1;
        private bool enabled = true;
        private int width = 100;
        private int height = 400;
        private float minVisibleFontSize = 0;
        private Color backColor = Colors.Transparent;
        private Color textColor = Colors.Black;
        private IxvoTran.Drawing.Font font;
        private bool addScriptReferences = false;
        private Orientation orientation = Orientation.Vertical;
        internal IDictionary<string, object> htmlAttributes;
        private string clientScriptLocation = "/js/IxvoTran.Diagramming.js";

        /// <summary>
        /// Instantiates a new instance of the <see cref="ItemListView"/>
        /// class.
        /// </summary>
        public ItemListView()
            : this(null, new DiagramItemCollection())
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ItemListView"/> 
        /// class.
        /// </summary>
        /// <param name="id">The ID of the item list view element.</param>
        public ItemListView(string id)
            : this(id, new DiagramItemCollection())
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ItemListView"/> 
        /// class.
        /// </summary>
        /// <param name="id">The ID of the item list view element.</param>
        /// <param name="items">The items to be displayed in the item 
        /// list view.</param>
        public ItemListView(string id, DiagramItemCollection items)
        {
            this.id = id;
            this.items = items;
            this.captions = new ArrayList();

            // add default item types
            RegisterItemType(typeof(ControlNode), "std:ControlNode", "IxvoTran.Diagramming.ControlNode", 1);
        }
       
        /// <summary>
        /// Gets an instance of the <see cref="ItemListView"/> class from an HTTP request
        /// </summary>        
        /// <param name="id">Expected ID of the ItemListView tag that produced the HTTP request</param>
        /// <param name="request">The HTTP request</param>
        /// <returns>An instance of the <see cref="ItemListView"/> class</returns>      
        public static ItemListView FromRequest(string id, HttpRequest request)
        {
            string key = id + "_PostData";
            if (request.HasFormContentType &&
                !string.IsNullOrEmpty(request.Form[key]))
            {
                return FromJson(id, request.Form[key]);
            }
            return new ItemListView(id);
        }

        private string attributesToString()
        {
            StringBuilder sb = new StringBuilder();
            if (htmlAttributes == null)
            {
                htmlAttributes = new Dictionary<string, object>();
            }
            if (!htmlAttributes.ContainsKey("style"))
            {
                htmlAttributes.Add("style", "");
            }
            if (htmlAttributes != null)
            {
                foreach (var item in htmlAttributes)
                {
                    string key = item.Key;
                    string value = Convert.ToString(item.Value, System.Globalization.CultureInfo.InvariantCulture);
                    if (key.Equals("style"))
                    {
                        if (value.IndexOf("overflow") == -1)
                        {
                            value += ";overflow:auto;";
                        }
                        if (value.IndexOf("width") == -1)
                        {
                            value += ";width:" + width.ToString()  + "px;";
                        }
                        if (value.IndexOf("height") == -1)
                        {
                            value +=";height:" + height.ToString() + "px;";
                        }
                        value = value.Replace(";;", ";");
                    }
                    if (!string.IsNullOrEmpty(value) && !key.Equals("id"))
                    {
                        value = HttpUtility.HtmlAttributeEncode(value);
                        sb.Append(' ')
                            .Append(key)
                            .Append("=\"")
                            .Append(value)
                            .Append('"');
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Renders an HTML code to display the items pallete.
        /// </summary>
        /// <returns>A string containing portion of the HTML code which represents 
        /// the items pallete.</returns>        
        public string Render()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(String.Format("<input type='hidden' id='{0}' name='{0}'>", Id + "_PostData"));
            sb.Append(String.Format("<div {0}>", attributesToString()));
            sb.Append(String.Format("<canvas id='{0}' data-json='{1}'>", id, HttpUtility.HtmlEncode(this.SaveToJson())));
            sb.Append("</canvas></div>");

            return sb.ToString();
        }       
        
        /// <summary>
        /// Initializes an instance of the HTML tag helper for MVC6+.
        /// </summary> 
        /// <param name="functionName">Name of the initializer function to produce.</param>
        /// <returns>An HTML output.</returns>
        public string Init(string functionName)
        {
            StringBuilder sb = new StringBuilder();
            if (AddScriptReferences)
            {
                sb.Append(AddScripts());
            }
            sb.Append("<script type=\"text/javascript\">");
            sb.Append(String.Format("function {0}() ", functionName));
            sb.Append("{"); 
            sb.Append(String.Format("var itemListView = IxvoTran.Diagramming.ItemListView.create(document.getElementById('{0}'));", id));
            sb.Append(String.Format("itemListView.registerForSubmit('{0}');", Id + "_PostData"));
            sb.Append("itemListView.fromJson(itemListView.element.getAttribute('data-json')); }");
            sb.Append("</script>");
            return sb.ToString();
        }

        internal string AddScripts()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format("<script src='{0}' type='text/javascript'></script>", ClientScriptLocation));
            return sb.ToString();
        }

        /// <summary>
        /// Creates an instance of the <see cref="ItemListView"/> class from a 
        /// JSON string.
        /// </summary>
        /// <remarks>
        /// The method deserializes settings and list of shapes or controls 
        /// and constructs a new instance of the <see cref="ItemListView"/>
        /// class to represent them.
        /// </remarks>
        /// <param name="json">The source text.</param>
        /// <returns>An instance of the <see cref="ItemListView"/> class.</returns>
        /// <seealso cref="LoadFromJson">Load from JSON</seealso>
        public static ItemListView FromJson(string json)
        {
            ItemListView itemListView = new ItemListView();
            itemListView.FillJson(HttpUtility.HtmlDecode(json));

            return itemListView;
        }

        /// <summary>
        /// Creates an instance of the <see cref="ItemListView"/> class from a 
        /// JSON string.
        /// </summary>
        /// <remarks>
        /// The method deserializes settings and list of shapes or controls 
        /// and constructs a new instance of the <see cref="ItemListView"/>
        /// class to represent them.
        /// </remarks>
        /// <param name="id">The ID of the new instance of <see cref="ItemListView"/> 
        /// class.</param>
        /// <param name="json">The source text.</param>
        /// <returns>An instance of the <see cref="ItemListView"/> class.</returns>
        /// <seealso cref="LoadFromJson">Load from JSON</seealso>
        public static ItemListView FromJson(string id, string json)
        {
            ItemListView itemListView = new ItemListView(id);
            itemListView.FillJson(HttpUtility.HtmlDecode(json));

            return itemListView;
        }

        /// <summary>
        /// Loads the configuration of the item list view from a JSON string.
        /// </summary>
        /// <param name="json">The serialized settings of the control.</param>
        /// <seealso cref="FromJson(String)">From JSON</seealso>
        public void LoadFromJson(string json)
        {
            FillJson(json);
        }

        internal void FillJson(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            DiagramView view = new DiagramView();
            JsonPersistContext ctx = new JsonPersistContext(view.Diagram, 1, false);

            JsonObject val = ctx.Parse(json);
            if (val.GetValue("enabled") != null)
            {
                this.Enabled = (bool)val["enabled"];
            }
            if (val.GetValue("measureUnit") != null)
            {
                this.measureUnit = MeasureUnit.FromId((int)val["measureUnit"]);
            }
            if (val.GetValue("iconSize") != null)
            {
                this.IconSize = (SizeF)ctx.ReadSizeF(val["iconSize"]);
            }
            if (val.GetValue("newInstanceSize") != null)
            {
                this.NewInstanceSize = (SizeF)ctx.ReadSizeF(val["newInstanceSize"]);
            }
            if (val.GetValue("padding") != null)
            {
                this.Padding = (int)val["padding"];
            }
            if (val.GetValue("orientation") != null)
            {
                this.Orientation = (Orientation)ctx.ReadEnum(val["orientation"]);
            }
            if (val.GetValue("columns") != null)
            {
                this.Columns = (int)val["columns"];
            }
            if (val.GetValue("labelPosition") != null)
            {
                this.LabelPosition = (LabelPosition)ctx.ReadEnum(val["labelPosition"]);
            }
            if (val.GetValue("autoConnectLinks") != null)
            {
                this.AutoConnectLinks = (bool)val["autoConnectLinks"];
            }
            if (val.GetValue("autoConnectDistance") != null)
            {
                this.AutoConnectDistance = (float)val["autoConnectDistance"];
            }
            if (val.GetValue("minVisibleFontSize") != null)
            {
                this.MinVisibleFontSize = (float)val["minVisibleFontSize"];
            }
            if (val.GetValue("backColor") != null)
            {
                this.BackColor = ctx.ReadColor(val["backColor"]);
            }
            if (val.GetValue("textColor") != null)
            {
                this.TextColor = ctx.ReadColor(val["textColor"]);
            }
            if (val.GetValue("captionFont") != null)
            {
                this.font = ctx.ReadFont((JsonObject)val["captionFont"]);
            }
            if (val.GetValue("shapeLibraryLocation") != null)
            {
                this.shapeLibraryLocation = (string)val["shapeLibraryLocation"];
            }
            if (val.GetValue("captions") != null)
            {
                this.captions = val["captions"].ToArrayList();
            }
            if (val.GetValue("items") != null)
            {
                foreach (JsonObject jsonItem in val["items"].ToArrayList())
                {
                    DiagramItem item = ctx.LoadItem((JsonObject)jsonItem);
                    this.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Serializes the current <see cref="ItemListView"/> configuration to a JSON string.
        /// </summary>
        /// <remarks>
        /// Call the <see cref="FromJson(string)">FromJson</see> method to parse a JSON
        /// string and reconstruct the operator's configuration.
        /// </remarks>
        /// <returns>A serialized representation of the operator.</returns>
        public static string ToJson(ItemListView view)
        {
            return view.SaveToJson();
        }

        /// <summary>
        /// Serializes the current <see cref="ItemListView"/> configuration to a JSON string.
        /// </summary>
        /// <remarks>
        /// Call the <see cref="FromJson(string)">FromJson</see> method to parse a JSON
        /// string and reconstruct the operator's configuration.
        /// </remarks>
        /// <returns>A serialized representation of the operator.</returns>
        public string SaveToJson()
        {
            Diagram d = new Diagram();
            int saveFormatVersion = JsonPersistContext.LatestFormat;
            JsonPersistContext ctx = new JsonPersistContext(d, saveFormatVersion);
            JsonObject val = new JsonObject();
            val.Add("enabled", Enabled);
            val.Add("iconSize", ctx.WriteSizeF((Microsoft.Maui.Graphics.Size)IconSize));
            val.Add("newInstanceSize", ctx.WriteSizeF((Microsoft.Maui.Graphics.Size)NewInstanceSize));
            val.Add("padding", Padding);
            val.Add("columns", Columns);
            val.Add("labelPosition", ctx.WriteEnum(LabelPosition));
            val.Add("autoConnectLinks", AutoConnectLinks);
            val.Add("autoConnectDistance", AutoConnectDistance);
            val.Add("minVisibleFontSize", MinVisibleFontSize);
            val.Add("measureUnit", MeasureUnit.Id);
            val.Add("orientation", ctx.WriteEnum(Orientation));
            val.Add("captions", new JsonValue(this.captions));
            val.Add("backColor", ctx.WriteColor(BackColor));
            val.Add("textColor", ctx.WriteColor(TextColor));
            val.Add("captionFont", ctx.WriteFont(this.Font));
            if (!String.IsNullOrEmpty(this.ShapeLibraryLocation))
            {
                val.Add("shapeLibraryLocation", this.ShapeLibraryLocation);
            }
            ArrayList items = new ArrayList();
            foreach (DiagramItem item in Items)
            {
                JsonObject jsonItem = ctx.SaveItem(item);
                items.Add(jsonItem);
            }
            val.Add("items", new JsonValue(items));

            // auto classes
            ItemTypeResolver typeResolver = ItemTypeResolver.GetResolver(this.session);
            if (!typeResolver.written)
            {
                val.Add("autoClasses", JsonObject.FromDictionary(typeResolver.AutoClasses));
                typeResolver.written = true;
            }

            val.Add("controlLoadedScript", this.controlLoadedScript);
            val.Add("nodeSelectedScript", this.nodeSelectedScript);
            val.Add("linkSelectedScript", this.linkSelectedScript);
            val.Add("shapeLibraryLoadedScript", this.shapeLibraryLoadedScript);

            return ctx.Serialize(val);
        }

        /// <summary>
        /// Adds the specified item to the collection of items.
        /// </summary>
        /// <remarks>
        /// This method is useful when there is no aligned caption to be sent with the
        /// item.
        /// </remarks>
        /// <param name="item">The item to add.</param>
        /// <returns>The added item.</returns>
        /// <seealso cref="AddItem(DiagramItem, string)">Add item</seealso>
        public ItemListView AddItem(DiagramItem item)
        {
            return AddItem(item, null);
        }

        /// <summary>
        /// Adds the specified item to the collection of items.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="caption">The caption to use for the item in the item list
        /// view.</param>
        /// <returns>The added item.</returns>
        public ItemListView AddItem(DiagramItem item, string caption)
        {
            if (item != null)
            {
                Items.Add(item);
                captions.Add(caption);
            }
            return this;
        }

        /// <summary>
        /// Removes an item from the items in the item list view.
        /// </summary>
        /// <param name="item">The item to remove.</param>     
        /// <returns>The removed item.</returns>    
        public ItemListView RemoveItem(DiagramItem item)
        {
            if (item != null)
            {
                int index = Items.IndexOf(item);
                if (index >= 0)
                {
                    Items.RemoveAt(index);
                    if (index < captions.Count)
                    {
                        captions.RemoveAt(index);
                    }
                }
            }   
            return this;
        }

        /// <summary>
        /// Registers a HTTP session for the diagram.
        /// </summary>
        /// <param name="session">The session to register.</param>
        /// <returns>An instance of <see cref="ItemListView"/> class.</returns>
        public ItemListView RegisterSession(ISession session)
        {
            this.session = session;
            return this;
        }

        /// <summary>
        /// Registers an items type with a specified id.
        /// </summary>
        /// <param name="itemClass">Class instance of a <see cref="DiagramItem"/>.</param>
        /// <param name="classId">Class name of the <see cref="DiagramItem"/>.</param>
        /// <param name="clientClassId">Id, by which the item can be accessed from client side.</param>
        /// <param name="classVersion">Version of the <see cref="DiagramItem"/> class.</param>
        public ItemListView RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
        {
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(this.session);
            resolver.RegisterItemType(itemClass, classId, clientClassId, classVersion);
            return this;
        }

        /// <summary>
        /// Registers an items type with a specified id and a json template,
        /// loads automatically upon item list view construction.
        /// </summary>
        /// <param name="itemClass">Class instance of a <see cref="DiagramItem"/>.</param>
        /// <param name="classId">Class name of the <see cref="DiagramItem"/>.</param>
        /// <param name="clientClassId">Id, by which the item can be accessed from client side.</param>
        /// <param name="classVersion">Version of the <see cref="DiagramItem"/> class.</param>
        /// <param name="jsonTemplate">Json template of the <see cref="DiagramItem"/>.</param>
        public ItemListView RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion, string jsonTemplate)
        {
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(this.session);
            resolver.RegisterItemType(itemClass, classId, clientClassId, classVersion, jsonTemplate);
            return this;
        }

        /// <summary>
        /// Gets/sets the ID of the diagram view element.
        /// </summary>
        /// <remarks>
        /// The ID of the diagram view tag on the page. Used in client-side code
        /// to locate the item pallete element.
        /// </remarks>
        public string Id
        {
            set { this.id = value; }
            get { return this.id; }
        }

        /// <summary>
        /// Gets/sets collection of items to be displayed in the item list view.
        /// </summary>
        public DiagramItemCollection Items
        {
            set { this.items = value; }
            get { return this.items; }
        }

        internal ArrayList captionsList
        {
            set { this.captions = value; }
            get { return this.captions; }
        }

        /// <summary>
        /// Gets/sets the size of icons displayed in the item list view.
        /// </summary>
        public SizeF IconSize
        {
            set { this.iconSize = value; }
            get { return this.iconSize; }
        }

        /// <summary>
        /// Gets/sets the size to use when the user drags an item from the item
        /// list view into the diagram.
        /// </summary>
        /// <remarks>
        /// The size property specifies the size of a new instance of the item,
        /// inserted in an instance of <see cref="DiagramView"/>.
        /// </remarks>
        public SizeF NewInstanceSize
        {
            set { this.newInstanceSize = value; }
            get { return this.newInstanceSize; }
        }

        /// <summary>
        /// Gets/sets the number of columns to use when laying out items.
        /// </summary>
        public int Columns
        {
            set { this.columns = value; }
            get { return this.columns; }
        }

        /// <summary>
        /// Gets/sets where the caption will be displayed. This property is effective
        /// only in vertical layout mode.
        /// </summary>
        public LabelPosition LabelPosition
        {
            set { this.labelPosition = value; }
            get { return this.labelPosition; }
        }

        /// <summary>
        /// Gets/sets a value indicating whether automatic linking should be
        /// applied when dragging an item into an
        /// instance of <see cref="DiagramView"/>.
        /// </summary>
        public bool AutoConnectLinks
        {
            set { this.autoConnectLinks = value; }
            get { return this.autoConnectLinks; }
        }

        /// <summary>
        /// Gets/sets the distance to use when automatic linking is enabled.
        /// </summary>
        /// <remarks>
        /// If automatic linking is enabled and an item is drawn inside the
        /// auto-link distance from a link, this link will be connected to
        /// the item.
        /// </remarks>
        public float AutoConnectDistance
        {
            set { this.autoConnectDistance = value; }
            get { return this.autoConnectDistance; }
        }

        /// <summary>
        /// Gets/sets padding of the children.
        /// </summary>
        public int Padding
        {
            set { this.padding = value; }
            get { return this.padding; }
        }

        /// <summary>
        /// Gets/sets the unit of measure used by the item list view. By default millimeter unit is used.
        /// </summary>
        public MeasureUnit MeasureUnit
        {
            set { this.measureUnit = value; }
            get { return this.measureUnit; }
        }

        /// <summary>
        /// Gets or sets the URL of the shape library file.
        /// </summary>
        public string ShapeLibraryLocation
        {
            get
            {
                return this.shapeLibraryLocation;
            }
            set
            {
                if (this.shapeLibraryLocation == value)
                    return;

                this.shapeLibraryLocation = value;
                try
                {
                    ShapeLibrary.LoadFrom(value);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether the component is enabled.
        /// </summary>
        public bool Enabled
        {
            set { this.enabled = value; }
            get { return this.enabled; }
        }
        
        /// <summary>
        /// Gets/sets the minimum size of text that will be automatically displayed and hidden with respect 
        /// to the current diagram scrolling.
        /// </summary>
        public float MinVisibleFontSize
        {
            set { this.minVisibleFontSize = value; }
            get { return this.minVisibleFontSize; }
        }

        /// <summary>
        /// Gets/sets the background color of the item list view.
        /// </summary>
        public Color BackColor
        {
            set { this.backColor = value; }
            get { return this.backColor; }
        }

        /// <summary>
        /// Gets/sets the color of the captions.
        /// </summary>
        public Color TextColor
        {
            set { this.textColor = value; }
            get { return this.textColor; }
        }

        /// <summary>
        /// Gets/sets the font that is used to draw the captions.
        /// </summary>
        public IxvoTran.Drawing.Font Font
        {
            set { this.font = value; }
            get { return this.font; }
        }

        /// <summary>
        /// Gets a list of the automatic item classes, registered in the diagram.
        /// </summary>
        public Dictionary<string, string> AutoClasses 
        {
            get { return ItemTypeResolver.GetResolver(this.session).AutoClasses; }
        }

        /// <summary>
        /// Gets/sets item list view orientation.
        /// </summary>
        public Orientation Orientation
        {
            get { return this.orientation; }
            set { this.orientation = value; }
        }

        internal IDictionary<string, object> htmlAttrributes
        {
            get { return htmlAttributes; }
            set { htmlAttributes = value; }
        }

        /// <summary>
        /// Gets or sets URL of the file that contains client scripts.
        /// </summary>
        public string ClientScriptLocation
        {
            get { return this.clientScriptLocation; }
            set { this.clientScriptLocation = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether should the component automatically 
        /// add script references to the page.
        /// </summary>
        public bool AddScriptReferences
        {
            get { return this.addScriptReferences; }
            set { this.addScriptReferences = value; }
        }

        /// <summary>
        /// Sets/gets a value indicating whether the component is enabled.
        /// </summary>
        /// <param name="value">Should the item list view be enabled.</param>
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetEnabled(bool value)
        {
            this.enabled = value;

            return this;
        }

        /// <summary>
        /// Sets/gets the size of icons displayed in the item list view.
        /// </summary>
        /// <param name="value">Size of the icons</param>
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetIconSize(SizeF value)
        {
            this.iconSize = value;

            return this;
        }

        /// <summary>
        /// Sets/gets the size to use when the user drags an item from the item
        /// list view into the diagram.
        /// </summary>
        /// <param name="value">Size of the new instance</param>
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>        
        public ItemListView SetNewInstanceSize(SizeF value)
        {
            this.newInstanceSize = value;

            return this;
        }

        /// <summary>
        /// Sets/gets the number of columns to use when laying out items.
        /// </summary>
        /// <param name="value">Number of columns</param> 
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>       
        public ItemListView SetColumns(int value)
        {
            this.columns = value;

            return this;
        }

        /// <summary>
        /// Sets/gets where the caption will be displayed. This property is effective
        /// only in vertical layout mode.
        /// </summary>
        /// <param name="value">Label positioning</param>   
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>     
        public ItemListView SetLabelPosition(LabelPosition value)
        {
            this.labelPosition = value;

            return this;
        }

        /// <summary>
        /// Gets/sets a value indicating whether automatic linking should be
        /// applied when dragging an item into an
        /// instance of <see cref="DiagramView"/>.
        /// </summary>
        /// <param name="value">Should auto connecting be enabled</param>       
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetAutoConnectLinks(bool value)
        {
            this.autoConnectLinks = value;

            return this;
        }

        /// <summary>
        /// Gets/sets the distance to use when automatic linking is enabled.
        /// </summary>
        /// <param name="value">Auto connect distance</param>  
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetAutoConnectDistance(float value)
        {
            this.autoConnectDistance = value;

            return this;
        }
        
        /// <summary>
        /// Sets/gets the minimum size of text that will be automatically displayed and hidden with respect 
        /// to the current diagram scrolling.
        /// </summary>
        /// <param name="value">Minimun text size</param>
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetMinVisibleFontSize(float value)
        {
            this.minVisibleFontSize = value;

            return this;
        }

        /// <summary>
        /// Sets/gets the background color of the item list view.
        /// </summary>
        /// <param name="value">Back color</param>  
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetBackColor(Color value)
        {
            this.backColor = value;

            return this;
        }

        /// <summary>
        /// Sets/gets the color of the captions.
        /// </summary>
        /// <param name="value">Text color</param>
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetTextColor(Color value)
        {
            this.textColor = value;

            return this;
        }

        /// <summary>
        /// Sets/gets the font that is used to draw the captions.
        /// </summary>
        /// <param name="value">Caption font</param>   
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>     
        public ItemListView SetFont(IxvoTran.Drawing.Font value)
        {
            this.font = value;

            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines whether should the component automatically 
        /// add script references to the page.
        /// </summary>
        /// <param name="value">Add server scripts</param> 
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetAddScriptReferences(bool value)
        {
            this.addScriptReferences = value;

            return this;
        }
        
        /// <summary>
        /// Gets/sets item list view orientation.
        /// </summary>
        /// <param name="value">Orientation of the item list view</param>  
        /// <returns>Refference to the current instance of the <see cref="ItemListView"/>.</returns>
        public ItemListView SetOrientation(Orientation value)
        {
            this.orientation = value;

            return this;
        }

        /// <summary>
        /// Gets/sets a script that executed on client side when the control is continuously loaded.
        /// </summary>
        /// <param name="value">Script that executed on client side.</param>
        public ItemListView ControlLoadedScript(string value)
        {
            this.controlLoadedScript = value;

            return this;
        }

        /// <summary>
        /// Gets/sets a script that executed on client side when a node in the element is selected.
        /// </summary>
        /// <param name="value">Script that executed on client side.</param>
        public ItemListView NodeSelectedScript(string value)
        {
            this.nodeSelectedScript = value;

            return this;
        }

        /// <summary>
        /// Gets/sets a script that executed on client side when a link in the element is selected.
        /// </summary>
        /// <param name="value">Script that executed on client side.</param>
        public ItemListView LinkSelectedScript(string value)
        {
            this.linkSelectedScript = value;

            return this;
        }

        /// <summary>
        /// Gets/sets a script that executed on client side when an editor is loaded.
        /// </summary>
        /// <param name="value">Script that executed on client side.</param>
        public ItemListView ShapeLibraryLoadedScript(string value)
        {
            this.shapeLibraryLoadedScript = value;

            return this;
        }
    }
}
