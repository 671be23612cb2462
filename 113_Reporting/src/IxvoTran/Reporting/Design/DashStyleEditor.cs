using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace IxvoTran.Reporting.Design
{
internal class DashStyleEditor : UITypeEditor
{
	public DashStyleEditor()
	{
	}

	//
	//	Invoked to obtain the edited value.
	//
	public override object EditValue(
		ITypeDescriptorContext context,
		IServiceProvider provider,
		object value)
	{
		// Kept in a field so OnListMouseUp can close the drop-down. Without the service the value
		// is returned unchanged.
		editor = provider.GetService(
			typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

		if (editor == null)
			return value;

		DashStyleListBox list = new DashStyleListBox();
		list.SelectedItem = value;
		// A left-button release closes the drop-down, so a single click picks a style.
		// DropDownControl blocks until then, and the list's selection becomes the result.
		list.MouseUp += OnListMouseUp;

		editor.DropDownControl(list);
		return list.SelectedItem;
	}

	//
	//	Invoked when the user clicks the item in the dash style list.
	//
	private void OnListMouseUp(
		object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left &&
			editor != null)
		{
			editor.CloseDropDown();
		}
	}

	//
	//	Returns the editor style used by EditValue. 
	//
	public override UITypeEditorEditStyle GetEditStyle(
		ITypeDescriptorContext context)
	{
		// A drop-down is offered only when there is an instance to edit; otherwise the base style
		// applies.
		if (context != null && context.Instance != null)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		return base.GetEditStyle(context);
	}

	//
	//	Indicates whether the UITypeEditor provides a painted representation 
	//	of a property. 
	//
	public override bool GetPaintValueSupported(
		ITypeDescriptorContext context)
	{
		return true;
	}

	//
	//	Draws a representation of the property's value.
	//
	public override void PaintValue(
		PaintValueEventArgs e)
	{
		Pen penSegment = new Pen(
			Color.Black, 0f);
		// A width of 0 draws a one-pixel line. The cast throws if the value is not a DashStyle.
		penSegment.DashStyle = (DashStyle)e.Value;

		///
		/// Try to get the pen usings the "Color" property.
		///
		
		PropertyDescriptor propColor = 
			TypeDescriptor.GetProperties(e.Context.Instance)["Color"];

		// The swatch uses the owner's Color property when it has one of type Color; otherwise it
		// stays black.
		if (propColor != null &&
			propColor.PropertyType == typeof(Color))
		{
			penSegment.Color = (Color)propColor.GetValue(
				e.Context.Instance);
		}

		///
		/// Draw the pen segment.
		///

		Rectangle rect = e.Bounds;
		// For bounds (0,0,20,13) this gives (1,1,18,11), so the line runs from x 1 to 18 at y 1 +
		// 11/2 = 6.
		rect.Inflate(-1, -1);

			e.Graphics.DrawLine(
				penSegment,
				rect.Left, rect.Top + (rect.Height / 2),
				rect.Right - 1, rect.Top + (rect.Height / 2));

		penSegment.Dispose();

		base.PaintValue(e);
	}

	private IWindowsFormsEditorService editor;
}

} // namespace IxvoTran.Reporting.Design
