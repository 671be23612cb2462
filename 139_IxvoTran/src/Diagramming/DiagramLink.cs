/*
 * Models a directed connection between two diagram nodes as an ordered list of control points,
 * with the first point at the origin and the last at the destination, each end owned by a
 * connection point that ties it to a node or a dummy node. Layout helpers fill in the interior
 * points for each link shape: straight polylines, cascading links whose segments alternate between
 * horizontal and vertical, and Bezier curves that use three points per segment. Drag handlers,
 * grid routing, XML persistence and undo snapshots all rewrite that same list. Most edits finish
 * in OnShapeChanged, which refreshes the cached bounds, clears crossing caches and redraws the
 * path, arrowheads and text on a private Canvas.
 */
namespace IxvoTran.Diagramming {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Xml.Linq;
    using IxvoTran.Layout;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using IxvoTran.Scripting;
    using System.Linq;
    
    
    /// <summary>
    /// Represents an oriented association between diagram nodes.
    /// </summary>
    public class DiagramLink : DiagramItem, InplaceEditable, Routable {
        
        /// <summary>
        /// Identifies the <see cref="HeadBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadBrushProperty = DependencyProperty.Register("HeadBrush", typeof(Brush), typeof(DiagramLink), new PropertyMetadata(null, new PropertyChangedCallback(OnArrowheadBrushChanged)));

        /// <summary>
        /// Identifies the <see cref="BaseBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BaseBrushProperty = DependencyProperty.Register("BaseBrush", typeof(Brush), typeof(DiagramLink), new PropertyMetadata(null, new PropertyChangedCallback(OnArrowheadBrushChanged)));

