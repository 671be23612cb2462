/*
 * Hosts a single DrawingVisual as this element's only visual child so callers can draw into it
 * through OpenDrawing; the overrides expose that child to WPF layout and rendering.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace A
{
    internal class DrawingElement : FrameworkElement
    {
        public DrawingElement()
        {
            this.childAnchors = new VisualCollection(this);
            this.drawingVisual = new DrawingVisual();
            var ignored = this.childAnchors.Add(this.drawingVisual);
        }

        /// <summary>
        /// The caller must close the returned DrawingContext before the new content is shown; each
        /// opening replaces what the visual held.
        /// </summary>
        public DrawingContext OpenDrawing()
        {
            return this.drawingVisual.RenderOpen();
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= this.childAnchors.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return this.childAnchors[index];
        }

        protected override int VisualChildrenCount
        {
            get { return this.childAnchors.Count; }
        }

        private VisualCollection childAnchors;
        private DrawingVisual drawingVisual;
    }
}
