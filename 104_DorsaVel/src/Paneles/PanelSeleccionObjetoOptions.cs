using System.Collections.Generic;
using System.Windows;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// The objects PanelSeleccionObjeto offers, how they are shown and which starts selected.
    /// </summary>
    public class PanelSeleccionObjetoOptions<T>
    {
        public PanelSeleccionObjetoOptions(IEnumerable<T> objects) => Objects = objects;

        public IEnumerable<T> Objects { get; }
        public string Title { get; set; }
        public bool ShowFilter { get; set; } = true;
        public Size StartSize { get; set; } = Size.Empty;
        public DataTemplate ItemTemplate { get; set; }
        public T DefaultSelected { get; set; }
    }
}
