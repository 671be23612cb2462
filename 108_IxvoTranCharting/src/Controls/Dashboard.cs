extern alias IxvoTranCommon;

using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using IxvoTran.Common;
using Xamarin.Forms;
using IxvoTran.Licensing;
using IxvoTran.Charting.Data;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using System.Runtime.CompilerServices;

namespace IxvoTran.Charting.Controls
{
	/// <summary>
	/// Control that can host one or more charts.
	/// </summary>
	/// 
	/// <threadsafety static="true" instance="false" />
	/// 
	public partial class Dashboard : AbsoluteLayout, RootControl
    {
		private Panel rootPanel;
		private Panel layoutPanel;
		private LayoutBuilder layoutBuilder;
		/// <summary>
		/// Tooltip background brush.
		/// </summary>
		[Obsolete("This field is obsolete. Use ToolTip.Brush instead.")]
		protected static IxvoTran.Drawing.Brush TooltipBrush = new SolidBrush(Xamarin.Forms.Color.White);
		/// <summary>
		/// Tooltip border pen.
		/// </summary>
		[Obsolete("This field is obsolete. Use ToolTip.Pen instead.")]
		protected static Pen TooltipPen = new Pen(Xamarin.Forms.Color.Black);
		/// <summary>
		/// Used to reduce invalidations when the mouse hovers component
		/// with empty tooltip or the same tooltip text over and over.
		/// </summary>
		string currentlyShownTooltip;
		ComponentController interactionController;
		ComponentAnimation interactionAnimation;

		Theme theme;
		bool isLayoutDirty = true;

		// background image support
		bool allowZoom = true;
		ImageComponent backgroundImage;

		internal bool suppressDataBind = true;

		// dynamic context
		private IGraphics gfxContext;
		private bool scaleApplied;

		string licenseKey = "";

		/// <summary>
		/// Initializes a new instance of the Dashboard class.
		/// </summary>
		public Dashboard()
		{
			Theme = new Theme();
			RootPanel = new SimplePanel();

			backgroundImage = new ImageComponent();
			backgroundImage.ImageAlign = IxvoTran.Drawing.ImageAlignment.Center;
			backgroundImage.HorizontalAlignment = Components.LayoutAlignment.Stretch;
			backgroundImage.VerticalAlignment = Components.LayoutAlignment.Stretch;
			backgroundImage.Visibility = Components.Visibility.Collapsed;

			RootPanel.Children.Add(backgroundImage);

			layoutPanel = new StackPanel
			{
				Orientation = Components.Orientation.Vertical,
				HorizontalAlignment = Components.LayoutAlignment.Stretch,
				VerticalAlignment = Components.LayoutAlignment.Stretch
			};

			RootPanel.Children.Add(layoutPanel);

			layoutBuilder = new LayoutBuilder(this);
			SizeChanged += OnSizeChanged;
		}

		/// <summary>
		/// Gets or sets the root panel.
		/// </summary>
		public Panel RootPanel
		{
			get 
			{
				return rootPanel;
			}
			set
			{
				// detach this control from the composition hierarchy
				if (rootPanel != null)
				{
					RootControl rc = rootPanel.ParentControl;
					if (rc == this)
						rootPanel.ParentControl = null;
				}

				rootPanel = value;

				// add this control to the composition hierarchy
				rootPanel.ParentControl = this;
			}
		}

		/// <summary>
		/// Gets the layout builder.
		/// </summary>
		public LayoutBuilder LayoutBuilder
		{
			get { return layoutBuilder; }
			private set
			{
				layoutBuilder = value;
			}
		}

		/// <summary>
		/// Gets or sets the panel that is used to group individual charts.
		/// </summary>
		public Panel LayoutPanel
		{
			get 
			{
				return layoutPanel;
			}
			set
			{
				layoutPanel = value;
			}
		}

		/// <summary>
		/// Runs the data binding steps of the control.
		/// 
		/// The method has no effect while data binding is suppressed.
		/// </summary>
		public void DataBind()
		{
			if (suppressDataBind)
				return;

			BeginDataBind();
			DataBindCore();
			EndDataBind();
		}

		internal virtual void DataBindCore()
		{

		}

		internal virtual void BeginDataBind()
		{

		}

		internal virtual void EndDataBind()
		{

		}

		/// <summary>
		/// Draws the control and its contents.
		/// </summary>
		public void Paint(IGraphics graphics, Rectangle rect)
		{
			rect = DeviceToDoc(rect);
			Draw(graphics, rect, rect);
		}

