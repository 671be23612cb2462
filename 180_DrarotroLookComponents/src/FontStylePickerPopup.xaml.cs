using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// Popup dialog of the user control for picking of font
    /// </summary>
    public partial class FontStylePickerPopup : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FontStylePickerPopup()
        {
            // Creates the named family, typeface, size, decoration, colour and preview controls;
            // none exist before this.
            InitializeComponent();
        }
    }
}
