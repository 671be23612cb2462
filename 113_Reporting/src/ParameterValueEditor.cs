/*
 * Edits a report parameter's value in the property grid by choosing a UI from the parameter's Type
 * and passing the work to one of four inner editors: multiline text for String, a True/False
 * selector for Boolean, a date-time editor for DateTime and a text editor for Expression. The
 * inner editors are built once in the constructor and reused on every call. GetEditStyle and
 * EditValue test the types in the same order, so the style the grid shows matches the editor that
 * opens. Any other type, or an Instance that is not a ReportParameter, gets no editor style and
 * the value is returned unchanged. Expression parameters also get an Fx image painted in the value
 * cell.
 */
using IxvoTran.Reporting;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

internal class ParameterValueEditor : UITypeEditor
{
	private BooleanSelectorEditor state;
	private TextValueEditor expression;
	private DateTimeEditor dateTime;
	private MultilineStringEditor multiline;

	public ParameterValueEditor()
		: base()
	{
		this.state = new BooleanSelectorEditor();
		this.expression = new TextValueEditor();
		this.dateTime = new DateTimeEditor();
		this.multiline = new MultilineStringEditor();
	}

	/// <summary>
	/// Painting is reported only for Expression parameters, so the grid calls PaintValue just for
	/// those.
	/// </summary>
	public override bool GetPaintValueSupported(ITypeDescriptorContext context)
	{
		if (context == null)
			return false;

		ReportParameter p = context.Instance as ReportParameter;
		if (p == null)
			return false;

		return p.Type == ReportParameterType.Expression;
	}

	public override void PaintValue(PaintValueEventArgs e)
	{
		Image fx = IxvoTran.Reporting.Design.Resources.Fx;
		// Centers the image with integer division; a cell 20 wide at X 0 and a 16-wide image give
		// X = 0 + 10 - 8 = 2.
		e.Graphics.DrawImage(fx,
			e.Bounds.X + e.Bounds.Width / 2 - fx.Width / 2,
			e.Bounds.Y + e.Bounds.Height / 2 - fx.Height / 2
		);
	}

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		if (context == null)
			return UITypeEditorEditStyle.None;

		ReportParameter p = context.Instance as ReportParameter;
		if (p == null)
			return UITypeEditorEditStyle.None;

		if (p.Type == ReportParameterType.String)
			return this.multiline.GetEditStyle(context);
		if (p.Type == ReportParameterType.Boolean)
			return this.state.GetEditStyle(context);
		if (p.Type == ReportParameterType.DateTime)
			return this.dateTime.GetEditStyle(context);
		if (p.Type == ReportParameterType.Expression)
			return this.expression.GetEditStyle(context);

		return UITypeEditorEditStyle.None;
	}

	/// <summary>
	/// Each branch hands back whatever the inner editor returns, and returning the incoming value
	/// unchanged leaves the property as it was.
	/// </summary>
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		ReportParameter p = context.Instance as ReportParameter;
		if (p == null)
			return value;

		if (p.Type == ReportParameterType.String)
			return this.multiline.EditValue(context, provider, value);
		if (p.Type == ReportParameterType.Boolean)
			return this.state.EditValue(context, provider, value);
		if (p.Type == ReportParameterType.DateTime)
			return this.dateTime.EditValue(context, provider, value);
		if (p.Type == ReportParameterType.Expression)
			return this.expression.EditValue(context, provider, value);

		return value;
	}
}

internal class BooleanSelectorEditor : ObjectSelectorEditor
{
	public BooleanSelectorEditor()
		: base()
	{
	}

	/// <summary>
	/// The two nodes are added after the base fill, so the list shows True then False, and each
	/// node carries the real bool value rather than text.
	/// </summary>
	protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
	{
		base.FillTreeWithData(selector, context, provider);

		selector.AddNode("True", true, null);
		selector.AddNode("False", false, null);
	}
}
