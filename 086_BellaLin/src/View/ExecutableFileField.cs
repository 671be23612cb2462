/*
 * A file-picker field that flags an error unless its value is an existing file. When the base
 * lookup finds no file for the typed text, it searches for an executable by that name. Both value
 * changes and text edits end in the same error check.
 */
using System.Windows;
using System.IO;
using ValmeZo;

namespace BellaLin.View
{
    // ----------------------------------------------------------------------
    public class ExecutableFileField : DorsaVel.Controls.CampoSeleccionarArchivo
    {
        // ------------------------------------------------------------------
        public ExecutableFileField()
        {
        }

        // ------------------------------------------------------------------
        protected override void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnValueChanged(e);
            CheckErrors();
        }

        // ------------------------------------------------------------------
        protected override FileInfo GetCurrentFileInfo()
        {
            FileInfo fileInfo = base.GetCurrentFileInfo();
            // The non-short-circuit & evaluates the filename-pattern test even when the base
            // already found a file. The executable search result is used only when the base
            // returned null and the text matches the pattern.
            return fileInfo == null & Text.IsValidFilenamePattern() ? Files.FindExecutable(Text) : fileInfo;
        }

        // ------------------------------------------------------------------
        protected override void UpdateFileFromText()
        {
            base.UpdateFileFromText();
            if (Value != null)
            {
                // The text is rewritten from the resolved value, so a name found by the executable
                // search is replaced by what the value reports.
                Text = TextoDelValue();
            }
            CheckErrors();
        }

        // ------------------------------------------------------------------
        void CheckErrors()
        {
            // A null value, a non-FileInfo value, or a FileInfo whose file is absent all set
            // HasError to true.
            HasError = !(Value is FileInfo && ((FileInfo)Value).Exists);
        }
    }
}
