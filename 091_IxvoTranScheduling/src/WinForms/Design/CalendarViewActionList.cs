/*
 * Supplies the calendar's smart-tag panel at design time, offering View and Theme property items
 * and DockInParent and About method items grouped under three headers. The setters and
 * DockInParent write through TypeDescriptor property descriptors instead of assigning directly, so
 * the designer host is notified of the change. The getters read the calendar directly. The panel
 * binds its property items by name to this class's View and Theme properties.
 */
namespace IxvoTran.Scheduling.WinForms.Design
{
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;

    internal class CalendarViewActionList : DesignerActionList
    {
        private IUIService ui;
        private Calendar calendar;


        public CalendarViewActionList(IComponent component)
            :base(component)
        {
            calendar = component as Calendar;
            // Stays null when the host offers no IUIService, and in that case About does nothing.
            ui = GetService(typeof(IUIService)) as IUIService;
        }


        /// <summary>
        /// Called by the designer host to query for action items.
        /// Add action items and their headers to the ActionItemCollection and return the collection.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            items.Add(new DesignerActionHeaderItem("Appearance"));
            items.Add(new DesignerActionPropertyItem("View", "View",
                "Appearance", "Select the calendar view."));
            items.Add(new DesignerActionPropertyItem("Theme", "Theme",
                "Appearance", "Select the calendar theme."));
            items.Add(new DesignerActionHeaderItem("Layout"));
            // A method item names a public method of this object, which the panel invokes by that
            // name when clicked.
            items.Add(new DesignerActionMethodItem(this, "DockInParent", "Dock In Parent",
                "Layout", "Dock the calendar in its container."));
            items.Add(new DesignerActionHeaderItem("Information"));
            items.Add(new DesignerActionMethodItem(this, "About", "About...",
                "Information", "Display about information."));
            return items;
        }


        public void About()
        {
            if (ui != null)
            {
                AboutForm form = new AboutForm();
				// Shown modally over the designer's owner window, and the form is disposed as soon
				// as the dialog closes.
				form.ShowDialog(ui.GetDialogOwnerWindow());
				form.Dispose();
            }
        }


        public void DockInParent()
        {
            PropertyDescriptor property =
                TypeDescriptor.GetProperties(calendar)["Dock"];
            property.SetValue(calendar, DockStyle.Fill);
        }


        public CalendarView View
        {
            set 
            {
                PropertyDescriptor property =
                    TypeDescriptor.GetProperties(calendar)["CurrentView"];
                property.SetValue(calendar, value);
            }
            get { return calendar.CurrentView; }
        }


        public ThemeType Theme
        {
            set 
            {
                PropertyDescriptor property =
                    TypeDescriptor.GetProperties(calendar)["Theme"];
                property.SetValue(calendar, value);
            }
            get { return calendar.Theme; }
        }
    }
}
