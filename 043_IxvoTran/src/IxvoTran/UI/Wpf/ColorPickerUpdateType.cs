namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Specifies how much control parts will be updated when a new color is selected.
    /// </summary>
    public enum ColorPickerUpdateType
    {
        /// <summary>
        /// Tells the color picker to update all of its control parts.
        /// </summary>
        All = 0,
        /// <summary>
        /// Tells the color picker to update only controls which handle Hsl colors
        /// </summary>
        HslColors = 1,
        /// <summary>
        /// Tells the color picker to update only control parts which handle Rgb colors.
        /// </summary>
        RgbColors = 2 
    }
}
