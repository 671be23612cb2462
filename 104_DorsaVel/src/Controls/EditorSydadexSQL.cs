using System.Windows.Controls;
using System.Windows.Media;

namespace DorsaVel.Controls
{
    /// <summary>
    /// The editor of a Sydadex SQL text: a code font, with line breaks, tabs and scroll bars.
    /// </summary>
    public class EditorSydadexSQL : TextBox
    {
        public EditorSydadexSQL()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            FontFamily = new FontFamily("Consolas, Courier New");
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
