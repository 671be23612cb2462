/*
 * Holds the elements involved in an item mouse interaction and recovers the cell behind an element
 * from its Tag.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf
{
    internal class ItemMouseReplacementHelper
    {
        internal ItemPresenter ItemElement { get; set; }
        internal FrameworkElement CellElement { get; set; }
        internal FrameworkElement ResizeElement { get; set; }
        internal FrameworkElement HeaderElement { get; set; }
        internal FrameworkElement Item4 { get; set; }

        #region ItemExtensions

        /// <summary>
        /// Returns null when the Tag is null or is not an AbstractCell.
        /// </summary>
        internal AbstractCell GetCell(FrameworkElement item)
        {
            return item.Tag as AbstractCell;
        }
        #endregion
    }
}
