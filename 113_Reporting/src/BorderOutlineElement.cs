using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;

using IxvoTran.Reporting;

/// <summary>
/// Designer that outlines elements which have no visible border.
/// </summary>
internal class BorderOutlineElement : ReportItemAdorner
{
	private static Pen outlinePen;

	static BorderOutlineElement()
	{
		// One shared zero-width pen draws one-pixel lines at any zoom; it is static and never
		// disposed.
		outlinePen = new Pen(Color.Green, 0);
	}

	/// <summary>
	/// Initializes a new BorderOutlineElement instance.
	/// </summary>
	public BorderOutlineElement()
	{
	}

	///
	protected override void PreFilterProperties(IDictionary properties)
	{
		base.PreFilterProperties(properties);

		// expose the DataSource property through the designer
		properties["DataSource"] = TypeDescriptor.CreateProperty(
			GetType(), "DataSource", typeof(object), new Attribute[0]);
	}

	///
	public override void DrawItem(Graphics graph, DrawContext context)
	{
		base.DrawItem(graph, context);

		float angle = RotationAngle;
		RectangleF bounds = DrawingHelpers.SnapRectangleToPixels(BoundingBox, graph);

		System.Drawing.Drawing2D.GraphicsState saved = graph.Save();
		// Rotation is applied after snapping, so the outline follows the element's angle.
		RotateGraphics(graph, angle, bounds);

		PropertyDescriptor descriptor = GetPropertyDescriptor(Component, "Border");
		Border border = null;
		if (descriptor != null)
			border = descriptor.GetValue(Component) as Border;

		// outline elements without a visible border
		if (border == null || border.IsEmpty)
			graph.DrawRectangle(outlinePen, bounds.X, bounds.Y, bounds.Width, bounds.Height);

		graph.Restore(saved);
		// The order number is drawn after Restore, without the rotation.
		DrawOrderNumber(graph);
	}

	/// <summary>
	/// Gets the data list that the parent element is bound to.
	/// </summary>
	[Browsable(false)]
	[DesignOnly(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public object DataSource
	{
		get
		{
			IComponent parent = Parent;
			if (parent == null)
				return null;

			PropertyDescriptor sourceDescriptor = GetPropertyDescriptor(parent, "DataSource");
			if (sourceDescriptor == null)
				return null;

			object source = sourceDescriptor.GetValue(parent);
			if (source == null)
				return null;

			PropertyDescriptor memberDescriptor = GetPropertyDescriptor(parent, "DataMember");
			// Without a DataMember property the whole source is returned; a null member gives the
			// source's list itself.
			if (memberDescriptor == null)
				return source;

			string member = memberDescriptor.GetValue(parent) as string;
			return System.Windows.Forms.ListBindingHelper.GetList(source, member);
		}
	}
}
