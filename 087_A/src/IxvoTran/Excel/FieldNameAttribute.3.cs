/*
 * Defines an attribute, usable only on fields, that carries a settable name string.
 */
using System;
using IxvoTran.Zip;
using System.Security.Cryptography;

namespace IxvoTran.Excel
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class FieldNameAttribute : Attribute
    {
        /// <summary>
        /// Stores the given name unchanged, without checking for null or empty values.
        /// </summary>
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
