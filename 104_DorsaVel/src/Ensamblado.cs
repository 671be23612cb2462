using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DorsaVel
{
    /// <summary>
    /// An assembly loaded in the application: its name, version, culture and file.
    /// </summary>
    public class Ensamblado
    {
        public string Name { get; }
        public Version Version { get; }
        public string Culture { get; }
        public string Location { get; }

        Ensamblado(Assembly assembly)
        {
            var name = assembly.GetName();
            Name = name.Name;
            Version = name.Version;
            Culture = name.CultureName;
            Location = assembly.IsDynamic ? string.Empty : assembly.Location;
        }

        public static IEnumerable<Ensamblado> Todos() =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => new Ensamblado(a)).OrderBy(e => e.Name).ToList();
    }
}
