using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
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
	/// This class defines a checkable control that displays as a check box or a radio button.
	/// </summary>
    [Designer(typeof(IxvoTran.UI.WebForms.Design.CheckBoxDesigner))]
	public class CheckBox : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
	{
        private object dataItem;
        private CheckState checkedPreviousValue;
        private ScriptManager sm;
        private bool isThemed;
        private string scriptAboutToChange = string.Empty;
        private string scriptStateWasChanged = string.Empty;
        private string scriptControlLoaded = string.Empty;
        private string licenseKey = string.Empty;

		#region "Constructor"

        /// <summary>
		/// This constructor sets the Label property.
		/// </summary>
		public CheckBox()
            : base()
        {
            this.Label = "CheckBox";
        }

		#endregion

        protected override void OnPreRender(EventArgs e)
        {
            //Add the library script
            ClientManager clientManager = new ClientManager();
            clientManager.AddScriptsToPage(this.Page);

            // Find a ScriptManager instance on the containing page
            sm = ScriptManager.GetCurrent(this.Page);
            if (sm == null)
            {
                throw new HttpException("A ScriptManager control must exist on the current page.");
            }
            sm.RegisterScriptControl(this);

            this.registerCSS();

            base.OnPreRender(e);

            // Register the control with a hidden field. We use it to store the control's
            // state on the client.
            this.Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
            this.Page.RegisterRequiresPostBack(this);
            
            ////////////////////////////////////////////////////
            // create JavaScript
            // this code creates a JSON string and puts
            // it to the postdata for state recovery
            string js = "document.getElementById('" + this.HiddenFieldName + "').value = $find('" +
                this.ClientID + "').getInnerState();";
            this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.ClientID + "_State", js);
        }

        private void registerCSS()
        {
            /////////////////////////////////////////////
            // adding the control's CSS
            string cssUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(),
                "IxvoTran.UI.WebForms.Resources.stylesheet.css");

            if (this.Page.Header == null)
                return;

            var links = this.Page.Header.Controls.OfType<HtmlLink>()
                .Where(q => q.Href == cssUrl).ToList();

            if (links.Count == 0)
            {
                HtmlLink link = new HtmlLink();
                link.Href = cssUrl;
                link.Attributes.Add("rel", "stylesheet");
                link.Attributes.Add("type", "text/css");
                this.Page.Header.Controls.Add(link);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string className = string.Format("checkbox mf-{0} mf-{1} state-{2} key-{3}",
                DisplayType == CheckBoxDisplayType.CheckBox ? "checkbox" : "radiobutton",
                this.Theme.ToString(), State.ToString().ToLower(), this.GroupName);

            Style style = new Style();
            style.Font.MergeWith(this.Font);

            // render the label
            if (!string.IsNullOrEmpty(this.Label) && LabelPosition != TabAlignment.None)
            {
                style.AddAttributesToRender(writer);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }

            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Left || this.LabelPosition == TabAlignment.Top)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(this.Label);
                    writer.RenderEndTag();
                    if (this.LabelPosition == TabAlignment.Top)
                    {
                        writer.Write("<br />");
                    }
                }
            }

            // The ScriptControl creates script descriptors for the client
            if (!this.DesignMode)
                sm.RegisterScriptDescriptors(this);

            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, className);

            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());

            // only element within Label has to be displayed as inline block
            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Left)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
                }
            }

            if (!string.IsNullOrEmpty(this.Label) && this.LabelPosition == TabAlignment.Right)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
            }

            base.Render(writer);

            // render the right or bottom positioned label
            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Right || this.LabelPosition == TabAlignment.Bottom)
                {
                    if (this.LabelPosition == TabAlignment.Bottom)
                    {
                        writer.Write("<br />");
                    }
                    writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(this.Label);
                    writer.RenderEndTag();
                }
            }

            // End the outer span tag that wraps the label.
            if (!string.IsNullOrEmpty(this.Label) && LabelPosition != TabAlignment.None)
            {
                writer.RenderEndTag();
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // write CSS only in designer, saves a lot of reflow and only occurs during development
            // in production we always have page reference so the CSS request is skipped
            if (this.DesignMode)
            {
                if (this.Page != null)
                {
                    string cssUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(),
                        "IxvoTran.UI.WebForms.Resources.checkbox.css");
                    writer.Write(@"<style>
@import url(""" + cssUrl + @""");
</style>");
                }
            }

            Style style = new Style();
            style.Font.MergeWith(this.Font);

            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.WhiteSpace, "nowrap");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "checkbox");

            if (!this.BackColor.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                    System.Drawing.ColorTranslator.ToHtml(this.BackColor));
            }

            if (!this.ForeColor.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color,
                    System.Drawing.ColorTranslator.ToHtml(this.ForeColor));
            }

            writer.AddStyleAttribute("line-height", this.Height.ToString());
            writer.AddStyleAttribute("height", this.Height.ToString());
            writer.AddStyleAttribute("width", this.Width.ToString());
            style.AddAttributesToRender(writer);

            writer.AddAttribute("data-checkbox", "#b9efh");

            if (this.DesignMode)
            {
                string imageName = string.Format("IxvoTran.UI.WebForms.Resources.checkbox-states-{0}.png",
                    this.Theme.ToString());
                if (DisplayType == CheckBoxDisplayType.RadioButton)
                {
                    imageName = string.Format("IxvoTran.UI.WebForms.Resources.radio-states-{0}.png",
                    this.Theme.ToString());
                }
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, 
                    this.Page.ClientScript.GetWebResourceUrl(this.GetType(), imageName));

                string position = "0";
                if (this.State == CheckState.Checked)
                {
                    position = "-13px";
                }
                if (this.State == CheckState.Indeterminate)
                {
                    position = "-26px";
                }
                writer.AddStyleAttribute("background-position", position);
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.RenderEndTag(); // span checkbox/radiobutton 
        }

        /// <summary>
        /// Gets or sets a value indicating the name of the data field from the data item
        /// that will be used to populate the Checked property of the control.
        /// </summary>
        [Description("The field from the data source to bind to the Checked property of the control.")]
        [DefaultValue("")]
        public string DataValueField
        {
            get
            {
                if (this.ViewState["DataValueField"] == null)
                    return String.Empty;
                else
                    return (string)this.ViewState["DataValueField"];
            }
            set
            {
                this.ViewState["DataValueField"] = value;

                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }
        }

        [DefaultValue(null)]
        [Description("The data item bound to the control.")]
        public object DataItem
        {
            get
            {
                return this.dataItem;
            }
            internal set
            {
                this.dataItem = value;
            }
        }

        protected override void PerformSelect()
        {
            if (!this.IsBoundUsingDataSourceID)
            {
                this.OnDataBinding(EventArgs.Empty);
            }

            // Query the DataSourceControl specified by DataSourceID and retrieve the data.
            // The ViewSelectCallback is a delegate to the method that will be invoked
            // when the DataSourceControl has returned the data.
            this.GetData().Select(this.CreateDataSourceSelectArguments(),
                delegate(IEnumerable retrievedData)
                {
                    if (this.IsBoundUsingDataSourceID)
                    {
                        this.OnDataBinding(EventArgs.Empty);
                    }

                    // retrievedData is the IEnumerable that was returned from the DataSourceView.
                    PerformDataBinding(retrievedData);
                });

            // Turn off the flag to require binding because the DataBind() method has already been called.
            this.RequiresDataBinding = false;
            this.MarkAsDataBound();

            // The DataBound event is raised only at the end of the DataBind() method.
            this.OnDataBound(EventArgs.Empty);
        }

        protected override void PerformDataBinding(IEnumerable retrievedData)
        {
            // this will raise DataBinding event
            base.PerformDataBinding(retrievedData);

            // this fails in Visual Studio
            if (this.DesignMode)
                return;

            if (retrievedData != null)
            {
                // get the data object
                IEnumerator ide = retrievedData.GetEnumerator();
                bool first = ide.MoveNext();
                if (!first)
                    return;

                string value = null;
                this.DataItem = ide.Current;
                
                if (!string.IsNullOrEmpty(this.DataValueField))
                {
                    // a Checked value field has been specified
                    value = DataBinder.GetPropertyValue(ide.Current, this.DataValueField, null);
                }
                else
                {
                    // use the first property as value
                    PropertyDescriptorCollection props = 
                        TypeDescriptor.GetProperties(ide.Current);

                    if (props.Count >= 1)
                        if (props[0].GetValue(ide.Current) != null)
                            value = props[0].GetValue(ide.Current).ToString();
                }

                // try conversion to bool
                try
                {
                    if (value == "")
                    {
                        if (this.TriState)
                        {
                            this.State = CheckState.Indeterminate;
                            return;
                        }
                    }

                    bool boolValue = Convert.ToBoolean(value);
                    this.State = boolValue ? CheckState.Checked : CheckState.Unchecked;
                }
                catch
                {
                    this.State = CheckState.Unchecked;
                }
            }
        }

        #region IScriptControl Members

        /// <summary>
        /// Do not use this class. Internal class.
        /// </summary>
        /// <returns></returns>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // Create a new ScriptControlDescriptor describing the IxvoTran.UI
            // component and its properties.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("CheckBox", this.ClientID);
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            // pass client events
            if (!string.IsNullOrEmpty(this.StateChangingScript))
                descriptor.AddEvent("stateChanging", this.StateChangingScript);

            if (!string.IsNullOrEmpty(this.StateChangedScript))
                descriptor.AddEvent("stateChanged", this.StateChangedScript);

            if (!string.IsNullOrEmpty(this.ControlLoadedScript))
                descriptor.AddEvent("load", this.ControlLoadedScript);

            // pass properties as appropriate, all IxvoTran.UI scripts have helper script
            // to handle camelCase for us
            descriptor.AddProperty("enabled", this.Enabled);
            descriptor.AddProperty("autoPostBack", this.AutoPostBack);
            descriptor.AddProperty("submitOnEnter", this.SubmitOnEnter);
            descriptor.AddProperty("triState", this.TriState);
            descriptor.AddProperty("state", this.State);
            descriptor.AddProperty("displayType", this.DisplayType);
            descriptor.AddProperty("groupName", this.GroupName);

            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Do not use this class. Internal class.
        /// </summary>
        /// <returns></returns>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            // file reference
            return new List<ScriptReference>()
            {
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Named.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Utils.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Internals.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.StringBuilder.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.weakmap.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.licensing.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.CheckBox.js", this.GetType().Assembly.FullName),
            };
        }

        /// <summary>
        /// Do not use this class. Internal class.
        /// </summary>
        /// <returns></returns>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection values)
        {
            bool changed = false;

            // a control disabled on the server keeps its server-side state
            if (!this.IsEnabled)
                return false;

            string data = values[this.HiddenFieldName];
            if (!string.IsNullOrEmpty(data))
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                var cState = jss.Deserialize<Dictionary<string, object>>(data);
                this.Enabled = (bool)cState["enabled"];
                this.AutoPostBack = (bool)cState["autoPostBack"];
                this.SubmitOnEnter = (bool)cState["submitOnEnter"];
                this.TriState = (bool)cState["triState"];

                this.checkedPreviousValue = this.State;
                this.State = (CheckState)cState["state"];

                if (this.checkedPreviousValue != this.State)
                {
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Do not use this class. Internal class.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            this.OnCheckedChanged(new ValueChangedEventArgs<CheckState>(this.checkedPreviousValue, this.State));
        }

        #endregion

        #region persistence

        /// <summary>
        /// Saves the state of the object to the specified file as an XML document.
        /// </summary>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            XmlDocument doc = new XmlDocument();
            this.SaveToXml(doc, includeUnalteredProperties);

            doc.Save(fileName);
        }

        // Saves the state of the object to an XMLDocument
        /// <summary>
        /// Saves the state of the object to an XMLDocument
        /// </summary>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // use schema version for streaming
            int format = XmlPersistContext.LatestFormat;

            XmlElement root = document.CreateElement("CheckBox");
            root.SetAttribute(Constants.AttrVersion, format.ToString());

            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(root);
            else
                document.AppendChild(root);

            XmlPersistContext persistCtx = new XmlPersistContext(this, document, format);
            persistCtx.IncludeUnalteredProperties = includeUnalteredProperties;

            this.WriteProperties(Constants.ObjElement, root, persistCtx);
        }

        // Loads the state of the object from a file.
        /// <summary>
        /// Loads the state of the object from a file.
        /// </summary>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            this.LoadFromXml(doc, loadProperties);
        }

        // Loads the state of the object from an XMLDocument.
        /// <summary>
        /// Loads the state of the object from an XMLDocument.
        /// </summary>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            XmlElement state;

            //check the documentElement first, no nodes above it can be removed
            if (document.DocumentElement.Name == "CheckBox")
                state = document["CheckBox"];
            else
                state = (XmlElement)document.DocumentElement["CheckBox"];
            
            int format = XmlPersistContext.CheckSchemaVersion(state.GetAttribute(Constants.AttrVersion));

            XmlPersistContext persistCtx =
                new XmlPersistContext(this, document, format);

            try
            {
                this.OnBeginLoad(EventArgs.Empty);

                if (loadProperties)
                    this.ReadProperties(Constants.ObjElement, state, persistCtx);

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                this.OnEndLoad(EventArgs.Empty);
            }

        }

        internal void WriteProperties(string name, XmlElement parent, XmlPersistContext ctx)
        {
            XmlElement element = ctx.AddChildElement(name, parent, "");

            bool includeAll = ctx.IncludeUnalteredProperties;

            if (includeAll || this.Theme != ThemeType.Standard)
                ctx.WriteEnum(this.Theme, "Theme", element);

            if (includeAll || this.Width != Unit.Pixel(12))
                ctx.WriteUnit(this.Width, "Width", element);

            if (includeAll || this.Height != Unit.Pixel(12))
                ctx.WriteUnit(this.Height, "Height", element);

            if (includeAll || !string.IsNullOrEmpty(this.CssClass))
                ctx.WriteString(this.CssClass, "CssClass", element);

            if (includeAll || this.AutoPostBack)
                ctx.WriteBool(this.AutoPostBack, "AutoPostBack", element);

            if (includeAll || !string.IsNullOrEmpty(this.DataValueField))
                ctx.WriteString(this.DataValueField, "DataValueField", element);

            if (includeAll || !string.IsNullOrEmpty(this.GroupName))
                ctx.WriteString(this.GroupName, "GroupName", element);

            if (includeAll || this.Label != "CheckBox")
                ctx.WriteString(this.Label, "Label", element);

            if (includeAll || this.LabelPosition != TabAlignment.Left)
                ctx.WriteEnum(this.LabelPosition, "LabelPosition", element);

            if (includeAll || this.TriState == true)
                ctx.WriteBool(this.TriState, "TriState", element);

            if (includeAll || this.SubmitOnEnter == false)
                ctx.WriteBool(this.SubmitOnEnter, "SubmitOnEnter", element);

            if (includeAll || this.State != CheckState.Unchecked)
                ctx.WriteEnum(this.State, "State", element);

            if (includeAll || this.DisplayType != CheckBoxDisplayType.CheckBox)
                ctx.WriteEnum(this.DisplayType, "DisplayType", element);
        }

        internal void ReadProperties(string name, XmlElement parent, XmlPersistContext ctx)
        {
            XmlElement element = parent.SelectSingleNode(name) as XmlElement;
            if (element == null)
                throw new System.IO.FileLoadException("Cannot load CheckBox: Element missing");

            this.Theme = (ThemeType)ctx.ReadEnum("Theme", element, ThemeType.Standard);
            this.Width = ctx.ReadUnit("Width", element, Unit.Pixel(12));
            this.Height = ctx.ReadUnit("Height", element, Unit.Pixel(12));
            this.CssClass = ctx.ReadString("CssClass", element, "");
            this.AutoPostBack = ctx.ReadBool("AutoPostBack", element, false);
            this.DataValueField = ctx.ReadString("DataValueField", element, "");
            this.GroupName = ctx.ReadString("GroupName", element, "");
            this.Label = ctx.ReadString("Label", element, "CheckBox");
            this.LabelPosition = (TabAlignment)ctx.ReadEnum("LabelPosition", element, TabAlignment.Left);
            this.TriState = ctx.ReadBool("TriState", element, false);
            this.SubmitOnEnter = ctx.ReadBool("SubmitOnEnter", element, true);
            this.State = (CheckState)ctx.ReadEnum("State", element, CheckState.Unchecked);
            this.DisplayType = (CheckBoxDisplayType)ctx.ReadEnum("DisplayType", element, CheckBoxDisplayType.CheckBox);
        }

        #endregion

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)this.ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
                ((IStateManager)this.ViewState).LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            return ((IStateManager)this.ViewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            ((IStateManager)this.ViewState).TrackViewState();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether the control will post back to the server
        /// when the state has changed.
        /// </summary>
        [Description("indicating whether the control will post back to the server when the state has changed.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AutoPostBack
        {
            get
            {
                if (this.ViewState["AutoPostBack"] == null)
                {
                    return false;
                }
                else
                {
                    return (bool)this.ViewState["AutoPostBack"];
                }
            }
            set
            {
                ViewState["AutoPostBack"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the width of the control.
        /// </summary>
        [DefaultValue(typeof(Unit), "13px"), Description("The width of the control.")]
        public override Unit Width
        {
            get
            {
                if (this.ViewState["Width"] == null)
                {
                    return new Unit(13, UnitType.Pixel);
                }
                else
                {
                    return (Unit)this.ViewState["Width"];
                }
            }
            set 
            {
                this.ViewState["Width"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the height of the control.
        /// </summary>
        [Description("The height of the control."), DefaultValue(typeof(Unit), "13px")]
        public override Unit Height
        {
            get
            {
                if (this.ViewState["Height"] == null)
                {
                    return new Unit(13, UnitType.Pixel);
                }
                else
                {
                    return (Unit)this.ViewState["Height"];
                }
            }
            set
            {
                this.ViewState["Height"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the state of the control.
        /// </summary>
        [Description("The state of the control."), DefaultValue(CheckState.Unchecked)]
        public CheckState State
        {
            get
            {
                if (this.ViewState["State"] == null)
                {
                    return CheckState.Unchecked;
                }
                else
                {
                    return (CheckState)this.ViewState["State"];
                }
            }
            set
            {
                // the only time indeterminate is allowed is when TriState is enabled
                if (value == CheckState.Indeterminate)
                {
                    if (!this.TriState || this.DisplayType == CheckBoxDisplayType.RadioButton)
                        return;
                }

                // this optimization helps saving a lot of data space
                if (value == CheckState.Unchecked)
                {
                    this.ViewState.Remove("State");
                }
                else
                {
                    this.ViewState["State"] = value;
                }
            }
        }

        private bool ShouldSerializeState()
        {
            return this.ViewState["State"] != null;
        }

        private void ResetState()
        {
            this.ViewState.Remove("State");
        }

        /// <summary>
        /// Gets or sets a value indicating the rendering type of the control.
        /// </summary>
        [Description("The rendering type of the control.")]
        public CheckBoxDisplayType DisplayType
        {
            get
            {
                if (this.ViewState["DisplayType"] == null)
                {
                    return CheckBoxDisplayType.CheckBox;
                }
                else
                {
                    return (CheckBoxDisplayType)this.ViewState["DisplayType"];
                }
            }
            set
            {
                // optimized
                if (value == CheckBoxDisplayType.RadioButton)
                {
                    if (this.State == CheckState.Indeterminate)
                        this.State = CheckState.Unchecked;

                    if (this.TriState)
                        this.TriState = false;

                    this.ViewState["DisplayType"] = value;
                }
                else
                {
                    this.ViewState.Remove("DisplayType");
                }
            }
        }

        private bool ShouldSerializeDisplayType()
        {
            return this.ViewState["DisplayType"] != null;
        }

        private void ResetDisplayType()
        {
            this.ViewState.Remove("DisplayType");
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is checked.
        /// </summary>
        [Description("Indicates whether the control is checked."), DefaultValue(false)]
        public bool Checked 
        {
            get
            {
                return this.State == CheckState.Checked;
            }
            set
            {
                if (value == true)
                {
                    this.State = CheckState.Checked;
                }
                else
                {
                    this.State = CheckState.Unchecked;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indication whether the control support indeterminate state.
        /// </summary>
        [Description("true if the control supports indeterminate state, otherwise false."), Category("Behavior")]
        public bool TriState
        {
            get
            {
                if (this.ViewState["TriState"] == null)
                {
                    return false;
                }
                else
                {
                    return (bool)this.ViewState["TriState"];
                }
            }
            set
            {
                // optimized for size, undefined is the default value

                // value should be defined and the display type is not radiobutton
                if (value == true)
                {
                    if (this.DisplayType == CheckBoxDisplayType.RadioButton)
                        return;

                    this.ViewState["TriState"] = value;
                }
                else
                {
                    if (this.State == CheckState.Indeterminate)
                        this.ResetState();

                    this.ViewState.Remove("TriState");
                }
            }
        }

        private bool ShouldSerializeTriState()
        {
            return this.ViewState["TriState"] != null;
        }

        private void ResetTriState()
        {
            this.ViewState.Remove("TriState");
        }

        /// <summary>
        /// Gets or sets a value indicating the group name of the control.
        /// </summary>
        [Description("The group name of the control."), DefaultValue("")]
        public string GroupName 
        {
            get
            {
                if (this.ViewState["GroupName"] == null)
                {
                    return String.Empty;
                }
                else
                {
                    return (string)this.ViewState["GroupName"];
                }
            }
            set
            {
                this.ViewState["GroupName"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the caption of the control.
        /// </summary>
        [DefaultValue("CheckBox"), Description("The caption of the control.")]
        public string Label 
        {
            get
            {
                if (this.ViewState["Label"] == null)
                {
                    return "CheckBox";
                }
                else
                {
                    return (string)this.ViewState["Label"];
                }
            }
            set
            {
                ViewState["Label"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the caption alignment.
        /// </summary>
        [Description("The caption alignment."), Category("Appearance"), DefaultValue(TabAlignment.Left)]
        public TabAlignment LabelPosition
        {
            get
            {
                if (this.ViewState["LabelPosition"] == null)
                {
                    return TabAlignment.Left;
                }
                else
                {
                    return (TabAlignment)this.ViewState["LabelPosition"];
                }
            }
            set
            {
                this.ViewState["LabelPosition"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the theme applied to the control
        /// </summary>
        [Description("The theme applied to the control."), DefaultValue(ThemeType.Standard), Category("Appearance")]
        public ThemeType Theme
        {
            get
            {
                if (this.ViewState["Theme"] == null)
                {
                    return ThemeType.Standard;
                }
                else
                {
                    return (ThemeType)this.ViewState["Theme"];
                }
            }
            set
            {
                if (value == ThemeType.Inherit)
                {
                    this.ViewState["Theme"] = ThemeType.Standard;
                    this.isThemed = false;
                }
                else
                {
                    this.ViewState["Theme"] = value;
                    this.isThemed = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control submits the form when the Enter key is pressed.
        /// </summary>
        [Description("Indicating whether the control will submit the form on pressing the Enter key."), Category("Behavior"), 
        DefaultValue(true)]
        public bool SubmitOnEnter
        {
            get
            {
                if (this.ViewState["SubmitOnEnter"] == null)
                {
                    return true;
                }
                else
                {
                    return (bool)this.ViewState["SubmitOnEnter"];
                }
            }
            set
            {
                this.ViewState["SubmitOnEnter"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the license key.
        /// </summary>
        [DefaultValue("")]
        [Description("The license key of the control.")]
        public string LicenseKey
        {
            get
            {
                return this.licenseKey;
            }

            set
            {
                if (this.licenseKey == value)
                    return;

                this.licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        // Returns the result of the license check.
        internal bool IsLicenseValid
        {
            get
            {
                ReleaseDateAttribute relDate = (ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0];

                return IxvoTran.Licensing.LicenseManager.CheckLicense(relDate.ToDateTime(), new string[] { "IxvoTran.UI.WebForms", "IxvoTran.*" })
                    == KeyValidity.Valid;
            }
        }

        // Returns the Name of the hidden HTML input 
        internal string HiddenFieldName
        {
            get
            {
                return @"$" + this.ClientID + "_State";
            }
        }

        /// <summary>
        /// Determines whether the control is themed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool  IsThemed
        {
            get 
            {
 	            return this.isThemed;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Span;
            }
        }

        /// <summary>
        /// Gets or sets whether built-in scripts and CSS stylesheets should be added to the page
        /// or references to that resources should be rendered. By default the properly is set to Script.
        /// Not all browsers behave correctly when including library resources, this is especially true for IE earlier than 10.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            get {  return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        #endregion

        #region client scripting properties

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the value is about to be changed.
        /// The function receives two parameters: old value and new value.
        /// </summary>
        [Category("Client events"), DefaultValue(""), Description("The name of a JavaScript function that should be invoked when the value is about to be changed.")]
        public string StateChangingScript
        {
            get
            {
                return this.scriptAboutToChange;
            }
            set
            {
                this.scriptAboutToChange = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the value is changed.
        /// The function receives two parameters: old value and new value.
        /// </summary>
        [Category("Client events"), Description("The name of a JavaScript function that should be invoked when the value changes."), DefaultValue("")]
        public string StateChangedScript
        {
            get
            {
                return this.scriptStateWasChanged;
            }
            set
            {
                this.scriptStateWasChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the control is loaded.
        /// The function receives one parameter: sender which is the control itself.
        /// </summary>
        [Category("Client events"), Description("The name of a JavaScript function that is invoked when the control is loaded."), DefaultValue("")]
        public string ControlLoadedScript
        {
            get
            {
                return this.scriptControlLoaded;
            }
            set
            {
                this.scriptControlLoaded = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        ///  Raised when the checked state changes.
        /// </summary>
        [Description("Raised when the checked state changes."), Category("Misc")]
        public event EventHandler<ValueChangedEventArgs<CheckState>> CheckedChanged;

        /// <summary>
        /// This function raises the OnCheckedChanged event.
        /// </summary>
        /// <param name="e">ValueChangedEventArgs instance containing the event data.</param>
        protected virtual void OnCheckedChanged(ValueChangedEventArgs<CheckState> e)
        {
            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(this, e);
            }
        }

        /// <summary>
        ///  Raised when the component starts loading data from a file or memory stream.
        /// </summary>
        [Description("Raised when the component starts loading data from a file or memory stream."), Category("Misc")]
        public event EventHandler BeginLoad;

        /// <summary>
        ///  Called when the component starts loading data from a file or memory stream.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (this.BeginLoad != null)
                this.BeginLoad(this, e);
        }

        /// <summary>
        /// Raised when the component ends loading data from a file or memory stream.
        /// </summary>
        [Category("Misc"), Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad;

        /// <summary>
        /// Called when the component ends loading data from a file or memory stream.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            if (this.EndLoad != null)
                this.EndLoad(this, e);
        }



        #endregion
    }
}
