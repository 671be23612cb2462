/*
 * Keeps five internal chart part types out of the WPF designer toolbox by supplying the designer
 * with an attribute table. The designer reads the AttributeTable property, which marks each type
 * as not toolbox-browsable.
 */
using System.Windows;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design;
using System.Windows.Markup;
using System.Resources;
using System.Windows.Controls;

namespace IxvoTran.RealTimeCharting.Wpf.Design
{
    /// <summary>
    /// Hides UI Elements from the designer.
    /// </summary>
    public class RegisterMetadata : IProvideAttributeTable
    {
        /// <summary>
        /// The getter builds a new table on every read instead of caching one.
        /// </summary>
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();

                // ToolboxBrowsableAttribute.No only hides the type from the toolbox, so XAML and
                // code can still use it.
                builder.AddCustomAttributes(typeof(Legend), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(AxisRenderer), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(PlotArea), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(UniformStackPanell), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(LegendSymbolRenderer), ToolboxBrowsableAttribute.No);

                return builder.CreateTable();
            }
        }
    }
}
