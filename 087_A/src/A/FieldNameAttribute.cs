/*
 * Marks fields only with a name string, kept in a settable Name property.
 */
using System;

namespace A
{
    [AttributeUsage(AttributeTargets.Field)]
    class FieldNameAttribute : Attribute
    {
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
