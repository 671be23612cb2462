using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A Sydadex web site (its pages and reports).
    /// </summary>
    [SDL("SYDADEX WEB SITE PROPERTIES")]
    public class SydadexWebSiteProperties : IBindingProperties
    {
        public SiteTypes Type => SiteTypes.SydadexWeb;
        public IUserGroup Users { get; set; }
    }
}
