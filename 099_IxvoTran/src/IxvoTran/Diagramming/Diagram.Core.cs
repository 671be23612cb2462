using System;
using IxvoTran.Diagramming.Components;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Diagram's partial files hold its fields and many methods but hardly any accessors; this
	// file adds the properties its callers read and write (the item model, the persistence code,
	// the WinForms view, Fluent/DiagramExtensions) over the fields Diagram.cs declares, and the
	// members the item model calls to repaint and to keep the drawing order. Written from those
	// callers; the rest of Diagram's surface is still to be written.
	public partial class Diagram
	{
		#region Items

		/// <summary>
		/// Gets the items of the diagram, in the order they were added.
		/// </summary>
		[Browsable(false)]
		public DiagramItemCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// Gets the nodes of the diagram.
		/// </summary>
		[Browsable(false)]
		public DiagramNodeCollection Nodes
		{
			get { return nodes; }
		}

		/// <summary>
		/// Gets the links of the diagram.
		/// </summary>
		[Browsable(false)]
		public DiagramLinkCollection Links
		{
			get { return links; }
		}

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		[Browsable(false)]
		public Selection Selection
		{
			get { return selection; }
		}

		/// <summary>
		/// Gets the object that creates items and adds them to the diagram.
		/// </summary>
		[Browsable(false)]
		public Factory Factory
		{
			get { return factory; }
		}

		/// <summary>
		/// Gets the groups of the diagram.
		/// </summary>
		[Browsable(false)]
		public GroupCollection Groups
		{
			get { return groups; }
		}

		/// <summary>
		/// Gets the undo history of the diagram.
		/// </summary>
		[Browsable(false)]
		public UndoManager UndoManager
		{
			get { return undoManager; }
		}

		/// <summary>
		/// Gets the layers of the diagram.
		/// </summary>
		[Browsable(false)]
		public ObservableCollection<Layer> Layers
		{
			get { return layers; }
		}

		/// <summary>
		/// Gets or sets the index of the layer new items go to, or -1.
		/// </summary>
		public int ActiveLayer
		{
			get { return activeLayer; }
			set { activeLayer = value; }
		}

		private DiagramItem activeItem;

		/// <summary>
		/// Gets or sets the item the user works with: the selected item whose handles are shown.
		/// </summary>
		[Browsable(false)]
		public DiagramItem ActiveItem
		{
			get { return activeItem; }
			set
			{
				if (activeItem == value)
					return;
				if (activeItem != null)
					activeItem.Repaint();
				activeItem = value;
				if (activeItem != null)
					activeItem.Repaint();
			}
		}

		/// <summary>
		/// Marks the drawing order (layer, z-index) as changed, so that it is sorted again before
		/// the next drawing.
		/// </summary>
		internal void InvalidateZOrder()
		{
			if (sortedItems != null)
			{
				var comparer = sortedItems.Comparer;
				var resorted = new System.Collections.Generic.SortedList<DiagramItem, DiagramItem>(comparer);
				foreach (DiagramItem item in sortedItems.Keys)
					resorted.Add(item, item);
				sortedItems = resorted;
			}
		}

		/// <summary>
		/// Gives an item that joins the diagram the next unique id.
		/// </summary>
		internal void AssignUniqueId(DiagramItem item)
		{
			item.uniqueId = ++itemIdCounter;
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets the unit of measure of the diagram's coordinates.
		/// </summary>
		public MeasureUnit MeasureUnit
		{
			get { return measureUnit; }
			set { measureUnit = value; Invalidate(); }
		}

		/// <summary>
		/// Converts the diagram's coordinates to the specified unit of measure and makes it the
		/// diagram's MeasureUnit. Ported from the WPF copy (025 Diagram.Rendering.cs), geometry only.
		/// </summary>
		public void ChangeUnit(MeasureUnit newUnit)
		{
			MeasureUnit oldUnit = MeasureUnit;
			if (oldUnit == newUnit)
				return;

			foreach (DiagramNode node in Nodes)
				node.SetBounds(oldUnit.Convert(node.Bounds, newUnit, null), false, false);

			foreach (DiagramLink link in Links)
			{
				PointCollection coll = link.ControlPoints;
				for (int i = 0; i < coll.Count; ++i)
					coll[i] = oldUnit.Convert(coll[i], newUnit, null);

				// The ends keep the converted end points (fixed ends) or their place on the
				// converted nodes.
				if (link.OriginConnection != null)
					link.OriginConnection.SaveEndRelative();
				if (link.DestinationConnection != null)
					link.DestinationConnection.SaveEndRelative();

				link.HeadShapeSize = (float)oldUnit.Convert(link.HeadShapeSize, newUnit);
				link.BaseShapeSize = (float)oldUnit.Convert(link.BaseShapeSize, newUnit);
				link.IntermediateShapeSize = (float)oldUnit.Convert(link.IntermediateShapeSize, newUnit);
				link.UpdateFromPoints(false);
			}

			Bounds = oldUnit.Convert(Bounds, newUnit, null);

			// Set last: the conversions above read the old unit.
			MeasureUnit = newUnit;
		}

		/// <summary>
		/// Gets or sets the default font of the items.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the rectangle of the diagram's document.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			set
			{
				bounds = value;
				Invalidate();
#if XAMARIN
				// DiagramView sizes its scroll bars to the document when it hears of it.
				OnPropertyChanged();
#endif
			}
		}

		/// <summary>
		/// Gets or sets the brush of the diagram's background.
		/// </summary>
		public IxvoTran.Drawing.Brush BackBrush
		{
			get { return backBrush; }
			set { backBrush = value; Invalidate(); }
		}

		/// <summary>
		/// Gets the brush the background is painted with: BackBrush, or the diagram style's brush.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveBackBrush
		{
			get { return backBrush ?? (diagramStyle != null ? diagramStyle.BackBrush ?? diagramStyle.Brush : null); }
		}

		/// <summary>
		/// Gets or sets the image drawn on the diagram's background.
		/// </summary>
		public Image BackgroundImage
		{
			get { return backgroundImage; }
			set { backgroundImage = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how the background image is placed.
		/// </summary>
		public IxvoTran.Drawing.ImageAlign BackgroundImageAlign
		{
			get { return backgroundImageAlign; }
			set { backgroundImageAlign = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the brush of the items' shadows.
		/// </summary>
		public IxvoTran.Drawing.Brush ShadowBrush
		{
			get { return shadowBrush; }
			set { shadowBrush = value; Invalidate(); }
		}

		private float shadowOffsetX = 1;
		private float shadowOffsetY = 1;

		/// <summary>
		/// Gets or sets the horizontal offset of the shadows of new items.
		/// </summary>
		public float ShadowOffsetX
		{
			get { return shadowOffsetX; }
			set { shadowOffsetX = value; }
		}

		/// <summary>
		/// Gets or sets the vertical offset of the shadows of new items.
		/// </summary>
		public float ShadowOffsetY
		{
			get { return shadowOffsetY; }
			set { shadowOffsetY = value; }
		}

		/// <summary>
		/// Gets or sets the theme the items take the settings they don't set from.
		/// </summary>
		public Theme Theme
		{
			get { return theme; }
			set { theme = value; Invalidate(); }
		}

		/// <summary>
		/// Gets the style of the diagram's shape nodes: the one its theme holds for ShapeNode,
		/// registered there (in a new theme when the diagram has none) when first asked for.
		/// </summary>
		public ShapeNodeStyle ShapeNodeStyle
		{
			get
			{
				if (theme == null)
					theme = new Theme();
				ShapeNodeStyle style = theme.GetStyle(typeof(ShapeNode)) as ShapeNodeStyle;
				if (style == null)
				{
					style = new ShapeNodeStyle();
					theme.RegisterStyle(typeof(ShapeNode), style);
				}
				return style;
			}
		}

		/// <summary>
		/// Gets or sets the shape of new shape nodes.
		/// </summary>
		public Shape DefaultShape
		{
			get { return defaultShape; }
			set { defaultShape = value; }
		}

		/// <summary>
		/// Gets or sets the options the diagram is drawn with.
		/// </summary>
		[Browsable(false)]
		public RenderOptions RenderOptions
		{
			get { return renderOptions; }
			set { renderOptions = value; }
		}

		/// <summary>
		/// Gets or sets the visual effects applied to the nodes.
		/// </summary>
		[Browsable(false)]
		public ObservableCollection<NodeEffect> NodeEffects
		{
			get { return nodeEffects; }
		}

		/// <summary>
		/// Gets or sets any object the application keeps with the diagram.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		#endregion

		#region Grid

		public bool AlignToGrid
		{
			get { return alignToGrid; }
			set { alignToGrid = value; }
		}

		public bool ShowGrid
		{
			get { return showGrid; }
			set { showGrid = value; Invalidate(); }
		}

		public Color GridColor
		{
			get { return gridColor; }
			set { gridColor = value; Invalidate(); }
		}

		public float GridSizeX
		{
			get { return gridSizeX; }
			set { gridSizeX = value; Invalidate(); }
		}

		public float GridSizeY
		{
			get { return gridSizeY; }
			set { gridSizeY = value; Invalidate(); }
		}

		#endregion

		#region Links

		public LinkCrossings LinkCrossings
		{
			get { return linkCrossings; }
			set { linkCrossings = value; Invalidate(); }
		}

		public bool RoundedLinks
		{
			get { return roundedLinks; }
			set { roundedLinks = value; Invalidate(); }
		}

		public bool AllowSplitLinks
		{
			get { return allowSplitLinks; }
			set { allowSplitLinks = value; }
		}

		public bool AllowUnconnectedLinks
		{
			get { return allowUnconnectedLinks; }
			set { allowUnconnectedLinks = value; }
		}

		public Shape LinkHeadShape
		{
			get { return linkHeadShape; }
			set { linkHeadShape = value; }
		}

		public float LinkHeadShapeSize
		{
			get { return linkHeadShapeSize; }
			set { linkHeadShapeSize = value; }
		}

		public Shape LinkBaseShape
		{
			get { return linkBaseShape; }
			set { linkBaseShape = value; }
		}

		public float LinkBaseShapeSize
		{
			get { return linkBaseShapeSize; }
			set { linkBaseShapeSize = value; }
		}

		public int LinkSegments
		{
			get { return linkSegments; }
			set { linkSegments = value; }
		}

		/// <summary>
		/// Gets or sets whether links are routed around nodes when they are created or their
		/// nodes move.
		/// </summary>
		public bool RouteLinks
		{
			get { return routeLinks; }
			set { routeLinks = value; }
		}

		public RoutingOptions RoutingOptions
		{
			get { return routingOptions; }
			set { routingOptions = value; }
		}

		/// <summary>
		/// Gets or sets the object that routes links around obstacles.
		/// </summary>
		[Browsable(false)]
		public ILinkRouter LinkRouter
		{
			get { return linkRouter; }
			set
			{
				linkRouter = value;
				if (linkRouter != null)
					linkRouter.Diagram = this;
			}
		}

		private float linkHitDistance = 2;

		/// <summary>
		/// Gets or sets how far from a link a point still hits it.
		/// </summary>
		public float LinkHitDistance
		{
			get { return linkHitDistance; }
			set { linkHitDistance = value; }
		}

		#endregion

		#region Interaction

		public AutoResize AutoResize
		{
			get { return autoResize; }
			set { autoResize = value; }
		}

		public bool ShowDisabledHandles
		{
			get { return showDisabledHandles; }
			set { showDisabledHandles = value; Invalidate(); }
		}

		public bool EnableLanes
		{
			get { return enableLanes; }
			set { enableLanes = value; Invalidate(); }
		}

		private float adjustmentHandlesSize = 2;

		/// <summary>
		/// Gets or sets the size of the selection handles.
		/// </summary>
		public float AdjustmentHandlesSize
		{
			get { return adjustmentHandlesSize; }
			set { adjustmentHandlesSize = value; Invalidate(); }
		}

		#endregion

		#region Repainting

		/// <summary>
		/// Asks the views to redraw the whole diagram.
		/// </summary>
		public void Invalidate()
		{
			Invalidate(RectangleF.Empty);
		}

		/// <summary>
		/// Asks the views to redraw a part of the diagram; an empty rectangle redraws all of it.
		/// </summary>
		public void Invalidate(object view, RectangleF rect)
		{
			Invalidate(rect);
		}

		/// <summary>
		/// Asks the views to redraw a part of the diagram; an empty rectangle redraws all of it.
		/// </summary>
		public void Invalidate(RectangleF rect)
		{
			var handler = repaintHandler;
			if (handler != null)
				handler(this, new RepaintEventArgs(rect));
		}

		#endregion
	}
}
