using System;
using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A file of the local file system that can be read.
    /// </summary>
    [SDL("READABLE FILE LOCATION")]
    public class ReadableFileLocation : FileLocation, IReadableFileLocation
    {
        public ReadableFileLocation() { }

        public ReadableFileLocation(string path) : base(path) { }

        public string ReadAllText() => ReadText();

        public bool IsSameLocation(IReadableFileLocation other) =>
            other != null && string.Equals(Path.GetFullPath(Localizator), Path.GetFullPath(other.Localizator), StringComparison.OrdinalIgnoreCase);
    }
}
