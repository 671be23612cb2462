using System.IO;

namespace DorsaVel
{
    /// <summary>
    /// Asks the user for a file to open; null when the dialog is cancelled.
    /// </summary>
    public static class OpenFileDialog
    {
        public static FileInfo SelectFile(OpenFileDialogOptions options)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = options.Title,
                Filter = options.Filter(),
                Multiselect = options.IsMultiselect,
                CheckFileExists = options.CheckFileExists,
                InitialDirectory = options.InitialDirectory?.FullName
            };
            var owner = options.Owner();
            return (owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner)) == true ? new FileInfo(dialog.FileName) : null;
        }
    }
}
