using System;
using System.ComponentModel;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file the user opened lately: where it is, when, and whether it is pinned to the list. A
    /// remote one is not on this machine's file system.
    /// </summary>
    [SDL("RECENT FILE")]
    public class RecentFile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public IFileLocation Location { get; set; }
        public DateTime LastAccess { get; set; }

        bool _IsPinned;
        public bool IsPinned
        {
            get => _IsPinned;
            set
            {
                _IsPinned = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPinned)));
            }
        }

        public bool IsRemote => !(Location is FileLocation);

        public string Name => Location.FileNameWithoutExtension();

        internal IRecentFileCollection Owner;

        /// <summary>
        /// Takes the file out of its list.
        /// </summary>
        public void Remove() => Owner?.Remove(this);

        public override string ToString() => Location?.Localizator;
    }
}
