using System.Windows;
using System.Drawing;

#if XAMARIN
using DrawingImage = Xamarin.Forms.ImageSource;
#elif MAUI
using DrawingImage = Microsoft.Maui.Graphics.IImage;
#else
using DrawingImage = System.Drawing.Image;
#endif

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="TableNode"/>.
    /// </summary> 
    public static class TableNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="TableNode.ColumnCount"/> property.
        /// </summary>
        public static T ColumnCount<T>(this T tableNode, int value) where T : TableNode
        {
            // Column and row counts are plain assignments; any effect on existing cells is decided
            // by the TableNode property setters.
            tableNode.ColumnCount = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.RowCount"/> property.
        /// </summary>
        public static T RowCount<T>(this T tableNode, int value) where T : TableNode
        {
            tableNode.RowCount = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.Shape"/> property.
        /// </summary>
        public static T Shape<T>(this T tableNode, SimpleShape value) where T : TableNode
        {
            tableNode.Shape = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CellFrameStyle"/> property.
        /// </summary>
        public static T CellFrameStyle<T>(this T tableNode, CellFrameStyle value) where T : TableNode
        {
            tableNode.CellFrameStyle = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.ConnectionStyle"/> property.
        /// </summary>
        public static T ConnectionStyle<T>(this T tableNode, TableConnectionStyle value) where T : TableNode
        {
            tableNode.ConnectionStyle = value;
            return tableNode;
        }
                     
        /// <summary>
        /// Sets the <see cref="TableNode.CustomDraw"/> property.
        /// </summary>
        public static TableNode CustomDraw(this TableNode tableNode, CustomDraw value) 
        {
            {
                // Returns TableNode rather than T, so a chain through this call loses any
                // TableNode subclass type.
                tableNode.CustomDraw = value;
                return tableNode;
            }
        } 

        /// <summary>
        /// Sets the <see cref="TableNode.CellCustomDraw"/> property.
        /// </summary>
        public static T CellCustomDraw<T>(this T tableNode, CustomDraw value) where T : TableNode
        {
            {
                tableNode.CellCustomDraw = value;
                return tableNode;
            }
        }   

        /// <summary>
        /// Sets the <see cref="TableNode.ColumnWidth"/> property.
        /// </summary>
        public static T ColumnWidth<T>(this T tableNode, float value) where T : TableNode
        {
            tableNode.ColumnWidth = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.RowHeight"/> property.
        /// </summary>
        public static T RowHeight<T>(this T tableNode, float value) where T : TableNode
        {
            tableNode.RowHeight = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CurrentScrollRow"/> property.
        /// </summary>
        public static T CurrentScrollRow<T>(this T tableNode, int value) where T : TableNode
        {
            // The value is passed through unchanged; it is set separately from Scrollable.
            tableNode.CurrentScrollRow = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.RowAnchorPattern"/> property.
        /// </summary>
        public static T RowAnchorPattern<T>(this T tableNode, AnchorPattern value) 
            where T : TableNode
        {
            tableNode.RowAnchorPattern = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.Image"/> property.
        /// </summary>
        public static T Image<T>(this T tableNode, DrawingImage value) where T : TableNode
        {
            tableNode.Image = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.ImageAlign"/> property.
        /// </summary>
        public static T ImageAlign<T>(this T tableNode, Drawing.ImageAlign value) where T : TableNode
        {
            tableNode.ImageAlign = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.ImagePadding"/> property.
        /// </summary>
        public static T ImagePadding<T>(this T tableNode, Thickness? value) where T : TableNode
        {
            // Nullable, so null can be passed as the padding value.
            tableNode.ImagePadding = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CaptionBackBrush"/> property.
        /// </summary>
        public static T CaptionBackBrush<T>(this T tableNode, Drawing.Brush value) where T : TableNode
        {
            tableNode.CaptionBackBrush = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CaptionBackBrush"/> property.
        /// </summary>
        public static T CaptionBackBrush<T>(this T tableNode, Color color) 
            where T : TableNode
        {
            {
                // A new brush is allocated on every call; caption, caption background and cell
                // text each take their own brush.
                tableNode.CaptionBackBrush = new Drawing.SolidBrush(color);
                return tableNode;
            }
        }
        
        /// <summary>
        /// Sets the <see cref="TableNode.CaptionBackBrush"/> property.
        /// </summary>
        public static T CaptionBackBrush<T>(this T tableNode, Color color1, 
            Color color2, float angle) where T : TableNode
        {
            {                
                // Same gradient argument order as the other brush overloads: start color, end
                // color, angle.
                tableNode.CaptionBackBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return tableNode;
            }
        }

        /// <summary>
        /// Sets the <see cref="TableNode.Caption"/> property.
        /// </summary>
        public static T Caption<T>(this T tableNode, string value) where T : TableNode
        {
            tableNode.Caption = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CaptionBrush"/> property.
        /// </summary>
        public static T CaptionBrush<T>(this T tableNode, Drawing.Brush value) where T : TableNode
        {
            tableNode.CaptionBrush = value;
            return tableNode;
        }
            
        /// <summary>
        /// Sets the <see cref="TableNode.CaptionBrush"/> property.
        /// </summary>
        public static T CaptionBrush<T>(this T tableNode, Color color) 
            where T : TableNode
        {
            {
                tableNode.CaptionBrush = new Drawing.SolidBrush(color);
                return tableNode;
            }
        }
        
        /// <summary>
        /// Sets the <see cref="TableNode.CaptionBrush"/> property.
        /// </summary>
        public static T CaptionBrush<T>(this T tableNode, Color color1, 
            Color color2, float angle) where T : TableNode
        {
            {                
                tableNode.CaptionBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return tableNode;
            }
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CellTextBrush"/> property.
        /// </summary>
        public static T CellTextBrush<T>(this T tableNode, Drawing.Brush value) where T : TableNode
        {
            tableNode.CellTextBrush = value;
            return tableNode;
        }
            
        /// <summary>
        /// Sets the <see cref="TableNode.CellTextBrush"/> property.
        /// </summary>
        public static T CellTextBrush<T>(this T tableNode, Color color) 
            where T : TableNode
        {
            {
                tableNode.CellTextBrush = new Drawing.SolidBrush(color);
                return tableNode;
            }
        }
        
        /// <summary>
        /// Sets the <see cref="TableNode.CellTextBrush"/> property.
        /// </summary>
        public static T CellTextBrush<T>(this T tableNode, Color color1, 
            Color color2, float angle) where T : TableNode
        {
            {
                tableNode.CellTextBrush = new Drawing.LinearGradientBrush(color1, color2, angle);
                return tableNode;
            }
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CaptionFormat"/> property.
        /// </summary>
        public static T CaptionFormat<T>(this T tableNode, StringFormat value) 
            where T : TableNode
        {
            tableNode.CaptionFormat = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.CaptionHeight"/> property.
        /// </summary>
        public static T CaptionHeight<T>(this T tableNode, float value) where T : TableNode
        {
            tableNode.CaptionHeight = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.EnableStyledText"/> property.
        /// </summary>
        public static T EnableStyledText<T>(this T tableNode, bool value) where T : TableNode
        {
            tableNode.EnableStyledText = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.Scrollable"/> property.
        /// </summary>
        public static T Scrollable<T>(this T tableNode, bool value) where T : TableNode
        {
            tableNode.Scrollable = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.AllowResizeColumns"/> property.
        /// </summary>
        public static T AllowResizeColumns<T>(this T tableNode, bool value) where T : TableNode
        {
            tableNode.AllowResizeColumns = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.AllowResizeRows"/> property.
        /// </summary>
        public static T AllowResizeRows<T>(this T tableNode, bool value) where T : TableNode
        {
            tableNode.AllowResizeRows = value;
            return tableNode;
        }

        /// <summary>
        /// Sets the <see cref="TableNode.OffsetHeaderRows"/> property.
        /// </summary>
        public static T OffsetHeaderRows<T>(this T tableNode, bool value) where T : TableNode
        {
            tableNode.OffsetHeaderRows = value;
            return tableNode;
        }
            
        /// <summary>
        /// Sets the <see cref="TableNode.HighlightedRow"/> property.
        /// </summary>
        public static T HighlightedRow<T>(this T tableNode, int value) where T : TableNode
        {
            // Takes a row index as an int, passed straight through to the property.
            tableNode.HighlightedRow = value;
            return tableNode;
        }
    }
}
