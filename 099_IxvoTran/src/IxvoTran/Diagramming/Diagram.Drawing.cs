using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using IxvoTran.Drawing;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Drawing of the diagram: its background, grid and lane grid, its items in z-order with
	/// their shadows, effects and manipulators, the selection handles, single layers, and images
	/// of the whole diagram. Written from its callers (the WinForms view and its overview and
	/// layer list, which call Draw and DrawLayer; the node effects; export) and the fields
	/// Diagram.cs keeps for them.
	/// </summary>
	public partial class Diagram
	{
		#region Graphics

		/// <summary>
		/// Returns a graphics surface that measures text in the specified unit.
		/// </summary>
		public static IGraphics CreateGraphics(MeasureUnit unit)
		{
#if XAMARIN
			// The platform's measuring graphics (GraphicsFactory).
			IGraphics measure = GraphicsFactory.CreateGraphics();
			unit.ApplyTo(measure);
			return measure;
#elif MAUI
			// A 1x1 Skia bitmap, as the GDI+ flavour measures on a 1x1 GDI+ bitmap.
			SkiaBitmapExportContextEx context = new SkiaBitmapExportContextEx(1, 1, 1f);
			MauiGraphics measure = new MauiGraphics(context.Canvas, context);
			unit.ApplyTo(measure);
			return measure;
#else
			Bitmap bitmap = new Bitmap(1, 1);
			Graphics graphics = Graphics.FromImage(bitmap);
			unit.ApplyTo(graphics);
			return new GdiGraphics(graphics);
#endif
		}

		/// <summary>
		/// Returns a graphics surface that measures text in the diagram's unit.
		/// </summary>
		public IGraphics CreateMeasureGraphics()
		{
#if XAMARIN
			// With the view's zoom and scroll (the diagram is the view in this flavour): DiagramView
			// converts between its device pixels and the document through it.
			IGraphics graphics = CreateGraphics(measureUnit);
			SetTransform(graphics);
			return graphics;
#else
			return CreateGraphics(measureUnit);
#endif
		}

		/// <summary>
		/// Measures a text laid out within the specified width, in the diagram's unit.
		/// </summary>
		public SizeF MeasureString(string text, Font font, int maxWidth, StringFormat format)
		{
			return MeasureString(text, font, maxWidth, format, measureUnit);
		}

		/// <summary>
		/// Measures a text laid out within the specified width, in the specified unit.
		/// </summary>
		public static SizeF MeasureString(string text, Font font, int maxWidth, StringFormat format, MeasureUnit unit)
		{
			IGraphics graphics = CreateGraphics(unit);
			try
			{
				return graphics.MeasureString(text ?? "", font, maxWidth, format);
			}
			finally
			{
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Converts a point in the diagram's unit to pixels at 96 dots per inch.
		/// </summary>
		public Point UnitToPixel(PointF point)
		{
			return new Point(
				(int)Math.Round(InternalUtils.ConvertUnits(point.X, measureUnit, MeasureUnit.Pixel)),
				(int)Math.Round(InternalUtils.ConvertUnits(point.Y, measureUnit, MeasureUnit.Pixel)));
		}

		/// <summary>
		/// Converts a length in the diagram's unit to pixels at 96 dots per inch.
		/// </summary>
		public float UnitToPixel(float length)
		{
			return InternalUtils.ConvertUnits(length, measureUnit, MeasureUnit.Pixel);
		}

		#endregion

		#region Whole diagram

		/// <summary>
		/// Draws the part of the diagram within <paramref name="clipRect"/>: background, lane
		/// grid, grid, items and their shadows, effects and manipulators. The graphics must be in
		/// the diagram's unit. With <paramref name="noModifiedItems"/> the items the user is
		/// dragging are left out (the view draws them over the rest).
		/// </summary>
		public void Draw(IGraphics graphics, RenderOptions options, RectangleF clipRect, bool noModifiedItems)
		{
			RenderOptions previous = activeRenderOptions;
			activeRenderOptions = options ?? renderOptions;
			options = activeRenderOptions;
			try
			{
				if (options.EnableBackground)
					DrawBackground(graphics, options, clipRect);

				DiagramItem[] ordered = GetItemsInDrawingOrder();
				if (options.EnableShadows && shadowsStyle == ShadowsStyle.OneLevel)
				{
					foreach (DiagramItem item in ordered)
						if (ShouldDraw(item, options, clipRect, noModifiedItems))
							DrawItemShadow(graphics, item, options);
				}

				foreach (DiagramItem item in ordered)
				{
					if (!ShouldDraw(item, options, clipRect, noModifiedItems))
						continue;
					if (options.EnableShadows && shadowsStyle == ShadowsStyle.ZOrder)
						DrawItemShadow(graphics, item, options);
					DrawItem(graphics, item, options);
				}

				if (boundsPen != null)
					using (GdiPen pen = boundsPen.CreateGdiPen(graphics))
						graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			finally
			{
				activeRenderOptions = previous;
			}
		}

		/// <summary>
		/// Draws the items of one layer (the layer list's previews).
		/// </summary>
		public void DrawLayer(IGraphics graphics, RectangleF clipRect, int layerIndex, RenderOptions options)
		{
			options = options ?? renderOptions;
			foreach (DiagramItem item in GetItemsInDrawingOrder())
			{
				if (item.LayerIndex != layerIndex || !item.Visible)
					continue;
				if (!item.GetRepaintRect(false).IntersectsWith(clipRect))
					continue;
				DrawItem(graphics, item, options);
			}
		}

		/// <summary>
		/// Draws the handles of the selected items.
		/// </summary>
		public void DrawSelectionHandles(IGraphics graphics, RenderOptions options)
		{
			options = options ?? renderOptions;
			if (selection.Style == SelectionStyle.Frame)
			{
				// Frame style marks each selected item with a dashed frame instead of handles.
				using (GdiPen pen = new GdiPen(Color.Gray, 0))
				{
					pen.DashStyle = DashStyle.Dash;
					foreach (DiagramItem item in selection.Items)
					{
						if (!item.Visible)
							continue;
						RectangleF r = item.GetBounds();
						graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
					}
				}
				return;
			}
			foreach (DiagramItem item in selection.Items)
			{
				HandlesVisualStyle style = item.Locked ? DisabledHandlesStyle : item is DiagramLink ? linkHandlesStyle :
					(item == activeItem ? resizeHandlesStyle : adjustmentHandlesStyle);
				if (item.Visible)
					item.DrawHandles(graphics, style, options);
			}
		}

		private bool ShouldDraw(DiagramItem item, RenderOptions options, RectangleF clipRect, bool noModifiedItems)
		{
			if (!item.Visible)
				return false;
			if (options.RenderTarget == RenderTarget.Printer && !item.Printable)
				return false;
			if (item.LayerIndex >= 0 && item.LayerIndex < layers.Count && !layers[item.LayerIndex].Visible)
				return false;
			DiagramNode node = item as DiagramNode;
			if (node != null && node.Container != null && node.Container.IsNodeHidden(node))
				return false;
			if (noModifiedItems && interactionState != null && IsModifiedByInteraction(item))
				return false;
			if (!clipRect.IsEmpty && !item.GetRepaintRect(false).IntersectsWith(clipRect))
				return false;
			return true;
		}

		private bool IsModifiedByInteraction(DiagramItem item)
		{
			return item == interactionState.CurrentItem ||
				(interactionState.CurrentItem is Selection && item.Selected);
		}

		/// <summary>
		/// Draws an item's shadow: blurred by the effects provider when EnableShadowEffects is
		/// set, plain otherwise.
		/// </summary>
		private void DrawItemShadow(IGraphics graphics, DiagramItem item, RenderOptions options)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null && enableShadowEffects && effectsProvider != null)
			{
				using (GraphicsPath outline = GetNodeOutlinePath(node))
					if (smoothShadowEffect.Apply(node, graphics, outline, effectsProvider))
						return;
			}
			DiagramLink link = item as DiagramLink;
			if (link != null && !linkShadowsVisible)
				return;
			item.DrawShadow(graphics, options);
		}

		/// <summary>
		/// Draws an item with its effects, its manipulators and, for a folded container, nothing of
		/// its children.
		/// </summary>
		internal void DrawItem(IGraphics graphics, DiagramItem item, RenderOptions options)
		{
			if (item.Opacity < 1 && item.Opacity >= 0 && options.RenderTarget != RenderTarget.Printer)
			{
				DrawTranslucent(graphics, item, options);
				return;
			}

			DiagramLink link = item as DiagramLink;
			if (link != null && link.CustomDraw == CustomDraw.Full)
			{
				RaiseDrawLink(link, graphics, false);
				return;
			}

			ContainerNode owner = (item as DiagramNode) != null ? ((DiagramNode)item).Container : null;
			var state = graphics.Save();
			if (owner != null && owner.ClipChildren)
				using (GraphicsPath clip = owner.GetOutlinePath())
					graphics.SetClip(clip, CombineMode.Intersect);

			item.Draw(graphics, options);
			if (link != null && link.CustomDraw == CustomDraw.Additional)
				RaiseDrawLink(link, graphics, false);

			DiagramNode node = item as DiagramNode;
			if (node != null && options.EnableEffects)
				ApplyEffects(graphics, node, options);
			if (node != null)
				node.DrawLabels(graphics);
			item.DrawManipulators(graphics);
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws a translucent item through an intermediate bitmap.
		/// </summary>
		private void DrawTranslucent(IGraphics graphics, DiagramItem item, RenderOptions options)
		{
#if MAUI
			// The MAUI graphics draws the item at its opacity itself; the GDI+ flavour goes through an
			// intermediate bitmap and a color matrix.
			float opacity = item.Opacity;
			graphics.PushOpacity(opacity);
			item.Opacity = 1;
			try
			{
				DrawItem(graphics, item, options);
			}
			finally
			{
				item.Opacity = opacity;
				graphics.PopOpacity();
			}
#else
			RectangleF rect = item.GetRepaintRect(false);
			float pixel = Constants.GetPixel(measureUnit) / Math.Max(options.Scale, 0.01f);
			int width = Math.Max(1, Math.Min(4096, (int)Math.Ceiling(rect.Width / pixel)));
			int height = Math.Max(1, Math.Min(4096, (int)Math.Ceiling(rect.Height / pixel)));
			using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.TextRenderingHint = TextRenderingHint.AntiAlias;
					g.ScaleTransform(width / rect.Width, height / rect.Height);
					g.TranslateTransform(-rect.X, -rect.Y);
					GdiGraphics inner = new GdiGraphics(g);
					float opacity = item.Opacity;
					item.Opacity = 1;
					try
					{
						DrawItem(inner, item, options);
					}
					finally
					{
						item.Opacity = opacity;
					}
				}
				ColorMatrix matrix = new ColorMatrix();
				matrix.Matrix33 = item.Opacity;
				using (ImageAttributes attributes = new ImageAttributes())
				{
					attributes.SetColorMatrix(matrix);
					graphics.DrawImage(bitmap,
						new PointF[] { rect.Location, new PointF(rect.Right, rect.Top), new PointF(rect.Left, rect.Bottom) },
						new RectangleF(0, 0, width, height), GraphicsUnit.Pixel, attributes);
				}
			}
#endif
		}

		/// <summary>
		/// Returns the outline of a node as a path in diagram coordinates.
		/// </summary>
		internal static GraphicsPath GetNodeOutlinePath(DiagramNode node)
		{
			ShapeNode shapeNode = node as ShapeNode;
			if (shapeNode != null)
				return shapeNode.GetOutlinePath();
			GraphicsPath path = new GraphicsPath();
			PointF[] outline = node.GetOutline();
			if (outline != null && outline.Length > 2)
				path.AddPolygon(outline);
			else
				path.AddRectangle(node.Bounds);
			return path;
		}

		/// <summary>
		/// Applies the diagram's and the node style's effects and the emboss to a node.
		/// </summary>
		private void ApplyEffects(IGraphics graphics, DiagramNode node, RenderOptions options)
		{
			List<NodeEffect> effects = new List<NodeEffect>(nodeEffects);
			DiagramNodeStyle style = node.Style as DiagramNodeStyle;
			if (style != null)
				effects.AddRange(style.Effects);
			if (diagramStyle != null)
				effects.AddRange(diagramStyle.NodeEffects);
			foreach (NodeEffect effect in node.Effects)
				if (effect != null)
					effects.Add(effect);
			if (effects.Count == 0 && !(enableEmbossEffects && effectsProvider != null))
				return;

			using (GraphicsPath outline = GetNodeOutlinePath(node))
			{
				if (enableEmbossEffects && effectsProvider != null)
					embossEffect.Apply(node, graphics, outline, effectsProvider);
				foreach (NodeEffect effect in effects)
					effect.Apply(node, graphics, outline, options);
			}
		}

		#endregion

		#region Background

		/// <summary>
		/// Draws the exterior, the background brush and image, the lane grid and the grid.
		/// </summary>
		private void DrawBackground(IGraphics graphics, RenderOptions options, RectangleF clipRect)
		{
			RectangleF area = clipRect.IsEmpty ? bounds : clipRect;
			if (exteriorBrush != null)
				using (GdiBrush brush = exteriorBrush.CreateGdiBrush(area))
					graphics.FillRectangle(brush, area);

			RectangleF inner = RectangleF.Intersect(area, bounds);
			IxvoTran.Drawing.Brush back = EffectiveBackBrush;
			if (back != null && inner.Width > 0 && inner.Height > 0)
				using (GdiBrush brush = back.CreateGdiBrush(bounds))
					graphics.FillRectangle(brush, inner);

			if (backgroundImage != null && options.EnableBackgroundImage)
			{
				var state = graphics.Save();
				graphics.IntersectClip(bounds);
				Utilities.DrawImage(graphics, backgroundImage, bounds, backgroundImageAlign);
				graphics.Restore(state);
			}

			if (enableLanes && laneGrid != null)
				laneGrid.Draw(graphics, area);

			if (showGrid && options.EnableGrid)
				DrawGrid(graphics, inner);
		}

		/// <summary>
		/// Draws the grid in a rectangle: points, lines or crosses every GridSizeX by GridSizeY,
		/// from the grid's offset.
		/// </summary>
		private void DrawGrid(IGraphics graphics, RectangleF rect)
		{
			if (gridSizeX <= 0 || gridSizeY <= 0 || rect.Width <= 0 || rect.Height <= 0)
				return;
			float originX = bounds.X + (float.IsNaN(gridOriginX) ? 0 : gridOriginX);
			float originY = bounds.Y + (float.IsNaN(gridOriginY) ? 0 : gridOriginY);
			float startX = originX + (float)Math.Ceiling((rect.Left - originX) / gridSizeX) * gridSizeX;
			float startY = originY + (float)Math.Ceiling((rect.Top - originY) / gridSizeY) * gridSizeY;
			int columns = (int)((rect.Right - startX) / gridSizeX) + 1;
			int rows = (int)((rect.Bottom - startY) / gridSizeY) + 1;
			if ((long)columns * rows > 250000 && gridStyle != GridStyle.Lines)
				return;

			float pixel = Constants.GetPixel(measureUnit);
			using (GdiPen pen = new GdiPen(gridColor, 0))
			using (GdiSolidBrush brush = new GdiSolidBrush(gridColor))
			{
				switch (gridStyle)
				{
					case GridStyle.Lines:
						for (int i = 0; i < columns; i++)
						{
							float x = startX + i * gridSizeX;
							graphics.DrawLine(pen, x, rect.Top, x, rect.Bottom);
						}
						for (int j = 0; j < rows; j++)
						{
							float y = startY + j * gridSizeY;
							graphics.DrawLine(pen, rect.Left, y, rect.Right, y);
						}
						break;
					default:
						for (int i = 0; i < columns; i++)
							for (int j = 0; j < rows; j++)
								graphics.FillRectangle(brush, startX + i * gridSizeX, startY + j * gridSizeY, pixel, pixel);
						break;
				}
			}
		}

		#endregion

#if !MAUI
		#region Images

		/// <summary>
		/// Returns an image of the whole diagram at 96 dots per inch.
		/// </summary>
		public Bitmap CreateImage()
		{
			return CreateImage(bounds, 1);
		}

		/// <summary>
		/// Returns an image of a part of the diagram, at 96 dots per inch times
		/// <paramref name="scale"/>.
		/// </summary>
		public Bitmap CreateImage(RectangleF area, float scale)
		{
			float pixelsPerUnit = InternalUtils.ConvertUnits(1, measureUnit, MeasureUnit.Pixel) * scale;
			int width = Math.Max(1, (int)Math.Ceiling(area.Width * pixelsPerUnit));
			int height = Math.Max(1, (int)Math.Ceiling(area.Height * pixelsPerUnit));
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				g.ScaleTransform(pixelsPerUnit, pixelsPerUnit);
				g.TranslateTransform(-area.X, -area.Y);
				RenderOptions options = new RenderOptions();
				options.Scale = scale;
				options.VisibleRect = area;
				Draw(new GdiGraphics(g), options, area, false);
			}
			return bitmap;
		}

		/// <summary>
		/// Returns an image of a part of the diagram sized as <paramref name="imageRect"/>, drawn
		/// at a zoom factor in percents with the specified options (the web views' image tiles).
		/// </summary>
		public Bitmap CreateImage(RectangleF area, Rectangle imageRect, float zoomFactor, RenderOptions options)
		{
			int width = Math.Max(1, imageRect.Width);
			int height = Math.Max(1, imageRect.Height);
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			if (area.Width <= 0 || area.Height <= 0)
				return bitmap;
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				g.ScaleTransform(width / area.Width, height / area.Height);
				g.TranslateTransform(-area.X, -area.Y);
				options = options ?? new RenderOptions();
				options.Scale = zoomFactor / 100;
				options.VisibleRect = area;
				Draw(new GdiGraphics(g), options, area, false);
			}
			return bitmap;
		}

		#endregion
#endif
	}
}
