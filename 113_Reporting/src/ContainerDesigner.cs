using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections.Generic;
using IxvoTran.Reporting;

/// <summary>
/// Designer for container regions: background, optional dot grid, child items, then frame.
/// </summary>
class ContainerDesigner : ReportItemAdorner
{
	public ContainerDesigner()
	{
	}
	
	[DesignOnly(true)]
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	protected bool ShowGrid
	{
		get
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return true;
			
			PropertyDescriptor d = GetPropertyDescriptor(host.RootComponent, ResourceStrings.GetString(11401));
			if (d == null)
				return true;
				
			return (bool)d.GetValue(host.RootComponent);
		}
	}
	
	[DesignOnly(true)]
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	protected virtual Color BackgroundColor
	{
		get { return SystemColors.Control; }
	}
	
	[DesignOnly(true)]
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	protected virtual Color FrameColor
	{
		get { return SystemColors.ControlDark; }
	}
	
	protected override ReportItemAdorner.HandleFlags EnabledHandles
	{
		get { return HandleFlags.All; }
	}

	#region Hit-test

	/// <summary>
	/// Returns true when a child or the container itself is hit, leaving the hit element and glyph
	/// in the context.
	/// </summary>
	public override bool HitTest(HitTestContext context)
	{
		// NOTE: First try to hit a component contained in the report at the specified
		// coordinates. If the the test succeeds and the dimensions of the hit component
		// do not exceed the report boundaries we will return them. If no inner component
		// was hit successfully, we add the coordinates of the report itself and repeat
		// the test. That way we can return the report and set/reset its properties via
		// PropertyGrid.

		PropertyDescriptor reportItems = GetPropertyDescriptor(Component, ResourceStrings.GetString(12154));
		if (reportItems == null)
			return false;

		IList<ReportItem> list = (reportItems.GetValue(Component) as IList<ReportItem>);
		if (list == null)
			return false;
		
		IDesignerHost host = DesignerHost;
		if (host == null)
			return false;
			
		ISelectionService selSvc = SelectionService;
		if (selSvc == null)
			return false;
			
		RectangleF bounds = BoundingBox;
		RectangleF docBounds = DocumentBounds;

		// Tells whether to ignore hit results that exceed the clip rectangle.
		// During some drawing operations we need to preview just a part of
		// report items. This flag provides means to restrict hit-testing to
		// the visible area of the control.
		RectangleF clipBounds = docBounds;
		if (!context.Clip.IsEmpty)
			clipBounds =  RectangleF.Intersect(docBounds, context.Clip);
		
		const int regularPass = 0;
		const int selectionPass = 1;
		const int otherPass = 2;
		
		// on the first pass hit test only the primary selection
		// on the second only other selected items
		// on the last pass hit test unselected items

		for (int pass = 0; pass < 3; pass++)
		{
			// Walk backwards so items drawn last, on top, are tested first.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				ReportItem item = list[i];
				
				bool selected = selSvc.GetComponentSelected(item);
				bool primary = selSvc.PrimarySelection == item;
				
				if (pass == regularPass && !primary)
					continue;
				if (pass == selectionPass && (!selected || primary))
					continue;
				if (pass == otherPass && (selected || primary))
					continue;

				ReportItemDesigner designer = host.GetDesigner(item) as ReportItemDesigner;
				if (designer != null)
				{
					// Child coordinates are relative to this container, so shift by its origin and
					// restore right after.
					context.PushOffset(-bounds.X, -bounds.Y);
					context.PushClip(docBounds);

					bool hitDescendant = designer.HitTest(context);

					context.PopClip();
					context.PopOffset();

					if (hitDescendant)
					{
						// report items are transformed, so we need to convert
						// from device to report coordinates
						
						// check if the hit component is inside the document clip bounds
						if (hitDescendant && !((ReportItemDesigner)host.GetDesigner(context.HitElement)).IsSelected)
						{
							IReportView xform = TransformService;
							Location hitPosition = new Location(context.X, context.Y);
							if (xform != null)
								hitPosition = xform.DeviceToReport(Component, hitPosition);
							
							if (clipBounds.Contains(hitPosition.X, hitPosition.Y) == false)
							{
								context.HitElement = null;
								context.HitGlyph = null;
								hitDescendant = false;
							}
						}

						if (hitDescendant)
							return true;
					}
				}
			}
		}
		

		// Clear any partial result from the child passes before testing the container itself.
		context.HitElement = null;

		// if hit was not successful for any of the sub-components,
		// this means we have hit the report as a whole
		bool result = base.HitTest(context);
		if (result)
		{
			// return the report as a whole, even if the test is for locked
			// components - this way the user will be able to set/change its
			// properties via PropertyGrid
			
			if (Locked)
			{
				context.HitElement = Component;     
				context.HitGlyph = null;
			}
			
			return result;
		}

		return false;
	}

	#endregion

	#region Draw

	public override void DrawItem(Graphics gfx, DrawContext context)
	{
		IReportView xform = TransformService;
		if (xform == null)
			return;
			
		RectangleF bounds = DrawingHelpers.SnapRectangleToPixels(BoundingBox, gfx);

		PropertyDescriptor bakcgroundImage = GetPropertyDescriptor(Component, ResourceStrings.GetString(12127));
		IxvoTran.Drawing.Brush brush = null;
		if(bakcgroundImage != null)
			brush = bakcgroundImage.GetValue(Component) as IxvoTran.Drawing.Brush;

		if (brush != null)
		{
			Painter.FillBackground(brush ,gfx, bounds);
		}
		else
		{
			Brush docBrush = new SolidBrush(BackgroundColor);
			gfx.FillRectangle(docBrush, bounds);
			docBrush.Dispose();
		}

		RectangleF docBounds = BoundingBox;
		SizeF docSize = docBounds.Size;
		
		GraphicsState save = gfx.Save();
		
		gfx.TranslateTransform(docBounds.X, docBounds.Y);

		if (ShowGrid)
		{
			SmoothingMode oldSmoothing = gfx.SmoothingMode;
			gfx.SmoothingMode = SmoothingMode.None;

			SizeF gridSize = GridSizeInReportUnits;
			
			float gridWidth = gridSize.Width;
			float gridHeight = gridSize.Height;
			// A zero or negative step would never advance the loops below.
			if (gridWidth <= 0) gridWidth = 1;  // To prevent infinite loop
			if (gridHeight <= 0) gridHeight = 1;
			while (docSize.Width/gridWidth > 200) gridWidth *= 2;	// Limit number of points displayed
			while (docSize.Height/gridHeight > 200) gridHeight *= 2;

			// Each dot is one device pixel wide converted to report units, so dots keep their size
			// at any zoom.
			float pointWidth = xform.DeviceToReport(1);
			for (float x = gridWidth; x < docSize.Width; x += gridWidth)
				for (float y = gridHeight; y < docSize.Height; y += gridHeight)
					gfx.FillRectangle(DrawingPalette.BlackBrush, x, y, pointWidth, pointWidth);

			gfx.SmoothingMode = oldSmoothing;
		}
		
		SmoothingMode oldSmoothing2 = gfx.SmoothingMode;
		gfx.SmoothingMode = SmoothingMode.AntiAlias;
		
		// Children are clipped to the container, intersected with any clip already in force.
		Region clipRegion = new Region(new RectangleF(0, 0, docSize.Width, docSize.Height));
		Region oldclip = gfx.Clip;
		if (oldclip != null)
			clipRegion.Intersect(oldclip);
		
		gfx.Clip = clipRegion;

		IDesignerHost host = DesignerHost;
		if (host != null)
		{
			// Ask the designers of the contained items to draw them
			
			PropertyDescriptor reportItems =
				GetPropertyDescriptor(Component, ResourceStrings.GetString(11434));
			
			if (reportItems != null)
			{
				IList<ReportItem> list =
					reportItems.GetValue(Component) as List<ReportItem>;

				// List is not null-checked here, unlike PaintSelection.
				foreach (ReportItem reportItem in list)
				{			
					ReportItemDesigner designer = host.GetDesigner(reportItem) as ReportItemDesigner;
					if (designer != null)
						designer.DrawItem(gfx, context);
				}
			}
		}
		
		// The clip and smoothing are restored before the border so the frame is not clipped.
		gfx.Clip = oldclip;
		clipRegion.Dispose();
		if (oldclip != null)
			oldclip.Dispose();

		gfx.SmoothingMode = oldSmoothing2;

		gfx.Restore(save);
		
		PropertyDescriptor border = GetPropertyDescriptor(Component, ResourceStrings.GetString(11440));
		Border bord = null;
		if (border != null)
			bord = border.GetValue(Component) as Border;

		if (bord != null && !bord.IsEmpty)
		{
			Painter.DrawBorder(bord ,gfx, bounds);
		}
		else
		{
			Pen framePen = new Pen(FrameColor, 0);
			gfx.DrawRectangle(framePen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			framePen.Dispose();
		}
		base.DrawItem(gfx, context);
	}
	
	/// <summary>
	/// Child selections are painted in the container's translated space, then the container's own
	/// selection.
	/// </summary>
	public override void PaintSelection(Graphics gfx)
	{
		RectangleF docBounds = BoundingBox;
		GraphicsState save = gfx.Save();
		gfx.TranslateTransform(docBounds.X, docBounds.Y);
		
		IDesignerHost host = DesignerHost;
		if (host != null)
		{
			// Ask the designers of the contained items to paint their selection

			PropertyDescriptor reportItems = GetPropertyDescriptor(Component, ResourceStrings.GetString(11447));
			if (reportItems != null)
			{
				IList<ReportItem> list = reportItems.GetValue(Component) as IList<ReportItem>;
				if (list != null)
				{
					foreach (ReportItem reportItem in list)
					{
						ReportItemDesigner designer = host.GetDesigner(reportItem) as ReportItemDesigner;
						if (designer != null)
							designer.PaintSelection(gfx);
					}
				}
			}
		}
		gfx.Restore(save);

		base.PaintSelection(gfx);
	}
	#endregion

	public override bool IsContainer
	{
		get { return true; }
	}
}
