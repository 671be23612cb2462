/*
 * Finds API endpoints by reflection: controllers are the assembly's types carrying
 * ApiControllerAttribute, and their endpoints are the methods carrying RouteAttribute, so a method
 * without a route is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ValmeZo;

using Microsoft.AspNetCore.Mvc;

namespace Sydadex.MVC
{
    public static class ExtensionesDeAssembly
    {
        public static IEnumerable<Type> ApiControllers(this Assembly assembly)
        {
            return assembly.TypesWithAttribute<ApiControllerAttribute>();
        }


        public static List<MethodInfo> ApiControllerEndpoints(this Assembly assembly)
        {
            // Flattens the endpoints of every controller into one list.
            return assembly.ApiControllers().SelectMany(c => c.ApiControllerEndpoints()).ToList();
        }

        public static IEnumerable<MethodInfo> ApiControllerEndpoints(this Type controller)
        {
            return controller.GetMethodsWithAttribute<RouteAttribute>();
        }

    }

}
