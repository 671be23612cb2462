using System.IO;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel
{
    /// <summary>
    /// The licence kept in the configuration folder (none until the licence server grants one).
    /// </summary>
    public static class LicenceConfiguration
    {
        static FileInfo File => new FileInfo(Path.Combine(Config.Directory.FullName, "Licence.config"));

        public static Licence Licence => File.TrySydadexDeserialize<Licence>();

        public static void Save(Licence licence) => System.IO.File.WriteAllText(File.FullName, licence.SydadexSerialize());

        /// <summary>
        /// The key as the about box shows it: all but its last four characters hidden.
        /// </summary>
        public static string CodifyLicNumber(this string licenceKey) =>
            licenceKey == null ? null : licenceKey.Length <= 4 ? licenceKey : new string('*', licenceKey.Length - 4) + licenceKey.Substring(licenceKey.Length - 4);

        public static void DeleteLicence()
        {
            if (File.Exists) File.Delete();
        }
    }
}
