/*
 * Shared static brushes and pens for designer painting. The Hairline pens have width 0, which GDI+
 * draws one device pixel wide at any zoom.
 */
using System.Drawing;

static class DrawingPalette
{
	static public Brush BlackBrush = Brushes.Black;
	
	static public Brush WhiteBrush = Brushes.White;
	
	static public Pen BlackPen = Pens.Black;
	
	static public Pen WhitePen = Pens.White;
	
	static public Pen GrayPen = Pens.Gray;
	
	static public Pen HairlineBlackPen = new Pen(Color.Black, 0);
	
	static public Pen HairlineWhitePen = new Pen(Color.White, 0);
	
	static public Pen HairlineGrayPen = new Pen(Color.Gray, 0);
	
}
