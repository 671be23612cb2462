/*
 * Implements an ASP.NET AJAX time-entry control that renders the formatted value, a text input and
 * a popup button inside a div, and passes its settings to client script through a script
 * descriptor. Most settings live in ViewState, and each getter returns a default until a value is
 * stored; the client-event script names are plain fields that are set per request. During
 * PreRender the control registers with the page's ScriptManager and sets up a hidden field and a
 * submit statement. On postback, LoadPostData reads a JSON client state from that hidden field,
 * updates settings and Value, and RaisePostDataChangedEvent then raises ValueChanged with the
 * value cached beforehand. Values can also come from data binding, which uses only the first
 * record, or from XML persistence, whose save and load defaults match.
 */
namespace IxvoTran.UI.WebForms {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;
    using App.About;

    /// <summary>
    /// ValidationProperty makes validators read Value; the control is a data-bound control, a
    /// script control and a post-back data handler at once.
    /// </summary>
    [ValidationProperty ("Value")]
    [Designer (typeof (Design.BaseDesigner))]
    public class TimePicker : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable {

        #region Fields

        /// <summary>
        /// Holds the first record of the last data binding, or null when the data source was empty.
        /// </summary>
        object _dataItem;

        /// <summary>
        /// Value as it stood before LoadPostData applied the posted value;
        /// RaisePostDataChangedEvent reports it as the old value, so it is only meaningful after
        /// LoadPostData has run in the same request.
        /// </summary>
        DateTime? cachedValue;

        /// <summary>
        /// Backing delegates for the three custom events, exposed through explicit add and remove
        /// accessors.
        /// </summary>
        EventHandler<ValueChangedEventArgs<DateTime?>> _valueChanged;
        EventHandler _beginLoad;
        EventHandler _endLoad;
        /// <summary>
        /// Names of client-side handler functions, kept in plain fields rather than ViewState, so
        /// they hold only what was set during the current request.
        /// </summary>
        private string _valueChangedScript = string.Empty;
        private string _invalidScript = string.Empty;
        private string _validationChangedScript = string.Empty;
        private string _controlLoadedScript = string.Empty;
        private string _popupOpeningScript = string.Empty;
        private string _popupClosingScript = string.Empty;
        private string _popupOpenScript = string.Empty;
        private string _popupCloseScript = string.Empty;


        /// <summary>
        /// Set in OnPreRender; Render uses it only outside design mode to register script
        /// descriptors.
        /// </summary>
        ScriptManager sm;

        /// <summary>
        /// True when Theme was last set to a concrete theme, false after setting Inherit or when
        /// Theme was never set.
        /// </summary>
        private bool isThemed = false;

        #endregion


        public TimePicker() {
        }



        /// <summary>
        /// Formats Value with EffectiveDateFormat in Culture, or returns an empty string for null;
        /// for example, 14:05 in the invariant culture with no CustomDateFormat gives "14:05" from
        /// the pattern "HH:mm".
        /// </summary>
        string valueString() {
            if (Value != null) return ((DateTime)Value).ToString(EffectiveDateFormat, Culture);
            else return String.Empty;
        }

        /// <summary>
        /// Turns a JavaScript timestamp (milliseconds since the Unix epoch) into local time. The
        /// epoch is built with an unspecified kind, which ToLocalTime treats as UTC, so 3,600,000
        /// ms yields one hour past the epoch in UTC, shifted to the server's time zone.
        /// </summary>
        internal DateTime FromJavaScriptTime(double ms) {
            DateTime d = new DateTime(1970, 1, 1);
            return d.AddMilliseconds(ms).ToLocalTime();
        }

        /// <summary>
        /// Inverse of FromJavaScriptTime: converts d to UTC and counts milliseconds from the Unix
        /// epoch, so a UTC value one day after the epoch gives 86,400,000.
        /// </summary>
        internal double ToJavaScriptTime(DateTime d) {
            return (TimeSpan.FromTicks(d.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks)).TotalMilliseconds;
        }

        #region Events wrappers/raisers

        /// <summary>
        /// Raised when the value changes.
        /// </summary>
        [Category ("Misc")]
        [Description ("Raised when the value changes.")]
        public event EventHandler<ValueChangedEventArgs<DateTime?>> ValueChanged {
            add { _valueChanged += value; }
            remove { _valueChanged -= value; }
        }

        /// <summary>
        /// Invokes the attached handlers with this control as sender, and does nothing when none
        /// are attached.
        /// </summary>
        protected virtual void OnValueChanged (ValueChangedEventArgs<DateTime?> e) {
            if (_valueChanged != null)
                _valueChanged (this, e);
        }

        /// <summary>
        /// Raised the component starts loading data from a file or memory
        /// stream.
        /// </summary>
        [Category ("Misc")]
        [Description ("Raised when the component starts loading data from a file or memory stream.")]
        public event EventHandler BeginLoad {
            add { _beginLoad += value; }
            remove { _beginLoad -= value; }
        }

        /// <summary>
        /// Raised by LoadFromXml before any property is read.
        /// </summary>
        protected virtual void OnBeginLoad (EventArgs e) {
            if (_beginLoad != null)
                _beginLoad (this, e);
        }

