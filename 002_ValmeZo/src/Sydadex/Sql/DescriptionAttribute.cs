using System;
using System.Reflection;

namespace Sydadex.Sql
{
    /// <summary>
    /// Display name of an enum member or a type: a fixed text, or a key read from a resource class
    /// (a class whose static string properties hold the texts, such as ValmeZo.Language.Literals).
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class DescriptionAttribute : Attribute
    {
        string _Text;
        public Type ResourceType { get; }
        public string Key { get; }
        /// <summary>
        /// Culture or other code that goes with the description ("es", "en"...).
        /// </summary>
        public string Code { get; }

        public DescriptionAttribute(string text) => _Text = text;

        public DescriptionAttribute(Type resourceType, string key)
        {
            ResourceType = resourceType;
            Key = key;
        }

        public DescriptionAttribute(string code, Type resourceType, string key) : this(resourceType, key) => Code = code;

        /// <summary>
        /// The text, read from the resource class when a key was given; the key itself when the class
        /// has no such property.
        /// </summary>
        public virtual string Text
        {
            get
            {
                if (ResourceType == null)
                    return _Text;
                var p = ResourceType.GetProperty(Key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                return p?.GetValue(null) as string ?? Key;
            }
        }
    }
}
