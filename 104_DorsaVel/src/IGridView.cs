using System.Collections.Generic;
using System.Data;
using DevExpress.Xpf.Grid;

namespace DorsaVel
{
  /// <summary>
  /// Copy Format, to be used when copy cells to clipboard
  /// </summary>
  public enum CopyTypes
  {
    /// <summary>
    /// use the objects default copy
    /// </summary>
    All,
    /// <summary>
    /// special use to copy used in is-image cell type
    /// </summary>
    Image,
    /// <summary>
    /// special use to copy used in is-html cell type
    /// </summary>
    Html,
    /// <summary>
    /// the default use to copy, uses the grid-row-text function
    /// </summary>
    Text,
    /// <summary>
    /// the rows as a table (text and html)
    /// </summary>
    Table,
    /// <summary>
    /// the rows as a table, and the image of the view
    /// </summary>
    TableAndImage,
  }

  /// <summary>
  /// Interface de una vista de tabla que muestra una DataTable
  /// </summary>
  public interface IGridView: ITableView
  {
    /// <summary>
    /// Se obtiene o se fija si debe mostrarse el control de búsquedas
    /// </summary>
    new bool ShowSearchControl { get; set; }
    /// <summary>
    /// Toggles extra options intended for developers in this grid.
    /// </summary>
    bool ShowDeveloperOptions { get; set; }
    /// <summary>
    /// Obtener la referencia la DataTable principal
    /// </summary>
    DataTable DataTable { get; }

    /// <summary>
    /// Indica si el grid permite cambios
    /// </summary>
    bool AllowChanges { get; }

    /// <summary>
    /// Obtener la referencia a las columnas de Grid
    /// </summary>
    IEnumerable<GridColumnBase> GridColumns { get; }

    /// <summary>
    /// rowHandle is the grid row handle and the column index counts visible columns only, so hidden
    /// columns shift the index.
    /// </summary>
    string GetCellText(int rowHandle, int visibleColumnIndex);

    /// <summary>
    /// Export start and finish are announced so listeners can react, such as by showing progress.
    /// </summary>
    event System.EventHandler ExportStartedEvent;
    event System.EventHandler ExportFinishedEvent;

    /// <summary>
    /// Call RaiseExportStarted before and RaiseExportFinished after every export, including
    /// failures, so listeners stay balanced.
    /// </summary>
    void RaiseExportStarted();
    void RaiseExportFinished();
  }
}
