/*
 * Selection contract for a control: it can be cleared, read back as DataRow values, and set from
 * DataRowView items.
 */
using System.Collections.Generic;
using System.Data;

namespace DorsaVel.Reports {
    public interface IControlConSeleccion {
        void ClearSelection();
        IEnumerable<DataRow> FilasSeleccionadas { get; }
        void SetSeleccion(IEnumerable<System.Data.DataRowView> rowViews);
    }
}
