using System;
#if XAMARIN
using Xamarin.Forms;
#elif MAUI
using Size = Microsoft.Maui.Graphics.Size;
using Rectangle = Microsoft.Maui.Graphics.Rect;
#endif
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Represents a custom chart component which is completely managed by the user.
    /// </summary>
    public class CustomComponent : Component
    {
        Func<double, double, Size> measureCallback;
        Action<IGraphics, Rectangle> drawCallback;

        /// <summary>
        /// Initializes a new instance of the CustomComponent class.
        /// </summary>
        public CustomComponent()
        {
        }

        /// <summary>
        /// Measures the size requirements of the component within the chart.
        /// </summary>
        /// <param name="maxWidth">The maximum width available to the chart.</param>
        /// <param name="maxHeight">The maximum height available to the chart.</param>
        /// <param name="context">Information about the context of the chart and its components.</param>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
            if (MeasureCallback != null)
            {
                var size = MeasureCallback(maxWidth, maxHeight);
                DesiredWidth = size.Width;
                DesiredHeight = size.Height;
            }
        }

        /// <summary>
        /// Draws the component by invoking the draw callback.
        /// </summary>
        /// <param name="context">Information about the context of the chart and its components.</param>
        public override void Draw(RenderContext context)
        {
            if (DrawCallback != null)
                DrawCallback(context.Graphics, new Rectangle(0, 0, ActualWidth, ActualHeight));
        }

        /// <summary>
        /// Gets or sets the callback used to calculate the component size.
        /// </summary>
        public Func<double, double, Size> MeasureCallback
        {
            get { return measureCallback; }
            set { measureCallback = value; }
        }

        /// <summary>
        /// Gets or sets the callback used to draw the custom component.
        /// </summary>
        public Action<IGraphics, Rectangle> DrawCallback
        {
            get { return drawCallback; }
            set { drawCallback = value; }
        }
    }
}
