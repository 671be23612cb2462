using System;
using System.Diagnostics;

namespace Sydadex.Sql
{
    public static class ExtensionesDeUri
    {
        /// <summary>
        /// The address of a path under this one ("http://server/" + "config").
        /// </summary>
        public static Uri CombineUrl(this Uri uri, string path) => new Uri(new Uri(uri.AbsoluteUri.TrimEnd('/') + "/"), path.TrimStart('/'));

        /// <summary>
        /// Reads the definition the address answers (HTTP GET).
        /// </summary>
        public static T SydadexDeserialize<T>(this Uri uri)
        {
            using (var client = new System.Net.Http.HttpClient())
                return client.GetStringAsync(uri).SyncResult().SydadexDeserialize<T>();
        }

        /// <summary>
        /// Opens the address in the system's browser.
        /// </summary>
        public static void Start(this Uri uri) => Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });

        /// <summary>
        /// The end points of the Sydadex server at that address. No such server stands, so none
        /// of them is known.
        /// </summary>
        public static ServerEndpoints SydadexServerDeUri(this Uri uri) => new ServerEndpoints();
    }
}
