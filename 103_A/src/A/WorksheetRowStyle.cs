/*
 * Row style holding an optional height, hidden flag and outline level on top of the ZXK base,
 * where null means unset. Each setter ignores assignments that leave the value unchanged and
 * otherwise calls base.OT with a PTK.P key, the old value and the new one. Copies are made through
 * the copy constructor, which takes the three values from any IRowStyle. Group and Ungroup step
 * the outline level up and down, with unset acting as the level below 1.
 */
namespace A
{
    using IxvoTran.Spreadsheet.Wpf;
    using System;

    internal class WorksheetRowStyle : ZXK, IRowStyle, IStyle
    {
        public static WorksheetRowStyle Default;
        private Measure height;
        private bool? isHidden;
        private int? outlineLevel;

        static WorksheetRowStyle()
        {
            WorksheetRowStyle.Default = new WorksheetRowStyle(null, ZXK.LE);
        }

        public WorksheetRowStyle(Worksheet worksheet) : base(worksheet)
        {
        }

        public WorksheetRowStyle(Worksheet worksheet, IStyle otherStyle) : base(worksheet, otherStyle)
        {
            // A source that is not an IRowStyle leaves the three row values unset; only the base
            // constructor reads from it.
            if (otherStyle != null)
            {
                IRowStyle style = otherStyle as IRowStyle;
                if (style != null)
                {
                    this.height = style.Height;
                    this.isHidden = style.IsHidden;
                    this.outlineLevel = style.OutlineLevel;
                }
            }
        }

        public override object Clone()
        {
            // Copies into a new style for the same worksheet; AI does the same for the given
            // worksheet.
            return new WorksheetRowStyle(base.Worksheet, this);
        }

        public override ZXK AI(Worksheet worksheet)
        {
            return new WorksheetRowStyle(worksheet, this);
        }

        public override bool Equals(ZXK other)
        {
            if (!(other is WorksheetRowStyle))
            {
                return false;
            }
            WorksheetRowStyle style = (WorksheetRowStyle) other;
            // Height matches only when both sides hold the same Measure instance or both are null.
            if (!object.ReferenceEquals(this.Height, style.Height))
            {
                return false;
            }
            bool? hidden = this.IsHidden;
            bool? otherHidden = style.IsHidden;
            // Two checks are needed so that unset differs from a set false, and below, unset
            // differs from a set 0; GetValueOrDefault alone would treat these alike.
            if ((hidden.GetValueOrDefault() != otherHidden.GetValueOrDefault()) || (hidden.HasValue != otherHidden.HasValue))
            {
                return false;
            }
            int? level = this.OutlineLevel;
            int? otherLevel = style.OutlineLevel;
            if ((level.GetValueOrDefault() != otherLevel.GetValueOrDefault()) || (level.HasValue != otherLevel.HasValue))
            {
                return false;
            }
            return base.Equals(other);
        }

        public override bool ZI()
        {
            return ((((this.Height == null) && !this.IsHidden.HasValue) && !this.OutlineLevel.HasValue) && base.ZI());
        }

        public override void Reset()
        {
            // Each assignment goes through its setter, so base.OT is called only for values that
            // were actually set.
            base.Reset();
            this.Height = null;
            this.IsHidden = default(bool?);
            this.OutlineLevel = default(int?);
        }

        public bool Group()
        {
            // Unset becomes 1. Otherwise the level rises by one unless the result exceeds VKK.PE
            // or wraps negative, in which case false is returned and the level is untouched. From
            // 3 the result is 4 when VKK.PE is at least 4.
            if (!this.outlineLevel.HasValue)
            {
                this.OutlineLevel = 1;
            }
            else
            {
                int level = this.outlineLevel.Value + 1;
                if ((level < 0) || (level > VKK.PE))
                {
                    return false;
                }
                this.OutlineLevel = level;
            }
            return true;
        }

        public bool Ungroup()
        {
            if (this.outlineLevel.HasValue)
            {
                // Level 1 becomes unset rather than 0, mirroring Group; an unset level returns
                // false.
                if (this.outlineLevel.GetValueOrDefault() == 1)
                {
                    this.OutlineLevel = null;
                }
                else
                {
                    this.OutlineLevel = this.outlineLevel - 1;
                }
                return true;
            }
            return false;
        }

        public Measure Height
        {
            get
            {
                return this.height;
            }
            set
            {
                // Null is accepted and clears the height; only a negative Amount throws.
                if ((value != null) && (value.Amount < 0.0))
                {
                    throw new ArgumentOutOfRangeException(PTK.P(3331), PTK.P(35224));
                }
                // object.Equals treats two nulls as unchanged and otherwise defers to the value's
                // own Equals, so assigning an equal Measure does not call OT.
                if (!object.Equals(this.height, value))
                {
                    object oldValue = this.height;
                    this.height = value;
                    base.OT(PTK.P(12977), oldValue, value);
                }
            }
        }

        public bool? IsHidden
        {
            get
            {
                return this.isHidden;
            }
            set
            {
                bool? current = this.isHidden;
                bool? newValue = value;
                if ((current.GetValueOrDefault() != newValue.GetValueOrDefault()) || (current.HasValue != newValue.HasValue))
                {
                    object oldValue = this.isHidden;
                    this.isHidden = value;
                    base.OT(PTK.P(15162), oldValue, value);
                }
            }
        }

        public int? OutlineLevel
        {
            get
            {
                return this.outlineLevel;
            }
            set
            {
                int? current = this.outlineLevel;
                int? newValue = value;
                if ((current.GetValueOrDefault() != newValue.GetValueOrDefault()) || (current.HasValue != newValue.HasValue))
                {
                    object oldValue = this.outlineLevel;
                    this.outlineLevel = value;
                    base.OT(PTK.P(15179), oldValue, value);
                }
            }
        }
    }
}
