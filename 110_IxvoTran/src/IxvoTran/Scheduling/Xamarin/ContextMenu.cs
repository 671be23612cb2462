#if XAMARIN
using System;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The Calendar's context menu: a radial menu opened around a point for the item, date and
    /// resource there. Opening it raises ContextMenuClicked, so that the Calendar's MenuCreated
    /// handlers add its buttons.
    /// </summary>
    internal sealed class ContextMenu
    {
        private readonly Calendar calendar;
        private RadialMenu menu;
        private bool focused;

        internal ContextMenu(Calendar calendar)
        {
            this.calendar = calendar;
        }

        internal event EventHandler ContextMenuClosed;

        internal event EventHandler<MenuEventArgs> ContextMenuClicked;

        internal bool IsOpen => menu != null;

        internal bool IsFocused => focused;

        /// <summary>
        /// The open menu, holding the item, date and resource it was opened for.
        /// </summary>
        internal RadialMenu Context => menu;

        internal void SetFocused(bool focused)
        {
            this.focused = focused;
        }

        internal void Show(Item item, DateTime date, Point point, Resource resource)
        {
            Close();

            double size = calendar.MenuSize;
            Rectangle bounds = new Rectangle(point.X - size / 2, point.Y - size / 2, size, size);
            menu = new RadialMenu(bounds);
            menu.Item = item;
            menu.Date = date;
            menu.Resource = resource;

            if (ContextMenuClicked != null)
                ContextMenuClicked(this, new MenuEventArgs(menu));

            menu.ReArrange();
            calendar.Children.Add(menu, bounds);
        }

        internal IMenuButton HitTest(Point point)
        {
            return menu == null ? null : menu.HitTest(point);
        }

        internal void Close()
        {
            if (menu == null)
                return;

            calendar.Children.Remove(menu);
            menu = null;

            if (ContextMenuClosed != null)
                ContextMenuClosed(this, EventArgs.Empty);
        }
    }
}
#endif
