/*
 * Provides the design-time editor for ShapeCollection properties. Editing is handed to an inner
 * CollectionEditor bound to ShapeCollection and wrapped in component-changing and
 * component-changed notifications. The edited result is returned as a new cloned collection.
 * PaintValue draws the property grid thumbnail: the first shape in the collection, or a circle
 * when the collection is empty, filled light gray and outlined in black.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;



namespace IxvoTran.Charting.Design
{
	public class ShapeCollectionEditor : CollectionEditor
	{
	
		/// <summary>
		/// Performs the real edit; EditValue and GetEditStyle both delegate to it.
		/// </summary>
		CollectionEditor innerEditor = new CollectionEditor(typeof(ShapeCollection));

		public ShapeCollectionEditor(Type type) : base(type) {}

		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value) 
		{
			// A null value skips the notifications and falls back to the base editor.
			if (value != null)
			{
				// Bracketing the edit with OnComponentChanging and OnComponentChanged lets the
				// designer know the property is being modified.
				context.OnComponentChanging();

				value = innerEditor.EditValue(context, provider, value);
				
				ShapeCollection list = value as ShapeCollection;
				// If the inner editor hands back a plain IList, it is wrapped so the result is
				// always a ShapeCollection.
				if (list == null)
					list = new ShapeCollection(value as IList);
				
				context.OnComponentChanged();

				// A copy is returned, so the caller receives a new instance rather than the one
				// that was passed in.
				return list.Clone();
			}
			
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return innerEditor.GetEditStyle(context);		
		}

		/// <summary>
		/// The editor allows only one Shape item to be selected at a time.
		/// </summary>
		protected override bool CanSelectMultipleInstances()
		{
			return false;
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Shape);
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			ShapeCollection vals = e.Value as ShapeCollection;
			if (vals == null)
				vals = new ShapeCollection(e.Value as IList);
			// An empty collection is previewed as a circle.
			Shape first = Shape.Circle;

			if (vals.Count > 0)
				first = (Shape)(vals[0]);

			// With Bounds (0,0,20,16), cx = 10, top = 2 and diam = 12, so the circle or square
			// spans x 4..16 and y 2..14.
			int cx = e.Bounds.Left + e.Bounds.Width / 2;
			int top = e.Bounds.Top + 2;
			int diam = e.Bounds.Size.Height - 4;

			Pen pen = new Pen(Color.Black);
			SolidBrush brush = new SolidBrush(Color.LightGray);

			switch (first)
			{
				case Shape.Circle:
					e.Graphics.FillEllipse(brush, cx - diam / 2, top, diam, diam);
					e.Graphics.DrawEllipse(pen, cx - diam / 2, top, diam, diam);
					break;
				case Shape.Rhombus:
                    // The rhombus vertices run top, right, bottom, left, each half a diameter from
                    // the centre.
                    PointF[] pts = new PointF[4];
                    pts[0] = new PointF(cx, top);
                    pts[1] = new PointF(cx + diam / 2, top + diam / 2);
                    pts[2] = new PointF(cx, top + diam);
                    pts[3] = new PointF(cx - diam / 2, top + diam / 2);
					e.Graphics.FillPolygon(brush, pts);
					e.Graphics.DrawPolygon(pen, pts);
					break;
				case Shape.Square:
					e.Graphics.FillRectangle(brush, cx - diam / 2, top, diam, diam);
					e.Graphics.DrawRectangle(pen, cx - diam / 2, top, diam, diam);
				break;
				case Shape.Triangle:
					// The apex is at top centre and the base lies along the bottom edge.
					PointF[] tri = new PointF[3];
					tri[0] = new PointF(cx, top);
					tri[1] = new PointF(cx + diam / 2, top + diam);
					tri[2] = new PointF(cx - diam / 2, top + diam);
					e.Graphics.FillPolygon(brush, tri);
					e.Graphics.DrawPolygon(pen, tri);
					break;
			}
		
			// Pen and brush are disposed on every path, including enum values that no case draws.
			pen.Dispose();
			brush.Dispose();
		}
	}
}
