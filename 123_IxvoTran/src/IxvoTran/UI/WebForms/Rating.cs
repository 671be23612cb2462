/*
 * Renders an ASP.NET WebForms rating control as a list of image items with two overlay masks each,
 * and connects it to a client-side script component through the page's ScriptManager. On each
 * request, OnLoad pads Items up to ItemsCount. OnPreRender then registers the scripts, the
 * stylesheet, a hidden field and a postback handler, and Render emits the script descriptors
 * before writing the markup, so Render depends on PreRender having found the ScriptManager. On
 * postback the client's JSON state in the hidden field is read back by LoadPostData, and a changed
 * Value raises ValueChanged. The same settings and items can be saved to and loaded from XML, and
 * every property's default is repeated in its getter, in SaveProperties and in LoadProperties.
 */
namespace IxvoTran.UI.WebForms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;

    using App.About;
    using IxvoTran.Common.WebForms;
    using IxvoTran.Licensing;
    using IxvoTran.UI.WebForms.Design;

    using JavaScriptSerializer = System.Web.Script.Serialization.JavaScriptSerializer;

    /// <summary>
    /// ParseChildren(true, "Items") makes inner markup fill the Items property instead of becoming
    /// child controls, and PersistChildren(false) keeps the designer writing it back the same way.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Designer(typeof(RatingDesigner))]
    [PersistChildren(false), ParseChildren(true, "Items")]
    public class Rating : WebControl, IScriptControl, IPostBackDataHandler, IStateManager, IHostControl, IThemable
    {
        /// <summary>
        /// Created on first use by the Items getter, which also starts view state tracking on it if
        /// the control is already tracking.
        /// </summary>
        private RatingItemCollection items;
        /// <summary>
        /// Set only in OnPreRender and read in Render, so runtime rendering needs PreRender to have
        /// run first.
        /// </summary>
        private ScriptManager sm;

        /// <summary>
        /// Exposed through IsThemed; the Theme setter sets it true for any explicit theme and false
        /// for Inherit.
        /// </summary>
        private bool isThemed = false;
        /// <summary>
        /// Holds Value as it was before LoadPostData overwrote it, so RaisePostDataChangedEvent can
        /// report both the old and the new value.
        /// </summary>
        private double oldValue = 0;
        /// <summary>
        /// The three client event function names are plain fields rather than ViewState entries, so
        /// they hold only what markup or code sets during the current request.
        /// </summary>
        private string valueChangedScript = string.Empty;
        private string valueChangingScript = string.Empty;
        private string controlLoadedScript = string.Empty;
        /// <summary>
        /// Stored locally; the LicenseKey setter also passes each new value to LicenseManager.
        /// </summary>
        private string licenseKey = string.Empty;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public Rating() : base(HtmlTextWriterTag.Div)
        {
            
        }
        
        /// <summary>
        /// Resolves the URL of the embedded stylesheet and adds a link to it in the page head at
        /// most once per page.
        /// </summary>
        private void RegisterEmbeddedResources()
        {
            string sheetUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "IxvoTran.UI.WebForms.Styles.RatingControl.css");

            // Skips the add when a link with the same href is already in the header, so a second
            // Rating on the page finds the first one's link and adds nothing; a page without a
            // server-side head gets no link.
            if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(l => l.Href == sheetUrl).ToList().Count == 0)
            {
                HtmlLink link = new HtmlLink();
                link.Href = sheetUrl;
                link.Attributes.Add("type", "text/css");
                link.Attributes.Add("rel", "stylesheet");
                Page.Header.Controls.Add(link);
            }
        }

        /// <summary>
        /// Raised when the value changes.
        /// </summary>
        [Description("Raised when the value changes.")]
        [Category("Misc")]
        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged;

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        protected virtual void OnValueChanged(ValueChangedEventArgs<double> e)
        {
            // With no subscribers the event is null and nothing is raised.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <inheritdoc/>
        [Category("Misc")]
        [Description("Raised when the component starts loading data from a file or memory stream.")]
        public event EventHandler BeginLoad;

        /// <summary>
        /// Raises the <see cref="BeginLoad" /> event.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            // Raised first in LoadFromXml, before Items is cleared.
            if (BeginLoad != null)
                BeginLoad(this, e);
        }

        /// <inheritdoc/>
        [Category("Misc")]
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        public event EventHandler EndLoad;

        /// <summary>
        /// Raises the <see cref="EndLoad" /> event.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            // Raised from the finally block of LoadFromXml, so subscribers see it after both a
            // successful and a failed load.
            if (EndLoad != null)
                EndLoad(this, e);
        }

        /// <inheritdoc/>
        protected override void OnLoad(EventArgs e)
        {
            // Pads Items up to ItemsCount with default RatingItems: with ItemsCount 5 and two
            // items in markup, three are appended. Extra items are never removed, so seven
            // declared items with ItemsCount 5 all stay and all render.
            base.OnLoad(e);
            if (Items.Count < ItemsCount)
            {
                int itemsCreated = Items.Count;
                while (itemsCreated < ItemsCount)
                {
                    RatingItem i = new RatingItem();
                    Items.Add(i);
                    itemsCreated++;
                }
            }
        }

        /// <summary>
        /// Provides initial processing of the Rating control before rendering to the client.
        /// </summary>
        /// <param name="e" type="EventArgs">An object tat represents the event parameters.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Client scripts are added through ClientManager before the ScriptManager lookup and
            // the script control registration.
            new ClientManager().AddScriptsToPage(Page);

            // The control cannot render without a ScriptManager, so a page that lacks one fails
            // here with an HttpException rather than later in Render.
            sm = ScriptManager.GetCurrent(Page);
            if (sm == null)
            {
                throw new HttpException(
                    "A ScriptManager control must exist on the current page before ScriptControl can be rendered.");
            }

            // Registering here makes the ScriptManager ask for GetScriptReferences; Render must
            // pair it with RegisterScriptDescriptors, or ASP.NET rejects the registration.
            sm.RegisterScriptControl(this);

            RegisterEmbeddedResources();

            base.OnPreRender(e);

            // Starts the hidden field empty each request; the client component writes its JSON
            // state into it, and LoadPostData reads it by HiddenFieldName.
            Page.ClientScript.RegisterHiddenField(
                this.HiddenFieldName,
                "");

            // The hidden field's name differs from UniqueID, so without this call the framework
            // would not call LoadPostData on postback.
            Page.RegisterRequiresPostBack(this);

            // On submit, when the client object reports Internet Explorer below version 9, the
            // hidden field is emptied. LoadPostData then sees an empty string and keeps the
            // server-side Enabled, AutoPostBack and Value. The object name "theRating" + ClientID
            // matches the prefix of HiddenFieldName.
            string browserVersionScript = @"
                if (theRating" + ClientID + ".isIe() && theRating" + ClientID + @".browserVersion() < 9)
                    document.getElementById('" + this.HiddenFieldName + @"').value = '';";
            // The key includes ClientID, so each Rating on the page registers its own submit
            // statement instead of overwriting another control's.
            Page.ClientScript.RegisterOnSubmitStatement(GetType(), ClientID + "clearHidden", browserVersionScript);
        }

        /// <summary>
        /// Renders the Rating control control to the provided <see cref="System.Web.UI.HtmlTextWriter" /> object.
        /// </summary>
        /// <param name="writer" type="System.Web.UI.HtmlTextWriter">An object that represents the output stream.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer OnPreRender's ScriptManager lookup has not run, so sm is null;
            // descriptors are emitted only at runtime.
            if (!DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
            }

            // The enum name becomes a second class: Theme Standard gives "rating-ctrl Standard".
            string cssClass = string.Format("rating-ctrl {0}", Theme.ToString());

            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");

            // WebControl.Render writes the div begin tag with the attributes added above, then
            // RenderContents, then the end tag.
            base.Render(writer);
        }

        /// <inheritdoc/>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The class combines "rating-ul" with the lower-cased orientation, for example
            // "rating-ul horizontal". The list is emitted with display:none, and this code sets no
            // other display for it.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rating-ul " + Orientation.ToString().ToLower());
            writer.AddStyleAttribute("display", "none");
            writer.AddStyleAttribute("margin", "0px");
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);

            // Pads Items to ItemsCount by the same rule as OnLoad, so the designer preview shows
            // at least ItemsCount items.
            if (DesignMode)
            {
                if (Items.Count < ItemsCount)
                {
                    int itemsCreated = Items.Count;
                    while (itemsCreated < ItemsCount)
                    {
                        RatingItem i = new RatingItem();
                        Items.Add(i);
                        itemsCreated++;
                    }
                }
            }

            // Every item in Items is rendered, including any beyond ItemsCount.
            foreach (RatingItem item in Items)
            {
                RenderRatingItem(item, writer);
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes one item as an li holding a relatively positioned div, which holds the image and
        /// the "not-selected-mask" and "selected-mask" divs, each sized to ItemWidth by ItemHeight.
        /// </summary>
        private void RenderRatingItem(RatingItem item, HtmlTextWriter writer)
        {
            // An empty ItemCssClass adds no class attribute at all, rather than an empty one.
            if (!string.IsNullOrEmpty(ItemCssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, ItemCssClass);
            // ItemPadding is a plain pixel count: the default 2 becomes "2px".
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, ItemPadding.ToString() + "px");
            // Unit.ToString keeps the unit, so the default ItemWidth writes "16px".
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ItemWidth.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, ItemHeight.ToString());
            // Horizontal items are laid out inline-block and vertical ones inline.
            if (Orientation == Orientation.Horizontal)
                writer.AddStyleAttribute("display", "inline-block");
            else
                writer.AddStyleAttribute("display", "inline");
            writer.RenderBeginTag(HtmlTextWriterTag.Li);

            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
            // The relative position makes this div the positioning context for the image and the
            // two masks inside it.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "item");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ItemWidth.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, ItemHeight.ToString());
            // Uses the item's own ImageUrl when it has one, otherwise the control-wide normal
            // image, and resolves the result for the client.
            writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(GetItemUrl(item)));
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();

            // Both masks carry the item's tooltip and the same size as the image, so the tooltip
            // shows whichever mask is on top.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "not-selected-mask");
            writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ItemWidth.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, ItemHeight.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();
 
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "selected-mask");
            writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ItemWidth.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, ItemHeight.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();
 
            // Closes the positioned div; the next end tag closes the li.
            writer.RenderEndTag();
            
            writer.RenderEndTag();
        }
     
        #region IScriptControl Members
        /// <summary>
        /// Builds the single descriptor that creates the client component "IxvoTran.Rating" bound
        /// to this control's ClientID, carrying its settings and image URLs.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor =
                new ScriptControlDescriptor("IxvoTran.Rating", ClientID);

            var jss = new JavaScriptSerializer();
            // The converter governs how each RatingItem is turned into JSON when Items is
            // serialized below.
            jss.RegisterConverters(new JavaScriptConverter[] { new RatingItemJsonConverter() });

            // Client event handlers are attached only when a function name is set; empty names add
            // no event.
            if (!string.IsNullOrEmpty(ValueChangingScript))
            {
                descriptor.AddEvent("valueChanging", ValueChangingScript);
            }

            if (!string.IsNullOrEmpty(ValueChangedScript))
            {
                descriptor.AddEvent("valueChanged", ValueChangedScript);
            }

            if (!string.IsNullOrEmpty(ControlLoadedScript))
            {
                descriptor.AddEvent("controlLoaded", ControlLoadedScript);
            }

            descriptor.AddProperty("enabled", Enabled);
            descriptor.AddProperty("ratingMode", RatingMode);
            descriptor.AddProperty("orientation", Orientation);
            descriptor.AddProperty("autoPostBack", AutoPostBack);
            descriptor.AddProperty("value", Value);
            // Items is serialized to a JSON string first, so the client receives a string property
            // rather than an array.
            descriptor.AddProperty("items", jss.Serialize(Items));
            // Only the numeric part of each size is sent: 16px becomes 16, and the unit type is
            // dropped.
            descriptor.AddProperty("itemWidth", ItemWidth.Value);
            descriptor.AddProperty("itemHeight", ItemHeight.Value);
            // Each of the four image URLs comes from GetItemUrl(Tier), which falls back to the
            // embedded theme image when the matching property is empty.
            descriptor.AddProperty("locNormalItemImageUrl",
                ResolveClientUrl(GetItemUrl(Tier.One)));
            descriptor.AddProperty("locActiveItemImageUrl",
                ResolveClientUrl(GetItemUrl(Tier.Two)));
            descriptor.AddProperty("locSelectedItemImageUrl",
                ResolveClientUrl(GetItemUrl(Tier.Three)));
            descriptor.AddProperty("locActiveSelectedItemImageUrl",
                ResolveClientUrl(GetItemUrl(Tier.Four)));

            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Returns the embedded scripts from this control's assembly in a fixed order, with the
        /// base, events, core, helpers and methods files before Rating.js.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference>
            {
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.DotNetScriptLib.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.Helpers.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.RatingControl.base.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.RatingControl.events.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.RatingControl.core.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.RatingControl.helpers.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.RatingControl.methods.js",
                    GetType().Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Scripts.Rating.js",
                    GetType().Assembly.FullName)
            };
        }

        /// <inheritdoc/>
        public bool LoadPostData(
            string postDataKey,
            NameValueCollection postCollection)
        {
            // Stays false unless a posted value differs from the current Value, so the framework
            // calls RaisePostDataChangedEvent only on a real change.
            bool raiseChanged = false;
            string value = postCollection[this.HiddenFieldName];
            // An empty hidden field (first request, or emptied by the submit script) or a control
            // that is disabled itself or through a parent leaves all state untouched.
            if (!string.IsNullOrEmpty(value) && IsEnabled)
            {
                JavaScriptSerializer jsonSerial = new JavaScriptSerializer();
                // The client posts its state as JSON in the hidden field.
                var dict = jsonSerial.Deserialize<Dictionary<string, object>>(value);

                Dictionary<string, object> node = dict;

                // The client JSON must contain "enabled", "autoPostBack" and "value"; a missing
                // key throws KeyNotFoundException and a non-boolean value fails the cast.
                Enabled = (bool)node["enabled"];
                AutoPostBack = (bool)node["autoPostBack"];
                // Captured before the overwrite so RaisePostDataChangedEvent can report the
                // previous value.
                oldValue = Value;
                // The serializer may return a JSON number as an int or a decimal, so it goes
                // through ToString and double.Parse: 3 becomes 3.0 and 3.5 stays 3.5.
                Value = double.Parse(node["value"].ToString());

                // Exact comparison: old 2 and posted 2 raise nothing, while posted 4 makes
                // LoadPostData return true.
                if (oldValue != Value)
                {
                    raiseChanged = true;
                }
            }

            return raiseChanged;
        }

        /// <summary>
        /// Called by the framework only after LoadPostData returned true, and reports oldValue and
        /// the new Value.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnValueChanged(new ValueChangedEventArgs<double>(oldValue, Value));
        }
        #endregion

        /// <summary>
        /// Saves the contents of the control to a file, using an XmlTextWriter.
        /// </summary>
        /// <param name="fileName" type="string">The name of the file that will be created</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // Builds a fresh document, fills it through the XmlDocument overload, and writes it to
            // fileName.
            XmlDocument xDoc = new XmlDocument();
            SaveToXml(xDoc, includeUnalteredProperties);
            xDoc.Save(fileName);
        }

        /// <summary>
        /// Saves the control in the specified XmlDocument.
        /// </summary>
        /// <param name="document" type="XmlDocument">The XmlDocument to serialize the control in.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // New saves are always stamped with the latest format version, which LoadFromXml reads
            // back to build its XmlPersistContext.
            int latestFormat = XmlPersistContext.LatestFormat;

            XmlElement control = document.CreateElement("IxvoTranRating");
            control.SetAttribute("version", latestFormat.ToString());

            // With an existing root the control element is appended under it, so several controls
            // can share one document; an empty document gets it as its root.
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(control);
            else
                document.AppendChild(control);
            XmlPersistContext ctx = new XmlPersistContext(this, document, latestFormat);
            ctx.IncludeUnalteredProperties = includeUnalteredProperties;

            // The Items group is written before the Properties group, and each RatingItem element
            // is attached before the item fills it.
            XmlElement rsCollection = ctx.AddChildElement("Items", control, "");

            foreach (RatingItem ri in Items)
            {
                XmlElement xRi = document.CreateElement("RatingItem");
                XmlNode xRiNode = rsCollection.AppendChild(xRi);
                // Each item writes its own content into its element using the shared context.
                ri.SaveToXml(document, xRi, ctx);
            }

            // The includeUnalteredProperties choice set on ctx decides in SaveProperties whether
            // default values are written.
            SaveProperties("Properties", control, ctx);
        }

        /// <summary>
        /// Loads the control's contents from a stored file, using an XmlTextReader.
        /// </summary>
        /// <param name="fileName" type="string">The name of the source file.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            // Loads the file into a new document and delegates; a missing or malformed file throws
            // from XmlDocument.Load before any state changes.
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(fileName);
            LoadFromXml(xDoc, loadProperties);
        }

        /// <summary>
        /// Loads the control from the specified XmlDocument.
        /// </summary>
        /// <param name="document" type="XmlDocument">The document to get serialized data from.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            // Accepts both shapes SaveToXml produces: the rating element as the root, or as a
            // direct child of another root.
            XmlElement ratingCtrl = null;
            if (document.DocumentElement.Name == "IxvoTranRating")
                ratingCtrl = document["IxvoTranRating"];
            else
                ratingCtrl = (XmlElement)document.DocumentElement["IxvoTranRating"];

            // The stored version is handed to the persistence context so reads can follow that
            // schema.
            int schemaVersion = ValueConverter.ParseInt32(ratingCtrl.GetAttribute("version"));
            XmlPersistContext ctx = new XmlPersistContext(this, document, schemaVersion);

            try
            {
                OnBeginLoad(EventArgs.Empty);
                // Clearing first makes loaded items replace the current ones instead of being
                // appended.
                Items.Clear();

                // Properties load before the items; passing false keeps the current property
                // values and loads only the items.
                if (loadProperties)
                    LoadProperties("Properties", ratingCtrl, ctx);

                // The relative XPath matches only RatingItem elements directly under this
                // control's Items group.
                foreach (XmlElement xml in ratingCtrl.SelectNodes("Items/RatingItem"))
                {
                    RatingItem ri = new RatingItem();
                    // Each new item fills itself from its element before being added to Items.
                    RatingItem loadedRatingItem = ri.LoadFromXml(xml, ctx);
                    Items.Add(ri);
                }

                CreateChildControls();
            }
            catch (Exception ex)
            {
                // On any failure Items is emptied so no partial list remains, and the exception is
                // rethrown to the caller; EndLoad still fires.
                this.Items.Clear();
                throw ex;
            }
            finally
            {
                OnEndLoad(EventArgs.Empty);
            }
        }

        /// <summary>
        /// When IncludeUnalteredProperties is false only values differing from their defaults are
        /// written: ItemsCount 5 is omitted, ItemsCount 7 is written. These defaults must match
        /// those in LoadProperties and in the property getters.
        /// </summary>
        internal void SaveProperties(string groupName, XmlElement parent, XmlPersistContext ctx)
        {
            XmlElement properties = ctx.AddChildElement(groupName, parent, "");

            bool alwaysFull = ctx.IncludeUnalteredProperties;

            // Standard is the default theme, so only other themes are written in compact mode.
            if (alwaysFull || Theme != ThemeType.Standard)
                ctx.WriteEnum(Theme, "Theme", properties);
            if (alwaysFull || Width != Unit.Empty)
                ctx.WriteUnit(Width, "Width", properties);
            if (alwaysFull || Height != Unit.Empty)
                ctx.WriteUnit(Height, "Height", properties);
            if (alwaysFull || !string.IsNullOrEmpty(CssClass))
                ctx.WriteString(CssClass, "CssClass", properties);
            // 16px is the default item size, so compact mode writes only non-default heights and
            // widths.
            if (alwaysFull || ItemHeight != Unit.Pixel(16))
                ctx.WriteUnit(ItemHeight, "ItemHeight", properties);
            if (alwaysFull || ItemWidth != Unit.Pixel(16))
                ctx.WriteUnit(ItemWidth, "ItemWidth", properties);
            // Only true is written in compact mode, since false is the default.
            if (alwaysFull || AutoPostBack)
                ctx.WriteBool(AutoPostBack, "AutoPostBack", properties);
            if (alwaysFull || !string.IsNullOrEmpty(ItemCssClass))
                ctx.WriteString(ItemCssClass, "ItemCssClass", properties);
            if (alwaysFull || !string.IsNullOrEmpty(ItemsImageUrl))
                ctx.WriteString(ItemsImageUrl, "ItemsImageUrl", properties);
            if (alwaysFull || !string.IsNullOrEmpty(ItemsSelectedImageUrl))
                ctx.WriteString(ItemsSelectedImageUrl, "ItemsSelectedImageUrl", properties);
            if (alwaysFull || !string.IsNullOrEmpty(ItemsActiveImageUrl))
                ctx.WriteString(ItemsActiveImageUrl, "ItemsActiveImageUrl", properties);
            if (alwaysFull || !string.IsNullOrEmpty(ItemsActiveSelectedImageUrl))
                ctx.WriteString(ItemsActiveSelectedImageUrl, "ItemsActiveSelectedImageUrl", properties);
            // ItemsCount defaults to 5 and ItemPadding to 2 in every place that reads them.
            if (alwaysFull || ItemsCount != 5)
                ctx.WriteInt(ItemsCount, "ItemsCount", properties);
            if (alwaysFull || ItemPadding != 2)
                ctx.WriteInt(ItemPadding, "ItemPadding", properties);
            if (alwaysFull || Orientation != Orientation.Horizontal)
                ctx.WriteEnum(Orientation, "Orientation", properties);
            if (alwaysFull || RatingMode != RatingMode.Item)
                ctx.WriteEnum(RatingMode, "RatingMode", properties);
            // A Value of exactly 0 is omitted in compact mode.
            if (alwaysFull || Value != 0)
                ctx.WriteDouble(Value, "Value", properties);
        }

        /// <summary>
        /// A missing group throws FileLoadException. Every property is then assigned, with omitted
        /// ones reset to their defaults rather than kept, so a file without ItemPadding sets
        /// ItemPadding to 2.
        /// </summary>
        internal void LoadProperties(string groupName, XmlElement parent, XmlPersistContext ctx)
        {
            XmlElement properties = parent.SelectSingleNode(groupName) as XmlElement;
            if (properties == null)
                throw new FileLoadException(
                    "The Properties element is missing from the document.");

            // Assigning through the Theme setter sets isThemed true even when the file holds
            // Standard or the default is used.
            Theme = (ThemeType)ctx.ReadEnum("Theme", properties, ThemeType.Standard);
            Width = ctx.ReadUnit("Width", properties, Unit.Empty);
            Height = ctx.ReadUnit("Height", properties, Unit.Empty);
            CssClass = ctx.ReadString("CssClass", properties, "");
            ItemWidth = ctx.ReadUnit("ItemWidth", properties, Unit.Pixel(16));
            ItemHeight = ctx.ReadUnit("ItemHeight", properties, Unit.Pixel(16));
            AutoPostBack = ctx.ReadBool("AutoPostBack", properties, false);
            ItemCssClass = ctx.ReadString("ItemCssClass", properties, "");
            ItemsImageUrl = ctx.ReadString("ItemsImageUrl", properties, "");
            ItemsSelectedImageUrl = ctx.ReadString("ItemsSelectedImageUrl", properties, "");
            ItemsActiveImageUrl = ctx.ReadString("ItemsActiveImageUrl", properties, "");
            ItemsActiveSelectedImageUrl = ctx.ReadString("ItemsActiveSelectedImageUrl", properties, "");
            ItemsCount = ctx.ReadInt("ItemsCount", properties, 5);
            ItemPadding = ctx.ReadInt("ItemPadding", properties, 2);
            Orientation = (Orientation)ctx.ReadEnum("Orientation", properties, Orientation.Horizontal);
            RatingMode = (RatingMode)ctx.ReadEnum("RatingMode", properties, RatingMode.Item);
            Value = ctx.ReadDouble("Value", properties, 0);
        }

        #region IStateManager Members
        /// <summary>
        /// The IStateManager members forward to the control's own ViewState bag.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        /// <summary>
        /// A null saved state leaves ViewState as it is.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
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

        /// <summary>
        /// Gets the associated <see cref="RatingItemCollection"/>
        /// </summary>
        [Description("The collection of items, associated with this control.")]
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(" IxvoTran.UI.WebForms.Design.RatingItemsEditor", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [NotifyParentProperty(true)]
        public RatingItemCollection Items
        {
            // Never returns null: the first access creates the collection owned by this control.
            get
            {
                if (items == null)
                {
                    items = new RatingItemCollection(this);
                    // A collection created after tracking began starts tracking too, so changes
                    // made to it afterward are recorded in view state.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)items).TrackViewState();
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Gets or sets the count of the items- control is rendered with.
        /// </summary>
        [Description("The count of items to be displayed in the control.")]
        [Category("Appearance")]
        [DefaultValue(5)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int ItemsCount
        {
            get
            {
                // Unset entries fall back to the default 5; the value is stored boxed and read
                // back with a cast.
                return (ViewState["ItemsCount"] == null) ? 5 : (int)ViewState["ItemsCount"];
            }
            set
            {
                ViewState["ItemsCount"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="RatingMode"/> of the control.
        /// </summary>
        [Description("The rating mode of the control.")]
        [Category("Behavior")]
        [DefaultValue(RatingMode.Item)]
        public RatingMode RatingMode
        {
            get
            {
                // Falls back to Item when the entry is unset.
                return (ViewState["RatingMode"] == null) ? RatingMode.Item : (RatingMode)ViewState["RatingMode"];
            }
            set
            {
                ViewState["RatingMode"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the control.
        /// </summary>
        [Description("The orientation of the control.")]
        [Category("Appearance")]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get
            {
                // Falls back to Horizontal when the entry is unset.
                return (ViewState["Orientation"] == null) ? Orientation.Horizontal : (Orientation)ViewState["Orientation"];
            }
            set
            {
                ViewState["Orientation"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control will post back to the server when the value has changed.
        /// </summary>
        [Description("indicating whether the control will post back to the server when the value has changed.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AutoPostBack
        {
            get
            {
                // Falls back to false when the entry is unset.
                return (ViewState["AutoPostBack"] == null) ? false : (bool)ViewState["AutoPostBack"];
            }
            set
            {
                ViewState["AutoPostBack"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the items within control.
        /// </summary>
        [Description("The width of items within the control.")]
        [Category("Layout")]
        [DefaultValue(typeof(Unit), "16px")]
        public Unit ItemWidth
        {
            get
            {
                // An unset entry gives 16 pixels, the same value as the Unit.Pixel(16) default
                // used in SaveProperties and LoadProperties.
                return (ViewState["ItemWidth"] == null) ? new Unit(16, UnitType.Pixel) : (Unit)ViewState["ItemWidth"];
            }
            set
            {
                ViewState["ItemWidth"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the items within control.
        /// </summary>
        [Description("The height of items within the control.")]
        [Category("Layout")]
        [DefaultValue(typeof(Unit), "16px")]
        public Unit ItemHeight
        {
            get
            {
                // Same 16-pixel fallback as ItemWidth.
                return (ViewState["ItemHeight"] == null) ? new Unit(16, UnitType.Pixel) : (Unit)ViewState["ItemHeight"];
            }
            set
            {
                ViewState["ItemHeight"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the padding of the items within control.
        /// </summary>
        [Description("The padding of items within the control.")]
        [Category("Appearance")]
        [DefaultValue(2)]
        public int ItemPadding
        {
            get
            {
                // Falls back to 2 when the entry is unset.
                return (ViewState["ItemPadding"] == null) ? 2 : (int)ViewState["ItemPadding"];
            }
            set
            {
                ViewState["ItemPadding"] = value;
            }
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
                // Unset gives 0; a stored value is unboxed as double, so it must be stored as a
                // double.
                return (ViewState["Value"] == null) ? 0 : (double)ViewState["Value"];
            }
            set
            {
                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="ThemeType"/> value representing the theme applied to the control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(ThemeType.Standard)]
        [Description("The theme applied to the control.")]
        public ThemeType Theme
        {
            get
            {
                return (ViewState["Theme"] == null) ? ThemeType.Standard : (ThemeType)ViewState["Theme"];
            }
            set
            {
                // Inherit is never stored: it becomes Standard with isThemed false, while any
                // other theme is stored as given with isThemed true.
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
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling <see cref="RatingItem">rating items</see>.
        /// </summary>
        [Category("Appearance")]
        [Description("The name of the CSS class used for styling rating items.")]
        [DefaultValue("")]
        [CssClassProperty]
        public string ItemCssClass
        {
            get
            {
                // An unset entry reads as an empty string, never null; the image URL properties
                // below follow the same rule.
                return (ViewState["ItemCssClass"] == null) ? string.Empty : ViewState["ItemCssClass"].ToString();
            }
            set
            {
                ViewState["ItemCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the items' basic image.
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [UrlProperty]
        [Description("The URL of the items' basic image.")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string ItemsImageUrl
        {
            get
            {
                // Empty means GetItemUrl falls back to the embedded normal image for the current
                // theme.
                return (ViewState["ItemsImageUrl"] == null) ? string.Empty : ViewState["ItemsImageUrl"].ToString();
            }
            set
            {
                ViewState["ItemsImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the items' active image.
        /// </summary>
        [Category("Appearance")]
        [UrlProperty]
        [Description("The URL of the items' active image.")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public string ItemsActiveImageUrl
        {
            get
            {
                // Empty means GetItemUrl falls back to the embedded active image for the current
                // theme.
                return (ViewState["ItemsActiveImageUrl"] == null) ? string.Empty : ViewState["ItemsActiveImageUrl"].ToString();
            }
            set
            {
                ViewState["ItemsActiveImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the items' selected image.
        /// </summary>
        [Category("Appearance")]
        [UrlProperty]
        [Description("The URL of the items' selected image.")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public string ItemsSelectedImageUrl
        {
            get
            {
                // Empty means GetItemUrl falls back to the embedded selected image for the current
                // theme.
                return (ViewState["ItemsSelectedImageUrl"] == null) ? string.Empty : ViewState["ItemsSelectedImageUrl"].ToString();
            }
            set
            {
                ViewState["ItemsSelectedImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the items' active and selected image.
        /// </summary>
        [Category("Appearance")]
        [UrlProperty]
        [Description("The URL of the items' active and selected image.")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public string ItemsActiveSelectedImageUrl
        {
            get
            {
                // Empty means GetItemUrl falls back to the embedded active-selected image for the
                // current theme.
                return (ViewState["ItemsActiveSelectedImageUrl"] == null) ? string.Empty : ViewState["ItemsActiveSelectedImageUrl"].ToString();
            }
            set
            {
                ViewState["ItemsActiveSelectedImageUrl"] = value;
            }
        }

        bool IHostControl.HasChildren
        {
            // Items is created on demand and never null, so this reports whether the collection
            // has any entries.
            get { return (Items != null) ? (Items.Count > 0) : false; }
        }

        /// <summary>
        /// Gets a value indicating whether the control is themed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsThemed
        {
            // Reflects the last Theme assignment, including assignments made by LoadProperties.
            get { return isThemed; }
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
                // Setting the same key again is a no-op, so LicenseManager receives each distinct
                // key once per change.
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
                // Reads the first ReleaseDateAttribute on the executing assembly, converts it with
                // ToDateTime, and checks it with the names "Rating" and "Rating Platform"; only
                // KeyValidity.Valid counts as true.
                return IxvoTran.Licensing.LicenseManager.CheckLicense(
                    ((ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime(),
                    new string[] { "Rating", "Rating Platform" }) == KeyValidity.Valid;
            }
        }

        internal string HiddenFieldName
        {
            // ClientID "Rating1" gives "theRatingRating1Hidden"; the submit script and
            // LoadPostData both locate the field by this name.
            get { return "theRating" + this.ClientID + "Hidden"; }
        }

        /// <summary>
        /// Gets or sets ClientScriptMode that is used to resolve ScriptReferences.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // ClientScriptMode is read from and written to the ClientManager type itself, not to
            // this instance, so a set applies wherever that setting is read.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        /// <summary>
        /// A per-item ImageUrl takes precedence; otherwise the item uses the Tier.One image.
        /// </summary>
        private string GetItemUrl(RatingItem item)
        {
            if (!string.IsNullOrEmpty(item.ImageUrl))
                return item.ImageUrl;

            return GetItemUrl(Tier.One);
        }

        /// <summary>
        /// Maps each Tier to its image: the matching URL property when set, otherwise an embedded
        /// PNG named after Theme and the tier's resource name. For example Theme Standard and
        /// Tier.Three with no ItemsSelectedImageUrl give
        /// "IxvoTran.UI.WebForms.Images.Rating_Standard_Selected.png".
        /// </summary>
        private string GetItemUrl(Tier urlType)
        {
            string resourceName = "";
            switch (urlType)
            {
                case Tier.One:
                    resourceName = "Normal";
                    if (!string.IsNullOrEmpty(ItemsImageUrl))
                        return ItemsImageUrl;
                    break;
                case Tier.Two:
                    resourceName = "Active";
                    if (!string.IsNullOrEmpty(ItemsActiveImageUrl))
                        return ItemsActiveImageUrl;
                    break;
                case Tier.Three:
                    resourceName = "Selected";
                    if (!string.IsNullOrEmpty(ItemsSelectedImageUrl))
                        return ItemsSelectedImageUrl;
                    break;
                case Tier.Four:
                    resourceName = "ActiveSelected";
                    if (!string.IsNullOrEmpty(ItemsActiveSelectedImageUrl))
                        return ItemsActiveSelectedImageUrl;
                    break;
            }

            // A Tier value outside the four cases keeps an empty resource name and yields
            // "Rating_{Theme}_.png".
            string fullResourceName = string.Format("IxvoTran.UI.WebForms.Images.Rating_{0}_{1}.png", Theme.ToString(), resourceName);
            return Page.ClientScript.GetWebResourceUrl(GetType(), fullResourceName);
        }

        /// <summary>
        /// Gets or sets the name of the javascript function that is being invoked when the value is about to be changed.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the value is about to be changed")]
        [DefaultValue("")]
        public string ValueChangingScript
        {
            // Sent as the "valueChanging" client event only when non-empty.
            get { return valueChangingScript; }
            set { valueChangingScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of the javascript function that is being invoked when the value is changed.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the value changes")]
        [DefaultValue("")]
        public string ValueChangedScript
        {
            // Sent as the "valueChanged" client event only when non-empty.
            get { return valueChangedScript; }
            set { valueChangedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of the javascript function that is being invoked when the control is loaded.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when the control is loaded.")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            // Sent as the "controlLoaded" client event only when non-empty.
            get { return controlLoadedScript; }
            set { controlLoadedScript = value; }
        }
    }
}
