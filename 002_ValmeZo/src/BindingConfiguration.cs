using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A site of a Sydadex server: the host it answers on, the folder it publishes (whose
    /// configuration file holds its properties and users), where its catalogs are, and how its
    /// users sign in.
    /// </summary>
    [SDL("BINDING")]
    public class BindingConfiguration : IBindingInfo
    {
        public string Name { get; set; }
        public HostString Host { get; set; } = new HostString("*");
        public IDirectoryLocation Location { get; set; }
        public IDirectoryLocation CatalogsLocation { get; set; }
        public SydadexAuthenticationMode AuthenticationMode { get; set; } = SydadexAuthenticationMode.Windows;
        public bool AllowAnonymousAccess { get; set; }
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// The site's properties, read from its folder.
        /// </summary>
        public IBindingProperties Properties => Location?.BindingProperties() ?? new SiteBindingProperties();

        string IBindingInfo.Host => Host.Value;
        SiteTypes IBindingInfo.SiteType => Properties.Type;

        public override string ToString() => Name;
    }
}
