using System.Windows;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Represents a menu item user interface element.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
        static MenuItem()
        {
            // Makes WPF look up this type's own theme style instead of the base menu item style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuItem), new FrameworkPropertyMetadata(typeof(MenuItem)));
        }
    }
}
