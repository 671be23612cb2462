/*
 * Design-time adorner for a control wrapper report item. It clears the wrapper's Image when the
 * wrapped control changes or when the wrapper's colors or font change. It outlines items that
 * would otherwise draw nothing in red.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using IxvoTran.Reporting;

class ControlWrapperDesigner : ReportItemAdorner
{
	#region Private Members

	private static Pen markerPen;

	#endregion

	static ControlWrapperDesigner()
	{
		// A pen of width 0 draws one-pixel lines at any scale.
		markerPen = new Pen(Color.Red, 0);
	}
	
	public ControlWrapperDesigner()
	{
	}

	#region Designer Methods
	internal override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
	{
		base.OnComponentChanged (sender, e);

		PropertyDescriptor contProp = GetPropertyDescriptor(this.Component, "Control");
		if (contProp == null)
			return;

		// True when the changed component is the wrapped control itself, with any member, or when
		// it is this wrapper and the member is BackColor, Font or ForeColor.
		if (contProp.GetValue(this.Component) as Control == e.Component ||
			this.Component == e.Component && e.Member != null && (e.Member.Name == "BackColor" || 
			e.Member.Name == "Font" || e.Member.Name == "ForeColor"))
		{
			(this.Component as IxvoTran.Reporting.ControlWrapper).Image = null;
			return;
		}
	}

	public override void DrawItem(Graphics g, DrawContext dc)
	{
		base.DrawItem (g, dc);

		PropertyDescriptor borderProp = GetPropertyDescriptor(this.Component, "Border");
		IxvoTran.Reporting.Border border = null;
		if (borderProp != null)
			border = borderProp.GetValue(this.Component) as IxvoTran.Reporting.Border;

		PropertyDescriptor contProp = GetPropertyDescriptor(this.Component, "Control");
		System.Windows.Forms.Control cont = null;
		if (contProp != null)
			cont = contProp.GetValue(this.Component) as System.Windows.Forms.Control;

		// The red outline appears only when there is neither a non-empty border nor a control, so
		// the item stays visible while designing; snapping to pixels keeps the hairline sharp.
		if ((border == null || border.IsEmpty) && cont == null)
		{
			RectangleF rect = DrawingHelpers.SnapRectangleToPixels(this.BoundingBox, g);
			g.DrawRectangle(markerPen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		DrawOrderNumber(g);
	}

	#endregion
}
