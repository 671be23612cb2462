using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	// Stands in no part: written from its callers, DiagramView (placed in the corner of the view's
	// grid from Diagram.ScrollToggle) and the platform renderers (136, 138, 140: Draw, and IsActive
	// flipped by a touch). The diagram reads IsActive: while it is set, a drag scrolls the diagram.
	/// <summary>
	/// The toggle in the corner of a <see cref="DiagramView"/> that switches touches between the
	/// diagram's behavior and scrolling.
	/// </summary>
	public class ScrollToggleView : View
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollToggleView"/> class.
		/// </summary>
		public ScrollToggleView()
		{
			WidthRequest = 40;
			HeightRequest = 40;
		}

		/// <summary>
		/// Gets or sets whether touches scroll the diagram.
		/// </summary>
		public bool IsActive
		{
			get => isActive;
			set { isActive = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// Draws the toggle in its bounds: a circle with a cross of arrows, filled while active.
		/// </summary>
		public void Draw(IGraphics graphics, Rectangle bounds)
		{
			var pen = new Pen(Color.FromRgba(0, 0, 0, 150), 1);
			Rectangle circle = bounds.Inflate(-4, -4);
			if (IsActive)
				graphics.FillEllipse(new SolidBrush(Color.FromRgba(0, 0, 0, 75)), circle);
			graphics.DrawEllipse(pen, circle);

			Point c = circle.Center;
			double r = circle.Width / 3, a = r / 3;
			graphics.DrawLine(pen, c.X - r, c.Y, c.X + r, c.Y);
			graphics.DrawLine(pen, c.X, c.Y - r, c.X, c.Y + r);
			foreach (var (dx, dy) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
			{
				Point tip = new Point(c.X + dx * r, c.Y + dy * r);
				graphics.DrawLine(pen, tip.X, tip.Y, tip.X - dx * a + dy * a, tip.Y - dy * a + dx * a);
				graphics.DrawLine(pen, tip.X, tip.Y, tip.X - dx * a - dy * a, tip.Y - dy * a - dx * a);
			}
		}

		private bool isActive;
	}
}
