using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using IxvoTran.Diagramming.Animations;
using IxvoTran.Diagramming.Components;
using IxvoTran.Diagramming.Effects;
using IxvoTran.Diagramming.Lanes;
using IxvoTran.Diagramming.Manipulators;
using IxvoTran.Drawing;
using IxvoTran.Graphs;
#if !MAUI
using PointF = System.Drawing.PointF;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a diagram document. A Diagram instance does not provide
    /// its own user interface. To display a diagram on a form, add a
    /// DiagramView control and set the view's Diagram property.
    /// </summary>
#if !MAUI
    [ToolboxBitmap(typeof(Diagram), "Diagram")]
#endif
    [ Description( "Represents a diagram document. A Diagram instance does not provide its own user interface. To display a diagram on a form, add a DiagramView control and set the view's Diagram property." ) ]
    [ DefaultEvent( "NodeCreated" ) ]
    [ DefaultProperty( "MeasureUnit" ) ]
    public partial class Diagram : DiagramBase, IItemFactory, IPersists
    {
        private SerializationBinder serializationBinder;
        private DiagramEventArgs drawEventArgs = new DiagramEventArgs((IGraphics)null, RectangleF.Empty, RectangleF.Empty);
        private float? cachedScale;
        private int updateLevel;
        private Set<DiagramLink> updatedLinks;
        private DiagramNodeCollection tempNodes;
        private RectangleF invalidRect = RectangleF.Empty;
        private BranchIndicator collapseIndicator;
        private Color collapseIndicatorHoverColor = Color.LightGreen;
        private float collapseIndicatorSize = 4f;
        private BranchIndicator expandIndicator;
        private Color expandIndicatorHoverColor = Color.LightGreen;
        private float expandIndicatorSize = 4f;
        private ModificationEffect modificationEffect;
        private int modificationEffectDuration = 1500;
        private bool animating;
        private bool animationPaused;
        private bool designMode;
        internal SizeF measuredSize = new SizeF(0f, 0f);
        private float iconSize = 16f;
        private Shape[] defaultShapes = new Shape[] { Shapes.Rectangle, Shapes.Decision, Shapes.Ellipse };
        private float? cachedPadding;
        private float handleSize = 8f;
        private Theme theme;
        private DiagramStyle diagramStyle;
        private static Dictionary<Type, Style> defaultStyles;
        private DiagramNodeCollection nodes;
        private DiagramLinkCollection links;
        private DiagramItemCollection items;
        private ulong itemIdCounter;
        private bool pendingLoad;
        private QuadTree<DiagramItem> spatialIndex;
        private ObservableCollection<Layer> layers;
        private int activeLayer = -1;
        private GroupCollection groups;
        private ObservableCollection<DiagramBookmark> bookmarks;
        private Selection selection;
        private DiagramItem pendingItem;
        private bool animateTreeExpand;
        private bool isLoading;
        private bool docSizeDirty;
        private object tag;
        private bool modified;
        private MeasureUnit measureUnit;
        private Font font;
        private float lastRotationAngle;
        private SortedList<DiagramItem, DiagramItem> sortedItems;
        private RenderOptions renderOptions;
        private RenderOptions printRenderOptions;
        private RenderOptions activeRenderOptions;
        private RectangleF bounds;
        private IEffectsProvider effectsProvider;
        private float mouseWheelZoom;
        private bool viewable;
        private ShowAnchors showAnchors;
        private IxvoTran.Drawing.Brush backBrush;
        private IxvoTran.Drawing.Brush alternateBackBrush;
        private ExpandButtonPosition expandButtonPosition;
        private LinkCrossings linkCrossings;
        private float lineJumpGap;
        private float lineJumpLength;
        private bool animateNestedItems;
        private bool autoScroll;
        private float autoScrollAmount = 2f;
        private ShadowsStyle shadowsStyle;
        private Image backgroundImage;
        private string backgroundImagePath;
        private ImageAlign backgroundImageAlign;
        private int loadedVersion;
        private int savedVersion;
        private HandlesVisualStyle resizeHandlesStyle;
        private HandlesVisualStyle adjustmentHandlesStyle;
        private HandlesVisualStyle linkHandlesStyle;
        private bool snapToGuides;
        private bool autoAlignNodes;
        private bool autoAlignLinks;
        private EmbossEffect embossEffect;
        private SmoothShadowEffect smoothShadowEffect;
        private bool optimalExpand;
        private RestrictToBounds restrictItemsToBounds;
        private HitTestPriority hitTestPriority;
        private bool allowLinksRepeat;
        private bool allowUnconnectedLinks;
        private bool enableAnchors;
        private SnapToAnchor snapToAnchor;
        private bool showLinkPoints;
        private bool autoSnapLinks;
        private AutoResize autoResize;
        private bool interactiveExpand;
        private bool preventNodeResize;
        private bool interactiveCollapse;
        private bool routeLinks;
        private RoutingOptions routingOptions;
        private RoutingGrid routingGrid;
        private bool isRestoring;
        private ILinkRouter linkRouter;
        private ExpandButtonAction expandButtonAction;
        private RectangleF printArea;
        private RectangleF marginRect;
        private IxvoTran.Drawing.Pen selectionPen;
        private bool alignToGrid;
        private bool showGrid;
        private Color gridColor;
        private float gridSizeX;
        private float gridSizeY;
        private GridStyle gridStyle;
        private float gridOriginX = float.NaN;
        private float gridOriginY = float.NaN;
#if !MAUI
        private HatchStyle backHatchStyle = HatchStyle.Percent25;
#endif
        private float zoomFactor = 2.5f;
        private bool showGuides;
        private float guideDistance;
        private IxvoTran.Drawing.Pen guidePen;
        private List<GuideLine> guideLines;
        private static IxvoTran.Drawing.Pen defaultGuidePen;
        private bool recursiveCollapseResize;
        private bool animateTreeCollapse;
        private string defaultNodeText;
        private float cornerRadius;
        private int tableRowCount;
        private int tableColumnCount;
        private CustomDraw shapeNodeCustomDraw;
        private CustomDraw linkCustomDraw;
        private CustomDraw tableCustomDraw;
        private CustomDraw cellCustomDraw;
        private float lineWidthScale;
        private float textScale;
        private bool allowSplitLinks;
        private bool roundedLinks;
        private bool layoutEnabled = true;
        private bool linkBundling;
        private float tableColumnWidth;
        private float tableRowHeight;
        private float tableCaptionHeight;
        private TableConnectionStyle tableConnectionStyle;
        private Orientation defaultOrientation;
        private CellFrameStyle cellFrameStyle;
        private bool enableStyledText;
        private bool showDisabledHandles;
        private float defaultRotation;
        private bool allowInplaceEdit;
        private Shape linkHeadShape;
        private Shape linkBaseShape;
        private Shape linkIntermediateShape;
        private float linkHeadShapeSize;
        private float linkBaseShapeSize;
        private float linkIntermediateShapeSize;
        private LinkTextStyle linkTextStyle;
        private IxvoTran.Drawing.Pen expandButtonPen;
        private IxvoTran.Drawing.Brush expandButtonBrush;
        private IxvoTran.Drawing.Pen markerPen;
        private IxvoTran.Drawing.Brush markerBrush;
        private IxvoTran.Drawing.Pen selectionHandlePen;
        private IxvoTran.Drawing.Brush selectionHandleBrush;
        private SimpleShape expandButtonShape;
        private IxvoTran.Drawing.Brush shadowBrush;
        internal static IxvoTran.Drawing.Brush defaultShadowBrush;
        private StringFormat textFormat;
        private bool linkShadowsVisible;
        private Color linkPenColor;
        private LinkShape linkShape;
        private int linkSegments;
        private HandlesStyle nodeHandlesStyle;
        private HandlesStyle tableHandlesStyle;
        private HandlesStyle containerHandlesStyle;
        private Shape defaultShape;
        private string missingImageText;
        private string defaultLinkText;
        private string defaultToolTip;
        private bool cancelled;
        public DummyNode Dummy;
        private ScriptHelper scriptHelper;
        private UndoManager undoManager;
        private Lanes.Grid laneGrid;
        private bool enableLanes;
#if !MAUI
        private Bitmap bitmapSurrogate;
        private static TextRenderingHint textRenderingHint;
#endif
        private static float fontScaleFactor;
        private InteractionState interactionState;
        private bool disposed;
        private IxvoTran.Drawing.Pen alignmentGuidePen;
        private float alignmentGuideDistance;
        private SizeF nodeSpacing;
        private string autoTextFormat;
        private float alignmentMargin;
        private bool showAlignmentGuides;
        private ItemEventArgs itemEventArgs;
        private static Hashtable classIds;
        private static Hashtable classTypes;
        private Factory factory;
        private IxvoTran.Drawing.Brush highlightBrush;
        private bool showHighlight;
        private SizeF cachedScrollSize = SizeF.Empty;
        private SizeF cachedViewSize = SizeF.Empty;
        private DiagramItem hoverItem;
        private object dragData;
        private PointF dragStart;
        private PointF dragOffset = PointF.Empty;
        private Manipulator activeManipulator;
        private ComponentBase focusedComponent;
        private ComponentBase hoverComponent;
        private bool componentCaptured;
        private ObservableCollection<NodeEffect> nodeEffects;

        /// <summary>
        /// The static constructor fills the class registries and the default style table once per
        /// process, before any Diagram is created. The numeric argument passed to each registration
        /// call is given exactly as shown and is not derived from anything here. Type names come
        /// from Type.ToString, so a type's full name becomes part of what is registered.
        /// </summary>
        static Diagram()
        {
            defaultStyles = new Dictionary<Type, Style>();
            classIds = new Hashtable();
            classTypes = new Hashtable();

            RegisterItemClass(typeof(DiagramLink), "DiagramLink", 2, typeof(DiagramLink).ToString());
            RegisterItemClass(typeof(ShapeNode), "ShapeNode", 1, typeof(ShapeNode).ToString());
            RegisterItemClass(typeof(TableNode), "TableNode", 1, typeof(TableNode).ToString());
            RegisterItemClass(typeof(ContainerNode), "ContainerNode", 4, typeof(ContainerNode).ToString());
#if !MAUI
            RegisterItemClass(typeof(SvgNode), "SvgNode", 2, typeof(SvgNode).ToString());
#endif
            RegisterItemClass(typeof(TreeViewNode), "TreeViewNode", 5, typeof(TreeViewNode).ToString());
            RegisterItemClass(typeof(MapNode), "MapNode", 1, typeof(MapNode).ToString());
            RegisterItemClass(typeof(CompositeNode), "CompositeNode", 1, typeof(CompositeNode).ToString());
#if !MAUI
            RegisterItemClass(typeof(VisioNode), "VisioNode", 1, typeof(VisioNode).ToString());
#endif
            RegisterItemClass(typeof(BarcodeNode), "BarcodeNode", 1, typeof(BarcodeNode).ToString());
            RegisterItemClass(typeof(FreeFormNode), "FreeFormNode", 1, typeof(FreeFormNode).ToString());
            RegisterItemClass(typeof(VideoNode), "VideoNode", 1, typeof(VideoNode).ToString());
            RegisterItemClass(typeof(PagedContainerNode), "PagedContainerNode", 4, typeof(PagedContainerNode).ToString());

            // Other classes:

            RegisterClass(typeof(Lanes.Header), "LaneHeader", 1);
            RegisterClass(typeof(Diagram), "Diagram", 1);
            RegisterClass(typeof(GlassEffect), "GlassEffect", 1, typeof(GlassEffect).ToString());
            RegisterClass(typeof(AeroEffect), "AeroEffect", 1, typeof(AeroEffect).ToString());
            RegisterClass(typeof(SmoothShadowEffect), "SmoothShadowEffect", 1, typeof(SmoothShadowEffect).ToString());
            RegisterClass(typeof(EmbossEffect), "EmbossEffect", 1, typeof(EmbossEffect).ToString());
            RegisterClass(typeof(DiagramStyle), "DiagramStyle", 1, typeof(DiagramStyle).ToString());
            RegisterClass(typeof(DiagramLinkStyle), "DiagramLinkStyle", 1, typeof(DiagramLinkStyle).ToString());
            RegisterClass(typeof(ShapeNodeStyle), "ShapeNodeStyle", 1, typeof(ShapeNodeStyle).ToString());
            RegisterClass(typeof(TableNodeStyle), "TableNodeStyle", 1, typeof(TableNodeStyle).ToString());
            RegisterClass(typeof(ContainerNodeStyle), "ContainerNodeStyle", 1, typeof(ContainerNodeStyle).ToString());
            RegisterClass(typeof(SvgNodeStyle), "SvgNodeStyle", 1, typeof(SvgNodeStyle).ToString());
            RegisterClass(typeof(TreeViewNodeStyle), "TreeViewNodeStyle", 1, typeof(TreeViewNodeStyle).ToString());
            RegisterClass(typeof(CompositeNodeStyle), "CompositeNodeStyle", 1, typeof(CompositeNodeStyle).ToString());
            RegisterClass(typeof(VisioNodeStyle), "VisioNodeStyle", 1, typeof(VisioNodeStyle).ToString());
            RegisterClass(typeof(BarcodeNodeStyle), "BarcodeNodeStyle", 1, typeof(BarcodeNodeStyle).ToString());
            RegisterClass(typeof(FreeFormNodeStyle), "FreeFormNodeStyle", 1, typeof(FreeFormNodeStyle).ToString());

            // A default style is registered for the base types Diagram, DiagramItem and
            // DiagramNode as well as for each concrete item type.
            RegisterDefaultStyle( typeof( Diagram ), DiagramStyle.DefaultDiagramStyle );
            RegisterDefaultStyle( typeof( DiagramItem ), DiagramItemStyle.DefaultItemStyle );
            RegisterDefaultStyle( typeof( DiagramNode ), DiagramNodeStyle.DefaultNodeStyle );
            RegisterDefaultStyle( typeof( DiagramLink ), DiagramLinkStyle.DefaultLinkStyle );
            RegisterDefaultStyle( typeof( ShapeNode ), ShapeNodeStyle.DefaultShapeNodeStyle );
            RegisterDefaultStyle( typeof( TableNode ), TableNodeStyle.DefaultTableNodeStyle );
            RegisterDefaultStyle( typeof( ContainerNode ), ContainerNodeStyle.DefaultContainerNodeStyle );
#if !MAUI
            RegisterDefaultStyle( typeof( SvgNode ), SvgNodeStyle.DefaultSvgNodeStyle );
#endif
            RegisterDefaultStyle( typeof( TreeViewNode ), TreeViewNodeStyle.DefaultTreeViewNodeStyle );
            RegisterDefaultStyle( typeof( CompositeNode ), CompositeNodeStyle.DefaultCompositeNodeStyle );
#if !MAUI
            RegisterDefaultStyle( typeof( VisioNode ), VisioNodeStyle.DefaultVisioNodeStyle );
#endif
            RegisterDefaultStyle( typeof( BarcodeNode ), BarcodeNodeStyle.DefaultStyle );
            RegisterDefaultStyle( typeof( FreeFormNode ), FreeFormNodeStyle.DefaultFreeFormNodeStyle );

#if !MAUI
            textRenderingHint = TextRenderingHint.SystemDefault;
#endif
            fontScaleFactor = 1f;
            // This shared shadow brush is cloned by every instance, so changing one diagram's
            // shadowBrush does not alter the default.
            defaultShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
            // The default guide pen is a single static instance that every diagram's guidePen
            // references.
#if MAUI && !XAMARIN
            defaultGuidePen = new IxvoTran.Drawing.Pen(Microsoft.Maui.Graphics.Colors.Blue, 0);
#else
            defaultGuidePen = new IxvoTran.Drawing.Pen(Color.Blue, 0);
#endif
            defaultGuidePen.DashStyle = DashStyle.Dash;
        }

        /// <summary>
        /// The constructor sets every default setting. designMode is read from LicenseManager, so
        /// it is true only when the instance is created by a designer at design time.
        /// </summary>
        public Diagram()
        {
            designMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;

            // The sorted list is given a comparer built around this diagram, so the comparer can
            // consult diagram state when it orders items.
            sortedItems =
                new SortedList<DiagramItem, DiagramItem>(
                    new DiagramItemComparer(this));

            factory = new Factory(this);
            measureUnit = MeasureUnit.Millimeter;

            // A 1x1 bitmap is kept for the whole life of the diagram and is disposed only in
            // Dispose(true).
#if !MAUI
            bitmapSurrogate = new Bitmap(1, 1);
#endif
            interactionState = null;

#if MAUI
            font = new Font("Verdana", 9, IxvoTran.Drawing.FontStyle.Regular, GraphicsUnit.Point);
#else
            font = new Font("Verdana", 9, GraphicsUnit.Point);
#endif
            linkTextStyle = LinkTextStyle.Center;

            alignToGrid = true;
            showGrid = false;
            gridColor = Color.FromArgb(140, 140, 150);
            gridSizeX = 4f;
            gridSizeY = 4f;
            gridStyle = GridStyle.Points;
            showGuides = false;
            guideDistance = 3f;
            guidePen = defaultGuidePen;
            guideLines = new List<GuideLine>();
            lineWidthScale = 1f;
            textScale = 1f;

            shadowBrush = defaultShadowBrush.Clone() as IxvoTran.Drawing.Brush;
            shadowsStyle = ShadowsStyle.OneLevel;

            resizeHandlesStyle = new HandlesVisualStyle();
            adjustmentHandlesStyle = new HandlesVisualStyle();
            adjustmentHandlesStyle.HandleBrush =
                              new IxvoTran.Drawing.SolidBrush( Color.FromArgb( 170, 170, 170 ) );
#if MAUI && !XAMARIN
            // The MAUI hatch brush draws one diagonal pattern: it takes no hatch style.
            adjustmentHandlesStyle.DashPen =
                new IxvoTran.Drawing.Pen(new IxvoTran.Drawing.HatchBrush(Color.LightGray, Color.Black), 0);
#else
            adjustmentHandlesStyle.DashPen =
                new IxvoTran.Drawing.Pen(new IxvoTran.Drawing.HatchBrush(
                        HatchStyle.DarkDownwardDiagonal,
                        Color.LightGray, Color.Black), 0);
#endif
            adjustmentHandlesStyle.EnsureInitialized();

            linkHandlesStyle = new HandlesVisualStyle();
            linkHandlesStyle.HandleBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(200, 0, 0));
            linkHandlesStyle.EnsureInitialized();

            textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;

            backgroundImage = null;
            backgroundImageAlign = ImageAlign.Center;

            expandButtonShape = SimpleShape.Rectangle;
            expandButtonPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
            expandButtonBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(220, 220, 255));

            markerPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
            markerBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(120, 220, 255));

            selectionHandlePen = new IxvoTran.Drawing.Pen(Color.Black, 0);
            selectionHandleBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 160, 160));
            alternateBackBrush = null;

            // Each collection is created and then passed straight to InitCollection, so it is tied
            // to this diagram before anything can be added to it.
            items = new DiagramItemCollection(true);
            this.InitCollection(items);
            nodes = new DiagramNodeCollection(true);
            this.InitCollection(nodes);
            links = new DiagramLinkCollection(true);
            this.InitCollection(links);

            selection = new Selection(this);
            viewable = true;

            groups = new GroupCollection(true);
            // Groups are tied to the diagram by Init rather than InitCollection, and they are
            // released by DestroyGroups in Dispose.
            Init(groups);

            layers = new ObservableCollection<Layer>();
            // The handler is attached before any layer exists, so adding the very first layer
            // already raises LayersChanged.
            layers.CollectionChanged += LayersChanged;

            bookmarks = new ObservableCollection<DiagramBookmark>();

            linkPenColor = Color.Black;
            linkShape = LinkShape.Polyline;
            linkSegments = 1;

            pendingItem = null;

            interactiveCollapse = true;
            interactiveExpand = true;
            optimalExpand = true;

            shapeNodeCustomDraw = CustomDraw.None;
            linkCustomDraw = CustomDraw.None;
            tableCustomDraw = CustomDraw.None;
            cellCustomDraw = CustomDraw.None;

            restrictItemsToBounds = RestrictToBounds.Intersection;
            allowSplitLinks = false;
            roundedLinks = false;
            linkBundling = false;
            defaultOrientation = Orientation.Auto;

            tableRowCount = 4;
            tableColumnCount = 2;
            tableRowHeight = 6.0f;
            tableColumnWidth = 18.0f;
            tableCaptionHeight = 5.0f;

            missingImageText = "[image missing]";
            cellFrameStyle = CellFrameStyle.System3D;

            highlightBrush =
                              new IxvoTran.Drawing.SolidBrush( Color.FromArgb( 185, 209, 234 ) );
            showHighlight = false;

            mouseWheelZoom = 2f;

            snapToGuides = true;
            nodeHandlesStyle = HandlesStyle.SquareHandles;
            tableHandlesStyle = HandlesStyle.SquareHandles;
            containerHandlesStyle = HandlesStyle.DashFrame;

            allowUnconnectedLinks = false;
            allowLinksRepeat = false;
            enableStyledText = false;
            linkShadowsVisible = false;

            linkHeadShape = ArrowHeads.Arrow;
            linkBaseShape = linkIntermediateShape = ArrowHeads.None;

            linkHeadShapeSize = 5.0f;
            linkBaseShapeSize = 5.0f;
            linkIntermediateShapeSize = 5.0f;

            // The default bounds are 210 by 297 in the default unit of millimeters, which is a
            // portrait A4 page. They are set through the Bounds property, which can mark the
            // document size as changed; docSizeDirty is cleared on the next line for that reason.
            Bounds = new RectangleF(0, 0, 210, 297);
            docSizeDirty = false;
            tag = null;
            modified = false;
            defaultNodeText = "";
            defaultRotation = 0f;

            // The default shape is set through the DefaultShape property rather than the field, so
            // any logic in the setter runs during construction.
            DefaultShape = Shape.FromId(StringDecoder.Lookup(38834));
            preventNodeResize = false;

            renderOptions = new RenderOptions();
            // activeRenderOptions starts out pointing at the same object as renderOptions, while
            // printRenderOptions is left null.
            activeRenderOptions = renderOptions;

            enableAnchors = true;
            showAnchors = ShowAnchors.Auto;
            snapToAnchor = SnapToAnchor.OnCreate;
            showDisabledHandles = false;
            tableConnectionStyle = TableConnectionStyle.Rows;

            undoManager = new UndoManager(this);
            enableLanes = false;

            // The lane grid is created and subscribed here. SetReference with id 7 swaps these
            // subscriptions when a saved grid is loaded.
            laneGrid = new Lanes.Grid(this);
            laneGrid.Invalidated += LanesInvalidated;
            laneGrid.AppearanceChanged += LanesAppearanceChanged;

            Dummy = new DummyNode(this);

            showLinkPoints = false;
            autoSnapLinks = true;

            autoResize = AutoResize.RightAndDown;

            allowInplaceEdit = false;
            autoAlignNodes = false;
            autoAlignLinks = false;

            embossEffect = new EmbossEffect();
            smoothShadowEffect = new SmoothShadowEffect();

            expandButtonPosition = ExpandButtonPosition.OuterRight;
            hitTestPriority = HitTestPriority.NodesBeforeLinks;

            defaultLinkText = defaultToolTip = "";

            linkCrossings = LinkCrossings.Straight;
            lineJumpGap = 1.5f;
            lineJumpLength = 1.0f;

            scriptHelper = new ScriptHelper(this);

            routingOptions = new RoutingOptions(this);
            routingGrid = new RoutingGrid(this);
            routeLinks = false;
            isRestoring = false;

            // The router has to be told which diagram it belongs to before routing can use it.
            linkRouter = new CompositeRouter();
            linkRouter.Diagram = this;

            updatedLinks = new Set<DiagramLink>();

            recursiveCollapseResize = true;
            animateTreeCollapse = true;
            animateTreeExpand = true;
            animateNestedItems = true;

            cornerRadius = 0f;

            expandButtonAction = ExpandButtonAction.ExpandTreeBranch;

            effectsProvider = null;
            disposed = false;

            alignmentGuidePen = new IxvoTran.Drawing.Pen(Color.LightSkyBlue, 0.5f);
            alignmentGuideDistance = 10f;
            nodeSpacing = new SizeF(50, 40);
            autoTextFormat = StringDecoder.Lookup(38742);
            alignmentMargin = 5f;
            showAlignmentGuides = true;
            itemEventArgs = new ItemEventArgs(null);
            lastRotationAngle = 0f;

            nodeEffects = new ObservableCollection<NodeEffect>();
            nodeEffects.CollectionChanged += OnNodeEffectsChanged;
        }

        /// <summary>
        /// Managed collections, groups, the selection and the surrogate bitmap are released only
        /// when disposing is true. The disposed flag keeps a second call from releasing them again,
        /// and base.Dispose runs on every call.
        /// </summary>
