/*
 * Wraps a two-dimensional grid of spreadsheet values indexed [column, row]. Converting it to a
 * matrix returns the same instance, and comparing it throws InvalidOperationException.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
    internal class Matrix : Base
    {
        public Matrix(Base[,] value)
        {
            this.value = value;
        }

        protected override int CompareTo(object obj)
        {
            throw new System.InvalidOperationException();
        }

        protected override Base ToMatrix(System.IFormatProvider provider)
        {
            return this;
        }

        /// <summary>
        /// Formats only the top-left cell, or returns an empty string when the grid holds no cells.
        /// </summary>
        public override string ToString(string format, System.IFormatProvider formatProvider)
        {
            if (value.Length == 0)
                return string.Empty;

            return value[0, 0].ToString(format, formatProvider);
        }

        public static readonly Matrix Zero = new Matrix(new Base[,] { { Number.Zero } });

        public Base[,] Value
        {
            get { return value; }
        }

        /// <summary>
        /// The first array dimension is read as columns, so a 3-by-2 array gives 3 columns and 2
        /// rows.
        /// </summary>
        public int Columns
        {
            get { return value.GetLength(0); }
        }

        public int Rows
        {
            get { return value.GetLength(1); }
        }

        public bool EqualSize(Matrix m)
        {
            return Columns == m.Columns && Rows == m.Rows;
        }

        private Base[,] value;
    }
}
