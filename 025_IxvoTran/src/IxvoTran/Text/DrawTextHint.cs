/*
 * Bundles the drawing context, text attributes and brush used to draw text. The context is fixed
 * at construction, while the attributes and brush can be replaced by code in the same assembly.
 */
using System.Windows;
using System.Windows.Media;

using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Text
{
    class DrawTextHint
    {
        private DrawingContext graphics;
        private ITextAttributes textAttributes;
        private Brush brush;

        public DrawTextHint(DrawingContext graphics, ITextAttributes textAttributes, Brush brush)
        {
            this.graphics = graphics;
            this.textAttributes = textAttributes;
            this.brush = brush;
        }

        public DrawingContext Graphics
        {
            get { return graphics; }
        }

        public ITextAttributes TextAttributes
        {
            get { return textAttributes; }
            internal set { textAttributes = value; }
        }

        public Brush Brush
        {
            get { return brush; }
            internal set { brush = value; }
        }
    }
}
