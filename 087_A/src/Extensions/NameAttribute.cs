using System;

namespace Extensions
{
    /// <summary>
    /// Attaches a readable name to a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class NameAttribute : Attribute
    {
        /// <summary>
        /// Name is stored as passed; null or empty is not rejected here.
        /// </summary>
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
