/*
 * Attaches one name string to an enum type; Name returns the constructor argument unchanged, null
 * included.
 */
using System;

namespace A
{
    [AttributeUsage(AttributeTargets.Enum, Inherited=false, AllowMultiple=false)]
    internal sealed class EnumNameAttribute : Attribute
    {
        string name;

        public EnumNameAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
