/*
 * Implements a numeric up-down input for ASP.NET Web Forms. It renders a styled div holding a text
 * span, a hidden input and two anchor buttons, and passes its settings to a client-side script
 * component through ScriptManager. Nearly every setting lives in ViewState, and the getter returns
 * a default while the setting is unset. During PreRender the control checks Value against Minimum
 * and Maximum, registers itself and a hidden field, and adds a submit statement that writes the
 * client state as JSON into that field. On postback LoadPostData reads the JSON back, and a
 * changed Value raises ValueChanged; it also binds from data sources and persists settings to XML.
 */
using App.About;
using IxvoTran.Common.WebForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// An ASP .NET Ajax control for numeric input.
    /// </summary>
    [ValidationProperty("Value")]
    [Designer(typeof(Design.BaseDesigner))]
    public class NumericUpDown : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
    {
        /// <summary>
        /// Holds the first item taken from the data source in PerformDataBinding. It is kept even
        /// in design mode, where no Value is read from it.
        /// </summary>
        private object _dataItem;
        /// <summary>
        /// Set in LoadPostData just before Value is overwritten from the post, then read by
        /// RaisePostDataChangedEvent so that ValueChanged can report both the old and the new
        /// value.
        /// </summary>
        private double? _oldValue;
        /// <summary>
        /// Assigned in OnPreRender and used again in Render to register script descriptors, so
        /// Render outside design mode depends on OnPreRender having run first on the same request.
        /// </summary>
        ScriptManager sm;
        /// <summary>
        /// Names of client functions for the four client events. These are plain fields, not
        /// ViewState, so a value set from code on one request is gone on the next unless it is set
        /// again.
        /// </summary>
        private string _valueChangedScript;
        private string _controlLoadedScript;
        private string _valueInvalidScript;
        private string _validationStateChangedScript;
        /// <summary>
        /// True only when Theme was last set to a concrete theme. It becomes false when Inherit is
        /// assigned, and IsThemed exposes it.
        /// </summary>
        private bool _isThemed;
        /// <summary>
        /// Compared against in the LicenseKey setter, so assigning the same key twice registers it
        /// only once.
        /// </summary>
        string _licenseKey = string.Empty;

        /// <summary>
        /// Initializes a new instance of the control.
        /// </summary>
        public NumericUpDown()
        {

        }

        /// <summary>
        /// Builds a binary string from Value using "l" for a set bit and "O" for a clear bit. Value
        /// is truncated to a long first, so 5.9 is treated as 5. Example: 5 gives highestPow2 = 2,
        /// so the string starts as "l" and 4 is subtracted, leaving 1. At i = 1 the power 2 exceeds
        /// 1 and an "O" is added; at i = 0 the power 1 fits and an "l" is added, giving "lOl".
        /// </summary>
        private string ConvertToBase2()
        {
            long total = (long)Value.Value;
            // Zero needs its own case because Math.Log(0, 2) would not give a usable exponent for
            // the loop below.
            if (total == 0)
                return "O";

            // The sign is removed here so the bit loop only ever works on a non-negative
            // magnitude; the sign comes back as a prefix at the end.
            bool isNegative = total < 0;
            if (isNegative)
                total *= -1;

            // The integer part of log2 is the position of the leading bit. For example, 13 gives
            // 3, because 8 <= 13 < 16.
            int highestPow2 = (int)Math.Log(total, 2);

            // The leading bit is always set, so the builder starts with it, and its weight is
            // subtracted on the next line before the lower bits are examined.
            StringBuilder strBuilder = new StringBuilder("l");

            total -= (long)Math.Pow(2, highestPow2);

            // Walks from the next bit down to bit 0, so exactly highestPow2 more characters are
            // appended after the leading one.
            for (int i = highestPow2 - 1; i >= 0; i--)
            {
                long power = (long)Math.Pow(2, i);
                // A bit is clear whenever its weight exceeds what is left of the number; otherwise
                // it is set and its weight is subtracted.
                if (power > total)
                {
                    strBuilder.Append("O");
                    continue;
                }
                strBuilder.Append("l");
                total -= power;
            }

            // Negative numbers in base 2 have 
            // an ISNEGATIVE identifire before them.
            if (isNegative)
                strBuilder.Insert(0, "ISNEGATIVE");

            return strBuilder.ToString();
        }

        /// <summary>
        /// Converts the truncated integer part of Value to upper-case hexadecimal with a "0x"
        /// prefix. Example: 255 gives 255 % 16 = 15, which is "F", leaving 15; then 15 % 16 = 15
        /// adds another "F" and leaves 0. The result is "0xFF". A negative value gets "-0x" before
        /// the digits of its magnitude.
        /// </summary>
        private string ConvertToBase16()
        {
            string result = string.Empty;
            long total = (long)Value.Value;

            bool isNegative = total < 0;
            if (isNegative)
                total *= -1;

            // A do-while is used so that zero still produces a single "0" digit, giving "0x0"
            // instead of a bare prefix.
            long added = 0;
            do
            {
                added = total % 16;
                // Each remainder is a digit from least to most significant, so it is inserted at
                // the front to build the string in reading order.
                result = result.Insert(0, Convert.ToString(added, 16).ToUpper(this.Culture));
                total = total / 16;
            } while (total != 0);

            result = result.Insert(0, isNegative ? "-0x" : "0x");

            return result;
        }

        /// <summary>
        /// Gets the actual value of the control and the numbering notation.
        /// </summary>
        private string GetValueOfControl()
        {
            // Produces the text shown in the span and stored in the hidden input. Base 2 and 16
            // apply only to the Number display type; Currency and Percent always use the culture's
            // own formats.
            string numValue;
            // A null Value renders as empty text, so the conversions below can read Value.Value
            // safely.
            if (Value == null)
            {
                return string.Empty;
            }

            // All formatting uses the control's Culture, not the thread culture, so separators and
            // symbols match what is sent to the client in the culture descriptor.
            NumberFormatInfo format = this.Culture.NumberFormat;

            switch (DisplayType)
            {
                case NumericDisplayType.Number:
                    if (Base == NumberBase.Base2)
                    {
                        numValue = ConvertToBase2();
                    }
                    else if (Base == NumberBase.Base16)
                    {
                        numValue = ConvertToBase16();
                    }
                    else
                    {
                        // Builds a format with exactly DecimalDigits zeros after the point. For
                        // example, 3 digits gives "#,0.000", and 1234.5 with the invariant culture
                        // formats as "1,234.500".
                        if (this.DecimalDigits > 0)
                        {
                            int digits = this.DecimalDigits;

                            StringBuilder sb = new StringBuilder();
                            while (digits > 0)
                            {
                                sb.Append("0");
                                digits--;
                            }

                            numValue = Value.Value.ToString("#,0." + sb, format);
                        }
                        else
                        {
                            // With no decimal digits the value is rounded to a whole number, and
                            // group separators are still included.
                            numValue = Value.Value.ToString("#,0", this.Culture);
                        }
                    }
                    break;
                case NumericDisplayType.Currency:
                    // The "C" format uses the culture's currency symbol, pattern and currency
                    // decimal digits. DecimalDigits is not applied here.
                    numValue = Value.Value.ToString("C", format);
                    break;
                case NumericDisplayType.Percent:
                    // Value is treated as a whole percentage, so it is divided by 100 because "P"
                    // multiplies by 100. A Value of 25 becomes 0.25 and is shown as twenty-five
                    // percent.
                    numValue = (Value.Value / 100).ToString("P", format);
                    break;
                default:
                    numValue = Value.Value.ToString("#,0", this.Culture);
                    break;
            }

            // Group separators are stripped after formatting, so the format strings above can
            // always include them.
            if (!ShowThousands)
            {
                // Picks the separator that matches the display type. The currency or percent
                // separator can differ from the number separator in some cultures.
                string groupSeparator = DisplayType == NumericDisplayType.Number ? format.NumberGroupSeparator :
                DisplayType == NumericDisplayType.Currency ? format.CurrencyGroupSeparator : format.PercentGroupSeparator;

                // For example, "1,234.50" becomes "1234.50" with the invariant culture.
                numValue = numValue.Replace(groupSeparator, "");
            }

            return numValue;
        }

        /// <summary>
        /// Converts the control value to its string representation.
        /// </summary>
        /// <returns>The string representation of the control value.</returns>
        #region ToString()
        public override string ToString()
        {
            // Returns the same formatted text that is rendered, not the raw double that the Text
            // property returns.
            return GetValueOfControl();
        }
        #endregion ToString()

        #region OnPreRender(EventArgs e)
        /// <summary>
        /// Validates the range, registers the script control and stylesheet, then sets up the
        /// hidden state field that carries the client state back on submit. The range check runs on
        /// every render. With AutoConstrain, an out-of-range Value is clamped instead of rejected;
        /// a null Value passes both branches unchanged, because lifted comparisons with null are
        /// false.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            // Adds the shared client scripts to the page before the ScriptManager registration
            // further down.
            new ClientManager().AddScriptsToPage(Page);

            // Equal bounds are allowed; for example, Minimum = Maximum = 5 is accepted.
            if (this.Maximum < this.Minimum)
                throw new ArgumentOutOfRangeException(nameof(Minimum), $"{nameof(Maximum)} must be greater than or equal to {nameof(Minimum)}");

            if (this.AutoConstrain)
            {
                // For example, with a range of 0 to 100 a Value of 150 becomes 100, and a Value of
                // -3 becomes 0.
                if (Value > Maximum)
                    Value = Maximum;
                else if (Value < Minimum)
                    Value = Minimum;
            }
            else
            {
                // Without AutoConstrain, an out-of-range value stops the render with an exception
                // instead of being adjusted.
                if (Value > Maximum || Value < Minimum)
                    throw new ArgumentOutOfRangeException("Value", "value must be between minimum and maximum specified");
            }

            // The page must contain a ScriptManager. The reference is kept in sm because Render
            // calls RegisterScriptDescriptors on it later.
            sm = ScriptManager.GetCurrent(Page);
            if (sm == null)
                throw new HttpException("Ajax library is not referenced");
            // Registering during PreRender is what lets ScriptManager call GetScriptReferences and
            // accept the descriptors registered in Render.
            sm.RegisterScriptControl(this);

            // Adds the embedded stylesheet link to the page head at most once per page, however
            // many instances there are.
            RegisterStyleSheet();

            base.OnPreRender(e);

            // Registers an empty hidden field named by HiddenFieldName, which the submit statement
            // below fills in.
            Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");

            // Makes the page call LoadPostData on every postback even though no posted field
            // carries this control's UniqueID.
            Page.RegisterRequiresPostBack(this);

            // On form submit, the hidden field receives whatever the client-side toJson function
            // returns. LoadPostData expects a JSON object with the keys that GetScriptDescriptors
            // sends.
            string post = "document.getElementById(\"" + HiddenFieldName +
                "\").value = toJson();";

            // The key includes ClientID, so each instance registers its own statement and two
            // controls on one page do not overwrite each other.
            Page.ClientScript.RegisterOnSubmitStatement(GetType(), ClientID + "_control_state", post);
        }

        /// <summary>
        /// The link is added only when the page has a header control and no existing link in it
        /// already points to the same resource URL.
        /// </summary>
        private void RegisterStyleSheet()
        {
            HtmlLink style = new HtmlLink();
            string styleUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(),
            "IxvoTran.UI.WebForms.Resources.numericupdown.css");
            // Matches on Href, so a second control of this type on the same page finds the first
            // link and skips adding a duplicate.
            if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(c => c.Href == styleUrl).ToList().Count == 0)
            {
                style.Href = styleUrl;
                style.Attributes.Add("type", "text/css");
                style.Attributes.Add("rel", "stylesheet");
                Page.Header.Controls.Add(style);
            }
        }
        #endregion OnPreRender()

        #region Render(HtmlTextWriter writer)
        /// <summary>
        /// Writes the optional label and its wrapping span around the base div rendering, and
        /// registers script descriptors outside design mode. Attributes added to the writer apply
        /// to the next begin tag, so the order of AddAttribute and RenderBeginTag calls decides
        /// which element gets which style.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Theme name and button visibility feed the CSS classes; for example, the Standard
            // theme without buttons gives a class list containing "mf-Standard" and
            // "mf-numericupdown-no-buttons".
            string className = string.Format("mf-controls mf-{0}{1} mf-widget mf-state-default mf-corner-all",
                Theme.ToString(), ShowButtons ? string.Empty : " mf-numericupdown-no-buttons");

            // A throw-away Style carries only the control's font settings, so the same font
            // attributes can be applied to the wrapper span and to the inner elements.
            Style style = new Style();
            style.Font.MergeWith(Font);

            // A wrapping span is opened only when a label is shown; the matching end tag is
            // written near the end of this method under the same condition.
            if (!string.IsNullOrEmpty(Label))
                if (LabelPosition != TabAlignment.None)
                {
                    style.AddAttributesToRender(writer);
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                }

            // Left and Top labels are written before the control. Top adds a line break so the
            // label sits above it.
            if (!string.IsNullOrEmpty(Label))
                if (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();

                    if (LabelPosition == TabAlignment.Top)
                        writer.Write("<br />");
                }

            // In the designer an extra inline-block span wraps the output; it is closed at the end
            // of the method.
            if (DesignMode)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }

            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");

            // Skipped in design mode, where OnPreRender has not set sm.
            if (!DesignMode)
                sm.RegisterScriptDescriptors(this);

            // These attributes are consumed by base.Render when it opens the div from TagKey.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");

            // The margin on the side facing the label separates the label from the input box.
            if (!string.IsNullOrEmpty(Label))
                if (LabelPosition == TabAlignment.Left)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, "5px");

            if (!string.IsNullOrEmpty(Label))
                if (LabelPosition == TabAlignment.Right)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.MarginRight, "5px");

            writer.AddAttribute("role", "numericupdown");

            // Opens the div with the collected attributes and calls RenderContents for the inner
            // elements.
            base.Render(writer);

            // Right and Bottom labels are written after the control. Bottom puts a line break
            // first so the label sits underneath.
            if (!string.IsNullOrEmpty(Label))
                if (LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom)
                {
                    if (LabelPosition == TabAlignment.Bottom)
                        writer.Write("<br />");
                    writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();
                }

            // Closes the wrapper span opened under the same condition at the top of the method.
            if (!string.IsNullOrEmpty(Label))
                if (LabelPosition != TabAlignment.None)
                    writer.RenderEndTag();

            if (DesignMode)
                writer.RenderEndTag();
        }

        /// <summary>
        /// Writes the inner elements in a fixed order: the visible value span, a hidden input
        /// holding the same formatted text, then the up and down anchors. In design mode it also
        /// imports the stylesheet inline, because the designer's page has no header link.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The designer surface does not get the stylesheet link from OnPreRender, so it is
            // imported directly here.
            if (DesignMode)
            {
                if (Page != null)
                {
                    string resourceClientUrl = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.UI.WebForms.Resources.numericupdown.css");

                    writer.Write("<style type=\"text/css\" >" +
                    "@import url('" + resourceClientUrl + "');" +
                    "</style>");
                }
            }

            // Reapplies the control font to each inner element separately, because the outer div's
            // font style is not relied on here.
            Style style = new Style();
            style.Font.MergeWith(Font);

            // TextAlignment is written in lower case to form a valid CSS value, for example
            // "right".
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-numericupdown-text mf-state-default");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());

            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

            // Setting line-height equal to height vertically centres a single line of text inside
            // the span.
            writer.AddStyleAttribute("line-height", Height.ToString());
            writer.AddStyleAttribute("height", Height.ToString());

            style.AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            // The displayed text comes from GetValueOfControl, so it reflects DisplayType, Base,
            // DecimalDigits and ShowThousands.
            writer.Write(GetValueOfControl());
            writer.RenderEndTag();

            // The hidden input gets the same classes and styles as the visible span and carries
            // the same formatted value.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-numericupdown-hidden mf-state-default");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");

            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

            style.AddAttributesToRender(writer);
            // The value is the formatted text, not the raw number; for example, "1,234.50" with
            // the invariant culture and default settings.
            writer.AddAttribute(HtmlTextWriterAttribute.Value, GetValueOfControl());
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            // The up button is an empty anchor; its look comes from the CSS class.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-numericupdown-up-button mf-state-default");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");

            // The designer cannot rely on the stylesheet's image references, so the button image
            // is set inline from the embedded resource.
            if (DesignMode)
            {
                string resourceName = string.Format("IxvoTran.UI.WebForms.Resources.numericupdown-buttons.png",
                    Theme.ToString());

                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, Page.ClientScript.GetWebResourceUrl(GetType(),
                    resourceName));
            }
            writer.AddAttribute("role", "numericupdown");
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.RenderEndTag();

            // The down button follows the same pattern as the up button, including the design-mode
            // background image.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-numericupdown-down-button mf-state-default");

            if (DesignMode)
            {
                string resourceName = string.Format("IxvoTran.UI.WebForms.Resources.numericupdown-buttons.png",
                    Theme.ToString());

                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, Page.ClientScript.GetWebResourceUrl(GetType(),
                    resourceName));
            }

            writer.AddAttribute("role", "numericupdown");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");

            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.RenderEndTag();

        }
        #endregion Render(HtmlTextWriter writer)

        #region DataBinding

        /// <summary>
        /// The name of the column of the bound object to represent.
        /// </summary>
        [DefaultValue("")]
        [Description("The field from the data source to bind to the Value property of the control.")]
        public string DataValueField
        {
            // Returns an empty string instead of null when the field was never set.
            get
            {
                if (ViewState["DataValueField"] == null) return string.Empty;
                else return (string)ViewState["DataValueField"];
            }

            // After initialization a change marks the control for rebinding, so the new field is
            // used on the next data bind.
            set
            {
                ViewState["DataValueField"] = value;
                if (Initialized)
                    OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// Set only from within the assembly, by PerformDataBinding. It holds the first record of
        /// the last bind, and is null until a bind returns at least one record.
        /// </summary>
        [DefaultValue(null)]
        [Description("The data item bound to the control.")]
        public object DataItem
        {
            get
            {
                return _dataItem;
            }
            internal set
            {
                _dataItem = value;
            }
        }

        /// <summary>
        /// Follows the DataBoundControl select sequence. When the control is bound through the
        /// DataSource property, DataBinding is raised before the select; when it is bound through
        /// DataSourceID, DataBinding is raised inside the callback, once data is available.
        /// </summary>
        protected override void PerformSelect()
        {
            if (!IsBoundUsingDataSourceID)
                OnDataBinding(EventArgs.Empty);

            // The callback receives the retrieved records and passes them to PerformDataBinding.
            GetData().Select(CreateDataSourceSelectArguments(),
                delegate (IEnumerable retrievedData)
                {
                    if (IsBoundUsingDataSourceID)
                        OnDataBinding(EventArgs.Empty);
                    PerformDataBinding(retrievedData);
                });

            // Clears the rebinding flag and marks the control as bound so the same request does
            // not bind again, then raises DataBound.
            RequiresDataBinding = false;
            MarkAsDataBound();

            OnDataBound(EventArgs.Empty);
        }

        /// <summary>
        /// Only the first record is used. With no records, Value and DataItem keep their previous
        /// values. With a record, Value comes from DataValueField when it is set, or from the
        /// record's first property otherwise; an empty or null result sets Value to null.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable retrievedData)
        {
            base.PerformDataBinding(retrievedData);

            if (retrievedData != null)
            {
                IEnumerator e = retrievedData.GetEnumerator();
                // MoveNext must succeed before Current is read; an empty sequence returns at the
                // next check.
                bool hasData = e.MoveNext();
                string dbValue = null;

                if (!hasData)
                    return;

                DataItem = e.Current;

                // In the designer only DataItem is stored, and Value is left untouched.
                if (DesignMode)
                    return;

                // GetPropertyValue with a null format returns the field's value as a string.
                if (!string.IsNullOrEmpty(DataValueField))
                    dbValue = DataBinder.GetPropertyValue(e.Current, DataValueField, null);
                else
                {
                    // Without DataValueField, the first property reported by TypeDescriptor is
                    // used. A record with no properties leaves dbValue null, so Value is set to
                    // null.
                    PropertyDescriptorCollection propDescCollection = TypeDescriptor.GetProperties(e.Current);
                    if (propDescCollection.Count >= 1)
                    {
                        if (propDescCollection[0].GetValue(e.Current) != null)
                            dbValue = propDescCollection[0].GetValue(e.Current).ToString();
                    }
                }

                // double.Parse with no culture argument uses the current thread culture, so the
                // data text must follow that culture's number format.
                if (!string.IsNullOrEmpty(dbValue))
                {
                    Value = double.Parse(dbValue);
                }
                else
                {
                    Value = null;
                }
            }
        }

        #endregion

        #region IScriptControl
        /// <summary>
        /// Builds the client component description. Event handlers are attached only when a
        /// function name is set, and every behaviour and format setting is sent as a property. The
        /// key names here must match the keys read back in LoadPostData, because the client returns
        /// them in the JSON it writes to the hidden field.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // The first argument is the client type that ScriptManager creates, and it is attached
            // to the element with this ClientID.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.NumericUpDown", ClientID);

            JavaScriptSerializer serializer = new JavaScriptSerializer();

            if (!string.IsNullOrEmpty(ValueInvalidScript))
                descriptor.AddEvent("valueInvalid", ValueInvalidScript);

            if (!string.IsNullOrEmpty(ValidationStateChangedScript))
                descriptor.AddEvent("validationStateChanged", ValidationStateChangedScript);

            if (!string.IsNullOrEmpty(ValueChangedScript))
                descriptor.AddEvent("valueChanged", ValueChangedScript);

            if (!string.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("load", ControlLoadedScript);

            // Minimum, maximum and autoConstrain are sent to the client but are not read back in
            // LoadPostData, so on the server they keep their ViewState values.
            descriptor.AddProperty("isEnabled", Enabled);
            descriptor.AddProperty("autoPostBack", AutoPostBack);
            descriptor.AddProperty("allowEmptyInput", AllowEmptyInput);
            descriptor.AddProperty("submitOnEnter", SubmitOnEnter);
            descriptor.AddProperty("minimum", Minimum);
            descriptor.AddProperty("maximum", Maximum);
            descriptor.AddProperty("value", Value);
            descriptor.AddProperty("smallChange", SmallChange);
            descriptor.AddProperty("decimalDigits", DecimalDigits);
            descriptor.AddProperty("autoReverse", AutoReverse);
            descriptor.AddProperty("autoConstrain", AutoConstrain);
            // Sends the culture name and its number and date formats, so the client can format
            // with the same separators and symbols as GetValueOfControl.
            descriptor.AddProperty("culture", new
            {
                Name = Culture.Name,
                NumberFormat = Culture.NumberFormat,
                DateTimeFormat = Culture.DateTimeFormat
            });
            descriptor.AddProperty("displayType", DisplayType);
            descriptor.AddProperty("showThousands", ShowThousands);
            descriptor.AddProperty("numberBase", Base);
            descriptor.AddProperty("showButtons", ShowButtons);

            // A single descriptor describes the whole control.
            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Every script is an embedded resource of the assembly that contains this type.
        /// ScriptManager includes them for the page in the order listed.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference>() {

                new ScriptReference("IxvoTran.UI.WebForms.Resources.ixvotran-jquery.js",GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.ixvotran-jquery-ui.js",GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.ixvotran-jquery-numericupdown.js",GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.ixvotran-widgets.js",GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.ixvotran-interactions.js",GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.ixvotran-touch.js",GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.json.min.js",GetType().Assembly.FullName)
            };
        }
        #endregion

        #region SaveToXml/LoadFromXml
        /// <summary>
        /// Saves the control's settings to an XML file.
        /// </summary>
        /// <param name="fileName">Specifies the file to save the settings to.</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // Always writes a new document, so any existing file at fileName is replaced by the
            // saved settings.
            XmlDocument xmlDoc = new XmlDocument();
            SaveToXml(xmlDoc, includeUnalteredProperties);
            xmlDoc.Save(fileName);
        }

        /// <summary>
        /// Saves the control's settings to an XmlDocument.
        /// </summary>
        /// <param name="document">Specifies the document to save the settings to.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // New saves always record the latest format version, which LoadFromXml reads back and
            // passes to the persist context.
            var formatVersion = XmlPersistContext.LatestFormat;

            // The settings element becomes the root of an empty document, or a child of the
            // existing root, so several components can share one document.
            XmlElement settings = document.CreateElement("WebFormsComponentSettings");
            settings.SetAttribute("formatVersion", formatVersion.ToString());

            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(settings);
            else
                document.AppendChild(settings);

            // With includeUnalteredProperties false, SaveProperties writes only the settings that
            // differ from their defaults.
            XmlPersistContext context = new XmlPersistContext(this, document, formatVersion);
            context.IncludeUnalteredProperties = includeUnalteredProperties;
            SaveProperties("Settings", settings, context);
        }

        /// <summary>
        /// Loads control settings from an XML file.
        /// </summary>
        /// <param name="fileName">Specifies the file to load the settings from.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            // Creates a new document so loading a file never mixes with earlier content.
            XmlDocument xmlDoc = new XmlDocument();
            // With no XmlResolver, the loader does not fetch external entities or DTDs referenced
            // by the file.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fileName);

            LoadFromXml(xmlDoc, loadProperties);
        }

        /// <summary>
        /// Loads control settings from an XmlDocument.
        /// </summary>
        /// <param name="document">Specifies the document to load the settings from.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            // Accepts a document whose root is the settings element, or one where it is a direct
            // child of the root, matching both placements SaveToXml can produce.
            XmlElement settings;

            if (document.DocumentElement.Name == "WebFormsComponentSettings")
                settings = document["WebFormsComponentSettings"];
            else
                settings = document.DocumentElement["WebFormsComponentSettings"];

            // The stored version is parsed and passed to the persist context for reading.
            int formatVersion = ValueConverter.ParseInt32(settings.GetAttribute("formatVersion"));

            XmlPersistContext context = new XmlPersistContext(this, document, formatVersion);
            try
            {
                // BeginLoad is raised before any property changes, and the finally block raises
                // EndLoad even when loading throws.
                OnBeginLoad(EventArgs.Empty);

                // With loadProperties false, only the two load events are raised and no property
                // is read.
                if (loadProperties)
                    LoadProperties("Settings", settings, context);
            }
            catch (Exception ex) { throw ex; }
            finally { OnEndLoad(EventArgs.Empty); }
        }
        #endregion

        /// <summary>
        /// Writes each setting under a child element named by name. The defaults tested here must
        /// stay equal to the fallbacks in LoadProperties, so a skipped property is restored to the
        /// same value when it is loaded again.
        /// </summary>
        internal void SaveProperties(string name, XmlElement element, XmlPersistContext context)
        {
            XmlElement settings = context.AddChildElement(name, element, "");

            // When true, every property is written whatever its value.
            bool include = context.IncludeUnalteredProperties;

            if (include || Theme != ThemeType.Standard)
                context.WriteEnum(Theme, "Theme", settings);

            // 154 by 22 pixels matches the Width and Height getter defaults.
            if (include || Width != Unit.Pixel(154))
                context.WriteUnit(Width, "Width", settings);

            if (include || Height != Unit.Pixel(22))
                context.WriteUnit(Height, "Height", settings);

            if (include || !string.IsNullOrEmpty(this.CssClass))
                context.WriteString(this.CssClass, "CssClass", settings);

            if (include || AutoPostBack)
                context.WriteBool(AutoPostBack, "AutoPostBack", settings);

            if (include || !AllowEmptyInput)
                context.WriteBool(AllowEmptyInput, "AllowEmptyInput", settings);

            if (include || AutoConstrain)
                context.WriteBool(AutoConstrain, "AutoConstrain", settings);

            if (include || AutoReverse)
                context.WriteBool(AutoReverse, "AutoReverse", settings);

            if (include || Base != NumberBase.Base10)
                context.WriteEnum(Base, "Base", settings);

            if (include || DecimalDigits != 2)
                context.WriteInt(DecimalDigits, "DecimalDigits", settings);

            if (include || DisplayType != NumericDisplayType.Number)
                context.WriteEnum(DisplayType, "DisplayType", settings);

            // Minimum 0, Maximum 100 and SmallChange 1 match the getter defaults, so unchanged
            // bounds are not written.
            if (include || Minimum != 0)
                context.WriteDouble(Minimum, "Minimum", settings);

            if (include || Maximum != 100)
                context.WriteDouble(Maximum, "Maximum", settings);

            if (include || !SmallChange.Equals(1))
                context.WriteDouble(SmallChange, "SmallChange", settings);

            if (include || !string.IsNullOrEmpty(DataValueField))
                context.WriteString(DataValueField, "DataValueField", settings);

            if (include || !string.IsNullOrEmpty(Label))
                context.WriteString(Label, "Label", settings);

            if (include || LabelPosition != TabAlignment.Left)
                context.WriteEnum(LabelPosition, "LabelPosition", settings);

            if (include || !SubmitOnEnter)
                context.WriteBool(SubmitOnEnter, "SubmitOnEnter", settings);

            if (include || this.TextAlignment != TextAlignment.Right)
                context.WriteEnum(this.TextAlignment, "TextAlignment", settings);

            if (include || !ShowButtons)
                context.WriteBool(ShowButtons, "ShowButtons", settings);

            if (include || !ShowThousands)
                context.WriteBool(ShowThousands, "ShowThousands", settings);

            // A null Value is written only when all properties are included.
            if (include || Value != null)
                context.WriteDoubleNullable(Value, "Value", settings);

            // The Culture getter returns the CultureInfo.InvariantCulture instance when nothing is
            // set, so an unset culture is skipped.
            if (include || Culture != CultureInfo.InvariantCulture)
                context.WriteCulture(Culture, "Culture", settings);

        }

        /// <summary>
        /// Reads each setting back from the element named by name. A missing attribute falls back
        /// to the same default that SaveProperties skips, which makes a partial save round-trip.
        /// </summary>
        internal void LoadProperties(string name, XmlElement element, XmlPersistContext context)
        {
            XmlElement settings = element.SelectSingleNode(name) as XmlElement;

            // A document without the named element is rejected with an exception before any
            // property is changed.
            if (settings == null)
                throw new FileLoadException("Element not found");

            // Assigning Theme here also updates the themed flag through the Theme setter.
            Theme = (ThemeType)context.ReadEnum("Theme", settings, ThemeType.Standard);
            Width = context.ReadUnit("Width", settings, Unit.Pixel(154));
            Height = context.ReadUnit("Height", settings, Unit.Pixel(22));
            this.CssClass = context.ReadString("CssClass", settings, "");
            AutoPostBack = context.ReadBool("AutoPostBack", settings, false);
            AllowEmptyInput = context.ReadBool("AllowEmptyInput", settings, true);
            AutoConstrain = context.ReadBool("AutoConstrain", settings, false);
            AutoReverse = context.ReadBool("AutoReverse", settings, false);
            Base = (NumberBase)context.ReadEnum("Base", settings, NumberBase.Base10);
            // DecimalDigits goes through its setter, so a stored value outside 0 to 15 is clamped
            // on load.
            DecimalDigits = context.ReadInt("DecimalDigits", settings, 2);
            DisplayType = (NumericDisplayType)context.ReadEnum("DisplayType", settings, NumericDisplayType.Number);
            // Minimum and Maximum are assigned without a range check; the check happens later in
            // OnPreRender.
            Minimum = context.ReadDouble("Minimum", settings, 0);
            Maximum = context.ReadDouble("Maximum", settings, 100);
            SmallChange = context.ReadDouble("SmallChange", settings, 1);
            DataValueField = context.ReadString("DataValueField", settings, "");
            Label = context.ReadString("Label", settings, "");
            LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", settings, TabAlignment.Left);
            SubmitOnEnter = context.ReadBool("SubmitOnEnter", settings, true);
            this.TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment",
                settings, TextAlignment.Right);
            ShowButtons = context.ReadBool("ShowButtons", settings, true);
            ShowThousands = context.ReadBool("ShowThousands", settings, true);
            // Value is read after the bounds, and a missing attribute gives null.
            Value = context.ReadDoubleNullable("Value", settings, null);
            Culture = context.ReadCulture("Culture", settings, CultureInfo.InvariantCulture);
        }

        #region IPostBackDataHandler

        /// <summary>
        /// Reads the JSON state that the submit statement wrote into the hidden field and copies
        /// the client-editable settings back onto the control. It returns true only when Value
        /// changed, which makes the page call RaisePostDataChangedEvent later in the lifecycle.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool handled = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            // An empty or missing field, for example when the form was posted without running the
            // submit statement, changes nothing and reports no change.
            string hidden = postCollection[HiddenFieldName];
            if (!string.IsNullOrEmpty(hidden))
            {

                //JSON
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Numbers are converted with Parse on their string form because
                // JavaScriptSerializer can return them as int, decimal or double depending on the
                // JSON text. Booleans are cast directly.
                Dictionary<string, object> values =
                    serializer.Deserialize<Dictionary<string, object>>(hidden);
                {
                    // Each key is read unconditionally, so the JSON must contain all of them.
                    this.Enabled = (bool)values["isEnabled"];
                    AutoPostBack = (bool)values["autoPostBack"];
                    AllowEmptyInput = (bool)values["allowEmptyInput"];
                    SubmitOnEnter = (bool)values["submitOnEnter"];
                    SmallChange = double.Parse(values["smallChange"].ToString());
                    DecimalDigits = int.Parse(values["decimalDigits"].ToString());
                    AutoReverse = (bool)values["autoReverse"];
                    DisplayType = (NumericDisplayType)Enum.Parse(typeof(NumericDisplayType), values["displayType"].ToString());
                    ShowThousands = (bool)values["showThousands"];
                    Base = (NumberBase)Enum.Parse(typeof(NumberBase), values["numberBase"].ToString());
                    ShowButtons = (bool)values["showButtons"];


                    // The previous value is saved before the overwrite, so ValueChanged can report
                    // both values.
                    _oldValue = Value;
                    if (values["value"] == null)
                        Value = null;
                    else
                        Value = double.Parse(values["value"].ToString());

                    // Nullable comparison: null to null counts as unchanged, while null to 0
                    // counts as a change.
                    if ((_oldValue != Value))
                        handled = true;
                }
            }

            // False also covers the disabled and empty-field paths above.
            return handled;
        }

        /// <summary>
        /// Called by the page only after LoadPostData returned true, and it uses the _oldValue
        /// captured there.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnValueChanged(new ValueChangedEventArgs<double?>(_oldValue, Value));
        }

        #endregion

        #region IStateManager

        /// <summary>
        /// Each IStateManager member forwards to the control's ViewState StateBag, which holds
        /// almost every property.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        /// <summary>
        /// A null state, meaning nothing was saved, is ignored.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
                ((IStateManager)ViewState).LoadViewState(state);
        }

        /// <summary>
        /// Returns whatever the StateBag saves, which may be null when nothing changed.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            return ((IStateManager)ViewState).SaveViewState();
        }

        /// <summary>
        /// Starts change tracking on the StateBag, so later assignments are marked for saving.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            ((IStateManager)ViewState).TrackViewState();
        }

        #endregion

        #region AutoPostBack
        /// <summary>
        /// Gets or sets a value that indicates whether an automatic postback occurs when 
        /// the value of the control changes.
        /// </summary>
        [Description("indicating whether the control will post back to the server when the value has changed.")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool AutoPostBack
        {
            // The ViewState-backed properties that follow all use this pattern: a missing entry
            // returns the default named in DefaultValue, without writing it into ViewState.
            get
            {
                if (ViewState["AutoPostBack"] == null)
                    return false;

                return (bool)ViewState["AutoPostBack"];
            }
            // Sent to the client as autoPostBack; the server does not post back by itself.
            set { ViewState["AutoPostBack"] = value; }
        }

        #endregion AutoPostBack

        #region Width
        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [DefaultValue(typeof(Unit), "154px")]
        [Description("The width of the control.")]
        public override Unit Width
        {
            // Overrides the base Width so an unset width renders as 154px, the value
            // SaveProperties treats as the default.
            get
            {
                if (this.ViewState["Width"] == null)
                    return new Unit(154, UnitType.Pixel);

                return (Unit)this.ViewState["Width"];
            }
            set { ViewState["Width"] = value; }
        }
        #endregion Width

        #region Height

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [Description("The height of the control.")]
        [DefaultValue(typeof(Unit), "22px")]
        public override Unit Height
        {
            get
            {
                if (this.ViewState["Height"] == null)
                    return new Unit(22, UnitType.Pixel);

                return (Unit)this.ViewState["Height"];
            }
            set { ViewState["Height"] = value; }
        }

        #endregion Height

        #region Value
        /// <summary>
        /// Gets or sets the value of the control.
        /// </summary>
        [Description("The value of the control.")]
        [DefaultValue(null)]
        public double? Value
        {
            // A null ViewState entry and an explicit null both read as null, so "no value" and
            // "cleared" look the same.
            get
            {
                if (ViewState["Value"] == null)
                    return null;

                return (double?)ViewState["Value"];
            }
            set { ViewState["Value"] = value; }
        }
        #endregion

        #region Text
        /// <summary>
        /// Gets the text of the control.
        /// </summary>
        [Description("The display text of the control.")]
        [DefaultValue("")]
        public string Text
        {
            // Unlike ToString, this uses the default double formatting with the current culture
            // and ignores DisplayType, Base and the other display settings.
            get
            {
                if (Value.HasValue)
                    return Value.ToString();

                return "";
            }
        }
        #endregion

        #region Minimum
        /// <summary>
        /// Gets or sets the minimum value of the control.
        /// </summary>
        [DefaultValue(0d)]
        [Description("The minimum possible value.")]
        public double Minimum
        {
            // Minimum and Maximum are not checked against each other here; OnPreRender throws if
            // Maximum is below Minimum.
            get
            {
                if (ViewState["Minimum"] == null)
                    return 0;

                return (double)ViewState["Minimum"];
            }
            set { ViewState["Minimum"] = value; }
        }
        #endregion

        #region Maximum
        /// <summary>
        /// Gets or sets the maximum value of the control.
        /// </summary>
        [DefaultValue(100d)]
        [Description("The maximum possible value.")]
        public double Maximum
        {
            get
            {
                if (ViewState["Maximum"] == null)
                    return 100;

                return (double)ViewState["Maximum"];
            }
            set { ViewState["Maximum"] = value; }
        }
        #endregion

        #region SmallChange

        /// <summary>
        /// Gets or sets the value by which the control increases or decreases 
        /// its Value property when a button is pressed.
        /// </summary>
        [Category("Behavior")]
        [Description("The amount to increase or decrease the value with when the increment or decrement buttons are pressed.")]
        [DefaultValue(1d)]
        public double SmallChange
        {
            get
            {
                if (ViewState["SmallChange"] == null)
                    return 1;

                return (double)ViewState["SmallChange"];
            }
            set { ViewState["SmallChange"] = value; }
        }

        #endregion SmallChange

        #region DecimalDigits

        /// <summary>
        /// Gets or sets the number of decimal places.
        /// </summary>
        [Category("Appearance")]
        [Description("The number of digits to display after the floating point.")]
        [DefaultValue(2)]
        public int DecimalDigits
        {
            get
            {
                if (ViewState["DecimalDigits"] == null)
                    return 2;

                return (int)ViewState["DecimalDigits"];
            }
            // Clamps to the range 0 to 15. For example, 20 is stored as 15 and -3 is stored as 0.
            set { ViewState["DecimalDigits"] = Math.Min(Math.Max(0, value), 15); }
        }
        #endregion

        #region AutoReverse
        /// <summary>
        /// Gets or sets whether the value should auto reverse 
        /// when going below Minimum or above Maximum.
        /// </summary>
        [Description("Indicating whether the value should auto reverse when going below Minimum or above Maximum.")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool AutoReverse
        {
            get
            {
                if (ViewState["AutoReverse"] == null)
                    return false;

                return (bool)ViewState["AutoReverse"];
            }
            set { ViewState["AutoReverse"] = value; }
        }
        #endregion AutoReverse

        #region AutoConstrain
        /// <summary>
        /// Gets or sets whether the value should automatically
        /// be constrained by the minimum and maximum values.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Indicating whether the value should be automatically constrained to Minimum or Maximum")]
        public bool AutoConstrain
        {
            get
            {
                if (ViewState["AutoConstrain"] == null)
                    return false;

                return (bool)ViewState["AutoConstrain"];
            }
            set { ViewState["AutoConstrain"] = value; }
        }
        #endregion

        #region Label
        /// <summary>
        /// Gets or sets the caption of the control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The caption of the control.")]
        public string Label
        {
            get
            {
                if (ViewState["Label"] == null)
                    return null;
                else
                    return (string)ViewState["Label"];
            }
            set { ViewState["Label"] = value; }
        }
        #endregion Label

        #region LabelPosition
        /// <summary>
        /// Gets or sets the position of the caption relative to the control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(TabAlignment.Left)]
        [Description("The caption alignment.")]
        public TabAlignment LabelPosition
        {
            get
            {
                if (ViewState["LabelPosition"] == null)
                    return TabAlignment.Left;
                else
                    return (TabAlignment)ViewState["LabelPosition"];
            }
            set { ViewState["LabelPosition"] = value; }
        }
        #endregion LabelPosition

        #region Theme
        /// <summary>
        /// Gets or sets the theme of the control.
        /// </summary>
        [Description("The theme applied to the control.")]
        [DefaultValue(ThemeType.Standard)]
        [Category("Appearance")]
        public ThemeType Theme
        {
            get
            {
                if (ViewState["Theme"] == null)
                    return ThemeType.Standard;

                return (ThemeType)ViewState["Theme"];
            }
            // Inherit is never stored. It resets the theme to Standard and clears the themed flag,
            // so Theme never returns Inherit.
            set
            {
                if (value == ThemeType.Inherit)
                {
                    ViewState["Theme"] = ThemeType.Standard;
                    _isThemed = false;
                }
                else
                {
                    ViewState["Theme"] = value;
                    _isThemed = true;
                }
            }
        }
        #endregion

        #region TextAlignment

        /// <summary>
        /// Gets or sets a value indicating how the text in the control is aligned.
        /// </summary>
        [Description("The alignment of the text inside the control.")]
        [Category("Appearance")]
        [DefaultValue(TextAlignment.Right)]
        public TextAlignment TextAlignment
        {
            get
            {
                if (ViewState["TextAlignment"] == null)
                    return TextAlignment.Right;

                return (TextAlignment)ViewState["TextAlignment"];
            }
            set { ViewState["TextAlignment"] = value; }
        }

        #endregion TextAlignment

        #region Culture
        /// <summary>
        /// Gets or sets the CultureInfo of the control.
        /// </summary>
        [DefaultValue(typeof(CultureInfo), "")]
        [Description("The culture of the control.")]
        public CultureInfo Culture
        {
            // An unset culture means invariant formatting, which is also what SaveProperties and
            // LoadProperties treat as the default.
            get
            {
                if (ViewState["Culture"] == null)
                    return CultureInfo.InvariantCulture;

                return (CultureInfo)ViewState["Culture"];
            }
            set { ViewState["Culture"] = value; }
        }
        #endregion

        #region SubmitOnEnter

        /// <summary>
        /// Gets or sets a value indicating whether the control should submit 
        /// its form on pressing the Enter key.
        /// </summary>
        [Description("Indicating whether the control will submit the form on pressing the Enter key.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool SubmitOnEnter
        {
            get
            {
                if (ViewState["SubmitOnEnter"] == null)
                    return true;

                return (bool)ViewState["SubmitOnEnter"];
            }
            set { ViewState["SubmitOnEnter"] = value; }
        }

        #endregion SubmitOnEnter

        #region DisplayType
        /// <summary>
        /// Selects how GetValueOfControl formats the value. Only Number honours Base and
        /// DecimalDigits.
        /// </summary>
        [Category("Appearance")]
        [Description("The display type of the control.")]
        [DefaultValue(typeof(NumericDisplayType), "Number")]
        public NumericDisplayType DisplayType
        {
            get
            {
                if (ViewState["DisplayType"] == null)
                    return NumericDisplayType.Number;

                return (NumericDisplayType)ViewState["DisplayType"];
            }
            set { ViewState["DisplayType"] = value; }
        }
        #endregion DisplayType

        #region ShowThousands
        /// <summary>
        /// When false, GetValueOfControl removes the group separator that matches the display type.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicating whether the control will display the group separator.")]
        [DefaultValue(true)]
        public bool ShowThousands
        {
            get
            {
                if (ViewState["ShowThousands"] == null)
                    return true;

                return (bool)ViewState["ShowThousands"];
            }
            set { ViewState["ShowThousands"] = value; }
        }
        #endregion ShowThousands

        #region NumberBase
        /// <summary>
        /// Gets or sets the number system that the control uses.
        /// </summary>
        [Description("The number system that the conrol uses.")]
        [DefaultValue(typeof(NumberBase), "Base10")]
        public NumberBase Base
        {
            get
            {
                if (ViewState["Base"] == null)
                    return NumberBase.Base10;

                return (NumberBase)ViewState["Base"];
            }
            set { ViewState["Base"] = value; }
        }
        #endregion NumberBase

        #region ShowButtons
        /// <summary>
        /// Gets or sets a vaulue indicating whether the increment and decrement buttons are visible.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicating whether the up and down buttons are visible.")]
        [DefaultValue(true)]
        public bool ShowButtons
        {
            get
            {
                if (ViewState["ShowButtons"] == null)
                    return true;

                return (bool)ViewState["ShowButtons"];
            }
            set { ViewState["ShowButtons"] = value; }
        }
        #endregion ShowButtons

        #region AllowEmptyInput

        /// <summary>
        /// Gets or sets a value indicating whether the control can contain empty input.
        /// </summary>
        [Category("Behavior")]
        [Description("true if empty input will be considered valid, otherwise false.")]
        [DefaultValue(true)]
        public bool AllowEmptyInput
        {
            get
            {
                if (ViewState["AllowEmptyInput"] == null)
                    return true;

                return (bool)ViewState["AllowEmptyInput"];
            }
            set { ViewState["AllowEmptyInput"] = value; }
        }

        #endregion AllowEmptyInput

        #region IsThemed

        /// <summary>
        /// Gets whether the control is themed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsThemed
        {
            // Reflects the last Theme assignment and is not kept in ViewState.
            get { return _isThemed; }
        }
        #endregion

        #region LicenseKey
        /// <summary>
        /// Gets or sets control's license key.
        /// </summary>
        [DefaultValue("")]
        [Description("The license key of the control.")]
        public string LicenseKey
        {
            get { return _licenseKey; }
            // Each new key is added to the licensing manager as soon as it is assigned.
            set
            {
                // Repeating the current key returns early, so the same key is not added twice in a
                // row.
                if (_licenseKey == value)
                    return;
                _licenseKey = value;
                Licensing.LicenseManager.AddLicense(value);
            }
        }

        /// <summary>
        /// Checks the registered licenses against the release date read from the first
        /// ReleaseDateAttribute of this assembly and the two product identifiers listed below. Only
        /// a Valid result counts as true.
        /// </summary>
        internal bool IsLicenseValid
        {
            get
            {
                var currDate = ((Licensing.ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(Licensing.ReleaseDateAttribute), false)[0]).ToDateTime();
                return Licensing.LicenseManager.CheckLicense(currDate, new string[] { "<product-id-1>", "<product-id-2>" }) == Licensing.KeyValidity.Valid;
            }
        }

        internal string HiddenFieldName
        {
            // Derived from ClientID so every instance gets its own field. For example, ClientID
            // "ctl00_Num1" gives "__ctl00_Num1_SavedState". OnPreRender, the submit statement and
            // LoadPostData all use this name.
            get { return "__" + ClientID + "_SavedState"; }
        }

        #endregion

        #region Overiden properties
        /// <summary>
        /// Makes base.Render open a div, which receives the class and size attributes added in
        /// Render.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ClientScriptMode property of the entire application.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // Reads and writes a static setting on ClientManager, so setting it on one instance
            // changes it for every control that uses ClientManager.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }
        #endregion

        #region ValueChangedScript
        /// <summary>
        /// Gets or set the name of a JavaScript function that should be invoked when the value changes.
        /// </summary>
        /// <remarks>
        /// The JavaScript function is invoked in the context of the control.
        /// </remarks>
        [DefaultValue("")]
        [Description("The name of a JavaScript function that should be invoked when the value changes")]
        [Category("Client events")]
        public string ValueChangedScript
        {
            // Only the function name is passed to the client, as the valueChanged event handler in
            // the script descriptor.
            get { return _valueChangedScript; }
            set { _valueChangedScript = value; }
        }
        #endregion

        #region ControlLoadedScript
        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked when the control is loaded.
        /// </summary>
        /// <remarks>
        /// The JavaScript function is invoked in the context of the control.
        /// </remarks>
        [Description("The name of a JavaScript function that is invoked when the control is loaded.")]
        [Category("Client events")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            get { return _controlLoadedScript; }
            set { _controlLoadedScript = value; }
        }
        #endregion

        #region ValueRangeErrorScript
        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the numeric input is invalid.
        /// </summary>
        [DefaultValue("")]
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the numeric input is invalid.")]
        public string ValueInvalidScript
        {
            get { return _valueInvalidScript; }
            set { _valueInvalidScript = value; }
        }
        #endregion

        #region ValidationStateChangedScript
        /// <summary>
        /// Gets or sets the name of a script method that should be invoked when the validation state of the control changes.
        /// </summary>
        [DefaultValue("")]
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the validation state of the control changes.")]
        public string ValidationStateChangedScript
        {
            get { return _validationStateChangedScript; }
            set { _validationStateChangedScript = value; }
        }
        #endregion

        #region Value changed
        /// <summary>
        /// Represents the method that will handle the ValueChanged event.
        /// </summary>
        [Description("Raised when the value changes.")]
        [Category("Misc")]
        public event EventHandler<ValueChangedEventArgs<double?>> ValueChanged;

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">The data to base the event on.</param>
        protected virtual void OnValueChanged(ValueChangedEventArgs<double?> e)
        {
            // The null check skips raising the event when no handler is attached.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        #endregion

        #region Begin load event

        /// <summary>
        /// An event occuring when control loading is started.
        /// </summary>
        [Description("Raised when the component starts loading data from a file or memory stream.")]
        [Category("Misc")]
        public event EventHandler BeginLoad;

        /// <summary>
        /// Raises the <see cref="BeginLoad">BeginLoad</see> event.
        /// </summary>
        /// <param name="e">The data for the <b>BeginLoad</b> event.
        /// The event data can be supplied using the <see cref="EventArgs"/> object directly.</param>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            // Raised by LoadFromXml before any property is read.
            if (BeginLoad != null)
                BeginLoad(this, e);
        }
        #endregion Begin load

        #region End load event

        /// <summary>
        /// An event occuring when control loading is finished.
        /// </summary>
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        [Category("Misc")]
        public event EventHandler EndLoad;

        /// <summary>
        /// Raises the <see cref="EndLoad">EndLoad</see> event.
        /// </summary>
        /// <param name="e">The data for the <b>EndLoad</b> event.
        /// The event data can be supplied using the <see cref="EventArgs"/> object directly.</param>
        protected virtual void OnEndLoad(EventArgs e)
        {
            // Raised from LoadFromXml's finally block, so it runs even when loading fails.
            if (EndLoad != null)
                EndLoad(this, e);
        }
        #endregion End load
    }
}
