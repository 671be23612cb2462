using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// A UI element used to draw an arbitrary data in diagram's background.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The grid layer is one of the most important visual elements
    /// in the <see cref="IxvoTran.Diagramming">Diagram</see>
    /// control. It draws <see cref="Diagram.Background">Background</see>,
    /// <see cref="Diagram.BackgroundImage">BackgroundImage</see> and
    /// optionally <see cref="Diagram.Grid">Grid</see>.
    /// </para>
    /// <para>
    /// Since the grid layer renders the diagram's background as
    /// a part of the diagram's visual tree, other elements can be
    /// freely positioned with the first possibility of intersecting
    /// the diagram's background.
    /// </para>
    /// </remarks>
    internal class GridLayer : UIElement
    {
        private Diagram parent;

        /// <summary>
        /// Creates a <b>GridLayer</b> object with the specified parent.
        /// </summary>
        /// <param name="parent">
        /// The diagram, which the grid layer is associated with.
        /// </param>
        public GridLayer(Diagram parent)
            : base()
        {
            this.parent = parent;
        }

        /// <summary>
        /// Measures the desired size of the diagram's background's grid layer.
        /// </summary>
        /// <param name="availableSize">Ignored.</param>
        protected override Size MeasureCore(Size availableSize)
        {
            // The layer always takes the diagram's full bounds, whatever space is offered.
            return parent.Bounds.Size;
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            // A null viewport is passed, so grid drawing gets no clipping area from the on-screen
            // render.
            this.Render(drawingContext, parent.ScrollX, parent.ScrollY, null);
        }

        /// <summary>
        /// Paint order matters: background, then image, then lanes, then user drawing, then grid,
        /// so each layer is drawn over the one before it and the grid ends up on top.
        /// </summary>
        internal void Render(DrawingContext drawingContext, double scrollX, double scrollY, Rect? viewport)
        {
            DrawBack(drawingContext);

            if (parent.BackgroundImage != null && parent.RenderOptions.EnableBackgroundImage)
                Utilities.DrawImage(drawingContext, parent.BackgroundImage,
                    parent.Bounds, parent.BackgroundImageAlign, parent.MeasureUnit);

            if (parent.EnableLanesEffective)
                parent.LaneGrid.RenderFirst(drawingContext, scrollX, scrollY);

            // The DrawBackground event runs after lanes and before the grid, so custom drawing
            // covers lanes but not grid lines.
            parent.RaiseDrawBackground(new DiagramEventArgs(drawingContext));
            parent.DrawGrid(drawingContext, viewport);
        }

        internal void DrawBack(DrawingContext graphics)
        {
            {
                // paint the background of the view
                if (parent.RenderOptions.EnableBackground)
                {
                    // A null background is painted transparent, so the full-bounds rectangle is
                    // still drawn.
                    Brush brush = parent.Background ?? Brushes.Transparent;
                    graphics.DrawRectangle(brush, null, parent.Bounds);
                }
            }
        }

    }
}
