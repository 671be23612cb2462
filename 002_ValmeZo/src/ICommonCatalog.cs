using System;
using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A catalog as the applications use it.
    /// </summary>
    [SDL("CATALOG")]
    public interface ICommonCatalog : ICatalog
    {
        string Guid { get; set; }
        ServerEndpoints ServerEndpoints { get; set; }
        IEnumerable<Parameter> Parameters { get; set; }
        Languages DefaultLanguage { get; set; }
        /// <summary>
        /// Where the catalog's documentation is published (its items' pages are anchors in it).
        /// </summary>
        Uri DocumentationUrl { get; set; }
    }
}
