/*
 * Wraps an OvalGauge so it can be laid out and painted as a chart component, using the same wiring
 * as the linear renderer: a default gauge with one scale and one interactive pointer, subscription
 * through the Gauge setter, and integer sizing in Arrange. Draw applies renderer or theme
 * appearance to scales and ticks. It overrides a pointer's fill or stroke only where the current
 * value equals what GetPointerBrush or GetPointerPen return for that pointer. The replaced values
 * are saved and written back after the gauge paints, so the override lasts for one paint only. The
 * background handler fills and strokes an ellipse instead of the gauge's default background.
 */
using System;
using IxvoTran.Charting.Components;
using System.Drawing;
using IxvoTran.Charting.Gauges;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using System.Collections.Generic;
using IxvoTran.Scripting;
using IxvoTran.Gauges;
using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;
using LengthType = IxvoTran.Gauges.LengthType;

namespace IxvoTran.Charting.Gauges
{
	/// <summary>
	/// Implements a renderer for IxvoTran.Gauges.OvalGauge.
	/// </summary>
	public class OvalGaugeRenderer : GaugeRenderer
	{
		/// <summary>
		/// Creates a new instance of the OvalGaugeRenderer class.
		/// </summary>
		public OvalGaugeRenderer()
		{
			// Create the gauge
			var g = new OvalGauge { CacheVisuals = false };

			// The default gauge has a single oval scale, and the pointer on it is marked
			// interactive.
			var scale = new OvalScale();
			g.Scales.Add(scale);

			var pointer = new Pointer();
			pointer.IsInteractive = true;
			scale.Pointers.Add(pointer);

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

			// The casts truncate, so an arranged height of 150.9 gives the gauge a height of 150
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

			// While set, Gauge_Invalidated ignores events, including any raised by the temporary
			// pointer changes and their restoration below.
			_drawing = true;

			// These maps are new on every draw and record which pointers were changed this time,
			// together with the value to put back.
			Dictionary<Pointer, Brush> oldPointerFill = new Dictionary<Pointer, Brush>();
			Dictionary<Pointer, Pen> oldPointerStroke = new Dictionary<Pointer, Pen>();

			var theme = context.Theme;

			// Update gauge appearance
			foreach (var scale in _gauge.Scales)
			{
				scale.Fill = ScaleBackground ?? theme.GaugeScaleBackground;
				scale.Stroke = new Pen(ScaleStroke ?? theme.GaugeScaleStroke,
					(float)(ScaleStrokeThickness ?? theme.GaugeScaleStrokeThickness));

				// A resolved size of 0 selects per-group percentages of 8, 12 and 16 for minor,
				// middle and major ticks. Any other value is used as a pixel size for all three
				// groups.
				var fontSize = FontSize ?? theme.GaugeFontSize;

				// Minor ticks
				scale.MinorTickSettings.FontFamily = FontName ?? theme.GaugeFontName;
				scale.MinorTickSettings.FontStyle = FontStyle ?? theme.GaugeFontStyle;
				if (fontSize != 0)
					scale.MinorTickSettings.FontSize = new Length((float)(fontSize),
						LengthType.Pixel);
				else
					scale.MinorTickSettings.FontSize = new Length(8, LengthType.Percent);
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

				foreach (var pointer in scale.Pointers)
				{
					// A pointer whose fill differs from GetPointerBrush(pointer) keeps its own
					// fill. Only a matching fill is saved and replaced with the renderer or theme
					// brush.
					if (GetPointerBrush(pointer).Equals(pointer.Fill))
					{
						oldPointerFill.Add(pointer, pointer.Fill);
						pointer.Fill = PointerBackground ?? theme.GaugePointerBackground;
					}
					// The stroke is checked independently, so a pointer can keep a custom fill and
					// still take the themed stroke, or the other way round.
					if (GetPointerPen(pointer).Equals(pointer.Stroke))
					{
						oldPointerStroke.Add(pointer, pointer.Stroke);
						pointer.Stroke = new Pen(PointerStroke ?? theme.GaugePointerStroke,
						(float)(PointerStrokeThickness ?? theme.GaugePointerStrokeThickness));
					}
				}
			}

			// The theme is available to Gauge_PrepaintBackground only while the gauge paints
			// inside this call.
			_drawContext = context;
			_gauge.Draw(context.Graphics);
			_drawContext = null;

			// Restoring after painting means each pointer again holds the value that matched
			// GetPointerBrush or GetPointerPen, so the same check selects it again on the next
			// draw.
			foreach (var key in oldPointerFill.Keys)
				key.Fill = oldPointerFill[key];
			foreach (var key in oldPointerStroke.Keys)
				key.Stroke = oldPointerStroke[key];

			_drawing = false;
		}

		/// <summary>
		/// Creates a controller component to process user interactions.
		/// </summary>
		public override Components.ComponentController CreateController(
			RenderContext context)
		{
			// The controller forwards mouse coordinates from this context to the gauge's
			// ProcessMouse methods.
			return new OvalGaugeController(this, context);
		}

		private void Gauge_Invalidated(object sender, EventArgs e)
		{
			if (!_drawing)
				Invalidate();
		}

		private void Gauge_PrepaintBackground(object sender, PrepaintEventArgs e)
		{
			// Cancel default painting
			e.CancelDefaultPainting = true;

			// Fill elliptic background
			RectangleF rect = new RectangleF(PointF.Empty,
				e.Element.RenderSize);
			// The fill covers only the ellipse inscribed in the element's local rectangle. The
			// corners outside it are not painted by this handler.
			using (var brush =
				(Background ?? _drawContext.Theme.GaugeBackground).CreateGdiBrush(rect))
				e.Graphics.FillEllipse(brush, rect);

			// Stroke elliptic outline
			using (var brush =
				(Stroke ?? _drawContext.Theme.GaugeStroke).CreateGdiBrush(rect))
			using (var pen = new System.Drawing.Pen(brush,
				(float)(StrokeThickness ?? _drawContext.Theme.GaugeStrokeThickness)))
			{
				// Inset keeps the whole stroke inside the ellipse's bounding rectangle. A
				// thickness of 4 draws all 4 pixels inward instead of 2 on each side.
				pen.Alignment = PenAlignment.Inset;
				e.Graphics.DrawEllipse(pen, rect);
			}
		}

		/// <summary>
		/// Gets or sets the gauge instance.
		/// </summary>
		public OvalGauge Gauge
		{
			get { return _gauge; }
			set
			{
				// Rejecting null keeps _gauge set after construction. The old gauge's handlers are
				// removed before the new gauge is subscribed, so only the current gauge calls
				// back.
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
		/// _drawContext is non-null only while the gauge paints. _drawing covers the whole Draw
		/// call, including the restoration of pointer values.
		/// </summary>
		OvalGauge _gauge;
		RenderContext _drawContext;
		bool _drawing;
	}
}
