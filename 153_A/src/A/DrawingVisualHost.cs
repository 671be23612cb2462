/*
 * Hosts a single DrawingVisual inside a FrameworkElement: the constructor adds it as a visual
 * child, the child count is one, and GetVisualChild returns it for any index.
 */
namespace A
{
    using System.Windows;
    using System.Windows.Media;

    internal class DrawingVisualHost : FrameworkElement
    {
        private DrawingVisual visual;

        public DrawingVisualHost(DrawingVisual visual)
        {
            this.visual = visual;
            this.AddVisualChild(visual);
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.visual;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }
    }
}
