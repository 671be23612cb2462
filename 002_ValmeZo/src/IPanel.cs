namespace ValmeZo
{
    /// <summary>
    /// A panel of a sheet (a grid, a chart...).
    /// </summary>
    public interface IPanel
    {
        ISheet Sheet { get; }
    }
}
