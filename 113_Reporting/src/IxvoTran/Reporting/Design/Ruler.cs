using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// A control that hosts a report view (an <see cref="IRulerView"/>) and draws a horizontal and
	/// a vertical scale along its top and left sides: ticks in the report's unit, the page extent,
	/// and the projections of the selected items. Dragging along a scale selects the items in that
	/// band of the view.
	/// </summary>
	[Designer(typeof(RulerDesigner))]
	[ToolboxItem(false)]
	internal class Ruler : Control
	{
		private Control view;
		private Color markColor = SystemColors.ControlDark;
		private int scaleSize = 26;
		private int scaleMargin = 4;
		private Point dragStart;
		private bool dragTop, dragLeft;

		public Ruler()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		/// <summary>
		/// The view the scales measure; it is placed inside the ruler, right of and below the
		/// scales.
		/// </summary>
		[DefaultValue(null)]
		public Control View
		{
			get { return view; }
			set
			{
				if (view == value)
					return;

				IRulerView old = view as IRulerView;
				if (old != null)
				{
					old.ScrollChanged -= OnViewChanged;
					old.ZoomFactorChanged -= OnViewChanged;
					old.MeasureUnitChanged -= OnViewChanged;
					old.ProjectionsChanged -= OnViewChanged;
				}
				if (view != null)
					Controls.Remove(view);

				view = value;

				if (view != null)
				{
					view.Dock = DockStyle.None;
					Controls.Add(view);
					IRulerView rv = view as IRulerView;
					if (rv != null)
					{
						rv.ScrollChanged += OnViewChanged;
						rv.ZoomFactorChanged += OnViewChanged;
						rv.MeasureUnitChanged += OnViewChanged;
						rv.ProjectionsChanged += OnViewChanged;
					}
					LayoutView();
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The color of the ticks, the numbers and the projections.
		/// </summary>
		public Color MarkColor
		{
			get { return markColor; }
			set { markColor = value; Invalidate(); }
		}

		/// <summary>
		/// The thickness of each scale, in pixels.
		/// </summary>
		[DefaultValue(26)]
		public int ScaleSize
		{
			get { return scaleSize; }
			set { scaleSize = value; LayoutView(); Invalidate(); }
		}

		/// <summary>
		/// The space between the outer edge of a scale and its ticks, in pixels.
		/// </summary>
		[DefaultValue(4)]
		public int ScaleMargin
		{
			get { return scaleMargin; }
			set { scaleMargin = value; Invalidate(); }
		}

		private void OnViewChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			LayoutView();
		}

		private void LayoutView()
		{
			if (view != null)
				view.SetBounds(scaleSize, scaleSize,
					Math.Max(0, Width - scaleSize), Math.Max(0, Height - scaleSize));
		}

		/// <summary>
		/// The distance between two ticks in document units, the smallest of 1, 2 and 5 times a
		/// power of ten that keeps the ticks at least 6 pixels apart.
		/// </summary>
		private static float TickStep(float pixelsPerUnit)
		{
			if (pixelsPerUnit <= 0)
				return 0;
			float step = 0.001f;
			int i = 0;
			while (step * pixelsPerUnit < 6)
			{
				step *= (i % 3 == 1) ? 2.5f : 2f;
				i++;
			}
			return step;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;

			using (Brush band = new SolidBrush(ForeColor))
			{
				g.FillRectangle(band, 0, 0, Width, scaleSize);
				g.FillRectangle(band, 0, 0, scaleSize, Height);
			}

			IRulerView rv = view as IRulerView;
			if (rv == null)
				return;

			Rectangle area = rv.ClientArea;
			RectangleF doc = rv.DocumentBounds;
			Point docTopLeft = rv.DocumentToClient(doc.Location);
			Point docBottomRight = rv.DocumentToClient(new PointF(doc.Right, doc.Bottom));

			using (Brush page = new SolidBrush(BackColor))
			{
				g.FillRectangle(page, scaleSize + docTopLeft.X, scaleMargin,
					Math.Min(docBottomRight.X, area.Right) - docTopLeft.X, scaleSize - 2 * scaleMargin);
				g.FillRectangle(page, scaleMargin, scaleSize + docTopLeft.Y,
					scaleSize - 2 * scaleMargin, Math.Min(docBottomRight.Y, area.Bottom) - docTopLeft.Y);
			}

			using (Pen pen = new Pen(markColor))
			using (Brush text = new SolidBrush(markColor))
			using (Font font = new Font(Font.FontFamily, 6.5f))
			{
				PointF d0 = rv.ClientToDocument(new Point(0, 0));
				PointF d1 = rv.ClientToDocument(new Point(area.Width, area.Height));

				float pxPerUnit = (d1.X - d0.X) != 0 ? area.Width / (d1.X - d0.X) : 0;
				DrawTicks(g, pen, text, font, d0.X, d1.X, TickStep(pxPerUnit), true, rv);
				pxPerUnit = (d1.Y - d0.Y) != 0 ? area.Height / (d1.Y - d0.Y) : 0;
				DrawTicks(g, pen, text, font, d0.Y, d1.Y, TickStep(pxPerUnit), false, rv);

				using (Brush mark = new SolidBrush(Color.FromArgb(80, markColor)))
				{
					foreach (var p in rv.XProjections ?? new Pair<float, float>[0])
					{
						int a = rv.DocumentToClient(new PointF(doc.X + p.First, 0)).X;
						int b = rv.DocumentToClient(new PointF(doc.X + p.Second, 0)).X;
						g.FillRectangle(mark, scaleSize + a, scaleMargin, b - a, scaleSize - 2 * scaleMargin);
					}
					foreach (var p in rv.YProjections ?? new Pair<float, float>[0])
					{
						int a = rv.DocumentToClient(new PointF(0, doc.Y + p.First)).Y;
						int b = rv.DocumentToClient(new PointF(0, doc.Y + p.Second)).Y;
						g.FillRectangle(mark, scaleMargin, scaleSize + a, scaleSize - 2 * scaleMargin, b - a);
					}
				}
			}
		}

		private void DrawTicks(Graphics g, Pen pen, Brush text, Font font, float from, float to, float step,
			bool horizontal, IRulerView rv)
		{
			if (step <= 0 || to <= from)
				return;

			int index = (int)Math.Floor(from / step);
			for (float v = index * step; v <= to; v = (++index) * step)
			{
				Point c = rv.DocumentToClient(horizontal ? new PointF(v, 0) : new PointF(0, v));
				int pos = scaleSize + (horizontal ? c.X : c.Y);
				bool major = index % 10 == 0;
				int length = major ? scaleSize / 2 : (index % 5 == 0 ? scaleSize / 3 : scaleSize / 5);
				if (horizontal)
					g.DrawLine(pen, pos, scaleSize - scaleMargin, pos, scaleSize - scaleMargin - length);
				else
					g.DrawLine(pen, scaleSize - scaleMargin, pos, scaleSize - scaleMargin - length, pos);

				if (major)
				{
					string label = Math.Round(v, 3).ToString(System.Globalization.CultureInfo.CurrentCulture);
					if (horizontal)
						g.DrawString(label, font, text, pos + 1, scaleMargin - 2);
					else
						g.DrawString(label, font, text, scaleMargin - 2, pos + 1);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragStart = e.Location;
			dragTop = e.Y < scaleSize && e.X >= scaleSize;
			dragLeft = e.X < scaleSize && e.Y >= scaleSize;
		}

		/// <summary>
		/// A drag along the top scale selects the items in that column of the view, one along the
		/// left scale those in that row.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			IRulerView rv = view as IRulerView;
			if (rv == null || !(dragTop || dragLeft))
				return;

			Rectangle area = rv.ClientArea;
			Rectangle band;
			if (dragTop)
				band = Rectangle.FromLTRB(Math.Min(dragStart.X, e.X) - scaleSize, area.Top,
					Math.Max(dragStart.X, e.X) - scaleSize, area.Bottom);
			else
				band = Rectangle.FromLTRB(area.Left, Math.Min(dragStart.Y, e.Y) - scaleSize,
					area.Right, Math.Max(dragStart.Y, e.Y) - scaleSize);

			dragTop = dragLeft = false;
			rv.Select(band);
		}
	}
}
