using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// A control that hosts a <see cref="DiagramView"/> and draws rulers along its top and left
	/// edges, which follow the view's scroll position and zoom factor.
	/// </summary>
	/// <remarks>Written from its callers: RulerDesigner (143) parents one DiagramView in it
	/// through the DiagramView property, and RulerUnit (143) names the units it counts in.</remarks>
	[Designer(typeof(IxvoTran.Diagramming.WinForms.Design.RulerDesigner))]
	public class Ruler : Control
	{
		public Ruler()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			Padding = new Padding(RulerSize, RulerSize, 0, 0);
		}

		/// <summary>
		/// Gets or sets the view the rulers measure; it is placed within the control.
		/// </summary>
		[Category("Data")]
		[Description("The view the rulers measure.")]
		public DiagramView DiagramView
		{
			get { return view; }
			set
			{
				if (view == value)
					return;
				if (view != null)
				{
					((IZoomTarget)view).ViewChanged -= OnViewChanged;
					Controls.Remove(view);
				}
				view = value;
				if (view != null)
				{
					view.Dock = DockStyle.Fill;
					Controls.Add(view);
					((IZoomTarget)view).ViewChanged += OnViewChanged;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the unit the rulers count in.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(RulerUnit.Millimeter)]
		public RulerUnit Unit
		{
			get { return unit; }
			set { unit = value; Invalidate(); }
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			DiagramView added = e.Control as DiagramView;
			if (added != null && view != added)
				DiagramView = added;
		}

		private void OnViewChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(SystemColors.Control);
			if (view == null || view.Diagram == null)
				return;

			// Document coordinates of the view's top-left pixel and of one pixel farther, from
			// which the length of one ruler unit in pixels follows.
			PointF origin = view.ClientToDoc(new Point(0, 0));
			PointF next = view.ClientToDoc(new Point(100, 100));
			float docPerPixel = (next.X - origin.X) / 100;
			if (docPerPixel <= 0)
				return;
			float unitInDoc = InternalUtils.ConvertUnits(1, GetMeasureUnit(), view.Diagram.MeasureUnit);
			float pixelsPerUnit = unitInDoc / docPerPixel;
			if (unitInDoc <= 0 || pixelsPerUnit <= 0)
				return;

			// Ticks are at least 5 pixels apart: every unit, or every 10th, 100th... unit.
			float step = 1;
			while (pixelsPerUnit * step < 5)
				step *= 10;

			using (Pen pen = new Pen(ForeColor))
			using (Brush brush = new SolidBrush(ForeColor))
			using (Font font = new Font(Font.FontFamily, 7))
			{
				g.DrawLine(pen, RulerSize, RulerSize - 1, Width, RulerSize - 1);
				g.DrawLine(pen, RulerSize - 1, RulerSize, RulerSize - 1, Height);
				DrawTicks(g, pen, brush, font, origin.X / unitInDoc, pixelsPerUnit, step, Width - RulerSize, true);
				DrawTicks(g, pen, brush, font, origin.Y / unitInDoc, pixelsPerUnit, step, Height - RulerSize, false);
			}
		}

		private void DrawTicks(Graphics g, Pen pen, Brush brush, Font font, float start,
			float pixelsPerUnit, float step, int length, bool horizontal)
		{
			double first = Math.Floor(start / step) * step;
			for (double value = first; (value - start) * pixelsPerUnit <= length; value += step)
			{
				float pos = RulerSize + (float)((value - start) * pixelsPerUnit);
				if (pos < RulerSize)
					continue;
				long index = (long)Math.Round(value / step);
				int tick = index % 10 == 0 ? RulerSize / 2 : index % 5 == 0 ? RulerSize / 3 : RulerSize / 5;
				if (horizontal)
				{
					g.DrawLine(pen, pos, RulerSize - 1, pos, RulerSize - 1 - tick);
					if (index % 10 == 0)
						g.DrawString(value.ToString("0"), font, brush, pos + 1, 0);
				}
				else
				{
					g.DrawLine(pen, RulerSize - 1, pos, RulerSize - 1 - tick, pos);
					if (index % 10 == 0)
						g.DrawString(value.ToString("0"), font, brush, 0, pos + 1);
				}
			}
		}

		private MeasureUnit GetMeasureUnit()
		{
			switch (unit)
			{
				case RulerUnit.Point:
					return MeasureUnit.Point;
				case RulerUnit.Pixel:
					return MeasureUnit.Pixel;
				case RulerUnit.Inch:
					return MeasureUnit.Inch;
				case RulerUnit.Percent:
					return view.Diagram.MeasureUnit;
				default:
					return MeasureUnit.Millimeter;
			}
		}

		/// <summary>
		/// The width of the rulers, in pixels.
		/// </summary>
		private const int RulerSize = 20;

		private DiagramView view;
		private RulerUnit unit = RulerUnit.Millimeter;
	}
}
