extern alias common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Diagramming.Wpf.Visitors;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// DiagramItem stands in no WPF copy (the GDI+ one was written into 099 from 139 and 025);
	// written from its WPF callers: the diagram (adding, z-order, layers, removal), the presenters
	// that draw it (ItemPresenter, ContainerPresenter, DiagramPresenter), the persistence contexts,
	// the visitors and the fluent extensions, which name its public properties. Its subclasses
	// (DiagramNode, DiagramLink) hold the geometry.
	/// <summary>
	/// The base class of the diagram items: nodes and links.
	/// </summary>
	public abstract class DiagramItem : TextPresenter, common::IxvoTran.Animations.IAnimationItem
	{
		#region Dependency properties

		/// <summary>Identifies the Brush dependency property.</summary>
		public static readonly DependencyProperty BrushProperty = DependencyProperty.Register(
			"Brush", typeof(Brush), typeof(DiagramItem),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the Stroke dependency property.</summary>
		public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
			"Stroke", typeof(Brush), typeof(DiagramItem),
			new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeThickness dependency property.</summary>
		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
			"StrokeThickness", typeof(double), typeof(DiagramItem),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeDashStyle dependency property.</summary>
		public static readonly DependencyProperty StrokeDashStyleProperty = DependencyProperty.Register(
			"StrokeDashStyle", typeof(DashStyle), typeof(DiagramItem),
			new FrameworkPropertyMetadata(DashStyles.Solid, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeDashCap dependency property.</summary>
		public static readonly DependencyProperty StrokeDashCapProperty = DependencyProperty.Register(
			"StrokeDashCap", typeof(PenLineCap), typeof(DiagramItem),
			new FrameworkPropertyMetadata(PenLineCap.Flat, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeStartLineCap dependency property.</summary>
		public static readonly DependencyProperty StrokeStartLineCapProperty = DependencyProperty.Register(
			"StrokeStartLineCap", typeof(PenLineCap), typeof(DiagramItem),
			new FrameworkPropertyMetadata(PenLineCap.Flat, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeEndLineCap dependency property.</summary>
		public static readonly DependencyProperty StrokeEndLineCapProperty = DependencyProperty.Register(
			"StrokeEndLineCap", typeof(PenLineCap), typeof(DiagramItem),
			new FrameworkPropertyMetadata(PenLineCap.Flat, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeLineJoin dependency property.</summary>
		public static readonly DependencyProperty StrokeLineJoinProperty = DependencyProperty.Register(
			"StrokeLineJoin", typeof(PenLineJoin), typeof(DiagramItem),
			new FrameworkPropertyMetadata(PenLineJoin.Miter, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the StrokeMiterLimit dependency property.</summary>
		public static readonly DependencyProperty StrokeMiterLimitProperty = DependencyProperty.Register(
			"StrokeMiterLimit", typeof(double), typeof(DiagramItem),
			new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));

		/// <summary>Identifies the Transform dependency property: the transform the presenters
		/// apply when they draw the item.</summary>
		public static readonly DependencyProperty TransformProperty = DependencyProperty.Register(
			"Transform", typeof(Transform), typeof(DiagramItem),
			new FrameworkPropertyMetadata(null, OnTransformChanged));

		static DiagramItem()
		{
			// Text and TextPadding are TextPresenter's (item labels and lane headers have them
			// too); on an item they are appearance properties.
			TextProperty.OverrideMetadata(typeof(DiagramItem),
				new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));
			TextPaddingProperty.OverrideMetadata(typeof(DiagramItem),
				new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender, OnAppearanceChanged));
		}

		private static void OnAppearanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramItem item = (DiagramItem)d;
			item.OnPropertyChanged(e);
			item.Repaint(false);
			item.SetDiagramDirty();
		}

		private static void OnTransformChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DiagramItem)d).RaiseTransformUpdated();
		}

		/// <summary>
		/// Called when one of the item's appearance properties changes.
		/// </summary>
		protected virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the DiagramItem class.
		/// </summary>
		protected DiagramItem()
			: base(true)
		{
			zIndex = -1;
			layerIndex = -1;
			visualZIndex = -1;
			visible = true;
			printable = true;
			weight = 1;
			instanceId = ++instanceCounter;
			runtimeIndex = instanceId;
		}

		/// <summary>
		/// Initializes a new instance of the DiagramItem class that takes the default property
		/// values of the specified diagram.
		/// </summary>
		protected DiagramItem(Diagram parent)
			: this()
		{
			this.parent = parent;
		}

		/// <summary>
		/// Initializes a new instance of the DiagramItem class that copies the appearance of the
		/// specified item.
		/// </summary>
		protected DiagramItem(DiagramItem prototype)
			: this()
		{
			parent = prototype.parent;
			foreach (DependencyProperty property in CopiedProperties)
			{
				object value = prototype.ReadLocalValue(property);
				if (value != DependencyProperty.UnsetValue)
					SetValue(property, value);
			}
			locked = prototype.locked;
			visible = prototype.visible;
			printable = prototype.printable;
			ignoreLayout = prototype.ignoreLayout;
			weight = prototype.weight;
			layerIndex = prototype.layerIndex;
			id = prototype.id;
			hyperLink = prototype.hyperLink;
			Tag = prototype.Tag;
			ToolTip = prototype.ToolTip;
		}

		private static readonly DependencyProperty[] CopiedProperties =
		{
			TextProperty, BrushProperty, StrokeProperty, StrokeThicknessProperty, StrokeDashStyleProperty,
			StrokeDashCapProperty, StrokeStartLineCapProperty, StrokeEndLineCapProperty, StrokeLineJoinProperty,
			StrokeMiterLimitProperty, TextPaddingProperty, TextBrushProperty, TextAlignmentProperty,
			TextVerticalAlignmentProperty, TextWrappingProperty, TextTrimmingProperty, TextDecorationsProperty,
			FontFamilyProperty, FontSizeProperty, FontStyleProperty, FontWeightProperty, FontStretchProperty
		};

		#endregion

		#region Diagram membership

		/// <summary>
		/// Gets the diagram the item belongs to.
		/// </summary>
		public new Diagram Parent
		{
			get { return parent; }
		}

		internal void SetParent(Diagram diagram)
		{
			parent = diagram;
		}

		internal virtual void SetDiagram(Diagram diagram)
		{
			parent = diagram;
		}

		/// <summary>
		/// Makes the item part of the diagram's visual tree.
		/// </summary>
		internal void AddToDiagram(Diagram diagram)
		{
			AddToDiagram(diagram, true);
		}

		/// <summary>
		/// Makes the item part of the diagram; a hidden item with removeHidden set is kept out of
		/// the visual tree until it is shown.
		/// </summary>
		internal virtual void AddToDiagram(Diagram diagram, bool removeHidden)
		{
			parent = diagram;
			hiddenOutOfTree = removeHidden && Visibility != Visibility.Visible;
		}

		/// <summary>
		/// Makes sure the item's presenters have the adorner its handles are drawn on; the
		/// presenters create it with the item, so nothing is left to do.
		/// </summary>
		internal void EnsureAdorner()
		{
		}

		/// <summary>
		/// Arranges an element the diagram's layers host at its desired size: an item at its
		/// bounds, other elements at their position.
		/// </summary>
		internal static void ArrangeItem(UIElement element)
		{
			DiagramItem item = element as DiagramItem;
			if (item != null)
			{
				Rect bounds = item.GetBounds();
				element.Arrange(bounds.IsEmpty ? new Rect(element.DesiredSize) : bounds);
				return;
			}
			element.Arrange(new Rect(element.DesiredSize));
		}

		/// <summary>
		/// Adds the item's visual to the diagram.
		/// </summary>
		internal void AddItemVisual(Diagram diagram, bool removeHidden)
		{
			AddToDiagram(diagram, removeHidden);
		}

		/// <summary>
		/// Marks the item as part of its diagram.
		/// </summary>
		internal void SetInDiagram(bool value)
		{
			SetIsAdded(value);
		}

		internal void SetIsAdded(bool value)
		{
			isAdded = value;
		}

		/// <summary>
		/// Gets whether the item has been added to a diagram.
		/// </summary>
		internal bool IsAdded
		{
			get { return isAdded; }
		}

		/// <summary>
		/// Called when the item has been added to the diagram.
		/// </summary>
		protected internal virtual void OnAdd()
		{
		}

		/// <summary>
		/// Called when the item has been removed from the diagram.
		/// </summary>
		protected internal virtual void OnRemove()
		{
			isAdded = false;
		}

		/// <summary>
		/// Releases the resources the item holds for undo.
		/// </summary>
		internal virtual void FreeResources()
		{
			properties = null;
		}

		/// <summary>
		/// Gets the measure unit of the item's diagram, or WPF points without one.
		/// </summary>
		public GraphicsUnit MeasureUnit
		{
			get { return parent != null ? parent.MeasureUnit : GraphicsUnit.WpfPoint; }
		}

		/// <summary>
		/// Marks the item's diagram as modified.
		/// </summary>
		protected override void SetDiagramDirty()
		{
			if (parent != null)
				parent.SetDirty();
		}

		/// <summary>
		/// A node in a container takes the text attributes it doesn't set from the container;
		/// any other item inherits the diagram's font through the logical tree.
		/// </summary>
		internal override ITextAttributes ParentTextAttributes
		{
			get { return ContainerNode.GetContainer(this as DiagramNode); }
		}

		#endregion

		#region Identity and ordering

		/// <summary>Gets or sets an application-defined identifier of the item.</summary>
		public object Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>Gets the number that identifies the item in saved files.</summary>
		internal int InstanceId
		{
			get { return instanceId; }
			set { instanceId = value; }
		}

		/// <summary>Gets the number that orders items created during the session.</summary>
		internal int RuntimeIndex
		{
			get { return runtimeIndex; }
			set { runtimeIndex = value; }
		}

		/// <summary>Gives the item the runtime index of another (the exporters' stand-in items).</summary>
		internal void SetRuntimeIndex(int index)
		{
			runtimeIndex = index;
		}

		/// <summary>Gets or sets the position of the item in the diagram's item list.</summary>
		internal int ItemIndex { get; set; }

		/// <summary>
		/// Gets or sets the Z index of the item; -1 until the diagram assigns one.
		/// </summary>
		public int ZIndex
		{
			get { return zIndex; }
			set
			{
				if (zIndex == value)
					return;
				zIndex = value;
				if (parent != null)
					parent.InvalidateZOrder();
			}
		}

		/// <summary>
		/// Puts the item above the other items of its diagram.
		/// </summary>
		public void ZTop()
		{
			if (parent == null)
				return;
			int top = -1;
			foreach (DiagramItem item in parent.Items)
			{
				if (item != this)
					top = Math.Max(top, item.ZIndex);
			}
			ZIndex = top + 1;
		}

		/// <summary>
		/// Puts the item below the other items of its diagram: they move one place up.
		/// </summary>
		public void ZBottom()
		{
			if (parent == null)
				return;
			foreach (DiagramItem item in parent.Items)
			{
				if (item != this)
					item.zIndex++;
			}
			zIndex = -1;
			ZIndex = 0;
		}

		/// <summary>
		/// Gets or sets the index of the layer the item belongs to; -1 for the default layer.
		/// </summary>
		public int LayerIndex
		{
			get { return layerIndex; }
			set
			{
				if (layerIndex == value)
					return;
				layerIndex = value;
				if (parent != null)
					parent.InvalidateZOrder();
			}
		}

		internal void SetLayerAndZOrder(int layer, int zOrder)
		{
			layerIndex = layer;
			zIndex = zOrder;
		}

		/// <summary>Gets or sets the Z index of the item's visual.</summary>
		internal int VisualZIndex
		{
			get { return visualZIndex; }
			set { visualZIndex = value; }
		}

		/// <summary>Gets or sets the pass of the Z-order assignment that has reached the item.</summary>
		internal ZIndexPass ZIndexPass { get; set; }

		/// <summary>
		/// Gets whether the item is drawn by the diagram itself, rather than by a container.
		/// </summary>
		internal virtual bool TopLevel
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether the item belongs to the diagram, whose presenters draw it (items that
		/// only stand for another item, such as labels being edited, answer false).
		/// </summary>
		internal virtual bool IsOwned
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether the item is drawn on its own even inside a container.
		/// </summary>
		internal virtual bool Standalone
		{
			get { return false; }
		}

		#endregion

		#region Public properties

		/// <summary>Returns the text of the item.</summary>
		internal virtual string GetText()
		{
			return Text;
		}

		/// <summary>Gets or sets the brush that fills the item.</summary>
		public Brush Brush
		{
			get { return (Brush)GetValue(BrushProperty); }
			set { SetValue(BrushProperty, value); }
		}

		/// <summary>Gets or sets the brush that draws the item's outline.</summary>
		public Brush Stroke
		{
			get { return (Brush)GetValue(StrokeProperty); }
			set { SetValue(StrokeProperty, value); }
		}

		/// <summary>Gets or sets the width of the item's outline; 0 draws it one pixel wide.</summary>
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>Gets or sets the dash style of the outline.</summary>
		public DashStyle StrokeDashStyle
		{
			get { return (DashStyle)GetValue(StrokeDashStyleProperty); }
			set { SetValue(StrokeDashStyleProperty, value); }
		}

		/// <summary>Gets or sets the cap of the outline's dashes.</summary>
		public PenLineCap StrokeDashCap
		{
			get { return (PenLineCap)GetValue(StrokeDashCapProperty); }
			set { SetValue(StrokeDashCapProperty, value); }
		}

		/// <summary>Gets or sets the cap at the start of the outline.</summary>
		public PenLineCap StrokeStartLineCap
		{
			get { return (PenLineCap)GetValue(StrokeStartLineCapProperty); }
			set { SetValue(StrokeStartLineCapProperty, value); }
		}

		/// <summary>Gets or sets the cap at the end of the outline.</summary>
		public PenLineCap StrokeEndLineCap
		{
			get { return (PenLineCap)GetValue(StrokeEndLineCapProperty); }
			set { SetValue(StrokeEndLineCapProperty, value); }
		}

		/// <summary>Gets or sets how the outline's segments join.</summary>
		public PenLineJoin StrokeLineJoin
		{
			get { return (PenLineJoin)GetValue(StrokeLineJoinProperty); }
			set { SetValue(StrokeLineJoinProperty, value); }
		}

		/// <summary>Gets or sets the miter limit of the outline.</summary>
		public double StrokeMiterLimit
		{
			get { return (double)GetValue(StrokeMiterLimitProperty); }
			set { SetValue(StrokeMiterLimitProperty, value); }
		}

		/// <summary>Gets or sets the transform applied when the item is drawn.</summary>
		public Transform Transform
		{
			get { return (Transform)GetValue(TransformProperty); }
			set { SetValue(TransformProperty, value); }
		}

		/// <summary>
		/// Gets or sets the outline pen, built from the Stroke properties.
		/// </summary>
		public Pen Pen
		{
			get { return CreatePen(); }
			set
			{
				if (value == null)
					return;
				Stroke = value.Brush;
				StrokeThickness = value.Thickness;
				StrokeDashStyle = value.DashStyle ?? DashStyles.Solid;
				StrokeDashCap = value.DashCap;
				StrokeStartLineCap = value.StartLineCap;
				StrokeEndLineCap = value.EndLineCap;
				StrokeLineJoin = value.LineJoin;
				StrokeMiterLimit = value.MiterLimit;
			}
		}

		/// <summary>
		/// Creates a pen from the Stroke properties; a zero thickness gives one pixel.
		/// </summary>
		internal Pen CreatePen()
		{
			double thickness = StrokeThickness;
			if (thickness <= 0)
				thickness = Constants.GetPixel(MeasureUnit);

			Pen pen = new Pen(Stroke, thickness);
			pen.DashStyle = StrokeDashStyle;
			pen.DashCap = StrokeDashCap;
			pen.StartLineCap = StrokeStartLineCap;
			pen.EndLineCap = StrokeEndLineCap;
			pen.LineJoin = StrokeLineJoin;
			pen.MiterLimit = StrokeMiterLimit;
			return pen;
		}

		/// <summary>
		/// Gets or sets the font of the item's text.
		/// </summary>
		public Font Font
		{
			get
			{
				Font font = new Font(FontFamily.Source, FontSize);
				font.Style = FontStyle;
				font.Weight = FontWeight;
				if (TextDecorations != null)
					foreach (TextDecoration decoration in TextDecorations)
						font.Decorations.Add(decoration);
				return font;
			}
			set
			{
				if (value != null)
					UpdateTextAttributes(this, value);
			}
		}

		/// <summary>Gets or sets a hyperlink associated with the item.</summary>
		public string HyperLink
		{
			get { return hyperLink; }
			set { hyperLink = value; }
		}

		/// <summary>Gets or sets whether the user can modify the item.</summary>
		public bool Locked
		{
			get { return locked; }
			set { locked = value; }
		}

		/// <summary>Gets or sets whether the item is selected.</summary>
		public bool Selected
		{
			get { return selected; }
			set
			{
				if (selected == value)
					return;
				if (parent == null)
				{
					selected = value;
					return;
				}
				if (value)
					parent.Selection.AddItem(this);
				else
					parent.Selection.RemoveItem(this);
			}
		}

		/// <summary>
		/// Sets the selection flag; called by the selection when it adds or removes the item.
		/// </summary>
		internal virtual void SetSelected(bool value)
		{
			selected = value;
			RaiseAdornerInvalidated();
		}

		/// <summary>Gets or sets whether the item is shown.</summary>
		public virtual bool Visible
		{
			get { return visible; }
			set { setVisible(value); }
		}

		internal virtual void setVisible(bool value)
		{
			if (visible == value)
				return;
			visible = value;
			Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			if (parent != null)
				parent.RaiseItemVisibilityChanged(this);
			Repaint(true);
		}

		/// <summary>Gets or sets whether the item is printed.</summary>
		public bool Printable
		{
			get { return printable; }
			set { printable = value; }
		}

		/// <summary>Gets or sets whether layouts leave the item where it is.</summary>
		public bool IgnoreLayout
		{
			get { return ignoreLayout; }
			set { ignoreLayout = value; }
		}

		/// <summary>Gets or sets the weight of the item for the layouts.</summary>
		public double Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		/// <summary>
		/// Gets the table of values the layouts read for the item (keyed by the layout traits
		/// enumerations, e.g. HierarchicalLayoutTraits.Level).
		/// </summary>
		public System.Collections.Hashtable LayoutTraits
		{
			get
			{
				if (layoutTraits == null)
					layoutTraits = new System.Collections.Hashtable();
				return layoutTraits;
			}
		}

		/// <summary>
		/// Returns the runtime value stored for the item under the specified key, or null.
		/// </summary>
		internal object GetData(RuntimeDataKey key)
		{
			object value;
			if (runtimeData == null || !runtimeData.TryGetValue(key, out value))
				return null;
			return value;
		}

		/// <summary>
		/// Stores a runtime value for the item (the layout graphs keep their per-item data here).
		/// </summary>
		internal void SetData(RuntimeDataKey key, object value)
		{
			if (runtimeData == null)
				runtimeData = new Dictionary<RuntimeDataKey, object>();
			runtimeData[key] = value;
		}

		// Layout animations pass the item to each Animation with their own update callback.
		void common::IxvoTran.Animations.IAnimationItem.UpdateAnimation(
			common::IxvoTran.Animations.Animation animation, double animationDelta)
		{
		}

		/// <summary>
		/// Gets or sets the visual element the item shows; items that draw themselves have none.
		/// </summary>
		public virtual UIElement UIElement
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Gets the group whose main item this item is.
		/// </summary>
		public Group SubordinateGroup
		{
			get { return subordinateGroup; }
			internal set { subordinateGroup = value; }
		}

		/// <summary>
		/// Gets the group this item is attached to.
		/// </summary>
		public Group MasterGroup
		{
			get { return masterGroup; }
			internal set { masterGroup = value; }
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns the bounding rectangle of the item, in diagram coordinates.
		/// </summary>
		public abstract Rect GetBounds();

		/// <summary>
		/// Returns the bounding rectangle of the item after rotation.
		/// </summary>
		public virtual Rect GetRotatedBounds()
		{
			return GetBounds();
		}

		/// <summary>
		/// Returns the rotation angle of the item in degrees.
		/// </summary>
		public virtual double GetRotationAngle()
		{
			return 0;
		}

		/// <summary>
		/// Gets the top-left corner of the item's bounds.
		/// </summary>
		internal Point Origin
		{
			get { return GetBounds().TopLeft; }
		}

		/// <summary>
		/// Gets the size of the item's bounds.
		/// </summary>
		internal Size Size
		{
			get { return GetBounds().Size; }
		}

		internal double GetX()
		{
			return GetBounds().X;
		}

		internal double GetY()
		{
			return GetBounds().Y;
		}

		/// <summary>
		/// Returns whether the point lies over the item.
		/// </summary>
		public abstract bool ContainsPoint(Point point);

		/// <summary>
		/// Converts a point from diagram coordinates to the item's local coordinates (relative to
		/// its bounds, before rotation).
		/// </summary>
		public virtual Point TransformDiagramToItem(Point point)
		{
			Rect bounds = GetBounds();
			return new Point(point.X - bounds.X, point.Y - bounds.Y);
		}

		/// <summary>
		/// Converts a point from the item's local coordinates to diagram coordinates.
		/// </summary>
		public virtual Point TransformItemToDiagram(Point point)
		{
			Rect bounds = GetBounds();
			return new Point(point.X + bounds.X, point.Y + bounds.Y);
		}

		/// <summary>
		/// Returns the rectangle that must be redrawn when the item changes, optionally with the
		/// items connected to it.
		/// </summary>
		public virtual Rect GetRepaintRect(bool includeConnected)
		{
			Rect rect = GetRotatedBounds();
			double inflate = Constants.GetInflation(MeasureUnit) + Math.Max(StrokeThickness, 0);
			rect.Inflate(inflate, inflate);
			return rect;
		}

		/// <summary>
		/// Returns the adjustment handle of the item at the specified point, or null.
		/// </summary>
		public virtual AdjustmentHandle HitTestHandle(Point point, double distance)
		{
			return null;
		}

		#endregion

		#region Drawing

		/// <summary>Raised when the item must be redrawn.</summary>
		internal event EventHandler VisualInvalidated;

		/// <summary>Raised when the item's selection handles must be redrawn.</summary>
		internal event EventHandler AdornerInvalidated;

		/// <summary>Raised when the item moves or is resized.</summary>
		internal event EventHandler TransformUpdated;

		/// <summary>Raised when the item's template changes and its renderer must be replaced.</summary>
		internal event EventHandler TemplateInvalidated;

		internal void RaiseVisualInvalidated()
		{
			VisualInvalidated?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseAdornerInvalidated()
		{
			AdornerInvalidated?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseTransformUpdated()
		{
			TransformUpdated?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseTemplateInvalidated()
		{
			TemplateInvalidated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Redraws the item, and optionally the items connected to it.
		/// </summary>
		public virtual void Repaint(bool includeConnected)
		{
			RaiseVisualInvalidated();
			RaiseAdornerInvalidated();
		}

		/// <summary>
		/// Redraws the item.
		/// </summary>
		public void Repaint()
		{
			Repaint(false);
		}

		/// <summary>
		/// Creates the element that draws the item in its presenter; null lets the presenter call
		/// Draw itself.
		/// </summary>
		internal virtual FrameworkElement CreateRenderer(bool providePlaceholder, bool catchExceptions)
		{
			return null;
		}

		/// <summary>
		/// Draws the item, in its local coordinates.
		/// </summary>
		public virtual void Draw(DrawingContext graphics, RenderOptions options)
		{
			DrawLocal(graphics, options);
		}

		/// <summary>
		/// Draws the item's content in its local coordinates.
		/// </summary>
		public virtual void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
		}

		/// <summary>
		/// Draws the item's selection handles.
		/// </summary>
		public virtual void DrawHandles(DrawingContext graphics, HandlesVisualStyle style)
		{
		}

		/// <summary>
		/// Gets the manipulators (expanders, scrollers, resizers) the item shows.
		/// </summary>
		public IList<Manipulator> Manipulators
		{
			get { return manipulators; }
		}

		internal void AddManipulator(Manipulator manipulator)
		{
			manipulators.Add(manipulator);
		}

		internal void RemoveManipulator(Manipulator manipulator)
		{
			manipulators.Remove(manipulator);
		}

		/// <summary>
		/// Returns the manipulator at the specified point, in diagram coordinates, or null.
		/// </summary>
		internal Manipulator HitTestManipulators(Point point)
		{
			DiagramNode node = this as DiagramNode;
			for (int i = manipulators.Count - 1; i >= 0; i--)
			{
				Manipulator manipulator = manipulators[i];
				if (!manipulator.IsEnabled)
					continue;
				Point local = manipulator.DrawsInLocalCoordinates() && node != null ?
					node.TransformDiagramToItem(point) : point;
				if (manipulator.HitTest(local))
					return manipulator;
			}
			return null;
		}

		/// <summary>
		/// Draws the manipulators; those clipped by the item's bounds are skipped unless
		/// clipped is false.
		/// </summary>
		internal void DrawManipulators(DrawingContext graphics, bool clipped)
		{
			foreach (Manipulator manipulator in manipulators)
			{
				if (clipped && !manipulator.SupportClipping())
					continue;
				manipulator.Draw(graphics);
			}
		}

		#endregion

		#region Interaction

		/// <summary>Called when the user starts drawing the item.</summary>
		protected internal virtual void StartCreate(Point org)
		{
		}

		/// <summary>Called while the user draws the item.</summary>
		protected internal virtual void UpdateCreate(Point current)
		{
		}

		/// <summary>Called when the user has drawn the item.</summary>
		protected internal virtual void CompleteCreate(Point end)
		{
		}

		/// <summary>Called when drawing the item is cancelled.</summary>
		protected internal virtual void CancelCreate()
		{
		}

		/// <summary>Returns whether the item can be created as drawn so far.</summary>
		protected internal virtual bool AllowCreate(Point current, InteractionState ist)
		{
			return true;
		}

		/// <summary>Called when the user starts modifying the item through a handle.</summary>
		protected internal virtual void StartModify(Point org, AdjustmentHandle handle, InteractionState ist)
		{
			modifying = true;
			if (parent != null && parent.UndoManager.UndoEnabled)
				ist.SaveItemState(this);
		}

		/// <summary>Called while the user modifies the item.</summary>
		protected internal virtual void UpdateModify(Point current, InteractionState ist)
		{
		}

		/// <summary>Called when the user has modified the item.</summary>
		protected internal virtual void CompleteModify(Point end, InteractionState ist)
		{
			modifying = false;
		}

		/// <summary>
		/// Ends a modification that the item took part in without being the dragged item.
		/// </summary>
		internal virtual void CompleteModify(bool isDraggedItem, InteractionState ist)
		{
			modifying = false;
		}

		/// <summary>
		/// Cancels the modification, restoring the state saved when it started.
		/// </summary>
		internal virtual void CancelModify(InteractionState ist)
		{
			modifying = false;
			DiagramItemState state = ist != null ? ist.GetSavedState(this) : null;
			if (state != null)
				RestoreState(state);
		}

		/// <summary>Returns whether the item can be modified as dragged so far.</summary>
		protected internal virtual bool AllowModify(Point current, InteractionState ist)
		{
			return true;
		}

		/// <summary>Gets whether the user is modifying the item.</summary>
		internal bool NowModifying()
		{
			return modifying;
		}

		#endregion

		#region Visiting

		/// <summary>
		/// Visits the items attached to this one through its subordinate group, and theirs.
		/// </summary>
		internal void VisitHierarchy(CollectionVisitor visitor)
		{
			if (subordinateGroup == null)
				return;
			foreach (DiagramItem child in subordinateGroup.AttachedItems)
			{
				visitor.Accept(child);
				child.VisitHierarchy(visitor);
			}
		}

		/// <summary>
		/// Visits this item and the items attached to it, in Z order.
		/// </summary>
		internal void VisitZOrder(VisitItem visit)
		{
			visit(this);
			if (subordinateGroup == null)
				return;
			List<DiagramItem> children = new List<DiagramItem>(subordinateGroup.AttachedItems);
			children.Sort((a, b) => a.ZIndex.CompareTo(b.ZIndex));
			foreach (DiagramItem child in children)
				child.VisitZOrder(visit);
		}

		#endregion

		#region State and undo

		/// <summary>
		/// Creates the object that keeps the item's state for undo.
		/// </summary>
		protected internal virtual DiagramItemState CreateState()
		{
			return new DiagramItemState();
		}

		/// <summary>
		/// Saves the item's state.
		/// </summary>
		public DiagramItemState SaveState()
		{
			DiagramItemState state = CreateState();
			SaveState(state);
			return state;
		}

		/// <summary>
		/// Fills the state object with the item's state.
		/// </summary>
		protected internal virtual void SaveState(DiagramItemState state)
		{
			Rect bounds = GetBounds();
			state.Bounds = bounds;
			state.Origin = bounds.TopLeft;
			state.Dirty = parent != null && parent.IsDirty;
		}

		/// <summary>
		/// Restores the item's state.
		/// </summary>
		protected internal virtual void RestoreState(DiagramItemState state)
		{
		}

		/// <summary>
		/// Creates the object that keeps the item's properties for undo.
		/// </summary>
		protected internal virtual DiagramItemProperties CreateProperties()
		{
			return new DiagramItemProperties();
		}

		/// <summary>
		/// Saves the item's properties for undo.
		/// </summary>
		internal DiagramItemProperties SaveProperties()
		{
			DiagramItemProperties props = CreateProperties();
			SaveProperties(props);
			return props;
		}

		protected internal virtual void SaveProperties(DiagramItemProperties props)
		{
			props.ItemState = SaveState();
			props.Text = Text;
			props.TextFont = Font;
			props.Selected = selected;
			props.Visible = visible;
			props.Locked = locked;
			props.OutlinePen = CreatePen();
			props.Opacity = Opacity;
		}

		protected internal virtual void RestoreProperties(DiagramItemProperties props)
		{
			Text = props.Text;
			if (props.TextFont != null)
				Font = props.TextFont;
			visible = props.Visible;
			locked = props.Locked;
			if (props.OutlinePen != null)
				Pen = props.OutlinePen;
			Opacity = props.Opacity;
			if (props.ItemState != null)
				RestoreState(props.ItemState);
		}

		/// <summary>
		/// Creates a copy of the item.
		/// </summary>
		public virtual DiagramItem Clone(bool clipboard)
		{
			return (DiagramItem)MemberwiseClone();
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Saves the item's properties into an XML element.
		/// </summary>
		protected internal virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteString(Text, "Text", xmlElement);
			context.WriteBrush(Brush, "Brush", xmlElement);
			context.WriteBrush(Stroke, "Stroke", xmlElement);
			context.WriteDouble(StrokeThickness, "StrokeThickness", xmlElement);
			context.WriteBrush(TextBrush, "TextBrush", xmlElement);
			context.WriteFont(Font, "Font", xmlElement);
			context.WriteBool(locked, "Locked", xmlElement);
			context.WriteBool(visible, "Visible", xmlElement);
			context.WriteBool(printable, "Printable", xmlElement);
			context.WriteBool(ignoreLayout, "IgnoreLayout", xmlElement);
			context.WriteDouble(weight, "Weight", xmlElement);
			context.WriteInt(zIndex, "ZIndex", xmlElement);
			context.WriteInt(layerIndex, "LayerIndex", xmlElement);
			context.WriteString(hyperLink, "HyperLink", xmlElement);
			context.WriteString(ToolTip as string, "ToolTip", xmlElement);
			context.WriteTag(this, Tag, "Tag", xmlElement);
			context.WriteTag(this, Id, "Id", xmlElement);
		}

		/// <summary>
		/// Loads the item's properties from an XML element.
		/// </summary>
		protected internal virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			Text = context.ReadString("Text", xmlElement);
			Brush = context.ReadBrush("Brush", xmlElement);
			Brush stroke = context.ReadBrush("Stroke", xmlElement);
			if (stroke != null)
				Stroke = stroke;
			StrokeThickness = context.ReadDouble("StrokeThickness", xmlElement);
			TextBrush = context.ReadBrush("TextBrush", xmlElement);
			Font font = context.ReadFont("Font", xmlElement);
			if (font != null)
				Font = font;
			locked = context.ReadBool("Locked", xmlElement);
			visible = context.ReadBool("Visible", xmlElement, true);
			printable = context.ReadBool("Printable", xmlElement, true);
			ignoreLayout = context.ReadBool("IgnoreLayout", xmlElement);
			weight = context.ReadDouble("Weight", xmlElement, 1);
			zIndex = context.ReadInt("ZIndex", xmlElement, -1);
			layerIndex = context.ReadInt("LayerIndex", xmlElement, -1);
			hyperLink = context.ReadString("HyperLink", xmlElement);
			string toolTip = context.ReadString("ToolTip", xmlElement);
			if (!string.IsNullOrEmpty(toolTip))
				ToolTip = toolTip;
			Tag = context.ReadTag(this, "Tag", xmlElement);
			Id = context.ReadTag(this, "Id", xmlElement);
			if (!visible)
				Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Saves the item's properties into a JSON object.
		/// </summary>
		protected internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("text", Text);
			obj.Add("brush", context.WriteBrush(Brush));
			obj.Add("stroke", context.WriteBrush(Stroke));
			obj.Add("strokeThickness", context.StrokeThicknessToPixel(StrokeThickness));
			obj.Add("textBrush", context.WriteBrush(TextBrush));
			obj.Add("font", context.WriteFont(Font));
			obj.Add("locked", locked);
			obj.Add("visible", visible);
			obj.Add("printable", printable);
			obj.Add("ignoreLayout", ignoreLayout);
			obj.Add("weight", weight);
			obj.Add("zIndex", zIndex);
			obj.Add("layerIndex", layerIndex);
			obj.Add("hyperLink", hyperLink);
			obj.Add("toolTip", ToolTip as string);
			obj.Add("tag", context.WriteTag(this, Tag, "Tag"));
			obj.Add("id", context.WriteTag(this, Id, "Id"));
		}

		/// <summary>
		/// Loads the item's properties from a JSON object.
		/// </summary>
		protected internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			Text = (string)obj["text"] ?? "";
			Brush = context.ReadBrush(obj["brush"]);
			Brush stroke = context.ReadBrush(obj["stroke"]);
			if (stroke != null)
				Stroke = stroke;
			StrokeThickness = context.StrokeThicknessFromPixel(obj["strokeThickness"]);
			TextBrush = context.ReadBrush(obj["textBrush"]);
			if (obj["font"] is JsonObject fontObj)
				Font = context.ReadFont(fontObj);
			if (obj.GetValue("locked") != null)
				locked = (bool)obj["locked"];
			if (obj.GetValue("visible") != null)
				setVisible((bool)obj["visible"]);
			if (obj.GetValue("printable") != null)
				printable = (bool)obj["printable"];
			if (obj.GetValue("ignoreLayout") != null)
				ignoreLayout = (bool)obj["ignoreLayout"];
			if (obj.GetValue("weight") != null)
				weight = (double)obj["weight"];
			if (obj.GetValue("zIndex") != null)
				zIndex = (int)obj["zIndex"];
			if (obj.GetValue("layerIndex") != null)
				layerIndex = (int)obj["layerIndex"];
			hyperLink = (string)obj["hyperLink"];
			string toolTip = (string)obj["toolTip"];
			if (!string.IsNullOrEmpty(toolTip))
				ToolTip = toolTip;
			Tag = context.ReadTag(this, obj["tag"], "Tag");
			Id = context.ReadTag(this, obj["id"], "Id");
		}

		#endregion

		#region Fields

		private Diagram parent;
		private bool isAdded;
		private bool hiddenOutOfTree;
		private bool selected;
		private bool locked;
		private bool visible;
		private bool printable;
		private bool ignoreLayout;
		private bool modifying;
		private double weight;
		private System.Collections.Hashtable layoutTraits;
		private Dictionary<RuntimeDataKey, object> runtimeData;
		private int zIndex;
		private int layerIndex;
		private int visualZIndex;
		private int instanceId;
		private int runtimeIndex;
		private object id;
		private string hyperLink;
		private Group subordinateGroup;
		private Group masterGroup;
		internal DiagramItemProperties properties;
		private readonly List<Manipulator> manipulators = new List<Manipulator>();
		private static int instanceCounter;

		#endregion
	}
}
