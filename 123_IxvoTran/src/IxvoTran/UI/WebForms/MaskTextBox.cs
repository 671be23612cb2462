using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.IO;
using System.Security.Policy;

using IxvoTran.Common.WebForms;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// MaskTextBox is ASP.NET server control, that provides an input field with mask, same as the MaskedEdit 
	/// jQuery plugin. MaskTextBox allows you to specify which characters are accepted at each position. The
	/// character at a position is represented by an underscore (_) and can be changed by the PromptChar property.
	/// </summary>
	/// <example><para>The mask is a sequence of '9's which denote digits or white spaces and '0's, which denote digits.</para>
	/// <code>
	/// &lt;ixvotran:MaskTextBox ID="phoneBox" runat="server" Mask="000999999"
	///   OnValueChanged="OnTextChanged" /&gt;
	/// </code>
	/// </example>
	[ValidationProperty("Value")]
    [System.ComponentModel.Designer(typeof(IxvoTran.UI.WebForms.Design.BaseDesigner))]
    public partial class MaskTextBox : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
	{
                #region SerializeFields

        [NonSerialized]
        string propertyValueField = string.Empty;

        [NonSerialized]
        string propertyValueMask = string.Empty;

        [NonSerialized]
        object dataItem = null;

        [NonSerialized]
        string oldValue = "";

        [NonSerialized]
        EventHandler<ValueChangedEventArgs<string>> eventValueChanged;
        [NonSerialized]
        EventHandler eventBeginLoad;
        [NonSerialized]
        EventHandler eventEndLoad;

        [NonSerialized]
        ScriptManager sm;

        [NonSerialized]
        bool themed = false;

        [NonSerialized]
        string propertyValueChanging = string.Empty;

        [NonSerialized]
        string propertyValueChanged = string.Empty;

        [NonSerialized]
        string propertyControlLoaded = string.Empty;

        [NonSerialized]
        string propertyValidate = string.Empty;

        [NonSerialized]
        string propertyValueInvalid = string.Empty;

        [NonSerialized]
        string propertyValidationStateChanged = string.Empty;

        [NonSerialized]
        string licenseKey = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the list of mask variants that a shorter value may match, each paired with a
        /// display template. The first pair is the full mask with an empty template. Each later
        /// pair removes one more optional position ('9' first, then 'l', then 'a') from the mask
        /// and puts PromptChar at that spot in the template. For example, with PromptChar '_', the
        /// mask "09" gives ("09", "") and then ("0", "0_").
        /// </summary>
        List<Pair> BuildPairs(string mask, string value)
        {
            var variations = new List<Pair>();

            variations.Add(new Pair(mask, ""));

            string m = mask;
            string v = mask;

            // Only the first remaining '9' is removed on each pass, so a mask with n '9's adds n
            // pairs, each one shorter than the last.
            while (m.IndexOf('9') > -1)
            {
                m = m.Remove(m.IndexOf('9'), 1);
                string replaced = v.Remove(v.IndexOf('9'), 1);
                // v.IndexOf runs on v before the removal, so PromptChar goes back into the same
                // position that the removed character held.
                v = replaced.Insert(v.IndexOf('9'), PromptChar.ToString());
                variations.Add(new Pair(m, v));
            }

            // This loop starts from the mask left after all '9's are gone, so 'l' variants never
            // keep a '9'.
            while (m.IndexOf('l') > -1)
            {
                m = m.Remove(m.IndexOf('l'), 1);
                string replaced = v.Remove(v.IndexOf('l'), 1);
                v = replaced.Insert(v.IndexOf('l'), PromptChar.ToString());
                variations.Add(new Pair(m, v));
            }

            // 'L', 'A', '0' and '?' are never removed, so those positions stay required in every
            // variant.
            while (m.IndexOf('a') > -1)
            {
                m = m.Remove(m.IndexOf('a'), 1);
                string replaced = v.Remove(v.IndexOf('a'), 1);
                v = replaced.Insert(v.IndexOf('a'), PromptChar.ToString());
                variations.Add(new Pair(m, v));
            }

            return variations;
        }

        /// <summary>
        /// With useDisplayMask, the pairs are tried in order and the first match wins. The match
        /// also records the chosen mask and template, which DisplayValue and DisplayMaskVariations
        /// read later. A failed match leaves the recorded pair from an earlier call unchanged.
        /// </summary>
        private bool MatchMask(string text, string mask, bool useDisplayMask)
        {
            if (!useDisplayMask)
                return MatchMask(text, mask);

            // The full mask comes first, so a value that fits it never takes a shortened variant.
            foreach (Pair p in BuildPairs(mask, text))
            {
                Pair pair = p;

                if (MatchMask(text, pair.First.ToString()))
                {
                    propertyValueMask = pair.First.ToString();
                    propertyValueField = pair.Second.ToString();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the text matches the mask. A character preceded by a backslash must match literally.
        /// </summary>
        private bool MatchMask(string text, string mask)
        {
            // Null or empty text always matches, so an empty Value passes any mask.
            if (string.IsNullOrEmpty(text))
                return true;

            // This test reads the Mask property, not the mask argument, so an empty Mask property
            // accepts any text.
            if (string.IsNullOrEmpty(Mask))
                return true;

            bool escaped = false;
            int j = 0;

            // The loop is driven by the mask. Text that runs out first fails, while text
            // characters beyond the mask are never examined.
            for (int i = 0; i < mask.Length; i++)
            {
                char m = mask[i];

                if (j >= text.Length)
                    return false;

                char c = text[j];

                // A backslash uses up no text character. It only marks the next mask character as
                // a literal.
                if (m == '\\')
                {
                    escaped = true;
                    continue;
                }

                // An escaped mask character must equal the text character exactly, even if it is
                // one of the mask letters such as '0' or '9'.
                if (escaped)
                {
                    if (c != m)
                        return false;
                    escaped = false;
                    j++;
                    continue;
                }

                if (!MatchMaskChar(m, c))
                    return false;
                j++;
            }

            return true;
        }

        /// <summary>
        /// Decides whether one text character is accepted by one mask character. Any mask character
        /// with no rule below must match the text literally.
        /// </summary>
        bool MatchMaskChar(char mask, char text)
        {
            // Only ASCII digits and letters count here, so accented letters and other Unicode
            // digits are outside these sets.
            string digits = "0123456789";
            string letters = @"QWERTYUIOPLKJHGFDSAZXCVBNMqwertyuioplkjhgfdsazxcvbnm";

            // '?' accepts any character.
            if (mask == '?')
                return true;

            // '0' requires one digit.
            if (mask == '0' && digits.IndexOf(text) > -1)
                return true;

            // '9' accepts a digit or a space.
            if (mask == '9')
            {
                if (digits.IndexOf(text) > -1)
                    return true;

                if (text == ' ')
                    return true;
            }

            if (mask == 'L')
            {
                if (letters.IndexOf(text) == -1)
                {
                    if (digits.IndexOf(text) == -1)
                        return true;
                }
            }

            if (mask == 'l')
            {
                if ((letters.IndexOf(text) == -1) && (digits.IndexOf(text) == -1) || (text == ' '))
                    return true;
            }

            if (mask == 'A')
            {
                if (letters.IndexOf(text) == -1 || (text == ' '))
                    return true;
            }

            if (mask == 'a')
            {
                if ((letters.IndexOf(text) == -1) && (digits.IndexOf(text) == -1) || (text == ' '))
                    return true;
            }

            // A mask character that is not a placeholder, or a placeholder whose test failed,
            // still matches when the text holds that same character.
            if (mask == text)
                return true;

            return false;
        }

        /// <summary>
        /// Adds the client scripts and stylesheet, registers with the ScriptManager, and sets up
        /// the hidden state field and the submit hook.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
		{
            ClientManager clientMgr = new ClientManager();
            bool isMarkupFound = clientMgr.AddScriptsToPage(Page);

            // The ScriptManager is kept in a field because Render uses it again to register the
            // script descriptors.
            sm = ScriptManager.GetCurrent(Page);
            // Script controls cannot register without a ScriptManager, so the page fails here
            // rather than later during Render.
            if (sm == null)
                throw new HttpException("A ScriptManager control must exist on the page.");
            sm.RegisterScriptControl<MaskTextBox>(this);

            RegisterInlineCustomProperties();

            base.OnPreRender(e);

            // The client writes its JSON state into this hidden field. LoadPostData reads it back
            // by the same name.
            this.Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			// The hidden field is not named after UniqueID, so this registration is what makes the
			// page call LoadPostData on every postback.
			this.Page.RegisterRequiresPostBack(this);

			// Before each submit, the client component writes its state into the hidden field, so
			// the server sees the current value.
			string scr = "$find('" + this.ClientID + "').saveClientState();";
			// The key includes ClientID, so each instance on the page registers its own submit
			// statement.
			this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.ClientID+"_validate", scr);
		}

        /// <summary>
        /// Adds the shared stylesheet link to the page head only once, however many instances the
        /// page holds.
        /// </summary>
        private void RegisterInlineCustomProperties()
        {
            var themeStyleSheetLink = new HtmlLink();
            var styleSheetURL = Page.ClientScript.GetWebResourceUrl(GetType(), "IxvoTran.UI.WebForms.Resources.resourcesLib.IxvoTran.UI.WebForms.css");
            // A page without a server-side head counts as already having the link, so nothing is
            // added to it.
            var styleSheetExists = Page.Header == null || Page.Header.Controls.OfType<HtmlLink>().Where(l => l.Href == styleSheetURL).ToList().Count != 0;

            if (!styleSheetExists)
            {
                themeStyleSheetLink.Href = styleSheetURL;
                themeStyleSheetLink.Attributes.Add("type", "text/css");
                themeStyleSheetLink.Attributes.Add("rel", "stylesheet");

                Page.Header.Controls.Add(themeStyleSheetLink);
            }
        }

        /// <summary>
        /// Sets HTML and Clientside scripts.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"></see> 
        /// object that receives the control content.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The theme name and the control's own class are combined into one class attribute.
            string uiTheme = string.Format("{0} mf_masktextbox", Theme.ToString());

            Style labelStyle = new Style();
            labelStyle.Font.MergeWith(Font);

            // A label with any position other than None gets an outer span, which is closed at the
            // end of Render.
            if (!string.IsNullOrEmpty(Label))
            {
                if (LabelPosition != TabAlignment.None)
                {
                    labelStyle.AddAttributesToRender(writer);
                    writer.AddStyleAttribute("VERTICAL-ALIGN", "top");
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, uiTheme);

                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                }
            }

            if (!string.IsNullOrEmpty(Label))
            {
                if (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top)
                {
                    // The label's for attribute points at ClientID, which is the id of the outer
                    // div.
                    writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();

                    if (LabelPosition == TabAlignment.Top)
                        writer.Write("<br />");
                }
            }

            // In design mode there is no ScriptManager, so descriptor registration is skipped.
            if (!DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
                writer.AddStyleAttribute("DISPLAY", "inline-block");
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Class, uiTheme);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

            if (!string.IsNullOrEmpty(Label))
            {
                if (LabelPosition == TabAlignment.Left)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, "0");
            }

            if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Right)
                writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, "0");

            // This comes after the theme class was added to the same tag. Which class value
            // appears in the output depends on how HtmlTextWriter handles a repeated attribute.
            writer.AddAttribute("class", "mf_masktextbox_c");

            base.Render(writer);

            if (!string.IsNullOrEmpty(Label))
            {
                if ((LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom))
                {
                    if (LabelPosition == TabAlignment.Bottom)
                        writer.Write("<br />");

                    writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();
                }
            }

            if (!string.IsNullOrEmpty(Label))
            {
                if (LabelPosition != TabAlignment.None)
                    writer.RenderEndTag();
            }
        }

        /// <summary>
        /// Sets HTML and Designer content.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"></see> 
        /// object that receives the control content.</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                // The designer does not run OnPreRender, so the stylesheet link is written inline
                // here.
                if (Page != null)
                {
                    string url = Page.ClientScript.GetWebResourceUrl(GetType(),
                        "IxvoTran.UI.WebForms.Resources.resourcesLib.IxvoTran.UI.WebForms.css");
                    writer.Write
                        ("<link href=\"" + url +
                         "\" type=\"text/css\" rel=\"stylesheet\"/>");
                }
            }

            string output = "";

            // An empty value shows EmptyText if it is set, and otherwise the prompt-filled mask,
            // for example "__-__".
            if (string.IsNullOrEmpty(Value))
            {
                if (!string.IsNullOrEmpty(EmptyText))
                    output = EmptyText;
                else
                    output = DisplayMask;
            }
            else
                output = Text;


            Style style = new Style();
            style.Font.MergeWith(Font);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "readonly");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());

            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

            // The border widths are set to the control height.
            writer.AddStyleAttribute("BORDER-BOTTOM-WIDTH", Height.ToString());
            writer.AddStyleAttribute("BORDER-TOP-WIDTH", Height.ToString());
            
            style.AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.WriteEncodedText(output);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "input");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "txt");

            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

            style.AddAttributesToRender(writer);

            // In design mode the input gets no value attribute, so only the span shows the text.
            if (!DesignMode)
                writer.AddAttribute(HtmlTextWriterAttribute.Value, output);

            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        /// <summary>
        /// Gets or sets a value indicating the field to be bound to the control's Value property.
        /// </summary>
        [Description("The field from the data source to bind to the Text property of the control.")]
        [DefaultValue("")]
        public string DataValueField
        {
            get
            {
                if (ViewState["DataValueField"] == null)
                    return string.Empty;

                return (string)ViewState["DataValueField"];
            }
            set
            {
                this.ViewState["DataValueField"] = value;
                if (Initialized)
                    this.OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the bound data item.
        /// </summary>
        [Description("The data item bound to the control.")]
        [DefaultValue(null)]
        public object DataItem
        {
            get { return dataItem; }
            internal set { dataItem = value; }
        }

        /// <summary>
        /// Performs the actual data binding for the component.
        /// </summary>
        protected override void PerformSelect()
        {
            if (!this.IsBoundUsingDataSourceID)
                this.OnDataBinding(EventArgs.Empty);

            this.GetData().Select(base.CreateDataSourceSelectArguments(), delegate(IEnumerable data)
            {
                if (this.IsBoundUsingDataSourceID)
                    this.OnDataBinding(EventArgs.Empty);

                this.PerformDataBinding(data);
            });
            this.RequiresDataBinding = false;
            this.MarkAsDataBound();
            this.OnDataBound(EventArgs.Empty);
        }

        /// <summary>
        /// Binds only the first item of the data. Later items are ignored.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable retrievedData)
        {
            base.PerformDataBinding(retrievedData);
            if (retrievedData != null)
            {
                IEnumerator dataEnumerator = retrievedData.GetEnumerator();
                // Empty data leaves DataItem null and, outside the designer, the bound value null.
                bool ok = dataEnumerator.MoveNext();
                string theValue = null;

                this.DataItem = ok ? dataEnumerator.Current : null;
                if (this.DesignMode)
                {
                    // In the designer a resource string stands in for the data, so no data source
                    // is needed.
                    theValue = Properties.WebResources.Location;
                }
                else if (ok)
                {
                    if (!string.IsNullOrEmpty(this.DataValueField))
                    {
                        // The Value property is specified explicitly and may refer to a subproperty.
                        theValue = DataBinder.GetPropertyValue(dataEnumerator.Current, this.DataValueField, null);
                    }
                    else
                    {
                        // If there's no initial value specified, use the first public property of the object.
                        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(dataEnumerator.Current);
                        // Without DataValueField, the first property reported by TypeDescriptor is
                        // used. A null value leaves theValue null.
                        if (properties.Count >= 1)
                        {
                            if (properties[0].GetValue(dataEnumerator.Current) != null)
                                theValue = properties[0].GetValue(dataEnumerator.Current).ToString();
                        }
                    }
                }

                // The Value setter checks the bound text against Mask and throws if it does not
                // match.
                this.Value = theValue;
            }
        }

        /// <summary>
        /// Returns a collection of ScriptDescriptor objects that represent ECMAScript (JavaScript) 
        /// client components.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor(
                "IxvoTran.UI.WebForms.Web.MaskTextBox", ClientID);

            var s = new System.Web.Script.Serialization.JavaScriptSerializer();

            // Handler names are sent only when set, so the client keeps its defaults for the rest.
            if (!string.IsNullOrEmpty(ValidateScript))
                descriptor.AddEvent("validate", ValidateScript);

            if (!string.IsNullOrEmpty(ValueInvalidScript))
                descriptor.AddEvent("valueInvalid", ValueInvalidScript);

            if (!string.IsNullOrEmpty(ValidationStateChangedScript))
                descriptor.AddEvent("validationStateChanged", ValidationStateChangedScript);

            if (!string.IsNullOrEmpty(ValueChangingScript))
                descriptor.AddEvent("valueChanging", ValueChangingScript);

            if (!string.IsNullOrEmpty(ValueChangedScript))
                descriptor.AddEvent("valueChanged", ValueChangedScript);

            if (!string.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("load", ControlLoadedScript);

            descriptor.AddProperty("enabled", Enabled);
            descriptor.AddProperty("autoPostBack", AutoPostBack);
            descriptor.AddProperty("allowEmptyInput", AllowEmptyInput);
            descriptor.AddProperty("submitOnEnter", SubmitOnEnter);
            // DisplayValue is sent instead of Value, so a short value reaches the client already
            // spread into its positions, with prompt characters in the gaps.
            descriptor.AddProperty("value", DisplayValue);
            descriptor.AddProperty("emptyText", EmptyText);
            // Backslashes are removed, so the client gets the mask without escape marks.
            descriptor.AddProperty("mask", Mask.Replace("\\", ""));
            // The client receives the mask variant chosen the last time Value was set, or the full
            // Mask if none was chosen.
            descriptor.AddProperty("displayMask", DisplayMaskVariations);
            descriptor.AddProperty("maskVariations", MaskVariations);
            descriptor.AddProperty("promptChar", PromptChar);

            return new ScriptDescriptor[] { descriptor };
        }
	
        /// <summary>
        /// Returns a collection of ScriptReference objects that define client script libraries that 
        /// the control requires.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            // These script references are resolved from the embedded resources of this assembly.
            return new List<ScriptReference>()
            {
                new ScriptReference("IxvoTran.UI.WebForms.Resources.MaskTextBox.js", this.GetType().Assembly.FullName),
                new ScriptReference("Resources.KeyboardTable.js", this.GetType().Assembly.FullName),
                new ScriptReference("Resources.Keyboard.js", this.GetType().Assembly.FullName),
                new ScriptReference("Resources.KeyboardFallback.js", this.GetType().Assembly.FullName),
                new ScriptReference("Resources.Toolkit.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.resourcesLib.helper.Canvas.js", this.GetType().Assembly.FullName),
				new ScriptReference("Resources.MaskedEdit.js", this.GetType().Assembly.FullName)
            };
        }

        /// <summary>
        /// Loads the control state from the JSON string posted in a hidden INPUT element.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection values)
        {
            bool dataChanged = false;
            string state = values[HiddenFieldName];

            // A missing or empty field leaves every property as it was and reports no change.
            if (!string.IsNullOrEmpty(state))
            {
                var d = new System.Web.Script.Serialization.JavaScriptSerializer();
                var parsed = d.Deserialize<Dictionary<string, object>>(state);

                // The posted state must contain all four flags as booleans. A missing key or a
                // different type throws.
                Enabled = Enabled && (bool)parsed["enabled"];
                AutoPostBack = (bool)parsed["autoPostBack"];
                AllowEmptyInput = (bool)parsed["allowEmptyInput"];
                SubmitOnEnter = (bool)parsed["submitOnEnter"];
                if (!Enabled)
                    return dataChanged;
                // The old value is captured before Value is replaced, so the ValueChanged event
                // can carry both.
                oldValue = Value;

                // The posted value still goes through the Value setter, so a value that does not
                // match the mask throws here.
                if (parsed["value"] == null)
                    Value = null;
                else
                    Value = parsed["value"].ToString();

                if (oldValue != Value)
                    dataChanged = true;
            }

			return dataChanged;
        }

        /// <summary>
        /// Raises a ValueChanged event if the current Value is different from the old one.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            // Carries the value from before the postback and the new one. Both are set in
            // LoadPostData.
            OnValueChanged(new ValueChangedEventArgs<string>(oldValue, Value));
        }

        // The names of the component's element, its format attribute and its properties element.
        const string componentElementName = "MaskTextBox";
        const string componentFormatAttributeName = "format";
        const string MaskTextBoxElementName = "Properties";

        /// <summary>
        /// Saves the component as an XML document to the specified file.
        /// </summary>
        /// <param name="fileName">The document file name.</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            XmlDocument document = new XmlDocument();
            SaveToXml(document, includeUnalteredProperties);
            document.Save(fileName);
        }

        /// <summary>
        /// Saves the component as an XML document.
        /// </summary>
        /// <param name="document">The document to write to.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // The latest format number is written into the element so loading can read the
            // matching layout.
            int format = XmlPersistContext.LatestFormat;

            XmlElement root = document.CreateElement(componentElementName);
            root.SetAttribute(componentFormatAttributeName, format.ToString());
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(root);
            else
                document.AppendChild(root);
            XmlPersistContext context = new XmlPersistContext(this, document, format);

            context.IncludeUnalteredProperties = includeUnalteredProperties;
            WriteXmlProperties(MaskTextBoxElementName, root, context);
        }

        /// <summary>
        /// Loads the component from an XML document from specified file.
        /// </summary>
        /// <param name="fileName">The name of the document file to load the component from.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            LoadFromXml(document, loadProperties);
        }

        /// <summary>
        /// Loads the component from an XML document.
        /// </summary>
        /// <param name="document">The document to load the component from.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            XmlElement root;
            if (document.DocumentElement.Name == componentElementName)
                root = document[componentElementName];
            else
                root = (XmlElement)document.DocumentElement[componentElementName];
            // The format attribute must hold an integer. A missing attribute makes int.Parse throw
            // before BeginLoad is raised.
            int format = int.Parse(root.GetAttribute(componentFormatAttributeName));
            XmlPersistContext context = new XmlPersistContext(this, document, format);

            try
            {
                // BeginLoad and EndLoad always come as a pair once loading starts, because EndLoad
                // runs in finally even when reading throws.
                OnBeginLoad(EventArgs.Empty);

                if (loadProperties)
                    ReadXmlProperties(MaskTextBoxElementName, root, context);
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


        #region Serializer Methods

        /// <summary>
        /// When saveAll is false, a property is written only if it differs from the default that
        /// ReadXmlProperties falls back to. Changing a default in one method requires the same
        /// change in the other.
        /// </summary>
        internal void WriteXmlProperties(string elementName, XmlElement root, XmlPersistContext context)
        {
            XmlElement maskTextBoxNode = context.AddChildElement(elementName, root, "");

            bool saveAll = context.IncludeUnalteredProperties;

            if (saveAll || Theme != ThemeType.Standard)
                context.WriteEnum(Theme, "Theme", maskTextBoxNode);
            if (saveAll || Width != System.Web.UI.WebControls.Unit.Pixel(154))
                context.WriteUnit(Width, "Width", maskTextBoxNode);
            if (saveAll || Height != System.Web.UI.WebControls.Unit.Pixel(22))
                context.WriteUnit(Height, "Height", maskTextBoxNode);
            if (saveAll || !String.IsNullOrEmpty(CssClass))
                context.WriteString(CssClass, "CssClass", maskTextBoxNode);
            if (saveAll || AutoPostBack)
                context.WriteBool(AutoPostBack, "AutoPostBack", maskTextBoxNode);
            if (saveAll || !AllowEmptyInput)
                context.WriteBool(AllowEmptyInput, "AllowEmptyInput", maskTextBoxNode);
            if (saveAll || !string.IsNullOrEmpty(DataValueField))
                context.WriteString(DataValueField, "DataValueField", maskTextBoxNode);
            if (saveAll || !String.IsNullOrEmpty(Label))
                context.WriteString(Label, "Label", maskTextBoxNode);
            if (saveAll || LabelPosition != TabAlignment.Left)
                context.WriteEnum(LabelPosition, "LabelPosition", maskTextBoxNode);
            // This is equivalent to saveAll || !SubmitOnEnter.
            if (!saveAll && SubmitOnEnter != true || saveAll)
                context.WriteBool(SubmitOnEnter, "SubmitOnEnter", maskTextBoxNode);
            if (saveAll || TextAlignment != TextAlignment.Left)
                context.WriteEnum(TextAlignment, "TextAlignment", maskTextBoxNode);
            if (saveAll || !String.IsNullOrEmpty(EmptyText))
                context.WriteString(EmptyText, "EmptyText", maskTextBoxNode);
            if (!saveAll && !String.IsNullOrEmpty(Mask) || saveAll)
                context.WriteString(Mask, "Mask", maskTextBoxNode);
            if (saveAll || PromptChar != '_')
                context.WriteChar(PromptChar, "PromptChar", maskTextBoxNode);
            if (!saveAll && !String.IsNullOrEmpty(Value) || saveAll)
                context.WriteString(Value, "Value", maskTextBoxNode);
        }

        /// <summary>
        /// Every property that is missing from the element is reset to its default, so loading
        /// replaces all saved settings, not just the ones present.
        /// </summary>
        internal void ReadXmlProperties(string elementName, XmlElement root, XmlPersistContext context)
        {
            XmlElement node = root.SelectSingleNode(elementName) as XmlElement;
            // A document without the control's element fails here before any property changes.
            if (node == null)
                throw new FileLoadException("Failed to select MaskTextBox element");

            Theme = (ThemeType)context.ReadEnum("Theme", node, ThemeType.Standard);
            Width = context.ReadUnit("Width", node, System.Web.UI.WebControls.Unit.Pixel(154));
            Height = context.ReadUnit("Height", node, System.Web.UI.WebControls.Unit.Pixel(22));
            CssClass = context.ReadString("CssClass", node, "");
            AutoPostBack = context.ReadBool("AutoPostBack", node, false);
            AllowEmptyInput = context.ReadBool("AllowEmptyInput", node, true);
            DataValueField = context.ReadString("DataValueField", node, "");
            Label = context.ReadString("Label", node, "");
            LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", node, TabAlignment.Left);
            SubmitOnEnter = context.ReadBool("SubmitOnEnter", node, true);
            TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", node, TextAlignment.Left);
            EmptyText = context.ReadString("EmptyText", node, "");
            // Mask is assigned before Value. Value is cleared first, so the Mask setter does not
            // check the new mask against the value from before the load.
            Value = "";
            Mask = context.ReadString("Mask", node, "");
            PromptChar = context.ReadChar("PromptChar", node, '_');
            Value = context.ReadString("Value", node, "");
        }

        #endregion

        #region IStateManager

        /// <summary>
        /// These members forward to the ViewState bag, which holds every persisted property of this
        /// control.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return ((IStateManager)ViewState).IsTrackingViewState;
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                ((IStateManager)ViewState).LoadViewState(savedState);
            }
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

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the control will post back when its content changes.
        /// </summary>
		[Category("Behavior")]
        [DefaultValue(false)]
		[Description("Indicates whether the control will post back to the server when the value has changed.")]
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
		/// Gets or sets the width of the control.
		/// </summary>
        [DefaultValue(typeof(Unit), "154px")]
        [Description("The width of the control.")]
        public override Unit Width
		{
			// The getters return the default until the property is set, which matches the
			// DefaultValue attributes.
			get
			{
				if (ViewState["Width"] == null)
					return Unit.Pixel(154);
				return (Unit)ViewState["Width"];
			}
			set
			{
				ViewState["Width"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control.
		/// </summary>
        [DefaultValue(typeof(Unit), "22px")]
        [Description("The height of the control.")]
        public override Unit Height
		{
			get
			{
				if (ViewState["Height"] == null)
					return Unit.Pixel(22);
				return (Unit)ViewState["Height"];
			}
			set
			{
				ViewState["Height"] = value;
			}
		}

        /// <summary>
        /// Gets or sets the text of the control. This is the same as the Value property.
        /// </summary>
        [Description("The display text of the control.")]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return Value;
            }

            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the control's input mask. 
        /// <para>
        /// The character at a position is represented by an underscore (_), or is dependent on the input mask:
        /// -'9': any number from 0 to 9 or a white space, one character
        /// -'0': any number from 0 to 9, one digit
        /// -'?': any character, one character
        /// -'\': the next character of the mask must be matched literally
        /// </para>
        /// </summary>
        [Description("The input mask of the control.")]
        [DefaultValue("")]
        public string Mask
        {
            get
            {
                if (ViewState["Mask"] == null)
                    return string.Empty;

                return (string)ViewState["Mask"];
            }

            // A new mask is rejected when the current Value does not match it. To change both,
            // clear Value or set a matching mask first.
            set
            {
                // mask cannot be set if the value does not match it
                if (!MatchMask(Value, value))
                    throw new ArgumentException(string.Format("Mismatched Value and Mask {0} {1}", Value, value), "Mask");

                ViewState["Mask"] = value;
            }
        }

        /// <summary>
        /// The Mask with each unescaped placeholder ('9', 'L', 'l', '0', 'a') replaced by
        /// PromptChar and with backslashes dropped. For example, "00\-99" gives "__-__".
        /// </summary>
        private string MaskVariations
        {
            get
            {
                string result = "";
                bool digit = false;

                var mask = Mask;

                for (int i = 0; i < mask.Length; i++)
                {
                    char letter = mask[i];

                    // A backslash sets the flag, so the next character is copied as it is even if
                    // it is a placeholder.
                    if ("\\".IndexOf(letter) > -1)
                        digit = true;
                    else if ("9Ll0a".IndexOf(letter) > -1 && !digit)
                        result += PromptChar.ToString();
                    else
                    {
                        result += letter.ToString();
                        digit = false;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The same conversion as MaskVariations, applied to the mask variant chosen for the
        /// current value.
        /// </summary>
        private string DisplayMask
        {
            get
            {
                string result = "";
                bool digit = false;

                var mask = DisplayMaskVariations;

                for (int i = 0; i < mask.Length; i++)
                {
                    char letter = mask[i];

                    if ("\\".IndexOf(letter) > -1)
                        digit = true;
                    else if ("9Ll0a".IndexOf(letter) > -1 && !digit)
                        result += PromptChar.ToString();
                    else
                    {
                        result += letter.ToString();
                        digit = false;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Spreads Value over the template recorded by the last display-mask match. Prompt
        /// positions stay as prompts, and the other positions take value characters in order. For
        /// example, template "0_" with Value "5" gives "5_".
        /// </summary>
        private string DisplayValue
        {
            get
            {
                string result = "";

                // With no recorded template, for example when Value matched the full mask, the
                // value is returned as it is.
                if (string.IsNullOrEmpty(propertyValueField))
                    return Value;

                int valueIndex = 0;
                var @field = propertyValueField; 

                foreach (var ch in @field)
                {
                    if (ch == PromptChar)
                        result += ch.ToString();
                    else
                    {
                        // Value characters beyond the template's length are dropped. Template
                        // positions beyond the value's length are left out.
                        if (valueIndex < Value.Length)
                            result += Value[valueIndex].ToString();

                        valueIndex++;
                    }
                }

                return result;
            }
        }


        /// <summary>
        /// The mask variant that the last accepted Value matched, or the full Mask when none has
        /// been recorded.
        /// </summary>
        private string DisplayMaskVariations
        {
            get
            {
                if (string.IsNullOrEmpty(propertyValueMask))
                    return Mask;

                return propertyValueMask;
            }
        }

        /// <summary>
        /// Gets or sets the prompt symbol. The default is _.
        /// </summary>
        [DefaultValue('_')]
        [Description("The character used for a blank position in the control's input.")]
        public char PromptChar
        {
            get
            {
                if (ViewState["PromptChar"] == null)
                    return '_';

                return (char)ViewState["PromptChar"];
            }

            set
            {
                ViewState["PromptChar"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the control's validated value.
        /// </summary>
        [DefaultValue("")]
        [Description("The value of the control.")]
        public string Value
        {
            get
            {
                if (ViewState["Value"] == null)
                    return "";

                return (string)ViewState["Value"];
            }

            // Value is checked against the mask and all its shortened variants, and the first one
            // that matches is recorded for display. A mismatch throws and leaves the stored value
            // unchanged.
            set
            {
                if (!MatchMask(value, Mask, true))
                    throw new ArgumentException(string.Format("Mismatched Value and Mask {0} {1}", value, Mask), "Value");

                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the text to show, when control's value is empty.
        /// </summary>
        [Description("The text to be displayed when the control's value is not set.")]
        [DefaultValue("")]
        public string EmptyText
        {
            get
            {
                if (ViewState["EmptyText"] == null)
                    return "";

                return (string)ViewState["EmptyText"];
            }

            set
            {
                ViewState["EmptyText"] = value;
            }
        }

        #region Label

        /// <summary>
        /// Gets or sets text of the label associated with the control.
        /// The label of the control.
        /// </summary>
        [Description("The caption of the control.")]
        [DefaultValue("")]
        [Category("Appearance")]
        public string Label
        {
            get
            {
                if (ViewState["Label"] == null)
                    return "";

                return (string)ViewState["Label"];
            }

            set
            {
                ViewState["Label"] = value;
            }
        }

        /// <summary>
        /// Gets or sets horizontal alignment of the label associated with the control.
        /// </summary>
        [Category("Appearance")]
        [Description("The caption alignment.")]
        [DefaultValue(TabAlignment.Left)]
        public TabAlignment LabelPosition
        {
            get
            {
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

        /// <summary>
        /// Gets or sets a value indicating the control theme to be used.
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

            // Inherit is stored as Standard and clears the themed flag. Any other theme is stored
            // and sets the flag, which IsThemed reports.
            set
            {
                if (value == ThemeType.Inherit)
                {
                    ViewState["Theme"] = ThemeType.Standard;
                    themed = false;
                }
                else
                {
                    ViewState["Theme"] = value; themed = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(IxvoTran.UI.WebForms.TextAlignment.Left)]
        [Description("The alignment of the text inside the control.")]
        public TextAlignment TextAlignment
        {
            get
            {
                if (ViewState["TextAlignment"] == null)
                    return IxvoTran.UI.WebForms.TextAlignment.Left;

                return (TextAlignment)ViewState["TextAlignment"];
            }

            set
            {
                ViewState["TextAlignment"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the control should submit on pressing Enter key.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicating whether the control will submit the form on pressing the Enter key.")]
        public bool SubmitOnEnter
        {
            get
            {
                if (ViewState["SubmitOnEnter"] == null)
                    return true;

                return (bool)ViewState["SubmitOnEnter"];
            }

            set
            {
                ViewState["SubmitOnEnter"] = value;
            }
        }

        /// <summary>
        /// A Boolean value indicating whether the control is validated for empty value or not. 
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("true if empty input will be considered valid, otherwise false.")]
        public bool AllowEmptyInput
        {
            get
            {
                if (ViewState["AllowEmptyInput"] == null)
                    return true;

                return (bool)ViewState["AllowEmptyInput"];
            }

            set
            {
                ViewState["AllowEmptyInput"] = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the theme applied to the control.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility
        (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public bool IsThemed
        {
            get { return themed; }
        }

        /// <summary>
        /// Gets or sets the control's license key. 
        /// </summary>
        [DefaultValue("")]
        [Description("The license key of the control.")]
        public string LicenseKey
        {
            get
            {
                return licenseKey;
            }
            // Setting the same key again does not register it a second time.
            set
            {
                if (licenseKey == value)
                    return;

                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        internal bool IsLicenseValid
        {
            get
            {
                // The assembly must carry the release-date attribute, because attrs[0] is read
                // without a check.
                object[] attrs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(IxvoTran.Licensing.ReleaseDateAttribute), false);
                IxvoTran.Licensing.ReleaseDateAttribute attr = (IxvoTran.Licensing.ReleaseDateAttribute)attrs[0];

                return IxvoTran.Licensing.LicenseManager.CheckLicense(attr.ToDateTime(), new string[] { "MFWebDesigntime", "LICENSE_PRODUCT_ID" }) == IxvoTran.Licensing.KeyValidity.Valid;
            }
        }

        /// <summary>
        /// The name of the hidden field that holds the client state. OnPreRender and LoadPostData
        /// must use the same name.
        /// </summary>
        internal string HiddenFieldName
        {
            get
            {
                return "_isc_" + this.ClientID + "_clientState";
            }
        }

        /// <summary>
        /// Gets the HTML tag that represents the control.
        /// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
                // The control renders as a div. Render and RenderContents write the span and the
                // input inside it.
                return HtmlTextWriterTag.Div;
			}
		}

        /// <summary>
        /// Gets or sets a ClientScriptMode value indicating whether the component's client 
        /// script files will be included on the client.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            get{ return ClientManager.ClientScriptMode; }
            set{ ClientManager.ClientScriptMode = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the
        /// control's value is about to be changed.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the value is about to be changed.")]
        [DefaultValue("")]
        public string ValueChangingScript
        {
            get { return propertyValueChanging; }
            set { propertyValueChanging = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the
        /// control's value changes.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the value changes.")]
        [DefaultValue("")]
        public string ValueChangedScript
        {
            get { return propertyValueChanged; }
            set { propertyValueChanged = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked when the control
        /// is loaded.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when the control is loaded.")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            get { return propertyControlLoaded; }
            set { propertyControlLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the
        /// control's value is validating.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the control's value is validating.")]
        [DefaultValue("")]
        public string ValidateScript
        {
            get { return propertyValidate; }
            set { propertyValidate = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the
        /// control's value is invalid.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the control's value is invalid.")]
        [DefaultValue("")]
        public string ValueInvalidScript
        {
            get { return propertyValueInvalid; }
            set { propertyValueInvalid = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the
        /// validation state of the control changes.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the validation state of the control changes.")]
        [DefaultValue("")]
        public string ValidationStateChangedScript
        {
            get { return propertyValidationStateChanged; }
            set { propertyValidationStateChanged = value; }
        }

        #endregion

        #region Events
        /// <summary>
        /// Occurs when the value changes.
        /// </summary>
        [Description("Raised when the value changes.")]
        [Category("Misc")]
        public event EventHandler<ValueChangedEventArgs<string>> ValueChanged
        {
            add
            {
                eventValueChanged += value;
            }
            remove
            {
                eventValueChanged -= value;
            }
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">An object containing event data.</param>
        protected virtual void OnValueChanged(ValueChangedEventArgs<string> e)
        {
            if (eventValueChanged != null)
                eventValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when the component begins loading state from an XML document.
        /// </summary>
        [Description("Raised when the component starts loading data from a file or memory stream.")]
        [Category("Misc")]
        public event EventHandler BeginLoad
        {
            add
            {
                eventBeginLoad += value;
            }
            remove
            {
                eventBeginLoad -= value;
            }
        }

        /// <summary>
        /// Raises the BeginLoad event.
        /// </summary>
        /// <param name="e">An object containing event data.</param>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (eventBeginLoad != null)
                eventBeginLoad(this, e);
        }

        /// <summary>
        /// Occurs when the component ends loading its state from an XML document.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad
        {
            add
            {
                eventEndLoad += value;
            }
            remove
            {
                eventEndLoad -= value;
            }
        }

        /// <summary>
        /// Raises the EndLoad event.
        /// </summary>
        /// <param name="e">An object containing event data.</param>
        protected virtual void OnEndLoad(EventArgs e)
        {
            if (eventEndLoad != null)
                eventEndLoad(this, e);
        }

        #endregion
    }
}
