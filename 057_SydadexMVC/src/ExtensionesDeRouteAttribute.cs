using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Sydadex.Sql;

namespace Sydadex.MVC
{
    public static class ExtensionesDeRouteAttribute
    {
        /// <summary>
        /// The values a path gives the parameters of the route's template ({name}, {name:int},
        /// {name?}, {*rest}); null when the path doesn't match the template.
        /// </summary>
        public static RouteValueDictionary GetRouteValues(this RouteAttribute route, string path)
        {
            var template = route.Template.Trim('/').Split('/');
            var segments = (path ?? "").Trim('/').Split('/');
            var result = new RouteValueDictionary();
            for (int i = 0; i < template.Length; i++)
            {
                var t = template[i];
                if (t.StartsWith("{") && t.EndsWith("}"))
                {
                    var name = t.Substring(1, t.Length - 2).Split(':')[0];
                    if (name.StartsWith("*"))
                    {
                        result[name.Substring(1)] = string.Join("/", segments.Skip(i));
                        return result;
                    }
                    var optional = name.EndsWith("?");
                    name = name.TrimEnd('?');
                    if (i < segments.Length && segments[i].Length > 0) result[name] = Uri.UnescapeDataString(segments[i]);
                    else if (!optional) return null;
                }
                else if (i >= segments.Length || !t.EsIgualA(segments[i])) return null;
            }
            return segments.Length > template.Length ? null : result;
        }

        public static StringDictionary<string> GetDictionary(this RouteAttribute route, string path)
        {
            var result = new StringDictionary<string>();
            foreach (var v in route.GetRouteValues(path) ?? new RouteValueDictionary())
                result.Add(v.Key, v.Value?.ToString());
            return result;
        }
    }
}