		/// <summary>
		/// Draws the control and its contents.
		/// </summary>
		protected virtual void Draw(
			IGraphics g, Rectangle layoutRect,
			Rectangle clipRect)
		{
			DataBind();

			// Shifts the clip rectangle into layout-relative space, because drawing is later
			// translated by layoutRect.X/Y.
			clipRect.X = clipRect.X - layoutRect.X;
			clipRect.Y = clipRect.Y - layoutRect.Y;

			RenderContext context = CreateRenderContext(g, clipRect);
			// Each plot's data ranges must be reset and measured before Measure/Arrange, and
			// adjusted only afterwards. Reordering these visits would leave axes working from
			// stale ranges.
			rootPanel.Visit(new StartMeasureVisitor(context));
			rootPanel.Visit(new MeasureDataRangesVisitor(context));
			// Measure/Arrange run only after InvalidateLayout, a size change or a theme change has
			// set the flag, so ordinary repaints reuse the previous arrangement.
			if (isLayoutDirty)
			{
				rootPanel.Measure(layoutRect.Width, layoutRect.Height, context);
				rootPanel.Arrange(0, 0, layoutRect.Width, layoutRect.Height, context);
				isLayoutDirty = false;
			}
			rootPanel.Visit(new AdjustDataRangesVisitor(context));

			// The whole layout rectangle is filled with BackgroundColor before any component
			// draws, so the background image and charts paint on top of it.
			SolidBrush background = new SolidBrush(BackgroundColor);
			g.FillRectangle(background, layoutRect);

			if (rootPanel.Visibility == Components.Visibility.Visible)
			{
				// Translates the context graphics, which is the same object as g, so the root
				// panel can draw at its own origin. This translation is not undone before the
				// interaction overlay or the design message are drawn.
				context.Graphics.TranslateTransform(layoutRect.X, layoutRect.Y);
				rootPanel.Draw(context);
			}

			if (interactionController != null)
			{
				// Interaction feedback is drawn in the coordinates of the component that owns the
				// controller, so the graphics state is saved, offset to that component's root
				// position, and then restored.
				Point offset = interactionController.Component.LocalToRoot(new Point(0, 0));
				object state = g.Save();
				g.TranslateTransform(offset.X, offset.Y);
				interactionController.DrawInteraction(g);
				g.Restore(state);
			}

			DrawTooltip(context);

			// Without a valid license, a red notice is drawn in the top-right corner over
			// everything else on every paint.
			if (!IsLicenseValid)
			{
				DrawDesignMessage(g, DesignMessage + Environment.NewLine + ProductsVersionMessage);
			}
		}

		private void DrawDesignMessage(IGraphics graphics, string message)
		{
			Xamarin.Forms.Font font = Xamarin.Forms.Font.SystemFontOfSize(10).WithAttributes(FontAttributes.Bold);
			StringFormat format = new StringFormat
			{
				HorizontalAlignment = IxvoTran.Drawing.HorizontalAlignment.Right,
				VerticalAlignment = IxvoTran.Drawing.VerticalAlignment.Top
			};

			graphics.DrawString(message, font, Brushes.Red, DoubleRect, format);
		}

		/// <summary>
		/// Creates rendering context that is suitable for the current control.
		/// </summary>
		/// <param name="graphics">Graphics object to create the context for.</param>
		/// <param name="clipRect">Clipping region in the context.</param>
		/// <returns>New RenderContext instance.</returns>
		protected virtual RenderContext CreateRenderContext(
			IGraphics graphics, Rectangle clipRect)
		{
			return new RenderContext(clipRect, Theme) { Graphics = graphics };
		}

