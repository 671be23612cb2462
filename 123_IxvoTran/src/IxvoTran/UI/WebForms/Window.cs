/*
 * Server control for a floating window on an ASP.NET AJAX page. It renders the window as an
 * absolutely positioned table with header, content, status and footer rows, and it passes its
 * settings to the client-side Window script through a ScriptControlDescriptor. In PreRender it
 * requires a ScriptManager and registers itself, and a standalone window also registers a hidden
 * field named by StateFieldName. On postback, LoadPostData parses that field as JSON, and
 * LoadClientState copies the client's title, bounds, flags and handler names back onto the
 * properties and keeps the posted command list. RaisePostDataChangedEvent then turns each "close"
 * command into the server Close event. The same properties also travel through fixed view state
 * keys and through XML written by SaveToXml and read by LoadFromXml, and ParentHost, when set,
 * supplies the theme, CSS class fallbacks and the client host id.
 */
namespace IxvoTran.UI.WebForms
{
    using System;
    using System.Collections;
    using System.Security.Permissions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing;
    using System.Web.UI.Design;
    using System.Xml;
    using IxvoTran.UI.WebForms.Design;
    using System.Collections.Specialized;
    using IxvoTran.Common.WebForms;
    using System.Web.Script.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using App.About;

    /// <summary>
    /// Represents a floating or modal window control for ASP.NET
    /// </summary>
	[Designer(typeof(WindowDesigner))]
    [PersistChildren(true)]
    [ParseChildren(true)]
    [ToolboxData("<{0}:Window runat=\"server\"></{0}:Window>")]
    [ToolboxItem(true)]
    public class Window : WindowBase, IScriptControl, IItemStateManager, IStateManager, IPostBackDataHandler, IThemable
    {
        #region fields

        /// <summary>
        /// Set in OnPreRender from ScriptManager.GetCurrent and used by Render to register
        /// descriptors, so outside the designer Render relies on OnPreRender having run first.
        /// </summary>
        private ScriptManager sm;

        /// <summary>
        /// Alias for the control's own ViewState bag, taken in the constructor; the explicit
        /// IStateManager members below read and write the window properties through it under fixed
        /// string keys.
        /// </summary>
        private StateBag viewState;

        #endregion

        #region interfaces

        #region IScriptControl

        /// <summary>
        /// Builds the single descriptor that the client Window component is created from. Each
        /// non-empty handler name is added twice: as an event binding, and as a clientXxx property,
        /// which is the key LoadClientState reads back on postback. Empty handler properties are
        /// left out of the descriptor entirely.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor =
                new ScriptControlDescriptor("IxvoTran.UI.WebForms.Window", this.ClientID);

            // This serializer, with RectangleFConverter registered, is used only to turn
            // RectangleF values into plain dictionaries for the bounds and minimum size below.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.RegisterConverters(new JavaScriptConverter[] { new RectangleFConverter() });

            if (!String.IsNullOrEmpty(DragStartScript))
            {
                descriptor.AddEvent("onDragStart", DragStartScript);
                descriptor.AddProperty("clientDragStart", DragStartScript);
            }

            if (!String.IsNullOrEmpty(DragScript))
            {
                descriptor.AddEvent("onDrag", DragScript);
                descriptor.AddProperty("clientDrag", DragScript);
            }

            if (!String.IsNullOrEmpty(DragEndScript))
            {
                descriptor.AddEvent("onDragEnd", DragEndScript);
                descriptor.AddProperty("clientDragEnd", DragEndScript);
            }

            if (!String.IsNullOrEmpty(ResizeStartScript))
            {
                descriptor.AddEvent("onResizeStart", ResizeStartScript);
                descriptor.AddProperty("clientResizeStart", ResizeStartScript);
            }

            if (!String.IsNullOrEmpty(ResizeScript))
            {
                descriptor.AddEvent("onResize", ResizeScript);
                descriptor.AddProperty("clientResize", ResizeScript);
            }

            if (!String.IsNullOrEmpty(ResizeEndScript))
            {
                descriptor.AddEvent("onResizeEnd", ResizeEndScript);
                descriptor.AddProperty("clientResizeEnd", ResizeEndScript);
            }

            if (!String.IsNullOrEmpty(ClosingScript))
            {
                descriptor.AddEvent("onClosing", ClosingScript);
                descriptor.AddProperty("clientClosing", ClosingScript);
            }

            if (!String.IsNullOrEmpty(CloseScript))
            {
                // The close handler is bound to the client event named "close", while every other
                // handler here uses an onXxx event name.
                descriptor.AddEvent("close", CloseScript);
                descriptor.AddProperty("clientClose", CloseScript);
            }

            if (!String.IsNullOrEmpty(OpeningScript))
            {
                descriptor.AddEvent("onOpening", OpeningScript);
                descriptor.AddProperty("clientOpening", OpeningScript);
            }

            if (!String.IsNullOrEmpty(OpenScript))
            {
                descriptor.AddEvent("onOpen", OpenScript);
                descriptor.AddProperty("clientOpen", OpenScript);
            }

            if (!String.IsNullOrEmpty(StateChangingScript))
            {
                descriptor.AddEvent("onStateChanging", StateChangingScript);
                descriptor.AddProperty("clientStateChanging", StateChangingScript);
            }

            if (!String.IsNullOrEmpty(StateChangedScript))
            {
                descriptor.AddEvent("onStateChanged", StateChangedScript);
                descriptor.AddProperty("clientStateChanged", StateChangedScript);
            }

            if (!String.IsNullOrEmpty(FrameLoadedScript))
            {
                descriptor.AddEvent("onFrameLoaded", FrameLoadedScript);
                descriptor.AddProperty("clientFrameLoaded", FrameLoadedScript);
            }

            if (!String.IsNullOrEmpty(ControlLoadedScript))
            {
                descriptor.AddEvent("onControlLoaded", ControlLoadedScript);
                descriptor.AddProperty("clientControlLoaded", ControlLoadedScript);
            }

            if (!String.IsNullOrEmpty(HeaderClickScript))
            {
                descriptor.AddEvent("onHeaderClick", HeaderClickScript);
                descriptor.AddProperty("clientHeaderClick", HeaderClickScript);
            }

            // With a host, the client attaches to the host's element; without one it uses the
            // page's server form, so a standalone window needs Page.Form to be non-null at this
            // point.
            if (ParentHost != null)
            {
                descriptor.AddProperty("hostId", ParentHost.ClientID);
            }
            else
            {
                descriptor.AddProperty("hostId", this.Page.Form.ClientID);
            }

