// Stand-in for the AlterNET WPF code editor (see Alternet.Editor.Wpf.csproj): called members only.
using System.Windows.Controls;

namespace Alternet.Editor.Wpf
{
    /// <summary>
    /// A code editor: a text box whose text is reached through its Source.
    /// </summary>
    public class TextEditor : TextBox
    {
        public TextEditor()
        {
            Source = new TextSource(this);
        }

        public TextSource Source { get; }
    }

    /// <summary>
    /// The editor's text.
    /// </summary>
    public class TextSource
    {
        private readonly TextBox Box;

        internal TextSource(TextBox box)
        {
            Box = box;
        }

        /// <summary>
        /// Puts the text at the caret, in place of the selection, and the caret after it (the
        /// second argument, an editor option its callers pass as false, changes nothing here).
        /// </summary>
        public void Insert(string text, bool option)
        {
            Box.SelectedText = text ?? string.Empty;
            Box.CaretIndex = Box.SelectionStart + Box.SelectionLength;
            Box.SelectionLength = 0;
        }
    }
}
