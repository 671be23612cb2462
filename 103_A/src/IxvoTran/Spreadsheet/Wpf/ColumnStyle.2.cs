using System;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Represents the style of a single column in a worksheet.
	/// </summary>
	internal class ColumnStyle : Style, IColumnStyle
	{
		#region Static Fields

		/// <summary>
		/// Represents an empty <see cref="ColumnStyle"/> object.
		/// </summary>
		public static readonly ColumnStyle Empty;

		#endregion Static Fields

		#region Static Constructors

		/// <summary>
		/// Initializes the <see cref="ColumnStyle"/> class.
		/// </summary>
		static ColumnStyle()
		{
			// Built with a null worksheet from DefaultStyle. It is shared by all callers, so it
			// must not be changed.
			Empty = new ColumnStyle(null, DefaultStyle);
		}

		#endregion Static Constructors

		#region Fields

		private Measure width;
		private bool? isHidden;
		private int? outlineLevel;

    #endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnStyle"/> class.
		/// </summary>
		/// <param name="worksheet">The worksheet of the style.</param>
		public ColumnStyle(Worksheet worksheet)
		  : base(worksheet)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnStyle"/> class.
		/// </summary>
		/// <param name="worksheet">The worksheet of the style.</param>
		/// <param name="style">The style whose properties to copy.</param>
		public ColumnStyle(Worksheet worksheet, IStyle style)
		  : base(worksheet, style)
		{
			// With no source style the new style keeps the base defaults. The column-specific
			// fields stay null.
			if (style == null)
			return;

		  // Copies the column fields only when the source is a column style. A plain IStyle
		  // contributes just the base properties.
		  if (style is IColumnStyle)
		  {
			IColumnStyle columnStyle = (IColumnStyle)style;

			// Assigning to the field skips the negative-width check and raises no change
			// notification. The other two fields are handled the same way.
			this.width = columnStyle.Width;

		    isHidden = columnStyle.IsHidden;
            outlineLevel = columnStyle.OutlineLevel;
		  }
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Creates a copy of the style.
		/// </summary>
		/// <returns>The new copy of the style.</returns>
		public override object Clone()
		{
		  return new ColumnStyle(Worksheet, this);
		}

		/// <summary>
		/// Creates a copy of the style for the specified worksheet.
		/// </summary>
		/// <param name="worksheet">The worksheet.</param>
		/// <returns>The new copy of the style.</returns>
		public override Style Clone(Worksheet worksheet)
		{
		  return new ColumnStyle(worksheet, this);
		}

		/// <summary>
		/// Determines whether the specified style is equal to the current style.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(Style other)
		{
		  // Any non-ColumnStyle is unequal, even when every shared base property matches.
		  if (!(other is ColumnStyle))
		  {
			return false;
		  }

		  ColumnStyle columnStyle = (ColumnStyle)other;

		  if (Width != columnStyle.Width)
		  {
			return false;
		  }

          if (IsHidden != columnStyle.IsHidden)
          {
              return false;
          }

          if (OutlineLevel != columnStyle.OutlineLevel)
          {
              return false;
          }

		  return base.Equals(other);
		}

		/// <summary>
		/// Determines whether this instance is empty.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsEmpty()
		{
		  // A style is empty only when every column field is null and the base style is empty too.
		  if (Width != null)
		  {
			return false;
		  }

          if (IsHidden != null)
          {
              return false;
          }

          if (OutlineLevel != null)
          {
              return false;
          }

		  return base.IsEmpty();
		}

		/// <summary>
		/// Resets the style to its default values.
		/// </summary>
		public override void Reset()
		{
		  base.Reset();

		  // The property setters are used so that each cleared value raises a change notification.
		  Width = null;

        IsHidden = null;
        OutlineLevel = null;
		}

        public bool Group()
        {
            // The first Group on an ungrouped column sets level 1.
            if (this.outlineLevel == null)
            {
                OutlineLevel = 1;
            }
            else
            {
                int outlineLevel = this.outlineLevel.Value + 1;
                // Refuses to go deeper than Constants.MaxOutlineLevel. It returns false and leaves
                // the level unchanged. The less-than-zero test catches int overflow.
                if (outlineLevel < 0 ||
                    outlineLevel > Constants.MaxOutlineLevel)
                {
                    return false;
                }

                OutlineLevel = outlineLevel;
            }

            return true;
        }

        public bool Ungroup()
        {
            if (this.outlineLevel != null)
            {
                // Ungrouping from level 1 clears the level to null rather than setting 0, so
                // IsEmpty can become true again.
                if (OutlineLevel == 1)
                {
                    OutlineLevel = null;
                }
                else
                {
                    OutlineLevel = OutlineLevel - 1;
                }

                return true;
            }

            // Returns false when the column was not grouped.
            return false;
        }

		#endregion Methods

		#region Properties

		/// <summary>
		/// Gets or sets the width of the associated column.
		/// </summary>
		/// <value>The width of the column.</value>
		public Measure Width
		{
		  get { return this.width; }
		  set
		  {
			// A null width is allowed and means unset. Only a negative Amount is rejected.
			if (value != null && value.Amount < 0)
			{
			  throw new ArgumentOutOfRangeException("value", Properties.Resources.ExGlobalWidthCannotBeNegative);
			}

			// Object.Equals handles null on either side. Setting the same value raises no event.
			if (Object.Equals(this.width, value))
			{
			  return;
			}

			object oldValue = this.width;
			this.width = value;

			RaisePropertyValueChanged(AMV.K(12966), oldValue, value);
		  }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the column is hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool? IsHidden
        {
            get { return isHidden; }
            set
            {
                if (isHidden == value)
                    return;

                object oldValue = this.isHidden;
                isHidden = value;
                RaisePropertyValueChanged(AMV.K(15381), oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the outline level of the column.
        /// </summary>
        /// <value>The outline level.</value>
        public int? OutlineLevel
        {
            get { return this.outlineLevel; }
            set
            {
                if (this.outlineLevel == value)
                    return;

                object oldValue = this.outlineLevel;
                this.outlineLevel = value;
                RaisePropertyValueChanged(AMV.K(15398), oldValue, value);
            }
        }
		#endregion Properties
	}
}
