namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Shape of the rating elements.
    /// </summary>
    public enum RatingShape
    {
        Star,
        Rectangle
    }
}
