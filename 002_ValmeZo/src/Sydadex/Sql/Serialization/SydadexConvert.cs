using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydadex.Sql.Serialization;

namespace Sydadex.Sql
{
    /// <summary>
    /// Writes and reads the suite's definitions (SDL). A definition is a JSON text in which every
    /// object names its SDL tag under "SDL"; reading creates, for each tag, the loaded class that
    /// carries it (see SdlTypes), so a property typed by an interface gets its implementation back.
    /// Enum values are written by name; a [DontSerializeDefaultValue] property equal to its
    /// [DefaultValue], [JsonIgnore] properties and null values are left out.
    /// </summary>
    public static class SydadexConvert
    {
        public const string TagProperty = "SDL";

        public static string SydadexSerialize(this object obj) => obj == null ? null : ToToken(obj).ToString(Formatting.Indented);

        public static T SydadexDeserialize<T>(this string text) => (T)SydadexDeserialize(text, typeof(T));

        public static T SydadexDeserialize<T>(this FileInfo file) => File.ReadAllText(file.FullName).SydadexDeserialize<T>();

        /// <summary>
        /// Reads a definition file; default when it is missing or can't be read.
        /// </summary>
        public static T TrySydadexDeserialize<T>(this FileInfo file)
        {
            try { return file != null && file.Exists ? file.SydadexDeserialize<T>() : default(T); }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is JsonException || ex is SydadexException) { return default(T); }
        }

        /// <summary>
        /// A copy made by writing the object's definition and reading it back.
        /// </summary>
        public static T SydadexClone<T>(this T obj) => obj == null ? default(T) : (T)SydadexDeserialize(obj.SydadexSerialize(), obj.GetType());

        /// <summary>
        /// Whether two values are the same: equal, or with equal definitions.
        /// </summary>
        public static bool IsEqual(object a, object b) =>
            Equals(a, b) || a != null && b != null && a.GetType() == b.GetType() && !IsScalar(a.GetType()) && a.SydadexSerialize() == b.SydadexSerialize();

        public static object SydadexDeserialize(string text, Type type)
        {
            if (text == null) return null;
            return FromToken(JToken.Parse(text), type);
        }

        /// <summary>
        /// Reads a definition into an existing object, property by property.
        /// </summary>
        public static void SydadexDeserializeInto(this string text, object target, IEnumerable<string> properties)
        {
            var o = (JObject)JToken.Parse(text);
            foreach (var p in Properties(target.GetType()))
            {
                if (properties != null && !properties.Contains(p.Name)) continue;
                if (o.TryGetValue(p.Name, out var v)) p.SetValue(target, FromToken(v, p.PropertyType));
            }
        }

        /// <summary>
        /// Plain JSON (no tags), as web clients send it.
        /// </summary>
        public static T JsonSydadexDeserialize<T>(this string json) => JsonConvert.DeserializeObject<T>(json);

        static IEnumerable<PropertyInfo> Properties(Type t) =>
            t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
             .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<JsonIgnoreAttribute>() == null);

        static bool IsScalar(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                || t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(Uri) || t == typeof(Version);
        }

        /// <summary>
        /// A struct or class kept as its text: marked SimpleValue and made from a string.
        /// </summary>
        static bool IsSimpleValue(Type t) =>
            t.GetCustomAttribute<SDLAttribute>(false)?.Mode == SerializationModes.SimpleValue && !t.IsInterface && t.GetConstructor(new[] { typeof(string) }) != null;

        static JToken ToToken(object obj)
        {
            if (obj == null) return JValue.CreateNull();
            var t = obj.GetType();
            if (t.IsEnum) return new JValue(obj.ToString());
            if (obj is Uri || obj is TimeSpan || obj is Version) return new JValue(obj.ToString());
            if (obj is FileSystemInfo fsi) return new JValue(fsi.FullName);
            if (IsScalar(t)) return new JValue(obj);
            if (IsSimpleValue(t)) return new JValue(obj.ToString());
            if (obj is IDictionary dic)
            {
                var d = new JObject();
                foreach (DictionaryEntry e in dic) d[e.Key.ToString()] = ToToken(e.Value);
                return d;
            }
            if (obj is IEnumerable list)
                return new JArray(Enumerable.Cast<object>(list).Select(ToToken));
            var result = new JObject();
            var tag = t.SdlTag();
            if (tag != null) result[TagProperty] = tag;
            foreach (var p in Properties(t))
            {
                var v = p.GetValue(obj);
                if (v == null) continue;
                if (p.GetCustomAttribute<DontSerializeDefaultValueAttribute>() != null
                    && Equals(v, p.GetCustomAttribute<DefaultValueAttribute>()?.Value)) continue;
                result[p.Name] = ToToken(v);
            }
            return result;
        }

        static object FromToken(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            var under = Nullable.GetUnderlyingType(type) ?? type;
            if (under.IsEnum) return Enum.Parse(under, token.ToString(), true);
            if (under == typeof(Uri)) return new Uri(token.ToString(), UriKind.RelativeOrAbsolute);
            if (under == typeof(TimeSpan)) return TimeSpan.Parse(token.ToString());
            if (under == typeof(Version)) return Version.Parse(token.ToString());
            if (under == typeof(DirectoryInfo)) return new DirectoryInfo(token.ToString());
            if (under == typeof(FileInfo)) return new FileInfo(token.ToString());
            if (IsScalar(under)) return token.ToObject(under);
            if (IsSimpleValue(under) && token is JValue simple) return Activator.CreateInstance(under, simple.ToString());
            if (type == typeof(object) && token is JValue jv) return jv.Value;
            if (token is JArray arr)
            {
                var itemType = type.IsArray ? type.GetElementType()
                    : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                var items = arr.Select(i => FromToken(i, itemType)).ToList();
                if (type.IsArray)
                {
                    var a = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var listType = type.IsInterface || type.IsAbstract ? typeof(List<>).MakeGenericType(itemType) : type;
                var l = (IList)Activator.CreateInstance(listType);
                foreach (var i in items) l.Add(i);
                return l;
            }
            var o = (JObject)token;
            if (typeof(IDictionary).IsAssignableFrom(type) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
            {
                var args = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(string), typeof(object) };
                var dicType = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : type;
                var d = (IDictionary)Activator.CreateInstance(dicType);
                foreach (var p in o.Properties()) d[p.Name] = FromToken(p.Value, args[1]);
                return d;
            }
            var tag = (string)o[TagProperty];
            var concrete = SdlTypes.Resolve(tag, type)
                ?? throw new SydadexException(string.Format("No class for the definition {0} of type {1}.", tag, type.Name));
            var result = Activator.CreateInstance(concrete);
            foreach (var p in Properties(concrete))
                if (o.TryGetValue(p.Name, out var v)) p.SetValue(result, FromToken(v, p.PropertyType));
            return result;
        }
    }
}
