namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Which rating value the elements show: the set value or the one under the pointer.
    /// </summary>
    internal enum RatingUpdateKind
    {
        Value,
        Pointed
    }
}
