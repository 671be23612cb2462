using System;
using System.Drawing;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Animations
{
    ///<summary>
    /// Animates the position of a node to create a 'no' effect.
    ///</summary> 
    public class ShakeAnimation : ItemAnimation
    {
        ///<summary>
        ///Initializes a new instance of the <see cref="ShakeAnimation"/> class.
        ///</summary>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public ShakeAnimation(AnimationOptions options)
            : this(null, options)
        { }

        ///<summary>
        ///Initializes a new instance of the <see cref="ShakeAnimation"/> class.
        ///</summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public ShakeAnimation(DiagramItem item, AnimationOptions options)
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
                Item.eco(Command2.Shake,
                    (object)FloatValue(animationDelta));
                InvalidateShakeArea();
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
                Item.ecq(Command2.Shake);
                InvalidateShakeArea();
            }
        }

        /// <summary>
        /// Horizontal version of the bounce area: both end offsets widen the rectangle, to the left
        /// when negative and to the right when positive.
        /// </summary>
        private void InvalidateShakeArea()
        {
            if (Item.Parent != null)
            {
                double[] points = new double[2] { FloatValue(0.0f), FloatValue(1.0f) };
                RectangleF rect = Item.GetRepaintRect(false);
                foreach (var point in points)
                {
                    if (point < 0.0)
                    {
                        rect.X += (float)point;
                        rect.Width += (float)Math.Abs(point);
                    }
                    else
                        rect.Width += (float)point;
                }
                Item.Parent.Invalidate(rect);
            }
        }
    }
}
