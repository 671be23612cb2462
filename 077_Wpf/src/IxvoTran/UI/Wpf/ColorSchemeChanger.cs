using IxvoTran.UI.Wpf.ColorSchemes;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Represents a color scheme changer user interface element.
    /// </summary>
    public class ColorSchemeChanger : ComboBox
    {
        static ColorSchemeChanger()
        {
            // Runs once, before the first ColorSchemeChanger is created or its static members are
            // used, so the application starts in the Office Blue scheme.
            ColorScheme.Scheme = Scheme.OfficeBlue;
            // Makes WPF look up this type's own default style rather than the ComboBox one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorSchemeChanger), new FrameworkPropertyMetadata(typeof(ColorSchemeChanger)));
        }

        /// <summary>
        /// Raises the selection changed event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Items must supply Scheme values. A cleared selection gives null, and this cast then
            // throws.
            ColorScheme.Scheme = (Scheme)SelectedValue;
        }
    }
}
