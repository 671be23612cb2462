/*
 * Groups several query column view models so they appear as one column with sublevels. The base
 * column comes from the first wrapped column, so the sequence must not be empty, or First throws.
 * The popup menu gets one submenu per wrapped column, titled with that column's alias and filled
 * with that column's own popup items.
 */
using System.Collections.Generic;
using System.Linq;
using ValmeZo;
using DorsaVel.Reports;
using DevExpress.Xpf.Bars;
using DataGridView = DorsaVel.Reports.SydadexDataGridView;

namespace BellaLin.View
{
    /// <summary>
    /// Define las columnas que serán combinadas una una columna con subniveles.
    /// </summary>
    public class HierarchicalColumnCombinationViewModel : QueryColumnViewModel
    {
        /// <summary>
        /// The sequence passed in is kept as it is and enumerated again on every popup build.
        /// </summary>
        internal readonly IEnumerable<QueryColumnViewModel> ColumnsViewModels;

        public HierarchicalColumnCombinationViewModel(DataGridView grid, IEnumerable<QueryColumnViewModel> cols): base(cols.First().Column)
        {
            ColumnsViewModels = cols;
        }

        public override List<BarItem> GetOrCreatePopupItems(System.Windows.DependencyObject view)
        {
            List<BarItem> list = new();
            foreach (var cvm in ColumnsViewModels)
            {
                BarSubItem bsi = new()
                {
                    Content = cvm.Alias
                };

                // Each column builds its own items for the same view, so its submenu shows exactly
                // its normal popup.
                bsi.Items.AddRange(cvm.GetOrCreatePopupItems(view));
                list.Add(bsi);
            }

            return list;
        }
    }
}
