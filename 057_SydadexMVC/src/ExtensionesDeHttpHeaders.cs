/*
 * Reads and writes a few named headers on an IHeaderDictionary. The setters skip null values and
 * use Add, which throws if the key is already present, so each setter works only while its header
 * is not yet set.
 */
using System;

using ValmeZo;
using Sydadex.Sql;

using Microsoft.AspNetCore.Http;
using System.Net.Http.Headers;

namespace Sydadex.MVC
{
    public static class ExtensionesDeHttpHeaders
    {

        private const string LocationHeader = "Location";
        private const string UserAgentHeader = "User-Agent";
        private const string ContentDispositionHeader = "Content-Disposition";

        public static string UserAgent(this IHeaderDictionary headers)
        {
            // ToString joins several values for the header into one string.
            return headers.ContainsKey(UserAgentHeader)
                ? headers[UserAgentHeader].ToString()
                : null;
        }

        public static void SetUserAgent(this IHeaderDictionary headers, string userAgent)
        {
            if (userAgent == null) return;

            headers.Add(UserAgentHeader, userAgent);
        }

        public static Uri Location(this IHeaderDictionary headers)
        {
            return headers.ContainsKey(LocationHeader)
                ? headers[LocationHeader].ToString().ToUri()
                : null;
        }

        public static bool IsSydadexWebException(this IHeaderDictionary headers)
        {
            // Presence alone marks a Sydadex web exception; the response helpers copy this marker
            // in both directions.
            return headers.Contains("X-SydadexWebException");
        }

        public static void SetSydadexWebException(this IHeaderDictionary headers)
        {
            // The marker header carries its own name as its value, since only its presence is
            // checked.
            headers.Add("X-SydadexWebException", "X-SydadexWebException");
        }


        public static void SetLocation(this IHeaderDictionary headers, Uri location)
        {
            if (location == null) return;

            headers.Add(LocationHeader, location.ToString());
        }

        public static void SetContentDisposition(this IHeaderDictionary headers, ContentDispositionHeaderValue content)
        {
            if (content == null) return;

            headers.Add(ContentDispositionHeader, content.ToString());
        }
    }
}
