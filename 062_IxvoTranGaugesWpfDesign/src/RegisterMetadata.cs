/*
 * Builds the design-time metadata that the WPF designer reads through the AttributeTable property,
 * marking eleven gauge component types as not browsable so the designer leaves them out of the
 * Toolbox; the class holds no state of its own.
 */
namespace IxvoTran.Gauges.Wpf.Design
{
    using Microsoft.Windows.Design;
    using Microsoft.Windows.Design.Metadata;

    /// <summary>
    /// Hides the elements that we do not want to appear in the Toolbox.
    /// </summary>
    public class RegisterMetadata :
        IProvideAttributeTable
    {
        /// <summary>
        /// Specifies which attribute types should be visible for which types.
        /// </summary>
        public AttributeTable AttributeTable
        {
            // Each read creates a new builder and a new table, so nothing is cached between calls.
            get
            {
                AttributeTableBuilder builder =
                    new AttributeTableBuilder();

                // The attribute is attached as designer metadata only, so the Pointer type itself
                // gains no attribute at run time.
                builder.AddCustomAttributes(
                    typeof(Pointer),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(LinearScale),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(Indicator),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(MajorTickSettings),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(OvalScale),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(Range),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(ArcArea),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(MinorTickSettings),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(Led),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(MiddleTickSettings),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(CenterPanel),
                    ToolboxBrowsableAttribute.No);

                // Types not registered above keep their default Toolbox visibility, so another
                // type is hidden by adding one more call before this line.
                return builder.CreateTable();
            }
        }
    }
}
