/*
 * Plain holder for a window's placement: its location, its size and its minimum and maximum sizes,
 * set together by the four-argument constructor or one at a time through the properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxvoTran.UI.Wpf
{
    class WindowPosition
    {
        /// <summary>
        /// Leaves the location at the origin and all three sizes at zero width and height.
        /// </summary>
        public WindowPosition()
        { 
            
        }

        /// <summary>
        /// The values are stored as given; size is not checked against minSize or maxSize.
        /// </summary>
        public WindowPosition(Point location, Size size, Size minSize, Size maxSize)
        {
            Location = location;
            Size = size;
            MinSize = minSize;
            MaxSize = maxSize;
        }

        Point location;
        Size size;
        Size minSize;
        Size maxSize;

        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        public Size MinSize
        {
            get { return minSize; }
            set { minSize = value; }
        }

        public Size MaxSize
        {
            get { return maxSize; }
            set { maxSize = value; }
        }
         
    }
}
