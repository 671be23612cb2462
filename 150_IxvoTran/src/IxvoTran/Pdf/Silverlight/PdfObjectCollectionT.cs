using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Represents a collection of PdfObject instances.
    /// </summary>
    public class PdfObjectCollectionT<T> : Dictionary<long, T> where T : PdfObject
    {
        /// <summary>
        /// Initializes a new instance of the PdfObjectCollectionT class.
        /// </summary>
        public PdfObjectCollectionT()
        {
        }
        /// <summary>
        /// Add pdf object to collection
        /// </summary>
        public long Add(T obj)
        {
            // Throws if another object with the same ID is already present, since IDs are the
            // dictionary keys.
            Add(obj.ID, obj);
            return obj.ID;
        }

        /// <summary>
        /// Performs action for the objects whose PdfType is present in types
        /// </summary>
        public void ForSome(List<PdfObjectTypeEnum> types, System.Action<T> act)
        {
            // Iterates in dictionary order, not by ID; use ForEach when output order matters.
            foreach (var obj in base.Values)
            {
                if (types.Contains(obj.PdfType))
                {
                    act(obj);
                }
            }
        }

        /// <summary>
        /// Performs action for all objects in the collection, ordered by ID
        /// Alternatively, ForSome can be used to perform action only for the specified type
        /// </summary>
        public void ForEach(System.Action<T> act)
        {
            // Sorted on a copied list, so act may add or remove objects without breaking the
            // enumeration.
            var coll = Values.OrderBy(c => c.ID);
            foreach (T obj in coll)
            {
                act(obj);
            }
        }
        /// <summary>
        /// PdfObject values of the collection as a list
        /// </summary>
        public List<T> Values {
            get {
                // Each call builds a new list; later changes to the collection do not show up in
                // it.
                return base.Values.ToList();
            }
        }
    }
}
