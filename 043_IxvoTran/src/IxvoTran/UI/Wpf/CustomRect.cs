using System.Windows;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// A rectangle whose sides can be moved one by one while the dock layout takes space from it;
    /// unlike <see cref="Rect"/> it keeps a negative width or height instead of throwing.
    /// </summary>
    public struct CustomRect
    {
        /// <summary>
        /// Initializes a new CustomRect.
        /// </summary>
        public CustomRect(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets or sets the x-coordinate of the left side.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the top side.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets the x-coordinate of the right side.
        /// </summary>
        public double Right
        {
            get { return Left + Width; }
        }

        /// <summary>
        /// Gets the y-coordinate of the bottom side.
        /// </summary>
        public double Bottom
        {
            get { return Top + Height; }
        }

        /// <summary>
        /// Gets the rectangle as a <see cref="System.Windows.Rect"/>, with a negative width or
        /// height taken as zero.
        /// </summary>
        public Rect Rect
        {
            get { return new Rect(Left, Top, System.Math.Max(0, Width), System.Math.Max(0, Height)); }
        }
    }
}
