/*
 * Resolves an assembly and its resources from a manifest resource of the executing assembly. The
 * static constructor registers both resolve handlers and then loads the assembly by that resource
 * name, which goes through ResolveAssembly. Calling the empty Initialize triggers this setup.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace A
{
    internal class EmbeddedAssemblyLoader
    {
      static EmbeddedAssemblyLoader()
	{
                // Handlers must be registered before the Assembly.Load below, because that load
                // goes through them.
                AppDomain.CurrentDomain.ResourceResolve += 
                    new ResolveEventHandler(ResolveResource);
                AppDomain.CurrentDomain.AssemblyResolve += 
                    new ResolveEventHandler(ResolveAssembly);

                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                string resName = GetResourceName(currentAssembly);
                _loadedAssembly = Assembly.Load(resName);
	}

	public EmbeddedAssemblyLoader()
	{
	}

	internal static void Initialize()
	{
	}

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
          Assembly currentAssembly = Assembly.GetExecutingAssembly();
          string resName = GetResourceName(currentAssembly);

          if (e.Name.StartsWith(resName))
          {
              Stream stream = currentAssembly.GetManifestResourceStream(resName);
              // The resource bytes go through IBF.FF before loading.
              byte[] bytes = IBF.FF(97L, stream);
              return Assembly.Load(bytes);
          }
          else
              return null;
        }

        private static string GetResourceName(Assembly currentAssembly)
        {
            string resName = currentAssembly.FullName;
            int comma = resName.IndexOf(',');
            if (comma >= 0)
                resName = resName.Substring(0, comma);

            resName += '&';
            return resName;
        }      
        
        private static Assembly ResolveResource(object sender, ResolveEventArgs e)
        {
            // Answers only resource names that the loaded assembly itself holds, and returns null
            // otherwise.
            if(_loadedAssembly != null)
            {
                String[] resNames = _loadedAssembly.GetManifestResourceNames();
                foreach(String str in resNames)
                    if(str == e.Name)
                        return _loadedAssembly;
                return null;
            }
            return _loadedAssembly;
        } 

      	private static readonly Assembly _loadedAssembly;
    }
}
