/*
 * Defines two data types. RowColumnHeaderInfo is a header record whose order is defined solely by
 * Index. VZV is a row style that adds a nullable height, hidden flag and outline level to Style,
 * where null means the value is not set. VZV setters ignore equal values and otherwise report old
 * and new values through RaisePropertyValueChanged. Group and Ungroup move the outline level one
 * step at a time, with null standing below level 1 and Constants.MaxOutlineLevel as the ceiling.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal class RowColumnHeaderInfo : IComparable<RowColumnHeaderInfo>
    {
        public RowColumnHeaderInfo(int sheetIndex)
        {
            this.Index = sheetIndex;
        }

        public int CompareTo(RowColumnHeaderInfo other)
        {
            // other must be non-null, since its Index is read directly.
            return Index.CompareTo(other.Index);
        }

        public int Index
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public bool IsCollapsed
        {
            get;
            set;
        }

        public bool PageBreak
        {
            get;
            set;
        }

        public object Tag
        {
            get;
            set;
        }

        internal bool IsDefault
        {
            // Index does not count. A record is default when none of the other four properties is
            // set.
            get { return Title == null && !IsCollapsed && !PageBreak && Tag == null; }
        }
    }

    internal class VZV : Style, IRowStyle
    {
        public VZV(Worksheet worksheet) :
            base(worksheet)
        {
        }

        /// <summary>
        /// Row-specific values are copied only when other implements IRowStyle. Any other style
        /// contributes just what the base constructor copies.
        /// </summary>
        public VZV(Worksheet worksheet, IStyle other)
            : base(worksheet, other)
        {
            if (other == null) 
                return;

            var rowStyle = other as IRowStyle;
            if (rowStyle != null)
            {
                // Fields are written directly, so constructing a copy raises no change
                // notifications.
                _height = rowStyle.Height;
                _hidden = rowStyle.IsHidden;
                _outlineLevel = rowStyle.OutlineLevel;
            }
        }

        /// <summary>
        /// Clone keeps this style's worksheet, while Clone(Worksheet) binds the copy to the given
        /// one.
        /// </summary>
        public override object Clone()
        {
            return new VZV(Worksheet, this);
        }

        public override Style Clone(Worksheet worksheet)
        {
            return new VZV(worksheet, this);
        }

        public override bool Equals(Style other)
        {
            // Only another VZV can be equal. All three row values must match before the base style
            // is compared.
            var otherRowStyle = other as VZV;
            if (otherRowStyle == null)
                return false;

            if (this.Height != otherRowStyle.Height)
                return false;

            if (this.IsHidden != otherRowStyle.IsHidden)
                return false;

            if (this.OutlineLevel != otherRowStyle.OutlineLevel)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Empty means all three row values are unset and the base style is empty too.
        /// </summary>
        public override bool IsEmpty()
        {
            if (this.Height != null)
                return false;

            if (this.IsHidden != null)
                return false;

            if (this.OutlineLevel != null)
                return false;

            return base.IsEmpty();
        }

        public override void Reset()
        {
            base.Reset();

            // Clearing goes through the properties, so each value that was set raises its own
            // change notification.
            this.Height = null;
            this.IsHidden = null;
            this.OutlineLevel = null;
        }

        /// <summary>
        /// For example, null becomes 1 and 3 becomes 4. If the next level would exceed
        /// Constants.MaxOutlineLevel, false is returned and the level is left unchanged. The
        /// negative check also catches integer overflow.
        /// </summary>
        public bool Group()
        {
            if (!this.OutlineLevel.HasValue)
            {
                this.OutlineLevel = 1;
            }
            else
            {
                int newValue = this.OutlineLevel.Value + 1;
                if (newValue < 0 || newValue > Constants.MaxOutlineLevel)
                    return false;
                this.OutlineLevel = newValue;
            }

            return true;
        }

        /// <summary>
        /// For example, 2 becomes 1 and 1 becomes null, so ungrouping never stores level 0. An
        /// unset level returns false.
        /// </summary>
        public bool Ungroup()
        {
            if (!this.OutlineLevel.HasValue)
                return false;

            if (this.OutlineLevel == 1)
                this.OutlineLevel = null;
            else
                this.OutlineLevel = this.OutlineLevel - 1;

            return true;
        }

        /// <summary>
        /// A single shared instance built from DefaultStyle with no worksheet.
        /// </summary>
        public static VZV Default = new VZV(null, DefaultStyle);

        private Measure _height;
        
        public Measure Height
        {
            get { return _height; }
            set
            {
                // Null is allowed and means unset. A negative Amount throws before any state
                // changes.
                if (value != null && value.Amount < 0.0)
                    throw new ArgumentOutOfRangeException("height", "Height cannot be negative.");

                // Uses object.Equals so that two nulls or equal Measures count as no change and
                // raise nothing.
                if (object.Equals(_height, value))
                    return;

                object oldValue = _height;
                _height = value;
                this.RaisePropertyValueChanged(StyleProperty.Height, oldValue, value);
            }
        }

        private bool? _hidden;
        
        public bool? IsHidden
        {
            get { return _hidden; }
            set
            {
                if (Nullable.Equals(_hidden, value))
                    return;

                object oldValue = _hidden;
                _hidden = value;
                this.RaisePropertyValueChanged(StyleProperty.IsHidden, oldValue, value);
            }
        }

        private int? _outlineLevel;

        public int? OutlineLevel
        {
            get { return _outlineLevel; }
            set
            {
                if (Nullable.Equals(_outlineLevel, value))
                    return;

                object oldValue = _outlineLevel;
                _outlineLevel = value;
                this.RaisePropertyValueChanged(StyleProperty.OutlineLevel, oldValue, value);
            }
        }
    }
}
