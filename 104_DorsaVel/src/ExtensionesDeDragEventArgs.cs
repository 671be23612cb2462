using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DorsaVel
{
    public static class ExtensionesDeDragEventArgs
    {
        /// <summary>
        /// Whether the drag carries several objects (DragDropHelper.DoMultiDragDrop).
        /// </summary>
        public static bool IsMultiDrag(this DragEventArgs e) => e.Data.GetDataPresent(DragDropHelper.MultiDragFormat);

        /// <summary>
        /// The objects of a drag of several, those of type T.
        /// </summary>
        public static IEnumerable<T> MultiDragValues<T>(this DragEventArgs e) =>
            ((e.Data.GetData(DragDropHelper.MultiDragFormat) as IList) ?? new object[0]).OfType<T>();
    }
}
