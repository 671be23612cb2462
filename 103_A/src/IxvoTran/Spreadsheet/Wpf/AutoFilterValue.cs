using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Encapsulates the display values in the AutoFilter list.
    /// </summary>
    internal class AutoFilterValue : IComparable<AutoFilterValue>, IEquatable<AutoFilterValue>
    {
        private object value;
        private string displayValue;
        private int type;
        private Localization localization;

        /// <summary>
        /// Initializes a new instance of the AutoFilterValue class.
        /// </summary>
        /// <param name="value">The underlying value.</param>
        /// <param name="displayValue">The value to display.</param>
        public AutoFilterValue(object value, string displayValue, int type, 
            Localization localization)
        {
            this.localization = localization;

            // A non-null value that is not IComparable is replaced by its display text and forced
            // to the plain value type, so the cast to IComparable in CompareTo never fails for it.
            if (value != null && !(value is IComparable))
            {
                this.Value = displayValue;
                this.Type = AutoFilterType.Value;
            }
            else
            {
                // A null value is kept as is; CompareTo sorts it before any non-null value of the
                // same type.
                this.Value = value; 
                this.Type = type;
            }

            this.DisplayValue = displayValue;
        }

        /// <summary>
        /// Gets the underlying value used in comparison by comparers.
        /// </summary>
        public object Value
        {
            get { return this.value; }
            private set { this.value = value; }
        }

        /// <summary>
        /// Gets the underlying display value.
        /// </summary>
        public string DisplayValue
        {
            get { return this.displayValue; }
            private set { this.displayValue = value; }
        }

        /// <summary>
        /// Gets the filtering type of the value.
        /// </summary>
        public int Type
        {
            get { return this.type; }
            private set { this.type = value; }
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            // A null display value is shown with the localized label for blank cells.
            return this.DisplayValue ?? localization[Strings.Blanks];
        }

        /// <summary>
        /// Calculates a hash code for the object.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // Dates hash by their day part only, matching Equals, which ignores the time of day.
            // Value must hold a DateTime for this type or the cast throws.
            if (Type == AutoFilterType.Date)
                return ((DateTime)Value).Date.GetHashCode();

            // All blank cells hash alike, since their display values may be null.
            if (Type == AutoFilterType.BlankCell)
                return Type.GetHashCode();

            // Every other type hashes by display text, which throws if DisplayValue is null for a
            // type other than a date or a blank cell.
            return DisplayValue.GetHashCode();
        }

        /// <summary>
        /// Determines whether the speciifed object is equal to the underlying value.
        /// </summary>
        /// <param name="obj">AutoFilterValue to match against.</param>
        /// <returns>True if the the objects are the same; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is AutoFilterValue))
                return false;

            return this.Equals((AutoFilterValue)obj);
        }

        /// <summary>
        /// Compares two underlying values.
        /// </summary>
        /// <param name="other">The other value.</param>
        /// <returns>The result of the comparison.</returns>
        public int CompareTo(AutoFilterValue other)
        {
            // Entries group by type first, so values of different types are never compared with
            // each other.
            if (this.Type == other.Type)
            {
                if (this.Value == null && other.Value == null)
                    return 0;
                if (this.Value == null)
                    return -1;

                // Both values share a type, yet other.Value may still be null, so the outcome
                // depends on how the value's own CompareTo treats null.
                return ((IComparable)this.Value).CompareTo(other.Value);
            }

            return this.Type.CompareTo(other.Type);
        }

        /// <summary>
        /// Determines whether the speciifed value is equal to the underlying value.
        /// </summary>
        /// <param name="other">AutoFilterValue to match against.</param>
        /// <returns>True if the the values are the same; otherwise false.</returns>
        public bool Equals(AutoFilterValue other)
        {
            if (other == null)
                return false;

            // Different types are never equal, even with the same display text.
            if (this.Type == other.Type)
            {
                if (Type == AutoFilterType.Date)
                {
                    // Dates match on the calendar day alone; for example, 10:00 and 18:30 on one
                    // day count as a single entry.
                    return ((DateTime)this.Value).Date == ((DateTime)other.Value).Date;
                }
                else
                {
                    // Other types, blank cells included, match by display text, so two values that
                    // show the same text count as duplicates.
                    return this.DisplayValue == other.DisplayValue;
                }
            }

            return false;
        }
    }
}
