/*
 * Wraps a LinearGauge so it can be laid out and painted as a chart component. The constructor
 * builds a gauge with one linear scale holding one interactive pointer and assigns it through the
 * Gauge setter, which subscribes to the gauge's Invalidated and PrepaintBackground events. Arrange
 * gives the gauge the arranged size in whole pixels. Draw pushes renderer properties, or theme
 * defaults where they are null, onto every scale, tick group and pointer, then asks the gauge to
 * paint itself. While Draw runs, _drawing mutes the Invalidated handler and _drawContext gives the
 * background handler access to the theme.
 */
using System;
using IxvoTran.Charting.Components;
using System.Drawing;
using IxvoTran.Charting.Gauges;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Scripting;
using IxvoTran.Gauges;
using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;
using LengthType = IxvoTran.Gauges.LengthType;

namespace IxvoTran.Charting.Gauges
{
	/// <summary>
	/// Implements a renderer for IxvoTran.Gauges.LinearGauge.
	/// </summary>
	public class LinearGaugeRenderer : GaugeRenderer
	{
		/// <summary>
		/// Creates a new instance of the LinearGaugeRenderer class.
		/// </summary>
		public LinearGaugeRenderer()
		{
			// Create the gauge
			var g = new LinearGauge { CacheVisuals =  false };

			// The default gauge has a single scale, and the pointer on it is marked interactive.
			var scale = new LinearScale();
			g.Scales.Add(scale);

			var pointer = new Pointer();
			pointer.IsInteractive = true;
			scale.Pointers.Add(pointer);

			// Assigning through the property rather than the field hooks up the gauge's event
			// handlers and invalidates layout.
			Gauge = g;
		}

		/// <summary>
		/// Determines the size of the component when it's first created
		/// </summary>
		public override void Measure(
			double maxWidth,
			double maxHeight,
			RenderContext context)
		{
		}

		/// <summary>
		/// Arranges the contents of the gauge.
		/// </summary>
		public override void Arrange(
			double x, double y,
			double w, double h,
			RenderContext context)
		{
			base.Arrange(x, y, w, h, context);

			// The casts truncate, so an arranged width of 200.7 gives the gauge a width of 200
			// pixels.
			_gauge.Size = new System.Drawing.Size((int)w, (int)h);
		}

		/// <summary>
		/// Draws the component.
		/// </summary>
		public override void Draw(RenderContext context)
		{
			if (_gauge == null)
				return;

			// The flag stays set while appearance is reassigned and the gauge paints, so any
			// Invalidated event raised in that time does not call Invalidate.
			_drawing = true;

			var theme = context.Theme;

			// Update gauge appearance
			foreach (var scale in _gauge.Scales)
			{
				// Each null renderer property falls back to the matching theme value. Because this
				// runs on every draw, a theme change shows at the next paint.
				scale.Fill = ScaleBackground ?? theme.GaugeScaleBackground;
				scale.Stroke = new Pen(ScaleStroke ?? theme.GaugeScaleStroke,
					(float)(ScaleStrokeThickness ?? theme.GaugeScaleStrokeThickness));

				// A resolved size of 0 means no fixed pixel size, and each tick group uses its own
				// percentage instead. For example, fontSize 0 gives minor 8, middle 12 and major
				// 16 percent, while fontSize 10 gives 10 pixels to all three.
				var fontSize = FontSize ?? theme.GaugeFontSize;

				// Minor ticks
				scale.MinorTickSettings.FontFamily = FontName ?? theme.GaugeFontName;
				scale.MinorTickSettings.FontStyle = FontStyle ?? theme.GaugeFontStyle;
				if (fontSize != 0)
					scale.MinorTickSettings.FontSize = new Length((float)(fontSize),
						LengthType.Pixel);
				else
					scale.MinorTickSettings.FontSize = new Length(8, LengthType.Percent);
				// All three tick groups share the tick fill, stroke colour and thickness, and each
				// group gets a new Pen on every draw.
				scale.MinorTickSettings.Fill = TickBackground ?? theme.GaugeTickBackground;
				scale.MinorTickSettings.Stroke = new Pen(TickStroke ?? theme.GaugeTickStroke,
					(float)(TickStrokeThickness ?? theme.GaugeTickStrokeThickness));

				// Middle ticks
				scale.MiddleTickSettings.FontFamily = FontName ?? theme.GaugeFontName;
				scale.MiddleTickSettings.FontStyle = FontStyle ?? theme.GaugeFontStyle;
				if (fontSize != 0)
					scale.MiddleTickSettings.FontSize = new Length((float)(fontSize),
						LengthType.Pixel);
				else
					scale.MiddleTickSettings.FontSize = new Length(12, LengthType.Percent);
				scale.MiddleTickSettings.Fill = TickBackground ?? theme.GaugeTickBackground;
				scale.MiddleTickSettings.Stroke = new Pen(TickStroke ?? theme.GaugeTickStroke,
					(float)(TickStrokeThickness ?? theme.GaugeTickStrokeThickness));

				// Major ticks
				scale.MajorTickSettings.FontFamily = FontName ?? theme.GaugeFontName;
				scale.MajorTickSettings.FontStyle = FontStyle ?? theme.GaugeFontStyle;
				if (fontSize != 0)
					scale.MajorTickSettings.FontSize = new Length((float)(fontSize),
						LengthType.Pixel);
				else
					scale.MajorTickSettings.FontSize = new Length(16, LengthType.Percent);
				scale.MajorTickSettings.Fill = TickBackground ?? theme.GaugeTickBackground;
				scale.MajorTickSettings.Stroke = new Pen(TickStroke ?? theme.GaugeTickStroke,
					(float)(TickStrokeThickness ?? theme.GaugeTickStrokeThickness));

				// Pointer fill and stroke are overwritten unconditionally, so a value set directly
				// on a pointer is replaced at the next draw.
				foreach (var pointer in scale.Pointers)
				{
					pointer.Fill = PointerBackground ?? theme.GaugePointerBackground;
					pointer.Stroke = new Pen(PointerStroke ?? theme.GaugePointerStroke,
						(float)(PointerStrokeThickness ?? theme.GaugePointerStrokeThickness));
				}
			}

			// The context is exposed only for the duration of the gauge's Draw call, because
			// Gauge_PrepaintBackground reads its Theme and expects to run inside that call.
			_drawContext = context;
			_gauge.Draw(context.Graphics);
			_drawContext = null;

			_drawing = false;
		}

