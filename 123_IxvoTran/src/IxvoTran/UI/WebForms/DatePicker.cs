using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using IxvoTran.Common.WebForms;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Xml;
using App.About;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents an editor for a DateTime value.
	/// </summary>
	[
		ValidationProperty("Value"),
		Designer(typeof(IxvoTran.UI.WebForms.Design.BaseDesigner)),
	]
	public class DatePicker :
        System.Web.UI.WebControls.DataBoundControl,
        System.Web.UI.IScriptControl,
        System.Web.UI.IPostBackDataHandler,
        System.Web.UI.IStateManager,
        IThemable
    {
        private DateTime? _oldValue;
        private ScriptManager sm;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DatePicker class.
        /// </summary>
        public DatePicker()
        {
        }

        #endregion Constructor

        private string DateToString()
        {
            if(Value != null)
                return ((DateTime)Value).ToString(DateFormat);
            else
                return string.Empty;
        }
        
        internal DateTime FromJavaScriptTime(double javaScriptTicks)
        {
            DateTime dt = new DateTime(1970, 1, 1);
            return dt.AddMilliseconds(javaScriptTicks).ToLocalTime();
        }

        internal double ToJavaScriptTime(DateTime dt)
        {
            TimeSpan ts = new TimeSpan(dt.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks);
            return ts.TotalMilliseconds;
        }

        #region From !DataControl_Initialization

        /// <summary>
        /// Raises the <see cref="Control.PreRender"/> event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            #region Licensing
            bool keyValid = (new ClientManager()).AddScriptsToPage(Page);
            #endregion Licensing
            
            if (MaxDate < MinDate)
            {
                throw new ArgumentOutOfRangeException("MinDate", "Max date value must be equal or greater than min date value.");
            }
            else if (Value > MaxDate || Value < MinDate)
            {
                throw new ArgumentOutOfRangeException("Value", "The value must be within the specified range.");
            }
            
            sm = ScriptManager.GetCurrent(Page);
            if (sm == null)
                throw new HttpException("CiwScriptManager must be registered in your aspx pages.");
            sm.RegisterScriptControl(this);

            LoadBundledResources();

            base.OnPreRender(e);
            // Register the hidden field 
            Page.ClientScript.RegisterHiddenField(PostDataKey, "");
            Page.RegisterRequiresPostBack(this);
            string cmd = "var hdnElem = document.getElementById('" + ClientID + "'); hdnElem.setAttribute('value', '');";
            Page.ClientScript.RegisterOnSubmitStatement(GetType(), ClientID + "hdn", cmd);
        }
        private void LoadBundledResources()
        {
            HtmlLink el = new HtmlLink();
            var commonCss = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Date_Picker.css");
            if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(hl => hl.Href == commonCss).ToList().Count == 0)
            {
                el.Href = commonCss;
                el.Attributes.Add("rel", "stylesheet");
                el.Attributes.Add("type", "text/css");
                Page.Header.Controls.Add(el);
            }

            el = new HtmlLink();
            var themeCss = Page.ClientScript.GetWebResourceUrl(this.GetType(), Theme + ".css");
            if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(hl => hl.Href == themeCss).ToList().Count == 0)
            {
                el.Href = themeCss;
                el.Attributes.Add("rel", "stylesheet");
                el.Attributes.Add("type", "text/css");
                Page.Header.Controls.Add(el);
            }
        }
        #endregion From !DataControl_Initialization

        #region From !DataControl_Render

        /// <summary>
        /// Renders the IxvoTran.UI.WebForms.DatePicker control to the specified writer.
        /// </summary>
        /// <param name="writer">The HtmlTextWriter that represents the output stream to render HTML content on the client.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = string.Format("{0} {1}", Theme, !ShowButton ? "DateHideButton" : "");

            Style controlStyle = new Style();
            controlStyle.Font.MergeWith(this.Font);

            if (!string.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
            {
                controlStyle.AddAttributesToRender(writer);
                writer.AddStyleAttribute("line-height", "normal");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }

            if (!string.IsNullOrEmpty(Label) && (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.Write(Label);
                writer.RenderEndTag();
                if (LabelPosition == TabAlignment.Top)
                    writer.Write("<br>");
            }

            if (DesignMode)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
                writer.AddStyleAttribute("line-height", "normal");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }

            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");

            if (!DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
            }

            // render the behavior tag
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.AddStyleAttribute("z-index", "0");
            if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Left)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");

            if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Right)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");

            writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");

            base.Render(writer);
            if (!string.IsNullOrEmpty(Label) && (LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom))
            {
                if (LabelPosition == TabAlignment.Bottom)
                    writer.Write("<br>");
                writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.Write(Label);
                writer.RenderEndTag();
            }

            if (!string.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
            {
                writer.RenderEndTag();
            }

            if (DesignMode)
                writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the contents of the DataControl control to the specified writer.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter that represents the output stream to render HTML content on the client.</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                if (Page != null)
                {
                    string webResourceUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Date_Picker.css");
                    writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + webResourceUrl + "\">");
                }
            }

            Style textControlStyle = new Style();
            textControlStyle.Font.MergeWith(this.Font);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "DateWrap");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, this.TextAlignment.ToString().ToLowerInvariant());

            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

            writer.AddStyleAttribute("line-height", Height.ToString());
            writer.AddStyleAttribute("height", Height.ToString());
            textControlStyle.AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);

            writer.WriteEncodedText(DateToString());

            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "DateTextBox");

            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, this.TextAlignment.ToString().ToLowerInvariant());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

            textControlStyle.AddAttributesToRender(writer);

            if (!DesignMode)
                writer.AddAttribute(HtmlTextWriterAttribute.Value, DateToString());

            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "DateButton");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
            if (DesignMode)
            {
                string galleryIconName = string.Format("{0}_expand_gray.png", Theme.ToString());
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, Page.ClientScript.GetWebResourceUrl(this.GetType(), galleryIconName));
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.RenderEndTag();
        }
        #endregion From !DataControl_Render

        #region From !DataControl_CRUD
        /// <summary>
        /// Gets or sets the field from the data source that is bound to the Value property.
        /// </summary>
        [Description("The field from the data source to bind to the Value property of the control."),
        DefaultValue("")]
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
                if (Initialized)
                    OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the data item bound to the control.
        /// </summary>
        [Description("The data item bound to the control."),
        DefaultValue(null)]
        public object DataItem { get; internal set; }

		/// <summary>
		/// Binds the control to the associated data source.
		/// </summary>
		protected override void PerformSelect()
		{
			if (!IsBoundUsingDataSourceID)
			{
				OnDataBinding(EventArgs.Empty);
			}
			GetData().Select(CreateDataSourceSelectArguments(),
				delegate (IEnumerable retrievedData)
				{
					if (IsBoundUsingDataSourceID)
					{
						OnDataBinding(EventArgs.Empty);
					}
					// PerformDataBinding is necessary for
					// non-declarative data-binding support
					PerformDataBinding(retrievedData);
				});
			RequiresDataBinding = false;
            MarkAsDataBound();

			OnDataBound(EventArgs.Empty);
		}

		/// <summary>
		/// Processes data after it is retrieved by the <see cref="DataBoundControl.PerformSelect"/> method.
		/// </summary>
		/// <param name="retrievedData">An enumerable object that represents the retrieved data.</param>
		protected override void PerformDataBinding(IEnumerable retrievedData)
		{
            base.PerformDataBinding(retrievedData);

            if (retrievedData != null)
            {
                string value = null;
                var dataEnumerator = retrievedData.GetEnumerator();
                bool hasCurrent = dataEnumerator.MoveNext();
                DataItem = hasCurrent ? dataEnumerator.Current : null;

                if (DesignMode)
                    return;

                if (!hasCurrent)
                {
                    Value = null;
                    return;
                }

                if (!string.IsNullOrEmpty(DataValueField))
                {
                    value = System.Web.UI.DataBinder.GetPropertyValue(dataEnumerator.Current, DataValueField, null);
                }
                else
                {
                    PropertyDescriptorCollection propertyDescs = TypeDescriptor.GetProperties(dataEnumerator.Current);
                    if (propertyDescs.Count >= 1)
                    {
                        if (propertyDescs[0].GetValue(dataEnumerator.Current) != null)
                            value = propertyDescs[0].GetValue(dataEnumerator.Current).ToString();
                    }
                }

                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        Value = DateTime.Parse(value);
                    }
                    catch 
                    {
                        Value = null;
                    }
                }
                else
                    Value = null;
            }
		}
        #endregion From !DataControl_CRUD

        #region From !DataControl_JsonOverrides
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.DatePicker", this.ClientID);

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            
            if (!string.IsNullOrEmpty(ValueInvalidScript))
                descriptor.AddEvent("valueinvalid", ValueInvalidScript);
            if (!string.IsNullOrEmpty(ValidationStateChangedScript))
                descriptor.AddEvent("validationstatechanged", ValidationStateChangedScript);
            if (!string.IsNullOrEmpty(ValueChangedScript))
                descriptor.AddEvent("valuechanged", ValueChangedScript);
            if (!string.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("controlloaded", ControlLoadedScript);
            if (!string.IsNullOrEmpty(PopupOpeningScript))
                descriptor.AddEvent("popupopening", PopupOpeningScript);
            if (!string.IsNullOrEmpty(PopupClosingScript))
                descriptor.AddEvent("popupclosing", PopupClosingScript);
            if (!string.IsNullOrEmpty(PopupOpenScript))
                descriptor.AddEvent("popupopen", PopupOpenScript);
            if (!string.IsNullOrEmpty(PopupCloseScript))
                descriptor.AddEvent("popupclose", PopupCloseScript);

            descriptor.AddProperty("enabled", Enabled);
            descriptor.AddProperty("autopostback", AutoPostBack);
            descriptor.AddProperty("allowemptyinput", AllowEmptyInput);
            descriptor.AddProperty("submitonenter", SubmitOnEnter);
            descriptor.AddProperty("value", Value);
            descriptor.AddProperty("customdateformat", CustomDateFormat);
            descriptor.AddProperty("mindate", MinDate);
            descriptor.AddProperty("maxdate", MaxDate);
            descriptor.AddProperty("showbutton", ShowButton);
            descriptor.AddProperty("popupalignright", PopupAlignRight);
            descriptor.AddProperty("popupaligntop", PopupAlignTop);
            descriptor.AddProperty("dateparts", DatePartSelect);
            descriptor.AddProperty("culture", new { name = Culture.Name, numberformat = Culture.NumberFormat, dateformat = Culture.DateTimeFormat } );
            descriptor.AddProperty("theme", Theme.ToString());
            descriptor.AddProperty("autocomplete", AutoComplete);
            return new ScriptDescriptor[] { descriptor };
        }

        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference>()
            { 
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.common.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.datepicker.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.formtextbox.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.datetimeparser.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.calendar.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.timepicker.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.monthview.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.resources.javascript.yearview.js", this.GetType().Assembly.FullName)
            };
        }

        /// <summary>
        /// Loads the state of the <see cref="DatePicker"/> control from the posted data.
        /// </summary>
        /// <param name="postDataKey">An <see cref="System.String"/> key identifier for the control.</param>
        /// <param name="postCollection">A <see cref="NameValueCollection"/> of all the data that was posted back from the client.</param>
        /// <returns>
        /// true if the server control's state changes as a result of the post back; otherwise false.
        /// </returns>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool hasChanged = false;
            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;
            string data = postCollection[PostDataKey];
            if (!string.IsNullOrEmpty(data))
            {
                var ser = new JavaScriptSerializer();
                var o = ser.Deserialize<Dictionary<string, object>>(data);
                Dictionary<string, object> values = o;
                this.Enabled = (bool)values["enabled"];
                this.AutoPostBack = (bool)values["autopostback"];
                this.AllowEmptyInput = (bool)values["allowemptyinput"];
                this.SubmitOnEnter = (bool)values["submitonenter"];
                this.CustomDateFormat = values["customdateformat"].ToString();
                this.ShowButton = (bool)values["showbutton"];
                this.PopupAlignRight = (bool)values["popupalignright"];
                this.PopupAlignTop = (bool)values["popupaligntop"];
                this.DatePartSelect = (bool)values["dateparts"];
                this.AutoComplete = (bool)values["autocomplete"];
                _oldValue = Value;
                if(values["value"] == null)
                    this.Value = null;
                else
                    this.Value = FromJavaScriptTime(double.Parse(values["value"].ToString()));

                if (_oldValue != Value)
                    hasChanged = true;
            }
            return hasChanged;
        }

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event after <see cref="LoadPostData"/> has reported a change.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            OnValueChanged(new ValueChangedEventArgs<DateTime?>(_oldValue, Value));
        }
        #endregion From !DataControl_JsonOverrides

        #region From !DataControl_Persistence

        #region Public Methods
        /// <summary>
        /// Saves the data page that corresponds to this control to the specified disk 
        /// file, using the specified serialization options.
        /// </summary>
        /// <param name="fileName">HTML data file name.</param>
        /// <param name="includeUnalteredProperties">If false, properties whose value was not altered will not be saved.</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            XmlDocument document = new XmlDocument();
            SaveToXml(document, includeUnalteredProperties);
            document.Save(fileName);
        }

        /// <summary>
        /// Saves the data page that corresponds to this control to the Xml data stored in the specified XmlDocument 
        /// instance, using the specified serialization options.
        /// </summary>
        /// <param name="document">The document to which to save to.</param>
        /// <param name="includeUnalteredProperties">If false, properties whose value was not altered will not be saved.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            int currentVersion = XmlPersistContext.LatestFormat;
            XmlElement root = document.CreateElement("createxmlstructure");
            root.SetAttribute("format", currentVersion.ToString());
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(root);
            else
                document.AppendChild(root);

            XmlPersistContext context = new XmlPersistContext(this, document, currentVersion);
            context.IncludeUnalteredProperties = includeUnalteredProperties;

            SaveProperties("Properties", root, context);
        }

        /// <summary>
        /// Loads the data page stored in the specified file and adds it to the current 
        /// content, using the specified serialization options.
        /// </summary>
        /// <param name="fileName">The file from which to load.</param>
        /// <param name="loadProperties">True to load the control's property values.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            this.LoadFromXml(document, loadProperties);
        }

        /// <summary>
        /// Loads the data page stored in the specified XmlDocument instance and 
        /// adds it to the current content, using the specified serialization options.
        /// </summary>
        /// <param name="document">The document from which to load.</param>
        /// <param name="loadProperties">True to load the control's properties.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            XmlElement root;
            if (document.DocumentElement.Name == "createxmlstructure")
                root = document["createxmlstructure"];
            else
                root = document.DocumentElement["createxmlstructure"];

            int format = ValueConverter.ParseInt32(root.GetAttribute("format"));

            XmlPersistContext context = new XmlPersistContext(this, document, format);
            try
            {
                OnBeginLoad(EventArgs.Empty);

                if (loadProperties)
                {
                    LoadProperties("Properties", root, context);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                OnEndLoad(EventArgs.Empty);
            }
        }
        #endregion Public Methods

        #region Private Methods
        
        internal void SaveProperties(string rootName, XmlElement parentNode, XmlPersistContext context)
        {
            XmlElement save = context.AddChildElement(rootName, parentNode, "");
            bool all = context.IncludeUnalteredProperties;

            if (all || Theme != ThemeType.Standard)
                context.WriteEnum(Theme, "Theme", save);
            if (all || Width != Unit.Pixel(154))
                context.WriteUnit(Width, "Width", save);
            if (all || Height != Unit.Pixel(22))
                context.WriteUnit(Height, "Height", save);
            if (all || !string.IsNullOrEmpty(this.CssClass))
                context.WriteString(this.CssClass, "CssClass", save);
            if (all || AutoPostBack)
                context.WriteBool(AutoPostBack, "AutoPostBack", save);
            if (all || !AllowEmptyInput)
                context.WriteBool(AllowEmptyInput, "AllowEmptyInput", save);
            if (all || AutoComplete)
                context.WriteBool(AutoComplete, "AutoComplete", save);
            if (all || DatePartSelect)
                context.WriteBool(DatePartSelect, "DatePartSelect", save);
            if (all || !string.IsNullOrEmpty(DataValueField))
                context.WriteString(DataValueField, "DataValueField", save);
            if (all || !string.IsNullOrEmpty(CustomDateFormat))
                context.WriteString(CustomDateFormat, "CustomDateFormat", save);
            if (all || PopupAlignRight)
                context.WriteBool(PopupAlignRight, "PopupAlignRight", save);
            if (all || PopupAlignTop)
                context.WriteBool(PopupAlignTop, "PopupAlignTop", save);
            if (all || !string.IsNullOrEmpty(Label))
                context.WriteString(Label, "Label", save);
            if (all || LabelPosition != TabAlignment.Left)
                context.WriteEnum(LabelPosition, "LabelPosition", save);
            if (all || !SubmitOnEnter)
                context.WriteBool(SubmitOnEnter, "SubmitOnEnter", save);
            if (all || TextAlignment != TextAlignment.Left)
                context.WriteEnum(TextAlignment, "TextAlignment", save);
            if (all || !ShowButton)
                context.WriteBool(ShowButton, "ShowButton", save);
            if (all || Value != null)
                context.WriteDateTimeNullable(Value, "Value", save);
            if (all || MinDate != DateTime.MinValue)
                context.WriteDateTime(MinDate, "MinDate", save);
            if (all || MaxDate != DateTime.MaxValue)
                context.WriteDateTime(MaxDate, "MaxDate", save);
            if (all || Culture != System.Globalization.CultureInfo.InvariantCulture)
                context.WriteCulture(this.Culture, "Culture", save);
        }

        internal void LoadProperties(string rootName, XmlElement parentNode, XmlPersistContext context)
        {
            XmlElement save = parentNode.SelectSingleNode(rootName) as XmlElement;
            if (save == null)
                throw new System.IO.FileLoadException("Invalid data format. Mising required node.");

            this.Theme = (ThemeType)context.ReadEnum("Theme", save, ThemeType.Standard);
            this.Width = context.ReadUnit("Width", save, Unit.Pixel(154));
            this.Height = context.ReadUnit("Height", save, Unit.Pixel(22));
            this.CssClass = context.ReadString("CssClass", save, "");
            this.AutoPostBack = context.ReadBool("AutoPostBack", save, false);
            this.AutoComplete = context.ReadBool("AutoComplete", save, false);
            this.AllowEmptyInput = context.ReadBool("AllowEmptyInput", save, true);
            this.DatePartSelect = context.ReadBool("DatePartSelect", save, false);
            this.DataValueField  = context.ReadString("DataValueField", save, "");
            this.CustomDateFormat = context.ReadString("CustomDateFormat", save, "");
            this.PopupAlignRight = context.ReadBool("PopupAlignRight", save, false);
            this.PopupAlignTop = context.ReadBool("PopupAlignTop", save, false);
            this.Label = context.ReadString("Label", save, "");
            this.LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", save, TabAlignment.Left);
            this.SubmitOnEnter = context.ReadBool("SubmitOnEnter", save, true);
            this.TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", save, IxvoTran.UI.WebForms.TextAlignment.Left);
            this.ShowButton = context.ReadBool("ShowButton", save, true);
            this.Value = context.ReadDateTimeNullable("Value", save, null);
            this.MinDate = context.ReadDateTime("MinDate", save, DateTime.MinValue);
            this.MaxDate = context.ReadDateTime("MaxDate", save, DateTime.MaxValue);
            this.Culture = context.ReadCulture("Culture", save, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion Private Methods

        #endregion From !DataControl_Persistence 
   
        #region From !DataControl_ViewState

        #region Private Methods

        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)this.ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                ((IStateManager)this.ViewState).LoadViewState(savedState);
            }
        }

        object IStateManager.SaveViewState()
        {
            return ((IStateManager)this.ViewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            ((IStateManager)this.ViewState).TrackViewState();
        }
        #endregion Private Methods

        #region Public Properties

        #region From !DataControl_SimpleProperties_Copy
        /// <summary>
        /// Gets or sets a value indicating whether the control will post back to the server when the Value changes .
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="DatePicker"/> will post to the server when Value changes; otherwise, <c>false</c>.
        /// </value>
        [
		Description("indicating whether the control will post back to the server when the value has changed."),
		DefaultValue(false),
		Category("Behavior")
		]
		public bool AutoPostBack
		{
			get 
			{
				if(ViewState["AutoPostBack"] == null)
					return false;
				else
					return (bool)ViewState["AutoPostBack"];
			}
			set
            {
                ViewState["AutoPostBack"] = value;
            }
		}
        /// <summary>
        /// Gets or sets the width of the DatePicker.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A <see cref="T:System.Web.UI.WebControls.Unit"/> that represents the width of the control.
        /// </returns>
		[DefaultValue(typeof(Unit), "154px"),
		Description("The width of the control.")]
        public override Unit Width
		{
			get 
			{
				if(ViewState["Width"] == null)
					return new Unit(154, UnitType.Pixel);
				else
					return (Unit)ViewState["Width"];
			}
			set 
			{
				ViewState["Width"] = value;
			}
		}
        /// <summary>
        /// Gets or sets the height of the DatePicker.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A <see cref="T:System.Web.UI.WebControls.Unit"/> that represents the height of the control.
        /// </returns>
		[Description("The height of the control."),
		DefaultValue(typeof(Unit), "22px")]
        public override Unit Height
		{
			get
			{
				if(ViewState["Height"] == null)
					return new Unit(22, UnitType.Pixel);
				else
					return (Unit)ViewState["Height"];
			}
			set
			{
				ViewState["Height"] = value;
			}
		}
        /// <summary>
        /// Gets or sets the value of the DatePicker.
        /// </summary>
        /// <value></value>
        /// <returns> <see cref="Nullable{System.DateTime}"/> that represents the value of the control.
        /// </returns>
		[DefaultValue(null),
		Description("The value of the control."),
		Editor(typeof(System.ComponentModel.Design.DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public DateTime? Value
		{
			get 
			{
				if(ViewState["Value"] == null)
					return null;
				else
					return (DateTime?)ViewState["Value"];
			}
			set
			{
				ViewState["Value"] = value;
			}
        }
		/// <summary>
		/// Gets or sets a value indicating whether empty input will be considered valid or invalid.
		/// </summary>
		/// <value>
		/// <c>true</c> if empty input will be valid and invalid otherwise.
		/// </value>
        [Category("Behavior"),
        Description("true if empty input will be considered valid, otherwise false."),
        DefaultValue(true)]
        public bool AllowEmptyInput
		{
			get
			{
				if(ViewState["AllowEmptyInput"] == null)
					return true;
				else
					return (bool)ViewState["AllowEmptyInput"];
			}
			set
			{
				ViewState["AllowEmptyInput"] = value;
			}
        }
        /// <summary>
        /// Gets or sets an additional date format string that defines how the date is displyed.
        /// </summary>
        /// <value>
        /// string representing the current additional date format.
        /// </value>
        [DefaultValue(""),
        Description("The formatting of the date displayed in the control.")]
        public string CustomDateFormat
        {
            get
            {
                if (ViewState["CustomDateFormat"] == null)
                    return string.Empty;
                else
                    return ViewState["CustomDateFormat"].ToString();
            }
            set
            {
                ViewState["CustomDateFormat"] = value;
            }
        }
        /// <summary>
        /// Gets or sets a minimum date value that can be picked using the control.
        /// </summary>
        /// <value>
        /// date representing the current minimum date value.
        /// </value>
        [Editor(typeof(System.ComponentModel.Design.DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("The minimum possible date value.")]
        public DateTime MinDate
        {
            get
            {
                if(ViewState["MinDate"] == null)
                    return DateTime.MinValue;
                else
                    return (DateTime)ViewState["MinDate"];
            }
            set
            {
                ViewState["MinDate"] = value;
            }
        }
        private bool ShouldSerializeMinDate()
        {
            return ViewState["MinDate"] != null;
        }
        private void ResetMinDate()
        {
            ViewState.Remove("MinDate");
        }

        /// <summary>
        /// Gets or sets a maximum date value that can be picked using the control.
        /// </summary>
        /// <value>
        /// date representing the current maximum date value.
        /// </value>
        [Editor(typeof(System.ComponentModel.Design.DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("The maximum possible date value.")]
        public DateTime MaxDate
        {
            get
            {
                if(ViewState["MaxDate"] == null)
                    return DateTime.MaxValue;
                else
                    return (DateTime)ViewState["MaxDate"];
            }
            set
            {
                ViewState["MaxDate"] = value;
            }
        }
        private bool ShouldSerializeMaxDate()
        {
            return ViewState["MaxDate"] != null;
        }
        private void ResetMaxDate()
        {
            ViewState.Remove("MaxDate");
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the calendar button is visible.
        /// </summary>
        [Category("Appearance"),
        Description("Indicates whether the calendar button is visible."),
        DefaultValue(true)]
        public bool ShowButton
        {
            get
            {
                if (ViewState["ShowButton"] == null)
                    return true;
                else
                    return (bool)ViewState["ShowButton"];
            }
            set
            {
                ViewState["ShowButton"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether date part selection is enabled.
        /// </summary>
        [
            Category("Behavior"),
            Description("Indicates whether date part selection is enabled."),
            DefaultValue(false)
        ]
        public bool DatePartSelect
        {
            get
            {
                if (ViewState["DatePartSelect"] == null)
                    return false;
                else
                    return (bool)ViewState["DatePartSelect"];
            }
            set
            {
                ViewState["DatePartSelect"] = value;
            }
        }
        /// <summary>
		/// Gets or sets the theme of the DatePicker.
		/// </summary>
		/// <value>
		/// The <see cref="ThemeType"/> of the control.
		/// </value>
		[
		Description("The theme applied to the control."),
		DefaultValue(ThemeType.Standard),
        Category("Appearance")
		]
		public ThemeType Theme
		{
			get 
			{
				if(ViewState["Theme"] == null)
					return ThemeType.Standard;
				else
					return (ThemeType)ViewState["Theme"];
			}
			set
			{
                if (value == ThemeType.Inherit)
                {
                    ViewState["Theme"] = ThemeType.Standard;
                    _themeChanged = false;
                }
                else
                {
				    ViewState["Theme"] = value;
				    _themeChanged = true;
                }
			}
		}

		[
		Description("The caption of the control."),
		Category("Appearance"),
		DefaultValue("")
		]
		public string Label
		{
			get
			{
				if (ViewState["Label"] == null)
					return "";
				else
					return (string)ViewState["Label"];
			}
			set
			{
				ViewState["Label"] = value;
			}
		}

		[
		Category("Appearance"),
		Description("The caption alignment."),
		DefaultValue(TabAlignment.Left)
		]
		public TabAlignment LabelPosition
		{
			get
			{
				if (ViewState["LabelPosition"] == null)
					return TabAlignment.Left;
				else
					return (TabAlignment)ViewState["LabelPosition"];
			}
			set
			{
				ViewState["LabelPosition"] = value;
			}
		}
        /// <summary>
        /// Gets or sets a text alignment of the DatePicker input textbox.
        /// </summary>
        /// <value>
        /// The <see cref="IxvoTran.UI.WebForms.TextAlignment" /> value that represents the alignment of the input textbox.
        /// </value>
		[
		Description("The alignment of the text inside the control."),
		Category("Appearance"),
		DefaultValue(IxvoTran.UI.WebForms.TextAlignment.Left)
		]
		public TextAlignment TextAlignment
		{
			get
			{
				if (ViewState["TextAlignment"] == null)
					return IxvoTran.UI.WebForms.TextAlignment.Left;
				else
					return (TextAlignment)ViewState["TextAlignment"];
			}
			set
			{
				ViewState["TextAlignment"] = value;
			}
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup is aligned to the right of the editbox.
        /// </summary>
        /// <value>
        ///   <c>True</c> if the popup is aligned to the right of the editbox; otherwise, <c>False</c>.
        /// </value>
		[Category("Layout"),
        Description("The alignment of popup calendar."),
        DefaultValue(false)]
		public bool PopupAlignRight
		{
			get
			{
				if(ViewState["PopupAlignRight"] == null)
					return false;
				else
					return (bool) ViewState["PopupAlignRight"];
			}
			set
			{
				ViewState["PopupAlignRight"] = value;
			}
		}
        /// <summary>
        /// Gets or sets a value indicating whether the popup is aligned to the top of the editbox.
        /// </summary>
        /// <value>
        ///   <c>True</c> if the popup is aligned to the top of the editbox; otherwise, <c>False</c>.
        /// </value>
		[Category("Layout"),
        Description("The vertical alignment of popup calendar."),
        DefaultValue(false)]
		public bool PopupAlignTop
		{
			get
			{
				if(ViewState["PopupAlignTop"] == null)
					return false;
				else
					return (bool) ViewState["PopupAlignTop"];
			}
			set
			{
				ViewState["PopupAlignTop"] = value;
			}
        }

        /// <summary>
        /// Gets or sets the culture of the DatePicker.
        /// </summary>
        [DefaultValue(typeof(System.Globalization.CultureInfo), ""),
        Description("The culture of the control.")]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                if (ViewState["Culture"] == null)
                    return System.Globalization.CultureInfo.InvariantCulture;
                else
                    return (System.Globalization.CultureInfo)ViewState["Culture"];
            }
            set
            {
                ViewState["Culture"] = value;
            }
        }

        /// <summary>
        /// Gets/sets whether the value will be updated when the enter key is pressed.
        /// </summary>
        [Category("Behavior"),
        Description("Indicating whether the control will submit the form on pressing the Enter key."), 
        DefaultValue(true)]
        public bool SubmitOnEnter
        {
            get
            {
                if (ViewState["SubmitOnEnter"] == null)
                    return true;
                else
                    return (bool)ViewState["SubmitOnEnter"];
            }
            set
            {
                ViewState["SubmitOnEnter"] = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the input value will be automatically completed upon invalid input.
        /// </summary>
        [Category("Behavior"),
        Description("Indicating whether the control will try to parse an incomplete date value."), 
        DefaultValue(false)]
        public bool AutoComplete
        {
            get
            {
                if (ViewState["AutoComplete"] == null)
                    return false;
                else
                    return (bool)ViewState["AutoComplete"];
            }
            set
            {
                ViewState["AutoComplete"] = value;
            }
        }
        #endregion From !DataControl_SimpleProperties_Copy

		internal string PostDataKey
		{
            get { return "M" + this.ClientID + "_input_data"; }
		}

		bool _themeChanged = false;
		/// <summary>
		/// Indicates whether the client side theme of the control has changed.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get { return _themeChanged; }
        }

        string _licenseKey = "";
        /// <summary>
        /// Gets or sets the license key that unlocks the control.
        /// </summary>
        /// <value>
        /// An string representing the license key.
        /// </value>
        [Description("The license key of the control."),
        DefaultValue("")]
        public string LicenseKey
        {
            get
            {
                return _licenseKey;
            }
            set
            {
                if(_licenseKey != value)
                {
                    _licenseKey = value;
			        IxvoTran.Licensing.LicenseManager.AddLicense(value);
			    }
            }
        }

        internal bool IsLicenseValid
        {
            get { return 
                IxvoTran.Licensing.LicenseManager.CheckLicense(((IxvoTran.Licensing.ReleaseDateAttribute)System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(IxvoTran.Licensing.ReleaseDateAttribute), false)[0]).ToDateTime(),
                    new string[] { "PRODUCT_ID_PLACEHOLDER_1", "PRODUCT_ID_PLACEHOLDER_2" }) == 
                    IxvoTran.Licensing.KeyValidity.Valid;
            }
        }

        internal string DateFormat
        {
            get
            {
                if (CustomDateFormat != string.Empty)
                    return CustomDateFormat;
                return Culture.DateTimeFormat.ShortDatePattern;
            }
        }

        #region Common Properties

        protected override HtmlTextWriterTag TagKey
        { get { return System.Web.UI.HtmlTextWriterTag.Div; } }

        /// <summary>
        /// Sets whether the client side script wil be embedded on the page or loaded from external file.
        /// </summary>
        public IxvoTran.Common.WebForms.ClientScriptMode ClientScriptMode
        {
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
		}

        private string _ValueChangedScript = string.Empty;
        /// <summary>
        /// Name of the client function that is invoked when the value of the control changes
        /// </summary>
        [
        Description("The name of a JavaScript function that should be invoked when the value changes."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string ValueChangedScript
        {
            get { return _ValueChangedScript; }
            set { _ValueChangedScript = value; }
        }

        private string _ValueInvalidScript = string.Empty;
        /// <summary>
        /// Name of the client function that is invoked when the date input is not valid
        /// </summary>
        [
        Description("The name of a JavaScript function that should be invoked when the date input is invalid."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string ValueInvalidScript
        {
            get { return _ValueInvalidScript; }
            set { _ValueInvalidScript = value; }
        }

        private string _ValidationStateChangedScript = string.Empty;
        /// <summary>
        /// Name of the client function that is invoked when the validation state of the control changes
        /// </summary>
        [
        Description("The name of a JavaScript function that should be invoked when the validation state of the control changes."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string ValidationStateChangedScript
        {
            get { return _ValidationStateChangedScript; }
            set { _ValidationStateChangedScript = value; }
        }

        private string _ControlLoadedScript = string.Empty;
        /// <summary>
        /// The name of a JavaScript function that should be invoked when the control is loaded.
        /// </summary>
        [
        Description("The name of a JavaScript function that is invoked when the control is loaded."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string ControlLoadedScript
        {
            get { return _ControlLoadedScript; }
            set { _ControlLoadedScript = value; }
        }

        private string _PopupOpeningScript = string.Empty;
        /// <summary>
        /// The name of a JavaScript function that should be invoked when the control's popup is about to open.
        /// </summary>
        [
        Description("The name of a JavaScript function that is invoked when the control's popup is about to be opened."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string PopupOpeningScript
        {
            get { return _PopupOpeningScript; }
            set { _PopupOpeningScript = value; }
        }

        private string _PopupClosingScript = string.Empty;
        /// <summary>
        /// The name of a JavaScript function that should be invoked when the control's popup is about to close.
        /// </summary>
        [
        Description("The name of a JavaScript function that is invoked when the control's popup is about to be closed."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string PopupClosingScript
        {
            get { return _PopupClosingScript; }
            set { _PopupClosingScript = value; }
        }

        private string _PopupOpenScript = string.Empty;
        /// <summary>
        /// The name of a JavaScript function that should be invoked when the control's popup has opened.
        /// </summary>
        [
        Description("The name of a JavaScript function that is invoked when the control's popup is opened."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string PopupOpenScript
        {
            get { return _PopupOpenScript; }
            set { _PopupOpenScript = value; }
        }

        private string _PopupCloseScript = string.Empty;
        /// <summary>
        /// The name of a JavaScript function that should be invoked when the control's popup is closed.
        /// </summary>
        [
        Description("The name of a JavaScript function that is invoked when the control's popup is closed."),
        Category("Client events"),
        DefaultValue(""),
        ]
        public string PopupCloseScript
        {
            get { return _PopupCloseScript; }
            set { _PopupCloseScript = value; }
        }
        /// <summary>
        /// Occurs when the <see cref="Value"/> property changes.
        /// </summary>
        [
        Description("Raised when the value changes."),
        Category("Misc"),
        ]
        public event EventHandler<ValueChangedEventArgs<DateTime?>> ValueChanged;
        
        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ValueChangedEventArgs{DateTime?}"/> that contains the event data.</param>
        protected virtual void OnValueChanged(ValueChangedEventArgs<DateTime?> e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when the control starts loading data.
        /// </summary>
        [
        Description("Raised when the component starts loading data from a file or memory stream."),
        Category("Misc"),
        ]
        public event EventHandler BeginLoad;

        /// <summary>
        /// Raises the <see cref="BeginLoad"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (BeginLoad != null)
                BeginLoad(this, e);
        }

        /// <summary>
        /// Occurs when the control finishes loading data.
        /// </summary>
        [
        Description("Raised when the component ends loading data from a file or memory stream."),
        Category("Misc"),
        ]
        public event EventHandler EndLoad;

        /// <summary>
        /// Raises the <see cref="EndLoad"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnEndLoad(EventArgs e)
        {
            if (EndLoad != null)
                EndLoad(this, e);
        }
        #endregion Common Properties
        #endregion Public Properties
        #endregion From !DataControl_ViewState
    }
}
