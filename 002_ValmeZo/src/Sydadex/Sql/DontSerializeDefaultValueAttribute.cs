using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// A property whose value equal to its DefaultValue is left out when written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DontSerializeDefaultValueAttribute : Attribute
    {
    }
}
