using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeFileDefinition
    {
        public static string Localizator(this IFileDefinition definition) => definition?.Location?.Localizator;

        public static string FileNameWithoutExtension(this ILocation location) => Path.GetFileNameWithoutExtension(location?.Localizator ?? string.Empty);
    }
}
