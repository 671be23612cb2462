/*
 * Holds the data handed to event handlers when rows or cells are deleted, moved or inserted, when
 * one or several QQV items are reported, when a cell reference is reported, and when a named
 * property changes on a source object. Every class takes all its values in its constructor and
 * exposes each through a property whose setter is private. Nothing is validated or copied: nulls
 * pass through and lists stay the same objects the caller supplied. The cell-level classes share
 * RegionsChangedEventArgs for old and new cell, column and row region sets, while the row-level
 * classes hand theirs to NHV.
 */
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Row-deletion payload. Besides what it forwards to NHV, it keeps the removed QQV items and
    /// row headers, five pair lists and an annotation list, all as the references the caller
    /// supplied.
    /// </summary>
    internal class RowsDeletedEventArgs : NHV
    {
        #region Fields

        /// <summary>
        /// Both deletedCells and deletedRows are stored as the IEnumerable the caller passed. If
        /// that is a deferred query, each enumeration of the property runs it again against
        /// whatever it reads at that moment; a materialised collection gives a fixed set instead.
        /// </summary>
        private IEnumerable<QQV> deletedCells;
        private IEnumerable<RowColumnHeaderInfo> deletedRows;
        /// <summary>
        /// Each Pair couples a QQV with an object slot, so a value of any type fits. The list
        /// reference is kept as given, so items the caller adds or removes later are visible
        /// through OriginalCellData.
        /// </summary>
        private List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;
        /// <summary>
        /// Unlike the other pair lists, this one pairs each CellRange with an int placed first. The
        /// int is stored as given and nothing in these classes interprets it.
        /// </summary>
        private List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;
        private List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations;

        #endregion

        /// <summary>
        /// The two leading ints, the four region sets and sender go to NHV in that order; the other
        /// eight values are kept here. The cell and row region parameters share one type, so
        /// swapping oldCellRegions with oldRowRegions at a call site compiles and hands the sets to
        /// the wrong slots.
        /// </summary>
        public RowsDeletedEventArgs(int oldModifiedRow, 
            int oldModifiedColumn, 
            IEnumerable<QQV> deletedCells, 
            IEnumerable<RowColumnHeaderInfo> deletedRows,
            List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData,
            IEnumerable<WCV> oldCellRegions,
            IEnumerable<WCV> newCellRegions,
            IEnumerable<WCV> oldRowRegions,
            IEnumerable<WCV> newRowRegions,
            List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations,
            object sender) :
            base(oldModifiedRow, oldModifiedColumn, oldCellRegions, newCellRegions, oldRowRegions, newRowRegions, sender)
        {
            // Assignment goes through the private setters, which do nothing but store the value.
            // No argument is checked, so a null list comes back as null from its property.
            this.DeletedCells = deletedCells;
            this.DeletedRows = deletedRows;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.DeletedMergedCellData = deletedMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
            this.OldAnnotations = oldAnnotations;
        }
        
        /// <summary>
        /// The getter returns the stored sequence unchanged. The private setter means only this
        /// class can replace it, and here only the constructor does.
        /// </summary>
        public IEnumerable<QQV> DeletedCells
        {
            get
            {
                return this.deletedCells;
            }
            private set
            {
                this.deletedCells = value;
            }
        }

        public IEnumerable<RowColumnHeaderInfo> DeletedRows
        {
            get 
            {
                return this.deletedRows;
            }
            private set 
            {
                this.deletedRows = value;
            }
        }

        /// <summary>
        /// Handlers receive the live list, not a copy. If the same instance is passed to several
        /// handlers, a change one handler makes to the list is seen by the ones after it.
        /// </summary>
        public List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> OriginalCellData
        {
            get
            {
                return this.originalCellData;
            }
            private set
            {
                this.originalCellData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return this.originalObjectData;
            }
            private set
            {
                this.originalObjectData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalMergedCellData
        {
            get
            {
                return this.originalMergedCellData;
            }
            private set
            {
                this.originalMergedCellData = value;
            }
        }

        /// <summary>
        /// The shape differs from OriginalMergedCellData: here the CellRange is the second member
        /// of each pair, under an int.
        /// </summary>
        public List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> DeletedMergedCellData
        {
            get
            {
                return this.deletedMergedCellData;
            }
            private set
            {
                this.deletedMergedCellData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalNamedRangeData
        {
            get
            {
                return this.originalNamedRangeData;
            }
            private set
            {
                this.originalNamedRangeData = value;
            }
        }

        /// <summary>
        /// This is the last value the constructor stores. Like the rest, it is null when the caller
        /// passed null.
        /// </summary>
        public List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> OldAnnotations
        {
            get
            {
                return this.oldAnnotations;
            }
            private set
            {
                this.oldAnnotations = value;
            }
        }
    }

    /// <summary>
    /// Row-move payload. Compared with RowsDeletedEventArgs, it has no deleted-cell, deleted-row,
    /// deleted-merged or annotation data and adds a Target int. It forwards the same seven values
    /// to NHV.
    /// </summary>
    internal class RowsMovedEventArgs : NHV
    {
        #region Fields
        /// <summary>
        /// Stored exactly as passed. No check ties it to oldModifiedRow or to any size, so a
        /// negative or out-of-range value is kept.
        /// </summary>
        private int target;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;
        #endregion

        /// <summary>
        /// target comes third, right after the two ints bound for NHV. All three are int, so a
        /// misordered call still compiles: arguments (5, 0, 9) give Target 9, while (9, 0, 5) give
        /// Target 5.
        /// </summary>
        public RowsMovedEventArgs(int oldModifiedRow, 
            int oldModifiedColumn, 
            int target,
            List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData,
            IEnumerable<WCV> oldCellRegions,
            IEnumerable<WCV> newCellRegions,
            IEnumerable<WCV> oldRowRegions,
            IEnumerable<WCV> newRowRegions,
            object sender) :
            base(oldModifiedRow, oldModifiedColumn, oldCellRegions, newCellRegions, oldRowRegions, newRowRegions, sender)
        {
            this.Target = target;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
        }

        /// <summary>
        /// The only scalar this class adds itself; everything else it holds is a list kept by
        /// reference.
        /// </summary>
        public int Target
        {
            get
            {
                return this.target;
            }
            private set
            {
                this.target = value;
            }
        }
        public List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> OriginalCellData
        {
            get
            {
                return this.originalCellData;
            }
            private set
            {
                this.originalCellData = value;
            }
        }
        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return this.originalObjectData;
            }
            private set
            {
                this.originalObjectData = value;
            }
        }
        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalMergedCellData
        {
            get
            {
                return this.originalMergedCellData;
            }
            private set
            {
                this.originalMergedCellData = value;
            }
        }
        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalNamedRangeData
        {
            get
            {
                return this.originalNamedRangeData;
            }
            private set
            {
                this.originalNamedRangeData = value;
            }
        }
    }

    /// <summary>
    /// Wraps a single QQV and derives directly from System.EventArgs, so it carries no region sets.
    /// </summary>
    internal class CellStorageEventArgs : System.EventArgs
    {
        private QQV cellStorage;

        public CellStorageEventArgs(QQV cellStorage)
        {
            this.CellStorage = cellStorage;
        }

        public QQV CellStorage
        {
            get
            {
                return this.cellStorage;
            }
            private set
            {
                this.cellStorage = value;
            }
        }
    }

    /// <summary>
    /// Plural counterpart of CellStorageEventArgs. The sequence is stored unchanged, so an empty
    /// sequence, a null or one that repeats an item all reach handlers as given.
    /// </summary>
    internal class CellsEventArgs : System.EventArgs
    {
        private IEnumerable<QQV> cells;

        /// <summary>
        /// The constructor assigns through the private setter, so Cells is fixed once the object
        /// exists.
        /// </summary>
        public CellsEventArgs(IEnumerable<QQV> cells)
        {
            this.Cells = cells;
        }

        public IEnumerable<QQV> Cells
        {
            get
            {
                return this.cells;
            }
            private set
            {
                this.cells = value;
            }
        }
    }

    /// <summary>
    /// Insert payload. It records a CellRef and a PushDirection plus the six region sets passed to
    /// RegionsChangedEventArgs. It keeps none of the pair lists that the delete and move classes
    /// store.
    /// </summary>
    internal class CellsInsertedEventArgs : RegionsChangedEventArgs
    {
        private IxvoTran.Spreadsheet.Wpf.CellRef cellRef;
        /// <summary>
        /// Stored in pushDirection but exposed as Direction. CellsDeletedEventArgs uses the same
        /// property name for a ShiftDirection, so shared handler code gets a different enum type
        /// under the same name.
        /// </summary>
        private IxvoTran.Spreadsheet.Wpf.PushDirection pushDirection;

        /// <summary>
        /// The six region sets go to the base in cell, column, row order, each old before new,
        /// which matches the base constructor's parameter order.
        /// </summary>
        public CellsInsertedEventArgs(IxvoTran.Spreadsheet.Wpf.CellRef cellRef,
            IxvoTran.Spreadsheet.Wpf.PushDirection direction,
            IEnumerable<WCV> oldCellRegions,
            IEnumerable<WCV> newCellRegions,
            IEnumerable<WCV> oldColumnRegions,
            IEnumerable<WCV> newColumnRegions,
            IEnumerable<WCV> oldRowRegions,
            IEnumerable<WCV> newRowRegions)
            : base(
                oldCellRegions,
                newCellRegions,
                oldColumnRegions,
                newColumnRegions,
                oldRowRegions,
                newRowRegions)
        {
            // Neither value is checked; the CellRef and direction reach handlers exactly as
            // passed.
            this.CellRef = cellRef;
            this.Direction = direction;
        }

        public IxvoTran.Spreadsheet.Wpf.CellRef CellRef
        {
            get
            {
                return this.cellRef;
            }
            private set
            {
                this.cellRef = value;
            }
        }

        /// <summary>
        /// The getter returns the field named pushDirection; the property and its field have
        /// different names.
        /// </summary>
        public IxvoTran.Spreadsheet.Wpf.PushDirection Direction
        {
            get
            {
                return this.pushDirection;
            }
            private set
            {
                this.pushDirection = value;
            }
        }
    }

    /// <summary>
    /// Cell-level delete payload. Like RowsDeletedEventArgs, it keeps removed QQV items, pair lists
    /// and annotations. It derives from RegionsChangedEventArgs instead, so it also carries column
    /// region sets, and it records a CellRef and ShiftDirection rather than two ints and a sender.
    /// </summary>
    internal class CellsDeletedEventArgs : RegionsChangedEventArgs
    {
        #region Fields
        /// <summary>
        /// Backs the CellRef property despite the different name; CellRef reads and writes only
        /// this field.
        /// </summary>
        private IxvoTran.Spreadsheet.Wpf.CellRef shiftPoint;
        private IxvoTran.Spreadsheet.Wpf.ShiftDirection shiftDirection;
        private IEnumerable<QQV> deletedCells;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;
        private List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations;
        #endregion

        /// <summary>
        /// Direction here is a ShiftDirection rather than the PushDirection of
        /// CellsInsertedEventArgs. The region sets are forwarded in the same cell, column, row
        /// order.
        /// </summary>
        public CellsDeletedEventArgs(IxvoTran.Spreadsheet.Wpf.CellRef cellRef,
            IxvoTran.Spreadsheet.Wpf.ShiftDirection direction,
            IEnumerable<QQV> deletedCells, 
            List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData,
            IEnumerable<WCV> oldCellRegions,
            IEnumerable<WCV> newCellRegions,
            IEnumerable<WCV> oldColumnRegions,
            IEnumerable<WCV> newColumnRegions,
            IEnumerable<WCV> oldRowRegions,
            IEnumerable<WCV> newRowRegions,
            List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations)
            : base(
                oldCellRegions,
                newCellRegions,
                oldColumnRegions, 
                newColumnRegions, 
                oldRowRegions, 
                newRowRegions)
        {
            // Each of the nine values is stored through its private setter without a check, so
            // null arguments produce null properties.
            this.CellRef = cellRef;
            this.Direction = direction;
            this.DeletedCells = deletedCells;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.DeletedMergedCellData = deletedMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
            this.OldAnnotations = oldAnnotations;
        }

        /// <summary>
        /// Returns shiftPoint. The public name matches CellsInsertedEventArgs.CellRef, so handlers
        /// read the reference the same way on either class.
        /// </summary>
        public IxvoTran.Spreadsheet.Wpf.CellRef CellRef
        {
            get
            {
                return this.shiftPoint;
            }
            private set
            {
                this.shiftPoint = value;
            }
        }

        public IxvoTran.Spreadsheet.Wpf.ShiftDirection Direction
        {
            get
            {
                return this.shiftDirection;
            }
            private set
            {
                this.shiftDirection = value;
            }
        }

        /// <summary>
        /// Like the other sequences, this may be a deferred query supplied by the caller;
        /// enumerating it more than once runs that query each time.
        /// </summary>
        public IEnumerable<QQV> DeletedCells
        {
            get
            {
                return this.deletedCells;
            }
            private set
            {
                this.deletedCells = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> OriginalCellData
        {
            get
            {
                return this.originalCellData;
            }
            private set
            {
                this.originalCellData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return this.originalObjectData;
            }
            private set
            {
                this.originalObjectData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalMergedCellData
        {
            get
            {
                return this.originalMergedCellData;
            }
            private set
            {
                this.originalMergedCellData = value;
            }
        }

        /// <summary>
        /// Same int-and-CellRange pair shape as the row-deletion class, stored without
        /// interpretation.
        /// </summary>
        public List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> DeletedMergedCellData
        {
            get
            {
                return this.deletedMergedCellData;
            }
            private set
            {
                this.deletedMergedCellData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalNamedRangeData
        {
            get
            {
                return this.originalNamedRangeData;
            }
            private set
            {
                this.originalNamedRangeData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> OldAnnotations
        {
            get
            {
                return this.oldAnnotations;
            }
            private set
            {
                this.oldAnnotations = value;
            }
        }
    }

    /// <summary>
    /// Block-move payload. Four ints give the source block's column, row, width and height, and two
    /// more give the target column and row. The class also stores the same captured lists as
    /// CellsDeletedEventArgs.
    /// </summary>
    internal class CellsMovedEventArgs : RegionsChangedEventArgs
    {
        #region Fields
        private int sourceColumn;
        private int sourceRow;
        private int width;
        private int height;
        private int targetColumn;
        private int targetRow;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData;
        private IEnumerable<QQV> deletedCells;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData;
        private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;
        private List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations;
        #endregion

        /// <summary>
        /// Only one pair of region sets is taken, as HashSets, and it becomes the cell regions. The
        /// base receives null for both column and both row sets, so those four properties are
        /// always null on this class; handlers must check before enumerating them.
        /// </summary>
        public CellsMovedEventArgs(int sourceColumn, 
            int sourceRow,
            int width,
            int height,
            int targetColumn,
            int targetRow,
            List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> originalCellData,
            IEnumerable<QQV> deletedCells,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData,
            List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData,
            HashSet<WCV> oldRegions,
            HashSet<WCV> newRegions,
            List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations) :
            base(oldRegions, newRegions, null, null, null, null)
        {
            // Trace: arguments (2, 5, 3, 4, 10, 1, ...) give SourceColumn 2, SourceRow 5, Width 3,
            // Height 4, TargetColumn 10 and TargetRow 1. Column precedes row in both the source
            // and target pairs, and all six are int, so a reordered call compiles without warning.
            this.SourceColumn = sourceColumn;
            this.SourceRow = sourceRow;
            this.Width = width;
            this.Height = height;
            this.TargetColumn = targetColumn;
            this.TargetRow = targetRow;
            this.OriginalCellData = originalCellData;
            this.DeletedCells = deletedCells;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.DeletedMergedCellData = deletedMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
            this.OldAnnotations = oldAnnotations;
        }

        /// <summary>
        /// No check relates the source position, Width, Height or target to each other, so
        /// overlapping or out-of-range values are kept as given.
        /// </summary>
        public int SourceColumn
        {
            get
            {
                return this.sourceColumn;
            }
            private set
            {
                this.sourceColumn = value;
            }
        }

        public int SourceRow
        {
            get
            {
                return this.sourceRow;
            }
            private set
            {
                this.sourceRow = value;
            }
        }

        /// <summary>
        /// Stored unchecked, so zero or a negative value reaches handlers unchanged.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
            private set
            {
                this.width = value;
            }
        }

        public int Height
        {
            get
            {
                return this.height;
            }
            private set
            {
                this.height = value;
            }
        }

        public int TargetColumn
        {
            get
            {
                return this.targetColumn;
            }
            private set
            {
                this.targetColumn = value;
            }
        }

        public int TargetRow
        {
            get
            {
                return this.targetRow;
            }
            private set
            {
                this.targetRow = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<QQV, object>> OriginalCellData
        {
            get
            {
                return this.originalCellData;
            }
            private set
            {
                this.originalCellData = value;
            }
        }

        /// <summary>
        /// Here DeletedCells follows OriginalCellData, while the deletion classes put DeletedCells
        /// first. The constructor parameters follow the same order, which matters because arguments
        /// are positional.
        /// </summary>
        public IEnumerable<QQV> DeletedCells
        {
            get
            {
                return this.deletedCells;
            }
            private set
            {
                this.deletedCells = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return this.originalObjectData;
            }
            private set
            {
                this.originalObjectData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalMergedCellData
        {
            get
            {
                return this.originalMergedCellData;
            }
            private set
            {
                this.originalMergedCellData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> DeletedMergedCellData
        {
            get
            {
                return this.deletedMergedCellData;
            }
            private set
            {
                this.deletedMergedCellData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalNamedRangeData
        {
            get
            {
                return this.originalNamedRangeData;
            }
            private set
            {
                this.originalNamedRangeData = value;
            }
        }

        public List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> OldAnnotations
        {
            get
            {
                return this.oldAnnotations;
            }
            private set
            {
                this.oldAnnotations = value;
            }
        }
    }
    
    /// <summary>
    /// Carries a single CellRef. The constructor assigns through the property without the this
    /// qualifier used elsewhere, with the same effect.
    /// </summary>
    internal class CellRefEventArgs : System.EventArgs
    {
        #region Fields
        private IxvoTran.Spreadsheet.Wpf.CellRef cellRef;
        #endregion

        public CellRefEventArgs(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
        {
            CellRef = cellRef;
        }

        public IxvoTran.Spreadsheet.Wpf.CellRef CellRef
        {
            get
            {
                return this.cellRef;
            }
            private set
            {
                this.cellRef = value;
            }
        }
    }

    /// <summary>
    /// Adds a source object and an optional tag to the name, old value and new value that go to
    /// PropertyEventArgs.
    /// </summary>
    internal class SourcePropertyEventArgs : IxvoTran.Spreadsheet.Wpf.PropertyEventArgs
    {
        #region Fields
        private object tag;
        private object source;
        #endregion

        /// <summary>
        /// Four-argument form: Tag is never assigned here, so it keeps the default null.
        /// </summary>
        public SourcePropertyEventArgs(object source, 
            string propName, 
            object oldVal, 
            object newVal)
            : base(propName, oldVal, newVal)
        {
            this.Source = source;
        }

        /// <summary>
        /// Five-argument form. It stores tag as given, which may itself be null, so a null Tag does
        /// not tell a handler which constructor was used.
        /// </summary>
        public SourcePropertyEventArgs(object source, 
            string propName, 
            object oldVal, 
            object newVal, 
            object tag)
            : base(propName, oldVal, newVal)
        {
            this.Source = source;
            this.Tag = tag;
        }

        public object Source 
        {
            get
            {
                return this.source;
            }
            private set
            {
                this.source = value;
            }
        }

        public object Tag
        {
            get
            {
                return this.tag;
            }
            private set
            {
                this.tag = value;
            }
        }
    }

    #region Base Events
    /// <summary>
    /// Shared base for the cell-level classes. It holds six sequences: an old and a new set for
    /// each of cells, columns and rows. Nothing requires old and new sets to differ, to match in
    /// size or to be non-null.
    /// </summary>
    internal class RegionsChangedEventArgs : System.EventArgs
    {
        #region Fields
        private IEnumerable<WCV> oldCellRegions;
        private IEnumerable<WCV> newCellRegions;
        private IEnumerable<WCV> oldColumnRegions;
        private IEnumerable<WCV> newColumnRegions;
        private IEnumerable<WCV> oldRowRegions;
        private IEnumerable<WCV> newRowRegions;
        #endregion

        /// <summary>
        /// The parameter names say visual regions, columns and rows, but the values land in
        /// properties named cell, column and row regions. The positional order is fixed: old cells,
        /// new cells, old columns, new columns, old rows, new rows.
        /// </summary>
        public RegionsChangedEventArgs(System.Collections.Generic.IEnumerable<WCV> oldVisualRegions, System.Collections.Generic.IEnumerable<WCV> newVisualRegions, System.Collections.Generic.IEnumerable<WCV> oldVisualColumns, System.Collections.Generic.IEnumerable<WCV> newVisualColumns, System.Collections.Generic.IEnumerable<WCV> oldVisualRows, System.Collections.Generic.IEnumerable<WCV> newVisualRows)
        {
            this.OldCellRegions = oldVisualRegions;
            this.NewCellRegions = newVisualRegions;
            this.OldColumnRegions = oldVisualColumns;
            this.NewColumnRegions = newVisualColumns;
            this.OldRowRegions = oldVisualRows;
            this.NewRowRegions = newVisualRows;
        }

        /// <summary>
        /// Each getter returns the reference the constructor stored. A HashSet passed in by
        /// CellsMovedEventArgs comes back typed only as IEnumerable, so set operations need a cast.
        /// </summary>
        public IEnumerable<WCV> OldCellRegions
        {
            get
            {
                return this.oldCellRegions;
            }
            private set
            {
                this.oldCellRegions = value;
            }
        }

        public IEnumerable<WCV> NewCellRegions
        {
            get
            {
                return this.newCellRegions;
            }
            private set
            {
                this.newCellRegions = value;
            }
        }

        /// <summary>
        /// For CellsMovedEventArgs this and NewColumnRegions are null, because that class passes
        /// null for both.
        /// </summary>
        public IEnumerable<WCV> OldColumnRegions
        {
            get
            {
                return this.oldColumnRegions;
            }
            private set
            {
                this.oldColumnRegions = value;
            }
        }

        public IEnumerable<WCV> NewColumnRegions
        {
            get
            {
                return this.newColumnRegions;
            }
            private set
            {
                this.newColumnRegions = value;
            }
        }

        public IEnumerable<WCV> OldRowRegions
        {
            get
            {
                return this.oldRowRegions;
            }
            private set
            {
                this.oldRowRegions = value;
            }
        }

        /// <summary>
        /// The last of the six. On CellsMovedEventArgs it is null, as are OldRowRegions and both
        /// column sets.
        /// </summary>
        public IEnumerable<WCV> NewRowRegions
        {
            get
            {
                return this.newRowRegions;
            }
            private set
            {
                this.newRowRegions = value;
            }
        }
    }
    #endregion
}
