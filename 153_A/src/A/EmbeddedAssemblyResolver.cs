/*
 * Serves an assembly embedded as a manifest resource of this assembly, and answers resource
 * lookups from it. The static constructor registers both resolve handlers before loading, so the
 * Assembly.Load call that follows can be met by OnAssemblyResolve. Calling the empty Initialize
 * just makes the static constructor run.
 */
using System;
using System.Reflection;
using System.IO;

namespace A
{
internal class EmbeddedAssemblyResolver
{
static readonly Assembly loadedAssembly;

static EmbeddedAssemblyResolver()
{
AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

Assembly thisAssembly = Assembly.GetExecutingAssembly();
string assemblyName = GetResourceName(thisAssembly);
// Runs after the handlers are attached, so this load can be resolved from the embedded resource.
loadedAssembly = Assembly.Load(assemblyName);
}

internal static void Initialize()
{
}

private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
{
Assembly thisAssembly = Assembly.GetExecutingAssembly();
string assemblyName = GetResourceName(thisAssembly);
// Matches by prefix, so any full name starting with the resource name is served.
if (args.Name.StartsWith(assemblyName))
{
Stream stream = thisAssembly.
GetManifestResourceStream(assemblyName);
byte[] data = VZY.YY(97, stream);
return Assembly.Load(data);
}
return null;
}

private static string GetResourceName(Assembly assembly)
{
string name = assembly.FullName;
int index = name.IndexOf(',');
if (index >= 0)
{
name = name.Substring(0, index);
}
// Keeps only the simple name before the first comma; "Name, Version=…" becomes "Name&".
return name + '&';
}

private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
{
// Returns the embedded assembly only when it has a resource whose name exactly equals the
// requested one.
if (loadedAssembly == null) return null;

string[] resourceNames = loadedAssembly.GetManifestResourceNames();
foreach (string n in resourceNames)
{
if (n == args.Name)
{
return loadedAssembly;
}
}
return null;
}
}
}