        /// <summary>
        /// Raised the component ends loading data from a file or memory
        /// stream.
        /// </summary>
        [Category ("Misc")]
        [Description ("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad {
            add { _endLoad += value; }
            remove { _endLoad -= value; }
        }

        /// <summary>
        /// Counterpart of OnBeginLoad, raised by LoadFromXml after loading.
        /// </summary>
        protected virtual void OnEndLoad (EventArgs e) {
            if (_endLoad != null)
                _endLoad (this, e);
        }

        #endregion



        #region Overrides

        /// <summary>
        /// Checks the time range, registers the control with the ScriptManager and adds the
        /// stylesheet, then sets up the hidden field that carries the client state back on
        /// postback. Throws when MaxTime is below MinTime or when the page has no ScriptManager.
        /// </summary>
        protected override void OnPreRender (EventArgs e) {
            bool usesClientManager = new Common.WebForms.ClientManager ().AddScriptsToPage (Page);

            // Example: MinTime 18:00 with MaxTime 08:00 fails here, before any registration
            // happens.
            if (MaxTime < MinTime) throw new ArgumentOutOfRangeException ("MaxTime", StringPool.ReadString (10470));


            sm = ScriptManager.GetCurrent (Page);

            if (sm == null) {
                throw new
                        HttpException ("A S" +
                                       "criptManager control must exist on the current page.");
            }

            // ScriptManager requires this registration during PreRender before Render may call
            // RegisterScriptDescriptors.
            sm.RegisterScriptControl (this);

            AddCommonStyles ();


            base.OnPreRender (e);

            // The hidden field starts empty, and LoadPostData ignores an empty field, so posted
            // settings only apply once client script has filled it.
            Page.ClientScript.RegisterHiddenField (this.HiddenFieldName, "");
            // Makes sure LoadPostData is called on postback even though no posted field is named
            // after this control's UniqueID.
            Page.RegisterRequiresPostBack (this);

            string script = StringPool.ReadString (2930) + ClientID + StringPool.ReadString (2945);
            // The key combines ClientID with a fixed suffix, so each picker on the page gets its
            // own submit statement and a repeated key is not registered twice.
            Page.ClientScript.RegisterOnSubmitStatement (GetType (), ClientID + StringPool.ReadString (2988), script);

        }

        /// <summary>
        /// Adds the embedded stylesheet link to the page header unless a link with the same URL is
        /// already there, so several pickers on one page share one link. Pages without a
        /// server-side head get no link.
        /// </summary>
        void AddCommonStyles () {
            string cssPath = Page.ClientScript.GetWebResourceUrl (GetType (), StringPool.ReadString (22295));
            if (Page.Header == null)
                return;
            var picker = new Func<HtmlLink, bool> ((l) => { return l.Href == cssPath; });
            var pickerList = Page.Header.Controls.OfType<HtmlLink> ().Where (picker).ToList ();
            if (pickerList.Count == 0) {
                var link = new HtmlLink ();
                link.Href = cssPath;
                link.Attributes.Add ("rel", "stylesheet");
                link.Attributes.Add ("type", "text/css");
                if (Page.Header != null)
                    Page.Header.Controls.Add (link);
            }

        }

        /// <summary>
        /// Places an optional caption around the control's div according to LabelPosition. Left and
        /// Top write the label before the div, with Top adding a line break; Right and Bottom write
        /// it after, with Bottom adding a line break first. Left or Right make the div
        /// inline-block. An outer span wraps everything only when Label is set and LabelPosition is
        /// not None, and with None no label is written at all.
        /// </summary>
        protected override void Render (HtmlTextWriter writer) {

            // Example: Theme Standard with ShowButton true gives the class "ixvotran standard
            // jschartstyle Standard  popupbutton ".
            var format = "ixvotran standard jschartstyle {0} {1} ";

            var theme = Theme.ToString ();
            var popupButtonClassName = ShowButton ? " popupbutton" : ""; ;

            var controlClassAttribute = string.Format (format, theme, popupButtonClassName);


            System.Web.UI.WebControls.Style wcsLabel = new System.Web.UI.WebControls.Style ();
            // The caption style copies the control's Font so the label matches the input text.
            wcsLabel.Font.MergeWith (Font);


            if (!string.IsNullOrEmpty (Label) && this.LabelPosition != TabAlignment.None) {
                wcsLabel.AddAttributesToRender (writer);
                writer.AddStyleAttribute (HtmlTextWriterStyle.Display, "block");
                writer.AddAttribute (HtmlTextWriterAttribute.Class, controlClassAttribute);
                writer.RenderBeginTag (HtmlTextWriterTag.Span);
            }

            if (!string.IsNullOrEmpty (Label)) {
                if (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top) {
                    writer.AddAttribute (HtmlTextWriterAttribute.For, ClientID);
                    writer.RenderBeginTag (HtmlTextWriterTag.Label);
                    writer.Write (Label);
                    writer.RenderEndTag ();

                    if (LabelPosition == TabAlignment.Top)
                        writer.Write ("<br />");
                }
            }


            // In design mode an extra relatively positioned span wraps the div.
            if (DesignMode) {
                writer.AddAttribute (HtmlTextWriterAttribute.Class, controlClassAttribute);
                writer.AddStyleAttribute (HtmlTextWriterStyle.Position, "relative");
                writer.RenderBeginTag (HtmlTextWriterTag.Span);

            }


            // These attributes stay pending on the writer and are applied to the div that
            // base.Render opens, together with the attributes WebControl adds itself.
            writer.AddStyleAttribute (HtmlTextWriterStyle.WhiteSpace, "nowrap");
            // Descriptors are registered only outside design mode, where OnPreRender has set sm.
            if (!DesignMode)
                sm.RegisterScriptDescriptors (this);

            writer.AddAttribute (HtmlTextWriterAttribute.Class, controlClassAttribute);
            writer.AddStyleAttribute (HtmlTextWriterStyle.Width, Width.ToString ());
            writer.AddStyleAttribute (HtmlTextWriterStyle.Height, Height.ToString ());
            writer.AddStyleAttribute (HtmlTextWriterStyle.Position, "relative");

            if (!String.IsNullOrEmpty (Label) && LabelPosition == TabAlignment.Left)
                writer.AddStyleAttribute (HtmlTextWriterStyle.Display, "inline-block");

            if (!String.IsNullOrEmpty (Label))
                if (LabelPosition == TabAlignment.Right)
                    writer.AddStyleAttribute (HtmlTextWriterStyle.Display, "inline-block");


            // Tabindex -1 keeps the wrapper div out of the keyboard focus order; the anchor button
            // below is given the same value.
            writer.AddAttribute (HtmlTextWriterAttribute.Tabindex, "-1");


            // Opens the div named by TagKey, calls RenderContents and closes the div.
            base.Render (writer);

            if (!String.IsNullOrEmpty (Label))
                if (LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom) {

                    if (LabelPosition == TabAlignment.Bottom)
                        writer.Write ("<br />");
                    writer.AddAttribute (HtmlTextWriterAttribute.For, ClientID);
                    writer.RenderBeginTag (HtmlTextWriterTag.Label);
                    writer.Write (Label);
                    writer.RenderEndTag ();
                }

            // HtmlTextWriter closes tags from a stack, so this end tag and the design-mode one
            // below close the two spans opened earlier, in reverse order.
            if (!String.IsNullOrEmpty (Label))
                if (LabelPosition != TabAlignment.None)
                    writer.RenderEndTag ();


            if (DesignMode)
                writer.RenderEndTag ();
        }


        /// <summary>
        /// Writes three children inside the div: a span showing the formatted value, a text input
        /// holding the same value, and an anchor used as the popup button. Colours and alignment
        /// are repeated on the span and on the input.
        /// </summary>
        protected override void RenderContents (HtmlTextWriter writer) {

            #region Update styles only in design time
            // In design mode the stylesheet link is written inline into the markup rather than
            // through the page header.
            if (DesignMode) {
                if (Page != null) {
                    var designScripts = Page.ClientScript.GetWebResourceUrl (GetType (), StringPool.ReadString (22295));
                    writer.Write ("<link type=\"text/css\" rel=\"stylesheet\" href=\"" + designScripts + "\" />");
                }

            }
            #endregion


            System.Web.UI.WebControls.Style wcsInput = new System.Web.UI.WebControls.Style ();
            wcsInput.Font.MergeWith (Font);


            writer.AddAttribute(HtmlTextWriterAttribute.Class, "texttip jschartstyle");
            // The lowercased enum name becomes the CSS value; for example, Left becomes "left".
            writer.AddStyleAttribute (HtmlTextWriterStyle.TextAlign, TextAlignment.ToString ().ToLowerInvariant ());
            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute (HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml (BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute (HtmlTextWriterStyle.Color, ColorTranslator.ToHtml (ForeColor));
            // A line height equal to Height centres a single line of text vertically in the span.
            writer.AddStyleAttribute("line-height", Height.ToString());
            writer.AddStyleAttribute ("height", Height.ToString ());
            wcsInput.AddAttributesToRender (writer);

            writer.RenderBeginTag (HtmlTextWriterTag.Span); // inner text
            writer.Write (valueString ());
            writer.RenderEndTag ();


            // main input
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "maininput jschartstyle");


            writer.AddStyleAttribute (HtmlTextWriterStyle.TextAlign, TextAlignment.ToString ().ToLowerInvariant ());
            writer.AddAttribute("type", "text");
            if (!BackColor.IsEmpty)
                writer.AddStyleAttribute (HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml (BackColor));
            if (!ForeColor.IsEmpty)
                writer.AddStyleAttribute (HtmlTextWriterStyle.Color, ColorTranslator.ToHtml (ForeColor));
            wcsInput.AddAttributesToRender (writer);

            // at design mode we don't need a value attribute
            if (!DesignMode)
                writer.AddAttribute (HtmlTextWriterAttribute.Value, valueString ());

            writer.RenderBeginTag (HtmlTextWriterTag.Input);
            writer.RenderEndTag ();

            // popup Button
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "buttoninput jschartstyle");
            
            // A javascript: href makes the anchor clickable without navigating anywhere.
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:");
            if (DesignMode) {
                // Builds the embedded image resource name from the theme; for example, Standard
                // gives "TimePickerStandard.ShowButton".
                string changeShowButtonColor=String.Format("TimePicker{0}.ShowButton", Theme.ToString());
                writer.AddStyleAttribute (HtmlTextWriterStyle.BackgroundImage, Page.ClientScript.GetWebResourceUrl (GetType (), changeShowButtonColor));
            }
            writer.AddAttribute ("tabindex", "-1");

            writer.RenderBeginTag (HtmlTextWriterTag.A); // button
            writer.RenderEndTag ();
        }

        #endregion
        #region Public Properties


        /// <summary>
        /// Gets or sets the field from the data source to bind to the
        /// Value property of the control.
        /// </summary>
        [Description ("The field from the data source to bind to the Value property of the control.")]
        [DefaultValue ("")]
        public string DataValueField {
            get {
                if (ViewState["DataValueField"] == null)
                    return String.Empty;
                return (string) ViewState["DataValueField"];
            }
            set {
                ViewState["DataValueField"] = value;
                // Changing the field after initialization marks the control for rebinding through
                // OnDataPropertyChanged.
                if (Initialized)
                    OnDataPropertyChanged ();
            }
        }

        /// <summary>
        /// Gets or sets the data item bound to the control.
        /// </summary>
        [Description ("The data item bound to the control.")]
        [DefaultValue (null)]
        public object DataItem {
            get { return _dataItem; }
            internal set { _dataItem = value; }
        }

        /// <summary>
        /// Follows the DataBoundControl selection sequence: with a DataSourceID, OnDataBinding is
        /// raised inside the select callback, and otherwise it is raised before selecting. The
        /// control is then marked as bound and DataBound is raised.
        /// </summary>
        protected override void PerformSelect () {
            // Call OnDataBinding only if has not been called already
            if (!IsBoundUsingDataSourceID) {
                OnDataBinding (EventArgs.Empty);
            }
            GetData ().Select (CreateDataSourceSelectArguments (), delegate (IEnumerable data) {
                if (IsBoundUsingDataSourceID) {
                    OnDataBinding (EventArgs.Empty);
                }
                PerformDataBinding (data);
            });
            // Clearing RequiresDataBinding stops the framework from binding again later in the
            // request.
            RequiresDataBinding = false;
            MarkAsDataBound ();
            OnDataBound (EventArgs.Empty);
        }

        /// <summary>
        /// Uses only the first record, which becomes DataItem and supplies Value. With
        /// DataValueField set, that field is read and kept only if it is a string; otherwise the
        /// record's first property descriptor is used and its value converted with ToString. The
        /// text goes through DateTime.Parse in the current culture, and an empty, missing or
        /// unparsable value makes Value null.
        /// </summary>
        protected override void PerformDataBinding (IEnumerable retrievedData) {
            base.PerformDataBinding(retrievedData);
            if (retrievedData != null) {
                string data = null;
                IEnumerator i = retrievedData.GetEnumerator ();
                bool t = i.MoveNext ();
                DataItem = t ? i.Current : null;

                // In design mode DataItem is set but Value is left untouched.
                if (DesignMode) {
                    return;
                }
                // An empty data source clears Value.
                if (!t) {
                    Value = null;
                    return;
                }
                if (!String.IsNullOrEmpty (DataValueField))
                    data = DataBinder.GetPropertyValue (i.Current, DataValueField, null) as string;
                else {

                    PropertyDescriptorCollection pdColl = TypeDescriptor.GetProperties (i.Current);
                    // A null value in the first property leaves data null, which later clears
                    // Value.
                    if (pdColl.Count >= 1) // we'll take the first
                        if (pdColl[0].GetValue (i.Current) != null)
                            data = pdColl[0].GetValue(i.Current).ToString();
                }
                  
                    
                if (!String.IsNullOrEmpty (data))
                {
                    try {
                        // Example: "14:30" parses to today at 14:30, because DateTime.Parse fills
                        // a missing date with the current date.
                        Value = DateTime.Parse(data);
                    }
                    catch{
                        Value = null;
                    }
                }
                else
                    Value = null;


            }
        }
        #endregion Public Properties

        #region IScriptControl Members
        /// <summary>
        /// Builds the single descriptor for the client type "TimePicker", bound to ClientID.
        /// Handler names are added only when non-empty. TimeSpans are sent as milliseconds, so an
        /// Interval of 30 minutes becomes 1,800,000 and the default MaxTime becomes 86,400,000.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors () {
            var descriptor = new ScriptControlDescriptor ("TimePicker", ClientID);
            var serializer = new JavaScriptSerializer ();

            if (!String.IsNullOrEmpty (ValueInvalidScript))
                descriptor.AddEvent("invalid", ValueInvalidScript);
            if (!String.IsNullOrEmpty (ValidationStateChangedScript))
                descriptor.AddEvent("validationstatechanged", ValidationStateChangedScript);
            if (!String.IsNullOrEmpty (ValueChangedScript))
                descriptor.AddEvent("valuechanged", ValueChangedScript);
            if (!String.IsNullOrEmpty (ControlLoadedScript))
                descriptor.AddEvent("controlloaded", ControlLoadedScript);
            if (!String.IsNullOrEmpty (PopupOpeningScript))
                descriptor.AddEvent("popupopening", PopupOpeningScript);
            if (!String.IsNullOrEmpty (PopupClosingScript))
                descriptor.AddEvent("popupclosing", PopupClosingScript);
            if (!String.IsNullOrEmpty (PopupOpenScript))
                descriptor.AddEvent("popupopen", PopupOpenScript);
            if (!String.IsNullOrEmpty (PopupCloseScript))
                descriptor.AddEvent("popupclose", PopupCloseScript);

            descriptor.AddProperty ("enabled", Enabled);
            descriptor.AddProperty ("autopostback", AutoPostBack);
            descriptor.AddProperty ("allowemptyinput", AllowEmptyInput);
            descriptor.AddProperty ("submitonenter", SubmitOnEnter);
            descriptor.AddProperty ("value", Value);
            descriptor.AddProperty ("interval", Interval.TotalMilliseconds);
            descriptor.AddProperty ("customdateformat", CustomDateFormat);
            descriptor.AddProperty ("mintime", MinTime.TotalMilliseconds);
            descriptor.AddProperty ("maxtime", MaxTime.TotalMilliseconds);
            descriptor.AddProperty ("showbutton", ShowButton);
            descriptor.AddProperty ("popupalignright", PopupAlignRight);
            descriptor.AddProperty ("popupaligntop", PopupAlignTop);
            descriptor.AddProperty ("datepartselect", DatePartSelect);

            // Sends the culture's name and its number and date-time formats, so the client has the
            // same culture data the server uses for formatting.
            descriptor.AddProperty ("globalization", new {
                 name=Culture.Name,
                 numberformat= Culture.NumberFormat, 
                 datetimeformat=Culture.DateTimeFormat
             }
            );

            descriptor.AddProperty ("theme", Theme.ToString ());
            descriptor.AddProperty ("autocomplete", AutoComplete);
            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Lists the embedded scripts for the client control, all loaded from this control's
        /// assembly and returned in this order.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences () {
            return
                    new
                            List<ScriptReference> {
                                    new
                                            ScriptReference ("IxvoTran.WebForms.Common.js", GetType ().Assembly.FullName),
                                    new
                                            ScriptReference ("IxvoTran.WebForms.Theme.js", GetType ().Assembly.FullName),
                                    new
                                            ScriptReference ("IxvoTran.WebForms.Tooltip.js", GetType ().Assembly.FullName),
                                    new
                                            ScriptReference ("IxvoTran.WebForms.Calendar.js", GetType ().Assembly.FullName),
                                    new
                                            ScriptReference ("IxvoTran.WebForms.DatePicker.js", GetType ().Assembly.FullName),
                                    new
                                            ScriptReference ("IxvoTran.WebForms.TimePicker.js", GetType ().Assembly.FullName),
                                    new
                                            ScriptReference ("IxvoTran.WebForms.LocalizationDefaults.js", GetType ().Assembly.FullName),
        };
        }

