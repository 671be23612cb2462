using System.Collections.ObjectModel;

namespace ValmeZo
{
    /// <summary>
    /// The files of a kind a user opened lately, latest first.
    /// </summary>
    public class RecentFileCollection<T> : ObservableCollection<T>, IRecentFileCollection where T : RecentFile
    {
    }
}
