using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// The CLR accessors of the diagram's dependency properties (registered in DiagramView.cs,
	// whose accessors and callbacks stand in no part), the callbacks the registrations name and
	// the class registry the static constructor fills. Written from those registrations and the
	// callers of the accessors.
	public partial class Diagram
	{
		#region Dependency property accessors

		/// <summary>Gets or sets the unit of measure of the diagram's coordinates.</summary>
		public GraphicsUnit MeasureUnit
		{
			get { return (GraphicsUnit)GetValue(MeasureUnitProperty); }
			set { SetValue(MeasureUnitProperty, value); }
		}

		/// <summary>Gets or sets the brush the diagram's background is painted with.</summary>
		public Brush Background
		{
			get { return (Brush)GetValue(BackgroundProperty); }
			set { SetValue(BackgroundProperty, value); }
		}

		/// <summary>Gets or sets the font family of the items' text.</summary>
		public FontFamily FontFamily
		{
			get { return (FontFamily)GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}

		/// <summary>Gets or sets the font size of the items' text.</summary>
		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		/// <summary>Gets or sets the font style of the items' text.</summary>
		public FontStyle FontStyle
		{
			get { return (FontStyle)GetValue(FontStyleProperty); }
			set { SetValue(FontStyleProperty, value); }
		}

		/// <summary>Gets or sets the font weight of the items' text.</summary>
		public FontWeight FontWeight
		{
			get { return (FontWeight)GetValue(FontWeightProperty); }
			set { SetValue(FontWeightProperty, value); }
		}

		/// <summary>Gets or sets the step, in degrees, nodes are rotated by interactively; 0 for free.</summary>
		public int RotationStep
		{
			get { return (int)GetValue(RotationStepProperty); }
			set { SetValue(RotationStepProperty, value); }
		}

		/// <summary>Gets or sets how far from a link a click still hits it.</summary>
		public double LinkHitDistance
		{
			get { return (double)GetValue(LinkHitDistanceProperty); }
			set { SetValue(LinkHitDistanceProperty, value); }
		}

		/// <summary>Gets or sets the pen alignment guides are drawn with.</summary>
		public Pen AlignmentGuidePen
		{
			get { return (Pen)GetValue(AlignmentGuidePenProperty); }
			set { SetValue(AlignmentGuidePenProperty, value); }
		}

		/// <summary>Gets or sets the number of rows of new tables.</summary>
		public int TableRowCount
		{
			get { return (int)GetValue(TableRowCountProperty); }
			set { SetValue(TableRowCountProperty, value); }
		}

		/// <summary>Gets or sets the number of columns of new tables.</summary>
		public int TableColumnCount
		{
			get { return (int)GetValue(TableColumnCountProperty); }
			set { SetValue(TableColumnCountProperty, value); }
		}

		/// <summary>Gets or sets how new tables are custom drawn.</summary>
		public CustomDraw TableCustomDraw
		{
			get { return (CustomDraw)GetValue(TableCustomDrawProperty); }
			set { SetValue(TableCustomDrawProperty, value); }
		}

		/// <summary>Gets or sets the column width of new tables.</summary>
		public double TableColumnWidth
		{
			get { return (double)GetValue(TableColumnWidthProperty); }
			set { SetValue(TableColumnWidthProperty, value); }
		}

		/// <summary>Gets or sets the row height of new tables.</summary>
		public double TableRowHeight
		{
			get { return (double)GetValue(TableRowHeightProperty); }
			set { SetValue(TableRowHeightProperty, value); }
		}

		/// <summary>Gets or sets the caption height of new tables.</summary>
		public double TableCaptionHeight
		{
			get { return (double)GetValue(TableCaptionHeightProperty); }
			set { SetValue(TableCaptionHeightProperty, value); }
		}

		/// <summary>Gets or sets how links connect to new tables.</summary>
		public TableConnectionStyle TableConnectionStyle
		{
			get { return (TableConnectionStyle)GetValue(TableConnectionStyleProperty); }
			set { SetValue(TableConnectionStyleProperty, value); }
		}

		/// <summary>Gets or sets how the cell frames of new tables look.</summary>
		public CellFrameStyle CellFrameStyle
		{
			get { return (CellFrameStyle)GetValue(CellFrameStyleProperty); }
			set { SetValue(CellFrameStyleProperty, value); }
		}

		/// <summary>Gets or sets the head shape of new links.</summary>
		public Shape LinkHeadShape
		{
			get { return (Shape)GetValue(LinkHeadShapeProperty); }
			set { SetValue(LinkHeadShapeProperty, value); }
		}

		/// <summary>Gets or sets the base shape of new links.</summary>
		public Shape LinkBaseShape
		{
			get { return (Shape)GetValue(LinkBaseShapeProperty); }
			set { SetValue(LinkBaseShapeProperty, value); }
		}

		/// <summary>Gets or sets the intermediate shape of new links.</summary>
		public Shape LinkIntermediateShape
		{
			get { return (Shape)GetValue(LinkIntermediateShapeProperty); }
			set { SetValue(LinkIntermediateShapeProperty, value); }
		}

		/// <summary>Gets or sets the head shape size of new links.</summary>
		public double LinkHeadShapeSize
		{
			get { return (double)GetValue(LinkHeadShapeSizeProperty); }
			set { SetValue(LinkHeadShapeSizeProperty, value); }
		}

		/// <summary>Gets or sets the base shape size of new links.</summary>
		public double LinkBaseShapeSize
		{
			get { return (double)GetValue(LinkBaseShapeSizeProperty); }
			set { SetValue(LinkBaseShapeSizeProperty, value); }
		}

		/// <summary>Gets or sets the intermediate shape size of new links.</summary>
		public double LinkIntermediateShapeSize
		{
			get { return (double)GetValue(LinkIntermediateShapeSizeProperty); }
			set { SetValue(LinkIntermediateShapeSizeProperty, value); }
		}

		/// <summary>Gets or sets the brush of new tables.</summary>
		public Brush TableBrush
		{
			get { return (Brush)GetValue(TableBrushProperty); }
			set { SetValue(TableBrushProperty, value); }
		}

		/// <summary>Gets or sets the outline of new tables.</summary>
		public SimpleShape TableShape
		{
			get { return (SimpleShape)GetValue(TableShapeProperty); }
			set { SetValue(TableShapeProperty, value); }
		}

		/// <summary>Gets or sets whether new tables can be scrolled.</summary>
		public bool TablesScrollable
		{
			get { return (bool)GetValue(TablesScrollableProperty); }
			set { SetValue(TablesScrollableProperty, value); }
		}

		/// <summary>Gets or sets the handles style of new tables.</summary>
		public HandlesStyle TableHandlesStyle
		{
			get { return (HandlesStyle)GetValue(TableHandlesStyleProperty); }
			set { SetValue(TableHandlesStyleProperty, value); }
		}

		/// <summary>Gets or sets the shape of new shape nodes.</summary>
		public Shape DefaultShape
		{
			get { return (Shape)GetValue(DefaultShapeProperty); }
			set { SetValue(DefaultShapeProperty, value); }
		}

		/// <summary>Gets or sets the shapes free-form drawing is recognized as.</summary>
		public Shape[] FreeFormTargets
		{
			get { return (Shape[])GetValue(FreeFormTargetsProperty); }
			set { SetValue(FreeFormTargetsProperty, value); }
		}

		/// <summary>Gets or sets how close the ends of a free-form outline close it.</summary>
		public double AutoCloseDistance
		{
			get { return (double)GetValue(AutoCloseDistanceProperty); }
			set { SetValue(AutoCloseDistanceProperty, value); }
		}

		/// <summary>Gets or sets how close free-form points are pulled to the target shapes.</summary>
		public double FreeFormAttractDistance
		{
			get { return (double)GetValue(FreeFormAttractDistanceProperty); }
			set { SetValue(FreeFormAttractDistanceProperty, value); }
		}

		/// <summary>Gets or sets the template of templated nodes.</summary>
		public DataTemplate NodeTemplate
		{
			get { return (DataTemplate)GetValue(NodeTemplateProperty); }
			set { SetValue(NodeTemplateProperty, value); }
		}

		/// <summary>Gets or sets the caption of new tables.</summary>
		public string TableCaption
		{
			get { return (string)GetValue(TableCaptionProperty); }
			set { SetValue(TableCaptionProperty, value); }
		}

		/// <summary>Gets or sets the text of new shape nodes.</summary>
		public string ShapeText
		{
			get { return (string)GetValue(ShapeTextProperty); }
			set { SetValue(ShapeTextProperty, value); }
		}

		/// <summary>Gets or sets the text of new links.</summary>
		public string LinkText
		{
			get { return (string)GetValue(LinkTextProperty); }
			set { SetValue(LinkTextProperty, value); }
		}

		/// <summary>Gets or sets a list the node effects are taken from.</summary>
		public IList<NodeEffect> NodeEffectsSource
		{
			get { return (IList<NodeEffect>)GetValue(NodeEffectsSourceProperty); }
			set { SetValue(NodeEffectsSourceProperty, value); }
		}

		/// <summary>Gets or sets the style of shape nodes.</summary>
		public Style ShapeNodeStyle
		{
			get { return (Style)GetValue(ShapeNodeStyleProperty); }
			set { SetValue(ShapeNodeStyleProperty, value); }
		}

		/// <summary>Gets or sets the style of table nodes.</summary>
		public Style TableNodeStyle
		{
			get { return (Style)GetValue(TableNodeStyleProperty); }
			set { SetValue(TableNodeStyleProperty, value); }
		}

		/// <summary>Gets or sets the style of container nodes.</summary>
		public Style ContainerNodeStyle
		{
			get { return (Style)GetValue(ContainerNodeStyleProperty); }
			set { SetValue(ContainerNodeStyleProperty, value); }
		}

		/// <summary>Gets or sets the style of SVG nodes.</summary>
		public Style SvgNodeStyle
		{
			get { return (Style)GetValue(SvgNodeStyleProperty); }
			set { SetValue(SvgNodeStyleProperty, value); }
		}

		/// <summary>Gets or sets the style of tree view nodes.</summary>
		public Style TreeViewNodeStyle
		{
			get { return (Style)GetValue(TreeViewNodeStyleProperty); }
			set { SetValue(TreeViewNodeStyleProperty, value); }
		}

		/// <summary>Gets or sets the style of barcode nodes.</summary>
		public Style BarcodeNodeStyle
		{
			get { return (Style)GetValue(BarcodeNodeStyleProperty); }
			set { SetValue(BarcodeNodeStyleProperty, value); }
		}

		/// <summary>Gets or sets the style of links.</summary>
		public Style DiagramLinkStyle
		{
			get { return (Style)GetValue(DiagramLinkStyleProperty); }
			set { SetValue(DiagramLinkStyleProperty, value); }
		}

		/// <summary>Gets or sets the zoom factor, in percent, of the magnifier.</summary>
		public double MagnifierFactor
		{
			get { return (double)GetValue(MagnifierFactorProperty); }
			set { SetValue(MagnifierFactorProperty, value); }
		}

		/// <summary>Gets or sets the width of the magnifier.</summary>
		public double MagnifierWidth
		{
			get { return (double)GetValue(MagnifierWidthProperty); }
			set { SetValue(MagnifierWidthProperty, value); }
		}

		/// <summary>Gets or sets the height of the magnifier.</summary>
		public double MagnifierHeight
		{
			get { return (double)GetValue(MagnifierHeightProperty); }
			set { SetValue(MagnifierHeightProperty, value); }
		}

		/// <summary>Gets or sets the style of the magnifier.</summary>
		public Style MagnifierStyle
		{
			get { return (Style)GetValue(MagnifierStyleProperty); }
			set { SetValue(MagnifierStyleProperty, value); }
		}

		/// <summary>Returns the item an element (a hosted control, a context menu) belongs to.</summary>
		public static DiagramItem GetDiagramItem(DependencyObject element)
		{
			if (element == null)
				return null;
			DiagramItem item = element as DiagramItem;
			return item ?? (DiagramItem)element.GetValue(DiagramItemProperty);
		}

		/// <summary>Sets the item an element (a hosted control, a context menu) belongs to.</summary>
		public static void SetDiagramItem(DependencyObject element, DiagramItem item)
		{
			if (element != null)
				element.SetValue(DiagramItemProperty, item);
		}

		/// <summary>Returns whether the element is a copy of an item's visual (drawn in an overview).</summary>
		public static bool GetIsVisualCopy(DependencyObject element)
		{
			return (bool)element.GetValue(IsVisualCopyProperty);
		}

		/// <summary>Sets whether the element is a copy of an item's visual.</summary>
		public static void SetIsVisualCopy(DependencyObject element, bool value)
		{
			element.SetValue(IsVisualCopyProperty, value);
		}

		#endregion

		#region Property callbacks

		private static void OnUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram == null || diagram.isLoading)
				return;
			diagram.RaiseMeasureUnitChanged();
			diagram.InvalidateDisplay();
		}

		private static void OnBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram != null)
				diagram.InvalidateBackground();
		}

		/// <summary>Repaints the tables and links after a default of new items changed.</summary>
		private static void OnTableRedraw(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram != null)
				diagram.SetDirty();
		}

		private static object CoerceCellCount(DependencyObject d, object value)
		{
			return Math.Max(0, (int)value);
		}

		private static object CoerceWH(DependencyObject d, object value)
		{
			double v = (double)value;
			return double.IsNaN(v) || v < 0 ? 0.0 : v;
		}

		private static object CoerceBrushes(DependencyObject d, object value)
		{
			double v = (double)value;
			return double.IsNaN(v) || v < 0 ? 0.0 : v;
		}

		private static bool IsBrushValid(object value)
		{
			return value == null || value is Brush;
		}

		private static object CoerceShape(DependencyObject d, object value)
		{
			return value;
		}

		private static void OnShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram != null)
				diagram.OnDefaultShapeChanged(EventArgs.Empty);
		}

		private static object OnCoerceStringProperty(DependencyObject d, object value)
		{
			return value ?? "";
		}

		private static void OnShapeNodeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(ShapeNode), e);
		}

		private static void OnTableNodeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(TableNode), e);
		}

		private static void OnContainerNodeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(ContainerNode), e);
		}

		private static void OnSvgNodeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(SvgNode), e);
		}

		private static void OnTreeViewNodeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(TreeViewNode), e);
		}

		private static void OnBarcodeNodeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(BarcodeNode), e);
		}

		private static void OnDiagramLinkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnItemStyleChanged(d, typeof(DiagramLink), e);
		}

		/// <summary>
		/// Applies a changed item style to the items of the type that have no style of their own.
		/// </summary>
		private static void OnItemStyleChanged(DependencyObject d, Type itemType, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram == null)
				return;
			Style style = e.NewValue as Style;
			foreach (DiagramItem item in diagram.Items)
			{
				if (item.GetType() != itemType)
					continue;
				if (item.Style == null || item.Style == e.OldValue)
					item.Style = style;
			}
			diagram.InvalidateDisplay();
		}

		private static void OnMagnifierFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram != null)
				diagram.OnMagnifierFactorChanged(EventArgs.Empty);
		}

		private static bool MagnifierFactorValidateValueCallback(object value)
		{
			double factor = (double)value;
			return factor > 0 && !double.IsInfinity(factor);
		}

		private static void OnMagnifierSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram != null)
				diagram.InvalidateForeground();
		}

		private static void OnMagnifierStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram != null)
				diagram.InvalidateForeground();
		}

		private static void OnNodeEffectsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Diagram diagram = d as Diagram;
			if (diagram == null)
				return;
			diagram.NodeEffects.Clear();
			IList<NodeEffect> source = e.NewValue as IList<NodeEffect>;
			if (source != null)
				foreach (NodeEffect effect in source)
					diagram.NodeEffects.Add(effect);
		}

		/// <summary>
		/// Creates a command that moves the selection to the nearest node in a direction.
		/// </summary>
		private static RoutedUICommand CreateNavigationCommand(string name, Key key, Vector direction)
		{
			InputGestureCollection gestures = new InputGestureCollection();
			gestures.Add(new KeyGesture(key));
			RoutedUICommand command = new RoutedUICommand(name, name, typeof(Diagram), gestures);
			CommandManager.RegisterClassCommandBinding(typeof(Diagram), new CommandBinding(command,
				(sender, e) =>
				{
					Diagram diagram = sender as Diagram;
					if (diagram != null)
						diagram.NavigateSelection(direction);
				}));
			return command;
		}

		/// <summary>
		/// Selects the node nearest to the active one in a direction.
		/// </summary>
		internal void NavigateSelection(Vector direction)
		{
			DiagramNode current = ActiveItem as DiagramNode;
			if (current == null)
				return;
			Point from = current.GetCenter();
			DiagramNode best = null;
			double bestDistance = double.MaxValue;
			foreach (DiagramNode node in Nodes)
			{
				if (node == current || !node.Visible)
					continue;
				Vector offset = node.GetCenter() - from;
				if (offset.X * direction.X + offset.Y * direction.Y <= 0)
					continue;
				double distance = offset.Length;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = node;
				}
			}
			if (best != null)
				Selection.Change(best);
		}

		#endregion

		#region Class registry

		private static readonly Hashtable classIds = new Hashtable();
		private static readonly Hashtable classTypes = new Hashtable();

		/// <summary>
		/// Registers an item class under a class id, so that files can name it; typeName is the
		/// name the class has in JSON files.
		/// </summary>
		public static void RegisterItemClass(Type itemClass, string classId, int classVersion, string typeName)
		{
			RegisterClass(itemClass, classId, classVersion);
			JsonPersistContext.TypeMap[classId] = typeName;
		}

		/// <summary>
		/// Registers an item class under a class id, so that files can name it.
		/// </summary>
		public static void RegisterItemClass(Type itemClass, string classId, int classVersion)
		{
			RegisterClass(itemClass, classId, classVersion);
		}

		/// <summary>
		/// Registers a class under a class id, so that files can name it.
		/// </summary>
		public static void RegisterClass(Type type, string classId, int classVersion)
		{
			ClassRegistration registration = new ClassRegistration(type, classId, classVersion);
			classIds[type] = registration;
			classTypes[classId] = registration;
		}

		/// <summary>
		/// Registers a class under a class id; typeName is the name it has in JSON files.
		/// </summary>
		public static void RegisterClass(Type type, string classId, int classVersion, string typeName)
		{
			RegisterClass(type, classId, classVersion);
			JsonPersistContext.TypeMap[classId] = typeName;
		}

		/// <summary>Gets the registered classes, by type.</summary>
		public static Hashtable TypeTable
		{
			get { return classIds; }
		}

		/// <summary>Gets the registered classes, by class id.</summary>
		public static Hashtable ClsidTable
		{
			get { return classTypes; }
		}

		Hashtable IItemFactory.TypeTable
		{
			get { return classIds; }
		}

		Hashtable IItemFactory.ClsidTable
		{
			get { return classTypes; }
		}

		/// <summary>
		/// Creates an item of a registered class: the InstantiateItem event may supply one, else
		/// the class is created through its constructor that takes the diagram.
		/// </summary>
		public object CreateItem(string itemClass)
		{
			InstantiateItemEventArgs e = new InstantiateItemEventArgs(itemClass);
			OnInstantiateItem(e);
			if (e.Item != null)
				return e.Item;
			ClassRegistration registration = classTypes[itemClass] as ClassRegistration;
			if (registration == null)
				return null;
			System.Reflection.ConstructorInfo ctor = registration.ClassType.GetConstructor(new Type[] { typeof(Diagram) });
			if (ctor != null)
				return ctor.Invoke(new object[] { this });
			ctor = registration.ClassType.GetConstructor(Type.EmptyTypes);
			return ctor != null ? ctor.Invoke(null) : null;
		}

		#endregion
	}

	/// <summary>
	/// A class registered with the diagram: its type, the id files name it by and its version.
	/// </summary>
	public class ClassRegistration
	{
		/// <summary>Creates a registration.</summary>
		public ClassRegistration(Type classType, string classId, int classVersion)
		{
			ClassType = classType;
			ClassId = classId;
			ClassVersion = classVersion;
		}

		/// <summary>Gets the registered type.</summary>
		public Type ClassType { get; private set; }

		/// <summary>Gets the id files name the class by.</summary>
		public string ClassId { get; private set; }

		/// <summary>Gets the version of the class's saved form.</summary>
		public int ClassVersion { get; private set; }
	}
}
