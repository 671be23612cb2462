using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;
using GaugeSerialization;
using LicenseManager = IxvoTran.Licensing.LicenseManager;

namespace IxvoTran.Gauges.WebForms
{
    /// <summary>
    /// Defines properties shared by all gauges.
    /// </summary>
    [ParseChildren(true, "Scales")]
    [DefaultProperty("Scales")]
    public abstract class BaseGauge<T> : WebControl, IPostBackDataHandler where T : BaseScale
    {
        internal abstract GenericGauge<T> CreateInnerGauge();

        /// <summary>
        /// Initializes a new instance of the BaseGauge class.
        /// </summary>
        protected BaseGauge()
        {
            // This virtual call runs from the base constructor, before any derived constructor
            // body, so overrides must not rely on fields the derived class sets there. Scales,
            // InnerGauge and GetElementByName all read the instance made here.
            this.innerGauge = CreateInnerGauge();
            pointerEvents = new List<PointerChange>();
        }

        /// <summary>
        /// Returns the VisualElement within the gauge with the specified name.
        /// </summary>
        public VisualElement GetElementByName(string name)
        {
            return this.innerGauge.GetElementByName(name);
        }

        #region Control implementation
        /// <summary>
        /// Called before the Web server control is rendered.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // AddScriptsToPage runs whether or not AddScriptReferences is set. Only the tag for
            // the gauge library depends on that flag.
            ClientManager cm = new ClientManager();
            bool jsIsAdded = cm.AddScriptsToPage(this.Page);
            if (this.AddScriptReferences)
            {
                string jsCode = string.Format(@"<script type=""text/javascript"" src=""{0}""></script>", this.ClientScriptLocation);
                // The key includes UniqueID, so the check only stops the same control from adding
                // the tag twice. Each gauge instance on a page registers its own key.
                if (!Page.ClientScript.IsStartupScriptRegistered(GetType(), UniqueID + "_client_script"))
                    Page.ClientScript.RegisterStartupScript(this.GetType(), this.UniqueID + "_client_script", jsCode);
            }

            // The empty hidden field is written on every render. The client script puts pointer
            // changes into it, and LoadPostData reads it back under the same PostDataFieldId name.
            Page.ClientScript.RegisterHiddenField(PostDataFieldId, "");
            // No form field carries this control's UniqueID, so without this call the framework
            // would never call LoadPostData, and value changes from the client would be lost.
            Page.RegisterRequiresPostBack((Control)this);

            string js = Page.ClientScript.GetPostBackEventReference(this, PostDataFieldId);
        }

        /// <summary>
        /// Renders the HTML open tag of the control to a specified writer. This method is used primarily by control developers.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            // The dots and colons in an explicit id attribute become underscores. For example,
            // "a.b:c" is written as "a_b_c".
            string id = Attributes["id"];
            if (!string.IsNullOrEmpty(id))
            {
                id = id.Replace(".", "_");
                id = id.Replace(":", "_");
                writer.AddAttribute("id", id);
            }

