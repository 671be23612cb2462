/*
 * Hosts a single DrawingVisual so that content drawn in code appears inside a WPF element; the two
 * overrides report that child to WPF, which asks for it by index.
 */
namespace A {
    using System;
    using System.Windows;
    using System.Windows.Media;

    class VisualHost : FrameworkElement {
        private VisualCollection
            visuals;

        private DrawingVisual
            drawingVisual;

        public VisualHost() {
            visuals = new VisualCollection(this);
            drawingVisual = new DrawingVisual();
            visuals.Add(drawingVisual);
        }

        /// <summary>
        /// Each call starts new content that replaces the previous drawing once the returned
        /// context is closed.
        /// </summary>
        public DrawingContext OpenDrawing() {
            return drawingVisual.RenderOpen();
        }

        protected override Visual GetVisualChild(int index) {
            if (index < 0 || index >= visuals.Count)
                throw new ArgumentOutOfRangeException();

            return visuals[index];
        }

        protected override int VisualChildrenCount {
            get
            {
                return visuals.Count;
            }
        }
    }
}
