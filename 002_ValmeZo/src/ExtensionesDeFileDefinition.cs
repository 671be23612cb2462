using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeFileDefinition
    {
        public static string Localizator(this IFileDefinition definition) => definition?.Location?.Localizator;

        /// <summary>
        /// The definition of a report file opened from anywhere (not from a server's list).
        /// </summary>
        public static ReportDefinition ToReportDefinition(this IFileLocation location) =>
            new ReportDefinition { Location = location, Name = location.FileNameWithoutExtension() };

        public static string FileNameWithoutExtension(this ILocation location) => Path.GetFileNameWithoutExtension(location?.Localizator ?? string.Empty);
    }
}
