using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Sydadex.Sql.Serialization
{
    /// <summary>
    /// Finds the SDL tag of a type (its own SDLAttribute or that of an interface it implements) and,
    /// the other way round, the class to create for a tag: among the loaded classes that carry the
    /// tag and fit the expected type, the one of highest SerializationPriority.
    /// </summary>
    public static class SdlTypes
    {
        static readonly ConcurrentDictionary<Type, SDLAttribute> Tags = new ConcurrentDictionary<Type, SDLAttribute>();

        public static SDLAttribute Sdl(this Type type) => Tags.GetOrAdd(type, t =>
            t.GetCustomAttribute<SDLAttribute>(false)
            ?? t.GetInterfaces().Select(i => i.GetCustomAttribute<SDLAttribute>(false)).FirstOrDefault(a => a != null)
            ?? (t.BaseType != null ? t.BaseType.Sdl() : null));

        public static string SdlTag(this Type type) => type.Sdl()?.Tag;

        static SerializationPriorities Priority(Type t) =>
            t.GetCustomAttribute<SerializationPriorityAttribute>(true)?.Priority ?? SerializationPriorities.Default;

        static IEnumerable<Type> LoadedClasses() =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
            }).Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters);

        /// <summary>
        /// The class to create for a tag where an object of the expected type is wanted; null when
        /// none is loaded.
        /// </summary>
        public static Type Resolve(string tag, Type expected)
        {
            if (tag == null)
                return expected.IsClass && !expected.IsAbstract ? expected : null;
            return LoadedClasses()
                .Where(t => Fits(t, tag, expected))
                .OrderByDescending(Priority)
                .FirstOrDefault();
        }

        /// <summary>
        /// A class whose base type can't be loaded on this host (its assembly is absent) fits
        /// nothing, as the classes GetTypes can't load are skipped above.
        /// </summary>
        static bool Fits(Type t, string tag, Type expected)
        {
            try
            {
                return expected.IsAssignableFrom(t) && t.SdlTag() == tag && t.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
