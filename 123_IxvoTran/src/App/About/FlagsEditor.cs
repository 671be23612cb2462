/*
 * A design-time property editor that opens a FlagsEditorControl as a drop-down under the property
 * and returns the flag combination checked in it. When the host supplies no
 * IWindowsFormsEditorService, the incoming value is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace App.About
{
    internal class FlagsEditor : UITypeEditor
    {
        public FlagsEditor()
        {
        }

        public override object EditValue(
            ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider.
                GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (service == null)
                return value;

            FlagsEditorControl control = new FlagsEditorControl();
            control.EnumValue = value;

            // DropDownControl blocks until the drop-down closes, so the value read below reflects
            // the user's final checks.
            service.DropDownControl(control);
            control.Dispose();

            GC.Collect();

            return control.EnumValue;
        }

        public override UITypeEditorEditStyle GetEditStyle(
            ITypeDescriptorContext context)
        {
            // The drop-down style is offered only when an actual object instance is being edited;
            // otherwise the base class decides.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;

            return base.GetEditStyle(context);
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
