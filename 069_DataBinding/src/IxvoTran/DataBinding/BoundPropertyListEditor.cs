/*
 * Opens a modal list form so a BoundPropertyList can be edited from a property grid. The edited
 * property's name, cut just before "DataPropertyMap", chooses the BoundPropertyType the form is
 * built with. The form gets the current list and is shown through the Windows Forms editor
 * service, and whatever list it holds afterwards is returned as the new value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace IxvoTran.DataBinding
{
	internal class BoundPropertyListEditor : UITypeEditor
	{
        public BoundPropertyListEditor()
        {
        }

		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
            IWindowsFormsEditorService edSvc =
                provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            // Without the editor service no dialog can be shown, so the value is returned
            // unchanged.
            if (edSvc == null)
                return value;

            BoundPropertyType type = BoundPropertyType.Invalid;

            // For example, "ContactsDataPropertyMap" gives "Contacts" and so Contact, while an
            // unmatched prefix leaves Invalid. The name must contain "DataPropertyMap", since
            // IndexOf's -1 would make Substring throw.
            switch (context.PropertyDescriptor.Name.Substring(0,
                context.PropertyDescriptor.Name.IndexOf("DataPropertyMap")))
            {
                case "Contacts":
                    type = BoundPropertyType.Contact;
                    break;
                case "CustomBrushes":
                    type = BoundPropertyType.CustomBrushes;
                    break;
                case "Items":
                    type = BoundPropertyType.Item;
                    break;
                case "Locations":
                    type = BoundPropertyType.Location;
                    break;
                case "Reminders":
                    type = BoundPropertyType.Reminder;
                    break;
                case "Resources":
                    type = BoundPropertyType.Resource;
                    break;
                case "Styles":
                    type = BoundPropertyType.Style;
                    break;
                case "Tasks":
                    type = BoundPropertyType.Task;
                    break;
                case "Recurrences":
                    type = BoundPropertyType.Recurrence;
                    break;
                case "RecurrenceExceptions":
                    type = BoundPropertyType.RecurrenceException;
                    break;
            }

            BoundPropertyListForm form = new BoundPropertyListForm(type);
            form.Collection = value as BoundPropertyList;
            edSvc.ShowDialog(form);
            // The collection is read back after the dialog closes, whatever its result, and before
            // the form is disposed.
            value = form.Collection;
            form.Dispose();
			return value;
		}

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal editing is offered only when there is an instance being edited.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;

            return base.GetEditStyle(context);
        }

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}

    /// <summary>
    /// Invalid (-1) marks a property name whose prefix matched none of the known kinds.
    /// </summary>
    internal enum BoundPropertyType
    {
        Invalid = -1,
        Item = 0,
        Contact,
        Location,
        Task,
        Resource,
        Style,
        Reminder,
        CustomBrushes,
        Recurrence,
        RecurrenceException
    }
}
