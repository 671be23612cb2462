using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A web site the server publishes as it is (its folder's files).
    /// </summary>
    [SDL("SITE PROPERTIES")]
    public class SiteBindingProperties : IBindingProperties
    {
        public SiteTypes Type => SiteTypes.Site;
        public IUserGroup Users { get; set; }
    }
}
