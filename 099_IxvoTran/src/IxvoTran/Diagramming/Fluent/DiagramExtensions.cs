using System.Runtime.Serialization;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
#if !MAUI
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
#endif

namespace IxvoTran.Diagramming.Fluent
{
	#region DiagramExtensions

	/// <summary>
	/// Fluent setters for Diagram. Every method writes one property and returns the same diagram,
	/// so a whole configuration can be one statement. None of them validates input. Nulls, zeros
	/// and negative sizes go straight to the property, and any check or exception comes from the
	/// Diagram setter. Brush and Pen here are the IxvoTran.Drawing types, not System.Drawing
	/// ones.
	/// </summary>
	public static class DiagramExtensions
	{
		public static Diagram SerializationBinder(this Diagram diagram, SerializationBinder value)
		{
			diagram.SerializationBinder = value;
			return diagram;
		}

		/// <summary>
		/// Takes an existing brush. The same instance may be shared with other properties or
		/// diagrams, so changing it later affects all of them.
		/// </summary>
		public static Diagram RowHighlightBrush(this Diagram diagram, Brush value)
		{
			diagram.RowHighlightBrush = value;
			return diagram;
		}

		/// <summary>
		/// Creates a new SolidBrush on every call, so two calls with the same colour give two
		/// distinct brush objects.
		/// </summary>
		public static Diagram RowHighlightBrush(this Diagram diagram, Color color)
		{
			diagram.RowHighlightBrush = new SolidBrush(color);
			return diagram;
		}

		/// <summary>
		/// Creates a new two-colour linear gradient. The angle is passed through unchanged, for
		/// example red to white at 90 draws the gradient along that angle.
		/// </summary>
		public static Diagram RowHighlightBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.RowHighlightBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		public static Diagram AutoHighlightRows(this Diagram diagram, bool value)
		{
			diagram.AutoHighlightRows = value;
			return diagram;
		}

		public static Diagram EnableLanes(this Diagram diagram, bool value)
		{
			diagram.EnableLanes = value;
			return diagram;
		}

		public static Diagram Interaction(this Diagram diagram, InteractionState value)
		{
			diagram.Interaction = value;
			return diagram;
		}

		/// <summary>
		/// Assigns the item directly. Whether an item from another diagram or null is accepted is
		/// decided by the Diagram setter.
		/// </summary>
		public static Diagram ActiveItem(this Diagram diagram, DiagramItem value)
		{
			diagram.ActiveItem = value;
			return diagram;
		}

		/// <summary>
		/// Sets the modified flag directly. Setting false after building a diagram in code marks it
		/// as unchanged.
		/// </summary>
		public static Diagram Dirty(this Diagram diagram, bool value)
		{
			diagram.Dirty = value;
			return diagram;
		}

		/// <summary>
		/// Any object, or null, is stored as the tag. No copy is made.
		/// </summary>
		public static Diagram Tag(this Diagram diagram, object value)
		{
			diagram.Tag = value;
			return diagram;
		}

		public static Diagram ValidityChecks(this Diagram diagram, bool value)
		{
			diagram.ValidityChecks = value;
			return diagram;
		}

		/// <summary>
		/// The enum is written fully qualified because the method has the same name as the type.
		/// </summary>
		public static Diagram MeasureUnit(this Diagram diagram, IxvoTran.Diagramming.MeasureUnit value)
		{
			diagram.MeasureUnit = value;
			return diagram;
		}

		public static Diagram SortGroupsByZ(this Diagram diagram, bool value)
		{
			diagram.SortGroupsByZ = value;
			return diagram;
		}

		public static Diagram EffectsProvider(this Diagram diagram, IEffectsProvider value)
		{
			diagram.EffectsProvider = value;
			return diagram;
		}

		/// <summary>
		/// Raw float in the diagram's current MeasureUnit. If MeasureUnit is changed later in the
		/// same chain, this value is not converted here.
		/// </summary>
		public static Diagram AdjustmentHandlesSize(this Diagram diagram, float value)
		{
			diagram.AdjustmentHandlesSize = value;
			return diagram;
		}

		public static Diagram SelectionOnTop(this Diagram diagram, bool value)
		{
			diagram.SelectionOnTop = value;
			return diagram;
		}

		public static Diagram ShowAnchors(this Diagram diagram, ShowAnchors value)
		{
			diagram.ShowAnchors = value;
			return diagram;
		}

