using System;
using System.ComponentModel;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Provides functionality for repositioning the legend component in a plot.
	/// </summary>
	public class LegendController : PlotController
	{
		private PointD pressed;
		private DesiredSize size;

        /// <summary>
        /// Initializes a new instance of the LegendController class.
        /// </summary>
		public LegendController(RenderContext renderContext)
			: base(renderContext)
		{
			// The plot's clip size is read once, when the controller is created, and every later
			// drag splits the plot into halves using that size.
			var clip = renderContext.GetClipRect(renderContext.Component);
			size = new DesiredSize(clip.Width, clip.Height);
		}

		/// <summary>
		/// Handles the MouseDown event in order to initiate repoisitioning the legend.
		/// </summary>
		public override void OnMouseDown(double x, double y)
		{
			base.OnMouseDown(x, y);
			this.pressed = new PointD(x, y);
		}
		
		/// <summary>
		/// Handles the MouseMove event in order to perform responsition of the legend.
		/// </summary>
		public override void OnMouseMove(double x, double y)
		{
			base.OnMouseMove(x, y);

			this.RelocateLegend(x, y);
		}

		private void RelocateLegend(double x, double y)
		{
			// Offsets are measured from the press point, not from the legend's current position.
			// Pressing at (10,10) and moving to (110,60) gives deltas of (100,50).
			double deltaX = x - pressed.X;
			double deltaY = y - pressed.Y;

			/// if legend is in the left part of the plot, put it at left
			if (deltaX < size.Width / 2 && size.Width != null)
			{
				Component.HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Near;
				Component.Margin.Left = Math.Max(deltaX, 0);
				Component.Margin.Right = 0;
			}
			else
			{
				Component.HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Far;
				Component.Margin.Left = 0;
				// The right margin is width minus delta minus legend width, clamped at 0. Width
				// 400, delta 300 and legend 120 give -20, so the margin is 0.
				Component.Margin.Right = Math.Max(size.Width.Value - deltaX - Component.ActualWidth, 0);
			}

			/// if legend is in the top part of the plot, push it to top
			if (deltaY < size.Height / 2 && size.Height != null)
			{
				Component.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Near;
				Component.Margin.Top = Math.Max(deltaY, 0);
				Component.Margin.Bottom = 0;
			}
			else
			{
				Component.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Far;
				Component.Margin.Top = 0;
				Component.Margin.Bottom = Math.Max(size.Height.Value - deltaY - Component.ActualHeight, 0);
			}

			// The margins are changed in place, so the layout must be invalidated before the new
			// alignment takes effect.
			Component.InvalidateLayout();
		}
	}
}
