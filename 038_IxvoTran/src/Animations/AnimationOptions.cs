namespace IxvoTran.Animations
{
    /// <summary>
    /// Specifies animation options.
    /// </summary>
    public class AnimationOptions
    {
        
        #region Fields and Construction

        /// <summary>
        /// Creates a new instance of the <see cref="AnimationOptions"/> class.
        /// </summary>
        public AnimationOptions()
        {
            // Duration is in milliseconds, so the default of 1000 plays the animation over one
            // second.
            Duration = 1000;
            // Null start and end values leave both ends unset; what an animation does with null is
            // decided by the code that consumes these options.
            FromValue = null;
            ToValue = null;
            AnimationType = AnimationType.Linear;
            // Null means no motion parameter is given for the chosen animation type.
            Param = null;
            EasingType = EasingType.EaseIn;
            Repeat = false;
            Reverse = false;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets animation duration in milliseconds.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Gets or sets animation start value.
        /// </summary>
        public object FromValue { get; set; }

        /// <summary>
        /// Gets or sets animation end value.
        /// </summary>
        public object ToValue { get; set; }

        /// <summary>
        /// Gets or sets 'motion' type of the animation.
        /// </summary>
        public AnimationType AnimationType { get; set; }

        /// <summary>
        /// Gets or sets the easing type of the animation.
        /// </summary>
        public EasingType EasingType { get; set; }

        /// <summary>
        /// Gets or sets motion parameter.
        /// </summary>
        public double? Param
        {
            get { return param; }
            set { param = value; }
        }

		/// <summary>
		/// Gets or sets repeat option.
		/// </summary>
		public bool Repeat
        {
            get { return repeat; }
            set { repeat = value; }
        }
        
        /// <summary>
		/// Gets or sets repeat count. Meaningless unless repeat is true.
		/// </summary>
		public int? RepeatCount
        {
            // The count is only read as meaningful when Repeat is true; null leaves it unset.
            get { return repeatCount; }
            set { repeatCount = value; }
        }

        /// <summary>
        /// Gets or sets reverse option.
        /// </summary>
        public bool Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }


        /// <summary>
        /// Not set in the constructor, so it starts as false through the field default.
        /// </summary>
        public bool KeepLastValue
        {
            get { return keepLastValue; }
            set { keepLastValue = value; }
        }
        #endregion

        double? param;
        bool repeat;
        int? repeatCount;
        bool reverse;
        bool keepLastValue;
    }
}
