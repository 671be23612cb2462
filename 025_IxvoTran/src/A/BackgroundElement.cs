/*
 * Paints a diagram's backdrop as a WPF element sized to the diagram bounds. OnRender draws, in
 * order, the background fill, the background image, the lanes, the diagram.ZW call with the
 * drawing context, and the grid, so each later layer covers the earlier ones.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class BackgroundElement : UIElement
    {
        private Diagram diagram;

        public BackgroundElement(Diagram diagram)
        {
            this.diagram = diagram;
        }
        /// <summary>
        /// Ignores the available size; layout always takes the diagram's own bounds.
        /// </summary>
        protected override Size MeasureCore(Size availableSize)
        {
            return diagram.Bounds.Size;
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            DrawBackground(drawingContext);
            if(diagram.BackgroundImage != null)
            {
                if(diagram.RenderOptions.EnableBackgroundImage)
                    IxvoTran.Utilities.DrawImage(
                       drawingContext, diagram.BackgroundImage, diagram.Bounds,
                       diagram.BackgroundImageAlign, diagram.MeasureUnit);
            }

            if(diagram.EnableLanesEffective)
                diagram.LaneGrid.MK(drawingContext);

            diagram.ZW(new DiagramEventArgs(drawingContext));
            diagram.DrawGrid(drawingContext);
        }
        internal void DrawBackground(DrawingContext context)
        {
            if(this.diagram.RenderOptions.EnableBackground)
            {
                // A null Background falls back to Transparent, so the rectangle is still drawn.
                Brush brush = this.diagram.Background ?? Brushes.Transparent;
                context.DrawRectangle(
                    brush, null, this.diagram.Bounds);
            }
        }
    }
}
