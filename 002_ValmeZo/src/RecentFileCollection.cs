using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The files of a kind a user opened lately, latest first; at most MaxUnpinned files that are
    /// not pinned are kept.
    /// </summary>
    public class RecentFileCollection<T> : ObservableCollection<T>, IRecentFileCollection where T : RecentFile
    {
        public const int MaxUnpinned = 20;

        readonly ObservableCollection<T> _Pinned = new ObservableCollection<T>();
        readonly ObservableCollection<T> _Unpinned = new ObservableCollection<T>();

        public IEnumerable Pinned => _Pinned;
        public IEnumerable Unpinned => _Unpinned;

        void IRecentFileCollection.Remove(RecentFile file) => Remove((T)file);

        protected override void InsertItem(int index, T item)
        {
            item.Owner = this;
            item.PropertyChanged += OnItemPropertyChanged;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= OnItemPropertyChanged;
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var i in this) i.PropertyChanged -= OnItemPropertyChanged;
            base.ClearItems();
        }

        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) => Split();

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            Split();
        }

        void Split()
        {
            _Pinned.Clear();
            _Unpinned.Clear();
            foreach (var f in this) (f.IsPinned ? _Pinned : _Unpinned).Add(f);
        }

        /// <summary>
        /// The recent file of that location (with add, it is put first, added if missing, and
        /// the oldest unpinned files beyond the limit leave); null when it isn't in the list.
        /// </summary>
        public T FindRecentFile(IFileLocation location, bool add)
        {
            var file = this.FirstOrDefault(f => f.Location?.Localizator.EsIgualA(location?.Localizator) == true);
            if (!add || location == null) return file;
            if (file != null) Remove(file);
            else
            {
                file = System.Activator.CreateInstance<T>();
                file.Location = location;
            }
            file.LastAccess = DateTime.Now;
            Insert(0, file);
            foreach (var old in this.Where(f => !f.IsPinned).Skip(MaxUnpinned).ToList()) Remove(old);
            return file;
        }
    }
}
