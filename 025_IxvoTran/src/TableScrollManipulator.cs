/*
 * Draws a two-button scroller at the right end of a table node's caption strip and turns clicks on
 * it into scrolling. Draw hands the area to a configured scroll icon renderer if one accepts it.
 * Otherwise it paints an upper and a lower button, each shaded by whether the table can scroll
 * that way, and adds black arrow triangles. HitTest claims points in that strip, and OnClick
 * splits the strip at half the caption height to scroll up or down. GetScrollerWidth sizes the
 * strip the same way for drawing, hit testing and clicks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Commands;

internal sealed class TableScrollManipulator: Manipulator
{
	public TableScrollManipulator(DiagramItem item)
		:base(item)
	{
	}
	
	/// <summary>
	/// Starts from the measure unit's default width and uses the icon renderer's Width instead
	/// whenever that renderer exists and sets one.
	/// </summary>
	internal static double GetScrollerWidth( TableNode table )
	{
		double scrollerWdt = Constants.GetScrollerWdt( table.MeasureUnit );
		
		var sir = Renderers.ScrollIconRenderer;
		if( sir != null && sir.Width.HasValue )
			scrollerWdt = Renderers.ScrollIconRenderer.Width.Value;
		
		return scrollerWdt;
	}

	public override void Draw(DrawingContext dc)
	{
		TableNode table = (TableNode)Item;

		Rect bounds = new Rect( table.Size );

		double minItemSize = Constants.GetMinItemSize( table.MeasureUnit );
		// A table smaller than the minimum item size, or shorter than its caption, gets no
		// scroller because the strip would not fit.
		if( bounds.Width < minItemSize || bounds.Height < minItemSize ||
			bounds.Height < table.CaptionHeight )
			return;
		
		double scrollerWdt = GetScrollerWidth( table );
		Rect scrollerRect = bounds;

		scrollerRect.Height = table.CaptionHeight;
		// The strip is right-aligned: with a width of 100 and a scroller of 16, X becomes 84.
		scrollerRect.X = scrollerRect.Right - scrollerWdt;
		scrollerRect.Width = scrollerWdt;

		var scrollIconRenderer = Renderers.ScrollIconRenderer;
		// A true result means the renderer drew the scroller itself, so the default buttons are
		// skipped.
		if( scrollIconRenderer != null &&
			scrollIconRenderer.Draw( table, dc, scrollerRect ) )
			return;

		Brush enabledBrush = new SolidColorBrush( Color.FromRgb( 220, 220, 220 ) );
		Brush disabledBrush = new SolidColorBrush( Color.FromRgb( 150, 150, 150 ) );
		Brush iconBrush = Brushes.Black;

		Pen thinPen = table.Parent.GetGraphicsPen( Brushes.Black );

		Rect btnRect = scrollerRect;
		// Each button takes half the caption: a caption 20 high gives two buttons 10 high.
		btnRect.Height /= 2;

		//up button
		Brush brush = table.CanScrollUp() ?
			enabledBrush : disabledBrush;
		DrawingHelpers.DrawRectangleRect( dc, brush, null, btnRect );

		//down button
		btnRect.Y += btnRect.Height;
		brush = table.CanScrollDown() ?
			enabledBrush : disabledBrush;
		DrawingHelpers.DrawRectangleRect( dc, brush, null, btnRect );

		// The outline is drawn after both fills so that they cannot cover it.
		DrawingHelpers.DrawOutlinedRect( dc, thinPen, scrollerRect );

		double arrowPadding = 2 * Constants.GetPixel( table.MeasureUnit );

		//up arrow
		PathGeometry geometry = DrawingHelpers.CreateDefaultPathGeometry();

		PathFigure curve = new PathFigure();
		// Up triangle: apex at top centre, base just above the midline. With height 20 and padding
		// 2, apex Y is 2 and base Y is 8.
		DrawingHelpers.AddPolylineSegments( curve, new Point[] {
			new Point( scrollerRect.X + scrollerRect.Width / 2, scrollerRect.Y + arrowPadding ),
			new Point( scrollerRect.X + scrollerRect.Width - arrowPadding,
				scrollerRect.Y + scrollerRect.Height / 2 - arrowPadding ),
			new Point( scrollerRect.X + arrowPadding,
				scrollerRect.Y + scrollerRect.Height / 2 - arrowPadding ) } );
		curve.IsClosed = true;
		geometry.Figures.Add( curve );

		//down arrow
		curve = new PathFigure();
		// Mirrored down triangle: apex near the bottom, base just below the midline.
		DrawingHelpers.AddPolylineSegments( curve, new Point[] { new Point( scrollerRect.X + scrollerRect.Width / 2,
				scrollerRect.Y + scrollerRect.Height - arrowPadding ),
			new Point( scrollerRect.X + arrowPadding,
				scrollerRect.Y + scrollerRect.Height / 2 + arrowPadding ),
			new Point( scrollerRect.X + scrollerRect.Width - arrowPadding,
				scrollerRect.Y + scrollerRect.Height / 2 + arrowPadding ) } );
		curve.IsClosed = true;
		geometry.Figures.Add( curve );

		DrawingHelpers.FillGeometry( dc, iconBrush, geometry );
	}

	public override void AddToRepaintRect(ref Rect rect)
	{
		//noop
	}

	public override void OnClick(Point p)
	{
		TableNode table = (TableNode)Item;

		Rect bounds = table.GetLocalBounds();
		double captionHeight = table.CaptionHeight;

		// Bounds are strict, so edge points do nothing. A Y exactly at half the caption height
		// falls to the down branch.
		if( p.Y > 0 && p.Y < captionHeight / 2 &&
			p.X > bounds.Width - GetScrollerWidth( table ) && p.X < bounds.Width )
		{
			if( table.CanScrollUp() )
			{
				// The command is built before scrolling, so it sees the table's state before the
				// scroll.
				var command = new ScrollTableCmd( table );
				table.ScrollUp();
				table.Parent.UndoManager.AddCommand( command );
			}
		}
		else if( p.Y >= captionHeight / 2 && p.Y < captionHeight &&
			p.X > bounds.Width - GetScrollerWidth( table ) && p.X < bounds.Width )
		{
			if( table.CanScrollDown() )
			{
				var command = new ScrollTableCmd( table );
				table.ScrollDown();
				table.Parent.UndoManager.AddCommand( command );
			}
		}
	}

	public override bool HitTest(Point p)
	{
		TableNode table = (TableNode)Item;

		var bounds = table.GetLocalBounds();

		double scrollerWdt = GetScrollerWidth( table );
		Rect scrollerRect = new Rect( bounds.Right - scrollerWdt,
			bounds.Top, scrollerWdt, table.CaptionHeight );
		if( IxvoTran.Utilities.PointInRect( p, scrollerRect ) )
			return true;
		
		return false;
	}
	
	public override bool SupportClipping()
	{
		return true;
	}
}
