using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.Common.WebForms
{
    /// <summary>
    /// A slider that zooms a target control (e.g. a DiagramView) on the client. The server
    /// side renders the control's settings as JSON and reads back the settings the client
    /// posts in its hidden field.
    /// </summary>
    [ToolboxData("<{0}:ZoomControl runat=\"server\"></{0}:ZoomControl>")]
    public class ZoomControl : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomControl"/> class.
        /// </summary>
        public ZoomControl()
            : base(HtmlTextWriterTag.Div)
        {
            Width = Unit.Pixel(50);
            Height = Unit.Pixel(200);
        }

        private T Get<T>(string key, T defaultValue)
        {
            object value = ViewState[key];
            return value == null ? defaultValue : (T)value;
        }

        /// <summary>
        /// Gets or sets the ID of the control that is zoomed.
        /// </summary>
        [Category("Behavior")]
        [IDReferenceProperty]
        public string TargetId
        {
            get { return Get("TargetId", ""); }
            set { ViewState["TargetId"] = value; }
        }

        /// <summary>
        /// Gets or sets the minimum zoom factor. It is kept at least one
        /// <see cref="ZoomStep"/> below <see cref="MaxZoomFactor"/>.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0.0)]
        public double MinZoomFactor
        {
            get { return Get("MinZoomFactor", 0.0); }
            set
            {
                ViewState["MinZoomFactor"] = Math.Min(MaxZoomFactor - ZoomStep, value);
                AdjustZoomFactor(ZoomFactor, true);
            }
        }

        /// <summary>
        /// Gets or sets the maximum zoom factor. It is kept at least one
        /// <see cref="ZoomStep"/> above <see cref="MinZoomFactor"/>.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(200.0)]
        public double MaxZoomFactor
        {
            get { return Get("MaxZoomFactor", 200.0); }
            set
            {
                ViewState["MaxZoomFactor"] = Math.Max(MinZoomFactor + ZoomStep, value);
                AdjustZoomFactor(ZoomFactor, true);
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor of the target control. The value is stored as given;
        /// <see cref="SetZoomFactor"/> clamps and snaps it.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(100.0)]
        public double ZoomFactor
        {
            get { return Get("ZoomFactor", 100.0); }
            set { AdjustZoomFactor(value, false); }
        }

        /// <summary>
        /// Sets the zoom factor clamped to [<see cref="MinZoomFactor"/>, <see cref="MaxZoomFactor"/>]
        /// and, with <see cref="SnapToZoomStep"/>, snapped to a multiple of <see cref="ZoomStep"/>.
        /// </summary>
        public void SetZoomFactor(double value)
        {
            AdjustZoomFactor(value, true);
        }

        private void AdjustZoomFactor(double zoomFactor, bool propagate)
        {
            if (propagate)
            {
                double min = MinZoomFactor, max = MaxZoomFactor;
                if (SnapToZoomStep && zoomFactor > min && zoomFactor < max)
                    zoomFactor = min + Math.Round((zoomFactor - min) / ZoomStep) * ZoomStep;
                zoomFactor = Math.Min(max, Math.Max(min, zoomFactor));
            }
            ViewState["ZoomFactor"] = zoomFactor;
        }

        /// <summary>
        /// Gets or sets the step used by the plus and minus buttons and the mouse wheel.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(10.0)]
        public double ZoomStep
        {
            get { return Get("ZoomStep", 10.0); }
            set { ViewState["ZoomStep"] = value; }
        }

        /// <summary>
        /// Gets or sets the scroll step used by the scroll arrows.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(10.0)]
        public double ScrollStep
        {
            get { return Get("ScrollStep", 10.0); }
            set { ViewState["ScrollStep"] = value; }
        }

        /// <summary>
        /// Gets or sets whether the zoom factor snaps to <see cref="ZoomStep"/> multiples.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool SnapToZoomStep
        {
            get { return Get("SnapToZoomStep", true); }
            set { ViewState["SnapToZoomStep"] = value; }
        }

        /// <summary>
        /// Gets or sets whether the current zoom factor is displayed.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowLabel
        {
            get { return Get("ShowLabel", true); }
            set { ViewState["ShowLabel"] = value; }
        }

        /// <summary>
        /// Gets or sets the tick position.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(TickPosition.Left)]
        public TickPosition TickPosition
        {
            get { return Get("TickPosition", TickPosition.Left); }
            set { ViewState["TickPosition"] = value; }
        }

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(5)]
        public int Padding
        {
            get { return Get("Padding", 5); }
            set { ViewState["Padding"] = value; }
        }

        /// <summary>
        /// Gets or sets the radius of rect corners.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(2)]
        public int CornerRadius
        {
            get { return Get("CornerRadius", 2); }
            set { ViewState["CornerRadius"] = value; }
        }

        /// <summary>
        /// Gets or sets the URL of the script file that holds the client-side control.
        /// </summary>
        [Category("Client side")]
        [UrlProperty]
        [DefaultValue("IxvoTran.Diagramming.js")]
        public string ClientScriptLocation
        {
            get { return Get("ClientScriptLocation", "IxvoTran.Diagramming.js"); }
            set { ViewState["ClientScriptLocation"] = value; }
        }

        /// <summary>
        /// Gets or sets whether the control adds a reference to <see cref="ClientScriptLocation"/>.
        /// </summary>
        [Category("Client side")]
        [DefaultValue(false)]
        public bool AddScriptReferences
        {
            get { return Get("AddScriptReferences", false); }
            set { ViewState["AddScriptReferences"] = value; }
        }

        /// <summary>
        /// Gets or sets the library used by the client-side scripts. The setting is stored
        /// on <see cref="ClientManager"/>, so it is shared by all controls.
        /// </summary>
        [Category("Client side")]
        public ClientScriptMode ClientScriptMode
        {
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        /// <summary>
        /// Gets the name of the hidden field in which the client posts its settings.
        /// </summary>
        public string PostDataFieldId
        {
            get { return ClientID + "_PostData"; }
        }

        private string CanvasId
        {
            get { return ClientID + "_canvas"; }
        }

        /// <summary>
        /// Serializes the settings that the client-side control reads.
        /// </summary>
        public string SaveToJson()
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            Control target = string.IsNullOrEmpty(TargetId) || NamingContainer == null ? null : NamingContainer.FindControl(TargetId);
            json.Add("targetId", target != null ? target.ClientID : TargetId);
            json.Add("padding", Padding);
            json.Add("minZoomFactor", MinZoomFactor);
            json.Add("maxZoomFactor", MaxZoomFactor);
            json.Add("zoomFactor", ZoomFactor);
            json.Add("zoomStep", ZoomStep);
            json.Add("scrollStep", ScrollStep);
            json.Add("snapToZoomStep", SnapToZoomStep);
            json.Add("showLabel", ShowLabel);
            json.Add("tickPosition", (int)TickPosition);
            json.Add("cornerRadius", CornerRadius);
            json.Add("enabled", Enabled);
            return new JavaScriptSerializer().Serialize(json);
        }

        /// <summary>
        /// Applies the settings in the JSON that the client posted. Absent keys keep their
        /// values; null or empty JSON changes nothing.
        /// </summary>
        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json))
                return;

            Dictionary<string, object> data = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
            object value;
            if (data.TryGetValue("enabled", out value) && value != null)
                Enabled = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("padding", out value) && value != null)
                Padding = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            // The zoom factor is read first and the step before the bounds: the bound setters
            // bring the zoom factor into the range they leave.
            if (data.TryGetValue("zoomFactor", out value) && value != null)
                ZoomFactor = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("zoomStep", out value) && value != null)
                ZoomStep = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("minZoomFactor", out value) && value != null)
                MinZoomFactor = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("maxZoomFactor", out value) && value != null)
                MaxZoomFactor = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("scrollStep", out value) && value != null)
                ScrollStep = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("snapToZoomStep", out value) && value != null)
                SnapToZoomStep = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("showLabel", out value) && value != null)
                ShowLabel = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("tickPosition", out value) && value != null)
                TickPosition = (TickPosition)Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (data.TryGetValue("cornerRadius", out value) && value != null)
                CornerRadius = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Registers the client script library, the control's script and its start-up script.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            ClientManager manager = new ClientManager();
            manager.AddScriptsToPage(Page);

            ClientScriptManager cs = Page.ClientScript;
            if (AddScriptReferences)
                cs.RegisterClientScriptInclude(typeof(ZoomControl), "IxvoTran.ZoomControl", ResolveUrl(ClientScriptLocation));

            // Creates the client control over the canvas once the library is there: its size
            // is taken from the control's div, then the rendered settings are applied.
            string script = manager.GetLoadScript() +
                "(function(){" +
                "if (typeof(IxvoTran) == \"undefined\" || !IxvoTran.Controls || !IxvoTran.Controls.ZoomControl) return;" +
                "var control = IxvoTran.Controls.ZoomControl.create(document.getElementById('" + CanvasId + "'));" +
                "control.registerForSubmit('" + PostDataFieldId + "');" +
                "var bounds = IxvoTran.Controls.DomUtils.getBounds(control.element.parentNode);" +
                "control.element.width = bounds.width;" +
                "control.element.height = bounds.height;" +
                "control.init();" +
                "control.fromJson(control.element.getAttribute('data-json'));" +
                "})();";
            cs.RegisterStartupScript(typeof(ZoomControl), UniqueID, script, true);

            Page.RegisterRequiresPostBack(this);
        }

        /// <summary>
        /// Renders the hidden post-data field and the canvas carrying the settings as data-json.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, PostDataFieldId);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, PostDataFieldId);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, "");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Id, CanvasId);
            writer.AddAttribute("data-json", SaveToJson());
            writer.RenderBeginTag("canvas");
            writer.RenderEndTag();
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            LoadFromJson(postCollection[PostDataFieldId]);
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }
    }
}
