/*
 * Design-time adorner for a wrapper report item. It drops the verb whose command is
 * DesignerCommands.CommandZero and outlines the item in translucent black. It also adds a
 * DataSource property that resolves the parent's data source and data member into a list.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using IxvoTran.Reporting;

class WrapperDesigner : ReportItemAdorner
{
	#region Private Members

	static Pen markerPen;

	#endregion

	static WrapperDesigner()
	{
		// Alpha 125 makes the hairline outline roughly half transparent.
		markerPen = new Pen(Color.FromArgb(125, Color.Black), 0);
	}
	
	public WrapperDesigner()
	{
	}

	#region Designer Overrides

	public override void Initialize(IComponent component)
	{
		base.Initialize (component);

		foreach (DesignerVerb verb in this.Verbs)
		{
			if (verb.CommandID == DesignerCommands.CommandZero)
			{
				// Only the first match is removed; breaking right away stops enumerating the
				// collection after it has changed.
				this.Verbs.Remove(verb);
				break;
			}
		}
	}

	/// <summary>
	/// Renders the designer.
	/// </summary>
	/// <param name="g">Graphics object.</param>
	/// <param name="dc">Draw context.</param>
	public override void DrawItem(Graphics g, DrawContext dc)
	{
		base.DrawItem (g, dc);

		System.Drawing.RectangleF rectangleF = DrawingHelpers.SnapRectangleToPixels(BoundingBox, g);
		g.DrawRectangle(markerPen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		DrawOrderNumber(g);
	}

	#endregion

	#region Protected Members

	protected override void PreFilterProperties(System.Collections.IDictionary properties)
	{
		base.PreFilterProperties (properties);
		// Describes the DataSource property declared below on this designer type, replacing any
		// entry of that name.
		properties["DataSource"] = TypeDescriptor.CreateProperty(
			this.GetType(), "DataSource", typeof(object));
	}

	#endregion

	#region Design Time Methods

	[Browsable(false)]
	[DesignOnly(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public object DataSource
	{
		get
		{
			IComponent parent = this.Parent;
			if (parent == null)
				return null;

			PropertyDescriptor propDesc = GetPropertyDescriptor(parent, "DataSource");
			if (propDesc == null)
				return null;

			// Returns null when there is no parent, no DataSource property, or a null value; a
			// parent without a DataMember property yields the source itself, otherwise
			// ListBindingHelper resolves the named member to a list.
			object dataSource = propDesc.GetValue(parent);
			if (dataSource == null)
				return null;

			propDesc = GetPropertyDescriptor(parent, "DataMember");
			if (propDesc == null)
				return dataSource;

			string dataMember = propDesc.GetValue(parent) as String;
			return ListBindingHelper.GetList(dataSource, dataMember);
		}
	}

	#endregion
}
