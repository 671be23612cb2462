namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The names of the XML elements and attributes that the context writes and reads. The items
	/// of an element are written under ItemsElementName and read back under ChildItemsElementName,
	/// so the two are the same name.
	/// </summary>
	public partial class XmlSerializationContext
	{
		internal const string ActiveElementName = "Active";
		internal const string AnimationInProgressElementName = "AnimationInProgress";
		internal const string ArrangeRectElementName = "ArrangeRect";
		internal const string AutoHideWindowName = "AutoHideWindow";
		internal const string BendPointElementName = "BendPoint";
		internal const string BlurEffectName = "BlurEffect";
		internal const string BlurEffectRadiusElementName = "BlurEffectRadius";
		internal const string BrushCenterElementName = "BrushCenter";
		internal const string BrushColorElementName = "BrushColor";
		internal const string BrushEndPointElementName = "BrushEndPoint";
		internal const string BrushOpacityElementName = "BrushOpacity";
		internal const string BrushRadiusXElementName = "BrushRadiusX";
		internal const string BrushRadiusYElementName = "BrushRadiusY";
		internal const string BrushSpreadMethodElementName = "BrushSpreadMethod";
		internal const string BrushStartPointElementName = "BrushStartPoint";
		internal const string ChildItemElementName = "Item";
		internal const string ChildItemsElementName = "Items";
		internal const string ContainerRectElementName = "ContainerRect";
		internal const string DashOffsetElementName = "DashOffset";
		internal const string DashStyleElementName = "DashStyle";
		internal const string DockContainerName = "DockContainer";
		internal const string DockElementName = "Dock";
		internal const string DockGroupName = "DockGroup";
		internal const string DockItemName = "DockItem";
		internal const string DockSizeElementName = "DockSize";
		internal const string DockWindowName = "DockWindow";
		internal const string DropShadowEffectColorElementName = "DropShadowEffectColor";
		internal const string DropShadowEffectDepthElementName = "DropShadowEffectDepth";
		internal const string DropShadowEffectDirectionElementName = "DropShadowEffectDirection";
		internal const string DropShadowEffectOpacityElementName = "DropShadowEffectOpacity";
		internal const string DropShadowEffectRadiusElementName = "DropShadowEffectRadius";
		internal const string DropShadowName = "DropShadow";
		internal const string FloatSizeElementName = "FloatSize";
		internal const string FloatWindowRectElementName = "FloatWindowRect";
		internal const string GradientColorElementName = "GradientColor";
		internal const string GradientColorInterpolationModeElementName = "GradientColorInterpolationMode";
		internal const string GradientElementName = "Gradient";
		internal const string GradientMappingMethodElementName = "GradientMappingMethod";
		internal const string GradientOffsetElementName = "GradientOffset";
		internal const string GradientStopCollectionStopName = "GradientStop";
		internal const string GradientStopColorElementName = "GradientStopColor";
		internal const string GradientStopOffsetElementName = "GradientStopOffset";
		internal const string GradientStopsElementName = "GradientStops";
		internal const string HeaderElementName = "Header";
		internal const string IconElementName = "Icon";
		internal const string IdElementName = "Id";
		internal const string IsCollapsedElementName = "IsCollapsed";
		internal const string IsOpenElementName = "IsOpen";
		internal const string ItemsElementName = "Items";
		internal const string LinearGradientBrushName = "LinearGradientBrush";
		internal const string MiterLimitElementName = "MiterLimit";
		internal const string ObjectValueAttributeName = "Value";
		internal const string OrientationElementName = "Orientation";
		internal const string PenBrushElementName = "PenBrush";
		internal const string PenColorElementName = "PenColor";
		internal const string PenLineJoinElementName = "PenLineJoin";
		internal const string PenThicknessElementName = "PenThickness";
		internal const string PendingCollapsedElementName = "PendingCollapsed";
		internal const string PointCollectionPointName = "Point";
		internal const string PointXAttributeName = "PointX";
		internal const string PointYAttributeName = "PointY";
		internal const string RadialGradientBrushName = "RadialGradientBrush";
		internal const string SolidColorBrushName = "SolidColorBrush";
		internal const string SuspendAnimationElementName = "SuspendAnimation";
		internal const string TabbedDocumentName = "TabbedDocument";
		internal const string TypeAttributeName = "Type";
		internal const string TypeElementName = "Type";
	}
}
