namespace DorsaVel.Controls
{
    /// <summary>
    /// A tree view of nodes (Nodo) that loads their children when they expand.
    /// </summary>
    public class TreeViewExtendido : System.Windows.Controls.TreeView
    {
    }
}
