using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;

using IxvoTran.Reporting;
using IxvoTran.Reporting.Design;

/// <summary>
/// Designer for section container controls with a collapsible header.
/// </summary>
/// <remarks>
/// Supports resizing the section by dragging its header.
/// </remarks>
internal class SectionHeaderDesigner : ContainerDesigner
{
	/// <summary>
	/// The default height of the header part of the layout.
	/// </summary>
	public const int DefaultHeaderSize = 24;

	private string title;
	private bool includeName;
	private bool expanded;
	/// <summary>
	/// Header height converted to view units; null means it must be recomputed on the next
	/// HeaderSize read.
	/// </summary>
	private float? cachedHeaderSize;

	/// <summary>
	/// Creates an instance of SectionHeaderDesigner.
	/// </summary>
	public SectionHeaderDesigner()
	{
		// Sections start expanded so their children are hit-tested and drawn until the user
		// collapses them.
		expanded = true;
		title = "";
		includeName = false;
	}

	///
	protected override void PreFilterProperties(IDictionary properties)
	{
		base.PreFilterProperties(properties);

		// add properties
		properties["Expanded"] = TypeDescriptor.CreateProperty(
			GetType(), "Expanded", typeof(bool), new Attribute[0]);

		// HeaderSize is exposed as a designer property so it can be read through the component's
		// property descriptors.
		properties["HeaderSize"] = TypeDescriptor.CreateProperty(
			GetType(), "HeaderSize", typeof(float), new Attribute[0]);
	}

	///
	public override void Initialize(IComponent component)
	{
		base.Initialize(component);

		// register event handlers
		if (NotifyService != null)
		{
			// Zoom, scroll and unit changes all alter the view-unit header height, so each one
			// clears the cache.
			NotifyService.ZoomFactorChanged += new System.EventHandler(OnZoomFactorChanged); 
            NotifyService.ScrollChanged += new EventHandler(OnScrollChanged); 
            NotifyService.MeasureUnitChanged += new System.EventHandler(OnMeasureUnitChanged); 
		}
		else if (DesignerHost != null)
			DesignerHost.LoadComplete += new System.EventHandler(OnDesignerLoaded);
	}

	/// <summary>
	/// Runs once after loading when the notify service was unavailable during Initialize, then
	/// unhooks itself so handlers are never added twice.
	/// </summary>
	void OnDesignerLoaded(object sender, System.EventArgs ea)
	{
		// unregister event handlers
		if (DesignerHost != null)
			DesignerHost.LoadComplete -= new System.EventHandler(OnDesignerLoaded);

		// register event handlers
		if (NotifyService != null)
		{
			NotifyService.ZoomFactorChanged += new System.EventHandler(OnZoomFactorChanged); 
            NotifyService.ScrollChanged += new EventHandler(OnScrollChanged); 
            NotifyService.MeasureUnitChanged += new System.EventHandler(OnMeasureUnitChanged); 
		}
	}

	void OnZoomFactorChanged(object sender, System.EventArgs ea)
	{
		// Cleared instead of recomputed here so the next read uses the current transform.
		cachedHeaderSize = null;
	}

	void OnScrollChanged(object sender, System.EventArgs ea)
	{
		cachedHeaderSize = null;
	}

	void OnMeasureUnitChanged(object sender, System.EventArgs ea)
	{
		cachedHeaderSize = null;
	}

	///
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// unregister event handlers
			if (DesignerHost != null)
				DesignerHost.LoadComplete -= new System.EventHandler(OnDesignerLoaded);

			if (NotifyService != null)
			{
				// Removing a new delegate works because delegate equality compares target and
				// method.
				NotifyService.ZoomFactorChanged -= new System.EventHandler(OnZoomFactorChanged);
                NotifyService.ScrollChanged -= new EventHandler(OnScrollChanged);   
				NotifyService.MeasureUnitChanged -= new System.EventHandler(OnMeasureUnitChanged);
			}
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// The object that identifies the glyph for resizing a section through its header.
	/// </summary>
	protected static readonly object ResizeHandleKey = new object();

	/// <summary>
	/// The object that identifies the glyph for expanding or collapsing a section.
	/// </summary>
	protected static readonly object ToggleHandleKey = new object();


