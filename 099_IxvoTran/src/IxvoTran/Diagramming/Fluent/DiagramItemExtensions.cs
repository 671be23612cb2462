using System.Drawing;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="DiagramItem"/>.
    /// </summary> 
    public static class DiagramItemExtensions
    {
        /// <summary>
        /// Sets the <see cref="DiagramItem.Tag"/> property.
        /// </summary>
        public static T Tag<T>(this T diagramItem, object value) where T : DiagramItem
        {
            {
                // Every helper in this class assigns the property and returns the same instance
                // typed as T, so a chain started on a subclass keeps its subclass methods.
                diagramItem.Tag = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Id"/> property.
        /// </summary>
        public static T Id<T>(this T diagramItem, object value) where T : DiagramItem
        {
            {
                diagramItem.Id = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Font"/> property.
        /// </summary>
        public static T Font<T>(this T diagramItem, Font value) where T : DiagramItem
        {
            {
                diagramItem.Font = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Font"/> property.
        /// </summary>
        public static T Font<T>(this T diagramItem, string fontName, float fontSize) 
            where T : DiagramItem
        {
            {
                // A new Font is built on every call, and ownership passes to the item; reusing one
                // Font value across many items avoids creating a font object per call.
                diagramItem.Font = new Font(fontName, fontSize);
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.TextPadding"/> property.
        /// </summary>
        public static T TextPadding<T>(this T diagramItem, Thickness value) where T : DiagramItem
        {
            diagramItem.TextPadding = value;
            return diagramItem;
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.TextBrush"/> property.
        /// </summary>
        public static T TextBrush<T>(this T diagramItem, Drawing.Brush value) where T : DiagramItem
        {
            {
                diagramItem.TextBrush = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.TextBrush"/> property.
        /// </summary>
        public static T TextBrush<T>(this T diagramItem, Color color) 
            where T : DiagramItem
        {
            {
                // A new brush is allocated on every call; for many items, passing one shared brush
                // through the Brush overload avoids repeated allocation.
                diagramItem.TextBrush = new Drawing.SolidBrush(color);
                return diagramItem;
            }
        }
        
        /// <summary>
        /// Sets the <see cref="DiagramItem.TextBrush"/> property.
        /// </summary>
        public static T TextBrush<T>(this T diagramItem, Color color1, Color color2, float angle) 
            where T : DiagramItem
        {
            {                
                // The angle is passed straight through as the gradient direction, for example 90
                // for a top-to-bottom blend from color1 to color2.
                diagramItem.TextBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.Pen"/> property.
        /// </summary>
        public static T Pen<T>(this T diagramItem, Drawing.Pen value) where T : DiagramItem
        {
            {
                diagramItem.Pen = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Brush"/> property.
        /// </summary>
        public static T Brush<T>(this T diagramItem, Drawing.Brush value) where T : DiagramItem
        {
            {
                diagramItem.Brush = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Brush"/> property.
        /// </summary>
        public static T Brush<T>(this T diagramItem, Color color) 
            where T : DiagramItem
        {
            {
                diagramItem.Brush = new Drawing.SolidBrush(color);
                return diagramItem;
            }
        }
        
        /// <summary>
        /// Sets the <see cref="DiagramItem.Brush"/> property.
        /// </summary>
        public static T Brush<T>(this T diagramItem, Color color1, Color color2, float angle) 
            where T : DiagramItem
        {
            {                
                // Same gradient construction as the text brush overload; color1 is the start color
                // and color2 the end color along the angle.
                diagramItem.Brush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.Locked"/> property.
        /// </summary>
        public static T Locked<T>(this T diagramItem, bool value) where T : DiagramItem
        {
            {
                diagramItem.Locked = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Selected"/> property.
        /// </summary>
        public static T Selected<T>(this T diagramItem, bool value) where T : DiagramItem
        {
            {
                diagramItem.Selected = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.ZIndex"/> property.
        /// </summary>
        public static T ZIndex<T>(this T diagramItem, int value) where T : DiagramItem
        {
            {
                // ZIndex and LayerIndex are separate properties; setting one does not change the
                // other here.
                diagramItem.ZIndex = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.LayerIndex"/> property.
        /// </summary>
        public static T LayerIndex<T>(this T diagramItem, int value) where T : DiagramItem
        {
            {
                diagramItem.LayerIndex = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.ShadowBrush"/> property.
        /// </summary>
        public static T ShadowBrush<T>(this T diagramItem, Drawing.Brush value) where T : DiagramItem
        {
            {
                diagramItem.ShadowBrush = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.ShadowBrush"/> property.
        /// </summary>
        public static T ShadowBrush<T>(this T diagramItem, Color color) 
            where T : DiagramItem
        {
            {
                diagramItem.ShadowBrush = new Drawing.SolidBrush(color);
                return diagramItem;
            }
        }
        
        /// <summary>
        /// Sets the <see cref="DiagramItem.ShadowBrush"/> property.
        /// </summary>
        public static T ShadowBrush<T>(this T diagramItem, Color color1, Color color2, float angle) 
            where T : DiagramItem
        {
            {                
                // Shadow gradients follow the same argument order as the fill gradients: start
                // color, end color, angle.
                diagramItem.ShadowBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.ShadowOffsetX"/> property.
        /// </summary>
        public static T ShadowOffsetX<T>(this T diagramItem, float value) where T : DiagramItem
        {
            {
                // The horizontal and vertical offsets are set by separate calls, so a diagonal
                // shadow needs both ShadowOffsetX and ShadowOffsetY in the chain.
                diagramItem.ShadowOffsetX = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.ShadowOffsetY"/> property.
        /// </summary>
        public static T ShadowOffsetY<T>(this T diagramItem, float value) where T : DiagramItem
        {
            {
                diagramItem.ShadowOffsetY = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.Visible"/> property.
        /// </summary>
        public static T Visible<T>(this T diagramItem, bool value) where T : DiagramItem
        {
            {
                diagramItem.Visible = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.Printable"/> property.
        /// </summary>
        public static T Printable<T>(this T diagramItem, bool value) where T : DiagramItem
        {
            {
                diagramItem.Printable = value;
                return diagramItem;
            }
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramItem.ToolTip"/> property.
        /// </summary>
        public static T ToolTip<T>(this T diagramItem, string value) where T : DiagramItem
        {
            {
                diagramItem.ToolTip = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.IgnoreLayout"/> property.
        /// </summary>
        public static T IgnoreLayout<T>(this T diagramItem, bool value) where T : DiagramItem
        {
            {
                diagramItem.IgnoreLayout = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.Weight"/> property.
        /// </summary>
        public static T Weight<T>(this T diagramItem, float value) where T : DiagramItem
        {
            {
                diagramItem.Weight = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.HyperLink"/> property.
        /// </summary>
        public static T HyperLink<T>(this T diagramItem, string value) where T : DiagramItem
        {
            {
                diagramItem.HyperLink = value;
                return diagramItem;
            }
        }

        /// <summary>
        /// Sets the <see cref="DiagramItem.Style"/> property.
        /// </summary>
        public static T Style<T>(this T diagramItem, DiagramItemStyle value) where T : DiagramItem
        {
            {
                diagramItem.Style = value;
                return diagramItem;
            }
        }            
    }
}
