/*
 * Lets a property grid edit a BoundPropertyList in a modal MappingForm: GetEditStyle requests the
 * modal style, and EditValue picks a ColumnKind from the edited property's name, gives the list to
 * the form, and returns the form's list after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using IxvoTran.DataBinding;

internal class BoundPropertyEditor : UITypeEditor
{
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		System.Windows.Forms.Design.IWindowsFormsEditorService svc = 
			provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) 
			as System.Windows.Forms.Design.IWindowsFormsEditorService;
		// Without the editor service no dialog can be shown, so the value comes back unchanged.
		if (svc == null)
			return value;

        ColumnKind ftb = ColumnKind.None;
        // Keeps the part of the name before "Mapping", so FooMapping yields Foo; the name must
        // contain "Mapping", since IndexOf returns -1 otherwise and Substring throws.
        string targetMember = context.PropertyDescriptor.Name.Substring(
            0, context.PropertyDescriptor.Name.IndexOf("Mapping"));
        // A name that matches none of these leaves ColumnKind.None.
        if (targetMember == Strings.eb(26675)) ftb = ColumnKind.ListMembers;
        else if (targetMember == Strings.eb(27090)) ftb = ColumnKind.IdMembers;
        else if (targetMember == Strings.eb(26671)) ftb = ColumnKind.LabelMember;
        else if (targetMember == Strings.eb(26665)) ftb = ColumnKind.DescriptionMember;
        else if (targetMember == Strings.eb(26643)) ftb = ColumnKind.SubLabelMember;
        else if (targetMember == Strings.eb(26637)) ftb = ColumnKind.AnchorMember;
        else if (targetMember == Strings.eb(26649)) ftb = ColumnKind.LocationMembers;
        else if (targetMember == Strings.eb(27087)) ftb = ColumnKind.FileLinkMember;
        else if (targetMember == Strings.eb(26628)) ftb = ColumnKind.LinkFilterMember;
        else if (targetMember == Strings.eb(26736)) ftb = ColumnKind.TableMembers;

		MappingForm frm = new MappingForm(ftb);
		frm.Collection = value as BoundPropertyList;
		svc.ShowDialog(frm);
		// The form's list is taken back whatever the dialog result was.
		value = frm.Collection;
        frm.Dispose();

		return value;
	}

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		// Modal only when the grid supplies a context with an instance.
		if (context != null && context.Instance != null)
		{
			return UITypeEditorEditStyle.Modal;
		}
		return base.GetEditStyle(context);
	}

	public override bool GetPaintValueSupported(ITypeDescriptorContext context)
	{
		return false;
	}
}
