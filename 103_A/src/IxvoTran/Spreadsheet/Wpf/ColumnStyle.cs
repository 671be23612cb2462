namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Windows;

	/// <summary>
	/// Defines style attributes that pertain to columns.
	/// </summary>
	internal class ColumnStyle
		: Style, IColumnStyle
	{
		private Measure width;
		private bool? isHidden;
		private int? outlineLevel;

		/// <summary>
		/// The default column style. Used as root of the column's style tree.
		/// </summary>
		public static ColumnStyle DefaultStyle;

		static ColumnStyle()
		{
			// The root style has no worksheet and takes its cell properties from the base default
			// style, leaving width, hidden and outline level unset.
			DefaultStyle = new ColumnStyle(null, Style.DefaultStyle);
		}

		/// <summary>
		/// Initializes a new instance of of the <see cref="ColumnStyle" /> class.
		/// </summary>
		/// <param name="worksheet">The parent worksheet.</param>
		public ColumnStyle(Worksheet worksheet)
			: base(worksheet)
		{
		}

		/// <summary>
		/// Initializes a new instance of of the <see cref="ColumnStyle" /> class.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="prototype">The source column style. All properties are copied from it.</param>
		public ColumnStyle(Worksheet worksheet, IStyle prototype)
			: base(worksheet, prototype)
		{
			// prototype may be null
			if (prototype == null)
				return;

			// prototype may not be for a column
			if (prototype is IColumnStyle)
			{
				// Only a column prototype supplies width, hidden and outline level; any other
				// style just passes its cell properties to the base.
				var columnStyle = (IColumnStyle)prototype;

				width = columnStyle.Width;
				isHidden = columnStyle.IsHidden;
				outlineLevel = columnStyle.OutlineLevel;
			}
		}

		/// <summary>
		/// Clones the style information.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return new ColumnStyle(Worksheet, this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Style" />
		/// class and copies all properties, except ComparisonRanges,
		/// from the source style.
		/// </summary>
		/// <param name="worksheet">The worksheet in which the new style will be used.</param>
		public override Style Clone(Worksheet worksheet)
		{
			return new ColumnStyle(worksheet, this);
		}

		/// <summary>
		/// Determines whether this instance equals another style.
		/// </summary>
		/// <param name="other">The other style.</param>
		public override bool Equals(Style other)
		{
			if (!(other is ColumnStyle))
				return false;

			var that = (ColumnStyle)other;

			// first check our properties for inequality
			if (Width != that.Width)
				return false;
			if (IsHidden != that.IsHidden)
				return false;

			// This compares the raw field, not the property; both give the same value here.
			if (outlineLevel != that.OutlineLevel)
				return false;

			// ok, compare base (cell) style properties too
			return base.Equals(other);
		}

		/// <summary>
		/// Determines whether this instance is empty (has no properties set).
		/// </summary>
		public override bool IsEmpty()
		{
			// Unset column properties and an empty base style together make the style empty.
			if (width != null)
				return false;

			if (isHidden.HasValue)
				return false;

			if (outlineLevel.HasValue)
				return false;

			return base.IsEmpty();
		}

		/// <summary>
		/// Resets all properties.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Setting through the properties means each cleared value raises its own change event.
			Width = null;
			IsHidden = null;
			OutlineLevel = null;
		}

		/// <summary>
		/// Increases the outline level of the column.
		/// </summary>
		/// <returns><c>true</c> if the column can be grouped, <c>false</c> otherwise.</returns>
		public bool Group()
		{
			// an ungrouped column gets the first level
			if (outlineLevel == null)
			{
				OutlineLevel = 1;
				return true;
			}

			// With a maximum of 8, a column at level 8 cannot be grouped further and Group returns
			// false without changing it. The check for a negative level guards against a wrapped
			// value.
			int newLevel = outlineLevel.Value + 1;
			if (newLevel < 0 || newLevel > Constants.MaxOutlineLevel)
				return false;

			OutlineLevel = newLevel;
			return true;
		}

		/// <summary>
		/// Decreases the outline level of the column.
		/// </summary>
		/// <returns><c>true</c> if ungrouping was executed.</returns>
		public bool Ungroup()
		{
			// nothing to remove if the column is not grouped
			if (outlineLevel == null)
				return false;

			// Ungrouping from level 1 clears the level to null rather than setting 0, so the
			// column reads as ungrouped again.
			if (outlineLevel == 1)
				OutlineLevel = null;
			else
				OutlineLevel = outlineLevel - 1;

			return true;
		}

		/// <summary>
		/// Gets or sets the amount of horizontal space that is allocated to the cells in the column.
		/// </summary>
		/// <value>The width.</value>
		public Measure Width
		{
			get { return width; }
			set
			{
				if (value != null)
				{
					// A zero width is accepted even though the message asks for greater than zero;
					// only negative amounts throw.
					if (value.Amount < 0)
						throw new ArgumentOutOfRangeException("value", "Width has to be greater than zero.");
				}

				// An equal value raises no change event.
				if (Object.Equals(width, value))
					return;

				object oldValue = width;
				width = value;

				RaisePropertyValueChanged("Width", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the column is hidden.
		/// </summary>
		/// <value>The is hidden.</value>
		public bool? IsHidden
		{
			get { return isHidden; }
			set
			{
				if (isHidden == value)
					return;

				object oldValue = isHidden;

				isHidden = value;
				RaisePropertyValueChanged("IsHidden", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the level of outline this column belongs to.
		/// </summary>
		/// <value>The level of outline.</value>
		public int? OutlineLevel
		{
			get { return outlineLevel; }
			set
			{
				if (outlineLevel == value)
					return;

				object oldValue = outlineLevel;

				outlineLevel = value;
				RaisePropertyValueChanged("OutlineLevel", oldValue, value);
			}
		}
	}
}
