/*
 * Code-behind for the line style picker popup, whose constructor loads the content defined in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for LineStylePickerPopup.xaml
    /// </summary>
    public partial class LineStylePickerPopup {
        public LineStylePickerPopup() {
            InitializeComponent();
        }
    }
}
