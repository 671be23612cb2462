/*
 * Supplies design-time metadata that hides eight diagramming control types from the designer
 * toolbox, attaching ToolboxBrowsableAttribute(false) to each through one AttributeTableBuilder.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using IxvoTran.Diagramming.Controls.Design;
namespace IxvoTran.Diagramming.Controls.Design
{
	internal class RegisterMetadata : IProvideAttributeTable
	{
		public AttributeTable AttributeTable
		{
			get
			{
				// Each read of the property starts a new builder and returns a new table, so no
				// table state is shared between reads.
				AttributeTableBuilder builder = new AttributeTableBuilder();

				// Passing false keeps this type out of the toolbox list; the same pattern repeats
				// for every type below.
				builder.AddCustomAttributes(typeof(DiagramHost),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(DiagramTabControl),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(DiagramTabItem),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(TabHeaderPanel),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(OverviewControl),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(LayerListBox),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(LayerListBoxItem),
					new ToolboxBrowsableAttribute(false));

				builder.AddCustomAttributes(typeof(DiagramTabItemButton),
					new ToolboxBrowsableAttribute(false));

				// Any further control to hide needs its own AddCustomAttributes call before this
				// point.
				return builder.CreateTable();
			}
		}
	}
}
