using Sydadex.Sql;
using System;
using ValmeZo;
using Newtonsoft.Json;
using ValmeZo.Ext;
using Sydadex.Scanner;
using System.IO.Compression;
using System.Web;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ValmeZo
{
    /// <summary>
    /// Defines the cronoeasy web application produc definition for login, authentication and windows access control.
    /// </summary>
    [SDL("BINDING INFO")]
    public interface IBindingInfo
    {
        /// <summary>
        /// The host that binds.
        /// </summary>
        string Host { get; }
        /// <summary>
        /// The site type IIS, Manual..
        /// </summary>
        SiteTypes SiteType { get; }
        /// <summary>
        /// The authentication mode to use.
        /// </summary>
        SydadexAuthenticationMode AuthenticationMode { get; }
        /// <summary>
        /// Read-only like the rest of the binding, so it cannot be changed through this interface.
        /// </summary>
        bool AllowAnonymousAccess { get; }
    }

    /// <summary>
    /// Per-site binding settings; Users can be replaced, but Type is read-only.
    /// </summary>
    public interface IBindingProperties
    {
        /// <summary>
        /// Site type of this binding, matching IBindingInfo.SiteType.
        /// </summary>
        SiteTypes Type { get; }
        /// <summary>
        /// Users allowed to access. If username is empty it means anybody.
        /// </summary>
        IUserGroup Users { get; set; }
    }
}
