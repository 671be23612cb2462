namespace IxvoTran.Common.WebForms
{
    /// <summary>
    /// Represents the position of the tick on the slider of the <see cref="ZoomControl" />.
    /// </summary>
    public enum TickPosition
    {
        /// <summary>
        /// No tick is displayed on the slider.
        /// </summary>
        None,
        /// <summary>
        /// The tick is displayed on the left side of the slider.
        /// </summary>
        Left,
        /// <summary>
        /// The tick is displayed on the right side of the slider.
        /// </summary>
        Right,
        /// <summary>
        /// Two ticks are displayed on the both sides of the slider.
        /// </summary>
        Both
    }
}
