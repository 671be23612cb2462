using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Controls;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Chooses values of a business item from its list of values.
    /// </summary>
    public class PanelSeleccionarValoresLOV : PanelBase
    {
        readonly ControlListValores Lista = new ControlListValores();

        public PanelSeleccionarValoresLOV(ICommonBusinessItem objeto, IEnumerable<object> selected) : base(objeto?.Name ?? string.Empty)
        {
            Lista.SelectionMode = SelectionMode.Single;
            Lista.Objeto = objeto;
            Lista.SelectedValues = selected?.Where(v => v != null).ToList();
            Content = Lista;
            StartSize = new Size(350, 450);
        }

        public IEnumerable<object> SelectedValues() => Lista.ValoresSeleccionados.EmptyIfNull();
    }
}
