using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a collections of DiagramNode objects.
    /// </summary>
    public class ReadOnlyDiagramNodeCollection : ReadOnlyCollection<DiagramNode>
    {
        /// <summary>
        /// The same list instance is handed to the base ReadOnlyCollection, so nodes added or
        /// removed through the inner collection show up here with no copy taken.
        /// </summary>
        private DiagramNodeCollection innerCollection;

        /// <summary>
        /// Initializes a new instance of the ReadOnlyDiagramNodeCollection class.
        /// </summary>
        /// <param name="innerCollection">The inner collection to encapsulate.</param>
        public ReadOnlyDiagramNodeCollection(DiagramNodeCollection innerCollection) : base(innerCollection) 
        {
            this.innerCollection = innerCollection;
        }

        /// <summary>
        /// Searches the collection for the specified node. Returns
        /// the index of the node if found, -1 otherwise.
        /// </summary>
        /// <param name="node">The node to search for.</param>
        public int IndexOf(DiagramNode node)
        {
            // This calls the inner collection's own lookup, so any equality rule defined by
            // DiagramNodeCollection is kept rather than the base one.
            return innerCollection.IndexOf(node);
        }

        /// <summary>
        /// Determines if the collection contains the specified node instance.
        /// </summary>
        /// <param name="node">The node to search for.</param>
        public bool Contains(DiagramNode node)
        {
            return innerCollection.Contains(node);
        }

        /// <summary>
        /// Gets the i-th node in the collection.
        /// </summary>
        public new DiagramNode this[int index]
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
