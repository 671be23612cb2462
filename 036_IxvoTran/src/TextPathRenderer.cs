using System;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Svg;

/// <summary>
/// Places each character of a string along a path as its own rotated outline, collecting the
/// outlines and their combined bounds in the containing TextRun.
/// </summary>
class TextPathRenderer
{
	private PathFigureCollection _figures;
	private string _text;
	private IxvoTran.Svg.Font _font;
	private Pen _pen;
	private Brush _brush;
	private DrawingContext _ctx;
	private PathGeometry _path;
	private double _height;
    private double _left;
    private double _top;
	private Point _LastPoint;
	private Point _first;
	private TextRun _containingText;

	public void RenderTextOnPath(DrawingContext p_ctx, string p_Text, TextRun p_TextData, IxvoTran.Svg.Font p_Font
		, Pen p_Pen, Brush p_Brush, double p_Height, PathGeometry path, Point pos, double left, double top)
	{
		_containingText = p_TextData;
		_text = p_Text;
		_font = p_Font;
		_pen = p_Pen;
		_brush = p_Brush;
		_figures = path.Figures;
		_ctx = p_ctx;
		_path = path;
		_height = p_Height;
		_first = pos;
		_left = left;
		_top = top;
		// These three settings are reset on every call, so the field initializers below only
		// matter before the first call.
		_Position = TextPathPosition.OverPath;
		_alignText = TextPathAlign.Left;
		_Scale = 100;

		Point[] arrAllSegments = new Point[25001];
		int countOfSegments = 0;

		// Flattening with an absolute tolerance of 1 turns every curve into polylines no more
		// than about one unit off the curve; each polyline point becomes a line segment here, so
		// the later Bresenham walk sees only straight pieces.
		PathGeometry p = (PathGeometry)path.GetFlattenedPathGeometry(1, ToleranceType.Absolute);
		p.FillRule = FillRule.EvenOdd;
		foreach (PathFigure fig in p.Figures)
		{
			PathSegmentCollection lines = new PathSegmentCollection();
			foreach (PathSegment seg in fig.Segments)
			{
				PolyLineSegment poly = seg as PolyLineSegment;
				if (poly == null)
					lines.Add(seg);
				else
					foreach (Point pt in poly.Points)
						lines.Add(new LineSegment(pt, poly.IsStroked));
			}
			fig.Segments = lines;
		}

		//start from the first point of the path
		Point prevPoint = p.Figures[0].StartPoint;

		for (int i = 0; i < p.Figures.Count; i++)	//for each figure
		{
			PathFigure figure = p.Figures[i];

			//for each segment
			//get all the points in rectangular system of coords and put them in array
			for (int j = 0; j < figure.Segments.Count; j++)
			{
				Point[] tempArrLine;
				LineSegment segment = figure.Segments[j] as LineSegment;

				//last segment of the figure
				if (j == figure.Segments.Count - 1)	
				{						
					// For the last segment the walk runs from its end point back to the previous
					// point, so its pixels come out in reverse order.
					tempArrLine = GetLinePoints(segment.Point, prevPoint, 1);
					System.Array.ConstrainedCopy(tempArrLine, 0, arrAllSegments, countOfSegments, tempArrLine.Length);
					// Only one slot is counted here, so all but the first pixel of this run are
					// overwritten by the next figure's points.
					countOfSegments++;

					if (i + 1 < p.Figures.Count)
					{
						prevPoint = p.Figures[i + 1].StartPoint;
					}
				}
				else	//not the last segment
				{
					LineSegment nextSegment = figure.Segments[j + 1] as LineSegment;

					tempArrLine = GetLinePoints(segment.Point, nextSegment.Point, 1);
					System.Array.ConstrainedCopy(tempArrLine, 0, arrAllSegments, countOfSegments, tempArrLine.Length);
					// Counting one less than the run length makes the next run's first pixel
					// overwrite this run's last one, because consecutive runs share an end point.
					countOfSegments += tempArrLine.Length - 1;
				}
			}
		}

		//copy the points in an array with right length
		Point[] allSegments = new Point[countOfSegments];
		System.Array.Copy(arrAllSegments, allSegments, countOfSegments);

		//clean it from extra zeros
		arrAllSegments = RemoveRedundantPoints(allSegments);
		
		//let tthe path starts from the point where the text will be written across
		int index = Array.IndexOf(arrAllSegments, pos);
		if (index > 0)
		{
			Point[] temp = new Point[arrAllSegments.Length - index];
			Array.ConstrainedCopy(arrAllSegments, index, temp, 0, arrAllSegments.Length - index);
			arrAllSegments = temp;
		}

	    // From here length is the index of the last point, not the number of points, so indexing
	    // allSegments[length] stays in range.
	    countOfSegments = arrAllSegments.Length - 1;
		WriteTextOnPath(arrAllSegments, countOfSegments);			
	}

	
	/// <summary>
	/// clean the array from arrPoints that redundancies 
	/// </summary>
	/// <param name="arr">array of points</param>
	/// <returns>returns the cleaned array</returns>
	private static Point[] RemoveRedundantPoints(Point[] arr)
	{
		// The extra slot keeps the copy in range for an empty input.
		Point[] temp = new Point[arr.Length + 1];
		Point point = new Point();					//set to the zero point
		int index = 0;

		//copy the element in a temp array
		for (int i = 0; i <= arr.Length - 1; i++)
		{
            // example: if point at index 0 should be kept, even if its coordinates are 0, 0
            if (i == 0 || !(arr[i].X == point.X && arr[i].Y == point.Y))	
            {
                temp[index] = arr[i];
                index++;
            }
			point = arr[i];
		}

		//copy the array in new array with exact length and cleaned from extra zeros
		arr = new Point[index];	
		System.Array.Copy(temp, arr, index);
		return arr; 
	}

	
	/// <summary>
	/// go throw all array of points and write text on the whith the charachters for as 
	/// much avaiable space. Text is aligned left, center or right
	/// </summary>
	/// <param name="allSegments">array of arrPoints where the text will be written</param>
	/// <param name="length">length of the array with points</param>
	private void WriteTextOnPath(Point[] allSegments, int length)
	{
		DrawingContext ctx = _ctx; 
		int start = 0;
        Point prev = new Point();
		int i = 0;
		double textLength = 0;

		for (int j = 0; j <= _text.Length - 1; j++)
		{
			textLength += GetCharacterWidth(ctx, j);
		}

		switch (_alignText)
		{
			case TextPathAlign.Left:
				prev = allSegments[0];
				start = 0;
				break;
			case TextPathAlign.Center:
				
				// Example: 200 points and 80 pixels of text give start 60, which leaves 60 points
				// on each side.
				start = (int)((length - textLength)/2);
				
                if (start > 0) 
                { 
                    prev = allSegments[start]; 
                } 
                else 
                { 
                    prev = allSegments[0]; 
                }
				break;
			case TextPathAlign.Right:
				// One more character width is subtracted, so right-aligned text ends that far
				// short of the path's end.
				start = (int)(length - textLength
					- GetCharacterWidth(ctx, _text.Length - 1)*_Scale/100);
	
				//if text can fit in the path text starts from the left
                if (start > 0) 
                { 
                    prev = allSegments[start]; 
                } 
                else 
                { 
                    prev = allSegments[0]; 
                }
				break;
		}

		while (i <= _text.Length - 1)
		{
			// _Scale is a percentage; at 100 the advance equals the measured width, truncated to
			// whole points.
			int textIncrement = (int)(GetCharacterWidth(ctx, i)*_Scale/100);

			// A character that would run past the end of the path is skipped, but start still
			// advances, so every later character is skipped as well.
			if (start + textIncrement / 2 >= 0 && start + textIncrement < length)
			{
				start += textIncrement;
				
				Point nextSegment = allSegments[start];
				// The glyph is anchored at the middle of the stretch it covers, while its angle
				// comes from the chord between that stretch's two ends.
				Point center = allSegments[start - textIncrement / 2];

				double angle = GetAngleOfSegments(prev, nextSegment);

				DrawAtPoint(ctx, _text[i].ToString(), (float)angle, center);

				prev = allSegments[start];
			}
			else
				start += textIncrement;

			i++;
		}
	}