		/// <summary>
		/// Creates a controller component to process user interactions.
		/// </summary>
		public override Components.ComponentController CreateController(
			RenderContext context)
		{
			return new LinearGaugeController(this, context);
		}

		/// <summary>
		/// A gauge change made outside Draw repaints this component. An event raised during Draw is
		/// ignored, so painting cannot request another repaint of itself.
		/// </summary>
		private void Gauge_Invalidated(object sender, EventArgs e)
		{
			if (!_drawing)
				Invalidate();
		}

		/// <summary>
		/// Replaces the gauge's own background with this renderer's Background and Stroke, falling
		/// back to the theme. The rectangle starts at the origin with the element's RenderSize, so
		/// it is in the element's local coordinates.
		/// </summary>
		private void Gauge_PrepaintBackground(object sender, PrepaintEventArgs e)
		{
			// Cancel default painting
			e.CancelDefaultPainting = true;

			// Fill background
			RectangleF rect = new RectangleF(
			  PointF.Empty, e.Element.RenderSize);
			using (var brush = (Background ?? _drawContext.Theme.GaugeBackground)
				.CreateGdiBrush(rect))
				e.Graphics.FillRectangle(brush, rect);

			// Stroke outline
			using (var brush = (Stroke ?? _drawContext.Theme.GaugeStroke)
				.CreateGdiBrush(rect))
			using (var pen = new System.Drawing.Pen(brush,
				(float)(StrokeThickness ?? _drawContext.Theme.GaugeStrokeThickness)))
			{
				// No inset alignment is set, so the stroke is centred on the rectangle edge. A
				// thickness of 4 puts 2 pixels outside the rectangle and 2 inside.
				e.Graphics.DrawRectangle(pen, rect);
			}
		}

		/// <summary>
		/// Gets or sets the gauge instance.
		/// </summary>
		public LinearGauge Gauge
		{
			get { return _gauge; }
			// Null is rejected, so once the constructor has run, _gauge always refers to a gauge.
			// The old gauge is unsubscribed first so it no longer calls back into this renderer.
			// Layout is invalidated because the new gauge's size is set only in Arrange.
			set
			{
				if (value == null)
					throw new ArgumentNullException("Value");

				if (_gauge != null)
				{
					_gauge.Invalidated -= Gauge_Invalidated;
					_gauge.PrepaintBackground -= Gauge_PrepaintBackground;
				}

				_gauge = value;

				_gauge.Invalidated += Gauge_Invalidated;
				_gauge.PrepaintBackground += Gauge_PrepaintBackground;

				InvalidateLayout();
			}
		}

		/// <summary>
		/// _drawContext is non-null only inside Draw. _drawing is true from the start of the
		/// appearance update until the gauge has painted.
		/// </summary>
		LinearGauge _gauge;
		RenderContext _drawContext;
		bool _drawing;
	}
}