		public static Diagram BackBrush(this Diagram diagram, Brush value)
		{
			diagram.BackBrush = value;
			return diagram;
		}

		/// <summary>
		/// Same pattern as RowHighlightBrush: a Color builds a fresh SolidBrush, and two colours
		/// plus an angle build a fresh LinearGradientBrush.
		/// </summary>
		public static Diagram BackBrush(this Diagram diagram, Color color)
		{
			diagram.BackBrush = new SolidBrush(color);
			return diagram;
		}

		public static Diagram BackBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.BackBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		public static Diagram ExteriorBrush(this Diagram diagram, Brush value)
		{
			diagram.ExteriorBrush = value;
			return diagram;
		}

		public static Diagram ExteriorBrush(this Diagram diagram, Color color)
		{
			diagram.ExteriorBrush = new SolidBrush(color);
			return diagram;
		}

		public static Diagram ExteriorBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.ExteriorBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		public static Diagram ExpandButtonPosition(this Diagram diagram, ExpandButtonPosition value)
		{
			diagram.ExpandButtonPosition = value;
			return diagram;
		}

		public static Diagram LinkCrossings(this Diagram diagram, IxvoTran.Diagramming.LinkCrossings value)
		{
			diagram.LinkCrossings = value;
			return diagram;
		}

		public static Diagram LinkBranchIndicator(this Diagram diagram, BranchIndicator value)
		{
			diagram.LinkBranchIndicator = value;
			return diagram;
		}

		public static Diagram BranchIndicatorColor(this Diagram diagram, Color value)
		{
			diagram.BranchIndicatorColor = value;
			return diagram;
		}

		public static Diagram BranchIndicatorSize(this Diagram diagram, float value)
		{
			diagram.BranchIndicatorSize = value;
			return diagram;
		}

		public static Diagram LinkMergeIndicator(this Diagram diagram, BranchIndicator value)
		{
			diagram.LinkMergeIndicator = value;
			return diagram;
		}

		public static Diagram MergeIndicatorColor(this Diagram diagram, Color value)
		{
			diagram.MergeIndicatorColor = value;
			return diagram;
		}

		public static Diagram MergeIndicatorSize(this Diagram diagram, float value)
		{
			diagram.MergeIndicatorSize = value;
			return diagram;
		}

		/// <summary>
		/// Distance in diagram units. The unit follows MeasureUnit, so set MeasureUnit first in a
		/// chain when the numbers assume a particular unit.
		/// </summary>
		public static Diagram LinkHitDistance(this Diagram diagram, float value)
		{
			diagram.LinkHitDistance = value;
			return diagram;
		}

		public static Diagram CrossingRadius(this Diagram diagram, float value)
		{
			diagram.CrossingRadius = value;
			return diagram;
		}

		public static Diagram RoundRectFactor(this Diagram diagram, float value)
		{
			diagram.RoundRectFactor = value;
			return diagram;
		}

		public static Diagram ShowHandlesOnDrag(this Diagram diagram, bool value)
		{
			diagram.ShowHandlesOnDrag = value;
			return diagram;
		}

		public static Diagram RoundedLinks(this Diagram diagram, bool value)
		{
			diagram.RoundedLinks = value;
			return diagram;
		}

		public static Diagram RoundedLinksRadius(this Diagram diagram, float value)
		{
			diagram.RoundedLinksRadius = value;
			return diagram;
		}

		public static Diagram ShadowsStyle(this Diagram diagram, IxvoTran.Diagramming.ShadowsStyle value)
		{
			diagram.ShadowsStyle = value;
			return diagram;
		}

		/// <summary>
		/// The image reference is kept, not copied. Disposing it while the diagram still uses it is
		/// the caller's concern.
		/// </summary>
		public static Diagram BackgroundImage(this Diagram diagram, Image value)
		{
			diagram.BackgroundImage = value;
			return diagram;
		}

		public static Diagram BackgroundImageUrl(this Diagram diagram, string value)
		{
			diagram.BackgroundImageUrl = value;
			return diagram;
		}

		public static Diagram BackgroundImageAlign(this Diagram diagram, ImageAlign value)
		{
			diagram.BackgroundImageAlign = value;
			return diagram;
		}

		public static Diagram ShowDisabledHandles(this Diagram diagram, bool value)
		{
			diagram.ShowDisabledHandles = value;
			return diagram;
		}

		public static Diagram EnableShadowEffects(this Diagram diagram, bool value)
		{
			diagram.EnableShadowEffects = value;
			return diagram;
		}

