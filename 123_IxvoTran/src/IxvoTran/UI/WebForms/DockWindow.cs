/*
 * Provides a dockable web window that hands its settings to a client-side component named
 * "IxvoTran.UI.DockWindow", reads the component's state back on postback, and saves its docking
 * settings to XML. The constructor sets the defaults. GetScriptDescriptors sends event handler
 * scripts and property values to the browser. LoadClientState copies the posted values back and
 * keeps the restore rectangle in windowLocation, which the next descriptor emits. SaveToXml writes
 * only non-default values unless the context asks for all of them, and LoadFromXml reads with
 * those same defaults, so the XML survives a save and load.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using IxvoTran.Common.WebForms;
using System.Web.Script.Serialization;
using System.Resources;
using System.Xml;
using System.Web.UI.Design;
using App.About;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Represents a dockable window.
    /// </summary>
    [ToolboxItem(false)]
    public class DockWindow : Window, IScriptControl
    {
        #region Serialization

        /// <summary>
        /// Gets script descriptors
        /// </summary>
        /// <returns></returns>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // One descriptor is built, bound to this control's ClientID, so the browser attaches
            // the component to this control's rendered element.
            ScriptControlDescriptor d = new ScriptControlDescriptor("IxvoTran.UI.DockWindow", this.ClientID);

            // Only RectangleF values pass through this serializer. The converter shapes each
            // rectangle as JSON before it is turned into a plain object.
            var s = new JavaScriptSerializer();
            s.RegisterConverters(new JavaScriptConverter[] { new RectangleFConverter() });

            // Events
            if (!String.IsNullOrEmpty(this.DragStartScript))
            {
                // Each handler script is added twice, as a client event and under the same
                // property name. It is sent only when it is non-empty, so a null or empty script
                // leaves that event unwired.
                d.AddEvent("dragStart", this.DragStartScript);
                d.AddProperty("dragStart", this.DragStartScript);
            }
            if (!String.IsNullOrEmpty(this.DragScript))
            {
                d.AddEvent("drag", this.DragScript);
                d.AddProperty("drag", this.DragScript);
            }
            if (!String.IsNullOrEmpty(this.DragEndScript))
            {
                d.AddEvent("dragEnd", this.DragEndScript);
                d.AddProperty("dragEnd", this.DragEndScript);
            }
            if (!String.IsNullOrEmpty(this.ResizeStartScript))
            {
                d.AddEvent("resizeStart", this.ResizeStartScript);
                d.AddProperty("resizeStart", this.ResizeStartScript);
            }
            if (!String.IsNullOrEmpty(this.ResizeScript))
            {
                d.AddEvent("resize", this.ResizeScript);
                d.AddProperty("resize", this.ResizeScript);
            }
            if (!String.IsNullOrEmpty(this.ResizeEndScript))
            {
                d.AddEvent("resizeEnd", this.ResizeEndScript);
                d.AddProperty("resizeEnd", this.ResizeEndScript);
            }
            if (!String.IsNullOrEmpty(this.ClosingScript))
            {
                d.AddEvent("closing", this.ClosingScript);
                d.AddProperty("closing", this.ClosingScript);
            }
            if (!String.IsNullOrEmpty(this.CloseScript))
            {
                d.AddEvent("close", this.CloseScript);
                d.AddProperty("close", this.CloseScript);
            }
            if (!String.IsNullOrEmpty(this.OpeningScript))
            {
                d.AddEvent("opening", this.OpeningScript);
                d.AddProperty("opening", this.OpeningScript);
            }
            if (!String.IsNullOrEmpty(this.OpenScript))
            {
                d.AddEvent("open", this.OpenScript);
                d.AddProperty("open", this.OpenScript);
            }
            if (!String.IsNullOrEmpty(this.StateChangingScript))
            {
                d.AddEvent("stateChanging", this.StateChangingScript);
                d.AddProperty("stateChanging", this.StateChangingScript);
            }
            if (!String.IsNullOrEmpty(this.StateChangedScript))
            {
                d.AddEvent("stateChanged", this.StateChangedScript);
                d.AddProperty("stateChanged", this.StateChangedScript);
            }
            if (!String.IsNullOrEmpty(this.FrameLoadedScript))
            {
                d.AddEvent("frameLoaded", this.FrameLoadedScript);
                d.AddProperty("frameLoaded", this.FrameLoadedScript);
            }

            if (!String.IsNullOrEmpty(this.ControlLoadedScript))
            {
                d.AddEvent("controlLoaded", this.ControlLoadedScript);
                d.AddProperty("controlLoaded", this.ControlLoadedScript);
            }

            if (!String.IsNullOrEmpty(this.HeaderClickScript))
            {
                d.AddEvent("headerClick", this.HeaderClickScript);
                d.AddProperty("headerClick", this.HeaderClickScript);
            }

            // Properties
            d.AddProperty("parentId", this.ParentHost.ClientID);
            d.AddProperty("title", Title);
            d.AddProperty("enabledInteractions", this.EnabledInteractions);
            d.AddProperty("interactions", EnabledInteractions);
            // ResolveClientUrl turns an application-relative URL such as "~/page.aspx" into a path
            // the browser can request from this page.
            d.AddProperty("src", ResolveClientUrl(NavigateUrl));
            d.AddProperty("showTitle", HeaderHeight.Value);
            d.AddProperty("state", WindowState);
            d.AddProperty("visibility", Visibility);
            // The rectangle is serialized to JSON text and then deserialized as object, which
            // yields a dictionary. This lets the descriptor emit a nested JSON object rather than
            // a quoted string.
            d.AddProperty("location", s.Deserialize<object>(s.Serialize(Bounds)));
            // The minimum size is carried in the width and height of a rectangle at the origin.
            // For example, MinWidth 200px and MinHeight 100px give the rectangle 0, 0, 200, 100,
            // and only the Value of each Unit is used.
            d.AddProperty("size", s.Deserialize<object>(s.Serialize(new RectangleF(0, 0, (float)MinWidth.Value, (float)MinHeight.Value))));
            d.AddProperty("autosize", AutoSize);
            d.AddProperty("modal", Pinned);
            d.AddProperty("windowStyle", WindowStyle);
            d.AddProperty("showIcon", ShowIcon);

            d.AddProperty("allowedDockLocations", this.AllowedDockLocations);
            d.AddProperty("dock", this.Dock);
            d.AddProperty("dockTargetId", this.DockTargetID);
            d.AddProperty("canDock", this.CanDock);
            d.AddProperty("state", this.State);
            d.AddProperty("statusText", this.StatusText);
            d.AddProperty("panel", UseFrameTitle);

            // windowLocation stays Empty until LoadClientState stores a posted rectangle, so the
            // first render falls back to Bounds for the restore location.
            if (windowLocation == RectangleF.Empty)
            {
                d.AddProperty("restoreLocation", s.Deserialize<object>(s.Serialize(Bounds)));
            }
            else
            {
                // After a postback, the client's own restore rectangle is sent back to it.
                d.AddProperty("restoreLocation", s.Deserialize<object>(s.Serialize(windowLocation)));
            }

            return new ScriptDescriptor[] { d };
        }

        /// <summary>
        /// Gets reference of required scripts
        /// </summary>
        /// <returns></returns>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            // The control requests no script files of its own, because the returned list is always
            // empty.
            var references = new List<ScriptReference>();
            return references;
        }

        /// <summary>
        /// Raises the OnPreRender event.
        /// </summary>
        /// <param name="e">Pass the event args not changes</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        /// <summary>
        /// Contains internal code for serialization
        /// </summary>
        /// <param name="json"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        internal new Boolean LoadClientState(Dictionary<String, Object> json, JavaScriptSerializer serializer)
        {
            // The base window state is loaded first, then the docking keys. Each key is read with
            // the indexer, so a missing key throws. Only "dock" is checked for null; a null in the
            // other keys fails on the cast.
            var res = base.LoadClientState(json, serializer);

            // These casts unbox numbers produced by the serializer into enums, so they need the
            // boxed value to have the enum's underlying type.
            this.AllowedDockLocations = (DockLocation)json["allowedDockLocations"];
            if (json["dock"] != null)
                this.Dock = (Dock)json["dock"];
            this.DockTargetID = (string)json["dockTargetId"];
            this.CanDock = (bool)json["canDock"];
            this.State = (DockItemState)json["state"];

            // This should be here in order for the windows to be restored to
            // correct location when maximized/dropped onto docking target.
            if (json.Keys.Contains<string>("restoreLocation") && json["restoreLocation"] is int)
                this.ZOrder = (int)json["restoreLocation"];

            // The posted restore value is re-serialized and read as a RectangleF through the given
            // serializer, using whatever converters that serializer has registered.
            var restore = serializer.Deserialize<RectangleF>(serializer.Serialize(json["restoreLocation"]));

            // Each coordinate is wrapped in a pixel Unit and then read back through Value.
            Unit x = new Unit((double)restore.X, UnitType.Pixel);
            Unit y = new Unit((double)restore.Y, UnitType.Pixel);
            Unit w = new Unit((double)restore.Width, UnitType.Pixel);
            Unit h = new Unit((double)restore.Height, UnitType.Pixel);

            // For a posted rectangle 10, 20, 300, 200, this stores a rectangle at (10, 20) with
            // size 300 by 200. GetScriptDescriptors then emits it as restoreLocation.
            windowLocation = new RectangleF(new PointF((float)x.Value, (float)y.Value), new SizeF((float)w.Value, (float)h.Value));

            return res;
        }

        /// <summary>
        /// Serialize to XML.
        /// </summary>
        /// <param name="element">XML element to serializeinto.</param>
        /// <param name="context">Serialization context.</param>
        protected internal override void SaveToXml(XmlElement element, XmlPersistContext context)
        {
            base.SaveToXml(element, context);

            // Properties

            if (context.IncludeUnalteredProperties || AllowedDockLocations != DockLocation.All)
                context.WriteEnum(AllowedDockLocations, "allowedDockLocations", element);

            // Like the lines around it, this writes the value only when it differs from the
            // constructor default or when unaltered properties are asked for. A window left at its
            // defaults therefore gives shorter XML.
            if (context.IncludeUnalteredProperties || State != DockItemState.Floating)
                context.WriteEnum(State, "state", element);

            if (context.IncludeUnalteredProperties || Dock != IxvoTran.UI.WebForms.Dock.Left)
                context.WriteEnum(Dock, "dock", element);

            // A null or empty target ID is left out. LoadFromXml turns a missing attribute back
            // into an empty string.
            if (context.IncludeUnalteredProperties || !String.IsNullOrEmpty(DockTargetID))
                context.WriteString(DockTargetID, "dockTargetId", element);

            // CanDock defaults to true, so only false is written unless every property is
            // requested.
            if (context.IncludeUnalteredProperties || !CanDock)
                context.WriteBool(CanDock, "canDock", element);

            // The default interaction set Drag, Resize, Maximize and Close appears in the
            // constructor, the DefaultValue attribute, here and in LoadFromXml. All four copies
            // must agree, or default windows will gain or lose attributes in the XML.
            if (context.IncludeUnalteredProperties
                || EnabledInteractions !=
                    (EnabledInteraction.Drag
                    | EnabledInteraction.Resize
                    | EnabledInteraction.Maximize
                    | EnabledInteraction.Close))
                context.WriteEnum(EnabledInteractions, "enabledInteractions", element);
        }

        /// <summary>
        /// Initialize from XML.
        /// </summary>
        /// <param name="element">XML element to initialize from.</param>
        /// <param name="context">Serialization context.</param>
        /// <returns>Loaded element.</returns>
        protected internal override Window LoadFromXml(XmlElement element, XmlPersistContext context)
        {
            // The base class reads the common window attributes before the docking settings are
            // applied to this instance.
            Window res = base.LoadFromXml(element, context);

            // Properties
            this.AllowedDockLocations = (DockLocation)context.ReadEnum("allowedDockLocations", element, DockLocation.All);
            // Each read supplies the same default SaveToXml compares against. An attribute left
            // out because it held its default is therefore restored to that default.
            this.State = (DockItemState)context.ReadEnum("state", element, DockItemState.Floating);
            this.Dock = (Dock)context.ReadEnum("dock", element, IxvoTran.UI.WebForms.Dock.Left);
            // A missing target gives an empty string, matching the constructor's value.
            this.DockTargetID = context.ReadString("dockTargetId", element, "");
            this.CanDock = context.ReadBool("canDock", element, true);

            // The enum read falls back to the four default interactions when the attribute is
            // absent.
            this.EnabledInteractions = (EnabledInteraction)context.ReadEnum("enabledInteractions", element,
                EnabledInteraction.Drag
                | EnabledInteraction.Resize
                | EnabledInteraction.Maximize
                | EnabledInteraction.Close);

            // The return value is this same instance.
            return this;
        }

        #endregion

        /// <summary>
        /// Creates instance of DockWindow
        /// </summary>
        public DockWindow()
        {
            // These defaults match the DefaultValue attributes and the XML read and write
            // defaults.
            this.AllowedDockLocations = DockLocation.All;
            this.EnabledInteractions = EnabledInteraction.Drag
        | EnabledInteraction.Resize
            | EnabledInteraction.Maximize
            | EnabledInteraction.Close;

            this.State = DockItemState.Floating;
            this.Dock = IxvoTran.UI.WebForms.Dock.Left;
            // The backing field is set directly, which bypasses the setter's comparison with
            // ClientID.
            this._dockTargetID = String.Empty;
            this.CanDock = true;

            // Empty stands for "no restore location received yet" and is checked in
            // GetScriptDescriptors.
            windowLocation = System.Drawing.RectangleF.Empty;
        }

        /// <summary>
        /// Specifies the docking locations allowed for this window.
        /// </summary>
        [Editor(typeof(FlagsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(DockLocation.All)]
        public DockLocation AllowedDockLocations
        {
            get { return this._allowedDockLocations; }
            set { this._allowedDockLocations = value; }
        }
        private DockLocation _allowedDockLocations;

        /// <summary>
        /// Specifies the docking location of the window.
        /// </summary>
        [DefaultValue(IxvoTran.UI.WebForms.Dock.Left)]
        public Dock Dock
        {
            get { return this._dock; }
            set { this._dock = value; }
        }
        private Dock _dock;

        /// <summary>
        /// Sets ID of window's dock target.
        /// </summary>
        [DefaultValue("")]
        public string DockTargetID
        {
            get { return _dockTargetID; }
            set
            {
                // Assigning this window's own ClientID as its dock target is ignored and the
                // previous target is kept. A null or any other ID is stored as given.
                if (value == this.ClientID)
                    return;
                _dockTargetID = value;
            }
        }
        private string _dockTargetID;

        /// <summary>
        ///  Allow dragging window as docked window.
        /// </summary>
        [DefaultValue(true)]
        public Boolean CanDock
        {
            get { return this._canDock; }
            set { this._canDock = value; }
        }
        private bool _canDock;

        /// <summary>
        /// Gets or sets the state of the docked window.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(DockItemState.Floating)]
        public DockItemState State
        {
            get { return this._state; }
            set { this._state = value; }
        }
        private DockItemState _state;

        /// <summary>
        /// Specifies how user can interact with the window.
        /// </summary>
        [Category("Behavior")]
        [Editor(typeof(FlagsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(EnabledInteraction.Drag
        | EnabledInteraction.Resize
        | EnabledInteraction.Maximize
        | EnabledInteraction.Close)]
        public EnabledInteraction EnabledInteractions
        {
            get { return this._enabledInteractions; }
            set { this._enabledInteractions = value; }
        }
        private EnabledInteraction _enabledInteractions;

        /// <summary>
        /// ZOrder is internal and, in this class, is assigned only in LoadClientState when the
        /// posted restoreLocation is an int.
        /// </summary>
        internal int ZOrder
        {
            get
            {
                return _zOrder;
            }

            set
            {
                _zOrder = value;
            }
        }
        private int _zOrder;

        /// <summary>
        /// windowLocation holds the last restore rectangle posted by the client. It is written by
        /// LoadClientState and read by GetScriptDescriptors.
        /// </summary>
        private RectangleF windowLocation;
    }
}
