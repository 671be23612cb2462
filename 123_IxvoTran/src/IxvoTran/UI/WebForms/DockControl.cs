/*
 * Hosts a set of DockWindow children as an ASP.NET server control with a client-side script
 * component. The windows live in a DockWindowCollection that is saved in view state and rebuilt as
 * child controls in CreateChildControls. On postback, LoadPostData reads a JSON field sent by the
 * client. It adds or removes windows, applies each window's client-side changes and records what
 * was created or deleted, and RaisePostDataChangedEvent later raises events for those windows. The
 * layout can also be written to and read back from an XmlDocument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

using System.Drawing.Design;

using System.ComponentModel;
using System.ComponentModel.Design;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using System.Web.SessionState;

using System.Xml;

using IxvoTran.Common;
using IxvoTran.Common.WebForms;
using IxvoTran.UI.WebForms.Design;

namespace IxvoTran.UI.WebForms
{
    [Designer(typeof(DockControlDesigner))]
    public class DockControl : WindowHost, IScriptControl, IPostBackDataHandler, IHostControl, IThemable
    {

        /// <summary>
        /// Backing field for Windows, created on first access by the property getter.
        /// </summary>
        private DockWindowCollection m_windows;
        /// <summary>
        /// Snapshot of the windows sorted by ZOrder, refreshed in CreateChildControls and
        /// LoadPostData and read by SerializeWindows when the script descriptor is built.
        /// </summary>
        private IList<DockWindow> currentWindows;
        /// <summary>
        /// Windows added from posted client data in LoadPostData; RaisePostDataChangedEvent raises
        /// WindowCreated for each of them.
        /// </summary>
        private IList<DockWindow> createdWindows;
        /// <summary>
        /// Windows removed by posted client data in LoadPostData; RaisePostDataChangedEvent raises
        /// WindowDeleted for each of them.
        /// </summary>
        private IList<DockWindow> deletedWindows;

        public DockControl()
            : base()
        {

            this.currentWindows = new List<DockWindow>();
            this.createdWindows = new List<DockWindow>();
            this.deletedWindows = new List<DockWindow>();

            // Once a window is created, any window docked against it by server ID is repointed to
            // the new window's ClientID.
            this.WindowCreated += ClientWindowCreated;

        }

        /// <summary>
        /// Compares each window's DockTargetID with the new window's server ID and replaces a match
        /// with its ClientID, so the target can be found by its client-side ID.
        /// </summary>
        void ClientWindowCreated(object sender, WindowEventArgs e)
        {
            foreach (DockWindow win in this.Windows)
                if (win.DockTargetID == e.Window.ID)
                    win.DockTargetID = e.Window.ClientID;
        }

        /// <summary>
        /// View state is a two-slot array: the base control's state, then the window collection's
        /// state; LoadViewState reads the same slots, so the order must stay in step.
        /// </summary>
        protected override object SaveViewState()
        {
            return new object[]
            {
                base.SaveViewState(),
                this.Windows == null ? null : ((IStateManager)Windows).SaveViewState()
            };
        }
        /// <summary>
        /// A null saved state means nothing was stored, so both the base and the collection are
        /// left as they are.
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
        /// Tracking is started on the collection as well, so changes made to the windows after this
        /// point are recorded in view state.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            if (Windows != null)
                ((IStateManager)Windows).TrackViewState();
        }

        #region IScriptControl Members

        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {

            // The descriptor binds the client component type named here to this control's rendered
            // element through its ClientID.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.DockControl", this.ClientID);

            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // Client event handlers are registered only when a script name has been set; an empty
            // value adds no event.
            if (!String.IsNullOrEmpty(ActiveWindowChangedScript))
                descriptor.AddEvent("activeWindowChanged", ActiveWindowChangedScript);

            if (!String.IsNullOrEmpty(ControlLoadedScript))
                descriptor.AddEvent("controlLoaded", ControlLoadedScript);

            descriptor.AddProperty("width", this.Width);
            descriptor.AddProperty("height", this.Height);
            descriptor.AddProperty("windows", serializer.Deserialize<Object>(SerializeWindows()));
            descriptor.AddProperty("enabled", Enabled);
            return new[] { descriptor };
        }

        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            // Each script is an embedded resource in this control's assembly. ScriptManager emits
            // references in list order, so the Common scripts come before the UI scripts that
            // follow them.
            return new List<ScriptReference>
            {
                new ScriptReference("IxvoTran.Common.WebForms.js.Common.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Common.WebForms.js.Collections.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Common.WebForms.js.Drawing.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Common.WebForms.js.Events.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Common.WebForms.js.Launcher.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.Common.WebForms.js.Schedule.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Core.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Animations.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Layout.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Menu.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.DockManager.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Diagramming.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Ribbon.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.OutlookBar.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.Window.js", this.GetType().Assembly.FullName),
                new ScriptReference("IxvoTran.UI.WebForms.js.WindowHost.js", this.GetType().Assembly.FullName)
            };

        }

        #endregion

        #region IPostBackDataHandler Members

        /// <summary>
        /// Reads the posted JSON object with its keys enabled, windowAdds and windows. It returns
        /// true when a window was added, removed or reported changed state, and that result makes
        /// ASP.NET call RaisePostDataChangedEvent later.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool result = false;

            // a control disabled on the server keeps its server-side state
            if (!IsEnabled)
                return false;

            // An empty or missing field leaves the control unchanged and returns false.
            string currentDataValue = postCollection[PostDataFieldName];
            if (!String.IsNullOrEmpty(currentDataValue))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var receivedEvents = serializer.Deserialize<Dictionary<String, Object>>(currentDataValue);

                // The enabled flag sent by the client overwrites the server-side value.
                Enabled = (bool)receivedEvents["enabled"];

                // An entry in windowAdds may carry createWindowArgs, windowDeleteArgs or both, and
                // both are handled in that order.
                ArrayList windowAdds = (ArrayList)receivedEvents["windowAdds"];
                for (int i = 0, count = windowAdds.Count; i < count; i++)
                {
                    var windowAdd = windowAdds[i] as IDictionary<string, object>;
                    if (windowAdd.Keys.Contains("createWindowArgs"))
                    {
                        var window = new DockWindow();
                        window.LoadClientState(windowAdd["createWindowArgs"] as Dictionary<string, object>, serializer);
                        // The server ID is set from the posted id after the client state has been
                        // loaded into the new window.
                        window.ID = (windowAdd["createWindowArgs"] as Dictionary<string, object>)["id"].ToString();
                        // Add gives the new window a ZOrder equal to its index, which places it
                        // last in the ordered list.
                        var inserted = Windows.Add(window);
                        this.createdWindows.Add(window);
                        DataBind();
                        result = true;
                    }
                    if (windowAdd.Keys.Contains("windowDeleteArgs"))
                    {
                        // A deletion id is matched by FindWindow against the child controls; an id
                        // with no match is ignored.
                        var deletedElement = FindWindow((windowAdd["windowDeleteArgs"] as Dictionary<string, object>)["id"].ToString());
                        if (deletedElement != null)
                        {
                            Windows.Remove(deletedElement);
                            this.deletedWindows.Add(deletedElement);
                            DataBind();
                            this.currentWindows = Windows.GetOrderedWindows();
                            result = true;
                        }
                    }
                }
              
                // The snapshot is taken again after all adds and deletes, so the descriptor built
                // later reflects them.
                this.currentWindows = Windows.GetOrderedWindows();

                // Maps a window id to that window's changed client properties; ids that match no
                // child control are skipped.
                var changes = (Dictionary<string, object>)receivedEvents["windows"];

                foreach (string windowID in changes.Keys)
                {
                    DockWindow window = FindWindow((string)windowID);
                    if (window != null)
                    {
                        bool windowChanged = window.LoadClientState((Dictionary<string, object>)changes[windowID], serializer);
                        // Once result is true it stays true; a later unchanged window cannot reset
                        // it.
                        if (!result) result = windowChanged;
                    }
                }


            }
            return result;
        }

        /// <summary>
        /// Returns the first child whose ClientID, host ClientID plus underscore plus ClientID, or
        /// server ID equals the given id. For example, with host Dock1 and window w1, the id
        /// Dock1_w1 matches through the second test. Each child is cast to DockWindow, which holds
        /// because CreateChildControls adds only DockWindows.
        /// </summary>
        private DockWindow FindWindow(string ID)
        {
            foreach (var window in this.Controls)
            {
                var dockWindow = (DockWindow)window;
                if (dockWindow.ClientID != ID)
                {
                    if (this.ClientID + "_" + dockWindow.ClientID != ID)
                    {
                        if (dockWindow.ID != ID)
                        {
                            continue;
                        }
                    }
                }

                return dockWindow; 

            }

            return null;
        }

        /// <summary>
        /// ASP.NET calls this after LoadPostData has returned true. It goes through every window's
        /// ChangedKeys and then raises the created and deleted events recorded during LoadPostData.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            foreach (DockWindow window in this.Windows)
            {
                var changedProperties = window.ChangedKeys;

                foreach (string name in changedProperties)
                {
                    if (name == "Text")
                    {
                        window.RaiseClose
                        (
                            new WindowEventArgs(window)
                        );
                    }
                }
            }

            // Created events are raised before deleted events, each in the order the client posted
            // them.
            foreach (DockWindow win in createdWindows)
                OnWindowCreated(new WindowEventArgs(win));

            foreach (DockWindow win in deletedWindows)
                OnWindowDeleted(new WindowEventArgs(win));
        }

        #endregion

        /// <summary>
        /// Rebuilds the child controls from Windows: it clears the children, then adds each window
        /// with this control as ParentHost. LoadFromXml also calls it after loading a layout.
        /// </summary>
        protected override void CreateChildControls()
        {
            Controls.Clear();

            // The ordered snapshot is refreshed here so that a rebuild without post data still
            // gives SerializeWindows current windows.
            this.currentWindows = Windows.GetOrderedWindows();

            foreach (DockWindow window in Windows)
            {
                window.ParentHost = this;
                Controls.Add(window);
            }
        }
         
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Stylesheet links are added during PreRender so they are in the page header before it
            // renders.
            AddResourceLinks();
        }

        /// <summary>
        /// Adds three stylesheet links from embedded resources to the page head. Each link is added
        /// only if the head has no HtmlLink with the same Href, so several controls on one page
        /// produce a single link per stylesheet. If the page has no server-side head, no links are
        /// added.
        /// </summary>
        private void AddResourceLinks()
        {
            if (this.Page.Header == null)
                return;

            HtmlLink resourceLink = new HtmlLink();

            // Add CSS Styles
            var cssPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.DockManager.DockManager.css");

            if (this.Page.Header.Controls.OfType<HtmlLink>().Where(link => link.Href == cssPath).ToList().Count == 0)
            {
                resourceLink.Href = cssPath;
                resourceLink.Attributes.Add("rel", "stylesheet");
                resourceLink.Attributes.Add("type", "text/css");

                if (this.Page.Header != null)
                    this.Page.Header.Controls.Add(resourceLink);
            }

            resourceLink = new HtmlLink();

            cssPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.Ribbon.Ribbon.css");

            if (this.Page.Header.Controls.OfType<HtmlLink>().Where(link => link.Href == cssPath).ToList().Count == 0)
            {
                resourceLink.Href = cssPath;
                resourceLink.Attributes.Add("rel", "stylesheet");
                resourceLink.Attributes.Add("type", "text/css");

                if (this.Page.Header != null)
                    this.Page.Header.Controls.Add(resourceLink);
            }

            resourceLink = new HtmlLink();

            cssPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.OutlookBar.OutlookBar.css");

            if (this.Page.Header.Controls.OfType<HtmlLink>().Where(link => link.Href == cssPath).ToList().Count == 0)
            {
                resourceLink.Href = cssPath;
                resourceLink.Attributes.Add("rel", "stylesheet");
                resourceLink.Attributes.Add("type", "text/css");

                if (this.Page.Header != null)
                    this.Page.Header.Controls.Add(resourceLink);
            }
        }

        private string SerializeWindows()
        {
            var content = new StringBuilder("{");

            foreach (var window in this.currentWindows)
            {
                content.AppendFormat("'{0}':", window.ClientID);
                content.Append(",");

            }

            // Length exceeds one only when at least one window was appended, so an empty window
            // list gives {}.
            if (content.Length > 1)
                content.Remove(content.Length - 1, 1);

            content.Append("}");



            return content.ToString();
        }

        // The name of the element that holds the saved layout.
        const string PersistElementName = "DockControl";

        /// <summary>
        /// Writes a DockControl element carrying the latest format version. The element goes under
        /// the existing document element, or becomes the root if there is none. Below it, a Windows
        /// element holds one win element per window in collection order, and the control's
        /// properties are saved after that.
        /// </summary>
        public override void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            int persistVersion = XmlPersistContext.LatestFormat;

            XmlElement element = document.CreateElement(PersistElementName);
            element.SetAttribute("version", persistVersion.ToString());

            if (document.DocumentElement != null)
                document.DocumentElement.AppendChild(element);
            else
                document.AppendChild(element);

            // The context carries the format version and the includeUnalteredProperties choice to
            // each window's SaveToXml.
            XmlPersistContext context = new XmlPersistContext(this, document, persistVersion);
            context.IncludeUnalteredProperties = includeUnalteredProperties;

            XmlElement ws = context.AddChildElement("Windows", element, "");
            foreach (DockWindow win in Windows)
            {
                XmlElement wn = document.CreateElement("win");
                ws.AppendChild(wn);
                win.SaveToXml(wn, context);
            }

            SaveProperties("IxvoTran.UI.Layout.LayoutManager", element, context);
        }
        /// <summary>
        /// Finds the DockControl element either as the document root or as a direct child of the
        /// root. It then loads the properties if asked and rebuilds the windows from the win
        /// elements.
        /// </summary>
        public override void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {

            XmlElement root;
            if (document.DocumentElement.Name == PersistElementName)
                root = document[PersistElementName];
            else
                root = document.DocumentElement[PersistElementName];

            // int.Parse throws if the version attribute is missing or not a number.
            int persistVersion = int.Parse(root.GetAttribute("version"));

            XmlPersistContext context = new XmlPersistContext(this, document, persistVersion);

            // On any failure the collection is cleared so no partly loaded layout remains, and the
            // exception is thrown again. OnEndLoad runs in every case, paired with OnBeginLoad.
            try
            {
                OnBeginLoad(EventArgs.Empty);
                // Existing windows are discarded before loading, so the XML replaces the layout
                // rather than merging into it.
                Windows.Clear();

                if (loadProperties)
                    LoadProperties("IxvoTran.UI.Layout.LayoutManager", root, context);

                foreach (XmlElement node in root.SelectNodes("Windows/win"))
                {
                    DockWindow window = new DockWindow();
                    Window win = window.LoadFromXml(node, context);
                    // Add sets ZOrder from the position, so the win element order becomes the Z
                    // order.
                    int i = Windows.Add(window);
                }

                // Child controls are rebuilt so the new windows are part of the control tree
                // straight away.
                CreateChildControls();
            }
            catch (Exception x)
            {
                Windows.Clear();
                throw x;
            }
            finally
            {
                OnEndLoad(EventArgs.Empty);
            }
        }

        #region IHostControl Members

        bool IHostControl.HasChildren
        {
            get
            {
                // True once at least one window is in the collection; an empty collection reports
                // no children.
                return Windows.Count > 0;
            }
        }
        #endregion

        #region Properties

        [Editor(" IxvoTran.UI.WebForms.Design.DockControlWindowsEditor", typeof(UITypeEditor))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("The collection of DockWindows for this control.")]
        public DockWindowCollection Windows
        {
            get
            {
                if (m_windows == null)
                    m_windows = new DockWindowCollection();

                return m_windows;
            }
        }

        /// <summary>
        /// Reports true only when the collection holds at least one window.
        /// </summary>
        private bool ShouldWindowsSerialize()
        {
            return Windows.Count > 0;
        }
        #endregion

        #region IThemable Members

        /// <summary>
        /// Gets or sets strategy for resolving client-side script dependencies.
        /// </summary>
        public ClientScriptMode ClientScriptMode
        {
            // Reads and writes the mode held by ClientManager; this control keeps no copy of it.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }
        #endregion
    }

    /// <summary>
    /// View-state-backed list of DockWindow items. Add assigns each window a ZOrder, which
    /// GetOrderedWindows later sorts by.
    /// </summary>
    public sealed class DockWindowCollection : StateCollection<DockWindow>
    {
        private List<System.Web.UI.Pair> deletedItems;

        public DockWindowCollection()
        {
            deletedItems = new List<System.Web.UI.Pair>();
        }

        /// <summary>
        /// Supplies a blank DockWindow for each slot when the collection is restored from view
        /// state.
        /// </summary>
        protected override object CreateKnownType(int index)
        {
            return new DockWindow();
        }

        /// <summary>
        /// Returns the first window whose server ID equals id, or null if none matches.
        /// </summary>
        public DockWindow this[string id]
        {
            get
            {
                foreach (DockWindow tab in this)
                {
                    if (tab.ID == id)
                        return tab;
                }
                return null;
            }
        }
        /// <summary>
        /// The item is added through the non-generic IList path, and its ZOrder is set to the
        /// returned index. For example, adding to a collection of two gives index 2 and ZOrder 2.
        /// </summary>
        public override int Add(DockWindow item)
        {
            int index = ((IList)this).Add(item);
            item.ZOrder = index;

            return index;
        }

        /// <summary>
        /// Copies the windows into a new list and sorts it by ZOrder. OrderBy is stable, so windows
        /// with equal ZOrder keep their collection order.
        /// </summary>
        internal IList<DockWindow> GetOrderedWindows()
        {
            var orderedWindows = new List<DockWindow>();
            foreach (DockWindow window in this)
            {
                orderedWindows.Add(window);
            }
            return orderedWindows.OrderBy(x => x.ZOrder).ToList();

        }

        /// <summary>
        /// Matches on server ID only, not ClientID; the first match ends the search.
        /// </summary>
        public bool ContainsID(string id)
        {
            foreach (DockWindow win in this)
            {
                if (win.ID == id)
                    return true;
            }

            return false;
        }
    }
}
