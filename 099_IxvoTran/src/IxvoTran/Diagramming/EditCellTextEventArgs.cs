using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.EditCellText event.
/// </summary>
public class EditCellTextEventArgs : EventArgs
{
    private TableNode.Cell cell;
    private string oldText;
    private string newText;

    /// <summary>
    /// Column and row come from the caller and are not checked against the cell, so they are only
    /// as correct as the code that raises the event.
    /// </summary>
    int column;
    int row;

    /// <summary>
    /// Initializes a new instance of the EditCellTextEventArgs class.
    /// </summary>
    /// <param name="cell">A table cell.</param>
    /// <param name="oldText">The old text of the cell.</param>
    /// <param name="newText">The new text.</param>
    /// <param name="column">The index of the column containing the cell.</param>
    /// <param name="row">The index of the row containing the cell.</param>
    public EditCellTextEventArgs(TableNode.Cell cell, string oldText, string newText, int column, int row)
    {
        // The constructor only stores its arguments; it validates nothing and does not derive the
        // indexes from the cell.
        this.cell = cell;
        this.oldText = oldText;
        this.newText = newText;
        this.column = column;
        this.row = row;
    }

    /// <summary>
    /// Gets the column index.
    /// </summary>
    /// <value>The column index.</value>
    public int Column
    {
        get { return column; }
    }

    /// <summary>
    /// Gets the row index.
    /// </summary>
    /// <value>The row index.</value>
    public int Row
    {
        get { return row; }
    }

    /// <summary>
    /// Gets the old text of the cell.
    /// </summary>
    public string OldText
    {
        get { return oldText; }
    }

    /// <summary>
    /// Gets new text.
    /// </summary>
    public string NewText
    {
        get { return newText; }
    }

    /// <summary>
    /// Gets the cell.
    /// </summary>
    public TableNode.Cell Cell
    {
        get { return cell; }
    }

    /// <summary>
    /// Gets the table.
    /// </summary>
    public TableNode Table
    {
        // Read from the cell on every access, so a null cell makes this throw
        // NullReferenceException instead of returning null.
        get { return cell.Table; }
    }
}
