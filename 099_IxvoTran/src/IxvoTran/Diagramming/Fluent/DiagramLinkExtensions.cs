using System.Drawing;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="DiagramLink"/>.
    /// </summary> 
    public static class DiagramLinkExtensions
    {
        /// <summary>
        /// Sets the <see cref="DiagramLink.StartPoint"/> property.
        /// </summary>
        public static T StartPoint<T>(this T diagramLink, PointF value) where T : DiagramLink
        {
            // Helpers run in call order, so where a chain sets both an endpoint and Origin or
            // Destination, whichever assignment comes last is the one left applied.
            diagramLink.StartPoint = value;            
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.EndPoint"/> property.
        /// </summary>
        public static T EndPoint<T>(this T diagramLink, PointF value) where T : DiagramLink
        {
            diagramLink.EndPoint = value;            
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.Shape"/> property.
        /// </summary>
        public static T Shape<T>(this T diagramLink, LinkShape value) where T : DiagramLink
        {
            diagramLink.Shape = value;            
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.HeadPen"/> property.
        /// </summary>
        public static T HeadPen<T>(this T diagramLink, Drawing.Pen value) where T : DiagramLink
        {
            diagramLink.HeadPen = value;
            return diagramLink;
        }

                
        /// <summary>
        /// Sets the <see cref="DiagramLink.Text"/> property.
        /// </summary>
        public static T Text<T>(this T diagramLink, string value) where T : DiagramLink
        {
            diagramLink.Text = value;            
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.TextStyle"/> property.
        /// </summary>
        public static T TextStyle<T>(this T diagramLink, LinkTextStyle value) where T : DiagramLink
        {
            diagramLink.TextStyle = value;            
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.TextAlignment"/> property.
        /// </summary>
        public static T TextAlignment<T>(this T diagramLink, StringAlignment value) 
            where T : DiagramLink
        {
            diagramLink.TextAlignment = value;            
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.HeadShape"/> property.
        /// </summary>
        public static T HeadShape<T>(this T diagramLink, Shape value) where T : DiagramLink
        {
            diagramLink.HeadShape = value;            
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.BaseShape"/> property.
        /// </summary>
        public static T BaseShape<T>(this T diagramLink, Shape value) where T : DiagramLink
        {
            diagramLink.BaseShape = value;            
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.IntermediateShape"/> property.
        /// </summary>
        public static T IntermediateShape<T>(this T diagramLink, Shape value) where T : DiagramLink
        {
            diagramLink.IntermediateShape = value;            
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.HeadShapeSize"/> property.
        /// </summary>
        public static T HeadShapeSize<T>(this T diagramLink, float value) where T : DiagramLink
        {
            diagramLink.HeadShapeSize = value;            
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.BaseShapeSize"/> property.
        /// </summary>
        public static T BaseShapeSize<T>(this T diagramLink, float value) where T : DiagramLink
        {
            diagramLink.BaseShapeSize = value;            
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.IntermediateShapeSize"/> property.
        /// </summary>
        public static T IntermediateShapeSize<T>(this T diagramLink, float value) where T : DiagramLink
        {
            diagramLink.IntermediateShapeSize = value;            
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.OriginAnchor"/> property.
        /// </summary>
        public static T OriginAnchor<T>(this T diagramLink, int value) where T : DiagramLink
        {
            // Anchor values are plain integers passed through unchecked; any range rules belong to
            // the DiagramLink property setter.
            diagramLink.OriginAnchor = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.DestinationAnchor"/> property.
        /// </summary>
        public static T DestinationAnchor<T>(this T diagramLink, int value) where T : DiagramLink
        {
            diagramLink.DestinationAnchor = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.SegmentCount"/> property.
        /// </summary>
        public static T SegmentCount<T>(this T diagramLink, int value) where T : DiagramLink
        {
            // Chain order matters when this is combined with Shape or point setters, since each
            // assignment takes effect immediately.
            diagramLink.SegmentCount = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.Origin"/> property.
        /// </summary>
        public static T Origin<T>(this T diagramLink, DiagramNode value) where T : DiagramLink
        {
            // Origin and Destination take any DiagramNode, so one Origin call serves every node
            // type.
            diagramLink.Origin = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.Destination"/> property.
        /// </summary>
        public static T Destination<T>(this T diagramLink, DiagramNode value) where T : DiagramLink
        {
            diagramLink.Destination = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.OriginConnection"/> property.
        /// </summary>
        public static T OriginConnection<T>(this T diagramLink, ConnectionPoint value) where T : DiagramLink
        {
            diagramLink.OriginConnection = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.DestinationConnection"/> property.
        /// </summary>
        public static T DestinationConnection<T>(this T diagramLink, ConnectionPoint value) 
            where T : DiagramLink
        {
            diagramLink.DestinationConnection = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.OriginIndex"/> property.
        /// </summary>
        public static T OriginIndex<T>(this T diagramLink, int value) where T : DiagramLink
        {
            diagramLink.OriginIndex = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.DestinationIndex"/> property.
        /// </summary>
        public static T DestinationIndex<T>(this T diagramLink, int value) where T : DiagramLink
        {
            diagramLink.DestinationIndex = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.Dynamic"/> property.
        /// </summary>
        public static T Dynamic<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.Dynamic = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.RetainForm"/> property.
        /// </summary>
        public static T RetainForm<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.RetainForm = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.AutoRoute"/> property.
        /// </summary>
        public static T AutoRoute<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.AutoRoute = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.CascadeOrientation"/> property.
        /// </summary>
        public static T CascadeOrientation<T>(this T diagramLink, Orientation value) where T : DiagramLink
        {
            diagramLink.CascadeOrientation = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.AllowMoveStart"/> property.
        /// </summary>
        public static T AllowMoveStart<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.AllowMoveStart = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.AllowMoveEnd"/> property.
        /// </summary>
        public static T AllowMoveEnd<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.AllowMoveEnd = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.DrawCrossings"/> property.
        /// </summary>
        public static T DrawCrossings<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.DrawCrossings = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.CustomDraw"/> property.
        /// </summary>
        public static T CustomDraw<T>(this T diagramLink, CustomDraw value) where T : DiagramLink
        {
            diagramLink.CustomDraw = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.AutoSnapToNode"/> property.
        /// </summary>
        public static T AutoSnapToNode<T>(this T diagramLink, bool value) where T : DiagramLink
        {
            diagramLink.AutoSnapToNode = value;
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.HandlesStyle"/> property.
        /// </summary>
        public static T HandlesStyle<T>(this T diagramLink, HandlesStyle value) where T : DiagramLink
        {
            diagramLink.HandlesStyle = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.BaseBrush"/> property.
        /// </summary>
        public static T BaseBrush<T>(this T diagramLink, Drawing.Brush value) where T : DiagramLink
        {
            diagramLink.BaseBrush = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.BaseBrush"/> property.
        /// </summary>
        public static T BaseBrush<T>(this T diagramLink, Color color) 
            where T : DiagramLink
        {
            diagramLink.BaseBrush = new Drawing.SolidBrush(color);
            return diagramLink;
        }
        
        /// <summary>
        /// Sets the <see cref="DiagramLink.BaseBrush"/> property.
        /// </summary>
        public static T BaseBrush<T>(this T diagramLink, Color color1, Color color2, float angle) 
            where T : DiagramLink
        {
            // Each link brush overload builds a new brush object; base, head and intermediate
            // brushes are separate and must each be set.
            diagramLink.BaseBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.HeadBrush"/> property.
        /// </summary>
        public static T HeadBrush<T>(this T diagramLink, Drawing.Brush value) where T : DiagramLink
        {
            diagramLink.HeadBrush = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.HeadBrush"/> property.
        /// </summary>
        public static T HeadBrush<T>(this T diagramLink, Color color) 
            where T : DiagramLink
        {
            diagramLink.HeadBrush = new Drawing.SolidBrush(color);
            return diagramLink;
        }
        
        /// <summary>
        /// Sets the <see cref="DiagramLink.HeadBrush"/> property.
        /// </summary>
        public static T HeadBrush<T>(this T diagramLink, Color color1, Color color2, float angle) 
            where T : DiagramLink
        {
            // The gradient argument order is the same as in the other brush overloads: start
            // color, end color, angle.
            diagramLink.HeadBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.IntermediateBrush"/> property.
        /// </summary>
        public static T IntermediateBrush<T>(this T diagramLink, Drawing.Brush value) where T : DiagramLink
        {
            diagramLink.IntermediateBrush = value;
            return diagramLink;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramLink.IntermediateBrush"/> property.
        /// </summary>
        public static T IntermediateBrush<T>(this T diagramLink, Color color) 
            where T : DiagramLink
        {
            diagramLink.IntermediateBrush = new Drawing.SolidBrush(color);
            return diagramLink;
        }
        
        /// <summary>
        /// Sets the <see cref="DiagramLink.IntermediateBrush"/> property.
        /// </summary>
        public static T IntermediateBrush<T>(this T diagramLink, Color color1, Color color2, float angle) 
            where T : DiagramLink
        {
            diagramLink.IntermediateBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
            return diagramLink;
        }

        /// <summary>
        /// Sets the <see cref="DiagramLink.CrossingRadius"/> property.
        /// </summary>
        public static T CrossingRadius<T>(this T diagramLink, float value) where T : DiagramLink
        {
            diagramLink.CrossingRadius = value;
            return diagramLink;
        }
    }
}
