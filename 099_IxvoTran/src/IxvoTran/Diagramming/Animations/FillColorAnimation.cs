using System;
using System.Drawing;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Animations
{
    ///<summary>
    /// Animates a diagram item's fill color.
    ///</summary> 
    public class FillColorAnimation : ItemAnimation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FillColorAnimation"/> class.
        /// </summary>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public FillColorAnimation(AnimationOptions options)
            : this(null, options)
        { }

        ///<summary>
        ///Initializes a new instance of the <see cref="FillColorAnimation"/> class.
        ///</summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public FillColorAnimation(DiagramItem item, AnimationOptions options)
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
                // The colour is passed as a temporary override, so the item's Brush stays
                // untouched until completion.
                Item.eco(Command2.FillColor,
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
                // After the override is cleared, KeepLastValue stores the end colour as a new
                // solid brush; this replaces any non-solid brush the item had.
                Item.ecq(Command2.FillColor);

                if (Options.KeepLastValue)
                    Item.Brush = new IxvoTran.Drawing.SolidBrush(InterpolateColor(1.0));
                else
                    Item.Repaint();
            }
        }
    }
}
