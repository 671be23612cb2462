using System;
using System.Diagnostics;

namespace Sydadex.Sql
{
    public static class ExtensionesDeUri
    {
        /// <summary>
        /// Opens the address in the system's browser.
        /// </summary>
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

        public static void Start(this Uri uri) => Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
    }
}
