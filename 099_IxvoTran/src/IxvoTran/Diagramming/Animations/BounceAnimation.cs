using System;
using System.Drawing;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Animations
{
    /// <summary>
    /// Animates the shape of a target node to create a bounce effect.
    /// </summary>
    public class BounceAnimation : ItemAnimation
    {
        ///<summary>
        ///Initializes a new instance of the <see cref="BounceAnimation"/> class.
        ///</summary>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public BounceAnimation(AnimationOptions options)
            : this(null, options)
        { }

        ///<summary>
        ///Initializes a new instance of the <see cref="BounceAnimation"/> class.
        ///</summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public BounceAnimation(DiagramItem item, AnimationOptions options)
            : base(item, options)
        { }

        ///<summary>
        /// Updates the animation with position in the animation sequence
        ///</summary>
        ///<param name="animationDelta">Normalized position in the animation sequence. Value of 0.0 indicates the beginning of the sequnce and 1.0 indicates its end.</param>
        protected override void UpdateAnimation(double animationDelta)
        {
            if (Item != null)
            {
                Item.eco(Command2.Bounce,
                    (object)FloatValue(animationDelta));
                InvalidateBounceArea();
            }
        }

        ///<summary>
        /// Called when animation is complete.
        ///</summary>
        ///<param name="e">Animation event args. The Parameter property will contain Animation instance that was completed.</param>    
        protected override void OnAnimationComplete(EventArgs e)
        {
            base.OnAnimationComplete(e);
            if (Item != null)
            {
                Item.ecq(Command2.Bounce);
                InvalidateBounceArea();
            }
        }

        /// <summary>
        /// Widens the repaint rectangle vertically by the bounce offsets at both ends of the range,
        /// so every position of the bounce is invalidated.
        /// </summary>
        private void InvalidateBounceArea()
        {
            if (Item.Parent != null)
            {
                // Only the values at delta 0 and 1 are used, so this assumes the extreme offsets
                // lie at the range ends.
                double[] points = new double[2] { FloatValue(0.0f), FloatValue(1.0f) };
                RectangleF rect = Item.GetRepaintRect(false);
                foreach (var point in points)
                {
                    // A negative offset moves the top up and adds height; a positive one adds
                    // height below. Example: offsets -5 and 8 turn Y=10, H=20 into Y=5, H=33.
                    if (point < 0.0)
                    {
                        rect.Y += (float)point;
                        rect.Height += (float)Math.Abs(point);
                    }
                    else
                        rect.Height += (float)point;
                }
                Item.Parent.Invalidate(rect);
            }
        }
    }
}
