/*
 * Splits a free rectangle (avorban2) around a rectangle inside it (avorban1) into the strips of
 * free space that remain, which MinimalArea uses to maintain its list of free rectangles.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Layout
{
    internal class Obstacle
    {
        private Windows.Foundation.Rect _viastacelBinn;
        private Windows.Foundation.Rect _viastacelBurg;

        /// <summary>
        ///   construct a new obstacle instance
        /// </summary>
        public Obstacle()
        {
            _viastacelBurg = Windows.Foundation.Rect.Empty;
            _viastacelBinn = Windows.Foundation.Rect.Empty;
        }

        /// <summary>
        ///   calculates a new list of obstacles differences to the old one
        /// </summary>
        public List<object> GetRectsFromObstacle()
        {
            // Up to four strips are produced, each spanning the whole outer rect in the other
            // direction, so they may overlap: right of avorban1, from avorban1.Bottom to
            // avorban2.Bottom, left of avorban1, and above avorban1.Top.
            List<object> newRects = new List<object>();

            var iRight = avorban1.Right;
            var iTop = avorban2.Y;
            // Sizes are clamped to at least 0.01 and strips no larger than that are dropped, so a
            // side where the inner rect touches the outer edge yields nothing. Example: outer
            // (0,0,100,50) and inner (0,0,30,20) give only (30,0,70,50) and (0,20,100,30).
            var iWidth = Math.Max(0.01, Math.Abs(avorban2.Right - avorban1.Right));
            var iHeight = avorban2.Height;

            var rightByRect = new Windows.Foundation.Rect(iRight, iTop, iWidth, iHeight);
            if (rightByRect.Width > 0.01)
                newRects.Add(rightByRect);

            var rectTop = new Windows.Foundation.Rect(avorban2.X, avorban1.Bottom, avorban2.Width,
                Math.Max(0.01, Math.Abs(avorban2.Bottom - avorban1.Bottom)));
            if (rectTop.Height > 0.01)
                newRects.Add(rectTop);

            var rectLeft = new Windows.Foundation.Rect(avorban2.X, avorban2.Y, Math.Max(0.01, Math.Abs(avorban1.Left - avorban2.X)),
                avorban2.Height);
            if (rectLeft.Width > 0.01)
                newRects.Add(rectLeft);

            var trAtLeft = new Windows.Foundation.Rect(avorban2.X, avorban2.Y, avorban2.Width,
                Math.Max(0.01, Math.Abs(avorban1.Top - avorban2.Y)));
            if (trAtLeft.Height > 0.01)
                newRects.Add(trAtLeft);

            return newRects;
        }

        #region Properties

        public Windows.Foundation.Rect avorban1
        {
            set { _viastacelBinn = value; }
            get { return _viastacelBinn; }
        }

        public Windows.Foundation.Rect avorban2
        {
            set { _viastacelBurg = value; }
            get { return _viastacelBurg; }
        }

        #endregion
    }
}