        #endregion

        #region IPostBackDataHandler implementation

        /// <summary>
        /// Reads the JSON client state from the hidden field and copies its flags and interval back
        /// to the matching properties, so client-side changes survive the postback. Each listed key
        /// must be present, because the dictionary is indexed directly and the values are cast.
        /// Returns true only when Value changed, which makes ASP.NET call RaisePostDataChangedEvent
        /// later.
        /// </summary>
        public bool LoadPostData (string postDataKey, NameValueCollection postCollection) {
            bool postBack = false;
            string data = postCollection[this.HiddenFieldName];
            if (!String.IsNullOrEmpty (data)) {

                JavaScriptSerializer serializer = new JavaScriptSerializer ();
                var clientState = serializer.Deserialize<Dictionary<string, object>> (data);
                AutoPostBack = (bool)clientState["autopostback"];
                AllowEmptyInput = (bool)clientState["allowemptyinput"];
                SubmitOnEnter = (bool)clientState["submitonenter"];
                // Interval arrives as milliseconds; for example, 900000 becomes 15 minutes.
                Interval = TimeSpan.FromMilliseconds(Double.Parse( clientState["interval"].ToString()));
                ShowButton = (bool)clientState["showbutton"];
                PopupAlignRight = (bool)clientState["popupalignright"];
                PopupAlignTop = (bool)clientState["popupaligntop"];
                DatePartSelect = (bool)clientState["datepartselect"];
                AutoComplete = (bool)clientState["autocomplete"];
                


                // Caches the old value before any change, for use by RaisePostDataChangedEvent.
                cachedValue = Value;
                DateTime? posted = clientState["value"] == null ? null : (DateTime?)FromJavaScriptTime(Double.Parse(clientState["value"].ToString()));
                // A posted value is applied only when the control is enabled and the value is null
                // or its time of day lies between MinTime and MaxTime inclusive. Example: with a
                // range of 08:00 to 17:00, a posted 18:30 is ignored, Value stays as cached and
                // the method returns false. With the default MaxTime of one day, every time of day
                // passes.
                if (Enabled && (posted == null || (posted.Value.TimeOfDay >= MinTime && posted.Value.TimeOfDay <= MaxTime)))
                    Value = posted;

                // Nullable comparison: null against a value counts as a change, two nulls do not.
                if (cachedValue != Value)
                    postBack = true;

            }
            return postBack;
        }