		private HitResult PlotHitTest(Point location, Plot plot)
		{
			if (plot != null)
			{
				foreach (SeriesRenderer renderer in plot.SeriesRenderers)
				{
					// A context without graphics is enough for hit testing. The bounds are the
					// control's full size in its own units.
					RenderContext context = CreateRenderContext(null, DoubleRect);

					context.Component = plot;
					// Renderers hit-test in plot-local coordinates, so the root-space point is
					// converted first. The first renderer that reports a hit wins.
					Point local = plot.RootToLocal(new Point(location.X, location.Y));
					HitResult result = renderer.HitTest(context, local);
					if (result != null)
					{
						result.Plot = plot;
						return result;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns information about the data item found at the specified position.
		/// 
		/// If no element matches the specified location, the method returns null.
		/// </summary>
		/// <param name="location">Pixel location to check.</param>
		/// <returns>Data item occupying the position specified by the input parameters.</returns>
		public HitResult HitTest(Point location)
		{
			// Only a Plot can yield a data item. Any other component, or no component, makes the
			// cast null and the result null.
			Plot plot = rootPanel.HitTest(location.X, location.Y) as Plot;

			return PlotHitTest(location, plot);
		}

		/// <summary>
		/// Occurs when a data item has been clicked by the user.
		/// </summary>
		public event EventHandler<HitResult> DataItemClicked;

		#region IRootControl Members

		/// <summary>
		/// Occurs when the control needs to be repainted.
		/// </summary>
		public event EventHandler<RepaintEventArgs> Repaint;

		private void OnDataItemClicked(HitResult hitResult)
		{
			if (DataItemClicked != null) { DataItemClicked(this, hitResult); }
		}

		/// <summary>
		/// Handles Xamarin touch down event.
		/// </summary>
		/// <param name="id">Touch identifier.</param>
		/// <param name="location">Touch location.</param>
		/// <param name="size">Touch area original size.</param>
		/// <param name="time">Event arrival time.</param>
		/// <param name="mask">Pressing flags of the buttons on the mouse.</param>
		/// <param name="flags">Extended key flags.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleTouchDown(int id, Point location, Size size, int time, int mask, int flags)
		{
            // Touch coordinates arrive in device units and are converted to document units before
            // any hit testing. If no graphics context exists yet, they pass through unchanged.
            location = DeviceToDoc(location);

			Components.Component target = rootPanel.HitTest(location.X, location.Y);
			Components.Component component = target;
			if (component == null)
				return;

			RenderContext context = CreateRenderContext(null, DoubleRect);
			context.Component = component;

			// A new touch stops any animation left running by the previous gesture, so it cannot
			// keep changing the chart while a new controller takes over.
			if (interactionAnimation != null)
			{
				interactionAnimation.Stop();
				interactionAnimation = null;
			}

			// The controller can be null for components that support no interaction. The touch is
			// then ignored apart from stopping the animation.
			interactionController = component.CreateController(context);

			Point componentSpaceLocation = component.RootToLocal(location);
			if (interactionController != null)
				interactionController.OnMouseDown(
					componentSpaceLocation.X, componentSpaceLocation.Y);
		}

		/// <summary>
		/// Handles Xamarin touch move event.
		/// </summary>
		/// <param name="id">Touch identifier.</param>
		/// <param name="location">Touch location.</param>
		/// <param name="size">Touch area original size.</param>
		/// <param name="time">Event arrival time.</param>
		/// <param name="mask">Pressing flags of the buttons on the mouse.</param>
		/// <param name="flags">Extended key flags.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleTouchMove(int id, Point location, Size size, int time, int mask, int flags)
		{
            location = DeviceToDoc(location);

			UpdateTooltip();

			if (interactionController != null)
			{
				// Legend controllers receive root-space coordinates on move, unlike other
				// controllers, which get component-local ones.
				if (interactionController is LegendController)
				{
					interactionController.OnMouseMove(location.X, location.Y);
					return;
				}

			    Point componentSpaceLocation = 
					interactionController.Component.RootToLocal(location);

				interactionController.OnMouseMove(
					componentSpaceLocation.X, componentSpaceLocation.Y);
				return;
			}

			// handle tooltips
			HitResult result = HitTest(location);
			if (result != null && result.Plot != null)
				result.Plot.HighlightedItem = result;

			// The control is repainted only when the tooltip text changes, including changes to or
			// from null, so hovering over the same component does not cause repeated
			// invalidations.
			string tooltip = GetTooltip(location.X, location.Y);
			ToolTip.Text = tooltip;
			ToolTip.Position = location;
			if (tooltip != currentlyShownTooltip)
			{
				currentlyShownTooltip = tooltip;
				Invalidate();
			}
		}

		private string GetTooltip(double x, double y)
		{
			Components.Component target = rootPanel.HitTest(x, y);
			Components.Component tooltipComponent = target;
			if (tooltipComponent != null)
				return tooltipComponent.ToolTip;

			return null;
		}

		private void DrawTooltip(RenderContext context)
		{
			if (!string.IsNullOrEmpty(ToolTip.Text))
			{
				var location = ToolTip.Position;
				var text = ToolTip.Text;

				DrawTooltip(context, location, text);
			}
		}

		private void DrawTooltip(RenderContext context, Point location, string text)
		{
			IGraphics g = context.Graphics;

			Xamarin.Forms.Font font = ToolTip.Font;
			// int.MaxValue as the width limit keeps the text on one line.
			Size textSize = g.MeasureString(text, font, int.MaxValue, StringFormat.Default);

			textSize.Width += ToolTip.HorizontalPadding * 2.0;
			textSize.Height += ToolTip.VerticalPadding * 2.0;

			// The box sits above and to the left of the touch point by default. For example, a
			// 60x20 text box with zero offsets spans from (x-60, y-20) to (x, y). The offsets
			// shift it from there.
			double dx1 = -textSize.Width + ToolTip.HorizontalOffset;
			double dy1 = -textSize.Height + ToolTip.VerticalOffset;

			Point textPoint = new Point(
				location.X + ToolTip.HorizontalPadding + dx1,
				location.Y + ToolTip.VerticalPadding + dy1);
			Point tooltipPoint = new Point(location.X + dx1, location.Y + dy1);

			Rectangle background = new Rectangle(tooltipPoint, textSize);

			// Null ToolTip members fall back to white fill, black text and a black border.
			IxvoTran.Drawing.Brush brush = ToolTip.Brush != null ? ToolTip.Brush : Brushes.White;
			IxvoTran.Drawing.Brush textBrush = ToolTip.TextBrush != null ? ToolTip.TextBrush : Brushes.Black;
			Pen pen = ToolTip.Pen != null ? ToolTip.Pen : new Pen(Xamarin.Forms.Color.Black);

			g.FillRectangle(brush, background);
			g.DrawRectangle(pen, background);
			g.DrawString(text, font, textBrush, textPoint.X, textPoint.Y);
		}


		private void UpdateTooltip()
		{
			// Cleared on every touch move, so a tooltip set during an earlier move does not
			// persist.
			ToolTip.Text = null;
			ToolTip.Position = new Point();
		}

		/// <summary>
		/// Handles Xamarin touch up event.
		/// </summary>
		/// <param name="id">Touch identifier.</param>
		/// <param name="location">Touch location.</param>
		/// <param name="size">Touch area original size.</param>
		/// <param name="time">Event arrival time.</param>
		/// <param name="mask">Pressing flags of the buttons on the mouse.</param>
		/// <param name="flags">Extended key flags.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleTouchUp(int id, Point location, Size size, int time, int mask, int flags)
		{
            location = DeviceToDoc(location);

			if (interactionController != null)
			{
			    Point componentSpaceLocation = 
                    interactionController.Component.RootToLocal(location);

				interactionController.OnMouseUp(
					componentSpaceLocation.X, componentSpaceLocation.Y);

				// The controller is released on touch up, but any animation it started is kept so
				// the next touch down can stop it.
				interactionAnimation = interactionController.GetRunningAnimation();

				interactionController = null;
			}
		}

		#endregion

		#region IRootControl Members

		/// <summary>
		/// Marks the layout as invalid and repaints the control.
		/// </summary>
		public void InvalidateLayout(Components.Component panel)
		{
			isLayoutDirty = true;
			Invalidate();
		}

		/// <summary>
		/// Repaints the specified area of the control.
		/// </summary>
		public void Invalidate(Rectangle rect, Components.Component panel)
		{
			// Casting to int truncates the fractional part, for example 10.7 becomes 10, so the
			// repainted area can be up to one unit smaller than the requested one.
			Rectangle r = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);

			Invalidate(r);
		}

		/// <summary>
		/// Repaints the control.
		/// </summary>
		public void Invalidate()
		{
			// An empty rectangle is passed to Repaint handlers to request a repaint of the whole
			// control.
			OnRepaint(new RepaintEventArgs(new Rectangle()));
		}

		/// <summary>
		/// Repaints the specified area of the control.
		/// </summary>
		/// <param name="rect">The area to repaint.</param>
		public void Invalidate(Rectangle rect)
		{
			OnRepaint(new RepaintEventArgs(rect));
		}

		/// <summary>
		/// Raises the Repaint event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnRepaint(RepaintEventArgs e)
		{
			if (Repaint != null) { Repaint(this, e); }
		}

		#endregion

		#region IThemeSupport Members

		/// <summary>
		/// Gets or sets the theme used to render this control.
		/// </summary>
		public Theme Theme
		{
			get { return theme; }
			set
			{
				// The setter dereferences value, so assigning null throws. Returning early when
				// the same theme is assigned keeps the handler from being subscribed twice.
				if (theme == value)
					return;

				if (theme != null)
				{
					theme.PropertyChanged -= OnThemeChanged;
				}

				theme = value;

				theme.PropertyChanged += OnThemeChanged;
			}
		}

		private void OnThemeChanged(object sender, PropertyChangedEventArgs e)
		{
			this.InvalidateLayout(rootPanel);
		}

		#endregion

		#region Background image support

		/// <summary>
		/// Gets or sets the image displayed as background.
		/// </summary>
		public ImageSource BackgroundImage
		{
			get { return backgroundImage.Image; }
			set
			{
				backgroundImage.Image = value;
				// A null image collapses the component so it takes no space in layout.
				backgroundImage.Visibility = value != null ?
					Components.Visibility.Visible : Components.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Controls whether the background image is stretched to fit the control size.
		/// </summary>
		public bool BackgroundImageAutoSize
		{
			get { return backgroundImage.AutoSize; }
			set { backgroundImage.AutoSize = value; }
		}

		/// <summary>
		/// Controls the background image alignment within the control bounds.
		/// </summary>
		public ImageAlignment BackgroundImageAlign
		{
			get { return backgroundImage.ImageAlign; }
			set { backgroundImage.ImageAlign = value; }
		}

		/// <summary>
		/// Enables or disables zooming.
		/// </summary>
		public bool AllowZoom
		{
			get { return allowZoom; }
			set
			{
				if (allowZoom == value)
					return;

				allowZoom = value;
			}
		}

		#endregion

		#region Licensing

		/// <summary>
		/// Sets the license key required to the use the component.
		/// </summary>
		/// <remarks>
		/// By default returns empty string.
		/// </remarks>
		[DefaultValue("")]
		public string LicenseKey
		{
			get
			{
				return licenseKey;
			}

			set
			{
				// The key is registered with the license manager only when it changes. Assigning
				// the same key again has no effect.
				if (licenseKey == value)
					return;

				licenseKey = value;
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		private bool IsLicenseValid
		{
			get
			{
				// FirstOrDefault returns null when the assembly has no ReleaseDateAttribute, and
				// calling ToDateTime on that null throws.
				DateTime releaseDate = ((ReleaseDateAttribute)typeof(Dashboard).GetTypeInfo().Assembly.GetCustomAttributes(
					typeof(ReleaseDateAttribute)).FirstOrDefault()).ToDateTime();

				return IxvoTran.Licensing.LicenseManager.CheckLicense(
						releaseDate,
						FeatureId.FullToolkit,
						FeatureId.FullVersion) == KeyValidity.Valid;
			}
		}
		#endregion

		Rectangle DoubleRect
		{
			get
			{
				return new Rectangle(0, 0, this.Width, this.Height);
			}
		}			

		/// <summary>
		/// Scales the graphics so that its DPI matches the DPI of the device.
		/// </summary>
		/// <param name="graphics">The graphics object to scale.</param>
		public void SetTransform(IGraphics graphics)
		{
			IDisplayService service = Xamarin.Forms.DependencyService.Get<IPlatformProvider>().GetDisplayService();
			// The scale is the graphics DPI divided by the display DPI. For example, 320 over 160
			// gives a 2x scale.
			graphics.ScaleTransform(graphics.DpiX / service.DpiX, graphics.DpiY / service.DpiY);
		}

		internal Point DeviceToDoc(Point point)
		{
			IGraphics g = FindGraphics();
			if (g == null)
				return point;

			return IxvoTranCommon::IxvoTran.Utilities.DeviceToDoc(g, point);
		}

		internal Rectangle DeviceToDoc(Rectangle rect)
		{
			IGraphics g = FindGraphics();
			if (g == null)
				return rect;

			return IxvoTranCommon::IxvoTran.Utilities.DeviceToDoc(g, rect);
		}

		// Returns a graphics object whose DPI is scaled to match that of the device.
		internal IGraphics FindGraphics()
		{
			IGraphics g = GetGraphics();

			if (g == null) return null;

			if (this.scaleApplied == false)
			{
				this.SetTransform(g);

				// On Android the scale flag is never set, so the transform is applied again on
				// every call. On other platforms it is applied once per graphics context.
				if (PlatformProvider.PlatformType != PlatformType.Android)
					scaleApplied = true;
			}

			return g;
		}

		/// <summary>
		/// Gets the graphics object used to measure and convert coordinates.
		/// </summary>
		/// <returns>The graphics object, or null if no context is available yet.</returns>
		public IGraphics GetGraphics()
		{
			if (gfxContext != null)
				return gfxContext;

			if (!GraphicsFactory.IsContextReady)
				return null;

			gfxContext = GraphicsFactory.CreateGraphics();
			// A fresh context has had no transform applied yet, so scaling must run again on it.
			scaleApplied = false;

			return gfxContext;
		}

		void OnSizeChanged(object sender, EventArgs e)
		{
			// A resize invalidates the arranged layout, so the next Draw measures and arranges
			// again.
			isLayoutDirty = true;
			Invalidate();
		}

		private class StartMeasureVisitor : ComponentVisitor
		{
			private readonly RenderContext context;

			public StartMeasureVisitor(RenderContext context)
			{
				this.context = context;
			}

			public override void VisitPlot(Plot plot)
			{
				plot.StartMeasureData(context);
			}
		}

		private class MeasureDataRangesVisitor : ComponentVisitor
		{
			private readonly RenderContext context;

			public MeasureDataRangesVisitor(RenderContext context)
			{
				this.context = context;
			}

			public override void VisitPlot(Plot plot)
			{
				plot.MeasureDataRanges(context);
			}
		}

		private class AdjustDataRangesVisitor : ComponentVisitor
		{
			private readonly RenderContext context;

			public AdjustDataRangesVisitor(RenderContext context)
			{
				this.context = context;
			}

			public override void VisitPlot(Plot plot)
			{
				plot.AdjustDataRanges(context);
			}
		}
	}

	/// <summary>
	/// Chart with presentation in the shape of a funnel.
	/// </summary>
	public class FunnelChart : Chart
	{
        private FunnelRenderer funnelRenderer;

		/// <summary>
		/// Initializes a new instance of the FunnelChart class.
		/// </summary>
		public FunnelChart()
			:this(new FunnelRenderer((Series)null)) { }

		private FunnelChart(FunnelRenderer renderer)
			: base(renderer)
		{
			this.funnelRenderer = renderer;
			// Legend entries represent the individual elements of the series rather than the
			// series as a whole.
			LegendRenderer.ShowSeriesElements = true;
		}

		internal override void BeginDataBind()
		{
			// The series is cleared before binding so that stale data is not shown if binding
			// produces nothing. Only the first data-bound series is shown afterwards.
			this.Series = null;
		}

		internal override void EndDataBind()
		{
			if (this.DataBoundSeries.Count > 0)
				this.Series = DataBoundSeries[0];
		}

		/// <summary>
		/// Gets or sets the series displayed in the funnel.
		/// </summary>
		public virtual Series Series
		{
			get
			{
				return funnelRenderer.Series;
			}
			set
			{
				funnelRenderer.Series = value;
			}
		}

		/// <summary>
		/// Gets the renderer for the funnel chart.
		/// </summary>
		protected override SeriesRenderer SeriesRenderer
		{
			get { return funnelRenderer; }
		}

		/// <summary>
		/// Gets or sets the spacing between funnel sectors.
		/// </summary>
		public int SegmentSpacing
		{
			get
			{
				FunnelRenderer renderer = funnelRenderer;
				return renderer != null ? renderer.SegmentSpacing : 0;
			}
			set
			{
				FunnelRenderer renderer = funnelRenderer;
				if (renderer != null && renderer.SegmentSpacing != value)
				{
					renderer.SegmentSpacing = value;
					// Spacing and stem width trigger a repaint on change. Dimension only updates
					// the renderer and requests no repaint.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the funnel's stem.
		/// </summary>
		public float StemWidth
		{
			get
			{
				FunnelRenderer renderer = funnelRenderer;
				return renderer != null ? renderer.StemWidth : 0;
			}
			set
			{
				FunnelRenderer renderer = funnelRenderer;
				if (renderer != null && renderer.StemWidth != value)
				{
					renderer.StemWidth = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the dimension of the funnel.
		/// </summary>
		public int Dimension
		{
			get
			{
				FunnelRenderer renderer = funnelRenderer;
				return renderer != null ? renderer.Dimension : 0;
			}
			set
			{
				FunnelRenderer renderer = funnelRenderer;
				if (renderer != null && renderer.Dimension != value)
				{
					renderer.Dimension = value;
				}
			}
		}
	}
}
