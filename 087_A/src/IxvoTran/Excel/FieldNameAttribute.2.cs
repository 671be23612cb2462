/*
 * Lets a field carry a name string, read back through Name; only fields accept it.
 */
using System;
 
namespace IxvoTran.Excel
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class FieldNameAttribute : Attribute
    {
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