		public static Diagram EnableEmbossEffects(this Diagram diagram, bool value)
		{
			diagram.EnableEmbossEffects = value;
			return diagram;
		}

		public static Diagram SelectAfterCreate(this Diagram diagram, bool value)
		{
			diagram.SelectAfterCreate = value;
			return diagram;
		}

		public static Diagram RestrictItemsToBounds(this Diagram diagram, RestrictToBounds value)
		{
			diagram.RestrictItemsToBounds = value;
			return diagram;
		}

		public static Diagram HitTestPriority(this Diagram diagram, IxvoTran.Diagramming.HitTestPriority value)
		{
			diagram.HitTestPriority = value;
			return diagram;
		}

		public static Diagram ExpandOnIncoming(this Diagram diagram, bool value)
		{
			diagram.ExpandOnIncoming = value;
			return diagram;
		}

		public static Diagram RecursiveExpand(this Diagram diagram, bool value)
		{
			diagram.RecursiveExpand = value;
			return diagram;
		}

		public static Diagram AllowLinksRepeat(this Diagram diagram, bool value)
		{
			diagram.AllowLinksRepeat = value;
			return diagram;
		}

		public static Diagram SnapToAnchor(this Diagram diagram, SnapToAnchor value)
		{
			diagram.SnapToAnchor = value;
			return diagram;
		}

		public static Diagram AllowUnconnectedLinks(this Diagram diagram, bool value)
		{
			diagram.AllowUnconnectedLinks = value;
			return diagram;
		}

		public static Diagram AllowUnanchoredLinks(this Diagram diagram, bool value)
		{
			diagram.AllowUnanchoredLinks = value;
			return diagram;
		}

		/// <summary>
		/// SizeF is a value type, so later changes to the caller's variable do not reach the
		/// diagram.
		/// </summary>
		public static Diagram MinimumNodeSize(this Diagram diagram, SizeF value)
		{
			diagram.MinimumNodeSize = value;
			return diagram;
		}

		public static Diagram FoldedContainerSize(this Diagram diagram, SizeF value)
		{
			diagram.FoldedContainerSize = value;
			return diagram;
		}

		public static Diagram AutoResize(this Diagram diagram, AutoResize value)
		{
			diagram.AutoResize = value;
			return diagram;
		}

		public static Diagram AllowMultipleResize(this Diagram diagram, bool value)
		{
			diagram.AllowMultipleResize = value;
			return diagram;
		}

		public static Diagram LinkEndsMovable(this Diagram diagram, bool value)
		{
			diagram.LinkEndsMovable = value;
			return diagram;
		}

		public static Diagram AllowSplitLinks(this Diagram diagram, bool value)
		{
			diagram.AllowSplitLinks = value;
			return diagram;
		}

		public static Diagram AllowSelfLoops(this Diagram diagram, bool value)
		{
			diagram.AllowSelfLoops = value;
			return diagram;
		}

		public static Diagram RouteLinks(this Diagram diagram, bool value)
		{
			diagram.RouteLinks = value;
			return diagram;
		}

		public static Diagram LinkRouter(this Diagram diagram, ILinkRouter value)
		{
			diagram.LinkRouter = value;
			return diagram;
		}

		public static Diagram ExpandButtonAction(this Diagram diagram, ExpandButtonAction value)
		{
			diagram.ExpandButtonAction = value;
			return diagram;
		}

		public static Diagram ToolTip(this Diagram diagram, string value)
		{
			diagram.ToolTip = value;
			return diagram;
		}

		public static Diagram MergeThreshold(this Diagram diagram, float value)
		{
			diagram.MergeThreshold = value;
			return diagram;
		}

		public static Diagram AlignToGrid(this Diagram diagram, bool value)
		{
			diagram.AlignToGrid = value;
			return diagram;
		}

		public static Diagram ShowGrid(this Diagram diagram, bool value)
		{
			diagram.ShowGrid = value;
			return diagram;
		}

		public static Diagram GridColor(this Diagram diagram, Color value)
		{
			diagram.GridColor = value;
			return diagram;
		}

		/// <summary>
		/// Grid spacing along X in diagram units. Together with GridOffsetX it places grid lines;
		/// for example size 10 and offset 2 give lines at 2, 12, 22 and so on.
		/// </summary>
		public static Diagram GridSizeX(this Diagram diagram, float value)
		{
			diagram.GridSizeX = value;
			return diagram;
		}

