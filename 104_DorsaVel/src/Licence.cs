using System;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// The licence the application runs under: its key, whom it was granted to, and until when.
    /// </summary>
    [SDL("LICENCE")]
    public class Licence
    {
        public string LicenceKey { get; set; }
        public string Company { get; set; }
        public string Name { get; set; }
        public string Mail { get; set; }
        public DateTime ExpirationDate { get; set; }

        public bool EstaCaducada() => DateTime.Today > ExpirationDate;
    }
}
