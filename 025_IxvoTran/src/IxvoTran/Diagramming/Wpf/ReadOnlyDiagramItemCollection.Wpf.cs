using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a collections of DiagramItem objects.
    /// </summary>
    public class ReadOnlyDiagramItemCollection : ReadOnlyCollection<DiagramItem>
    {
        /// <summary>
        /// The same list instance is handed to the base ReadOnlyCollection, so changes made through
        /// the inner collection show up here at once, with no copy taken.
        /// </summary>
        private DiagramItemCollection innerCollection;

        /// <summary>
        /// Initializes a new instance of the ReadOnlyDiagramItemCollection class.
        /// </summary>
        /// <param name="innerCollection">The inner collection to encapsulate.</param>
        public ReadOnlyDiagramItemCollection(DiagramItemCollection innerCollection) : base(innerCollection) 
        {
            this.innerCollection = innerCollection;
        }

        /// <summary>
        /// Searches the collection for the specified item. Returns
        /// the index of the item if found, -1 otherwise.
        /// </summary>
        /// <param name="item">The diagram item to search for.</param>
        public int IndexOf(DiagramItem item)
        {
            // This calls the inner collection's own lookup rather than the base one, so any
            // equality rule defined by DiagramItemCollection applies here too.
            return innerCollection.IndexOf(item);
        }

        /// <summary>
        /// Determines if the collection contains the specified item instance.
        /// </summary>
        /// <param name="item">The diagram item to search for.</param>
        public bool Contains(DiagramItem item)
        {
            return innerCollection.Contains(item);
        }

        /// <summary>
        /// Gets the i-th diagram item in the collection.
        /// </summary>
        public new DiagramItem this[int index]
        {
            get
            {
                // The new keyword hides the base indexer; code that reaches this object through
                // ReadOnlyCollection or IList still gets the base getter.
                return innerCollection[index];
            }
        }
    }
}
