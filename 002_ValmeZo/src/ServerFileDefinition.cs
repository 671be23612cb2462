using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file or folder of a Sydadex server's list (RegisteredServer.Catalogs/Reports): folders
    /// hold Items; a file has its Location in the server's folder. Names may start with an order
    /// ("01 - Sales", "02_Costs"), which sorts them and is left out of NameWithoutOrderString.
    /// </summary>
    public class ServerFileDefinition : IFileDefinition
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IFileLocation Location { get; set; }
        public bool IsFolder { get; set; }
        public bool AllowDelete { get; set; }
        public bool IsReadOnly { get; set; }
        public List<ServerFileDefinition> Items { get; set; } = new List<ServerFileDefinition>();

        ServerFileDefinition _Parent;
        public ServerFileDefinition Parent => _Parent;

        public bool IsDirectory() => IsFolder;

        public string NameWithoutOrderString => Regex.Replace(Name ?? string.Empty, @"^\d+\s*[-_.)]\s*", string.Empty);

        /// <summary>
        /// The folders' names from the root's child down to this one, joined by "/" (empty for the
        /// root).
        /// </summary>
        public string FullPath => Parent == null ? string.Empty : Parent.FullPath.IsNullOrEmpty() ? NameWithoutOrderString : Parent.FullPath + "/" + NameWithoutOrderString;

        public void Add(ServerFileDefinition item)
        {
            item._Parent = this;
            Items.Add(item);
        }

        /// <summary>
        /// Sets the parents of the items read from a file (they are not stored).
        /// </summary>
        public void LinkItems()
        {
            foreach (var i in Items)
            {
                i._Parent = this;
                i.LinkItems();
            }
        }

        /// <summary>
        /// The items under this one, at every depth, that are of that kind.
        /// </summary>
        public IEnumerable<T> AllItems<T>() => Descendants().OfType<T>();

        public IEnumerable<ServerFileDefinition> Descendants() => Items.SelectMany(i => new[] { i }.Concat(i.Descendants()));

        /// <summary>
        /// Deletes the file from the server's folder (callers ask AllowDelete first).
        /// </summary>
        public void Delete()
        {
            File.Delete(Location.Localizator);
            Parent?.Items.Remove(this);
        }

        public override string ToString() => NameWithoutOrderString;
    }
}