	#region IDesigner methods
	/// <summary>
	/// Resizes the section.
	/// </summary>
	/// <param name="glyphId">The id of the control handle being dragged.</param>
	/// <param name="dx">Horizontal distance dragged.</param>
	/// <param name="dy">Vertical distance dragged.</param>
	/// <param name="dw">Horizontal size increment.</param>
	/// <param name="dh">Vertical size increment.</param>
	public override void SetBounds(object glyphId, float dx, float dy, float dw, float dh)
	{
		// Header drag changes only the owning component's height; dx, dw and dh are ignored.
		if (glyphId == ResizeHandleKey)
		{
			// resize section
			IDesignerHost host = DesignerHost;
			if (host == null)
				return;

			// Resolution walks up through parent SectionHeaderDesigners; if no override answers,
			// the result is null and the drag does nothing.
			IComponent component = GetOwningHeaderComponent(Component);
			if (component == null)
				return;

			PropertyDescriptor descriptor = GetPropertyDescriptor(component, "BoundingBox");
			if (descriptor == null)
				return;

			RectangleF box = (RectangleF)descriptor.GetValue(component);

			// Example: height 100 dragged by 7 with a grid of 5 gives 107, rounded to the grid.
			box.Height += dy;
			if (SnapToGrid)
			{
				SizeF grd = GridSizeInReportUnits;
				box.Height = DrawingHelpers.RoundToGrid(box.Height, grd.Height);
			}

			// A transaction makes the resize a single undo step named after the section.
			using (DesignerTransaction transaction = host.CreateTransaction(
				SR.GetSR(SR.SR_OP_SectionResized) + Component.Site.Name)) 
			{
				descriptor.SetValue(component, box);
				transaction.Commit();
			}
		}
		else if (glyphId != ReportItemDesigner.SentinelObject)
			// resize control both vertically and horizontally
			base.SetBounds(glyphId, dx, dy, dw, dh);
	}

	/// <summary>
	/// Gets the component whose size is changed by dragging the header.
	/// </summary>
	/// <param name="component">The component being edited.</param>
	/// <returns>The component to resize, or null.</returns>
	protected virtual IComponent GetOwningHeaderComponent(IComponent component)
	{
		IDesignerHost host = DesignerHost;
		if (host == null)
			return null;

		SectionHeaderDesigner parentDesigner = host.GetDesigner(Parent) as SectionHeaderDesigner;
		if (parentDesigner == null)
			return null;

		return parentDesigner.GetOwningHeaderComponent(component);
	}

	///
	public override bool HitTest(HitTestContext hitTest)
	{
		// Read once so the cache is filled before the header rectangle and glyph offsets are
		// computed.
		float headerSize = HeaderSize;

		// Collapsed sections skip children so hidden elements cannot be picked.
		if (Expanded)
		{
			// check children first
			if (base.HitTest(hitTest))
				return true;
		}

		// The header sits above BoundingBox, from Position down to BoundingBox.Y.
		RectangleF header = new RectangleF(0, Position, ContentSize.Width, headerSize);
		if (header.Contains(hitTest.X, hitTest.Y))
		{
			Image glyph = IxvoTran.Reporting.Design.Resources.Plus;
			if (Expanded)
				glyph = IxvoTran.Reporting.Design.Resources.Minus;

			// The glyph offset and size are converted the same way DrawItem converts them, so the
			// clickable area matches the drawn image.
			float ox = hitTest.TransformLength(8);
			SizeF size = new SizeF(
				hitTest.TransformLength(glyph.Width), 
				hitTest.TransformLength(glyph.Height));

			PointF delta = new PointF(ox, 
				headerSize / 2 - size.Height / 2);

			RectangleF expander = new RectangleF(delta.X, 
				Position + delta.Y, size.Width, size.Height); 

 			// The toggle glyph takes priority over the resize handle inside the header.
 			if (expander.Contains(hitTest.X, hitTest.Y))
			{
				hitTest.HitGlyph = ToggleHandleKey;
				hitTest.HitElement = Component;
				return true;
			}

            // Header clicks select the section even when resizing is refused.
            hitTest.HitElement = Component;

			// allow resizing if the handlers confirm it
			if (OnHeaderMoving())
			{
				// A locked section is still hit but offers no resize glyph.
				if (!Locked)
					hitTest.HitGlyph = ResizeHandleKey;

				return true; // HTSTATUS
			}
		}

		return false;
	}

	///
	public override bool CanAcceptChild(object glyphId)
	{
		// The toggle glyph is handled here: a click flips Expanded through its descriptor so the
		// change goes through the component model.
		if (glyphId == ToggleHandleKey)
		{
			PropertyDescriptor expanded = GetPropertyDescriptor(Component, "Expanded");

			if (expanded == null)
				return false;

			// toggle value
			bool value = !(bool)expanded.GetValue(Component);
			expanded.SetValue(Component, value);

			return true;
		}
		
		return false;
	}

	///
	public override Cursor GetCursor(object glyphId)
	{
		if (glyphId == ResizeHandleKey)
			// this button is vertical
			return Cursors.SizeNS;

		if (glyphId == ToggleHandleKey)
			return Cursors.Hand;

		return base.GetCursor(glyphId);
	}

