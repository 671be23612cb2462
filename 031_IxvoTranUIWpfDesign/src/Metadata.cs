/*
 * Builds a design-time attribute table that marks seven control types as not browsable in the
 * designer toolbox, and registers it with the global metadata store when the designer calls
 * Register.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design;

namespace IxvoTran.UI.Wpf.Design
{
	class Metadata : IRegisterMetadata
	{
		#region IRegisterMetadata Members

		public void Register()
		{
			// Reading the property here builds a new table at registration time.
			MetadataStore.AddAttributeTable(this.AttributeTable);
		}

		public AttributeTable AttributeTable
		{
			get
			{
				// Each get builds a fresh table and does not cache it.
				AttributeTableBuilder builder = new AttributeTableBuilder();
				builder.AddCustomAttributes(typeof(PropertyItem), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(ZoomButton), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(ColorBox), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(EditorColor), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(UniformPanel), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(ButtonElement), ToolboxBrowsableAttribute.No);
				builder.AddCustomAttributes(typeof(BrushEditor), ToolboxBrowsableAttribute.No);
				// CreateTable is called after all attributes are added.
				return builder.CreateTable();
			}
		}

		#endregion
	}
}
