using System;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A version of the applications that can be installed (the UPDATES file of an installed
    /// version's folder).
    /// </summary>
    [SDL("UPDATE INFO")]
    public class UpdateInfo
    {
        public string Name { get; set; }
        public Version Version { get; set; }
        public DateTime PublicationDate { get; set; }
        public string Notes { get; set; }
    }
}
