/*
 * Marks a field with a name string, kept in the settable Name property.
 */
namespace IxvoTran.Excel
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    internal class FieldNameAttribute : System.Attribute
    {
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
