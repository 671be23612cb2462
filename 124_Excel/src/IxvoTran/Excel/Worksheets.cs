using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace IxvoTran.Excel
{
    /// <summary>
    /// Provides access to the worksheets in the Excel document.
    /// </summary>
    /// <remarks>
    /// The instance of type Worksheets stored as property in the <see cref="Workbook"/> object
    /// contains a collection of Worksheet instances. You can add, delete, and retrieve
    /// these worksheets.
    /// </remarks>
    public sealed class Worksheets : IEnumerable<Worksheet>
    {
        Workbook workbook;
        List<Worksheet> worksheets;

        internal Worksheets( Workbook workbook)
        {
            this.workbook = workbook;
            worksheets = new List<Worksheet>();
        }

        /// <summary>
        /// Gets the enumerator to iterate on the worksheets collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Worksheet> GetEnumerator()
        {
            return worksheets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return worksheets.GetEnumerator();
        }

        /// <summary>
        /// Creates a new worsheets and adds it to the collection.
        /// </summary>
        /// <param name="name">The name of the new worksheet.</param>
        /// <returns>An instance of type <see cref="Worksheet" />.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// Worksheet name cannot be null or empty.
        /// -or-
        /// Worksheet name cannot contain invalid characters.
        /// -or-
        /// Worksheet with duplicate/already used name is not allowed.
        /// </exception>
        public Worksheet Add( string name)
        {
            if (string.IsNullOrEmpty( name))
            {
                throw new System.InvalidOperationException("Worksheet name cannot be null or empty.");
            }

            char[] invalidChars = System.IO.Path.GetInvalidPathChars().Concat( new[] { '\\', '/', '?', '*', '[', ']', ':' }).ToArray();
                if (name.IndexOfAny( invalidChars) != -1)
                {
                    throw new System.InvalidOperationException("Worksheet name cannot contain invalid characters.");
                }

            // The indexer uses SingleOrDefault, which relies on names being unique. Add keeps that
            // true by refusing duplicates.
            Worksheet existing = this[name];
            if (existing != null)
            {
                throw new System.InvalidOperationException( "Worksheet with duplicate name is not allowed.");
            }
            else
            {
                existing = new Worksheet( this.workbook);
                existing.Name = name;
                worksheets.Add( existing);
            }

            return existing;
        }

        /// <summary>
        /// Removes specified worksheet from the collection.
        /// </summary>
        /// <param name="name">The name of the worksheet to delete.</param>
        public void Delete( string name)
        {
            for( int i=0; i<worksheets.Count; i++)
            {
                if (string.Compare(worksheets[i].Name, name, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    worksheets.RemoveAt( i);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets a worksheet with the specified name.
        /// </summary>
        /// <param name="name">The name of the worksheet to get.</param>
        /// <returns>An instance of type <see cref="Worksheet"/>.</returns>
        public Worksheet this[string name]
        {
            get
            {
                // This returns null when no worksheet has the name.
                return this.SingleOrDefault( (a) => string.Compare(a.Name, name, System.StringComparison.InvariantCultureIgnoreCase) == 0);
            }
        }

        /// <summary>
        /// Gets the number of worksheets in the workbook.
        /// </summary>
        public int Count
        {
            get { return worksheets.Count; }
        }
    }
}
