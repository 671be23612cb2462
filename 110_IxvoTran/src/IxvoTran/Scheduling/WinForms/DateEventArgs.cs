/*
 * Passes a clicked date to event handlers along with its mouse button, click count and screen
 * bounds, plus an index. All values are fixed at construction and exposed read-only.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	public class DateEventArgs : EventArgs
	{
		/// <summary>
		/// The shorter constructor sets Index to -1.
		/// </summary>
		internal DateEventArgs(DateTime date, MouseButtons button, int clicks, Rectangle bounds)
			: this (date, button, clicks, bounds, -1)
		{
		}

		internal DateEventArgs(DateTime date, MouseButtons button, int clicks, Rectangle bounds, int index)
		{
			this.date = date;
			this.button = button;
			this.clicks = clicks;
			this.bounds = bounds;
			this.index = index;
		}

		public DateTime Date
		{
			get { return date; }
		}
		private DateTime date;

		public MouseButtons Button
		{
			get { return button; }
		}
		private MouseButtons button;

		public int Clicks
		{
			get { return clicks; }
		}
		private int clicks;

		public Rectangle Bounds
		{
			get { return bounds; }
		}
		private Rectangle bounds;

		public int Index
		{
			get { return index; }
		}
		private int index;
	}

}
