/*
 * Defines an attribute, allowed only on fields, that carries a string name.
 */
using System;

namespace IxvoTran.Excel.Wpf
{
    [AttributeUsage(AttributeTargets.Field)]
    class FieldNameAttribute : Attribute
    {
        public FieldNameAttribute(string name)
        {
            // Stored as given, with no check for null or empty.
            Name = name;
        }

        public string Name { get; set; }
    }
}
