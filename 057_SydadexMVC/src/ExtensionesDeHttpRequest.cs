/*
 * Turns an HttpRequest into simpler forms: query text for logs, the root URI, the body as a string
 * or deserialized object, and string dictionaries of header and query values. ToApiRequest gathers
 * these into an ApiRequest. The overload taking a MethodInfo adds the user and the values matched
 * from the method's route template.
 */
using System;
using System.Linq;

using ValmeZo;
using Sydadex.Sql;

using Microsoft.AspNetCore.Http;

using System.IO;
using System.Reflection;

namespace Sydadex.MVC
{
    public static class ExtensionesDeHttpRequest
    {

        public static string GetNormalizedQueryStringForLog(this HttpRequest request)
        {
            return request.NormalizedQueryString(Environment.NewLine + Environment.NewLine, "= ", true);
        }

        /// <summary>
        /// Each key is written as key, valueSeparator, value, and the pairs are joined with
        /// paramSeparator. With the log settings, a=1&amp;b=2 becomes "a= 1", a blank line, then
        /// "b= 2". Casting a multi-valued key to string joins its values with commas. A null
        /// request gives null.
        /// </summary>
        private static string NormalizedQueryString(this HttpRequest request, string paramSeparator, string valueSeparator, bool unzipParameters)
        {
            return request != null
                ? string.Join(paramSeparator,
                    request.
                    Query.Keys.
                    Select(key =>
                    {
                        Func<string, string> value = x => x;
                        if (unzipParameters) value = x => x.TryUnzip();

                        return string.Format("{0}{1}{2}", key, valueSeparator, value((string)request.Query[key]));
                    }))
                : null;
        }

        public static Uri RootUri(this HttpRequest request)
        {
            // Built from scheme, host and path base only, so the request path and query are
            // dropped.
            return string.Format("{0}://{1}{2}", request.Scheme, request.Host.ToUriComponent(), request.PathBase.ToUriComponent()).ToUri();
        }

        public static string ContentString(this HttpRequest request)
        {
            return request.Body?.ReadString();
        }

        public static T JsonDeserialize<T>(this HttpRequest request)
        {
            var cr = request.ContentString();

            // An empty body counts as absent here. SydadexDeserialize only checks for null, so it
            // passes an empty string on to the deserializer.
            if (cr.IsNullOrEmpty()) return default(T);

            return cr.JsonSydadexDeserialize<T>();
        }

        public static T SydadexDeserialize<T>(this HttpRequest request)
        {
            var cr = request.ContentString();

            if (cr == null) return default(T);

            return cr.SydadexDeserialize<T>();
        }

        public static bool IsPost(this HttpRequest req)
        {
            // ToUpper makes the method name check case-insensitive.
            return req.Method.ToUpper() == "POST";
        }

        public static bool IsGet(this HttpRequest req)
        {
            return req.Method.ToUpper() == "GET";
        }

        public static StringDictionary<string> HeadersDictionary(this HttpRequest request)
        {
            var result = new StringDictionary<string>();

            foreach (var key in (request.Headers?.Keys).EmptyIfNull())
            {
                // Headers with several values are left out rather than joined.
                var value = request.Headers[key].SingleValue();
                if (value == null) continue;

                result.Add(key, value);
            }

            return result;
        }

        public static StringDictionary<string> QueryStringDictionary(this HttpRequest request)
        {
            var result = new StringDictionary<string>();

            foreach (var key in (request.Query?.Keys).EmptyIfNull())
            {
                // Query keys with several values are skipped, as with headers.
                var value = request.Query[key].SingleValue();

                if (value == null) continue;
                result.Add(key, value);

            }

            return result;
        }

        public static ApiRequest ToApiRequest(this HttpRequest request, MethodInfo method, AuthenticatedUser user)
        {
            var result = request.ToApiRequest();

            result.User = user;

            // Path values come from matching the request path against the method's route template.
            // When RouteAttribute() gives null, PathDictionary stays null.
            result.PathDictionary = method.RouteAttribute()?.GetDictionary(result.Path);

            return result;
        }

        public static ApiRequest ToApiRequest(this HttpRequest request)
        {
            return new ApiRequest(request.Path)
            {
                Body = request.Body,
                Host = request.Host.Value,
                Headers = request.HeadersDictionary(),
                QueryString = request.QueryStringDictionary()
            };
        }

    }
}
