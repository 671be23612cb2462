using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using IxvoTran.Diagramming.Components;
using IxvoTran.Diagramming.Manipulators;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The settings of the diagram that Diagram.cs keeps in fields and Fluent/DiagramExtensions
	/// and the rest of the core read and set: item defaults (the values new shapes, links, tables
	/// and containers take), link behaviour, grid, shadows and effects, interaction flags.
	/// Written from those callers; each property reads and writes its field in Diagram.cs where
	/// one stands, else a field kept here.
	/// </summary>
	public partial class Diagram
	{
		#region Fields without a counterpart in Diagram.cs

		private IxvoTran.Drawing.Brush exteriorBrush;
		private float crossingRadius = 1.5f;
		private float roundRectFactor = 1;
		private bool showHandlesOnDrag = true;
		private float roundedLinksRadius = 2;
		private string backgroundImageUrl = "";
		private bool enableShadowEffects;
		private bool enableEmbossEffects;
		private bool selectAfterCreate = true;
		private bool expandOnIncoming;
		private bool recursiveExpand;
		private bool allowUnanchoredLinks = true;
		private SizeF minimumNodeSize = SizeF.Empty;
		private SizeF foldedContainerSize = SizeF.Empty;
		private bool allowMultipleResize;
		private bool linkEndsMovable = true;
		private bool allowSelfLoops = true;
		private float mergeThreshold;
		private float autoAlignDistance = 2;
		private IxvoTran.Drawing.Pen boundsPen;
		private bool dynamicLinks;
		private float autoSnapDistance = 10;
		private bool linksRetainForm;
		private bool nodesExpandable;
		private bool polygonalTextLayout;
		private float shapeOrientation;
		private IxvoTran.Drawing.Pen shapePen;
		private IxvoTran.Drawing.Brush shapeBrush;
		private IxvoTran.Drawing.Pen linkPen;
		private IxvoTran.Drawing.Brush linkBrush;
		private IxvoTran.Drawing.Pen tablePen;
		private IxvoTran.Drawing.Brush tableBrush;
		private SimpleShape tableShape;
		private bool tablesScrollable;
		private Color textColor = Color.Black;
		private HandlesStyle linkHandlesStyleValue = HandlesStyle.SquareHandles;
		private Shape[] freeFormTargets = new Shape[0];
		private float? autoCloseDistance;
		private float freeFormAttractDistance = 5;
		private string tableCaption = "";
		private IxvoTran.Drawing.Pen containerHighlightPen;
		private float containerMargin = 2;
		private SizeF containerMinimumSize = new SizeF(10, 10);
		private string containerCaption = "";
		private float containerCaptionHeight = 6;
		private bool containersFoldable = true;
		private bool validityChecks = true;
		private bool sortGroupsByZ;
		private bool selectionOnTop = true;
		private bool autoArrangeAvoidSegments = true;
		private bool autoArrangeAvoidContainers = true;
		private Manipulator focusedManipulator;

		#endregion

		#region Serialization and state

		/// <summary>
		/// Gets or sets the binder that maps type names when tags are deserialized.
		/// </summary>
		[Browsable(false)]
		public SerializationBinder SerializationBinder
		{
			get { return serializationBinder; }
			set { serializationBinder = value; }
		}

		/// <summary>
		/// Gets the grid of lanes drawn behind the items when <see cref="EnableLanes"/> is set.
		/// </summary>
		public Lanes.Grid LaneGrid
		{
			get { return laneGrid; }
		}

		/// <summary>
		/// Gets or sets whether the diagram changed since it was last saved or loaded.
		/// </summary>
		[Browsable(false)]
		public bool Dirty
		{
			get { return modified; }
			set { modified = value; }
		}

		/// <summary>
		/// Gets or sets whether the diagram checks its items' consistency while it runs (link ends
		/// on deleted nodes and the like).
		/// </summary>
		public bool ValidityChecks
		{
			get { return validityChecks; }
			set { validityChecks = value; }
		}

		/// <summary>
		/// Gets or sets the interaction the user is performing in a view, or null.
		/// </summary>
		[Browsable(false)]
		public InteractionState Interaction
		{
			get { return interactionState; }
			set { interactionState = value; }
		}

		/// <summary>
		/// Gets or sets the component of a composite node that has the keyboard focus.
		/// </summary>
		[Browsable(false)]
		public ComponentBase FocusedComponent
		{
			get { return focusedComponent; }
			set
			{
				if (focusedComponent == value)
					return;
				ComponentBase old = focusedComponent;
				focusedComponent = value;
				if (old != null)
					old.Invalidate();
				if (value != null)
					value.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the manipulator that has the keyboard focus.
		/// </summary>
		[Browsable(false)]
		public Manipulator FocusedManipulator
		{
			get { return focusedManipulator; }
			set
			{
				Manipulator old = focusedManipulator;
				focusedManipulator = value;
				if (old != null)
					old.OnLostFocus();
				if (value != null)
					value.OnGotFocus();
			}
		}

		/// <summary>
		/// Gets or sets the object that makes the bitmaps of smooth shadows and emboss effects.
		/// </summary>
		[Browsable(false)]
		public IEffectsProvider EffectsProvider
		{
			get { return effectsProvider; }
			set { effectsProvider = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the style the diagram takes its own and its items' settings from.
		/// </summary>
		public DiagramStyle Style
		{
			get { return diagramStyle; }
			set { diagramStyle = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the tooltip shown over the empty diagram area.
		/// </summary>
		public string ToolTip
		{
			get { return defaultToolTip; }
			set { defaultToolTip = value ?? ""; }
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets the brush that fills the area outside the diagram's bounds, or null.
		/// </summary>
		public IxvoTran.Drawing.Brush ExteriorBrush
		{
			get { return exteriorBrush; }
			set { exteriorBrush = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the brush of the highlighted table row.
		/// </summary>
		public IxvoTran.Drawing.Brush RowHighlightBrush
		{
			get { return highlightBrush; }
			set { highlightBrush = value; Invalidate(); }
		}

		/// <summary>
		/// Gets the brush table rows are highlighted with.
		/// </summary>
		internal IxvoTran.Drawing.Brush HighlightBrush
		{
			get { return highlightBrush; }
		}

		/// <summary>
		/// Gets or sets whether the table row under the mouse is highlighted.
		/// </summary>
		public bool AutoHighlightRows
		{
			get { return showHighlight; }
			set { showHighlight = value; }
		}

		/// <summary>
		/// Gets or sets where the expand button of expandable nodes is drawn.
		/// </summary>
		public ExpandButtonPosition ExpandButtonPosition
		{
			get { return expandButtonPosition; }
			set { expandButtonPosition = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the mark drawn where a link branches off another one, or null.
		/// </summary>
		public BranchIndicator LinkBranchIndicator
		{
			get { return expandIndicator; }
			set { expandIndicator = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the color of branch marks.
		/// </summary>
		public Color BranchIndicatorColor
		{
			get { return expandIndicatorHoverColor; }
			set { expandIndicatorHoverColor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the size of branch marks.
		/// </summary>
		public float BranchIndicatorSize
		{
			get { return expandIndicatorSize; }
			set { expandIndicatorSize = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the mark drawn where links merge, or null.
		/// </summary>
		public BranchIndicator LinkMergeIndicator
		{
			get { return collapseIndicator; }
			set { collapseIndicator = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the color of merge marks.
		/// </summary>
		public Color MergeIndicatorColor
		{
			get { return collapseIndicatorHoverColor; }
			set { collapseIndicatorHoverColor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the size of merge marks.
		/// </summary>
		public float MergeIndicatorSize
		{
			get { return collapseIndicatorSize; }
			set { collapseIndicatorSize = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how close the ends of links must be to merge them.
		/// </summary>
		public float MergeThreshold
		{
			get { return mergeThreshold; }
			set { mergeThreshold = value; }
		}

		/// <summary>
		/// Gets or sets how shadows are drawn.
		/// </summary>
		public ShadowsStyle ShadowsStyle
		{
			get { return shadowsStyle; }
			set { shadowsStyle = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether node shadows are blurred by the EffectsProvider.
		/// </summary>
		public bool EnableShadowEffects
		{
			get { return enableShadowEffects; }
			set { enableShadowEffects = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether nodes are embossed by the EffectsProvider.
		/// </summary>
		public bool EnableEmbossEffects
		{
			get { return enableEmbossEffects; }
			set { enableEmbossEffects = value; Invalidate(); }
		}

		/// <summary>
		/// Gets the effect that blurs node shadows.
		/// </summary>
		internal Effects.SmoothShadowEffect SmoothShadowEffect
		{
			get { return smoothShadowEffect; }
		}

		/// <summary>
		/// Gets the effect that embosses nodes.
		/// </summary>
		internal Effects.EmbossEffect EmbossEffect
		{
			get { return embossEffect; }
		}

		/// <summary>
		/// Gets or sets the address of the background image, loaded into BackgroundImage.
		/// </summary>
		public string BackgroundImageUrl
		{
			get { return backgroundImageUrl; }
			set
			{
				backgroundImageUrl = value ?? "";
				if (backgroundImageUrl.Length > 0 && System.IO.File.Exists(backgroundImageUrl))
					BackgroundImage = Image.FromFile(backgroundImageUrl);
			}
		}

		/// <summary>
		/// Gets or sets whether anchor points are shown.
		/// </summary>
		public ShowAnchors ShowAnchors
		{
			get { return showAnchors; }
			set { showAnchors = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how the grid is drawn.
		/// </summary>
		public GridStyle GridStyle
		{
			get { return gridStyle; }
			set { gridStyle = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the horizontal offset of the grid from the diagram's left side; NaN
		/// starts it at the left side.
		/// </summary>
		public float GridOffsetX
		{
			get { return gridOriginX; }
			set { gridOriginX = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the vertical offset of the grid from the diagram's top; NaN starts it at
		/// the top.
		/// </summary>
		public float GridOffsetY
		{
			get { return gridOriginY; }
			set { gridOriginY = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the pen of the frame drawn around the diagram's bounds, or null.
		/// </summary>
		public IxvoTran.Drawing.Pen BoundsPen
		{
			get { return boundsPen; }
			set { boundsPen = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how round the corners of rounded rectangles are, relative to the default.
		/// </summary>
		public float RoundRectFactor
		{
			get { return roundRectFactor; }
			set { roundRectFactor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the default font of the items' text.
		/// </summary>
		public StringFormat TextFormat
		{
			get { return textFormat; }
			set { textFormat = value ?? new StringFormat(); }
		}

		/// <summary>
		/// Gets or sets the color of the text of new items.
		/// </summary>
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		/// <summary>
		/// Gets or sets whether shape text is laid out inside the shape's outline rather than its
		/// rectangle.
		/// </summary>
		public bool PolygonalTextLayout
		{
			get { return polygonalTextLayout; }
			set { polygonalTextLayout = value; }
		}

		/// <summary>
		/// Gets or sets whether text of new items interprets formatting tags.
		/// </summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; }
		}

		#endregion

		#region Defaults of new items

		/// <summary>
		/// Gets or sets the pen of new shape nodes, or null for their style's.
		/// </summary>
		public IxvoTran.Drawing.Pen ShapePen
		{
			get { return shapePen; }
			set { shapePen = value; }
		}

		/// <summary>
		/// Gets or sets the brush of new shape nodes, or null for their style's.
		/// </summary>
		public IxvoTran.Drawing.Brush ShapeBrush
		{
			get { return shapeBrush; }
			set { shapeBrush = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the shapes of new shape nodes, in degrees.
		/// </summary>
		public float ShapeOrientation
		{
			get { return shapeOrientation; }
			set { shapeOrientation = value; }
		}

		/// <summary>
		/// Gets or sets the text of new shape nodes.
		/// </summary>
		public string ShapeText
		{
			get { return defaultNodeText; }
			set { defaultNodeText = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets how new shape nodes are drawn through the DrawNode event.
		/// </summary>
		public CustomDraw ShapeCustomDraw
		{
			get { return shapeNodeCustomDraw; }
			set { shapeNodeCustomDraw = value; }
		}

		/// <summary>
		/// Gets or sets the handles of new shape nodes.
		/// </summary>
		public HandlesStyle ShapeHandlesStyle
		{
			get { return nodeHandlesStyle; }
			set { nodeHandlesStyle = value; }
		}

		/// <summary>
		/// Gets or sets the smallest size the user can resize a node to.
		/// </summary>
		public SizeF MinimumNodeSize
		{
			get { return minimumNodeSize; }
			set { minimumNodeSize = value; }
		}

		/// <summary>
		/// Gets or sets whether new nodes show an expand button.
		/// </summary>
		public bool NodesExpandable
		{
			get { return nodesExpandable; }
			set { nodesExpandable = value; }
		}

		/// <summary>
		/// Gets or sets the pen of new links, or null for their style's.
		/// </summary>
		public IxvoTran.Drawing.Pen LinkPen
		{
			get { return linkPen; }
			set { linkPen = value; }
		}

		/// <summary>
		/// Gets or sets the brush of new links' arrowheads, or null for their style's.
		/// </summary>
		public IxvoTran.Drawing.Brush LinkBrush
		{
			get { return linkBrush; }
			set { linkBrush = value; }
		}

		/// <summary>
		/// Gets or sets the shape of new links.
		/// </summary>
		public LinkShape LinkShape
		{
			get { return linkShape; }
			set { linkShape = value; }
		}

		/// <summary>
		/// Gets or sets the arrowhead drawn on the middle segments of new links.
		/// </summary>
		public Shape LinkIntermediateShape
		{
			get { return linkIntermediateShape; }
			set { linkIntermediateShape = value; }
		}

		/// <summary>
		/// Gets or sets the size of the intermediate arrowheads of new links.
		/// </summary>
		public float LinkIntermediateShapeSize
		{
			get { return linkIntermediateShapeSize; }
			set { linkIntermediateShapeSize = value; }
		}

		/// <summary>
		/// Gets or sets how the text of new links is placed.
		/// </summary>
		public LinkTextStyle LinkTextStyle
		{
			get { return linkTextStyle; }
			set { linkTextStyle = value; }
		}

		/// <summary>
		/// Gets or sets the text of new links.
		/// </summary>
		public string LinkText
		{
			get { return defaultLinkText; }
			set { defaultLinkText = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets how new links are drawn through the DrawLink event.
		/// </summary>
		public CustomDraw LinkCustomDraw
		{
			get { return linkCustomDraw; }
			set { linkCustomDraw = value; }
		}

		/// <summary>
		/// Gets or sets how the handles of the selected items other than the active one look
		/// (the web views' name for the adjustment handles style).
		/// </summary>
		public HandlesVisualStyle SelectedItemHandlesStyle
		{
			get { return adjustmentHandlesStyle; }
			set { adjustmentHandlesStyle = value ?? new HandlesVisualStyle(); adjustmentHandlesStyle.EnsureInitialized(); Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how the handles of the active item look.
		/// </summary>
		public HandlesVisualStyle ActiveItemHandlesStyle
		{
			get { return resizeHandlesStyle; }
			set { resizeHandlesStyle = value ?? new HandlesVisualStyle(); resizeHandlesStyle.EnsureInitialized(); Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how the handles of selected locked items look.
		/// </summary>
		public HandlesVisualStyle DisabledHandlesStyle
		{
			get
			{
				if (disabledHandlesStyle == null)
				{
					disabledHandlesStyle = new HandlesVisualStyle();
					disabledHandlesStyle.HandleBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(200, 200, 200));
					disabledHandlesStyle.EnsureInitialized();
				}
				return disabledHandlesStyle;
			}
			set { disabledHandlesStyle = value; Invalidate(); }
		}

		private HandlesVisualStyle disabledHandlesStyle;

		/// <summary>
		/// Gets or sets the handles of new links.
		/// </summary>
		public HandlesStyle LinkHandlesStyle
		{
			get { return linkHandlesStyleValue; }
			set { linkHandlesStyleValue = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the first segment of new cascading links.
		/// </summary>
		public Orientation LinkCascadeOrientation
		{
			get { return defaultOrientation; }
			set { defaultOrientation = value; }
		}

		/// <summary>
		/// Gets or sets the radius of the arcs drawn where links cross.
		/// </summary>
		public float CrossingRadius
		{
			get { return crossingRadius; }
			set { crossingRadius = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the radius of the rounded joints of links with RoundedLinks set.
		/// </summary>
		public float RoundedLinksRadius
		{
			get { return roundedLinksRadius; }
			set { roundedLinksRadius = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the pen of new tables, or null for their style's.
		/// </summary>
		public IxvoTran.Drawing.Pen TablePen
		{
			get { return tablePen; }
			set { tablePen = value; }
		}

		/// <summary>
		/// Gets or sets the brush of new tables, or null for their style's.
		/// </summary>
		public IxvoTran.Drawing.Brush TableBrush
		{
			get { return tableBrush; }
			set { tableBrush = value; }
		}

		/// <summary>
		/// Gets or sets the frame shape of new tables.
		/// </summary>
		public SimpleShape TableShape
		{
			get { return tableShape; }
			set { tableShape = value; }
		}

		/// <summary>
		/// Gets or sets the caption of new tables.
		/// </summary>
		public string TableCaption
		{
			get { return tableCaption; }
			set { tableCaption = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the number of rows of new tables.
		/// </summary>
		public int TableRowCount
		{
			get { return tableRowCount; }
			set { tableRowCount = value; }
		}

		/// <summary>
		/// Gets or sets the number of columns of new tables.
		/// </summary>
		public int TableColumnCount
		{
			get { return tableColumnCount; }
			set { tableColumnCount = value; }
		}

		/// <summary>
		/// Gets or sets the column width of new tables.
		/// </summary>
		public float TableColumnWidth
		{
			get { return tableColumnWidth; }
			set { tableColumnWidth = value; }
		}

		/// <summary>
		/// Gets or sets the row height of new tables.
		/// </summary>
		public float TableRowHeight
		{
			get { return tableRowHeight; }
			set { tableRowHeight = value; }
		}

		/// <summary>
		/// Gets or sets the caption height of new tables.
		/// </summary>
		public float TableCaptionHeight
		{
			get { return tableCaptionHeight; }
			set { tableCaptionHeight = value; }
		}

		/// <summary>
		/// Gets or sets whether links connect to new tables or their rows.
		/// </summary>
		public TableConnectionStyle TableConnectionStyle
		{
			get { return tableConnectionStyle; }
			set { tableConnectionStyle = value; }
		}

		/// <summary>
		/// Gets or sets how the cell frames of new tables are drawn.
		/// </summary>
		public CellFrameStyle CellFrameStyle
		{
			get { return cellFrameStyle; }
			set { cellFrameStyle = value; }
		}

		/// <summary>
		/// Gets or sets whether new tables scroll their rows.
		/// </summary>
		public bool TablesScrollable
		{
			get { return tablesScrollable; }
			set { tablesScrollable = value; }
		}

		/// <summary>
		/// Gets or sets how new tables are drawn through the DrawNode event.
		/// </summary>
		public CustomDraw TableCustomDraw
		{
			get { return tableCustomDraw; }
			set { tableCustomDraw = value; }
		}

		/// <summary>
		/// Gets or sets how the cells of new tables are drawn through the DrawCell event.
		/// </summary>
		public CustomDraw CellCustomDraw
		{
			get { return cellCustomDraw; }
			set { cellCustomDraw = value; }
		}

		/// <summary>
		/// Gets or sets the handles of new tables.
		/// </summary>
		public HandlesStyle TableHandlesStyle
		{
			get { return tableHandlesStyle; }
			set { tableHandlesStyle = value; }
		}

		/// <summary>
		/// Gets or sets the caption of new containers.
		/// </summary>
		public string ContainerCaption
		{
			get { return containerCaption; }
			set { containerCaption = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the caption height of new containers.
		/// </summary>
		public float ContainerCaptionHeight
		{
			get { return containerCaptionHeight; }
			set { containerCaptionHeight = value; }
		}

		/// <summary>
		/// Gets or sets the margin of new containers.
		/// </summary>
		public float ContainerMargin
		{
			get { return containerMargin; }
			set { containerMargin = value; }
		}

		/// <summary>
		/// Gets or sets the minimum size of new containers.
		/// </summary>
		public SizeF ContainerMinimumSize
		{
			get { return containerMinimumSize; }
			set { containerMinimumSize = value; }
		}

		/// <summary>
		/// Gets or sets whether new containers can be folded.
		/// </summary>
		public bool ContainersFoldable
		{
			get { return containersFoldable; }
			set { containersFoldable = value; }
		}

		/// <summary>
		/// Gets or sets the highlight pen of new containers.
		/// </summary>
		public IxvoTran.Drawing.Pen ContainerHighlightPen
		{
			get { return containerHighlightPen; }
			set { containerHighlightPen = value; }
		}

		/// <summary>
		/// Gets or sets the handles of new containers.
		/// </summary>
		public HandlesStyle ContainerHandlesStyle
		{
			get { return containerHandlesStyle; }
			set { containerHandlesStyle = value; }
		}

		/// <summary>
		/// Gets or sets the size of folded containers; an empty size keeps their width.
		/// </summary>
		public SizeF FoldedContainerSize
		{
			get { return foldedContainerSize; }
			set { foldedContainerSize = value; }
		}

		/// <summary>
		/// Gets or sets the shapes a free-form node the user draws can turn into.
		/// </summary>
		public Shape[] FreeFormTargets
		{
			get { return freeFormTargets; }
			set { freeFormTargets = value ?? new Shape[0]; }
		}

		/// <summary>
		/// Gets or sets how near the end of a drawn free-form outline must come to its start to
		/// close it, or null never to close it.
		/// </summary>
		public float? AutoCloseDistance
		{
			get { return autoCloseDistance; }
			set { autoCloseDistance = value; }
		}

		/// <summary>
		/// Gets or sets how near a free-form point must come to a node to snap to it.
		/// </summary>
		public float FreeFormAttractDistance
		{
			get { return freeFormAttractDistance; }
			set { freeFormAttractDistance = value; }
		}

		#endregion

		#region Interaction

		/// <summary>
		/// Gets or sets whether selection handles stay visible while an item is dragged.
		/// </summary>
		public bool ShowHandlesOnDrag
		{
			get { return showHandlesOnDrag; }
			set { showHandlesOnDrag = value; }
		}

		/// <summary>
		/// Gets or sets whether new items are selected after the user draws them.
		/// </summary>
		public bool SelectAfterCreate
		{
			get { return selectAfterCreate; }
			set { selectAfterCreate = value; }
		}

		/// <summary>
		/// Gets or sets whether the selection is drawn above other items.
		/// </summary>
		public bool SelectionOnTop
		{
			get { return selectionOnTop; }
			set { selectionOnTop = value; }
		}

		/// <summary>
		/// Gets or sets whether groups are kept in the z-order of their main items.
		/// </summary>
		public bool SortGroupsByZ
		{
			get { return sortGroupsByZ; }
			set { sortGroupsByZ = value; }
		}

		/// <summary>
		/// Gets or sets how far items may move outside the diagram's bounds.
		/// </summary>
		public RestrictToBounds RestrictItemsToBounds
		{
			get { return restrictItemsToBounds; }
			set { restrictItemsToBounds = value; }
		}

		/// <summary>
		/// Gets or sets whether nodes or links are hit first where they overlap.
		/// </summary>
		public HitTestPriority HitTestPriority
		{
			get { return hitTestPriority; }
			set { hitTestPriority = value; }
		}

		/// <summary>
		/// Gets or sets whether expanding a node follows its incoming links instead of its outgoing
		/// ones.
		/// </summary>
		public bool ExpandOnIncoming
		{
			get { return expandOnIncoming; }
			set { expandOnIncoming = value; }
		}

		/// <summary>
		/// Gets or sets whether expanding a node expands its whole subtree.
		/// </summary>
		public bool RecursiveExpand
		{
			get { return recursiveExpand; }
			set { recursiveExpand = value; }
		}

		/// <summary>
		/// Gets or sets what the expand button of a node does.
		/// </summary>
		public ExpandButtonAction ExpandButtonAction
		{
			get { return expandButtonAction; }
			set { expandButtonAction = value; }
		}

		/// <summary>
		/// Gets or sets whether two links may join the same pair of nodes.
		/// </summary>
		public bool AllowLinksRepeat
		{
			get { return allowLinksRepeat; }
			set { allowLinksRepeat = value; }
		}

		/// <summary>
		/// Gets or sets whether a link may start and end at the same node.
		/// </summary>
		public bool AllowSelfLoops
		{
			get { return allowSelfLoops; }
			set { allowSelfLoops = value; }
		}

		/// <summary>
		/// Gets or sets whether links may connect to nodes away from their anchor points.
		/// </summary>
		public bool AllowUnanchoredLinks
		{
			get { return allowUnanchoredLinks; }
			set { allowUnanchoredLinks = value; }
		}

		/// <summary>
		/// Gets or sets how link ends snap to anchor points.
		/// </summary>
		public SnapToAnchor SnapToAnchor
		{
			get { return snapToAnchor; }
			set { snapToAnchor = value; }
		}

		/// <summary>
		/// Gets or sets whether links snap to the nearest node when released near one.
		/// </summary>
		public bool AutoSnapLinks
		{
			get { return autoSnapLinks; }
			set { autoSnapLinks = value; }
		}

		/// <summary>
		/// Gets or sets how near a link end must come to a node to snap to it.
		/// </summary>
		public float AutoSnapDistance
		{
			get { return autoSnapDistance; }
			set { autoSnapDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether the ends of links can be dragged away from their nodes.
		/// </summary>
		public bool LinkEndsMovable
		{
			get { return linkEndsMovable; }
			set { linkEndsMovable = value; }
		}

		/// <summary>
		/// Gets or sets whether links keep their shape when their nodes move.
		/// </summary>
		public bool LinksRetainForm
		{
			get { return linksRetainForm; }
			set { linksRetainForm = value; }
		}

		/// <summary>
		/// Gets or sets whether link ends slide along their nodes' outlines to stay short.
		/// </summary>
		public bool DynamicLinks
		{
			get { return dynamicLinks; }
			set { dynamicLinks = value; }
		}

		/// <summary>
		/// Gets or sets whether several selected nodes are resized together.
		/// </summary>
		public bool AllowMultipleResize
		{
			get { return allowMultipleResize; }
			set { allowMultipleResize = value; }
		}

		/// <summary>
		/// Gets or sets whether dragged nodes align to the nodes near them.
		/// </summary>
		public bool AutoAlignNodes
		{
			get { return autoAlignNodes; }
			set { autoAlignNodes = value; }
		}

		/// <summary>
		/// Gets or sets how near a dragged node must come to another to align to it.
		/// </summary>
		public float AutoAlignDistance
		{
			get { return autoAlignDistance; }
			set { autoAlignDistance = value; }
		}

		/// <summary>
		/// Gets or sets the pen of the alignment guides.
		/// </summary>
		public IxvoTran.Drawing.Pen AlignmentGuidePen
		{
			get { return alignmentGuidePen; }
			set { alignmentGuidePen = value; }
		}

		/// <summary>
		/// Gets or sets whether automatic arrangement of links avoids segments of other links.
		/// </summary>
		public bool AutoArrangeAvoidSegments
		{
			get { return autoArrangeAvoidSegments; }
			set { autoArrangeAvoidSegments = value; }
		}

		/// <summary>
		/// Gets or sets whether automatic arrangement of links avoids containers.
		/// </summary>
		public bool AutoArrangeAvoidContainers
		{
			get { return autoArrangeAvoidContainers; }
			set { autoArrangeAvoidContainers = value; }
		}

		#endregion
	}
}
