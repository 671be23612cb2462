/*
 * A list of layout items whose combined bounding box is worked out on demand. Items may be Rect
 * values, INode objects or nested InfoArrays. Bounds and Center call GetBounds on every read, so
 * nested arrays are measured recursively and nothing is cached.
 */
using System.Windows;
using IxvoTran.Scripting;
using System.Collections.Generic;

namespace IxvoTran.Layout {
    internal class InfoArray {
        #region Members

        /// <summary>
        /// Each element is expected to be a Rect, an INode or an InfoArray. The setter can swap in
        /// a different list.
        /// </summary>
        private List<object> list;
        #endregion


        #region Constructors
        public InfoArray() {
            list = new List<object>();
        }
        #endregion

        /// <summary>
        /// Seeds the extremes from the first item, then widens them over every item, the first
        /// included again. Any item of another type makes the whole result Rect.Empty. An empty
        /// list yields Rect(0,0,0,0). Example: (0,0,10,10) and (5,-2,10,4) give minX 0, minY -2,
        /// maxX 15, maxY 10, so Rect(0,-2,15,12).
        /// </summary>
        public Rect GetBounds() {
            double maxX = 0, maxY = 0, minX = 0, minY = 0;

            Rect r = new Rect();
            if (InfoArrayList.Count > 0) {
                object objRectTemp = InfoArrayList[0];

                if (objRectTemp is Rect ||
                    objRectTemp is InfoArray ||
                    objRectTemp is Rect ||
                    objRectTemp is INode) {
                }
                else
                    return Rect.Empty;

                if (objRectTemp is INode)
                    r = ((INode)objRectTemp).Bounds;
                else if (objRectTemp is InfoArray)
                    r = ((InfoArray)objRectTemp).Bounds;
                else if (objRectTemp is Rect)
                    r = (Rect)objRectTemp;
                else if (objRectTemp is Rect)
                    r = (Rect)objRectTemp;
                else
                    return Rect.Empty;

                maxX = r.Right;
                maxY = r.Bottom;
                minX = r.Left;
                minY = r.Top;

            }
            for (int i = 0; i < InfoArrayList.Count; i++) {
                object objRectTemp = InfoArrayList[i];

                if (objRectTemp is Rect ||
                    objRectTemp is InfoArray ||
                    objRectTemp is Rect ||
                    objRectTemp is INode) {
                }
                else
                    return Rect.Empty;

                if (objRectTemp is INode)
                    r = ((INode)objRectTemp).Bounds;
                else if (objRectTemp is InfoArray)
                    r = ((InfoArray)objRectTemp).Bounds;
                else if (objRectTemp is Rect)
                    r = (Rect)objRectTemp;
                else if (objRectTemp is Rect)
                    r = (Rect)objRectTemp;
                else
                    return Rect.Empty;

                if (maxX < r.Right)
                    maxX = r.Right;
                if (maxY < r.Bottom)
                    maxY = r.Bottom;
                if (minX > r.Left)
                    minX = r.Left;
                if (minY > r.Top)
                    minY = r.Top;
            }

            // The extremes are ordered by construction, so Abs only keeps width and height
            // non-negative.
            return new Rect(minX, minY, System.Math.Abs(maxX - minX), System.Math.Abs(maxY - minY));
        }

        #region Properties
        public List<object> InfoArrayList {
            get { return list; }
            set { list = value; }
        }

        public Rect Bounds {
            get {
                return GetBounds();
            }
        }

        public Point Center {
            get {
                Rect r = Bounds;

                // The midpoint is taken from the freshly computed Bounds, so it also reflects any
                // nested content.
                return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
            }
        }
        #endregion

    }
}
