/*
 * Provides a date-and-time picker for ASP.NET Web Forms. It keeps almost every setting in view
 * state, renders a hidden div with a display span, a text input and two anchor buttons, and hands
 * its settings to a client script object through a ScriptManager descriptor. Before the form
 * submits, client code writes a JSON state into a hidden field. On postback, LoadPostData reads
 * that state back, updates the properties and Value, and reports a change so the page calls
 * RaisePostDataChangedEvent, which raises ValueChanged. Settings can also be saved to and loaded
 * from XML through XmlPersistContext, and data binding parses one field of the first record as the
 * value. OnPreRender must run before Render outside design mode, because it sets the ScriptManager
 * field that Render uses.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.Xml;
using System.ComponentModel.Design;
using IxvoTran.Common.WebForms;
using IxvoTran.UI.WebForms.Design;
using System.Web.UI.HtmlControls;
using IxvoTran.Licensing;
using System.Reflection;
using System.IO;
using App.About;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Defines a user interface for specifying the time independently of the culture. 
    /// </summary>
    [System.ComponentModel.Designer(typeof(BaseDesigner))]
    [ValidationProperty("Value")]
    public class DateTimePicker : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
    {

        #region IScriptControl Members

        /// <summary>
        /// Builds the single client descriptor, keyed by the client type name and ClientID, that
        /// carries every setting and client event handler to the browser.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.DateTimePicker", ClientID);

            // A client event is attached only when its script property holds a non-empty function
            // name, so unset handlers are simply not registered.
            if (!string.IsNullOrEmpty(ValueInvalidScript))
                descriptor.AddEvent("valueinvalid", ValueInvalidScript);
            if (!string.IsNullOrEmpty(ValidationStateChangedScript))
                descriptor.AddEvent("validationstatechanged", ValidationStateChangedScript);
            if (!string.IsNullOrEmpty(ValueChangedScript))
                descriptor.AddEvent("valuechanged", ValueChangedScript);
            if (!string.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("load", ControlLoadedScript);
            if (!string.IsNullOrEmpty(PopupOpeningScript))
                descriptor.AddEvent("popupopening", PopupOpeningScript);
            if (!string.IsNullOrEmpty(PopupClosingScript))
                descriptor.AddEvent("popupclosing", PopupClosingScript);
            if (!string.IsNullOrEmpty(PopupOpenScript))
                descriptor.AddEvent("popupopen", PopupOpenScript);
            if (!string.IsNullOrEmpty(PopupCloseScript))
                descriptor.AddEvent("popupclose", PopupCloseScript);
            // LoadPostData reads keys with these same names from the posted state, so a key
            // renamed here must also be renamed there.
            descriptor.AddProperty("enabled", Enabled);
            descriptor.AddProperty("autoPostBack", AutoPostBack);
            descriptor.AddProperty("allowEmptyInput", AllowEmptyInput);
            descriptor.AddProperty("submitOnEnter", SubmitOnEnter);

            descriptor.AddProperty("value", Value);

            descriptor.AddProperty("format", CustomDateFormat);
            descriptor.AddProperty("minDate", MinDate);
            descriptor.AddProperty("maxDate", MaxDate);
            // Time spans go to the client as total milliseconds: the default Interval of one hour
            // becomes 3600000, and the default MaxTime of one day becomes 86400000.
            descriptor.AddProperty("minTime", MinTime.TotalMilliseconds);
            descriptor.AddProperty("maxTime", MaxTime.TotalMilliseconds);
            descriptor.AddProperty("interval", Interval.TotalMilliseconds);
            descriptor.AddProperty("showButtons", ShowButtons);
            descriptor.AddProperty("popupRight", PopupAlignRight);
            descriptor.AddProperty("popupTop", PopupAlignTop);
            descriptor.AddProperty("datePartSelect", DatePartSelect);

            // Sends the culture name together with its NumberFormatInfo and DateTimeFormatInfo, so
            // the client has the separators and patterns of the chosen Culture.
            descriptor.AddProperty("culture", new
            {
                NAME = Culture.Name,
                NUMBERFORMAT = Culture.NumberFormat,
                DATETIMEFORMAT = Culture.DateTimeFormat
            });

            // The theme travels as its enum name, which is the same name Render puts into the
            // mf-datetime-{theme} class.
            descriptor.AddProperty("theme", Theme.ToString());
            descriptor.AddProperty("autoComplete", AutoComplete);

            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Returns the main script and a fixed list of seven culture scripts, all embedded
        /// resources of this control's assembly. The list is the same whatever Culture is set.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            List<ScriptReference> references = new List<ScriptReference>();
            references.Add(new ScriptReference("scripts.datetime.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.en-gb.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.en-us.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.es-es.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.de-de.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.fr-fr.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.it-it.js", this.GetType().Assembly.FullName));
            references.Add(new ScriptReference("scripts.datetime.culture.ru-ru.js", this.GetType().Assembly.FullName));

            return references;
        }

        #endregion

        #region IPostBackDataHandler members

        /// <summary>
        /// Reads the hidden field named by StateFieldName rather than postDataKey. It returns true
        /// only when the posted value differs from the previous Value, which makes the page call
        /// RaisePostDataChangedEvent later. If the field is missing or empty, nothing changes and
        /// it returns false.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool result = false;
            string state = postCollection[StateFieldName];
            if (!string.IsNullOrEmpty(state))
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();

                var data = jss.Deserialize<Dictionary<string, object>>(state);

                // The posted state is deserialized first, but a disabled control returns before
                // applying any of it, so its settings and Value stay as view state restored them.
                if (!this.Enabled)
                    return false;
                // Direct casts expect every key to be present with a JSON boolean. A missing key
                // throws KeyNotFoundException, and a non-boolean throws InvalidCastException.
                this.AutoPostBack = (bool)data["autoPostBack"];
                this.AllowEmptyInput = (bool)data["allowEmptyInput"];
                this.SubmitOnEnter = (bool)data["submitOnEnter"];
                this.CustomDateFormat = data["format"].ToString();
                // Going through ToString and double.Parse accepts whichever numeric type the
                // serializer produced. For example, 1800000 becomes a 30-minute interval.
                this.Interval = TimeSpan.FromMilliseconds(double.Parse(data["interval"].ToString()));
                this.ShowButtons = (bool)data["showButtons"];
                this.PopupAlignRight = (bool)data["popupRight"];
                this.PopupAlignTop = (bool)data["popupTop"];
                this.DatePartSelect = (bool)data["datePartSelect"];

                this.AutoComplete = (bool)data["autoComplete"];

                // Keeps the value from before this postback, both for the change test below and as
                // the old value passed to ValueChanged.
                lastSelectedValue = Value;

                // A JSON null clears the value. Otherwise the number is read as milliseconds since
                // the Unix epoch and converted to server local time by FromJavaScriptTime.
                if (data["value"] != null)
                    this.Value = FromJavaScriptTime(double.Parse(data["value"].ToString()));
                else
                    this.Value = null;

                // Nullable inequality treats two nulls as equal and null against a date as
                // different, so clearing a value counts as a change.
                if (lastSelectedValue != this.Value)
                    result = true;

            }
            return result;
        }

        /// <summary>
        /// Called by the page only after LoadPostData returned true in the same request, so
        /// lastSelectedValue still holds the value from before the postback.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            OnValueChanged(new ValueChangedEventArgs<DateTime?>(lastSelectedValue, this.Value));
        }

        #endregion

        #region serialization

        /// <summary>
        /// Saves the current configuration of the control to the specified file.
        /// </summary>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // Builds a fresh document, fills it through the XmlDocument overload, and writes it to
            // the given path.
            XmlDocument doc = new XmlDocument();
            this.SaveToXml(doc, includeUnalteredProperties);
            doc.Save(fileName);
        }

        /// <summary>
        /// Saves the current configuration of the control to the specified XmlDocument.
        /// </summary>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // The format number is written as an attribute, so LoadFromXml can build its context
            // with the same format.
            int format = XmlPersistContext.LatestFormat;

            var root = document.CreateElement("DateTimePicker");
            root.SetAttribute("format", format.ToString());

            // If the document already has a root, the picker element is appended under it, so
            // several controls can share one document. Otherwise the picker element becomes the
            // root. LoadFromXml accepts both layouts.
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(root);
            else
                document.AppendChild(root);

            // IncludeUnalteredProperties decides in SaveProperties whether properties still at
            // their defaults are written.
            XmlPersistContext context = new XmlPersistContext(this, document, format);
            context.IncludeUnalteredProperties = includeUnalteredProperties;
            SaveProperties("Contents", root, context);
        }

        /// <summary>
        /// Loads the control configuration from the specified file.
        /// </summary>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            // With XmlResolver set to null, external resources referenced by the file are not
            // resolved while it loads.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            this.LoadFromXml(doc, loadProperties);
        }

        /// <summary>
        /// Loads the control configuration from the specified XmlDocument.
        /// </summary>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            XmlElement dtpElement;
            // Accepts the two layouts SaveToXml produces: the picker element as the root, or as a
            // direct child of the root. If neither exists, dtpElement is null and GetAttribute
            // throws NullReferenceException.
            if (document.DocumentElement.Name == "DateTimePicker")
                dtpElement = document["DateTimePicker"];
            else
                dtpElement = document.DocumentElement["DateTimePicker"];
            int format = ValueConverter.ParseInt32(dtpElement.GetAttribute("format"));
            XmlPersistContext context = new XmlPersistContext(this, document, format);
            // BeginLoad is raised before anything is read, and EndLoad runs in finally, so
            // listeners always see a matching end even when reading throws. The exception still
            // reaches the caller.
            try
            {
                this.OnBeginLoad(EventArgs.Empty);
                // With loadProperties false, only the two load events are raised and no property
                // changes.
                if (loadProperties)
                {
                    LoadProperties("Contents", dtpElement, context);
                }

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

        /// <summary>
        /// Creates the nodeName child under node and writes each property only when unaltered
        /// properties are requested or the value differs from its default. Every default tested
        /// here matches the getter fallback and the LoadProperties default, so an omitted element
        /// loads back as the same value.
        /// </summary>
        internal void SaveProperties(string nodeName, XmlElement node, XmlPersistContext context)
        {
            XmlElement contents = context.AddChildElement(nodeName, node, "");
            bool incUnaltered = context.IncludeUnalteredProperties;
            if (incUnaltered || Theme != ThemeType.Standard)
                context.WriteEnum(this.Theme, "Theme", contents);

            if (incUnaltered || Width != Unit.Pixel(175))
                context.WriteUnit(this.Width, "Width", contents);

            if (incUnaltered || Height != Unit.Pixel(22))
                context.WriteUnit(this.Height, "Height", contents);

            // An empty CssClass is skipped, and LoadProperties restores string.Empty when the
            // element is absent.
            if (incUnaltered || this.CssClass != String.Empty)
                context.WriteString(this.CssClass, "CssClass", contents);

            if (incUnaltered || AutoPostBack != false)
                context.WriteBool(this.AutoPostBack, "AutoPostBack", contents);

            if (incUnaltered || AllowEmptyInput != true)
                context.WriteBool(this.AllowEmptyInput, "AllowEmptyInput", contents);

            if (incUnaltered || AutoComplete != false)
                context.WriteBool(this.AutoComplete, "AutoComplete", contents);

            if (incUnaltered || DatePartSelect != false)
                context.WriteBool(this.DatePartSelect, "DatePartSelect", contents);

            if (incUnaltered || this.DataValueField != String.Empty)
                context.WriteString(this.DataValueField, "DataValueField", contents);

            // CustomDateFormat is written under the element name FormatString, which is also its
            // view-state key.
            if (incUnaltered || this.CustomDateFormat != String.Empty)
                context.WriteString(this.CustomDateFormat, "FormatString", contents);

            if (incUnaltered || PopupAlignRight != false)
                context.WriteBool(this.PopupAlignRight, "PopupAlignRight", contents);

            if (incUnaltered || PopupAlignTop != false)
                context.WriteBool(this.PopupAlignTop, "PopupAlignTop", contents);

            // A null Label and an empty Label are both skipped. Loading then gives string.Empty,
            // and Render treats either one as no label.
            if (incUnaltered || !string.IsNullOrEmpty(this.Label))
                context.WriteString(this.Label, "Label", contents);

            if (incUnaltered || LabelPosition != TabAlignment.Left)
                context.WriteEnum(this.LabelPosition, "LabelPosition", contents);

            if (incUnaltered || SubmitOnEnter != true)
                context.WriteBool(this.SubmitOnEnter, "SubmitOnEnter", contents);

            if (incUnaltered || TextAlignment != IxvoTran.UI.WebForms.TextAlignment.Left)
                context.WriteEnum(this.TextAlignment, "TextAlignment", contents);

            if (incUnaltered || ShowButtons != true)
                context.WriteBool(this.ShowButtons, "ShowButtons", contents);

            // A null Value is omitted, and LoadProperties turns the missing element back into
            // null.
            if (incUnaltered || Value.HasValue)
                context.WriteDateTimeNullable(this.Value, "Value", contents);

            if (incUnaltered || MinDate != DateTime.MinValue)
                context.WriteDateTime(this.MinDate, "MinDate", contents);

            if (incUnaltered || MaxDate != DateTime.MaxValue)
                context.WriteDateTime(this.MaxDate, "MaxDate", contents);

            // Time bounds are stored as millisecond doubles. For example, a MinTime of eight hours
            // is written as 28800000.
            if (incUnaltered || MinTime != TimeSpan.Zero)
                context.WriteDouble(this.MinTime.TotalMilliseconds, "MinTime", contents);

            if (incUnaltered || MaxTime != TimeSpan.FromDays(1))
                context.WriteDouble(this.MaxTime.TotalMilliseconds, "MaxTime", contents);

            if (incUnaltered || Interval != TimeSpan.FromHours(1))
                context.WriteDouble(this.Interval.TotalMilliseconds, "Interval", contents);

            // The invariant culture, which is the getter default, is omitted, and ReadCulture
            // falls back to it on load.
            if (incUnaltered || Culture != CultureInfo.InvariantCulture)
                context.WriteCulture(this.Culture, "Culture", contents);
        }

        /// <summary>
        /// Loads every property from the nodeName child of node. An element that is absent resets
        /// its property to the default instead of keeping the current value. Nothing is
        /// range-checked here, so a Value outside MinDate and MaxDate only fails later in
        /// OnPreRender.
        /// </summary>
        internal void LoadProperties(string nodeName, XmlElement node, XmlPersistContext context)
        {
            // SelectSingleNode with a plain name such as Contents matches only a direct child
            // element of node. If there is none, loading stops with FileLoadException.
            XmlElement contents = node.SelectSingleNode(nodeName) as XmlElement;
            if (contents == null) throw new FileLoadException("Failed reading contents node!");
            // ReadEnum returns an object, so each enum result is cast back to its property type.
            this.Theme = (ThemeType)context.ReadEnum("Theme", contents, ThemeType.Standard);
            this.Width = context.ReadUnit("Width", contents, Unit.Pixel(175));
            this.Height = context.ReadUnit("Height", contents, Unit.Pixel(22));
            this.CssClass = context.ReadString("CssClass", contents, string.Empty);
            this.AutoPostBack = context.ReadBool("AutoPostBack", contents, false);
            this.AutoComplete = context.ReadBool("AutoComplete", contents, false);
            this.AllowEmptyInput = context.ReadBool("AllowEmptyInput", contents, true);
            this.DatePartSelect = context.ReadBool("DatePartSelect", contents, false);
            this.DataValueField = context.ReadString("DataValueField", contents, string.Empty);
            this.CustomDateFormat = context.ReadString("FormatString", contents, string.Empty);
            this.PopupAlignRight = context.ReadBool("PopupAlignRight", contents, false);
            this.PopupAlignTop = context.ReadBool("PopupAlignTop", contents, false);
            this.Label = context.ReadString("Label", contents, string.Empty);
            this.LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", contents, TabAlignment.Left);
            this.SubmitOnEnter = context.ReadBool("SubmitOnEnter", contents, true);
            this.TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", contents, TextAlignment.Left);
            this.ShowButtons = context.ReadBool("ShowButtons", contents, true);
            this.Value = context.ReadDateTimeNullable("Value", contents, null);
            this.MinDate = context.ReadDateTime("MinDate", contents, DateTime.MinValue);
            this.MaxDate = context.ReadDateTime("MaxDate", contents, DateTime.MaxValue);
            // Millisecond doubles are converted back to TimeSpan. The MaxTime default is one day,
            // which is 86400000 milliseconds.
            this.MinTime = TimeSpan.FromMilliseconds(context.ReadDouble("MinTime", contents, 0));
            this.MaxTime = TimeSpan.FromMilliseconds(context.ReadDouble("MaxTime", contents, TimeSpan.FromDays(1).TotalMilliseconds));
            this.Interval = TimeSpan.FromMilliseconds(context.ReadDouble("Interval", contents, TimeSpan.FromHours(1).TotalMilliseconds));
            this.Culture = context.ReadCulture("Culture", contents, CultureInfo.InvariantCulture);
        }

        #endregion

        #region statemanager

        /// <summary>
        /// These explicit members run only when the control is used through the IStateManager
        /// interface. They forward to the control's StateBag, which holds every ViewState-backed
        /// property below.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return ((IStateManager)this.ViewState).IsTrackingViewState;
            }
        }

        void IStateManager.LoadViewState(object state)
        {
            // A null saved state is ignored, so the current StateBag contents remain.
            if (state != null)
            {
                ((IStateManager)this.ViewState).LoadViewState(state);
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
        #endregion

        /// <summary>
        /// Determines whether the control will automatically submit the form on value change.
        /// </summary>
        [DefaultValue(false)]
        [System.ComponentModel.Description("indicating whether the control will post back to the server when the value has changed.")]
        [System.ComponentModel.Category("Behavior")]
        public bool AutoPostBack
        {
            get
            {
                if (this.ViewState["AutoPostBack"] == null)
                    return false;
                else
                    return (bool)this.ViewState["AutoPostBack"];
            }
            set
            {
                this.ViewState["AutoPostBack"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [System.ComponentModel.Description("The width of the control.")]
        [DefaultValue(typeof(Unit), "175px")]
        public override Unit Width
        {
            get
            {
                if (this.ViewState["Width"] == null)
                    return new Unit(175, UnitType.Pixel);
                else
                    return (Unit)this.ViewState["Width"];
            }
            set
            {
                this.ViewState["Width"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [System.ComponentModel.Description("The height of the control.")]
        [DefaultValue(typeof(Unit), "22px")]
        public override Unit Height
        {
            get
            {
                if (this.ViewState["Height"] == null)
                    return new Unit(22, UnitType.Pixel);
                else
                    return (Unit)this.ViewState["Height"];
            }
            set
            {
                this.ViewState["Height"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the control.
        /// </summary>
        /// <value>
        ///Represents the value of the control. 
        /// </value>
        [System.ComponentModel.Description("The value of the control.")]
        [DefaultValue(null)]
        [Editor(typeof(DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DateTime? Value
        {
            get
            {
                if (this.ViewState["Value"] == null)
                    return null;
                else
                    return (DateTime?)this.ViewState["Value"];
            }
            set
            {
                this.ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the interval between the values dispayed in the control's time popup.
        /// </summary>
        [DefaultValue(typeof(TimeSpan), "01:00:00")]
        [System.ComponentModel.Description("The time interval between the values dispayed in the control's time popup.")]
        public TimeSpan Interval
        {
            get
            {
                if (this.ViewState["Interval"] == null)
                    return TimeSpan.FromHours(1.0);
                else
                    return (TimeSpan)this.ViewState["Interval"];
            }
            set
            {
                this.ViewState["Interval"] = value;
            }
        }

        /// <summary>
        /// Determines whether the control will accept empty input.
        /// </summary>
        [DefaultValue(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("true if empty input will be considered valid, otherwise false.")]
        public bool AllowEmptyInput
        {
            get
            {
                if (this.ViewState["AllowEmptyInput"] == null)
                    return true;
                else
                    return (bool)this.ViewState["AllowEmptyInput"];
            }
            set
            {
                this.ViewState["AllowEmptyInput"] = value;
            }
        }


        /// <summary>
        /// Gets or sets the formatting of the date displayed in the control.
        /// </summary>
        [System.ComponentModel.Description("The formatting of the date displayed in the control.")]
        [DefaultValue("")]
        public string CustomDateFormat
        {
            get
            {
                if (this.ViewState["FormatString"] == null)
                    return string.Empty;
                else
                    return this.ViewState["FormatString"].ToString();
            }
            set
            {
                this.ViewState["FormatString"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum possible date value.
        /// </summary>
        [System.ComponentModel.Description("The minimum possible date value.")]
        [Editor(typeof(DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DateTime MinDate
        {
            get
            {
                if (this.ViewState["MinDate"] == null)
                    return DateTime.MinValue;
                else
                    return (DateTime)this.ViewState["MinDate"];
            }
            set
            {
                this.ViewState["MinDate"] = value;
            }
        }

        /// <summary>
        /// True only when a value was explicitly set, even one equal to DateTime.MinValue.
        /// </summary>
        private bool ShouldSerializeMinDate()
        {
            return this.ViewState["MinDate"] != null;
        }

        /// <summary>
        /// Removing the key makes the getter fall back to DateTime.MinValue.
        /// </summary>
        private void ResetMinDate()
        {
            this.ViewState.Remove("MinDate");
        }

        /// <summary>
        /// Gets or sets the maximum possible date value.
        /// </summary>
        [System.ComponentModel.Description("The maximum possible date value.")]
        [Editor(typeof(DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DateTime MaxDate
        {
            get
            {
                if (this.ViewState["MaxDate"] == null)
                    return DateTime.MaxValue;
                else
                    return (DateTime)this.ViewState["MaxDate"];
            }
            set
            {
                this.ViewState["MaxDate"] = value;
            }
        }


        /// <summary>
        /// True only when MaxDate was explicitly set, even to DateTime.MaxValue.
        /// </summary>
        private bool ShouldSerializeMaxDate()
        {
            return this.ViewState["MaxDate"] != null;
        }

        /// <summary>
        /// Removing the key restores the DateTime.MaxValue fallback.
        /// </summary>
        private void ResetMaxDate()
        {
            this.ViewState.Remove("MaxDate");
        }


        /// <summary>
        /// Gets or sets the minimum possible time value.
        /// </summary>
        [DefaultValue(typeof(TimeSpan), "0")]
        [System.ComponentModel.Description("The minimum possible time value.")]
        public TimeSpan MinTime
        {
            get
            {
                if (this.ViewState["MinTime"] == null)
                    return TimeSpan.Zero;
                else
                    return (TimeSpan)this.ViewState["MinTime"];
            }
            set
            {
                this.ViewState["MinTime"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible time value.
        /// </summary>
        [System.ComponentModel.Description("The maximum possible time value.")]
        [DefaultValue(typeof(TimeSpan), "1.00:00:00")]
        public TimeSpan MaxTime
        {
            get
            {
                if (this.ViewState["MaxTime"] == null)
                    return TimeSpan.FromDays(1.0);
                else
                    return (TimeSpan)this.ViewState["MaxTime"];
            }
            set
            {
                this.ViewState["MaxTime"] = value;
            }
        }


        /// <summary>
        /// Determines whether the popup buttons will be visible.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Indicating whether the popup button are visible.")]
        [DefaultValue(true)]
        public bool ShowButtons
        {
            get
            {
                if (this.ViewState["ShowButtons"] == null)
                    return true;
                else
                    return (bool)this.ViewState["ShowButtons"];
            }
            set
            {
                this.ViewState["ShowButtons"] = value;
            }
        }

        /// <summary>
        /// Determines whether the control will allow for date part selection.
        /// </summary>
        [System.ComponentModel.Description("Indicating whether date part selection is enabled.")]
        [DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        public bool DatePartSelect
        {
            get
            {
                if (this.ViewState["DatePartSelect"] == null)
                    return false;
                else
                    return (bool)this.ViewState["DatePartSelect"];
            }
            set
            {
                this.ViewState["DatePartSelect"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the theme applied to the control.
        /// </summary>
        [DefaultValue(ThemeType.Standard)]
        [System.ComponentModel.Description("The theme applied to the control.")]
        [System.ComponentModel.Category("Appearance")]
        public ThemeType Theme
        {
            get
            {
                if (this.ViewState["Theme"] == null)
                    return ThemeType.Standard;
                else
                    return (ThemeType)this.ViewState["Theme"];
            }
            // Inherit is never stored: it saves Standard and clears isThemed, so the getter never
            // returns Inherit. Any other value, Standard included, sets isThemed. Because isThemed
            // is a plain field, it reflects only setter calls made during the current request.
            set
            {
                if (value == ThemeType.Inherit)
                {
                    this.ViewState["Theme"] = ThemeType.Standard;
                    isThemed = false;
                }
                else
                {
                    this.ViewState["Theme"] = value;
                    this.isThemed = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the caption of the control.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The caption of the control.")]
        [DefaultValue(null)]
        public string Label
        {
            get
            {
                if (this.ViewState["Label"] == null)
                    return null;
                else
                    return (string)this.ViewState["Label"];
            }
            set
            {
                this.ViewState["Label"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the control's caption.
        /// </summary>
        [System.ComponentModel.Description("The caption alignment.")]
        [System.ComponentModel.Category("Appearance")]
        [DefaultValue(TabAlignment.Left)]
        public TabAlignment LabelPosition
        {
            get
            {
                if (this.ViewState["LabelPosition"] == null)
                    return TabAlignment.Left;
                else
                    return (TabAlignment)this.ViewState["LabelPosition"];
            }
            set
            {
                this.ViewState["LabelPosition"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text inside the control.
        /// </summary>
        [System.ComponentModel.Description("The alignment of the text inside the control.")]
        [DefaultValue(IxvoTran.UI.WebForms.TextAlignment.Left)]
        [System.ComponentModel.Category("Appearance")]
        public TextAlignment TextAlignment
        {
            get
            {
                if (this.ViewState["TextAlignment"] == null)
                    return IxvoTran.UI.WebForms.TextAlignment.Left;
                else
                    return (TextAlignment)this.ViewState["TextAlignment"];
            }
            set
            {
                this.ViewState["TextAlignment"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the control's popup element.
        /// </summary>
        [DefaultValue(false)]
        [System.ComponentModel.Description("The alignment of popup calendar.")]
        [System.ComponentModel.Category("Layout")]
        public bool PopupAlignRight
        {
            get
            {
                if (this.ViewState["PopupAlignRight"] == null)
                    return false;
                else
                    return (bool)this.ViewState["PopupAlignRight"];
            }
            set
            {
                this.ViewState["PopupAlignRight"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the control's popup element.
        /// </summary>
        [DefaultValue(false)]
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("The vertical alignment of popup calendar.")]
        public bool PopupAlignTop
        {
            get
            {
                if (this.ViewState["PopupAlignTop"] == null)
                    return false;
                else
                    return (bool)this.ViewState["PopupAlignTop"];
            }
            set
            {
                this.ViewState["PopupAlignTop"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the cultures used to format and parse the value.
        /// </summary>
        [System.ComponentModel.Description("The culture of the control.")]
        [DefaultValue(typeof(CultureInfo), "")]
        public CultureInfo Culture
        {
            get
            {
                if (this.ViewState["Culture"] == null)
                    return CultureInfo.InvariantCulture;
                else
                    return (CultureInfo)this.ViewState["Culture"];
            }
            set
            {
                this.ViewState["Culture"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control will submit the form when pressing the Enter key.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Indicating whether the control will submit the form on pressing the Enter key.")]
        [DefaultValue(true)]
        public bool SubmitOnEnter
        {
            get
            {
                if (this.ViewState["SubmitOnEnter"] == null)
                    return true;
                else
                    return (bool)this.ViewState["SubmitOnEnter"];
            }
            set
            {
                this.ViewState["SubmitOnEnter"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control will try to automatically parse incomplete input.
        /// </summary>
        [DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Indicating whether the control will try to parse an incomplete datetime value.")]
        public bool AutoComplete
        {
            get
            {
                if (this.ViewState["AutoComplete"] == null)
                    return false;
                else
                    return (bool)this.ViewState["AutoComplete"];
            }
            set
            {
                this.ViewState["AutoComplete"] = value;
            }
        }


        /// <summary>
        /// The same name is registered as a hidden field in OnPreRender and read in LoadPostData.
        /// For example, ClientID dtp1 gives hfdtp1State, so ClientID must stay the same between
        /// requests.
        /// </summary>
        internal string StateFieldName
        {
            get
            {
                return "hf" + ClientID + "State";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control is themed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsThemed
        {
            get { return isThemed; }
        }


        /// <summary>
        /// Gets or sets a key that must be added in order to use the control in a deployed web site.
        /// </summary>
        [DefaultValue("")]
        [Description("The license key of the control.")]
        public string LicenseKey
        {
            get { return licenseKey; }
            // Assigning the same key again does nothing. A new key is stored and passed to the
            // licensing manager.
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
            // Reads the first ReleaseDateAttribute of this assembly, and indexing [0] throws if
            // there is none. The check passes both the control ID and the client type name.
            get
            {
                ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)Assembly.GetExecutingAssembly().
                    GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0];

                return IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate.ToDateTime(), new string[] { this.ID, "IxvoTran.UI.WebForms.DateTimePicker" }) == KeyValidity.Valid;
            }
        }


        internal string DateFormatString
        {
            // Without a custom format, the culture's short date and short time patterns are joined
            // by a space. For the invariant culture that gives MM/dd/yyyy HH:mm.
            get
            {
                if (CustomDateFormat != string.Empty)
                {
                    return CustomDateFormat;
                }
                else
                    return Culture.DateTimeFormat.ShortDatePattern + " " + Culture.DateTimeFormat.ShortTimePattern;
            }
        }

        /// <summary>
        /// DateTime.ToString with a format alone formats with the current thread culture. Culture
        /// supplies only the pattern, and the / and : placeholders take the thread culture's
        /// separators. A null Value renders as an empty string.
        /// </summary>
        private string GetFormattedValue()
        {
            if (Value.HasValue)
                return Value.Value.ToString(DateFormatString);
            return string.Empty;
        }

        /// <summary>
        /// The epoch has an unspecified Kind, so ToLocalTime treats the sum as UTC and converts it
        /// to server local time. For example, 86400000 is one day after the epoch, expressed in the
        /// server's time zone.
        /// </summary>
        internal DateTime FromJavaScriptTime(double JavascriptTime)
        {
            DateTime result = new DateTime(1970, 1, 1);
            return result.AddMilliseconds(JavascriptTime).ToLocalTime();
        }

        /// <summary>
        /// ToUniversalTime treats unspecified or local times as local, then subtracts the epoch
        /// ticks. One second after the epoch in UTC gives 1000. This is the inverse of
        /// FromJavaScriptTime for local times.
        /// </summary>
        internal double ToJavaScriptTime(DateTime time)
        {
            TimeSpan javaScriptTime = (new TimeSpan(time.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks));
            return javaScriptTime.TotalMilliseconds;
        }

        /// <summary>
        /// Assigns any upper-level event handlers that are required as instances of the System.Web.UI.ScriptManager and executes any other pre-rendering steps.
        /// </summary>
        /// <param name="e">An instance of EventArgs that contains no event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Validation and ScriptManager lookup happen here, so configuration errors surface
            // before rendering. The steps that follow must run on every request that renders the
            // control.
            ClientManager cManager = new ClientManager();
            bool scriptsIncluded = cManager.AddScriptsToPage(this.Page);

            if (this.MaxDate < this.MinDate)
                throw new ArgumentOutOfRangeException("MinDate", "Max date must be greater than min date.");

            if (this.MaxTime < this.MinTime)
                throw new ArgumentOutOfRangeException("MaxTime", "Max time must be greater than min time.");

            // Lifted comparisons with a null Value are false, so an empty value always passes.
            // Only a set date outside MinDate to MaxDate throws.
            if (this.Value > this.MaxDate || this.Value < this.MinDate)
                throw new ArgumentOutOfRangeException("Value", "Value must be between min and max date values.");

            // Stored in a field because Render needs it to register the script descriptors.
            sm = ScriptManager.GetCurrent(this.Page);

            if (sm == null)
            {
                throw new HttpException("A ScriptManager control must exist on the current page.");
            }
            // Registering the script control is what makes the ScriptManager call
            // GetScriptReferences and later GetScriptDescriptors.
            sm.RegisterScriptControl<DateTimePicker>(this);

            RegisterStyleSheets();

            base.OnPreRender(e);
            // The hidden field is rendered empty on every request, and the submit statement below
            // fills it with the client state.
            this.Page.ClientScript.RegisterHiddenField(StateFieldName, "");
            // Makes the page call LoadPostData on every postback, even though no posted field is
            // named after the control's UniqueID.
            this.Page.RegisterRequiresPostBack(this);

            // The submit statement calls saveState on the element's ControlInstance, so the state
            // field is written just before the form posts.
            string clientCode = "document.getElementById('" + this.ClientID + "').ControlInstance.saveState();";

            // The key includes ClientID, so each picker on a page registers its own submit
            // statement.
            this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(),
                this.ClientID + "Submit", clientCode);
        }

        /// <summary>
        /// Adds the common and the picker stylesheets as embedded resources to the page header.
        /// Each link is added only if the header has no HtmlLink with the same Href, so several
        /// pickers add each stylesheet once. Without a header nothing is added.
        /// </summary>
        private void RegisterStyleSheets()
        {
            HtmlLink cssLink = new HtmlLink();
            string link = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "styles.common.css");
            if (this.Page.Header != null && this.Page.Header.Controls.OfType<HtmlLink>().Where(c => c.Href == link).ToList().Count == 0)
            {
                cssLink.Href = link;
                cssLink.Attributes.Add("rel", "stylesheet");
                cssLink.Attributes.Add("type", "text/css");
                if (this.Page.Header != null)
                {
                    this.Page.Header.Controls.Add(cssLink);
                }
            }

            cssLink = new HtmlLink();
            link = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "styles.datetime.css");
            if (this.Page.Header != null && this.Page.Header.Controls.OfType<HtmlLink>().Where(c => c.Href == link).ToList().Count == 0)
            {
                cssLink.Href = link;
                cssLink.Attributes.Add("rel", "stylesheet");
                cssLink.Attributes.Add("type", "text/css");
                if (this.Page.Header != null)
                {
                    this.Page.Header.Controls.Add(cssLink);
                }
            }
        }

        /// <summary>
        /// Renders the control to the specified HTML writer.
        /// </summary>
        /// <param name="writer">The System.Web.UI.HtmlTextWriter object that receives the control content.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // With theme Standard and buttons shown, this gives "mf-datetime mf-datetime-Standard
            // mf-datetime-buttons". With ShowButtons false the last part is empty.
            string wrapperClass = string.Format("mf-datetime mf-datetime-{0} {1}", this.Theme.ToString(), (ShowButtons) ? "mf-datetime-buttons" : string.Empty);

            System.Web.UI.WebControls.Style style = new System.Web.UI.WebControls.Style();
            style.Font.MergeWith(this.Font);

            // The outer span opens only with a non-empty label and a position other than None. The
            // closing tag at the end uses the same test, so the two must change together.
            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition != TabAlignment.None)
                {
                    style.AddAttributesToRender(writer);
                    writer.AddStyleAttribute("display", "inline-block");
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, wrapperClass);
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                }
            }

            // Left and Top labels come before the control, and Top adds a line break so the
            // control starts below it.
            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Left || this.LabelPosition == TabAlignment.Top)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();
                    if (LabelPosition == TabAlignment.Top)
                        writer.Write("<br />");
                }
            }


            // In design mode an extra span wraps the div. The last lines of Render close it.
            if (this.DesignMode)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, wrapperClass);
                writer.AddStyleAttribute("display", "inline-block");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }

            // Every attribute added from here up to base.Render lands on the begin tag of the main
            // div, starting with visibility hidden.
            writer.AddStyleAttribute("visibility", "hidden");

            // The descriptor is registered only outside design mode and needs sm, which
            // OnPreRender sets.
            if (!this.DesignMode)
                sm.RegisterScriptDescriptors(this);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, wrapperClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
            writer.AddStyleAttribute("position", "relative");

            // A Left label pulls the div back by the numeric height in pixels, for example Height
            // 22px gives margin-left -22px. The unit type of Height is ignored.
            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Left)
                {
                    writer.AddStyleAttribute("margin-left", "-" + this.Height.Value + "px");
                }
            }

            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Right)
                {
                    writer.AddStyleAttribute("margin-right", "-" + this.Height.Value + "px");
                }
            }

            writer.AddAttribute("data-required", "false");

            // The base control renders the div named by TagKey with the pending attributes, then
            // RenderContents, then the closing tag.
            base.Render(writer);

            // Right and Bottom labels follow the control, and Bottom puts a line break before its
            // label.
            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition == TabAlignment.Right || this.LabelPosition == TabAlignment.Bottom)
                {
                    if (LabelPosition == TabAlignment.Bottom)
                        writer.Write("<br />");
                    writer.AddAttribute(HtmlTextWriterAttribute.For, this.ClientID);
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.Write(Label);
                    writer.RenderEndTag();
                }
            }

            if (!string.IsNullOrEmpty(this.Label))
            {
                if (this.LabelPosition != TabAlignment.None)
                {
                    writer.RenderEndTag();
                }
            }

            if (this.DesignMode)
                writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the contents of the control to the specified HTML writer.
        /// </summary>
        /// <param name="writer">The System.Web.UI.HtmlTextWriter object that receives the control content.</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The designer has no page header to receive stylesheets, so in design mode the common
            // stylesheet link is written inline.
            if (this.DesignMode)
            {
                if (this.Page != null)
                {
                    string link = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "styles.common.css");
                    writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + link + "\" />");
                }
            }

            // Only the control's font is merged here, so AddAttributesToRender adds just the font
            // styles to the span and the input.
            System.Web.UI.WebControls.Style style = new System.Web.UI.WebControls.Style();
            style.Font.MergeWith(this.Font);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-datetime-component mf-component");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, this.TextAlignment.ToString().ToLowerInvariant());

            if (!this.BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(this.BackColor));
            if (!this.ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(this.ForeColor));

            writer.AddStyleAttribute("line-height", this.Height.ToString());
            writer.AddStyleAttribute("height", this.Height.ToString());

            style.AddAttributesToRender(writer);

            // The display span shows the formatted value, which is empty when Value is null.
            writer.RenderBeginTag(HtmlTextWriterTag.Span);

            writer.Write(GetFormattedValue());

            writer.RenderEndTag();

            // The text input repeats the alignment, colors and font of the span.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-datetime-span");
            writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, this.TextAlignment.ToString().ToLowerInvariant());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");

            if (!this.BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(this.BackColor));
            if (!this.ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(this.ForeColor));

            style.AddAttributesToRender(writer);

            // The input value is left out in design mode and carries the formatted value
            // otherwise.
            if (!DesignMode)
                writer.AddAttribute(HtmlTextWriterAttribute.Value, GetFormattedValue());
            writer.RenderBeginTag(HtmlTextWriterTag.Input);

            writer.RenderEndTag();

            // The decrease and increase anchors have no content and point to "#".
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-datetime-decrease mf-button");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");

            if (DesignMode)
            {
                // For the Standard theme the icon resource name is
                // picons.datetime-small.Standard.png. It is shown only in the designer.
                string iconType = string.Format("picons.datetime-small.{0}.png", this.Theme.ToString());
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, this.Page.ClientScript.GetWebResourceUrl(this.GetType(), iconType));
            }
            writer.AddAttribute("data-required", "false");

            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-datetime-increase mf-button");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");

            if (DesignMode)
            {
                string iconType = string.Format("picons.datetime-small.{0}.png", this.Theme.ToString());
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, this.Page.ClientScript.GetWebResourceUrl(this.GetType(), iconType));
            }
            writer.AddAttribute("data-required", "false");

            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.RenderEndTag();
        }

        #region DataBinding


        /// <summary>
        /// Represents the field of a data source that is used to retrieve the Value.
        /// </summary>
        /// <value>
        /// The name of a column in a data source.
        /// </value>
        /// <remarks>
        /// <para>This property is used only when an object is bound to the control.</para>
        /// </remarks>
        [DefaultValue("")]
        [System.ComponentModel.Description("The field from the data source to bind to the Value property of the control.")]
        public string DataValueField
        {
            get
            {
                if (this.ViewState["DataValueField"] == null)
                    return string.Empty;
                else
                    return (string)this.ViewState["DataValueField"];
            }
            // Once the control is initialized, changing the field reports a data property change
            // so the control binds again.
            set
            {
                this.ViewState["DataValueField"] = value;
                if (this.Initialized)
                {
                    OnDataPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current item in the underlying data source that corresponds to the data-bound control.
        /// </summary>
        /// <value>
        /// An Object.
        /// </value>
        [DefaultValue(null)]
        [System.ComponentModel.Description("The data item bound to the control.")]
        public object DataItem { get; internal set; }

        /// <summary>
        /// Binds data from the data source to the control.
        /// </summary>
        protected override void PerformSelect()
        {
            // Bound through the DataSource property, DataBinding is raised before the select.
            // Bound through DataSourceID, it is raised inside the callback once the data has
            // arrived.
            if (!this.IsBoundUsingDataSourceID)
            {
                this.OnDataBinding(EventArgs.Empty);
            }
            this.GetData().Select(this.CreateDataSourceSelectArguments(), retrievedData =>
            {
                if (this.IsBoundUsingDataSourceID)
                {
                    this.OnDataBinding(EventArgs.Empty);
                }
                this.PerformDataBinding(retrievedData);
            });
            // After the select, the control is flagged as bound and DataBound is raised.
            this.RequiresDataBinding = false;
            this.MarkAsDataBound();
            this.OnDataBound(EventArgs.Empty);
        }

        /// <summary>
        /// Performs the actual data binding logic.
        /// </summary>
        /// <param name="retrievedData">An IEnumerable.</param>
        protected override void PerformDataBinding(IEnumerable retrievedData)
        {
            // Only the first record is used. Null data leaves the value untouched, and empty data
            // clears it. In design mode only DataItem is updated.
            base.PerformDataBinding(retrievedData);

            if (retrievedData != null)
            {
                string data = null;

                IEnumerator enumerator = retrievedData.GetEnumerator();
                bool enumerated = enumerator.MoveNext();

                DataItem = enumerated ? enumerator.Current : null;
                if (this.DesignMode)
                    return;

                if (!enumerated)
                {
                    this.Value = null;
                    return;
                }

                // With DataValueField set, that field is read as a string. Otherwise the first
                // property the type descriptor reports is used, such as the first column of a data
                // row view.
                if (!string.IsNullOrEmpty(this.DataValueField))
                {
                    data = DataBinder.GetPropertyValue(enumerator.Current, this.DataValueField, null);
                }
                else
                {
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(enumerator.Current);
                    if (properties.Count >= 1)
                    {
                        if (properties[0].GetValue(enumerator.Current) != null)
                            data = properties[0].GetValue(enumerator.Current).ToString();
                    }
                }

                // DateTime.Parse uses the current thread culture, and text it rejects leaves Value
                // null instead of throwing.
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        this.Value = DateTime.Parse(data);
                    }
                    catch
                    {
                        this.Value = null;
                    }
                }
                else
                    this.Value = null;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the value of the control changes.
        /// </summary>
        [System.ComponentModel.Description("Raised when the value changes.")]
        [System.ComponentModel.Category("Misc")]
        public event EventHandler<ValueChangedEventArgs<DateTime?>> ValueChanged;

        /// <summary>
        /// Triggers the ValueChanged event.
        /// </summary>
        protected virtual void OnValueChanged(ValueChangedEventArgs<DateTime?> e)
        {
            // Raised by RaisePostDataChangedEvent with the value from before the postback and the
            // current value.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// provides notification that the control has started loading.
        /// </summary>
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.Description("Raised when the component starts loading data from a file or memory stream.")]
        public event EventHandler BeginLoad;

        /// <summary>
        /// Triggers the BeginLoad event.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            // Raised by LoadFromXml before any property is read.
            if (BeginLoad != null)
                BeginLoad(this, e);
        }

        /// <summary>
        /// Provides notification that the control has finished loading.
        /// </summary>
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad;

        /// <summary>
        /// Triggers the EndLoad event.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            // Raised by LoadFromXml from finally, so it follows BeginLoad even when loading fails.
            if (EndLoad != null)
                EndLoad(this, e);
        }

        # endregion

        # region ClientScript
        /// <summary>
        /// The client script library is classic for using inside update panels or in web pages, where ScriptManager is declared.
        /// The other is the Microsoft ASP.NET AJAX library, which could be used when ScriptManager control is declared on the web page.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // ClientManager.ClientScriptMode is reached through the ClientManager type, not
            // through this instance, so setting it on one picker changes it for every picker.
            get
            {
                return ClientManager.ClientScriptMode;
            }
            set
            {
                ClientManager.ClientScriptMode = value;
            }
        }



        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the value of the control changes.
        /// </summary>
        [System.ComponentModel.Description("The name of a JavaScript function that should be invoked when the value changes.")]
        [Category("Client events")]
        [DefaultValue("")]
        public string ValueChangedScript
        {
            // The client script properties live in plain fields, not in view state, so they must
            // be set again on each request, for example from markup, or postbacks render no
            // handlers.
            get { return valueChangedScript; }
            set { valueChangedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the value of the control is invalid.
        /// </summary>
        [Category("Client events")]
        [System.ComponentModel.Description("The name of a JavaScript function that should be invoked when the date input is invalid.")]
        [DefaultValue("")]
        public string ValueInvalidScript
        {
            get { return valueInvalidScript; }
            set { valueInvalidScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the validation state of the control changes.
        /// </summary>
        [DefaultValue("")]
        [System.ComponentModel.Description("The name of a JavaScript function that should be invoked when the date input is invalid.")]
        [Category("Client events")]
        public string ValidationStateChangedScript
        {
            get { return validationStateChangedScript; }
            set { validationStateChangedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the control is loaded.
        /// </summary>
        [Category("Client events")]
        [System.ComponentModel.Description("The name of a JavaScript function that is invoked when the control is loaded.")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            get { return loadedScript; }
            set { loadedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the popup of the control is opening.
        /// </summary>
        [Category("Client events")]
        [System.ComponentModel.Description("The name of a JavaScript function that is invoked when the control's popup is about to be opened.")]
        [DefaultValue("")]
        public string PopupOpeningScript
        {
            get { return menuOpeningScript; }
            set { menuOpeningScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the popup of the control is closing.
        /// </summary>
        [System.ComponentModel.Description("The name of a JavaScript function that is invoked when the control's popup is about to be closed.")]
        [DefaultValue("")]
        [Category("Client events")]
        public string PopupClosingScript
        {
            get { return menuClosingScript; }
            set { menuClosingScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the popup of the control is opened.
        /// </summary>
        [System.ComponentModel.Description("The name of a JavaScript function that is invoked when the control's popup is opened.")]
        [DefaultValue("")]
        [Category("Client events")]
        public string PopupOpenScript
        {
            get { return menuOpenScript; }
            set { menuOpenScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be executed when the popup of the control is closed.
        /// </summary>
        [Category("Client events")]
        [System.ComponentModel.Description("The name of a JavaScript function that is invoked when the control's popup is closed.")]
        [DefaultValue("")]
        public string PopupCloseScript
        {
            get { return menuCloseScript; }
            set { menuCloseScript = value; }
        }

        #endregion

        /// <summary>
        /// Overridden. Returns the default HTML tag for the control.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // base.Render uses this tag, so the control's main element is a div.
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Set only by the Theme setter and not kept in view state.
        /// </summary>
        bool isThemed = false;
        /// <summary>
        /// Assigned in OnPreRender and used by Render to register the script descriptors.
        /// </summary>
        private ScriptManager sm;
        private string licenseKey = string.Empty;
        private string valueChangedScript = string.Empty;
        private string valueInvalidScript = string.Empty;
        private string validationStateChangedScript = string.Empty;
        private string loadedScript = string.Empty;
        private string menuOpeningScript = string.Empty;
        private string menuClosingScript = string.Empty;
        private string menuOpenScript = string.Empty;
        private string menuCloseScript = string.Empty;

        /// <summary>
        /// Holds the value from before LoadPostData for RaisePostDataChangedEvent in the same
        /// request. It is not kept across requests.
        /// </summary>
        private DateTime? lastSelectedValue;
    }
}
