using System;
using System.Drawing;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Animations
{
    ///<summary>
    /// Base class for animations that target document items.
    ///</summary> 
    public class ItemAnimation : Animation
    {
        /// <summary>
        /// Item may be null; every subclass checks it before each update or completion, so an
        /// unbound animation runs without effect.
        /// </summary>
        private DiagramItem item;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemAnimation"/> class.
        /// </summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public ItemAnimation(DiagramItem item, AnimationOptions options)
            : base(null, options)
        {
            this.Item = item;
        }

        /// <summary>
        /// Gets or sets the item targeted by this animation.
        /// </summary>
        public DiagramItem Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// Linear blend per channel between the FromValue and ToValue colours. Example: delta 0.5
        /// from (255,0,0,0) to (255,200,100,0) gives (255,100,50,0). Both options must hold Color
        /// values or the casts throw.
        /// </summary>
        internal Color InterpolateColor(double animationDelta)
        {
            if (Options.FromValue != null && Options.ToValue != null)
            {
                var c1 = (Color)Options.FromValue;
                var c2 = (Color)Options.ToValue;
                // The results are truncated, not rounded; a delta outside 0..1 from an
                // overshooting easing function can give channels outside 0..255, which FromArgb
                // rejects.
#if XAMARIN
                // The Xamarin.Forms color's channels run from 0 to 1; they are taken as 0..255 here.
                return Color.FromArgb(
                    (int)(255 * (c1.A + animationDelta * (c2.A - c1.A))),
                    (int)(255 * (c1.R + animationDelta * (c2.R - c1.R))),
                    (int)(255 * (c1.G + animationDelta * (c2.G - c1.G))),
                    (int)(255 * (c1.B + animationDelta * (c2.B - c1.B)))
                );
#else
                return Color.FromArgb(
                    (int)(c1.A + animationDelta * (c2.A - c1.A)),
                    (int)(c1.R + animationDelta * (c2.R - c1.R)),
                    (int)(c1.G + animationDelta * (c2.G - c1.G)),
                    (int)(c1.B + animationDelta * (c2.B - c1.B))
                );
#endif
            }
            else
            {
                // Without both endpoints it ramps an opaque grey from black at 0 to white at 1.
                return Color.FromArgb(
                    (int)(255 * animationDelta),
                    (int)(255 * animationDelta),
                    (int)(255 * animationDelta));
            }
        }
    }

    /// <summary>
    /// Animates the transparency of a Diagram item over a set period of time.
    /// </summary>
    /// <example>
    /// <b>Example:</b> Fade in the target item during 1.5 seconds. Note that
    /// any animation needs to be started by using the <see cref="Animator.StartAnimation(Animation)"/> method.
    /// <code lang="C#">
    /// var options = new AnimationOptions()
    /// {
    ///     Duration = 1500,
    ///     KeepLastValue = true,
    ///     EasingFunction = EasingFunctions.OutExponential
    /// };
    /// var fadeInAnimation = new OpacityAnimation(diagram.Nodes[0], options);
    /// diagram.Animator.StartAnimation(fadeInAnimation);
    /// </code>
    ///	<code lang="VB">
    /// Dim options = New AnimationOptions
    /// options.Duration = 1500
    /// options.KeepLastValue = True
    /// options.EasingFunction = EasingFunctions.OutExponential
    /// Dim fadeInAnimation = New OpacityAnimation(diagram.Nodes(0), options)
    /// diagram.Animator.StartAnimation(fadeInAnimation)
    /// </code>
    /// </example>
    public class OpacityAnimation : ItemAnimation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpacityAnimation"/> class.
        /// </summary>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public OpacityAnimation(AnimationOptions options)
            : this(null, options)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpacityAnimation"/> class.
        /// </summary>
        /// <param name="item">The <see cref="DiagramItem"/> that this animation will target.</param>
        /// <param name="options">The animation options.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when an animation item ids is empty string or white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="options"/> is passed as null.
        /// </exception>
        public OpacityAnimation(DiagramItem item, AnimationOptions options)
            : base(item, options)
        {
        }

        ///<summary>
        /// Updates the animation with position in the animation sequence
        ///</summary>
        ///<param name="animationDelta">Normalized position in the animation sequence. Value of 0.0 indicates the beginning of the sequnce and 1.0 indicates its end.</param>
        protected override void UpdateAnimation(double animationDelta)
        {
            if (Item != null)
            {
                // The value is set through eco as a temporary override, leaving the Opacity
                // property itself unchanged while the animation runs.
                Item.eco(Command2.Opacity, (object)FloatValue(animationDelta));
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
                // The override is removed first; only with KeepLastValue is the end value written
                // to Opacity, otherwise the item goes back to its previous opacity.
                Item.ecq(Command2.Opacity);

                if (Options.KeepLastValue)
                    Item.Opacity = FloatValue(1);
                else
                    Item.Repaint();
            }
        }
    }
}
