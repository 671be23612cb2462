/*
 * Gives this menu item subclass its own default style key, so WPF looks up a theme style keyed by
 * this type instead of reusing the base MenuItem style.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Used internally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TreeMenuItem : MenuItem
    {
        static TreeMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeMenuItem), new FrameworkPropertyMetadata(typeof(TreeMenuItem)));
        }
    }
}
