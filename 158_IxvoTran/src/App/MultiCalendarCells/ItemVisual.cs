/*
 * Groups the visual pieces shown for one scheduling item: its ItemPresenter, a cell element, a
 * resize element, a header element and a fourth element. Every property is a plain field accessor
 * with no checks, so any of them can be null until a caller sets it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
namespace App.MultiCalendarCells
{
    internal class ItemVisual
    {
        private IxvoTran.Scheduling.Silverlight.ItemPresenter itemElement;
        private System.Windows.FrameworkElement cellElement;
        private System.Windows.FrameworkElement resizeElement;
        private System.Windows.FrameworkElement headerElement;
        private System.Windows.FrameworkElement item4;

        internal IxvoTran.Scheduling.Silverlight.ItemPresenter ItemElement
        {
            get { return itemElement; }
            set { itemElement = value; }
        }

        internal System.Windows.FrameworkElement CellElement
        {
            get { return cellElement; }
            set { cellElement = value; }
        }

        internal System.Windows.FrameworkElement ResizeElement
        {
            get { return resizeElement; }
            set { resizeElement = value; }
        }

        internal System.Windows.FrameworkElement HeaderElement
        {
            get { return headerElement; }
            set { headerElement = value; }
        }

        internal System.Windows.FrameworkElement Item4
        {
            get { return item4; }
            set { item4 = value; }
        }

        /// <summary>
        /// Uses no instance state. Returns null when the element's Tag is not a ScheduleViewBase,
        /// and throws NullReferenceException when the element itself is null.
        /// </summary>
        internal ScheduleViewBase GetCellTag(System.Windows.FrameworkElement element)
        {
            return element.Tag as ScheduleViewBase;
        }
    }
}