        /// <summary>
        /// Reports cachedValue as the old value and the current Value as the new one, so it depends
        /// on LoadPostData having run first in the same request.
        /// </summary>
        public void RaisePostDataChangedEvent () {
            OnValueChanged (new ValueChangedEventArgs<DateTime?> (cachedValue, Value));
        }

        #endregion

        #region XML persistence

        /// <summary>
        /// Saves control's state in a file.
        /// </summary>
        /// <param name="fileName">Full path to the file.</param>
        /// <param name="includeUnalteredProperties">Determines whether
        /// all control's properties should be stored or only those
        /// that have different values than the default ones.</param>
        public void SaveToXml (string fileName, bool includeUnalteredProperties = true) {
            // Builds a new document, fills it through the document overload and writes it to
            // fileName, replacing any existing file.
            var doc = new System.Xml.XmlDocument ();
            SaveToXml (doc, includeUnalteredProperties);
            doc.Save (fileName);
        }

        /// <summary>
        /// Saves control's state in an XML node.
        /// </summary>
        /// <param name="document">The parent XML document.</param>
        /// <param name="includeUnalteredProperties">Determines whether
        /// all control's properties should be stored or only those
        /// that have different values than the default ones.</param>
        public virtual void SaveToXml (System.Xml.XmlDocument document, bool includeUnalteredProperties = true) {
            // Creates a root element stamped with the latest format number and appends it under
            // the existing document element, or as the document root when the document is empty.
            // The properties are then written under a "TimePicker" child.
            int version = XmlPersistContext.LatestFormat;
            System.Xml.XmlElement root =
                    document.CreateElement ("scheduler_control_xmlpersist");
            root.SetAttribute ("format", version.ToString ());
            XmlNode rootNode = document.DocumentElement != null
                                       ? document.DocumentElement.AppendChild (root)
                                       : document.AppendChild (root);

            XmlPersistContext ctx = new XmlPersistContext (this, document, version);
            ctx.IncludeUnalteredProperties = includeUnalteredProperties;
            SaveProperties ("TimePicker", root, ctx);
        }

