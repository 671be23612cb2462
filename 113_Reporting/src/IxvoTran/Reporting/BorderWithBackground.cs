/*
 * Fills the whole ActualWidth by ActualHeight area with the Background brush, then draws the base
 * border on top so the border stays visible over the fill.
 */
using IxvoTran.Charting.Components;
using IxvoTran.Charting;

namespace IxvoTran.Reporting
{
	internal class BorderWithBackground : BorderComponent
	{
		public IxvoTran.Drawing.Brush Background {get; set;}

		public override void Draw(RenderContext context)
		{
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF(
				0, 0, (float)ActualWidth, (float)ActualHeight);
			using (System.Drawing.Brush bkBrush = Background.CreateGdiBrush(rect))
			{
				context.Graphics.FillRectangle(bkBrush, rect);
			}

			base.Draw(context);
		}
	}
}
