using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Converters;

namespace IxvoTran.Scheduling.WebForms.Design
{
	/// <summary>
	/// The property-grid editor of the calendar's modifier key properties: drops down a
	/// <see cref="ModifierKeySelector"/> with a choice of None, Alt, Ctrl and Shift.
	/// </summary>
	public class KeyModifierEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null :
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
				return value;
			using (ModifierKeySelector selector = new ModifierKeySelector())
			{
				selector.Value = value;
				service.DropDownControl(selector);
				return selector.Value;
			}
		}
	}
}