        /// <summary>
        /// Loads control's state from a file.
        /// </summary>
        /// <param name="fileName">Full path to an existing XML file.</param>
        /// <param name="loadProperties">Determines whether control's properties
        /// (e.g. colors, styles, etc.) or only internal data structures should be loaded.</param>
        public void LoadFromXml (string fileName, bool loadProperties = true) {
            // Loads the file into a new document and reads it through the document overload.
            var doc = new System.Xml.XmlDocument ();
            doc.Load (fileName);
            LoadFromXml (doc, loadProperties);
        }

        /// <summary>
        /// Initializes control's state with data from an XML node.
        /// </summary>
        /// <param name="document">The parent XML document.</param>
        /// <param name="loadProperties">Specifies whether control's properties
        /// (e.g. colors, styles, etc.) or only internal data structures should be loaded.</param>
        public virtual void LoadFromXml (System.Xml.XmlDocument document, bool loadProperties = true) {
            // Accepts a document whose root is the persistence element, or one that has it as a
            // direct child of the root.
            System.Xml.XmlElement root;
            if (document.DocumentElement.Name == "scheduler_control_xmlpersist")
                root = document["scheduler_control_xmlpersist"];
            else
                root = document.DocumentElement["scheduler_control_xmlpersist"];

            // The format attribute written by SaveToXml tells the context which format version to
            // read.
            int version = Int32.Parse (root.GetAttribute ("format"));

            var ctx = new XmlPersistContext (this, document, version);
            // EndLoad runs in the finally block, so handlers see BeginLoad and EndLoad as a pair
            // even when loading fails, and the exception still propagates. With loadProperties
            // false, only the two events are raised.
            try {
                OnBeginLoad (EventArgs.Empty);
                if (loadProperties)
                    LoadProperties ("TimePicker", root, ctx);
            }
            catch (Exception exc) {
                throw exc;
            }
            finally {
                OnEndLoad (EventArgs.Empty);
            }
        }

