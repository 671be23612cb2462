using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.AspNetCore.Http;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Json;
namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// employs <see cref="ZoomControl"/> on the server.
    /// </summary>
    /// <remarks>
    /// <seealso cref="ZoomControl"/>
    /// </remarks>
    public class ZoomControl
    {
        private string _id;
        private double _minZoomFactor;
        private double _maxZoomFactor = 200;
        private double _zoomFactor = 100;
        private IDictionary<string, object> _inputAttributes;
        private int _width;
        private int _height;
        private string _targetId;
        private double _zoomStep = 10;
        private bool _snapToZoomStep;
        private bool _showLabel;
        private TickPosition _tickPosition;
        private int _padding = 5;
        private Brush _fill;
        private Microsoft.Maui.Graphics.Color _backColor;
        private Microsoft.Maui.Graphics.Color _textColor;
        private Microsoft.Maui.Graphics.Color _activeColor;
        private Microsoft.Maui.Graphics.Color _borderColor;
        private Microsoft.Maui.Graphics.Color _innerColor;
        private Microsoft.Maui.Graphics.Color _shadowColor;
        private double _scrollStep = 10;
        private bool _enabled = true;
        private int _cornerRadius = 2;
        private bool _addScriptReferences = false;
        private string _clientScriptLocation = "/js/IxvoTran.Diagramming.js";

 

        /// <summary>
        /// Initializes a new instance of the <b>ZoomControl</b> class.
        /// </summary>
        public ZoomControl() : this(null,null)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <b>ZoomControl</b> class with a specified ID.
        /// </summary>
        /// <param name="id">The unique ID of the <see cref="ZoomControl" />.</param>
        public ZoomControl(string id) : this(id,null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomControl" /> with an ID and a target.
        /// </summary>
        /// <param name="id">The unique ID of the <see cref="ZoomControl" />.</param>
        /// <param name="targetId">The ID of the <see cref="Diagram" />.</param>
        public ZoomControl(string id, string targetId)
        {
            _id = id;
            _targetId = targetId;
            this._width = 50;
            this._height = 200;
            this._padding = 5;
            this._minZoomFactor = 0;
            this._maxZoomFactor = 200;
            this._zoomFactor = 100;
            this._enabled = true;
            this._showLabel = true;
            this._snapToZoomStep = true;
            this._zoomStep = 10;
            this._scrollStep = 10;
            this._cornerRadius = 2;
            this._tickPosition = TickPosition.Left;
            this._fill = new SolidBrush(Microsoft.Maui.Graphics.Colors.White);
            this._backColor = Microsoft.Maui.Graphics.Colors.Transparent;
            this._activeColor = Microsoft.Maui.Graphics.Colors.SkyBlue;
            this._borderColor = Microsoft.Maui.Graphics.Color.FromRgba(0x4d, 0x53, 0x5E, 0xFF);
            this._textColor = Microsoft.Maui.Graphics.Color.FromRgba(0x4d, 0x53, 0x5E, 0xFF);
            this._innerColor = Microsoft.Maui.Graphics.Color.FromRgba(0x5b, 0x5b, 0x5b, 0xFF);
            this._shadowColor = Microsoft.Maui.Graphics.Colors.Gray;
        }

        /// <summary>
        /// Rebuilds the control from the JSON the browser posted back in the hidden field named id
        /// + "_PostData". Render and Init use the same name. Without form content, or with an empty
        /// field, it returns a control with the constructor defaults.
        /// </summary>
        public static ZoomControl FromRequest(string id, HttpRequest request)
        {
            /* gets the post data from the request */
            string postDataName = id+"_PostData";
            // HasFormContentType is checked first because reading Request.Form on a request
            // without form content throws.
            if (request.HasFormContentType && !string.IsNullOrEmpty(request.Form[postDataName]))
                return ZoomControl.FromJson(id, (string)request.Form[postDataName]);

            else return new ZoomControl(id);
        }        

        /// <summary>
        /// gets the inner HTML attributes of the <see cref="ZoomControl" />.
        /// </summary>
        /// <returns>A built inner HTML attribute string.</returns>
        private string GetAttributes()
        {
            // Builds the attribute string for the wrapper div from InputAttributes and adds the
            // control's size to the style.
            StringBuilder toReturn = new StringBuilder();
            /* get the default attributes */
            if (_inputAttributes == null)
                _inputAttributes = new Dictionary<string, object>();

            // This adds "style" to the stored dictionary itself, so the entry stays for later
            // calls. A style is always emitted because Init sizes the canvas from this div's
            // bounds.
            if (!_inputAttributes.ContainsKey("style"))
                _inputAttributes.Add("style", "");

            /* create string of all the attributes */
            foreach (KeyValuePair<string, object> entry in _inputAttributes)
            {
                string name = entry.Key;
                string value = Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture);

                // IndexOf is a plain substring test, so any existing property containing "width"
                // or "height" (such as "min-width") keeps the default size out. Example: an empty
                // style becomes ";width:50px;;height:200px;", then ";width:50px;height:200px;"
                // once doubled semicolons are collapsed.
                if (string.Equals(name, "style"))
                {
                    /* add missing dimensions to style */
                    if (value.IndexOf("width") == -1)
                    {
                        value += string.Format(";width:{0}px;", _width.ToString());
                    }
                    if (value.IndexOf("height") == -1)
                    {
                        value += string.Format(";height:{0}px;", _height.ToString());
                    }

                    /* fix style */
                    value = value.Replace(";;", ";");
                }

                // Empty values and "id" are dropped. The id belongs to the canvas inside the div,
                // and a second element with the same id would confuse getElementById in Init.
                if (!string.IsNullOrEmpty(value) && !string.Equals(name, "id"))
                {
                    value = HttpUtility.HtmlAttributeEncode(value);
                    toReturn.Append(' ').Append(name).Append("=\"").Append(value).Append('"');
                }
            }

            return toReturn.ToString();
        }

        /// <summary>
        /// Renders the <see cref="ZoomControl" />.
        /// </summary>
        /// <returns>A built HTML markup string.</returns>
        public string Render()
        {
            // Emits the hidden post-back field, the sized div, and the canvas carrying the current
            // settings as data-json. Init's script reads this markup, so it must be in the page
            // first.
            StringBuilder sb = new StringBuilder();

            //hidden input gets information from the client
            sb.Append(string.Format("<input type='hidden' id='{0}' name='{0}'>", HttpUtility.HtmlAttributeEncode(Id + "_PostData")));

            sb.Append(string.Format("<div {0}>", GetAttributes()));
            // The JSON is attribute-encoded, and the browser decodes it back before getAttribute
            // returns it.
            sb.Append(string.Format("<canvas id='{0}' data-json='{1}'>", HttpUtility.HtmlAttributeEncode(_id), HttpUtility.HtmlAttributeEncode(ToJson(this))));
            sb.Append("</canvas></div>");

            return sb.ToString();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="functionName">The name of the function.</param>
        /// <returns>A built script.</returns>
        public string Init(string functionName)
        {                  
            // Returns a script that only defines a function named functionName. Nothing here calls
            // it, so the page has to call it after the canvas from Render exists.
            StringBuilder sb = new StringBuilder();

            /* add script references */
            if (AddScriptReferences)
            {
                sb.Append(GetScriptReferences());
            }

            sb.Append("<script type=\"text/javascript\">");
            sb.Append(string.Format("function {0}() ", functionName));
            sb.Append("{");
            sb.Append(string.Format("var control = IxvoTran.Controls.ZoomControl.create(document.getElementById('{0}'));", this._id));
            // This is the same hidden field name that FromRequest reads on post-back.
            sb.Append(string.Format("control.registerForSubmit('{0}');", Id+"_PostData"));
            // The canvas's drawing size is taken from the parent div, which GetAttributes sized.
            // It is set before init(), and the settings are applied afterwards from data-json.
            sb.Append("var bounds = IxvoTran.Controls.DomUtils.getBounds(control.element.parentNode);");
            sb.Append("control.element.width = bounds.width;");
            sb.Append("control.element.height = bounds.height;");
            sb.Append("control.init();");
            sb.Append("control.fromJson(control.element.getAttribute('data-json')); }");
            sb.Append("</script>");

            return sb.ToString();
        }

        internal string GetScriptReferences()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("<script src='{0}' type='text/javascript'></script>", ClientScriptLocation));

            return sb.ToString();
        }

        /// <summary>
        /// Creates a <see cref="ZoomControl" /> from json.
        /// </summary>
        public static ZoomControl FromJson(String json)
        {
            // The result has a null Id, so Render would name its hidden field just "_PostData".
            ZoomControl zoom = new ZoomControl();
            zoom.FromJsonInner(json);
            return zoom;
        }

        public static ZoomControl FromJson(String id, String json)
        {
            ZoomControl zoom = new ZoomControl(id);
            zoom.FromJsonInner(json);
            return zoom;
        }

        /// <summary>
        /// Initializes the <see cref="ZoomControl" />.
        /// </summary>
        /// <param name="json">The json for the <see cref="ZoomControl" />.</param>
        public void LoadFromJson(string json)
        {
            FromJsonInner(json);
        }

        /// <summary>
        /// Deserializes the specified <see cref="ZoomControl" /> json.
        /// </summary>
        internal void FromJsonInner(String json)
        {
            // Null or empty JSON changes nothing. Each key is optional and an absent one keeps the
            // current value, so partial JSON updates only the named settings.
            if (!String.IsNullOrEmpty(json))
            {
                JsonContext context = new JsonContext();
                JsonObject data = context.Parse(json);
                if (data.GetValue("enabled") != null)
                    Enabled = bool.Parse((string)data["enabled"]);

                if (data.GetValue("targetId") != null)
                    TargetId = (string)data["targetId"];

                if (data.GetValue("activeColor") != null)
                    ActiveColor = context.ReadColor(data["activeColor"]);

                if (data.GetValue("padding") != null)
                    Padding = (int)data["padding"];

                // zoomFactor is stored here without clamping or snapping. The min/max setters
                // below re-run AdjustZoomFactor and bring it into range, so it must be read before
                // them.
                if (data.GetValue("zoomFactor") != null)
                    ZoomFactor = (float)data["zoomFactor"];

                // zoomStep is read before the bounds because both bound setters keep the range at
                // least one step wide.
                if (data.GetValue("zoomStep") != null)
                    ZoomStep = (float)data["zoomStep"];

                // Each bound is clamped against the other as it stands at that moment. Example:
                // from the defaults (0..200, step 10), JSON with min 300 and max 400 gives min
                // 190, then max 400.
                if (data.GetValue("minZoomFactor") != null)
                    MinZoomFactor = (float)data["minZoomFactor"];

                if (data.GetValue("maxZoomFactor") != null)
                    MaxZoomFactor = (float)data["maxZoomFactor"];

                if (data.GetValue("scrollStep") != null)
                    ScrollStep = (float)data["scrollStep"];

                if (data.GetValue("snapToZoomStep") != null)
                    SnapToZoomStep = (bool)data["snapToZoomStep"];

                if (data.GetValue("showLabel") != null)
                    ShowLabel = (bool)data["showLabel"];

                if (data.GetValue("tickPosition") != null)
                    TickPosition = (TickPosition)context.ReadEnum(data["tickPosition"]);

                if (data.GetValue("cornerRadius") != null)
                    CornerRadius = (int)data["cornerRadius"];

                if (data.GetValue("fill") != null)
                    Fill = context.ReadBrush(data["fill"]);

                if (data.GetValue("backColor") != null)
                    BackColor = context.ReadColor(data["backColor"]);

                if (data.GetValue("activeColor") != null)
                    ActiveColor = context.ReadColor(data["activeColor"]);

                if (data.GetValue("borderColor") != null)
                    BorderColor = context.ReadColor(data["borderColor"]);

                if (data.GetValue("textColor") != null)
                    TextColor = context.ReadColor(data["textColor"]);

                if (data.GetValue("innerColor") != null)
                    InnerColor = context.ReadColor(data["innerColor"]);

                if (data.GetValue("shadowColor") != null)
                    ShadowColor = context.ReadColor(data["shadowColor"]);
            }
        }

        /// <summary>
        /// Serializes the <see cref="ZoomControl" /> into json.
        /// </summary>
        public static String ToJson(ZoomControl view)
        {
            return view.ToJsonInner();
        }

        public string SaveToJson()
        {
            return ToJsonInner();
        } 

        /// <summary>
        /// Serializes the specified <see cref="ZoomControl" />.
        /// </summary>
        internal String ToJsonInner()
        {
            // Key names must match those FromJsonInner reads and the client's fromJson. Id, width,
            // height and the script settings are not written, so they do not survive a round trip.
            JsonContext context = new JsonContext();
            JsonObject json = new JsonObject();

            json.Add("targetId", TargetId);
            json.Add("padding", Padding);
            json.Add("minZoomFactor", MinZoomFactor);
            json.Add("maxZoomFactor", MaxZoomFactor);
            json.Add("zoomFactor", ZoomFactor);
            json.Add("zoomStep", ZoomStep);
            json.Add("scrollStep", ScrollStep);
            json.Add("snapToZoomStep", SnapToZoomStep);
            json.Add("showLabel", ShowLabel);
            json.Add("tickPosition", context.WriteEnum(TickPosition));
            json.Add("cornerRadius", CornerRadius);
            json.Add("fill", context.WriteBrush(Fill));
            json.Add("backColor", context.WriteColor(BackColor));
            json.Add("activeColor", context.WriteColor(ActiveColor));
            json.Add("borderColor", context.WriteColor(BorderColor));
            json.Add("textColor", context.WriteColor(TextColor));
            json.Add("innerColor", context.WriteColor(InnerColor));
            json.Add("shadowColor", context.WriteColor(ShadowColor));
            json.Add("enabled", Enabled);

            return context.Serialize(json);
        }

        /// <summary>
        /// Gets or sets the ID of the <see cref="ZoomControl" />.
        /// </summary>
        /// <value>
        /// The ID of the <see cref="ZoomControl" />.
        /// </value>
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the user can modify the current <see cref="ZoomControl" /> properties.
        /// </summary>
        /// <value>
        /// <b>true</b> if the user can modify the current <see cref="ZoomControl" /> properties; otherwise, <b>false</b>.
        /// </value>
        public bool Enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }

        /// <summary>
        /// Gets or sets the target ID.
        /// </summary>
        /// <value>
        /// The target ID.
        /// </value>
        public string TargetId
        {
            get { return this._targetId; }
            set { this._targetId = value; }
        }

        /// <summary>
        /// Gets or sets the minimum zoom factor that can be set for the target control based on the current <see cref="ScaleMode" />.
        /// </summary>
        /// <value>
        /// The minimum zoom factor.
        /// </value>
        public double MinZoomFactor
        {
            get { return this._minZoomFactor; }
            set
            {
                // Keeps the minimum at least one ZoomStep below MaxZoomFactor. Example: max 200,
                // step 10, value 250 gives 190. The current zoom factor is then clamped and
                // snapped into the new range.
                this._minZoomFactor = Math.Min(this._maxZoomFactor - this._zoomStep, value);
                AdjustZoomFactor(this._zoomFactor, true);
            }

        }

        /// <summary>
        /// Gets or sets the maximum zoom factor that can be set for the target control based on the current <see cref="ScaleMode" />.
        /// </summary>
        /// <value>
        /// The maximum zoom factor.
        /// </value>
        public double MaxZoomFactor
        {
            get { return this._maxZoomFactor; }
            set
            {
                // Keeps the maximum at least one ZoomStep above MinZoomFactor. Example: min 0,
                // step 10, value 5 gives 10.
                this._maxZoomFactor = Math.Max(this._minZoomFactor + this._zoomStep, value);
                AdjustZoomFactor(this._zoomFactor, true);
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor of the target control based on the current <see cref="ScaleMode" />. The target control is zoomed so that the current zoom factor becomes the specified value.
        /// </summary>
        /// <value>
        /// The zoom factor.
        /// </value>
        public double ZoomFactor
        {
            get { return this._zoomFactor; }
            // This setter stores the value as given, without clamping or snapping. SetZoomFactor
            // takes the clamping path instead.
            set { AdjustZoomFactor(value, false); }
        }

        /// <summary>
        /// With propagate false the value is stored unchanged. Otherwise it is snapped to min + k *
        /// ZoomStep when strictly inside the range with SnapToZoomStep on, and always clamped to
        /// [MinZoomFactor, MaxZoomFactor].
        /// </summary>
        private void AdjustZoomFactor(double zoomFactor, bool propagate)
        {
            if (!propagate)
            {
                this._zoomFactor = zoomFactor;
                return;
            }

            if (this.SnapToZoomStep && zoomFactor > this._minZoomFactor && zoomFactor < this._maxZoomFactor)
            {
                // Math.Round rounds halves to even by default. Example: min 0, step 10: 47 gives
                // 4.7, rounded to 5, so 50; but 45 gives 4.5, rounded to 4, so 40. The clamp below
                // handles a step that does not divide the range evenly, e.g. max 198 and 196
                // snapping to 200, clamped back to 198.
                var zoomFactorCorrected = this._minZoomFactor + Math.Round((zoomFactor - this._minZoomFactor) / this._zoomStep) * this._zoomStep;
                this._zoomFactor = Math.Min(this._maxZoomFactor, Math.Max(this._minZoomFactor, zoomFactorCorrected));
            }
            else
            {
                // Values at or beyond a bound, or any value with snapping off, are only clamped.
                this._zoomFactor = Math.Min(this._maxZoomFactor, Math.Max(this._minZoomFactor, zoomFactor));
            }
        }

        /// <summary>
        /// Gets or sets the zoom increase/decrease step, which can be used when the user presses the plus(+)/minus(-) buttons or scrolls with the mouse wheel.
        /// </summary>
        /// <value>
        /// The zoom step.
        /// </value>
        public double ZoomStep
        {
            get { return this._zoomStep; }
            // Changing the step does not re-snap ZoomFactor or re-check the bounds. It takes
            // effect at the next bound change or SetZoomFactor call.
            set { this._zoomStep = value; }
        }

        /// <summary>
        /// Gets or sets the scroll increase/decrease step, which can be used when the user scrolls with the mouse wheel.
        /// </summary>
        /// <value>
        /// The scroll step.
        /// </value>
        public double ScrollStep
        {
            get { return this._scrollStep; }
            set { this._scrollStep = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to snap currently set target control zoom factor to <see cref="ZoomStep" /> multiples.
        /// </summary>
        /// <value>
        /// <b>true</b> to snap currently set target control zoom factor to <see cref="ZoomStep" /> multiples; otherwise, <b>false</b>.
        /// </value>
        public bool SnapToZoomStep
        {
            get { return this._snapToZoomStep; }
            set { this._snapToZoomStep = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the current zoom factor.
        /// </summary>
        /// <value>
        /// <b>true</b> to display the current zoom factor; otherwise, <b>false</b>.
        /// </value>
        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; }
        }

        /// <summary>
        /// Gets or sets the tick position.
        /// </summary>
        /// <value>
        /// The <see cref="TickPosition" /> value.
        /// </value>
        public TickPosition TickPosition
        {
            get { return _tickPosition; }
            set { _tickPosition = value; }
        }

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>
        /// The padding.
        /// </value>
        public int Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        /// <summary>
        /// Gets or sets the fill.
        /// </summary>
        /// <value>
        /// The <see cref="IxvoTran.Drawing.Brush" /> value.
        /// </value>
        public Brush Fill
        {
            get { return _fill; }
            set { _fill = value; }
        }

        /// <summary>
        /// Gets or sets the color of the back.
        /// </summary>
        /// <value>
        /// The color of the back.
        /// </value>
        public Microsoft.Maui.Graphics.Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the active.
        /// </summary>
        /// <value>
        /// The color of the active.
        /// </value>
        public Microsoft.Maui.Graphics.Color ActiveColor
        {
            get { return _activeColor; }
            set { _activeColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public Microsoft.Maui.Graphics.Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the inner.
        /// </summary>
        /// <value>
        /// The color of the inner.
        /// </value>
        public Microsoft.Maui.Graphics.Color InnerColor
        {
            get { return _innerColor; }
            set { _innerColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the shadow.
        /// </summary>
        /// <value>
        /// The color of the shadow.
        /// </value>
        public Microsoft.Maui.Graphics.Color ShadowColor
        {
            get { return _shadowColor; }
            set { _shadowColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        public Microsoft.Maui.Graphics.Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        /// <summary>
        /// Gets or sets the radius of rect corners.
        /// </summary>
        /// <value>
        /// The radius of rect corners.
        /// </value>
        public int CornerRadius
        {
            get { return _cornerRadius; }
            set { _cornerRadius = value; }
        }

        /// <summary>
        /// Gets or sets the Zoomcontrol's js script file location.
        /// </summary>
        /// <value>
        /// The location of the Zoomcontrol's js scripts.
        /// </value>
        public string ClientScriptLocation
        {
            get { return _clientScriptLocation; }
            set { _clientScriptLocation = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to print the Zoomcontrol's js references.
        /// </summary>
        /// <value>
        /// <b>true</b> to add script references; otherwise, <b>false</b>.
        /// </value>
        public bool AddScriptReferences
        {
            get { return _addScriptReferences; }
            set { _addScriptReferences = value; }
        }
        /// <summary>
        /// This may be null; GetAttributes creates the dictionary on first render.
        /// </summary>
        internal IDictionary<string, object> InputAttributes
        {
            get { return this._inputAttributes; }
            set { this._inputAttributes = value; }
        }

        public ZoomControl SetEnabled(bool value)
        {
            this._enabled = value;
            return this;
        }

        public ZoomControl SetTargetId(string value)
        {
            this._targetId = value;
            return this;
        }

        /// <summary>
        /// Unlike the ZoomFactor setter, this clamps and snaps the value.
        /// </summary>
        public ZoomControl SetZoomFactor(double value)
        {
            AdjustZoomFactor(value, true);
            return this;
        }

        public ZoomControl SetMinZoomFactor(double value)
        {
            MinZoomFactor = value;
            return this;
        }

        public ZoomControl SetMaxZoomFactor(double value)
        {
            MaxZoomFactor = value;
            return this;
        }

        public ZoomControl SetZoomStep(double value)
        {
            ZoomStep = value;
            return this;
        }

        public ZoomControl SetScrollStep(double value)
        {
            ScrollStep = value;
            return this;
        }

        public ZoomControl SetSnapToZoomStep(bool value)
        {
            SnapToZoomStep = value;
            return this;
        }

        public ZoomControl SetShowLabel(bool value)
        {
            ShowLabel = value;
            return this;
        }

        public ZoomControl SetTickPosition(TickPosition value)
        {
            this.TickPosition = value;
            return this;
        }

        public ZoomControl SetPadding(int value)
        {
            Padding = value;
            return this;
        }

        public ZoomControl SetFill(Brush value)
        {
            Fill = value;
            return this;
        }

        public ZoomControl SetBackColor(Microsoft.Maui.Graphics.Color value)
        {
            BackColor = value;
            return this;
        }

        public ZoomControl SetActiveColor(Microsoft.Maui.Graphics.Color value)
        {
            ActiveColor = value;
            return this;
        }

        public ZoomControl SetBorderColor(Microsoft.Maui.Graphics.Color value)
        {
            BorderColor = value;
            return this;
        }

        public ZoomControl SetInnerColor(Microsoft.Maui.Graphics.Color value)
        {
            InnerColor = value;
            return this;
        }

        public ZoomControl SetShadowColor(Microsoft.Maui.Graphics.Color value)
        {
            ShadowColor = value;
            return this;
        }

        public ZoomControl SetTextColor(Microsoft.Maui.Graphics.Color value)
        {
            TextColor = value;
            return this;
        }

        public ZoomControl SetCornerRadius(int value)
        {
            CornerRadius = value;
            return this;
        }
        
        public ZoomControl SetAddScriptReferences(bool value)
        {
            this._addScriptReferences = value;
            return this;
        }
    }
}