            // Unit.Empty turns into an empty string, so an unset width adds no style and the
            // browser sizing applies.
            string width = Width.ToString();
            if (!string.IsNullOrEmpty(width))
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, width);

            string height = Height.ToString();
            if (!string.IsNullOrEmpty(height))
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, height);

            writer.RenderBeginTag(HtmlTextWriterTag.Div);
        }

        ///<summary>Renders the control to the specified writer.</summary>
        protected override void Render(HtmlTextWriter output)
        {
            // In design mode no client options are emitted, so the designer renders a plain div.
            if (!DesignMode)
                output.AddAttribute("data-args", GetClientOptions());
            base.Render(output);
        }

        /// <summary>
        /// Renders a span that carries the client-side options of the gauge.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // Width and Height are cast to whole pixels whatever their unit type. For example,
            // 150.7 becomes 150, and a 50% width becomes 50px. The span also carries the same
            // options string as the outer div.
            output.Write(@"<span id=""{0}_message"" style=""border-style:none;width:{1}px;height:{2}px;background-color: inherit;position: absolute;z-index:10;text-align:center;overflow:hidden;white-space:nowrap;text-overflow:ellipsis;"" data-args=""{3}""></span>",
                this.ClientID, (int)this.Width.Value, (int)this.Height.Value, System.Web.HttpUtility.HtmlAttributeEncode(GetClientOptions()));
        }
        #endregion

        #region IPostBackDataHandler Members
        /// <summary>
        /// IPostBackDataHandler implementation - captures pointer events
        /// occurred on the client side since the last request to the server.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The field is looked up by PostDataFieldId rather than postDataKey. If the field is
            // missing, null is passed on, and the base ApplyPostData ignores any input.
            string data = postCollection[PostDataFieldId];
            ApplyPostData(data);
            // Returning true is what makes the framework later call RaisePostDataChangedEvent.
            // With no recorded changes, no ValueChanged events are raised.
            return PointerEvents.Count > 0;
        }

        /// <summary>
        /// IPostBackDataHandler implementation - triggers ValueChanged event
        /// for each pointer that changed value on the client side.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            // Raises one ValueChanged per recorded change, in list order. A pointer that moved
            // twice is reported twice if ApplyPostData stored both changes.
            foreach (PointerChange pe in PointerEvents)
            {
                OnValueChanged(new PointerValueChangedEventArgs(pe.Pointer, pe.OldValue, pe.NewValue));
            }
        }

        /// <summary>
        /// Applies the data posted from the client side.
        /// </summary>
        internal virtual void ApplyPostData(string fieldData)
        {
        }

        /// <summary>
        /// Returns the options passed to the client side of the gauge.
        /// </summary>
        internal virtual string GetClientOptions()
        {
            return null;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets license key of the control.
        /// </summary>
        [Description("The license key of the control.")]
        [DefaultValue(@"")]
        public string LicenseKey
        {
            get {
                return licenseKey;
            }
            [SecuritySafeCritical]
            set
            {
                // Setting the same key again does nothing, so a key is added to LicenseManager
                // only once per change.
                if (licenseKey == value)
                    return;

                licenseKey = value;
                LicenseManager.AddLicense(value);
            }
        }
        string licenseKey;

        internal bool IsLicensed
        {
            [SecuritySafeCritical]
            get
            {
                // This is evaluated on every read, and the converters read it each time they
                // serialize. The [0] index throws if the assembly has no ReleaseDateAttribute.
                ReleaseDateAttribute releaseDate =
                    (ReleaseDateAttribute)System.Reflection.Assembly.GetExecutingAssembly()
                    .GetCustomAttributes(typeof(ReleaseDateAttribute),false)[0];
                // Only a result of KeyValidity.Valid counts as licensed. Any other validity makes
                // the converters send trial information to the client.
                return LicenseManager.CheckLicense(
                    releaseDate.ToDateTime(), new string[] { "IxvoTran.Gauges", StringPool.GetString(346), StringPool.GetString(395) }) == KeyValidity.Valid;
            }
        }

        /// <summary>
        /// Triggers a ValueChanged event.
        /// </summary>
        public void OnValueChanged(PointerValueChangedEventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when a pointer's value has changed and the change was not programmatic.
        /// This event is raised on the server but can be handled also on the client.
        /// </summary>
        [Description("Raised when a pointer's value has changed.")]
        [Category("Miscellaneous")]
        public event EventHandler<PointerValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets a value indicating whether a postback to the server automatically
        /// occurs when the value of the gauge changes.
        /// </summary>
        [Category("Behavior"), DefaultValue(false), Description(@"A value indicating whether a postback to the server automatically occurs when the value of the gauge changes.")]
        public bool AutoPostBack
        {
            get { return autoPostBack; }
            set { autoPostBack = value; }
        }
        bool autoPostBack;
        #endregion

        /// <summary>
        /// Gets the InnerGauge.
        /// </summary>
        internal GenericGauge<T> InnerGauge
        {
            get
            {
                return this.innerGauge;
            }
        }

        /// <summary>
        /// This is assigned once in the constructor and never replaced. Scales returns the
        /// collection of this instance.
        /// </summary>
        GenericGauge<T> innerGauge = null;

        /// <summary>
        /// Gets a list of the gauge's pointer which values have changed since the last postback.
        /// </summary>
        internal List<PointerChange> PointerEvents
        {
            get
            {
                return pointerEvents;
            }
        }
        /// <summary>
        /// This list is created in the constructor, so PointerEvents is never null after
        /// construction.
        /// </summary>
        List<PointerChange> pointerEvents = null;

        #region SubElements
        /// <summary>
        /// Gets the scales in the gauge.
        /// </summary>
        [PersistenceModeAttribute(PersistenceMode.InnerDefaultProperty)]
        [Description("The scales contained in the gauge.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public ObservableCollection<T> Scales
        {
            get
            {
                return this.innerGauge.Scales;
            }
        }
        #endregion

        #region Client - Server Relations
        /// <summary>
        /// Gets or sets whether the script that makes the connection between the client and the server (postdata)
        /// should be added automatically on the HTML page in cases when it is missing. If this value
        /// is false, the developer needs to add the function in order to make AutoPostBack work. 
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            get
            {
                // ClientManager is accessed as a type here, so this setting is shared by every
                // gauge rather than stored per control.
                return ClientManager.ClientScriptMode;
            }
            set
            {
                ClientManager.ClientScriptMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the location of the gauge's client-side library.
        /// This value will be used only if AddScriptReferences is true.
        /// </summary>
        public string ClientScriptLocation
        {
            get
            {
                return clientScriptLocation;
            }
            set
            {
                clientScriptLocation = value;
            }
        }
        /// <summary>
        /// This is a relative path, so by default the script is resolved against the page's URL.
        /// </summary>
        string clientScriptLocation = "IxvoTran.Gauges.js";

        /// <summary>
        /// Gets or sets the location of the JQuery's client-side library.
        /// If not set, we will look for an existing reference in the page.
        /// </summary>
        public string JQueryLocation
        {
            get
            {
                // This is stored on ClientManager, not on the control, so setting it on one gauge
                // affects the others.
                return ClientManager.JQueryLocation;
            }
            set
            {
                ClientManager.JQueryLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets the location of the Microsoft's Ajax client-side library.
        /// If not set, we will look for an existing reference in the page.
        /// </summary>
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
        /// Gets or sets whether the scripts that the client application requires
        /// should be added automatically on the HTML page in cases when they are missing. If this value
        /// is false, the developer needs to add the scripts in order the control to work properly.
        /// </summary>
        public bool AddScriptReferences
        {
            get
            {
                return addScriptReferences;
            }
            set
            {
                addScriptReferences = value;
            }
        }
        bool addScriptReferences = true;

        /// <summary>
        /// Gets a string used as a suffix to the client id of the object in order to get the id
        /// of the HiddenField object which is used to get the scaleValueChanged event in the client.
        /// </summary>
        internal string PostDataFieldId
        {
            get
            {
                // This is derived from ClientID, so each gauge gets its own field. The client
                // script must use the same "_postdata" suffix.
                return this.ClientID + "_postdata";
            }
        }
        #endregion
        #region Client side events

        /// <summary>
        /// Gets the tag key.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Gets or sets the gauge's ControlLoadedScript property.
        /// </summary>
        [DefaultValue(@"")]
        [Description("Raised when the control is loaded on the client side.")]
        [Category("Client side events")]
        public string ControlLoadedScript
        {
            get
            {
                // This is kept in ViewState, so it survives postbacks. An unset value reads as an
                // empty string, never null, which keeps the JSON value a string.
                object val = ViewState["ControlLoadedScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["ControlLoadedScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PrepaintBackgroundScript property.
        /// </summary>
        [DefaultValue(@"")]
        [Category("Client side events")]
        [Description("Raised before the gauge background is painted.")]
        public string PrepaintBackgroundScript
        {
            get
            {
                object val = ViewState["PrepaintBackgroundScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PrepaintBackgroundScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PaintBackgroundScript property.
        /// </summary>
        [Category("Client side events")]
        [Description("Raised when the gauge background is being painted.")]
        [DefaultValue(@"")]
        public string PaintBackgroundScript
        {
            get
            {
                object val = ViewState["PaintBackgroundScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PaintBackgroundScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PrepaintForegroundScript property.
        /// </summary>
        [DefaultValue(@"")]
        [Description("Raised before the gauge foreground is painted.")]
        [Category("Client side events")]
        public string PrepaintForegroundScript
        {
            get
            {
                object val = ViewState["PrepaintForegroundScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PrepaintForegroundScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PaintForegroundScript property.
        /// </summary>
        [DefaultValue(@"")]
        [Description("Raised when the gauge foreground is being painted.")]
        [Category("Client side events")]
        public string PaintForegroundScript
        {
            get
            {
                object val = ViewState["PaintForegroundScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PaintForegroundScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PrepaintScaleScript property.
        /// </summary>
        [DefaultValue(@"")]
        [Description("Raised before a gauge scale is painted.")]
        [Category("Client side events")]
        public string PrepaintScaleScript
        {
            get
            {
                object val = ViewState["PrepaintScaleScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PrepaintScaleScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PaintScaleScript property.
        /// </summary>
        [Description("Raised when a gauge scale is being painted.")]
        [Category("Client side events")]
        [DefaultValue(@"")]
        public string PaintScaleScript
        {
            get
            {
                object val = ViewState["PaintScaleScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PaintScaleScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PrepaintPointerScript property.
        /// </summary>
        [Description("Raised before a gauge pointer is painted.")]
        [DefaultValue(@"")]
        [Category("Client side events")]
        public string PrepaintPointerScript
        {
            get
            {
                object val = ViewState["PrepaintPointerScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PrepaintPointerScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PaintPointerScript property.
        /// </summary>
        [Category("Client side events")]
        [Description("Raised when the gauge pointer is being painted.")]
        [DefaultValue(@"")]
        public string PaintPointerScript
        {
            get
            {
                object val = ViewState["PaintPointerScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PaintPointerScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PrepaintTickScript property.
        /// </summary>
        [Description("Raised before a gauge tick is painted.")]
        [DefaultValue(@"")]
        [Category("Client side events")]
        public string PrepaintTickScript
        {
            get
            {
                object val = ViewState["PrepaintTickScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PrepaintTickScript"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the gauge's PaintTickScript property.
        /// </summary>
        [Description("Raised when the gauge tick is being painted.")]
        [Category("Client side events")]
        [DefaultValue(@"")]
        public string PaintTickScript
        {
            get
            {
                object val = ViewState["PaintTickScript"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                ViewState["PaintTickScript"] = value;
            }
        }
        #endregion
    }
}
