namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Defines when a shadow or bevel effect is rendered.
    /// </summary>
    internal enum EffectPhase : int
    {
        /// <summary>
        /// Render the effect before the diagram item is filled.
        /// </summary>
        BeforeFill = 0,

        /// <summary>
        /// Render the effect after the diagram item is filled.
        /// </summary>
        AfterFill,

        /// <summary>
        /// Meaningful for bevel effect only - render the bevel after the diagram item's outline.
        /// </summary>
        AfterOutline,
    }
}
