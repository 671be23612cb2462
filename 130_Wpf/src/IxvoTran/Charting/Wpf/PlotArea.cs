using System;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Simple canvas on which the themes will be applied.
	/// </summary>
	[ToolboxItem(false)]
	[TemplatePart(Name = "PlotAreaCanvas", Type = typeof(Canvas))]
	public class PlotArea : Control
	{
		#region Constructors

		static PlotArea()
		{
			// Points the default style lookup at this type so the theme supplies its template.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(PlotArea), new FrameworkPropertyMetadata(typeof(PlotArea)));
		}

		#endregion

		#region Routed Events

		/// <summary>
		/// Occurs when the Canvas is completed its initialization.
		/// </summary>
		internal event PlotAreaCanvasInitializedHandler PlotAreaCanvasInitialized
		{
			// Routed through the element so the bubbling event reaches containing charts.
			add { AddHandler(PlotAreaCanvasInitializedEvent, value); }
			remove { RemoveHandler(PlotAreaCanvasInitializedEvent, value); }
		}

		/// <summary>
		/// Occurs when the size of the Canvas is ready.
		/// </summary>
		internal event CanvasSizeInitializedHandler CanvasSizeInitialized
		{
			add { AddHandler(CanvasSizeInitializedEvent, value); }
			remove { RemoveHandler(CanvasSizeInitializedEvent, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PlotAreaCanvasInitialized"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PlotAreaCanvasInitializedEvent =
			EventManager.RegisterRoutedEvent("PlotAreaCanvasInitialized", RoutingStrategy.Bubble,
				typeof(PlotAreaCanvasInitializedHandler), typeof(PlotArea));

		/// <summary>
		/// Identifies the <see cref="CanvasSizeInitialized"/> routed event.
		/// </summary>
		public static readonly RoutedEvent CanvasSizeInitializedEvent =
			EventManager.RegisterRoutedEvent("CanvasSizeInitialized", RoutingStrategy.Bubble,
				typeof(CanvasSizeInitializedHandler), typeof(PlotArea));

		#endregion

		#region Methods

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template may lack a Canvas part named "PlotAreaCanvas"; the as-cast then yields
			// null and the event below still fires, so handlers must accept a null canvas.
			plotAreaCanvas = GetTemplateChild("PlotAreaCanvas") as Canvas;

			RaiseEvent(new ChartCanvasEventArgs(PlotArea.PlotAreaCanvasInitializedEvent, plotAreaCanvas));
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The size is raised before the base arrange, so handlers see the final size before
			// any child is arranged.
			RaiseEvent(new CanvasSizeEventArgs(PlotArea.CanvasSizeInitializedEvent, finalSize));
			base.ArrangeOverride(finalSize);

			// Returning finalSize unchanged makes the control take all the space offered,
			// regardless of what the base arrange reports.
			return finalSize;
		}

		#endregion

		private Canvas plotAreaCanvas;
	}
}