#if XAMARIN || UWP
        // A Xamarin.Forms view or a XAML control is no Component: the diagram keeps its own Dispose.
        protected virtual void Dispose(bool disposing)
#else
        protected override void Dispose(bool disposing)
#endif
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    this.DisposeCollection(items);
                    this.DisposeCollection(nodes);
                    this.DisposeCollection(links);

                    DestroyGroups(groups);
                    selection.FreeResources();

#if !MAUI
                    bitmapSurrogate.Dispose();
#endif
                }

                disposed = true;
            }

#if !XAMARIN && !UWP
            base.Dispose(disposing);
#endif
        }

        /// <summary>
        /// Copies all diagram properties to another diagram.
        /// </summary>
        public virtual void CopyTo(Diagram target)
        {
            target.linkHeadShapeSize = this.linkHeadShapeSize;
            target.linkBaseShapeSize = this.linkBaseShapeSize;
            target.linkIntermediateShapeSize = this.linkIntermediateShapeSize;

            target.shadowsStyle = this.shadowsStyle;
            target.alignToGrid = this.alignToGrid;
            target.showGrid = this.showGrid;
            target.gridColor = this.gridColor;
            target.gridSizeX = this.gridSizeX;
            target.gridSizeY = this.gridSizeY;
            target.backgroundImageAlign = this.backgroundImageAlign;

            target.linkPenColor = this.linkPenColor;
            target.linkShape = this.linkShape;
            target.linkSegments = this.linkSegments;
            target.printArea = this.printArea;
            target.lineWidthScale = this.lineWidthScale;
            target.textScale = this.textScale;

            target.tableRowCount = this.tableRowCount;
            target.tableColumnCount = this.tableColumnCount;
            target.tableColumnWidth = this.tableColumnWidth;
            target.tableRowHeight = this.tableRowHeight;
            target.tableCaptionHeight = this.tableCaptionHeight;
            target.missingImageText = this.missingImageText;
            target.defaultOrientation = this.defaultOrientation;
            target.cellFrameStyle = this.cellFrameStyle;
            target.enableStyledText = this.enableStyledText;
            target.linkShadowsVisible = this.linkShadowsVisible;
            target.defaultNodeText = this.defaultNodeText;
            target.nodeEffects = new ObservableCollection<NodeEffect>(this.nodeEffects);
            target.nodeEffects.CollectionChanged += target.OnNodeEffectsChanged;

            target.textFormat = this.textFormat;
            // Font and BackgroundImage are set through properties rather than fields, so their
            // setters run on the target.
            target.Font = this.Font;

            target.BackgroundImage = this.BackgroundImage;
            target.defaultShape = this.defaultShape;

            target.expandButtonPen = this.expandButtonPen;
            target.markerPen = this.markerPen;
            target.selectionHandlePen = this.selectionHandlePen;
            target.expandButtonBrush = this.expandButtonBrush;
            target.markerBrush = this.markerBrush;
            target.selectionHandleBrush = this.selectionHandleBrush;
            target.tableHandlesStyle = this.tableHandlesStyle;
            target.containerHandlesStyle = this.containerHandlesStyle;

            target.enableAnchors = this.enableAnchors;
            target.PolygonalTextLayout = this.PolygonalTextLayout;
            target.ShapeOrientation = this.ShapeOrientation;

            target.routeLinks = this.routeLinks;
            target.linkBundling = this.linkBundling;
            target.linkTextStyle = this.linkTextStyle;
            target.tableConnectionStyle = this.tableConnectionStyle;

            target.measureUnit = this.measureUnit;
            target.marginRect = this.marginRect;
            target.expandButtonPosition = this.expandButtonPosition;
            target.allowInplaceEdit = this.allowInplaceEdit;
            target.showDisabledHandles = this.showDisabledHandles;

            target.backBrush = this.backBrush;
            target.defaultToolTip = this.defaultToolTip;
            target.defaultLinkText = this.defaultLinkText;
            target.linkCrossings = this.linkCrossings;
            target.gridStyle = this.gridStyle;
            target.lineJumpGap = this.lineJumpGap;
            target.alternateBackBrush = this.alternateBackBrush;
            target.roundedLinks = this.roundedLinks;
            target.nodeHandlesStyle = this.nodeHandlesStyle;

            target.Tag = this.Tag;
            target.autoScroll = this.autoScroll;
            target.autoScrollAmount = this.autoScrollAmount;

            target.enableLanes = this.enableLanes;
            target.laneGrid = this.laneGrid;
            target.alignmentGuidePen = this.alignmentGuidePen;
            target.alignmentGuideDistance = this.alignmentGuideDistance;
            target.nodeSpacing = this.nodeSpacing;
            target.autoTextFormat = this.autoTextFormat;
            target.alignmentMargin = this.alignmentMargin;
            target.showAlignmentGuides = this.showAlignmentGuides;

            target.resizeHandlesStyle = this.resizeHandlesStyle;
            target.adjustmentHandlesStyle = this.adjustmentHandlesStyle;
            target.linkHandlesStyle = this.linkHandlesStyle;
            target.linkHeadShape = this.linkHeadShape;
            target.linkBaseShape = this.linkBaseShape;
            target.linkIntermediateShape = this.linkIntermediateShape;

            target.shadowBrush = this.shadowBrush;
            target.iconSize = this.iconSize;
            // The item id counter is copied so that items created later in the target continue
            // from the same counter value as the source.
            target.itemIdCounter = this.itemIdCounter;
            target.layers = new ObservableCollection<Layer>(this.layers);
            target.layers.CollectionChanged += target.LayersChanged;
            target.activeLayer = this.activeLayer;
            target.bookmarks =
                new ObservableCollection<DiagramBookmark>( bookmarks );

            target.diagramStyle = this.diagramStyle;
            target.theme = this.theme;
            target.collapseIndicator = this.collapseIndicator;
            target.collapseIndicatorSize = this.collapseIndicatorSize;
            target.collapseIndicatorHoverColor = this.collapseIndicatorHoverColor;
            target.expandIndicator = this.expandIndicator;
            target.expandIndicatorSize = this.expandIndicatorSize;
            target.expandIndicatorHoverColor = this.expandIndicatorHoverColor;

#if !MAUI
            target.backHatchStyle = this.backHatchStyle;
#endif
            target.zoomFactor = this.zoomFactor;

            // Styles are copied last, after every field assignment above.
            CopyStylesTo(target);
        }

        /// <summary>
        /// Creates a copy of this diagram document.
        /// </summary>
        public virtual Diagram Clone()
        {
            Diagram diagram = new Diagram();
            this.CopyTo(diagram);
            return diagram;
        }

        /// <summary>
        /// Calls OnLoad on each item once loading is complete. docSizeDirty is cleared afterwards
        /// so that changes made during loading do not count as a size change.
        /// </summary>
        void InitItemsAfterLoad()
        {
            foreach (DiagramItem id in this.Items)
            {
                id.OnLoad();
            }

            docSizeDirty = false;
        }

        /// <summary>
        /// Saves this document as an asynchronous operation.
        /// </summary>
        public Task SaveToFileAsync(string fileName)
        {
            return SaveToFileAsync(fileName, true);
        }

        /// <summary>
        /// Saves this document as an asynchronous operation.
        /// </summary>
        public async Task SaveToFileAsync(string fileName, bool clearDirty)
        {
            using (Stream stream = new FileStream(fileName,
                FileMode.Create, FileAccess.Write, FileShare.None))
            {
                await SaveToStreamAsync(stream, CancellationToken.None, clearDirty);
            }
        }

        /// <summary>
        /// Loads document from a file as an asynchronous operation.
        /// </summary>
        public async Task LoadFromFileAsync(string fileName)
        {
            // FileShare.Read lets other processes read the file while it is being loaded but not
            // write to it.
            using (Stream stream = new FileStream(fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                await LoadFromStreamAsync(stream, CancellationToken.None);
            }
        }

        int IPersists.GetClassId()
        {
            return GetClassId();
        }

        void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
        {
            this.SaveTo(writer, context);
        }

        void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
        {
            this.LoadFrom(reader, context);
        }

        void IPersists.SetReference(int id, object target, PersistContext context)
        {
            this.SetReference(id, target);
        }

        /// <summary>
        /// Each persisted class returns its own class id, and a subclass must override this method
        /// to return one of its own.
        /// </summary>
        internal virtual int GetClassId()
        {
            return 19;
        }

        /// <summary>
        /// The diagram itself saves nothing here. A subclass overrides this method together with
        /// LoadFrom, and the two must read and write fields in the same order.
        /// </summary>
        internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
        {
        }

        internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
        {
        }

        /// <summary>
        /// Resolves an object reference that was recorded during loading, once the referenced
        /// object exists. The ids here must match the ids written for these fields when saving. Any
        /// id not handled throws, so a new referenced field needs a case both here and on the
        /// saving side.
        /// </summary>
        internal virtual void SetReference(int id, object target)
        {
            switch (id)
            {
                case 1:
                    // A direct cast is used here, so a target of the wrong type throws
                    // InvalidCastException. The brush cases below use "as" instead and quietly
                    // store null.
                    pendingItem = (DiagramItem)target;
                    break;

                case 2:
                    expandButtonBrush = target as IxvoTran.Drawing.Brush;
                    break;

                case 3:
                    markerBrush = target as IxvoTran.Drawing.Brush;
                    break;

                case 4:
                    selectionHandleBrush = target as IxvoTran.Drawing.Brush;
                    break;

                case 5:
                    backBrush = target as IxvoTran.Drawing.Brush;
                    break;

                case 6:
                    alternateBackBrush = target as IxvoTran.Drawing.Brush;
                    break;

                case 7:
                    {
                        // Handlers are detached from the current grid before it is replaced.
                        // Without this, the grid created in the constructor would keep raising
                        // events into this diagram.
                        if (laneGrid != null)
                        {
                            laneGrid.Invalidated -= LanesInvalidated;
                            laneGrid.AppearanceChanged -= LanesAppearanceChanged;
                        }

                        laneGrid = target as Lanes.Grid;

                        // A target that is not a Lanes.Grid leaves laneGrid null with no handlers
                        // attached.
                        if (laneGrid != null)
                        {
                            laneGrid.Invalidated += LanesInvalidated;
                            laneGrid.AppearanceChanged += LanesAppearanceChanged;
                        }
                    }
                    break;

                case 8:
                    shadowBrush = target as IxvoTran.Drawing.Brush;
                    break;

                case 9:
                    // This goes through the Style property rather than the field, so any logic in
                    // the property setter also runs during loading.
                    this.Style = target as DiagramStyle;
                    break;

                default:
                    throw new Exception( "Invalid object reference ID" );
            }
        }

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        /// <param name="fileName">The name of the file to save the document to.</param>
        public void SaveToFile(string fileName)
        {
            SaveToFile(fileName, true);
        }

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        /// <param name="fileName">The name of the file to save the document to.</param>
        /// <param name="clearDirty">Whether to invoke DiagramDocument.ClearDirty after the document has been saved.</param>
        public void SaveToFile(string fileName, bool clearDirty)
        {
            using (Stream stream = new FileStream(fileName,
                FileMode.Create, FileAccess.Write, FileShare.None))
            {
                SaveToStream(stream, clearDirty);
            }
        }

        /// <summary>
        /// Loads document from a file.
        /// </summary>
        /// <param name="fileName">an absolute or relative path to the file.</param>
        public void LoadFromFile(string fileName)
        {
            using (Stream stream = new FileStream(fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                LoadFromStream(stream);
            }
        }

        /// <summary>
        /// Reads file version without storing the rest of the diagram content.
        /// </summary>
        /// <param name="fileName">an absolute or relative path to the file.</param>
        /// <returns>An integer identifying the version of the specified file.</returns>
        public int QueryFileVersion(string fileName)
        {
            using (Stream stream = new FileStream(fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return QueryFileVersion(stream);
            }
        }

        /// <summary>
        /// Reads file version without storing the rest of the diagram content.
        /// </summary>
        /// <param name="stream">The stream to read the file version from.</param>
        /// <returns>An integer identifying the version of the diagram being read.</returns>
        public int QueryFileVersion(Stream stream)
        {
            long originalPos = -1;
            if (stream.CanSeek)
            {
                originalPos = stream.Position;
            }

            try
            {
                // The context is built with the same binder the diagram uses, so reading the
                // header alone resolves types in the same way as a full load would.
                PersistContext context = new PersistContext(stream, this, serializationBinder);
                context.ReadHeader();
                return context.FileVersion;
            }
            finally
            {
                // This runs in finally, so a seekable stream is rewound even when ReadHeader
                // throws. CanSeek is checked again rather than trusting originalPos alone.
                if (originalPos != -1
                    && stream.CanSeek)
                {
                    stream.Position = originalPos;
                }
            }
        }

        /// <summary>
        /// Reads from file and skips corrupted data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void TryLoadCorruptedFile(string fileName)
        {
            using (Stream stream = new FileStream(fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                TryLoadFromStreamInternal(stream, true);
            }
        }

        /// <summary>
        /// Reinitialize collections (Items, Nodes, Links, Groups), filtering out duplicate objects.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveDuplicateItems()
        {
            items.RemoveDuplicates();
            nodes.RemoveDuplicates();
            links.RemoveDuplicates();
            groups.RemoveDuplicates();
        }

        /// <summary>
        /// Saves the document to the given stream.
        /// </summary>
        /// <param name="stream">The stream to save the document to.</param>
        public void SaveToStream(Stream stream)
        {
            SaveToStream(stream, true);
        }

    }
}
