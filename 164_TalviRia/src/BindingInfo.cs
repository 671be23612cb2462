/*
 * Data holder for one site binding's host, site type and authentication mode; anonymous access is
 * always false.
 */
using ValmeZo;

namespace TalviRia
{
    public class BindingInfo : IBindingInfo
    {
        public string Host { get; set; }

        public SiteTypes SiteType { get; set; }

        public SydadexAuthenticationMode AuthenticationMode { get; set; }

        public bool AllowAnonymousAccess { get; } = false;
    }
}
