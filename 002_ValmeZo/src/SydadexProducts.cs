using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Sydadex product classification.
    /// </summary>
    public enum SydadexProducts
    {
        /// <summary>
        /// None is fixed at 0; the rest follow in order, so SydadexETL is 1 and SydadexNorteren is
        /// 11.
        /// </summary>
        None = 0,

        /// <summary>
        /// ETL tools.
        /// </summary>
        [Description("Sydadex ETL")]
        SydadexETL,

        /// <summary>
        /// Sydadex Analysis.
        /// </summary>
        [Description("Sydadex Analysis")]
        BellaLin,

        /// <summary>
        /// Sydadex Metadata.
        /// </summary>
        [Description("Sydadex Metadata")]
        SydadexMetadata,

        /// <summary>
        /// Sydadex console.
        /// </summary>
        [Description("Sydadex Console")]
        SydadexConsole,

        /// <summary>
        /// Sydadex excel.
        /// </summary>
        [Description("Sydadex Excel")]
        QuanoRex,

        /// <summary>
        /// Sydadex Reporting.
        /// </summary>
        [Description("Sydadex Reporting")]
        SydadexReporting,

        /// <summary>
        /// Sydadex Administrator.
        /// </summary>
        [Description("Sydadex Administrator")]
        TalviRia,

        /// <summary>
        /// The member name SydadexErp differs from its description text.
        /// </summary>
        [Description("Sydadex Oblavan")]
        SydadexErp,
        [Description("Sydadex Jobs")]
        TalteTix,
        [Description("Sydadex Server")]
        SydadexServer,

        /// <summary>
        /// Its description lacks the product prefix the others use.
        /// </summary>
        [Description("Norteren")]
        SydadexNorteren
    }
}
