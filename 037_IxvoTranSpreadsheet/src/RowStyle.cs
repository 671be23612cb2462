/*
 * Row-level style that adds an optional height, hidden flag and outline level to the base Style,
 * where null means the row leaves that value unset. A new style copies these three from any
 * IRowStyle prototype, and each setter raises a property-change notification only when the value
 * really changes; Reset, Group and Ungroup go through the setters, so they notify the same way.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class RowStyle : Style, IRowStyle
    {
        static RowStyle()
        {
            // Built once with no worksheet; its row values come from Style.DefaultStyle only if
            // that object is an IRowStyle.
            DefaultStyle = new RowStyle(null, Style.DefaultStyle);
        }

        public RowStyle(Worksheet worksheet)
            : base(worksheet)
        {
        }

        public RowStyle(Worksheet worksheet, IStyle prototype)
            : base(worksheet, prototype)
        {
            if (prototype == null)
                return;
            // The base constructor copies the shared settings, while row values are taken only
            // from a row-style prototype and otherwise stay null.
            if (prototype is IRowStyle)
            {
                IRowStyle cellStyle = (IRowStyle)prototype;

                height = cellStyle.Height;
                isHidden = cellStyle.IsHidden;
                outlineLevel = cellStyle.OutlineLevel;
            }
        }

        public override object Clone()
        {
            return new RowStyle(Worksheet, this);
        }

        public override Style Clone(Worksheet worksheet)
        {
            return new RowStyle(worksheet, this);
        }

        public override bool Equals(Style other)
        {
            // Two styles are equal only if both are RowStyle, their three row values match and the
            // base settings are equal.
            if (!(other is RowStyle))
                return false;
            RowStyle rsOther = (RowStyle)other;

            if (Height != rsOther.Height)
                return false;

            if (IsHidden != rsOther.IsHidden)
                return false;

            if (outlineLevel != rsOther.OutlineLevel)
                return false;
             
            return base.Equals(other);
        }

        public override bool IsEmpty()
        {
            if (Height != null)
                return false;
            if (IsHidden != null)
                return false;
            if (OutlineLevel != null)
                return false;
            return base.IsEmpty();
        }

        public Measure Height
        {
            get { return height; }
            set
            {
                // Null clears the height, and a negative amount throws before any field changes.
                if (value != null && value.Amount < 0)
                    throw new ArgumentOutOfRangeException(
                        Res.Value, Res.HeightError);

                // Object.Equals handles nulls on either side, and assigning an equal value raises
                // no change event.
                if (Object.Equals(height, value))
                    return;

                object oldValue = height;
                height = value;
                RaisePropertyValueChanged("Height", oldValue, value);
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

        public override void Reset()
        {
            // Clearing through the properties rather than the fields raises a change event for
            // each value that was set.
            base.Reset();

            Height = null;
            IsHidden = null;
            OutlineLevel = null;
        }

        public bool Group()
        {
            if (outlineLevel == null)
            {
                OutlineLevel = 1;
            }
            else
            {
                // For example, level 2 becomes 3; if the new level is above
                // Constants.MaxOutlineLevel, the method returns false and the level stays as it
                // was.
                int level = outlineLevel.Value + 1;

                if (level < 0 || level > Constants.MaxOutlineLevel)
                    return false;

                OutlineLevel = level;
            }

            return true;
        }

        public bool Ungroup()
        {
            if (outlineLevel != null)
            {
                // Ungrouping from level 1 goes back to null rather than 0, so the outline level no
                // longer keeps IsEmpty from returning true.
                if (outlineLevel == 1)
                {
                    OutlineLevel = null;
                }
                else
                {
                    OutlineLevel = outlineLevel.Value - 1;
                }

                return true;
            }
            else
            {
                // With no outline level there is nothing to ungroup, so the method returns false
                // and raises no event.
                return false;
            }
        }

        public static RowStyle DefaultStyle;
        Measure height;
        bool? isHidden;
        int? outlineLevel;
    }
}
