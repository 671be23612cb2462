/*
 * Marks fields only, carrying a name string given when the attribute is applied.
 */
using System;

namespace IxvoTran.Excel.Wpf {

    [AttributeUsage(AttributeTargets.Field)]
    class SerializedNameAttribute : Attribute {
        public SerializedNameAttribute(string name) {
            Name = name;
        }

        /// <summary>
        /// Public setter lets the stored name be replaced after construction.
        /// </summary>
        public string Name { get; set; }
    }
}
