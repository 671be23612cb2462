using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.ViewControls
{
    /// <summary>
    /// The property a list view's column sorts by: a click on its header puts the list's items in
    /// that order, and a second click in the other.
    /// </summary>
    public static class GridViewSort
    {
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.RegisterAttached("PropertyName", typeof(string), typeof(GridViewSort));

        public static string GetPropertyName(DependencyObject obj) => (string)obj.GetValue(PropertyNameProperty);
        public static void SetPropertyName(DependencyObject obj, string value) => obj.SetValue(PropertyNameProperty, value);

        private static readonly DependencyProperty LastSortProperty = DependencyProperty.RegisterAttached("LastSort", typeof(string), typeof(GridViewSort));

        static GridViewSort()
        {
            EventManager.RegisterClassHandler(typeof(ListView), GridViewColumnHeader.ClickEvent, new RoutedEventHandler(OnHeaderClick));
        }

        private static void OnHeaderClick(object sender, RoutedEventArgs e)
        {
            var list = (ListView)sender;
            var name = (e.OriginalSource as GridViewColumnHeader)?.Column is GridViewColumn column ? GetPropertyName(column) : null;
            if (string.IsNullOrEmpty(name) || !(list.ItemsSource is IList items))
                return;
            bool descending = (string)list.GetValue(LastSortProperty) == name;
            list.SetValue(LastSortProperty, descending ? null : name);
            var ordered = items.Cast<object>().OrderBy(i => i.GetType().GetProperty(name)?.GetValue(i), Comparer<object>.Default).ToList();
            if (descending)
                ordered.Reverse();
            for (int i = 0; i < ordered.Count; i++)
                if (!Equals(items[i], ordered[i]))
                {
                    items.Remove(ordered[i]);
                    items.Insert(i, ordered[i]);
                }
        }
    }
}
