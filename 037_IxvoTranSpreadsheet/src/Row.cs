using System;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a worksheet row.
	/// </summary>
	public class Row
	{
        private Worksheet _worksheet;

        internal Worksheet Worksheet
        {
            get { return _worksheet; }
            private set { _worksheet = value; }
        }

		/// <summary>
		/// Null when the row has no stored settings, so every reader here checks for null before
		/// using it.
		/// </summary>
		internal RowStorage RowStorage
		{
			get { return Worksheet.RowStorage[Index]; }
		}

        private int _index;

        /// <summary>
        /// Gets the index of the row.
        /// </summary>
        public int Index
		{
			get { return _index; }
			private set { _index = value; }
		}

		/// <summary>
		/// Initializes a new instance of the Row class.
		/// </summary>
		/// <param name="worksheet">The worksheet to which the row belongs.</param>
		/// <param name="index">The index of the row.</param>
		internal Row(Worksheet worksheet, int index)
		{
			Worksheet = worksheet;
			Index = index;
		}

        /// <summary>
        /// Creates the storage entry on the first write. Each setter removes it again once
        /// IsDefault holds, so rows that only have default values keep no entry. All callers pass
        /// Index.
        /// </summary>
        private RowStorage DataInit(int index)
        {
            RowStorage rowStorage = Worksheet.RowStorage[Index];
            if (rowStorage == null)
            {
                rowStorage = new RowStorage(index);
                Worksheet.RowStorage[Index] = rowStorage;
            }
            return rowStorage;
        }

        #region Properties

		/// <summary>
		/// Gets/sets the title of the row.
		/// </summary>
		public string Title
		{
			get
			{
				RowStorage rowStorage = Worksheet.RowStorage[Index];
				string title = null;
				if (rowStorage != null)
					title = rowStorage.Title;
				// Without a stored title the row shows its 1-based number, so index 0 reads "1".
				if (title == null)
					return (Index + 1).ToString();
				return title;
			}
			set
			{
				RowStorage rowStorage = DataInit(Index);
				string oldValue = rowStorage.Title;
				rowStorage.Title = value;
				// The entry is dropped after the write that returned it to defaults, but the
				// change event is still raised with the old and new values.
				if (rowStorage.IsDefault)
					Worksheet.RowStorage[Index] = null;
				Worksheet.RaiseRowChanged(this, "Title", oldValue, value);
			}
		}

		/// <summary>
		/// Gets/sets the height of the row. Takes into account IsHidden.
		/// </summary>
		/// <seealso cref="IsHidden"/>
		public Measure Height
		{
			get
			{
				IRowStyle rowStyle = this.Style;

				// A hidden row reports 0 whatever height is stored. The setter writes the height
				// without touching IsHidden, so the stored height comes back when the row is shown
				// again.
				if (rowStyle.IsHidden == true)
					return 0;

				// With no explicit height the worksheet default applies.
				return rowStyle.Height ?? Worksheet.DefaultRowHeight;
			}
			set
			{
				this.Style.Height = value;
			}
		}

		/// <summary>
		/// Gets/sets a value indicating whether to hide the row.
		/// </summary>
		public bool IsHidden
		{
			get
			{
				IRowStyle rowStyle = this.Style;
				if (rowStyle.IsHidden != null)
					return (bool)rowStyle.IsHidden;
				return false;
			}
			set
			{
				this.Style.IsHidden = value;
			}
		}

        /// <summary>
        /// Gets/sets the outline level of the row.
        /// </summary>
        /// <remarks>
        /// The value must be between 0 and <see cref="IxvoTran.Spreadsheet.Constants.MaxOutlineLevel"/>. A value of zero represents no outlining at all.
        /// </remarks>
        public int OutlineLevel
		{
			get
			{
				IRowStyle rowStyle = this.Style;

				if (rowStyle.OutlineLevel != null)
					return (int)rowStyle.OutlineLevel;

				return 0;
			}
			set
			{
				// The range is checked before anything is written, so an out-of-range value leaves
				// the style unchanged. Zero means no outlining.
				if (value < 0 || value > Constants.MaxOutlineLevel)
					throw new ArgumentOutOfRangeException("value", string.Format(Localizer.Localization.InvalidOutlineLevel, Constants.MaxOutlineLevel));
				this.Style.OutlineLevel = value;
			}
		}

		/// <summary>
		/// Gets/sets a value indicating whether to collapse the row.
		/// </summary>
		public bool IsCollapsed
		{
			get
			{
				RowStorage rowStorage = Worksheet.RowStorage[Index];
				if (rowStorage != null)
					return rowStorage.IsCollapsed;
				return false;
			}
			set
			{
				// Comparing first means an unchanged value raises no event and creates no storage.
				// Title, PageBreak and Tag raise their event on every assignment.
				if (IsCollapsed != value)
				{
					RowStorage rowStorage = DataInit(Index);
					bool oldValue = rowStorage.IsCollapsed;
					rowStorage.IsCollapsed = value;
					if (rowStorage.IsDefault)
						Worksheet.RowStorage[Index] = null;
					Worksheet.RaiseRowChanged(this, "IsCollapsed", oldValue, value);
				}
			}
		}

		/// <summary>
		/// This writes the same flag as IsCollapsed but raises the change under the name
		/// "IsCollapsedInternal". Handlers that match on the property name see it as a separate
		/// property.
		/// </summary>
		internal bool IsCollapsedInternal
		{
			get
			{
				return IsCollapsed;
			}
			set
			{
				if (IsCollapsedInternal != value)
				{
					RowStorage rowStorage = DataInit(Index);
					bool oldValue = rowStorage.IsCollapsed;
					rowStorage.IsCollapsed = value;
					if (rowStorage.IsDefault)
						Worksheet.RowStorage[Index] = null;
					Worksheet.RaiseRowChanged(this, "IsCollapsedInternal", oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets/sets a value indicating whether to break to a new page after the row.
		/// </summary>
		public bool PageBreak
		{
			get
			{
				RowStorage rowStorage = Worksheet.RowStorage[Index];
				if (rowStorage != null)
					return rowStorage.PageBreak;
				return false;
			}
			set
			{
				RowStorage rowStorage = DataInit(Index);
				bool oldValue = rowStorage.PageBreak;
				rowStorage.PageBreak = value;
				if (rowStorage.IsDefault)
					Worksheet.RowStorage[Index] = null;
				Worksheet.RaiseRowChanged(this, "PageBreak", oldValue, value);
			}
		}

		/// <summary>
		/// Gets/sets user-defined data.
		/// </summary>
		public object Tag
		{
			get
			{
				RowStorage rowStorage = Worksheet.RowStorage[Index];
				if (rowStorage != null)
					return rowStorage.Tag;
				return null;
			}
			set
			{
				RowStorage rowStorage = DataInit(Index);
				object oldValue = rowStorage.Tag;
				rowStorage.Tag = value;
				if (rowStorage.IsDefault)
					Worksheet.RowStorage[Index] = null;
				Worksheet.RaiseRowChanged(this, "Tag", oldValue, value);
			}
		}

        /// <summary>
        /// Gets the style of the row. Allows altering the style of all cells in the row.
        /// </summary>
        public IRowStyle Style
		{
			// A proxy from GetRowProxy for this index. Height, IsHidden, OutlineLevel, Validation
			// and ConditionalFormats all read and write through it. GetStyle uses GetRowStyle
			// instead.
			get
			{
				return Worksheet.Styles.GetRowProxy(Index);
			}
		}

		internal IRowStyle GetStyle()
		{
			return Worksheet.Styles.GetRowStyle(Index);
		}

		/// <summary>
		/// Gets the validation rule object. Can be used to query and change the row's validation rule.
		/// </summary>
		public IValidation Validation { get { return Style.Validation; } }

		/// <summary>
		/// Gets the conditional format collection. Can be used to add conditional rules to the row.
		/// </summary>
		public IConditionalFormatCollection ConditionalFormats { get { return Style.ConditionalFormats; } }

		#endregion

    }
}
