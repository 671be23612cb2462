using System.IO;

namespace Sydadex.Sql
{
    /// <summary>
    /// A file of the local file system.
    /// </summary>
    public class FileLocation : IFileLocation
    {
        public string Localizator { get; set; }

        public FileLocation() { }

        public FileLocation(string path) => Localizator = path;

        public FileLocation(FileInfo file) : this(file.FullName) { }

        public FileInfo File => Localizator.IsNullOrEmpty() ? null : new FileInfo(Localizator);

        public string ReadText() => System.IO.File.ReadAllText(Localizator);

        public override string ToString() => Localizator;
    }
}
