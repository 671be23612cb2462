/*
 * Registers design-time metadata with the WPF designer so that the listed helper and part types of
 * the control library stay out of the toolbox. Register, the IRegisterMetadata entry point, reads
 * the AttributeTable property and hands the resulting table to MetadataStore.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace IxvoTran.UI.Wpf.Design
{
	class Metadata : IRegisterMetadata
	{
		public void Register()
		{
			MetadataStore.AddAttributeTable(this.AttributeTable);
		}

		/// <summary>
		/// Each read builds a new builder and table, with nothing cached, so calling Register twice
		/// adds a second equal table.
		/// </summary>
		public AttributeTable AttributeTable
		{
			get
			{
				AttributeTableBuilder builder = new AttributeTableBuilder();

				// ToolboxBrowsableAttribute.No changes only the toolbox listing. To hide another
				// type, add a similar line before CreateTable.
				builder.AddCustomAttributes(typeof(TabbedDocument), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(YearCell), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(CenturyCell), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(UniformPanel), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(AccordionItem), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(RatingElement), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(MonthCell), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(AutoHideWindow), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DecadeCell), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TabItem), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TabHeaderPanel), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DockItemsPanel), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DockContainer), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TimeCell), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(TabControlPanel), ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(typeof(DockItem), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(DockWindow), ToolboxBrowsableAttribute.No);

				// The table holds only the attributes added above this call.
				return builder.CreateTable();
			}
		}
	}
}
