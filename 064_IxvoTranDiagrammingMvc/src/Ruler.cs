using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using IxvoTran.Diagramming;
using Microsoft.AspNetCore.Http;
using Microsoft.Maui.Graphics;
using IxvoTran.Json;
using System.Collections;
using System.Web;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Represents the IxvoTran.net Ruler MVC control.
    /// </summary>
    public class Ruler
    {

        #region constructors

        /// <summary>
        ///  Initializes a new instance of the Ruler class.
        /// </summary>
        public Ruler()
            :
            this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Ruler class.
        /// </summary>
        public Ruler(string id)
            :
            this(id, null)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the Ruler class with the specified id and diagram view id.
        /// </summary>
        public Ruler(string id, string diagramViewId)
        {
            this.id = id;
            this.diagramViewId = diagramViewId;
            // Both scales must exist before any color property is touched, because those
            // properties dereference horzScale and vertScale. Every constructor chains into this
            // one.
            horzScale = new scale(this, Orientation.Horizontal);
            this.horzScaleVisible = true;
            vertScale = new scale(this, Orientation.Vertical);
            this.vertScaleVisible = true;
            Unit = MeasureUnit.Millimeter;

            backColor = Colors.Silver;
            foreColor = Colors.Black;
            guideColor = Colors.LightSteelBlue;
            this.enableGuides = true;
            projectionColor = Colors.Black;
            pointerColor = Colors.Black;
            textColor = Colors.Red;
            this.projectRotatedBounds = true;
        }

        /// <summary>
        ///  Initializes a new instance of the Ruler class with the specified id and post data.
        /// </summary>
        public static Ruler FromRequest(string id, HttpRequest request)
        {
            // This key must match the hidden input name written by Render and registered by
            // registerForSubmit.
            string postDataName = id + "_PostData";
            // HasFormContentType is tested first because reading Request.Form on a non-form
            // request throws. A missing or empty value falls back to a fresh Ruler with default
            // settings and a null diagram view.
            if (request.HasFormContentType && ((string)request.Form[postDataName]) != null &&
                    !((string)request.Form[postDataName]).Equals(String.Empty))
            {
                // Only the id is supplied here. The diagram view id and other settings come from
                // the posted JSON.
                return Ruler.FromJson(id, request.Form[postDataName]);
            }
            return new Ruler(id);
        }

        #endregion

        #region methods

        /// <summary>
        /// The "id" key is skipped because Render writes id itself, and a duplicate attribute would
        /// conflict. Null or empty values are dropped. Invariant culture keeps numbers
        /// culture-neutral, so 1.5 renders as "1.5" and never "1,5".
        /// </summary>
        private string RenderHtmlAttributes()
        {
            var sb = new StringBuilder();
            if (htmlAttributes == null)
            {
                // An empty dictionary is stored back, so later calls see an empty collection
                // instead of null.
                htmlAttributes = new Dictionary<string, object>();
            }
            if(htmlAttributes != null)
            {
                foreach (KeyValuePair<string, object> attribute in htmlAttributes)
                {
                    string key = attribute.Key;
                    string value = Convert.ToString(attribute.Value, CultureInfo.InvariantCulture);
                    if (!String.IsNullOrEmpty(value) && !String.Equals(key, "id"))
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
        /// Outputs the Render markup.
        /// </summary>
        public string Render()
        {
            var sb = new StringBuilder();
            // The hidden input is written before the div. The client script fills it on submit so
            // FromRequest can restore state.
            sb.Append(String.Format("<input type='hidden' id='{0}' name='{0}'>", id + "_PostData")); // submit support
            // The attributes are single-quoted, so the JSON must be attribute-encoded to keep its
            // quotes from ending data-json early.
            sb.Append(String.Format("<div {0} id='{1}' data-json='{2}'></div>", RenderHtmlAttributes(), this.id, HttpUtility.HtmlAttributeEncode(this.SaveToJson())));
            return sb.ToString();
        }

        /// <summary>
        /// Outputs the Init method: an initialization script that will automatically instantiate the control, 
        /// if no other option is specified.
        /// </summary>
        public string Init(string functionName)
        {
            var sb = new StringBuilder();
            if (AddScriptReferences)
            {
                sb.Append(RenderScriptReference());
            }
            sb.Append("<script type=\"text/javascript\">");
            // functionName is inserted as-is and must be a valid JavaScript identifier.
            sb.Append(String.Format("function {0}() ", functionName));
            sb.Append("{");
            sb.Append(string.Format("var ruler = IxvoTran.Diagramming.Ruler.create(document.getElementById('{0}'));", id));
            sb.Append(string.Format("ruler.registerForSubmit('{0}');", this.Id + "_PostData"));
            sb.Append("ruler.fromJson(ruler.element.getAttribute('data-json')); }");
            sb.Append("</script>");            
            return sb.ToString();
        }
        internal string RenderScriptReference()
        {
            string path = ClientScriptLocation;
            var sb = new StringBuilder();
            sb.Append(String.Format("<script src='{0}' type='text/javascript'></script>", path));
            return sb.ToString();
        }

        #region static methods

        /// <summary>
        /// Instantiates a new instance of the Ruler class from the specified JSON string.
        /// </summary>
        public static Ruler FromJson(string json)
        {
            Ruler view = new Ruler();
            view.LoadFromJson(json);
            return view;
        }

        /// <summary>
        /// Instantiates a new instance of the Ruler class with the specified id from the specified JSON string.
        /// </summary>
        public static Ruler FromJson(string id, string json)
        {
            Ruler view = new Ruler(id);
            view.LoadFromJson(json);
            return view;
        }

        #endregion

        /// <summary>
        /// Loads the configuration from the specified json string.
        /// </summary>
        public void LoadFromJson(string json)
        {
            LoadJSON(json);
        }

        /// <summary>
        /// A null or empty string leaves every setting unchanged. Any key that is absent also keeps
        /// its current value, so a partial JSON document only overrides what it contains.
        /// </summary>
        internal void LoadJSON(string jsonString)
        {
            if (!string.IsNullOrEmpty(jsonString))
            {
                JsonContext context = new JsonContext();
                JsonObject json = context.Parse(jsonString);
                if (json.GetValue("diagramView") != null)
                    this.DiagramView = (string)(json["diagramView"]);
                if (json.GetValue("backColor") != null)
                    BackColor = context.ReadColor(((json)["backColor"]));
                if (json.GetValue("foreColor") != null)
                    ForeColor = context.ReadColor(((json)["foreColor"]));
                if (json.GetValue("projectionColor") != null)
                    ProjectionColor = context.ReadColor(((json)["projectionColor"]));
                if (json.GetValue("guideColor") != null)
                    GuideColor = context.ReadColor(((json)["guideColor"]));
                if (json.GetValue("textColor") != null)
                    TextColor = context.ReadColor(((json)["textColor"]));
                if (json.GetValue("pointerColor") != null)
                    PointerColor = context.ReadColor(((json)["pointerColor"]));
                // These casts throw if the JSON value is not a boolean.
                if (json.GetValue("horizontalScaleVisible") != null)
                    HorizontalScaleVisible = (Boolean)(json["horizontalScaleVisible"]);
                if (json.GetValue("verticalScaleVisible") != null)
                    VerticalScaleVisible = (Boolean)(json["verticalScaleVisible"]);
                if (json.GetValue("enableGuides") != null)
                    EnableGuides = (Boolean)(json["enableGuides"]);
                if (json.GetValue("projectRotatedBounds") != null)
                    ProjectRotatedBounds = (Boolean)(json["projectRotatedBounds"]);
                if (json.GetValue("negatedX") != null)
                    NegatedX = (Boolean)(json["negatedX"]);
                if (json.GetValue("negatedY") != null)
                    NegatedY = (Boolean)(json["negatedY"]);
            }
        }

        /// <summary>
        /// Returns a JSON string representing the properies of the specified Ruler instance.
        /// </summary>
        public static string ToJson(Ruler ruler)
        {
            return ruler.SaveToJson();
        }

        /// <summary>
        /// Returns a JSON string representing the properies of this Ruler instance.
        /// </summary>
        public string SaveToJson()
        {
            // The color properties read from the horizontal scale. The setters keep both scales
            // equal, so one read represents both.
            JsonContext context = new JsonContext();
            JsonObject json = new JsonObject();
            json.Add("diagramView", this.DiagramView);
            // The unit is written as its Id, not as the MeasureUnit object.
            json.Add("unit", this.Unit.Id);
            json.Add("backColor", context.WriteColor(BackColor));
            json.Add("foreColor", context.WriteColor(ForeColor));
            json.Add("projectionColor", context.WriteColor(ProjectionColor));
            json.Add("guideColor", context.WriteColor(GuideColor));
            json.Add("textColor", context.WriteColor(TextColor));
            json.Add("pointerColor", context.WriteColor(PointerColor));
            json.Add("enableGuides", EnableGuides);
            json.Add("projectRotatedBounds", ProjectRotatedBounds);
            json.Add("negatedX", NegatedX);
            json.Add("negatedY", NegatedY);
            json.Add("horizontalScaleVisible", HorizontalScaleVisible);
            json.Add("verticalScaleVisible", VerticalScaleVisible);
            // An empty string is written when no script was set, because the field defaults to ""
            // rather than null.
            json.Add("controlLoadedScript", this.controlLoadedScript);
            return context.Serialize(json);
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the value of the id attribute of the ruler element.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        ///  Gets or sets the unit used by the ruler scales.
        /// </summary>
        public MeasureUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// Gets or sets the value of the id attribute of the diagram view associated with the ruler.
        /// </summary>
        public string DiagramView
        {
            get { return diagramViewId; }
            set { diagramViewId = value; }
        }

        /// <summary>
        /// Gets or sets the background color of the ruler.
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the tick line of the scales.
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the projection line of the pointer at ruler coordinates end 
        /// of the scales.
        /// </summary>
        public Color ProjectionColor
        {
            // Only the horizontal scale is read. The setters below always assign both scales, so
            // both scales always hold the same value.
            get { return horzScale.ProjectionColor; }
            set
            {
                horzScale.ProjectionColor = value;
                vertScale.ProjectionColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of dragged shapes.
        /// </summary>
        public Color GuideColor
        {
            get { return horzScale.GuideColor; }
            set
            {
                horzScale.GuideColor = value;
                vertScale.GuideColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the text color of the scales.
        /// </summary>
        public Color TextColor
        {
            get { return horzScale.TextColor; }
            set
            {
                horzScale.TextColor = value;
                vertScale.TextColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the pointer at mouse location end of the scales.
        /// </summary>
        public Color PointerColor
        {
            get { return horzScale.PointerColor; }
            set
            {
                horzScale.PointerColor = value;
                vertScale.PointerColor = value;
            }
        }

        /// <summary>
        /// Gets or sets whether guides should be displayed.
        /// </summary>
        public bool EnableGuides
        {
            get { return this.enableGuides; }
            set { this.enableGuides = value; }
        }

        /// <summary>
        /// Gets or sets whether the horizontal scale of the ruler should be visible.
        /// </summary>
        public bool HorizontalScaleVisible
        {
            get { return this.horzScaleVisible; }
            set { this.horzScaleVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the vertical scale of the ruler should be visible.
        /// </summary>
        public bool VerticalScaleVisible
        {
            get { return this.vertScaleVisible; }
            set { this.vertScaleVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the x-coordinates of shapes on the horizontal (top) scale should be negated.
        /// </summary>
        public bool NegatedX
        {
            get { return this.negatedX; }
            set { this.negatedX = value; }
        }

        /// <summary>
        /// Gets or sets whether the y-coordinates of shapes on the vertical (left) scale should be negated.
        /// </summary>
        public bool NegatedY
        {
            get { return this.negatedY; }
            set { this.negatedY = value; }
        }

        /// <summary>
        /// Gets or sets whether the projections of dragged shapes should take into
        /// account their rotation angle.
        /// </summary>
        public bool ProjectRotatedBounds
        {
            get { return this.projectRotatedBounds; }
            set { this.projectRotatedBounds = value; }
        }

        /// <summary>
        /// Gets or sets the location of the IxvoTran.Diagramming JavaScript file.
        /// </summary>
        public string ClientScriptLocation
        {
            get { return this.clientScriptLocation; }
            set { this.clientScriptLocation = value; }
        }

        /// <summary>
        /// Gets or sets whether the script for the IxvoTran.Diagramming JavaScript file.
        /// should be automatically outputed.
        /// </summary>
        public bool AddScriptReferences
        {
            get { return addScriptReferences; }
            set { addScriptReferences = value; }
        }

        /// <summary>
        /// Set by the helper extensions before rendering. Null means no extra attributes.
        /// </summary>
        internal IDictionary<string, object> htmlAttributes
        {
            get { return this.htmlAttributes1; }
            set { this.htmlAttributes1 = value; }
        }

        #region fluent

        /// <summary>
        /// Sets whether guides should be displayed.
        /// </summary>
        public Ruler SetEnableGuides(bool value)
        {
            this.enableGuides = value;
            return this;
        }

        /// <summary>
        ///  Gets or sets the unit used by the ruler scales.
        /// </summary>
        public Ruler SetUnit(MeasureUnit value)
        {
            this.unit = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the id attribute of the diagram view associated with the ruler.
        /// </summary>
        public Ruler SetDiagramView(string value)
        {
            this.diagramViewId = value;
            return this;
        }

        /// <summary>
        /// Sets the background color of the ruler.
        /// </summary>
        public Ruler SetBackColor(Color value)
        {
            this.backColor = value;
            return this;
        }

        /// <summary>
        /// Sets the color of the tick line of the scales.
        /// </summary>
        public Ruler SetForeColor(Color value)
        {
            this.foreColor = value;
            return this;
        }

        /// <summary>
        /// Sets the color of the projection line of the pointer at ruler coordinates end 
        /// of the scales.
        /// </summary>
        public Ruler SetProjectionColor(Color value)
        {
            this.horzScale.ProjectionColor = value;
            this.vertScale.ProjectionColor = value;
            return this;
        }

        /// <summary>
        /// Sets the color of dragged shapes.
        /// </summary>
        public Ruler SetGuideColor(Color value)
        {
            this.horzScale.GuideColor = value;
            this.vertScale.GuideColor = value;
            return this;
        }

        /// <summary>
        /// Sets the text color of the scales.
        /// </summary>
        public Ruler SetTextColor(Color value)
        {
            this.horzScale.TextColor = value;
            this.vertScale.TextColor = value;
            return this;
        }

        /// <summary>
        /// Sets the color of the pointer at mouse location end of the scales.
        /// </summary>
        public Ruler SetPointerColor(Color value)
        {
            this.horzScale.PointerColor = value;
            this.vertScale.PointerColor = value;
            return this;
        }

        /// <summary>
        /// Sets whether the horizontal scale of the ruler should be visible.
        /// </summary>
        public Ruler SetHorizontalScaleVisible(bool value)
        {
            this.horzScaleVisible = value;
            return this;
        }

        /// <summary>
        /// Sets whether the vertical scale of the ruler should be visible.
        /// </summary>
        public Ruler SetVerticalScaleVisible(bool value)
        {
            this.vertScaleVisible = value;
            return this;
        }

        /// <summary>
        /// Sets whether the x-coordinates of shapes on the horizontal (top) scale should be negated.
        /// </summary>
        public Ruler SetNegatedX(bool value)
        {
            this.negatedX = value;
            return this;
        }

        /// <summary>
        /// Sets whether the y-coordinates of shapes on the vertical (left) scale should be negated.
        /// </summary>
        public Ruler SetNegatedY(bool value)
        {
            this.negatedY = value;
            return this;
        }

        /// <summary>
        /// Sets whether the horizontal projections of dragged shapes should take into 
        /// account their rotation angle.
        /// </summary>
        public Ruler SetProjectRotatedBounds(bool value)
        {
            this.projectRotatedBounds = value;
            return this;
        }

        /// <summary>
        /// Sets whether the script for the IxvoTran.Diagramming JavaScript file
        /// should be automatically outputed.
        /// </summary>
        public Ruler SetAddScriptReferences(bool value)
        {
            this.addScriptReferences = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the Ruler JavaScript inititalization method.
        /// </summary>
        public Ruler ControlLoadedScript(string value)
        {
            this.controlLoadedScript = value;
            return this;
        }

        #endregion


        #endregion

        #region private fields

        private IDictionary<string, object> htmlAttributes1;
        private string id;
        private string diagramViewId;
        private scale horzScale;
        private scale vertScale;
        private MeasureUnit unit;
        private Color backColor;
        private Color foreColor;
        private Color projectionColor;
        private Color guideColor;
        private Color textColor;
        private Color pointerColor;
        private bool horzScaleVisible;
        private bool vertScaleVisible;
        private bool enableGuides;
        private bool negatedX;
        private bool negatedY;
        private bool projectRotatedBounds;
        internal string controlLoadedScript = "";
        /// <summary>
        /// This is a root-relative path, so it resolves against the site root whatever the page
        /// URL.
        /// </summary>
        private string clientScriptLocation = "/js/IxvoTran.Diagramming.js";
        private bool addScriptReferences;
        #endregion
        
        /// <summary>
        /// Holds the per-orientation values that the owning Ruler's color properties delegate to.
        /// Each setter returns early when the value is unchanged.
        /// </summary>
        private sealed class scale
        {
            #region fields

            private Ruler owner;
            private Orientation orientation;
            private MeasureUnit unit;
            private Color projectionColor;
            private bool rotatedProjection;
            private Color guideColor;
            private Color textColor;
            private Color pointerColor;

            #endregion


            #region constructors

            public scale(Ruler owner, Orientation orientation)
            {
                this.owner = owner;
                this.orientation = orientation;
                this.unit = MeasureUnit.Millimeter;
                this.projectionColor = Colors.LightSteelBlue;
                this.rotatedProjection = true;
                this.guideColor = Colors.Black;
                this.textColor = Colors.Black;
                this.pointerColor = Colors.Red;
            }

            #endregion


            #region properties
            public MeasureUnit Unit
            {
                get { return unit; }
                set
                {
                    if (unit == value)
                        return;
                    unit = value;
                }
            }

            public Boolean RotatedProjection
            {
                get { return this.rotatedProjection; }
                set { this.rotatedProjection = value; }
            }

            public Color ProjectionColor
            {
                get { return this.projectionColor; }
                set
                {
                    if (projectionColor.Equals(value))
                        return;
                    projectionColor = value;
                }
            }

            public Color GuideColor
            {
                get { return guideColor; }
                set
                {
                    if (guideColor.Equals(value))
                        return;
                    guideColor = value;
                }
            }

            public Color TextColor
            {
                get { return textColor; }
                set
                {
                    if (textColor.Equals(value))
                        return;
                    textColor = value;
                }
            }

            public Color PointerColor
            {
                get { return pointerColor; }
                set
                {
                    if (pointerColor.Equals(value))
                        return;
                    pointerColor = value;
                }
            }

            #endregion

        }
    }
}