	#endregion

	#region IDesignerLayerProvider methods

	///
	public override void DrawItem(Graphics graph, DrawContext context) 
	{
		IReportView transformSrv = TransformService;
		if (transformSrv == null)
			return;

		// cache old graphics state
		System.Drawing.Drawing2D.GraphicsState saved = graph.Save();

		float headerSize = HeaderSize;
		// Origin moved to the top of the content area, which is below the header.
		graph.TranslateTransform(0, Position + headerSize);

		Brush shadowBrush = new SolidBrush(Color.FromArgb(50, Color.Black));
		float br = transformSrv.GetNumericalPart(5);

		if (Expanded)
		{
			// draw shadow
			RectangleF rightShadow = new RectangleF  
				(ContentSize.Width, br, br, ContentSize.Height);
			RectangleF bottomShadow = new RectangleF  
				(br, ContentSize.Height, ContentSize.Width - br, br);

			graph.FillRectangle(shadowBrush, rightShadow);
			graph.FillRectangle(shadowBrush, bottomShadow);

			// draw children
			graph.TranslateTransform(0, -(Position + headerSize));
			base.DrawItem(graph, context);
			graph.TranslateTransform(0, Position + headerSize);
		}

		// Origin now at the header top for the header drawing below.
		graph.TranslateTransform(0, -headerSize);

		// draw header
		RectangleF shadowHeader = new RectangleF (ContentSize.Width, br, br, headerSize);
		graph.FillRectangle(shadowBrush, shadowHeader);
		// When collapsed, the bottom shadow goes under the header because no content is drawn.
		if (!Expanded) 
		{
			RectangleF shadowBack = new RectangleF (br, headerSize, 
				ContentSize.Width - br, br);
			graph.FillRectangle(shadowBrush, shadowBack);
		}

		Pen borders = new Pen(SystemColors.ControlDark, 0);
		RectangleF headerRect = new RectangleF(0, 0, ContentSize.Width, headerSize);
		// Snapping can produce an empty rectangle, and a gradient brush cannot be built on one,
		// hence the size check.
		headerRect = DrawingHelpers.SnapRectangleToPixels(headerRect, graph);

		if (headerRect.Width > 0 && headerRect.Height > 0) 
		{
			System.Drawing.Drawing2D.LinearGradientBrush back = 
                new System.Drawing.Drawing2D.LinearGradientBrush(headerRect, 
				DrawingHelpers.AdjustBrightness(SystemColors.Control, 0.75f),
				SystemColors.Control, 90);

			graph.FillRectangle(back, 0, 0, headerRect.Width, headerSize);
			graph.DrawRectangle(borders, 0, 0, headerRect.Width, headerSize);

			back.Dispose();
		}

		borders.Dispose();

		Image expander = IxvoTran.Reporting.Design.Resources.Plus;
		if (Expanded)
			expander = IxvoTran.Reporting.Design.Resources.Minus;

		float ox = transformSrv.GetNumericalPart(8);
		SizeF size = new SizeF(
			transformSrv.GetNumericalPart(expander.Width), 
			transformSrv.GetNumericalPart(expander.Height));

		PointF delta = new PointF(ox, headerSize / 2 - size.Height / 2);

		delta = DrawingHelpers.SnapPointToPixels(delta, graph);

		graph.DrawImage(expander, delta.X, delta.Y, size.Width, size.Height);

		StringFormat format = new StringFormat();
		format.Alignment = StringAlignment.Near;
		format.LineAlignment = StringAlignment.Center; 

		Font captionFont = new Font(SystemFonts.CaptionFont.Name, 
			transformSrv.GetNumericalPart(SystemFonts.CaptionFont.Size * 1.35f),
			SystemFonts.CaptionFont.Style, GraphicsUnit.World);

		// The two localized formats take one or two arguments depending on whether the section
		// name is shown.
		string title = IncludeName ? 
			string.Format(Localizer.GetString("RptSectionDesigner.Title5"), this.title, this.Name) 
            : string.Format(Localizer.GetString("RptSectionDesigner.Title6"), this.title);

		graph.DrawString(
			title, captionFont, SystemBrushes.ControlText, new RectangleF (
				ox + size.Width, 0, ContentSize.Width, headerSize), format);
		captionFont.Dispose();
		format.Dispose();

		shadowBrush.Dispose();
		graph.Restore(saved);
	}

	///
	public override void PaintSelection(Graphics graph)
	{
		// Collapsed sections show no selection frame around their hidden content.
		if (!Expanded)
			return;

		base.PaintSelection(graph);
	}

