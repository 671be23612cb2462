using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DorsaVel
{
    public static class ExtensionesDeDependencyObject
    {
        /// <summary>
        /// The visual descendants of type T, depth first.
        /// </summary>
        public static IEnumerable<T> VisualTreeDescendants<T>(this DependencyObject d) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            {
                var child = VisualTreeHelper.GetChild(d, i);
                if (child is T t) yield return t;
                foreach (var x in child.VisualTreeDescendants<T>()) yield return x;
            }
        }

        /// <summary>
        /// The nearest visual ancestor of type T; null when there is none.
        /// </summary>
        public static T VisualTreeAncestor<T>(this DependencyObject d) where T : DependencyObject
        {
            for (var p = d == null ? null : VisualTreeHelper.GetParent(d); p != null; p = VisualTreeHelper.GetParent(p))
                if (p is T t) return t;
            return null;
        }

        /// <summary>
        /// The element of the control's template with that name; null when it has none (yet).
        /// </summary>
        public static T FindTemplateElement<T>(this Control control, string name) where T : class =>
            control.Template?.FindName(name, control) as T;
    }
}
