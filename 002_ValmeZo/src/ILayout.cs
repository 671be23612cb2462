using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// A node of a sheet's panel layout: a group of nodes laid out one way, or a panel.
    /// </summary>
    public interface ILayout
    {
        LayoutOrientation Orientation { get; }
        string ItemWidth { get; }
        string ItemHeight { get; }
        IEnumerable<ILayout> Items { get; }
        IPanel Panel { get; }
    }
}
