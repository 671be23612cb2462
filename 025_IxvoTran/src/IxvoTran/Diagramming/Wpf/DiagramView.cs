/*
 * Holds one part of the WPF Diagram control: the instance fields for its interaction, rendering,
 * caching and configuration state, and the static constructor that sets up everything shared by
 * all instances. The static constructor registers the control's dependency properties with their
 * defaults. Many of them also get change callbacks, coercion callbacks or validation callbacks. It
 * also creates shared static objects, builds four arrow-key navigation commands, registers the
 * node, link, effect and page classes, and points the default style key at Diagram. The instance
 * fields are only declared here and get their values in other members of the class.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO.Packaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Printing;

using IxvoTran.Common.Wpf;
using IxvoTran.Licensing;

using IxvoTran.Barcodes;
using IxvoTran.Diagramming.Wpf.Layout;
using IxvoTran.Diagramming.Wpf.Lanes;
using IxvoTran.Graphs;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Style = System.Windows.Style;
using System.Windows.Media.Effects;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A UI control that displays a diagram.
	/// </summary>
	[DefaultProperty(nameof(MeasureUnit))]
	[DefaultEvent(nameof(NodeCreated))]
	[ContentProperty(nameof(Content))]
	public partial class Diagram : DiagramBase, VisualContainer, IItemFactory
	{
		#region Fields
		private Rect visibleRect;
		/// <summary>
		/// Internal rather than private, so other types in the same assembly can read and set it
		/// directly.
		/// </summary>
		internal bool LayoutPending;
		/// <summary>
		/// These item event delegates are plain fields rather than field-like events, so each holds
		/// null until a handler is combined into it; code that raises them must check for null
		/// first.
		/// </summary>
		private EventHandler<ItemEventArgs> itemAdded;
		private EventHandler<ItemEventArgs> itemRemoved;
		private EventHandler<ItemEventArgs> itemChanged;
		private EventHandler backgroundInvalidatedHandler;
		private EventHandler foregroundInvalidatedHandler;
		private EventHandler measureInvalidatedHandler;
		/// <summary>
		/// Nullable, so it can hold "no value", which is kept apart from every real zoom level,
		/// including zero.
		/// </summary>
		private double? pendingZoom;
		private IForegroundProvider primaryHitTester;
		private IForegroundProvider secondaryHitTester;
		private ToolTip toolTip;
		private Rect dragBounds;
		private InertiaScroller dragController;
		/// <summary>
		/// One per instance, unlike the static lockObject below, which one lock serves for all
		/// Diagram instances. Nothing in the static constructor sets this field.
		/// </summary>
		private object syncRoot;
		private bool isBusy;
		/// <summary>
		/// Static readonly, so only the static constructor can set it. The static constructor
		/// assigns typeof(Diagram) to it first of all.
		/// </summary>
		private static readonly Type ownerType;
		private int nextItemId;
		private IxvoTran.Graphs.Set<DiagramLink> linkSet;
		private EventHandler selectionChanged;
		private EventHandler<ItemEventArgs> itemDeleted;
		private bool isAddingItem;
		internal DiagramNodeCollection Nodes2;
		/// <summary>
		/// Static but not readonly, so one pen object is shared by every Diagram and other code in
		/// the assembly may swap it. The static constructor creates it black, with a fixed
		/// thickness well under one unit.
		/// </summary>
		internal static Pen HandlePen;

		/// <summary>
		/// Attached property registered in the static constructor. Any DependencyObject can carry
		/// it, not only a Diagram.
		/// </summary>
		internal static readonly DependencyProperty DiagramItemProperty;

		/// <summary>
		/// Attached bool property registered without metadata, so WPF gives it the type default,
		/// false.
		/// </summary>
		internal static readonly DependencyProperty IsVisualCopyProperty;

		private InteractionState interaction;

		/// <summary>
		/// Public and not readonly, unlike most identifier fields here, so code outside the class
		/// could overwrite the identifier after the static constructor has set it.
		/// </summary>
		public static DependencyProperty MeasureUnitProperty;
		public DummyNode Dummy;

		private bool isInitialized;

		public static readonly DependencyProperty BackgroundProperty;
		public static readonly DependencyProperty FontFamilyProperty;
		public static readonly DependencyProperty FontSizeProperty;
		public static readonly DependencyProperty FontStyleProperty;
		public static readonly DependencyProperty FontWeightProperty;

		/// <summary>
		/// Public delegate field rather than an event. Assigning it replaces any delegate that was
		/// there before, and it is null until set.
		/// </summary>
		public GetManipulatorRect CustomExpandButtonPosition;
		private Size renderSize;
		private ContentCollection contentItems;
		private bool ignoreScroll;
		private ReleaseDateAttribute releaseDate;
		private bool isLoaded;

		/// <summary>
		/// Registered with default 0 and no change callback, so changing it raises no notification
		/// within this class.
		/// </summary>
		public static DependencyProperty RotationStepProperty;

		/// <summary>
		/// Identifies the LinkHitDistance dependency property.
		/// </summary>
		public static DependencyProperty LinkHitDistanceProperty;

		private ModificationEffect modifyEffect;
		private bool isMeasuring;
		private bool isRouting;
		private bool isArranging;
		private double gridOffset;

		/// <summary>
		/// Identifies the AlignmentGuidePen dependency property.
		/// </summary>
		public static DependencyProperty AlignmentGuidePenProperty;

		/// <summary>
		/// Identifies the TableRowCount dependency property.
		/// </summary>
		public static DependencyProperty TableRowCountProperty;

		/// <summary>
		/// Identifies the TableColumnCount dependency property.
		/// </summary>
		public static DependencyProperty TableColumnCountProperty;

		/// <summary>
		/// Identifies the TableCustomDraw dependency property.
		/// </summary>
		public static DependencyProperty TableCustomDrawProperty;

		private double scaleFactor;

		/// <summary>
		/// Identifies the TableColumnWidth dependency property.
		/// </summary>
		public static DependencyProperty TableColumnWidthProperty;

		/// <summary>
		/// Identifies the TableRowHeight dependency property.
		/// </summary>
		public static DependencyProperty TableRowHeightProperty;

		/// <summary>
		/// Identifies the TableCaptionHeight dependency property.
		/// </summary>
		public static DependencyProperty TableCaptionHeightProperty;

		/// <summary>
		/// Identifies the TableConnectionStyle dependency property.
		/// </summary>
		public static DependencyProperty TableConnectionStyleProperty;

		/// <summary>
		/// Identifies the CellFrameStyle dependency property.
		/// </summary>
		public static DependencyProperty CellFrameStyleProperty;

		/// <summary>
		/// Identifies the LinkHeadShape dependency property.
		/// </summary>
		public static DependencyProperty LinkHeadShapeProperty;

		/// <summary>
		/// Identifies the LinkBaseShape dependency property.
		/// </summary>
		public static DependencyProperty LinkBaseShapeProperty;

		/// <summary>
		/// Identifies the LinkIntermediateShape dependency property.
		/// </summary>
		public static DependencyProperty LinkIntermediateShapeProperty;

		/// <summary>
		/// Identifies the LinkHeadShapeSize dependency property.
		/// </summary>
		public static DependencyProperty LinkHeadShapeSizeProperty;

		/// <summary>
		/// Identifies the LinkBaseShapeSize dependency property.
		/// </summary>
		public static DependencyProperty LinkBaseShapeSizeProperty;

		/// <summary>
		/// Identifies the LinkIntermediateShapeSize dependency property.
		/// </summary>
		public static DependencyProperty LinkIntermediateShapeSizeProperty;

		/// <summary>
		/// Identifies the TableBrush dependency property.
		/// </summary>
		public static DependencyProperty TableBrushProperty;

		/// <summary>
		/// Identifies the TableShape dependency property.
		/// </summary>
		public static DependencyProperty TableShapeProperty;

		/// <summary>
		/// Identifies the TablesScrollable dependency property.
		/// </summary>
		public static DependencyProperty TablesScrollableProperty;

		/// <summary>
		/// Identifies the TableHandlesStyle dependency property.
		/// </summary>
		public static DependencyProperty TableHandlesStyleProperty;

		/// <summary>
		/// Identifies the DefaultShape dependency property.
		/// </summary>
		public static DependencyProperty DefaultShapeProperty;

		/// <summary>
		/// Identifies the FreeFormTargets dependency property.
		/// </summary>
		public static DependencyProperty FreeFormTargetsProperty;

		/// <summary>
		/// Identifies the AutoCloseDistance dependency property.
		/// </summary>
		public static DependencyProperty AutoCloseDistanceProperty;

		/// <summary>
		/// Identifies the FreeFormAttractDistance dependency property.
		/// </summary>
		public static DependencyProperty FreeFormAttractDistanceProperty;

		/// <summary>
		/// Identifies the NodeTemplate dependency property.
		/// </summary>
		public static DependencyProperty NodeTemplateProperty;

		/// <summary>
		/// Identifies the TableCaption dependency property.
		/// </summary>
		public static DependencyProperty TableCaptionProperty;

		/// <summary>
		/// Identifies the ShapeText dependency property.
		/// </summary>
		public static DependencyProperty ShapeTextProperty;

		/// <summary>
		/// Identifies the LinkText dependency property.
		/// </summary>
		public static DependencyProperty LinkTextProperty;

		/// <summary>
		/// Internal field, so other types in the assembly can switch undo on or off without going
		/// through a property.
		/// </summary>
		internal bool IsUndoEnabled;
		private DiagramNodeCollection nodeCache;
		private DiagramLinkCollection linkCache;
		private DiagramItemCollection itemCache;
		/// <summary>
		/// Unsigned 64-bit, so a counter that only goes up cannot realistically wrap around.
		/// </summary>
		private ulong changeCounter;
		private bool hasChanges;
		private SpatialIndex<DiagramItem> itemIndex;
		private ObservableCollection<Layer> layers;
		internal bool IsScrolling;
		private DocumentPlaneHost elementCanvas;
		private bool isMouseCaptured;
		private GroupCollection groupList;
		private ObservableCollection<DiagramBookmark> bookmarks;
		private Selection selectedItems;
		private DiagramItem activeItem;
		internal GridLayer gridLayer;
		private bool isDragging;
		private Vector dragOffset;
		private DispatcherTimer autoScrollTimer;
		private bool isEditing;
		private TextBox editBox;
		private Font defaultFont;
		private bool isPanning;
		private bool isResizing;
		private bool isRotating;
		private Cursor moveCursor;
		private Cursor resizeNorthCursor;
		private Cursor resizeSouthCursor;
		private Cursor resizeEastCursor;
		private Cursor resizeWestCursor;
		private Cursor resizeNorthEastCursor;
		private Cursor resizeNorthWestCursor;
		private Cursor resizeSouthEastCursor;
		private Cursor resizeSouthWestCursor;
		private Cursor rotateCursor;
		private Cursor linkCursor;
		private Cursor addCursor;
		private Cursor panCursor;
		private Cursor noDropCursor;
		private Cursor crossCursor;
		/// <summary>
		/// Created once in the static constructor; the CLR runs that constructor exactly once, so
		/// all threads see the same lock object.
		/// </summary>
		private static object lockObject;
		private DiagramItem pressedItem;
		private DispatcherTimer dragTimer;
		private Point pressPoint;
		private Type nodeType;
		private Type linkType;
		private Type itemType;
		private ControlMouseAction mouseAction;
		private HandlesStyle handlesStyle;
		private bool enforceConnectivity;
		private bool showHandles;
		private Brush selectionBrush;
		private bool isCopying;
		private bool isMoving;
		/// <summary>
		/// Static readonly and built once in the static constructor at size 13, so every Diagram
		/// shares this one instance.
		/// </summary>
		internal static readonly Font DefaultCaptionFont;
		private RenderOptions renderOptions;
		private RenderOptions printOptions;
		private RenderOptions exportOptions;
		private double zoomStep;
		private bool isTracking;
		private ShowAnchors anchorDisplay;
		private ExpandButtonPosition expandButtonPlacement;
		private LinkCrossings crossingMode;
		private double minZoom;
		private double maxZoom;
		private bool isSnapping;
		private bool isSelecting;
		private ImageSource backgroundImage;
		private ImageAlign imageAlignment;
		private HandlesVisualStyle normalHandleStyle;
		private HandlesVisualStyle hoverHandleStyle;
		private HandlesVisualStyle activeHandleStyle;
		private bool isAutoScrolling;
		private bool isBoundsChecked;
		private RestrictToBounds boundsRestriction;
		private HitTestPriority hitPriority;
		private bool isSelectable;
		private bool showTooltips;
		private bool isRubberBanding;
		private SnapToAnchor anchorSnapping;
		private bool isConnecting;
		private bool isGrouping;
		private AutoResize autoResizeMode;
		private bool isAutoLayout;
		private bool isPrinting;
		private bool isExporting;
		private bool needsRedraw;
		private RoutingOptions linkRoutingOptions;
		private RoutingGrid routingContext;
		private bool isLinkRouting;
		private ILinkRouter linkRouter;
		private ExpandButtonAction expandAction;
		private Rect contentBounds;
		private Rect viewBounds;
		private bool isAnimating;
		private bool isFocused;
		private Pen gridPen;
		private double gridSpacing;
		private double snapTolerance;
		private GridStyle gridVisualStyle;
		private bool isDirty;
		private double dpiScale;
		private CustomDraw nodeCustomDraw;
		private CustomDraw linkCustomDraw;
		private CustomDraw tableCustomDraw;
		private bool isHandlingKey;
		private bool isReadOnly;
		private bool isInsertingText;
		private Orientation layoutOrientation;
		private bool isClipped;
		private bool isRepainting;
		private double textPadding;
		private bool textWrapped;
		private LinkTextStyle linkTextStyle;
		private Pen linkPen;
		private Brush linkBrush;
		private Pen shapePen;
		private Brush shapeBrush;
		private Pen hoverPen;
		private StringFormat textFormat;
		private Brush textBrush;
		private LinkShape linkShape;
		private int hoverIndex;
		private HandlesStyle nodeHandlesStyle;
		private HandlesStyle linkHandlesStyle;
		private bool isCaptionShown;
		private ScriptHelper scriptHost;
		private UndoManager undoManager;
		/// <summary>
		/// Written with its full namespace because the System.Windows.Controls import also brings
		/// in a type named Grid; the short name would be ambiguous.
		/// </summary>
		private IxvoTran.Diagramming.Wpf.Lanes.Grid laneGrid;
		private bool hasLanes;
		private Pen selectionPen;
		private double lineWidth;
		private Size lastSize;
		private string statusText;
		private double scrollOffsetX;
		private bool isPointerCaptured;
		private ItemEventArgs lastItemEvent;
		private bool isDeleting;
		/// <summary>
		/// Static non-generic Hashtables created in the static constructor and shared across all
		/// instances. Hashtable supports many readers alongside a single writer.
		/// </summary>
		private static Hashtable propertyCache;
		private static Hashtable typeCache;
		private Factory itemFactory;
		internal DiagramLaneLayer diagramLayout;
		/// <summary>
		/// Not readonly; the static constructor starts DefaultUnit at WpfPoint and PrintUnit at
		/// Millimeter.
		/// </summary>
		internal static GraphicsUnit DefaultUnit;
		internal static GraphicsUnit PrintUnit;
		private Effect defaultEffect;

		/// <summary>
		/// Built by CreateNavigationCommand in the static constructor, each from a name, an arrow
		/// key and a direction from Utilities.
		/// </summary>
		public static readonly RoutedUICommand NavigateLeft;
		public static readonly RoutedUICommand NavigateRight;
		public static readonly RoutedUICommand NavigateUp;
		public static readonly RoutedUICommand NavigateDown;

		/// <summary>
		/// Identifies the NodeEffectsSource dependency property.
		/// </summary>
		public static readonly DependencyProperty NodeEffectsSourceProperty;

		private ObservableCollection<NodeEffect> nodeEffects;
		private EventHandler<StyleChangedEventArgs> effectAdded;
		private EventHandler<StyleChangedEventArgs> effectRemoved;
		private Theme activeTheme;

		/// <summary>
		/// Identifies the ShapeNodeStyle dependency property.
		/// </summary>
		public static DependencyProperty ShapeNodeStyleProperty;

		/// <summary>
		/// Identifies the TableNodeStyle dependency property.
		/// </summary>
		public static DependencyProperty TableNodeStyleProperty;

		/// <summary>
		/// Identifies the ContainerNodeStyle dependency property.
		/// </summary>
		public static DependencyProperty ContainerNodeStyleProperty;

		/// <summary>
		/// Identifies the SvgNodeStyle dependency property.
		/// </summary>
		public static DependencyProperty SvgNodeStyleProperty;

		/// <summary>
		/// Identifies the TreeViewNodeStyle dependency property.
		/// </summary>
		public static DependencyProperty TreeViewNodeStyleProperty;

		/// <summary>
		/// Identifies the BarcodeNodeStyle dependency property.
		/// </summary>
		public static DependencyProperty BarcodeNodeStyleProperty;

		/// <summary>
		/// Identifies the DiagramLinkStyle dependency property.
		/// </summary>
		public static DependencyProperty DiagramLinkStyleProperty;

		/// <summary>
		/// Identifies the MagnifierFactor dependency property.
		/// </summary>
		public static readonly DependencyProperty MagnifierFactorProperty;

		/// <summary>
		/// Identifies the MagnifierWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty MagnifierWidthProperty;

		/// <summary>
		/// Identifies the MagnifierHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty MagnifierHeightProperty;

		/// <summary>
		/// Identifies the MagnifierStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty MagnifierStyleProperty;

		private Magnifier magnifierTool;
		private bool isMagnifying;
		private static bool isTrialMode;
		private static string defaultLanguage;
		private static bool isRegistered;

		#endregion

		#region Construction and Disposition
		/// <summary>
		/// Runs once, before the first instance is created or a static member is used. Registering
		/// the same property name twice for one owner type throws, so doing all registrations here
		/// keeps each one unique.
		/// </summary>
		static Diagram()
		{
			ownerType = typeof(Diagram);
			// The thickness is a small fixed fraction. The pen is not frozen here, so later
			// changes to it affect every user of the shared object.
			HandlePen = new Pen(Brushes.Black, 0.010416666666666666);

			// Default null. SubPropertiesDoNotAffectRender tells WPF not to re-render when a
			// sub-property of the stored item changes; only replacing the value itself counts as a
			// change.
			DiagramItemProperty = DependencyProperty.RegisterAttached("DiagramItem", typeof(DiagramItem), typeof(Diagram), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
			IsVisualCopyProperty = DependencyProperty.RegisterAttached("IsVisualCopy", typeof(bool), typeof(Diagram));

			// Defaults to WpfPoint. OnUnitChanged runs whenever the effective value changes, but
			// not for the initial default.
			MeasureUnitProperty =
				DependencyProperty.Register("MeasureUnit", typeof(GraphicsUnit), typeof(Diagram),
					new FrameworkPropertyMetadata(GraphicsUnit.WpfPoint, new PropertyChangedCallback(OnUnitChanged)));

			// AddOwner reuses the identity of Control.BackgroundProperty, so
			// Diagram.BackgroundProperty and Control.BackgroundProperty are the same property. The
			// override metadata makes white the default, flags changes as affecting render, and
			// calls OnBackgroundChanged on every change.
			BackgroundProperty = Control.BackgroundProperty.AddOwner(typeof(Diagram), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnBackgroundChanged)));
			// These four font properties use AddOwner without metadata, so Diagram takes over the
			// existing metadata and defaults of the TextBlock font properties.
			FontFamilyProperty = TextBlock.FontFamilyProperty.AddOwner(typeof(Diagram));
			FontSizeProperty = TextBlock.FontSizeProperty.AddOwner(typeof(Diagram));
			FontStyleProperty = TextBlock.FontStyleProperty.AddOwner(typeof(Diagram));
			FontWeightProperty = TextBlock.FontWeightProperty.AddOwner(typeof(Diagram));

			RotationStepProperty =
				DependencyProperty.Register("RotationStep", typeof(int), typeof(Diagram),
					new FrameworkPropertyMetadata(0));

			// The default is written as 0.0, not 0, because WPF requires the default to match the
			// registered type exactly; a boxed int for a double property throws when it is
			// registered.
			LinkHitDistanceProperty =
				DependencyProperty.Register("LinkHitDistance", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(0.0));

			// PropertyMetadata rather than FrameworkPropertyMetadata, so a change triggers no
			// layout or render flags. The single dashed blue pen of thickness 1 created here is
			// the default for every Diagram that does not set its own.
			AlignmentGuidePenProperty =
				DependencyProperty.Register("AlignmentGuidePen", typeof(Pen), typeof(Diagram),
					new PropertyMetadata(new Pen()
						{
							Brush = Brushes.Blue,
							Thickness = 1,
							DashStyle = DashStyles.Dash
						}));

			// Default 4 rows. On each set, WPF first runs CoerceCellCount and only then calls
			// OnTableRedraw, comparing the old effective value with the coerced new one. If
			// coercion leaves the value unchanged, no redraw callback happens.
			TableRowCountProperty =
				DependencyProperty.Register("TableRowCount", typeof(int), typeof(Diagram),
					new FrameworkPropertyMetadata(4, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceCellCount)));

			// Default 2 columns, with the same coercion and redraw callbacks as the row count.
			TableColumnCountProperty =
				DependencyProperty.Register("TableColumnCount", typeof(int), typeof(Diagram),
					new FrameworkPropertyMetadata(2, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceCellCount)));

			// The table settings from here through TableHandlesStyle all share OnTableRedraw as
			// their change callback.
			TableCustomDrawProperty =
				DependencyProperty.Register("TableCustomDraw", typeof(CustomDraw), typeof(Diagram),
					new FrameworkPropertyMetadata(CustomDraw.None, new PropertyChangedCallback(OnTableRedraw)));

			// Defaults of 68.0 wide, 23.0 high rows and a 19.0 high caption; all three values pass
			// through CoerceWH before they are stored.
			TableColumnWidthProperty =
				DependencyProperty.Register("TableColumnWidth", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(68.0, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceWH)));

			TableRowHeightProperty =
				DependencyProperty.Register("TableRowHeight", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(23.0, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceWH)));

			TableCaptionHeightProperty =
				DependencyProperty.Register("TableCaptionHeight", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(19.0, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceWH)));

			TableConnectionStyleProperty =
				DependencyProperty.Register("TableConnectionStyle", typeof(TableConnectionStyle), typeof(Diagram),
					new FrameworkPropertyMetadata(TableConnectionStyle.Rows, new PropertyChangedCallback(OnTableRedraw)));

			CellFrameStyleProperty =
				DependencyProperty.Register("CellFrameStyle", typeof(CellFrameStyle), typeof(Diagram),
					new FrameworkPropertyMetadata(CellFrameStyle.System3D, new PropertyChangedCallback(OnTableRedraw)));

			// The default head shape is looked up once here with Shape.FromId. The one Shape
			// object it returns is shared as the default by all Diagrams.
			LinkHeadShapeProperty =
				DependencyProperty.Register("LinkHeadShape", typeof(Shape), typeof(Diagram),
					new FrameworkPropertyMetadata(Shape.FromId("DStroke"), new PropertyChangedCallback(OnTableRedraw)));

			// The base and intermediate link shapes default to null, unlike the head shape.
			LinkBaseShapeProperty =
				DependencyProperty.Register("LinkBaseShape", typeof(Shape), typeof(Diagram),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTableRedraw)));

			LinkIntermediateShapeProperty =
				DependencyProperty.Register("LinkIntermediateShape", typeof(Shape), typeof(Diagram),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTableRedraw)));

			// Each of the three link shape sizes defaults to 19.0 and is coerced through
			// CoerceBrushes before OnTableRedraw sees it.
			LinkHeadShapeSizeProperty =
				DependencyProperty.Register("LinkHeadShapeSize", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(19.0, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceBrushes)));

			LinkBaseShapeSizeProperty =
				DependencyProperty.Register("LinkBaseShapeSize", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(19.0, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceBrushes)));

			LinkIntermediateShapeSizeProperty =
				DependencyProperty.Register("LinkIntermediateShapeSize", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(19.0, new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(CoerceBrushes)));

			// The default is an opaque brush with alpha 255 and red, green and blue 180, 160, 160.
			// IsBrushValid runs on every assigned value before coercion, and also on this default
			// when the property is registered. A false result makes the set throw
			// ArgumentException.
			TableBrushProperty =
				DependencyProperty.Register("TableBrush", typeof(Brush), typeof(Diagram),
					new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 180, 160, 160)), new PropertyChangedCallback(OnTableRedraw)),
					new ValidateValueCallback(IsBrushValid));

			// Default SimpleShape.Rectangle; changes go through OnTableRedraw like the other table
			// settings.
			TableShapeProperty =
				DependencyProperty.Register("TableShape", typeof(SimpleShape), typeof(Diagram),
					new FrameworkPropertyMetadata(SimpleShape.Rectangle, new PropertyChangedCallback(OnTableRedraw)));

			TablesScrollableProperty =
				DependencyProperty.Register("TablesScrollable", typeof(bool), typeof(Diagram),
					new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnTableRedraw)));

			TableHandlesStyleProperty =
				DependencyProperty.Register("TableHandlesStyle", typeof(HandlesStyle), typeof(Diagram),
					new FrameworkPropertyMetadata(HandlesStyle.DashFrame, new PropertyChangedCallback(OnTableRedraw)));

			// Coerced through CoerceShape, and OnShapeChanged is called only when the coerced
			// value differs from the old one.
			DefaultShapeProperty =
				DependencyProperty.Register("DefaultShape", typeof(Shape), typeof(Diagram),
					new FrameworkPropertyMetadata(Shape.FromId("Rectangle"), new PropertyChangedCallback(OnShapeChanged), new CoerceValueCallback(CoerceShape)));

			// The three-element array is created once, so the same array instance is the default
			// for every Diagram that does not assign its own.
			FreeFormTargetsProperty =
				DependencyProperty.Register("FreeFormTargets", typeof(Shape[]), typeof(Diagram),
					new FrameworkPropertyMetadata(new Shape[] { Shapes.Rectangle, Shapes.Decision, Shapes.Ellipse }));

			// The default, double.MaxValue, is larger than any finite distance a comparison
			// against it could meet.
			AutoCloseDistanceProperty =
				DependencyProperty.Register("AutoCloseDistance", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(double.MaxValue));

			// Default 30.0 with no callbacks, so changes take effect only where the value is next
			// read.
			FreeFormAttractDistanceProperty =
				DependencyProperty.Register("FreeFormAttractDistance", typeof(double), typeof(Diagram),
					new FrameworkPropertyMetadata(30.0));

			// Registered without metadata, so the default is null.
			NodeTemplateProperty =
				DependencyProperty.Register("NodeTemplate", typeof(DataTemplate), typeof(Diagram));

			// TableCaption defaults to "Caption" and ShapeText and LinkText to empty. All three
			// pass through OnCoerceStringProperty and then OnTableRedraw.
			TableCaptionProperty =
				DependencyProperty.Register("TableCaption", typeof(string), typeof(Diagram),
					new FrameworkPropertyMetadata("Caption", new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(OnCoerceStringProperty)));

			ShapeTextProperty =
				DependencyProperty.Register("ShapeText", typeof(string), typeof(Diagram),
					new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(OnCoerceStringProperty)));

			LinkTextProperty =
				DependencyProperty.Register("LinkText", typeof(string), typeof(Diagram),
					new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnTableRedraw), new CoerceValueCallback(OnCoerceStringProperty)));

			lockObject = new object();
			// The font family name comes from the resource string table, not a literal; the size
			// is 13.
			DefaultCaptionFont = new Font(ResourceStrings.GetString(38650), 13);
			// Both caches start empty here and live for the whole process, shared by all Diagram
			// instances.
			propertyCache = new Hashtable();
			typeCache = new Hashtable();
			// Drawing defaults to WpfPoint units and printing to millimetres; both fields stay
			// writable afterwards.
			DefaultUnit = GraphicsUnit.WpfPoint;
			PrintUnit = GraphicsUnit.Millimeter;

			// Each command pairs a command name, the arrow key that triggers it, and a matching
			// direction value from Utilities.
			NavigateLeft = CreateNavigationCommand("NavigateLeft", Key.Left, Utilities.LeftDir);
			NavigateRight = CreateNavigationCommand("NavigateRight", Key.Right, Utilities.RightDir);
			NavigateUp = CreateNavigationCommand("NavigateUp", Key.Up, Utilities.UpDir);
			NavigateDown = CreateNavigationCommand("NavigateDown", Key.Down, Utilities.DownDir);

			// The default is null, so no effects list is attached until one is assigned.
			// AffectsRender makes a new source trigger a re-render, and OnNodeEffectsSourceChanged
			// is also called.
			NodeEffectsSourceProperty = DependencyProperty.Register("NodeEffectsSource", typeof(System.Collections.Generic.IList<NodeEffect>), typeof(Diagram), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnNodeEffectsSourceChanged));

			// These style properties get their names from the resource string table instead of
			// literals. Each default is null, and each has its own change callback. Any name that
			// repeats a name already registered on Diagram would throw.
			ShapeNodeStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39898), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnShapeNodeStyleChanged));
			TableNodeStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39118), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnTableNodeStyleChanged));
			ContainerNodeStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39182), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnContainerNodeStyleChanged));
			SvgNodeStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39251), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnSvgNodeStyleChanged));
			TreeViewNodeStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39284), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnTreeViewNodeStyleChanged));
			BarcodeNodeStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39274), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnBarcodeNodeStyleChanged));
			DiagramLinkStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39321), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnDiagramLinkStyleChanged));

			// Default 150.0. MagnifierFactorValidateValueCallback can reject values outright, and
			// accepted changes flag the parent for re-arrange and call OnMagnifierFactorChanged.
			MagnifierFactorProperty = DependencyProperty.Register(ResourceStrings.GetString(39304), typeof(double), typeof(Diagram), new FrameworkPropertyMetadata(150.0, FrameworkPropertyMetadataOptions.AffectsParentArrange, OnMagnifierFactorChanged), MagnifierFactorValidateValueCallback);
			// Width and height both default to 150.0 and share one change callback,
			// OnMagnifierSizeChanged.
			MagnifierWidthProperty = DependencyProperty.Register(ResourceStrings.GetString(39352), typeof(double), typeof(Diagram), new FrameworkPropertyMetadata(150.0, OnMagnifierSizeChanged));
			MagnifierHeightProperty = DependencyProperty.Register(ResourceStrings.GetString(39337), typeof(double), typeof(Diagram), new FrameworkPropertyMetadata(150.0, OnMagnifierSizeChanged));
			// Default null, so until a style is assigned the magnifier uses whatever style it
			// would otherwise get.
			MagnifierStyleProperty = DependencyProperty.Register(ResourceStrings.GetString(39385), typeof(Style), typeof(Diagram), new FrameworkPropertyMetadata(null, OnMagnifierStyleChanged));

			// Each call passes the class, a name from the resource table, a small integer, and
			// usually the full type name with every occurrence of another resource string removed
			// by Replace.
			RegisterItemClass(typeof(DiagramLink), ResourceStrings.GetString(39370), 2, typeof(DiagramLink).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(ShapeNode), ResourceStrings.GetString(40185), 1, typeof(ShapeNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(TableNode), ResourceStrings.GetString(41594), 1, typeof(TableNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(ContainerNode), ResourceStrings.GetString(41581), 4, typeof(ContainerNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(SvgNode), ResourceStrings.GetString(41668), 2, typeof(SvgNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			// ControlNode and TemplatedNode are registered with only three arguments, without the
			// trimmed type name given to the others.
			RegisterItemClass(typeof(ControlNode), ResourceStrings.GetString(41812), 2);
			RegisterItemClass(typeof(TreeViewNode), ResourceStrings.GetString(41806), 2, typeof(TreeViewNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(TemplatedNode), ResourceStrings.GetString(41906), 1);
			RegisterItemClass(typeof(VisioNode), ResourceStrings.GetString(41939), 1, typeof(VisioNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(BarcodeNode), ResourceStrings.GetString(40978), 1, typeof(BarcodeNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterItemClass(typeof(FreeFormNode), ResourceStrings.GetString(41015), 1, typeof(FreeFormNode).ToString().Replace(ResourceStrings.GetString(40133), ""));
			// PagedContainerNode gets its full type name unchanged, without the Replace step used
			// for the other node types.
			RegisterItemClass(typeof(PagedContainerNode), ResourceStrings.GetString(41005), 4, typeof(PagedContainerNode).ToString());

			// The effects, the Diagram itself and DiagramPage go through RegisterClass rather than
			// RegisterItemClass.
			RegisterClass(typeof(GlassEffect), ResourceStrings.GetString(41036), 1, typeof(GlassEffect).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterClass(typeof(AeroEffect), ResourceStrings.GetString(41165), 1, typeof(AeroEffect).ToString().Replace(ResourceStrings.GetString(40133), ""));
			RegisterClass(typeof(Diagram), ResourceStrings.GetString(41187), 1);
			RegisterClass(typeof(DiagramPage), ResourceStrings.GetString(41434), 1);

			// Comes last in the constructor. It makes WPF look up the theme style keyed by
			// typeof(Diagram), not one inherited from the base class, so the control's own
			// template applies.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Diagram), new FrameworkPropertyMetadata(typeof(Diagram)));
		}
		#endregion
	}
}
