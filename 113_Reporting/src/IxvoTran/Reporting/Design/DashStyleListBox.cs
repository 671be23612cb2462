/*
 * Owner-drawn list of six GDI+ dash styles. Each row shows a 20-pixel framed sample line, drawn
 * with a hairline pen, followed by the style name. Custom is shown as an invisible line labelled
 * "None".
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
	[ToolboxItem(false)]
	internal class DashStyleListBox : ListBox
	{
		public DashStyleListBox()
			: base()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 16;
			IntegralHeight = false;
			BorderStyle = BorderStyle.None;

			Items.Add(DashStyle.Custom);
			Items.Add(DashStyle.Solid);
			Items.Add(DashStyle.Dash);
			Items.Add(DashStyle.DashDot);
			Items.Add(DashStyle.DashDotDot);
			Items.Add(DashStyle.Dot);

			// Index 1 is Solid, because Custom is added first.
			SelectedIndex = 1;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);

			e.DrawBackground();

			DashStyle ds = (DashStyle)Items[e.Index];
			Pen p = new Pen(Color.Gray, 0);
			p.DashStyle = ds;
			// Custom stands for no line, so its sample is made transparent here and its label
			// becomes None below.
			if (ds == DashStyle.Custom)
				p.Color = Color.Transparent;
			Pen accent = new Pen(Color.Black, 0);

			// The sample box is the item bounds shrunk by one pixel, then cut to 20 pixels wide.
			// The text starts 24 pixels in, which leaves a small gap after the box.
			Rectangle pattern = e.Bounds;
			pattern.Inflate(-1, -1);
			pattern.Width = 20;
			pattern.Height -= 1;

			e.Graphics.DrawLine(p, pattern.Left + 1, pattern.Top + pattern.Height / 2,
				pattern.Right - 1, pattern.Top + pattern.Height / 2);
			e.Graphics.DrawRectangle(accent, pattern);

			accent.Dispose();
			p.Dispose();

			Rectangle txtRect = e.Bounds;
			txtRect.Inflate(-1, -1);
			txtRect.X += 24;
			txtRect.Width -= 24;

			string txt = ds.ToString();
			if (ds == DashStyle.Custom)
				txt = "None";

			SolidBrush b = new SolidBrush(e.ForeColor);
			StringFormat f = new StringFormat();
			f.Alignment = StringAlignment.Near;
			f.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(txt,
				Font, b, new RectangleF(txtRect.X, txtRect.Y,
				txtRect.Width, txtRect.Height), f);
			b.Dispose();
			f.Dispose();
		}

		#region Hidden Properties

		/// <summary>
		/// Hides Items from the property grid and designer serialization, so the fixed entries
		/// added in the constructor are not written into form code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new ListBox.ObjectCollection Items 
		{
			get { return base.Items; }
		}
		#endregion
	}
}
