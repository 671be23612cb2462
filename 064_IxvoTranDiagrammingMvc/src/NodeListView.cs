/*
 * Builds a palette of diagram nodes for an ASP.NET Core page and carries it through a form round
 * trip. Render writes a hidden input named after the id plus "_PostData", a styled div, and a
 * canvas whose data-json attribute holds the view serialized by SerializeToJson. The script from
 * Init, or from NodeListViewExtensions.Generate, creates the client view on that canvas, loads the
 * JSON and registers the hidden input for submit. On the next request FromRequest reads that form
 * field and LoadFromJson rebuilds the settings and nodes. Item types are registered with an
 * ItemTypeResolver looked up through _session, and a resolver writes its autoClasses map only into
 * the first JSON it serializes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Maui.Graphics;
using System.Web;

namespace IxvoTran.Diagramming.Mvc
{
    public class NodeListView
    {
        /// <summary>
        /// Used as the canvas element id, and the hidden form field is this value plus "_PostData",
        /// so Render, Init, Generate and FromRequest all depend on the same id.
        /// </summary>
        string _id;
        DiagramNodeCollection _items;
        /// <summary>
        /// Captions are kept parallel to _items by index: AddNode appends one per node, possibly
        /// null, and RemoveNode drops the entry at the matching index.
        /// </summary>
        ArrayList _captions;
        SizeF _nodesize = new SizeF(6.0f, 6.0f);
        SizeF _defsize = new SizeF(24.0f, 24.0f);
        MeasureUnit _unit = MeasureUnit.Millimeter;
        /// <summary>
        /// HTML attributes for the wrapper div, set by the HTML helper extensions and the tag
        /// helper; WriteStyle creates the dictionary when it is null and adds a "style" entry to it
        /// in place.
        /// </summary>
        IDictionary<string, object> _mvcAttributes;
        int _padding = 1;
        bool _enabled = true;
        Orientation _orientation = Orientation.Vertical;
        float _minVisibleFontSize = 0;
        Color _backColor = Colors.Transparent;
        Color _textColor = Colors.Black;
        IxvoTran.Drawing.Font _font = null;
        bool _addScriptReferences = false;

        /// <summary>
        /// Script src emitted by WriteScriptReferences, which Init and Generate call only when
        /// AddScriptReferences is true.
        /// </summary>
        string _clientScriptLocation = "/js/IxvoTran.Diagramming.js";

        public NodeListView() : this(null, new DiagramNodeCollection()) { }

        public NodeListView(string id) : this(id, new DiagramNodeCollection()) { }

        /// <summary>
        /// The collection is stored as given, so nodes the caller adds to it later still appear in
        /// the view. ControlNode is registered here, before RegisterSession can set _session, so
        /// this registration goes to the resolver returned for a null session.
        /// </summary>
        public NodeListView(string id, DiagramNodeCollection items)
        {
            _id = id;
            _items = items;
            _captions = new ArrayList();
            RegisterItemType(typeof(ControlNode), "std:ControlNode", "IxvoTran.Diagramming.ControlNode", 1);
        }

        /// <summary>
        /// Checks HasFormContentType first because reading Request.Form on a non-form request
        /// throws. When the "&lt;id&gt;_PostData" field is missing or empty, the result is a new
        /// empty view with the same id.
        /// </summary>
        public static NodeListView FromRequest(string id, Microsoft.AspNetCore.Http.HttpRequest request)
        {
            string diagramId = id + "_PostData";
            if (request.HasFormContentType && !string.IsNullOrEmpty((string)request.Form[diagramId]))
                return FromJson(id, (string)request.Form[diagramId]);
            else
                return new NodeListView(id);
        }

        /// <summary>
        /// The caller's dictionary is changed in place, and it always holds a "style" key
        /// afterwards. Any missing overflow, width or height is appended as overflow:auto, 100px
        /// and 400px. The checks are plain substring matches, so a style containing max-width or
        /// line-height also suppresses the matching default.
        /// </summary>
        string WriteStyle()
        {
            StringBuilder sb = new StringBuilder();
            int width = 100;
            int height = 400;            
            if (_mvcAttributes == null)
            {
                _mvcAttributes = new Dictionary<string, object>();
            }
            if (!_mvcAttributes.ContainsKey("style"))
                _mvcAttributes.Add("style", "");

            if (_mvcAttributes != null)
            {
                foreach (KeyValuePair<string, object> key in _mvcAttributes)
                {
                    var keyName = key.Key;
                    var keyValue = Convert.ToString(key.Value, System.Globalization.CultureInfo.InvariantCulture);

                    if (string.Equals(keyName, "style"))
                    {
                        if (keyValue.IndexOf("overflow") == -1)
                        {
                            keyValue += ";overflow:auto;";
                        }

                        if (keyValue.IndexOf("width") == -1)
                        {
                            keyValue += string.Format(";width:{0}px;", width.ToString());
                        }

                        if (keyValue.IndexOf("height") == -1)
                        {
                            keyValue += string.Format(";height:{0}px;", height.ToString());
                        }

                        // Example: a style of "" grows to
                        // ";overflow:auto;;width:100px;;height:400px;" and this replacement turns
                        // it into ";overflow:auto;width:100px;height:400px;".
                        keyValue = keyValue.Replace(";;", ";");
                    }
                    
                    // Null values convert to an empty string and are skipped along with other
                    // empty values. The id attribute is left out because Render puts the view's id
                    // on the canvas instead. Values are attribute-encoded before being quoted.
                    if (!string.IsNullOrEmpty(keyValue) && !string.Equals(keyName, "id"))
                    {
                        keyValue = HttpUtility.HtmlAttributeEncode(keyValue);
                        sb.Append(' ').Append(keyName).Append("=\"").Append(keyValue).Append('"');
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Render serializes the view, so if the resolver has not yet written its autoClasses, this
        /// markup carries them and later serializations do not. The canvas gets no script here;
        /// Init or Generate supplies the code that reads data-json.
        /// </summary>
        public string Render()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("<input type='hidden' id='{0}' name='{0}'>", Id + "_PostData"));
            sb.Append(string.Format("<div {0}>", WriteStyle()));
            sb.Append(string.Format("<canvas id='{0}' data-json='{1}'>", _id, HttpUtility.HtmlEncode(ToJson(this))));
            sb.Append("</canvas></div>");
            return sb.ToString();
        }

        /// <summary>
        /// Emits an optional script reference and a JavaScript function named functionName that
        /// creates the client view, registers the hidden field and loads data-json. The function is
        /// only defined, never called here, and it finds the canvas by id, so it must run after
        /// Render's markup is in the page.
        /// </summary>
        public string Init(string functionName)
        {
            StringBuilder sb = new StringBuilder();
            if (AddScriptReferences)
            {
                sb.Append(WriteScriptReferences());
            }

            sb.Append("<script type=\"text/javascript\">");
            sb.Append(string.Format("function {0}() ", functionName));
            sb.Append("{");
            sb.Append(string.Format("var nodeListView = IxvoTran.Diagramming.NodeListView.create(document.getElementById('{0}'));", _id));
            sb.Append(string.Format("nodeListView.registerForSubmit('{0}');", Id + "_PostData"));
            sb.Append("nodeListView.fromJson(nodeListView.element.getAttribute('data-json')); }");
            sb.Append("</script>");
            return sb.ToString();
        }

        internal string WriteScriptReferences() 
        {
            StringBuilder sb = new StringBuilder(200);
            sb.Append(string.Format("<script src='{0}' type='text/javascript'></script>", ClientScriptLocation));
            return sb.ToString();
        }

        /// <summary>
        /// HTML entities are decoded before parsing, so JSON in its entity-encoded form is
        /// accepted. This overload leaves Id null.
        /// </summary>
        public static NodeListView FromJson(string json)
        {
            NodeListView view = new NodeListView();
            view.LoadFromJson(System.Web.HttpUtility.HtmlDecode(json));
            return view;
        }

        public static NodeListView FromJson(string id, string json)
        {
            NodeListView view = new NodeListView(id);
            view.LoadFromJson(System.Web.HttpUtility.HtmlDecode(json));
            return view;
        }

        /// <summary>
        /// Null or empty json leaves the view unchanged. Every key is optional, and an absent key
        /// keeps the current value. Captions are replaced by the loaded array, while items are
        /// appended to the existing collection. Loaded items that are not DiagramNode are dropped.
        /// The script keys and autoClasses that SerializeToJson writes are not read back, so the
        /// scripts stay at their current values.
        /// </summary>
        public void LoadFromJson(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                // The temporary DiagramView only supplies the diagram that the persist context
                // needs for LoadItem.
                DiagramView view = new DiagramView();
                JsonPersistContext context = new JsonPersistContext(view.Diagram, 1, false); 

                var root = context.Parse(json);
                if (root.GetValue("enabled") != null)
                    Enabled = (bool)root["enabled"];
                if (root.GetValue("measureUnit") != null)
                    MeasureUnit = MeasureUnit.FromId((int)root["measureUnit"]);                
                // iconSize maps to NodeSize and newInstanceSize to DefaultNodeSize, the same
                // pairing SerializeToJson writes.
                if (root.GetValue("iconSize") != null)
                    NodeSize = context.ReadSizeF(root["iconSize"]);                
                if (root.GetValue("newInstanceSize") != null)
                    DefaultNodeSize = context.ReadSizeF(root["newInstanceSize"]);                
                if (root.GetValue("padding") != null)
                    Padding = (int)root["padding"];
                if (root.GetValue("orientation") != null)
                    Orientation = (Orientation)context.ReadEnum(root["orientation"]);
                if (root.GetValue("minVisibleFontSize") != null)
                    MinVisibleFontSize = (float)root["minVisibleFontSize"];
                if (root.GetValue("backColor") != null)
                    BackColor = context.ReadColor(root["backColor"]);
                if (root.GetValue("textColor") != null)
                    TextColor = context.ReadColor(root["textColor"]);
                if (root.GetValue("captionFont") != null)
                    _font = context.ReadFont((IxvoTran.Json.JsonObject)root["captionFont"]);
                if (root.GetValue("captions") != null)
                    Captions = root["captions"].ToArrayList();
                if (root.GetValue("items") != null)
                {
                    foreach (IxvoTran.Json.JsonObject item in root["items"].ToArrayList())
                    {
                        var it = context.LoadItem(item);
                        if (it is DiagramNode)
                            _items.Add((DiagramNode)it);
                    }
                }
            }
        }

        public static string ToJson(NodeListView view)
        {
            return view.SerializeToJson();
        }

        public string SaveToJson()
        {
            return this.SerializeToJson();
        }

        /// <summary>
        /// Writes every setting, then each node through SaveItem, using the latest format. The new
        /// Diagram is handed to the context only, and no nodes are added to it.
        /// </summary>
        internal string SerializeToJson()
        {
            Diagram dummy = new Diagram();
            int version = JsonPersistContext.LatestFormat;
            JsonPersistContext context = new JsonPersistContext(dummy, version);

            IxvoTran.Json.JsonObject result = new IxvoTran.Json.JsonObject();
            result.Add("enabled", Enabled);
            result.Add("iconSize", context.WriteSizeF(NodeSize));
            result.Add("newInstanceSize", context.WriteSizeF(DefaultNodeSize));
            result.Add("padding", Padding);
            result.Add("measureUnit", MeasureUnit.Id);
            result.Add("orientation", context.WriteEnum(Orientation));
            result.Add("minVisibleFontSize", MinVisibleFontSize);
            result.Add("captions", new IxvoTran.Json.JsonValue(Captions));
            result.Add("backColor", context.WriteColor(BackColor));
            result.Add("textColor", context.WriteColor(TextColor));
            result.Add("captionFont", context.WriteFont(Font));            

            ArrayList itemArr = new ArrayList();
            foreach (DiagramNode item in _items)
            {
                IxvoTran.Json.JsonObject itemJson = context.SaveItem(item);
                itemArr.Add(itemJson);
            }

            result.Add("items", new IxvoTran.Json.JsonValue(itemArr));

            // The resolver's written flag makes autoClasses appear only in the first JSON produced
            // for that resolver. Any later Render or SaveToJson on a view sharing that resolver
            // omits the map.
            var resolver = ItemTypeResolver.GetResolver(_session);
            if (!resolver.written)
            {
                result.Add("autoClasses", IxvoTran.Json.JsonObject.FromDictionary<string, string>(resolver.AutoClasses));
                resolver.written = true;
            }

            result.Add("controlLoadedScript", _initScript);
            result.Add("nodeSelectedScript", _nodeScript);

            return context.Serialize(result);
        }

        public NodeListView AddNode(DiagramNode node)
        {
            return AddNode(node, null);
        }

        /// <summary>
        /// Null nodes are ignored. Shape node text is centered both horizontally and vertically.
        /// The caption is appended even when null, so each caption keeps the same index as its
        /// node.
        /// </summary>
        public NodeListView AddNode(DiagramNode node, string caption)
        {
            if (node != null)
            {
                if (node is ShapeNode)
                {
                    ((ShapeNode)node).TextFormat.Alignment = IxvoTran.Drawing.StringAlignment.Center;
                    ((ShapeNode)node).TextFormat.LineAlignment = IxvoTran.Drawing.StringAlignment.Center;
                }

                _items.Add(node);
                _captions.Add(caption);
            }
            return this;
        }

        public NodeListView RemoveNode(DiagramNode node)
        {
            if (node != null)
            {
                // Items added through Items or LoadFromJson get no caption, so Captions can be
                // shorter than Items; the bound check keeps RemoveAt in range in that case.
                int index = _items.IndexOf(node);
                if (index >= 0)
                {
                    _items.RemoveAt(index);
                    if (index < _captions.Count)
                        _captions.RemoveAt(index);
                }
            }
            return this;
        }

        /// <summary>
        /// Session used to look up the ItemTypeResolver for RegisterItemType, AutoClasses and
        /// serialization; it stays null until RegisterSession is called.
        /// </summary>
        internal Microsoft.AspNetCore.Http.ISession _session;

        public NodeListView RegisterSession(Microsoft.AspNetCore.Http.ISession session)
        {
            _session = session;
            return this;
        }

        /// <summary>
        /// Registers with the resolver for the _session held at call time, so the order of
        /// RegisterSession and this call decides which resolver receives the type.
        /// </summary>
        public NodeListView RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
        {
            var resolver = ItemTypeResolver.GetResolver(_session);
            resolver.RegisterItemType(itemClass, classId, clientClassId, classVersion);
            return this;
        }

        public NodeListView RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion, string jsonTemplate)
        {
            var resolver = ItemTypeResolver.GetResolver(_session);
            resolver.RegisterItemType(itemClass, classId, clientClassId, classVersion, jsonTemplate);
            return this;
        }

        public string Id { get => _id; set => _id = value; }
        public DiagramNodeCollection Items { get => _items; set => _items = value; }
        /// <summary>
        /// LoadFromJson assigns this from the captions key, replacing the list that AddNode and
        /// RemoveNode keep in step with Items.
        /// </summary>
        internal ArrayList Captions { get => _captions; set => _captions = value; }
        public SizeF NodeSize { get => _nodesize; set => _nodesize = value; }
        public SizeF DefaultNodeSize { get => _defsize; set => _defsize = value; }
        public int Padding { get => _padding; set => _padding = value; }
        public MeasureUnit MeasureUnit { get => _unit; set => _unit = value; }
        public bool Enabled { get => _enabled; set => _enabled = value; }
        public float MinVisibleFontSize { get => _minVisibleFontSize; set => _minVisibleFontSize = value; }
        public Color BackColor { get => _backColor; set => _backColor = value; }
        public Color TextColor { get => _textColor; set => _textColor = value; }
        public IxvoTran.Drawing.Font Font { get => _font; set => _font = value; }
        /// <summary>
        /// Reads the resolver for the current _session on each access; this is the map that
        /// serialization writes once as autoClasses.
        /// </summary>
        public Dictionary<string, string> AutoClasses { get => ItemTypeResolver.GetResolver(_session).AutoClasses; }
        public Orientation Orientation { get => _orientation; set => _orientation = value; }
        internal IDictionary<string, object> MvcAttributes { get => _mvcAttributes; set => _mvcAttributes = value; }
        public string ClientScriptLocation { get => _clientScriptLocation; set => _clientScriptLocation = value; }
        public bool AddScriptReferences { get => _addScriptReferences; set => _addScriptReferences = value; }

        /// <summary>
        /// Each Set method, like ControlLoadedScript and NodeSelectedScript, changes one field and
        /// returns this so calls can be chained.
        /// </summary>
        public NodeListView SetEnabled(bool value)
        {
            _enabled = value;
            return this;
        }

        public NodeListView SetNodeSize(SizeF value)
        {
            _nodesize = value;
            return this;
        }

        public NodeListView SetDefaultNodeSize(SizeF value)
        {
            _defsize = value;
            return this;
        }

        public NodeListView SetMinVisibleFontSize(float value)
        {
            _minVisibleFontSize = value;
            return this;
        }

        public NodeListView SetBackColor(Color value)
        {
            _backColor = value;
            return this;
        }

        public NodeListView SetTextColor(Color value)
        {
            _textColor = value;
            return this;
        }

        public NodeListView SetFont(IxvoTran.Drawing.Font value)
        {
            _font = value;
            return this;
        }

        public NodeListView SetAddScriptReferences(bool value)
        {
            _addScriptReferences = value;
            return this;
        }

        public NodeListView SetOrientation(Orientation value)
        {
            _orientation = value;
            return this;
        }

        /// <summary>
        /// Written into the JSON as controlLoadedScript, or as an empty string if it was never set.
        /// </summary>
        internal string _initScript = "";
        public NodeListView ControlLoadedScript(string value)
        {
            _initScript = value;
            return this;
        }

        /// <summary>
        /// Written into the JSON as nodeSelectedScript, or as an empty string if it was never set.
        /// </summary>
        internal string _nodeScript = "";
        public NodeListView NodeSelectedScript(string value)
        {
            _nodeScript = value;
            return this;
        }

    }
}
