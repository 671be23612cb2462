namespace IxvoTran.Diagramming.Wpf.Fluent
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Provides extension methods for the diagram links.
    /// </summary>
    public static class DiagramLinkExtensions
    {
        /// <summary>
        /// Gets or sets the link's start point.
        /// </summary>
        public static T StartPoint<T>(this T diagramLink, System.Windows.Point value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // This sets the point directly. Origin and Destination are separate helpers in this
            // class.
            diagramLink.StartPoint = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the link's end point.
        /// </summary>
        public static T EndPoint<T>(this T diagramLink, System.Windows.Point value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.EndPoint = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the type of link.
        /// </summary>
        public static T Shape<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.LinkShape value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.Shape = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a Pen object that is used to draw the head of the link.
        /// </summary>
        public static T HeadPen<T>(this T diagramLink, System.Windows.Media.Pen value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.HeadPen = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the Brush object that is used to stroke the head of the link.
        /// </summary>
        public static T HeadStroke<T>(this T diagramLink, System.Windows.Media.Brush value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.HeadStroke = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the Brush object that is used to stroke the head of the link.
        /// </summary>
        public static T HeadStroke<T>(this T diagramLink, System.Windows.Media.Color color) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // A new SolidColorBrush is made on each call, so link heads do not share one brush
            // object.
            diagramLink.HeadStroke = new System.Windows.Media.SolidColorBrush(color);
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the Brush object that is used to stroke the head of the link.
        /// </summary>
        public static T HeadStroke<T>(this T diagramLink, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // The float angle widens to double. It is in degrees, and 0 runs color1 to color2 left
            // to right.
            diagramLink.HeadStroke = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the width of the stroke of the link's head.
        /// </summary>
        public static T HeadStrokeThickness<T>(this T diagramLink, double value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.HeadStrokeThickness = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the way a dotted line is drawn at the head of the link.
        /// </summary>
        public static T HeadStrokeDashStyle<T>(this T diagramLink, System.Windows.Media.DashStyle value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.HeadStrokeDashStyle = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the layout of the link's text label.
        /// </summary>
        public static T TextStyle<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.LinkTextStyle value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.TextStyle = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the head shape of the link.
        /// </summary>
        public static T HeadShape<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.Shape value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.HeadShape = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the base shape of the link.
        /// </summary>
        public static T BaseShape<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.Shape value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.BaseShape = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the breakpoint shape of the link.
        /// </summary>
        public static T IntermediateShape<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.Shape value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.IntermediateShape = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the head shape size.
        /// </summary>
        public static T HeadShapeSize<T>(this T diagramLink, double value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.HeadShapeSize = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the base shape size.
        /// </summary>
        public static T BaseShapeSize<T>(this T diagramLink, double value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.BaseShapeSize = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the breakpoint shape size.
        /// </summary>
        public static T IntermediateShapeSize<T>(this T diagramLink, double value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.IntermediateShapeSize = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the link's origin anchor.
        /// </summary>
        public static T OriginAnchor<T>(this T diagramLink, int value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // This takes a plain int index. The helper does not check it against the node's anchor
            // pattern.
            diagramLink.OriginAnchor = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the link's destination anchor.
        /// </summary>
        public static T DestinationAnchor<T>(this T diagramLink, int value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.DestinationAnchor = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the number of segments in the link's form.
        /// </summary>
        public static T SegmentCount<T>(this T diagramLink, int value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // The count is passed through unchanged, so any lower limit is up to the SegmentCount
            // property.
            diagramLink.SegmentCount = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a reference to an origin attached node.
        /// </summary>
        public static T Origin<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.DiagramNode value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // Chained order matters only as far as the property setters act on each other. This
            // helper just assigns.
            diagramLink.Origin = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a reference to a destination attached node.
        /// </summary>
        public static T Destination<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.DiagramNode value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.Destination = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the point, to which this link's origin is attached.
        /// </summary>
        public static T OriginConnection<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.ConnectionPoint value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // This sets a ConnectionPoint object, while OriginIndex sets an int. Each helper
            // writes only its own property.
            diagramLink.OriginConnection = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the point, to which this link's destination is attached.
        /// </summary>
        public static T DestinationConnection<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.ConnectionPoint value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.DestinationConnection = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the index of the connection point to which the link's origin is attached.
        /// </summary>
        public static T OriginIndex<T>(this T diagramLink, int value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // This is an int index with no range check in the helper.
            diagramLink.OriginIndex = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the index of the connection point to which the link's destination is attached.
        /// </summary>
        public static T DestinationIndex<T>(this T diagramLink, int value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.DestinationIndex = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets if the link will dynamically attach to and detach from nodes.
        /// </summary>
        public static T Dynamic<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.Dynamic = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a value indicating that the shape of the link's form will remain unchanged when the link is moved.
        /// </summary>
        public static T RetainForm<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.RetainForm = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to automatically adjust the form of the link when its origin/destination 
        /// point has been changed or when a node that the link is attached to has been moved/resized.
        /// </summary>
        public static T AutoRoute<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.AutoRoute = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the orientation of the link's form.
        /// </summary>
        public static T CascadeOrientation<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.Orientation value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.CascadeOrientation = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the origin of the link can be moved with the mouse.
        /// </summary>
        public static T AllowMoveStart<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.AllowMoveStart = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the destination of the link can be moved with the mouse.
        /// </summary>
        public static T AllowMoveEnd<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.AllowMoveEnd = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw crossings, when links cross over each other.
        /// </summary>
        public static T DrawCrossings<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.DrawCrossings = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the custom drawing mode of this link.
        /// </summary>
        public static T CustomDraw<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.CustomDraw value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // The generic T keeps the link's own type in the chain, unlike the non-generic
            // TableNode.CustomDraw helper.
            diagramLink.CustomDraw = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets a value indicating whether links should snap to nodes, when they are moved nearby.
        /// </summary>
        public static T AutoSnapToNode<T>(this T diagramLink, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            diagramLink.AutoSnapToNode = value;
            return diagramLink;
        }

        /// <summary>
        /// Gets or sets the type of handles that should be drawn when this link is selected.
        /// </summary>
        public static T HandlesStyle<T>(this T diagramLink, IxvoTran.Diagramming.Wpf.HandlesStyle value) where T : IxvoTran.Diagramming.Wpf.DiagramLink
        {
            // This helper applies to links only. The DiagramNodeExtensions.HandlesStyle helper is
            // a separate method.
            diagramLink.HandlesStyle = value;
            return diagramLink;
        }
    }
}
