using System.Drawing;
using System.Windows;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="ContainerNode"/>.
    /// </summary> 
    public static class ContainerNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="ContainerNode.Shape"/> property.
        /// </summary>
        public static ContainerNode Shape(this ContainerNode containerNode, SimpleShape value)
        {
            // Several ContainerNode helpers return ContainerNode instead of T; after one of them,
            // later helpers see only ContainerNode.
            containerNode.Shape = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.HighlightPen"/> property.
        /// </summary>
        public static T HighlightPen<T>(this T containerNode, Drawing.Pen value) 
            where T : ContainerNode
        {
            containerNode.HighlightPen = value;
            return containerNode;
        }
        
         /// <summary>
        /// Sets the <see cref="ContainerNode.Margin"/> property.
        /// </summary>
        public static T Margin<T>(this T containerNode, float value) where T : ContainerNode
        {
            // Margin is a single float, not a Thickness, so one value sets the margin.
            containerNode.Margin = value;
            return containerNode;
        }        

        /// <summary>
        /// Sets the <see cref="ContainerNode.MinimumSize"/> property.
        /// </summary>
        public static T MinimumSize<T>(this T containerNode, SizeF value) where T : ContainerNode
        {
            containerNode.MinimumSize = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.Caption"/> property.
        /// </summary>
        public static ContainerNode Caption(this ContainerNode containerNode, string value) 
        {
            containerNode.Caption = value;
            return containerNode;
        }

       /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionBrush"/> property.
        /// </summary>
        public static ContainerNode CaptionBrush(this ContainerNode containerNode, Drawing.Brush value) 
        {
            containerNode.CaptionBrush = value;
            return containerNode;
        }
            
        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionBrush"/> property.
        /// </summary>
        public static ContainerNode CaptionBrush(this ContainerNode containerNode, Color color) 
        {
            containerNode.CaptionBrush = new Drawing.SolidBrush(color);
            return containerNode;
        }
        
        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionBrush"/> property.
        /// </summary>
        public static ContainerNode CaptionBrush(this ContainerNode containerNode, 
            Color color1, Color color2, float angle) 
            
        {
            {                
                // Builds a new linear gradient from color1 to color2 along the given angle on
                // every call.
                containerNode.CaptionBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return containerNode;
            }
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionHeight"/> property.
        /// </summary>
        public static ContainerNode CaptionHeight(this ContainerNode containerNode, float value)
        {
            containerNode.CaptionHeight = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionBackBrush"/> property.
        /// </summary>
        public static ContainerNode CaptionBackBrush(this ContainerNode containerNode, Drawing.Brush value) 
        {
            containerNode.CaptionBackBrush = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionBackBrush"/> property.
        /// </summary>
        public static ContainerNode CaptionBackBrush(this ContainerNode containerNode, Color color) 
        {
            containerNode.CaptionBackBrush = new Drawing.SolidBrush(color);
            return containerNode;
        }
        
        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionBackBrush"/> property.
        /// </summary>
        public static ContainerNode CaptionBackBrush(this ContainerNode containerNode, 
            Color color1, Color color2, float angle) 
        {
            containerNode.CaptionBackBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.CaptionFormat"/> property.
        /// </summary>
        public static ContainerNode CaptionFormat(this ContainerNode containerNode, StringFormat value)
        {
            containerNode.CaptionFormat = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.Folded"/> property.
        /// </summary>
        public static T Folded<T>(this T containerNode, bool value) where T : ContainerNode
        {
            // Folded and the two size properties are set independently; chain order decides which
            // assignment comes last.
            containerNode.Folded = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.Foldable"/> property.
        /// </summary>
        public static T Foldable<T>(this T containerNode, bool value) where T : ContainerNode
        {
            containerNode.Foldable = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.AutoGrow"/> property.
        /// </summary>
        public static T AutoGrow<T>(this T containerNode, bool value) where T : ContainerNode
        {
            containerNode.AutoGrow = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.AutoShrink"/> property.
        /// </summary>
        public static T AutoShrink<T>(this T containerNode, bool value) where T : ContainerNode
        {
            containerNode.AutoShrink = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.UnfoldedSize"/> property.
        /// </summary>
        public static T UnfoldedSize<T>(this T containerNode, SizeF value) where T : ContainerNode
        {
            containerNode.UnfoldedSize = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.FoldedSize"/> property.
        /// </summary>
        public static T FoldedSize<T>(this T containerNode, SizeF value) where T : ContainerNode
        {
            containerNode.FoldedSize = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.FoldIconSize"/> property.
        /// </summary>
        public static T FoldIconSize<T>(this T containerNode, float? value) where T : ContainerNode
        {
            // Nullable, so null can be passed as the fold icon size.
            containerNode.FoldIconSize = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.AllowAddChildren"/> property.
        /// </summary>
        public static T AllowAddChildren<T>(this T containerNode, bool value) where T : ContainerNode
        {
            containerNode.AllowAddChildren = value;
            return containerNode;
        }

        /// <summary>
        /// Sets the <see cref="ContainerNode.AllowRemoveChildren"/> property.
        /// </summary>
        public static T AllowRemoveChildren<T>(this T containerNode, bool value) where T : ContainerNode
        {
            containerNode.AllowRemoveChildren = value;
            return containerNode;
        }
        
        /// <summary>
        /// Sets the <see cref="ContainerNode.ClipChildren"/> property.
        /// </summary>
        public static T ClipChildren<T>(this T containerNode, bool value) where T : ContainerNode
        {
            containerNode.ClipChildren = value;
            return containerNode;
        }
    }
}
