/*
 * Tags a field with a settable string name.
 */
using System;

namespace IxvoTran.Excel
{
    /// <summary>
    /// Applying it outside fields fails to compile.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Field)]
    class NameAttribute : Attribute
    {
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