            descriptor.AddProperty("title", Title);
            descriptor.AddProperty("enabledInteractions", EnabledInteractions);
            // ResolveClientUrl turns an app-relative value such as "~/Pages/Help.aspx" into a URL
            // relative to the current request, so the client never receives the "~" form.
            descriptor.AddProperty("navigateUrl", this.ResolveClientUrl(NavigateUrl));
            // Only the number is sent, so the default 30px header reaches the client as 30,
            // whatever UnitType the Unit holds.
            descriptor.AddProperty("headerHeight", HeaderHeight.Value);
            descriptor.AddProperty("windowState", this.WindowState);
            descriptor.AddProperty("visibility", this.Visibility);
            // Serializing and then deserializing to object yields a dictionary in the shape
            // RectangleFConverter produces, which the descriptor then emits as a JSON object.
            descriptor.AddProperty("bounds", serializer.Deserialize<object>(serializer.Serialize(this.Bounds)));
            // The minimum size is packed into a rectangle at the origin: a MinWidth of 150px and a
            // MinHeight of 80px become RectangleF(0, 0, 150, 80). LoadClientState reads the
            // client's "minSize" back in the same shape and keeps only its width and height.
            descriptor.AddProperty("minSize", serializer.Deserialize<object>(serializer.Serialize(new RectangleF(0, 0, (float)this.MinWidth.Value, (float)this.MinHeight.Value))));
            descriptor.AddProperty("autoSize", this.AutoSize);
            // The key "isThemed" carries Pinned, and "enabled" two lines down carries ShowIcon.
            // LoadClientState and the view state methods use the same key-to-property pairs, so
            // renaming a key on one side alone would break the round trip.
            descriptor.AddProperty("isThemed", this.Pinned);
            descriptor.AddProperty("windowStyle", this.WindowStyle);
            descriptor.AddProperty("enabled", this.ShowIcon);
            descriptor.AddProperty("useFrameTitle", this.UseFrameTitle);
            descriptor.AddProperty("statusText", this.StatusText);

            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Returns nine embedded scripts, each looked up by resource name in the assembly that
        /// defines the runtime type of this control, so a subclass compiled into another assembly
        /// would have to embed them too.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return new List<ScriptReference>
            {
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Window.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                "IxvoTran.UI.WebForms.WindowAnimation.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.WindowMover.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.ScriptUtils.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Draggable.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.Resizable.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.EventDispatcher.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.DragManager.js",
                    this.GetType().
                    Assembly.FullName),
                new ScriptReference(
                    "IxvoTran.UI.WebForms.ModalWindowManager.js",
                    this.GetType().
                    Assembly.FullName),
            };
        }

        #endregion

        #region IStateManager

        bool IStateManager.IsTrackingViewState
        {
            // Tracking is delegated to the bag itself, so the framework's tracking calls on this
            // control and on its bag stay in step.
            get { return ((IStateManager)viewState).IsTrackingViewState; }
        }

        /// <summary>
        /// Loads the saved bag first, then copies each known key onto its property. A key that is
        /// absent or null leaves the property at its constructor default or its markup value. Each
        /// value is cast to the type SaveViewState stored under that key, so a bag holding a
        /// different type under a key throws InvalidCastException.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                ((IStateManager)viewState).LoadViewState(savedState);
            }

            object tmp = viewState["id"];

            if (tmp != null)
                this.ID = tmp.ToString();

            tmp = viewState["title"];
            if (tmp != null)
                Title = tmp.ToString();

            tmp = viewState["headerHeight"];
            if (tmp != null)
                this.HeaderHeight = (Unit)tmp;

            tmp = viewState["enabledInteractions"];
            if (tmp != null)
                this.EnabledInteractions = (EnabledInteraction)tmp;

            tmp = viewState["windowState"];
            if (tmp != null)
                this.WindowState = (WindowState)tmp;

            tmp = viewState["visibility"];
            if (tmp != null)
                this.Visibility = (Visibility)tmp;

            tmp = viewState["enabled"];
            if (tmp != null)
                this.ShowIcon = (bool)tmp;

            tmp = viewState["iconUrl"];
            if (tmp != null)
                this.IconUrl = (string)tmp;

            tmp = viewState["isThemed"];
            if (tmp != null)
                this.Pinned = (bool)tmp;

            tmp = viewState["autoSize"];
            if (tmp != null)
                this.AutoSize = (bool)tmp;

            tmp = viewState["minWidth"];
            if (tmp != null)
                this.MinWidth = (Unit)tmp;

            tmp = viewState["minHeight"];
            if (tmp != null)
                this.MinHeight = (Unit)tmp;

            tmp = viewState["navigateUrl"];
            if (tmp != null)
                this.NavigateUrl = (string)tmp;

            tmp = viewState["useFrameTitle"];
            if (tmp != null)
                this.UseFrameTitle = (bool)tmp;

            // The saved rectangle goes straight into the cached bounds, not through the
            // Left/Top/Width/Height setters, so UpdateBounds does not run and those four
            // properties keep whatever values they already had.
            tmp = viewState["bounds"];
            if (tmp != null)
                this.initialBounds = (RectangleF)tmp;

            // Goes through the Theme setter, which also recomputes IsThemed.
            tmp = viewState["theme"];
            if (tmp != null)
                this.Theme = (ThemeType)tmp;

            tmp = viewState["statusText"];
            if (tmp != null)
                this.StatusText = tmp.ToString();

            tmp = viewState["headerClass"];
            if (tmp != null)
                this.HeaderCssClass = tmp.ToString();

            tmp = viewState["contentClass"];
            if (tmp != null)
                this.ContentCssClass = tmp.ToString();

            tmp = viewState["statusClass"];
            if (tmp != null)
                this.StatusCssClass = tmp.ToString();

            tmp = viewState["footerClass"];
            if (tmp != null)
                this.FooterCssClass = tmp.ToString();

        }

        object IStateManager.SaveViewState()
        {
            // Every property is copied into the bag just before the bag is serialized, so what
            // gets saved reflects the properties' final values for this request rather than any
            // earlier assignment.
            viewState["id"] = this.ID;
            viewState["title"] = Title;
            viewState["headerHeight"] = HeaderHeight;
            viewState["enabledInteractions"] = EnabledInteractions;
            viewState["windowState"] = this.WindowState;
            viewState["visibility"] = this.Visibility;
            viewState["enabled"] = ShowIcon;
            viewState["iconUrl"] = IconUrl;
            viewState["theme"] = Theme;
            viewState["isThemed"] = Pinned;
            viewState["navigateUrl"] = NavigateUrl;
            viewState["autoSize"] = AutoSize;
            // These four entries are stored alongside "bounds", but LoadViewState restores
            // position and size only from "bounds".
            viewState["top"] = this.Top;
            viewState["left"] = this.Left;
            viewState["width"] = this.Width;
            viewState["height"] = this.Height;
            viewState["bounds"] = this.Bounds;
            viewState["minWidth"] = this.MinWidth;
            viewState["minHeight"] = this.MinHeight;
            viewState["useFrameTitle"] = this.UseFrameTitle;
            viewState["statusText"] = this.StatusText;
            viewState["headerClass"] = this.HeaderCssClass;
            viewState["contentClass"] = this.ContentCssClass;
            viewState["statusClass"] = this.StatusCssClass;
            viewState["footerClass"] = this.FooterCssClass;

            // Assignments made while the bag is tracking mark those items dirty, and StateBag
            // persists its dirty items.
            return ((IStateManager)viewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            ((IStateManager)viewState).TrackViewState();
        }

        #endregion

        #region IItemStateManager

        void IItemStateManager.SetDirty()
        {
            // Marks every item in the bag dirty, so the next SaveViewState persists all of them,
            // even items set before tracking began.
            viewState.SetDirty(true);
        }

        #endregion

        #region IPostBackDataHandler

        /// <summary>
        /// Mandatory method of the IPostBackDataHandler interface.
        /// </summary>
        /// <param name="postDataKey">Identifier of the control.</param>
        /// <param name="postCollection">Current post data.</param>
        /// <returns>A Boolean indicating whether data has changed.</returns>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool result = false;
            // The lookup key is StateFieldName, not postDataKey, because the hidden field
            // registered in OnPreRender has that name. RegisterRequiresPostBack is what gets this
            // method called at all for a standalone window.
            string data = postCollection[StateFieldName];

            // A missing or empty field means the client sent no state, and this is reported to the
            // framework as no change.
            if (!String.IsNullOrEmpty(data))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                // Malformed JSON makes Deserialize throw ArgumentException, and the exception
                // leaves this method uncaught.
                Dictionary<string, object> deserializedData =
                    serializer.Deserialize<Dictionary<string, object>>(data);

                // Returns what LoadClientState returns: true only when the client posted at least
                // one command, which makes the framework call RaisePostDataChangedEvent later in
                // the same request.
                return LoadClientState(deserializedData, serializer);
            }

            return result;
        }

        /// <summary>
        /// Mandatory method of the IPostBackDataHandler interface.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            // Commands are handled in posted order. Only "close" is acted on, and any other entry
            // is skipped. Each "close" entry raises Close once, so a posted ["close", "close"]
            // raises it twice.
            foreach (string command in ChangedKeys)
            {
                if (command == "close")
                {
                    OnClose(new WindowEventArgs(this));
                }
            }
        }

        #endregion

        #endregion

        #region CreatingDestroying

        /// <summary>
        /// Creates a new Window instance.
        /// </summary>
        public Window()
        {
            // The alias is taken here so that the IStateManager members use the same bag the
            // framework tracks for this control.
            this.viewState = this.ViewState;
            this._Theme = ThemeType.Inherit;

            // The fields are assigned directly rather than through the setters, and UpdateBounds
            // at the end builds the initial rectangle once: (0, 0, 200, 200) with these defaults.
            this.width = new Unit(200, UnitType.Pixel);
            this.height = new Unit(200, UnitType.Pixel);

            this.top = new Unit(0, UnitType.Pixel);
            this.left = new Unit(0, UnitType.Pixel);

            this.minWidth = new Unit(0, UnitType.Pixel);
            this.minHeight = new Unit(0, UnitType.Pixel);

            this.headerHeight = new Unit(30, UnitType.Pixel);

            // These defaults match the DefaultValue attributes on the properties and the values
            // SaveToXml treats as unchanged, so changing a default means changing it in all three
            // places.
            this._EnabledInteraction = EnabledInteraction.All;
            this.windowState = IxvoTran.UI.WebForms.WindowState.Normal;
            this.visibility = IxvoTran.UI.WebForms.Visibility.Visible;

            this.pinned = false;
            this.aSize = false;
            this._WindowStyle = IxvoTran.UI.WebForms.WindowStyle.All;
            this._ShowIcon = true;
            this.iconUrl = String.Empty;
            this.useFrameTitle = true;
            this._Title = String.Empty;
            // ZIndex starts at int.MaxValue until LoadClientState replaces it with the posted
            // "baseZIndex".
            this.maximumZIndex = int.MaxValue;

            this.statusText = String.Empty;
            this.headerClass = String.Empty;
            this.contentClass = String.Empty;
            this.statusClass = String.Empty;
            this.footerClass = String.Empty;

            this.UpdateBounds();

            // Starts as an empty list so that RaisePostDataChangedEvent and ChangedKeys have a
            // list to walk even when no client state was posted.
            this.commands = new ArrayList();
        }

        #endregion

        #region Render

        /// <summary>
        /// Called by the ASP.NET page framework to notify server controls that use
        /// composition-based implementation to create any child controls they
        /// contain in preparation for
        /// posting back or rendering.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Client scripts are added and the ScriptManager is checked before base.OnPreRender,
            // which is called last.
            new ClientManager().AddScriptsToPage(this.Page);

            sm = ScriptManager.GetCurrent(this.Page);

            if (sm == null)
            {
                throw new HttpException("A ScriptManager control must exist on the current page.");
            }

            // Registering in PreRender is what allows Render to call RegisterScriptDescriptors
            // later, because ScriptManager rejects descriptors from a control it was not told
            // about.
            sm.RegisterScriptControl<Window>(this);

            this.RegisterStylesheet();

            // Only a window without a host owns a hidden state field and asks for LoadPostData.
            // The internal LoadClientState accepts an already parsed dictionary, so a hosted
            // window's client state can be fed to it directly.
            if (ParentHost == null)
            {
                // Registered with an empty value. Its name is StateFieldName, so whatever the
                // browser posts back under that name is what LoadPostData parses.
                this.Page.ClientScript.RegisterHiddenField(StateFieldName, "");

                // Makes the framework call LoadPostData on every postback, even though no posted
                // key equals this control's UniqueID.
                this.Page.RegisterRequiresPostBack(this);
            }

            base.OnPreRender(e);
        }

        /// <summary>
        /// Adds a single link to the window stylesheet in the page head, however many windows the
        /// page holds.
        /// </summary>
        private void RegisterStylesheet()
        {
            // URL of the embedded stylesheet; the string comparison below uses it to find a link
            // that another window has already added.
            string styleSheet = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.Window.css");

            // Without a server-side head (runat="server") there is nowhere to add the link, so the
            // stylesheet is left out without any error.
            if (this.Page.Header == null)
            {
                return;
            }

            var styles = this.Page.Header.Controls.OfType<HtmlLink>().Where(h => h.Href == styleSheet);

            // An empty result means this is the first window on the page to add the stylesheet.
            if (styles.ToList().Count == 0)
            {
                HtmlLink link = new HtmlLink();
                link.Href = styleSheet;
                link.Attributes.Add("type", "text/css");
                link.Attributes.Add("rel", "stylesheet");

                this.Page.Header.Controls.Add(link);
            }
        }

        /// <summary>
        /// Renders the control to the specified HTML writer.
        /// </summary>
        /// <param name="writer">The System.Web.UI.HtmlTextWriter object that receives the control content.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer a hosted window renders nothing and leaves its display to the host,
            // while a standalone window renders normally.
            if (this.DesignMode)
            {
                if (ParentHost != null)
                {
                    return;
                }
            }

            // The class list is built as the base class, the theme name, an optional custom class,
            // then state markers. For example, Theme Inherit with no host, CssClass "dlg", and a
            // window that is Hidden and Maximized give "ixvoTranWindow Reflection dlg
            // ixvoTranWindowHidden ixvoTranWindowMaximized".
            string cssClass = "ixvoTranWindow " + GetThemeName();

            // The window's own CssClass takes precedence, and the host's WindowCssClass is used
            // only when CssClass is empty. The header, content, status and footer rows follow the
            // same rule with their own class properties.
            if (!String.IsNullOrEmpty(this.CssClass))
            {
                cssClass = cssClass + " " + this.CssClass;
            }
            else if (ParentHost != null)
            {
                if (!String.IsNullOrEmpty(ParentHost.WindowCssClass))
                {
                    cssClass = cssClass + " " + ParentHost.WindowCssClass;
                }
            }

            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            writer.AddStyleAttribute("margin", "0px 0px 0px 0px");
            // The z-index is a fixed inline value; the ZIndex property is not consulted when
            // rendering.
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "999999999");

            // Unit.ToString gives strings such as "200px" or "50%", so non-pixel units reach the
            // inline style unchanged, while Bounds keeps only the numbers.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Left, Left.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Top, Top.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());

            if (this.Visibility == IxvoTran.UI.WebForms.Visibility.Hidden)
            {
                cssClass += " ixvoTranWindowHidden";
            }

            // Normal adds no class; only Minimized and Maximized get a marker class.
            switch (this.WindowState)
            {
                case IxvoTran.UI.WebForms.WindowState.Minimized:
                    cssClass += " ixvoTranWindowMinimized";
                    break;

                case IxvoTran.UI.WebForms.WindowState.Maximized:
                    cssClass += " ixvoTranWindowMaximized";
                    break;
            }

            // Attributes queued on the writer land on the next tag it opens, so nothing may be
            // written between here and base.Render.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

            base.Render(writer);

            // Descriptors are registered after the markup is written, and only outside the
            // designer, where OnPreRender has set sm.
            if (!this.DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
            }
        }

        /// <summary>
        /// Renders the inner content of the control to the specified HTML writer.
        /// </summary>
        /// <param name="output">The System.Web.UI.HtmlTextWriter object that receives the control content.</param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // The outer table holds four rows in a fixed order: header, content, status and
            // footer. Each row has a narrow left cell, a middle cell and a narrow right cell.
            string cssClass = "ixvoTranWindowTopContent";

            output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
            #region workaround
            // Zero padding, spacing and border are set as HTML attributes so that the browser's
            // default table gaps do not appear between the rows.
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            #endregion

            output.RenderBeginTag(HtmlTextWriterTag.Table);

            this.RenderHeader(output);

            RenderContent(output);

            RenderStatus(output);

            RenderFooter(output);

            output.RenderEndTag();
        }

        /// <summary>
        /// Renders the header row: an empty left corner cell; a middle cell holding an empty inner
        /// div and a nested one-row table of icon, title and buttons; and an empty right corner
        /// cell. The nested tags close in reverse order near the end of the method, so any added
        /// tag must be closed in the matching place.
        /// </summary>
        internal virtual void RenderHeader(HtmlTextWriter output)
        {
            // Uses Value and always appends "px", so the default header gives "30px"; the Unit's
            // type is not consulted.
            output.AddStyleAttribute("height", HeaderHeight.Value.ToString() + "px");

            string cssClass = "ixvoTranWindowHeader";

            if (!String.IsNullOrEmpty(HeaderCssClass))
            {
                cssClass = cssClass + " " + HeaderCssClass;
            }
            else if (ParentHost != null)
            {
                if (!String.IsNullOrEmpty(ParentHost.WindowHeaderCssClass))
                {
                    cssClass = cssClass + " " + ParentHost.WindowHeaderCssClass;
                }
            }

            output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderTl");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeader");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderInner");
            output.RenderBeginTag(HtmlTextWriterTag.Div);

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeader");
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            output.RenderBeginTag(HtmlTextWriterTag.Table);

            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderTitle");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderIcon");

            // A custom icon is used as a whole image at offset 0. When the resolved URL is empty,
            // the theme's sprite is used instead, shifted 167 pixels to the left.
            string iconUrl = this.ResolveClientUrl(IconUrl);

            int width = 0;

            if (String.IsNullOrEmpty(iconUrl))
            {
                // The resource name follows GetThemeName, so a window showing the Reflection theme
                // loads "IxvoTran.UI.ixvoTranWindowReflection.png"; each theme therefore needs its
                // own embedded sprite.
                iconUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), String.Format("IxvoTran.UI.ixvoTranWindow{0}.png", this.GetThemeName()));
                width = 167;
            }

            output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, iconUrl);
            // Gives "-167px 0px" for the sprite and "-0px 0px" for a custom icon. The icon anchor
            // is written whatever ShowIcon holds; that flag reaches the client only as the
            // descriptor's "enabled" property.
            output.AddStyleAttribute("background-position", String.Format("-{0}px 0px", width));
            output.RenderBeginTag(HtmlTextWriterTag.A);
            output.RenderEndTag();

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "title");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderText");

            output.RenderBeginTag(HtmlTextWriterTag.Span);
            // The title is HTML-encoded, so any markup in Title is displayed as text.
            output.Write(HttpUtility.HtmlEncode(Title));
            output.RenderEndTag();

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderButtons");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderButtons");

            output.RenderBeginTag(HtmlTextWriterTag.Ul);

            // Each button is rendered only when all bits of its flag are set in
            // EnabledInteractions, in the fixed order pin, refresh, minimize, maximize, close;
            // Minimize | Close yields two list items. The anchors carry only a class and an href
            // of "#", so their behavior comes from the client script.
            if ((EnabledInteractions & EnabledInteraction.Pin) == EnabledInteraction.Pin)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Li);

                output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowPinButton");
                output.AddAttribute(HtmlTextWriterAttribute.Href, "#");

                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.RenderEndTag();

                output.RenderEndTag();
            }

            if ((EnabledInteractions & EnabledInteraction.Refresh) == EnabledInteraction.Refresh)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Li);

                output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowRefreshButton");
                output.AddAttribute(HtmlTextWriterAttribute.Href, "#");

                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.RenderEndTag();

                output.RenderEndTag();
            }

            if ((EnabledInteractions & EnabledInteraction.Minimize) == EnabledInteraction.Minimize)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Li);

                output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowMinimizeButton");
                output.AddAttribute(HtmlTextWriterAttribute.Href, "#");

                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.RenderEndTag();

                output.RenderEndTag();
            }

            if ((EnabledInteractions & EnabledInteraction.Maximize) == EnabledInteraction.Maximize)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Li);

                output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowMaximizeButton");
                output.AddAttribute(HtmlTextWriterAttribute.Href, "#");

                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.RenderEndTag();

                output.RenderEndTag();
            }

            if ((EnabledInteractions & EnabledInteraction.Close) == EnabledInteraction.Close)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Li);

                // The close anchor is identified by the plain class "close".
                output.AddAttribute(HtmlTextWriterAttribute.Class, "close");
                output.AddAttribute(HtmlTextWriterAttribute.Href, "#");

                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.RenderEndTag();

                output.RenderEndTag();
            }

            // These five calls close, in order, the list, the buttons cell, the inner row, the
            // nested table and the middle header cell.
            output.RenderEndTag();

            output.RenderEndTag();

            output.RenderEndTag();

            output.RenderEndTag();
            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowHeaderTr");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.RenderEndTag();
        }

        /// <summary>
        /// Renders the content of the dialog.
        /// </summary>
        /// <param name="output">The System.Web.UI.HtmlTextWriter object that receives the control content.</param>
        protected override void RenderContent(HtmlTextWriter output)
        {
            // A NavigateUrl adds the iframe marker class to the content row, so CSS can style a
            // window that hosts a frame differently.
            string cssClass = "ixvoTranWindowTopContent";

            if (!String.IsNullOrEmpty(NavigateUrl))
            {
                cssClass += " ixvoTranWindowContentIframe";
            }

            if (!String.IsNullOrEmpty(ContentCssClass))
            {
                cssClass = cssClass + " " + ContentCssClass;
            }
            else if (ParentHost != null)
            {
                if (!String.IsNullOrEmpty(ParentHost.WindowContentCssClass))
                {
                    cssClass = cssClass + " " + ParentHost.WindowContentCssClass;
                }
            }

            output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

            // main table row
            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowContentTl");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            // dialog content cell
            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowTopContent");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            // The middle cell receives whatever WindowBase renders as the window's content.
            base.RenderContent(output);

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowContentTr");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.RenderEndTag();
        }

        /// <summary>
        /// The status row is always rendered, even when StatusText is empty, and its text is
        /// HTML-encoded.
        /// </summary>
        private void RenderStatus(HtmlTextWriter output)
        {
            string cssClass = "ixvoTranWindowStatus";

            if (!String.IsNullOrEmpty(StatusCssClass))
            {
                cssClass = cssClass + " " + StatusCssClass;
            }
            else if (ParentHost != null)
            {
                if (!String.IsNullOrEmpty(ParentHost.WindowStatusCssClass))
                {
                    cssClass = cssClass + " " + ParentHost.WindowStatusCssClass;
                }
            }

            output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowContentTl");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowStatus");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowStatusText");

            output.RenderBeginTag(HtmlTextWriterTag.Span);
            output.Write(HttpUtility.HtmlEncode(StatusText));

            output.RenderEndTag();

            output.RenderEndTag();


            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowContentTr");


            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.RenderEndTag();
        }

        /// <summary>
        /// The footer row's three cells are empty; the row is there only to carry its classes.
        /// </summary>
        private void RenderFooter(HtmlTextWriter output)
        {
            string cssClass = "ixvoTranWindowFooter";

            if (!String.IsNullOrEmpty(FooterCssClass))
            {
                cssClass = cssClass + " " + FooterCssClass;
            }
            else if (ParentHost != null)
            {
                if (!String.IsNullOrEmpty(ParentHost.WindowFooterCssClass))
                {
                    cssClass = cssClass + " " + ParentHost.WindowFooterCssClass;
                }
            }

            output.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);


            // bottom row
            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowBottomTl");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowBottom");

            // bottom content cell
            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Class, "ixvoTranWindowBottomTr");

            output.RenderBeginTag(HtmlTextWriterTag.Td);
            output.RenderEndTag();

            output.RenderEndTag();
        }

        /// <summary>
        /// Resolves the theme name used in class names and in the icon sprite's resource name. An
        /// explicit Theme gives its enum name, Inherit with a host gives the host's theme name, and
        /// Inherit without a host falls back to "Reflection".
        /// </summary>
        internal string GetThemeName()
        {
            if (this.Theme == ThemeType.Inherit)
            {
                if (this.ParentHost != null)
                {
                    return this.ParentHost.Theme.ToString();
                }
                else
                {
                    return "Reflection";
                }
            }
            return this.Theme.ToString();
        }

        #region csharpOnly
        /// <summary>
        /// Copies the client's posted state onto the properties and stores its command list,
        /// returning true only when that list is non-empty. Each required key is read through the
        /// indexer, so a missing key throws KeyNotFoundException, and a value of the wrong JSON
        /// type fails its cast. A handler name is taken only when IsHandlerName accepts it;
        /// otherwise the server-side value stays.
        /// </summary>
        internal bool LoadClientState(Dictionary<string, object> deserializedData, JavaScriptSerializer serializer)
        {
            bool result = false;

            // A null serializer is replaced here, so callers that have none can pass null.
            if (serializer == null)
            {
                serializer = new JavaScriptSerializer();
            }

            Title = (string)deserializedData["title"];

            // The unboxing casts need the serializer to have produced an int, that is, a whole
            // number within int range. A fractional value does not come back as an int, and the
            // cast throws InvalidCastException.
            HeaderHeight = new Unit((int)deserializedData["headerHeight"], UnitType.Pixel);
            EnabledInteractions = (EnabledInteraction)deserializedData["enabledInteractions"];
            this.WindowState = (WindowState)deserializedData["windowState"];
            this.Visibility = (Visibility)deserializedData["visibility"];
            ShowIcon = (bool)deserializedData["enabled"];
            Pinned = (bool)deserializedData["isThemed"];
            AutoSize = (bool)deserializedData["autoSize"];

            // The posted base z-index replaces ZIndex, which rendering does not use.
            this.ZIndex = (int)deserializedData["baseZIndex"];

            // ToString is called on the posted values, so a JSON null for either of these keys
            // throws NullReferenceException.
            NavigateUrl = deserializedData["navigateUrl"].ToString();
            StatusText = deserializedData["statusText"].ToString();

            // The posted bounds are re-serialized and read back as a RectangleF. A rectangle
            // posted at 10, 20 with size 300 by 150 puts the window at left 10px and top 20px, 300
            // by 150 pixels.
            RectangleF bounds = serializer.Deserialize<RectangleF>(serializer.Serialize(deserializedData["bounds"]));
            
            // Each of these setters reruns UpdateBounds, so after the fourth one Bounds equals the
            // posted rectangle.
            Left = new Unit(bounds.X, UnitType.Pixel);
            Top = new Unit(bounds.Y, UnitType.Pixel);
            Width = new Unit(bounds.Width, UnitType.Pixel);
            Height = new Unit(bounds.Height, UnitType.Pixel);

            // Only the width and height of the posted minSize are kept; its X and Y are ignored.
            RectangleF minSize = serializer.Deserialize<RectangleF>(serializer.Serialize(deserializedData["minSize"]));

            MinWidth = new Unit(minSize.Width, UnitType.Pixel);
            MinHeight = new Unit(minSize.Height, UnitType.Pixel);

            // Each handler below follows the same rule: it is copied only when present, a string,
            // and a dotted identifier. A rejected or absent value leaves the name set on the
            // server unchanged.
            if (IsHandlerName(deserializedData, "clientDragStart"))
            {
                DragStartScript = (string)deserializedData["clientDragStart"];
            }
            if (IsHandlerName(deserializedData, "clientDrag"))
            {
                DragScript = (string)deserializedData["clientDrag"];
            }
            if (IsHandlerName(deserializedData, "clientDragEnd"))
            {
                DragEndScript = (string)deserializedData["clientDragEnd"];
            }

            if (IsHandlerName(deserializedData, "clientResizeStart"))
            {
                ResizeStartScript = (string)deserializedData["clientResizeStart"];
            }
            if (IsHandlerName(deserializedData, "clientResize"))
            {
                ResizeScript = (string)deserializedData["clientResize"];
            }
            if (IsHandlerName(deserializedData, "clientResizeEnd"))
            {
                ResizeEndScript = (string)deserializedData["clientResizeEnd"];
            }

            if (IsHandlerName(deserializedData, "clientOpening"))
            {
                OpeningScript = (string)deserializedData["clientOpening"];
            }
            if (IsHandlerName(deserializedData, "clientOpen"))
            {
                OpenScript = (string)deserializedData["clientOpen"];
            }
            if (IsHandlerName(deserializedData, "clientClosing"))
            {
                ClosingScript = (string)deserializedData["clientClosing"];
            }
            if (IsHandlerName(deserializedData, "clientClose"))
            {
                CloseScript = (string)deserializedData["clientClose"];
            }

            if (IsHandlerName(deserializedData, "clientStateChanging"))
            {
                StateChangingScript = (string)deserializedData["clientStateChanging"];
            }
            if (IsHandlerName(deserializedData, "clientStateChanged"))
            {
                StateChangedScript = (string)deserializedData["clientStateChanged"];
            }

            if (IsHandlerName(deserializedData, "clientControlLoaded"))
            {
                ControlLoadedScript = (string)deserializedData["clientControlLoaded"];
            }
            if (IsHandlerName(deserializedData, "clientFrameLoaded"))
            {
                FrameLoadedScript = (string)deserializedData["clientFrameLoaded"];
            }

            if (IsHandlerName(deserializedData, "clientHeaderClick"))
            {
                HeaderClickScript = (string)deserializedData["clientHeaderClick"];
            }

            // The cast needs "commands" to be a JSON array, which JavaScriptSerializer turns into
            // an ArrayList. The list replaces the previous commands rather than extending them,
            // and it is what ChangedKeys returns.
            this.commands = (ArrayList)deserializedData["commands"];
            if (commands.Count > 0)
            {
                result = true;
            }
            return result;
        }

        // A posted handler is taken only as the name of a JavaScript function, as the server and the
        // client script set it, since the descriptor writes it into the page's script as it stands.
        internal static bool IsHandlerName(Dictionary<string, object> deserializedData, string key)
        {
            // The pattern accepts one identifier, or several joined by dots, each starting with a
            // letter, "_" or "$". "app.handlers.onDrag" passes, while "onDrag()" and "a.b;" fail
            // on the brackets and the semicolon, and so does an empty string.
            return deserializedData.ContainsKey(key) && deserializedData[key] is string &&
                System.Text.RegularExpressions.Regex.IsMatch((string)deserializedData[key], @"^[A-Za-z_$][\w$]*(\.[A-Za-z_$][\w$]*)*$");
        }

        /// <summary>
        /// Rebuilds the cached rectangle from the numbers in Left, Top, Width and Height, ignoring
        /// their unit types: Left 10px, Top 20px, Width 50% and Height 150px give (10, 20, 50,
        /// 150).
        /// </summary>
        private void UpdateBounds()
        {
            initialBounds = new RectangleF(
                                                        new PointF((float)Left.Value, (float)Top.Value),
                                                        new SizeF((float)Width.Value, (float)Height.Value));
        }
        #endregion

        #region fields

        /// <summary>
        /// Backing delegate for the Close event; null until a handler is attached.
        /// </summary>
        private EventHandler<WindowEventArgs> _Close;

        private WindowHost parentHost;

        private string _Title;
        private EnabledInteraction _EnabledInteraction;

        private Unit headerHeight;

        private WindowState windowState;

        private bool aSize;

        private Visibility visibility;

        private Unit top;

        private Unit left;

        private Unit width;

        private Unit height;

        private Unit minWidth;

        private Unit minHeight;

        /// <summary>
        /// Cached rectangle returned by Bounds. The four position and size setters keep it in step
        /// through UpdateBounds, while LoadViewState assigns it directly.
        /// </summary>
        private RectangleF initialBounds;

        private ThemeType _Theme;

        private bool pinned;

        private WindowStyle _WindowStyle;

        private bool _ShowIcon;

        private string iconUrl;

        private bool useFrameTitle;

        private int maximumZIndex;

        /// <summary>
        /// Derived from Theme in its setter: true for any theme except Inherit.
        /// </summary>
        private bool isThemed;

        private string statusText;

        private string headerClass;

        private string statusClass;

        private string contentClass;

        private string footerClass;

        #region script fields

        /// <summary>
        /// Handler names default to empty, which GetScriptDescriptors treats as no handler and
        /// leaves out of the descriptor.
        /// </summary>
        private string closingScript = String.Empty;

        private string closeScript = String.Empty;

        private string openingScript = String.Empty;

        private string openScript = String.Empty;

        private string dragStartScript = String.Empty;

        private string dragScript = String.Empty;

        private string dragEndScript = String.Empty;

        private string resizeStartScript = String.Empty;

        private string resizeScript = String.Empty;

        private string resizeEndScript = String.Empty;

        private string onStateChangingScript = String.Empty;

        private string headerClickScript = String.Empty;

        private string stateChangedScript = String.Empty;

        private string frameLoadedScript = String.Empty;

        private string onControlLoadedScript = String.Empty;

        #endregion

        /// <summary>
        /// Commands posted by the client, replaced on each LoadClientState;
        /// RaisePostDataChangedEvent acts on the "close" entries.
        /// </summary>
        private ArrayList commands;

        #endregion

        #region properties

        internal ArrayList ChangedKeys
        {
            // Returns the list itself rather than a copy, so a caller's changes are seen by
            // RaisePostDataChangedEvent.
            get { return this.commands; }
        }

        /// <summary>
        /// Gets the display name which identifies the Window instance.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // Name is the control ID, so it is null until an ID is assigned.
            get { return this.ID; }
        }

        /// <summary>
        /// Gets or sets the style of the control.
        /// </summary>
        [Category("Appearance"),
        Description("The style of the control."),
            DefaultValue(WindowStyle.All),
        Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
        public WindowStyle WindowStyle
        {
            get { return _WindowStyle; }
            set { _WindowStyle = value; }
        }

        /// <summary>
        /// Gets or sets the title text of the control.
        /// </summary>
        [Bindable(true),
        DefaultValue(""),
        Description("The title text of the control.")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Gets or sets the allowed interactions on this control.
        /// </summary>
        [Category("Behavior"),
        Description("The allowed interactions on this control."),
            DefaultValue(EnabledInteraction.All),
        Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
        public EnabledInteraction EnabledInteractions
        {
            get { return _EnabledInteraction; }
            set { _EnabledInteraction = value; }
        }

        /// <summary>
        /// Internal, so markup cannot set it. Its 30px default comes from the constructor, and the
        /// value travels through view state, client state and the header's inline height.
        /// </summary>
        [Category("Appearance")]
        internal System.Web.UI.WebControls.Unit HeaderHeight
        {
            get { return this.headerHeight; }
            set { this.headerHeight = value; }
        }

        /// <summary>
        /// Gets or sets the state of the control.
        /// </summary>
        [Category("Appearance"),
        Description("The state of the control."),
        DefaultValue(WindowState.Normal)]
        public WindowState WindowState
        {
            get { return this.windowState; }
            set { this.windowState = value; }
        }

        /// <summary>
        /// Pinned is sent to the client and saved in view state under the key "isThemed". It is
        /// separate from the IsThemed property, which is derived from Theme.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false)]
        internal bool Pinned
        {
            get { return this.pinned; }
            set { this.pinned = value; }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the control will size itself, according to its content.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false),
        Description("Specifies whether the control will size itself, according to its content.")]
        public bool AutoSize
        {
            get { return this.aSize; }
            set { this.aSize = value; }
        }

        /// <summary>
        /// Gets or sets the offset from the top to position the control at, in pixels.
        /// </summary>
        [Category("Layout"),
        DefaultValue(typeof(Unit), "0px"),
        Description("The offset from the top to position the control at.")]
        public Unit Top
        {
            get { return this.top; }
            // Top, Left, Width and Height each call UpdateBounds when set, so Bounds reflects the
            // last assignment.
            set
            {
                this.top = value;
                this.UpdateBounds();
            }
        }

        /// <summary>
        /// Gets or sets the offset from the left to position the control at.
        /// </summary>
        [Category("Layout"),
        DefaultValue(typeof(Unit), "0px"),
        Description("The offset from the left to position the control at.")]
        public Unit Left
        {
            get { return this.left; }
            set
            {
                this.left = value;
                this.UpdateBounds();
            }
        }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [Category("Layout"),
        DefaultValue(typeof(Unit), "200px")]
        public override Unit Width
        {
            get
            {
                // Width and Height keep their values in private fields instead of calling the base
                // property, and Render writes them inline itself.
                return width;
            }
            set
            {
                this.width = value;
                this.UpdateBounds();
            }
        }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [Category("Layout"),
        DefaultValue(typeof(Unit), "200px")]
        public override Unit Height
        {
            get { return this.height; }
            set
            {
                this.height = value;
                this.UpdateBounds();
            }
        }

        /// <summary>
        /// Gets or sets the minimum allowed width for the control.
        /// </summary>
        [Description("The minimum allowed width for the control."),
        DefaultValue(typeof(Unit), "0px")]
        public Unit MinWidth
        {
            get { return this.minWidth; }
            set { this.minWidth = value; }
        }

        /// <summary>
        /// Gets or sets the minimum allowed height for the control.
        /// </summary>
        [Description("The minimum allowed height for the control."),
        DefaultValue(typeof(Unit), "0px")]
        public Unit MinHeight
        {
            get { return this.minHeight; }
            set { this.minHeight = value; }
        }

        /// <summary>
        /// Gets or sets the theme applied to control UI elements.
        /// </summary>
        [Description("The theme applied to control UI elements."),
            DefaultValue(ThemeType.Inherit),
        Category("Appearance")]
        public ThemeType Theme
        {
            get { return _Theme; }
            set
            {
                // Keeps IsThemed in step with Theme: ThemeType.Inherit gives false, and any other
                // value gives true.
                _Theme = value;
                this.isThemed = (value != ThemeType.Inherit);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this Window is visible.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(IxvoTran.UI.WebForms.Visibility.Visible),
        Description("Indicating whether this Window is closed or not.")]
        public Visibility Visibility
        {
            get { return this.visibility; }
            set { this.visibility = value; }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the header element.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(""),
        Description("The name of the CSS class used for styling the header element."),
        CssClassProperty]
        public string HeaderCssClass
        {
            get { return this.headerClass; }
            set { this.headerClass = value; }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the content element.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(""),
        Description("The name of the CSS class used for styling the content element."),
        CssClassProperty]
        public string ContentCssClass
        {
            get { return this.contentClass; }
            set { this.contentClass = value; }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the footer element.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(""),
        Description("The name of the CSS class used for styling the footer element."),
        CssClassProperty]
        public string FooterCssClass
        {
            get { return this.footerClass; }
            set { this.footerClass = value; }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class used for styling the status element.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(""),
        Description("The name of the CSS class used for styling the status element."),
        CssClassProperty]
        public string StatusCssClass
        {
            get { return this.statusClass; }
            set { this.statusClass = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the window will display the title of its content iframe.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Indicating whether the window will display the title of its content iframe.")]
        public bool UseFrameTitle
        {
            get { return this.useFrameTitle; }
            set { this.useFrameTitle = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the window will show an icon in the title bar.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(true),
        Description("Indicating whether the window will show an icon in the title bar.")]
        public bool ShowIcon
        {
            get { return this._ShowIcon; }
            set { this._ShowIcon = value; }
        }

        /// <summary>
        /// Gets or sets the location of the icon, shown in the title bar.
        /// </summary>
        [UrlProperty(),
        DefaultValue(""),
        Description("The location of the icon, shown in the title bar."),
        Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string IconUrl
        {
            get { return this.iconUrl; }
            set { this.iconUrl = value; }
        }

        /// <summary>
        /// Gets or sets the text in the status bar.
        /// </summary>
        [Description("The text in the status bar."),
        DefaultValue("")]
        public string StatusText
        {
            get { return this.statusText; }
            set { this.statusText = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WindowHost ParentHost
        {
            // Null for a standalone window. When set, which only this assembly can do, the host
            // changes the client hostId, supplies theme and CSS class fallbacks, suppresses
            // rendering in the designer, and keeps OnPreRender from registering the hidden state
            // field.
            get { return this.parentHost; }
            internal set { this.parentHost = value; }
        }

        [Browsable(false)]
        [DefaultValue(int.MaxValue)]
        internal int ZIndex
        {
            // After a postback this holds the client's base z-index; its default is int.MaxValue.
            get { return this.maximumZIndex; }
            set { this.maximumZIndex = value; }
        }

        internal RectangleF Bounds
        {
            // Read-only rectangle of the window's position and size as plain numbers. It is sent
            // to the client as "bounds", saved in view state, and written to XML as InitialBounds.
            get
            {
                return this.initialBounds;
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsThemed
        {
            get { return this.isThemed; }
        }

        internal string StateFieldName
        {
            // Name of the hidden field that carries client state, derived from ClientID: a
            // ClientID of "MainContent_win1" gives "__WindowMainContent_win1_State".
            get { return "__Window" + this.ClientID + "_State"; }
        }

        public ClientScriptMode ClientScriptMode
        {
            // Reads and writes the static ClientManager.ClientScriptMode, so setting it on one
            // window changes the value that every other reader of that member sees.
            get { return ClientManager.ClientScriptMode; }
            set { ClientManager.ClientScriptMode = value; }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised when the window is closed.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when the window is closed.")]
        public event EventHandler<WindowEventArgs> Close
        {
            // Handlers are stored in the private delegate, which OnClose invokes.
            add { _Close += value; }
            remove { _Close -= value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Raises the closed event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClose(WindowEventArgs e)
        {
            // Nothing happens when no handler is attached.
            if (_Close != null)
            {
                _Close(this, e);
            }
        }

        internal void RaiseClose(WindowEventArgs e)
        {
            // Internal entry point for raising Close from elsewhere in the assembly. It goes
            // through the virtual OnClose, so a subclass override still runs.
            this.OnClose(e);
        }

        #endregion

        #region scriptEvents

        /// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when a drag operation on a window is started.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that is invoked when a drag operation on a window is started.")]
        public string DragStartScript
        {
            // A value set from markup or code goes to the descriptor as it stands; only values
            // posted back by the client pass through IsHandlerName.
            get { return this.dragStartScript; }
            set { this.dragStartScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked during a drag operation.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that is invoked during a drag operation.")]
        public string DragScript
        {
            get { return this.dragScript; }
            set { this.dragScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked when a drag operation on a window is finished.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that is invoked when a drag operation on a window is finished.")]
        public string DragEndScript
        {
            get { return this.dragEndScript; }
            set { this.dragEndScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked when a resize operation on a window is started.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that is invoked when a resize operation on a window is started.")]
        public string ResizeStartScript
        {
            get { return this.resizeStartScript; }
            set { this.resizeStartScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked during a resize operation.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that is invoked during a resize operation.")]
        public string ResizeScript
        {
            get { return this.resizeScript; }
            set { this.resizeScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that is invoked when a resize operation on a window is finished.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that is invoked when a resize operation on a window is finished.")]
        public string ResizeEndScript
        {
            get { return this.resizeEndScript; }
            set { this.resizeEndScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window is about to close.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window is about to close.")]
        public string ClosingScript
        {
            get { return this.closingScript; }
            set { this.closingScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window has closed.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window has closed.")]
        public string CloseScript
        {
            get { return this.closeScript; }
            set { this.closeScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window is about to open.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window is about to open.")]
        public string OpeningScript
        {
            get { return this.openingScript; }
            set { this.openingScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window has opened.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window has opened.")]
        public string OpenScript
        {
            get { return this.openScript; }
            set { this.openScript = value; }
        }


        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window state is currently changing.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window state is currently changing.")]
        public string StateChangingScript
        {
            get { return this.onStateChangingScript; }
            set { this.onStateChangingScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window state has changed.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window state has changed.")]
        public string StateChangedScript
        {
            get { return this.stateChangedScript; }
            set { this.stateChangedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the content iframe element finishes loading.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the content iframe element finishes loading.")]
        public string FrameLoadedScript
        {
            get { return this.frameLoadedScript; }
            set { this.frameLoadedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the window finishes loading.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the window finishes loading.")]
        public string ControlLoadedScript
        {
            get { return this.onControlLoadedScript; }
            set { this.onControlLoadedScript = value; }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked when the user clicks the window header.
        /// </summary>
        [DefaultValue(""),
        Category("Client events"),
        Description("The name of a JavaScript function that should be invoked when the user clicks the window header.")]
        public string HeaderClickScript
        {
            get { return this.headerClickScript; }
            set { this.headerClickScript = value; }
        }

        #endregion

        #region xmlPersist

        /// <summary>
        /// Saves state to xml.
        /// </summary>
        protected internal virtual void SaveToXml(
            System.Xml.XmlElement element,
            XmlPersistContext context)
        {
            // With IncludeUnalteredProperties off, a property is written only when it differs from
            // its constructor default, so a window left at its defaults produces just the ID
            // element. LoadFromXml supplies the same defaults for anything missing.
            bool includeUnchanged = context.IncludeUnalteredProperties;

            System.Xml.XmlElement item_ID =
                context.WriteString(this.ID, "ID", element);

            // Bounds are written only when at least one of Top, Left, Width and Height differs
            // from 0px, 0px, 200px and 200px. Moving a window to left 10px writes all four values,
            // since they travel together as one InitialBounds rectangle.
            if (!includeUnchanged &&
                Top == Unit.Pixel(0) &&
                Left == Unit.Pixel(0) &&
                Width == Unit.Pixel(200) &&
                Height == Unit.Pixel(200))
            {
            }
            else
            {
                System.Xml.XmlElement item_initialBounds =
                    context.WriteRectangleF(this.Bounds, "InitialBounds", element);
            }

            if (includeUnchanged || String.IsNullOrEmpty(Title) == false)
                    {
                System.Xml.XmlElement item_Title =
                context.WriteString(Title, "Title", element);
                }

            if (includeUnchanged || this.EnabledInteractions != IxvoTran.UI.WebForms.EnabledInteraction.All)
            {
                System.Xml.XmlElement item_EnabledInteraction =
                context.WriteEnum((Enum)this.EnabledInteractions, "EnabledInteraction", element);
            }

            if (includeUnchanged || this.WindowState != IxvoTran.UI.WebForms.WindowState.Normal)
            {
                System.Xml.XmlElement item_WindowState =
                context.WriteEnum((Enum)this.WindowState, "WindowState", element);
            }

            // WindowStyle is persisted here and sent to the client, but it is not among the view
            // state keys.
            if (includeUnchanged || this.WindowStyle != IxvoTran.UI.WebForms.WindowStyle.All)
            {
                System.Xml.XmlElement item_WindowStyle =
                context.WriteEnum((Enum)this.WindowStyle, "WindowStyle", element);
            }

            if (includeUnchanged || this.Visibility != IxvoTran.UI.WebForms.Visibility.Visible)
            {
                System.Xml.XmlElement item_Visibility =
                context.WriteEnum((Enum)this.Visibility, "Visibility", element);
            }

            if (includeUnchanged || ShowIcon != true)
            {
                System.Xml.XmlElement item_ShowIcon =
                context.WriteBool(ShowIcon, "ShowIcon", element);
            }

            if (includeUnchanged || AutoSize != false)
            {
                System.Xml.XmlElement item_AutoSize =
                context.WriteBool((bool)AutoSize, "AutoSize", element);
            }

            // Unit comparison includes the unit type, so a MinWidth of 0% differs from 0px and is
            // written.
            if (includeUnchanged || MinWidth != Unit.Pixel(0))
            {
                System.Xml.XmlElement item_MinWidth =
                context.WriteUnit(((Unit)MinWidth), "MinWidth", element);
            }

            if (includeUnchanged || MinHeight != Unit.Pixel(0))
            {
                System.Xml.XmlElement item_MinHeight =
                context.WriteUnit(((Unit)MinHeight), "MinHeight", element);
            }

            // NavigateUrl is stored as written; it is resolved only for the client descriptor.
            if (includeUnchanged || !String.IsNullOrEmpty(NavigateUrl))
            {
                context.WriteString(NavigateUrl, "NavigateUrl", element);
            }

            if (includeUnchanged || UseFrameTitle != true)
            {
                context.WriteBool(UseFrameTitle, "UseFrameTitle", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(StatusText))
            {
                System.Xml.XmlElement item_StatusText =
                context.WriteString(StatusText, "StatusText", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(IconUrl))
            {
            System.Xml.XmlElement item_IconUrl =
                context.WriteString(IconUrl, "IconUrl", element);
            }

            if (includeUnchanged || Theme != ThemeType.Inherit)
            {
                System.Xml.XmlElement item_Theme =
                context.WriteEnum((Enum)Theme, "Theme", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(this.CssClass))
            {
                System.Xml.XmlElement item_CssClass =
                context.WriteString(this.CssClass, "CssClass", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(HeaderCssClass))
            {
            System.Xml.XmlElement item_HeaderCssClass =
                context.WriteString(HeaderCssClass, "HeaderCssClass", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(ContentCssClass))
            {
            context.WriteString(ContentCssClass, "ContentCssClass", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(StatusCssClass))
            {
                System.Xml.XmlElement item_StatusCssClass =
                context.WriteString(StatusCssClass, "StatusCssClass", element);
            }

            if (includeUnchanged || !String.IsNullOrEmpty(FooterCssClass))
            {
            System.Xml.XmlElement item_FooterCssClass =
                context.WriteString(FooterCssClass, "FooterCssClass", element);
            }
        }

        /// <summary>
        /// Loads state from xml.
        /// </summary>
        protected internal virtual Window LoadFromXml(
            System.Xml.XmlElement element,
            XmlPersistContext context)
        {
            // Every element is optional and falls back to the constructor default when missing, so
            // output written without unchanged properties reads back to the same window.
            this.ID = context.ReadString("ID", element, "");

            // The rectangle is applied through the four setters, each of which reruns
            // UpdateBounds, so Bounds ends up equal to the rectangle read.
            RectangleF tempBounds = context.ReadRectangleF("InitialBounds", element, new RectangleF(0, 0, 200, 200));
            Left = new Unit(tempBounds.X, UnitType.Pixel);
            Top = new Unit(tempBounds.Y, UnitType.Pixel);
            Width = new Unit(tempBounds.Width, UnitType.Pixel);
            Height = new Unit(tempBounds.Height, UnitType.Pixel);

            Title = context.ReadString("Title", element, "");
            EnabledInteractions = (EnabledInteraction)context.ReadEnum("EnabledInteraction", element, EnabledInteraction.All);
            this.WindowState = (WindowState)context.ReadEnum("WindowState", element, IxvoTran.UI.WebForms.WindowState.Normal);
            this.WindowStyle = (WindowStyle)context.ReadEnum("WindowStyle", element, IxvoTran.UI.WebForms.WindowStyle.All);
            this.Visibility = (Visibility)context.ReadEnum("Visibility", element, IxvoTran.UI.WebForms.Visibility.Visible);
            ShowIcon = context.ReadBool("ShowIcon", element, true);
            AutoSize = context.ReadBool("AutoSize", element, false);
            MinWidth = context.ReadUnit("MinWidth", element, Unit.Pixel(0));
            MinHeight = context.ReadUnit("MinHeight", element, Unit.Pixel(0));
            NavigateUrl = context.ReadString("NavigateUrl", element, "");
            UseFrameTitle = context.ReadBool("UseFrameTitle", element, true);
            StatusText = context.ReadString("StatusText", element, "");
            IconUrl = context.ReadString("IconUrl", element, "");
            // Goes through the setter, so IsThemed is updated as well.
            Theme = (ThemeType)context.ReadEnum("Theme", element, ThemeType.Inherit);
            this.CssClass = context.ReadString("CssClass", element, "");
            HeaderCssClass = context.ReadString("HeaderCssClass", element, "");
            ContentCssClass = context.ReadString("ContentCssClass", element, "");
            StatusCssClass = context.ReadString("StatusCssClass", element, "");
            FooterCssClass = context.ReadString("FooterCssClass", element, "");

            // Returns this instance so that the call can be used inside an expression.
            return this;
        }
        #endregion

        #endregion
    }
}
