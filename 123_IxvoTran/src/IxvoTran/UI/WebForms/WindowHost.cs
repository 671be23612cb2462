/*
 * Hosts a set of Window controls inside one div and acts as an ASP.NET AJAX script control whose
 * client object keeps those windows in step with the server. CreateChildControls adds each window
 * in the Windows collection to Controls and caches their ordered list. OnPreRender locates the
 * ScriptManager and registers scripts, stylesheets and a hidden state field. Render then emits the
 * markup and a startup call that initializes the client object. On postback LoadPostData parses
 * the hidden field's JSON to apply created, deleted and changed windows, and
 * RaisePostDataChangedEvent raises the matching events. SaveToXml and LoadFromXml store the host
 * and its windows as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Drawing.Design;

using System.Collections;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Collections.Specialized;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Contains all windows in the application.
    /// </summary>
    [Designer(typeof(IxvoTran.UI.WebForms.Design.WindowHostDesigner))]
    public class WindowHost : WebControl, IScriptControl, IPostBackDataHandler, IPostBackEventHandler, INamingContainer, IHostControl, IThemable
    {
        /// <summary>
        /// Sets the defaults that the DefaultValue attributes and SaveProperties compare against:
        /// 400 by 300 pixels and base z-index 10000. It also gives the CSS class and script strings
        /// and the three window lists empty starting values rather than null. The windows field
        /// stays null until the Windows getter creates it.
        /// </summary>
        public WindowHost()
            : base(HtmlTextWriterTag.Div)
        {
            baseZIndex = 10000;
            width = new Unit(400, UnitType.Pixel);
            height = new Unit(300, UnitType.Pixel);
            childWindows = new List<Window>();
            windowHeaderCssClass = string.Empty;
            windowContentCssClass = string.Empty;
            windowStatusCssClass = string.Empty;
            windowFooterCssClass = string.Empty;
            windowCssClass = string.Empty;
            activeWindowChangedScript = string.Empty;
            controlLoadedScript = string.Empty;
            createdWindows = new List<Window>();
            deletedWindows = new List<Window>();
        }

        #region Custom Methods

        /// <summary>
        /// Reads childWindows, the ordered list cached by CreateChildControls and LoadPostData, so
        /// its output matches the last time that cache was refreshed. GetScriptDescriptors parses
        /// the returned string and sends it to the client as the winDiff property.
        /// </summary>
        private string GetItemsToDelete()
        {
            // Builds a JSON array of the child window client IDs, parsed later by
            // JavaScriptSerializer. Two windows give "['a','b']"; with none the result is "[]".
            StringBuilder result = new StringBuilder("[");
            foreach (Window window in childWindows)
            {
                result.AppendFormat("'{0}'", window.ClientID);
                result.Append(",");
            }
            // Only a builder holding IDs is longer than "["; the character removed is the
            // trailing comma after the last ID.
            if (result.Length > 1)
                result.Remove(result.Length - 1, 1);
            result.Append("]");

            return result.ToString();
        }

        #endregion

        #region Control Properties

        /// <summary>
        /// Gets the list of all web elements on the page.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("IxvoTran.UI.WebForms.Design.WindowHostWindowsEditor", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WindowCollection Windows
        {
            // The collection is created on first access. If the host is already tracking view
            // state at that moment, the new collection starts tracking too, so changes made
            // afterwards are included by SaveViewState.
            get
            {
                if (windows == null)
                {
                    windows = new WindowCollection();
                    if (IsTrackingViewState) ((IStateManager)windows).TrackViewState();
                }
                return windows;
            }
        }
        /// <summary>
        /// Follows the designer's ShouldSerialize convention: the collection is written to page
        /// markup only when it holds at least one window.
        /// </summary>
        private bool ShouldSerializeWindows()
        {
            return Windows.Count > 0;
        }

        /// <summary>
        /// Gets or sets the width of the host element.
        /// </summary>
        [Description("The width of the control.")]
        [Category("Layout")]
        [DefaultValue(typeof(Unit), "400px")]
        public override Unit Width
        {
            // The value lives in the width field instead of view state or the base style. Render
            // and RenderContents read it back to write inline widths, and SaveProperties compares
            // it with 400px.
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the host element.
        /// </summary>
        [Description("The height of the control.")]
        [Category("Layout")]
        [DefaultValue(typeof(Unit), "300px")]
        public override Unit Height
        {
            // Stored in the height field like Width. It is written inline by Render and
            // RenderContents, and SaveProperties treats 300px as the default.
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the  theme applied to the control's UI elements.
        /// </summary>
        [Description("The theme applied to the control's UI elements.")]
        [Category("Appearance")]
        [DefaultValue(ThemeType.Standard)]
        public ThemeType Theme
        {
            // A missing view state entry reads as Standard, because the setter removes the entry
            // for both Standard and Inherit.
            get
            {
                object themeObj = ViewState["Theme"];
                return themeObj == null ? ThemeType.Standard : (ThemeType)themeObj;
    }
            set
            {
                // Inherit and Standard are both stored as no entry, so setting Inherit and reading
                // back yields Standard. Only other themes are kept in view state and set isThemed
                // to true.
                if (value == ThemeType.Inherit || value == ThemeType.Standard)
                {
                    ViewState.Remove("Theme");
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
        /// Gets whether the host contains any windows.
        /// </summary>
        bool IHostControl.HasChildren
        {
            // Counts the Windows collection rather than Controls, so asking this does not force
            // child controls to be built.
            get
            {
                return Windows.Count > 0;
            }
        }
        #endregion

        #region Custom Properties

        /// <summary>
        /// Gets or sets the base z-index of the host. The z-index of each child window is baseZIndex + window's zIndex.
        /// </summary>
        [Description("The base ZIndex of the control.")]
        [DefaultValue(10000)]
        public int BaseZIndex
        {
            // Render writes this value as the z-index of the host div, and SaveProperties omits it
            // when it equals 10000.
            get
            {
                return baseZIndex;
            }
            set
            {
                baseZIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the web elements in the application.
        /// </summary>
        [Description("The CSS class, defining the common style of child windows.")]
        [CssClassProperty]
        [Category("Appearance")]
        [DefaultValue("")]
        public string WindowCssClass
        {
            // Kept in a plain field. Within this class it is read only by SaveProperties and set
            // by LoadProperties, and it is not written into the host's own markup.
            get
            {
                return windowCssClass;
            }
            set
            {
                windowCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the header element of the windows in the application.
        /// </summary>
        [Description("The CSS class, defining the common style of child windows' header.")]
        [CssClassProperty]
        [Category("Appearance")]
        [DefaultValue("")]
        public string WindowHeaderCssClass
        {
            // Like WindowCssClass, a plain field that XML persistence skips when empty unless
            // unaltered properties are included.
            get
            {
                return windowHeaderCssClass;
            }
            set
            {
                windowHeaderCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the window content elements.
        /// </summary>
        [Description("The CSS class, defining the common style of child windows' contents.")]
        [CssClassProperty]
        [Category("Appearance")]
        [DefaultValue("")]
        public string WindowContentCssClass
        {
            // Plain field persisted by SaveProperties and restored by LoadProperties with an empty
            // default.
            get
            {
                return windowContentCssClass;
            }
            set
            {
                windowContentCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the window's status element.
        /// </summary>
        [Description("The CSS class, defining the common style of child windows' status bar.")]
        [CssClassProperty]
        [Category("Appearance")]
        [DefaultValue("")]
        public string WindowStatusCssClass
        {
            // Plain field persisted by SaveProperties and restored by LoadProperties with an empty
            // default.
            get
            {
                return windowStatusCssClass;
            }
            set
            {
                windowStatusCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the window footer.
        /// </summary>
        [Description("The CSS class, defining the common style of child windows' footer.")]
        [CssClassProperty]
        [Category("Appearance")]
        [DefaultValue("")]
        public string WindowFooterCssClass
        {
            // Plain field persisted by SaveProperties and restored by LoadProperties with an empty
            // default.
            get
            {
                return windowFooterCssClass;
            }
            set
            {
                windowFooterCssClass = value;
            }
        }

        #endregion

        #region Licensing

        private string licenseKey = string.Empty;
        /// <summary>
        /// Gets or sets the license key of the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The license key of the control.")]
        public string LicenseKey
        {
            get { return licenseKey; }
            // Assigning the key the host already holds returns early, so the static
            // LicenseManager.AddLicense is called only when the value actually changes.
            set
            {
                if (licenseKey == value)
                    return;
                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Reads the release date from the assembly's ReleaseDateAttribute and asks the license
        /// manager to check the registered keys against that date for the two product names given.
        /// Only the Valid result counts as true.
        /// </summary>
        internal bool IsLicenseValid
        {
            get
            {
                Licensing.ReleaseDateAttribute dateAttr =
                    (Licensing.ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(Licensing.ReleaseDateAttribute), false)[0];

                return Licensing.LicenseManager.CheckLicense(
                    dateAttr.ToDateTime(), new string[] { "UI for ASP.NET/ASP.NET-AJAX/MVC", "UI.WebForms" }) == Licensing.KeyValidity.Valid;
            }
        }

        /// <summary>
        /// Names the hidden field that OnPreRender registers and LoadPostData reads back. Embedding
        /// ClientID gives several hosts on one page distinct fields: a host with ClientID host1
        /// uses openNewWindowButtonhost1_state.
        /// </summary>
        internal string PostDataFieldName
        {
            get
            {
                return "openNewWindowButton" + this.ClientID + "_state";
            }
        }

        #endregion

        #region IThemable Members

        /// <summary>
        /// Gets whether the control has a theme applied to it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsThemed
        {
            // Mirrors the last Theme assignment on this instance. It is false on a new instance
            // until Theme is set to a value other than Standard or Inherit.
            get
            {
                return isThemed;
            }
        }

        #endregion

        #region IHostControl Members

        /// <summary>
        /// Reads and writes a static setting on ClientManager, so a value set through one host is
        /// seen by every reader of ClientManager.ClientScriptMode.
        /// </summary>
        public Common.WebForms.ClientScriptMode ClientScriptMode
        {
            get { return Common.WebForms.ClientManager.ClientScriptMode; }
            set { Common.WebForms.ClientManager.ClientScriptMode = value; }
        }

        #endregion

        #region Control methods

        /// <summary>
        /// Rebuilds the child controls from Windows before binding, so windows added or removed
        /// since the last build are in Controls when base.DataBind walks them. LoadPostData calls
        /// this after each create or delete for the same reason. Setting ChildControlsCreated keeps
        /// EnsureChildControls from rebuilding them again.
        /// </summary>
        public override void DataBind()
        {
            CreateChildControls();
            this.ChildControlsCreated = true;
            base.DataBind();
        }

        /// <summary>
        /// Clears Controls before re-adding, so repeated calls never duplicate windows. Each window
        /// receives this host as ParentHost, and childWindows gets the collection's ordered list
        /// for GetItemsToDelete. Windows join Controls in collection order, not in the order of
        /// that list.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Controls.Clear();
            childWindows = Windows.GetOrderedWindows();
            foreach (Window window in Windows)
            {
                window.ParentHost = this;
                this.Controls.Add(window);
            }
        }

        /// <summary>
        /// Retrieves the list of child windows.
        /// </summary>
        public override ControlCollection Controls
        {
            // EnsureChildControls runs on every access, so any reader of Controls, including
            // FindWindow, sees the windows even before the usual creation point in the page life
            // cycle.
            get
            {
                this.EnsureChildControls();
                return base.Controls;
            }
        }

        /// <summary>
        /// Must run before Render, which uses the sm field assigned here. A page without a
        /// ScriptManager fails with an HttpException. After base.OnPreRender, an empty hidden field
        /// named by PostDataFieldName is registered, and RegisterRequiresPostBack makes the page
        /// call LoadPostData on each postback even though no posted key matches this control's
        /// UniqueID.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            new Common.WebForms.ClientManager().AddScriptsToPage(this.Page);
            this.sm = ScriptManager.GetCurrent(this.Page);
            if (sm == null)
            {
                throw new HttpException("Could not locate a " + typeof(ScriptManager).Name +
                    " on the page. Make sure a " + typeof(ScriptManager).Name +
                    " is included on the page.");
            }
            this.sm.RegisterScriptControl(this);

            AddStyleSheetLinks();

            base.OnPreRender(e);

            this.Page.ClientScript.RegisterHiddenField(PostDataFieldName, "");
            this.Page.RegisterRequiresPostBack(this);
        }

        /// <summary>
        /// Adds head links for both the standard and the dark stylesheet embedded as web resources,
        /// whatever the current Theme. Each link is added only when the header has no HtmlLink with
        /// the same href, so several hosts on one page share one link per sheet. A page without a
        /// server-side head gets no links.
        /// </summary>
        void AddStyleSheetLinks()
        {
            string webResourceUrl = string.Empty;
            HtmlLink link = new HtmlLink();

            webResourceUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), Common.WebForms.StyleResource._standard.ResourceName);
            if (this.Page.Header != null && this.Page.Header.Controls.OfType<HtmlLink>().Where(e => e.Href == webResourceUrl).ToList().Count == 0)
            {
                link.Href = webResourceUrl;
                link.Attributes.Add("rel", "stylesheet");
                link.Attributes.Add("type", "text/css");

                this.Page.Header.Controls.Add(link);
            }

            // A fresh HtmlLink is needed because the first instance may already sit in the
            // header's control tree.
            link = new HtmlLink();
            webResourceUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), Common.WebForms.StyleResource._dark.ResourceName);
            if (this.Page.Header != null && this.Page.Header.Controls.OfType<HtmlLink>().Where(e => e.Href == webResourceUrl).ToList().Count == 0)
            {
                link.Href = webResourceUrl;
                link.Attributes.Add("rel", "stylesheet");
                link.Attributes.Add("type", "text/css");

                this.Page.Header.Controls.Add(link);
            }
        }

        /// <summary>
        /// Outside design mode, registers the client descriptors with the ScriptManager captured in
        /// OnPreRender. It then writes the outer div with class mfwh followed by the theme name,
        /// for example mfwhStandard, or mfwhStandard extra when CssClass is extra. The div also
        /// gets the host's width, height and BaseZIndex as inline style.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!this.DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
            }
            
            string cssClass = "mfwh" + Theme.ToString();
            if (!string.IsNullOrEmpty(this.CssClass))
            {
                cssClass += " " + this.CssClass;
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, BaseZIndex.ToString());
            
            base.Render(writer);

            // The startup script calls initialize on the client object once Sys.Application has
            // loaded. The registration key contains ClientID, so each host registers its own
            // script exactly once.
            if (!DesignMode)
            {
                StringBuilder script = new StringBuilder();
                script.Append("Sys.Application.add_load(function() { ");
                script.Append(string.Format("$find('{0}').initialize();", ClientID));
                script.Append(" });");
                ScriptManager.RegisterStartupScript(this, this.GetType(), "init_" + this.ClientID,
                    script.ToString(), true);
            }
        }

        /// <summary>
        /// Writes an empty mfwh-container div sized like the host, then lets base.RenderContents
        /// render the child windows from Controls after it.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Class, "mfwh-container");
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            output.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());

            output.RenderBeginTag(HtmlTextWriterTag.Div);
            output.RenderEndTag();
            base.RenderContents(output);
        }

        /// <summary>
        /// Saves a two-slot array: the base view state first, then the window collection's own
        /// state. LoadViewState reads the same slots in the same order.
        /// </summary>
        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), 
                Windows == null ? null : ((IStateManager)Windows).SaveViewState() };
        }

        /// <summary>
        /// Accessing Windows here creates the collection if needed before its state is restored
        /// from slot 1.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] state = (object[])savedState;
                base.LoadViewState(state[0]);
                ((IStateManager)Windows).LoadViewState(state[1]);
            }
        }

        /// <summary>
        /// Starts tracking on the window collection as well, so windows added from this point on
        /// are recorded. A collection created later begins tracking in the Windows getter instead.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (Windows != null) ((IStateManager)Windows).TrackViewState();
        }

        #endregion

        #region Postback handling

        /// <summary>
        /// Parses the hidden field's JSON, which holds enabled, a childDiff array and a winDiff
        /// object. Each childDiff entry may carry c, the client state of a window to create, and d,
        /// naming a window to delete. winDiff maps window ids to changed client state. For example,
        /// a childDiff entry whose c object has id w3 adds window w3, and the method returns true.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Records whether any create, delete or window state change happened. A true result
            // makes the page call RaisePostDataChangedEvent.
            bool pdc = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            // A missing or empty field leaves every window unchanged and returns false.
            string state = postCollection[PostDataFieldName];
            if (!string.IsNullOrEmpty(state))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Dictionary<string, object> dic = serializer.Deserialize<Dictionary<string, object>>(state);
                // The client's enabled flag overrides the server value. The cast requires the key
                // to be present and boolean.
                this.Enabled = (bool)dic["enabled"];

                ArrayList al = (ArrayList)dic["childDiff"];
                for (int i = 0, count = al.Count; i < count; i++)
                {
                    IDictionary<string, object> win = al[i] as IDictionary<string, object>;
                    if (win.Keys.Contains("c"))
                    {
                        // The new window takes its state from the c object and the client-sent id
                        // as its server ID. It is added to Windows and remembered in
                        // createdWindows for WindowCreated. DataBind then rebuilds Controls, so
                        // later FindWindow calls in this loop can see it.
                        Window window = new Window();
                        window.LoadClientState((Dictionary<string, object>)(win["c"]), serializer);
                        window.ID = ((Dictionary<string, object>)win["c"])["id"].ToString();
                        int index = Windows.Add(window);
                        createdWindows.Add(window);
                        DataBind();
                        pdc = true;
                    }
                    if (win.Keys.Contains("d"))
                    {
                        // Looks the window up by any id form FindWindow accepts, and ignores an id
                        // that matches nothing. Removed windows are kept in deletedWindows so
                        // WindowDeleted can report them.
                        Window window = FindWindow(((Dictionary<string, object>)(win["d"]))["id"].ToString());
                        if (window != null)
                        {
                            Windows.Remove(window);
                            deletedWindows.Add(window);
                            DataBind();
                            childWindows = Windows.GetOrderedWindows();
                            pdc = true;
                        }
                    }
                }

                // winDiff is applied after all creates and deletes, so it targets the windows that
                // exist at that point. Ids matching no window are skipped.
                Dictionary<string, object> winDiff = (Dictionary<string, object>)dic["winDiff"];

                foreach (string id in winDiff.Keys)
                {
                    Window window = FindWindow(id);
                    if (window != null)
                    {
                        // Once pdc is true it stays true; until then, each window's
                        // LoadClientState result can set it.
                        bool res = window.LoadClientState((Dictionary<string, object>)winDiff[id], serializer);
                        if (!pdc)
                            pdc = res;
                    }
                }

                // Refreshes the ordered cache so the descriptors rendered for this response
                // include the changes from this post.
                childWindows = Windows.GetOrderedWindows();
            }

            return pdc;
        }

        /// <summary>
        /// Searches Controls, so it builds the child controls first if needed. A window matches on
        /// its ClientID, on the host ClientID and the window ClientID joined by an underscore, or
        /// on its server ID. With host h and a window whose ClientID is h_w1 and ID is w1, the
        /// strings h_w1, h_h_w1 and w1 all find it. The first match wins, and null means none
        /// matched.
        /// </summary>
        internal Window FindWindow(string identifier)
        {
            foreach (Window window in Controls)
            {
                if (window.ClientID == identifier ||
                    ((this.ClientID + "_" + window.ClientID) == identifier) ||
                    window.ID == identifier)
                    return window;
            }
            return null;
        }

        /// <summary>
        /// First scans each window's ChangedKeys, where a clk key raises that window's close event
        /// and other keys are ignored here. Then WindowCreated fires for each window created in
        /// this post and WindowDeleted for each one removed, in the order LoadPostData processed
        /// them.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            foreach (Window window in Windows)
            {
                foreach (string objDif in window.ChangedKeys)
                {
                    switch (objDif)
                    {
                        case "clk":
                            window.RaiseClose(new WindowEventArgs(window));
                            break;
                    }
                }
            }

            foreach (Window window in createdWindows)
            {
                OnWindowCreated(new WindowEventArgs(window));
            }
            foreach (Window window in deletedWindows)
            {
                OnWindowDeleted(new WindowEventArgs(window));
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
        }

        #endregion

        #region IScriptControl interface implementation

        /// <summary>
        /// Describes the client component IxvoTran.UI.WindowHost bound to this ClientID. The
        /// activeWindowChanged and load handlers are added only when their function names are set.
        /// The descriptor also carries enabled, width, height and winDiff. Parsing the JSON text
        /// from GetItemsToDelete turns it into a list, so the descriptor serializes winDiff as an
        /// array rather than a string.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor hostDescriptor = new ScriptControlDescriptor("IxvoTran.UI.WindowHost", ClientID);
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            if (!string.IsNullOrEmpty(activeWindowChangedScript))
                hostDescriptor.AddEvent("activeWindowChanged", activeWindowChangedScript);

            if (!string.IsNullOrEmpty(controlLoadedScript))
                hostDescriptor.AddEvent("load", controlLoadedScript);
            
            hostDescriptor.AddProperty("enabled", this.Enabled);
            hostDescriptor.AddProperty("width", this.Width);
            hostDescriptor.AddProperty("height", this.Height);
            hostDescriptor.AddProperty("winDiff", serializer.Deserialize<object>(GetItemsToDelete()));

            return new[] { hostDescriptor };
        }

        /// <summary>
        /// Lists the embedded client scripts, all loaded from this control's assembly. The
        /// ScriptManager requests them because OnPreRender registered this control with
        /// RegisterScriptControl.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference>() {
                new ScriptReference("IxvoTran.UI.WebForms.WindowHost.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.WindowListEditor.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.ToolbarButtonEditor.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.WindowEditor.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.MenuItemEditor.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Window.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Menu.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.MenuItem.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.MenuAction.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.Toolbar.js", this.GetType().Assembly.FullName)
            };
        }

        #endregion

        #region Persistence Methods

        /// <summary>
        /// Saves the host and all child windows in a xml file.
        /// </summary>
        /// <param name="fileName">Path to the file to save to.</param>
        /// <param name="includeUnalteredProperties">If false, properties which has not changed from their default value will not be stored in the file.</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // Builds a new document through the XmlDocument overload, then writes it to fileName,
            // replacing any existing file at that path.
            XmlDocument document = new XmlDocument();
            SaveToXml(document, includeUnalteredProperties);
            document.Save(fileName);
        }

        /// <summary>
        /// Saves the host and all child windows in a xml file.
        /// </summary>
        /// <param name="document">Xml document to save into.</param>
        /// <param name="includeUnalteredProperties">If false, properties which has not changed from their default value will not be stored in the file.</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // Always writes the latest format number into binVersion, and LoadFromXml later hands
            // that number to its XmlPersistContext.
            int format = XmlPersistContext.LatestFormat;

            XmlElement rootNode = document.CreateElement("CUI");
            rootNode.SetAttribute("binVersion", format.ToString());

            // If the document already has a root element, CUI becomes its child so the host can
            // sit inside a larger document; otherwise CUI becomes the root. LoadFromXml accepts
            // both layouts.
            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(rootNode);
            else
                document.AppendChild(rootNode);

            XmlPersistContext context = new XmlPersistContext(this, document, format);
            context.IncludeUnalteredProperties = includeUnalteredProperties;

            // Windows are written first, each into its own Window element under Windows, and the
            // host properties go last into a Host element. The result is CUI/Windows/Window for
            // each window plus CUI/Host.
            XmlElement subNode = context.AddChildElement("Windows", rootNode, "");
            foreach (Window window in this.Windows)
            {
                XmlElement element = document.CreateElement("Window");
                XmlNode appendedNode = subNode.AppendChild(element);
                window.SaveToXml(element, context);
            }

            SaveProperties("Host", rootNode, context);
        }

        /// <summary>
        /// With IncludeUnalteredProperties false, each value is written only when it differs from
        /// the default LoadProperties falls back to: Standard theme, 400 by 300 pixels, z-index
        /// 10000 and empty CSS classes. An omitted element therefore reads back as the same value.
        /// </summary>
        internal void SaveProperties(string elementName, XmlElement parentNode, XmlPersistContext context)
        {
            XmlElement node = context.AddChildElement(elementName, parentNode, "");
            bool include = context.IncludeUnalteredProperties;

            if (include || Theme != ThemeType.Standard)
                context.WriteEnum(Theme, "Theme", node);
            if (include || Width != Unit.Pixel(400))
                context.WriteUnit(Width, "Width", node);
            if (include || Height != Unit.Pixel(300))
                context.WriteUnit(Height, "Height", node);
            if (include || BaseZIndex != 10000)
                context.WriteInt(BaseZIndex, "BaseZIndex", node);
            if (include || !string.IsNullOrEmpty(CssClass))
                context.WriteString(CssClass, "CssClass", node);
            if (include || !string.IsNullOrEmpty(WindowCssClass))
                context.WriteString(WindowCssClass, "WindowCssClass", node);
            if (include || !string.IsNullOrEmpty(WindowHeaderCssClass))
                context.WriteString(WindowHeaderCssClass, "WindowHeaderCssClass", node);
            if (include || !string.IsNullOrEmpty(WindowContentCssClass))
                context.WriteString(WindowContentCssClass, "WindowContentCssClass", node);
            if (include || !string.IsNullOrEmpty(WindowStatusCssClass))
                context.WriteString(WindowStatusCssClass, "WindowStatusCssClass", node);
            if (include || !string.IsNullOrEmpty(WindowFooterCssClass))
                context.WriteString(WindowFooterCssClass, "WindowFooterCssClass", node);
        }

        /// <summary>
        /// Loads the host and all child windows in a xml file.
        /// </summary>
        /// <param name="fileName">Path to the xml file to load.</param>
        /// <param name="loadProperties">If true load all properties from the xml file.</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            // Setting XmlResolver to null before Load stops the document from resolving external
            // resources such as DTDs or external entities.
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            LoadFromXml(document, loadProperties);
        }

        /// <summary>
        /// Loads the host and all child windows in a xml file.
        /// </summary>
        /// <param name="document">Xml document to save into.</param>
        /// <param name="loadProperties">If true load all properties from the xml file.</param>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            // Finds CUI either as the document root or as a child of the root, matching both
            // layouts SaveToXml produces, and reads binVersion to pick the format the context
            // uses. Windows is cleared before loading. If any step inside the try throws, the
            // collection is cleared again before the exception is rethrown, so a failed load
            // leaves no windows. EndLoad fires whenever BeginLoad did.
            XmlElement rootNode;

            if (document.DocumentElement.Name == "CUI")
                rootNode = document["CUI"];
            else
                rootNode = document.DocumentElement["CUI"];

            int format = App.About.ValueConverter.ParseInt32(rootNode.GetAttribute("binVersion"));

            XmlPersistContext context = new XmlPersistContext(this, document, format);

            try
            {
                this.OnBeginLoad(EventArgs.Empty);
                this.Windows.Clear();

                // Get all properties
                if (loadProperties)
                    LoadProperties("Host", rootNode, context);

                //Get all child windows
                foreach (XmlElement element in rootNode.SelectNodes("Windows/Window"))
                {
                    // Each Window element produces a new window that reads its own settings
                    // through the shared context.
                    Window window = new Window();
                    window.LoadFromXml(element, context);
                    // We suppress WindowCreated event here!
                    int index = this.Windows.Add(window);
                }

                // Rebuilds Controls so the loaded windows become child controls before rendering
                // or FindWindow searches.
                this.CreateChildControls();
            }
            catch (Exception e)
            {
                this.Windows.Clear();
                throw e;
            }
            finally
            {
                this.OnEndLoad(EventArgs.Empty);
            }
        }

        /// <summary>
        /// A missing Host element raises FileLoadException. Each property falls back to the default
        /// SaveProperties compares against, so files saved without unaltered properties restore
        /// those defaults. Theme is assigned through its setter, so Standard or Inherit clears the
        /// view state entry and isThemed.
        /// </summary>
        internal void LoadProperties(string elementName, XmlElement parentNode, XmlPersistContext context)
        {
            XmlElement node = parentNode.SelectSingleNode(elementName) as XmlElement;
            if (node == null)
                throw new FileLoadException("Specified XML fragment does not contain robot library serialized data.");

            this.Theme = (ThemeType)context.ReadEnum("Theme", node, ThemeType.Standard);
            this.Width = context.ReadUnit("Width", node, Unit.Pixel(400));
            this.Height = context.ReadUnit("Height", node, Unit.Pixel(300));
            this.BaseZIndex = context.ReadInt("BaseZIndex", node, 10000);
            this.CssClass = context.ReadString("CssClass", node, "");
            this.WindowHeaderCssClass = context.ReadString("WindowHeaderCssClass", node, "");
            this.WindowContentCssClass = context.ReadString("WindowContentCssClass", node, "");
            this.WindowStatusCssClass = context.ReadString("WindowStatusCssClass", node, "");
            this.WindowFooterCssClass = context.ReadString("WindowFooterCssClass", node, "");
            this.WindowCssClass = context.ReadString("WindowCssClass", node, "");
        }

        #endregion

        #region Control Events

        private System.EventHandler beginLoadEventHandler;
        /// <summary>
        /// Raised when component starts loading data from file or memory stream.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the component starts loading data from a file or memory stream.")]
        public event System.EventHandler BeginLoad
        {
            // Adds the handler with a compare-and-swap loop. Delegate.Combine builds a new
            // delegate from the value last read, and CompareExchange installs it only if the field
            // still holds that value; otherwise the loop retries with the newer value.
            add
            {
                System.EventHandler previous, current = beginLoadEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref beginLoadEventHandler, System.Delegate.Combine(previous, value) as System.EventHandler, previous);
                }
                while (current != previous);
            }
            // Removes the handler with the same compare-and-swap retry loop, using Delegate.Remove
            // instead of Combine.
            remove
            {
                System.EventHandler previous, current = beginLoadEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref beginLoadEventHandler, System.Delegate.Remove(previous, value) as System.EventHandler, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Call this to raise the BeginLoad event.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            // In this class, raised only from LoadFromXml, before the window collection is
            // cleared.
            if (beginLoadEventHandler != null)
                beginLoadEventHandler(this, e);
        }

        private System.EventHandler endLoadEventHandler;
        /// <summary>
        /// Raised when component ends loading data from file or memory stream.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the component ends loading data from a file or memory stream.")]
        public event System.EventHandler EndLoad
        {
            // Same compare-and-swap add loop as BeginLoad, applied to endLoadEventHandler.
            add
            {
                System.EventHandler previous, current = endLoadEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref endLoadEventHandler, System.Delegate.Combine(previous, value) as System.EventHandler, previous);
                }
                while (current != previous);
            }
            // Same compare-and-swap remove loop as BeginLoad, applied to endLoadEventHandler.
            remove
            {
                System.EventHandler previous, current = endLoadEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref endLoadEventHandler, System.Delegate.Remove(previous, value) as System.EventHandler, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Call this to raise the EndLoad event.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            // Raised from LoadFromXml's finally block, so it follows BeginLoad even when loading
            // fails.
            if (endLoadEventHandler != null)
                endLoadEventHandler(this, e);
        }

        private EventHandler<WindowEventArgs> windowCreatedEventHandler;
        /// <summary>
        /// Raised when a window is created.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when a child window is created.")]
        public event EventHandler<WindowEventArgs> WindowCreated
        {
            // Same compare-and-swap add loop as the other events, applied to
            // windowCreatedEventHandler.
            add
            {
                EventHandler<WindowEventArgs> previous, current = windowCreatedEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<WindowEventArgs>>(ref windowCreatedEventHandler, System.Delegate.Combine(previous, value) as EventHandler<WindowEventArgs>, previous);
                }
                while (current != previous);
            }
            // Same compare-and-swap remove loop as the other events, applied to
            // windowCreatedEventHandler.
            remove
            {
                EventHandler<WindowEventArgs> previous, current = windowCreatedEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<WindowEventArgs>>(ref windowCreatedEventHandler, System.Delegate.Remove(previous, value) as EventHandler<WindowEventArgs>, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Call this to raise the WindowCreated event.
        /// </summary>
        protected virtual void OnWindowCreated(WindowEventArgs e)
        {
            // Called from RaisePostDataChangedEvent once for each window in createdWindows.
            // Windows loaded from XML never reach it.
            if (windowCreatedEventHandler != null)
                windowCreatedEventHandler(this, e);
        }

        private EventHandler<WindowEventArgs> windowDeletedEventHandler;
        /// <summary>
        /// Raised when a window is deleted.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when a child window is deleted.")]
        public event EventHandler<WindowEventArgs> WindowDeleted
        {
            // Same compare-and-swap add loop as the other events, applied to
            // windowDeletedEventHandler.
            add
            {
                EventHandler<WindowEventArgs> previous, current = windowDeletedEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<WindowEventArgs>>(ref windowDeletedEventHandler, System.Delegate.Combine(previous, value) as EventHandler<WindowEventArgs>, previous);
                }
                while (current != previous);
            }
            // Same compare-and-swap remove loop as the other events, applied to
            // windowDeletedEventHandler.
            remove
            {
                EventHandler<WindowEventArgs> previous, current = windowDeletedEventHandler;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<WindowEventArgs>>(ref windowDeletedEventHandler, System.Delegate.Remove(previous, value) as EventHandler<WindowEventArgs>, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Call this to raise the WindowDeleted event.
        /// </summary>
        protected virtual void OnWindowDeleted(WindowEventArgs e)
        {
            // Called from RaisePostDataChangedEvent once for each window in deletedWindows.
            if (windowDeletedEventHandler != null)
                windowDeletedEventHandler(this, e);
        }

        #endregion

        #region Internal variables

        /// <summary>
        /// Assigned in OnPreRender and used by Render; it is null until OnPreRender has run.
        /// </summary>
        ScriptManager sm;
        /// <summary>
        /// Backing store for the Windows property, created on first access.
        /// </summary>
        WindowCollection windows;

        /// <summary>
        /// Backing fields for the Width and Height overrides, set to 400 by 300 pixels in the
        /// constructor.
        /// </summary>
        Unit width;
        Unit height;

        /// <summary>
        /// Ordered list from WindowCollection.GetOrderedWindows. CreateChildControls and
        /// LoadPostData refresh it, and GetItemsToDelete serializes it.
        /// </summary>
        IList<Window> childWindows;

        #endregion

        #region Client Properties

        /// <summary>
        /// Name of a client function attached to the activeWindowChanged event in
        /// GetScriptDescriptors; an empty value leaves that event without a handler.
        /// </summary>
        private string activeWindowChangedScript;
        /// <summary>
        /// Gets or sets the path to the javascript function which will be executed on client side when the active window changes.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the active window is changed.")]
        [DefaultValue("")]
        public string ActiveWindowChangedScript
        {
            get { return activeWindowChangedScript; }
            set
            {
                activeWindowChangedScript = value;
            }
        }

        /// <summary>
        /// Name of a client function attached to the client load event in GetScriptDescriptors; an
        /// empty value adds no handler.
        /// </summary>
        private string controlLoadedScript;
        /// <summary>
        /// Gets or sets the path to the javascript function which will be executed on client side when the host is created.
        /// </summary>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked when the host finishes loading.")]
        [DefaultValue("")]
        public string ControlLoadedScript
        {
            get { return controlLoadedScript; }
            set
            {
                controlLoadedScript = value;
            }
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Written as the host div's z-index by Render; the constructor sets it to 10000.
        /// </summary>
        int baseZIndex;
        string windowCssClass;
        string windowHeaderCssClass;
        string windowContentCssClass;
        string windowStatusCssClass;
        string windowFooterCssClass;

        /// <summary>
        /// Windows created or deleted by the current post. LoadPostData fills these lists and
        /// RaisePostDataChangedEvent reports them. Because WebForms builds a new control instance
        /// for each request, they start empty every time.
        /// </summary>
        IList<Window> createdWindows;
        IList<Window> deletedWindows;

        #endregion

        #region - Themes -

        /// <summary>
        /// Set only by the Theme setter and kept in a plain field, not in view state.
        /// </summary>
        bool isThemed;

        #endregion
    }
}
