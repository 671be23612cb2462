/*
 * Builds the smart-tag panel for the workbook view control: one property item bound to the
 * Workbook property below and one method item that toggles docking. Reads and writes go through
 * TypeDescriptor property descriptors looked up by name. Changes therefore pass through the
 * designer's normal property path, and each member does nothing when its descriptor is not found.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTran.Spreadsheet.Design
{
	class WorkbookViewActionList : DesignerActionList
	{
		private IUIService uiService;

		public WorkbookViewActionList(IComponent component)
			: base(component)
		{
			this.uiService = (base.GetService(typeof(IUIService)) as IUIService);
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection designerActionItemCollection = new DesignerActionItemCollection();
			designerActionItemCollection.Add(new DesignerActionHeaderItem(ig.fkn(62057)));
			designerActionItemCollection.Add(new DesignerActionPropertyItem(ig.fkn(62049), ig.fkn(62049), ig.fkn(62057), ig.fkn(61976)));
			designerActionItemCollection.Add(new DesignerActionHeaderItem(ig.fkn(62000)));
			designerActionItemCollection.Add(new DesignerActionMethodItem(this, ig.fkn(61988), ig.fkn(61908), ig.fkn(62000), ig.fkn(61947)));
			return designerActionItemCollection;
		}

		public void DockInParent()
		{
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(base.Component)[ig.fkn(61842)];
			if (propertyDescriptor == null)
			{
				return;
			}

			// Acts as a toggle: when Dock is already Fill it is reset to its default, and any
			// other style is set to Fill.
			if ((DockStyle)propertyDescriptor.GetValue(base.Component) == DockStyle.Fill)
			{
				propertyDescriptor.ResetValue(base.Component);
			}
			else
			{
				propertyDescriptor.SetValue(base.Component, DockStyle.Fill);
			}
		}

		public Workbook Workbook
		{
			get
			{
				// Null when the descriptor is missing or its value is not a Workbook; the setter
				// likewise ignores a missing descriptor.
				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(base.Component)[ig.fkn(61831)];
				if (propertyDescriptor != null)
				{
					return propertyDescriptor.GetValue(base.Component) as Workbook;
				}

				return null;
			}
			set
			{
				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(base.Component)[ig.fkn(61882)];
				if (propertyDescriptor != null)
				{
					propertyDescriptor.SetValue(base.Component, value);
				}
			}
		}
	}
}
