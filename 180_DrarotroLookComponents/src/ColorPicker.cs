using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The colour choice of the options pages: a combo box of colours.
    /// </summary>
    public class ColorPicker : ComboBox
    {
    }
}
