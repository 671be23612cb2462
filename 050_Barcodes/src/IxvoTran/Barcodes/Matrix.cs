/*
 * Fixed-size grid stored as an array of rows. The indexer takes the column first, then the row.
 * Array returns the live row arrays, so writing through them changes the matrix.
 */
namespace IxvoTran.Barcodes
{
    internal class Matrix<T>
    {
        T[][] values;
        int columns;
        int rows;

        public Matrix(int columns, int rows)
        {
            values = new T[rows][];
            for (int i = 0; i < rows; i++)
                values[i] = new T[columns];

            this.columns = columns;
            this.rows = rows;
        }

        public int Columns => columns;

        public int Rows => rows;

        public T this[int c, int r]
        {
            get => values[r][c];
            set => values[r][c] = value;
        }

        public T[][] Array => values;
    }
}
