using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Shows one diagram layer scaled down to fit the control, redrawn after bounds or arrangement
	/// changes.
	/// </summary>
	internal class 
		OverviewControl : Control
	{
		public static readonly DependencyProperty
			LayerProperty = DependencyProperty.Register("Layer", typeof(Layer), typeof(OverviewControl),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(LayerChanged)));

		public Layer Layer
		{
			get { return (Layer)GetValue(LayerProperty); }
			set { SetValue(LayerProperty, value); }
		}

		private static void LayerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var oc = (OverviewControl)d;

			if (oc.currentDiagram != null)
			{
				oc.currentDiagram.BoundsChanged -= oc.OnBoundsChanged;
				oc.currentDiagram.Arranged -= oc.OnArranged;
			}
			oc.areaComputed = false;

			if (e.NewValue != null)
			{
				// Handlers are moved from the previous diagram to the new one when the layer changes.
				oc.currentDiagram = ((Layer)e.NewValue).Diagram;
				oc.currentDiagram.BoundsChanged += oc.OnBoundsChanged;
				oc.currentDiagram.Arranged += oc.OnArranged;
			}
			else
				oc.currentDiagram = null;
		}

		/// <summary>
		/// Non-null only while a redraw is pending; further Arranged events in that second are
		/// ignored.
		/// </summary>
		DispatcherTimer arrangeTimer;
		private void OnArranged(object sender, EventArgs e)
		{
			// Coalesces bursts of Arranged events into a single redraw one second after the first.
			if (arrangeTimer == null)
			{
				arrangeTimer = new DispatcherTimer();
				arrangeTimer.Interval = TimeSpan.FromMilliseconds(1000);
				arrangeTimer.Tick += OnArrangeTimeout;
				arrangeTimer.IsEnabled = true;
			}
		}

		private void OnArrangeTimeout(object sender, EventArgs e)
		{
			InvalidateVisual();
			// Stopped and cleared so the next Arranged event starts a fresh one-shot timer.
			arrangeTimer.IsEnabled = false;
			arrangeTimer.Tick -= OnArrangeTimeout;
			arrangeTimer = null;
		}

		// Recomputes the scaling when the bounds of the diagram change.
		private void OnBoundsChanged(object sender, EventArgs args)
		{
			ComputeFitScale();
		}

		Diagram currentDiagram;

		double currentZoom; // zoom percent
		double currentScale;
		bool areaComputed;

		// Computes the scaling ratio to fit local control width and height to
		// the total diagram layout and the current zoom value.
		// The entire diagram is fit in the client area, expanded or shrinked.
		public void ComputeFitScale()
		{
			// Needs an explicit Width and Height; an auto-sized control keeps its previous scale.
			if (double.IsNaN(Width) || double.IsNaN(Height))
				return;

			Rect nrect = new Rect(0, 0, Width, Height);
			// if area is slightly larger in only one dim, scaling can be skewed
			nrect.Width -= nrect.Width >= 1 ? 1 : 0;
			nrect.Height -= nrect.Height >= 1 ? 1 : 0;
			if (nrect.Width <= 0 || nrect.Height <= 0)
				return;

			// Reset to 100 before NewRect so diagram bounds are measured unscaled.
			currentZoom = 100;
			Rect diagrr = NewRect(currentDiagram.Bounds);
			double zoomx = diagrr.Width / nrect.Width;
			double zoomy = diagrr.Height / nrect.Height;
			// The larger ratio wins so both dimensions fit, e.g. 2000x500 into 200x100 gives
			// max(10, 5) = 10 and a zoom of 10%.
			currentScale = Math.Max(zoomx, zoomy);
			currentZoom = 100 / currentScale;
			areaComputed = true;
		}
		
		private Matrix TransformMatrix()
		{
			Diagram diag = Layer.Diagram;

			Matrix mtrx = new Matrix();
			// Zoom percent to a factor, e.g. 25 becomes 0.25.
			double zoom = 1 * currentZoom / 100;
			mtrx.Scale(zoom, zoom);
			mtrx.Translate(-diag.Bounds.X, -diag.Bounds.Y);
			return mtrx;
		}

		private Rect NewRect(Rect rect)
		{
			Matrix mtrx = TransformMatrix();
			return new Rect(mtrx.Transform(rect.TopLeft), mtrx.Transform(rect.BottomRight));
		}

		/// <summary>
		/// Draws the items of the specified diagram layer, scaled down.
		/// </summary>
		public void DrawLayer(DrawingContext dc, Rect rect, int layerIndex, RenderOptions options)
		{
			if (Layer == null)
				return;

			// A zero zoom would create an empty bitmap, so nothing is drawn.
			if (currentZoom == 0)
				return;

			// caluclate scaling coefficient
			Diagram diag = Layer.Diagram;
			double k = 1 * currentZoom / 100;

			Rect nrect = new Rect(
				diag.Bounds.X, diag.Bounds.Y, 
				diag.Bounds.Width * k, diag.Bounds.Height * k);

			Pen pen = new Pen(diag.BackBrush, 1);
			dc.DrawRectangle(diag.BackBrush, pen, 
				new Rect(diag.Bounds.X, diag.Bounds.Y, Width, Height));

			// render target for diagram items on layer, scaled down.
			RenderTargetBitmap rt = new RenderTargetBitmap(
				(int)nrect.Width, (int)nrect.Height, 96d, 96d, PixelFormats.Pbgra32);

			foreach (DiagramItem item in diag.Items)
				if (item.LayerIndex == layerIndex)
				{
					// Hidden items are made visible only for the capture, then restored, so the
					// overview includes them.
					Visibility v = item.Visibility;
					item.Visibility = Visibility.Visible;
					DrawingVisual vw = new DrawingVisual();
					using (DrawingContext vc = vw.RenderOpen())
					{
						VisualBrush vb = new VisualBrush(item);
						vc.DrawRectangle(vb, null, new Rect(
							new Point(item.GetX(), item.GetY()),
							new Size(item.ActualWidth, item.ActualHeight)));
					}
					// Item coordinates are scaled by the same factor as the bitmap so they land
					// inside it.
					vw.Transform = new ScaleTransform(k, k);
					rt.Render(vw);
					item.Visibility = v;
				}
			dc.DrawImage(rt, nrect);
		}

		protected override void OnRender(DrawingContext dc)
		{
			if (Layer == null)
				return;

			// Scale is computed lazily on first render if no bounds change has occurred yet.
			if (!areaComputed)
				ComputeFitScale();

			// compute how many times is the diagram module larger 
			Rect rrru = NewRect(currentDiagram.Bounds);
			double zoombase = Math.Max( rrru.Width / Width, rrru.Height / Height );

			Rect rect = new Rect(
				currentDiagram.Bounds.X, currentDiagram.Bounds.Y,
				Width * zoombase, Height * zoombase);

			DrawLayer(dc, rect, currentDiagram.Layers.IndexOf(this.Layer), new RenderOptions());
		}
	}
}
