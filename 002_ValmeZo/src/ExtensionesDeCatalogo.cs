using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeCatalogo
    {
        /// <summary>
        /// Gives a new catalog what its definition leaves unset: an identifier and a list of joins.
        /// </summary>
        public static void InitializeCatalog(this ICommonCatalog catalog)
        {
            if (catalog.Guid.IsNullOrEmpty()) catalog.Guid = Maths.CreateGuid(10);
            if (catalog.Joins == null) catalog.Joins = new List<IJoin>();
        }
    }
}
