using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections.Specialized;
using System.Linq;
using System.Drawing;
using System.Security;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using IxvoTran.UI.WebForms.Design;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a password entry control.
	/// </summary>
	[Designer(typeof(BaseDesigner))]
	[ValidationProperty("Value")]
	public class PasswordBox : System.Web.UI.WebControls.DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
	{
		private object dataItem;
		private ScriptManager sm;
		private string oldValue;
		internal string HiddenFieldName => "hiddenStateInformationFor" + ClientID;

		private string valueChangingScript = String.Empty;
		private string valueChangedScript = String.Empty;
		private string controlLoadedScript = String.Empty;
		private string validateScript = String.Empty;
		private string valueInvalidScript = String.Empty;
		private string validationStateChangedScript = String.Empty;
		private string licenseKey = string.Empty;
        private bool themeSet = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordBox" /> class.
		/// </summary>
		public PasswordBox() : base()
		{
		}

		/// <summary>
		/// Raises the PreRender enevt.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
            // Client scripts must be on the page before the ScriptManager registration below
            // references them.
            new ClientManager().AddScriptsToPage(Page);

			// A ScriptManager on the page is required. Without one the control cannot register its
			// client scripts, so it throws here rather than rendering a control that does nothing.
			sm = ScriptManager.GetCurrent(Page);
			if (sm == null)
				throw new HttpException(GloballyManagedResources.ScriptManagerNotFound);
			// This registration must happen in PreRender. Render later calls
			// RegisterScriptDescriptors, which works only for controls registered here.
			sm.RegisterScriptControl(this);

            EmbedCssResources();
			base.OnPreRender(e);

			// The hidden field starts empty. Its contents are later read back in LoadPostData as a
			// JSON object, and an empty value there means no change.
			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");

			// The posted form has no field named after this control's UniqueID. Without this call
			// LoadPostData would never run on postback.
			Page.RegisterRequiresPostBack(this);

			// The typeof guard lets the form still submit when the client object for this ClientID
			// was never created.
			string validationScript = "if(typeof(" + ClientID + ") != 'undefined')" + ClientID + ".postFormAction();";
			// The key includes ClientID, so each instance adds its own submit statement once,
			// however often PreRender runs.
			Page.ClientScript.RegisterOnSubmitStatement(GetType(), ClientID + "postback", validationScript);
		}

        /// <summary>
        /// Inserts a link element in the page header that references the embedded CSS resource.
        /// </summary>
        private void EmbedCssResources()
        {
            // The stylesheet URL doubles as the identity of the link. Several PasswordBoxes on one
            // page share a single link element.
            string script = Page.ClientScript.GetWebResourceUrl(GetType(), "IxvoTran.UI.WebForms.Resources.PasswordBox.css");

            HtmlLink link = new HtmlLink();
            // A link is added only when none with the same href already exists in the header.
            if (Page.Header != null && Page.Header.Controls
                .OfType<HtmlLink>()
                .Where(c => c.Href == script).ToList().Count == 0)
            {
                link.Href = script;
                link.Attributes.Add("rel", "stylesheet");
                link.Attributes.Add("type", "text/css");

                Page.Header.Controls.Add(link);
            }
        }

		/// <summary>
		/// Outputs server control content to a provided <see cref="T:System.Web.UI.HtmlTextWriter" />
		/// object and stores tracing information about the control if tracing is enabled.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter" /> object that
		/// receives the control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Example: with Theme set to Standard and ShowButton true, this yields "mfPasswordBox
			// mfPasswordBoxError mfPasswordBoxStandardTheme mfPasswordBoxShowButton". With
			// ShowButton false, the last class is empty.
			string themeCss = string.Format(
				"mfPasswordBox mfPasswordBoxError mfPasswordBox{0}Theme {1}",
				Theme.ToString(), 
				ShowButton ? "mfPasswordBoxShowButton" : "");

			Style s = new Style();
			s.Font.MergeWith(Font);

			// An outer span wraps the label and the control only when a label will be shown. The
			// end tag further down uses the same two conditions, so the begin and end tags stay
			// paired.
			if (!String.IsNullOrEmpty(Label))
			{
				if (LabelPosition != TabAlignment.None)
				{
					s.AddAttributesToRender(writer);
					writer.AddStyleAttribute("display", "block");
					writer.AddAttribute(HtmlTextWriterAttribute.Class, themeCss);
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
				}
			}

			if (!String.IsNullOrEmpty(Label))
			{
				// Left and Top labels are written before the control and Right and Bottom labels
				// after it. With None, no label is written even when the text is set.
				if (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
					writer.RenderBeginTag(HtmlTextWriterTag.Label);
					writer.Write(Label);
					writer.RenderEndTag();
					if (LabelPosition == TabAlignment.Top)
						writer.Write("<br />");
				}
			}

			// In design mode an extra root span is opened. It is closed at the very end of Render.
			if (DesignMode)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, themeCss);
				writer.AddStyleAttribute("display", "block");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}

			// This style and the attributes added below, up to base.Render, go onto the outer Div
			// produced by TagKey. Nothing in this class clears the hidden visibility.
			writer.AddStyleAttribute("visibility", "hidden");

			// sm is assigned only in OnPreRender, so descriptors are registered only outside
			// design mode.
			if (!DesignMode)
				sm.RegisterScriptDescriptors(this);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, themeCss);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			writer.AddStyleAttribute("vertical-align", "top");

			// The 3px margin separates the control from a label on its left or right side.
			if (!String.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Left)
				writer.AddStyleAttribute("margin-left", "3px");

			if (!String.IsNullOrEmpty(Label))
				if (LabelPosition == TabAlignment.Right)
					writer.AddStyleAttribute("margin-right", "3px");

			// Rendered with aria-disabled set to true whatever the Enabled value is.
			writer.AddAttribute("aria-disabled", "true");
			base.Render(writer);

			if (!String.IsNullOrEmpty(Label))
			{
				if (LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom)
				{
					if (LabelPosition == TabAlignment.Bottom)
						writer.Write("<br />");
    
					writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
					writer.RenderBeginTag(HtmlTextWriterTag.Label);
					writer.Write(Label);
					writer.RenderEndTag();
				}
			}

			if (!String.IsNullOrEmpty(Label))
				if (LabelPosition != TabAlignment.None)
					writer.RenderEndTag();

			if (DesignMode)
				writer.RenderEndTag(); // #root
		}

		/// <summary>
		/// Renders the PasswordBox contents.
		/// </summary>
		/// <param name="writer">The writer that receives the rendered content.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (DesignMode)
			{
				if (Page != null)
				{
					string script = Page.ClientScript.GetWebResourceUrl(GetType(), "IxvoTran.UI.WebForms.Resources.PasswordBox.css");
					writer.Write("<style id=\"" + script + "_style\" type=\"text/css\">\r\n"
						+ ".mfPasswordBox.mfPasswordBoxError div input { background-color: rgba(255, 0, 0, 0.5); }\r\n"
						+ "</style>");
				}
			}

			// Example: the Value "abc" with the default mask gives "●●●". The displayed text keeps
			// the length of the value but never its characters.
			string textContent = "";
			if (String.IsNullOrEmpty(Value))
				textContent = EmptyText;
			else
				textContent = new String(MaskChar, Value.Length);

			// The font is merged onto both the contents span and the input, so both share the
			// control's font.
			Style p = new Style();
			p.Font.MergeWith(Font);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mfPasswordBoxContents");
			writer.AddStyleAttribute("text-align", TextAlignment.ToString().ToLowerInvariant());

			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute("background-color", ColorTranslator.ToHtml(BackColor));
			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute("color", ColorTranslator.ToHtml(ForeColor));

			writer.AddStyleAttribute("width", Width.ToString());
			writer.AddStyleAttribute("height", Height.ToString());

			p.AddAttributesToRender(writer);

			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.Write(textContent);
			writer.RenderEndTag(); // contents

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mfPasswordBoxInput");
			writer.AddStyleAttribute("text-align", TextAlignment.ToString().ToLowerInvariant());
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "password");

			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute("background-color", ColorTranslator.ToHtml(BackColor));
			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute("color", ColorTranslator.ToHtml(ForeColor));

			// A MaxLength of 0 means no limit, and then no maxlength attribute is written.
			if (MaxLength != 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, MaxLength.ToString());

			p.AddAttributesToRender(writer);

			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag(); // input

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mfPasswordBoxButton");
			writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:;");

			// Only the designer gets an inline theme image for the button, taken from an embedded
			// resource named after the theme.
			if (DesignMode)
			{
				string url = string.Format("IxvoTran.UI.WebForms.Resources.{0}.png", Theme.ToString());
				writer.AddStyleAttribute("background-image", Page.ClientScript.GetWebResourceUrl(GetType(), url));
			}

			writer.AddAttribute("aria-disabled", "true");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Indicates whether the control will post back to the server when the value has changed.
		/// </summary>
		[Category("Behavior")]
		[Description("indicating whether the control will post back to the server when the value has changed.")]
		[DefaultValue(false)]
		public bool AutoPostBack
		{
			get {return (bool)(ViewState["autoPostBack"] ?? false); }
			set { ViewState["autoPostBack"] = value;}
		}

		/// <summary>
		/// Gets or sets the width of the control.
		/// </summary>
		[Description("The width of the control.")]
		[DefaultValue(typeof(Unit), "154px")]
		public override Unit Width
		{
			get
			{
				// The fallback values here must match the DefaultValue attributes and the defaults
				// used by WriteStateToXml and ReadStateFromXml. Otherwise a saved and reloaded
				// state will not round-trip to the same values.
				return (Unit)(ViewState["myWidth"] ?? new Unit(154, UnitType.Pixel));
			}
			set
			{
				ViewState["myWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control
		/// </summary>
		[Description("The height of the control.")]
		[DefaultValue(typeof(Unit), "22px")]
		public override Unit Height
		{
			get { return (Unit)(ViewState["myHeight"] ?? new Unit(22, UnitType.Pixel)); }
			set { ViewState["myHeight"] = value; }
		}

		/// <summary>
		/// Gets or sets the text of the control.
		/// </summary>
		[Description("The text of the control.")]
		[DefaultValue("")]
		public string Text
		{
			// Text is an alias of Value and shares the same view state entry.
			get { return Value; }
			set { Value = value; }
		}

		/// <summary>
		/// Gets or sets value of the control.
		/// </summary>
		[Description("The text of the control.")]
		[DefaultValue("")]
		public string Value
		{
			// The getter never returns null. A stored null reads back as an empty string.
			get { return (string)(ViewState["Value"] ?? String.Empty); }
			set { ViewState["Value"] = value; }
		}

		/// <summary>
		/// Gets or sets the text to be displayed when the value is not set.
		/// </summary>
		[Description("The text to be displayed when the control's value is not set.")]
		[DefaultValue("")]
		public string EmptyText
		{
			get { return (string)(ViewState["EmptyText"] ?? ""); }
			set { ViewState["EmptyText"] = value; }
		}

		/// <summary>
		/// Gets or sets the data field to bind to the Text property.
		/// </summary>
		[Description("The field from the data source to bind to the Text property of the control.")]
		[DefaultValue("")]
		public string DataValueField
		{
			get { return (string)(ViewState["dataValueField"] ?? string.Empty); }
			set
			{
				ViewState["dataValueField"] = value;
				// Changing the field after initialization notifies the data-bound base so that
				// data is bound again with the new field.
				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the data item that will be bound to this control.
		/// </summary>
		[Description("The data item bound to the control.")]
		[DefaultValue(null)]
		public object DataItem
		{
			get { return dataItem; }
			internal set { dataItem = value; }
		}

		/// <summary>
		/// Gets the caption of the control.
		/// </summary>
		[Description("The caption of the control.")]
		[DefaultValue("")]
		[Category("Appearance")]
		public string Label
		{
			get { return (string)(ViewState["Label"] ?? ""); }
			set { ViewState["Label"] = value; }
		}

		/// <summary>
		/// Gets or sets the position of the control caption.
		/// </summary>
		[Description("The caption alignment.")]
		[DefaultValue(TabAlignment.Left)]
		[Category("Appearance")]
		public TabAlignment LabelPosition
		{
			get { return (TabAlignment)(ViewState["LabelPosition"] ?? TabAlignment.Left); }
			set { ViewState["LabelPosition"] = value; }
		}

		/// <summary>
		/// Gets or sets a maximum number of characters that can be entered.
		/// </summary>
		[Description("The maximum number of characters that can be entered.")]
		[DefaultValue(0)]
		[Category("Behavior")]
		public int MaxLength
		{
			get { return (int)(ViewState["MaxLength"] ?? 0); }
			set { ViewState["MaxLength"] = value; }
		}

		/// <summary>
		/// Gets or sets the character for password masking.
		/// </summary>
		[Description("The character used to hide the control's input.")]
		[DefaultValue('●')]
		public char MaskChar
		{
			// The mask character is stored per control. The client receives it as a numeric
			// character code.
			get { return (char)(ViewState["MaskChar"] ?? '●'); }
			set { ViewState["MaskChar"] = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the password reveal button should be visible.
		/// </summary>
		[Description("true if password reveal button is visible, otherwise false.")]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool ShowButton
		{
			get { return (bool)(ViewState["ShowButton"] ?? false); }
			set { ViewState["ShowButton"] = value; }
		}

		/// <summary>
		/// Gets or sets the control theme.
		/// </summary>
		[Description("The theme applied to the control.")]
		[DefaultValue(ThemeType.Standard)]
		[Category("Appearance")]
		public ThemeType Theme
		{
			get { return (ThemeType)(ViewState["theme"] ?? ThemeType.Standard); }
            set
            {
                // Inherit is not stored as such. It falls back to Standard and marks the control
                // as not themed, so IsThemed returns false until a concrete theme is set.
                if (value == ThemeType.Inherit)
                {
                    ViewState["theme"] = ThemeType.Standard;
                    themeSet = false;
                }
                else
                {
                    ViewState["theme"] = value;
                    themeSet = true;
                }
            }
        }

		/// <summary>
		/// Gets or sets the alignment of the text inside the text area.
		/// </summary>
		[Description("The alignment of the text inside the control.")]
		[DefaultValue(TextAlignment.Left)]
		[Category("Appearance")]
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)(ViewState["TextAlignment"] ?? TextAlignment.Left); }
			set { ViewState["TextAlignment"] = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether pressing the Enter key should submit the form.
        /// </summary>
        [Description("Indicating whether the control will submit the form on pressing the Enter key.")]
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool SubmitOnEnter
        {
            get { return (bool)(ViewState["SubmitOnEnter"] ?? true); }
            set { ViewState["SubmitOnEnter"] = value; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether input is required for the value to be
		/// considered valid.
		/// </summary>
		[Description("true if empty input will be considered valid, otherwise false.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowEmptyInput
		{
			get { return (bool)(ViewState["AllowEmptyInput"] ?? true); }
			set { ViewState["AllowEmptyInput"] = value; }
		}

		/// <summary>
		/// Gets or sets the license key of the control.
		/// </summary>
		[DefaultValue("")]
		[Description("The license key of the control.")]
		public string LicenseKey
		{
			get { return licenseKey; }
			set
			{
				// Setting the same key again does not register it a second time.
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
				// The first ReleaseDateAttribute of the executing assembly is used. If none is
				// present, indexing attributes[0] throws.
				ReleaseDateAttribute[] attributes
					= (ReleaseDateAttribute[])Assembly.GetExecutingAssembly().GetCustomAttributes
					(typeof(ReleaseDateAttribute), false);
				return IxvoTran.Licensing.LicenseManager.CheckLicense(attributes[0].ToDateTime(), "OWFP", "uiweb") == KeyValidity.Valid;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the control was themed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get { return this.themeSet; }
		}

        /// <summary>
        /// Gets the HTML tag used as the control container.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include required scripts that have not been already embedded in the page.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // This forwards to ClientManager.ClientScriptMode, so the setting is not kept per
            // instance.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }



		/// <summary>
		/// Name of JavaScript function to call when value is changing.
		/// </summary>
		[Description("The name of a JavaScript function that should be invoked when the value is about to be changed.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ValueChangingScript
		{
			get { return valueChangingScript; }
			set { valueChangingScript = value; }
		}

		/// <summary>
		/// Name of JavaScript function to call when value has changed.
		/// </summary>
		[Description("The name of a JavaScript function that should be invoked when the value changes.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ValueChangedScript
		{
			get { return valueChangedScript; }
			set { valueChangedScript = value; }
		}

		/// <summary>
		/// Name of JavaScript function to call when control is loaded.
		/// </summary>
		[Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Name of JavaScript function to call when value is validating.
		/// </summary>
		[Description("The name of a JavaScript function that should be invoked when the control's value is validating.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ValidateScript
		{
			get { return validateScript; }
			set { validateScript = value; }
		}

		/// <summary>
		/// Name of JavaScript function to call when value is invalid.
		/// </summary>
		[Description("The name of a JavaScript function that should be invoked when the control's value is invalid.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ValueInvalidScript
		{
			get { return valueInvalidScript; }
			set { valueInvalidScript = value; }
		}

		/// <summary>
		/// Name of JavaScript function to call when validation state has changed.
		/// </summary>
		[Description("The name of a JavaScript function that should be invoked when the validation state of the control changes.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ValidationStateChangedScript
		{
			get { return validationStateChangedScript; }
			set { validationStateChangedScript = value; }
		}


		#region IScriptControl Members

		/// <summary>
		/// Creates the script descriptors
		/// </summary>
		/// <returns>The script descriptors</returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor(
				"IxvoTran.UI.WebForms.PasswordBox", this.ClientID);

			// Client handlers are attached only for event names that are set. Empty names are left
			// out of the descriptor.
			if (!String.IsNullOrEmpty(ValidateScript))
				descriptor.AddEvent("validate", ValidateScript);
			if (!String.IsNullOrEmpty(ValueInvalidScript))
				descriptor.AddEvent("valueInvalid", ValueInvalidScript);
			if (!String.IsNullOrEmpty(ValidationStateChangedScript))
				descriptor.AddEvent("validationStateChanged", ValidationStateChangedScript);
			 if (!String.IsNullOrEmpty(ValueChangingScript))
				descriptor.AddEvent("valueChanging", ValueChangingScript);
			if (!String.IsNullOrEmpty(ValueChangedScript))
                descriptor.AddEvent("valueChanged", ValueChangedScript);
			if (!String.IsNullOrEmpty(ControlLoadedScript))
				descriptor.AddEvent("controlLoaded", ControlLoadedScript);

			// These three flags go to the client and come back in the hidden field JSON, where
			// LoadPostData overwrites the server values.
			descriptor.AddProperty("isEnabled", Enabled);
            descriptor.AddProperty("autoPostBack", AutoPostBack);
			descriptor.AddProperty("allowEmptyInput", AllowEmptyInput);
            descriptor.AddProperty("submitOnEnter", SubmitOnEnter);

			if (Value != null)
				descriptor.AddProperty("value", Value);
			descriptor.AddProperty("emptyText", EmptyText);
			// Sent as an integer code rather than a one-character string.
			descriptor.AddProperty("maskChar", (int)MaskChar);
			descriptor.AddProperty("showPasswordButton", ShowButton);

			descriptor.AddProperty("theme", Theme.ToString());

			return new[] { descriptor };
		}

		/// <summary>
		/// Creates a collection of script references.
		/// </summary>
		/// <returns>The script references.</returns>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			List<ScriptReference> references = new List<ScriptReference>();

			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.BaseControl.js", GetType().Assembly.FullName));
			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.BaseTextComponent.js", GetType().Assembly.FullName));
			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.OwnerDrawnButton.js", GetType().Assembly.FullName));
			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.OwnerDrawnComponent.js", GetType().Assembly.FullName));
			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.SlotsGroup.js", GetType().Assembly.FullName));
			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.SlottedComponent.js", GetType().Assembly.FullName));
			references.Add(new ScriptReference("IxvoTran.UI.WebForms.Resources.ScrollableControl.js", GetType().Assembly.FullName));
			return references;
		}

		#endregion

		#region IPostBackDataHandler Members

		/// <summary>
		/// Loads the posted data.
		/// </summary>
		/// <param name="postDataKey">The post data key.</param>
		/// <param name="values">The values.</param>
		/// <returns>true if the value has changed, otherwise false.</returns>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values)
		{
			bool changed = false;

			// This reads the JSON written into the hidden field registered in OnPreRender.
			string data = values[HiddenFieldName];

			// When the control is disabled, posted data is ignored, the value is kept and no
			// change event follows.
			if (!IsEnabled)
				return false;

			if (!String.IsNullOrEmpty(data))
			{
				JavaScriptSerializer jsonParser = new JavaScriptSerializer();
				// The payload is expected to hold "autoPostBack", "allowEmptyInput",
				// "submitOnEnter" and "value". A missing key or a non-boolean flag makes the
				// lookups or casts below throw.
				var parsedData = jsonParser.Deserialize<Dictionary<string, object>>(data);
                this.AutoPostBack = (bool)parsedData["autoPostBack"];
				this.AllowEmptyInput = (bool)parsedData["allowEmptyInput"];
                this.SubmitOnEnter = (bool)parsedData["submitOnEnter"];
				// The previous value is kept for RaisePostDataChangedEvent, which reports both the
				// old and the new value.
				oldValue = Value;

				// A JSON null value becomes an empty string. It never becomes a null Value.
				if(parsedData["value"] == null)
					Value = "";
				else
					Value = parsedData["value"].ToString();

				// Returning true makes the page call RaisePostDataChangedEvent later, and that
				// raises ValueChanged.
				if (oldValue != Value)
					changed = true;

			}
			return changed;
		}
		
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			// oldValue is set only by LoadPostData. This method runs only after LoadPostData has
			// returned true.
			OnValueChanged(new ValueChangedEventArgs<string>(oldValue, Value));
		}

		#endregion

		/// <summary>
		/// Saves the control's state in XML.
		/// </summary>
		/// <param name="fileName">The name of the file to save to.</param>
		/// <param name="includeUnalteredProperties">Determines whether properties with
		/// default values will be included the generated XML.</param>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document, includeUnalteredProperties);
			document.Save(fileName);
		}

		/// <summary>
		/// Saves the control's state in an XmlDocument.
		/// </summary>
		/// <param name="document">The XmlDocument to save to.</param>
		/// <param name="includeUnalteredProperties">Determines whether properties with
		/// default values will be included the generated XML.</param>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
		{
			int currentFormat = XmlPersistContext.LatestFormat;

			XmlElement root = document.CreateElement("IxvoTran.UI.WebForms.PasswordBox");
			root.SetAttribute("StateFormat", currentFormat.ToString());
			// When the document already has a root, the control element is appended beneath it.
			// Several controls can then share one document, and LoadFromXml looks for the element
			// in both places.
			if (document.DocumentElement != null)
				document.DocumentElement.AppendChild(root);
			else document.AppendChild(root);

			XmlPersistContext context = new XmlPersistContext(this, document, currentFormat);
			context.IncludeUnalteredProperties = includeUnalteredProperties;
			WriteStateToXml("PasswordBoxState", root, context);
		}

		/// <summary>
		/// Loads the control's state from XML.
		/// </summary>
		/// <param name="fileName">The name of the file to load from.</param>
		/// <param name="loadProperties">If false, the control's properties
		/// will not be loaded.</param>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			LoadFromXml(document, loadProperties);
		}

		/// <summary>
		/// Loads the control's state from an XmlDocument.
		/// </summary>
		/// <param name="document">XmlDocument containing control state.</param>
		/// <param name="loadProperties">If false, the control's properties
		/// will not be loaded.</param>
		public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement root;
			// The control element may be the document root or a direct child of it. It is not
			// searched for at deeper levels.
			if (document.DocumentElement.Name == "IxvoTran.UI.WebForms.PasswordBox")
				root = document["IxvoTran.UI.WebForms.PasswordBox"];
			else
				root = document.DocumentElement["IxvoTran.UI.WebForms.PasswordBox"];

			// A missing or non-numeric StateFormat attribute makes int.Parse throw before
			// BeginLoad is raised.
			int stateFormat = int.Parse(root.GetAttribute("StateFormat"));

			XmlPersistContext context = new XmlPersistContext(this, document, stateFormat);
			try
			{
				// BeginLoad and EndLoad bracket the load. EndLoad runs in finally, so it is raised
				// even when reading fails.
				OnBeginLoad(EventArgs.Empty);

				// With loadProperties false, only the two events are raised and the state stays
				// unchanged.
				if (loadProperties)
					ReadStateFromXml("PasswordBoxState", root, context);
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

		internal void WriteStateToXml(string root, XmlElement element, XmlPersistContext context)
		{
			XmlElement propsElem = context.AddChildElement(root, element, "");
			// Unless all properties are requested, only values that differ from the defaults are
			// written. Each default here must match the one passed to the same read in
			// ReadStateFromXml.
			bool all = context.IncludeUnalteredProperties;

			if (all || Theme != ThemeType.Standard)
				context.WriteEnum(Theme, "Theme", propsElem);
			if(all || Width != new Unit(154, UnitType.Pixel))
				context.WriteUnit(this.Width, "Width", propsElem);
			if (all || Height != new Unit(22, UnitType.Pixel))
				context.WriteUnit(this.Height, "Height", propsElem);
			if (all || !String.IsNullOrEmpty(this.CssClass))
				context.WriteString(this.CssClass, "CssClass", propsElem);

			if (all || AutoPostBack)
				context.WriteBool(AutoPostBack, "AutoPostBack", propsElem);
            if (all || !AllowEmptyInput)
                context.WriteBool(AllowEmptyInput, "AllowEmptyInput", propsElem);
            if (all || ShowButton)
                context.WriteBool(ShowButton, "ShowButton", propsElem);

			if (all || !String.IsNullOrEmpty(DataValueField))
				context.WriteString(DataValueField, "DataValueField", propsElem);
            if (all || !string.IsNullOrEmpty(Label))
                context.WriteString(Label, "Label", propsElem);
			if (all || this.LabelPosition != TabAlignment.Left)
				context.WriteEnum(LabelPosition, "LabelPosition", propsElem);
            if (all || !SubmitOnEnter)
                context.WriteBool(SubmitOnEnter, "SubmitOnEnter", propsElem);

            if (all || this.TextAlignment != TextAlignment.Left)
				context.WriteEnum(this.TextAlignment, "TextAlignment", propsElem);

			if (all || !String.IsNullOrEmpty(EmptyText))
				context.WriteString(EmptyText, "EmptyText", propsElem);
			if (all || MaskChar != '●')
				context.WriteChar(MaskChar, "MaskChar", propsElem);
			if (all || MaxLength != 0)
				context.WriteInt(MaxLength, "MaxLength", propsElem);
			// The unmasked value is written as plain text into the XML.
			if (all || !String.IsNullOrEmpty(Value))
				context.WriteString(Value, "Value", propsElem);

		}

		internal void ReadStateFromXml(string root, XmlElement element, XmlPersistContext context)
		{
			XmlElement propsElem = element.SelectSingleNode(root) as XmlElement;
			// A document without the state element is rejected as an unexpected format.
			if (propsElem == null)
				throw new System.IO.FileLoadException("Unexpected file format");

			// Every property is assigned here. Properties missing from the XML are reset to their
			// defaults and do not keep their current values.
			this.Theme = (ThemeType)context.ReadEnum("Theme", propsElem, ThemeType.Standard);
			this.Width = context.ReadUnit("Width", propsElem, new Unit(154, UnitType.Pixel));
			this.Height = context.ReadUnit("Height", propsElem, new Unit(22, UnitType.Pixel));
			this.CssClass = context.ReadString("CssClass", propsElem, "");

			this.AutoPostBack = context.ReadBool("AutoPostBack", propsElem, false);
			this.AllowEmptyInput = context.ReadBool("AllowEmptyInput", propsElem, true);
			this.ShowButton = context.ReadBool("ShowButton", propsElem, false);

			this.DataValueField = context.ReadString("DataValueField", propsElem, "");
            
            this.Label = context.ReadString("Label", propsElem, "");
			this.LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", propsElem, TabAlignment.Left);
            this.SubmitOnEnter = context.ReadBool("SubmitOnEnter", propsElem, true);
			this.TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment",
				propsElem, TextAlignment.Left);

			this.EmptyText = context.ReadString("EmptyText", propsElem, "");
			this.MaskChar = context.ReadChar("MaskChar", propsElem, '●');
			this.MaxLength = context.ReadInt("MaxLength", propsElem, 0);
			this.Value = context.ReadString("Value", propsElem, "");
		}

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState { get { return ((IStateManager)ViewState).IsTrackingViewState; } }

		void IStateManager.LoadViewState(object savedState)
		{
			// A null saved state leaves the view state unchanged.
			if (savedState != null)
				((IStateManager)ViewState).LoadViewState(savedState);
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

		private void ValuesAndPaging(object data)
		{
			// With DataSourceID binding, DataBinding is raised here in the select callback.
			// Otherwise it is raised in PerformSelect before the select, so it is raised exactly
			// once either way.
			if (IsBoundUsingDataSourceID)
				OnDataBinding(EventArgs.Empty);
			PerformDataBinding((IEnumerable)data);
		}

		/// <summary>
		///   Retrieves data from the associated data source.
		/// </summary>
		protected override void PerformSelect()
		{
			if (!IsBoundUsingDataSourceID)
				OnDataBinding(EventArgs.Empty);

			// The select callback performs the binding. The control is marked as bound after
			// Select returns.
			GetData().Select(CreateDataSourceSelectArguments(),
				new DataSourceViewSelectCallback(ValuesAndPaging));

			// Clearing this flag stops the base class from binding again in the same request.
			RequiresDataBinding = false;
			MarkAsDataBound();

			OnDataBound(EventArgs.Empty);
		}

		/// <summary>
		///   Binds the control value to the first item of the retrieved data.
		/// </summary>
		/// <param name = "retrievedData">The retrieved data.</param>
		protected override void PerformDataBinding(IEnumerable retrievedData)
		{
			base.PerformDataBinding(retrievedData);

			if (retrievedData != null)
			{

				// Get an enumerator over the return set.
				IEnumerator enumer = retrievedData.GetEnumerator();

				// Move to the first record.
				bool valid = enumer.MoveNext();
				if (!valid)
					return;
				// Only the first record of the result set is used to set the value.
				string val = null;

				//first in resultset stored as data item
				DataItem = enumer.Current;

				if (DesignMode)
				{
					// In the designer a placeholder text is bound instead of real data.
					val = "Value";
				}
				else if (!String.IsNullOrEmpty(DataValueField))
				{
					val = DataBinder.GetPropertyValue(enumer.Current, DataValueField, null);
				}
				else
				{
					// by default, we bind the first "column".
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(enumer.Current);
					// With no DataValueField set, the first property of the item is used. If that
					// property is null or the item has no properties, Value is set to null and
					// then reads back as an empty string.
					if (props.Count >= 1)
					{
						if (props[0].GetValue(enumer.Current) == null)
							val = null;
						else
							val = props[0].GetValue(enumer.Current).ToString();
					}
				}

				// This assignment replaces any value restored from view state or postback.
				Value = val;
			}
		}

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="e">A ValueChangedEventArgs that contains event data.</param>
		protected virtual void OnValueChanged(ValueChangedEventArgs<string> e)
		{
			// The handler is called only when at least one subscriber exists.
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Raised when the value changes.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the value changes.")]
		public event EventHandler<ValueChangedEventArgs<string>> ValueChanged;

		/// <summary>
		/// Raises the BeginLoad enevt.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			if (BeginLoad != null)
				BeginLoad(this, e);
		}

		/// <summary>
		/// Raised when the component begins loading its state.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the component starts loading data from a file or memory stream.")]
		public event EventHandler BeginLoad;

		/// <summary>
		/// Raises the EndLoad enevt.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnEndLoad(EventArgs e)
		{
			if (EndLoad != null)
				EndLoad(this, e);
		}

		/// <summary>
		/// Raised when the component ends loading its state.
		/// </summary>
		[Category("Misc")]
		[Description("Raised when the component ends loading data from a file or memory stream.")]
		public event EventHandler EndLoad;
	}
}