        /// <summary>
        /// Writes each property under a new rootName element. When includeUnaltered is false, a
        /// property is written only if it differs from its default. Every default tested here is
        /// the same one LoadProperties falls back to, so an omitted element restores the same
        /// value; a new property needs a matching default in both methods.
        /// </summary>
        internal void SaveProperties (string rootName, XmlElement elt, XmlPersistContext ctx) {
            XmlElement root = ctx.AddChildElement (rootName, elt, "");

            bool includeUnaltered = ctx.IncludeUnalteredProperties;

            if (includeUnaltered || Theme != ThemeType.Standard)
                ctx.WriteEnum (Theme 
                    , "Theme", root);

            if (includeUnaltered || Width != Unit.Pixel(154))
                ctx.WriteUnit (Width, "Width", root);
            if (includeUnaltered || Height != Unit.Pixel(22))
                ctx.WriteUnit (Height, "Height", root);
            if (includeUnaltered || !string.IsNullOrEmpty (this.CssClass))
                ctx.WriteString (this.CssClass, "CssClass", root);

            if (includeUnaltered || AutoPostBack)
                ctx.WriteBool (AutoPostBack, "AutoPostBack", root);
            if (includeUnaltered || !AllowEmptyInput)
                ctx.WriteBool (AllowEmptyInput, "AllowEmptyInput", root);

            if (includeUnaltered || DatePartSelect)
                ctx.WriteBool (DatePartSelect, "DatePartSelect", root);
            if (includeUnaltered || AutoComplete)
              ctx.WriteBool (AutoComplete, "AutoComplete", root);

            if (includeUnaltered || !String.IsNullOrEmpty( DataValueField))
                ctx.WriteString (DataValueField, "DataValueField", root);

            if (includeUnaltered || !String.IsNullOrEmpty (CustomDateFormat))
                ctx.WriteString (CustomDateFormat, "CustomDateFormat", root);

            if (includeUnaltered || PopupAlignRight)
                ctx.WriteBool (PopupAlignRight, "PopupAlignRight", root);
            if (includeUnaltered || PopupAlignTop)
                ctx.WriteBool (PopupAlignTop, "PopupAlignTop", root);

            if (includeUnaltered || !String.IsNullOrEmpty (Label))
                ctx.WriteString (Label, "Label", root);
            if (includeUnaltered || LabelPosition != TabAlignment.Left)
                ctx.WriteEnum (LabelPosition, "LabelPosition", root);
            if (includeUnaltered || !SubmitOnEnter)
                ctx.WriteBool (SubmitOnEnter, "SubmitOnEnter", root);
            if (includeUnaltered || TextAlignment != TextAlignment.Left )
                ctx.WriteEnum (TextAlignment, "TextAlign", root);
            if (includeUnaltered || !ShowButton)
                ctx.WriteBool (ShowButton, "ShowButton", root);

            if (includeUnaltered || Value != null)
                ctx.WriteDateTimeNullable(Value, "Value", root);
            if (includeUnaltered || Interval != TimeSpan.FromHours(1))
                ctx.WriteDouble (Interval.TotalMilliseconds, "Interval", root);
            if (includeUnaltered || MinTime != TimeSpan.Zero)
                ctx.WriteDouble (MinTime.TotalMilliseconds, "MinTime", root);
            if (includeUnaltered || MaxTime != TimeSpan.FromDays(1))
                ctx.WriteDouble (MaxTime.TotalMilliseconds, "MaxTime", root);

            // Culture is compared by reference with the invariant culture instance.
            if (includeUnaltered || Culture != CultureInfo.InvariantCulture)
                ctx.WriteCulture (Culture, "Culture", root);
        }

        /// <summary>
        /// Reads the rootName child of elt and throws FileLoadException when it is missing. Each
        /// property falls back to its default when its element is absent, and Interval, MinTime and
        /// MaxTime are read as milliseconds. The order of MinTime and MaxTime is not checked here;
        /// OnPreRender rejects a reversed range later.
        /// </summary>
        internal void LoadProperties (string rootName, XmlElement elt, XmlPersistContext ctx) {
            var root = elt.SelectSingleNode (rootName) as XmlElement;
            if (root == null)
                throw new FileLoadException (StringPool.ReadString (4196));

            // A stored Inherit goes through the Theme setter and becomes Standard.
            Theme = (ThemeType)ctx.ReadEnum ("Theme", root, ThemeType.Standard);
            Width = ctx.ReadUnit ("Width", root, Unit.Pixel(154));
            Height = ctx.ReadUnit ("Height", root, Unit.Pixel(22));
            CssClass = ctx.ReadString ("CssClass", root, "");

            AutoPostBack = ctx.ReadBool ("AutoPostBack", root, false);

            AllowEmptyInput = ctx.ReadBool ("AllowEmptyInput", root, true);
            DatePartSelect = ctx.ReadBool ("DatePartSelect", root, false);
            AutoComplete = ctx.ReadBool ("AutoComplete", root, false);


            DataValueField = ctx.ReadString ("DataValueField", root, "");

            CustomDateFormat = ctx.ReadString ("CustomDateFormat", root, "");


            PopupAlignRight = ctx.ReadBool ("PopupAlignRight", root, false);
            PopupAlignTop = ctx.ReadBool ("PopupAlignTop", root, false);

            Label = ctx.ReadString ("Label", root, "");
            LabelPosition = (TabAlignment)ctx.ReadEnum ("LabelPosition", root, TabAlignment.Left);

            SubmitOnEnter = ctx.ReadBool ("SubmitOnEnter", root, true);
            TextAlignment = (TextAlignment)ctx.ReadEnum ("TextAlign", root, TextAlignment.Left);

            ShowButton = ctx.ReadBool ("ShowButton", root, true);

            Value = ctx.ReadDateTimeNullable("Value", root, (DateTime?)null);
            Interval = TimeSpan.FromMilliseconds(ctx.ReadDouble ("Interval", root, TimeSpan.FromHours(1).TotalMilliseconds));
            MinTime = TimeSpan.FromMilliseconds(ctx.ReadDouble ("MinTime", root, TimeSpan.Zero.TotalMilliseconds));
            MaxTime = TimeSpan.FromMilliseconds(ctx.ReadDouble ("MaxTime", root, TimeSpan.FromDays(1).TotalMilliseconds));

            Culture = ctx.ReadCulture ("Culture", root, CultureInfo.InvariantCulture);

        }

