using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a collections of DiagramLink objects.
    /// </summary>
    public class ReadOnlyDiagramLinkCollection : ReadOnlyCollection<DiagramLink>
    {
        /// <summary>
        /// The same list instance is handed to the base ReadOnlyCollection, so links added or
        /// removed through the inner collection show up here with no copy taken.
        /// </summary>
        private DiagramLinkCollection innerCollection;

        /// <summary>
        /// Initializes a new instance of the ReadOnlyDiagramLinkCollection class.
        /// </summary>
        /// <param name="innerCollection">The inner collection to encapsulate.</param>
        public ReadOnlyDiagramLinkCollection(DiagramLinkCollection innerCollection) : base(innerCollection) 
        {
            this.innerCollection = innerCollection;
        }

        /// <summary>
        /// Searches the collection for the specified link. Returns
        /// the index of the link if found, -1 otherwise.
        /// </summary>
        /// <param name="link">The link to search for.</param>
        public int IndexOf(DiagramLink link)
        {
            // This calls the inner collection's own lookup, so any equality rule defined by
            // DiagramLinkCollection is kept rather than the base one.
            return innerCollection.IndexOf(link);
        }

        /// <summary>
        /// Determines if the collection contains the specified link instance.
        /// </summary>
        /// <param name="link">The link to search for.</param>
        public bool Contains(DiagramLink link)
        {
            return innerCollection.Contains(link);
        }

        /// <summary>
        /// Gets the i-th link in the collection.
        /// </summary>
        public new DiagramLink this[int index]
        {
            get
            {
                // The new keyword hides the base indexer; a caller typed as ReadOnlyCollection or
                // IList reaches the base getter, not this one.
                return innerCollection[index];
            }
        }
    }
}
