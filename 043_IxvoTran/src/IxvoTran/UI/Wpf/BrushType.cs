namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// The kind of brush a <see cref="BrushEditor"/> edits.
    /// </summary>
    public enum BrushType
    {
        None,
        Solid,
        Linear,
        Radial
    }
}
