namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// How a rating element's shape is stretched to its size.
    /// </summary>
    public enum RatingStretch
    {
        None,
        Fill,
        Uniform
    }
}
