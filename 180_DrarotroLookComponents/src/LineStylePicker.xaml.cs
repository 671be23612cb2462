/*
 * Code-behind for a line style picker button that opens and closes its popup on each click.
 */
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for LineStylePicker.xaml
    /// </summary>
    public partial class LineStylePicker {
        public LineStylePicker() {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles, so a second click closes an open popup.
        /// </summary>
        void LineStylePicker_Click(object sender, RoutedEventArgs e) {
            LineStylePickerPopup.IsOpen = !LineStylePickerPopup.IsOpen;
        }
    }
}
