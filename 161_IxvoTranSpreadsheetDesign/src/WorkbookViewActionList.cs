/*
 * Builds the smart-tag panel for a workbook view control, with a Data section that exposes its
 * Workbook property and a Layout section holding a Dock in Parent toggle. Every read and write
 * goes through the component's property descriptors rather than the control's own members. If the
 * component lacks the property, the action does nothing.
 */
namespace IxvoTran.Spreadsheet.Design
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    class WorkbookViewActionList : DesignerActionList
    {
        IUIService ui;

        public WorkbookViewActionList(IComponent component)
            : base(component)
        {
            this.ui = GetService(typeof(IUIService)) as IUIService;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
            int head1 = actionItems.Add(new DesignerActionHeaderItem("Data"));
            actionItems.Add(new DesignerActionPropertyItem("Workbook", 
                "Workbook", "Data", "Choose Workbook for display in the view."));
            
            actionItems.Add(new DesignerActionHeaderItem("Layout"));
            int dockMethodItem = actionItems.Add(new 
                DesignerActionMethodItem(this, "DockInParent", "Dock in Parent", 
                "Layout", "Docks this control in its parent container."));

            return actionItems;
        }

        public void DockInParent()
        {
            // Works as a toggle: any dock style other than Fill becomes Fill, and Fill is reset to
            // the property's default, so a second click resets rather than restoring an earlier
            // style.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["Dock"];
            if (prop == null)
                return;
            DockStyle setting = (DockStyle)prop.GetValue(Component);
            if (setting != DockStyle.Fill)
            {
                prop.SetValue(Component, DockStyle.Fill);
            }
            else
            {
                prop.ResetValue(Component);
            }
        }

        /// <summary>
        /// Backs the panel's Workbook property item by passing reads and writes through to the
        /// component's Workbook property; get returns null and set does nothing when the component
        /// has no such property.
        /// </summary>
        public Workbook Workbook
        {
            get
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["Workbook"];
                if (prop != null)
                {
                    return prop.GetValue(Component) as Workbook;
                }

                return null;
            }
            set
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["Workbook"];
                if (prop != null)
                {
                    prop.SetValue(Component, value);
                }
            }
        }
    }
}
#pragma warning restore 169
#pragma warning restore 649