		public static Diagram GridSizeY(this Diagram diagram, float value)
		{
			diagram.GridSizeY = value;
			return diagram;
		}

		public static Diagram GridOffsetX(this Diagram diagram, float value)
		{
			diagram.GridOffsetX = value;
			return diagram;
		}

		public static Diagram GridOffsetY(this Diagram diagram, float value)
		{
			diagram.GridOffsetY = value;
			return diagram;
		}

		public static Diagram GridStyle(this Diagram diagram, IxvoTran.Diagramming.GridStyle value)
		{
			diagram.GridStyle = value;
			return diagram;
		}

		public static Diagram AutoAlignNodes(this Diagram diagram, bool value)
		{
			diagram.AutoAlignNodes = value;
			return diagram;
		}

		public static Diagram AutoAlignDistance(this Diagram diagram, float value)
		{
			diagram.AutoAlignDistance = value;
			return diagram;
		}

		/// <summary>
		/// Pens are reference objects shared by whoever holds them. Changing this pen afterwards
		/// changes the drawn guides.
		/// </summary>
		public static Diagram AlignmentGuidePen(this Diagram diagram, Pen value)
		{
			diagram.AlignmentGuidePen = value;
			return diagram;
		}

		/// <summary>
		/// RectangleF is copied by value into the property.
		/// </summary>
		public static Diagram Bounds(this Diagram diagram, RectangleF value)
		{
			diagram.Bounds = value;
			return diagram;
		}

		public static Diagram BoundsPen(this Diagram diagram, Pen value)
		{
			diagram.BoundsPen = value;
			return diagram;
		}

		public static Diagram FocusedComponent(this Diagram diagram, IxvoTran.Diagramming.Components.ComponentBase value)
		{
			diagram.FocusedComponent = value;
			return diagram;
		}

		/// <summary>
		/// A plain layer index. No range check is done here against the layers that exist.
		/// </summary>
		public static Diagram ActiveLayer(this Diagram diagram, int value)
		{
			diagram.ActiveLayer = value;
			return diagram;
		}

		public static Diagram Font(this Diagram diagram, Font value)
		{
			diagram.Font = value;
			return diagram;
		}

		/// <summary>
		/// Builds a new System.Drawing.Font from a family name and size on each call. The Font is
		/// disposable and is not disposed here, so the previous font is left for the caller or the
		/// diagram to handle.
		/// </summary>
		public static Diagram Font(this Diagram diagram, string fontName, float fontSize)
		{
			diagram.Font = new Font(fontName, fontSize);
			return diagram;
		}

		/// <summary>
		/// Sets a default count for tables. A zero or negative value is passed through without
		/// being checked.
		/// </summary>
		public static Diagram TableRowCount(this Diagram diagram, int value)
		{
			diagram.TableRowCount = value;
			return diagram;
		}

		public static Diagram TableColumnCount(this Diagram diagram, int value)
		{
			diagram.TableColumnCount = value;
			return diagram;
		}

		/// <summary>
		/// Each CustomDraw setting applies to its own item kind: shapes, tables, cells and links
		/// are set separately.
		/// </summary>
		public static Diagram ShapeCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.ShapeCustomDraw = value;
			return diagram;
		}

