/*
 * Hides five chart types from the WPF designer toolbox: Register hands the metadata store the
 * attribute table that the AttributeTable getter builds.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace IxvoTran.RealTimeCharting.Wpf.Design
{
	class Metadata : IRegisterMetadata
	{
		public void Register()
		{
			MetadataStore.AddAttributeTable(AttributeTable);
		}

		public AttributeTable AttributeTable
		{
			get
			{
				// Each read of this property builds a fresh table from a new builder, so nothing
				// is cached between calls.
				var builder = new AttributeTableBuilder();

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