	private double GetCharacterWidth(DrawingContext ctx, int j)
	{
		// Widths are measured at _font.FontSize, the same size the glyphs are drawn at.
		double size = _font.FontSize;

		string character = _text.Substring(j, 1);

		return new
			FormattedText(character, System.Globalization.CultureInfo.InvariantCulture,
				FlowDirection.LeftToRight,
				new Typeface(_font.FontFamily.Source),
				size, _brush).Width;
	}

	/// <summary>
	/// calcultes the angle between two arrPoints in rectangular syste of coord.
	/// </summary>
	/// <param name="a">first point</param>
	/// <param name="b">sec. point</param>
	/// <returns>the angle in degrees</returns>
	private static double GetAngleOfSegments(Point a, Point b)
	{
		double distance = Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2));
		if (distance == 0)
		{
			return 0;
		}

		// For leftward chords 180 is subtracted so the angle follows the direction of travel;
		// example: from (10,0) to (0,0) gives -180.
		if (a.X > b.X)
		{
			return Math.Asin((a.Y - b.Y) / distance) * 180 / Math.PI - 180;
		}

		return Math.Asin((b.Y - a.Y) / distance) * 180 / Math.PI;

    }

	/// <param name="ctx">The context.</param>
	/// <param name="p_Text">The text to draw.</param>
	/// <param name="center">The center point</param>
	private void DrawAtPoint(DrawingContext ctx, string p_Text, double p_Angle, Point center)
	{
		// _height is subtracted from the angle, so it acts as an extra rotation in degrees.
		p_Angle -= _height;

        PathGeometry path = new PathGeometry();
        path.FillRule = System.Windows.Media.FillRule.EvenOdd;

		double x = center.X + _left;
		double y = center.Y + _top;

		FormattedText text = new
			FormattedText(p_Text, System.Globalization.CultureInfo.InvariantCulture,
			FlowDirection.LeftToRight,
			new Typeface(_font.FontFamily.Source),
			_font.FontSize, _brush);

		switch (_Position)
		{
			case TextPathPosition.OverPath:
				// BuildGeometry takes the top-left of the text box, so moving up by the font size
				// puts the glyph above the path point.
				path.AddGeometry(text.BuildGeometry(new Point(x, y - _font.FontSize)));
				break;

			case TextPathPosition.CenterPath:
				path.AddGeometry(text.BuildGeometry(new Point(x, (int)(y - _font.FontSize /2))));
				break;

			case TextPathPosition.UnderPath:
				path.AddGeometry(text.BuildGeometry(new Point(x, y)));
				break;
		}

        // rotate the text around the center point
        path.Transform = new RotateTransform(p_Angle, x, y);
        // A clone is stored so that later changes to this local geometry never reach the stored
        // path.
        _containingText.Paths.Add(path.Clone());

        // calculate new bounds
        Rect bounds = path.Bounds;
        // An empty Rect can't be passed to Union without swallowing the first glyph, so the first
        // bounds are assigned directly.
        if (_containingText.Bounds.IsEmpty)
        {
            _containingText.Bounds = bounds;
        }
        else
        {
            _containingText.Bounds = Rect.Union(_containingText.Bounds, bounds);
        }

		LastPoint = center;
	}

    private TextPathAlign _alignText = TextPathAlign.Center;
    private int _Scale = 100;
    private TextPathPosition _Position = TextPathPosition.CenterPath;

	/// <summary>
	/// calculate the points of the line which connects a  and b arrPoints
	/// </summary>
	/// <param name="a">first point</param>
	/// <param name="b">sec point</param>
	/// <param name="lineLength">for each "lineLength" element we takw a cordinates and record it in the array</param>
	public Point[] GetLinePoints(Point a, Point b, int lineLength)
	{
		int numberOfPoints = 0;
		Point[] points = new Point[10001];
		long xStep;
		long yStep;
		long currentStep = lineLength; //store the arrLine length cursor

		a.X = (int)a.X;
		a.Y = (int)a.Y;
		b.X = (int)b.X;
		b.Y = (int)b.Y;

		long dx = (long)(b.X - a.X);
		long dy = (long)(b.Y - a.Y);
		long e = 0;

		if (dx < 0) { dx = -dx; xStep = -1; } else { xStep = 1; }
		if (dy < 0) { dy = -dy; yStep = -1; } else { yStep = 1; }

		if (dx > dy)
		{
			long doubleDx = (long)(dx + dx);
			long doubleDy = (long)(dy + dy);
			while (true)
			{
				// With lineLength 1 this branch always runs, so every pixel is recorded.
				if (currentStep == lineLength)	//check if we are at the length where we must record the cordinates
				{
					points[numberOfPoints].X = a.X;
					points[numberOfPoints].Y = a.Y;
					numberOfPoints++;
				}
				else						
				{
					currentStep += lineLength;
				}
				
				
				if ((int)a.X == (int)b.X)
				{
					break;
				}
			

				a.X += xStep;
				e += doubleDy;

				// e holds twice the accumulated minor-axis error; the minor coordinate steps once
				// it passes the major delta.
				if (e > dx)
				{
					a.Y += yStep;
					e -= doubleDx;
				}
			}
		}
		else
		{
			long doubleDy = (long)(dy + dy);
			long doubleDx = (long)(dx + dx);
			while (true)
			{
				if (currentStep == lineLength)	//check if we are at the length where we must record the cordinates
				{
					points[numberOfPoints].X = a.X;
					points[numberOfPoints].Y = a.Y;
					numberOfPoints++;
				}
				else
				{
					currentStep += lineLength;
				}

				
				if ((int)a.Y == (int)b.Y)
				{
					break;
				}
				
				a.Y += yStep;
				e += doubleDx;

				if (e > dy)
				{
					a.X += xStep;
					e -= doubleDy;
				}
			}
		}

		Point[] result = new Point[numberOfPoints];
		Array.Copy(points, result, numberOfPoints);

		return result;
	}

    public Point LastPoint 
    {
        get { return _LastPoint; }
        set { _LastPoint = value; }
    }
}
