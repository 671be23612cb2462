/*
 * Extends the general style with three column settings: width, hidden flag and outline level. A
 * null value in any of them means "not set", which lets IsEmpty and Equals treat unset values
 * apart from explicit ones. A prototype style seeds the values in the constructor, and Clone
 * reuses that path. Group and Ungroup step the outline level through its property setter, so every
 * real change to width, visibility or level is reported through RaisePropertyValueChanged along
 * with the old value.
 */
namespace IxvoTran.Spreadsheet
{
	internal class ColumnStyle :
		Style,
		IColumnStyle
    {
		/// <summary>
		/// Hides the base DefaultStyle; it is built once by the static constructor with no
		/// worksheet, using Style.DefaultStyle as its prototype.
		/// </summary>
		public static new ColumnStyle DefaultStyle;

        private Measure width;
        private bool? isHidden;
        private int? outlineLevel;

        static ColumnStyle()
        {
            DefaultStyle = new ColumnStyle(null, Style.DefaultStyle);
        }

		public ColumnStyle(Worksheet worksheet) :
			base(worksheet) { }

        public ColumnStyle(
            Worksheet worksheet,
            IStyle prototype) :
            base(worksheet, prototype)
        {
            // The base constructor has already run, so a null prototype still gets base
            // initialisation. A prototype that is not an IColumnStyle leaves width, hidden flag
            // and outline level null.
            if (prototype == null)
                return;

            if (prototype is IColumnStyle)
            {
                IColumnStyle prot = (IColumnStyle)prototype;
                this.width = prot.Width;
                this.isHidden = prot.IsHidden;
                this.outlineLevel = prot.OutlineLevel;       
            }
        }

        public override object Clone()
        {
            // Keeps the current worksheet; the overload below builds the copy for another
            // worksheet instead.
            return new ColumnStyle(Worksheet, this);
        }

        public override Style Clone(Worksheet worksheet)
        {
            return new ColumnStyle(worksheet, this);
        }

		public override bool Equals(Style other)
		{
			// The column values are compared first and the base values last, so a plain Style
			// never equals a ColumnStyle.
			if (!(other is ColumnStyle))
				return false;

            ColumnStyle other2 = (ColumnStyle)other;

            if (this.Width != other2.Width)
                return false;

            if (this.IsHidden != other2.IsHidden)
                return false;

            if (this.OutlineLevel != other2.OutlineLevel)
                return false;

            return base.Equals(other);
		}
		
		public override bool IsEmpty()
		{
			// A style is empty only if none of the three column values is set and the base style
			// is empty too.
			if (Width != null)
				return false;

            if (IsHidden != null)
                return false;

            if (OutlineLevel != null)
                return false;

            return base.IsEmpty();
		}

        public override void Reset()
        {
            base.Reset();

            Width      = null;
            IsHidden   = null;
            OutlineLevel = null;
        }

        /// <summary>
        /// Returns whether the level changed. An unset level becomes 1; otherwise it rises by one
        /// unless that passes Constants.MaxOutlineLevel. With the maximum at 7, a column at level 7
        /// would reach 8, so the call returns false and the level stays 7.
        /// </summary>
        public bool Group()
        {
            if (!outlineLevel.HasValue)
            {
                OutlineLevel = 1;
                return true;
            }

            int max = Constants.MaxOutlineLevel;
            int level = outlineLevel.Value + 1;

            if (level < 0 || level > max)
                return false;

            OutlineLevel = level;
            return true;
        }

        public bool Ungroup()
        {
            if (outlineLevel.HasValue)
            {
                // Level 1 goes back to null rather than 0, so a fully ungrouped column has no
                // outline level set and can count as empty again. An unset level returns false.
                if (outlineLevel == 1)
                    OutlineLevel = null;
                else
                    OutlineLevel = outlineLevel - 1;

                return true;
            }

            return false;
        }

        #region IColumnStyle implementation

        public Measure Width
		{
			get { return width; }
			set 
			{
                // Null is allowed and clears the width; only a negative amount is rejected.
                // Setting an equal value returns early and raises no change event.
                if (value != null && value.Amount < 0)
                    throw new System.ArgumentOutOfRangeException("Width", "Width can not be a negative number.");

                if (object.Equals(width, value))
                    return;

                object oldValue = width;
				width = value;
                RaisePropertyValueChanged("Width", oldValue, value);
            }
		}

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
        #endregion
    }
}
