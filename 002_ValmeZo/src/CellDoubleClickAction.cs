using ValmeZo.Language;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Represents the behavior when double clicks a cell in a result any table or message table.
    /// </summary>
    public enum CellDoubleClickAction
    {
        /// <summary>
        /// Prevents any behavior.
        /// </summary>
        [Description(typeof(Literals), "DoNothing")]
        None,

        /// <summary>
        /// Shows the value in a messagebox.
        /// </summary>
        [Description(typeof(Literals), "ShowTheTextInSeparateWindow")]
        ShowText,

        /// <summary>
        /// Opens the value as an html string.
        /// </summary>
        [Description(typeof(Literals), "OpenAsHtml")]
        OpenHtml,

        /// <summary>
        /// Opens the cell value as markdown.
        /// </summary>
        [Description(typeof(Literals), "OpenAsMarkdown")]
        OpenMarkdown,

        /// <summary>
        /// Opens the cell value in a text editor. Its description key differs from the member name,
        /// so a rename must keep both in step.
        /// </summary>
        [Description(typeof(Literals), "OpenInTextEditor")]
        OpenWithTextEditor
    }
}
