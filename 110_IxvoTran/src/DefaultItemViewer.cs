/*
 * Paints one calendar item, choosing an all-day bar layout or a timed box layout from the draw
 * context. Both paths first fill a RenderInfo with the graphics, bounds and a background brush
 * from the Painter. The calendar's item effects then run at the Presenter, Background and Contents
 * stages around the default fill and border. The brush, pen and path held in that RenderInfo are
 * then disposed. Each path then carves its rectangle: arrows, icons and images take space first,
 * and text goes into what is left. The default fill, borders, images and text are drawn only when
 * ItemSettings.EnableDefaultRendering is enabled, but the layout arithmetic runs either way.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed class DefaultItemViewer : IItemViewer
{
	/// <summary>
	/// Provides the background, border and text drawing for both paths. It is set once by the
	/// constructor.
	/// </summary>
	private Painter painter;

	public DefaultItemViewer(Painter painter)
	{
		this.painter = painter;
	}

	public void Draw(ItemDrawContext context)
	{
		if(context.IsAllDayEvent)
			DrawAllDayEvent(context);
		else
			DrawTimedEvent(context);
	}

	/// <summary>
	/// Lays the item out along a horizontal or vertical bar. rect shrinks from its edges as
	/// continuation arrows, clock and status icons and the image are placed, and the header text
	/// gets whatever remains.
	/// </summary>
	public void DrawAllDayEvent(ItemDrawContext context)
	{
		Item item = context.Item;
		Calendar calendar = context.Calendar;
		Style style = context.Style;
		Rectangle rect = context.Bounds;
		IGraphics graph = context.Graphics;
		ItemSettings settings = calendar.ItemSettings;
		// Gates only the drawing. The sizes of arrows and images are still subtracted from rect
		// when this is false.
		bool drawError = (calendar.ItemSettings.EnableDefaultRendering == State.Enabled);

		// These four images are looked up by resource key. Their sizes are read whenever
		// ShowContinuationArrows is enabled, even with drawing turned off, so they must be present
		// in that case.
		Bitmap cornerLeftBottomBitmap = calendar.Images[StringResources.GetString(11477)] as Bitmap;
		Bitmap cornerLeftTopBitmap = calendar.Images[StringResources.GetString(11508)] as Bitmap;
		Bitmap cornerRightBottomBitmap = calendar.Images[StringResources.GetString(11437)] as Bitmap;
		Bitmap cornerRightTopBitmap = calendar.Images[StringResources.GetString(11377)] as Bitmap;

		// outerBounds and innerBounds both start as the full item rectangle, and effects receive
		// this object at every stage.
		RenderInfo e = new RenderInfo();
		e.enabled = drawError;
		e.selected = false;
		e.graphics = graph;
		e.outerBounds = rect;
		e.innerBounds = rect;
		e.fillColor = style.BorderBottomColor;
		// The brush returned here is used for the default fill and is disposed only after the
		// Contents stage.
		e.fillBrushValue = painter.DrawBackground(rect, style, context.FillBrush);
		e.borderPen = null;
		e.cachedPath = null;

		// The three ApplyItemEffects calls bracket the default painting in the order Presenter,
		// Background, Contents; effects rely on that order to draw over or under the defaults.
		calendar.ApplyItemEffects(item, e, ItemDrawStage.Presenter);

		if(drawError) painter.FillBackground(rect, e.fillBrushValue);

		calendar.ApplyItemEffects(item, e, ItemDrawStage.Background);
	
		if(context.IsHorizontal)
		{
			if(drawError)
			{
				// With CapIncompleteSegments enabled, both ends of the side borders are always
				// joined. Otherwise only the ends this segment actually contains are joined.
				bool joinStart = (settings.CapIncompleteSegments == State.Enabled) || context.StartsHere;
				bool joinEnd = (settings.CapIncompleteSegments == State.Enabled) || context.EndsHere;
				painter.DrawBorderTopLine(rect, style, joinStart, joinEnd);
				painter.DrawBorderBottomLine(rect, style, joinStart, joinEnd);
			}
		}
		else
		{
			if(drawError)
			{
				bool joinStart = (settings.CapIncompleteSegments == State.Enabled) || context.StartsHere;
				bool joinEnd = (settings.CapIncompleteSegments == State.Enabled) || context.EndsHere;
				painter.DrawBorderLeftLine(rect, style, joinStart, joinEnd);
				painter.DrawBorderRightLine(rect, style, joinStart, joinEnd);
			}
		}

		// The end caps depend on orientation: a horizontal bar gets left and right caps, and a
		// vertical bar gets top and bottom caps. A horizontal segment that starts here but
		// continues on gets a left edge and no right edge, unless CapIncompleteSegments forces
		// both.
		if(context.StartsHere || settings.CapIncompleteSegments == State.Enabled)
		{
			if(context.IsHorizontal)
			{
				if(drawError)
					painter.DrawBorderLeftLine(rect, style, true, true);
			}
			else
			{
				if(drawError)
					painter.DrawBorderTopLine(rect, style, true, true);
			}
		}

		if(context.EndsHere || settings.CapIncompleteSegments == State.Enabled)
		{
			if(context.IsHorizontal)
			{
				if(drawError)
					painter.DrawBorderRightLine(rect, style, true, true);
			}
			else
			{
				if(drawError)
					painter.DrawBorderBottomLine(rect, style, true, true);
			}
		}

		calendar.ApplyItemEffects(item, e, ItemDrawStage.Contents);

		// Disposal comes after the Contents stage because effects may still use these objects.
		// Anything an effect stored in e is released here as well.
		if(e.fillBrushValue != null) e.fillBrushValue.Dispose();
		if(e.borderPen != null) e.borderPen.Dispose();
		if(e.cachedPath != null) e.cachedPath.Dispose();

		// A segment that lacks the item's start shows an arrow at its leading edge, centred across
		// the bar, and the text area moves past it. For example, a 12-pixel-wide arrow in a bar at
		// X=100 moves rect to X=114 and narrows it by 14.
		if(!context.StartsHere && settings.ShowContinuationArrows == State.Enabled)
		{
			if(context.IsHorizontal)
			{
				if(drawError)
					graph.DrawImage(cornerLeftBottomBitmap, rect.Left + 2, rect.Top + rect.Height/2 - cornerLeftBottomBitmap.Height/2);
				rect.X += cornerLeftBottomBitmap.Width + 2;
				rect.Width -= cornerLeftBottomBitmap.Width + 2;
			}
			else
			{
				if(drawError)
					graph.DrawImage(cornerLeftTopBitmap, rect.Left + rect.Width/2 - cornerLeftTopBitmap.Width/2, rect.Top + 2);
				rect.Y += cornerLeftTopBitmap.Height + 2;
				rect.Height -= cornerLeftTopBitmap.Height + 2;
			}
		}

		// At the trailing edge the arrow only reduces the width (or height), because the origin
		// stays at the leading side.
		if(!context.EndsHere && settings.ShowContinuationArrows == State.Enabled)
		{
			if(context.IsHorizontal)
			{
				if(drawError)
					graph.DrawImage(cornerRightBottomBitmap, rect.Right - cornerRightBottomBitmap.Width - 2, rect.Top + rect.Height/2 - cornerRightBottomBitmap.Height/2);
				rect.Width -= cornerRightBottomBitmap.Width + 2;
			}
			else
			{
				if(drawError)
					graph.DrawImage(cornerRightTopBitmap, rect.Left + rect.Width/2 - cornerRightTopBitmap.Width/2, rect.Bottom - cornerRightTopBitmap.Height - 2);
				rect.Height -= cornerRightTopBitmap.Height + 2;
			}
		}

		// rect is passed by reference, so anything these calls place can reduce the space left for
		// the image and the header text.
		context.DrawStartClock(ref rect, true);
		context.DrawRecurrenceIcon(ref rect, true);
		context.DrawReminderIcon(ref rect, true);
		context.DrawEndClock(ref rect, true);

		Image image = style.Image;
		IxvoTran.Drawing.ImageAlignment align = style.ImageAlignment;

		// style.Image takes precedence. The ImageList is used only when ImageIndex is a valid
		// position in it.
		if(image == null && calendar.ImageList != null && style.ImageIndex >= 0 && style.ImageIndex < calendar.ImageList.Images.Count)
			image = calendar.ImageList.Images[style.ImageIndex];

		if(image != null)
		{
			if(context.IsHorizontal)
			{
				// In right-to-left mode the image sits at the right edge, so only the width
				// shrinks and the text keeps its left origin.
				if(!calendar.IsRightToLeft)
				{
					Rectangle imageRect = new Rectangle(
						rect.Left + 2,
						rect.Top + rect.Height/2 - image.Height/2,
						image.Width,
						image.Height);

					if(imageRect.Width > image.Width) imageRect.Width = image.Width;
					// The width is clamped to the remaining bar width, so an image wider than the
					// bar is drawn within it.
					if(imageRect.Width > rect.Width) imageRect.Width = rect.Width;

					if(drawError)
						ImageRenderer.DrawImage(graph, image, imageRect, align);

					rect.X += imageRect.Width + 2;
					rect.Width -= imageRect.Width + 2;
				}
				else
				{
					Rectangle imageRect = new Rectangle(
						rect.Right - image.Width - 2,
						rect.Top + rect.Height/2 - image.Height/2,
						image.Width,
						image.Height);

					if(imageRect.Width > image.Width) imageRect.Width = image.Width;
					if(imageRect.Width > rect.Width) imageRect.Width = rect.Width;
		
					if(drawError)
						ImageRenderer.DrawImage(graph, image, imageRect, align);

					rect.Width -= imageRect.Width + 2;
				}
			}
			else
			{
				// In a vertical bar the image is centred horizontally at the top, and the text
				// area moves down below it.
				Rectangle imageRect = new Rectangle(
					rect.Left + rect.Width/2 - image.Width/2,
					rect.Top + 2,
					image.Width,
					image.Height);

				if(imageRect.Height > image.Height) imageRect.Height = image.Height;
				if(imageRect.Height > rect.Height) imageRect.Height = rect.Height;
		
				if(drawError)
					ImageRenderer.DrawImage(graph, image, imageRect, align);

				rect.Y += imageRect.Height + 2;
				rect.Height -= imageRect.Height + 2;
			}
		}

		if(drawError)
		{
			bool draw = true;
			// When ItemHeaderText is set in CustomDraw and DoItemCustomDraw returns true, the
			// handler has drawn the header, and the default text is skipped.
			if((calendar.CustomDraw & CustomDrawElements.ItemHeaderText) != 0)
			{
				if(calendar.DoItemCustomDraw(
					CustomDrawElements.ItemHeaderText, style, rect, 
					item.HeaderText, graph, item))
					draw = false;
			}

			if(draw)
			{
				if(context.IsHorizontal)
				{
					// In testing mode a fixed resource string is drawn instead of the item's
					// header text.
					if(Calendar.testingMode)
						painter.DrawHeaderText(StringResources.GetString(12072), rect, context.Style);
					else
						painter.DrawHeaderText(item.HeaderText, rect, context.Style);
				}
				else
				{
					// Width and height are swapped to match the text running along the vertical
					// bar.
					Rectangle rotated = new Rectangle(rect.X, rect.Y, rect.Height, rect.Width);
					if(Calendar.testingMode)
						painter.DrawHeaderTextRotated(StringResources.GetString(12072), rotated, style);
					else
						painter.DrawHeaderTextRotated(item.HeaderText, rotated, style);
				}
			}
		}
	}
	
	/// <summary>
	/// Draws an item as a bordered box. A column of icons runs down the left, with the header band
	/// and description text to its right.
	/// </summary>
	public void DrawTimedEvent(ItemDrawContext context)
	{
		Item item = context.Item;
		Calendar calendar = context.Calendar;
		Style style = context.Style;
		Rectangle rect = context.Bounds;
		IGraphics graph = context.Graphics;
		ItemSettings settings = calendar.ItemSettings;
		bool drawError = (calendar.ItemSettings.EnableDefaultRendering == State.Enabled);

		RenderInfo e = new RenderInfo();
		e.enabled = drawError;
		e.selected = false;
		e.graphics = graph;
		e.outerBounds = rect;
		e.innerBounds = rect;
		e.fillColor = style.BorderBottomColor;
		e.fillBrushValue = painter.DrawBackground(rect, style, context.FillBrush);
		e.borderPen = null;
		e.cachedPath = null;

		calendar.ApplyItemEffects(item, e, ItemDrawStage.Presenter);
		
		if(drawError) painter.FillBackground(rect, e.fillBrushValue);

		calendar.ApplyItemEffects(item, e, ItemDrawStage.Background);
		
		if(drawError) painter.DrawBorder(rect, style);
		
		calendar.ApplyItemEffects(item, e, ItemDrawStage.Contents);

		if(e.fillBrushValue != null) e.fillBrushValue.Dispose();
		if(e.borderPen != null) e.borderPen.Dispose();
		if(e.cachedPath != null) e.cachedPath.Dispose();

		Rectangle textRect = rect;
		textRect = ScheduleHelpers.ClampRectangleToCenter(textRect,
			-style.BorderLeftWidth,
			-style.BorderTopWidth,
			-style.BorderRightWidth,
			-style.BorderBottomWidth);

		// iconsMaxWidth records the widest shown icon. iconRect stacks icons downward from a
		// 2-pixel inset, and each icon moves the next one down by its height.
		int iconsMaxWidth = 0;
		Rectangle iconRect = textRect;
		iconRect.X += 2;
		iconRect.Width -= 2;
		iconRect.Y += 2;
		iconRect.Height -= 2;

		// draw recurrence icon
		if(item.RecurrenceState != RecurrenceState.None)
		{
			Bitmap icon = null;
			bool draw = false;
			// An Occurrence uses one image and ShowRecurrenceIcons. Any other state except None
			// uses another image and ShowRecurrenceExceptionIcons.
			if(item.RecurrenceState == RecurrenceState.Occurrence)
			{
				icon = calendar.Images[StringResources.GetString(11148)] as Bitmap;
				if(settings.ShowRecurrenceIcons == State.Enabled)
					draw = true;
			}
			else
			{
				icon = calendar.Images[StringResources.GetString(11179)] as Bitmap;
				if(settings.ShowRecurrenceExceptionIcons == State.Enabled)
					draw = true;
			}

			if(draw)
			{
				if(drawError)
					ImageRenderer.DrawImage(graph, icon, iconRect, ImageAlignment.Left | ImageAlignment.Top);
				// An icon's width counts only when the icon is enabled for display, even if
				// default rendering is off.
				iconsMaxWidth = Math.Max(iconsMaxWidth, icon.Width);
				iconRect.Y += icon.Height;
				iconRect.Height -= icon.Height;
			}
		}

		// draw reminder icon
		if(item.Reminder != null)
		{
			Bitmap icon = calendar.Images[StringResources.GetString(11087)] as Bitmap;
			if(settings.ShowReminderIcons == State.Enabled)
			{
				if(drawError)
					ImageRenderer.DrawImage(graph, icon, iconRect, ImageAlignment.Left | ImageAlignment.Top);
				iconsMaxWidth = Math.Max(iconsMaxWidth, icon.Width);
				iconRect.Y += icon.Height;
				iconRect.Height -= icon.Height;
			}
		}

		// draw image
		Image image = style.Image;
		if(image == null && calendar.ImageList != null && style.ImageIndex >= 0 && style.ImageIndex < calendar.ImageList.Images.Count)
			image = calendar.ImageList.Images[style.ImageIndex];
		if(image != null)
		{
			if(drawError)
				ImageRenderer.DrawImage(graph, image, iconRect, ImageAlignment.Left | ImageAlignment.Top);
			iconsMaxWidth = Math.Max(iconsMaxWidth, image.Width);
			iconRect.Y += image.Height;
			iconRect.Height -= image.Height;
		}

		// recalc text rect
		iconsMaxWidth += 4;
		textRect.X += iconsMaxWidth;
		textRect.Width -= iconsMaxWidth;

		Rectangle headerRect = textRect;
		// The header band is HeaderSize tall, capped at the item's full height, and the
		// description gets the space below it.
		headerRect.Height = settings.HeaderSize;
		if(headerRect.Height > rect.Height) headerRect.Height = rect.Height;
		textRect.Y += headerRect.Height;
		textRect.Height -= headerRect.Height;

		if(drawError)
		{
			bool draw = true;
			if((calendar.CustomDraw & CustomDrawElements.ItemHeaderText) != 0)
			{
				if(calendar.DoItemCustomDraw(
					CustomDrawElements.ItemHeaderText, style, headerRect, 
					item.HeaderText, graph, item))
					draw = false;
			}

			if(draw)
			{
				if(Calendar.testingMode)
					painter.DrawHeaderText(StringResources.GetString(11126), headerRect, style);
				else
					painter.DrawHeaderText(item.HeaderText, headerRect, style);
			}
		}

		// A one-pixel separator is drawn just under the header, fading from LineColor to a fully
		// transparent copy of that colour.
		if(headerRect.Bottom <= rect.Bottom)
		{
			if(drawError)
			{
				Rectangle lineRect = headerRect;
				lineRect.Y += lineRect.Height;
				lineRect.Height = 1;
				IxvoTran.Drawing.Brush lineBrush = new IxvoTran.Drawing.LinearGradientBrush(style.LineColor, Color.FromArgb(0, style.LineColor));
				painter.FillBackground(lineRect, lineBrush, context.FillBrush);
			}
		}
		
		// The description follows the same custom-draw rule as the header, using the
		// ItemDescriptionText flag and the rectangle below the header.
		if(drawError)
		{
			bool draw = true;
			if((calendar.CustomDraw & CustomDrawElements.ItemDescriptionText) != 0)
			{
				if(calendar.DoItemCustomDraw(
					CustomDrawElements.ItemDescriptionText, style, textRect, 
					item.DescriptionText, graph, item))
					draw = false;
			}

			if(draw)
			{
				// UseStyledText chooses between formatted drawing and plain drawing of the
				// description.
				if(settings.UseStyledText == State.Enabled)
				{	
					painter.DrawFormattedContentsText(item.DescriptionText, textRect, style);
				}
				else
					painter.DrawContentsText(item.DescriptionText, textRect, style);
			}
		}
	}

}
