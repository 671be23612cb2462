/*
 * Draws a toggle button that is filled with a blue gradient when selected and gray otherwise, with
 * a small downward triangle in the middle. Each mouse press flips the selection, repaints and
 * raises StateChanged. Setting Selected from code repaints without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Spreadsheet
{
	internal class StateButton : Control
	{
		public StateButton()
		{
			this.SetStyle(ControlStyles.ContainerControl, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r = ClientRectangle;
			// DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps the
			// border inside the client area.
			r.Width -= 1;
			r.Height -= 1;

			Pen black = new Pen(Color.DarkGray, 0);
			Pen blue = new Pen(Color.FromArgb(255, 45, 135, 255), 0);

			SolidBrush gray = new SolidBrush(Color.LightGray);
			LinearGradientBrush blue2 = new LinearGradientBrush(r, Color.FromArgb(190, 222, 255), Color.FromArgb(152, 202, 255), 90);

			if (Selected)
			{
				e.Graphics.FillRectangle(blue2, r);
				e.Graphics.DrawRectangle(blue, r);
			}
			else
			{
				e.Graphics.FillRectangle(gray, r);
				e.Graphics.DrawRectangle(black, r);
			}

			blue2.Dispose();
			gray.Dispose();
			blue.Dispose();
			black.Dispose();

			float sz = 5;

			// The triangle's half-width is at most 5 and shrinks to leave 2 pixels on each side: a
			// 20 by 8 client gives r.Height 7, so sz = 3.
			sz = Math.Min(Math.Min(sz, r.Width - 4), Math.Min(sz, r.Height - 4));

			r = ClientRectangle;

			e.Graphics.FillPolygon(Brushes.Black, new PointF[]{ 
				new PointF(r.X + r.Width / 2 - sz, r.Y + r.Height / 2 - sz / 2),
				new PointF(r.X + r.Width / 2 + sz, r.Y + r.Height / 2 - sz / 2),
				new PointF(r.X + r.Width / 2, r.Y + r.Height / 2 + sz / 2)
				});

		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Toggles the field directly rather than through Selected, so the event fires on every
			// press.
			_selected = !_selected;
			Invalidate();

			this.OnStateChanged(EventArgs.Empty);
		}

		bool _selected;

		protected virtual void OnStateChanged(EventArgs e)
		{
			if (StateChangedHandlers != null)
				StateChangedHandlers(this, e);
		}

		private EventHandler StateChangedHandlers;

		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected == value)
					return;

				_selected = value;

				Invalidate();
			}
		}

		public event EventHandler StateChanged
		{
			add
			{
				EventHandler oldHandler;
				EventHandler newHandler;
				do
				{
					oldHandler = StateChangedHandlers;
					// Lock-free subscribe: the combined delegate is stored only if no other thread
					// has replaced the field since it was read; otherwise the loop retries with
					// the new value.
					newHandler = (EventHandler)System.Delegate.Combine(oldHandler, value);
				} while(System.Threading.Interlocked.CompareExchange(ref StateChangedHandlers, newHandler, oldHandler) != oldHandler);
			}
			remove
			{
				EventHandler oldHandler;
				EventHandler newHandler;
				do
				{
					oldHandler = StateChangedHandlers;
					newHandler = (EventHandler)System.Delegate.Remove(oldHandler, value);
				} while(System.Threading.Interlocked.CompareExchange(ref StateChangedHandlers, newHandler, oldHandler) != oldHandler);
			}
		}

	}
}
