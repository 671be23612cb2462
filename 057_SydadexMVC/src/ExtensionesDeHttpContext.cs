/*
 * Per-request helpers on HttpContext and HttpRequest. Items serves as a store keyed by type, so at
 * most one value of each type is kept per request, and ParseOptions reads the AuthenticatedUser
 * stored there. The token helpers all start from the Authorization header and split it into access
 * and id tokens. WebToken accepts the pair only after the desktop application client of the user
 * pool validates it.
 */
using System;
using System.Linq;

using ValmeZo;
using Sydadex.Sql;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;



namespace Sydadex.MVC
{
    public static class ExtensionesDeHttpContext
    {

        /// <summary>
        /// Returns default(T), such as null or zero, when nothing of type T was saved. The lookup
        /// uses typeof(T) exactly, so a value saved under a derived type argument is not found
        /// under its base type.
        /// </summary>
        public static T Get<T>(this HttpContext context)
        {
            if (context.Items.ContainsKey(typeof(T)))
            {
                return (T)context.Items[typeof(T)];
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Replaces any earlier value of type T. Saving null only clears the slot, so a later Get
        /// returns default.
        /// </summary>
        public static void Save<T>(this HttpContext context, T item)
        {
            if (context.Items.ContainsKey(typeof(T)))
            {
                context.Items.Remove(typeof(T));
            }
            if (item != null)
            {
                context.Items.Add(typeof(T), item);
            }
        }

        public static ParseOptions ParseOptions(this HttpContext context)
        {
            var result = context.Get<AuthenticatedUser>().DefaultParseOptions();

            // Cross joins are turned off for every request parsed through this context, whatever
            // the user's defaults allow.
            result.AllowCrossJoins = false;

            return result;
        }

        public static EngineContext GetEngineContext(this HttpContext context, ICommonCatalog cat)
        {
            var result = cat.EngineContext();

            result.ParseOptions = context.ParseOptions();

            return result;
        }

        public static string RequestedPath(this HttpContext context)
        {
            return context.Request.Path.ToString().TrimStartingSlash();
        }

        public static Uri RootUri(this HttpContext context)
        {
            return context.Request.RootUri();
        }

        public static string SydadexUserName(this HttpContext context)
        {
            return context?.Request?.WebToken()?.SydadexUserName;
        }

        public static string AuthorizationToken(this HttpContext context)
        {
            return context.Request.AuthorizationToken();
        }

        public static string JwtWebTokenEmail(this HttpRequest req)
        {
            if (req == null) return null;

            var rr = req.AuthorizationToken();

            if (rr == null) return null;

            return rr.JwtWebTokenEmail();
        }

        public static string JwtWebTokenName(this HttpRequest req)
        {
            if (req == null) return null;

            var rr = req.AuthorizationToken();

            if (rr == null) return null;

            return rr.JwtWebTokenName();
        }

        public static string SingleValue(this StringValues values)
        {
            // Yields null when there are zero values or several, so only a single unambiguous
            // value is ever returned.
            return values.Count == 1 ? values.Single() : null;
        }

        public static string AuthorizationToken(this HttpRequest req)
        {
            var AUTHORIZATION = System.Net.HttpRequestHeader.Authorization.ToString();

            return req.Headers.GetIfExists(AUTHORIZATION, default(StringValues)).SingleValue();
        }

        public static string AccessToken(this HttpRequest req)
        {
            var token = req.AuthorizationToken();
            if (token == null) return null;

            // A "Bearer xyz" header gives "xyz". Any other form is read as "access|id", so
            // "abc|def" gives "abc".
            if (token.StartsWith("Bearer "))
            {
                return token.Split(" ").ElementAt(1);
            }
            else
            {
                return token.Split("|").First();
            }
        }

        public static string IdToken(this HttpRequest req)
        {
            var token = req.AuthorizationToken();
            if (token == null) return null;

            // For "abc|def" this returns "def". With no "|" there is no second part, and the
            // result is null.
            return token.Split("|").Skip(1).FirstOrDefault();
        }

        public static WebToken WebToken(this HttpRequest req)
        {
            var accessToken = req.AccessToken();
            if (accessToken == null) return null;

            var result = new WebToken(accessToken, req.IdToken());

            return ((CognitoApplicationClient)NorterenUserPool.DesktopApplicationClient).IsValid(result) ? result : null;
        }
    }
}
