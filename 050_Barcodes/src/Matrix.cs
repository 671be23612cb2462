/*
 * Holds a fixed-size grid as one array per row, addressed by column then row.
 */
using System;

/// <summary>
/// A two-dimensional grid of values stored row by row.
/// </summary>
internal class Matrix<T>
{
    private T[][] cells;
    private int columns;
    private int rows;

    public Matrix(int columns, int rows)
    {
        cells = new T[rows][];
        for (int i = 0; i < rows; ++i)
            cells[i] = new T[columns];

        this.columns = columns;
        this.rows = rows;
    }

    public int Columns
    {
        get
        {
            return columns;
        }
    }
    public int Rows
    {
        get
        {
            return rows;
        }
    }

    /// <summary>
    /// Arguments are column then row, the reverse of the storage order cells[row][column].
    /// </summary>
    public T this[int column, int row]
    {
        get
        {
            return cells[row][column];
        }
        set
        {
            cells[row][column] = value;
        }
    }

    /// <summary>
    /// Returns the inner row arrays themselves, so writes through it are seen by the indexer.
    /// </summary>
    public T[][] Array
    {
        get
        {
            return cells;
        }
    }
}
