using System;

namespace IxvoTran.Excel.Wpf
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class PartNameAttribute : Attribute
    {
        public PartNameAttribute(string partName)
        {
            this.Name = partName;
        }

        public string Name { get; set; }
    }
}
