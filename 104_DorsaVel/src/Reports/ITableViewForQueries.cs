/*
 * Extends the DevExpress ITableView with a read-only IsSelectingColumns flag.
 */
using DevExpress.Xpf.Grid;

namespace DorsaVel.Reports {
    public interface ITableViewForQueries: ITableView {
        bool IsSelectingColumns { get; }
    }
}