	///
	public override void DrawConnector(Graphics graph, object glyphId, PointF p1, PointF p2)
	{
		IReportView transformSrv = TransformService;
		if (transformSrv == null)
			return;

		if (glyphId == ResizeHandleKey)
		{
			// draw pseudo-resizing connection
			if (transformSrv != null)
			{
				IComponent component = GetOwningHeaderComponent(Component);
				if (component == null)
					return;
				PropertyDescriptor bounds = GetPropertyDescriptor(component, "BoundingBox");

				if (bounds == null)
					return;

				RectangleF box = (RectangleF)bounds.GetValue(component);
				// While dragging, p1.Y is used as the height change, giving the same preview as
				// SetBounds with the same grid rounding.
				box.Height += p1.Y;

				if (SnapToGrid)
				{
					SizeF grd = GridSizeInReportUnits;
					box.Height = DrawingHelpers.RoundToGrid(box.Height, grd.Height);
				}

				// The preview bar has the header height and is placed just under the resized box.
				graph.FillRectangle(ReportItemDesigner.SelectionBrush, box.Left, box.Bottom, box.Width, HeaderSize);
			}
		}
		else if (glyphId == ReportItemDesigner.SentinelObject)
		{
			return;
		}
		else
			base.DrawConnector(graph, glyphId, p1, p2);
	}

	#endregion


	/// <summary>
	/// Invokes <see cref="HeaderMoving"/> event.
	/// </summary>
	/// <param name="ea"></param>
	protected virtual void OnHeaderMoving(ConfirmEventArgs ea)
	{
		if (HeaderMoving != null)
			HeaderMoving(this, ea);
	}

	/// <summary>
	/// Resizing is allowed only when a HeaderMoving handler sets Confirm; with no subscribers the
	/// result is the default of ConfirmEventArgs.
	/// </summary>
	private bool OnHeaderMoving()
	{
		ConfirmEventArgs ea = new ConfirmEventArgs();
		OnHeaderMoving(ea);
		return ea.Confirm;
	}

	/// <summary>
	/// Occurs when the section is about to be resized through its header.
	/// </summary>
	public event EventHandler<ConfirmEventArgs> HeaderMoving;


	#region properties

	///
	protected override ReportItemAdorner.HandleFlags EnabledHandles
	{
		get 
		{
			return ReportItemAdorner.HandleFlags.Moving | ReportItemAdorner.HandleFlags.Sizing | 
				ReportItemAdorner.HandleFlags.VSizing; 
		}
	}

	/// <summary>
	/// Gets ot sets the state of the layout.
	/// </summary>
	/// <remarks>
	/// Collapsed layout hides any child elements.
	/// </remarks>
	[Browsable(false)]
	[DesignOnly(true)]
	[DefaultValue(true)]
	public bool Expanded
	{
		get
		{
			return expanded;
		}

		set
		{
			if (expanded == value)
				return;

			expanded = value;
		}
	}

	/// <summary>
	/// Gets or sets the text displayed on the layout header.
	/// </summary>
	[Browsable(false)]
	public string Title
	{
		get
		{
			return title;
		}

		set
		{
			title = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating if the section name will be shown next to the title.
	/// </summary>
	[Browsable(false)]
	public bool IncludeName
	{
		get
		{
			return includeName;
		}

		set
		{
			includeName = value;
		}
	}

	/// <summary>
	/// Gets the height of the header part of the layout.
	/// </summary>
	[Browsable(false)]
	[DesignOnly(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	protected float HeaderSize
	{
		get
		{
			if (cachedHeaderSize == null)
			{
				IReportView transformSrv = TransformService;
				if (transformSrv == null)
					return DefaultHeaderSize;

				// Example: at a transform doubling lengths, 24 becomes 48; without a transform
				// service the raw 24 is returned and not cached.
				cachedHeaderSize = new float?(
					transformSrv.GetNumericalPart(DefaultHeaderSize));
			}

			return  (float)cachedHeaderSize;
		}
	}

	///
	protected override Color BackgroundColor
	{
		get
		{
			return Color.White;
		}
	}
	/// <summary>
	/// Gets a value indicating the top edge of the layout region.
	/// </summary>
	[Browsable(false)]
	[DesignOnly(true)]
	private float Position
	{
		get
		{
			// The header occupies the HeaderSize units just above the bounding box.
			return BoundingBox.Y - HeaderSize;
		}
	}

	/// <summary>
	/// Gets a value indicating the client rect of the layout.
	/// </summary>
	/// <remarks>
	/// Execludes the header region of the layout.
	/// </remarks>
	[Browsable(false)]
	[DesignOnly(true)]
	private SizeF ContentSize
	{
		get
		{
			return BoundingBox.Size;
		}
	}

	#endregion
}
