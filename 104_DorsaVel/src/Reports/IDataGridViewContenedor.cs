/*
 * Contract for a grid container supplying an AdornerArea Visual and a drag-over handler taking WPF
 * DragEventArgs.
 */
using System.Windows;
using System.Windows.Media;

namespace DorsaVel.Reports {
    public interface IDataGridViewContenedor {
        Visual AdornerArea { get; }
        void Grid_PreviewDragOverUnHandled(object sender, DragEventArgs e);
    }
}
