/*
 * Attaches a name string to a field; the constructor sets it, and it can be changed later.
 */
using System;

namespace Spreadsheet
{
    /// <summary>
    /// The compiler rejects this attribute on anything but a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class ValueNameAttribute : Attribute
    {
        public ValueNameAttribute(string name)
        {
            Name = name;
        }
        public string Name { get; set; }
    }
}
