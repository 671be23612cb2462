using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a magnifier glass.
	/// </summary>
	public class Magnifier : ContentControl
	{
		/// <summary>
		/// The rendered view is kept at least 750 by 750 so rotated content still fills the lens; a
		/// larger control raises it to its own size.
		/// </summary>
		private const double ViewWidth = 750;
		private const double ViewHeight = 750;

		private Diagram diagram;
		private Point currPoint;

		private System.Windows.Shapes.Shape lens;
		private ImageBrush lensFill;

		private VisualImage visual;

		/// <summary>
		/// Initializes a new instance of the Magnifier class.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		public Magnifier(Diagram diagram)
		{
			DefaultStyleKey = typeof(Magnifier);

			visual = new VisualImage();
			visual.Visual = diagram.DocumentPlane;

			this.diagram = diagram;
			DataContext = diagram;
			Style = diagram.MagnifierStyle;

			// These handlers are never removed, so the diagram keeps this magnifier alive for as
			// long as it exists.
			diagram.ZoomFactorChanged += OnZoomFactorChanged;
			diagram.MagnifierFactorChanged += OnMagnifierFactorChanged;
			diagram.Repaint += OnDiagramRepainted;

			// Sizes are rounded up to whole pixels and clamped below by the view constants; for
			// example a 300 by 900 control prepares a 750 by 900 image.
			SizeChanged += (s, e) =>
			{		
				// get new dimensions of the visual image
				int newVisualWidth = (int)Math.Max(ViewWidth, Math.Ceiling(e.NewSize.Width));
				int newVisualHeight = (int)Math.Max(ViewHeight, Math.Ceiling(e.NewSize.Height));

				// update the visual
				visual.Prepare(newVisualWidth, newVisualHeight);
			};
		}

		private void OnMagnifierFactorChanged(object sender, EventArgs e)
		{
			UpdateViewbox(true);
		}

		private void OnZoomFactorChanged(object sender, EventArgs e)
		{
			InvalidateVisual();
		}

		private void OnDiagramRepainted(object sender, EventArgs e)
		{
		}

		private void InvalidateVisual()
		{
			// Rendering is skipped while the glass is hidden.
			if (Visibility == Visibility.Visible)
				visual.Invalidate();
		}

		private void UpdateViewbox(bool forceUpdate)
		{
			// center the view box at current position
			// if mouse is moved outside magnifier, this will update view box
			Point point = currPoint;

			// Turns the pointer position from the diagram's coordinates into the document plane's
			// coordinates; with no inverse transform the point is used as is.
			GeneralTransform docToMagn = diagram.DocumentPlane.RenderTransform.Inverse;
			if (docToMagn != null)
				point = docToMagn.Transform(point);

			// An unset Width or Height is NaN, so the measured size is used instead.
			double w = double.IsNaN(Width) ? ActualWidth : Width;
			double h = double.IsNaN(Height) ? ActualHeight : Height;

			Rect lensBounds = new Rect(point.X - w / 2, point.Y - h / 2, w, h);
			if (!forceUpdate)
			{
				// check if shifting the viewbox will move the
				// content outside the magnifier bounds
				Rect viewbox = visual.Viewbox;
				if (!viewbox.IsEmpty)
				{
					// The stored viewbox is shrunk by the magnification. At a MagnifierFactor of
					// 200 it is scaled by 0.5 about its center, giving the area actually visible
					// through the lens.
					ScaleTransform factor = new ScaleTransform
					{
						ScaleX = 100 / diagram.MagnifierFactor,
						ScaleY = 100 / diagram.MagnifierFactor,
						CenterX = viewbox.X + viewbox.Width / 2,
						CenterY = viewbox.Y + viewbox.Height / 2,
					};

					viewbox = factor.TransformBounds(viewbox);
				}

				// check to see if the viewbox should update
				viewbox.Intersect(lensBounds);
				// The view is rebuilt only when the lens area is no longer fully inside the
				// visible area, which avoids a re-render on every small pointer move.
				forceUpdate = (viewbox != lensBounds);
			}

			if (forceUpdate)
			{
				// shift the viewbox so that it's centered at current position
				// this matches the area that should be shown in the magnifier glass
				// magnifier bounds is 750 x 750 because we have to accommodate for
				// rotating the viewbox content
				Rect newViewbox = new Rect(point.X - ViewWidth / 2, point.Y - ViewHeight / 2, ViewWidth, ViewHeight);
				visual.Viewbox = newViewbox;

				// MagnifierFactor is a percentage; 100 means no magnification.
				visual.ScaleFactor = diagram.MagnifierFactor / 100;
			}

			if (lensFill != null)
			{
				// now adjust the lens fill brush so that its content is positioned
				// correctly and is scaled by the magnification factor
				Rect viewbox = visual.Viewbox;
				ScaleTransform lensFactor = new ScaleTransform
				{
					ScaleX = diagram.MagnifierFactor / 100,
					ScaleY = diagram.MagnifierFactor / 100,
					CenterX = viewbox.X + viewbox.Width / 2,
					CenterY = viewbox.Y + viewbox.Height / 2,
				};

				Point p = lensFactor.Transform(new Point(
					lensBounds.X + lensBounds.Width / 2,
					lensBounds.Y + lensBounds.Height / 2));

				// Rounded to whole pixels so the brush does not blur.
				Point o = new Point(
					Math.Round(p.X - lensBounds.Width / 2),
					Math.Round(p.Y - lensBounds.Height / 2));

				// Shifts the brush so the magnified point under the pointer lands in the middle of
				// the lens.
				Transform tx = new TranslateTransform
				{
					X = -o.X + viewbox.X,
					Y = -o.Y + viewbox.Y,
				};

				lensFill.Transform = tx;
			}
		}

		/// <summary>
		/// Called when the control's visual tree has been initialized.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The lens is optional; without a "PART_Lens" shape in the template nothing is painted
			// but the glass still moves.
			lens = GetTemplateChild("PART_Lens") as System.Windows.Shapes.Shape;

			// set the lens fill brush to the visual image
			// shift content by lens.Margin
			if (lens != null)
			{
				lensFill = new ImageBrush
				{
					Stretch = Stretch.None,
					AlignmentX = AlignmentX.Left,
					AlignmentY = AlignmentY.Top,
				};

				Binding bind = new Binding("Bitmap");
				bind.Source = visual;

				BindingOperations.SetBinding(
					lensFill, ImageBrush.ImageSourceProperty, bind);

				lens.Fill = lensFill;
			}

			// Positions the glass and its view at once, because the template may be applied after
			// MoveTo was already called.
			MoveTo(currPoint);
		}

		/// <summary>
		/// Moves the magnifier to specified position.
		/// </summary>
		/// <param name="position">The new position.</param>
		public void MoveTo(Point position)
		{
			double w = double.IsNaN(Width) ? ActualWidth : Width;
			double h = double.IsNaN(Height) ? ActualHeight : Height;
			// The glass is placed by its left and top margin so that its center sits on the
			// pointer.
			Margin = new Thickness(position.X - w / 2, position.Y - h / 2, 0, 0);
			currPoint = position;

			UpdateViewbox(false);
		}
	}
}
