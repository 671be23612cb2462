/*
 * Holds a flat list of spreadsheet values, copied into an array once at construction, so later
 * changes to the source enumerable are not seen.
 */
using System.Linq;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
    internal class Sequence : Base
    {
        public Sequence(IEnumerable<Base> enumerable)
        {
            this.value = enumerable.ToArray();
        }

        protected override int CompareTo(object obj)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Formats only the first item; an empty sequence yields an empty string.
        /// </summary>
        public override string ToString(string format, System.IFormatProvider formatProvider)
        {
            if (value.Length == 0)
                return string.Empty;

            return value[0].ToString(format, formatProvider);
        }

        protected override Base ToMatrix(System.IFormatProvider provider)
        {
            // Each item becomes result[i, 0]; since Matrix reads the first dimension as columns,
            // three items give a matrix of three columns and one row.
            Base[,] result = new Base[value.Length, 1];

            for (int i = 0; i < value.Length; i++)
                result[i, 0] = value[i];

            return new Matrix(result);
        }

        protected override Base ToSequence(System.IFormatProvider provider)
        {
            return this;
        }

        public static readonly Sequence Empty = new Sequence(new Base[0]);

        public Base[] Value
        {
            get { return value; }
        }

        public int Length
        {
            get { return value.Length; }
        }

        private Base[] value;
    }
}
