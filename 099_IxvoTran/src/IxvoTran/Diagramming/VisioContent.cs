using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Vsx;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// What a VisioNode shows: its own copy of a master of a VisioStencil, whose shapes'
	/// geometries are drawn scaled into the node. Written from its callers: PersistContext (Create,
	/// Stencil, Master, and hqe and hqf, which write and read the master's local state), the
	/// WinForms sample and VisioNode; the geometry is turned into GDI+ paths by
	/// GraphicsPathBuilder.
	/// </summary>
	public class VisioContent
	{
		private VisioStencil stencil;
		private Master<Color, Image> master;

		private VisioContent(VisioStencil stencil, Master<Color, Image> master)
		{
			this.stencil = stencil;
			this.master = master;
		}

		/// <summary>
		/// Creates the content of a node from the master of the stencil with the specified
		/// universal name; the content gets its own copy of the master.
		/// </summary>
		public static VisioContent Create(VisioStencil stencil, string masterName)
		{
			if (stencil == null)
				throw new ArgumentNullException("stencil");
			Master<Color, Image> master = stencil.GetMaster(masterName);
			if (master == null)
				throw new ArgumentException("masterName");
			return new VisioContent(stencil, master.Clone());
		}

		/// <summary>
		/// Gets the stencil the master comes from.
		/// </summary>
		public VisioStencil Stencil
		{
			get { return stencil; }
		}

		/// <summary>
		/// Gets the content's copy of the master.
		/// </summary>
		public Master<Color, Image> Master
		{
			get { return master; }
		}

		/// <summary>
		/// Returns the master's local state as bytes.
		/// </summary>
		internal byte[] hqe()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			master.SaveLocalState(writer);
			writer.Flush();
			return stream.ToArray();
		}

		/// <summary>
		/// Sets the master's local state from bytes hqe returned.
		/// </summary>
		internal void hqf(byte[] bytes)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
				master.LoadLocalState(reader);
		}

		/// <summary>
		/// Returns the rectangle the master's shapes cover, in inches, with y growing upwards.
		/// </summary>
		private RectangleF GetMasterExtent()
		{
			RectangleF extent = RectangleF.Empty;
			foreach (Shape<Color, Image> shape in master.Shapes)
			{
				RectangleF r = new RectangleF((float)(shape.PinX - shape.LocPinX),
					(float)(shape.PinY - shape.LocPinY), (float)shape.Width, (float)shape.Height);
				extent = extent.IsEmpty ? r : RectangleF.Union(extent, r);
			}
			return extent;
		}

		/// <summary>
		/// Draws the master's shapes scaled into a rectangle, each geometry filled with its
		/// shape's fill color and outlined with the pen.
		/// </summary>
		public void Draw(IGraphics graphics, RectangleF rect, Diagram diagram, IxvoTran.Drawing.Pen pen,
			IxvoTran.Drawing.Brush defaultBrush)
		{
			if (diagram == null || rect.Width <= 0 || rect.Height <= 0)
				return;
			RectangleF extent = GetMasterExtent();
			if (extent.Width <= 0 || extent.Height <= 0)
				return;

			float inch = (float)MeasureUnit.Inch.Convert(1, diagram.MeasureUnit, null);
			float sx = rect.Width / (extent.Width * inch);
			float sy = rect.Height / (extent.Height * inch);

			using (System.Drawing.Pen gdiPen = pen.CreateGdiPen(graphics))
				foreach (Shape<Color, Image> shape in master.Shapes)
					DrawShape(graphics, diagram, shape, rect, extent, inch, sx, sy, gdiPen, defaultBrush);
		}

		private static void DrawShape(IGraphics graphics, Diagram diagram, Shape<Color, Image> shape, RectangleF rect,
			RectangleF extent, float inch, float sx, float sy, System.Drawing.Pen pen,
			IxvoTran.Drawing.Brush defaultBrush)
		{
			float left = (float)(shape.PinX - shape.LocPinX - extent.X) * inch;
			float bottom = (float)(shape.PinY - shape.LocPinY - extent.Y) * inch;
			float extentHeight = extent.Height * inch;

			using (Matrix m = new Matrix())
			{
				// Shape coordinates grow upwards from the shape's bottom left corner: move them to
				// the master's extent, flip them and scale them into the rectangle.
				m.Translate(rect.X, rect.Y);
				m.Scale(sx, sy);
				m.Translate(0, extentHeight);
				m.Scale(1, -1);
				m.Translate(left, bottom);

				object color = shape.ForegroundColor;
				foreach (IxvoTran.Vsx.Geometry geometry in shape.Geometries)
				{
					if (geometry.NoShow)
						continue;
					GraphicsPathBuilder builder = new GraphicsPathBuilder(diagram);
					builder.Visit(geometry);
					builder.CloseFigureIfAtStart();
					using (GraphicsPath path = builder.Path)
					{
						path.Transform(m);
						if (!geometry.NoFill)
						{
							System.Drawing.Brush fill = color is Color && ((Color)color) != Color.Empty ?
								new System.Drawing.SolidBrush((Color)color) :
								defaultBrush != null ? defaultBrush.CreateGdiBrush(rect) : null;
							if (fill != null)
								using (fill)
									graphics.FillPath(fill, path);
						}
						if (!geometry.NoLine)
							graphics.DrawPath(pen, path);
					}
				}
			}
			foreach (Shape<Color, Image> child in shape.Shapes)
				DrawShape(graphics, diagram, child, rect, extent, inch, sx, sy, pen, defaultBrush);
		}

		/// <summary>
		/// Draws the master for a node of the diagram.
		/// </summary>
		internal void Draw(IGraphics graphics, RectangleF rect, VisioNode node)
		{
			Draw(graphics, rect, node.Parent, node.EffectivePen, node.EffectiveBrush);
		}
	}
}