        #endregion
        #region IStateManager members
        /// <summary>
        /// The explicit IStateManager members forward to the control's StateBag, which holds the
        /// ViewState-backed properties below.
        /// </summary>
        bool IStateManager.IsTrackingViewState {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState (object state) {
            // A null state is ignored rather than passed on.
            if (state != null)
                ((IStateManager)ViewState).LoadViewState (state);
        }

        object IStateManager.SaveViewState () {
            return ((IStateManager)ViewState).SaveViewState ();
        }

        void IStateManager.TrackViewState () {
            ((IStateManager)ViewState).TrackViewState ();
        }
        #endregion

        /// <summary>
        /// Like the other ViewState properties, the getter returns its default until a value is
        /// stored; LoadPostData overwrites this property on postback with the client's value.
        /// </summary>
        [Description ("indicating whether the control will post back to the server when the value has changed.")]
        [Category ("Behavior")]
        [DefaultValue (false)]
        public bool AutoPostBack {
            get {
                if (ViewState["AutoPostBack"] == null)
                    return false;
                return (bool) ViewState["AutoPostBack"];
            }
            set { ViewState["AutoPostBack"] = value; }
        }

        /// <summary>
        /// Width and Height are kept in ViewState with defaults of 154 and 22 pixels, the same
        /// values SaveProperties treats as unaltered.
        /// </summary>
        [Description ("The width of the control.")]
        [DefaultValue (typeof(Unit), "154px")]
        public override Unit Width {
            get {
                if (ViewState["Width"] == null)
                    return new Unit (154, UnitType.Pixel);
                return (Unit) ViewState["Width"];
            }
            set { ViewState["Width"] = value; }
        }

        [DefaultValue (typeof(Unit), "22px")]
        [Description ("The height of the control.")]
        public override Unit Height {
            get {
                if (ViewState["Height"] == null)
                    return new Unit (22, UnitType.Pixel);
                return (Unit) ViewState["Height"];
            }
            set { ViewState["Height"] = value; }
        }

        /// <summary>
        /// Stored boxed in ViewState; a stored null and an absent entry both read as null.
        /// </summary>
        [Description ("The value of the control.")]
        [DefaultValue (null)]
        public DateTime? Value {
            get {
                if (ViewState["Value"] == null)
                    return null;
                return (DateTime?) ViewState["Value"];
            }
            set { ViewState["Value"] = value; }
        }

        /// <summary>
        /// Step between the entries offered in the popup, sent to the client in milliseconds.
        /// </summary>
        [Description ("The time interva between the values dispayed in the control's popup.")]
        [DefaultValue (typeof(TimeSpan), "01:00:00")]
        public TimeSpan Interval {
            get {
                if (ViewState["Interval"] == null)
                    return TimeSpan.FromHours (1);
                return
                        (TimeSpan) ViewState["Interval"];
            }
            set { ViewState["Interval"] = value; }
        }

        [Description (
                "true if empty input will be considered valid, otherwise false.")]
        [Category ("Behavior")]
        [DefaultValue (true)]
        public bool AllowEmptyInput {
            get {
                if (ViewState["AllowEmptyInput"] == null)
                    return true;
                return
                        (bool) ViewState["AllowEmptyInput"];
            }
            set { ViewState["AllowEmptyInput"] = value; }
        }

        [Description ("The formatting of the date displayed in the control.")]
        [DefaultValue ("")]
        public string CustomDateFormat {
            get {
                if (ViewState["CustomDateFormat"] == null)
                    return string.Empty;
                return
                        ViewState["CustomDateFormat"].ToString ();
            }
            set { ViewState["CustomDateFormat"] = value; }
        }

        /// <summary>
        /// MinTime and MaxTime bound, inclusively, the time of day accepted from a postback, and
        /// OnPreRender throws if MaxTime is below MinTime.
        /// </summary>
        [Description ("The minimum possible time value.")]
        [DefaultValue (typeof(TimeSpan), "0")]
        public TimeSpan MinTime {
            get {
                if (ViewState["MinTime"] == null)
                    return TimeSpan.Zero;
                return
                        (TimeSpan) ViewState["MinTime"];
            }
            set { ViewState["MinTime"] = value; }
        }

        /// <summary>
        /// The default of one day admits every TimeOfDay, since TimeOfDay is always less than 24
        /// hours.
        /// </summary>
        [Description ("The maximum possible time value.")]
        [DefaultValue (typeof(TimeSpan), "1.00:00:00")]
        public TimeSpan MaxTime {
            get {
                if (ViewState["MaxTime"] == null)
                    return TimeSpan.FromDays (1);
                return
                        (TimeSpan) ViewState["MaxTime"];
            }
            set { ViewState["MaxTime"] = value; }
        } 

        [Category ("Appearance")]
        [Description ("Indicating whether the popup button is visible.")]
        [DefaultValue (true)]
        public bool ShowButton {
            get {
                if (ViewState["ShowButton"] == null)
                    return true;
                return (bool) ViewState["ShowButton"];
            }
            set { ViewState["ShowButton"] = value; }
        }

        [Category ("Behavior")]
        [Description ("Indicating whether date part selection is enabled.")]
        [DefaultValue (false)]
        public bool DatePartSelect {
            get {
                if (ViewState["DatePartSelect"] == null)
                    return false;
                return (bool) ViewState["DatePartSelect"];
            }
            set { ViewState["DatePartSelect"] = value; }
        }

        [Category ("Appearance")]
        [Description ("The theme applied to the control.")]
        [DefaultValue (ThemeType.Standard)]
        public ThemeType Theme {
            get {
                if (ViewState["Theme"] == null)
                    return ThemeType.Standard;
                return (ThemeType)ViewState["Theme"];
            }
            // Inherit is stored as Standard and clears isThemed; any other theme is stored as
            // given and sets isThemed.
            set {
                if (value == ThemeType.Inherit) {
                    ViewState["Theme"] = ThemeType.Standard;
                    isThemed = false;
                }
                else {
                    ViewState["Theme"] = value;
                    isThemed = true;
                }
            }
        }

        [Category ("Appearance")]
        [Bindable (true, BindingDirection.TwoWay)]
        [DefaultValue ("")]
        [Description ("The caption of the control.")]
        public string Label {
            get {
                if (ViewState["Label"] == null)
                    return "";
                return (string) ViewState["Label"];
            }
            set { ViewState["Label"] = value; }
        }

        [Category ("Appearance")]
        [Description ("The caption alignment.")]
        [DefaultValue (TabAlignment.Left)]
        public TabAlignment LabelPosition {
            get {
                if (ViewState["LabelPosition"] == null)
                    return TabAlignment.Left;
                return
                        (TabAlignment) ViewState["LabelPosition"];
            }
            set { ViewState["LabelPosition"] = value; }
        }

        [Category ("Appearance")]
        [Description ("The alignment of the text inside the control.")]
        [DefaultValue (IxvoTran.UI.WebForms.TextAlignment.Left)]
        public TextAlignment TextAlignment {
            get {
                if (ViewState["TextAlign"] == null)
                    return IxvoTran.UI.WebForms.TextAlignment.Left;
                return
                        (TextAlignment) ViewState["TextAlign"];
            }
            set { ViewState["TextAlign"] = value; }
        }

        [Category ("Layout")]
        [Description ("The alignment of popup calendar.")]
        [DefaultValue (false)]
        public bool PopupAlignRight {
            get {
                if (ViewState["PopupAlignRight"] == null)
                    return false;
                return (bool) ViewState["PopupAlignRight"];
            }
            set { ViewState["PopupAlignRight"] = value; }
        }

        [Category ("Layout")]
        [Description ("The vertical alignment of popup calendar.")]
        [DefaultValue (false)]
        public bool PopupAlignTop {
            get {
                if (ViewState["PopupAlignTop"] == null)
                    return false;
                return (bool) ViewState["PopupAlignTop"];
            }
            set { ViewState["PopupAlignTop"] = value; }
        }

        [Description ("The culture of the control.")]
        [DefaultValue (typeof(CultureInfo), "")]
        public CultureInfo Culture {
            get {
                if (ViewState["Culture"] == null)
                    return CultureInfo.InvariantCulture;
                return
                        (CultureInfo) ViewState["Culture"];
            }
            set { ViewState["Culture"] = value; }
        }

        [Category ("Behavior")]
        [DefaultValue (true)]
        [Description (
                "Indicating whether the control will submit the form on pressing the Enter key.")]
        public bool SubmitOnEnter {
            get {
                if (ViewState["SubmitOnEnter"] == null)
                    return true;
                return
                        (bool) ViewState["SubmitOnEnter"];
            }
            set { ViewState["SubmitOnEnter"] = value; }
        }

        [DefaultValue (false)]
        [Category ("Behavior")]
        [Description (
                "Indicating whether the control will try to parse an incomplete time value.")]
        public bool AutoComplete {
            get {
                if (ViewState["AutoComplete"] == null)
                    return false;
                return (bool) ViewState["AutoComplete"];
            }
            set { ViewState["AutoComplete"] = value; }
        }

        string licenseKey = "";

        [Description ("The license key of the control.")]
        [DefaultValue ("")]
        public string LicenseKey {
            get { return licenseKey; }
            // Only a changed key is passed to the license manager, so assigning the same key again
            // does nothing.
            set {
                if (licenseKey == value)
                    return;
                licenseKey = value;
                Licensing.LicenseManager.AddLicense (value);
            }
        }

        /// <summary>
        /// Reads the first ReleaseDateAttribute on this assembly and passes its date with two fixed
        /// names to the license check; true only for a Valid result.
        /// </summary>
        internal bool HasValidLicense {
            get {
                var assembly = Assembly.GetExecutingAssembly ();
                Licensing.ReleaseDateAttribute[] rda = (Licensing.ReleaseDateAttribute[])
                        assembly.GetCustomAttributes (typeof(Licensing.ReleaseDateAttribute), false);
                return
                        Licensing.LicenseManager.CheckLicense (rda[0].ToDateTime (), "IxvoTran.CollabDiagram.WebForms", "IxvoTran.WebForms.CollabDiagram") ==
                        Licensing.KeyValidity.Valid;
            }
        }

        /// <summary>
        /// Name shared by the hidden field registered in OnPreRender and the lookup in
        /// LoadPostData; for example, ClientID "tp1" gives "TimePickertp1PostBack".
        /// </summary>
        internal string HiddenFieldName {
            get { return "TimePicker" + this.ClientID + "PostBack"; }
        }

        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public bool IsThemed {
            get { return isThemed; }
        }

        /// <summary>
        /// CustomDateFormat is used when it is non-empty; otherwise the culture's short time
        /// pattern applies, so with the invariant culture the value shows as HH:mm.
        /// </summary>
        internal string EffectiveDateFormat {
            get {
                if (CustomDateFormat != string.Empty)
                    return CustomDateFormat;
                else
                    return 

                    Culture.DateTimeFormat.ShortTimePattern;
            }
        }
        /// <summary>
        /// Makes the control's outer element a div.
        /// </summary>
        protected override HtmlTextWriterTag TagKey {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Reads and writes a static setting on ClientManager, so setting it through one control
        /// changes what every reader of ClientManager.ClientScriptMode sees.
        /// </summary>
        public Common.WebForms.ClientScriptMode ClientScriptMode
        {
            get { return Common.WebForms.ClientManager.ClientScriptMode; }
            set { Common.WebForms.ClientManager.ClientScriptMode = value; }
        }
        #region Client events
        /// <summary>
        /// Each client event property holds a JavaScript function name, which GetScriptDescriptors
        /// sends as a descriptor event only when it is non-empty.
        /// </summary>
        [DefaultValue("")]
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the value changes.")]
        public string ValueChangedScript
        {
            get { return _valueChangedScript; }
            set { _valueChangedScript = value; }
        }

        [DefaultValue("")]
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the date input is invalid.")]
        public string ValueInvalidScript
        {
            get { return _invalidScript; }
            set { _invalidScript = value; }
        }


        [Description("The name of a JavaScript function that should be invoked when the validation state of the control changes")]
        [DefaultValue("")]
        [Category("Client events")]
        public string ValidationStateChangedScript
        {
            get { return _validationChangedScript; }
            set { _validationChangedScript = value; }
        }

        [Description("The name of a JavaScript function that is invoked when the control is loaded.")]
        [DefaultValue("")]
        [Category("Client events")]
        public string ControlLoadedScript
        {
            get { return _controlLoadedScript; }
            set { _controlLoadedScript = value; }
        }


        [Category("Client events")]
        [DefaultValue("")]
        [Description("The name of a JavaScript function that is invoked when the control's popup is about to be opened.")]
        public string PopupOpeningScript
        {
            get { return _popupOpeningScript; }
            set { _popupOpeningScript = value; }
        }

        [Category("Client events")]
        [DefaultValue("")]
        [Description("The name of a JavaScript function that is invoked when the control's popup is about to be closed.")]
        public string PopupClosingScript
        {
            get { return _popupClosingScript; }
            set { _popupClosingScript = value; }
        }

        [DefaultValue("")]
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when the control's popup is opened.")]
        public string PopupOpenScript
        {
            get { return _popupOpenScript; }
            set { _popupOpenScript = value; }
        }

        [Description("The name of a JavaScript function that is invoked when the control's popup is closed.")]
        [DefaultValue("")]
        [Category("Client events")]
        public string PopupCloseScript
        {
            get { return _popupCloseScript; }
            set { _popupCloseScript = value; }
        }
        #endregion
    }
    
  
}
