using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// A format pattern of an enum member, such as "count({0})".
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PatternAttribute : Attribute
    {
        public string Pattern { get; }

        public PatternAttribute(string pattern) => Pattern = pattern;
    }
}
