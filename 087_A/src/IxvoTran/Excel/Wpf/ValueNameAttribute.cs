/*
 * Defines an attribute that attaches a name string, set on construction, to fields.
 */
namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Only fields can carry this attribute.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    class ValueNameAttribute : System.Attribute
    {
        public ValueNameAttribute(string name)
        {
            Name = name;
        }
        public string Name
        { get; set; }
    }
}
