using System.IO;

namespace DorsaVel
{
    /// <summary>
    /// Asks the user for a folder; null when the dialog is cancelled.
    /// </summary>
    public static class SelectFolderDialog
    {
        public static DirectoryInfo SelectFolder(SelectFolderDialogOptions options)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = options.Title ?? string.Empty, SelectedPath = options.InitialDirectory?.FullName ?? string.Empty })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? new DirectoryInfo(dialog.SelectedPath) : null;
        }
    }
}
