using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A site of dashboards (the documents of the dashboard program).
    /// </summary>
    [SDL("BELLALIN SERVER PROPERTIES")]
    public class BellaLinServerProperties : IBindingProperties
    {
        public SiteTypes Type => SiteTypes.BellaLinServer;
        public IUserGroup Users { get; set; }
    }
}
