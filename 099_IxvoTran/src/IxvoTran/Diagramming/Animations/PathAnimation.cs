using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

using IxvoTran.Drawing;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Animations
{
    ///<summary> 
    ///Animates the position and/or rotation of a shape along a specified path.
    ///</summary> 
    public class PathAnimation : ItemAnimation
    {
        /// <summary>
        /// The animated path
        /// </summary>
        private IList<PointF> path;
        /// <summary>
        /// The length of the animated path
        /// </summary>
        private float pathLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathAnimation"/> class.
        /// </summary>
        /// <param name="path">The animated <see cref="GraphicsPath"/>.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public PathAnimation(GraphicsPath path, AnimationOptions options)
            : base(null, options)
        {
            // The path is cloned before flattening so the caller's GraphicsPath is not changed;
            // flattening turns curves into line segments for measuring length.
            GraphicsPath clone = (GraphicsPath)path.Clone();
            clone.Flatten();
#if MAUI
            this.path = new List<PointF>(GdiPointNames.ToPointFs(clone.PathPoints));
#else
            this.path = new List<PointF>(clone.PathPoints);
#endif
            // Length of the flattened polyline; together with animationDelta it picks the distance
            // travelled along the path.
#if MAUI
            pathLength = (float)InternalUtils.hpl(GdiPointNames.ToPointFs(clone.PathPoints));
#else
            pathLength = (float)InternalUtils.hpl(clone.PathPoints);
#endif

            clone.Dispose();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathAnimation"/> class.
        /// </summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="path">The animated <see cref="GraphicsPath"/>.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public PathAnimation(DiagramItem item, GraphicsPath path, AnimationOptions options)
            : base(item, options)
        {
            GraphicsPath clone = (GraphicsPath)path.Clone();
            clone.Flatten();
#if MAUI
            this.path = new List<PointF>(GdiPointNames.ToPointFs(clone.PathPoints));
#else
            this.path = new List<PointF>(clone.PathPoints);
#endif
#if MAUI
            pathLength = (float)InternalUtils.hpl(GdiPointNames.ToPointFs(clone.PathPoints));
#else
            pathLength = (float)InternalUtils.hpl(clone.PathPoints);
#endif

            clone.Dispose();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathAnimation"/> class.
        /// </summary>
        /// <param name="path">The points of the animated path.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public PathAnimation(IList<PointF> path, AnimationOptions options)
            : base(null, options)
        {
            // The caller's list is kept by reference, so changing it later alters the path, while
            // pathLength stays as measured here.
            this.path = path;
            pathLength = (float)InternalUtils.hpl(path.ToArray());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathAnimation"/> class.
        /// </summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="path">The points of the animated path.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public PathAnimation(DiagramItem item, IList<PointF> path, AnimationOptions options)
            : base(item, options)
        {
            this.path = path;
            pathLength = (float)InternalUtils.hpl(path.ToArray());
        }

        ///<summary>
        ///Updates the animation with position in the animation sequence
        ///</summary>
        ///<param name="animationDelta">Normalized position in the animation sequence. Value of 0.0 indicates the beginning of the sequnce and 1.0 indicates its end.</param>
        protected override void UpdateAnimation(double animationDelta)
        {
            if (Item != null)
            {
                // Example: delta 0.25 on a 200-long path gives the point 50 units along it.
                Item.eco(Command2.Location,
                    InternalUtils.PointAlongLength((float)animationDelta * pathLength, path));

                // Invalidates the whole diagram, since the item may be anywhere along the path.
                InvalidateDiagram();
            }
        }

        ///<summary>
        ///Called when animation is complete.
        ///</summary>
        ///<param name="e">Animation event args. The Parameter property will contain Animation instance that was completed.</param>
        protected override void OnAnimationComplete(EventArgs e)
        {
            base.OnAnimationComplete(e);
            if (Item != null)
            {
                Item.ecq(Command2.Location);
                if (Options.KeepLastValue)
                {
                    // Only nodes keep the final position, centred on the path's last point; links
                    // and other items return to their original place. An empty path makes the
                    // indexer throw here.
                    DiagramNode node = Item as DiagramNode;
                    if (node != null)
                        node.Bounds = InternalUtils.SetCenter(
                            node.Bounds, path[path.Count - 1]);
                }

                InvalidateDiagram();
            }
        }

        private void InvalidateDiagram()
        {
            if (Item.Parent != null)
                Item.Parent.Invalidate();
        }
    }
}
