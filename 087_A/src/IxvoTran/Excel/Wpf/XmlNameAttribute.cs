/*
 * Lets fields, and only fields, carry a name string, kept unchanged in Name.
 */
using System;

namespace IxvoTran.Excel.Wpf
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class XmlNameAttribute : Attribute
    {
        public XmlNameAttribute(string name)
        {
            Name = name;
        }
        public string Name { get; set; }
    }
}
