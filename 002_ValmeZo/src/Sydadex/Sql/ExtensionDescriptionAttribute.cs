using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// Display name and file patterns ("*.sql|*.md") of a file extension.
    /// </summary>
    public class ExtensionDescriptionAttribute : DescriptionAttribute
    {
        public string Patterns { get; }

        public ExtensionDescriptionAttribute(string text, string patterns) : base(text) => Patterns = patterns;

        public ExtensionDescriptionAttribute(Type resourceType, string key, string patterns) : base(resourceType, key) => Patterns = patterns;
    }
}