		public static Diagram TableCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.TableCustomDraw = value;
			return diagram;
		}

		public static Diagram CellCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.CellCustomDraw = value;
			return diagram;
		}

		public static Diagram LinkCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.LinkCustomDraw = value;
			return diagram;
		}

		/// <summary>
		/// ShadowOffsetX and ShadowOffsetY are independent. Setting only one leaves the other at
		/// its current value.
		/// </summary>
		public static Diagram ShadowOffsetX(this Diagram diagram, float value)
		{
			diagram.ShadowOffsetX = value;
			return diagram;
		}

		public static Diagram ShadowOffsetY(this Diagram diagram, float value)
		{
			diagram.ShadowOffsetY = value;
			return diagram;
		}

		public static Diagram DynamicLinks(this Diagram diagram, bool value)
		{
			diagram.DynamicLinks = value;
			return diagram;
		}

		public static Diagram AutoSnapLinks(this Diagram diagram, bool value)
		{
			diagram.AutoSnapLinks = value;
			return diagram;
		}

		public static Diagram AutoSnapDistance(this Diagram diagram, float value)
		{
			diagram.AutoSnapDistance = value;
			return diagram;
		}

		public static Diagram LinksRetainForm(this Diagram diagram, bool value)
		{
			diagram.LinksRetainForm = value;
			return diagram;
		}

		public static Diagram TableColumnWidth(this Diagram diagram, float value)
		{
			diagram.TableColumnWidth = value;
			return diagram;
		}

		public static Diagram TableRowHeight(this Diagram diagram, float value)
		{
			diagram.TableRowHeight = value;
			return diagram;
		}

		public static Diagram TableCaptionHeight(this Diagram diagram, float value)
		{
			diagram.TableCaptionHeight = value;
			return diagram;
		}

		public static Diagram TableConnectionStyle(this Diagram diagram, TableConnectionStyle value)
		{
			diagram.TableConnectionStyle = value;
			return diagram;
		}

		public static Diagram LinkCascadeOrientation(this Diagram diagram, Orientation value)
		{
			diagram.LinkCascadeOrientation = value;
			return diagram;
		}

		public static Diagram CellFrameStyle(this Diagram diagram, CellFrameStyle value)
		{
			diagram.CellFrameStyle = value;
			return diagram;
		}

		public static Diagram NodesExpandable(this Diagram diagram, bool value)
		{
			diagram.NodesExpandable = value;
			return diagram;
		}

		public static Diagram PolygonalTextLayout(this Diagram diagram, bool value)
		{
			diagram.PolygonalTextLayout = value;
			return diagram;
		}

		/// <summary>
		/// The angle is passed as is. No normalising to the 0–360 range is done here.
		/// </summary>
		public static Diagram ShapeOrientation(this Diagram diagram, float value)
		{
			diagram.ShapeOrientation = value;
			return diagram;
		}

		public static Diagram EnableStyledText(this Diagram diagram, bool value)
		{
			diagram.EnableStyledText = value;
			return diagram;
		}

		public static Diagram LinkHeadShape(this Diagram diagram, Shape value)
		{
			diagram.LinkHeadShape = value;
			return diagram;
		}

		public static Diagram LinkBaseShape(this Diagram diagram, Shape value)
		{
			diagram.LinkBaseShape = value;
			return diagram;
		}

		public static Diagram LinkIntermediateShape(this Diagram diagram, Shape value)
		{
			diagram.LinkIntermediateShape = value;
			return diagram;
		}

		public static Diagram LinkHeadShapeSize(this Diagram diagram, float value)
		{
			diagram.LinkHeadShapeSize = value;
			return diagram;
		}

		public static Diagram LinkBaseShapeSize(this Diagram diagram, float value)
		{
			diagram.LinkBaseShapeSize = value;
			return diagram;
		}

		public static Diagram LinkIntermediateShapeSize(this Diagram diagram, float value)
		{
			diagram.LinkIntermediateShapeSize = value;
			return diagram;
		}

		public static Diagram LinkTextStyle(this Diagram diagram, LinkTextStyle value)
		{
			diagram.LinkTextStyle = value;
			return diagram;
		}

		public static Diagram ShapePen(this Diagram diagram, Pen value)
		{
			diagram.ShapePen = value;
			return diagram;
		}

		public static Diagram ShapeBrush(this Diagram diagram, Brush value)
		{
			diagram.ShapeBrush = value;
			return diagram;
		}

		/// <summary>
		/// Same overload trio as the other brush setters: each Color call allocates a new brush.
		/// </summary>
		public static Diagram ShapeBrush(this Diagram diagram, Color color)
		{
			diagram.ShapeBrush = new SolidBrush(color);
			return diagram;
		}

		public static Diagram ShapeBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.ShapeBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		public static Diagram LinkPen(this Diagram diagram, Pen value)
		{
			diagram.LinkPen = value;
			return diagram;
		}

		public static Diagram LinkBrush(this Diagram diagram, Brush value)
		{
			diagram.LinkBrush = value;
			return diagram;
		}

		public static Diagram LinkBrush(this Diagram diagram, Color color)
		{
			diagram.LinkBrush = new SolidBrush(color);
			return diagram;
		}

		public static Diagram LinkBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.LinkBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		public static Diagram TablePen(this Diagram diagram, Pen value)
		{
			diagram.TablePen = value;
			return diagram;
		}

		public static Diagram TableBrush(this Diagram diagram, Brush value)
		{
			diagram.TableBrush = value;
			return diagram;
		}

		public static Diagram TableBrush(this Diagram diagram, Color color)
		{
			diagram.TableBrush = new SolidBrush(color);
			return diagram;
		}

		public static Diagram TableBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.TableBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		public static Diagram TableShape(this Diagram diagram, SimpleShape value)
		{
			diagram.TableShape = value;
			return diagram;
		}

		public static Diagram ShadowBrush(this Diagram diagram, Brush value)
		{
			diagram.ShadowBrush = value;
			return diagram;
		}

		public static Diagram ShadowBrush(this Diagram diagram, Color color)
		{
			diagram.ShadowBrush = new SolidBrush(color);
			return diagram;
		}

		public static Diagram ShadowBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			diagram.ShadowBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// The StringFormat instance is assigned by reference. Changing it later changes the text
		/// layout wherever it is used.
		/// </summary>
		public static Diagram TextFormat(this Diagram diagram, StringFormat value)
		{
			diagram.TextFormat = value;
			return diagram;
		}

		public static Diagram TablesScrollable(this Diagram diagram, bool value)
		{
			diagram.TablesScrollable = value;
			return diagram;
		}

		public static Diagram TextColor(this Diagram diagram, Color value)
		{
			diagram.TextColor = value;
			return diagram;
		}

		public static Diagram LinkShape(this Diagram diagram, LinkShape value)
		{
			diagram.LinkShape = value;
			return diagram;
		}

		/// <summary>
		/// Segment count is not checked here. The valid range depends on the Diagram setter and the
		/// LinkShape chosen.
		/// </summary>
		public static Diagram LinkSegments(this Diagram diagram, int value)
		{
			diagram.LinkSegments = value;
			return diagram;
		}

		public static Diagram LinkHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.LinkHandlesStyle = value;
			return diagram;
		}

		public static Diagram ShapeHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.ShapeHandlesStyle = value;
			return diagram;
		}

		public static Diagram TableHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.TableHandlesStyle = value;
			return diagram;
		}

		public static Diagram DefaultShape(this Diagram diagram, Shape value)
		{
			diagram.DefaultShape = value;
			return diagram;
		}

		/// <summary>
		/// The array reference is stored, not copied. Later edits to the caller's array stay
		/// visible through the property.
		/// </summary>
		public static Diagram FreeFormTargets(this Diagram diagram, Shape[] value)
		{
			diagram.FreeFormTargets = value;
			return diagram;
		}

		public static Diagram AutoCloseDistance(this Diagram diagram, float value)
		{
			diagram.AutoCloseDistance = value;
			return diagram;
		}

		public static Diagram FreeFormAttractDistance(this Diagram diagram, float value)
		{
			diagram.FreeFormAttractDistance = value;
			return diagram;
		}

		public static Diagram TableCaption(this Diagram diagram, string value)
		{
			diagram.TableCaption = value;
			return diagram;
		}

		public static Diagram ShapeText(this Diagram diagram, string value)
		{
			diagram.ShapeText = value;
			return diagram;
		}

		public static Diagram LinkText(this Diagram diagram, string value)
		{
			diagram.LinkText = value;
			return diagram;
		}

		public static Diagram ContainerHighlightPen(this Diagram diagram, Pen value)
		{
			diagram.ContainerHighlightPen = value;
			return diagram;
		}

		public static Diagram ContainerMargin(this Diagram diagram, float value)
		{
			diagram.ContainerMargin = value;
			return diagram;
		}

		public static Diagram ContainerMinimumSize(this Diagram diagram, SizeF value)
		{
			diagram.ContainerMinimumSize = value;
			return diagram;
		}

		public static Diagram ContainerCaption(this Diagram diagram, string value)
		{
			diagram.ContainerCaption = value;
			return diagram;
		}

		public static Diagram ContainerCaptionHeight(this Diagram diagram, float value)
		{
			diagram.ContainerCaptionHeight = value;
			return diagram;
		}

		public static Diagram ContainersFoldable(this Diagram diagram, bool value)
		{
			diagram.ContainersFoldable = value;
			return diagram;
		}

		/// <summary>
		/// Theme and Style are separate properties, and this chain does not combine or order them.
		/// </summary>
		public static Diagram Theme(this Diagram diagram, IxvoTran.Diagramming.Theme value)
		{
			diagram.Theme = value;
			return diagram;
		}

		public static Diagram Style(this Diagram diagram, DiagramStyle value)
		{
			diagram.Style = value;
			return diagram;
		}
	}

	#endregion
}
