/*
 * Supplies design-time metadata for the IxvoTran.DataViews.Wpf controls to the WPF designer, which
 * reads it through the IProvideAttributeTable contract. The AttributeTable getter sets toolbox
 * visibility per type: ActivityChart and ResourceChart are offered in the toolbox, and the other
 * listed types are hidden from it.
 */
using IxvoTran.DataViews.Wpf;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Features;


namespace IxvoTran.DataViews.Wpf.Design {
	/// <summary>
	/// The designer finds this class by its IProvideAttributeTable interface and reads
	/// AttributeTable to learn which attributes to attach to the control types.
	/// </summary>
	public class RegisterMetadata : IProvideAttributeTable
	{
		public AttributeTable AttributeTable
		{
			get
			{
				// A new builder is made on every read of the property, so no state is kept between
				// reads and each call returns a freshly built table.
				AttributeTableBuilder attributeTableBuilder = new AttributeTableBuilder();
				// Only this type and ResourceChart get ToolboxBrowsableAttribute.Yes, so they are
				// the only entries offered for dragging onto a design surface.
				attributeTableBuilder.AddCustomAttributes(typeof(ActivityChart), ToolboxBrowsableAttribute.Yes);
				attributeTableBuilder.AddCustomAttributes(typeof(ResourceChart), ToolboxBrowsableAttribute.Yes);
				// From here on, each type is marked No, which keeps it out of the toolbox.
				attributeTableBuilder.AddCustomAttributes(typeof(ActivityPresenter), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(DependenciesOverlay), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(TreeGridVirtualPanel), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ScheduleRowPanel), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(GridCell), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ScheduleGridCell), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(DataGrid), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(DependencyPopupContent), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ColumnHeader), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ScheduleColumnHeader), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(BaseChart), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(RowHeader), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(TreeGrid), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(TimelineHeader), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(TreeNode), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(GridRow), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ScheduleGridRow), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(HeadersPresenter), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(DependencyPresenter), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ScheduleRow), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(SchedulePopupContent), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(AllocationPresenter), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(ScheduleGrid), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(TimelineSettings), ToolboxBrowsableAttribute.No);
				attributeTableBuilder.AddCustomAttributes(typeof(TimelineHeader), ToolboxBrowsableAttribute.No);
				// CreateTable turns every attribute entry added above into the table handed back
				// to the designer, so any entry added after this call would not be included.
				return attributeTableBuilder.CreateTable();
			}
		}
	}
}
