using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A site of the server's JSON API (its catalogs' data).
    /// </summary>
    [SDL("JSON API SITE PROPERTIES")]
    public class JsonApiSiteProperties : IBindingProperties
    {
        public SiteTypes Type => SiteTypes.JsonApi;
        public IUserGroup Users { get; set; }
    }
}
