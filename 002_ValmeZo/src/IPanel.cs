namespace ValmeZo
{
    /// <summary>
    /// A panel of a sheet.
    /// </summary>
    public interface IPanel
    {
    }
}
