/*
 * Builds one shared default style for control nodes, set once in the static constructor: a white
 * fill, black text and outline, zero stroke thickness, a solid dash style and a partly see-through
 * gray shadow.
 */
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Represents the style of a <see cref="ControlNode"/> object.
    /// </summary>
    public class ControlNodeStyle : DiagramNodeStyle
    {
        #region RegularNodeStyle Members

        internal static readonly ControlNodeStyle Default;

        static ControlNodeStyle()
        {
            Default = new ControlNodeStyle();

            Default.FontFamily = "Microsoft Sans Serif";
            Default.FontSize = 9.00f;
            Default.FontStyle = IxvoTran.Drawing.FontStyle.Regular;
            Default.Brush = new SolidBrush(Microsoft.Maui.Graphics.Colors.White);
            Default.Stroke = new SolidBrush(Microsoft.Maui.Graphics.Colors.Black);
            Default.StrokeThickness = 0;
            Default.StrokeDashStyle = DashStyle.Solid;
            // Alpha 150 out of 255 leaves the shadow about 59% opaque.
            Default.ShadowBrush = new SolidBrush(Microsoft.Maui.Graphics.Color.FromRgba(169, 169, 169, 150));
            Default.TextBrush = new SolidBrush(Microsoft.Maui.Graphics.Colors.Black);
        }
        #endregion
    }
}
