/*
 * Orders layer list items for sorting by their layer's ZIndex, lowest first. Layers with equal
 * ZIndex fall back to their position in the diagram's layer collection, so ties keep the diagram's
 * own order.
 */
namespace App.Controls
{
    using IxvoTran.Diagramming.WinForms;
    using IxvoTran.Diagramming;
    using System.Collections.Generic;

    internal class LayerOrderComparer : IComparer<LayerListViewItem>
    {
        #region Initialization

        private Diagram diagram;

        public LayerOrderComparer(Diagram diagram)
        {
            this.diagram = diagram;
        }

        #endregion Initialization

        #region Implementation of IComparer<LayerListViewItem>

        public int Compare(LayerListViewItem x, LayerListViewItem y)
        {
            // An item compared with itself returns 0 before any Layer or index lookup.
            if ((object)x == (object)y)
                return 0;

            Layer firstLayer = x.Layer;
            Layer secondLayer = y.Layer;

            if (firstLayer.ZIndex != secondLayer.ZIndex)
                return firstLayer.ZIndex.CompareTo(secondLayer.ZIndex);
            else
            {
                // For example, two layers that both have ZIndex 3 and sit at positions 0 and 2
                // compare as 0.CompareTo(2), which is negative, so the first one sorts ahead.
                int firstIndex = diagram.Layers.IndexOf(firstLayer);
                int secondIndex = diagram.Layers.IndexOf(secondLayer);
                return firstIndex.CompareTo(secondIndex);
            }
        }

        #endregion Implementation of IComparer<LayerListViewItem>
    }
}
