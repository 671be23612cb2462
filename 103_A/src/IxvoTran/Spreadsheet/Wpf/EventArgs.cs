/*
 * Event argument types for worksheet, tab, rename, column and column-removal notifications.
 * WorksheetEventArgs carries the worksheet and is the base for the request, validation and renamed
 * variants. ColumnsEventArgs extends StyleChangedEventArgs with an index, a count and an
 * auto-filter object, and ColumnsRemovedEventArgs adds the cells, columns, merged ranges, named
 * ranges, annotations and object data passed to it. Every property has a private setter except
 * Cancel, so handlers can change no other value once the constructor has run.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Worksheet event arguments class.
    /// </summary>
    public class WorksheetEventArgs : EventArgs
    {
        private Worksheet worksheet;

        /// <summary>
        /// Internal, so only this assembly creates these arguments; no null check is made, and
        /// RequestWorksheetEventArgs passes null here.
        /// </summary>
        internal WorksheetEventArgs(Worksheet worksheet)
        {
            Worksheet = worksheet;
        }

        /// <summary>
        /// Gets the Worksheet.
        /// </summary>
        public Worksheet Worksheet
        {
            get
            {
                return worksheet;
            }

            private set
            {
                worksheet = value;
            }
        }
    }

    /// <summary>
    /// Request Worksheet event arguments class.
    /// </summary>
    class RequestWorksheetEventArgs : WorksheetEventArgs
    {
        /// <summary>
        /// Stays 0 when the worksheet constructor is used, so this value alone cannot tell a
        /// worksheet request from a request for relative index 0; a null Worksheet marks the index
        /// form.
        /// </summary>
        private int relativeIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestWorksheetEventArgs"/> class.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        public RequestWorksheetEventArgs(Worksheet worksheet)
            : base(worksheet)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestWorksheetEventArgs"/> class.
        /// </summary>
        /// <param name="relativeIndex">Relative index of the request worksheet.</param>
        public RequestWorksheetEventArgs(int relativeIndex)
            : base(null)
        {
            // In this form the requested sheet is given only by RelativeIndex, since the base
            // receives null.
            this.RelativeIndex = relativeIndex;
        }

        /// <summary>
        /// Gets the relative index.
        /// </summary>
        public int RelativeIndex
        {
            get
            {
                return relativeIndex;
            }

            private set
            {
                relativeIndex = value;
            }
        }
    }

    /// <summary>
    /// Worksheet validation event arguments class.
    /// </summary>
    public class WorksheetValidationEventArgs : WorksheetEventArgs
    {
        /// <summary>
        /// Starts false and is the only value in these types that a handler can set.
        /// </summary>
        private bool cancel;

        internal WorksheetValidationEventArgs(Worksheet worksheet)
            : base(worksheet)
        {
        }

        /// <summary>
        /// Gets or sets boolean value defining whether the event should be cancelled.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }

            set
            {
                cancel = value;
            }
        }
    }

    /// <summary>
    /// Worksheet mouse event arguments class.
    /// </summary>
    public class WorksheetTabMouseEventArgs : WorksheetMouseEventArgs
    {
        private WorksheetTab tab;

        /// <summary>
        /// Hands worksheet, button, coordinates and click count to the base type, then adds the
        /// tab.
        /// </summary>
        internal WorksheetTabMouseEventArgs(WorksheetTab tab,
            Worksheet worksheet,
            System.Windows.Input.MouseButton button,
            double x,
            double y,
            int clicks)
            : base(worksheet, button, x, y, clicks)
        {
            Tab = tab;
        }

        /// <summary>
        /// Gets the worksheet tab.
        /// </summary>
        public WorksheetTab Tab
        {
            get
            {
                return tab;
            }

            private set
            {
                tab = value;
            }
        }
    }

    /// <summary>
    /// Worksheet renamed event arguments.
    /// </summary>
    class WorksheetRenamedEventArgs : WorksheetEventArgs
    {
        /// <summary>
        /// Name the worksheet had before the rename, stored as given, including null.
        /// </summary>
        private string oldName;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorksheetRenamedEventArgs"/> class.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="oldName">The old name.</param>
        public WorksheetRenamedEventArgs(Worksheet worksheet, string oldName)
            : base(worksheet)
        {
            OldName = oldName;
        }

        /// <summary>
        /// Gets the name of the old.
        /// </summary>
        /// <value>
        /// The name of the old.
        /// </value>
        public string OldName
        {
            get
            {
                return oldName;
            }

            private set
            {
                oldName = value;
            }
        }
    }

    /// <summary>
    /// Item renamed event arguments.
    /// </summary>
    class ItemRenamedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// T has no constraint, so Item may be a value or reference type; neither argument is
        /// checked for null.
        /// </summary>
        private T item;

        private string oldName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemRenamedEventArgs{T}"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="oldName">The old name.</param>
        public ItemRenamedEventArgs(T item, string oldName)
        {
            Item = item;
            OldName = oldName;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public T Item
        {
            get
            {
                return item;
            }

            private set
            {
                item = value;
            }
        }

        /// <summary>
        /// Gets the name of the old.
        /// </summary>
        /// <value>
        /// The name of the old.
        /// </value>
        public string OldName
        {
            get
            {
                return oldName;
            }

            private set
            {
                oldName = value;
            }
        }
    }

    /// <summary>
    /// Column event arguments class.
    /// </summary>
    public class ColumnEventArgs : EventArgs
    {
        private Column column;

        /// <summary>
        /// Stores the column as given, with no null check.
        /// </summary>
        internal ColumnEventArgs(Column column)
        {
            Column = column;
        }

        /// <summary>
        /// Gets the Column.
        /// </summary>
        public Column Column
        {
            get
            {
                return column;
            }

            private set
            {
                column = value;
            }
        }
    }

    /// <summary>
    /// Column range event arguments class.
    /// </summary>
    public class ColumnRangeEventArgs : EventArgs
    {
        private ColumnRange columnRange;

        /// <summary>
        /// Stores the range as given, with no null check.
        /// </summary>
        internal ColumnRangeEventArgs(ColumnRange columnRange)
        {
            ColumnRange = columnRange;
        }

        /// <summary>
        /// Gets the ColumnRange.
        /// </summary>
        public ColumnRange ColumnRange
        {
            get
            {
                return columnRange;
            }

            private set
            {
                columnRange = value;
            }
        }
    }

    /// <summary>
    /// Columns event arguments class.
    /// </summary>
    class ColumnsEventArgs : StyleChangedEventArgs
    {
        /// <summary>
        /// Index and count are stored as given; no range check is made, so negative values pass
        /// through unchanged.
        /// </summary>
        private int index;

        private int count;

        /// <summary>
        /// Typed as object and only stored; nothing in this type reads or converts it.
        /// </summary>
        private object originalAutoFilter;

        /// <summary>
        /// Forwards the four region sets to StyleChangedEventArgs and passes null for its last two
        /// arguments, so this event carries no value for them.
        /// </summary>
        public ColumnsEventArgs(
            int index, 
            int count, 
            IEnumerable<PlainRegion> oldCellRegions, 
            IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldColumnRegions,
            IEnumerable<PlainRegion> newColumnRegions,
            object originalAutoFilter)
            : base(
                  oldCellRegions, 
                  newCellRegions, 
                  oldColumnRegions, 
                  newColumnRegions, 
                  null, 
                  null)
        {
            Index = index;
            Count = count;
            OriginalAutoFilter = originalAutoFilter;
        }

        /// <summary>
        /// Set once by the constructor and read-only to handlers.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }

            private set
            {
                index = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }

            private set
            {
                count = value;
            }
        }

        /// <summary>
        /// Returned exactly as passed in, so callers must cast it to the type the raiser stored.
        /// </summary>
        public object OriginalAutoFilter
        {
            get
            {
                return originalAutoFilter;
            }

            private set
            {
                originalAutoFilter = value;
            }
        }
    }

    /// <summary>
    /// Columns removed event arguments class.
    /// </summary>
    class ColumnsRemovedEventArgs : ColumnsEventArgs
    {
        /// <summary>
        /// These references are kept as given, not copied: the lists remain the caller's, so later
        /// changes to them show through these properties.
        /// </summary>
        private IEnumerable<CellStorage> deletedCells;
        private IEnumerable<ColumnStorage> deletedColumns;
        /// <summary>
        /// Each pair links a cell storage to an object value, in the order the caller built the
        /// list.
        /// </summary>
        private List<Pair<CellStorage, object>> originalCellData;
        private List<Pair<InteractiveObject, object>> originalObjectData;
        private List<Pair<CellRange, CellRef>> originalMergedCellData;
        /// <summary>
        /// Pairs an integer with a range, unlike OriginalMergedCellData, which pairs a range with a
        /// cell reference.
        /// </summary>
        private List<Pair<int, CellRange>> deletedMergedCellData;
        private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
        private List<CellAnnotation> oldAnnotations;

        /// <summary>
        /// Forwards index, count, region sets and auto-filter object to ColumnsEventArgs, then
        /// stores the removal data; any argument may be null, since none is checked.
        /// </summary>
        public ColumnsRemovedEventArgs(
            int index, 
            int count, 
            IEnumerable<CellStorage> deletedCells, 
            IEnumerable<ColumnStorage> deletedColumns, 
            List<Pair<CellStorage, object>> originalCellData, 
            List<Pair<InteractiveObject, object>> originalObjectData, 
            List<Pair<CellRange, CellRef>> originalMergedCellData, 
            List<Pair<int, CellRange>> deletedMergedCellData, 
            List<Pair<NamedRange, CellRef>> originalNamedRangeData,
            IEnumerable<PlainRegion> oldCellRegions,
            IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldColumnRegions,
            IEnumerable<PlainRegion> newColumnRegions,
            List<CellAnnotation> oldAnnotations,
            object originalAutoFilter)
            : base(
                  index, 
                  count, 
                  oldCellRegions, 
                  newCellRegions, 
                  oldColumnRegions,
                  newColumnRegions,
                  originalAutoFilter)
        {
            // Assigned through the private setters, so from here on these values can no longer be
            // replaced.
            DeletedCells = deletedCells;
            DeletedColumns = deletedColumns;
            OriginalCellData = originalCellData;
            OriginalObjectData = originalObjectData;
            OriginalMergedCellData = originalMergedCellData;
            DeletedMergedCellData = deletedMergedCellData;
            OriginalNamedRangeData = originalNamedRangeData;
            OldAnnotations = oldAnnotations;
        }

        /// <summary>
        /// Exposed as IEnumerable, so a lazy sequence passed in is evaluated again each time a
        /// handler enumerates it.
        /// </summary>
        public IEnumerable<CellStorage> DeletedCells
        {
            get
            {
                return deletedCells;
            }

            private set
            {
                deletedCells = value;
            }
        }

        /// <summary>
        /// Same as DeletedCells: a deferred sequence is re-run on each enumeration.
        /// </summary>
        public IEnumerable<ColumnStorage> DeletedColumns
        {
            get
            {
                return deletedColumns;
            }

            private set
            {
                deletedColumns = value;
            }
        }

        /// <summary>
        /// Returns the same List instance, so a handler can change its contents even though the
        /// property cannot be reassigned.
        /// </summary>
        public List<Pair<CellStorage, object>> OriginalCellData
        {
            get
            {
                return originalCellData;
            }

            private set
            {
                originalCellData = value;
            }
        }

        /// <summary>
        /// Same List instance the caller passed; changes to its contents are shared with the
        /// caller.
        /// </summary>
        public List<Pair<InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return originalObjectData;
            }

            private set
            {
                originalObjectData = value;
            }
        }

        public List<Pair<CellRange, CellRef>> OriginalMergedCellData
        {
            get
            {
                return originalMergedCellData;
            }

            private set
            {
                originalMergedCellData = value;
            }
        }

        /// <summary>
        /// Returned as the caller's own list; it may be null or empty, as the constructor does not
        /// check.
        /// </summary>
        public List<Pair<int, CellRange>> DeletedMergedCellData
        {
            get
            {
                return deletedMergedCellData;
            }

            private set
            {
                deletedMergedCellData = value;
            }
        }

        public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData
        {
            get
            {
                return originalNamedRangeData;
            }

            private set
            {
                originalNamedRangeData = value;
            }
        }

        /// <summary>
        /// Annotations exactly as passed in; it may be null or empty, since the constructor does
        /// not check.
        /// </summary>
        public List<CellAnnotation> OldAnnotations
        {
            get
            {
                return oldAnnotations;
            }

            private set
            {
                oldAnnotations = value;
            }
        }
    }
}
