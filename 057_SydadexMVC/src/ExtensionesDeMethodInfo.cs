/*
 * Reads routing and authorization metadata from controller methods and invokes them for an
 * ApiRequest. GetParameters builds the argument list from the request's path values and body, and
 * InvokeAsync calls the method with it. When the method is async, InvokeAsync awaits the result
 * through late binding. Authorization is resolved by walking from the method to its declaring type
 * and then to its assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using ValmeZo;
using Sydadex.Sql;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.VisualBasic;

using System.Reflection;
using System.Runtime.CompilerServices;

namespace Sydadex.MVC
{

    public static class ExtensionesDeMethodInfo
    {

        public static HttpMethod HttpMethodAtttribute(this MethodInfo mi)
        {
            var result = new List<HttpMethod>();
            if (mi.HasAttribute<HttpGetAttribute>()) result.Add(HttpMethod.Get);
            if (mi.HasAttribute<HttpPostAttribute>()) result.Add(HttpMethod.Post);
            if (mi.HasAttribute<HttpPutAttribute>()) result.Add(HttpMethod.Put);
            if (mi.HasAttribute<HttpDeleteAttribute>()) result.Add(HttpMethod.Delete);

            // A method with two or more verb attributes is not supported, and one with none is
            // treated as GET.
            if (result.Count > 1) throw new NotSupportedException();

            return result.Count == 0 ? HttpMethod.Get : result.Single();
        }

        public static RouteAttribute RouteAttribute(this MethodInfo mi)
        {
            return mi.GetAttribute<RouteAttribute>();
        }

        public static AuthorizationMode AuthorizationMode(this MethodInfo mi)
        {
            // A null method yields None. At each level AllowAnonymous is checked before Authorize,
            // so it wins when both are present, and a level with neither defers to the next.
            if (mi == null)
            {
                return Common.AuthorizationMode.None;
            }
            else if (mi.HasAttribute<AllowAnonymousAttribute>())
            {
                return Common.AuthorizationMode.Anonymous;
            }
            else if (mi.HasAttribute<AuthorizeAttribute>())
            {
                return Common.AuthorizationMode.Authenticate;
            }
            else
            {
                return mi.DeclaringType.AuthorizationMode();
            }
        }

        public static bool AllowAnonymous(this MethodInfo mi)
        {
            return mi.AuthorizationMode() == Common.AuthorizationMode.Anonymous;
        }

        public static bool NeedsAuthentication(this MethodInfo mi)
        {
            return mi.AuthorizationMode() == Common.AuthorizationMode.Authenticate;
        }

        public static AuthorizationMode AuthorizationMode(this Type t)
        {
            if (t.HasAttribute<AllowAnonymousAttribute>())
            {
                return Common.AuthorizationMode.Anonymous;
            }
            else if (t.HasAttribute<AuthorizeAttribute>())
            {
                return Common.AuthorizationMode.Authenticate;
            }
            else
            {
                return t.Assembly.AuthorizationMode();
            }
        }

        public static RouteValueDictionary GetRouteValues(this MethodInfo method, string path)
        {
            return method.RouteAttribute().GetRouteValues(path);
        }


        public static async Task<object> InvokeAsync(this MethodInfo method, object controller, ApiRequest apiRequest)
        {
            var prs = method.GetParameters(apiRequest);

            if (method.IsAsync())
            {
                // The awaiter is reached by name through Visual Basic late binding, so no
                // compile-time result type is needed. The awaiter must still implement
                // INotifyCompletion for the wait below.
                var awaiter = Interaction.CallByName(method.Invoke(controller, prs), "GetAwaiter", CallType.Get);

                if (!(bool)Interaction.CallByName(awaiter, "IsCompleted", CallType.Get))
                {
                    // When the awaiter is not yet complete, its continuation completes this
                    // TaskCompletionSource, which lets the method await without knowing the
                    // awaitable's type.
                    var completion = new TaskCompletionSource<bool>();
                    ((INotifyCompletion)awaiter).OnCompleted(() => completion.SetResult(true));
                    await completion.Task;
                }

                return Interaction.CallByName(awaiter, "GetResult", CallType.Get);
            }
            else
            {
                return method.Invoke(controller, prs);
            }
        }

        public static object[] GetParameters(this MethodInfo method, ApiRequest req)
        {
            if (method.GetParameters().Count() == 0)
            {
                // Null stands for no arguments, which Invoke accepts for a parameterless method.
                return null;
            }
            else
            {
                var result = new object[method.GetParameters().Count()];
                var i = 0;
                var bodyParam = false;

                foreach (var p in method.GetParameters())
                {
                    object item = null;

                    // Parameters are matched by name. A name found in the route values is
                    // converted from that text, the first unmatched parameter takes the request
                    // body, and any further unmatched parameter throws SydadexException. For a
                    // route with {id} and a method (int id, Item body, string x), id comes from
                    // the path, body from the request body, and x throws.
                    if (req.PathDictionary.ContainsKey(p.Name))
                    {
                        item = p.ParameterType.CreateFrom(req.PathDictionary[p.Name]);
                    }
                    else if (!bodyParam)
                    {
                        bodyParam = true;
                        item = req.ConvertBodyTo(p.ParameterType);
                    }
                    else
                    {
                        throw new SydadexException(string.Format(Common.Language.Literals.TheArgumentParameterCouldNotBeAssignedToTheMethodParameterBecauseItDoesNotExistInThePath, p.Name, method.Name));
                    }

                    result[i] = item;
                    i += 1;
                }

                return result;
            }
        }
    }
}
