using System.Collections.ObjectModel;
using System.Diagnostics;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides storage for resources.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
#if XAMARIN
    // The Xamarin.Forms Calendar listens to it as to System's observable collection.
    public sealed class ResourceCollection<TResource> : System.Collections.ObjectModel.ObservableCollection<TResource>
#else
    public sealed class ResourceCollection<TResource> : ObservableCollection<TResource>
#endif
        where TResource : Resource
    {
        /// <summary>
        /// Initializes a new instance of the ResourceCollection class.
        /// </summary>
        public ResourceCollection()
            : base()
        {
        }

        /// <summary>
        /// Checks whether the collection contains the item with the specified resourceId.
        /// </summary>
        /// <param name="resourceId">The item's identifier.</param>
        public bool Contains(string resourceId)
        {
            // The check goes through the id indexer, so it does a linear scan and matches by Id
            // rather than by reference.
            return this[resourceId] != null;
        }

        /// <summary>
        /// Gets the item with the specified ResourceId.
        /// </summary>
        public TResource this[string id]
        {
            get
            {
                // This scans linearly and returns the first match, so with duplicate ids the
                // earlier element wins. When nothing matches it returns null instead of throwing,
                // and a null id matches resources whose Id is null.
                foreach (TResource res in this)
                    if (res.Id == id)
                        return res;

                return null;
            }
        }
    }
}
