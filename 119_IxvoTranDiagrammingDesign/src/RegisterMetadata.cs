/*
 * Builds the design-time attribute table that keeps a fixed set of diagramming and lane types out
 * of the designer toolbox by attaching ToolboxBrowsableAttribute(false) to each. The designer
 * reads the AttributeTable property, and every read builds a new table.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Lanes;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace IxvoTran.Diagramming.Design
{
	/// <summary>
	/// Sets metadata for diagramming components at design-time. 
	/// </summary>
	class RegisterMetadata : IProvideAttributeTable
	{
		/// <summary>
		/// Implements the IProvideAttributeTable interface.
		/// </summary>
		public AttributeTable AttributeTable
		{
			get
			{
				// The builder gathers attributes per type until CreateTable turns them into an
				// immutable table.
				var builder = new AttributeTableBuilder();

				// Only the toolbox listing is affected, so these types stay usable in code and
				// markup; another type can be hidden with one more line here.
				builder.AddCustomAttributes(typeof(DiagramItem), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(FilledRectangle), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(TranslateLayer), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(Cell), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(TreeViewItem), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(TreeView), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(ExpandButton), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(LaneGridHeaderPresenter), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(LaneGridCellPresenter), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(VisualImage), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(LinkLabel), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(FourSidedBorder), new ToolboxBrowsableAttribute(false));
				builder.AddCustomAttributes(typeof(Magnifier), new ToolboxBrowsableAttribute(false));

				// Nothing is cached, so repeated reads return separate but equal tables.
				return builder.CreateTable();
			}
		}
	}
}
