/*
 * Renders an ASP.NET AJAX calendar control as a div with header, content and footer sections, and
 * passes its state to a client-side script component through a script descriptor. In PreRender it
 * requires a ScriptManager, registers itself, adds its stylesheet link and a hidden state field.
 * On postback, LoadPostData reads that field as JSON and updates Date, Selection and a few
 * settings. RaisePostDataChangedEvent then raises DateChanged and SelectionChanged by comparing
 * against the values saved before that update. Most properties live in ViewState, and each getter
 * returns a default when its value is unset; the same settings and selection can be written to XML
 * and read back through XmlPersistContext, with BeginLoad and EndLoad around each load.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Xml;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using IxvoTran.Common.WebForms;
using System.Drawing.Design;
using IxvoTran.UI.WebForms.Design;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Renders as a div sized 190 by 190 pixels unless changed. The explicit IStateManager members
    /// below forward straight to the control's own ViewState bag.
    /// </summary>
    [Designer(typeof(CalendarDesigner))]
    public class Calendar : WebControl, IScriptControl, IPostBackDataHandler, IStateManager,
        IThemable
    {
        /// <summary>
        /// Copy of Selection taken in LoadPostData before the posted selection replaces it.
        /// RaisePostDataChangedEvent compares against it and passes it as the old value. It stays
        /// null until a postback carrying state has been processed.
        /// </summary>
        List<DateTime> oldSelection;
        /// <summary>
        /// Date as it was before the posted value was applied, kept for the same comparison in
        /// RaisePostDataChangedEvent.
        /// </summary>
        DateTime oldDateSelection;
        /// <summary>
        /// Set in OnPreRender and used by Render, so Render outside design mode relies on PreRender
        /// having run first.
        /// </summary>
        ScriptManager sm;
        /// <summary>
        /// Backing delegates for the public events further down, which use explicit add and remove
        /// accessors over these fields.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<List<DateTime>>> selectionChanged;
        event EventHandler<ValueChangedEventArgs<DateTime>> dateChanged;
        event EventHandler beginLoad;
        event EventHandler endLoad;

        /// <summary>
        /// Passing Div to the base makes the outer element a div. The 190 pixel sizes set here are
        /// the values SaveSettingsToXml treats as unaltered.
        /// </summary>
        public Calendar()
            : base(HtmlTextWriterTag.Div)
        {
            Width = new Unit(WIDTH, UnitType.Pixel);
            Height = new Unit(HEIGHT, UnitType.Pixel);
        }

        /// <summary>
        /// Called before the control is rendered.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // Adds the shared script resources through ClientManager before the ScriptManager is
            // looked up.
            new ClientManager().AddScriptsToPage(Page);

            // Throws if the page has no ScriptManager, because both registering the control and
            // emitting its descriptors need one.
            sm = ScriptManager.GetCurrent(Page);
            if (sm == null)
                throw new HttpException(Strings.GetString(Strings.ErrorNoScriptManager));

            // Registration has to happen here in PreRender, because Render later calls
            // RegisterScriptDescriptors, which ASP.NET AJAX only accepts for controls registered
            // this way.
            sm.RegisterScriptControl(this);

            AddCssLink();

            base.OnPreRender(e);

            // Registers the hidden field named by SelectionStateFieldName with an empty value;
            // LoadPostData treats an empty posted value as no change.
            Page.ClientScript.RegisterHiddenField(SelectionStateFieldName, "");
            // Makes the page call LoadPostData on every postback, even though no input carries
            // this control's UniqueID.
            Page.RegisterRequiresPostBack(this);

            // On submit, assigns the result of the per-control Signature object's Get call to
            // MFSignature.value. The statement key includes ClientID, so each calendar on the page
            // registers its own statement.
            string script = "MFSignature.value = " + ClientID + "_Signature.Get();";
            Page.ClientScript.RegisterOnSubmitStatement(
                GetType(), ClientID + "_OnSubmit", script);
        }

        /// <summary>
        /// Adds the embedded stylesheet to the page head at most once: if any HtmlLink in the
        /// header already points at the same resource URL, nothing is added, so several calendars
        /// on one page share one link. When Page.Header is null it does nothing.
        /// </summary>
        private void AddCssLink()
        {
            if (Page.Header == null)
                return;
            string url = Page.ClientScript.GetWebResourceUrl(this.GetType(),
            "IxvoTran.UI.WebForms.Resources.Calendar.Calendar.css");
            var links = from link in Page.Header.Controls.OfType<HtmlLink>()
                        where link.Href == url
                        select link;
            if (links.ToList().Count == 0)
            {
                HtmlLink cssLink = new HtmlLink();
                cssLink.Href = url;
                cssLink.Attributes.Add("type", "text/css");
                cssLink.Attributes.Add("rel", "stylesheet");
                Page.Header.Controls.Add(cssLink);
            }
        }

        #region Render
        /// <summary>
        /// Outside design mode the script descriptors are emitted here, using the ScriptManager
        /// captured in OnPreRender. The class attribute joins a fixed name with the theme name; for
        /// example, ThemeType.Standard gives "IxvoTranCalendar Standard".
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!DesignMode)
                sm.RegisterScriptDescriptors(this);

            string mfClass = string.Format("IxvoTranCalendar {0}", this.Theme.ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Class, mfClass);

            base.Render(writer);
        }

        /// <summary>
        /// Always writes the three section divs in header, content and footer order. In design mode
        /// it first writes the stylesheet link directly into the control's own markup.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                if (Page != null)
                {
                    string cssFile = Page.ClientScript.GetWebResourceUrl(this.GetType(),
                        "IxvoTran.UI.WebForms.Resources.Calendar.Calendar.css");
                    writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + cssFile + "\" />");
                }
            }
            RenderHeader(writer);
            RenderContent(writer);
            RenderFooter(writer);
        }

        /// <summary>
        /// The header div is always emitted; when the Header flag is missing from CalendarStyle it
        /// is only hidden with display:none. Its fixed 30px height is the same figure RenderContent
        /// subtracts. Only design mode fills it, with a one-row table that puts the year buttons
        /// outermost, the month buttons inside them and the month title in the middle.
        /// </summary>
        private void RenderHeader(HtmlTextWriter writer)
        {
            if ((CalendarStyle & CalendarStyle.Header) != CalendarStyle.Header)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            string headerClass = "MFHeader";
            if (!string.IsNullOrEmpty(HeaderCssClass))
                headerClass += " " + HeaderCssClass;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, headerClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "30px");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (DesignMode)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFHeader");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                if ((CalendarStyle & CalendarStyle.YearButtons) == CalendarStyle.YearButtons)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFContent");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write("<<");
                    writer.RenderEndTag();
                }
                if ((CalendarStyle & CalendarStyle.MonthButtons) == CalendarStyle.MonthButtons)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFContent");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write("<");
                    writer.RenderEndTag();
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // The title is formatted with the control's Culture YearMonthPattern, not the
                // server's current culture.
                writer.Write(Date.ToString(Culture.DateTimeFormat.YearMonthPattern));
                writer.RenderEndTag();
                if ((CalendarStyle & CalendarStyle.MonthButtons) == CalendarStyle.MonthButtons)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFContent");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write(">");
                    writer.RenderEndTag();
                }
                if ((CalendarStyle & CalendarStyle.YearButtons) == CalendarStyle.YearButtons)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFContent");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write(">>");
                    writer.RenderEndTag();
                }

                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// Sizes the content div to the space left over by the header and footer. For example, a
        /// Height of 190px with both sections shown gives 190 - 30 - 20 = 140px, and with neither
        /// shown it takes all 190px. Height.Value is used as a plain number and is always written
        /// with a px suffix.
        /// </summary>
        private void RenderContent(HtmlTextWriter writer)
        {
            string contentClass = "MFContent";
            if (!string.IsNullOrEmpty(ContentCssClass))
                contentClass += " " + ContentCssClass;

            writer.AddAttribute(HtmlTextWriterAttribute.Class, contentClass);

            string style = "";
            double ContentHeight = Height.Value;
            double HeaderHeight = (CalendarStyle & CalendarStyle.Header) != CalendarStyle.Header ? 0 : 30;
            double ContentHeightMinusFooter =
                ContentHeight - HeaderHeight - ((CalendarStyle & CalendarStyle.Footer) == CalendarStyle.Footer ? 20 : 0);

            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, ContentHeightMinusFooter.ToString() + "px");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            if (DesignMode)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFContent");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                // The grid starts at the first day of the displayed month and steps back to the
                // culture's first day of the week. For example, a month that begins on a
                // Wednesday, with Sunday as the first day, steps back three days, so the first row
                // opens with three days of the previous month.
                DateTime date = Date;
                DateTime dateToDraw = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                while (dateToDraw.DayOfWeek != Culture.DateTimeFormat.FirstDayOfWeek)
                    dateToDraw = dateToDraw.AddDays(-1);
                // Writes seven heading cells starting at FirstDayOfWeek, and the modulo wraps the
                // index. For example, with Monday first it reads AbbreviatedDayNames 1 to 6 and
                // then 0, which is Sunday.
                for (int i = (int)Culture.DateTimeFormat.FirstDayOfWeek; i < (int)Culture.DateTimeFormat.FirstDayOfWeek + 7; i++)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFContent");
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.Write(Culture.DateTimeFormat.AbbreviatedDayNames[i % 7]);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                // Always six rows of seven, 42 cells, which covers any month however its days
                // fall; days outside the month get MFPadding.
                for (int i = 0; i < 6; i++)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                    for (int j = 0; j < 7; j++)
                    {
                        if (dateToDraw.Month == date.Month)
                        {
                            // Both sides are midnight values, so equality marks today's cell, and
                            // only when today falls in the displayed month.
                            if (dateToDraw == DateTime.Today)
                                style = "MFToday";
                            else
                                style = "";
                        }
                        else
                            style = "MFPadding";
                        // DateCssClass is appended to every cell's class, including padding cells
                        // and the today cell.
                        if (!string.IsNullOrEmpty(DateCssClass))
                            style += " " + DateCssClass;

                        writer.AddAttribute(HtmlTextWriterAttribute.Class, style);
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.Write(dateToDraw.Day);
                        writer.RenderEndTag();

                        dateToDraw = dateToDraw.AddDays(1);
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// Like the header, the footer is always emitted and is hidden with display:none when the
        /// Footer flag is off. Its fixed 20px height matches what RenderContent subtracts. In
        /// design mode it shows today's date in the culture's long date pattern.
        /// </summary>
        private void RenderFooter(HtmlTextWriter writer)
        {
            if ((CalendarStyle & CalendarStyle.Footer) != CalendarStyle.Footer)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            string footerClass = "MFFooter";
            if (!string.IsNullOrEmpty(FooterCssClass))
                footerClass += " " + FooterCssClass;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, footerClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "20px");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (DesignMode)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "MFElement");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.Write("<div class=\"MFAlignCenter\" >Today is " + DateTime.Today.ToString(Culture.DateTimeFormat.LongDatePattern));
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
        #endregion

        #region Support methods
        /// <summary>
        /// Converts milliseconds since the Unix epoch into server local time. The epoch DateTime
        /// has unspecified kind, which ToLocalTime treats as UTC. For example, 86400000 becomes
        /// midnight UTC one day after the epoch, shifted by the server's offset.
        /// </summary>
        internal DateTime FromJavaScriptTime(double value)
        {
            DateTime result = new DateTime(1970, 1, 1);
            return result.AddMilliseconds(value).ToLocalTime();
        }

        /// <summary>
        /// The inverse of FromJavaScriptTime: ToUniversalTime treats unspecified or local dates as
        /// server local time, and the ticks since the epoch become milliseconds. For example, a
        /// local midnight on a UTC+2 server yields the value for 22:00 UTC on the previous day.
        /// </summary>
        internal double ToJavaScriptTime(DateTime date)
        {
            TimeSpan span = new TimeSpan(
                date.ToUniversalTime().Ticks - (new DateTime(1970, 1, 1)).Ticks);
            return span.TotalMilliseconds;
        }

        /// <summary>
        /// Builds the list of epoch milliseconds, in Selection order, that is sent to the client as
        /// the Selection property.
        /// </summary>
        private ArrayList GetSelectionJavaScriptSerialization()
        {
            ArrayList serialBounds = new ArrayList();
            foreach (DateTime date in Selection)
            {
                serialBounds.Add(ToJavaScriptTime(date));
            }
            return serialBounds;
        }

        /// <summary>
        /// Replaces the contents of the existing Selection list in place rather than assigning a
        /// new list. Each posted item is turned into text and parsed as a double, so integer and
        /// fractional numbers both work, and a non-numeric item throws a FormatException.
        /// </summary>
        private void SetSelectionFromJavaScriptSerialization(ArrayList selection)
        {
            Selection.Clear();
            foreach (object item in selection)
            {
                Selection.Add(FromJavaScriptTime(double.Parse(item.ToString())));
            }
        }

        /// <summary>
        /// Saves the calendar to an xml file.
        /// </summary>
        /// <param name="fileName">The name of the file to save to</param>
        /// <param name="includeUnalteredProperties">
        /// Whether to serialize default values of the properties.
        /// </param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // A fresh document is used, so the Calendar element becomes its root. The document is
            // then written to fileName, replacing any existing file.
            XmlDocument document = new XmlDocument();

            SaveToXml(document, includeUnalteredProperties);

            document.Save(fileName);
        }

        /// <summary>
        /// Saves the calendar to an xml document.
        /// </summary>
        /// <param name="document">The XmlDocument to save to</param>
        /// <param name="includeUnalteredProperties">
        /// Whether to serialize default values of the properties.
        /// </param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // Always writes with the newest format number and records it as FormatVersion, so
            // LoadFromXml can hand it to its context.
            int format = XmlPersistContext.LatestFormat;

            XmlElement elem = document.CreateElement("Calendar");
            elem.SetAttribute("FormatVersion", format.ToString());
            // If the document already has a root, the Calendar element is appended under it, so
            // several controls can share one document; otherwise it becomes the root. LoadFromXml
            // accepts both layouts.
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(elem);
            else
                document.AppendChild(elem);

            XmlPersistContext ctx = new XmlPersistContext(this, document, format);
            ctx.IncludeUnalteredProperties = includeUnalteredProperties;

            // Each selected date is stored as a Date child holding its Ticks under the name Data.
            // Ticks keep the exact instant value but not the DateTimeKind, so loaded dates come
            // back with unspecified kind.
            XmlElement listElement = ctx.AddChildElement("Selection", elem, "");
            foreach (System.DateTime date in Selection)
            {
                XmlElement dateElement = document.CreateElement("Date");
                ctx.WriteLong(date.Ticks, "Data", dateElement);
                listElement.AppendChild(dateElement);
            }

            // The settings go into a nested Calendar element inside this one, which is where
            // LoadSettingsFromXml looks for them.
            SaveSettingsToXml("Calendar", elem, ctx);
        }

        /// <summary>
        /// Saves the settings to xml element.
        /// </summary>
        /// <param name="elementName">The name of the xml element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="ctx">The context.</param>
        internal void SaveSettingsToXml(string elementName, XmlElement parentElement, XmlPersistContext ctx)
        {
            // Writes every property when the context's IncludeUnalteredProperties is set;
            // otherwise it writes only those that differ from the defaults their getters return.
            // Date is written in both cases.
            XmlElement element = ctx.AddChildElement(elementName, parentElement, "");

            // True forces every write below; false leaves each write to its own comparison with
            // the default.
            bool altered = ctx.IncludeUnalteredProperties;

            if (altered || Theme != ThemeType.Standard)
                ctx.WriteEnum(Theme, "_Theme", element);

            if (altered || Width != new Unit(WIDTH, UnitType.Pixel))
                ctx.WriteUnit(Width, "_Width", element);

            if (altered || Height != new Unit(HEIGHT, UnitType.Pixel))
                ctx.WriteUnit(Height, "_Height", element);

            if (altered || (AutoPostBack == true))
                ctx.WriteBool(AutoPostBack, "_AutoPostBack", element);

            ctx.WriteLong(Date.Ticks, "Date", element);

            if (altered || Enabled != true)
                ctx.WriteBool(Enabled, "_Enabled", element);

            if (altered || SelectionMode != SelectionMode.Single)
                ctx.WriteEnum(SelectionMode, "SelectionMode", element);

            if (altered || CalendarStyle != CalendarStyle.All)
                ctx.WriteEnum(CalendarStyle, "CalendarStyle", element);
            
            if (altered || !string.IsNullOrEmpty(CssClass))
                ctx.WriteString(CssClass, "CssClass", element);

            if (altered || !string.IsNullOrEmpty(HeaderCssClass))
                ctx.WriteString(HeaderCssClass, "HeaderCssClass", element);

            if (altered || !string.IsNullOrEmpty(ContentCssClass))
                ctx.WriteString(ContentCssClass, "ContentCssClass", element);

            if (altered || !string.IsNullOrEmpty(FooterCssClass))
                ctx.WriteString(FooterCssClass, "FooterCssClass", element);

            if (altered || !string.IsNullOrEmpty(DateCssClass))
                ctx.WriteString(DateCssClass, "DateCssClass", element);

            if (altered || !string.IsNullOrEmpty(SelectedDateCssClass))
                ctx.WriteString(SelectedDateCssClass, "SelectedDateCssClass", element);

            if (altered || !string.IsNullOrEmpty(PaddingDateCssClass))
                ctx.WriteString(PaddingDateCssClass, "PaddingDateCssClass", element);

            // CultureInfo has no equality operator, so this is a reference comparison against the
            // shared invariant instance that the Culture getter returns when unset.
            if (altered || Culture != CultureInfo.InvariantCulture)
                ctx.WriteCulture(Culture, "Culture", element);

        }

        /// <summary>
        /// Loads the calendar from an xml file.
        /// </summary>
        /// <param name="fileName">The name of the file to load from</param>
        /// <param name="loadProperties">Serialize new values of the properties.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument document = new XmlDocument();
            // With XmlResolver set to null, the load does not resolve external DTDs or entities
            // referenced by the file.
            document.XmlResolver = null;

            document.Load(fileName);

            LoadFromXml(document, loadProperties);
        }

        /// <summary>
        /// Loads the control from XML.
        /// </summary>
        /// <param name="document">The document to load from.</param>
        /// <param name="loadProperties">Serialize new values of the properties.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            // Finds the Calendar element either as the document root or as a direct child of the
            // root, matching the two layouts SaveToXml produces. A document with neither leaves
            // calendarElement null, and reading its attribute then throws.
            XmlElement calendarElement;

            if (document.DocumentElement.Name == "Calendar")
                calendarElement = document["Calendar"];
            else
                calendarElement = document.DocumentElement["Calendar"];

            // A missing FormatVersion attribute reads as an empty string, and int.Parse then
            // throws before BeginLoad is raised.
            int format = int.Parse(calendarElement.GetAttribute("FormatVersion"));

            XmlPersistContext ctx = new XmlPersistContext(this, document, format);

            try
            {
                // BeginLoad fires before anything changes, and EndLoad fires in the finally block,
                // so handlers get the pair even when reading fails partway. Selection is cleared
                // and reloaded whether or not loadProperties is set; loadProperties controls only
                // the settings.
                OnBeginLoad(EventArgs.Empty);
                Selection.Clear();

                if (loadProperties)
                    LoadSettingsFromXml("Calendar", calendarElement, ctx);

                foreach (XmlElement dateElement in calendarElement.SelectNodes("Selection/Date"))
                {
                    // A Date element without Data reads as 0 ticks, which is DateTime.MinValue.
                    Selection.Add(new DateTime(ctx.ReadLong("Data", dateElement, 0)));
                }

            }
            catch (Exception x)
            {
                throw x;
            }
            finally
            {
                OnEndLoad(EventArgs.Empty);
            }
        }

        ///<summary>
        ///Initializes the object with values loaded from a parent XML node.
        ///</summary>
        internal void LoadSettingsFromXml(string elementName, XmlElement parentElement,
            XmlPersistContext ctx)
        {
            // The settings element must be a direct child named elementName, or a
            // FileLoadException is thrown. Every property is then assigned, so anything absent
            // from the XML is reset to its default rather than kept.
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
                throw new FileLoadException(Strings.GetString(Strings.ErrorBadCalendar));

            // Going through the Theme setter marks the control as themed for any stored value
            // other than Inherit, including Standard.
            Theme = (ThemeType)ctx.ReadEnum("_Theme", element, ThemeType.Standard);
            Width = ctx.ReadUnit("_Width", element, new Unit(WIDTH, UnitType.Pixel));
            Height = ctx.ReadUnit("_Height", element, new Unit(HEIGHT, UnitType.Pixel));

            AutoPostBack = ctx.ReadBool("_AutoPostBack", element, false);

            // Date is always saved, but a missing value would read as 0 ticks and set
            // DateTime.MinValue rather than today.
            Date = new DateTime(ctx.ReadLong("Date", element, 0));

            Enabled = ctx.ReadBool("_Enabled", element, true);

            this.SelectionMode = (SelectionMode)ctx.ReadEnum("SelectionMode", element, SelectionMode.Single);
            CalendarStyle = (CalendarStyle)ctx.ReadEnum("CalendarStyle", element, IxvoTran.UI.WebForms.CalendarStyle.All);

            CssClass = ctx.ReadString("CssClass", element, "");
            HeaderCssClass = ctx.ReadString("HeaderCssClass", element, "");
            ContentCssClass = ctx.ReadString("ContentCssClass", element, "");
            FooterCssClass = ctx.ReadString("FooterCssClass", element, "");
            DateCssClass = ctx.ReadString("DateCssClass", element, "");
            SelectedDateCssClass = ctx.ReadString("SelectedDateCssClass", element, "");
            PaddingDateCssClass = ctx.ReadString("PaddingDateCssClass", element, "");
            Culture = ctx.ReadCulture("Culture", element, CultureInfo.InvariantCulture);
        }
        #endregion

        #region IScriptControl Members
        /// <summary>
        /// Describes the client component bound to ClientID. A client event handler is attached
        /// only when its script name is non-empty. The properties give the client its starting
        /// state: Selection is sent as epoch milliseconds, Date is passed as a DateTime, and
        /// Culture goes as an anonymous object holding the name and the number and date formats.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor(
                "IxvoTran.UI.WebForms.Calendar", ClientID);

            JavaScriptSerializer serializer = new JavaScriptSerializer();

            if (!string.IsNullOrEmpty(SelectionChangingScript))
                descriptor.AddEvent("SelectionChanging", SelectionChangingScript);
            if (!string.IsNullOrEmpty(SelectionChangedScript))
                descriptor.AddEvent("SelectionChanged", SelectionChangedScript);
            if (!string.IsNullOrEmpty(DateClickScript))
                descriptor.AddEvent("DateClick", DateClickScript);
            if (!string.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("ControlLoaded", ControlLoadedScript);
            if (!string.IsNullOrEmpty(DateChangedScript))
                descriptor.AddEvent("DateChanged", DateChangedScript);

            descriptor.AddProperty("Enabled", Enabled);
            descriptor.AddProperty("AutoPostBack", AutoPostBack);
            descriptor.AddProperty("Date", Date);
            descriptor.AddProperty("Selection", GetSelectionJavaScriptSerialization());
            descriptor.AddProperty("Culture", new
                {
                    name = Culture.Name,
                    numberFormat = Culture.NumberFormat,
                    dateTimeFormat = Culture.DateTimeFormat
                });
            descriptor.AddProperty("CalendarStyle", CalendarStyle);
            descriptor.AddProperty("SelectionMode", SelectionMode);
            descriptor.AddProperty("DateCssClass", DateCssClass);
            descriptor.AddProperty("SelectedDateCssClass", SelectedDateCssClass);
            descriptor.AddProperty("PaddingDateCssClass", PaddingDateCssClass);

            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Lists the embedded scripts by resource name from this assembly, in this order, with the
        /// utility scripts ahead of the calendar scripts.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference>()
            {
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Utilities.Strings.js",      GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Utilities.Utilities.js",    GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Calendar.Calendar.js",      GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Calendar.CalendarView.js",      GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Calendar.Day.js", GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Calendar.Select.js", GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Resources.Utilities.Signature.js",    GetType().Assembly.FullName)
            };
        }
        #endregion

        #region IPostBackDataHandler Members

        /// <summary>
        /// Returning true makes the page call RaisePostDataChangedEvent later in the postback, and
        /// this returns true only when the posted Date or Selection differs from the server values.
        /// The posted field is a JSON object whose keys Enabled, AutoPostBack, SelectionMode,
        /// CalendarStyle, Date and Selection must all be present. The dictionary lookups throw on a
        /// missing key, and the casts throw on a value of the wrong type.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool raiseChangedOnPost = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            // Reads the hidden field registered in OnPreRender; an absent or empty value leaves
            // all state as it is and returns false.
            string signature = postCollection[SelectionStateFieldName];
            if (!string.IsNullOrEmpty(signature))
            {
                // The default recursion limit makes overly nested state fail with an exception
                // instead of exhausting the stack.
                var serializer = new JavaScriptSerializer();
                var dictionary = serializer.Deserialize<Dictionary<string, object>>(signature);

                this.Enabled = (bool)dictionary["Enabled"];
                this.AutoPostBack = (bool)dictionary["AutoPostBack"];
                // The enum casts unbox the integer values the serializer produces for these
                // numbers.
                this.SelectionMode = (SelectionMode)dictionary["SelectionMode"];
                this.CalendarStyle = (CalendarStyle)dictionary["CalendarStyle"];

                oldDateSelection = Date;
                // Date is posted as epoch milliseconds and converted to server local time before
                // it is compared.
                Date = FromJavaScriptTime(double.Parse(dictionary["Date"].ToString()));
                if (oldDateSelection != Date)
                    raiseChangedOnPost = true;

                // The list is copied because SetSelectionFromJavaScriptSerialization clears and
                // refills the same list object. Keeping a reference instead would make the
                // comparison below always equal.
                oldSelection = new List<DateTime>(Selection);
                SetSelectionFromJavaScriptSerialization((ArrayList)dictionary["Selection"]);
                // SequenceEqual is order-sensitive, so the same dates in a different order count
                // as a change.
                if (!oldSelection.SequenceEqual(Selection))
                    raiseChangedOnPost = true;
            }

            return raiseChangedOnPost;
        }

        /// <summary>
        /// Runs only after LoadPostData returned true, and tests each value again so that only the
        /// changed one raises its event. DateChanged is raised before SelectionChanged, and the
        /// new-value argument is the live Selection list, not a copy.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            if (oldDateSelection != Date)
                OnDateChanged(new ValueChangedEventArgs<DateTime>(oldDateSelection, Date));
            // When oldSelection was never stored, the event is still raised, with null as the old
            // value.
            if (oldSelection == null || !oldSelection.SequenceEqual(Selection))
                OnSelectionChanged(new ValueChangedEventArgs<List<DateTime>>(oldSelection, Selection));
        }
        #endregion

        #region IStateManager Members

        /// <summary>
        /// These members forward to the ViewState bag. LoadViewState ignores null, so an empty
        /// saved state leaves the current values untouched.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object ViewStateState)
        {
            if (ViewStateState != null)
                ((IStateManager)ViewState).LoadViewState(ViewStateState);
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

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether the control will post back to the server when the value has changed.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("indicating whether the control will post back to the server when the value has changed.")]
        public bool AutoPostBack
        {
            // Unset returns false, which matches the DefaultValue and the default that
            // SaveSettingsToXml compares against.
            get
            {
                if (ViewState["_AutoPostBack"] == null)
                    return false;

                return (bool)ViewState["_AutoPostBack"];
            }
            set
            {
                ViewState["_AutoPostBack"] = value;
            }
        }

        [Browsable(false)]
        [Category("Appearance")]
        [Description("The current selection in the calendar.")]
        public List<DateTime> Selection
        {
            // Creates the list on first read and stores it in ViewState, so callers always get a
            // list and in-place changes such as Clear and Add act on the stored object. There is
            // no setter, so replace the contents instead of the list.
            get
            {
                if (ViewState["Selection"] == null)
                    ViewState["Selection"] = new List<DateTime>();
               return (List<DateTime>)ViewState["Selection"];
            }
        }

        public DateTime Date
        {
            // Unset means DateTime.Today, evaluated again on each read.
            get
            {
                if (ViewState["Date"] == null)
                    return DateTime.Today;

                return (DateTime)ViewState["Date"];
            }
            set
            {
                ViewState["Date"] = value;
            }
        }

        [DefaultValue(typeof(CultureInfo), "")]
        public CultureInfo Culture
        {
            // Defaults to the invariant culture. The value drives the design-mode title, day names
            // and footer date, and it is sent to the client.
            get
            {
                if (ViewState["Culture"] == null)
                    return CultureInfo.InvariantCulture;

                return (CultureInfo)ViewState["Culture"];
            }
            set
            {
                ViewState["Culture"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the theme applied to the control. Themes determine
        /// the background and selection colors used when the control is painted.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(ThemeType.Standard)]
        [Description("The theme applied to the control.")]
        public ThemeType Theme
        {
            get
            {
                if (ViewState["_Theme"] == null)
                    return ThemeType.Standard;

                return (ThemeType)ViewState["_Theme"];
            }
            // Inherit is never stored: it is saved as Standard with isThemed false, so the getter
            // then reports Standard. Any other value is stored as given and sets isThemed.
            set
            {
                if (value == ThemeType.Inherit)
                {
                    ViewState["_Theme"] = ThemeType.Standard;
                    isThemed = false;
                }
                else
                {
                    ViewState["_Theme"] = value;
                    isThemed = true;
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(IxvoTran.UI.WebForms.CalendarStyle.All)]
        [Editor(typeof(App.About.FlagsEditor), typeof(UITypeEditor))]
        public CalendarStyle CalendarStyle
        {
            // Unset means All. The render methods test single flags: Header and Footer decide
            // whether those sections are hidden, and YearButtons and MonthButtons add the
            // design-mode buttons.
            get
            {
                if (ViewState["CalendarStyle"] == null)
                    return IxvoTran.UI.WebForms.CalendarStyle.All;

                return (CalendarStyle)ViewState["CalendarStyle"];
            }
            set
            {
                ViewState["CalendarStyle"] = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(IxvoTran.UI.WebForms.SelectionMode.Single)]
        public SelectionMode SelectionMode
        {
            // Unset means Single; the value is sent to the client and read back on each postback
            // that carries state.
            get
            {
                if (ViewState["SelectionMode"] == null)
                    return IxvoTran.UI.WebForms.SelectionMode.Single;

                return (SelectionMode)ViewState["SelectionMode"];
            }
            set
            {
                ViewState["SelectionMode"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the header element.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The name of the CSS class used for styling the header element.")]
        [CssClassProperty()]
        public string HeaderCssClass
        {
            // Empty when unset; a non-empty value is appended after the fixed MFHeader class.
            get
            {
                if (ViewState["HeaderCssClass"] == null)
                    return string.Empty;

                return ViewState["HeaderCssClass"].ToString();
            }
            set
            {
                ViewState["HeaderCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the content element.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The name of the CSS class used for styling the content element.")]
        [CssClassProperty()]
        public string ContentCssClass
        {
            // Empty when unset; a non-empty value is appended after the fixed MFContent class on
            // the content div.
            get
            {
                if (ViewState["ContentCssClass"] == null)
                    return string.Empty;

                return ViewState["ContentCssClass"].ToString();
            }
            set
            {
                ViewState["ContentCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the footer element.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The name of the CSS class used for styling the footer element.")]
        [CssClassProperty()]
        public string FooterCssClass
        {
            // Empty when unset; a non-empty value is appended after the fixed MFFooter class.
            get
            {
                if (ViewState["FooterCssClass"] == null)
                    return string.Empty;

                return ViewState["FooterCssClass"].ToString();
            }
            set
            {
                ViewState["FooterCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the date cells.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The name of the CSS class used for styling the date cells.")]
        [CssClassProperty()]
        public string DateCssClass
        {
            // Appended to each design-mode date cell's class and also sent to the client.
            get
            {
                if (ViewState["DateCssClass"] == null)
                    return string.Empty;

                return ViewState["DateCssClass"].ToString();
            }
            set
            {
                ViewState["DateCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the selected date cells.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The name of the CSS class used for styling the selected date cells.")]
        [CssClassProperty()]
        public string SelectedDateCssClass
        {
            // Server-side rendering here does not use it; it is only sent to the client and
            // persisted to XML.
            get
            {
                if (ViewState["SelectedDateCssClass"] == null)
                    return string.Empty;

                return ViewState["SelectedDateCssClass"].ToString();
            }
            set
            {
                ViewState["SelectedDateCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the padding date cells.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The name of the CSS class used for styling the padding date cells.")]
        [CssClassProperty()]
        public string PaddingDateCssClass
        {
            // Design mode uses the fixed MFPadding class for padding cells; this value is only
            // sent to the client and persisted.
            get
            {
                if (ViewState["PaddingDateCssClass"] == null)
                    return string.Empty;

                return ViewState["PaddingDateCssClass"].ToString();
            }
            set
            {
                ViewState["PaddingDateCssClass"] = value;
            }
        }
        #endregion

        #region Overriden Properties
        /// <summary>
        /// Gets or sets the width of the Calendar control.
        /// </summary>
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "190px")]
        public override Unit Width
        {
            // Passes straight through to the base; the override only adds the 190px DefaultValue,
            // which matches WIDTH.
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the Calendar control.
        /// </summary>
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "190px")]
        public override Unit Height
        {
            // Passes through to the base. Its Value is what RenderContent uses to work out the
            // content height.
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        #endregion

        #region License
        private string licenseKey = string.Empty;

        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
            get { return licenseKey; }
            // Assigning the same key again is ignored, so a key is handed to
            // Licensing.LicenseManager.AddLicense only when it changes.
            set
            {
                if (licenseKey == value)
                    return;
                licenseKey = value;
                Licensing.LicenseManager.AddLicense(value);
            }
        }

        internal bool HasValidLicense
        {
            // Reads the first ReleaseDateAttribute on the executing assembly, and indexing throws
            // if there is none. It asks the license manager to check that date against the listed
            // identifiers, and only KeyValidity.Valid counts as true.
            get
            {
                return Licensing.LicenseManager.CheckLicense(
                    ((Licensing.ReleaseDateAttribute)Assembly.GetExecutingAssembly().
                        GetCustomAttributes(typeof(Licensing.ReleaseDateAttribute), false)[0]).ToDateTime(),
                    new string[] { "LICENSE_PRODUCT_ID_PLACEHOLDER", "LICENSE_KEY_PLACEHOLDER" })
                    ==
                    Licensing.KeyValidity.Valid;
            }
        }
        #endregion

        #region Constants and Statics
        /// <summary>
        /// Default size in pixels. It is used by the constructor and by the XML save and load
        /// defaults, and mirrored by the Width and Height DefaultValue attributes.
        /// </summary>
        private const int WIDTH = 190;
        private const int HEIGHT = 190;
        /// <summary>
        /// Per-control name for the hidden state field; for example, a ClientID of Calendar1 gives
        /// stat$Calendar1$state. OnPreRender registers it and LoadPostData reads it.
        /// </summary>
        internal string SelectionStateFieldName { get { return "stat$" + ClientID + "$state"; } }
        /// <summary>
        /// Set only by the Theme setter: false after assigning Inherit, true after any other value.
        /// </summary>
        private bool isThemed = false;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsThemed
        {
            get
            {
                return isThemed;
            }
        }
        #endregion

        #region Implements IThemable
        /// <summary>
        /// Forwards to a static member of ClientManager, so setting it through one control changes
        /// it for every reader of ClientManager.ClientScriptMode.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }
        #endregion

        #region Client attributes

        /// <summary>
        /// The client script names are plain fields, not ViewState, so they are not kept across
        /// postbacks and must be set again on each request, as declarative markup does.
        /// </summary>
        private string selectionChangingScript;
        /// <summary>
        /// Gets/Sets the script name to call on SelectionChanging event
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the " +
                "selection is about to be changed")]
        [DefaultValue("")]
        public string SelectionChangingScript
        {
            get { return selectionChangingScript; }
            set { selectionChangingScript = value; }
        }

        private string selectionChangedScript;
        /// <summary>
        /// Gets/Sets the script name to call on SelectionChanged event
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the " +
                "selection changes")]
        [DefaultValue("")]
        public string SelectionChangedScript
        {
            get { return selectionChangedScript; }
            set { selectionChangedScript = value; }
        }

        private string dateClickScript;
        /// <summary>
        /// Gets/Sets the script name to call on the DateClick event
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when " +
                "date cell is clicked.")]
        [DefaultValue("")]
        public string DateClickScript
        {
            get { return dateClickScript; }
            set { dateClickScript = value; }
        }

        private string controlLoadedScript;
        /// <summary>
        /// Gets/Sets the script name to call on the ControlLoaded event
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when the " +
                "control is loaded.")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            get { return controlLoadedScript; }
            set { controlLoadedScript = value; }
        }

        /// <summary>
        /// As with the other script names, a null or empty value means GetScriptDescriptors
        /// attaches no DateChanged handler.
        /// </summary>
        private string dateChangedScript;
        [Category("Client events")]
        [Description("the name of a JavaScript function that should be invoked when the " +
                "control's date has changed.")]
        [DefaultValue("")]
        public string DateChangedScript
        {
            get { return dateChangedScript; }
            set { dateChangedScript = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Wraps the private delegate field; the matching On method raises it only when a handler
        /// is attached.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the selection changes.")]
        public event EventHandler<ValueChangedEventArgs<List<DateTime>>> SelectionChanged
        {
            add { this.selectionChanged += value; }
            remove { this.selectionChanged -= value; }
        }

        /// <summary>
        /// Raised from RaisePostDataChangedEvent; the args carry the copied old list and the live
        /// Selection. An override that skips the base call suppresses the handlers.
        /// </summary>
        protected virtual void OnSelectionChanged(ValueChangedEventArgs<List<DateTime>> e)
        {
            if (this.selectionChanged != null)
                this.selectionChanged(this, e);
        }

        [Category("Misc")]
        [Description("Raised when the date changes.")]
        public event EventHandler<ValueChangedEventArgs<DateTime>> DateChanged
        {
            add { this.dateChanged += value; }
            remove { this.dateChanged -= value; }
        }

        /// <summary>
        /// Raised from RaisePostDataChangedEvent when the posted Date differs from the previous
        /// one.
        /// </summary>
        protected virtual void OnDateChanged(ValueChangedEventArgs<DateTime> e)
        {
            if (this.dateChanged != null)
                this.dateChanged(this, e);
        }

        [Category("Misc")]
        [Description("Raised when the component starts loading data from a file " +
                "or memory stream.")]
        public event EventHandler BeginLoad
        {
            add { this.beginLoad += value; }
            remove { this.beginLoad -= value; }
        }

        /// <summary>
        /// Called at the start of LoadFromXml, before the selection is cleared.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (this.beginLoad != null)
                this.beginLoad(this, e);
        }

        [Category("Misc")]
        [Description("Raised when the component ends loading data from a file " +
                "or memory stream.")]
        public event EventHandler EndLoad
        {
            add { this.endLoad += value; }
            remove { this.endLoad -= value; }
        }

        /// <summary>
        /// Called from LoadFromXml's finally block, so it also runs when loading throws.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            if (this.endLoad != null)
                this.endLoad(this, e);
        }
        #endregion
    }
}
