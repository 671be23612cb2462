using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The number entry of the options pages: a text box holding the number.
    /// </summary>
    public class NumericUpDown : TextBox
    {
    }
}
