using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ValmeZo
{
    /// <summary>
    /// Reads the claims of a JSON web token (header.payload.signature, base64url); the signature is
    /// not checked here.
    /// </summary>
    public static class ExtensionesDeJwt
    {
        public static JObject JwtWebTokenPayload(this string token)
        {
            var parts = token?.Split('.');
            if (parts == null || parts.Length < 2) return null;
            var p = parts[1].Replace('-', '+').Replace('_', '/');
            p = p.PadRight(p.Length + (4 - p.Length % 4) % 4, '=');
            try { return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(p))); }
            catch (FormatException) { return null; }
            catch (Newtonsoft.Json.JsonReaderException) { return null; }
        }

        static string Claim(string token, params string[] names)
        {
            var payload = token.JwtWebTokenPayload();
            if (payload == null) return null;
            foreach (var n in names)
                if (payload.TryGetValue(n, out var v)) return v.ToString();
            return null;
        }

        public static string JwtWebTokenUserName(this string token) => Claim(token, "cognito:username", "username");

        public static string JwtWebTokenEmail(this string token) => Claim(token, "email");

        public static string JwtWebTokenName(this string token) => Claim(token, "name");
    }
}
