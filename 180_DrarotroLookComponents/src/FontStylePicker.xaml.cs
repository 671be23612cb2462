using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// User control for the font picker
    /// </summary>
    public partial class FontStylePicker : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FontStylePicker()
        {
            // Builds the button and popup declared in XAML; the click handler reads the popup
            // field, so this must run first.
            InitializeComponent();
        }

        /// <summary>
        /// Button click event handler
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event parameteres</param>
        void ButtonFontStylePicker_Click(object sender, RoutedEventArgs e)
        {
            // Toggling rather than only opening lets a second click on the button close the popup;
            // StaysOpen is left at its default, so the popup otherwise stays open.
            FontStylePickerPopup.IsOpen = !FontStylePickerPopup.IsOpen;
        }
    }
}
