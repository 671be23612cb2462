using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// What a file dialog shows: its title, the kinds of file it offers, where it starts, and the
    /// window it belongs to.
    /// </summary>
    public class FileDialogOptions
    {
        public string Title { get; set; }
        public IEnumerable<FileExtensions> Extensions { get; set; }
        public DirectoryInfo InitialDirectory { get; set; }
        public Window CallingWindow { get; set; }

        /// <summary>
        /// The dialog filter: one entry a kind ("Report|*.rep"), all files when no kind is given.
        /// </summary>
        internal string Filter() =>
            string.Join("|", Extensions.EmptyIfNull().DefaultIfEmpty(FileExtensions.all)
                .Select(e => e.DescriptionAttribute() + "|" + e.Patterns().Replace('|', ';')));

        internal Window Owner() => CallingWindow ?? Application.Current?.GetActiveWindow();
    }
}
