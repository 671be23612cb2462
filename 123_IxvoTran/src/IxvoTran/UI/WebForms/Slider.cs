/*
 * Implements an ASP.NET AJAX slider for Web Forms. Every setting lives in ViewState and is handed
 * to a client-side component through a script descriptor during rendering. On postback the
 * settings come back as JSON in a hidden field. OnPreRender checks the range, requires a
 * ScriptManager, registers with it, adds the stylesheet link and hidden field, and attaches a
 * submit statement; Render then writes the div and label markup and registers the descriptors.
 * When LoadPostData finds a changed Value, the page later calls RaisePostDataChangedEvent, which
 * raises ValueChanged. Value can also come from the first item of a data source, and all settings
 * can be saved to or loaded from XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Represents a Slider control which can be used for selecting values.
    /// </summary>
    [DefaultValue("Value")]
    [Designer(typeof(IxvoTran.UI.WebForms.Design.BaseDesigner))]
    public class Slider	:
        DataBoundControl,
        IScriptControl,
        IPostBackDataHandler,
        IStateManager,
        IThemable
    {
        #region IPostBackDataHandler

        /// <summary>
        /// The page calls this because OnPreRender registers the control with
        /// RegisterRequiresPostBack, so it runs even though no posted field is named after the
        /// control. It parses the JSON object in the hidden field and returns true only when the
        /// posted Value differs from the value held before the postback; that true makes the page
        /// call RaisePostDataChangedEvent later in the cycle.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey,
          NameValueCollection values)
        {
            bool valueChanged = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            // The hidden field is registered empty in OnPreRender. An empty or absent entry leaves
            // every property as restored from ViewState and reports no change.
            string result = values[HiddenFieldName];
            if (!string.IsNullOrEmpty(result))
            {
                var serializer = new JavaScriptSerializer();
                // The keys read below match property names sent by GetScriptDescriptors, including
                // the capitalised "Value". A missing key throws KeyNotFoundException from the
                // dictionary indexer.
                var c = serializer.Deserialize<Dictionary<string, object>>(result);
                Dictionary<string, object> data = c;

                // Add to view state
                Enabled    = (bool)data["enabled"];
                AutoPostBack = (bool)data["autoPostBack"];
                Step = double.Parse(data["step"].ToString());
                // DecimalDigits is assigned before Value because the Value setter rounds with it.
                // Posting decimalDigits 1 and Value 2.46 stores 2.5.
                DecimalDigits = int.Parse(data["decimalDigits"].ToString());
                // oldValue keeps the value from before this postback so RaisePostDataChangedEvent
                // can report both the old and the new value.
                oldValue = Value;
                Value = double.Parse(data["Value"].ToString());

                // The comparison uses the already rounded value. With DecimalDigits 2, a posted
                // 3.004 becomes 3.0, which equals a stored 3.0, so no change is reported.
                if (oldValue != Value)
                    valueChanged = true;
            }
            return valueChanged;
        }

        /// <summary>
        /// Runs only when LoadPostData returned true. It pairs the remembered oldValue with the
        /// current Value in the event arguments.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnValueChanged(new ValueChangedEventArgs<double>(oldValue, Value));
        }
        #endregion
        
        #region IPersist
        
        #region IStateManager

        /// <summary>
        /// All four IStateManager members forward to the control's StateBag, so the explicit
        /// interface exposes the same ViewState that the properties read and write.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object stateBag)
        {
            // A null state is skipped so the StateBag keeps whatever it already holds.
            if (stateBag != null)
                ((IStateManager)ViewState).LoadViewState(stateBag);
        }

        object IStateManager.SaveViewState()
        {
            return ((IStateManager)ViewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            ((IStateManager)ViewState).TrackViewState();
        }

        #endregion

        #endregion

        #region Appearance

        /// <summary>
        /// Gets or sets the theme applied to the control.
        /// </summary>
        [Category("Appearance")]
        [Description("The theme applied to the control.")]
        [DefaultValue(ThemeType.Standard)]
        public ThemeType Theme
        {
            get
            {
                if (ViewState["Theme"] == null)
                    return ThemeType.Standard;
                return (ThemeType)ViewState["Theme"];
            }
            set
            {
                // Inherit is never stored: it is saved as Standard and isThemed is cleared. The
                // getter therefore cannot tell Inherit from Standard; only IsThemed records the
                // difference, and that flag is a plain field, not part of ViewState.
                if (value == ThemeType.Inherit)
                {
                    ViewState["Theme"] = ThemeType.Standard;
                    isThemed = false;
                    return;
                }

                ViewState["Theme"] = value;
                isThemed = true;
            }
        }

        /// <summary>
        /// Gets or sets whether the control is oriented vertically or horizontally.
        /// </summary>
        [Category("Appearance")]
        [Description("The orientation of the control.")]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get
            {
                if (ViewState["Orientation"] == null)
                    return Orientation.Horizontal;
                return (Orientation)ViewState["Orientation"];
            }
            set
            {
                ViewState["Orientation"] = value;
            }
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Gets or sets whether the control will post back to the server when the value has changed.
        /// </summary>
        [Description("indicating whether the control will post back to the server when the value has changed.")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool AutoPostBack
        {
            get
            {
                if (ViewState["AutoPostBack"] == null)
                    return false;
                return (bool)ViewState["AutoPostBack"];
            }
            set
            {
                ViewState["AutoPostBack"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the default width of the control.
        /// </summary>
        [Description("The width of the control.")]
        public override Unit Width
        {
            get
            {
                // With no explicit Width the default follows Orientation: 22px when vertical,
                // 154px when horizontal, the transpose of the Height defaults. Once a Width is
                // stored it is returned whatever the orientation.
                if (ViewState["Width"] == null)
                    if (Orientation == Orientation.Vertical)
                        return new Unit(22, UnitType.Pixel);
                    else
                        return new Unit(154, UnitType.Pixel);
                    return (Unit)ViewState["Width"];
            }
            set
            {
                ViewState["Width"] = value;
            }
        }

        /// <summary>
        /// Designer convention methods found by name. Width is written into markup only when it was
        /// set explicitly, and Reset clears it back to the orientation-based default.
        /// </summary>
        private bool ShouldSerializeWidth()
        {
            return ViewState["Width"] != null;
        }

        private void ResetWidth()
        {
            ViewState["Width"] = null;
        }

        /// <summary>
        /// Gets or sets the default height of the control.
        /// </summary>
        [Description("The height of the control.")]
        public override Unit Height
        {
            get
            {
                // Mirror of Width: 154px tall when vertical and 22px when horizontal, unless a
                // stored value exists.
                if (ViewState["Height"] == null)
                    if (Orientation == Orientation.Vertical)
                        return new Unit(154, UnitType.Pixel);
                    else
                        return new Unit(22, UnitType.Pixel);
                return (Unit)ViewState["Height"];
            }
            set
            {
                ViewState["Height"] = value;
            }
        }

        private bool ShouldSerializeHeight()
        {
            return ViewState["Height"] != null;
        }

        private void ResetHeight()
        {
            ViewState["Height"] = null;
        }

        /// <summary>
        /// Gets or sets the value of the control.
        /// </summary>
        [Description("The value of the control.")]
        [DefaultValue(0d)]
        public double Value
        {
            get
            {
                if (ViewState["Value"] == null)
                    return 0;
                return (double)ViewState["Value"];
            }
            set
            {
                // Each assignment is rounded to the current DecimalDigits using Math.Round's
                // default round-half-to-even rule. For example, 2.5 with 0 digits becomes 2, and
                // 3.14159 with 2 digits becomes 3.14. Changing DecimalDigits later does not
                // re-round a value already stored.
                ViewState["Value"] = Math.Round(value, DecimalDigits);
            }
        }

        /// <summary>
        /// Gets or sets the minimum possible value of the control.
        /// </summary>
        [Description("The minimum possible value.")]
        [DefaultValue(0d)]
        public double Minimum
        {
            get
            {
                if (ViewState["Minimum"] == null)
                    return 0;
                return (double)ViewState["Minimum"];
            }
            set
            {
                // No check against Maximum happens here. The ordering of the bounds and the
                // position of Value between them are verified in OnPreRender.
                ViewState["Minimum"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible value.
        /// </summary>
        [Description("The maximum possible value.")]
        [DefaultValue(100d)]
        public double Maximum
        {
            get
            {
                if (ViewState["Maximum"] == null)
                    return 100;
                // With the defaults Minimum 0 and Maximum 100, the range is 0..100.
                return (double)ViewState["Maximum"];
            }
            set
            {
                ViewState["Maximum"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount which determines the value which is incremented or decremented when the control handle is moved.
        /// </summary>
        [Description("The amount with which the value of the control is incremented or decremented, when the handle is moved.")]
        [DefaultValue(1d)]
        public double Step
        {
            get
            {
                if (ViewState["Step"] == null)
                    return 1;
                return (double)ViewState["Step"];
            }
            set
            {
                // Step is only sent to the client component and read back on postback. The server
                // never snaps Value to multiples of it.
                ViewState["Step"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of digits to display after the floating point.
        /// </summary>
        [DefaultValue(0)]
        [Description("The number of digits to display after the floating point.")]
        [Category("Appearance")]
        public int DecimalDigits
        {
            get
            {
                if (ViewState["DecimalDigits"] == null)
                    return 0;
                return (int)ViewState["DecimalDigits"];
            }
            set
            {
                // Clamped to 0..15, the digit range Math.Round accepts, so -3 is stored as 0 and
                // 20 as 15.
                ViewState["DecimalDigits"] = Math.Min(Math.Max(0, value), 15);
            }
        }

        /// <summary>
        /// Gets or sets the value of the control caption.
        /// </summary>
        [DefaultValue(null)]
        [Description("The caption of the control.")]
        [Category("Appearance")]
        public string Label
        {
            get
            {
                if (ViewState["Label"] == null)
                    return null;
                return (string)ViewState["Label"];
            }
            set
            {
                ViewState["Label"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the control caption. Possible values are Left, Right, Top and Bottom.
        /// </summary>
        [Category("Appearance")]
        [Description("The caption alignment.")]
        [DefaultValue(TabAlignment.Left)]
        public TabAlignment LabelPosition
        {
            get
            {
                // None is also accepted. Render then writes neither the label nor the wrapping
                // span, even when Label is set.
                if (ViewState["LabelPosition"] == null)
                    return TabAlignment.Left;
                return (TabAlignment)ViewState["LabelPosition"];
            }
            set
            {
                ViewState["LabelPosition"] = value;
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Gets whether the component is themed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool IsThemed
        {
            // True after any Theme assignment other than Inherit. The flag is held only by this
            // instance for the current request.
            get { return isThemed; }
        }

        /// <summary>
        /// Gets or sets the license key of the component. Must be set before the run-time license is accessed.
        /// </summary>
        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
            get { return mLicenseKey; }
            set
            {
                // Assigning the key already held does nothing. A different value, empty or not, is
                // passed to LicenseManager.AddLicense.
                if (mLicenseKey == value) return;
                mLicenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        internal bool IsLicenseValid
        {
            get
            {
                // Indexes element 0 of the executing assembly's ReleaseDateAttribute array, so the
                // getter throws if the assembly lacks that attribute. The result is true only when
                // CheckLicense, given that release date and the two product codes, returns Valid.
                ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0];
                return IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate.ToDateTime(), new string[] { "NET-WEBFRWO", "NET-WEBFRWD" }) == KeyValidity.Valid;
            }
        }

        /// <summary>
        /// Name of the form field that carries the client's JSON state; for ClientID "Slider1" it
        /// is "hfSlider1Serialized". The same name is registered as the hidden field and written on
        /// the div as hiddenFieldID, so both ends agree.
        /// </summary>
        internal string HiddenFieldName { get { return "hf" + ClientID + "Serialized"; } }

        /// <summary>
        /// Gets the HTML tag that this control is rendered in.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // The attributes Render queues before base.Render end up on this div.
                return HtmlTextWriterTag.Div;
            }
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Gets or sets the name of the field that is bound to the <see cref="Value"/> property of the control.
        /// </summary>
        [Description("The field from the data source to bind to the Value property of the control.")]
        [DefaultValue("")]
        public string DataValueField
        {
            get
            {
                if (ViewState["DataValueField"] == null)
                    return string.Empty;
                else
                    return (string)ViewState["DataValueField"];
            }
            set
            {
                ViewState["DataValueField"] = value;
                // Before initialization the change only lands in ViewState. Afterwards
                // OnDataPropertyChanged marks the control as needing to bind again.
                if (Initialized)
                {
                    OnDataPropertyChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets the data item bound to the control.
        /// </summary>
        [Description("The data item bound to the control.")]
        [DefaultValue(null)]
        public object DataItem { get; internal set; }

        /// <summary>
        /// Sets up the data for the control's data-bound list.
        /// </summary>        
        protected override void PerformSelect()
        {
            // Call OnDataBinding here if bound to a data source using the
            // DataSource property (instead of a DataSourceID), because the
            // databinding statement is evaluated before the call to GetData.
            if (!IsBoundUsingDataSourceID)
                OnDataBinding(EventArgs.Empty);

            // The GetData method retrieves the DataSourceView object from
            // the IDataSource associated with the data-bound control.
            GetData().Select(CreateDataSourceSelectArguments(),
                delegate(IEnumerable retrievedData)
                    {
                        // With a DataSourceID, OnDataBinding is raised only once data has arrived,
                        // inside the select callback. In the DataSource case it was already raised
                        // before GetData.
                        if (this.IsBoundUsingDataSourceID)
                            this.OnDataBinding(EventArgs.Empty);
                        PerformDataBinding(retrievedData);                 
                    });            
            // Cleared after Select so the control is not bound again in the same request.
            // MarkAsDataBound records that binding has happened, and then DataBound fires.
            RequiresDataBinding = false;
            MarkAsDataBound();

            // Raise the DataBound event.
            OnDataBound(EventArgs.Empty);
        }

        /// <summary>
        /// Retrieves data from its underlying data source.
        /// </summary>
        /// <param name="retrievedData">The data retrieved to bind to the control.</param>
        protected override void PerformDataBinding(IEnumerable retrievedData)
        {
            base.PerformDataBinding(retrievedData);            

            // For simple data-binding scenarios, a single object is assumed to be passed to the control,
            // and an enumerator is used to get that single item.
            if (retrievedData != null)
            {
                // Only the first item of the sequence is used; later items are ignored.
                var enumerator = retrievedData.GetEnumerator();
                bool available = enumerator.MoveNext();
                if (!available)
                {
                    // An empty source clears DataItem and leaves Value untouched. A null source
                    // leaves both unchanged.
                    DataItem = null;
                    return;
                }

                string bindingValue = null;
                DataItem = enumerator.Current;

                // In the designer, binding stops after DataItem is set, so design-time data never
                // overwrites Value.
                if (DesignMode)
                {
                    return;
                }
                
                if (!string.IsNullOrEmpty(DataValueField))
                {
                    // With a null format, DataBinder.GetPropertyValue returns the field's value as
                    // a string. A field name the item lacks makes DataBinder throw.
                    bindingValue = DataBinder.GetPropertyValue(enumerator.Current, DataValueField, null);
                }
                else
                {
                    // Without a DataValueField, the first property TypeDescriptor reports for the
                    // item is used: an item whose only property holds 42 yields "42". A null
                    // value, or an item with no properties, leaves Value unchanged.
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(enumerator.Current);
                    if (properties.Count >= 1)
                    {                        
                        if (properties[0].GetValue(enumerator.Current) != null)
                        {
                            bindingValue = properties[0].GetValue(enumerator.Current).ToString();
                        }
                    }
                }
                // double.Parse uses the current culture, so a non-numeric string throws
                // FormatException. The result goes through the Value setter and is rounded to
                // DecimalDigits.
                if (!string.IsNullOrEmpty(bindingValue))
                    Value = double.Parse(bindingValue);                   
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validation and registration happen here because ScriptManager requires script controls
        /// to be registered during PreRender before their descriptors are registered in Render.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            ClientManager mgr = new ClientManager();
            bool claimed = mgr.AddScriptsToPage(Page);

            // Both checks run on every request, postbacks included, so a posted or bound value
            // outside the range throws here. For example, Minimum 0, Maximum 100 and Value 150
            // pass the first check and fail the second.
            if (Maximum < Minimum)
            {
                throw new ArgumentOutOfRangeException("Minimum", "Maximum should not be less than the Minimum.");
            }

            if ((Value > Maximum) || (Value < Minimum))
            {
                throw new ArgumentOutOfRangeException("Value", "Value should be between Minimum and Maximum.");
            }

            // make sure there is a ScriptManager
            sm = ScriptManager.GetCurrent(Page);
            // sm is kept in a field because Render registers descriptors with this same
            // ScriptManager. A page without one stops here with an HttpException.
            if (sm == null)
            {
                throw new HttpException("A ScriptManager control must exist on the current page.");
            }
            
            // register
            sm.RegisterScriptControl(this);

            // Adds the shared stylesheet link to the page head before the base PreRender work.
            RegisterHeaderScriptLinks();
            
            base.OnPreRender(e);

            // create a hidden field needed to store the control settings
            Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");

            // Without this call the page would not invoke LoadPostData, because the posted data is
            // keyed by HiddenFieldName rather than by this control's UniqueID.
            Page.RegisterRequiresPostBack(this);

            // On form submit, the statement looks up the client-side object named by ClientID and
            // runs the function returned by its get_initParamsFunc. Because the key includes
            // ClientID, each slider on a page registers its own statement.
            String onSubmitStatement = "var f = " + this.ClientID + ".get_initParamsFunc(); f();";
            Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.ClientID + "_initParams", onSubmitStatement);
        }

        private void RegisterHeaderScriptLinks()
        {
            // Pages without a server-side head get no stylesheet link from this method.
            if (this.Page.Header == null)
                return;

            String webResourceName = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.WebFormsCompact.css");
            // Matching on Href means any existing HtmlLink with the same resource URL prevents a
            // duplicate, so several sliders on one page add the stylesheet once.
            var links = from HtmlLink link in this.Page.Header.Controls.OfType<HtmlLink>()
                        where link.Href == webResourceName
                        select link;

            if (links.ToList().Count == 0)
            {
                var ss = new HtmlLink();
                ss.Href = webResourceName;
                ss.Attributes.Add("type", "text/css");
                ss.Attributes.Add("rel", "stylesheet");

                if (this.Page.Header != null)
                {
                    this.Page.Header.Controls.Add(ss);
                }
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // A vertical slider with Theme Standard gets "mf-slider-vertical mf-Standard". The
            // same classes go on the wrapping span and on the control's div.
            string themeClass = string.Format("mf-slider-{0} mf-{1}", Orientation.ToString().ToLowerInvariant(), Theme.ToString());
            Style s = new Style();
            s.Font.MergeWith(Font);

            // The wrapping span carries the font settings and theme classes. It opens only when a
            // label will actually be shown, and is closed under the same condition after
            // base.Render.
            if (!string.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
            {
                s.AddAttributesToRender(writer);
                writer.AddStyleAttribute("position", "relative");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, themeClass);
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }

            if (!string.IsNullOrEmpty(Label))
            {
                // Left and Top labels are written before the control, with Top followed by a line
                // break. Right and Bottom labels are written after base.Render. The for attribute
                // points at the control's ClientID.
                if (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();

                    if (LabelPosition == TabAlignment.Top)
                        writer.Write("<br />");
                }
            }

			// In the designer an extra relatively positioned span wraps the control; the last step
			// of Render closes it.
			if (this.DesignMode)
			{
				writer.AddStyleAttribute("position", "relative");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}
            
            writer.AddStyleAttribute("font-family", "Arial");
            
            // Render the client-side component only in non-designer mode
            if (!this.DesignMode)
            {
                // Descriptor registration uses the ScriptManager stored in OnPreRender and is
                // skipped in the designer.
                sm.RegisterScriptDescriptors(this);
            }
            
            // These queued attributes and styles are not written yet. They attach to the next
            // begin tag, which is the div base.Render opens from TagKey, together with
            // hiddenFieldID naming the JSON field.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, themeClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.AddStyleAttribute("position", "relative");
            if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Left)
            {
                writer.AddStyleAttribute("float", "left");
            }
            if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Right)
            {
                writer.AddStyleAttribute("float", "left");
            }

            writer.AddAttribute("hiddenFieldID", HiddenFieldName);          

            // base.Render opens the div, calls RenderContents for the handle and container, and
            // then closes the div.
            base.Render(writer);

            if (!string.IsNullOrEmpty(Label) && 
                (LabelPosition == TabAlignment.Right || 
                 LabelPosition == TabAlignment.Bottom))
            {
                // Bottom gets a line break so the label sits below the control; Right stays on the
                // same line.
                if (LabelPosition == TabAlignment.Bottom)
                    writer.Write("<br />");
                writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.Write(Label);
                writer.RenderEndTag();
            }

            if (!string.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
            {
                writer.RenderEndTag();
            }

			if (this.DesignMode)
			{
				writer.RenderEndTag();
			}
        }

        /// <summary>
        /// Writes two empty divs, the handle and the track container, whose look comes from the
        /// stylesheet classes. In the designer, the stylesheet link is first written inline.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
			if (this.DesignMode)
			{
				if (this.Page != null)
				{
					// Same embedded stylesheet URL that RegisterHeaderScriptLinks adds to the page
					// head at run time.
					string webResourceName = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.WebFormsCompact.css");
					writer.Write("<link type=\"text/css\" rel=\"Stylesheet\" href=\"" + webResourceName + "\" />");
				}
			}

            Style s = new Style();
            s.Font.MergeWith(Font);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-slider-handle mf-ui-widget mf-slider-button");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-slider-container mf-ui-widget mf-slider-container-border");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();
        }

        #endregion
        
        #region IScriptControl

        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // Sets the client type name and the element id. LoadPostData reads back most of the
            // property names below; orientation, minimum and maximum are only sent down.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.Slider", this.ClientID);

            var ser = new JavaScriptSerializer();

            // Client handlers are attached only when a function name has been set.
            if (!String.IsNullOrEmpty(ValueChangedScript))
                descriptor.AddEvent("changed", ValueChangedScript);
            if (!String.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("loaded", ControlLoadedScript);

            descriptor.AddProperty("enabled", this.Enabled);
            descriptor.AddProperty("orientation", Orientation);
            descriptor.AddProperty("autoPostBack", AutoPostBack);
            descriptor.AddProperty("minimum", Minimum);
            descriptor.AddProperty("maximum", Maximum);
            descriptor.AddProperty("Value", Value);
            descriptor.AddProperty("step", Step);
            descriptor.AddProperty("decimalDigits", DecimalDigits);

            // This control contributes exactly one descriptor.
            return new ScriptDescriptor[] { descriptor };
        }

		/// <summary>
		/// The scripts are embedded resources of this assembly. ScriptManager emits references in
		/// list order, so the common libraries come before Slider.js.
		/// </summary>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference> 
            {
                new ScriptReference("IxvoTran.UI.WebForms.Common.Core.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Common.Geometry.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Common.Utils.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Common.Interactions.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Common.Themes.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Common.Fx.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Common.WebForms.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Slider.js", this.GetType().Assembly.FullName)
            };
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Saves component properties to the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file where the properties must be saved.</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // Builds a fresh document, so the file holds only this control's properties and an
            // existing file at that path is overwritten.
            XmlDocument xmlDocument = new XmlDocument();
            SaveToXml(xmlDocument, includeUnalteredProperties);
            xmlDocument.Save(fileName);
        }

        /// <summary>
        /// Saves component properties to the specified XML document. Document must be non-null.
        /// </summary>
        /// <param name="document">XML document where the properties are to be saved.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {            
            // The latest format number is written; LoadFromXml parses it back and passes it to its
            // context.
            int formatVersion = XmlPersistContext.LatestFormat;
            
            XmlElement elem = document.CreateElement("SerializedProperties");
            elem.SetAttribute("fmtVersion", formatVersion.ToString());

            // An empty document gets SerializedProperties as its root. Otherwise the element is
            // appended under the existing root, which is the second layout LoadFromXml looks for.
            if (document.DocumentElement == null)
                document.AppendChild(elem);
            else
                document.DocumentElement.AppendChild(elem);

            XmlPersistContext context = new XmlPersistContext(this, document, formatVersion);
            context.IncludeUnalteredProperties = includeUnalteredProperties;
            // Properties go into a child named Slider, which ReadProperties looks up by the same
            // name.
            WriteProperties("Slider", elem, context);            
        }
        
        internal void WriteProperties(string propertyName, XmlElement parentElem, XmlPersistContext context)
        {
            // When includeUnalteredProperties is false, a property is written only if it differs
            // from its default. Width and Height are compared with the horizontal defaults, so an
            // unset vertical slider reports 22px width and 154px height, and both are written.
            XmlElement elem = context.AddChildElement(propertyName, parentElem, "");

            bool includeUnalteredProperties = context.IncludeUnalteredProperties;

			if (includeUnalteredProperties || Theme != ThemeType.Standard)
				context.WriteEnum(Theme, "Theme", elem);
            if (includeUnalteredProperties || Width != Unit.Pixel(154))
                context.WriteUnit(Width, "Width", elem);
            if (includeUnalteredProperties || Height != Unit.Pixel(22))
                context.WriteUnit(Height, "Height", elem);
            if (includeUnalteredProperties || !string.IsNullOrEmpty(CssClass))
				context.WriteString(CssClass,	"CssClass", elem);
            if (includeUnalteredProperties || AutoPostBack != false)
				context.WriteBool(AutoPostBack,	"AutoPostBack", elem);
            if (includeUnalteredProperties || Minimum != 0d)
                context.WriteDouble(Minimum, "Minimum", elem);
            if (includeUnalteredProperties || Maximum != 100d)
                context.WriteDouble(Maximum, "Maximum", elem);
            if (includeUnalteredProperties || !string.IsNullOrEmpty(DataValueField))
                context.WriteString(DataValueField, "DataValueField", elem);
            if (includeUnalteredProperties || !string.IsNullOrEmpty(Label))
                context.WriteString(Label,	"Label", elem);
            if (includeUnalteredProperties || LabelPosition != TabAlignment.Left)
				context.WriteEnum(LabelPosition, "LabelPosition", elem);                       
            if (includeUnalteredProperties || Value != 0d)
                context.WriteDouble(Value, "Value", elem);
            if (includeUnalteredProperties || Step != 1d)
                context.WriteDouble(Step, "Step", elem);
            if (includeUnalteredProperties || DecimalDigits != 0)
                context.WriteInt(DecimalDigits, "DecimalDigits", elem);
            if (includeUnalteredProperties || Orientation != Orientation.Horizontal)
                context.WriteEnum(Orientation, "Orientation", elem);
        }

        /// <summary>
        /// Loads component properties from the specified file.
        /// </summary>
        /// <param name="fileName"> Name of the file where the properties are stored.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            // Load throws for a missing file or malformed XML before any property changes.
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            LoadFromXml(document, loadProperties);
        }

        /// <summary>
        /// Loads component properties from the specified document. The document must be non-null.
        /// </summary>
        /// <param name="document">XML document where the properties are stored.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {            
            XmlElement xmlSerializedProperties;

            // Accepts a document whose root is SerializedProperties, or one where it is a direct
            // child of the root, matching both layouts SaveToXml produces. If neither holds, the
            // element is null and GetAttribute fails with a NullReferenceException.
            if (document.DocumentElement.Name == "SerializedProperties")
            {
                xmlSerializedProperties = document["SerializedProperties"];
            }
            else
            {
                xmlSerializedProperties = document.DocumentElement["SerializedProperties"];
            }

            // fmtVersion must parse as an integer, or int.Parse throws before BeginLoad is raised.
            int formatVersion = int.Parse(xmlSerializedProperties.GetAttribute("fmtVersion"));

            XmlPersistContext context = new XmlPersistContext(this, document, formatVersion);
            try
            {
                // BeginLoad is raised even when loadProperties is false. Once it has been raised,
                // EndLoad follows from the finally block even if reading throws.
                OnBeginLoad(EventArgs.Empty);
                if (loadProperties)
                    ReadProperties("Slider", xmlSerializedProperties, context);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                OnEndLoad(EventArgs.Empty);
            }
        }

        internal void ReadProperties(string propertyName, XmlElement parentElem, XmlPersistContext context)
        {
			// SelectSingleNode treats the name as a relative XPath and finds the first direct
			// child with that name. A missing child throws FileLoadException.
			XmlElement elem = parentElem.SelectSingleNode(propertyName) as XmlElement;

			if (elem == null)
				throw new FileLoadException("Could not deserialize property, XmlNode not found.");

			// Every property is assigned, falling back to its default when the entry is absent, so
			// a partial file resets everything it omits. Theme is assigned even when it is the
			// default Standard, which sets isThemed.
			Theme = (ThemeType)context.ReadEnum("Theme", elem, ThemeType.Standard);
            // Width and Height are stored explicitly, so the Orientation read at the end no longer
            // changes them.
            Width = context.ReadUnit("Width", elem, Unit.Pixel(154));
            Height = context.ReadUnit("Height", elem, Unit.Pixel(22));
			CssClass = context.ReadString("CssClass", elem, "");
			AutoPostBack = context.ReadBool("AutoPostBack", elem, false);
            Minimum = context.ReadDouble("Minimum", elem, 0d);
            Maximum = context.ReadDouble("Maximum", elem, 100d);
            // After initialization, this assignment also marks the control for binding again.
            DataValueField = context.ReadString("DataValueField", elem, "");
            Label = context.ReadString("Label", elem, "");
			LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", elem, TabAlignment.Left);
            Step = context.ReadDouble("Step", elem, 1d);
            // DecimalDigits is read before Value so the Value setter rounds with the loaded
            // digits. Minimum and Maximum are not checked against Value here; OnPreRender checks
            // them.
            DecimalDigits = context.ReadInt("DecimalDigits", elem, 0);
            Value = context.ReadDouble("Value", elem, 0d);
            Orientation = (Orientation)context.ReadEnum("Orientation", elem, Orientation.Horizontal);
        }
        #endregion

        #region Server-side events

        /// <summary>
        /// Backing delegate for ValueChanged, exposed through explicit add and remove accessors.
        /// </summary>
        private EventHandler<ValueChangedEventArgs<double>> ValueChangedEventHandler;
        
        /// <summary>
        /// Raised when the <see cref="Value"/> is changed. This triggers only when the slider is moved by the user.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the value changes.")]
        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged
        {
            add { ValueChangedEventHandler += value; }
            remove { ValueChangedEventHandler -= value; }
        }

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ValueChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnValueChanged(ValueChangedEventArgs<double> e)
        {
            // Called from RaisePostDataChangedEvent after a postback changes Value. With no
            // subscribers nothing happens.
            if (ValueChangedEventHandler != null)
                ValueChangedEventHandler(this, e);
        }

        private EventHandler BeginLoadEventHandler;

        /// <summary>
        /// Raised at the beginning of component loading.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the component starts loading data from a file or memory stream.")]
        public event EventHandler BeginLoad	
        {
            add { BeginLoadEventHandler += value; }
            remove { BeginLoadEventHandler -= value; }
        }

        /// <summary>
        /// Raises the <see cref="BeginLoad"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            // LoadFromXml raises this before reading properties.
            if (BeginLoadEventHandler != null)
                BeginLoadEventHandler(this, e);
        }

        private EventHandler EndLoadEventHandler;

        /// <summary>
        /// Raised at the end of component loading.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad
        {
            add { EndLoadEventHandler += value; }
            remove { EndLoadEventHandler -= value; }			
        }

        /// <summary>
        /// Raises the <see cref="EndLoad"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnEndLoad(EventArgs e)
        {
            // LoadFromXml raises this from its finally block.
            if (EndLoadEventHandler != null)
                EndLoadEventHandler(this, e);
        }

        #endregion        

        #region Client events
       
        /// <summary>
        /// Gets or sets whether client-side scripts will be inserted in the page.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // Reads and writes a static setting on ClientManager, so a change here applies to
            // everything that reads that setting, not only this slider.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        /// <summary>
        /// Gets or sets the name of a client-side handler for the ValueChanged event.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the value changes")]
        [DefaultValue("")]
        public string ValueChangedScript
        {
            // Kept in a plain field rather than ViewState, so the value does not survive a
            // postback on its own. GetScriptDescriptors attaches it as the client "changed"
            // handler.
            get { return mValueChangedScript; }
            set { mValueChangedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a client-side handler for the Load event.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when the control is loaded.")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            // Also held outside ViewState; attached as the client "loaded" handler when not empty.
            get { return mControlLoadedScript; }
            set { mControlLoadedScript = value; }
        }           
       
        #endregion

        #region Fields

        /// <summary>
        /// Set in OnPreRender and used in Render to register descriptors.
        /// </summary>
        private ScriptManager sm;
        /// <summary>
        /// Value before LoadPostData applied the posted one; RaisePostDataChangedEvent reads it.
        /// </summary>
        private double oldValue;
        private string mValueChangedScript;
        private string mControlLoadedScript;
        /// <summary>
        /// Written only by the Theme setter and not kept across postbacks.
        /// </summary>
        private bool isThemed;
        /// <summary>
        /// Starts empty, so assigning an empty key is ignored by the LicenseKey setter.
        /// </summary>
        private string mLicenseKey = string.Empty;
        #endregion
    }
}
