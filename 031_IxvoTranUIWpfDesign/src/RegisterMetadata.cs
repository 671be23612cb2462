/*
 * Gives the design-time tool an attribute table that hides eight of this assembly's control types
 * from the toolbox.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using System.Windows;

namespace IxvoTran.UI.Wpf.Design
{
	public class RegisterMetadata : IProvideAttributeTable
	{
		public AttributeTable AttributeTable
		{
			// The getter builds a new builder and table on every read, so nothing is cached
			// between calls.
			get {
				// Build the table for this assembly
				AttributeTableBuilder builder = new AttributeTableBuilder();

				builder.AddCustomAttributes(typeof(PropertyItem), ToolboxBrowsableAttribute.No);

				builder.AddCustomAttributes(typeof(ZoomButton), ToolboxBrowsableAttribute.No);

				builder.AddCustomAttributes(typeof(ColorBox), ToolboxBrowsableAttribute.No);

				builder.AddCustomAttributes(typeof(EditorColor), ToolboxBrowsableAttribute.No);
				
				builder.AddCustomAttributes(typeof(UniformPanel), ToolboxBrowsableAttribute.No);
				
				builder.AddCustomAttributes(typeof(ButtonElement), ToolboxBrowsableAttribute.No);

				builder.AddCustomAttributes(typeof(BrushEditor), ToolboxBrowsableAttribute.No);

				builder.AddCustomAttributes(typeof(AccordionItem), ToolboxBrowsableAttribute.No);
				
				// The returned table holds only the registrations added above this call.
				return builder.CreateTable();
			}
		}
	}
}
