/*
 * Field-only attribute that attaches a name string to a field.
 */
using System;

namespace ExportLibrary
{
    [AttributeUsage(AttributeTargets.Field)]
    class FieldNameAttribute : Attribute
    {

        public FieldNameAttribute(string name)
        {
            // Stored as given, without null checks.
            Name = name;
        }

        public string Name { get; set; }
    };
}
