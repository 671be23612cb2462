using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a column in a <see cref="Worksheet"/>.
	/// </summary>
	/// <remarks>
	/// A column is not a separate storage. The changes
	/// you make in it are recorded directly in the 
	/// worksheet's ColumnStorage.
	/// </remarks>
	public class Column
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Column"/> class.
		/// </summary>
		/// <param name="worksheet">The worksheet to which this column belongs.</param>
		/// <param name="index">The zero-based index of the column.</param>
		internal Column(Worksheet worksheet, int index)
		{
			// The column holds only its worksheet and index. All other state is read from and
			// written to the worksheet's column storage at that index, so two Column objects for
			// the same index see the same values.
			Worksheet = worksheet; Index = index;
        }

		#endregion

        #region Storage

        /// <summary>Gets existing column storage for the column or creates it if it does not exist.</summary>
        /// <returns>The column storage for the column.</returns>
        private ColumnStorage CreateStorage(int index)
        {
            // Storage is created only when first needed. The setters below drop it again once it
            // is back to all defaults, so a null entry means every column property has its default
            // value.
            ColumnStorage storage = Worksheet.ColumnStorage[Index];
            if (storage == null)
            {
                storage = new ColumnStorage(index);
                Worksheet.ColumnStorage[Index] = storage;
            }
            return storage;
        }

        #endregion

        #region Properties
        #region Worksheet

        private Worksheet worksheet;

		/// <summary>Gets the worksheet to which this column belongs.</summary>
		/// <returns>The worksheet, to which the column belongs.</returns>
		internal Worksheet Worksheet
		{
			get { return worksheet; }
			private set { worksheet = value; }
		}
		#endregion

        #region ColumnStorage
        
        /// <summary>Gets the column storage of the column, or <code>null</code> if it does not exist.</summary>
        internal ColumnStorage ColumnStorage
        {
            get { return Worksheet.ColumnStorage[Index]; }
        }

        #endregion

        #region Index

		/// <summary>Gets the index of the column.</summary>
		/// <remarks>
		/// <para>
		/// This property returns a number that specifies the
		/// position of the column in its <see cref="Worksheet"/> 
		/// starting from zero.
		/// </para>
		/// </remarks>
		public int Index
		{
			get { return index; }
			private set { index = value; }
		}
		int index;

		#endregion

        #region Title
        /// <summary>
        /// Gets the title of the column (displayed by the header).
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns a string title of the column.
        /// </para>
        /// </remarks>
        public string Title
        {
            get 
            {
                ColumnStorage storage = Worksheet.ColumnStorage[Index];
                string title = null;
                if (storage != null) title = storage.Title;
                // A null stored title, or no storage at all, falls back to the column letter.
                // Setting Title to null therefore brings back the letter display.
                if (title == null) return CellIndex.GetColumnLetter(Index);
                else return title;
            }
            set
            {
                ColumnStorage storage = CreateStorage(Index);
                // The reported old value is the stored title. It is null while the letter was
                // showing, not the letter itself.
                string oldTitle = storage.Title;
                storage.Title = value;
                // Releasing all-default storage keeps the worksheet storage sparse. This runs
                // before the event, so handlers see the storage in its final state.
                if (storage.IsDefault)
                    Worksheet.ColumnStorage[Index] = null;
                Worksheet.RaiseColumnChanged(
                    this, "Title", oldTitle, value);
            }
		}
		#endregion

        #region Width
        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns a value of the class <see cref="Measure"/>.
        /// The default value is the worksheet's DefaultColumnWidth.
        /// </para>
        /// </remarks>
        public Measure Width
        {
            get
            {
                IColumnStyle colStyle = Style;
                // A hidden column reports zero width while its stored width is kept, so unhiding
                // brings back the previous width. A null IsHidden counts as visible.
                if (colStyle.IsHidden == true)
                {
                    return 0.0;
                }

                Measure width = colStyle.Width;
                // A null width means none is set on this column, so the worksheet's
                // DefaultColumnWidth applies.
                if (width != null)
                    return width;
                else
                    return Worksheet.DefaultColumnWidth;
            }
            set
            {
                Style.Width = value;
            }
        }
		#endregion

        #region IsHidden
        /// <summary>
        /// Gets or sets whether the column is hidden.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns <see langword="true"/> 
        /// if the column is hidden, otherwise <see langword="false"/>.
        /// The default value is <see langword="false"/>.
        /// </para>
        /// </remarks>
        public bool IsHidden
        {
            get
            {
                IColumnStyle colStyle = Style;
                if (colStyle.IsHidden.HasValue)
                    return colStyle.IsHidden.Value;
                else
                    return false;
            }
            set
            {
                Style.IsHidden = value;
            }
        }
        #endregion

        #region OutlineLevel
        /// <summary>
        /// Gets or sets the outline level of the column.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns an integer outline level.
        /// The default value is 0.
        /// </para>
        /// </remarks>
        public int OutlineLevel
        {
            get
            {
                IColumnStyle colStyle = Style;
                if (colStyle.OutlineLevel.HasValue)
                    return colStyle.OutlineLevel.Value;
                else
                    return 0;
            }
            set
            {
                // The range is checked before the style is touched, so an out-of-range level
                // leaves the column unchanged.
                if (value < 0 || value > Constants.MaxOutlineLevel)
                    throw new ArgumentOutOfRangeException("value",
                        string.Format("Outline level must be between 0 and {0}.",
                        Constants.MaxOutlineLevel));

                Style.OutlineLevel = value;
            }
        }
		#endregion

        #region IsCollapsed
        
        /// <summary>Gets or sets whether the column is collapsed.</summary>
        public bool IsCollapsed
        {
            get
            {
                var storage = Worksheet.ColumnStorage[Index];
                if (storage == null)
                    return false;
                
                return storage.IsCollapsed;
            }
            set
            {
                // Returning early when the value is unchanged avoids creating storage and raising
                // a change event.
                if (IsCollapsed == value)
                    return;

                ColumnStorage storage = CreateStorage(Index);
                bool oldValue = storage.IsCollapsed;
                storage.IsCollapsed = value;
                if (storage.IsDefault)
                    Worksheet.ColumnStorage[Index] = null;

                Worksheet.RaiseColumnChanged(
                    this, "IsCollapsed", oldValue, value);
            }
        }

		/// <summary>Gets or sets whether the column is collapsed internally.</summary>
		internal bool IsCollapsedInternal
        {
            get { return IsCollapsed; }
            set
            {
                if (IsCollapsedInternal == value) return;

                ColumnStorage storage = CreateStorage(Index);
                bool oldValue = storage.IsCollapsed;
                storage.IsCollapsed = value;
                if (storage.IsDefault)
                    Worksheet.ColumnStorage[Index] = null;

                // These are the same steps as the IsCollapsed setter, but the change is reported
                // under the name IsCollapsedInternal rather than IsCollapsed.
                Worksheet.RaiseColumnChanged(
                    this, "IsCollapsedInternal", oldValue, value);
            }
        }
        #endregion

        #region PageBreak
        /// <summary>
        /// Gets or sets if a page break should be added after this column.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns a value <see langword="true"/> 
        /// if a break is needed, <see langword="false"/>.
        /// The default value is <see langword="false"/>.
        /// </para>
        /// </remarks>
        public bool PageBreak
        {
            get
            {
                ColumnStorage storage = Worksheet.ColumnStorage[Index];
                if (storage == null) return false;
                return storage.PageBreak;
            }
            set
            {
                ColumnStorage storage = CreateStorage(Index);
                bool oldValue = storage.PageBreak;
                storage.PageBreak = value;
                if (storage.IsDefault)
                    Worksheet.ColumnStorage[Index] = null;
                Worksheet.RaiseColumnChanged(
                    this, "PageBreak", oldValue, value);
            }
        }
        #endregion

        #region Tag

        /// <summary>
        /// Column's tag - this is a user value.
        /// </summary>
        public object Tag
        {
            get
            {
                ColumnStorage storage = Worksheet.ColumnStorage[Index];
                if (storage == null) return null;
                return storage.Tag;
            }
            set
            {
                ColumnStorage storage = CreateStorage(Index);
                object oldTag = storage.Tag;
                storage.Tag = value;
                if (storage.IsDefault)
                    Worksheet.ColumnStorage[Index] = null;
                Worksheet.RaiseColumnChanged(
                    this, "Tag", oldTag, value);
            }
        }
        #endregion

        #region Style
        /// <summary>
        /// Gets the user defined column's style.
        /// </summary>
        public IColumnStyle Style
        {
            // The Width, IsHidden and OutlineLevel setters write through this proxy for the single
            // column. GetStyle reads GetColumnStyle instead.
            get { return Worksheet.Styles.GetColumnProxy(Index); }
        }

        internal IColumnStyle GetStyle()
        {
            return Worksheet.Styles.GetColumnStyle(Index);
        }
        #endregion

        #region Validation

        /// <summary>
        /// Gets the column's validation.
        /// </summary>
        public IValidation Validation
        {
            get { return Style.Validation; }
        }
		#endregion

        #region ConditionalFormats
        /// <summary>
        /// Gets the column's conditional formats.
        /// </summary>
        public IConditionalFormatCollection ConditionalFormats
        {
            get { return Style.ConditionalFormats; }
        }
		#endregion
		#endregion
	}
}
