/*
 * Declares an attribute that tags a field with a settable string name.
 */
using System;

namespace IxvoTran.Drawing
{
    /// <summary>
    /// Only fields accept it, and at most once each.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class FieldNameAttribute : Attribute
    {
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name
        {
            get;
            set;
        }
    }
}
