namespace IxvoTran.Diagramming.Mvc
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Web;
    using Microsoft.AspNetCore.Http;
    using IxvoTran.Diagramming;
    using IxvoTran.Json;
    using System.Reflection;
    using IxvoTran.Licensing;

    using Color = Microsoft.Maui.Graphics.Color;
    using Colors = Microsoft.Maui.Graphics.Colors;
    using Point = Microsoft.Maui.Graphics.Point;
    using Rect = Microsoft.Maui.Graphics.Rect;

    public class DiagramView
    {
        string licenseKey;

        /// <summary>
        /// The html attributes of the root element.
        /// </summary>
        IDictionary<string, object> attributes;

        /// <summary>
        /// The session used to store the registered item types.
        /// </summary>
        internal ISession session;

        /// <summary>
        /// The diagram associated with the control.
        /// </summary>
        protected Diagram diagram;

        /// <summary>
        /// The id of the control.
        /// </summary>
        protected string id;

        /// <summary>
        /// The type used for instancing nodes.
        /// </summary>
        Type customNodeType;

        /// <summary>
        /// The type used for instancing links.
        /// </summary>
        Type customLinkType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramView"/> class.
        /// </summary>
        public DiagramView()
            : this(null, new Diagram())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramView"/> class.
        /// </summary>
        /// <param name="id">The id of the new instance.</param>
        public DiagramView(string id)
            : this(id, new Diagram())
        {
        }


        #region Attributes, Fields, Constructors

        /// <summary>
        /// The script to execute after a diagram control is being initialized.
        /// </summary>
        internal string controlLoadedScript = "";

        /// <summary>
        /// The script to execute after a node is selected.
        /// </summary>
        internal string nodeSelectedScript = "";

        /// <summary>
        /// The script to execute after a link is selected.
        /// </summary>
        internal string linkSelectedScript = "";

        /// <summary>
        /// The script to execute after a node is deselected.
        /// </summary>
        internal string nodeDeselectedScript = "";

        /// <summary>
        /// The script to execute after a link is deselected.
        /// </summary>
        internal string linkDeselectedScript = "";

        /// <summary>
        /// The script to execute after a node is created.
        /// </summary>
        internal string nodeCreatedScript = "";

        /// <summary>
        /// The script to execute after a link is created.
        /// </summary>
        internal string linkCreatedScript = "";

        /// <summary>
        /// The script to execute after a node is modified.
        /// </summary>
        internal string nodeModifiedScript = "";

        /// <summary>
        /// The script to execute after a link is modified.
        /// </summary>
        internal string linkModifiedScript = "";

        /// <summary>
        /// The script to execute after a node is deleted.
        /// </summary>
        internal string nodeDeletedScript = "";

        /// <summary>
        /// The script to execute after a link is deleted.
        /// </summary>
        internal string linkDeletedScript = "";

        /// <summary>
        /// The script to execute after a node's text is edited.
        /// </summary>
        internal string nodeTextEditedScript = "";

        /// <summary>
        /// The script to execute after a link's text is edited.
        /// </summary>
        internal string linkTextEditedScript = "";

        /// <summary>
        /// The script to execute after a node is clicked.
        /// </summary>
        internal string nodeClickedScript = "";

        /// <summary>
        /// The script to execute after a link is clicked.
        /// </summary>
        internal string linkClickedScript = "";

        /// <summary>
        /// The script to execute after a node is double-clicked.
        /// </summary>
        internal string nodeDoubleClickedScript = "";

        /// <summary>
        /// The script to execute after a link is double-clicked.
        /// </summary>
        internal string linkDoubleClickedScript = "";

        /// <summary>
        /// The script to execute when a repaint is requested for the diagram.
        /// </summary>
        internal string repaintScript = "";

        /// <summary>
        /// The script to execute when a node or its children changes size.
        /// </summary>
        internal string sizeChangedScript = "";

        /// <summary>
        /// The script to execute before selection is modified.
        /// </summary>
        internal string selectionModifyingScript = "";

        /// <summary>
        /// The script to execute when a node is being created.
        /// </summary>
        internal string nodeCreatingScript = "";

        /// <summary>
        /// The script to execute when a node is being deleted.
        /// </summary>
        internal string nodeDeletingScript = "";

        /// <summary>
        /// The script to execute when a node is being modified.
        /// </summary>
        internal string nodeModifyingScript = "";

        /// <summary>
        /// The script to execute when a link is being created.
        /// </summary>
        internal string linkCreatingScript = "";

        /// <summary>
        /// The script to execute when a link is being deleted.
        /// </summary>
        internal string linkDeletingScript = "";

        /// <summary>
        /// The script to execute when a link is being modified.
        /// </summary>
        internal string linkModifyingScript = "";

        /// <summary>
        /// The script to execute when a node is initialized.
        /// </summary>
        internal string initializeNodeScript = "";

        /// <summary>
        /// The script to execute when a link is initialized.
        /// </summary>
        internal string initializeLinkScript = "";

        /// <summary>
        /// The script to execute when a tree node is expanded.
        /// </summary>
        internal string treeExpandedScript = "";

        /// <summary>
        /// The script to execute when a tree node is collapsed.
        /// </summary>
        internal string treeCollapsedScript = "";

        /// <summary>
        /// The script to execute when a container is folded.
        /// </summary>
        internal string containerFoldedScript = "";

        /// <summary>
        /// The script to execute when a container is unfolded.
        /// </summary>
        internal string containerUnfoldedScript = "";

        /// <summary>
        /// The script to execute when an item is added as a child to a
        /// <see cref="ContainerNode"/>.
        /// </summary>
        internal string containerChildAddedScript = "";

        /// <summary>
        /// The script to execute when an item is removed from a
        /// <see cref="ContainerNode"/>.
        /// </summary>
        internal string containerChildRemovedScript = "";

        /// <summary>
        /// The script to execute when an item is added as a
        /// child to a <see cref="ContainerNode"/>.
        /// </summary>
        internal string containerChildAddingScript = "";

        /// <summary>
        /// The script to execute when an item is removed from a
        /// <see cref="ContainerNode"/>.
        /// </summary>
        internal string containerChildRemovingScript = "";

        /// <summary>
        /// The script to execute before the adjustment handles of a
        /// node or link are drawn.
        /// </summary>
        internal string drawAdjustmentHandlesScript = "";

        /// <summary>
        /// The script to execute before the adjustment handles of a
        /// node or link are tested for mouse hit.
        /// </summary>
        internal string hitTestAdjustmentHandlesScript = "";

        /// <summary>
        /// The script to execute when the user clicks on the diagram surface.
        /// </summary>
        internal string clickedScript = "";

        /// <summary>
        /// The script to execute when the user enters in-place edit state.
        /// </summary>
        internal string enterInplaceEditScript = "";

        /// <summary>
        /// The script to execute when the user is leaving in-place edit state.
        /// </summary>
        internal string leaveInplaceEditScript = "";

        /// <summary>
        /// The script to execute when a table row has been resized.
        /// </summary>
        internal string tableRowResizedScript = "";

        /// <summary>
        /// The script to execute when a table column has been resized.
        /// </summary>
        internal string tableColumnResizedScript = "";

        /// <summary>
        /// The script to execute when a table row is resizing.
        /// </summary>
        internal string tableRowResizingScript = "";

        /// <summary>
        /// The script to execute when a table column is resizing.
        /// </summary>
        internal string tableColumnResizingScript = "";

        /// <summary>
        /// The script to execute when a resize handle for a table header is being dragged.
        /// </summary>
        internal string headerStartResizingScript = "";

        /// <summary>
        /// The script to execute when a table header is resized.
        /// </summary>
        internal string headerResizedScript = "";

        /// <summary>
        /// The script to execute after nodes are pasted in a diagram.
        /// </summary>
        internal string nodePastedScript = "";

        /// <summary>
        /// The script to execute after links are pasted in a diagram.
        /// </summary>
        internal string linkPastedScript = "";

        /// <summary>
        /// The script to execute when an item is added to the Items collection.
        /// </summary>
        internal string itemAddedScript = "";

        /// <summary>
        /// The script to execute when an item is removed from the Items collection.
        /// </summary>
        internal string itemRemovedScript = "";

        /// <summary>
        /// The script to execute when the source of a mouse event is
        /// a diagram node or a child item of a composite node.
        /// </summary>
        internal string nodePointedScript = "";

        /// <summary>
        /// The script to execute when the source of a mouse event is
        /// a diagram link or a child item of a linear link.
        /// </summary>
        internal string linkPointedScript = "";

        /// <summary>
        /// The script to execute when an edit control is being created.
        /// </summary>
        internal string createEditControlScript = "";

        /// <summary>
        /// The script to execute when text in a table cell has been edited.
        /// </summary>
        internal string cellTextEditedScript = "";

        /// <summary>
        /// The script to execute when text in grid of a lane has been edited.
        /// </summary>
        internal string laneGridCellTextEditedScript = "";

        /// <summary>
        /// The script to execute when a custom object needs to be serialized. Applies to modes saving diagram to xml generated on the server.
        /// </summary>
        internal string serializeTagScript = "";

        /// <summary>
        /// The script to execute when a custom object needs to be deserialized from custom XML data. Applies to modes loading diagram from xml generated on the server.
        /// </summary>
        internal string deserializeTagScript = "";

        /// <summary>
        /// The script to execute when animated layout has finished.
        /// </summary>
        internal string animatedLayoutCompletedScript = "";

        /// <summary>
        /// The script to execute when hyperlink is clicked.
        /// </summary>
        internal string hyperlinkClickedScript = "";

        /// <summary>
        /// The script to execute when DOM element for node is created.
        /// </summary>
        internal string nodeDomCreatedScript = "";

        /// <summary>
        /// The script to execute when node text is being edited.
        /// </summary>
        internal string nodeTextEditingScript = "";

        /// <summary>
        /// The script to execute when link text is being edited.
        /// </summary>
        internal string linkTextEditingScript = "";

        /// <summary>
        /// The script to execute when text of table cell is being edited.
        /// </summary>
        internal string cellTextEditingScript = "";

        /// <summary>
        /// The script to execute when tree node text is being edited.
        /// </summary>
        internal string treeItemTextEditingScript = "";

        /// <summary>
        /// The script to execute when tree node text has finished editing.
        /// </summary>
        internal string treeItemTextEditedScript = "";

        /// <summary>
        /// The script to execute when node is being selected.
        /// </summary>
        internal string nodeSelectingScript = "";

        /// <summary>
        /// The script to execute when link is being selected.
        /// </summary>
        internal string linkSelectingScript = "";

        /// <summary>
        /// The script to execute when selection has changed.
        /// </summary>
        internal string selectionChangedScript = "";

        /// <summary>
        /// The script to execute when diagram data are loaded.
        /// </summary>
        internal string dataLoadedScript = "";

        /// <summary>
        /// The script to execute when mouse wheel is rolled over the view surface.
        /// </summary>
        internal string mouseWheelScript = "";

        /// <summary>
        /// The script to execute when the pointer is hovering over a node.
        /// </summary>
        internal string nodeHoveredScript = "";

        /// <summary>
        /// The script to execute when the pointer enters a node.
        /// </summary>
        internal string nodePointerEnterScript = "";

        /// <summary>
        /// The script to execute when the pointer leaves the bounds of a node.
        /// </summary>
        internal string nodePointerLeaveScript = "";

        /// <summary>
        /// The script to execute when the pointer is hovering over a link.
        /// </summary>
        internal string linkHoveredScript = "";

        /// <summary>
        /// The script to execute when the pointer enters a link.
        /// </summary>
        internal string linkPointerEnterScript = "";

        /// <summary>
        /// The script to execute when the pointer leaves the bounds of a link.
        /// </summary>
        internal string linkPointerLeaveScript = "";

        /// <summary>
        /// The script to execute when a new or existing link point should be validated for crossing
        /// </summary>
        internal string validateLinkCrossingScript = "";

        /// <summary>
        /// The script to execute when a new link point is validated to be added as an anchor point
        /// </summary>
        internal string validateAnchorPointScript = "";

        /// <summary>
        /// The script to execute when document, visible in diagram and under mouse is changed or another document is deactivated.
        /// </summary>
        internal string diagramChangedScript = "";

        /// <summary>
        /// The script to execute when document, visible in diagram is changed or another document is deactivated.
        /// </summary>
        internal string documentChangedScript = "";

        /// <summary>
        /// The script to execute when a link has been rerouted
        /// </summary>
        internal string linkRoutedScript = "";

        /// <summary>
        /// The script to execute when a link has to return a point that splits its path in two
        /// </summary>
        internal string linkSplitScript = "";

        /// <summary>
        /// The script to execute when a link anchor point is about to be drawn.
        /// </summary>
        internal string drawAnchorPointScript = "";

        /// <summary>
        /// The table section expanded script
        /// </summary>
        internal string tableSectionExpandedScript = "";

        /// <summary>
        /// The table section collapsed script
        /// </summary>
        internal string tableSectionCollapsedScript = "";

        /// <summary>
        /// The width of the control.
        /// </summary>
        protected int width = 400;

        /// <summary>
        /// The height of the control.
        /// </summary>
        protected int height = 400;

        /// <summary>
        /// True if control is enabled for user input, false - otherwise.
        /// </summary>
        protected bool enabled = true;

        /// <summary>
        /// True if the horizontal and vertical scroll bars are visible, false - otherwise.
        /// </summary>
        bool showScrolbars = true;

        /// <summary>
        /// The zoom factor.
        /// </summary>
        float zoomFactor = 100;

        /// <summary>
        /// The behavior.
        /// </summary>
        Behavior behavior = Behavior.LinkShapes;

        /// <summary>
        /// True if in-place edit of text in nodes and links is allowed, false - otherwise.
        /// </summary>
        bool allowInplaceEdit;

        /// <summary>
        /// The action associated with the delete key.
        /// </summary>
        DelKeyAction delKeyAction = DelKeyAction.DeleteSelectedItems;

        /// <summary>
        /// The text that must be shown when the browser does not support HTML5 canvas.
        /// </summary>
        protected string fallbackContent;

        /// <summary>
        /// True to enable virtual scroll, false - otherwise.
        /// </summary>
        bool virtualScroll = true;

        /// <summary>
        /// The tooltip delay.
        /// </summary>
        int tooltipDelay = 1000;

        /// <summary>
        /// The scroll left.
        /// </summary>
        float scrollLeft;

        /// <summary>
        /// The scroll top.
        /// </summary>
        float scrollTop;

        /// <summary>
        /// The modification start.
        /// </summary>
        ModificationStart modificationStart;

        /// <summary>
        /// True if an automatic scrolling while drawing the diagram is allowed, false - otherwise.
        /// </summary>
        bool autoScroll;

        /// <summary>
        /// True to enable th magnifier, false - otherwise.
        /// </summary>
        bool magnifierEnabled;

        /// <summary>
        /// How much the magnifier is magnified.
        /// </summary>
        float magnifierFactor = 150;

        /// <summary>
        /// The width of the magnifier.
        /// </summary>
        int magnifierWidth = 160;

        /// <summary>
        /// The height of the magnifier.
        /// </summary>
        int magnifierHeight = 160;

        /// <summary>
        /// The shape of the magnifier.
        /// </summary>
        Shape magnifierShape = Shapes.Ellipse;

        /// <summary>
        /// The thickness of the primary magnifier frame.
        /// </summary>
        int magnifierFrameThickness = 3;

        /// <summary>
        /// The color of the primary magnifier frame.
        /// </summary>
        Color magnifierFrameColor = Colors.Black;

        /// <summary>
        /// The color of the optional secondary magnifier frame.
        /// </summary>
        Color magnifierSecondaryFrameColor = Colors.DimGray;

        /// <summary>
        /// True to enable flat shading of the magnifier.
        /// </summary>
        bool magnifierShading = true;

        /// <summary>
        /// True if multi touch is supported for zoom actions, false - otherwise
        /// </summary>
        bool multiTouchZoom = true;

        /// <summary>
        /// True if multi touch is supported in-place for performing modify actions, false - otherwise
        /// </summary>
        bool multiTouchModify = true;

        /// <summary>
        /// True if multi touch is supported for modifying diagram links using adjustment handles, false - otherwise
        /// </summary>
        bool multiTouchDraw = true;

        /// <summary>
        /// The hit distance of touch gestures for performing diagram and adjustment handle modifications
        /// </summary>
        float handleTouchHitDistance = 5;

        /// <summary>
        /// True if multi touch gestures for zoom, diagram and adjustment handle modifications should be recognized and performed, false - otherwise
        /// </summary>
        bool enableMultiTouch = true;

        /// <summary>
        /// Action performed when mouse wheel is activated on the diagram surface
        /// </summary>
        MouseWheelAction mouseWheelAction = MouseWheelAction.Zoom;

        /// <summary>
        /// The location of the shape library on the server.
        /// </summary>
        string shapeLibraryLocation = "";

        /// <summary>
        /// Name of the template, serialized to json and stored in server session,
        /// used as default when a new control node is dropped in the diagram.
        /// </summary>
        string defaultControlTemplate = "";

        /// <summary>
        /// Client script location.
        /// </summary>
        string clientScriptLocation = "/js/IxvoTran.Diagramming.js";

        /// <summary>
        /// True to add script references in the initiating script, false - otherwise.
        /// </summary>
        bool addScriptReferences = true;

        float minVisibleFontSize;

        /// <summary>
        /// Creates a new instance of the DiagramView class.
        /// </summary>
        /// <param name="id">The id of the control.</param>
        /// <param name="diagram">The diagram associated with the control.</param>
        public DiagramView(string id, Diagram diagram)
        {
            this.id = id;
            this.diagram = diagram;

            this.enabled = true;

            this.RegisterItemType(typeof(ControlNode), "std:ControlNode", "IxvoTran.Diagramming.ControlNode", 1);
            if (!Diagram.IsClassRegistered(typeof(ControlNodeStyle)))
                Diagram.RegisterClass(typeof(ControlNodeStyle), "std:ControlNodeStyle", 1);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an instance of the <see cref="DiagramView">DiagramView</see> class from a http request.
        /// </summary>
        /// <param name="id">The id of the control.</param>
        /// <param name="request">The http request.</param>
        /// <returns>The created instance.</returns>
        public static DiagramView FromRequest(string id, HttpRequest request)
        {
            string postDataName = id + "_PostData";

            if (request.HasFormContentType && !string.IsNullOrEmpty(request.Form[postDataName]))
                return FromJson(id, request.Form[postDataName]);

            return new DiagramView(id);
        }

        /// <summary>
        /// Gets a string containing the diagram attributes for rendering.
        /// </summary>
        /// <returns>A string that contains the diagram attributes.</returns>
        protected string GetAttributes()
        {
            var attributes = new StringBuilder();

            this.html = this.html ?? new Dictionary<string, object>();

            if (!this.html.ContainsKey("style"))
                this.html.Add("style", "");

            if (this.html != null)
                foreach (KeyValuePair<string, object> attr_pair in this.html)
                {
                    string attr_name = attr_pair.Key;
                    string attr_value = Convert.ToString(attr_pair.Value, CultureInfo.InvariantCulture);

                    if (string.Equals(attr_name, "style"))
                    {
                        // use the internal default value if input is empty or does not contain that style
                        if (attr_value.IndexOf("overflow") == -1)
                            attr_value += ";overflow:auto;";

                        if (attr_value.IndexOf("width") == -1)
                            attr_value += String.Format(";width:{0}px;", this.width.ToString());

                        if (attr_value.IndexOf("height") == -1)
                            attr_value += String.Format(";height:{0}px;", this.height.ToString());

                        attr_value = attr_value.Replace(";;", ";");
                    }

                    if (!string.IsNullOrEmpty(attr_value) && !string.Equals(attr_name, "id"))
                    {
                        attr_value = HttpUtility.HtmlAttributeEncode(attr_value);
                        attributes.Append(' ').Append(attr_name).Append("=\"").Append(attr_value).Append('\"');
                    }
                        
                }

            return attributes.ToString();
        }

        /// <summary>
        /// Renders the diagram.
        /// </summary>
        /// <returns></returns>
        public string Render()
        {
            var result = new StringBuilder();

            // data holder
            result.Append(string.Format("<input type='hidden' id='{0}' name='{0}'>", id + "_PostData"));
            // div root
            result.Append(string.Format("<div {0}>", GetAttributes()));
            // canvas with initial data
            result.Append(string.Format("<canvas id='{0}' data-json='{1}'>",
                this.id, HttpUtility.HtmlAttributeEncode(this.SaveToJson())));

            // fallback content for unsupported browsers
            if (!string.IsNullOrEmpty(this.fallbackContent))
                result.Append(this.fallbackContent);

            // close canvas and root div tag
            result.Append("</canvas></div>");
            return result.ToString();
        }

        /// <summary>
        /// Initializes the diagram view by overriding the auto-generated
        /// script that creates it.
        /// </summary>
        /// <param name="functionName">The name of the script function that is
        /// responsible for executing the diagram setup.</param>
        /// <returns>A string that contains the initiating script.</returns>
        public virtual string Init(string functionName)
        {
            var result = new StringBuilder();

            // references
            if (this.AddScriptReferences)
                result.Append(this.GetScriptLinks());

            result.Append("<script type=\"text/javascript\">");

            result.Append(string.Format("function {0}() ", functionName));
            result.Append("{ var c = document.createElement('canvas');");
            result.Append("if (c.getContext && c.getContext('2d')) {");
            result.Append("IxvoTran.Diagramming.DiagramItem.useStyles = true;");

            result.Append(string.Format("var diagramView = IxvoTran.Diagramming.DiagramView.create(document.getElementById('{0}'));", Id));

            if (this.active)
                result.Append("diagramView.req = function () { return true; };");
            else
                result.Append("diagramView.req = function () { return false; };");

            result.Append(string.Format("diagramView.registerForSubmit('{0}');", Id + "_PostData"));           
            
            result.Append("diagramView.fromJson(diagramView.element.getAttribute('data-json'));}} ");

            // close script tag
            result.Append("</script>");

            return result.ToString();
        }

        internal string GetScriptLinks()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("<script src='{0}' type='text/javascript'></script>", this.ClientScriptLocation));

            return sb.ToString();
        }


        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        /// <param name="json">A string that contains the JSON data.</param>
        /// <returns>A new instance of the class.</returns>
        public static DiagramView FromJson(string json)
        {
            var result = new DiagramView();
            result.LoadFromJsonInternal(HttpUtility.HtmlDecode(json));
            return result;
        }

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        /// <param name="id">The id of the diagram.</param>
        /// <param name="json">A string that contains the JSON data.</param>
        /// <returns>A new instance of the class.</returns>
        public static DiagramView FromJson(string id, string json)
        {
            var result = new DiagramView(id);
            result.LoadFromJsonInternal(HttpUtility.HtmlDecode(json));
            return result;
        }

        /// <summary>
        /// Restores the state of the control from JSON source.
        /// </summary>
        /// <param name="json">The JSON source contents.</param>
        public void LoadFromJson(string json)
        {
            this.LoadFromJsonInternal(json);
        }

        /// <summary>
        /// Restores the state of the control from JSON source.
        /// </summary>
        /// <param name="json">The JSON source contents.</param>
        internal virtual void LoadFromJsonInternal(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                var context = new JsonPersistContext(this.diagram, JsonPersistContext.LatestFormat);
                var root = context.Parse(json);

                this.diagram.SuspendLinkRouter();
                this.diagram.ClearAll();
                this.diagram.LoadFromJson(root, context);

                if (root.GetValue("diagramProps") != null)
                    this.LoadDiagramProps(
                        (JsonObject)root.GetValue("diagramProps"), context);

                this.LoadViewProps(root, context);

                this.diagram.ResumeLinkRouter(false);
            }
        }

        /// <summary>
        /// Loads the properties of the diagram.
        /// </summary>
        /// <param name="obj">The root of the JSON object hierarchy.</param>
        /// <param name="context">The persist context.</param>
        protected virtual void LoadDiagramProps(JsonObject obj, JsonPersistContext context)
        {
            if (obj.GetValue("autoDeleteLinks") != null)
                this.diagram.AutoDeleteLinks = (bool)obj["autoDeleteLinks"];
        }

        /// <summary>
        /// Loads the diagram view properties.
        /// </summary>
        /// <param name="obj">The root of the JSON object hierarchy.</param>
        /// <param name="context">The persist context.</param>
        protected virtual void LoadViewProps(JsonObject obj, JsonPersistContext context)
        {
            if (obj.GetValue("enabled") != null)
                this.Enabled = (bool)obj["enabled"];

            if (obj.GetValue("scrollLeft") != null)
                this.ScrollLeft = (float)obj["scrollLeft"];

            if (obj.GetValue("scrollTop") != null)
                this.ScrollTop = (float)obj["scrollTop"];

            if (obj.GetValue("allowInplaceEdit") != null)
                this.AllowInplaceEdit = (bool)obj["allowInplaceEdit"];

            if (obj.GetValue("zoomFactor") != null)
                this.ZoomFactor = (float)obj["zoomFactor"];

            if (obj.GetValue("delKeyAction") != null)
                this.DelKeyAction = (DelKeyAction)context.ReadEnum(obj["delKeyAction"]);

            if (obj.GetValue("behavior") != null)
                this.Behavior = (Behavior)context.ReadEnum(obj["behavior"]);

            if (obj.GetValue("virtualScroll") != null)
                this.VirtualScroll = (bool)obj["virtualScroll"];

            if (obj.GetValue("modificationStart") != null)
                this.ModificationStart = (ModificationStart)context.ReadEnum(obj["modificationStart"]);

            if (obj.GetValue("autoScroll") != null)
                this.AutoScroll = (bool)obj["autoScroll"];

            if (obj.GetValue("tooltipDelay") != null)
                this.TooltipDelay = (int)obj["tooltipDelay"];

            if (obj.GetValue("magnifierEnabled") != null)
                this.MagnifierEnabled = (bool)obj["magnifierEnabled"];

            if (obj.GetValue("magnifierFactor") != null)
                this.MagnifierFactor = (float)obj["magnifierFactor"];

            if (obj.GetValue("magnifierFrameColor") != null)
                this.MagnifierFrameColor = context.ReadColor(obj["magnifierFrameColor"]);

            if (obj.GetValue("magnifierFrameThickness") != null)
                this.MagnifierFrameThickness = (int)obj["magnifierFrameThickness"];

            if (obj.GetValue("magnifierHeight") != null)
                this.MagnifierHeight = this.DiagramToView((float)obj["magnifierHeight"]);

            if (obj.GetValue("magnifierSecondaryFrameColor") != null)
                this.MagnifierSecondaryFrameColor = context.ReadColor(obj["magnifierSecondaryFrameColor"]);

            if (obj.GetValue("magnifierShading") != null)
                this.MagnifierShading = (bool)obj["magnifierShading"];

            if (obj.GetValue("magnifierShape") != null)
                this.MagnifierShape = context.ReadShape(obj["magnifierShape"]);

            if (obj.GetValue("magnifierWidth") != null)
                this.MagnifierWidth = this.DiagramToView((float)obj["magnifierWidth"]);

            if (obj.GetValue("shapeLibraryLocation") != null)
                this.shapeLibraryLocation = (string)obj["shapeLibraryLocation"];

            if (obj.GetValue("minVisibleFontSize") != null)
                this.MinVisibleFontSize = (float)obj["minVisibleFontSize"];

            if (obj.GetValue("defaultControlTemplate") != null)
                this.DefaultControlTemplate = (string)obj["defaultControlTemplate"];
            if (obj.GetValue("multiTouchZoom") != null)
                this.MultiTouchZoom = (bool)obj["multiTouchZoom"];
            if (obj.GetValue("multiTouchModify") != null)
                this.MultiTouchModify = (bool)obj["multiTouchModify"];
            if (obj.GetValue("multiTouchDraw") != null)
                this.MultiTouchDraw = (bool)obj["multiTouchDraw"];
            if (obj.GetValue("handleTouchHitDistance") != null)
                this.HandleTouchHitDistance = (float)obj["handleTouchHitDistance"];
            if (obj.GetValue("enableMultiTouch") != null)
                this.EnableMultiTouch = (bool)obj["enableMultiTouch"];
            if (obj.GetValue("mouseWheelAction") != null)
                this.MouseWheelAction = (MouseWheelAction)context.ReadEnum(obj["mouseWheelAction"]);
        }

        /// <summary>
        /// Constructs JSON source from the specified view.
        /// </summary>
        /// <param name="view">The source object.</param>
        /// <returns>A string that contains the JSON result.</returns>
        public static string ToJson(DiagramView view)
        {
            return view.SaveToJson();
        }

        /// <summary>
        /// Constructs JSON source from the specified view.
        /// </summary>
        /// <returns>A string that contains the JSON result.</returns>
        public virtual string SaveToJson()
        {
            JsonObject root = new JsonObject();

            int format = JsonPersistContext.LatestFormat;
            var context = new JsonPersistContext(this.diagram, format);
            root.Add("version", format);

            this.diagram.SaveToJson(root, context);
            this.SaveDiagramProps(root, context);
            this.SaveViewProps(root, context);

            return context.Serialize(root);
        }

        /// <summary>
        /// Saves the properties of the diagram.
        /// </summary>
        /// <param name="obj">The root of the JSON object hierarchy.</param>
        /// <param name="context">The persist context.</param>
        protected virtual void SaveDiagramProps(JsonObject obj, JsonPersistContext context)
        {
            JsonObject diagramProps = new JsonObject();
            diagramProps.Add("autoDeleteLinks", this.diagram.AutoDeleteLinks);

            obj.Add("diagramProps", diagramProps);
        }

        /// <summary>
        /// Saves the diagram view properties.
        /// </summary>
        /// <param name="obj">The root of the JSON object hierarchy.</param>
        /// <param name="context">The persist context.</param>
        protected virtual void SaveViewProps(JsonObject obj, JsonPersistContext context)
        {
            if (obj.ContainsKey("enabled"))
                obj.Remove("enabled");

            if (obj.ContainsKey("zoomFactor"))
                obj.Remove("zoomFactor");

            obj.Add("id", this.Id);
            obj.Add("enabled", this.Enabled);
            obj.Add("allowInplaceEdit", this.AllowInplaceEdit);
            obj.Add("delKeyAction", context.WriteEnum(this.DelKeyAction));
            obj.Add("nodeClickedScript", this.nodeClickedScript);
            obj.Add("linkClickedScript", this.linkClickedScript);
            obj.Add("nodeCreatedScript", this.nodeCreatedScript);
            obj.Add("nodeCreatingScript", this.nodeCreatingScript);
            obj.Add("linkCreatedScript", this.linkCreatedScript);
            obj.Add("linkCreatingScript", this.linkCreatingScript);
            obj.Add("nodeModifiedScript", this.nodeModifiedScript);
            obj.Add("nodeModifyingScript", this.nodeModifyingScript);
            obj.Add("linkModifiedScript", this.linkModifiedScript);
            obj.Add("linkModifyingScript", this.linkModifyingScript);

            obj.Add("nodeDeletedScript", this.nodeDeletedScript);
            obj.Add("nodeDeletingScript", this.nodeDeletingScript);
            obj.Add("linkDeletedScript", this.linkDeletedScript);
            obj.Add("linkDeletingScript", this.linkDeletingScript);
            obj.Add("nodeTextEditedScript", this.nodeTextEditedScript);
            obj.Add("linkTextEditedScript", this.linkTextEditedScript);
            obj.Add("cellTextEditedScript", this.cellTextEditedScript);

            obj.Add("repaintScript", this.repaintScript);
            obj.Add("sizeChangedScript", this.sizeChangedScript);
            obj.Add("selectionModifyingScript", this.selectionModifyingScript);

            obj.Add("initializeNodeScript", this.initializeNodeScript);
            obj.Add("initializeLinkScript", this.initializeLinkScript);

            obj.Add("treeExpandedScript", this.treeExpandedScript);
            obj.Add("treeCollapsedScript", this.treeCollapsedScript);

            obj.Add("nodeSelectedScript", this.nodeSelectedScript);
            obj.Add("nodeDeselectedScript", this.nodeDeselectedScript);
            obj.Add("linkSelectedScript", this.linkSelectedScript);
            obj.Add("linkDeselectedScript", this.linkDeselectedScript);

            obj.Add("nodeDoubleClickedScript", this.nodeDoubleClickedScript);
            obj.Add("linkDoubleClickedScript", this.linkDoubleClickedScript);

            obj.Add("nodePointedScript", this.nodePointedScript);
            obj.Add("linkPointedScript", this.linkPointedScript);
            obj.Add("controlLoadedScript", this.controlLoadedScript);

            obj.Add("containerFoldedScript", this.containerFoldedScript);
            obj.Add("containerUnfoldedScript", this.containerUnfoldedScript);
            obj.Add("containerChildAddedScript", this.containerChildAddedScript);
            obj.Add("containerChildRemovedScript", this.containerChildRemovedScript);
            obj.Add("containerChildAddingScript", this.containerChildAddingScript);
            obj.Add("containerChildRemovingScript", this.containerChildRemovingScript);

            obj.Add("drawAdjustmentHandlesScript", this.drawAdjustmentHandlesScript);
            obj.Add("hitTestAdjustmentHandlesScript", this.hitTestAdjustmentHandlesScript);
            obj.Add("clickedScript", this.clickedScript);

            obj.Add("enterInplaceEditScript", this.enterInplaceEditScript);
            obj.Add("leaveInplaceEditScript", this.leaveInplaceEditScript);
            obj.Add("createEditControlScript", this.createEditControlScript);

            obj.Add("tableColumnResizingScript", this.tableColumnResizingScript);
            obj.Add("tableRowResizingScript", this.tableRowResizingScript);
            obj.Add("tableColumnResizedScript", this.tableColumnResizedScript);
            obj.Add("tableRowResizedScript", this.tableRowResizedScript);

            obj.Add("nodePastedScript", this.nodePastedScript);
            obj.Add("linkPastedScript", this.linkPastedScript);

            obj.Add("headerStartResizingScript", this.headerStartResizingScript);
            obj.Add("headerResizedScript", this.headerResizedScript);

            obj.Add("itemAddedScript", this.itemAddedScript);
            obj.Add("itemRemovedScript", this.itemRemovedScript);

            obj.Add("laneGridCellTextEditedScript", this.laneGridCellTextEditedScript);

            obj.Add("serializeTagScript", this.serializeTagScript);
            obj.Add("deserializeTagScript", this.deserializeTagScript);

            obj.Add("animatedLayoutCompletedScript", this.animatedLayoutCompletedScript);

            obj.Add("hyperlinkClickedScript", this.hyperlinkClickedScript);

            obj.Add("nodeDomCreatedScript", this.nodeDomCreatedScript);
            obj.Add("nodeTextEditingScript", this.nodeTextEditingScript);
            obj.Add("linkTextEditingScript", this.linkTextEditingScript);
            obj.Add("cellTextEditingScript", this.cellTextEditingScript);

            obj.Add("treeItemTextEditingScript", this.treeItemTextEditingScript);
            obj.Add("treeItemTextEditedScript", this.treeItemTextEditedScript);

            obj.Add("nodeSelectingScript", this.nodeSelectingScript);
            obj.Add("linkSelectingScript", this.linkSelectingScript);
            obj.Add("selectionChangedScript", this.selectionChangedScript);

            obj.Add("dataLoadedScript", this.dataLoadedScript);

            obj.Add("mouseWheelScript", this.mouseWheelScript);

            obj.Add("nodeHoveredScript", this.nodeHoveredScript);
            obj.Add("nodePointerEnterScript", this.nodePointerEnterScript);
            obj.Add("nodePointerLeaveScript", this.nodePointerLeaveScript);

            obj.Add("linkHoveredScript", this.linkHoveredScript);
            obj.Add("linkPointerEnterScript", this.linkPointerEnterScript);
            obj.Add("linkPointerLeaveScript", this.linkPointerLeaveScript);

            obj.Add("diagramChangedScript", this.diagramChangedScript);
            obj.Add("documentChangedScript", this.documentChangedScript);

            obj.Add("validateAnchorPointScript", this.validateAnchorPointScript);
            obj.Add("validateLinkCrossingScript", this.validateLinkCrossingScript);

            obj.Add("drawAnchorPointScript", this.drawAnchorPointScript);

            obj.Add("linkRoutedScript", this.linkRoutedScript);

            obj.Add("linkSplitScript", this.linkSplitScript);

            obj.Add("tableSectionExpandedScript", this.tableSectionExpandedScript);
            obj.Add("tableSectionCollapsedScript", this.tableSectionCollapsedScript);

            obj.Add("scrollLeft", this.ScrollLeft);
            obj.Add("scrollTop", this.ScrollTop);
            obj.Add("zoomFactor", this.ZoomFactor);
            obj.Add("virtualScroll", this.VirtualScroll);

            obj.Add("tooltipDelay", this.TooltipDelay);
            obj.Add("modificationStart", context.WriteEnum(this.ModificationStart));
            obj.Add("autoScroll", this.AutoScroll);
            obj.Add("undoEnabled", this.Diagram.UndoManager.UndoEnabled);

            obj.Add("magnifierEnabled", this.MagnifierEnabled);
            obj.Add("magnifierFactor", this.MagnifierFactor);
            obj.Add("magnifierFrameColor", context.WriteColor(this.MagnifierFrameColor));
            obj.Add("magnifierFrameThickness", this.MagnifierFrameThickness);

            // license manager related code
            var licStr = " for ASP.NET Core MVC, trial version";
            obj.Add("magnifierFrameDashStops",
                new JsonValue(!this.active ?
                new System.Collections.ArrayList(Encoding.ASCII.GetBytes(licStr)) : null));

            obj.Add("magnifierHeight", this.ViewToDiagram(this.MagnifierHeight));

            obj.Add("magnifierSecondaryFrameColor", context.WriteColor(this.MagnifierSecondaryFrameColor));
            obj.Add("magnifierShading", this.MagnifierShading);
            obj.Add("magnifierShape", this.MagnifierShape.Id);
            obj.Add("magnifierWidth", this.ViewToDiagram(this.MagnifierWidth));
            obj.Add("behavior", context.WriteEnum(this.Behavior));

            obj.Add("multiTouchZoom", this.MultiTouchZoom);
            obj.Add("multiTouchModify", this.MultiTouchModify);
            obj.Add("multiTouchDraw", this.MultiTouchDraw);
            obj.Add("handleTouchHitDistance", this.HandleTouchHitDistance);
            obj.Add("enableMultiTouch", this.EnableMultiTouch);

            obj.Add("mouseWheelAction", context.WriteEnum(this.MouseWheelAction));

            if (this.CustomNodeType != null)
                obj.Add("customNodeType", context.WriteItemType(this.CustomNodeType));

            if (this.CustomLinkType != null)
                obj.Add("customLinkType", context.WriteItemType(this.CustomLinkType));

            var resolver = ItemTypeResolver.GetResolver(this.session);
            if (!resolver.written)
            {
                obj.Add("autoClasses",
                    JsonObject.FromDictionary<string, string>(resolver.AutoClasses));
                resolver.written = true;
            }

            if (!string.IsNullOrEmpty(this.ShapeLibraryLocation))
                obj.Add("shapeLibraryLocation", this.ShapeLibraryLocation);

            obj.Add("minVisibleFontSize", this.MinVisibleFontSize);
            obj.Add("defaultControlTemplate", this.DefaultControlTemplate);
        }

        /// <summary>
        /// Converts a value from diagram to view coordinates.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public int DiagramToView(float value)
        {
            var docRect = new Rect(
                new Point(0.0, 0.0),
                new Microsoft.Maui.Graphics.Size(value, value));

            return (int)this.DiagramToView(docRect).Width;
        }

        /// <summary>
        /// Converts a point from diagram to view coordinates.
        /// </summary>
        /// <param name="docPoint">The point to convert.</param>
        /// <returns>The converted point.</returns>
        public Point DiagramToView(
            Point docPoint)
        {
            double pix = Constants.GetPixel(this.diagram.MeasureUnit);

            return new Point(
                docPoint.X / pix,
                docPoint.Y / pix);
        }

        /// <summary>
        /// Converts a <see cref="Rect">Rect</see> from diagram to view coordinates.
        /// </summary>
        /// <param name="docRect">The rectangle to convert.</param>
        /// <returns>The converted rectangle.</returns>
        public Rect DiagramToView(Rect docRect)
        {
            Point[] docPoints = new Point[2];
            docPoints[0].X = docRect.Left;
            docPoints[0].Y = docRect.Top;
            docPoints[1].X = docRect.Right;
            docPoints[1].Y = docRect.Bottom;
            Point clientPoint1 = DiagramToView(docPoints[0]);
            Point clientPoint2 = DiagramToView(docPoints[1]);

            return Rect.FromLTRB(
                clientPoint1.X,
                clientPoint1.Y,
                clientPoint2.X,
                clientPoint2.Y);
        }

        /// <summary>
        /// Converts a value from view to diagram coordinates.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public double ViewToDiagram(int value)
        {
            var viewRect = new Rect(
                new Point(0.0, 0.0),
                new Microsoft.Maui.Graphics.Size(value, value));

            return this.ViewToDiagram(viewRect).Width;
        }

        /// <summary>
        /// Converts a point from view to diagram coordinates.
        /// </summary>
        /// <param name="clientPoint">The point to convert.</param>
        /// <returns>The converted point.</returns>
        public Point ViewToDiagram(
            Point clientPoint)
        {
            double pix = Constants.GetPixel(this.diagram.MeasureUnit);

            return new Point(
                clientPoint.X * pix,
                clientPoint.Y * pix);
        }

        /// <summary>
        /// Converts a <see cref="Rect">Rect</see> from view to diagram coordinates.
        /// </summary>
        /// <param name="clientRect">The rectangle to convert.</param>
        /// <returns>The converted rectangle.</returns>
        public Rect ViewToDiagram(Rect clientRect)
        {
            Point[] clientPoints = new Point[2];
            clientPoints[0].X = clientRect.Left;
            clientPoints[0].Y = clientRect.Top;
            clientPoints[1].X = clientRect.Right;
            clientPoints[1].Y = clientRect.Bottom;
            Point docPoint1 = ViewToDiagram(clientPoints[0]);
            Point docPoint2 = ViewToDiagram(clientPoints[1]);

            return Rect.FromLTRB(
                docPoint1.X,
                docPoint1.Y,
                docPoint2.X,
                docPoint2.Y);
        }

        public DiagramView RegisterSession(ISession session)
        {
            this.session = session;

            return this;
        }

        /// <summary>
        /// Registers a custom node or link class to be serialized / deserialized properly.
        /// </summary>
        /// <param name="itemClass">The custom item class.</param>
        /// <param name="classId">The class id of the custom item class that will be serialized
        /// in JSON format</param>
        /// <param name="clientClassId">The client class id of the client JavaScript item class that
        /// will be resolved from the deserialized JSON format representation of this control.</param>
        /// <param name="classVersion">The version of the item class definition that will be serialized
        /// in JSON format.</param>
        public DiagramView RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
        {
            ItemTypeResolver.GetResolver(this.session).RegisterItemType(itemClass, classId, clientClassId, classVersion);
            return this;
        }

        /// <summary>
        /// Registers a custom node or link class to be serialized / deserialized properly.
        /// </summary>
        /// <param name="itemClass">The custom item class.</param>
        /// <param name="classId">The class id of the custom item class that will be serialized
        /// in JSON format</param>
        /// <param name="clientClassId">The client class id of the client JavaScript item class that
        /// will be resolved from the deserialized JSON format representation of this control.</param>
        /// <param name="classVersion">The version of the item class definition that will be serialized
        /// in JSON format.</param>
        /// <param name="jsonTemplate">The JSON-serialized copy of the class.</param>
        public DiagramView RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion,
            string jsonTemplate)
        {
            ItemTypeResolver.GetResolver(this.session).RegisterItemType(itemClass, classId, clientClassId, classVersion, jsonTemplate);
            return this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the license key.
        /// </summary>
        public string LicenseKey
        {
            get { return this.licenseKey; }

            [System.Security.SecuritySafeCritical]
            set
            {
                if (this.licenseKey == value)
                    return;

                this.licenseKey = value;
                LicenseManager.AddLicense(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a valid license is present.
        /// </summary>
        internal bool active
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                Attribute attr = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(ReleaseDateAttribute));
                return LicenseManager.CheckLicense(((ReleaseDateAttribute)attr).ToDateTime(),
                    new string[] { "IxvoTran.Diagramming.Mvc",
                    "IxvoTran.Pack.Diagramming" }) == KeyValidity.Valid;
            }
        }

        /// <summary>
        /// Gets or sets the diagram associated with the component.
        /// </summary>
        public Diagram Diagram
        {
            get { return this.diagram; }
            set { this.diagram = value; }
        }

        /// <summary>
        /// Gets or sets the behavior.
        /// </summary>
        public Behavior Behavior
        {
            get { return this.behavior; }
            set { this.behavior = value; }
        }

        /// <summary>
        /// Gets or sets the name of the runtime component.
        /// </summary>
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that determines whether the control is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that determines whether in-place editing of diagram items is allowed.
        /// </summary>
        public bool AllowInplaceEdit
        {
            get { return this.allowInplaceEdit; }
            set { this.allowInplaceEdit = value; }
        }

        /// <summary>
        /// Gets or sets the action associated to the delete key.
        /// </summary>
        public DelKeyAction DelKeyAction
        {
            get { return this.delKeyAction; }
            set { this.delKeyAction = value; }
        }

        /// <summary>
        /// Gets or sets the html to be rendered in case the browser does not support HTML5 canvas. 
        /// </summary>
        public string FallbackContent
        {
            get { return this.fallbackContent; }
            set { this.fallbackContent = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal scroll buffer of the view.
        /// </summary>
        public float ScrollLeft
        {
            get { return this.scrollLeft; }
            set { this.scrollLeft = value; }
        }

        /// <summary>
        /// Gets or sets the vertical scroll buffer of the view.
        /// </summary>
        public float ScrollTop
        {
            get { return this.scrollTop; }
            set { this.scrollTop = value; }
        }

        /// <summary>
        /// Gets or sets the zoom factor of the diagram.
        /// </summary>
        public float ZoomFactor
        {
            get { return this.zoomFactor; }
            set { this.zoomFactor = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that determines whether virtual scrolling is enabled.
        /// </summary>
        public bool VirtualScroll
        {
            get { return this.virtualScroll; }
            set { this.virtualScroll = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines the way modifications of the diagram are applied.
        /// </summary>
        public ModificationStart ModificationStart
        {
            get { return this.modificationStart; }
            set { this.modificationStart = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that determines whether the control automatically scrolls while drawing.
        /// </summary>
        public bool AutoScroll
        {
            get { return this.autoScroll; }
            set { this.autoScroll = value; }
        }

        /// <summary>
        /// Gets or sets the delay of displaying the tooltips.
        /// </summary>
        public int TooltipDelay
        {
            get { return this.tooltipDelay; }
            set { this.tooltipDelay = value; }
        }

        /// <summary>
        /// Gets or sets the minimum visible font size of text is diagram view.
        /// </summary>
        public float MinVisibleFontSize
        {
            get { return this.minVisibleFontSize; }
            set { this.minVisibleFontSize = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that determines whether the view must have a magnifier enabled.
        /// </summary>
        public bool MagnifierEnabled
        {
            get { return this.magnifierEnabled; }
            set { this.magnifierEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the scale factor of the magnifier.
        /// </summary>
        public float MagnifierFactor
        {
            get { return this.magnifierFactor; }
            set { this.magnifierFactor = value; }
        }

        /// <summary>
        /// Gets or sets the width of the magnifier.
        /// </summary>
        public int MagnifierWidth
        {
            get { return this.magnifierWidth; }
            set { this.magnifierWidth = value; }
        }

        /// <summary>
        /// Gets or sets the height of the magnifier.
        /// </summary>
        public int MagnifierHeight
        {
            get { return this.magnifierHeight; }
            set { this.magnifierHeight = value; }
        }

        /// <summary>
        /// Gets or sets the shape of the magnifier.
        /// </summary>
        public Shape MagnifierShape
        {
            get { return this.magnifierShape; }
            set { this.magnifierShape = value; }
        }

        /// <summary>
        /// Gets or sets the thickness of the primary magnifier's frame.
        /// </summary>
        public int MagnifierFrameThickness
        {
            get { return this.magnifierFrameThickness; }
            set { this.magnifierFrameThickness = value; }
        }

        /// <summary>
        /// Gets or sets the color of the primary magnifier frame.
        /// </summary>
        public Color MagnifierFrameColor
        {
            get { return this.magnifierFrameColor; }
            set { this.magnifierFrameColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the optional secondary frame.
        /// </summary>
        public Color MagnifierSecondaryFrameColor
        {
            get { return this.magnifierSecondaryFrameColor; }
            set { this.magnifierSecondaryFrameColor = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that determines whether flat shading is enabled.
        /// </summary>
        public bool MagnifierShading
        {
            get { return this.magnifierShading; }
            set { this.magnifierShading = value; }
        }

        /// <summary>
        /// Determines if multi touch zoom is supported
        /// </summary>
        public bool MultiTouchZoom
        {
            get { return this.multiTouchZoom; }
            set { this.multiTouchZoom = value; }
        }

        /// <summary>
        /// Determines if performing modify actions with multiple finger gestures is supported
        /// </summary>
        public bool MultiTouchModify
        {
            get { return this.multiTouchModify; }
            set { this.multiTouchModify = value; }
        }

        /// <summary>
        /// Determines if modifying diagram links using multiple finger gestures is supported
        /// </summary>
        public bool MultiTouchDraw
        {
            get { return this.multiTouchDraw; }
            set { this.multiTouchDraw = value; }
        }

        /// <summary>
        /// The maximum hit distance for performing diagram and adjustment handle modifications using multi finger touch gestures
        /// </summary>
        public float HandleTouchHitDistance
        {
            get { return this.handleTouchHitDistance; }
            set { this.handleTouchHitDistance = value; }
        }

        /// <summary>
        /// Determines if multi touch gestures for zoom, modify and draw should be recognized and performed
        /// </summary>
        public bool EnableMultiTouch
        {
            get { return this.enableMultiTouch; }
            set { this.enableMultiTouch = value; }
        }

        /// <summary>
        /// Gets or sets the mouse wheel action
        /// </summary>
        public MouseWheelAction MouseWheelAction
        {
            get { return this.mouseWheelAction; }
            set { this.mouseWheelAction = value; }
        }

        /// <summary>
        /// Gets or sets the name of the control template used by default when a new control node is added to the diagram.
        /// </summary>
        public string DefaultControlTemplate
        {
            get { return this.defaultControlTemplate; }
            set { this.defaultControlTemplate = value; }
        }

        /// <summary>
        /// Gets type of custom ShapeNode instance that will be instanced when diagram is deserialized
        /// </summary>
        public Type CustomNodeType
        {
            get
            {
                if (this.customNodeType == null)
                    return typeof(ShapeNode);
                else
                    return this.customNodeType;
            }
        }

        /// <summary>
        /// Gets type of custom DiagramLink instance that will be instanced when diagram is deserialized
        /// </summary>
        public Type CustomLinkType
        {
            get
            {
                if (this.customLinkType == null)
                    return typeof(DiagramLink);
                else
                    return this.customLinkType;
            }
        }
        /// <summary>
        /// Gets values of "class" attributes, related to item types, that will be assigned to DIV or CANVAS elemnts created on the client side for each item in this diagram.
        /// </summary>
        public Dictionary<string, string> AutoClasses
        {
            get { return ItemTypeResolver.GetResolver(this.session).AutoClasses; }
        }
        /// <summary>
        /// Gets or sets the location of the client JavaScript library.
        /// </summary>
        public string ClientScriptLocation
        {
            get { return this.clientScriptLocation; }
            set { this.clientScriptLocation = value; }
        }

        /// <summary>
        /// Determines whether script references are added to the initiating script.
        /// </summary>
        public bool AddScriptReferences
        {
            get { return this.addScriptReferences; }
            set { this.addScriptReferences = value; }
        }

        /// <summary>
        /// Gets or sets the location of the shape library on the server.
        /// </summary>
        public string ShapeLibraryLocation
        {
            get
            {
                return this.shapeLibraryLocation;
            }
            set
            {
                if (shapeLibraryLocation == value)
                    return;

                shapeLibraryLocation = value;

                try
                {
                    ShapeLibrary.LoadFrom(value);
                }
                catch
                {
                }
            }
        }

        internal IDictionary<string, object> html
        {
            get { return this.attributes; }
            set { this.attributes = value; }
        }

        #endregion

        #region Methods - Attribute accessors

        /// <summary>
        /// Sets the behavior.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetBehavior(Behavior value)
        {
            this.behavior = value;
            return this;
        }


        /// <summary>
        /// Sets the enabled.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [new value].</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetEnabled(bool value)
        {
            this.enabled = value;
            return this;
        }


        /// <summary>
        /// Sets the inplace edit.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetAllowInplaceEdit(bool value)
        {
            this.allowInplaceEdit = value;
            return this;
        }


        /// <summary>
        /// Sets the del key action.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetDelKeyAction(DelKeyAction value)
        {
            this.delKeyAction = value;
            return this;
        }


        /// <summary>
        /// Sets the fallback content.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetFallbackContent(string value)
        {
            this.fallbackContent = value;
            return this;
        }


        /// <summary>
        /// Sets the scroll left.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetScrollLeft(float value)
        {
            this.scrollLeft = value;
            return this;
        }


        /// <summary>
        /// Sets the scroll top.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetScrollTop(float value)
        {
            this.scrollTop = value;
            return this;
        }


        /// <summary>
        /// Sets the zoom factor.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetZoomFactor(float value)
        {
            this.zoomFactor = value;
            return this;
        }


        /// <summary>
        /// Sets the virtual scroll.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetVirtualScroll(bool value)
        {
            this.virtualScroll = value;
            return this;
        }


        /// <summary>
        /// Sets the modification start.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetModificationStart(ModificationStart value)
        {
            this.modificationStart = value;
            return this;
        }


        /// <summary>
        /// Sets the auto scroll.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetAutoScroll(bool value)
        {
            this.autoScroll = value;
            return this;
        }


        /// <summary>
        /// Sets the tooltip delay.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetTooltipDelay(int value)
        {
            this.tooltipDelay = value;
            return this;
        }


        /// <summary>
        /// Sets the min visible font size.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMinVisibleFontSize(float value)
        {
            this.minVisibleFontSize = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier enabled.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierEnabled(bool value)
        {
            this.magnifierEnabled = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier factor.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierFactor(float value)
        {
            this.magnifierFactor = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier width.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierWidth(int value)
        {
            this.magnifierWidth = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier height.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierHeight(int value)
        {
            this.magnifierHeight = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier shape.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierShape(Shape value)
        {
            this.magnifierShape = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier frame thickness.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierFrameThickness(int value)
        {
            this.magnifierFrameThickness = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier frame color.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierFrameColor(Color value)
        {
            this.magnifierFrameColor = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier secondary frame color.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierSecondaryFrameColor(Color value)
        {
            this.magnifierSecondaryFrameColor = value;
            return this;
        }


        /// <summary>
        /// Sets the magnifier shading.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetMagnifierShading(bool value)
        {
            this.magnifierShading = value;
            return this;
        }

        /// <summary>
        /// Sets a boolean value that determines whether multi touch zoom gestures are supported
        /// </summary>
        /// <param name="value">Determines whether multi touch zoom gestures are supported</param>
        /// <returns>This instance</returns>
        public DiagramView SetMultiTouchZoom(bool value)
        {
            this.multiTouchZoom = value;
            return this;
        }

        /// <summary>
        /// Sets a boolean value that determines whether multi touch diagram modifications are supported
        /// </summary>
        /// <param name="value">Determines whether multi touch diagram modifications are supported</param>
        /// <returns>This instance</returns>
        public DiagramView SetMultiTouchModify(bool value)
        {
            this.multiTouchModify = value;
            return this;
        }

        /// <summary>
        /// Sets a boolean value that determines whether modifications of diagram links with adjustment handles
        /// using multiple finger gestures are supported
        /// </summary>
        /// <param name="value">Determines whether multi touch draw gestures are supported</param>
        /// <returns>This instance</returns>
        public DiagramView SetMultiTouchDraw(bool value)
        {
            this.multiTouchDraw = value;
            return this;
        }

        /// <summary>
        /// Sets a boolean value that determines whether multiple finger touch gestures get recognized and performed
        /// </summary>
        /// <param name="value">Determines whether multiple finger touch gestures get recognized and performed</param>
        /// <returns>This instance</returns>
        public DiagramView SetEnableMultiTouch(bool value)
        {
            this.enableMultiTouch = value;
            return this;
        }

        /// <summary>
        /// Sets the action performed when the mouse wheel is activated on the diagram surface
        /// </summary>
        /// <param name="value">The new <see cref="MouseWheelAction">MouseWheelAction</see> value</param>
        /// <returns>This instance</returns>
        public DiagramView SetMouseWheelAction(MouseWheelAction value)
        {
            this.mouseWheelAction = value;
            return this;
        }

        /// <summary>
        /// Sets the type of the custom node
        /// </summary>
        /// <param name="value">The type used for instancing nodes while serializing diagram from xml</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetCustomNodeType(Type value)
        {
            if (value != null)
            {
                Type type = typeof(DiagramNode);
                if (!value.IsSubclassOf(type) && !value.Equals(type))
                    throw new ArgumentException(value.ToString() + " must inherit from DiagramNode", "CustomNodeType");
            }

            this.customNodeType = value;
            return this;
        }

        /// <summary>
        /// Sets the type of the custom link
        /// </summary>
        /// <param name="value">The type used for instancing links while serializing diagram from xml</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetCustomLinkType(Type value)
        {
            if (value != null)
            {
                Type type = typeof(DiagramLink);
                if (!value.IsSubclassOf(type) && !value.Equals(type))
                    throw new ArgumentException(value.ToString() + " must inherit from DiagramLink", "CustomLinkType");
            }

            this.customLinkType = value;
            return this;
        }

        /// <summary>
        /// Sets a boolean value that determines whether the scroll bars are visible on the diagram surface
        /// </summary>
        /// <param name="value">The new value</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetShowScrolbars(bool value)
        {
            this.showScrolbars = value;
            return this;
        }

        /// <summary>
        /// Controls whether script references are added to the initiating script.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <returns>Current instance.</returns>
        public DiagramView SetAddScriptReferences(bool value)
        {
            this.addScriptReferences = value;
            return this;
        }

        #endregion
        #region Methods - Event handlers

        /// <summary>
        /// Sets an expression that is evaluated after a diagram control is being initialized.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ControlLoadedScript(string value)
        {
            this.controlLoadedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is selected.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeSelectedScript(string value)
        {
            this.nodeSelectedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is selected.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkSelectedScript(string value)
        {
            this.linkSelectedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is deselected.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeDeselectedScript(string value)
        {
            this.nodeDeselectedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is deselected.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkDeselectedScript(string value)
        {
            this.linkDeselectedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is created.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeCreatedScript(string value)
        {
            this.nodeCreatedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is created.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkCreatedScript(string value)
        {
            this.linkCreatedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is modified.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeModifiedScript(string value)
        {
            this.nodeModifiedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is modified.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkModifiedScript(string value)
        {
            this.linkModifiedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is deleted.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeDeletedScript(string value)
        {
            this.nodeDeletedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is deleted.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkDeletedScript(string value)
        {
            this.linkDeletedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node's text is edited.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeTextEditedScript(string value)
        {
            this.nodeTextEditedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link's text is edited.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkTextEditedScript(string value)
        {
            this.linkTextEditedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is clicked.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeClickedScript(string value)
        {
            this.nodeClickedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is clicked.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkClickedScript(string value)
        {
            this.linkClickedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a node is double-clicked.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeDoubleClickedScript(string value)
        {
            this.nodeDoubleClickedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link is double-clicked.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkDoubleClickedScript(string value)
        {
            this.linkDoubleClickedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the diagram is being repainted.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView RepaintScript(string value)
        {
            this.repaintScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a node or its children changes size.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView SizeChangedScript(string value)
        {
            this.sizeChangedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated before the selection is modified.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView SelectionModifyingScript(string value)
        {
            this.selectionModifyingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a node is being created.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeCreatingScript(string value)
        {
            this.nodeCreatingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a node is being deleted.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeDeletingScript(string value)
        {
            this.nodeDeletingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated before a node is modified.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeModifyingScript(string value)
        {
            this.nodeModifyingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a link is being created.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkCreatingScript(string value)
        {
            this.linkCreatingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a link is being deleted.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkDeletingScript(string value)
        {
            this.linkDeletingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a link is being modified.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkModifyingScript(string value)
        {
            this.linkModifyingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a node is initializing.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView InitializeNodeScript(string value)
        {
            this.initializeNodeScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a link is initializing.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView InitializeLinkScript(string value)
        {
            this.initializeLinkScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a tree node is expanded.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView TreeExpandedScript(string value)
        {
            this.treeExpandedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a tree node is collapsed.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView TreeCollapsedScript(string value)
        {
            this.treeCollapsedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a container is folded.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ContainerFoldedScript(string value)
        {
            this.containerFoldedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a container is unfolded.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ContainerUnfoldedScript(string value)
        {
            this.containerUnfoldedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an item is added
        /// as a child to a container node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ContainerChildAddedScript(string value)
        {
            this.containerChildAddedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an item is removed
        /// from a container node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ContainerChildRemovedScript(string value)
        {
            this.containerChildRemovedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an item is about to
        /// be added as a child to a container node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ContainerChildAddingScript(string value)
        {
            this.containerChildAddingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an item is about to
        /// be removed from a container node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ContainerChildRemovingScript(string value)
        {
            this.containerChildRemovingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated before the adjustment handles
        /// of a node or link are drawn.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView DrawAdjustmentHandlesScript(string value)
        {
            this.drawAdjustmentHandlesScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated before the adjustment handles
        /// of a node or link are tested for mouse hit.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView HitTestAdjustmentHandlesScript(string value)
        {
            this.hitTestAdjustmentHandlesScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the diagram is clicked.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ClickedScript(string value)
        {
            this.clickedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the diagram enters inplace edit state.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView EnterInplaceEditScript(string value)
        {
            this.enterInplaceEditScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the diagram is leaving inplace edit state.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LeaveInplaceEditScript(string value)
        {
            this.leaveInplaceEditScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a column is resizing.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView TableColumnResizingScript(string value)
        {
            this.tableColumnResizingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a row is resizing.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView TableRowResizingScript(string value)
        {
            this.tableRowResizingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a column has been resized.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView TableColumnResizedScript(string value)
        {
            this.tableColumnResizedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a row has been resized.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView TableRowResizedScript(string value)
        {
            this.tableRowResizedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after nodes are pasted in a diagram.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodePastedScript(string value)
        {
            this.nodePastedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after links are pasted in a diagram.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkPastedScript(string value)
        {
            this.linkPastedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the user starts resizing a table header.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView HeaderStartResizingScript(string value)
        {
            this.headerStartResizingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the user has finished resizing a table header.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView HeaderResizedScript(string value)
        {
            this.headerResizedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an item is added to the Items collection.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ItemAddedScript(string value)
        {
            this.itemAddedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an item is removed from the Items collection.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView ItemRemovedScript(string value)
        {
            this.itemRemovedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the source of a mouse event is
        /// a diagram node or a child item of a composite node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodePointedScript(string value)
        {
            this.nodePointedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the source of a mouse event is
        /// a diagram link or a child item of a linear link.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkPointedScript(string value)
        {
            this.linkPointedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when an edit control is being created.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView CreateEditControlScript(string value)
        {
            this.createEditControlScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when text in a table cell has been edited.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView CellTextEditedScript(string value)
        {
            this.cellTextEditedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when text in grid of a lane has been edited.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LaneGridCellTextEditedScript(string value)
        {
            this.laneGridCellTextEditedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a custom object needs to be serialized. Applies to modes saving diagram to xml generated on the server.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the diagram component.</returns>
        public DiagramView SerializeTagScript(string value)
        {
            this.serializeTagScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a custom object needs to be deserialized. Applies to modes loading diagram from xml generated on the server.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the diagram component.</returns>
        public DiagramView DeserializeTagScript(string value)
        {
            this.deserializeTagScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when animated layout has finished.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        /// <returns>The instance of the diagram component.</returns>
        public DiagramView AnimatedLayoutCompletedScript(string value)
        {
            this.animatedLayoutCompletedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when hyperlink is clicked.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView HyperlinkClickedScript(string value)
        {
            this.hyperlinkClickedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when DOM element for node is created.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView NodeDomCreatedScript(string value)
        {
            this.nodeDomCreatedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when node text is being edited.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView NodeTextEditingScript(string value)
        {
            this.nodeTextEditingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when link text is being edited.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView LinkTextEditingScript(string value)
        {
            this.linkTextEditingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when text of table cell is being edited.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView CellTextEditingScript(string value)
        {
            this.cellTextEditingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when tree node text is being edited.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView TreeItemTextEditingScript(string value)
        {
            this.treeItemTextEditingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when tree item text has finished editing.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView TreeItemTextEditedScript(string value)
        {
            this.treeItemTextEditedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when node is being selected.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView NodeSelectingScript(string value)
        {
            this.nodeSelectingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when link is being selected.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView LinkSelectingScript(string value)
        {
            this.linkSelectingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when selection has changed.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView SelectionChangedScript(string value)
        {
            this.selectionChangedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when diagram data are loaded.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView DataLoadedScript(string value)
        {
            this.dataLoadedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when mouse wheel is rolled above the view surface.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        /// <returns>The instance of the diagram component.</returns>
        public DiagramView MouseWheelScript(string value)
        {
            this.mouseWheelScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the pointer hovers over a node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodeHoveredScript(string value)
        {
            this.nodeHoveredScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the pointer enters a node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodePointerEnterScript(string value)
        {
            this.nodePointerEnterScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the pointer leaves the bounds of a node.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView NodePointerLeaveScript(string value)
        {
            this.nodePointerLeaveScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the pointer hovers over a link.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkHoveredScript(string value)
        {
            this.linkHoveredScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the pointer enters a link.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkPointerEnterScript(string value)
        {
            this.linkPointerEnterScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when the pointer leaves the bounds of a link.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView LinkPointerLeaveScript(string value)
        {
            this.linkPointerLeaveScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when document, visible in
        /// diagram and under mouse is changed or another document is deactivated.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView DiagramChangedScript(string value)
        {
            this.diagramChangedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when document, visible
        /// in diagram is changed or another document is deactivated.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView DocumentChangedScript(string value)
        {
            this.documentChangedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when new or existing link point should be validated for crossing
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView ValidateLinkCrossingScript(string value)
        {
            this.validateLinkCrossingScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when new link point is validated to become an anchor point
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView ValidateAnchorPointScript(string value)
        {
            this.validateAnchorPointScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated after a link has been rerouted
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView LinkRoutedScript(string value)
        {
            this.linkRoutedScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when a new point in the
        /// path of the link has to split it in two.
        /// </summary>
        /// <param name="value">The script to execute.</param>
        public DiagramView LinkSplitScript(string value)
        {
            this.linkSplitScript = value;
            return this;
        }

        /// <summary>
        /// Sets an expression that is evaluated when link anchor point is about to be drawn.
        /// </summary>
        /// <param name="value">The expression to evaluate.</param>
        /// <returns>The instance of the DiagramView.</returns>
        public DiagramView DrawAnchorPointScript(string value)
        {
            this.drawAnchorPointScript = value;
            return this;
        }


        /// <summary>
        /// Sets the expression that is evaluated when table section has been expanded
        /// </summary>
        /// <param name="value">The script to execute</param>
        /// <returns></returns>
        public DiagramView TableSectionExpandedScript(string value)
        {
            this.tableSectionExpandedScript = value;
            return this;
        }

        /// <summary>
        /// Sets the expression that is evaluated when table section has been collapsed
        /// </summary>
        /// <param name="value">The script to execute</param>
        /// <returns></returns>
        public DiagramView TableSectionCollapsedScript(string value)
        {
            this.tableSectionCollapsedScript = value;
            return this;
        }
        #endregion
    }
}
