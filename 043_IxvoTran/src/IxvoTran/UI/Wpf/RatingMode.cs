namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// How a rating value is rounded: to whole elements, to halves, or not at all.
    /// </summary>
    public enum RatingMode
    {
        Full,
        Half,
        Exact
    }
}
