/*
 * Designs a rectangular canvas item. It drops the border verb that the base designer adds, draws a
 * faint hairline outline and the ordering number over the base drawing, and adds a design-time
 * DataSource. PreFilterProperties points the DataSource property at this designer's getter, which
 * reads the parent container's DataSource and DataMember again on every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
	class CanvasDesigner : RectDesigner
	{
		private static Pen pen;

		static CanvasDesigner()
		{
			// Alpha 125 makes the outline about half transparent, and a pen width of 0 draws a
			// one-pixel line at any zoom.
			pen = new Pen(Color.FromArgb(125, Color.Black), 0);
		}

		public CanvasDesigner() : base()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);

			foreach (DesignerVerb verb in Verbs)
				if (verb.CommandID == MenuCommands.DesignBorder)
				{
					Verbs.Remove(verb);
					// Leaving the loop right after Remove keeps the enumerator from moving on over
					// a collection that has just changed.
					break;
				}
		}

		public override void DrawDesign(Graphics graphics, DrawContext context)
		{
			base.DrawDesign (graphics, context);

			RectangleF bounds = IxvoTran.Reporting.Utilities.AlignToDevice(this.BoundingBox, graphics);
			graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);

			DrawOrderingNumber(graphics);
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);

			properties["DataSource"] = TypeDescriptor.CreateProperty(GetType(), 
				"DataSource", typeof(object), new Attribute[] {});
		}

		[DesignOnly(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get
			{
				IComponent container = Parent;
				if (container == null)
					return null;

				PropertyDescriptor dataSourceProperty =
					GetProperty(container, "DataSource");
				if (dataSourceProperty == null)
					return null;

				object dataSource = dataSourceProperty.GetValue(container);
				if (dataSource == null)
					return null;

				PropertyDescriptor dataMemberProperty =
					GetProperty(container, "DataMember");
				// A container without a DataMember property gets its raw source back; otherwise
				// ListBindingHelper resolves the member against the source.
				if (dataMemberProperty == null)
					return dataSource;

				string dataMember = dataMemberProperty.GetValue(container) as string;
				return System.Windows.Forms.ListBindingHelper.GetList(
					dataSource, dataMember);
			}
		}
	}
}
