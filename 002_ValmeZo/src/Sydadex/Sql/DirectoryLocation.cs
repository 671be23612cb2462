using System.IO;

namespace Sydadex.Sql
{
    /// <summary>
    /// A folder of the local file system.
    /// </summary>
    public class DirectoryLocation : IDirectoryLocation
    {
        public string Localizator { get; set; }

        public DirectoryLocation() { }

        public DirectoryLocation(string path) => Localizator = path;

        public IDrive Drive => null;
        public DirectoryInfo Directory => Localizator.IsNullOrEmpty() ? null : new DirectoryInfo(Localizator);

        public override string ToString() => Localizator;
    }
}
