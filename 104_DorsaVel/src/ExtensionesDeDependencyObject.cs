using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DorsaVel
{
    public static class ExtensionesDeDependencyObject
    {
        /// <summary>
        /// The element's direct visual children, in order.
        /// </summary>
        public static IEnumerable<DependencyObject> VisualChildren(this DependencyObject d) =>
            Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(d)).Select(i => VisualTreeHelper.GetChild(d, i));

        /// <summary>
        /// The nearest logical ancestor of type T (a view inside a window or a dock panel), or null.
        /// </summary>
        public static T LogicalTreeAncestor<T>(this DependencyObject d) where T : DependencyObject
        {
            for (var p = LogicalTreeHelper.GetParent(d); p != null; p = LogicalTreeHelper.GetParent(p))
                if (p is T t) return t;
            return null;
        }

        /// <summary>
        /// Reads every binding of the element and of its visual descendants again, so that a binding
        /// that fails does so now (the program does it while it is being tested).
        /// </summary>
        public static void ForceEvaluateBindings(this DependencyObject d)
        {
            foreach (var o in new[] { d }.Concat(d.VisualTreeDescendants<DependencyObject>()))
            {
                var values = o.GetLocalValueEnumerator();
                while (values.MoveNext())
                    System.Windows.Data.BindingOperations.GetBindingExpressionBase(o, values.Current.Property)?.UpdateTarget();
            }
        }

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
        /// The visual descendants of type T (all of them, not only the direct children).
        /// </summary>
        public static IEnumerable<T> VisualTreeChilds<T>(this DependencyObject d) where T : DependencyObject => d.VisualTreeDescendants<T>();

        /// <summary>
        /// The visual ancestors of type T, nearest first.
        /// </summary>
        public static IEnumerable<T> VisualTreeAncestors<T>(this DependencyObject d) where T : DependencyObject
        {
            for (var p = d == null ? null : VisualTreeHelper.GetParent(d); p != null; p = VisualTreeHelper.GetParent(p))
                if (p is T t) yield return t;
        }

        /// <summary>
        /// The ribbon the element is in, else the ribbon of its window.
        /// </summary>
        public static DevExpress.Xpf.Ribbon.RibbonControl FindRibbon(this DependencyObject d) =>
            d.VisualTreeAncestor<DevExpress.Xpf.Ribbon.RibbonControl>()
            ?? (d is Visual || d is System.Windows.Media.Media3D.Visual3D ? Window.GetWindow(d)?.VisualTreeDescendants<DevExpress.Xpf.Ribbon.RibbonControl>().FirstOrDefault() : null);

        /// <summary>
        /// The texts of the element's text blocks, joined.
        /// </summary>
        public static string GetAllTextBlocksText(this FrameworkElement element) =>
            string.Concat((element is TextBlock own ? new[] { own } : new TextBlock[0]).Concat(element.VisualTreeDescendants<TextBlock>()).Select(t => t.Text));

        /// <summary>
        /// The width the text takes in the element's font.
        /// </summary>
        public static double GetTextWidth(this FrameworkElement element, string text) =>
            new FormattedText(text ?? string.Empty, System.Globalization.CultureInfo.CurrentCulture, element.FlowDirection,
                new Typeface(TextElement.GetFontFamily(element), TextElement.GetFontStyle(element), TextElement.GetFontWeight(element), TextElement.GetFontStretch(element)),
                TextElement.GetFontSize(element), Brushes.Black, VisualTreeHelper.GetDpi(element).PixelsPerDip).Width;

        /// <summary>
        /// The element of the control's template with that name; null when it has none (yet).
        /// </summary>
        public static T FindTemplateElement<T>(this Control control, string name) where T : class =>
            control.Template?.FindName(name, control) as T;
    }
}
