/*
 * Implements a server-side color picker for ASP.NET Web Forms that renders a color swatch, a hex
 * readout, a hidden input and a popup button, and hands its settings to a client script component
 * through a ScriptManager. Settings live in ViewState, and each getter supplies a default when its
 * key is missing. OnPreRender registers the script control, the stylesheet, a hidden field and an
 * on-submit call, and Render then emits the markup and script descriptors, so OnPreRender must run
 * first. On postback LoadPostData parses the hidden field as JSON and updates the settings and
 * Value, and RaisePostDataChangedEvent raises ValueChanged when the color differs. The same
 * settings can be saved to and loaded from XML, and data binding can set Value from the first item
 * of a data source.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using IxvoTran.UI.WebForms.Design;
using System.Globalization;
using IxvoTran.Common.WebForms;
using System.Linq;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;
using System.IO;
using System.Web.Script.Serialization;
using IxvoTran.UI.WebForms;
using IxvoTran.Licensing;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Picker control whose Value is the selected Color; validators read Value, and the class also
	/// acts as its own post-back data handler, script control and view-state manager.
	/// </summary>
	[ValidationProperty("Value")]
	[Designer(typeof(ColorPickerDesigner))]
	public class ColorPicker : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
	{
		public ColorPicker()
		{
		}

		#region Properties

		/// <summary>
		/// Gets/sets a value indicating whether the control will post back to the server when the value has changed.
		/// </summary>
		[DefaultValue(false), Category("Behavior"), Description("indicating whether the control will post back to the server when the value has changed.")]
		public bool AutoPostBack
		{
			// Every ViewState-backed property follows this pattern: a missing key yields the
			// default named in DefaultValue, so an unset property adds nothing to view state.
			// These defaults must stay in step with the comparisons in WriteProperties and the
			// fallbacks in ReadProperties.
			get { return ViewState[PropertyNames.AutoPostBack] == null ? false : (bool)ViewState[PropertyNames.AutoPostBack]; }
			set { ViewState[PropertyNames.AutoPostBack] = value; }
		}

		/// <summary>
		/// Gets or sets the width of the control.
		/// </summary>
		[DefaultValue(typeof(Unit), "154px"), Description("The width of the control.")]
		public override Unit Width
		{
			// Default width is 154px, matching the DefaultValue attribute and the comparison in
			// WriteProperties.
			get { return ViewState[PropertyNames.Width] == null ? new Unit(154, UnitType.Pixel) : (Unit)ViewState[PropertyNames.Width]; }
			set { ViewState[PropertyNames.Width] = value; }
		}

		/// <summary>
		/// Gets or sets the height of the control.
		/// </summary>
		[DefaultValue(typeof(Unit), "22px"), Description("The height of the control.")]
		public override Unit Height
		{
			// Default height is 22px, matching the DefaultValue attribute and the comparison in
			// WriteProperties.
			get { return ViewState[PropertyNames.Height] == null ? new Unit(22, UnitType.Pixel) : (Unit)ViewState[PropertyNames.Height]; }
			set { ViewState[PropertyNames.Height] = value; }
		}

		/// <summary>
		/// Gets/sets a value specifying the available preset colors in the popup.
		/// </summary>
		[DefaultValue(typeof(ColorPreset), "Default"), Description("Specifies the available preset colors in the popup")]
		public ColorPreset Preset
		{
			// Chooses which list GetPreset builds for the client popup each time descriptors are
			// produced.
			get { return ViewState[PropertyNames.Preset] == null ? ColorPreset.Default : (ColorPreset)ViewState[PropertyNames.Preset]; }
			set { ViewState[PropertyNames.Preset] = value; }
		}

		/// <summary>
		/// Gets/sets the value of the control.
		/// </summary>
		[TypeConverter(typeof(WebColorConverter)), DefaultValue(typeof(Color), "White"), Description("The value of the control.")]
		public Color Value
		{
			// An unset Value reads as White, which is also the value WriteProperties compares
			// against when deciding whether to write Value.
			get { return ViewState[PropertyNames.Value] == null ? Color.White : (Color)ViewState[PropertyNames.Value]; }
			set { ViewState[PropertyNames.Value] = value; }
		}

		/// <summary>
		/// Gets/sets a value inidicating whether the popup button is visible.
		/// </summary>
		[DefaultValue(true), Category("Appearance"), Description("Indicating whether the popup button is visible.")]
		public bool ShowButton
		{
			get { return ViewState[PropertyNames.ShowButton] == null ? true : (bool)ViewState[PropertyNames.ShowButton]; }
			set { ViewState[PropertyNames.ShowButton] = value; }
		}

		/// <summary>
		/// Tracks whether Theme was set to a concrete theme and is read through IsThemed. It is a
		/// plain field, not view state, so it starts false on each request.
		/// </summary>
		bool isThemed = false;
		/// <summary>
		/// Gets or sets the theme applied to the control.
		/// </summary>
		[DefaultValue(ThemeType.Standard), Category("Appearance"), Description("The theme applied to the control.")]
		public ThemeType Theme
		{
			set
			{
				// Inherit is never stored: it saves Standard and clears isThemed, so the getter
				// cannot return Inherit. Any other value, Standard included, sets isThemed, so
				// assigning Theme in ReadProperties always marks the control as themed.
				if (value == ThemeType.Inherit)
				{
					ViewState["Theme"] = ThemeType.Standard;
					isThemed = false;
				}
				else
				{
					ViewState["Theme"] = value;
					isThemed = true;
				}
			}
			// Uses the same key as PropertyNames.Theme; a missing entry, or one that is not a
			// ThemeType, reads as Standard.
			get { return ViewState["Theme"] as ThemeType? ?? ThemeType.Standard; }
		}

		/// <summary>
		/// Gets/sets the caption of the control.
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Description("The caption of the control.")]
		public string Label
		{
			get { return ViewState[PropertyNames.Label] == null ? "" : (string)ViewState[PropertyNames.Label]; }
			set { ViewState[PropertyNames.Label] = value; }
		}

		/// <summary>
		/// Gets/sets the caption alignment.
		/// </summary>
		[DefaultValue(typeof(TabAlignment), "Left"), Category("Appearance"), Description("The caption alignment.")]
		public TabAlignment LabelPosition
		{
			get { return ViewState[PropertyNames.LabelPosition] == null ? TabAlignment.Left : (TabAlignment)ViewState[PropertyNames.LabelPosition]; }
			set { ViewState[PropertyNames.LabelPosition] = value; }
		}

		/// <summary>
		/// Gets/sets the alignment of the text inside the control.
		/// </summary>
		[DefaultValue(typeof(TextAlignment), "Left"), Category("Appearance"), Description("The alignment of the text inside the control.")]
		public TextAlignment TextAlignment
		{
			// The enum name is lowercased and used as the CSS text-align value in RenderContents,
			// so Left becomes left.
			get { return ViewState[PropertyNames.TextAlignment] == null ? TextAlignment.Left : (TextAlignment)ViewState[PropertyNames.TextAlignment]; }
			set { ViewState[PropertyNames.TextAlignment] = value; }
		}

		/// <summary>
		/// Gets/sets the alignment of popup calendar.
		/// </summary>
		[DefaultValue(false), Category("Layout"), Description("The alignment of popup calendar.")]
		public bool PopupAlignRight
		{
			// Sent to the client as popupalignright; this flag and PopupAlignTop are also
			// overwritten from posted data in LoadPostData.
			get { return ViewState[PropertyNames.PopupAlignRight] == null ? false : (bool)ViewState[PropertyNames.PopupAlignRight]; }
			set { ViewState[PropertyNames.PopupAlignRight] = value; }
		}

		/// <summary>
		/// Gets/sets the vertical alignment of popup calendar.
		/// </summary>
		[DefaultValue(false), Category("Layout"), Description("The vertical alignment of popup calendar.")]
		public bool PopupAlignTop
		{
			get { return ViewState[PropertyNames.PopupAlignTop] == null ? false : (bool)ViewState[PropertyNames.PopupAlignTop]; }
			set { ViewState[PropertyNames.PopupAlignTop] = value; }
		}

		/// <summary>
		/// Gets/sets a value inidicating whether the control will submit the form on pressing the Enter key.
		/// </summary>
		[DefaultValue(true), Category("Behavior"), Description("Indicating whether the control will submit the form on pressing the Enter key.")]
		public bool SubmitOnEnter
		{
			get { return ViewState[PropertyNames.SubmitOnEnter] == null ? true : (bool)ViewState[PropertyNames.SubmitOnEnter]; }
			set { ViewState[PropertyNames.SubmitOnEnter] = value; }
		}

		/// <summary>
		/// Held in a plain field rather than ViewState, so each request's control instance starts
		/// with an empty key until one is assigned.
		/// </summary>
		private string licenseKey = string.Empty;
		/// <summary>
		/// Gets/sets the license key of the control.
		/// </summary>
		[DefaultValue(""), Description("The license key of the control.")]
		public string LicenseKey 
		{ 
			get
			{
				return licenseKey;
			}
			set
			{
				// Assigning the same key again is ignored, so the key is passed to the license
				// manager only when it changes.
				if (licenseKey == value)
					return;

				licenseKey = value;
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			} 
		}

		/// <summary>
		/// Gets a value that indicates is the control licensed.
		/// </summary>
		internal bool IsLicenseValid
		{
			get
			{
				// The date from the assembly's first ReleaseDateAttribute is passed to
				// CheckLicense together with the product names, and only KeyValidity.Valid counts
				// as licensed.
				ReleaseDateAttribute[] attr = (ReleaseDateAttribute[])(Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(ReleaseDateAttribute), false));
				return IxvoTran.Licensing.LicenseManager.CheckLicense(attr[0].ToDateTime(), "IxvoTran", "WebUI") == KeyValidity.Valid;
			}
		}

		#region IThemable Members

		/// <summary>
		/// Gets a value that indicates whether a theme is applied.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsThemed
		{
			get
			{
				return isThemed;
			}
		}

		#endregion

		/// <summary>
		/// Namespace prefix of the embedded script resources; GetScriptReferences appends the
		/// bundle file name to it.
		/// </summary>
		static internal String DefaultResourceName = "IxvoTran.UI.WebForms.scripts.";

		/// <summary>
		/// Makes WebControl.Render emit a div as the control's element, and that div receives the
		/// attributes queued in Render just before base.Render.
		/// </summary>
		protected override System.Web.UI.HtmlTextWriterTag TagKey
		{
			get
			{
				return System.Web.UI.HtmlTextWriterTag.Div;
			}
		}


		#endregion

		#region Helpers

		/// <summary>
		/// Default and any unlisted value fall back to the 216-color web palette, so Default and
		/// Web216 produce the same list.
		/// </summary>
		private List<String> GetPreset(ColorPreset preset)
		{
			switch (preset)
			{
				case ColorPreset.Default:
				case ColorPreset.Web216:
					return Generate216WebPreset();
				case ColorPreset.Grayscale:
					return GenerateGrayscalePreset();
				case ColorPreset.System:
					return GenerateSystemPreset();
				default:
					return Generate216WebPreset();
			}
		}

		/// <summary>
		/// Steps each channel through 0, 51, 102, 153, 204 and 255, six values each, giving 6 x 6 x
		/// 6 = 216 colors ordered red first, then green, then blue: #000000, #000033, #000066 and
		/// so on.
		/// </summary>
		private List<String> Generate216WebPreset()
		{
			List<String> preset = new List<String>();
			for (int r = 0; r <= 255; r = r + 51)
			{
				for (int g = 0; g <= 255; g = g + 51)
				{
					for (int b = 0; b <= 255; b = b + 51)
					{
						preset.Add(SerializeColor(Color.FromArgb(r, g, b)));
					}
				}
			}
			return preset;
		}

		/// <summary>
		/// Steps the shared channel by 17 from 0 to 255, giving 16 grays: #000000, #111111 and so
		/// on up to #ffffff.
		/// </summary>
		private List<String> GenerateGrayscalePreset()
		{
			List<String> preset = new List<String>();
			for (int r = 0; r <= 255; r = r + 17)
			{
				preset.Add(SerializeColor(Color.FromArgb(r, r, r)));
			}
			return preset;
		}

		/// <summary>
		/// Adds one entry per KnownColor enum value, looked up by name. System colors resolve to
		/// their current values, and duplicate RGB values are kept.
		/// </summary>
		private List<String> GenerateSystemPreset()
		{
			List<string> preset = new List<string>();

			var predefinedColors = Enum.GetValues(typeof(KnownColor));
			for (int i = 0; i < predefinedColors.Length; ++i)
			{
				preset.Add(SerializeColor(Color.FromName(predefinedColors.GetValue(i).ToString())));
			}

			return preset;

		}

		/// <summary>
		/// Writes #rrggbb in lowercase hex with alpha dropped, so Color.Red becomes #ff0000. This
		/// is the format of the hexvalue descriptor, the hidden input, the hex readout and the
		/// preset lists.
		/// </summary>
		private String SerializeColor(Color color)
		{
			return string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
		}

		/// <summary>
		/// Reads the channels from the right end of the string in two-digit groups. Counting any
		/// '#', the input must be 3 to 7 characters long, or a plain Exception is thrown.
		/// </summary>
		private Color DeserializeColor(String str)
		{
			if ((str == null) ||
				(str.Length < 3) || (str.Length > 7)) throw new Exception("Not a valid color.");
			// The length is checked before '#' is removed, so #abc passes at length 4.
			str = str.Replace("#", "");
			int r, g, b;
			int step = 2;
			// Trace for #1a2b3c: b = 3c (60), then g = 2b (43), then r = 1a (26).
			b = int.Parse(str.Substring(str.Length - step), System.Globalization.NumberStyles.AllowHexSpecifier);
			str = str.Substring(0, str.Length - step);
			// A single remaining digit is taken as green alone. For #abc, b = bc (188), g = a
			// (10), and nothing is left for red.
			step = (str.Length == 1) ? 1 : 2;
			String tmp = str.Substring(str.Length - step);
			str = str.Substring(0, str.Length - step);
			g = int.Parse(tmp, System.Globalization.NumberStyles.AllowHexSpecifier);
			// An empty remainder means no red digits were given, so red is 0, as in the #abc
			// trace.
			if (str.Length == 0)
				r = 0;
			else
				r = int.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier);
			return Color.FromArgb(r, g, b);
		}

		#endregion

		#region Control Methods

		protected override void OnPreRender(EventArgs e)
		{
			// Scripts are added before the ScriptManager lookup; if the page has no ScriptManager,
			// an HttpException stops the request here.
			new ClientManager().AddScriptsToPage(Page);
			// sm is kept in a field because Render later calls sm.RegisterScriptDescriptors, so
			// Render outside design mode depends on this method having run.
			sm = ScriptManager.GetCurrent(Page);

			if (sm == null)
				throw new HttpException("A ScriptManager control must exist on the page.");

			sm.RegisterScriptControl(this);

			RegisterThemeCss();
			base.OnPreRender(e);

			// The hidden field starts empty on each request; LoadPostData reads it by
			// HiddenFieldName and does nothing while it is empty.
			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			// The posted field name is not this control's UniqueID, so this registration is what
			// makes the page call LoadPostData on every postback.
			Page.RegisterRequiresPostBack(this);
			// On each form submit, the serialize method of the client control is called through
			// the control property of the element whose id is ClientID. The registration key
			// includes ClientID, so each picker on a page registers its own statement.
			String js = "document.getElementById('" + this.ClientID + "').control.serialize();";

			Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.ClientID + "onsubmit", js);
		}

		private void RegisterThemeCss()
		{
			// Without a server-side head element there is nowhere to add the link, so the
			// stylesheet is skipped.
			if (Page.Header == null)
				return;

			// Matches on the resolved resource URL, so several pickers on one page share a single
			// link.
			var resourcePath = Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.css.Colorpicker.css");
			// Ensure CSS is included in the page header only once
			var hlcss = from hl in Page.Header.Controls.OfType<HtmlLink>()
						where hl.Href == resourcePath
						select hl;
			if (hlcss.ToList().Count == 0)
			{
				HtmlLink hl = new HtmlLink();
				hl.Href = resourcePath;
				hl.Attributes.Add("rel", "stylesheet");
				hl.Attributes.Add("type", "text/css");
				if (Page.Header != null) Page.Header.Controls.Add(hl);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The theme name and the button flag become CSS classes; Standard with ShowButton
			// gives color_picker_group Standard color_picker_popup_btn.
			string themeName = Theme.ToString();

			string popupButtonClass = ShowButton ? "color_picker_popup_btn" : string.Empty;

			string cssclass = string.Format("color_picker_group {0} {1}", themeName, popupButtonClass);

			// Only the control's font is copied into this style, so the label wrapper uses the
			// control's font and nothing else.
			Style label_style = new Style();
			label_style.Font.MergeWith(this.Font);

			// A wrapping span is opened only when there is a label to show; it is closed by the
			// matching check after the trailing label.
			if (!string.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
			{
				label_style.AddAttributesToRender(writer);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
				writer.AddAttribute(HtmlTextWriterAttribute.Class, cssclass);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}

			// Left and Top labels go before the control, with a line break after a Top label;
			// Right and Bottom labels are written after base.Render.
			if (!string.IsNullOrEmpty(Label) && (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top)) 
			{
				writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.Write(Label);
				writer.RenderEndTag();
				if (LabelPosition == TabAlignment.Top)
					writer.Write("<br/>");
			} 

			// The position:relative tag is used so the popup picker is correctly placed in design mode
			if (DesignMode)
			{
				// This extra design-mode span is matched by the RenderEndTag at the very end of
				// the method.
				writer.AddAttribute(HtmlTextWriterAttribute.Class, cssclass);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}
			
			// Attributes queued from here on are taken by the div that base.Render opens, so they
			// must all be added before base.Render.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
			// Descriptors are registered during Render through the ScriptManager saved in
			// OnPreRender. The designer has no ScriptManager, so the call is skipped there.
			if (!DesignMode)
				sm.RegisterScriptDescriptors(this);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssclass);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());

			writer.AddStyleAttribute("vertical-align", "top");
			// Adds a 5px gap on the side facing the label: a left margin for a Left label and a
			// right margin for a Right label.
			if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Left)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, "5px");
			}
			if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Right)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.MarginRight, "5px");
			}

			// Marker attribute on the control's div; the popup link in RenderContents carries the
			// same marker.
			writer.AddAttribute("ixvotran", "colorpicker");
			// Opens the div, calls RenderContents for the inner markup, then closes the div.
			base.Render(writer);

			if (!string.IsNullOrEmpty(Label) && (LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom))
			{
				if (LabelPosition == TabAlignment.Bottom)
					writer.Write("<br/>");
				writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.Write(Label);
				writer.RenderEndTag();
			}


			// Closes the wrapping span opened under the same condition above.
			if (!string.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
			{
				writer.RenderEndTag();
			}

			// Closing span for design mode
			if (DesignMode)
				writer.RenderEndTag();
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// Add CSS for standalone control
			if (DesignMode)
			{
				// In the designer the stylesheet cannot go into a page header, so the link is
				// written inline into the contents.
				if (Page != null)
				{
					string resourcePath = Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.css.Colorpicker.css");
					writer.Write("<link href=\"" + resourcePath +
						"\" type=\"text/css\" rel=\"stylesheet\" />");
				}
			}

			// Width.Value and Height.Value are used without their unit and written as pixels. At
			// 154px by 22px the value area becomes 132px by 20px, leaving room for the button.
			Style control_style = new Style();
			control_style.Font.MergeWith(this.Font);

			// Write the input area

			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, (Width.Value - 22).ToString() + "px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, (Height.Value - 2).ToString() + "px");
			 
			// The value span holds the swatch and the hex figures; BackColor and ForeColor are
			// applied only when they are set.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "color_picker_value ");

			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));

			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

			writer.AddStyleAttribute("vertical-align", Height.ToString());
			writer.AddStyleAttribute("line-height", Height.ToString());
			control_style.AddAttributesToRender(writer);
				
			writer.RenderBeginTag(HtmlTextWriterTag.Span);

			// Write value color
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "color_picker_value_color ");
			// Only in design mode is the swatch filled on the server; at run time its span is
			// written empty.
			if (DesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Value));
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.RenderEndTag();

			// Write value in hex format
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "color_picker_value_figures ");
			
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			// The hex text is always written from Value, so the default White shows #ffffff.
			writer.Write(SerializeColor(Value));
			writer.RenderEndTag();

			writer.RenderEndTag();
			
			// Write the input element

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "color_picker_input ");
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
				
			// Hidden input carrying the current value as #rrggbb; design mode omits the value
			// attribute.
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
				if (!BackColor.IsEmpty)
					writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));

				if (!ForeColor.IsEmpty)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

				control_style.AddAttributesToRender(writer);

				if (!DesignMode)
				writer.AddAttribute(HtmlTextWriterAttribute.Value, SerializeColor(this.Value));

				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
			

			// Write the popup button link

				writer.AddAttribute(HtmlTextWriterAttribute.Class, "color_picker_btn");
				writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");

				if (DesignMode)
				{
					// Design mode draws the button from an embedded image resource named after the
					// theme, such as button_Standard.gif.
					String arrow = string.Format("button_{0}.gif", Theme.ToString());
					writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, Page.ClientScript.GetWebResourceUrl(this.GetType(), arrow));
				}

				writer.AddAttribute("ixvotran", "colorpicker");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.RenderEndTag();
			
		}

		#endregion

		#region IScriptControl Members

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// Names the client component type and the element id it attaches to; the property
			// names below are what the client receives.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.ColorPicker", this.ClientID);
			JavaScriptSerializer serializer = new JavaScriptSerializer();

			// A client event handler is added only when its function name is set, so an empty name
			// attaches nothing.
			if (!String.IsNullOrEmpty(ValueChangedScript))
				descriptor.AddEvent("valueChanged", ValueChangedScript);
			if (!String.IsNullOrEmpty(ControlLoadedScript))
				descriptor.AddEvent("controlLoaded", ControlLoadedScript);
			if (!String.IsNullOrEmpty(PopupOpeningScript))
				descriptor.AddEvent("popupOpening", PopupOpeningScript);
			if (!String.IsNullOrEmpty(PopupClosingScript))
				descriptor.AddEvent("popupClosing", PopupClosingScript);
			if (!String.IsNullOrEmpty(PopupOpenScript))
				descriptor.AddEvent("popupOpen", PopupOpenScript);
			if (!String.IsNullOrEmpty(PopupCloseScript))
				descriptor.AddEvent("popupClose", PopupCloseScript);
			// The keys enabled, autopostback, submitonenter, popupalignright, popupaligntop,
			// showbutton and hexvalue are also the keys LoadPostData reads from the posted JSON,
			// so a name changed here must change there too.
			descriptor.AddProperty("enabled", Enabled);
			descriptor.AddProperty("autopostback", this.AutoPostBack);
			descriptor.AddProperty("submitonenter", this.SubmitOnEnter);
			descriptor.AddProperty("hexvalue", SerializeColor(Value));
			descriptor.AddProperty("popupalignright", PopupAlignRight);
			descriptor.AddProperty("popupaligntop", PopupAlignTop);
			descriptor.AddProperty("showbutton", ShowButton);
			descriptor.AddProperty("theme", Theme.ToString());
			// The preset list is rebuilt on every call: 216 entries for Web216 or Default, 16 for
			// Grayscale, and one per KnownColor value for System.
			descriptor.AddProperty("preset", this.GetPreset(Preset));

			return new ScriptDescriptor[] { descriptor };
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			// Returns a single embedded bundle from this assembly, named by DefaultResourceName
			// plus Colorpicker.bundle.js.
			return new List<ScriptReference>
			{
				new ScriptReference(DefaultResourceName + "Colorpicker.bundle.js", this.GetType().Assembly.FullName)
			};
		}

		#endregion

		#region IPostBackDataHandler Members

		/// <summary>
		/// Name of the hidden field registered in OnPreRender; a ClientID of ColorPicker1 gives
		/// ColorPicker1_hidden_field.
		/// </summary>
		internal String HiddenFieldName { get { return this.ClientID + "_hidden_field"; } }

		/// <summary>
		/// Returns true only when the posted color differs from Value, and that return value is
		/// what makes the page call RaisePostDataChangedEvent.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool result = false;
			string post = postCollection[HiddenFieldName];

			// Posted data is ignored while the control is disabled or the field is empty.
			if (!string.IsNullOrEmpty(post) && IsEnabled)
			{
				// Each flag is read through the indexer and cast to bool. The JSON must therefore
				// contain every key with a boolean value, or KeyNotFoundException or
				// InvalidCastException is thrown.
				Dictionary<string, object> deserializedvalues = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(post);

				this.Enabled = (bool)deserializedvalues["enabled"];
				AutoPostBack = (bool)deserializedvalues["autopostback"];
				SubmitOnEnter = (bool)deserializedvalues["submitonenter"];
				PopupAlignRight = (bool)deserializedvalues["popupalignright"];
				PopupAlignTop = (bool)deserializedvalues["popupaligntop"];
				ShowButton = (bool)deserializedvalues["showbutton"];

				// hexvalue must fit DeserializeColor's format. For example, #ff0000 posted against
				// a White Value records the change from White to Red and returns true.
				Color newColor = DeserializeColor(deserializedvalues["hexvalue"].ToString());
				if (newColor != this.Value)
				{
					// The old and new colors are kept so that the change event, raised later in
					// the page cycle, can report both.
					colorChanged = new Pair(Value, newColor);
					Value = newColor;
					result = true;
				}
			}

			return result;
		}

		#endregion

		#region IPostBackDataHandler Members

		/// <summary>
		/// Set by LoadPostData only when the color changes; while it is null, no ValueChanged is
		/// raised.
		/// </summary>
		Pair colorChanged;

		public void RaisePostDataChangedEvent()
		{
			if (colorChanged != null)
				OnValueChanged(new ValueChangedEventArgs<Color>((Color)colorChanged.First,
					(Color)colorChanged.Second));
		}

		#endregion

        #region Xml persistence

		/// <summary>
		/// Saves the control to the specified file in XML format.
		/// </summary>
		/// <param name="fileName">The file to save to.</param>
		/// <param name="includeUnalteredProperties">indicates if the unaltered properties should be included</param>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			// Uses a fresh document, so this control's element becomes the root of the saved file.
			XmlDocument document = new XmlDocument();
			SaveToXml(document, includeUnalteredProperties);
			document.Save(fileName);
		}

        /// <summary>
        /// Saves the control to an XmlDocument.
        /// </summary>
        /// <param name="document">The XmlDocument to save to.</param>
		/// <param name="includeUnalteredProperties">indicates if the unaltered properties should be included</param>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
           	// Always writes the latest format; the version attribute tells LoadFromXml which
           	// format to build its context for.
           	int format = XmlPersistContext.LatestFormat;

            XmlElement node = document.CreateElement(XmlNames.TopNode);
            node.SetAttribute(XmlNames.FormatVersion, format.ToString());

            // Appends under an existing root so several controls can share one document; otherwise
            // this element becomes the root.
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(node);
            else
                document.AppendChild(node);
            XmlPersistContext context = new XmlPersistContext(this, document, format);
			context.IncludeUnalteredProperties = includeUnalteredProperties;
            // Properties go into a colorpickerRoot child of the colorpicker element, the path
            // ReadProperties expects.
            WriteProperties(XmlNames.DocumentRoot, node, context);
        }

		/// <summary>
		/// Loads the control from the specified XML file.
		/// </summary>
		/// <param name="fileName">The file to load from.</param>
		/// <param name="loadProperties">indicates if the properties should be loaded</param>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument document = new XmlDocument();
			// With no resolver, external resources that the file references, such as DTDs, are not
			// fetched during the load.
			document.XmlResolver = null;
			document.Load(fileName);
			LoadFromXml(document, loadProperties);
		}

		/// <summary>
		/// Loads the control from an XmlDocument.
		/// </summary>
		/// <param name="document">The XmlDocument to load from.</param>
		/// <param name="loadProperties">indicates if the properties should be loaded</param>
		public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement node;
			// Accepts the colorpicker element either as the document root or as a direct child of
			// the root, matching both layouts SaveToXml produces.
			if (document.DocumentElement.Name == XmlNames.TopNode)
				node = document[XmlNames.TopNode];
			else
				node = document.DocumentElement[XmlNames.TopNode];

			// The version attribute becomes the format passed to the read context.
			int format = App.About.ValueConverter.ParseInt32(node.GetAttribute(XmlNames.FormatVersion));
			XmlPersistContext context = new XmlPersistContext(this, document, format);
			// EndLoad is raised in finally, so handlers see it even when reading throws; with
			// loadProperties false, only the two events fire.
			try
			{
				OnBeginLoad(EventArgs.Empty);
				if (loadProperties)
					ReadProperties(XmlNames.DocumentRoot, node, context);
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

        internal void WriteProperties(string rootName, XmlElement parent, XmlPersistContext context)
        {
            // Creates the colorpickerRoot element under parent; each property below is written as
            // a child of it through the context.
            XmlElement root = context.AddChildElement(rootName, parent, "");

			var includeUnalteredProperties = context.IncludeUnalteredProperties;

			// Without includeUnalteredProperties, a property is written only when it differs from
			// its getter's default; a Width of 200px is written, 154px is not.
			if (includeUnalteredProperties || Theme != ThemeType.Standard) 
				context.WriteEnum(Theme, XmlNames.Theme, root);

			if (includeUnalteredProperties || Width != new System.Web.UI.WebControls.Unit(154, System.Web.UI.WebControls.UnitType.Pixel)) 
				context.WriteUnit(Width, XmlNames.Width, root);

			if (includeUnalteredProperties || Height != new System.Web.UI.WebControls.Unit(22, System.Web.UI.WebControls.UnitType.Pixel)) 
				context.WriteUnit(Height, XmlNames.Height, root);

			if (includeUnalteredProperties || !string.IsNullOrEmpty(CssClass)) 
				context.WriteString(CssClass, XmlNames.CssClass, root);

			if (includeUnalteredProperties || AutoPostBack != false) 
				context.WriteBool(AutoPostBack, XmlNames.AutoPostBack, root);

			if (includeUnalteredProperties || !string.IsNullOrEmpty(DataValueField)) 
				context.WriteString(DataValueField, XmlNames.DataValueField, root);

			if (includeUnalteredProperties || PopupAlignRight != false) 
				context.WriteBool(PopupAlignRight, XmlNames.PopupAlignRight, root);

			if (includeUnalteredProperties || PopupAlignTop != false) 
				context.WriteBool(PopupAlignTop, XmlNames.PopupAlignTop, root);

			if (includeUnalteredProperties || !string.IsNullOrEmpty(Label)) 
				context.WriteString(Label, XmlNames.Label, root);

			if (includeUnalteredProperties || LabelPosition != TabAlignment.Left) 
				context.WriteEnum(LabelPosition, XmlNames.LabelPosition, root);

			if (includeUnalteredProperties || SubmitOnEnter != true) 
				context.WriteBool(SubmitOnEnter, XmlNames.SubmitOnEnter, root);

			if (includeUnalteredProperties || TextAlignment != IxvoTran.UI.WebForms.TextAlignment.Left) 
				context.WriteEnum(TextAlignment, XmlNames.TextAlignment, root);

			if (includeUnalteredProperties || ShowButton != true) 
				context.WriteBool(ShowButton, XmlNames.ShowButton, root);

			if (includeUnalteredProperties || Preset != ColorPreset.Default) 
				context.WriteEnum(Preset, XmlNames.Preset, root);

			// Value is stored through ColorTranslator.ToHtml, so a named color such as Red is
			// saved by name and other colors as #RRGGBB; FromHtml in ReadProperties reads both
			// forms.
			if (includeUnalteredProperties || Value != Color.White) 
				context.WriteString(ColorTranslator.ToHtml(Value), XmlNames.Value, root);
        }

       internal void ReadProperties(string rootName, XmlElement parent, XmlPersistContext context)
        {
            // Looks only for a direct child named rootName; if there is none, a FileLoadException
            // is thrown.
            XmlElement root = parent.SelectSingleNode(rootName) as XmlElement;

            if (root == null)
                throw new FileLoadException("Specified file does not appear to be a valid layout file.");

            // Every property is assigned, using the same defaults WriteProperties leaves out. An
            // element missing from the file therefore resets that property to its default rather
            // than keeping the current value.
            Theme = (ThemeType)context.ReadEnum(XmlNames.Theme, root, ThemeType.Standard);
			Width = context.ReadUnit(XmlNames.Width, root, new System.Web.UI.WebControls.Unit(154, System.Web.UI.WebControls.UnitType.Pixel));
			Height = context.ReadUnit(XmlNames.Height, root, new System.Web.UI.WebControls.Unit(22, System.Web.UI.WebControls.UnitType.Pixel));
			CssClass = context.ReadString(XmlNames.CssClass, root, "");
			AutoPostBack = context.ReadBool(XmlNames.AutoPostBack, root, false);
			DataValueField = context.ReadString(XmlNames.DataValueField, root, "");
			PopupAlignRight = context.ReadBool(XmlNames.PopupAlignRight, root, false);
			PopupAlignTop = context.ReadBool(XmlNames.PopupAlignTop, root, false);
			Label = context.ReadString(XmlNames.Label, root, "");
			LabelPosition = (TabAlignment)context.ReadEnum(XmlNames.LabelPosition, root, TabAlignment.Left);
			SubmitOnEnter = context.ReadBool(XmlNames.SubmitOnEnter, root, true);
			TextAlignment = (TextAlignment)context.ReadEnum(XmlNames.TextAlignment, root, IxvoTran.UI.WebForms.TextAlignment.Left);
			ShowButton = context.ReadBool(XmlNames.ShowButton, root, true);
			Preset = (ColorPreset)context.ReadEnum(XmlNames.Preset, root, ColorPreset.Default);
			// When the Value element is absent, the given default string is passed to FromHtml.
			Value = ColorTranslator.FromHtml(context.ReadString(XmlNames.Value, root, "#FFFFFFFF"));
        }

        #region XmlNames

        /// <summary>
        /// Element and attribute names of the XML layout; renaming one makes files saved with the
        /// old name load that property as its default.
        /// </summary>
        class XmlNames
        {
            internal const string TopNode = "colorpicker";
            internal const string DocumentRoot = "colorpickerRoot";

            internal const string FormatVersion = "version";
            internal const string Theme = "Theme";
			internal const string Width = "Width";
			internal const string Height = "Height";
			internal const string CssClass = "CssClass";
			internal const string AutoPostBack = "AutoPostBack";
			internal const string DataValueField = "DataValueField";
			internal const string PopupAlignRight = "PopupAlignRight";
			internal const string PopupAlignTop = "PopupAlignTop";
			internal const string Label = "Label";
			internal const string LabelPosition = "LabelPosition";
			internal const string SubmitOnEnter = "SubmitOnEnter";
			internal const string TextAlignment = "TextAlignment";
			internal const string ShowButton = "ShowButton";
			internal const string Preset = "Preset";
			internal const string Value = "Value";

		}

        #endregion

        #endregion



        #region IStateManagement members
		#region ViewState

        /// <summary>
        /// The explicit IStateManager members forward to the ViewState StateBag, where all the
        /// ViewState-backed properties live.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object savedState)
        {
			// A null saved state is skipped, leaving ViewState unchanged.
			if(savedState != null) 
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
		#endregion

		#region ProperytNames

        /// <summary>
        /// ViewState keys used by the property accessors; the Theme property uses the same literal
        /// string directly.
        /// </summary>
        class PropertyNames
        {
            internal const string Width = "Width";
            internal const string Height = "Height";
            internal const string CssClass = "CssClass";
            internal const string Preset = "Preset";
			internal const string Value = "Value";
			internal const string Theme = "Theme";
			internal const string ShowButton = "ShowButton";
			internal const string Label = "Label";
			internal const string LabelPosition = "LabelPosition";
			internal const string PopupAlignRight = "PopupAlignRight";
			internal const string PopupAlignTop = "PopupAlignTop";
			internal const string SubmitOnEnter = "SubmitOnEnter";
			internal const string AutoPostBack = "AutoPostBack";
			internal const string TextAlignment = "TextAlignment";
			internal const string DataValueField = "DataValueField";
        }

		#endregion

		#region IScriptControl implementation

		/// <summary>
		/// Assigned in OnPreRender and used in Render; it stays null until OnPreRender has run.
		/// </summary>
		ScriptManager sm;

		#endregion

		#region DataBinding

		/// <summary>
		/// Gets/sets the field from the data source to bind to the Value property of the control.
		/// </summary>
		[DefaultValue(""), Description("The field from the data source to bind to the Value property of the control.")]
		public string DataValueField
		{
			get { return ViewState[PropertyNames.DataValueField] == null ? String.Empty : (String)ViewState[PropertyNames.DataValueField]; }
			// Once the control is initialized, changing the field marks the control for rebinding
			// through OnDataPropertyChanged.
			set { ViewState[PropertyNames.DataValueField] = value; if (Initialized) OnDataPropertyChanged(); }
		}

		/// <summary>
		/// Backing field for DataItem, set from the first bound item; it is not kept in view state.
		/// </summary>
		object dataItem = null;

		/// <summary>
		/// Gets the data item bound to the control.
		/// </summary>
		[DefaultValue(null), Description("The data item bound to the control.")]
		public object DataItem
		{
			get { return dataItem; }
			internal set { dataItem = value; }
		}

		protected override void PerformSelect()
		{
			// With a DataSourceID, the DataBinding event is raised inside the select callback;
			// otherwise it is raised before the select. Either way it is raised once.
			if (!IsBoundUsingDataSourceID)
				OnDataBinding(EventArgs.Empty);

			// We don't support server-side data filtering
			// but we do allow implementing it in the inheritors
			GetData().Select(CreateDataSourceSelectArguments(),
				delegate(IEnumerable data)
				{
					if (IsBoundUsingDataSourceID)
					{
						OnDataBinding(EventArgs.Empty);
					}
					PerformDataBinding(data);
				});
			// After the select, binding is marked complete and DataBound is raised.
			RequiresDataBinding = false;
			MarkAsDataBound();

			OnDataBound(EventArgs.Empty);
		}

		protected override void PerformDataBinding(IEnumerable retrievedData)
		{
			// Only the first item is used; an empty sequence returns early and leaves both
			// DataItem and Value unchanged.
			base.PerformDataBinding(retrievedData);

			string str = null;

			if (retrievedData != null)
			{
				var dataSourceEnumerator = retrievedData.GetEnumerator();
				if (!dataSourceEnumerator.MoveNext())
					return;

				// DataItem is set before the design-mode check, so the designer still sees the
				// bound item.
				DataItem = dataSourceEnumerator.Current;

				// Do not continue with actually changing the state of control if we are in Design Mode
				if (DesignMode)
					return;

				// If no DataValueField is specified, the initial Value is taken
				// from the first property of the first data item.
				if (!string.IsNullOrEmpty(DataValueField))
				{
					// Get ValueField value by DataValueField
					str = DataBinder.GetPropertyValue(dataSourceEnumerator.Current, DataValueField, null);
				}
				else
				{
					// Reads the first property in TypeDescriptor order; a null value, or an item
					// with no properties, leaves str null and Value unchanged.
					PropertyDescriptorCollection dataItemProperies = TypeDescriptor.GetProperties(dataSourceEnumerator.Current);
					if (dataItemProperies.Count >= 1)
					{
						if (dataItemProperies[0].GetValue(dataSourceEnumerator.Current) != null)
						{
							str = dataItemProperies[0].GetValue(dataSourceEnumerator.Current).ToString();
						}
					}
				}

				// ColorConverter accepts names and hex strings such as Red or #FF0000; a string it
				// cannot parse throws instead of being skipped.
				ColorConverter converter = new ColorConverter();
				Object converted = str != null ? converter.ConvertFrom(str) : null;

				if (converted != null)
				{
					this.Value = (Color)converted;
				}
			}
		}

		#endregion

        #region Events

		/// <summary>
		/// Raised when the control's value has changed.
		/// </summary>
		[Category("Misc"), Description("Raised when the control's value has changed.")]
		public event System.EventHandler<ValueChangedEventArgs<Color>> ValueChanged;

		/// <summary>
		/// Raises ValueChanged only when a handler is attached; it is called from
		/// RaisePostDataChangedEvent.
		/// </summary>
		protected virtual void OnValueChanged(ValueChangedEventArgs<Color> e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		/// <summary>
		/// Raised when the component starts loading data from a file or memory stream.
		/// </summary>
        [Description("Raised when the component starts loading data from a file or memory stream.")]
        [Category("Misc")] 
        public event EventHandler BeginLoad;

        /// <summary>
        /// Raised at the start of LoadFromXml(XmlDocument), before any property is read.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (BeginLoad != null)
            {
                BeginLoad(this, e);
            }
        }

		/// <summary>
		/// Raised when the component ends loading data from a file or memory stream.
		/// </summary>
        [Category("Misc")] 
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad;

        /// <summary>
        /// Raised from the finally block of LoadFromXml(XmlDocument), after reading succeeds or
        /// fails.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            if (EndLoad != null)
            {
                EndLoad(this, e);
            }
        }

        #endregion

		#region Client-Side Properties

		/// <summary>
		/// Forwards to a static member of ClientManager, so a value set through one control applies
		/// to every control that reads ClientManager.ClientScriptMode.
		/// </summary>
		public ClientScriptMode ClientScriptMode
		{
			get { return ClientManager.ClientScriptMode; }
			set { ClientManager.ClientScriptMode = value; }
		}

		/// <summary>
		/// Gets/sets the name of a JavaScript function that should be invoked when the value changes.
		/// </summary>
		[DefaultValue(""), Category("Client events"), Description("The name of a JavaScript function that should be invoked when the value changes.")]
		public string ValueChangedScript
		{
			// Client event names live in plain fields, not ViewState, so they must be set on every
			// request, as markup does.
			get { return valueChangedScript; }
			set { valueChangedScript = value; }
		}

		/// <summary>
		/// Gets/sets the name of a JavaScript function that is invoked when the control is loaded.
		/// </summary>
		[DefaultValue(""), Category("Client events"), Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets/sets the name of a JavaScript function that is invoked when the control's popup is about to be opened.
		/// </summary>
		[DefaultValue(""), Category("Client events"), Description("The name of a JavaScript function that is invoked when the control's popup is about to be opened.")]
		public string PopupOpeningScript
		{
			get { return popupOpeningScript; }
			set { popupOpeningScript = value; }
		}

		/// <summary>
		/// Gets/sets the name of a JavaScript function that is invoked when the control's popup is about to be closed.
		/// </summary>
		[DefaultValue(""), Category("Client events"), Description("The name of a JavaScript function that is invoked when the control's popup is about to be closed.")]
		public string PopupClosingScript
		{
			get { return popupClosingScript; }
			set { popupClosingScript = value; }
		}

		/// <summary>
		/// Gets/sets the name of a JavaScript function that is invoked when the control's popup is opened.
		/// </summary>
		[DefaultValue(""), Category("Client events"), Description("The name of a JavaScript function that is invoked when the control's popup is opened.")]
		public string PopupOpenScript
		{
			get { return popupOpenScript; }
			set { popupOpenScript = value; }
		}

		/// <summary>
		/// Gets/sets the name of a JavaScript function that is invoked when the control's popup is closed.
		/// </summary>
		[DefaultValue(""), Category("Client events"), Description("The name of a JavaScript function that is invoked when the control's popup is closed.")]
		public string PopupCloseScript
		{
			get { return popupCloseScript; }
			set { popupCloseScript = value; }
		}

		/// <summary>
		/// The empty defaults match the DefaultValue attributes on the client event properties.
		/// </summary>
		string popupOpeningScript = string.Empty,
			popupClosingScript = string.Empty,
			popupOpenScript = string.Empty,
			popupCloseScript = string.Empty,
			valueChangedScript = string.Empty,
			controlLoadedScript = string.Empty;

		#endregion
    }
}
