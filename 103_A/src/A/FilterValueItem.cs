/*
 * Holds one entry of a filter list: a value, its display text and an integer type that drives
 * comparison. A non-null value that is not IComparable is replaced by its display text with type
 * 2, so CompareTo can cast any non-null Value to IComparable. Ordering goes by type first, then by
 * Value. Equality looks at the date part for type 0 and at the display text for other types.
 */
using System;

namespace A
{
    internal class FilterValueItem : IComparable<FilterValueItem>, IEquatable<FilterValueItem>
    {
        private object value;
        private string displayValue;
        private int type;
        private LocalizationArchive strings;

        public FilterValueItem(object value, string displayValue, int type, LocalizationArchive strings)
        {
            this.strings = strings;
            if (value != null && !(value is IComparable))
            {
                this.Value = (object)displayValue;
                this.Type = 2;
            }
            else
            {
                this.Value = value;
                this.Type = type;
            }
            this.DisplayValue = displayValue;
        }

        /// <summary>
        /// A null display text falls back to the localized string looked up with VWV.V(2224).
        /// </summary>
        public override string ToString()
        {
            if (this.DisplayValue != null)
                return this.DisplayValue;
            else
                return this.strings[VWV.V(2224)];
        }

        public override int GetHashCode()
        {
            // Type 0 values are cast to DateTime and hashed by date only, matching Equals. All
            // type 3 items share one hash, and other types hash their display text, which must not
            // be null here.
            if (this.Type == 0)
                return ((DateTime)this.Value).Date.GetHashCode();
            if (this.Type == 3)
                return this.Type.GetHashCode();
            return this.DisplayValue.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FilterValueItem))
                return false;
            return this.Equals((FilterValueItem)obj);
        }

        /// <summary>
        /// Within one type, a null Value sorts before a non-null one. For example, (type 1, null)
        /// compared with (type 1, 5) gives -1.
        /// </summary>
        public int CompareTo(FilterValueItem other)
        {
            if (this.Type == other.Type)
            {
                if (this.Value != null)
                    return ((IComparable)this.Value).CompareTo(other.Value);
                if (other.Value != null)
                    return -1;
                return 0;
            }
            // Items of different types are ordered by the type number alone, whatever their
            // values.
            return this.Type.CompareTo(other.Type);
        }

        public bool Equals(FilterValueItem other)
        {
            if (other == null)
                return false;
            if (this.Type == other.Type)
            {
                // Only dates are compared, so 9:00 and 17:00 of the same day are equal.
                if (this.Type == 0)
                    return ((DateTime)this.Value).Date == ((DateTime)other.Value).Date;
                return this.DisplayValue == other.DisplayValue;
            }
            return false;
        }

        public object Value
        {
            get
            {
                return this.value;
            }
            private set
            {
                this.value = value;
            }
        }

        public string DisplayValue
        {
            get
            {
                return this.displayValue;
            }
            private set
            {
                this.displayValue = value;
            }
        }

        public int Type
        {
            get
            {
                return this.type;
            }
            private set
            {
                this.type = value;
            }
        }
    }
}
