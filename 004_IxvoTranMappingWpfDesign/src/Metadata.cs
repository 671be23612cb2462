/*
 * Design-time metadata that hides LayerPresenter and Viewbox from the designer toolbox: Register
 * passes the table built by AttributeTable to MetadataStore.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using System.Windows.Controls;

namespace IxvoTran.Mapping.Wpf.Design
{
	class Metadata : IRegisterMetadata
	{
		public void Register()
		{
			MetadataStore.AddAttributeTable(this.AttributeTable);
		}

		public AttributeTable AttributeTable
		{
			// Each read builds a new table; Register reads it once.
			get
			{
				AttributeTableBuilder builder = new AttributeTableBuilder();

				builder.AddCustomAttributes(typeof(LayerPresenter), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(Viewbox), ToolboxBrowsableAttribute.No);

				return builder.CreateTable();
			}
		}
	}
}
