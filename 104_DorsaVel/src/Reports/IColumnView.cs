/*
 * Contract returning an enumerable of QueryColumn objects from ColumnasSeleccionadas.
 */
using ValmeZo;
using System.Collections.Generic;

namespace DorsaVel.Reports {
    public interface IColumnView {
        IEnumerable<QueryColumn> ColumnasSeleccionadas();
    }
}
