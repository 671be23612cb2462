/*
 * Pairs an occupied rectangle with the free rectangle around it. It splits the free rectangle into
 * the strips left on each side of the occupied one. Both rectangles start as Rect.Empty and are
 * set through the properties.
 */
namespace IxvoTran.Diagramming.Wpf.Layout
{
    using System;
    using System.Collections;
    using System.Windows;

    /// <summary>
    /// Obstacle class. Contains certain object and known empty space hanging from him and around him.
    /// </summary>
    internal class Obstacle
    {
        private Rect obstacle;
        private Rect emptySpace;

        public Obstacle()
        {
            emptySpace = Rect.Empty;
            obstacle = Rect.Empty;
        }

        /// <summary>
        /// Recalculate not occupied place with new obstacle position or dimentions for future use.
        /// </summary>
        /// <returns>Array of new Rect</returns>
        public ArrayList RecalculEmptySpaces()
        {
            // Strips are added in the order right, bottom, left, top. Right and left span the full
            // free height and bottom and top the full free width, so neighbouring strips overlap
            // at the corners.
            ArrayList af = new ArrayList();

            // Each extent is the absolute gap with a floor of 0.01, and a strip is kept only when
            // it exceeds 0.01, so gaps of 0.01 or less are dropped. Free (0,0,100,80) with
            // occupied (0,0,30,20) yields right (30,0,70,80) and bottom (0,20,100,60); left and
            // top are dropped.
            Rect right = new Rect(this.Bounds.Right, this.EmptySpace.Y, Math.Max(0.01, Math.Abs(this.EmptySpace.Right - this.Bounds.Right)), this.EmptySpace.Height);

            if (right.Width > 0.01)
                af.Add(right);

            Rect bottom = new Rect(this.EmptySpace.X, this.Bounds.Bottom, this.EmptySpace.Width, Math.Max(0.01, Math.Abs(this.EmptySpace.Bottom - this.Bounds.Bottom)));
            if (bottom.Height > 0.01)
                af.Add(bottom);

            Rect left = new Rect(this.EmptySpace.X, this.EmptySpace.Y, Math.Max(0.01, Math.Abs(this.Bounds.Left - this.EmptySpace.X)), this.EmptySpace.Height);
            if (left.Width > 0.01)
                af.Add(left);

            Rect top = new Rect(this.EmptySpace.X, this.EmptySpace.Y, this.EmptySpace.Width, Math.Max(0.01, Math.Abs(this.Bounds.Top - this.EmptySpace.Y)));
            if (top.Height > 0.01)
                af.Add(top);

            return af;
        }

        public Rect Bounds
        {
            get
            {
                return obstacle;
            }
            set
            {
                obstacle = value;
            }
        }

        public Rect EmptySpace
        {
            get
            {
                return emptySpace;
            }
            set
            {
                emptySpace = value;
            }
        }
    }
}
