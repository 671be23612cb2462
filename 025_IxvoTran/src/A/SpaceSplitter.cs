/*
 * Given an occupied Bounds inside an EmptySpace, lists the free strips left to its right, below
 * it, to its left and above it. Each strip runs the full height or width of the space, so
 * neighbouring strips overlap at the corners.
 */
using System.Collections;
using System.Windows;

namespace A
{
    internal class SpaceSplitter
    {
        private Rect bounds;

        private Rect emptySpace;

        public SpaceSplitter()
        {
            this.emptySpace = Rect.Empty;
            this.bounds = Rect.Empty;
        }

        public ArrayList GetRemainingSpaces()
        {
            ArrayList spaces = new ArrayList();
            // Each size is floored at 0.01, and a strip is kept only if larger than 0.01, so a
            // side with nothing left is dropped. Example: space (0, 0, 100, 50) with bounds (0, 0,
            // 40, 20) keeps only the right strip (40, 0, 60, 50) and the bottom strip (0, 20, 100,
            // 30).
            Rect rightPart = new Rect(Bounds.Right, EmptySpace.Y, System.Math.Max(0.01, System.Math.Abs(EmptySpace.Right - Bounds.Right)), EmptySpace.Height);
            if (rightPart.Width > 0.01)
            {
                spaces.Add(rightPart);
            }
            Rect bottomPart = new Rect(EmptySpace.X, Bounds.Bottom, EmptySpace.Width, System.Math.Max(0.01, System.Math.Abs(EmptySpace.Bottom - Bounds.Bottom)));
            if (bottomPart.Height > 0.01)
            {
                spaces.Add(bottomPart);
            }
            Rect leftPart = new Rect(EmptySpace.X, EmptySpace.Y, System.Math.Max(0.01, System.Math.Abs(Bounds.Left - EmptySpace.X)), EmptySpace.Height);
            if (leftPart.Width > 0.01)
            {
                spaces.Add(leftPart);
            }
            Rect topPart = new Rect(EmptySpace.X, EmptySpace.Y, EmptySpace.Width, System.Math.Max(0.01, System.Math.Abs(Bounds.Top - EmptySpace.Y)));
            if (topPart.Height > 0.01)
            {
                spaces.Add(topPart);
            }
            return spaces;
        }

        public Rect Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        public Rect EmptySpace
        {
            get
            {
                return this.emptySpace;
            }
            set
            {
                this.emptySpace = value;
            }
        }
    }
}
