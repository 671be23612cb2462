using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Represents information about a hit test.
    /// </summary>
    internal sealed class HitTestInfo
    {

        /// <summary>
        /// x and y are the hit point after all pushed offsets have been applied; PushOffset and
        /// PopOffset must be called in matching pairs so the point returns to its original value.
        /// </summary>
        private float x;
        private float y;
        private ITransformService transform;

        /// <summary>
        /// Holds each pushed offset so PopOffset can subtract exactly what was added, in reverse
        /// order.
        /// </summary>
        private Stack<SizeF> offsets;

        private IComponent hitElement;
        private object hitGlyph;

        private RectangleF clip;
        /// <summary>
        /// Saved outer clips; the current clip is kept apart in the clip field, so the stack holds
        /// one entry per PushClip still in effect.
        /// </summary>
        private Stack<RectangleF> clips;

        /// <summary>
        /// Initializes a new instance of the <see cref="HitTestInfo"/> class.
        /// </summary>
        /// <param name="x">The x coordinate of the hit point.</param>
        /// <param name="y">The y coordinate of the hit point.</param>
        /// <param name="transform">Refernce to an object implementing the <see cref="ITransformService"/> interface.</param>
        public HitTestInfo(float x, float y, ITransformService transform)
        {
            this.x = x;
            this.y = y;
            this.transform = transform;

            this.offsets = new Stack<SizeF>();
            
            this.hitElement = null;
            this.hitGlyph = null;
 
            // An empty clip means no clipping yet, so the first PushClip takes its rectangle as is
            // instead of intersecting with an empty one.
            this.clip = RectangleF.Empty;
            this.clips = new Stack<RectangleF>();
        }

        /// <summary>
        /// Pushes an offset.
        /// </summary>
        /// <param name="dx">Offset on X axis.</param>
        /// <param name="dy">Offset on Y axis.</param>
        /// <remarks>
        /// <see cref="IReportItem.HitTest"/> incrementally offsets the hit point
        /// while recursing items in composite items' hierarchy. The
        /// <see cref="PushOffset"/> and <see cref="PopOffset"/> methods allow
        /// scoping the offset of the result point to specific branches.
        /// </remarks>
        public void PushOffset(float dx, float dy)
        {
            x += dx;
            y += dy;
            // Popping with an empty stack throws InvalidOperationException, so every pop needs an
            // earlier push.
            offsets.Push(new SizeF(dx, dy));
        }

        /// <summary>
        /// Pops an offset.
        /// </summary>
        public void PopOffset()
        {
            SizeF offset = offsets.Pop();
            x -= offset.Width;
            y -= offset.Height;
        }

        /// <summary>
        /// Pushes a clipping region.
        /// </summary>
        /// <param name="clip">Clipping region to push.</param>
        /// <remarks>
        /// <para>
        /// <see cref="IReportItem.HitTest"/>, clips the hit point against
        /// rectangular regions while visiting report items in order to make
        /// sure container items do not report a hit for points falling into
        /// their children's bounds but clipped from view.
        /// </para>
        /// <para>The <see cref="PushClip"/> and <see cref="PopClip"/> methods
        /// allow scoping the clipping to specific branches.</para>
        /// </remarks>
        public void PushClip(RectangleF clip)
        {
            // Nested clips only shrink: a 0,0,100,100 clip pushed inside 50,50,100,100 leaves
            // 50,50,50,50. Rectangles that do not overlap intersect to an empty rectangle, which
            // stays empty for any further nested push.
            RectangleF newClip = clips.Count == 0 ? 
                clip : RectangleF.Intersect(clip, this.clip);

            // The outer clip is saved before the field is replaced, so PopClip restores it as it
            // was, not a recomputed intersection.
            clips.Push(this.clip);
            this.clip = newClip;
        }

        /// <summary>
        /// Pops a clipping region.
        /// </summary>
        public void PopClip()
        {
            // Throws on an unbalanced pop, just as PopOffset does.
            clip = clips.Pop();
        }

        public Location ClientToDocument(Point point)
        {
            return transform.ClientToDocument(point);
        }

        public float ClientToDocument(float distance)
        {
            return transform.ClientToDocument(distance);
        }

        /// <summary>
        /// Gets the X offset for the hit test.
        /// </summary>
        public float X
        {
            get { return x; }
        }

        /// <summary>
        /// Gets the Y offset for the hit test.
        /// </summary>
        public float Y
        {
            get { return y; }
        }

        /// <summary>
        /// Gets or sets a reference to the element that was hit.
        /// </summary>
        /// <value>A reference to an object implementing the <see cref="IComponent"/> interface.</value>
        public IComponent HitElement
        {
            get { return hitElement; }
            set { hitElement = value; }
        }

        /// <summary>
        /// Gets or sets an object identifing a selection handle that was hit.
        /// </summary>
        public object HitGlyph
        {
            get { return hitGlyph; }
            set { hitGlyph = value; }
        }

        /// <summary>
        /// Gets the current clipping region.
        /// </summary>
        /// <value>The current clipping region.</value>
        public RectangleF Clip
        {
            get { return clip; }
        }
    }
}
