namespace IxvoTran.Diagramming.Silverlight.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Linq;    
    using IxvoTran.Diagramming.Silverlight;
    using System.Windows;

    /// <summary>
    /// This class represents an obstacle in a planar, axis-aligned grid.
    /// All free space have their Bounds modified depending on the new obstacle.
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
        /// Splits EmptySpace into up to four strips around Bounds (right, below, left, above). The
        /// strips overlap at the corners. Example: empty 0,0,100,100 and obstacle 40,40,20,20 give
        /// 60,0,40,100; 0,60,100,40; 0,0,40,100; and 0,0,100,40.
        /// </summary>
        public List<object> RecalculEmptySpaces()
        {
            // Boxed Rect values go into a List<object> so the result can be sorted with the object
            // comparers in this namespace.
            List<object> freeSpaces = new List<object>();
       
            // empty space on right of obstacle 
            Rect surface4 = new Rect(this.Bounds.Right, this.EmptySpace.Y, Math.Max(0.01, Math.Abs(this.EmptySpace.Right - this.Bounds.Right)), this.EmptySpace.Height);
            // Widths are clamped to at least 0.01, so a strip whose obstacle edge is flush with
            // the empty-space edge fails this test and is dropped.
            if (surface4.Width > 0.01)
                freeSpaces.Add(surface4);
                   
            // empty space below obstacle 
            Rect surface3 = new Rect(this.EmptySpace.X, this.Bounds.Bottom, this.EmptySpace.Width, Math.Max(0.01, Math.Abs(this.EmptySpace.Bottom - this.Bounds.Bottom)));
            if (surface3.Height > 0.01)
                freeSpaces.Add(surface3);
                        
            // empty space on left of obstacle
            Rect surface1 = new Rect(this.EmptySpace.X, this.EmptySpace.Y, Math.Max(0.01, Math.Abs(this.Bounds.Left - this.EmptySpace.X)), this.emptySpace.Height);
            if (surface1.Width > 0.01)
                freeSpaces.Add(surface1);

            // empty space above obstacle
            Rect surface2 = new Rect(this.EmptySpace.X, this.EmptySpace.Y, this.EmptySpace.Width, Math.Max(0.01, Math.Abs(this.Bounds.Top - this.EmptySpace.Y)));
            if (surface2.Height > 0.01)
                freeSpaces.Add(surface2);

            return freeSpaces;
        }
        
        /// <summary>
        /// Gets or sets the bounds of the obstacle
        /// </summary>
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

        /// <summary>
        /// Gets or sets the bounds of an empty space of the grid
        /// </summary>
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
