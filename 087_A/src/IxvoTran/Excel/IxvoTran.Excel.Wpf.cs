/*
 * Defines an attribute, allowed only on fields, that carries one name string.
 */
namespace IxvoTran.Excel
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    internal class FieldNameAttribute : System.Attribute
    {
        /// <summary>
        /// Stores the name unchanged; null or empty strings are accepted.
        /// </summary>
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
