using System;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// A collection of worksheets contained inside a workbook.
    /// </summary>
    public sealed class WorksheetCollection
        : NamedCollection<Worksheet>
    {
        internal WorksheetCollection(Workbook workbook)
            : base(workbook)
        {
        }

        /// <summary>
        /// Creates a new worksheet and adds it to the collection.
        /// </summary>
        /// <returns>The newly created worksheet.</returns>
        public Worksheet Add()
        {
            Worksheet sheet = new Worksheet(Workbook);
            // The name is chosen before the sheet joins the collection, so the new sheet is never
            // compared with itself.
            sheet.Name = NextFreeName();

            TrackAdd(Count, sheet);

            return sheet;
        }

        /// <summary>
        /// Creates a new named worksheet and adds it to the collection.
        /// </summary>
        /// <param name="name">Name of the new worksheet.</param>
        /// <returns>The newly created worksheet.</returns>
        public Worksheet Add(string name)
        {
            Worksheet sheet = new Worksheet(Workbook);
            // The name is not checked here for null or duplicates.
            sheet.Name = name;

            TrackAdd(Count, sheet);

            return sheet;
        }

        /// <summary>
        /// Creates a new worksheet and inserts it in the specified index.
        /// </summary>
        /// <param name="index">Index of the new worksheet.</param>
        /// <returns>The newly created worksheet.</returns>
        public Worksheet Insert(int index)
        {
            // Index may equal Count, which appends. The check runs before a sheet is created, so a
            // bad index creates nothing.
            if (index < 0 || index > Count)
                throw new IndexOutOfRangeException();

            Worksheet sheet = new Worksheet(Workbook);
            sheet.Name = NextFreeName();
            
            TrackAdd(index, sheet);

            return sheet;
        }

        /// <summary>
        /// Creates a new named worksheet and inserts it in the specified index.
        /// </summary>
        /// <param name="index">Index of the new worksheet.</param>
        /// <param name="name">Name of the new worksheet.</param>
        /// <returns>The newly created worksheet.</returns>
        public Worksheet Insert(int index, string name)
        {
            if (index < 0 || index > Count)
                throw new IndexOutOfRangeException();

            Worksheet sheet = new Worksheet(Workbook);
            sheet.Name = name;

            TrackAdd(index, sheet);

            return sheet;
        }

        /// <summary>
        /// Removes the specified worksheet from the collection.
        /// </summary>
        /// <param name="index">The index of the worksheet to remove.</param>
        public void RemoveAt(int index)
        {
            // Unlike Insert, index must be below Count.
            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException();

            Worksheet sheet = this[index];
            TrackRemove(index, sheet);
        }

        /// <summary>
        /// Removes the specified worksheet from the collection.
        /// </summary>
        /// <param name="worksheet">The worksheet to remove.</param>
        public void Remove(Worksheet worksheet)
        {
            int index = IndexOf(worksheet);
            // A sheet not in the collection is ignored, and no change is recorded.
            if (index == -1)
                return;

            TrackRemove(index, worksheet);
        }

        /// <summary>
        /// Removes the worksheet with the specified name.
        /// </summary>
        /// <param name="name">Name of the worksheet to remove.</param>
        public void Remove(string name)
        {
            Worksheet sheet = this[name];
            // An unknown name is ignored without recording a change.
            if (sheet == null)
                return;

            int index = IndexOf(sheet);
            TrackRemove(index, sheet);
        }

        /// <summary>
        /// Moves the specified worksheet within the collection.
        /// </summary>
        /// <param name="worksheet">The worksheet to move.</param>
        /// <param name="index">The new index of the worksheet.</param>
        public void Move(Worksheet worksheet, int index)
        {
            if (index < 0 || index > Count)
                throw new IndexOutOfRangeException();

            int oldIndex = IndexOf(worksheet);
            if (oldIndex == -1)
                return;

            // Moving a sheet onto its own position records no undoable change.
            if (oldIndex == index)
                return;

            TrackMove(oldIndex, index, worksheet);
        }

        /// <summary>
        /// Clears the collection of all its worksheets.
        /// </summary>
        public void Clear()
        {
            // Clearing an empty collection records nothing.
            if (Count == 0)
                return;

            TrackClear();
        }

        /// <summary>
        /// Builds default names from a one-placeholder format, trying 1, 2, 3… until no sheet
        /// matches. For example, if the names for 1 and 2 are taken, the name for 3 is returned.
        /// </summary>
        private string NextFreeName()
        {
            int i = 1;
            string name;

            do
            {
                name = string.Format(EncodedStrings.Get(5817), i++);
            } while (Contains(name.ToLower()));

            return name;
        }
    }
}
