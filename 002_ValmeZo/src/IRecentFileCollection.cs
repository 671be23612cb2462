using System.Collections;

namespace ValmeZo
{
    /// <summary>
    /// A list of recent files, split into the pinned ones and the others.
    /// </summary>
    public interface IRecentFileCollection
    {
        IEnumerable Pinned { get; }
        IEnumerable Unpinned { get; }
        void Remove(RecentFile file);
    }
}
