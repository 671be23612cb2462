using System;
using System.Drawing;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Animations
{
    ///<summary>
    ///Animates the size of a shape.
    ///</summary> 
    public class PulseAnimation : ItemAnimation
    {
        ///<summary>
        ///Initializes a new instance of the <see cref="PulseAnimation"/> class.
        ///</summary>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public PulseAnimation(AnimationOptions options)
            : this(null, options)
        { }

        ///<summary>
        ///Initializes a new instance of the <see cref="PulseAnimation"/> class.
        ///</summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public PulseAnimation(DiagramItem item, AnimationOptions options)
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
                Item.eco(Command2.Pulse,
                    (object)FloatValue(animationDelta));
                InvalidatePulseArea();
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
                Item.ecq(Command2.Pulse);
                InvalidatePulseArea();
            }
        }

        private void InvalidatePulseArea()
        {
            if (Item.Parent != null)
            {
                // The pulse factors at delta 0 and 1 are assumed to be the extremes; the repaint
                // rectangle is scaled about its centre by the larger one.
                float maxFactor = Math.Max(FloatValue(0.0f), FloatValue(1.0f));

                RectangleF rect = Item.GetRepaintRect(false);
                rect = InternalUtils.ScaleRectCentered(rect, maxFactor, maxFactor);
                Item.Parent.Invalidate(rect);
            }
        }
    }
}
