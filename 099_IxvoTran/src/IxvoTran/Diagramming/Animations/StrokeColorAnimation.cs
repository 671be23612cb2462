using System;
using System.Drawing;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Animations
{
    ///<summary> 
    ///Animates a diagram item's stroke color.
    ///</summary> 
    public class StrokeColorAnimation : ItemAnimation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StrokeColorAnimation"/> class.
        /// </summary>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public StrokeColorAnimation(AnimationOptions options)
            : this(null, options)
        { }

        ///<summary>
        ///Initializes a new instance of the <see cref="StrokeColorAnimation"/> class.
        ///</summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public StrokeColorAnimation(DiagramItem item, AnimationOptions options)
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
                Item.eco(Command2.StrokeColor,
                    (object)InterpolateColor(animationDelta));
                Item.Repaint();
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
                Item.ecq(Command2.StrokeColor);

                // Keeps the current effective width so that only the colour changes when the final
                // pen is stored.
                if (Options.KeepLastValue)
                    Item.Pen = new IxvoTran.Drawing.Pen(InterpolateColor(1.0), Item.EffectivePenWidth);
                else
                    Item.Repaint();
            }
        }
    }
}