        /// <summary>
        /// Identifies the <see cref="IntermediateBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntermediateBrushProperty = DependencyProperty.Register("IntermediateBrush", typeof(Brush), typeof(DiagramLink), new PropertyMetadata(null, new PropertyChangedCallback(OnArrowheadBrushChanged)));

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DiagramLink), new PropertyMetadata("", new PropertyChangedCallback(OnTextChanged)));

        /// <summary>
        /// Identifies the <see cref="HeadStroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadStrokeProperty = DependencyProperty.Register("HeadStroke", typeof(Brush), typeof(DiagramLink), new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Identifies the <see cref="HeadStrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadStrokeThicknessProperty = DependencyProperty.Register("HeadStrokeThickness", typeof(double), typeof(DiagramLink), new PropertyMetadata(1.0));

        /// <summary>
        /// Identifies the <see cref="AllowMoveStart"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowMoveStartProperty = DependencyProperty.Register("AllowMoveStart", typeof(bool), typeof(DiagramLink), new PropertyMetadata(((object)(true))));

        /// <summary>
        /// Identifies the <see cref="AllowMoveEnd"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowMoveEndProperty = DependencyProperty.Register("AllowMoveEnd", typeof(bool), typeof(DiagramLink), new PropertyMetadata(((object)(true))));
        /// <summary>
        /// One converter instance is shared by every link; BindHeadStrokeProperties passes it to
        /// the StrokeDashArray binding of each arrowhead path.
        /// </summary>
        static DashArrayConverter dashArrayConverter = new DashArrayConverter();
        /// <summary>
        /// Connection points for the two ends. A null destination is tolerated in a few places
        /// (UpdateNodeCollections, UpdatePosFromOrgAndDest), but most methods dereference both
        /// without checking.
        /// </summary>
        private ConnectionPoint originConnection;
        private ConnectionPoint destinationConnection;
        /// <summary>
        /// Candidate connection for the end handle being dragged. UpdateTargetConnection sets or
        /// clears it on every mouse move, and EndDrag commits it as the new origin or destination.
        /// </summary>
        private ConnectionPoint targetConnection;
        /// <summary>
        /// Control points, always at least two. Polyline and cascading links hold segments + 1
        /// points; Bezier links hold 3 × segments + 1, so two Bezier segments take 7 points.
        /// StartPoint and EndPoint read and write the first and last entries directly.
        /// </summary>
        private List<Point> points;
        /// <summary>
        /// Cached bounds taken from GetBounds in OnShapeChanged. ResetCrossings uses the old value
        /// before it is overwritten, and UpdateArrowShape measures arrowhead positions from its
        /// top-left corner, so it has to be current before arrowheads are drawn.
        /// </summary>
        internal Rect bounds;
        private bool @dynamic;
        private Shape headShape;
        private Shape baseShape;
        private Shape intermediateShape;
        private double headShapeSize;
        private double baseShapeSize;
        private double intermediateShapeSize;
        /// <summary>
        /// When one of these flags is false, the next UpdateArrowShape call rebuilds that outline
        /// geometry from its Shape. When true, the existing geometry is only given a new transform.
        /// </summary>
        private bool headGeomValid;
        private bool baseGeomValid;
        private bool intermGeomValid;
        /// <summary>
        /// When true, DoRoute overloads that are not forced route the link; when false they return
        /// false at once.
        /// </summary>
        private bool autoRoute;
        /// <summary>
        /// Stays null until a label is added or loaded. Assign it only through the Labels setter,
        /// which subscribes OnLabelsChanged so labels get added to and removed from the canvas.
        /// </summary>
        private ObservableCollection<LinkLabel> labels;
        private Path path;
        private Path pathBaseOutline;
        private Path pathHeadOutline;
        /// <summary>
        /// The link shape decides how many points make up a segment, how interior points are laid
        /// out and which geometry builder CreateVisuals uses.
        /// </summary>
        private LinkShape shape;
        private Canvas canvas;
        /// <summary>
        /// Binds an arrowhead's Fill to the link's Brush property. FillArrowhead reapplies it when
        /// an arrowhead brush is cleared to null.
        /// </summary>
        private Binding shapeFillBinding;
        /// <summary>
        /// These three statics are shared by every link instance. They remember the last mouse
        /// press on any link text block so that OnTextBlockMouseDown can spot a second press on the
        /// same block.
        /// </summary>
        private static TextBlock clickBlock;
        private static Point clickPoint;
        private static DateTime clickTime;
        private TextBlock textBlock;
        /// <summary>
        /// True when the first segment of a cascading link runs horizontally. Segment k runs
        /// horizontally when this flag is true and k is even, or when the flag is false and k is
        /// odd.
        /// </summary>
        private bool cascadeStartHorizontal = true;
        /// <summary>
        /// Auto lets the layout code choose the start direction from the dominant axis between the
        /// ends; Horizontal or Vertical fixes it.
        /// </summary>
        private Orientation cascadeOrientation = Orientation.Auto;
        /// <summary>
        /// Extra decoration paths that each shape adds to the canvas. The lists record them so the
        /// next update can remove them before adding new ones.
        /// </summary>
        private List<Path> headDecorations = new List<Path>();
        private List<Path> baseDecorations = new List<Path>();
        private List<Path> intermediateDecorations = new List<Path>();
        /// <summary>
        /// One outline path per segment for intermediate shapes, created by InitIntermediateShapes
        /// and rebuilt whenever the segment count changes.
        /// </summary>
        private List<Path> intermediateOutlines = new List<Path>();
        /// <summary>
        /// When true, connection changes skip registering the link with nodes, and crossing lookups
        /// use the item count in place of this link's z index. Nothing shown here sets it to true.
        /// </summary>
        private bool standalone = false;
        
        /// <summary>
        /// Prepares a new <see cref="DiagramLink"/> for initialization in Diagram.CreateItem.
        /// </summary>
        public DiagramLink() {
            // InitStart has to run first: SetSegments and the StartPoint/EndPoint accessors need
            // the two-point list and visual tree it creates.
            this.InitStart();
            this.@dynamic = false;
            this.shape = LinkShape.Polyline;
            // The shape is assigned first because SetSegments sizes the list from it. For a
            // polyline with one segment, the list stays at two points.
            this.SetSegments(1);
            this.headShape = ArrowHeads.Arrow;
            this.baseShape = ArrowHeads.None;
            this.intermediateShape = ArrowHeads.None;
            // Without a diagram to supply defaults, every arrowhead gets size 13.
            this.headShapeSize = this.baseShapeSize = this.intermediateShapeSize = 13;
            this.autoRoute = false;
            // Marks all arrowhead geometry invalid, so the first UpdateArrowShapes call builds the
            // outlines from scratch.
            this.InitEnd();
        }
        
        /// <summary>
        /// Initializes a new instance of a link.
        /// </summary>
        /// <param name="parent">Diagram that will contain the new link.</param>
        public DiagramLink(IxvoTran.Diagramming.Diagram parent) : 
                base(parent) {
            // Every shape, size and behaviour setting is copied from the diagram's link defaults,
            // so a new link matches the diagram's current style.
            this.InitStart();
            this.@dynamic = parent.DynamicLinks;
            this.shape = parent.LinkShape;
            // SetSegments runs after the shape is copied, because Bezier links need three points
            // per segment.
            this.SetSegments(parent.LinkSegments);
            this.headShape = parent.LinkHeadShape;
            this.baseShape = parent.LinkBaseShape;
            this.intermediateShape = parent.LinkIntermediateShape;
            this.headShapeSize = parent.LinkHeadShapeSize;
            this.baseShapeSize = parent.LinkBaseShapeSize;
            this.intermediateShapeSize = parent.LinkIntermediateShapeSize;
            this.autoRoute = parent.RouteLinks;
            this.InitEnd();
        }
        
        /// <summary>
        /// Creates a copy of a link.
        /// </summary>
        /// <param name="prototype">The link that will be copied.</param>
        /// <remarks>Origin and destination of the new link are initialized 
        /// with dummy nodes. Set them as desired.</remarks>
        public DiagramLink(DiagramLink prototype) : 
                base(prototype) {
            // Copies shape, size and behaviour settings from the prototype. The ends are attached
            // to dummy connections placed at the prototype's end positions, not to its nodes.
            this.InitStart();
            this.@dynamic = prototype.Dynamic;
            this.shape = prototype.Shape;
            // SetSegments sizes the list here, but the ControlPoints assignment below replaces it
            // with the prototype's points anyway.
            this.SetSegments(prototype.SegmentCount);
            this.headShape = prototype.HeadShape;
            this.baseShape = prototype.BaseShape;
            this.intermediateShape = prototype.IntermediateShape;
            this.headShapeSize = prototype.HeadShapeSize;
            this.baseShapeSize = prototype.BaseShapeSize;
            this.intermediateShapeSize = prototype.IntermediateShapeSize;
            this.autoRoute = prototype.AutoRoute;
            // SetOrigin(Point) and SetDestination(Point) attach dummy connection points.
            // SetDestination also spreads the interior points between the two ends.
            this.SetOrigin(prototype.StartPoint);
            this.SetDestination(prototype.EndPoint);
            // Replaces the list just built with the value that Utilities.Clone returns for the
            // prototype's control points.
            this.ControlPoints = Utilities.Clone(prototype.ControlPoints);
            this.AllowMoveStart = prototype.AllowMoveStart;
            this.AllowMoveEnd = prototype.AllowMoveEnd;
            // Brushes, text and head stroke settings are taken from the prototype through
            // CopyLocalValue.
            this.CopyLocalValue(BaseBrushProperty, prototype);
            this.CopyLocalValue(IntermediateBrushProperty, prototype);
            this.CopyLocalValue(HeadBrushProperty, prototype);
            this.CopyLocalValue(TextProperty, prototype);
            this.CopyLocalValue(HeadStrokeProperty, prototype);
            this.CopyLocalValue(HeadStrokeThicknessProperty, prototype);
            // Invalidates the copied geometry so this link's arrowheads are rebuilt, not shared
            // with the prototype.
            this.InitEnd();
        }
        
        /// <summary>
        /// Initializes a new instance of a link.
        /// </summary>
        /// <param name="parent">Diagram that will contain the new link.</param>
        /// <param name="origin">Origin of the new link.</param>
        /// <param name="destination">Destination of the new link.</param>
        public DiagramLink(IxvoTran.Diagramming.Diagram parent, DiagramNode origin, DiagramNode destination) : 
                this(parent) {
            // No call to UpdatePoints(Point) - otherwise ControlPoints
            // will receive some inaccurate values here.
            this.SetOrigin(origin, origin.GetAnchor(origin.GetCenter(), true, this, false));
            // SetDestination also records the destination's relative position through
            // SaveEndRelative.
            this.SetDestination(destination, destination.GetAnchor(destination.GetCenter(), true, this, true));
            // Spreads the interior points between the start and the destination anchor, so the
            // border clipping below has sensible neighbouring points to aim at.
            this.UpdatePoints(this.destinationConnection.AnchorPointDetails.DiagramLocation);
            // With Action.Modify and routing off, the ends are clipped to the node outlines toward
            // points[1] and points[Count - 2], then snapped to anchors.
            this.PutEndPointsAtNodeBorders(Action.Modify, false);
            // Two calls to GetAnchor produce invalid anchor point details
            // for destination. Work around this by correcting relative position.
            this.UpdatePoints(this.destinationConnection.AnchorPointDetails.DiagramLocation);
            // Computes bounds, clears crossing caches and renders the link for the first time.
            this.OnShapeChanged(false, false);
        }
        
        /// <summary>
        /// Initializes a new instance of a link which connects the node at origin
        /// to an empty point in diagram space.
        /// </summary>
        /// <param name="parent">Diagram to contain the new link.</param>
        /// <param name="origin">The origin of the new link.</param>
        /// <param name="point">The link destination.</param>
        public DiagramLink(IxvoTran.Diagramming.Diagram parent, DiagramNode origin, Point point) : 
                this(parent) {
            // GetAnchor expects coordinates in the origin node's own space, so the diagram point
            // is transformed before anchor lookup, with snapping disabled.
            Point ptInNodeSpace = origin.TransformDiagramToItem(point);
            AnchorPointDetails details = origin.GetAnchor(ptInNodeSpace, false, this, false);
            this.SetOrigin(origin, details);
            // Places the start where the new origin connection reports its end point, which may
            // differ from the anchor's raw location.
            this.StartPoint = this.originConnection.GetEndPoint();
            this.EndPoint = point;
            // Sets the last point to the free end and spreads any interior points evenly between
            // the two ends.
            this.UpdatePoints(point);
            // The destination is a dummy connection at the free point, so the link has two
            // connection points even though it ends in empty space.
            this.destinationConnection = new DummyConnectionPoint(this, true, point);
        }
        
        /// <summary>
        /// Common initialization routine before ctor.
        /// </summary>
        private void InitStart() {
            // Two default points let StartPoint, EndPoint and SetSegments work before any layout
            // runs.
            this.points = new List<Point>(new Point[] {
                        new Point(),
                        new Point()});
            // Child order sets drawing order: the path first, then the base and head outlines,
            // then the text block. Intermediate outlines, decorations and labels are appended
            // later, so they draw on top.
            this.canvas = new Canvas();
            this.path = new Path();
            this.path.Stroke = Brushes.Black;
            // One binding object serves every arrowhead path and ties its Fill to this link's
            // Brush property.
            this.shapeFillBinding = new Binding();
            this.shapeFillBinding.Path = new PropertyPath("Brush");
            this.shapeFillBinding.Source = this;
            this.pathBaseOutline = this.CreateShapePath();
            this.pathHeadOutline = this.CreateShapePath();
            // The text block's font, foreground and text are bound to this link's properties, so
            // changing them on the link restyles the text with no extra code.
            this.TextBlock = new TextBlock();
            this.TextBlock.HorizontalAlignment = HorizontalAlignment.Left;
            this.TextBlock.VerticalAlignment = VerticalAlignment.Top;
            this.TextBlock.TextAlignment = TextAlignment.Center;
            TextBlock.SetBinding(TextBlock.ForegroundProperty, new Binding() {
                        Path = new PropertyPath("TextBrush"),
                        Source = this});
            TextBlock.SetBinding(TextBlock.FontFamilyProperty, new Binding() {
                        Path = new PropertyPath("FontFamily"),
                        Source = this});
            TextBlock.SetBinding(TextBlock.FontSizeProperty, new Binding() {
                        Path = new PropertyPath("FontSize"),
                        Source = this});
            TextBlock.SetBinding(TextBlock.TextProperty, new Binding() {
                        Path = new PropertyPath("Text"),
                        Source = this});
            // Presses on the text are tracked separately so a double click on the label text
            // reaches the diagram's double-click handling.
            this.TextBlock.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnTextBlockMouseDown);
            canvas.Children.Add(path);
            canvas.Children.Add(this.pathBaseOutline);
            canvas.Children.Add(this.pathHeadOutline);
            canvas.Children.Add(this.TextBlock);
            // The link's visual content is this single canvas; UpdateVisuals sizes it and offsets
            // it by the arrowhead margin.
            this.Content = canvas;
            // The main path uses the base class's stroke bindings. The two end outlines use the
            // head stroke bindings, so arrowheads can have their own brush and thickness.
            this.BindStrokeProperties(path);
            this.BindHeadStrokeProperties(this.pathBaseOutline);
            this.BindHeadStrokeProperties(this.pathHeadOutline);
        }
        
        /// <summary>
        /// Common initialization routine after ctor.
        /// </summary>
        private void InitEnd() {
            // Any Shape or size already assigned gets its outline built on the next arrowhead
            // update instead of reusing stale geometry.
            this.headGeomValid = false;
            this.baseGeomValid = false;
            this.intermGeomValid = false;
        }
        
        /// <summary>
        /// Sets origin of the link and creates a ConnectionPoint for it.
        /// Doesn not updates end points!
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="details"></param>
        private void SetOrigin(DiagramNode origin, AnchorPointDetails details) {
            // The previous connection is unregistered from its node before being replaced, so the
            // node's link list never holds a link it no longer owns.
            if ((this.originConnection != null)) {
                this.originConnection.RemoveLinkFromNode();
                this.originConnection = null;
            }
            // A null origin leaves originConnection null. The many members that dereference it
            // would then fail, so callers must pass a node.
            if ((origin != null)) {
                this.originConnection = origin.CreateConnectionPoint(this, details.DiagramLocation, false);
                this.originConnection.AnchorPointDetails = details;
                // The start comes from the anchor's percentage position mapped through the node,
                // while the destination overload below uses the anchor's DiagramLocation directly.
                this.StartPoint = origin.TransformPercentToDiagram(details.RelativeLocation);
            }
        }
        
        /// <summary>
        /// Sets origin of the link with a DummyConnectionPoint.
        /// Doesn not updates end points!
        /// </summary>
        /// <param name="location"></param>
        internal void SetOrigin(Point location) {
            // Replaces the origin with a dummy connection at a free diagram location; the dummy is
            // never registered with any node here.
            if ((this.originConnection != null)) {
                this.originConnection.RemoveLinkFromNode();
                this.originConnection = null;
            }
            this.StartPoint = location;
            this.originConnection = new DummyConnectionPoint(this, false, location);
        }
        
        /// <summary>
        /// Sets destination of the link and creates a ConnecionPoint for it.
        /// Doesn not updates end points!
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="details"></param>
        private void SetDestination(DiagramNode destination, AnchorPointDetails details) {
            // Mirrors SetOrigin for the destination; the old connection is detached first.
            if ((this.destinationConnection != null)) {
                this.destinationConnection.RemoveLinkFromNode();
                this.destinationConnection = null;
            }
            if ((destination != null)) {
                this.destinationConnection = destination.CreateConnectionPoint(this, details.DiagramLocation, true);
                this.destinationConnection.AnchorPointDetails = details;
                // After setting EndPoint, SaveEndRelative stores the end's position relative to
                // the node so later node moves can reproduce it.
                this.EndPoint = details.DiagramLocation;
                this.destinationConnection.SaveEndRelative();
            }
        }
        
        /// <summary>
        /// Sets destination of the link with a DummyConnectionPoint.
        /// Doesn not updates end points!
        /// </summary>
        /// <param name="location"></param>
        internal void SetDestination(Point location) {
            // Detaches the old destination, moves the end point, then spreads the interior points
            // toward the new location before attaching the dummy.
            if ((this.destinationConnection != null)) {
                this.destinationConnection.RemoveLinkFromNode();
                this.destinationConnection = null;
            }
            this.EndPoint = location;
            this.UpdatePoints(location);
            this.destinationConnection = new DummyConnectionPoint(this, true, location);
        }
        
        /// <summary>
        /// Registers the link with both end nodes. The origin connection must exist; only the
        /// destination is checked for null.
        /// </summary>
        internal void UpdateNodeCollections() {
            this.originConnection.AddLinkToNode();
            if ((this.destinationConnection != null)) {
                this.destinationConnection.AddLinkToNode();
            }
        }
        
        /// <summary>
        /// Writes the end connections first, then shape, points and flags, then pen, arrowhead,
        /// brush and label data. LoadFromXml reads the same element names.
        /// </summary>
        protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context) {
            base.SaveToXml(xmlElement, context);
            // Dummy ends are written as null references; on load a missing reference falls back to
            // the diagram's Dummy node.
            context.WriteItemReference((this.Origin is DummyNode ? null : this.Origin), "Origin", xmlElement);
            context.WritePointF(this.originConnection.RelativePosition, "OriginRelative", xmlElement);
            context.WriteInt(this.OriginAnchor, "OriginAnchor", xmlElement);
            context.WriteItemReference((this.Destination is DummyNode ? null : this.Destination), "Destination", xmlElement);
            context.WritePointF(this.destinationConnection.RelativePosition, "DestinationRelative", xmlElement);
            context.WriteInt(this.DestinationAnchor, "DestinationAnchor", xmlElement);
            // Row indices are only written for nodes that report HasItems, such as tables; other
            // nodes keep only their anchor index.
            if (this.Origin.HasItems) {
                context.WriteInt(this.OriginIndex, "OriginRow", xmlElement);
            }
            if (this.Destination.HasItems) {
                context.WriteInt(this.DestinationIndex, "DestinationRow", xmlElement);
            }
            context.WriteInt(((int)(this.shape)), "Shape", xmlElement);
            context.WriteInt(this.SegmentCount, "SegmentCount", xmlElement);
            context.WritePointCollection(this.points, "Points", xmlElement);
            context.WriteBool(this.@dynamic, "Dynamic", xmlElement);
            context.WriteBool(this.autoRoute, "AutoRoute", xmlElement);
            context.WriteInt(((int)(this.cascadeOrientation)), "CascadeOrientation", xmlElement);
            context.WriteBool(this.cascadeStartHorizontal, "CascadeStartHorizontal", xmlElement);
            context.WriteString(this.Text, "Text", xmlElement);
            context.WriteBool(this.AllowMoveStart, "AllowMoveStart", xmlElement);
            context.WriteBool(this.AllowMoveEnd, "AllowMoveEnd", xmlElement);
            // The pen carries the head stroke brush and thickness with the link's main dash
            // pattern. On load only its Brush and Thickness are used.
            Pen headPen = new Pen {
                Brush = this.HeadStroke,
                Thickness = this.HeadStrokeThickness,
                DashStyle = new DashStyle(this.StrokeDashArray, this.StrokeDashOffset)
            };
            context.WritePen(headPen, "HeadPen", xmlElement);
            context.WriteShape(this.headShape, "HeadShape", xmlElement);
            context.WriteShape(this.baseShape, "BaseShape", xmlElement);
            context.WriteShape(this.intermediateShape, "IntermediateShape", xmlElement);
            context.WriteFloat(this.headShapeSize, "HeadShapeSize", xmlElement);
            context.WriteFloat(this.baseShapeSize, "BaseShapeSize", xmlElement);
            context.WriteFloat(this.intermediateShapeSize, "IntermediateShapeSize", xmlElement);
            context.WriteBrush(this.HeadBrush, "HeadBrush", xmlElement);
            context.WriteBrush(this.BaseBrush, "BaseBrush", xmlElement);
            context.WriteBrush(this.IntermediateBrush, "IntermediateBrush", xmlElement);
            // ReadLocalValue returns UnsetValue when the property was never set on this link, so
            // the default black stroke and the default thickness of 1.0 are not written.
            object HeadStrokeValue = this.ReadLocalValue(HeadStrokeProperty);
            if ((HeadStrokeValue != DependencyProperty.UnsetValue)) {
                context.WriteBrush(((Brush)(HeadStrokeValue)), "HeadStroke", xmlElement);
            }
            object HeadStrokeThicknessValue = this.ReadLocalValue(HeadStrokeThicknessProperty);
            if ((HeadStrokeThicknessValue != DependencyProperty.UnsetValue)) {
                context.WriteDouble(((double)(HeadStrokeThicknessValue)), "HeadStrokeThickness", xmlElement);
            }
            // The Labels element appears only when a label collection exists, so links without
            // labels save no empty element.
            if ((this.labels != null)) {
                XElement labelsElem = context.AddChildElement("Labels", xmlElement);
                foreach (LinkLabel label in this.labels) {
                    XElement labelElem = context.AddChildElement("Label", labelsElem);
                    label.SaveToXml(labelElem, context);
                }
            }
        }
        
        /// <summary>
        /// Points are read first because both connection points are created at points[0] and at the
        /// last point.
        /// </summary>
        protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context) {
            base.LoadFromXml(xmlElement, context);
            this.points = context.ReadPointCollection("Points", xmlElement);
            DiagramNode origin = (context.ReadItemReference("Origin", xmlElement) as DiagramNode);
            // A missing or non-node reference means the end was free, so it is attached to the
            // diagram's shared Dummy node.
            if ((origin == null)) {
                origin = context.Diagram.Dummy;
            }
            this.originConnection = origin.CreateConnectionPoint(this, this.points[0], false);
            this.originConnection.RelativePosition = context.ReadPointF("OriginRelative", xmlElement);
            this.originConnection.AnchorPointDetails.Index = context.ReadInt("OriginAnchor", xmlElement);
            this.originConnection.Row = context.ReadInt("OriginRow", xmlElement);
            // UpdateRow applies the stored row to the connection after its Row value is restored.
            this.originConnection.UpdateRow(this.originConnection.Row);
            DiagramNode destination = ((context.ReadItemReference("Destination", xmlElement) as DiagramNode) 
                        ?? context.Diagram.Dummy);
            this.destinationConnection = destination.CreateConnectionPoint(this, this.points[(this.points.Count - 1)], true);
            this.destinationConnection.RelativePosition = context.ReadPointF("DestinationRelative", xmlElement);
            this.destinationConnection.AnchorPointDetails.Index = context.ReadInt("DestinationAnchor", xmlElement);
            this.destinationConnection.Row = context.ReadInt("DestinationRow", xmlElement);
            this.destinationConnection.UpdateRow(this.destinationConnection.Row);
            // Files older than version 16 stored the link shape under the name "Style". Both
            // branches default to the diagram's current LinkShape when the element is missing.
            if ((context.FileVersion < 16)) {
                this.shape = ((LinkShape)(context.ReadInt("Style", xmlElement, ((int)(context.Diagram.LinkShape)))));
            }
            else {
                this.shape = ((LinkShape)(context.ReadInt("Shape", xmlElement, ((int)(context.Diagram.LinkShape)))));
            }
            this.@dynamic = context.ReadBool("Dynamic", xmlElement);
            this.autoRoute = context.ReadBool("AutoRoute", xmlElement);
            this.cascadeOrientation = ((Orientation)(context.ReadInt("CascadeOrientation", xmlElement)));
            this.cascadeStartHorizontal = context.ReadBool("CascadeStartHorizontal", xmlElement);
            this.Text = context.ReadString("Text", xmlElement);
            this.AllowMoveStart = context.ReadBool("AllowMoveStart", xmlElement, true);
            this.AllowMoveEnd = context.ReadBool("AllowMoveEnd", xmlElement, true);
            // The head pen supplies the stroke first; explicit HeadStroke and HeadStrokeThickness
            // elements read further down override it when present.
            Pen headPen = context.ReadPen("HeadPen", xmlElement);
            if ((headPen != null)) {
                if ((headPen.Brush != null)) {
                    this.HeadStroke = headPen.Brush;
                }
                this.HeadStrokeThickness = headPen.Thickness;
            }
            // Class versions above 1 store arrowheads through ReadShape with ArrowHeads.None as
            // the fallback; older data stores integer ids mapped by Utilities.HeadShapeFromOldId.
            if ((context.ClassVersion > 1)) {
                this.baseShape = context.ReadShape("BaseShape", xmlElement, ArrowHeads.None);
                this.intermediateShape = context.ReadShape("IntermediateShape", xmlElement, ArrowHeads.None);
                this.headShape = context.ReadShape("HeadShape", xmlElement, ArrowHeads.None);
            }
            else {
                this.headShape = Utilities.HeadShapeFromOldId(context.ReadInt("HeadShape", xmlElement));
                this.baseShape = Utilities.HeadShapeFromOldId(context.ReadInt("BaseShape", xmlElement));
                this.intermediateShape = Utilities.HeadShapeFromOldId(context.ReadInt("IntermediateShape", xmlElement));
            }
            this.headShapeSize = context.ReadFloat("HeadShapeSize", xmlElement);
            this.baseShapeSize = context.ReadFloat("BaseShapeSize", xmlElement);
            this.intermediateShapeSize = context.ReadFloat("IntermediateShapeSize", xmlElement);
            // Loaded shapes and sizes invalidate all cached outline geometry before
            // UpdateArrowShapes rebuilds it.
            this.headGeomValid = false;
            this.baseGeomValid = false;
            this.intermGeomValid = false;
            this.UpdateArrowShapes();
            // Recreates one intermediate outline per loaded segment and sets intermGeomValid to
            // false again, so the next arrowhead update rebuilds them for the new segment count.
            this.InitIntermediateShapes();
            // Each brush is assigned only when its element exists. A missing brush keeps the null
            // default, which leaves the arrowhead filled through the binding to the link's Brush.
            XElement headBrushElem = xmlElement.Element("HeadBrush");
            if ((headBrushElem != null)) {
                this.HeadBrush = context.ReadBrush("HeadBrush", xmlElement);
            }
            XElement baseBrushElem = xmlElement.Element("BaseBrush");
            if ((baseBrushElem != null)) {
                this.BaseBrush = context.ReadBrush("BaseBrush", xmlElement);
            }
            XElement intermBrushElem = xmlElement.Element("IntermediateBrush");
            if ((intermBrushElem != null)) {
                this.IntermediateBrush = context.ReadBrush("IntermediateBrush", xmlElement);
            }
            XElement headStrokeElem = xmlElement.Element("HeadStroke");
            if ((headStrokeElem != null)) {
                this.HeadStroke = context.ReadBrush("HeadStroke", xmlElement);
            }
            XElement thicknessElem = xmlElement.Element("HeadStrokeThickness");
            if ((thicknessElem != null)) {
                this.HeadStrokeThickness = context.ReadDouble("HeadStrokeThickness", xmlElement);
            }
            XElement labelsElem = xmlElement.Element("Labels");
            if ((labelsElem != null)) {
                // Assigning through the Labels setter subscribes OnLabelsChanged, so each Add
                // below also puts the label on the link's canvas.
                this.Labels = new ObservableCollection<LinkLabel>();
                var labelElems = labelsElem.Elements("Label");
                foreach (var labelElem in labelElems) {
                    LinkLabel label = new LinkLabel();
                    label.LoadFromXml(labelElem, context);
                    this.labels.Add(label);
                    // The back reference is set after the label joins the collection.
                    label.Link = this;
                }
            }
        }
        
        /// <summary>
        /// Returns an empty DiagramLinkState; SaveState and RestoreState cast item states to that
        /// type.
        /// </summary>
        protected internal override DiagramItemState CreateState() {
            return new DiagramLinkState();
        }
        
        protected internal override DiagramItemState SaveState() {
            DiagramLinkState state = ((DiagramLinkState)(base.SaveState()));
            // Copies the point list so later edits to this link do not change the snapshot.
            state.ControlPoints = new List<Point>(this.points);
            // Connections are cloned, so the snapshot keeps its own anchor and relative-position
            // data instead of sharing the live objects.
            state.originConnection = this.originConnection.Clone(this, this.Origin);
            state.destinationConnection = this.destinationConnection.Clone(this, this.Destination);
            state.shape = this.shape;
            state.autoRoute = this.autoRoute;
            state.@dynamic = this.@dynamic;
            state.Text = this.Text;
            state.headShape = this.headShape;
            state.baseShape = this.baseShape;
            state.intermediateShape = this.intermediateShape;
            state.headShapeSize = this.headShapeSize;
            state.baseShapeSize = this.baseShapeSize;
            state.intermediateShapeSize = this.intermediateShapeSize;
            state.cascadeStartHorizontal = this.cascadeStartHorizontal;
            state.cascadeOrientation = this.cascadeOrientation;
            state.allowMoveStart = this.AllowMoveStart;
            state.allowMoveEnd = this.AllowMoveEnd;
            // Labels are cloned one by one; a link with no label collection leaves state.labels
            // null, which RestoreState reads as "no labels".
            if ((this.labels != null)) {
                state.labels = new List<LinkLabel>();
                foreach (LinkLabel label in this.labels) {
                    state.labels.Add(label.Clone());
                }
            }
            return state;
        }
        
        protected internal override void RestoreState(DiagramItemState itemState) {
            base.RestoreState(itemState);
            DiagramLinkState state = ((DiagramLinkState)(itemState));
            // The live connections are unregistered before the cloned ones are registered, so each
            // node's link list holds this link only once.
            this.originConnection.RemoveLinkFromNode();
            // Clones again instead of reusing the state's connection, so the same state can be
            // restored more than once.
            this.originConnection = state.originConnection.Clone(this, this.Origin);
            this.originConnection.AddLinkToNode();
            this.destinationConnection.RemoveLinkFromNode();
            this.destinationConnection = state.destinationConnection.Clone(this, this.Destination);
            this.destinationConnection.AddLinkToNode();
            this.shape = state.shape;
            this.autoRoute = state.autoRoute;
            this.@dynamic = state.@dynamic;
            this.Text = state.Text;
            this.headShape = state.headShape;
            this.baseShape = state.baseShape;
            this.intermediateShape = state.intermediateShape;
            this.headShapeSize = state.headShapeSize;
            this.baseShapeSize = state.baseShapeSize;
            this.intermediateShapeSize = state.intermediateShapeSize;
            // Restored shapes and sizes may differ from the current ones, so every arrowhead
            // outline is rebuilt on the next update.
            this.headGeomValid = false;
            this.baseGeomValid = false;
            this.intermGeomValid = false;
            this.cascadeStartHorizontal = state.cascadeStartHorizontal;
            this.cascadeOrientation = state.cascadeOrientation;
            this.AllowMoveStart = state.allowMoveStart;
            this.AllowMoveEnd = state.allowMoveEnd;
            // Restores the control points and redraws through OnShapeChanged.
            this.RestoreLocationState(state);
            // Labels are cloned out of the state so the state keeps its own copies; a null label
            // list in the state clears this link's labels.
            if ((state.labels != null)) {
                this.Labels = new ObservableCollection<LinkLabel>();
                foreach (LinkLabel label in state.labels) {
                    this.labels.Add(label.Clone());
                }
            }
            else {
                this.Labels = null;
            }
        }
        
        /// <summary>
        /// Adds the two head stroke properties to the dependency properties the base class
        /// collects.
        /// </summary>
        internal override void CollectProperties(List<DependencyProperty> properties) {
            base.CollectProperties(properties);
            properties.Add(HeadStrokeProperty);
            properties.Add(HeadStrokeThicknessProperty);
        }
        
        /// <summary>
        /// A location snapshot holds only a copy of the control points. Drag code reads it back as
        /// the original positions.
        /// </summary>
        public override DiagramItemState SaveLocationState() {
            return new DiagramLinkState() {
                    ControlPoints = new List<Point>(this.points)};
        }
        
        /// <summary>
        /// A state of any other type is silently ignored.
        /// </summary>
        public override void RestoreLocationState(DiagramItemState state) {
            DiagramLinkState linkState = (state as DiagramLinkState);
            if ((linkState != null)) {
                // The saved list is copied so later edits do not change the saved state.
                this.points = new List<Point>(linkState.ControlPoints);
                this.OnShapeChanged(false, false);
            }
        }
        
        /// <summary>
        /// When a new link is being drawn, the origin picks the anchor nearest the press point and
        /// the start moves there before any drag updates.
        /// </summary>
        protected internal override void StartDrag(InteractionState ist) {
            base.StartDrag(ist);
            if (((ist.Action == Action.Create) 
                        && (this.originConnection != null))) {
                this.originConnection.ChooseBestAnchorPoint(ist.StartPoint);
                this.StartPoint = this.originConnection.AnchorPointDetails.DiagramLocation;
            }
        }
        
        protected internal override void UpdateDrag(InteractionState ist) {
            // Positions come from the snapshot taken at drag start plus the total delta, not from
            // the previous mouse move, so rounding never builds up across moves.
            int hnd = ist.AdjustmentHandle.Index;
            List<Point> startPts = (ist.OriginalStates[this] as DiagramLinkState).ControlPoints;
            Point currentPoint = (startPts[hnd] + ist.Delta);
            // Only the first and last handles can change which node the link is attached to.
            bool isEndHandle = ((hnd == 0) 
                        || (hnd == (points.Count - 1)));
            if (isEndHandle) {
                this.UpdateTargetConnection(currentPoint, (hnd > 0));
            }
            // End handles snap to the candidate node's anchor only when a real node is under them;
            // over empty space or the Dummy node the point is grid-aligned instead.
            bool changeWithTarget = (isEndHandle 
                        && ((this.targetConnection != null) 
                        && !(this.targetConnection.Node is DummyNode)));
            this.points[hnd] = currentPoint = (changeWithTarget ? this.targetConnection.AnchorPointDetails.DiagramLocation : this.Diagram.AlignPointToGrid(currentPoint));
            // if creating or moving the whole link, update other points. 
            if ((ist.Action == Action.Create)) {
                this.UpdatePoints(currentPoint);
            }
            else if ((ist.Action == Action.Modify)) {
                this.UpdateRelatedPoints(currentPoint, ist);
            }
            this.OnShapeChanged(false, false);
        }
        
        /// <summary>
        /// Looks for a candidate node in this order: the node under the point, then, if
        /// AutoSnapLinks is on, the nearest node within AutoSnapDistance (excluding the node at the
        /// opposite end), then the Dummy node if unconnected links are allowed.
        /// </summary>
        private void UpdateTargetConnection(Point currentPoint, bool incoming) {
            DiagramNode target = this.Diagram.GetNodeAt(currentPoint, true, true);
            if (((target == null) 
                        && this.Diagram.AutoSnapLinks)) {
                target = this.Diagram.GetNearestNode(currentPoint, this.Diagram.AutoSnapDistance, (incoming ? this.Origin : this.Destination));
            }
            if ((target != null)) {
                // A node that refuses links in the needed direction is dropped as a candidate,
                // which may leave only the Dummy fallback.
                if ((incoming && !target.AllowIncomingLinks) 
                            || (!incoming && !target.AllowOutgoingLinks)) {
                    target = null;
                }
            }
            if (((target == null) 
                        && this.Diagram.AllowUnconnectedLinks)) {
                target = this.Diagram.Dummy;
            }
            if ((target != null)) {
                // A new connection point is created only when there is none or LinkChanges reports
                // a different target, so repeated moves over the same node reuse one connection.
                if (((this.targetConnection == null) 
                            || ((this.targetConnection != null) 
                            && this.targetConnection.LinkChanges(target, currentPoint, false)))) {
                    this.targetConnection = target.CreateConnectionPoint(this, currentPoint, incoming);
                }
                if ((this.targetConnection != null)) {
                    // Re-picks the anchor on every move so the end tracks the nearest anchor while
                    // the pointer moves over the node.
                    this.targetConnection.ChooseBestAnchorPoint(currentPoint);
                }
            }
            else {
                if ((this.targetConnection != null)) {
                    // With no candidate, the existing target is kept while the pointer is still
                    // over its node's visual, which hit-testing in root coordinates confirms;
                    // otherwise it is cleared.
                    Point nodeRelativePoint = Utilities.ToRoot(this.Diagram.DocumentPlane, currentPoint);
                    bool pointOverTargetNode = VisualTreeHelper.FindElementsInHostCoordinates(nodeRelativePoint, this.targetConnection.Node).GetEnumerator().MoveNext();
                    if (pointOverTargetNode) return;
                    this.targetConnection = null;
                }
            }
        }
        
        /// <summary>
        /// Commits a drag. End handles attach to the connection found during the drag; creation
        /// then lays out or routes the new link; interior handles are only snapped to the grid.
        /// </summary>
        protected internal override void EndDrag(InteractionState ist) {
            bool reRouted = false;
            int hnd = ist.AdjustmentHandle.Index;
            Point finalPoint = ist.CurrentPoint;
            if (((hnd == 0) 
                        || (hnd == (points.Count - 1)))) {
                if ((hnd == 0)) {
                    // The candidate from UpdateTargetConnection becomes the new origin or
                    // destination and is registered with its node.
                    this.SetupOriginConnection(this.targetConnection);
                }
                else if ((hnd == (points.Count - 1))) {
                    this.SetupDestConnection(this.targetConnection);
                }
                // The end point snaps exactly to the committed anchor's diagram location.
                points[hnd] = finalPoint = this.targetConnection.AnchorPointDetails.DiagramLocation;
                this.originConnection.SaveEndRelative();
                this.destinationConnection.SaveEndRelative();
                // A newly created link that starts and ends on the same node is laid out by the
                // node as a loop. A dynamic link picks the nearest borders; otherwise interior
                // points are spread toward the end. Routing then runs, but only if AutoRoute is
                // on.
                if ((Action.Create == ist.Action)) {
                    if (this.IsReflexive()) {
                        this.SetReflexive(ist.Action);
                    }
                    else if (@dynamic) {
                        this.UpdatePosFromOrgAndDest();
                    }
                    else {
                        this.UpdatePoints(this.EndPoint);
                    }
                    this.DoRoute();
                }
                else if ((Action.Modify == ist.Action)) {
                    // if the link was as reflexive - rearrange it
                    if (this.IsReflexive() 
                                && (((this.shape == LinkShape.Polyline) 
                                && (this.SegmentCount == 1)) 
                                    || ((this.shape == LinkShape.Cascading) 
                                    && (this.SegmentCount == 2)))) {
                        this.SetReflexive(ist.Action);
                        return;
                    }
                    if (((hnd == 0) 
                                || (hnd == (points.Count - 1)))) {
                        if ((this.autoRoute == true)) {
                            // An end move on an auto-routed link reroutes it. A successful reroute
                            // replaces the points, so the neighbour adjustment below is skipped.
                            reRouted = this.DoRoute();
                        }
                    }
                }
            }
            else {
                // Interior handles are only grid-aligned here; their neighbours are fixed in the
                // shared commit step below.
                points[hnd] = this.Diagram.AlignPointToGrid(finalPoint);
            }
            // commit changes
            if (((ist.Action == Action.Modify) 
                        && !reRouted)) {
                this.UpdateRelatedPoints(finalPoint, ist);
            }
            this.OnShapeChanged(false, false);
        }
        
        /// <summary>
        /// Attaches the origin to a node, or to the Dummy node when the value is null, placing the
        /// start at the node's center. The previous connection is unregistered and the new one
        /// registered unless the link is standalone.
        /// </summary>
        internal void SetupOriginConnection(DiagramNode value) {
            ConnectionPoint prev = this.originConnection;
            DiagramNode origin = (value ?? this.GetDummyNode());
            this.StartPoint = origin.GetCenter();
            this.originConnection = origin.CreateConnectionPoint(this, this.StartPoint, false);
            if (!this.Standalone)
            {
                if (prev != null)
                    prev.RemoveLinkFromNode();
                this.originConnection.AddLinkToNode();
            }
        }
        
        /// <summary>
        /// Takes an existing connection point as the origin, typically the drag target, and swaps
        /// node registrations in the same way as the node overload.
        /// </summary>
        internal void SetupOriginConnection(ConnectionPoint connectionPoint) {
            ConnectionPoint prev = this.originConnection;
            this.originConnection = connectionPoint;
            if (!this.Standalone)
            {
                if (prev != null)
                    prev.RemoveLinkFromNode();
                this.originConnection.AddLinkToNode();
            }
        }
        
        /// <summary>
        /// Unlike the origin overload, this does not move EndPoint; the connection is created at
        /// the node's center, but the end point keeps its value until the caller repositions it.
        /// </summary>
        internal void SetupDestConnection(DiagramNode value) {
            ConnectionPoint prev = this.destinationConnection;
            DiagramNode destination = (value ?? this.GetDummyNode());
            this.destinationConnection = destination.CreateConnectionPoint(this, destination.GetCenter(), true);
            if (!this.Standalone)
            {
                if (prev != null)
                    prev.RemoveLinkFromNode();
                this.destinationConnection.AddLinkToNode();
            }
        }
        
        /// <summary>
        /// Swaps in a ready-made destination connection and moves the node registration from the
        /// previous one.
        /// </summary>
        internal void SetupDestConnection(ConnectionPoint connectionPoint) {
            ConnectionPoint prev = this.destinationConnection;
            this.destinationConnection = connectionPoint;
            if (!this.Standalone)
            {
                if (prev != null)
                    prev.RemoveLinkFromNode();
                this.destinationConnection.AddLinkToNode();
            }
        }
        
        /// <summary>
        /// Interior handles can always move. An end handle with no candidate node is allowed only
        /// if the diagram accepts unconnected links, and a destination handle is refused over a
        /// node that disallows incoming links.
        /// </summary>
        protected internal override bool AllowDrag(InteractionState ist) {
            int hnd = ist.AdjustmentHandle.Index;
            if (((hnd != 0) 
                        && (hnd != (ist.modifiedItem as DiagramLink).ControlPoints.Count - 1))) return true;
            else if ((this.targetConnection == null)) return this.Diagram.AllowUnconnectedLinks;
            else if ((!this.targetConnection.Node.AllowIncomingLinks 
                        && (hnd == (points.Count - 1)))) return false;
            else return true;
        }

        /// <summary>
        /// Handle 0 is the start and the last handle is the end; each can be locked separately,
        /// while interior handles are always modifiable.
        /// </summary>
        internal override bool CanModify(int handle)
        {
            if (handle == 0 && !this.AllowMoveStart)
                return false;
            else if (handle == this.points.Count - 1 && !this.AllowMoveEnd)
                return false;
            else
                return true;
        }
        
        protected internal override void AddHandlesToCanvas() {
            this.AddHandlesToCanvas(points);
        }
        
        /// <summary>
        /// Creates one square handle per control point on the diagram's document plane, not on the
        /// link's canvas. Each handle's tag carries its index, so hit-testing can map a handle back
        /// to a point.
        /// </summary>
        protected override void AddHandlesToCanvas(IList<Point> positions) {
            this.handles = new List<System.Windows.Shapes.Shape>();
            for (int i = 0; (i < positions.Count); i = (i + 1)) {
                Rect handleArea = Utilities.NewRect(positions[i], this.Diagram.AdjustmentHandlesSize);
                System.Windows.Shapes.Shape handle;
                handle = new Rectangle() {
                        Tag = new AdjustmentHandle(this, i)};
                Utilities.SetRect(handle, handleArea);
                // A very high z index keeps handles above every diagram item.
                Canvas.SetZIndex(handle, 32766);
                this.Diagram.DocumentPlane.Children.Add(handle);
                this.handles.Add(handle);
            }
            this.UpdateHandleColors();
        }
        
        protected internal override void UpdateVisuals(bool updateEffects) {
            // While the diagram batches updates, the link only records itself in delayUpdate and
            // skips drawing; it is redrawn when the batch is processed.
            if (((this.Diagram != null) 
                        && (this.Diagram.delayUpdate != null))) {
                this.Diagram.delayUpdate[this] = true;
                return; // skip update for now
            }
            // The element is enlarged by the larger of the head and base sizes, so end arrowheads
            // that stick out past the path are not clipped. Intermediate shape size is not part of
            // this margin.
            double expandBorder = Math.Max(headShapeSize, baseShapeSize);
            Rect bounds = this.GetBounds();
            Rect expanded = Utilities.Inflate(bounds, expandBorder, expandBorder);
            // CreateVisuals builds the path relative to the top-left of the bounds; the canvas
            // margin below shifts that origin by the same border that enlarged the element.
            path.Data = this.CreateVisuals(bounds);
            Utilities.SetRect(this, expanded);
            canvas.Margin = new Thickness(expandBorder, expandBorder, 0, 0);
            canvas.Width = expanded.Width;
            canvas.Height = expanded.Height;
            // Text, handles and labels are repositioned after the geometry so they use the new
            // bounds.
            this.UpdateTextLayout();
            this.UpdateHandlePositions();
            this.InvalidateLinkLabels();
            base.UpdateVisuals(updateEffects);
        }
        
        internal override void UpdateHandlePositions() {
            this.UpdateHandlePositions(points);
        }
        
        /// <summary>
        /// Updates the internal TextBlock position. Override to alter text's position.
        /// </summary>
        protected virtual void UpdateTextLayout() {
            // Places the text over the middle of the link. With an odd point count that is the
            // middle point (3 points use points[1]); with an even count it is the midpoint of the
            // two middle points (4 points use the midpoint of points[1] and points[2]).
            Rect bounds = this.GetBounds();
            Size textSize = Utilities.MeasureText(this.Text, this.FontFamily, this.FontSize);
            Point mid = (((points.Count % 2) 
                        == 1) ? points[(points.Count / 2)] : Utilities.Mid(points[((points.Count / 2) 
                            - 1)], points[(points.Count / 2)]));
            // The measured text is centered horizontally on that point, with its bottom edge at
            // the point, in coordinates relative to the link's bounds.
            this.TextBlock.Margin = new Thickness((mid.X 
                            - (bounds.X + (textSize.Width / 2))), (mid.Y - (bounds.Y + textSize.Height)), 0, 0);
        }
        
        /// <summary>
        /// Each label recalculates its own position when the link geometry changes.
        /// </summary>
        private void InvalidateLinkLabels() {
            if ((this.labels != null)) {
                foreach (LinkLabel label in this.labels) {
                    label.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Builds the link's path geometry in local coordinates. Bezier links become curves; other
        /// shapes become polylines, optionally with rounded corners, unless crossings are drawn as
        /// arcs or cut gaps.
        /// </summary>
        private PathGeometry CreateVisuals(Rect bounds) {
            // create geometry for the link path
            Vector origin = Utilities.Subtract(new Point(0, 0), Utilities.TopLeft(bounds));
            Point[] pts = Utilities.Offset(points.ToArray(), origin);
            PathGeometry geom = new PathGeometry();
            PathFigure figure = new PathFigure();
            figure.IsClosed = false;
            figure.IsFilled = false;
            figure.StartPoint = pts[0];
            geom.Figures.Add(figure);
            if ((LinkShape.Bezier == this.shape)) {
                Utilities.AddBeziers(figure, pts);
            }
            else {
                double mmSize = Constants.GetMillimeter(this.MeasureUnit);
                // A third of a millimetre in the current unit is passed as the small offset to the
                // rounded-polyline helper.
                double smallOffset = (mmSize / 3);
                LinkCrossings crossingsMode = ((this.Diagram == null) ? LinkCrossings.Straight : this.Diagram.LinkCrossings);
                if ((LinkCrossings.Straight == crossingsMode)) {
                    if (((this.Diagram != null) 
                                && this.Diagram.RoundedLinks)) {
                        Utilities.AddRoundedPolyline(figure, this.StrokeThickness, pts, this.Diagram.RoundedLinksRadius, true, smallOffset, null);
                    }
                    else {
                        Utilities.AddPolyLine(figure, pts);
                    }
                }
                else {
                    // Each segment's crossing list has the form start, gapStart1, gapEnd1,
                    // gapStart2, gapEnd2, ..., end, so even-indexed pairs are drawn lines and
                    // odd-indexed pairs are the gaps around crossings.
                    double radius = this.Diagram.CrossingRadius;
                    CrossingsData crossings = this.GetCrossings();
                    Point joint = new Point();
                    bool hasJoint = false;
                    // For example, a segment from (0,0) to (100,0) crossed at x = 50 with radius 5
                    // has the list (0,0), (45,0), (55,0), (100,0): j = 0 draws to 45, j = 1
                    // handles the gap to 55, and j = 2 draws to 100.
                    for (int i = 0; (i < this.SegmentCount); i = (i + 1)) {
                        PointCollection crossesHere = crossings.SegmentCrossings[i];
                        if ((crossesHere.Count > 0)) {
                            for (int j = 0; (j < (crossesHere.Count - 1)); j = (j + 1)) {
                                Point start;
                                // A rounded corner drawn at the end of the previous segment
                                // returns the point where its curve ended; the next straight piece
                                // starts there instead of at the raw crossing point.
                                if (hasJoint) {
                                    start = joint;
                                    hasJoint = false;
                                }
                                else {
                                    start = (crossesHere[j] + origin);
                                }
                                Point end = (crossesHere[(j + 1)] + origin);
                                if (((j % 2) == 0)) {
                                    if (this.Diagram.RoundedLinks) {
                                        // Only the last straight piece of a segment that is not
                                        // the final one needs a rounded corner into the next
                                        // segment.
                                        if (((j == (crossesHere.Count - 2)) 
                                                    && (i != (this.SegmentCount - 1)))) {
                                            int nextSegment = (i + 2);
                                            Point nextPoint = pts[nextSegment];
                                            // Skips following points that coincide with the corner
                                            // (Manhattan distance under 1e-5) so the corner has a
                                            // real outgoing direction; if none is found, a plain
                                            // line is drawn.
                                            while ((Math.Abs((nextPoint.X - end.X)) + Math.Abs((nextPoint.Y - end.Y))) < 1E-05) {
                                                nextSegment = (nextSegment + 1);
                                                if ((nextSegment == pts.Length)) {
                                                    break;
                                                }
                                                nextPoint = pts[nextSegment];
                                            }
                                            if ((nextSegment == pts.Length)) figure.Segments.Add(new LineSegment() {
                                                        Point = end});
                                            else {
                                                PointCollection bezierNext = crossings.SegmentCrossings[(nextSegment - 1)];
                                                // When the next segment has crossings, the corner
                                                // aims at the start of that segment's first gap
                                                // instead of its far end.
                                                if ((bezierNext.Count > 2)) nextPoint = (bezierNext[1] + origin);
                                                Point[] globalPoints = new Point[] {
                                                        start,
                                                        end,
                                                        nextPoint};
                                                // The three-point call draws the straight piece plus
                                                // the rounded turn and returns the curve's end point
                                                // for the next piece to start from.
                                                joint = Utilities.AddRoundedPolyline(figure, this.StrokeThickness, globalPoints, this.Diagram.RoundedLinksRadius, false, smallOffset, null);
                                                hasJoint = true;
                                            }
                                        }
                                        else figure.Segments.Add(new LineSegment() {
                                                    Point = end});
                                    }
                                    else figure.Segments.Add(new LineSegment() {
                                                Point = end});
                                }
                                else {
                                    // In Arcs mode the gap is a hump: an arc up from the gap
                                    // start, a straight piece shifted sideways by the radius, and
                                    // an arc back down to the gap end.
                                    if ((LinkCrossings.Arcs == this.Diagram.LinkCrossings)) {
                                        Vector vec = ((Utilities.Subtract(end, start) / Utilities.Distance(start, end)) * radius);
                                        Vector horizontal = Utilities.Left(vec);
                                        // The sideways vector from Utilities.Left is negated when
                                        // its Y is positive, so the hump never points toward
                                        // positive Y. The sweep direction flips along with it so
                                        // the arcs bend the matching way.
                                        Vector rotated = ((horizontal.Y > 0) ? -horizontal : horizontal);
                                        SweepDirection arcDirection = ((horizontal.Y > 0) ? SweepDirection.Counterclockwise : SweepDirection.Clockwise);
                                        Size arcSize = new Size(radius, radius);
                                        figure.Segments.Add(new ArcSegment() {
                                                    Point = start + vec + rotated, 
                                                    Size = arcSize, 
                                                    SweepDirection = arcDirection});
                                        figure.Segments.Add(new LineSegment() {
                                                    Point = end - vec + rotated});
                                        figure.Segments.Add(new ArcSegment() {
                                                    Point = end, 
                                                    Size = arcSize, 
                                                    SweepDirection = arcDirection});
                                    }
                                    else {
                                        // In Cut mode the gap is left empty by starting a new
                                        // unfilled, open figure at the gap end.
                                        figure = new PathFigure();
                                        figure.IsClosed = false;
                                        figure.IsFilled = false;
                                        figure.StartPoint = end;
                                        geom.Figures.Add(figure);
                                    }
                                }
                            }
                        }
                        else figure.Segments.Add(new LineSegment() {
                                    Point = pts[(i + 1)]});
                    }
                }
            }
            // Arrowheads are repositioned every time the path geometry is rebuilt.
            this.UpdateArrowShapes();
            return geom;
        }
        
        /// <summary>
        /// Every arrowhead path gets its fill from the shared binding to the link's Brush until
        /// FillArrowhead assigns a dedicated brush.
        /// </summary>
        private Path CreateShapePath() {
            Path ret = new Path();
            ret.SetBinding(System.Windows.Shapes.Shape.FillProperty, this.shapeFillBinding);
            return ret;
        }
        
        /// <summary>
        /// Takes decoration paths off the canvas and empties the list that tracks them.
        /// </summary>
        private void RemoveDecorationChildren(List<Path> decorations) {
            foreach (Path c in decorations) {
                this.canvas.Children.Remove(c);
            }
            decorations.Clear();
        }
        
        /// <summary>
        /// Called by Diagram.ResetCrossings to mark all affected links for update.
        /// </summary>
        internal void InvalidateAffectedLinks() {
            // In Arcs and Cut modes one link's change can alter gaps drawn on any other link, so
            // every link in the diagram is redrawn; in Straight mode nothing happens.
            LinkCrossings mode = ((this.Diagram == null) ? LinkCrossings.Straight : this.Diagram.LinkCrossings);
            DiagramLinkCollection crossingSet = null;
            if ((mode == LinkCrossings.Arcs)) {
                crossingSet = this.Diagram.Links;
            }
            if ((mode == LinkCrossings.Cut)) {
                crossingSet = this.Diagram.Links;
            }
            if ((crossingSet != null)) {
                foreach (DiagramLink cur in crossingSet) {
                    cur.UpdateVisuals();
                }
            }
        }
        
        /// <summary>
        /// Rebuilds intermediate outlines, one per segment. Old ones are taken off the canvas first
        /// so the canvas and the list stay in step.
        /// </summary>
        private void InitIntermediateShapes() {
            if ((this.intermediateOutlines.Count != 0)) {
                foreach (Path p in this.intermediateOutlines) {
                    this.canvas.Children.Remove(p);
                }
                this.intermediateOutlines.Clear();
            }
            int count = this.SegmentCount;
            for (int i = 0; (i < count); i = (i + 1)) {
                Path p = this.CreateShapePath();
                p.SetBinding(System.Windows.Shapes.Shape.FillProperty, this.shapeFillBinding);
                // Intermediate shapes use the head stroke bindings, like the end arrowheads.
                this.BindHeadStrokeProperties(p);
                this.intermediateOutlines.Add(p);
                this.canvas.Children.Add(p);
            }
            this.intermGeomValid = false;
        }
        
        /// <summary>
        /// Recreates the outline graphics of the head shape.
        /// </summary>
        private void UpdateHeadShape() {
            // add head disign
            this.RemoveDecorationChildren(this.headDecorations);
            // The head sits at the last point and is aimed from the nearest earlier point that
            // differs from it, so repeated end points still give a direction.
            this.UpdateArrowShape(
                this.headShape, 
                this.headShapeSize, 
                this.pathHeadOutline, 
                this.headGeomValid, 
                this.headDecorations, 
                this.DestinationPoint, 
                this.NextToLastDifferent());
            this.headGeomValid = true;
        }
        
        /// <summary>
        /// Searches backward from the second-to-last point. If every point equals the last one, it
        /// returns the last point, giving a zero direction that UpdateArrowShape turns into a fixed
        /// 90° angle.
        /// </summary>
        private Point NextToLastDifferent() {
            Point last = points[(points.Count - 1)];
            for (int i = (points.Count - 2); 0 <= i; i = (i - 1)) {
                if (!FP.EqualEpsilon(points[i], last)) return points[i];
            }
            return last;
        }
        
        /// <summary>
        /// Recreates the outline graphics of the base shape.
        /// </summary>
        private void UpdateBaseShape() {
            // add base design
            this.RemoveDecorationChildren(this.baseDecorations);
            // The base sits at the first point and is aimed from the next point that differs from
            // it.
            this.UpdateArrowShape(
                this.baseShape, 
                this.baseShapeSize, 
                this.pathBaseOutline, 
                this.baseGeomValid, 
                this.baseDecorations, 
                this.OriginPoint, 
                this.NextToFirstDifferent());
            this.baseGeomValid = true;
        }
        
        /// <summary>
        /// Forward version of NextToLastDifferent; returns the first point when all points
        /// coincide.
        /// </summary>
        private Point NextToFirstDifferent() {
            Point first = points[0];
            for (int i = 1; (i < points.Count); i = (i + 1)) {
                if (!FP.EqualEpsilon(points[i], first)) return points[i];
            }
            return first;
        }
        
        /// <summary>
        /// Recreates the outline graphics of the intermediate shapes.
        /// </summary>
        private void UpdateIntermediateShapes() {
            // add intermediate design
            if ((this.intermediateShape == ArrowHeads.None)) {
                return;
            }
            // The shape is pushed half its size forward from each segment's midpoint, so it sits
            // centered on the middle of the segment.
            double halfShapeSize = (this.intermediateShapeSize / 2);
            int segments = this.SegmentCount;
            // A changed segment count needs a fresh set of outline paths before they can be
            // indexed by segment.
            if ((segments != this.intermediateOutlines.Count)) {
                this.InitIntermediateShapes();
            }
            this.RemoveDecorationChildren(this.intermediateDecorations);
            Point pos;
            Point dir;
            for (int i = 0; (i < segments); i = (i + 1)) {
                Path p = this.intermediateOutlines[i];
                Shape shape = this.intermediateShape;
                // On Bezier links the shape goes at t = 0.5 on each curve segment and is aimed
                // from the point at t = 0.45, which follows the curve's direction there.
                if ((LinkShape.Bezier == this.shape)) {
                    dir = Utilities.GetBezierPt(this.points, i, 0.45);
                    pos = Utilities.GetBezierPt(this.points, i, 0.5);
                }
                else {
                    dir = this.points[i];
                    Point d2 = this.points[(i + 1)];
                    // A polyline segment shorter than the shape size gets no shape. Squared
                    // lengths are compared: with size 13, a segment must be longer than 13 units
                    // (169 < distance²).
                    shape = ((Utilities.Sqr(this.intermediateShapeSize) 
                                < Utilities.DistanceSq(dir, d2)) ? this.intermediateShape : null);
                    Vector delta = Utilities.Subtract(d2, dir).Normalize();
                    // For a segment from (0,0) to (100,0) with size 13: delta is (1,0), the
                    // midpoint is (50,0) and pos becomes (56.5,0).
                    pos = (Utilities.Mid(dir, d2) + (delta * halfShapeSize));
                }
                this.UpdateArrowShape(shape, this.intermediateShapeSize, p, this.intermGeomValid, this.intermediateDecorations, pos, dir);
            }
            this.intermGeomValid = true;
        }
        
        /// <summary>
        /// Places one arrowhead: pos is where it sits and dir is the point it is aimed away from.
        /// Outline geometry is rebuilt only when invalid or missing; decorations are recreated on
        /// every call.
        /// </summary>
        internal void UpdateArrowShape(Shape shape, double shapeSize, Path outline, bool geometryValid, List<Path> decorations, Point pos, Point dir) {
            if ((shape == null)) {
                outline.Data = null;
            }
            else {
                if (!geometryValid || (outline.Data == null)) outline.Data = shape.CreateOutlineGeometry(shapeSize, shapeSize, this.MeasureUnit);
                Vector delta = Utilities.Subtract(pos, dir);
                // For example, pos (100,0) and dir (0,0) give atan2 = 0, so the angle is 90°; pos
                // below dir, as in (0,100) from (0,0), gives 180°.
                double angle = (90 + Utilities.Degrees(Math.Atan2(delta.Y, delta.X)));
                // Measured from the cached bounds field, not the bounds computed in UpdateVisuals,
                // so OnShapeChanged must have refreshed it.
                Vector origin = Utilities.Subtract(pos, Utilities.TopLeft(this.bounds));
                // Shape geometry is scaled from a 100-unit design size, so a size of 13 gives a
                // factor of 0.13.
                double factor = (shapeSize / 100);
                Transform t;
                TransformGroup tg = new TransformGroup();
                // Transform order matters: rotate around (50,0) in design units, shift left by 50
                // so that point becomes the origin, scale to the requested size, then move to pos
                // in canvas coordinates.
                tg.Children.Add(new RotateTransform() {
                            Angle = angle, 
                            CenterX = 50});
                tg.Children.Add(new TranslateTransform() {
                            X = -50});
                tg.Children.Add(new ScaleTransform() {
                            ScaleX = factor, 
                            ScaleY = factor});
                tg.Children.Add(new TranslateTransform() {
                            X = origin.X, 
                            Y = origin.Y});
                t = tg;
                outline.Data.Transform = t;
                // Decorations get the same transform and head stroke bindings. They are recorded
                // in the list so RemoveDecorationChildren can remove them next time.
                List<Path> decor = shape.CreateDecorationGeometry(shapeSize, shapeSize, null);
                decorations.AddRange(decor);
                foreach (Path p in decor) {
                    p.Data.Transform = t;
                    this.BindHeadStrokeProperties(p);
                    this.canvas.Children.Add(p);
                }
            }
        }
        
        /// <summary>
        /// Recreates the outline graphics of all arrowheads.
        /// </summary>
        internal void UpdateArrowShapes() {
            // Redraws base, intermediate and head shapes in that order, each using its own
            // validity flag.
            this.UpdateBaseShape();
            this.UpdateIntermediateShapes();
            this.UpdateHeadShape();
        }
        
        /// <summary>
        /// Overload that also moves the ends onto node borders.
        /// </summary>
        internal void ArrangePoints(Anchoring keepAnchorsPos) {
            this.ArrangePoints(keepAnchorsPos, true);
        }
        
        /// <summary>
        /// Recomputes all control points from the end nodes. Reflexive links get a fixed loop above
        /// their node; other links place their ends by anchors or outline intersection, then lay
        /// out interior points for the shape.
        /// </summary>
        internal void ArrangePoints(Anchoring keepAnchorsPos, bool moveEnds) {
            // is link reflexive?
            if (this.IsReflexive()) {
                // A reflexive cascading link becomes a bracket on top of the node. An even point
                // count is reset to three segments (four points).
                if ((this.shape == LinkShape.Cascading)) {
                    // make only 3 segments if the link was PRP-multiseg
                    if (((points.Count % 2) == 0)) SetSegments(3);
                    // create 3-segment PRP
                    Rect r = this.originConnection.Node.Bounds;
                    double wth3 = r.Width;
                    // The ends sit at one third and two thirds along the node's top edge. For a
                    // node 90 wide, the two interior points of the bracket rise 30 units above the
                    // start's Y.
                    this.points[0] = this.originConnection.Node.GetTopIntr((1.0 / 3));
                    this.points[(points.Count - 1)] = this.originConnection.Node.GetTopIntr((2.0 / 3));
                    for (int i = 0; (i < ((points.Count / 2) 
                                - 1)); i = (i + 1)) {
                        this.points[(1 + i)] = new Point(this.points[0].X, (this.points[0].Y - (wth3 / 3)));
                        this.points[((points.Count - 2) - i)] = new Point(this.points[(points.Count - 1)].X, (this.points[0].Y - (wth3 / 3)));
                    }
                    if (((points.Count % 2) == 1)) this.points[(points.Count / 2)] = new Point(this.points[(points.Count - 1)].X, (this.points[0].Y - (wth3 / 3)));
                    // The loop starts with a vertical segment going up from the node.
                    this.cascadeStartHorizontal = false;
                }
                else {
                    // create reflexive link
                    Point tm = this.originConnection.Node.GetTopMiddleIntr();
                    this.points[0] = this.points[(points.Count - 1)] = tm;
                    for (int i = 0; (i < ((points.Count / 2) 
                                - 1)); i = (i + 1)) {
                        this.points[(1 + i)] = new Point((tm.X - Utilities.GetReflWth2()), (tm.Y - Utilities.GetReflHth()));
                        this.points[((points.Count - 2) - i)] = new Point((tm.X + Utilities.GetReflWth2()), (tm.Y - Utilities.GetReflHth()));
                    }
                    if (((points.Count % 2) == 1)) this.points[(points.Count / 2)] = new Point(tm.X, (tm.Y - (1.5 
                                        * Utilities.GetReflHth())));
                }
            }
            else {
                int lastIdx = (points.Count - 1);
                // Anchor index -1 means the end is not anchored, so Keep only pins ends that have
                // a real anchor and whose anchor position can be resolved.
                bool originAnchored = ((keepAnchorsPos == Anchoring.Keep) 
                            && (this.OriginAnchor > -1));
                bool destAnchored = ((keepAnchorsPos == Anchoring.Keep) 
                            && (this.DestinationAnchor > -1));
                if (originAnchored) {
                    Point p = new Point();
                    if (this.originConnection.GetAnchorPos(this.OriginAnchor, ref p)) {
                        this.points[0] = p;
                    }
                }
                if (destAnchored) {
                    Point p = new Point();
                    if (this.destinationConnection.GetAnchorPos(this.DestinationAnchor, ref p)) {
                        this.points[(points.Count - 1)] = p;
                    }
                }
                // When the nodes do not overlap, unanchored ends are clipped to their node outline
                // along the line toward the other end. The destination is aimed at the origin's
                // freshly clipped point.
                if (moveEnds) {
                    if (!this.originConnection.NodesIntersect(this.destinationConnection)) {
                        if (!originAnchored) {
                            this.points[0] = this.originConnection.GetIntersection(this.originConnection.GetInitialPoint(), this.points[(points.Count - 1)]);
                        }
                        if (!destAnchored) {
                            this.points[(points.Count - 1)] = this.destinationConnection.GetIntersection(this.destinationConnection.GetInitialPoint(), this.points[0]);
                        }
                    }
                }
                // Reassign picks the nearest anchor on each node for the current end positions and
                // records both indices.
                if ((Anchoring.Reassign == keepAnchorsPos)) {
                    int originAnchor = -1;
                    int destAnchor = -1;
                    this.points[0] = this.originConnection.Node.GetNearestAnchor(this.points[0], this, false, ref originAnchor);
                    this.points[(points.Count - 1)] = this.destinationConnection.Node.GetNearestAnchor(this.points[(points.Count - 1)], this, true, ref destAnchor);
                    this.SetOrgnAnchor(originAnchor);
                    this.SetDestAnchor(destAnchor);
                }
                // Cascading ends that are free to move are reset to their initial points and then
                // placed on the node border facing the chosen start direction.
                if ((this.shape == LinkShape.Cascading)) {
                    bool originAdjusted = ((keepAnchorsPos == Anchoring.Reassign) 
                                || (this.OriginAnchor == -1));
                    bool destAdjusted = ((keepAnchorsPos == Anchoring.Reassign) 
                                || (this.DestinationAnchor == -1));
                    if (moveEnds) {
                        if (originAdjusted) this.points[0] = this.originConnection.GetInitialPoint();
                        if (destAdjusted) this.points[(points.Count - 1)] = this.destinationConnection.GetInitialPoint();
                    }
                    // Auto picks horizontal when the ends are farther apart in X than in Y. For
                    // example, ends (0,0) and (100,40) start horizontal.
                    if ((this.cascadeOrientation == Orientation.Auto)) this.cascadeStartHorizontal = (Math.Abs((this.points[0].X - this.points[(points.Count - 1)].X)) 
                                    > Math.Abs((this.points[0].Y - this.points[(points.Count - 1)].Y)));
                    else if ((this.cascadeOrientation == Orientation.Horizontal)) this.cascadeStartHorizontal = true;
                    else this.cascadeStartHorizontal = false;
                    if (!this.originConnection.NodesIntersect(this.destinationConnection)) {
                        Rect originBounds = this.originConnection.Node.Bounds;
                        Rect destBounds = this.destinationConnection.Node.Bounds;
                        // The rays are twice the sum of both nodes' widths and heights, which is
                        // long enough to leave either node in every direction before the outline
                        // intersection is taken.
                        double lineLen = (((originBounds.Width + originBounds.Height) 
                                    + (destBounds.Width + destBounds.Height)) * 2);
                        Point ori1 = this.points[0];
                        ori1.X -= lineLen;
                        Point ori2 = this.points[0];
                        ori2.Y -= lineLen;
                        Point ori3 = this.points[0];
                        ori3.X += lineLen;
                        Point ori4 = this.points[0];
                        ori4.Y += lineLen;
                        Point dest1 = this.points[(points.Count - 1)];
                        dest1.X -= lineLen;
                        Point dest2 = this.points[(points.Count - 1)];
                        dest2.Y -= lineLen;
                        Point dest3 = this.points[(points.Count - 1)];
                        dest3.X += lineLen;
                        Point dest4 = this.points[(points.Count - 1)];
                        dest4.Y += lineLen;
                        ori1 = this.originConnection.GetIntersection(this.points[0], ori1);
                        ori2 = this.originConnection.GetIntersection(this.points[0], ori2);
                        ori3 = this.originConnection.GetIntersection(this.points[0], ori3);
                        ori4 = this.originConnection.GetIntersection(this.points[0], ori4);
                        dest1 = this.destinationConnection.GetIntersection(this.points[(points.Count - 1)], dest1);
                        dest2 = this.destinationConnection.GetIntersection(this.points[(points.Count - 1)], dest2);
                        dest3 = this.destinationConnection.GetIntersection(this.points[(points.Count - 1)], dest3);
                        dest4 = this.destinationConnection.GetIntersection(this.points[(points.Count - 1)], dest4);
                        // An odd point count means an even number of segments, so the last segment
                        // runs the other way from the first; this parity decides which border
                        // faces the other node.
                        bool hasJoint = ((points.Count % 2) == 1);
                        if (moveEnds) {
                            if (originAdjusted) {
                                // For example, with a horizontal start and an even point count,
                                // the origin uses its right-hand border point when that lies left
                                // of the destination's left-hand border point, and otherwise its
                                // left-hand point.
                                if ((cascadeStartHorizontal 
                                            && !hasJoint)) this.points[0] = ((ori3.X < dest1.X) ? ori3 : ori1);
                                else if ((cascadeStartHorizontal 
                                            && hasJoint)) this.points[0] = ((ori1.X > dest3.X) ? ori1 : ori3);
                                else if ((!cascadeStartHorizontal 
                                            && !hasJoint)) this.points[0] = ((ori4.Y < dest2.Y) ? ori4 : ori2);
                                else this.points[0] = ((ori2.Y > dest4.Y) ? ori2 : ori4);
                            }
                            if (destAdjusted) {
                                if ((cascadeStartHorizontal 
                                            && !hasJoint)) this.points[(points.Count - 1)] = ((ori3.X < dest1.X) ? dest1 : dest3);
                                else if ((cascadeStartHorizontal 
                                            && hasJoint)) this.points[(points.Count - 1)] = ((ori1.Y < dest2.Y) ? dest2 : dest4);
                                else if ((!cascadeStartHorizontal 
                                            && !hasJoint)) this.points[(points.Count - 1)] = ((ori4.Y < dest2.Y) ? dest2 : dest4);
                                else this.points[(points.Count - 1)] = ((ori2.X < dest1.X) ? dest1 : dest3);
                            }
                        }
                    }
                    // Interior points are then rebuilt from the end-to-end span so the segments
                    // alternate direction.
                    double dx = (this.points[(points.Count - 1)].X - this.points[0].X);
                    double dy = (this.points[(points.Count - 1)].Y - this.points[0].Y);
                    this.ArrangePrpSegments(dx, dy);
                }
                else {
                    // Non-cascading links spread interior points evenly along the straight line.
                    // With ends (0,0) and (90,30) and four points, the interior points are (30,10)
                    // and (60,20).
                    for (int i = 1; (i < (points.Count - 1)); i = (i + 1)) {
                        this.points[i] = new Point((this.points[0].X + (((double)(i) 
                                                * (this.points[(points.Count - 1)].X - this.points[0].X)) 
                                                / lastIdx)), (this.points[0].Y + (((double)(i) 
                                                * (this.points[(points.Count - 1)].Y - this.points[0].Y)) 
                                                / lastIdx)));
                    }
                }
            }
        }
        
        /// <summary>
        /// Resizes the list to match the segment count: segments + 1 points, or 3 × segments + 1
        /// for Bezier. New points are copies of EndPoint appended at the end; removal drops the
        /// point before the last, so both ends are always kept.
        /// </summary>
        private void SetSegments(int segments) {
            int count = (((shape == LinkShape.Bezier) ? 3 : 1) * (segments) + 1);
            while ((count > points.Count)) points.Add(EndPoint);
            while ((count < points.Count)) points.RemoveAt((points.Count - 2));
            // A different segment count makes the cached crossing lists invalid.
            this.FreeData(RuntimeDataKey.LinkCrossings);
        }
        
        /// <summary>
        /// Repositions interim link points based on end points.
        /// </summary>
        /// <param name="p"></param>
        internal void UpdatePoints(Point p) {
            int last = (points.Count - 1);
            points[last] = p;
            Point ptStart = points[0];
            Point delta = new Point((p.X - ptStart.X), (p.Y - ptStart.Y));
            if ((shape == LinkShape.Cascading)) {
                // The start runs horizontal when the orientation is forced Horizontal, or when it
                // is Auto and the horizontal span is larger.
                this.cascadeStartHorizontal = ((cascadeOrientation == Orientation.Horizontal) 
                            || ((cascadeOrientation == Orientation.Auto) 
                            && (Math.Abs(delta.X) > Math.Abs(delta.Y))));
                this.ArrangePrpSegments(delta.X, delta.Y);
            }
            else {
                // For example, start (0,0), p (40,20) and three points give step (20,10), so the
                // middle point becomes (20,10).
                Point step = new Point((delta.X / last), (delta.Y / last));
                for (int i = 1; (i < last); i = (i + 1)) {
                    points.RemoveAt(i);
                    Point ptNew = new Point((ptStart.X + (i * step.X)), (ptStart.Y + (i * step.Y)));
                    points.Insert(i, ptNew);
                }
            }
        }
        
        /// <summary>
        /// After the ends move, shifts the second point and the second-to-last point so the first
        /// and last segments of a cascading link stay axis-aligned.
        /// </summary>
        private void UpdateEndPtsPrp() {
            // start anchors
            int count = points.Count;
            double x0 = points[1].X;
            double y0 = points[1].Y;
            double xN = points[(count - 2)].X;
            double yN = points[(count - 2)].Y;
            // A horizontal first segment means points[1] must share the start's Y; a vertical one
            // means it must share the start's X.
            if (cascadeStartHorizontal) {
                y0 = points[0].Y;
            }
            else {
                x0 = points[0].X;
            }
            // finish anchors
            if (((count % 2) != 0)) {
                if (cascadeStartHorizontal) {
                    xN = points[(count - 1)].X;
                }
                else {
                    yN = points[(count - 1)].Y;
                }
            }
            else {
                if (cascadeStartHorizontal) {
                    yN = points[(count - 1)].Y;
                }
                else {
                    xN = points[(count - 1)].X;
                }
            }
            // Two segments share one corner point: with a horizontal start the corner is at (end
            // X, start Y).
            if ((this.SegmentCount == 2)) {
                double x = (cascadeStartHorizontal ? xN : x0);
                double y = (cascadeStartHorizontal ? y0 : yN);
                points[1] = new Point(x, y);
            }
            else if ((this.SegmentCount == 3)) {
                points[1] = new Point(x0, y0);
                if (cascadeStartHorizontal) {
                    points[count - 2] = new Point(x0, yN);
                }
                else {
                    points[count - 2] = new Point(xN, y0);
                }
            }
            else {
                points[1] = new Point(x0, y0);
                points[count - 2] = new Point(xN, yN);
            }
        }
        
        /// <summary>
        /// Updates geometry of the link according to the points stored in ControlPoints
        /// collection.
        /// </summary>
        /// <remarks>
        /// Call this method after setting the points in 
        /// ControlPoints to have the geometry of the link updated accordingly.
        /// </remarks>
        public void UpdateFromPoints() {
            // Public entry point after ControlPoints is edited directly; also rearranges
            // containers.
            this.UpdateFromPoints(true);
        }
        
        /// <summary>
        /// Helper version of UpdateFromPoints, which controls containers rearrangement after the link update.
        /// </summary>
        /// <param name="updateGroups">Specifies whether to rearrange containers.</param> 
        internal void UpdateFromPoints(bool updateGroups) {
            // Saves both ends relative to their nodes and redraws. For cascading links it then
            // infers the start direction from the points: with Auto orientation, a first segment
            // that changes X is horizontal.
            this.OnShapeChanged(updateGroups, true);
            if ((this.shape == LinkShape.Cascading)) {
                if ((this.cascadeOrientation == Orientation.Auto)) this.cascadeStartHorizontal = (points[0].X != points[1].X);
                else this.cascadeStartHorizontal = (this.cascadeOrientation == Orientation.Horizontal);
            }
        }
        
        /// <summary>
        /// Sets link's origin anchor point silently without anchoring link's end.
        /// </summary>
        /// <param name="value"></param>
        internal void SetOrgnAnchor(int value) {
            // Changes the anchor index only when it differs; the points are not moved.
            if ((this.OriginAnchor != value)) {
                this.OriginAnchor = value;
            }
        }
        
        /// <summary>
        /// Sets link's destination anchor point silently without anchoring link's end.
        /// </summary>
        /// <param name="value"></param>
        internal void SetDestAnchor(int value) {
            if ((this.DestinationAnchor != value)) {
                this.DestinationAnchor = value;
            }
        }
        
        /// <summary>
        /// Reassigns the anchor points at both link's ends.
        /// </summary>
        /// <remarks>Depending on the mutual positions of the source and target
        /// node, this link can end up completely switching places on the node
        /// outlines. If <see cref="Diagram.RouteLinks"/> is <b>true</b>,
        /// this method also re-routes the link, using current options found in
        /// <see cref="Diagram.RoutingOptions"/>.</remarks>
        public void ReassignAnchorPoints() {
            // With AutoRoute on, the ends are placed for routing and the link is rerouted;
            // otherwise they are clipped toward the opposite node as when a link is created.
            this.PutEndPointsAtNodeBorders((this.autoRoute ? Action.Modify : Action.Create), this.autoRoute);
            this.OnShapeChanged(true, true);
        }
        
        /// <summary>
        /// Updates link geometry in specific ways for dynamic links.
        /// </summary>
        /// <remarks>
        /// Assigns the closest anchor point at the side of origin node nearest to
        /// the destination node and vice versa.
        /// If auto-routing is on, makes an attempt to route the link.
        /// </remarks>
        protected virtual void UpdateDynamicLink() {
            // Clips the ends to the node borders, then snaps them to the nearest anchors; with
            // AutoRoute on, PutEndPointsAtNodeBorders receives the routing flag.
            this.PutEndPointsAtNodeBorders(Action.Modify, this.autoRoute);
        }
        
        /// <summary>
        /// Updates link geometry right to left according to positions
        /// of origin and destination nodes.
        /// </summary>
        /// <remarks>
        /// If <see cref="DiagramLink.Dynamic"/> property is <b>true</b>,
        /// uses anchor points from both nodes nearest to each other 
        /// in location. Else link's end positions depend on current end anchor points.
        /// </remarks>
        internal void UpdatePosFromOrgAndDest() {
            // Reflexive links never take the dynamic path, because their node lays out the loop.
            if ((this.@dynamic && !this.IsReflexive())) {
                this.UpdateDynamicLink();
            }
            else {
                // Non-dynamic ends follow their connection's stored location on the node, and
                // cascading links then re-square their first and last segments.
                this.StartPoint = this.originConnection.GetLocation();
                if ((this.destinationConnection != null)) {
                    this.EndPoint = this.destinationConnection.GetLocation();
                }
                if ((this.shape == LinkShape.Cascading)) {
                    this.AlignFirstCascadingSegment();
                    this.AlignLastCascadingSegment();
                }
            }
            this.OnShapeChanged(true, false);
            // Moving ends can create or remove crossings on other links, so those links are
            // redrawn too.
            this.InvalidateAffectedLinks();
        }
        
        /// <summary>
        /// Makes the link reflexive. Performs stock operations before redrawing.
        /// </summary>
        /// <param name="action">The action being taken.</param>
        private void SetReflexive(Action action) {
            // Loop layout is delegated to the origin node, which can arrange several self-links
            // together.
            this.Origin.SetReflexive(action, this);
            this.OnShapeChanged(false, false);
        }
        
        /// <summary>
        /// Performs stock operations before redrawing the link.
        /// </summary>
        private void OnShapeChanged(bool updateGroups, bool updateConnections) {
            // Crossing caches are reset around the old bounds before the field is overwritten,
            // then around the new bounds, so links crossing either area are redrawn.
            if (updateConnections) this.SaveEndsRelative();
            this.ResetCrossings(this.bounds);
            this.bounds = this.GetBounds();
            this.ResetCrossings(this.bounds);
            this.UpdateVisuals();
        }
        
        /// <summary>
        /// Updates the relative location of the link end to the node owning it.
        /// </summary>
        internal void SaveEndsRelative() {
            // Records where each end sits relative to its node, so moving the node later can
            // reproduce the end position.
            this.originConnection.SaveEndRelative();
            this.destinationConnection.SaveEndRelative();
        }
        
        /// <summary>
        /// Squares only the first segment: points[1] takes the start's Y for a horizontal start, or
        /// its X otherwise.
        /// </summary>
        private void AlignFirstCascadingSegment() {
            double x0 = points[1].X;
            double y0 = points[1].Y;
            if (cascadeStartHorizontal) {
                y0 = points[0].Y;
            }
            else {
                x0 = points[0].X;
            }
            points[1] = new Point(x0, y0);
        }
        
        /// <summary>
        /// Squares only the last segment, using the same parity rule as UpdateEndPtsPrp.
        /// </summary>
        private void AlignLastCascadingSegment() {
            int c = points.Count;
            double xN = points[(c - 2)].X;
            double yN = points[(c - 2)].Y;
            if (((c % 2) 
                        != 0)) {
                if (cascadeStartHorizontal) {
                    xN = points[(c - 1)].X;
                }
                else {
                    yN = points[(c - 1)].Y;
                }
            }
            else {
                if (cascadeStartHorizontal) {
                    yN = points[(c - 1)].Y;
                }
                else {
                    xN = points[(c - 1)].X;
                }
            }
            points[(c - 2)] = new Point(xN, yN);
        }
        
        /// <summary>
        /// Replaces the shape of the link with a new one, without updating the locations of any connected objects.
        /// Intended for diagram layout purposes.
        /// </summary>
        /// <param name="newShape"></param>
        /// <param name="newPoints"></param>
        internal void SetPoints(LinkShape newShape, List<Point> newPoints) {
            // The caller's list becomes the control point list itself, so later changes the caller
            // makes to it also change the link.
            this.shape = newShape;
            this.points = newPoints;
            this.UpdateFromPoints(true);
        }
        
        /// <summary>
        /// Clips each end to its node outline toward the neighbouring interior point and saves the
        /// new relative position. Used after a table row change.
        /// </summary>
        private void PutEndPointsAtNodeBorders() {
            Point start = this.originConnection.GetInitialPoint();
            Point end = this.destinationConnection.GetInitialPoint();
            if ((this.Origin != null)) {
                this.StartPoint = this.originConnection.GetIntersection(start, this.points[1]);
                this.originConnection.SaveEndRelative();
            }
            if ((this.Destination != null)) {
                this.EndPoint = this.destinationConnection.GetIntersection(end, this.points[(points.Count - 2)]);
                this.destinationConnection.SaveEndRelative();
            }
        }
        
        /// <summary>
        /// Recalculates end points for all existing line shapes.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="routing"></param>
        internal void PutEndPointsAtNodeBorders(Action action, bool routing) {
            this.PutEndPointsAtNodeBorders(action, routing, this.originConnection, this.destinationConnection);
        }
        
        /// <summary>
        /// Places both ends on node borders. Separate nodes are clipped toward the other end (on
        /// create or routing) or toward the neighbouring point; overlapping nodes pick outline
        /// points for routing. Both ends are then snapped to anchors.
        /// </summary>
        private void PutEndPointsAtNodeBorders(Action action, bool routing, ConnectionPoint originConnection, ConnectionPoint destConnection) {
            Point start = originConnection.GetInitialPoint();
            Point end = destConnection.GetInitialPoint();
            if (!originConnection.NodesIntersect(destConnection)) {
                if ((this.shape == LinkShape.Cascading)) this.UpdateEndPtsPrp();
                // The destination clip uses the already-clipped start, so the two ends aim at each
                // other's final positions.
                start = originConnection.GetIntersection(start, (((action == Action.Create) 
                                || routing) ? end : this.points[1]));
                end = destConnection.GetIntersection(end, (((action == Action.Create) 
                                || routing) ? start : this.points[(points.Count - 2)]));
            }
            else if (routing) {
                this.ChooseRouteOutlinePoints(originConnection, destConnection, ref start, ref end);
            }
            // The final positions come from the anchors' percentage locations, so each end lands
            // exactly where the anchor lookup put it.
            originConnection.AnchorPointDetails = originConnection.Node.GetAnchor(start, true, this, false);
            destConnection.AnchorPointDetails = destConnection.Node.GetAnchor(end, true, this, true);
            start = this.Origin.TransformPercentToDiagram(originConnection.AnchorPointDetails.RelativeLocation);
            end = this.Destination.TransformPercentToDiagram(destConnection.AnchorPointDetails.RelativeLocation);
            if (((this.shape == LinkShape.Cascading) 
                        && this.@dynamic)) {
                // Dynamic cascading ends without an anchor move to the center of the nearest node
                // side, so the first and last segments meet the node squarely.
                if ((originConnection.AnchorPointDetails.Index == -1)) start = originConnection.NearestBorderCenter(start);
                if ((destConnection.AnchorPointDetails.Index == -1)) end = destConnection.NearestBorderCenter(end);
            }
            this.StartPoint = start;
            this.EndPoint = end;
            if ((this.shape == LinkShape.Cascading)) this.UpdateEndPtsPrp();
        }
        
        /// <summary>
        /// Keeps neighbouring points consistent after a handle moves: Bezier controls around an
        /// anchor stay paired, and cascading segments stay axis-aligned, possibly flipping
        /// direction.
        /// </summary>
        private void UpdateRelatedPoints(Point current, InteractionState ist) {
            List<Point> startPts = (ist.OriginalStates[this] as DiagramLinkState).ControlPoints;
            int index = ist.AdjustmentHandle.Index;
            // Bezier pairing only runs when the point count matches the drag-start snapshot.
            // Indexes divisible by 3 are curve end points; the others are control points.
            if (((this.shape == LinkShape.Bezier) 
                        && (points.Count == startPts.Count))) {
                // A control just before an interior end point (index + 1 divisible by 3)
                // recomputes the control on the far side of it with Utilities.SymmetricPt. With
                // seven points, moving index 2 sets point 4 from points 2 and 3.
                if (((((index + 1) % 3) == 0) 
                            && (index < (points.Count - 3)))) {
                    this.points[(index + 2)] = Utilities.SymmetricPt(this.points[index], this.points[(index + 1)]);
                }
                // The mirror case: a control just after an interior end point sets the control
                // before it, so moving index 4 sets point 2.
                if (((((index - 1) % 3) == 0) 
                            && (index > 3))) {
                    this.points[(index - 2)] = Utilities.SymmetricPt(this.points[index], this.points[(index - 1)]);
                }
                // Moving an interior curve end point carries its two controls by the same drag
                // delta, measured from their original positions.
                if ((((index % 3) == 0) 
                            && ((index > 0) 
                            && (index < (points.Count - 1))))) {
                    this.points[(index - 1)] = (startPts[(index - 1)] + ist.Delta);
                    this.points[(index + 1)] = (startPts[(index + 1)] + ist.Delta);
                }
            }
            if ((this.shape == LinkShape.Cascading)) {
                int hnd = index;
                double xLen = (points[(points.Count - 1)].X - points[0].X);
                double yLen = (points[(points.Count - 1)].Y - points[0].Y);
                // With Auto orientation, dragging an end so the other axis dominates flips the
                // start direction and rebuilds the interior points from scratch.
                bool dontChange = ((this.cascadeOrientation == Orientation.Auto) 
                            && (((hnd == 0) 
                            || (hnd == (points.Count - 1))) 
                            && ((cascadeStartHorizontal && (Math.Abs(xLen) < Math.Abs(yLen))) 
                            || (!cascadeStartHorizontal && (Math.Abs(xLen) > Math.Abs(yLen))))));
                if (dontChange) {
                    // check for reverse swithc
                    this.cascadeStartHorizontal = (Math.Abs(xLen) > Math.Abs(yLen));
                    this.ArrangePrpSegments(xLen, yLen);
                }
                else {
                    // check for auto-switch
                    double offsetX = (current.X - ist.StartPoint.X);
                    double offsetY = (current.Y - ist.StartPoint.Y);
                    if ((this.cascadeOrientation == Orientation.Auto)) {
                        bool reverse = false;
                        // Dragging the first interior handle can flip direction when the move is
                        // mostly along the other axis and in the same sense as the segment that
                        // follows.
                        if ((hnd == 1)) {
                            double subLenX = (points[2].X - points[1].X);
                            double subLenY = (points[2].Y - points[1].Y);
                            double movLenX = (current.X - points[0].X);
                            double movLenY = (current.Y - points[0].Y);
                            reverse = (cascadeStartHorizontal ? ((Math.Abs(movLenY) > Math.Abs(movLenX)) 
                                            && ((offsetY * subLenY) > 0)) : ((Math.Abs(movLenX) > Math.Abs(movLenY)) 
                                            && ((offsetX * subLenX) > 0)));
                        }
                        else if ((hnd == (points.Count - 2))) {
                            double subLenX = (points[(points.Count - 2)].X - points[(points.Count - 1)].X);
                            double subLenY = (points[(points.Count - 2)].Y - points[(points.Count - 1)].Y);
                            double movLenX = (current.X - points[(points.Count - 1)].X);
                            double movLenY = (current.Y - points[(points.Count - 1)].Y);
                            reverse = (this.CascadeEndHorizontal ? ((Math.Abs(movLenY) > Math.Abs(movLenX)) 
                                            && ((offsetY * subLenY) > 0)) : ((Math.Abs(movLenX) > Math.Abs(movLenY)) 
                                            && ((offsetX * subLenX) > 0)));
                        }
                        // A zero span in either axis would divide by zero in the remapping below,
                        // so no flip happens.
                        if (((xLen == 0) 
                                    || (yLen == 0))) reverse = false;
                        // A flip swaps each interior point's relative X and Y fractions. With
                        // start (0,0), end (100,50) and corner (100,0), the fractions (100%, 0%)
                        // become the corner (0,50), so the first segment turns vertical.
                        if (reverse) {
                            this.cascadeStartHorizontal = !this.cascadeStartHorizontal;
                            Point start = this.points[0];
                            for (int i = 1; (i < (points.Count - 1)); i = (i + 1)) {
                                Point subpt = this.points[i];
                                subpt.X = (((subpt.X - start.X) 
                                            / xLen) * 100);
                                subpt.Y = (((subpt.Y - start.Y) 
                                            / yLen) * 100);
                                this.points[i] = new Point((start.X + ((subpt.Y * xLen) 
                                                / 100)), (start.Y + ((subpt.X * yLen) / 100)));
                            }
                            this.points[hnd] = current;
                        }
                    }
                    // The dragged handle's neighbours are re-squared to the handle's new position.
                    this.AlignCascadingSegments(hnd);
                }
            }
        }
        
        /// <summary>
        /// Lays out cascading interior points from the start by alternating offsets: horizontal
        /// steps share dx and vertical steps share dy among the segments of each kind.
        /// </summary>
        private void ArrangePrpSegments(double dx, double dy) {
            double offsetX;
            double offsetY;
            int count = points.Count;
            int i = 1;
            for (; (i < (count - 1)); i = (i + 1)) {
                if (cascadeStartHorizontal) {
                    if (((i % 2) 
                                != 0)) {
                        // For four points, a horizontal start, dx 90 and dy 30: point 1 moves 45
                        // in X, point 2 moves 30 in Y, and the last segment runs from (45,30) to
                        // (90,30).
                        offsetX = (dx / (count / 2));
                        offsetY = 0;
                    }
                    else {
                        offsetX = 0;
                        offsetY = (dy / ((count - 1) / 2));
                    }
                }
                else {
                    if (((i % 2) 
                                != 0)) {
                        offsetX = 0;
                        offsetY = (dy / (count / 2));
                    }
                    else {
                        offsetX = (dx / ((count - 1) / 2));
                        offsetY = 0;
                    }
                }
                this.points[i] = new Point((this.points[(i - 1)].X + offsetX), (this.points[(i - 1)].Y + offsetY));
            }
            i = (i - 1);
            // Integer divisions can leave the point before the end slightly off, so it is forced
            // to share the end's X or Y, whichever keeps the last segment axis-aligned.
            if (((cascadeStartHorizontal && ((i % 2) != 0)) 
                        || (!cascadeStartHorizontal && ((i % 2) == 0)))) points[(count - 2)] = new Point(points[(count - 1)].X, points[(count - 2)].Y);
            else points[(count - 2)] = new Point(points[(count - 2)].X, points[(count - 1)].Y);
        }
        
        /// <summary>
        /// Re-squares both neighbours of handle h. The segment from h - 1 to h is horizontal when
        /// the start is horizontal and h is odd, or when the start is vertical and h is even.
        /// </summary>
        private void AlignCascadingSegments(int h) {
            int prev = (h - 1);
            int next = (h + 1);
            if (((cascadeStartHorizontal && ((h % 2) != 0)) 
                        || (!cascadeStartHorizontal && ((h % 2) == 0)))) {
                // When a neighbour is an end, the handle adopts that end's coordinate instead,
                // because ends do not move here.
                if ((prev == 0)) points[h] = new Point(points[h].X, points[prev].Y);
                if ((next == (points.Count - 1))) points[h] = new Point(points[next].X, points[h].Y);
                if (((prev >= 0) 
                            && (prev < points.Count))) points[prev] = new Point(points[prev].X, points[h].Y);
                if (((next >= 0) 
                            && (next < points.Count))) points[next] = new Point(points[h].X, points[next].Y);
            }
            else {
                if ((prev == 0)) points[h] = new Point(points[prev].X, points[h].Y);
                if ((next == (points.Count - 1))) points[h] = new Point(points[h].X, points[next].Y);
                if (((prev >= 0) 
                            && (prev < points.Count))) points[prev] = new Point(points[h].X, points[prev].Y);
                if (((next >= 0) 
                            && (next < points.Count))) points[next] = new Point(points[next].X, points[h].Y);
            }
        }
        
        /// <summary>
        /// A link counts as reflexive only when both connections exist, the origin is not a dummy,
        /// and both connect to the same node.
        /// </summary>
        internal bool IsReflexive() {
            return ((((this.originConnection != null) 
                        && (this.destinationConnection != null)) 
                        && !(this.originConnection is DummyConnectionPoint)) 
                        && (this.originConnection.Node == this.destinationConnection.Node));
        }
        
        /// <summary>
        /// Puts the ends at the given anchor positions, saves them relative to their nodes and
        /// redraws the arrowheads; interior points are left alone.
        /// </summary>
        internal void AdjustEnds(AnchorPosition orgnAnchor, AnchorPosition destAnchor) {
            points[0] = this.originConnection.GetAnchoredPoint(orgnAnchor, false);
            points[(points.Count - 1)] = this.destinationConnection.GetAnchoredPoint(destAnchor, false);
            this.originConnection.SaveEndRelative();
            this.destinationConnection.SaveEndRelative();
            this.UpdateArrowShapes();
        }
        
        /// <summary>
        /// Recomputes only ends without an anchor index (-1): each is reset to its initial point
        /// and then clipped to the outline toward its neighbour when the nodes do not overlap.
        /// </summary>
        internal void UpdateIntersections() {
            if (((this.OriginAnchor > -1) 
                        && (this.DestinationAnchor > -1))) return;
            if ((this.OriginAnchor == -1)) points[0] = this.originConnection.GetInitialPoint();
            if ((this.DestinationAnchor == -1)) points[(points.Count - 1)] = this.destinationConnection.GetInitialPoint();
            if (!this.originConnection.NodesIntersect(this.destinationConnection)) {
                if ((this.shape == LinkShape.Cascading)) this.UpdateEndPtsPrp();
                if ((this.OriginAnchor == -1)) points[0] = this.originConnection.GetIntersection(this.StartPoint, points[1]);
                if ((this.DestinationAnchor == -1)) points[(points.Count - 1)] = this.destinationConnection.GetIntersection(this.EndPoint, points[(points.Count - 2)]);
            }
            if ((this.shape == LinkShape.Cascading)) this.UpdateEndPtsPrp();
        }
        
        /// <summary>
        /// Sets the cached bounds from the two ends only; interior points are ignored.
        /// </summary>
        internal void RectFromPoints() {
            this.bounds.X = Math.Min(points[0].X, points[(points.Count - 1)].X);
            this.bounds.Width = Math.Abs((points[0].X - points[(points.Count - 1)].X));
            this.bounds.Y = Math.Min(points[0].Y, points[(points.Count - 1)].Y);
            this.bounds.Height = Math.Abs((points[0].Y - points[(points.Count - 1)].Y));
        }
        
        string InplaceEditable.GetTextToEdit() {
            return this.Text;
        }
        
        void InplaceEditable.SetEditedText(string newText) {
            this.Text = newText;
        }
        
        /// <summary>
        /// A fixed 100 × 25 box centered on the mouse: a click at (200,100) gives the rectangle
        /// (150, 87.5, 100, 25).
        /// </summary>
        Rect InplaceEditable.GetEditRect(Point mousePosition) {
            Size editSize = new Size(100, 25);
            return new Rect(
                    (mousePosition.X - (editSize.Width / 2)), 
                    (mousePosition.Y - (editSize.Height / 2)), 
                    editSize.Width, 
                    editSize.Height);
        }
        
        DiagramItem InplaceEditable.GetDiagramItem() {
            return this;
        }
        
        /// <summary>
        /// Calculates points that would produce an route around nodes and other obstacles in diagram.
        /// </summary>
        /// <returns><b>True</b> if the link was successfully routed; otherwise <b>false</b>.</returns>
        public bool Route() {
            // Forces routing even when AutoRoute is off, refuses reflexive links and uses no extra
            // obstacles.
            return this.DoRoute(true, false, null);
        }
        
        /// <summary>
        /// Unforced, so it only routes links with AutoRoute on; reflexive links are never routed.
        /// </summary>
        internal bool DoRoute() {
            if (this.IsReflexive()) return false;
            return this.DoRoute(false, this.originConnection, this.destinationConnection, false, null);
        }
        
        /// <summary>
        /// Make whatever preparations needed to set up the routing.
        /// </summary>
        /// <param name="options">Options being used in the routing operation.</param>
        internal void InitRoute(RoutingOptions options) {
            // Only Reassign anchoring moves the ends to node borders before routing; other modes
            // keep the current ends.
            if ((options.Anchoring == Anchoring.Reassign)) this.PutEndPointsAtNodeBorders(Action.Create, true, this.originConnection, this.destinationConnection);
        }
        
        internal bool DoRoute(bool force, bool checkReflexive, DiagramItemCollection obstacles) {
            if ((checkReflexive && this.IsReflexive())) return false;
            return this.DoRoute(force, this.originConnection, this.destinationConnection, false, obstacles);
        }
        
        /// <summary>
        /// One of the methods used to render link routed between anchor points. 
        /// </summary>
        /// <param name="force">If <b>false</b> makes no checks, if <see cref="DiagramLink.AutoRoute"/> is <b>true</b>.</param>
        /// <param name="originConnection">Link's origin <see cref="ConnectionPoint"/>.</param>
        /// <param name="destConnection">Link's destination <see cref="ConnectionPoint"/>.</param>
        /// <param name="obstacles">The added diagram items.</param>
        /// <returns><b>True</b> if the link was successfully routed; otherwise <b>false</b>.</returns>
        internal bool DoRoute(bool force, ConnectionPoint originConnection, ConnectionPoint destConnection, bool nowCreating, DiagramItemCollection obstacles) {
            // Returns false without routing when the call is unforced and AutoRoute is off, when
            // the link has no diagram, or while the diagram suspends routing.
            if ((!force 
                        && (this.autoRoute != true))) return false;

            if ((this.Diagram == null) || this.Diagram.DontRouteForAwhile)
            { 
                return false; 
            }

            // The grid router path is run here: build a descriptor, search the grid, apply the
            // result. A null descriptor (both ends in the same cell) passes a null route to
            // ApplyRoute, which collapses the link to its minimal straight form.
            if ((this.Diagram.LinkRouter is GridRouter))
            {
                IxvoTran.Layout.RouteDescriptor desc = this.CreateRouteDescriptor(originConnection, destConnection, nowCreating, obstacles);
                List<PointI> origPoints = (desc != null) ? IxvoTran.Layout.Router.Route(desc) : null;
                ((Routable)this).ApplyRoute(origPoints, desc, null);
                this.OnShapeChanged(false, false);
                bool result = origPoints != null;
                // The routed event is raised only when the search returned points.
                if (result)
                    this.RaiseRouted();

                return result;
            }
            else
            {
                // Other routers get end-point preparation and then handle the link themselves.
                this.InitRoute(this.Diagram.RoutingOptions);
                return this.Diagram.LinkRouter.RouteLink(this);
            }
		}
		
		/// <summary>
		/// Forwards to the diagram's routed event; a link with no diagram raises nothing.
		/// </summary>
		internal void RaiseRouted()
		{
			if(Diagram != null)
				Diagram.RaiseLinkRouted(this);
        }

        #region Routable Implementation
        
        /// <summary>
        /// Turns a grid route into control points for the current shape. Without a route, it trims
        /// the link to the minimum point count for its shape and spreads the points evenly.
        /// </summary>
        void Routable.ApplyRoute(List<PointI> routePoints, IxvoTran.Layout.RouteDescriptor routeDescriptor, List<Point> resultPoints) {
            if ((routePoints != null)) {
                int pt;
                RouteDescriptor typedRouteDescriptor = routeDescriptor as RouteDescriptor;
                ConnectionPoint originConnection = typedRouteDescriptor.originConnection;
                ConnectionPoint destConnection = typedRouteDescriptor.destConnection;
                Rect routeBounds = typedRouteDescriptor.routeBounds;
                double cellSize = typedRouteDescriptor.routingOptions.GridSize;
                Point startPt = this.points[0];
                Point endPt = this.points[(points.Count - 1)];
                // A two-cell route cannot form a cascading corner between ends that are not
                // aligned. If the two cells share a row or column, their midpoint is inserted
                // twice to give the route room for corners.
                if (((this.shape == LinkShape.Cascading) 
                            && ((routePoints.Count == 2) 
                            && ((startPt.X != endPt.X) 
                            && (startPt.Y != endPt.Y))))) {
                    PointI firstP = routePoints[0];
                    PointI secondP = routePoints[(routePoints.Count - 1)];
                    if (((firstP.X == secondP.X) 
                                || (firstP.Y == secondP.Y))) {
                        PointI joint = new PointI(((firstP.X + secondP.X) / 2), ((firstP.Y + secondP.Y) / 2));
                        routePoints.Insert(1, joint);
                        routePoints.Insert(1, joint);
                    }
                }
                // The new list keeps the exact start and end points and fills the rest from the
                // route.
                this.points = new List<Point>(Enumerable.Repeat(default(Point), routePoints.Count));
                points[0] = startPt;
                points[(points.Count - 1)] = endPt;
                // Route entries run from the link's end toward its start, so entry pt is stored at
                // index Count - pt - 1. Cell centers map to diagram space: with bounds X 0 and
                // cell size 8, cell 3 becomes X = 28.
                for (pt = (routePoints.Count - 2); (pt > 0); pt = (pt - 1)) {
                    PointI curPt = routePoints[pt];
                    Point realPt = new Point(0, 0);
                    realPt.X = routeBounds.X + ((curPt.X * cellSize) + (cellSize / 2));
                    realPt.Y = routeBounds.Y + ((curPt.Y * cellSize) + (cellSize / 2));
                    // The first and last interior points take the matching end's row or column, so
                    // the end segments are exactly horizontal or vertical even when the end sits
                    // off a cell center.
                    if (pt == 1) {
                        if (curPt.Y == routePoints[0].Y) realPt.Y = endPt.Y;
                        else realPt.X = endPt.X;
                    }
                    if (pt == (routePoints.Count - 2)) {
                        if (curPt.Y == routePoints[(routePoints.Count - 1)].Y) realPt.Y = startPt.Y;
                        else realPt.X = startPt.X;
                        // The cascading start direction is taken from this point: a change in X
                        // from the start means horizontal.
                        if ((shape == LinkShape.Cascading)) this.cascadeStartHorizontal = (startPt.X != realPt.X);
                    }
                    this.points[(routePoints.Count - pt - 1)] = realPt;
                }
                // A cascading link cannot be only two points, so a corner is inserted between them
                // on the side matching the start direction.
                if (((this.shape == LinkShape.Cascading) 
                            && (points.Count == 2))) {
                    Point p2 = points[0];
                    Point p3 = points[(points.Count - 1)];
                    Point p1 = p2;
                    if (cascadeStartHorizontal) p1.X = p3.X;
                    else p1.Y = p3.Y;
                    this.points.Insert(1, p1);
                }
                // Simplifies a routed polyline. A middle point is dropped when the straight line
                // past it hits no item other than the two end nodes; otherwise the walk moves on.
                if ((this.shape == LinkShape.Polyline)) {
                    pt = 0;
                    while (pt < (points.Count - 2)) {
                        Point p1 = this.points[pt];
                        Point p3 = this.points[(pt + 2)];
                        DiagramItem hitTest = this.Diagram.ItemIntersectedBy(p1, p3, originConnection.Node, destConnection.Node);
                        if ((hitTest == null)) {
                            // Near the ends, instead of dropping the point, it is pulled to within
                            // NodeVicinitySize of the end along the same direction, if that
                            // shortcut is also clear.
                            if (this.Diagram.RoutingOptions.SmartPolylineEnds) {
                                if ((pt == 0)) {
                                    double vicinity = this.Diagram.RoutingOptions.NodeVicinitySize;
                                    double dist = 0;
                                    double ang = 0;
                                    IxvoTran.Geometry2D.Convert.CartesianToPolar(p1, this.points[(pt + 1)], ref ang, ref dist);
                                    if ((vicinity < dist)) {
                                        Point shorter = IxvoTran.Geometry2D.Convert.PolarToCartesian(p1, ang, vicinity);
                                        DiagramItem shortened = this.Diagram.ItemIntersectedBy(shorter, p3, originConnection.Node, destConnection.Node);
                                        if ((shortened == null)) this.points[(pt + 1)] = shorter;
                                    }
                                    pt++;
                                }
                                else if (((pt + 2) == (points.Count - 1))) {
                                    double size = this.Diagram.RoutingOptions.NodeVicinitySize;
                                    double dist = 0;
                                    double ang = 0;
                                    IxvoTran.Geometry2D.Convert.CartesianToPolar(p3, this.points[(pt + 1)], ref ang, ref dist);
                                    if ((size < dist)) {
                                        Point shorter = IxvoTran.Geometry2D.Convert.PolarToCartesian(p3, ang, size);
                                        DiagramItem shortened = this.Diagram.ItemIntersectedBy(p1, shorter, originConnection.Node, destConnection.Node);
                                        if ((shortened == null)) this.points[(pt + 1)] = shorter;
                                    }
                                    pt++;
                                }
                                else {
                                    this.points.RemoveAt((pt + 1));
                                }
                            }
                            else {
                                this.points.RemoveAt((pt + 1));
                            }
                        }
                        else {
                            pt = (pt + 1);
                        }
                    }
                }
                // Turns the polyline into cubic segments: each interior point serves as both
                // controls of a curve, and curves join at midpoints. Polyline A, B, C, D becomes
                // A, B, B, mid(B,C), C, C, D.
                if ((this.shape == LinkShape.Bezier)) {
                    List<Point> turnedBezier = new List<Point>();
                    turnedBezier.Add(this.points[0]);
                    for (pt = 0; (pt < (points.Count - 2)); pt = (pt + 1)) {
                        Point p2 = this.points[(pt + 1)];
                        turnedBezier.Add(p2);
                        turnedBezier.Add(p2);
                        if ((pt != (points.Count - 3))) {
                            Point p3 = this.points[(pt + 2)];
                            Point mid = new Point(((p2.X + p3.X) 
                                            / 2), ((p2.Y + p3.Y) / 2));
                            turnedBezier.Add(mid);
                        }
                        else {
                            turnedBezier.Add(this.points[(pt + 2)]);
                        }
                    }
                    // A two-point polyline adds nothing in the loop, so it becomes one straight
                    // curve with both controls at the midpoint.
                    if ((turnedBezier.Count == 1)) {
                        Point p1 = this.points[0];
                        Point p3 = this.points[(points.Count - 1)];
                        Point mid = new Point(((p1.X + p3.X) 
                                        / 2), ((p1.Y + p3.Y) / 2));
                        turnedBezier = new List<Point>(4) {
                                p1,
                                mid,
                                mid,
                                p3};
                    }
                    this.points.Clear();
                    this.points = turnedBezier;
                }
            }
            else {
                // Route failure keeps the minimum point count for the shape by removing points
                // after the start: two for polylines and four for cascading or Bezier. Cascading
                // orientation is also reset to Auto.
                int minCount = 2;
                if ((shape == LinkShape.Cascading)) minCount = 4;
                else if ((shape == LinkShape.Bezier)) minCount = 4;
                if ((shape == LinkShape.Cascading)) this.cascadeOrientation = Orientation.Auto;
                while ((points.Count > minCount)) points.RemoveAt(1);
                this.UpdatePoints(points[(points.Count - 1)]);
            }
            // Callers that pass a list receive the final points; the list is only appended to.
            if ((resultPoints != null)) resultPoints.AddRange(this.points);
        }
        
        IxvoTran.Layout.RouteDescriptor Routable.CreateRouteDescriptor() {
            return this.CreateRouteDescriptor(this.originConnection, this.destinationConnection, false, null);
        }
        
        /// <summary>
        /// Builds the grid search area around both nodes and ends, converts the ends to cell
        /// coordinates and prepares the shared routing grid. Returns null when both ends fall in
        /// the same cell.
        /// </summary>
        private IxvoTran.Layout.RouteDescriptor CreateRouteDescriptor(ConnectionPoint originConnection, ConnectionPoint destConnection, bool nowCreating, DiagramItemCollection obstacles) {
            double cellSize = this.Diagram.RoutingOptions.GridSize;
            Point startPt = this.points[0];
            Point endPt = this.points[(points.Count - 1)];
            Rect routeBounds = originConnection.GetNodeRect(true);
            routeBounds = Utilities.UnionRects(routeBounds, destConnection.GetNodeRect(true));
            routeBounds = Utilities.UnionRects(routeBounds, Utilities.NormalizeRect(Utilities.FromLTRB(startPt.X, startPt.Y, endPt.X, endPt.Y)));
            // Each dimension under four cells is widened by four cells; then the area grows by its
            // own size, so routes can detour well outside the nodes.
            if ((routeBounds.Width < (cellSize * 4))) routeBounds = Utilities.Inflate(routeBounds, (cellSize * 4), 0);
            if ((routeBounds.Height < (cellSize * 4))) routeBounds = Utilities.Inflate(routeBounds, 0, (cellSize * 4));
            routeBounds = Utilities.Inflate(routeBounds, routeBounds.Width, routeBounds.Height);
            // Snaps the area outward to whole cells with one extra cell at the right and bottom.
            // With cell size 10, left 23 becomes 20 and right 87 becomes 90.
            routeBounds = Utilities.FromLTRB(((double)(Math.Floor((routeBounds.Left / cellSize))) 
                            * cellSize), ((double)(Math.Floor((routeBounds.Top / cellSize))) 
                            * cellSize), (((double)(Math.Floor((routeBounds.Right / cellSize))) 
                            * cellSize) + cellSize), (((double)(Math.Floor((routeBounds.Bottom / cellSize))) 
                            * cellSize) + cellSize));
            int oNearest = 0;
            int dNearest = 0;
            this.RouteGetEndPoints(ref startPt, ref endPt, ref oNearest, ref dNearest, originConnection, destConnection, nowCreating);
            // Casting to int truncates each end to the cell that contains it.
            PointI start = new PointI((int)((startPt.X - routeBounds.X) / cellSize), (int)((startPt.Y - routeBounds.Y) / cellSize));
            PointI end = new PointI((int)((endPt.X - routeBounds.X) / cellSize), (int)((endPt.Y - routeBounds.Y) / cellSize));
            // Start and End are one cell: no place for handles.
            if (((start.X == end.X) 
                        && (start.Y == end.Y))) return null;
            int routeWidth = (int)(routeBounds.Width / cellSize);
            int routeHeight = (int)(routeBounds.Height / cellSize);
            // set appropriate flags in routing grid
            RoutingGrid routingGrid = this.Diagram.RoutingGrid;
            routingGrid.Allocate(routeWidth, routeHeight, routeBounds, this, obstacles);
            // Searches over more than 90000 cells, such as a 300 × 300 grid, switch to the
            // DistSquare heuristic when DontOptimizeLongRoutes is set.
            RouteHeuristics routeHeuristics = (((routeWidth * routeHeight) > 90000) 
                        && this.Diagram.RoutingOptions.DontOptimizeLongRoutes ? RoutingOptions.DistSquare : this.Diagram.RoutingOptions.RouteHeuristics);
            return new RouteDescriptor(routingGrid, this.Diagram.RoutingOptions, routeBounds, start, oNearest, end, dNearest, routeHeuristics, originConnection, destConnection);
        }
        
        /// <summary>
        /// Gets the actual end points of the link, calculated by the anchor nearest to the other end.
        /// </summary>
        private void RouteGetEndPoints(ref Point startPoint, ref Point endPoint, ref int oNearest, ref int dNearest, ConnectionPoint originConnection, ConnectionPoint destConnection, bool nowCreating) {
            if ((this.Diagram.RoutingOptions.Anchoring == Anchoring.Ignore)) {
                double cellSize = this.Diagram.RoutingOptions.GridSize;
                Point[] origins = new Point[4];
                Point temp = startPoint;
                Rect originBounds = originConnection.GetNodeRect(true);
                Utilities.GetProjections(startPoint, originBounds, origins);
                Point[] destins = new Point[4];
                Point temp2 = endPoint;
                Rect destinBounds = destConnection.GetNodeRect(true);
                Utilities.GetProjections(endPoint, destinBounds, destins);
                int oLoopEnd = origins.Length;
                // Horizontal start orientation only considers projections 2 and 3, Vertical only 0
                // and 1, and Auto all four; the end side uses the same rule.
                if ((this.Diagram.RoutingOptions.StartOrientation == Orientation.Horizontal)) {
                    oNearest = 2;
                }
                else if ((this.Diagram.RoutingOptions.StartOrientation == Orientation.Vertical)) {
                    oLoopEnd = 2;
                }
                for (int pt = (oNearest + 1); (pt < oLoopEnd); pt = (pt + 1)) {
                    if (((Math.Abs((origins[pt].X - temp.X)) + Math.Abs((origins[pt].Y - temp.Y))) 
                                < (Math.Abs((origins[oNearest].X - temp.X)) + Math.Abs((origins[oNearest].Y - temp.Y))))) oNearest = pt;
                }
                int dLoopEnd = destins.Length;
                if ((this.Diagram.RoutingOptions.EndOrientation == Orientation.Horizontal)) {
                    dNearest = 2;
                }
                else if ((this.Diagram.RoutingOptions.EndOrientation == Orientation.Vertical)) {
                    dLoopEnd = 2;
                }
                for (int pt = (dNearest + 1); (pt < dLoopEnd); pt = (pt + 1)) {
                    if (((Math.Abs((destins[pt].X - temp2.X)) + Math.Abs((destins[pt].Y - temp2.Y))) 
                                < (Math.Abs((destins[dNearest].X - temp2.X)) + Math.Abs((destins[dNearest].Y - temp2.Y))))) dNearest = pt;
                }
                startPoint = origins[oNearest];
                endPoint = destins[dNearest];
                // Rows 0 and 1 are vertical unit steps and rows 2 and 3 horizontal ones. The
                // chosen end is moved one cell along the row for its projection index so the route
                // starts just outside the node.
                double[,] vecs = new double[,] {
                        {
                            0,
                            -1},
                        {
                            0,
                            1},
                        {
                            1,
                            0},
                        {
                            -1,
                            0}};
                startPoint.X = (startPoint.X + (vecs[oNearest, 0] * cellSize));
                startPoint.Y = (startPoint.Y + (vecs[oNearest, 1] * cellSize));
                endPoint.X = (endPoint.X + (vecs[dNearest, 0] * cellSize));
                endPoint.Y = (endPoint.Y + (vecs[dNearest, 1] * cellSize));
            }
            else {
                // With anchors in use there is no preferred side (-1); new links or Reassign
                // anchoring first move the ends to node borders and route from there.
                oNearest = -1;
                dNearest = -1;
                if ((nowCreating 
                            || (this.Diagram.RoutingOptions.Anchoring == Anchoring.Reassign))) {
                    this.PutEndPointsAtNodeBorders(Action.Create, true, originConnection, this.destinationConnection);
                    startPoint = this.points[0];
                    endPoint = this.points[(points.Count - 1)];
                }
            }
        }
        
        /// <summary>
        /// Used when the end nodes overlap. It casts rays left, right, up and down from each end,
        /// twice the node's width or height long, and picks the outline pair that gives the best
        /// route start.
        /// </summary>
        private void ChooseRouteOutlinePoints(ConnectionPoint originConnection, ConnectionPoint destConnection, ref Point start, ref Point end) {
            if ((this.Diagram == null)) return;
            RoutingOptions options = this.Diagram.RoutingOptions;
            DiagramNode origin = originConnection.Node;
            DiagramNode dest = destConnection.Node;
            bool reflexive = (originConnection.Node == destConnection.Node);
            // A fixed orientation keeps only two candidates per end: horizontal rays for
            // Horizontal, vertical rays for Vertical.
            int originCount = ((options.StartOrientation == Orientation.Auto) ? 4 : 2);
            int destCount = ((options.EndOrientation == Orientation.Auto) ? 4 : 2);
            Point[] origins = new Point[originCount];
            Point[] destins = new Point[destCount];
            int prog1 = 0;
            int prog2 = 0;
            if ((options.StartOrientation != Orientation.Vertical)) {
                origins[prog1++] = originConnection.GetIntersection(start, new Point((start.X - (2 * origin.Bounds.Width)), start.Y));
                origins[prog1++] = originConnection.GetIntersection(start, new Point((start.X + (2 * origin.Bounds.Width)), start.Y));
            }
            if ((options.StartOrientation != Orientation.Horizontal)) {
                origins[prog1++] = originConnection.GetIntersection(start, new Point(start.X, (start.Y - (2 * origin.Bounds.Height))));
                origins[prog1] = originConnection.GetIntersection(start, new Point(start.X, (start.Y + (2 * origin.Bounds.Height))));
            }
            if ((options.EndOrientation != Orientation.Vertical)) {
                destins[prog2++] = destins[1] = destConnection.GetIntersection(end, new Point((end.X - (2 * dest.Bounds.Width)), end.Y));
                destins[prog2++] = destConnection.GetIntersection(end, new Point((end.X + (2 * dest.Bounds.Width)), end.Y));
            }
            if ((options.EndOrientation != Orientation.Horizontal)) {
                destins[prog2++] = destConnection.GetIntersection(end, new Point(end.X, (end.Y - (2 * dest.Bounds.Height))));
                destins[prog2] = destConnection.GetIntersection(end, new Point(end.X, (end.Y + (2 * dest.Bounds.Height))));
            }
            start = origins[0];
            end = destins[0];
            double distance = float.MaxValue;
            for (int i = 0; (i < originCount); i = (i + 1)) {
                // Candidates inside the other node are skipped unless the link is reflexive.
                if ((!reflexive 
                            && dest.ContainsPoint(origins[i]))) continue;
                for (int j = 0; (j < destCount); j = (j + 1)) {
                    if ((!reflexive 
                                && origin.ContainsPoint(destins[j]))) continue;
                    double dist = Utilities.Distance(origins[i], destins[j]);
                    // Pairs closer than two grid cells are rejected, and pairs from different ray
                    // directions count triple, so a 40-unit pair with mismatched directions scores
                    // 120 and same-direction pairs are preferred.
                    if ((dist < (2 * options.GridSize))) continue;
                    if ((i != j)) dist *= 3;
                    if ((dist < distance)) {
                        distance = dist;
                        start = origins[i];
                        end = destins[j];
                    }
                }
            }
        }
        #endregion

        #region Labels
        
        /// <summary>
        /// Adds a new label to this link.
        /// </summary>
        /// <param name="text">Text of the new label.</param>
        /// <returns>The newly created label.</returns>
        public LinkLabel AddLabel(string text) {
            // The new label's constructor receives this link, and AddLabel below sets the back
            // reference again.
            LinkLabel label = new LinkLabel(this, text);
            this.AddLabel(label);
            return label;
        }
        
        /// <summary>
        /// Adds a link label to this link.
        /// </summary>
        /// <param name="label">LinkLabel to add.</param>
        public void AddLabel(LinkLabel label) {
            // The collection is created on first use through the Labels setter, so the canvas
            // tracks later additions.
            if ((this.labels == null)) this.Labels = new ObservableCollection<LinkLabel>();
            this.labels.Add(label);
            label.Link = this;
        }
        
        /// <summary>
        /// Removes a label from this link.
        /// </summary>
        /// <param name="label">LinkLabel to remove.</param>
        public void RemoveLabel(LinkLabel label) {
            // Removing a label from the collection also takes it off the canvas through
            // OnLabelsChanged.
            if ((this.labels != null)) {
                this.labels.Remove(label);
            }
        }
        
        /// <summary>
        /// Retrieves the label found at specified position.
        /// </summary>
        /// <param name="point">Position of the label to retrieve.</param>
        /// <returns>LinkLabel object, if found, otherwise null.</returns>
        public LinkLabel LabelFromPoint(Point point) {
            // Returns the first label whose layout rectangle contains the point, in collection
            // order.
            if ((this.labels == null)) return null;
            foreach (LinkLabel label in this.labels) {
                if (label.GetLayoutRect().Contains(point)) return label;
            }
            return null;
        }
        
        /// <summary>
        /// Gets or sets a collection of labels associated with this diagram link.
        /// </summary>
        public IList<LinkLabel> Labels {
            get {
                return this.labels;
            }
            // Old labels are taken off the canvas and the handler is detached before the
            // collection is replaced. A value that is not an ObservableCollection leaves the link
            // with no labels.
            private set {
                if ((this.labels != null)) {
                    foreach (LinkLabel label in this.labels) {
                        this.canvas.Children.Remove(label);
                    }
                    this.labels.CollectionChanged -= this.OnLabelsChanged;
                }
                this.labels = (value as ObservableCollection<LinkLabel>);
                if ((this.labels != null)) this.labels.CollectionChanged += this.OnLabelsChanged;
            }
        }
        
        /// <summary>
        /// Mirrors collection edits onto the canvas, so label visuals follow the Labels list.
        /// </summary>
        private void OnLabelsChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if ((e.OldItems != null)) {
                foreach (object old in e.OldItems) {
                    LinkLabel label = ((LinkLabel)(old));
                    this.canvas.Children.Remove(label);
                }
            }
            if ((e.NewItems != null)) {
                foreach (object added in e.NewItems) {
                    LinkLabel label = ((LinkLabel)(added));
                    this.canvas.Children.Add(label);
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Drops cached crossings for this link and redraws every link whose bounds meet the
        /// invalidated rectangle. An empty rectangle, a missing diagram or Straight crossings mode
        /// does nothing.
        /// </summary>
        internal void ResetCrossings(Rect invalidRect) {
            if (((invalidRect.IsEmpty 
                        || (this.Diagram == null)) 
                        || (this.Diagram.LinkCrossings == LinkCrossings.Straight))) return;
            this.FreeData(RuntimeDataKey.LinkCrossings);
            DiagramLinkCollection linksFromZ;
            // While the diagram's z order is being rebuilt, all links are checked.
            if (this.Diagram.ZOrderInvalid) {
                linksFromZ = this.Diagram.Links;
            }
            else {
                // A stale runtime index is rebuilt before it is used to pick links by z order.
                if (((((this.runtimeIndex < 0) 
                            || (this.runtimeIndex >= this.Diagram.Items.Count)) 
                            || (this.Diagram.Items[this.runtimeIndex] != this)))) {
                    this.Diagram.UpdateRuntimeIndices();
                }
                int i = this.runtimeIndex;
                if (this.Standalone) i = this.Diagram.Items.Count;
                // The z-order flag passed here is the opposite of the one GetCrossings passes for
                // the same crossings mode.
                linksFromZ = ((this.Diagram.LinkCrossings == LinkCrossings.Arcs) ? this.Diagram.GetLinksFromZ(false, i) : this.Diagram.GetLinksFromZ(true, i));
            }
            foreach (DiagramLink link in linksFromZ) {
                Rect linkBounds = link.GetBounds();
                if (Utilities.IntersectsWith(linkBounds, invalidRect)) {
                    link.FreeData(RuntimeDataKey.LinkCrossings);
                    link.UpdateVisuals();
                }
            }
        }
        
        internal void ResetCrossings() {
            if (((this.Diagram == null) 
                        || (this.Diagram.LinkCrossings == LinkCrossings.Straight))) return;
            this.ResetCrossings(this.GetBounds());
        }
        
        /// <summary>
        /// Computes, for each segment, where links from a z range cross it, and turns each crossing
        /// into a gap start and gap end. The result is cached until the segment count changes or
        /// the cache is freed.
        /// </summary>
        private CrossingsData GetCrossings() {
            CrossingsData prev = (this.GetData(RuntimeDataKey.LinkCrossings) as CrossingsData);
            if (((prev != null) 
                        && (prev.SegmentCrossings.Count == this.SegmentCount))) return prev;
            double offset = this.Diagram.CrossingRadius;
            double offsetSquared = (offset * offset);
            Rect theRect = this.GetBounds();
            List<Point> crossingPoints = new List<Point>();
            Point intersection = new Point();
            CrossingsData crossings = new CrossingsData(this.SegmentCount);
            // The empty result is cached before it is filled, and filled in place.
            this.SetData(RuntimeDataKey.LinkCrossings, crossings);
            if (((((this.runtimeIndex < 0) 
                        || (this.runtimeIndex >= this.Diagram.Items.Count)) 
                        || (this.Diagram.Items[this.runtimeIndex] != this)))) {
                this.Diagram.UpdateRuntimeIndices();
            }
            int end = this.runtimeIndex;
            if (this.Standalone) end = this.Diagram.Items.Count;
            DiagramLinkCollection zLess = ((this.Diagram.LinkCrossings == LinkCrossings.Arcs) ? this.Diagram.GetLinksFromZ(true, end) : this.Diagram.GetLinksFromZ(false, end));
            for (int i = 0; (i < this.SegmentCount); i = (i + 1)) {
                Point curPt0 = this.points[i];
                Point curPt1 = this.points[(i + 1)];
                if ((curPt0 == curPt1)) continue;
                for (int j = 0; (j < zLess.Count); j = (j + 1)) {
                    DiagramLink link = zLess[j];
                    // Hidden links and Bezier links never produce gaps, and links whose bounds
                    // miss this link's bounds are skipped cheaply.
                    if ((!this.Diagram.IsItemVisible(link) 
                                || (link.Shape == LinkShape.Bezier))) continue;
                    Rect linkRect = link.GetBounds();
                    if (!Utilities.IntersectsWith(linkRect, theRect)) continue;
                    for (int seg = 0; (seg < link.SegmentCount); seg = (seg + 1)) {
                        Point pt0 = link.points[seg];
                        Point pt1 = link.points[(seg + 1)];
                        if ((pt0 == pt1)) continue;
                        // Crossings within the crossing radius of any segment end are ignored,
                        // since a gap there would cut into a corner or an endpoint.
                        if ((Utilities.SegmentIntersect(curPt0, curPt1, pt0, pt1, ref intersection) 
                                    && ((Utilities.DistanceSq(curPt0, intersection) > offsetSquared) 
                                    && ((Utilities.DistanceSq(curPt1, intersection) > offsetSquared) 
                                    && ((Utilities.DistanceSq(pt0, intersection) > offsetSquared) 
                                    && (Utilities.DistanceSq(pt1, intersection) > offsetSquared)))))) crossingPoints.Add(intersection);
                    }
                }
                // Crossings are sorted by distance from the segment start, so gaps are listed in
                // drawing order.
                crossingPoints.Sort(new CloserDistance(curPt0));
                CloserDistance comparer = new CloserDistance(curPt0);
                PointCollection segmentCrossings = crossings.SegmentCrossings[i];
                segmentCrossings.Add(curPt0);
                for (int j = 0; (j < crossingPoints.Count); j = (j + 1)) {
                    Point intersect = crossingPoints[j];
                    // Each crossing becomes two points one radius before and after it along the
                    // segment.
                    Vector normed = (Utilities.Subtract(curPt1, curPt0).Normalize() * offset);
                    segmentCrossings.Add((intersect - normed));
                    segmentCrossings.Add((intersect + normed));
                }
                segmentCrossings.Add(curPt1);
                int index = 1;
                // Merges overlapping or nearly touching gaps. With radius 5 and crossings at 20
                // and 27 on (0,0)–(100,0), the list 0, 15, 25, 22, 32, 100 loses the out-of-order
                // pair 25, 22 and becomes 0, 15, 32, 100.
                while (index < (segmentCrossings.Count - 2)) {
                    Point prevPt = segmentCrossings[index];
                    Point curPt = segmentCrossings[(index + 1)];
                    if (((comparer.Compare(prevPt, curPt) > 0) 
                                || (Utilities.Distance(prevPt, curPt) < (Constants.GetMillimeter(this.Diagram.MeasureUnit) / 2)))) {
                        segmentCrossings.RemoveAt(index);
                        segmentCrossings.RemoveAt(index);
                    }
                    else index = (index + 1);
                }
                crossingPoints.Clear();
            }
            return crossings;
        }
        
        /// <summary>
        /// Gets the rectangle enclosing all points of the link.
        /// </summary>
        public override Rect GetBounds() {
            // Includes every point, so Bezier control points also widen the bounds.
            Point start = this.StartPoint;
            Point end = this.EndPoint;
            double left = Math.Min(start.X, end.X);
            double right = Math.Max(start.X, end.X);
            double top = Math.Min(start.Y, end.Y);
            double bottom = Math.Max(start.Y, end.Y);
            for (int i = 1; (i < (points.Count - 1)); i = (i + 1)) {
                left = Math.Min(left, points[i].X);
                top = Math.Min(top, points[i].Y);
                right = Math.Max(right, points[i].X);
                bottom = Math.Max(bottom, points[i].Y);
            }
            return new Rect(left, top, (right - left), (bottom - top));
        }
        
        /// <summary>
        /// Gets the index of the link segment nearest to the specified point.
        /// </summary>
        public int GetNearestSegment(Point point) {
            // On Bezier links the polyline index is divided by 3 to give the curve index.
            int segment = 0;
            Utilities.DistToPolyline(point, points, points.Count, ref segment);
            if ((this.shape == LinkShape.Bezier)) segment /= 3;
            return segment;
        }
        
        public override Rect GetRotatedBounds() {
            return this.GetBounds();
        }
        
        public override bool ContainsPoint(Point point) {
            // A quick bounds check with half the hit tolerance comes first. A hit then needs a
            // distance under two thirds of the tolerance; a tolerance of 6 inflates by 3 and
            // accepts distances under 4.
            Rect rect = this.GetBounds();
            double hitTest = Constants.GetLineHitTest(this.MeasureUnit);
            double inflate = (hitTest / 2);
            double maxDist = ((hitTest * 2) / 3);
            rect = Utilities.Inflate(rect, inflate, inflate);
            if (!rect.Contains(point)) return false;
            if ((this.shape == LinkShape.Bezier)) {
                if ((Utilities.DistToBezier(point, points, points.Count) < maxDist)) return true;
            }
            if (((this.shape == LinkShape.Polyline) 
                        || (this.shape == LinkShape.Cascading))) {
                if ((Utilities.DistToPolyline(point, points, points.Count) < maxDist)) return true;
            }
            return false;
        }
        
        internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton) {
            this.Diagram.RaiseLinkClicked(new LinkEventArgs(this, mousePosition, mouseButton));
        }
        
        /// <summary>
        /// Convenience overload that drops the segment index.
        /// </summary>
        internal double DistanceToPoint(Point pt) {
            int segment = 0;
            return this.DistanceToPoint(pt, ref segment);
        }
        
        /// <summary>
        /// Bezier distances come without a segment index; only the polyline path fills segmNum.
        /// </summary>
        internal double DistanceToPoint(Point pt, ref int segmNum) {
            if ((this.shape == LinkShape.Bezier)) return Utilities.DistToBezier(pt, points, points.Count);
            return Utilities.DistToPolyline(pt, points, points.Count, ref segmNum);
        }
        
        /// <summary>
        /// Checks whether the link crosses the outline of the specified node.
        /// </summary>
        public bool Intersects(DiagramNode node) {
            // Tests every link segment against every outline edge, wrapping from the last outline
            // point back to the first.
            List<Point> outline = node.GetOutlinePoly();
            Point intersection = new Point();
            for (int i = 0; (i < (points.Count - 1)); i = (i + 1)) {
                Point p1 = points[i];
                Point p2 = points[(i + 1)];
                for (int j = 0; (j < outline.Count); j = (j + 1)) {
                    Point o1 = outline[j];
                    Point o2 = outline[((j + 1) % outline.Count)];
                    if (Utilities.SegmentIntersect(p1, p2, o1, o2, ref intersection)) return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Fast accept and reject on bounds and contained points come before testing each segment
        /// against the rectangle's four sides.
        /// </summary>
        internal override bool Intersects(Rect rect) {
            Rect linkBounds = this.GetBounds();
            if (!Utilities.IntersectsWith(linkBounds, rect)) return false;
            if (Utilities.Contains(rect, linkBounds)) return true;
            foreach (Point point in this.ControlPoints) {
                if (rect.Contains(point)) return true;
            }
            Point[] corners = new Point[] {
                    new Point(rect.Left, rect.Top),
                    new Point(rect.Right, rect.Top),
                    new Point(rect.Right, rect.Bottom),
                    new Point(rect.Left, rect.Bottom)};
            for (int i = 0, last = (this.ControlPoints.Count - 1); (i < last); i = (i + 1)) {
                for (int side = 0; (side < 4); side = (side + 1)) {
                    Point p1 = this.ControlPoints[i];
                    Point p2 = this.ControlPoints[(i + 1)];
                    Point c1 = corners[side];
                    Point c2 = corners[((side + 1) % 4)];
                    if (Utilities.Intersect(p1, p2, c1, c2)) return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Makes the link visible and continues expanding from the node on the far side, toward the
        /// origin when reverse is true. It stops when that node is the one the expansion started
        /// from.
        /// </summary>
        internal void Expand(DiagramNode startNode, bool reverse, bool recursive) {
            if (!this.Visible) {
                this.Visible = true;
                if (reverse) {
                    if ((this.Origin != startNode)) this.Origin.Expand(startNode, true, recursive);
                }
                else {
                    if ((this.Destination != startNode)) this.Destination.Expand(startNode, false, recursive);
                }
            }
        }
        
        /// <summary>
        /// Hides the link and continues collapsing through the node on the far side, stopping at
        /// the starting node.
        /// </summary>
        internal void Collapse(DiagramNode startNode, bool reverse) {
            if (this.Visible) {
                this.Visible = false;
                if (reverse) {
                    if ((this.Origin != startNode)) this.Origin.Collapse(startNode, true);
                }
                else {
                    if ((this.Destination != startNode)) this.Destination.Collapse(startNode, false);
                }
            }
        }
        
        /// <summary>
        /// Arrowhead paths copy the link's dash, cap, join and miter settings, but take their brush
        /// and thickness from HeadStroke and HeadStrokeThickness.
        /// </summary>
        private void BindHeadStrokeProperties(System.Windows.Shapes.Shape target) {
            target.SetBinding(System.Windows.Shapes.Shape.StrokeDashArrayProperty, new Binding() {
                        Path = new PropertyPath("StrokeDashArray"),
                        Source = this,
                        Converter = dashArrayConverter});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeDashCapProperty, new Binding() {
                        Path = new PropertyPath("StrokeDashCap"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeDashOffsetProperty, new Binding() {
                        Path = new PropertyPath("StrokeDashOffset"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeEndLineCapProperty, new Binding() {
                        Path = new PropertyPath("StrokeEndLineCap"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeLineJoinProperty, new Binding() {
                        Path = new PropertyPath("StrokeLineJoin"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeMiterLimitProperty, new Binding() {
                        Path = new PropertyPath("StrokeMiterLimit"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeProperty, new Binding() {
                        Path = new PropertyPath("HeadStroke"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeStartLineCapProperty, new Binding() {
                        Path = new PropertyPath("StrokeStartLineCap"),
                        Source = this});
            target.SetBinding(System.Windows.Shapes.Shape.StrokeThicknessProperty, new Binding() {
                        Path = new PropertyPath("HeadStrokeThickness"),
                        Source = this});
        }
        
        public override bool HitTestHandle(Point pt, ref int handle) {
            // The hit area is a square of handle size centered on each point, or 1 millimetre when
            // the link has no diagram.
            double size = ((this.Diagram != null) ? this.Diagram.AdjustmentHandlesSize : GraphicsUnit.Millimeter.Convert(1, this.MeasureUnit));
            for (int i = 0; (i < points.Count); i = (i + 1)) {
                Point p = points[i];
                if (((Math.Abs((p.X - pt.X)) <= (size / 2)) 
                            && (Math.Abs((p.Y - pt.Y)) <= (size / 2)))) {
                    // Locked ends are skipped rather than reported, so a nearby interior point can
                    // still match; points are tried in index order.
                    if (((i == 0) 
                                && !this.AllowMoveStart)) continue;
                    if (((i == (points.Count - 1)) 
                                && !this.AllowMoveEnd)) continue;
                    handle = i;
                    return true;
                }
            }
            return false;
        }
        
        internal override Point GetHandlePosition(AdjustmentHandle handle) {
            return points[handle.Index];
        }
        
        /// <summary>
        /// Returns a segment as points: its two ends for straight shapes, or a 30-step
        /// approximation of the cubic starting at index 3 × segmNum for Bezier links.
        /// </summary>
        internal List<Point> SegmentToPolyline(int segmNum) {
            List<Point> result = new List<Point>(0);
            if ((this.shape != LinkShape.Bezier)) {
                result.Add(points[segmNum]);
                result.Add(points[(segmNum + 1)]);
            }
            else {
                Point[] pts = points.ToArray();
                Point[] approx = Utilities.ApproxBezier(pts, (segmNum * 3), 30);
                result.AddRange(approx);
            }
            return result;
        }
        
        internal DummyNode GetDummyNode() {
            // A link outside any diagram gets a new dummy node; links in a diagram share its
            // Dummy.
            return ((this.Diagram == null) ? new DummyNode(null) : this.Diagram.Dummy);
        }
        
        /// <summary>
        /// Bezier links are approximated curve by curve at the given quality. Other shapes return
        /// the live point list, so changing the result changes the link.
        /// </summary>
        internal List<Point> GetPolyLine(int quality) {
            if ((this.shape == LinkShape.Bezier)) {
                List<Point> result = new List<Point>(0);
                Point[] pts = points.ToArray();
                for (int i = 0; (i < this.SegmentCount); i = (i + 1)) {
                    Point[] approx = Utilities.ApproxBezier(pts, (i * 3), quality);
                    result.AddRange(approx);
                }
                return result;
            }
            return points;
        }
        
        private void OnTextBlockMouseDown(object sender, MouseButtonEventArgs e) {
            // Detects a double click by hand: a second press on the same text block within 500 ms
            // and less than 3 units from the first is forwarded as a diagram double click at the
            // document-plane position.
            if (((this.Diagram != null) 
                        && ((object)clickBlock == sender) 
                        && (Utilities.Distance(clickPoint, e.GetPosition(clickBlock)) < 3) 
                        && ((DateTime.Now - clickTime).TotalMilliseconds < 500))) {
                this.Diagram.OnDoubleClicked(this, e.GetPosition(this.Diagram.DocumentPlane), MouseButton.Left);
            }
            // Every press becomes the new reference for the next one, including the press that was
            // just reported as a double click.
            clickBlock = sender as TextBlock;
            clickPoint = e.GetPosition(clickBlock);
            clickTime = DateTime.Now;
        }
        
        /// <summary>
        /// Gets or sets the brush used to fill the head shape.
        /// </summary>
        public Brush HeadBrush {
            get {
                return (Brush)this.GetValue(HeadBrushProperty);
            }
            set {
                this.SetValue(HeadBrushProperty, value);
            }
        }
        
        /// <summary>
        /// Called when the value of an arrowhead brush dependency property changes.
        /// </summary>
        /// <param name="d">The dependency object whose target property is changed.</param>
        /// <param name="e">Arguments that describe the changed dependency property.</param>
        private static void OnArrowheadBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to the instance handler with the changed property and the new brush, which
            // is null when the brush is cleared.
            DiagramLink link = d as DiagramLink;
            if(link != null)
                link.OnArrowheadBrushChanged(e.Property, e.NewValue as Brush);
        }
        
        /// <summary>
        /// Responds to changes in arrowhead brushes.
        /// </summary>
        /// <param name="property">Property that has changed.</param>
        /// <param name="brush">The value of the new brush.</param>
        private void OnArrowheadBrushChanged(
            DependencyProperty property, Brush brush)
        {
            // Each arrowhead brush fills only its own outline path; intermediate brushes apply to
            // every per-segment outline.
            if(
                property == HeadBrushProperty &&
                pathHeadOutline != null)
            {
                FillArrowhead(pathHeadOutline, brush);
            }
            else if(
                property == BaseBrushProperty &&
                pathBaseOutline != null)
            {
                FillArrowhead(pathBaseOutline, brush);
            }
            else if(
                property == IntermediateBrushProperty &&
                intermediateOutlines != null)
            {
                foreach(Path p in intermediateOutlines)
                {
                    FillArrowhead(p, brush);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the brush used to fill the base shape.
        /// </summary>
        public Brush BaseBrush {
            get {
                return (Brush)this.GetValue(BaseBrushProperty);
            }
            set {
                this.SetValue(BaseBrushProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the brush used to fill the intermediate shapes.
        /// </summary>
        public Brush IntermediateBrush {
            get {
                return (Brush)this.GetValue(IntermediateBrushProperty);
            }
            set {
                this.SetValue(IntermediateBrushProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the text displayed by the link.
        /// </summary>
        public string Text {
            get {
                return (string)this.GetValue(TextProperty);
            }
            set {
                this.SetValue(TextProperty, value);
            }
        }
        
        /// <summary>
        /// Text changes trigger a redraw so the text block is re-measured and re-centered.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            DiagramLink link = (DiagramLink)d;
            link.UpdateVisuals();
        }
        
        /// <summary>
        /// Gets or sets the brush used to stroke the arrowheads.
        /// </summary>
        public Brush HeadStroke {
            get {
                return (Brush)this.GetValue(HeadStrokeProperty);
            }
            set {
                this.SetValue(HeadStrokeProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the thickness of the arrowhead strokes.
        /// </summary>
        public double HeadStrokeThickness {
            get {
                return (double)this.GetValue(HeadStrokeThicknessProperty);
            }
            set {
                this.SetValue(HeadStrokeThicknessProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets whether the start point of the link can be moved.
        /// </summary>
        public bool AllowMoveStart {
            get {
                return (bool)this.GetValue(AllowMoveStartProperty);
            }
            set {
                this.SetValue(AllowMoveStartProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets whether the end point of the link can be moved.
        /// </summary>
        public bool AllowMoveEnd {
            get {
                return (bool)this.GetValue(AllowMoveEndProperty);
            }
            set {
                this.SetValue(AllowMoveEndProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the shape of the link.
        /// </summary>
        public LinkShape Shape {
            get {
                return this.shape;
            }
            set {
                // Changing the shape re-sizes the point list and normally rearranges the points;
                // cascading to polyline keeps the existing corners.
                if ((this.shape != value)) {
                    bool arrange = true;
                    if (((value == LinkShape.Polyline) 
                                && (this.shape == LinkShape.Cascading))) arrange = false;
                    int segments = this.SegmentCount;
                    if ((value != LinkShape.Bezier)) {
                        // A reflexive link with fewer than three segments refuses any shape but
                        // Bezier, since its loop needs corners.
                        if ((this.IsReflexive() 
                                    && (segments < 3))) return;
                    }
                    this.shape = value;
                    // Reflexive cascading links always use three segments, and a one-segment
                    // cascading link gets two so it can form a corner. Otherwise the segment count
                    // is kept, so a two-segment polyline becomes a seven-point Bezier.
                    if ((this.IsReflexive() 
                                && (this.shape == LinkShape.Cascading))) this.SetSegments(3);
                    else if (((this.shape == LinkShape.Cascading) 
                                && (segments == 1))) this.SetSegments(2);
                    else this.SetSegments(segments);
                    this.InitIntermediateShapes();
                    // Keeps anchored ends in place and leaves both ends where they are while
                    // interior points are rebuilt.
                    if (arrange) this.ArrangePoints(Anchoring.Keep, false);
                    this.UpdateVisuals();
                }
            }
        }
        
        /// <summary>
        /// Whether the last segment is horizontal, found from the start direction and the parity of
        /// the last index; three segments with a horizontal start end horizontally.
        /// </summary>
        internal bool CascadeEndHorizontal {
            get {
                int last = (points.Count - 1);
                if (((cascadeStartHorizontal && ((last % 2) != 0)) 
                            || (!cascadeStartHorizontal && ((last % 2) == 0)))) return true;
                return false;
            }
        }
        
        internal ConnectionPoint DestinationConnection {
            get {
                return this.destinationConnection;
            }
        }
        
        internal ConnectionPoint OriginConnection {
            get {
                return this.originConnection;
            }
        }
        
        /// <summary>
        /// Gets or sets the origin node of the link.
        /// </summary>
        public DiagramNode Origin {
            get {
                return ((this.originConnection == null) ? null : this.originConnection.Node);
            }
            // Attaches the new origin and, when a destination exists, moves both ends to the
            // borders and redraws.
            set {
                this.SetupOriginConnection(value);
                if ((this.destinationConnection == null)) return;
                this.PutEndPointsAtNodeBorders(Action.Modify, this.autoRoute);
                this.OnShapeChanged(false, false);
            }
        }
        
        /// <summary>
        /// Gets or sets the destination node of the link.
        /// </summary>
        public DiagramNode Destination {
            get {
                return ((this.destinationConnection == null) ? null : this.destinationConnection.Node);
            }
            // Attaches the new destination and, when an origin exists, moves both ends to the
            // borders and redraws.
            set {
                this.SetupDestConnection(value);
                if ((this.originConnection == null)) return;
                this.PutEndPointsAtNodeBorders(Action.Modify, this.autoRoute);
                this.OnShapeChanged(false, false);
            }
        }
        
        /// <summary>
        /// Gets or sets the control points of the link.
        /// </summary>
        public List<Point> ControlPoints {
            get {
                return this.points;
            }
            // Assigns the list without redrawing; call UpdateFromPoints afterwards. The list must
            // keep at least two points.
            set {
                this.points = value;
            }
        }
        
        internal Point OriginPoint {
            get {
                return points[0];
            }
        }
        
        internal Point DestinationPoint {
            get {
                return points[(points.Count - 1)];
            }
        }
        
        /// <summary>
        /// Gets or sets whether the link ends move along node outlines to keep the shortest connection.
        /// </summary>
        public bool Dynamic {
            get {
                return this.@dynamic;
            }
            set {
                this.@dynamic = value;
            }
        }
        
        /// <summary>
        /// Reads and writes the destination connection's anchor index; code elsewhere treats -1 as
        /// "no anchor".
        /// </summary>
        public int DestinationAnchor {
            get {
                return this.destinationConnection.AnchorPointIndex;
            }
            set {
                this.destinationConnection.AnchorPointIndex = value;
            }
        }
        
        public int OriginAnchor {
            get {
                return this.originConnection.AnchorPointIndex;
            }
            set {
                this.originConnection.AnchorPointIndex = value;
            }
        }
        
        /// <summary>
        /// Writes go straight to the first point with no redraw or connection update.
        /// </summary>
        public Point StartPoint {
            get {
                return points[0];
            }
            set {
                points[0] = value;
            }
        }
        
        public Point EndPoint {
            get {
                return points[(points.Count - 1)];
            }
            set {
                points[(points.Count - 1)] = value;
            }
        }
        
        public Shape HeadShape {
            get {
                return this.headShape;
            }
            // Setting the same shape does nothing; a new shape rebuilds only the head outline
            // before the full redraw.
            set {
                if ((this.headShape == value)) return;
                this.headShape = value;
                this.headGeomValid = false;
                this.UpdateHeadShape();
                this.UpdateVisuals();
            }
        }
        
        public Shape BaseShape {
            get {
                return this.baseShape;
            }
            set {
                if ((this.baseShape == value)) return;
                this.baseShape = value;
                this.baseGeomValid = false;
                this.UpdateBaseShape();
                this.UpdateVisuals();
            }
        }
        
        /// <summary>
        /// A new intermediate shape recreates the per-segment outlines before drawing them.
        /// </summary>
        public Shape IntermediateShape {
            get {
                return this.intermediateShape;
            }
            set {
                if ((this.intermediateShape == value)) return;
                this.intermediateShape = value;
                this.intermGeomValid = false;
                this.InitIntermediateShapes();
                this.UpdateIntermediateShapes();
                this.UpdateVisuals();
            }
        }
        
        public double HeadShapeSize {
            get {
                return this.headShapeSize;
            }
            set {
                // A new size invalidates the cached geometry because outlines are built at their
                // size.
                if ((this.headShapeSize != value)) {
                    this.headShapeSize = value;
                    this.headGeomValid = false;
                    this.UpdateHeadShape();
                    this.UpdateVisuals();
                }
            }
        }
        
        public double BaseShapeSize {
            get {
                return this.baseShapeSize;
            }
            set {
                if ((this.baseShapeSize != value)) {
                    this.baseShapeSize = value;
                    this.baseGeomValid = false;
                    this.UpdateBaseShape();
                    this.UpdateVisuals();
                }
            }
        }
        
        public double IntermediateShapeSize {
            get {
                return this.intermediateShapeSize;
            }
            set {
                if ((this.intermediateShapeSize != value)) {
                    this.intermediateShapeSize = value;
                    this.intermGeomValid = false;
                    this.UpdateIntermediateShapes();
                    this.UpdateVisuals();
                }
            }
        }
        
        /// <summary>
        /// A null brush restores the binding to the link's Brush; any other brush replaces that
        /// binding with a fixed fill.
        /// </summary>
        private void FillArrowhead(Path arrowhead, Brush brush) {
            if ((brush == null)) arrowhead.SetBinding(System.Windows.Shapes.Shape.FillProperty, this.shapeFillBinding);
            else arrowhead.Fill = brush;
        }
        
        /// <summary>
        /// Gets the TextBlock that displays the link's text.
        /// </summary>
        public TextBlock TextBlock {
            get {
                return this.textBlock;
            }
            private set {
                this.textBlock = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the number of link segments.
        /// </summary>
        public int SegmentCount {
            get {
                // Bezier links count one segment per three points after the first, so seven points
                // give two segments.
                return ((this.shape == LinkShape.Bezier) ? ((points.Count - 1) / 3) : (points.Count - 1));
            }
            set {
                if ((this.SegmentCount == value)) return;
                // Zero and negative values are ignored.
                if (!(value > 0)) return;
                this.SetSegments(value);
                this.InitIntermediateShapes();
                this.UpdateVisuals();
            }
        }
        
        /// <summary>
        /// After loading, arrowheads are rebuilt and the link is measured and drawn once.
        /// </summary>
        protected internal override void OnLoad() {
            base.OnLoad();
            this.UpdateArrowShapes();
            this.OnShapeChanged(false, false);
        }
        
        internal bool Standalone {
            get {
                return this.standalone;
            }
        }
        
        /// <summary>
        /// Gets whether both ends of the link are connected to real nodes.
        /// </summary>
        public bool IsConnected {
            // Null ends and dummy ends both count as unconnected.
            get {
                if (((this.Origin == null) 
                            || (this.Origin is DummyNode))) return false;
                if (((this.Destination == null) 
                            || (this.Destination is DummyNode))) return false;
                return true;
            }
        }
        
        internal bool CascadeStartHorizontal {
            get {
                return this.cascadeStartHorizontal;
            }
            set {
                this.cascadeStartHorizontal = value;
            }
        }
        
        internal bool SilentAutoRoute {
            set {
                this.autoRoute = value;
            }
        }
        
        public bool AutoRoute {
            get {
                return this.autoRoute;
            }
            set {
                if ((this.autoRoute == value)) return;
                this.autoRoute = value;
            }
        }
        
        public Orientation CascadeOrientation {
            get {
                return this.cascadeOrientation;
            }
            // Changing the orientation of a cascading link rearranges it right away, keeping
            // anchored ends.
            set {
                if ((this.cascadeOrientation == value)) return;
                this.cascadeOrientation = value;
                if ((this.shape == LinkShape.Cascading)) this.ArrangePoints(Anchoring.Keep, true);
            }
        }
        
        public int OriginRow {
            get {
                return this.originConnection.AnchorPointDetails.RowIndex;
            }
            // Moves the origin to another row, then clips both ends toward their neighbouring
            // points.
            set {
                this.originConnection.AnchorPointDetails.SetRow(this.Origin, value);
                this.PutEndPointsAtNodeBorders();
            }
        }
        
        public int DestinationRow {
            get {
                return this.destinationConnection.AnchorPointDetails.RowIndex;
            }
            set {
                this.destinationConnection.AnchorPointDetails.SetRow(this.Destination, value);
                this.PutEndPointsAtNodeBorders();
            }
        }
        
        /// <summary>
        /// Nodes with items report the connection's row; other nodes report the anchor index.
        /// </summary>
        public int OriginIndex {
            get {
                return (((this.originConnection != null) 
                            && this.originConnection.Node.HasItems) ? this.originConnection.Row : this.OriginAnchor);
            }
            // Table origins replace the connection with one for the new row, then recompute the
            // end, anchor, node registration, route and drawing in sequence.
            set {
                if ((this.originConnection is TableConnectionPoint)) {
                    ConnectionPoint prev = this.originConnection;
                    TableNode table = (TableNode)this.Origin;
                    this.originConnection = table.CreateConnectionPoint(this, false, value);
                    points[0] = this.originConnection.GetInitialPoint();
                    if (!this.originConnection.NodesIntersect(this.destinationConnection)) {
                        points[0] = this.originConnection.GetIntersection(points[0], points[(points.Count - 1)]);
                    }
                    int anchor = -1;
                    points[0] = this.originConnection.Node.GetAnchor(points[0], this, false, ref anchor);
                    this.SetOrgnAnchor(anchor);
                    if (this.@dynamic) this.UpdatePosFromOrgAndDest();
                    this.RectFromPoints();
                    if (!this.Standalone) {
                        prev.RemoveLinkFromNode();
                        this.originConnection.AddLinkToNode();
                    }
                    this.originConnection.SaveEndRelative();
                    this.DoRoute();
                    this.UpdateFromPoints();
                    if ((this.Diagram != null)) this.Diagram.Invalidate();
                }
                else if (((this.originConnection != null) 
                            && this.originConnection.Node.HasItems)) this.originConnection.Row = value;
                else this.OriginAnchor = value;
            }
        }
        
        public int DestinationIndex {
            get {
                return (((this.destinationConnection != null) 
                            && this.destinationConnection.Node.HasItems) ? this.destinationConnection.Row : this.DestinationAnchor);
            }
            set {
                if ((this.destinationConnection is TableConnectionPoint)) {
                    ConnectionPoint prev = this.destinationConnection;
                    TableNode table = (TableNode)this.Destination;
                    this.destinationConnection = table.CreateConnectionPoint(this, true, value);
                    points[(points.Count - 1)] = this.destinationConnection.GetInitialPoint();
                    if (!this.originConnection.NodesIntersect(this.destinationConnection)) {
                        points[(points.Count - 1)] = this.destinationConnection.GetIntersection(points[(points.Count - 1)], points[0]);
                    }
                    int anchor = -1;
                    points[(points.Count - 1)] = this.destinationConnection.Node.GetAnchor(points[(points.Count - 1)], this, true, ref anchor);
                    this.SetDestAnchor(anchor);
                    if (this.@dynamic) this.UpdatePosFromOrgAndDest();
                    this.RectFromPoints();
                    if (!this.Standalone) {
                        prev.RemoveLinkFromNode();
                        this.destinationConnection.AddLinkToNode();
                    }
                    this.destinationConnection.SaveEndRelative();
                    this.DoRoute();
                    this.UpdateFromPoints();
                    if ((this.Diagram != null)) this.Diagram.Invalidate();
                }
                else if (((this.destinationConnection != null) 
                            && this.destinationConnection.Node.HasItems)) this.destinationConnection.Row = value;
                else this.DestinationAnchor = value;
            }
        }
        
        /// <summary>
        /// The node under the dragged end, or the diagram's Dummy when there is none.
        /// </summary>
        internal DiagramNode NewDest {
            get {
                if ((this.targetConnection != null)) return this.targetConnection.Node;
                if ((this.Diagram != null)) return this.Diagram.Dummy;
                return null;
            }
        }
        
        protected DiagramNode TargetNode {
            get {
                return ((this.targetConnection == null) ? null : this.targetConnection.Node);
            }
        }
        
        /// <summary>
        /// Adds the two connection points to the routing data so ApplyRoute can exclude the end
        /// nodes from obstacle checks.
        /// </summary>
        private class RouteDescriptor : IxvoTran.Layout.RouteDescriptor {
            
            internal ConnectionPoint originConnection;
            
            internal ConnectionPoint destConnection;
            
            public RouteDescriptor(RoutingGrid routingGrid, RoutingOptions routingOptions, Rect routeBounds, PointI start, int oNearest, PointI end, int dNearest, IxvoTran.Layout.RouteHeuristics routeHeuristics, ConnectionPoint originConnection, ConnectionPoint destConnection) {
                this.routingGrid = routingGrid;
                this.routingOptions = routingOptions;
                this.routeBounds = routeBounds;
                this.start = start;
                this.oNearest = oNearest;
                this.end = end;
                this.dNearest = dNearest;
                this.routeHeuristics = routeHeuristics;
                this.originConnection = originConnection;
                this.destConnection = destConnection;
            }
        }
        
        /// <summary>
        /// Holds one point list per segment in the form start, gap pairs, end, built by
        /// GetCrossings.
        /// </summary>
        private class CrossingsData {
            
            public List<PointCollection> SegmentCrossings;
            
            public CrossingsData(int segments) {
                this.SegmentCrossings = new List<PointCollection>(segments);
                for (int i = 0; (i < segments); i = (i + 1)) {
                    SegmentCrossings.Add(new PointCollection());
                }
            }
        }
        
        /// <summary>
        /// Orders points by squared distance from a fixed point, so crossings along a segment sort
        /// from its start.
        /// </summary>
        private class CloserDistance : IComparer<Point> {
            
            private Point compareWith;
            
            public CloserDistance(Point compareWith) {
                this.compareWith = compareWith;
            }
            
            public int Compare(Point _Left, Point _Right) {
                if (_Left == _Right) return 0;
                double distance1to2 = ((compareWith.X - _Left.X) 
                            * (compareWith.X - _Left.X));
                distance1to2 += ((compareWith.Y - _Left.Y) 
                            * (compareWith.Y - _Left.Y));
                double distance1to3 = ((compareWith.X - _Right.X) 
                            * (compareWith.X - _Right.X));
                distance1to3 += ((compareWith.Y - _Right.Y) 
                            * (compareWith.Y - _Right.Y));
                // Vainly small differences have surfaced?
                if (Math.Abs((distance1to2 - distance1to3)) < double.Epsilon) return 0;
                return ((distance1to2 < distance1to3) ? -1 : 1);
            }
        }
    }
}
