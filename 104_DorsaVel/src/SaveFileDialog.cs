using System.IO;

namespace DorsaVel
{
    /// <summary>
    /// Asks the user where to save a file; null when the dialog is cancelled.
    /// </summary>
    public static class SaveFileDialog
    {
        public static FileInfo SelectFile(SaveFileDialogOptions options)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Title = options.Title,
                Filter = options.Filter(),
                FileName = options.DefaultFileName ?? string.Empty,
                InitialDirectory = options.InitialDirectory?.FullName
            };
            var owner = options.Owner();
            return (owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner)) == true ? new FileInfo(dialog.FileName) : null;
        }
    }
}
