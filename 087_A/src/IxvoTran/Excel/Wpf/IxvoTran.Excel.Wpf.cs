/*
 * Declares an attribute that tags fields with a settable name string, which reflection can read
 * back.
 */
namespace IxvoTran.Excel.Wpf
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
        class FieldNameAttribute : System.Attribute
    {
        public FieldNameAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }
}
