namespace DorsaVel.Controls
{
    /// <summary>
    /// An item of a PaginaView.
    /// </summary>
    public interface IPaginaViewItem
    {
    }
}
