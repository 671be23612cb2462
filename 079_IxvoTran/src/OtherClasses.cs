using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Text;
using IxvoTran.Drawing;
using IxvoTran.Svg;

class PathTextPlacer
{
	private PathData pathData;
	private string text;
	private Font font;
	private Pen pen;
	private Brush brush;
	private IGraphics graphics;
	private GraphicsPath pathForMeasure;
	private float startOffset;
	private float dx;
	private float dy;
	private PointF lastPoint;
	private PointF anchorPoint;
	TextSpan tpath;

	public void LayoutText(IGraphics g, string t, TextSpan tp, Font f,
		Pen p, Brush b, float so, GraphicsPath gp, PointF lp, float xp, float yp)
	{
		// Initialize local vars
		this.tpath = tp;
		this.text = t;
		this.font = f;
		this.pen = p;
		this.brush = b;
		this.pathData = gp.PathData;
		this.graphics = g;
		this.pathForMeasure = gp;
		this.startOffset = so;
		this.anchorPoint = lp;
		this.dx = xp;
		this.dy = yp;
		// LayoutText always resets alignment to Left, position to OverPath and spacing to 100
		// percent. The field defaults below are therefore overwritten.
		this.textPathAlign = IxvoTran.Svg.TextPathAlign.Left;
		this.textPathPosition = IxvoTran.Svg.TextPathPosition.OverPath;
		this.lengthAdjust = 100;

		// Get the points that compose the path
		GraphicsPath gpath = new GraphicsPath(this.pathData.Points, this.pathData.Types);
		gpath.FillMode = FillMode.Winding;

		// Get path points
		gpath.Flatten(null, 1);
		PointF[] tmpPts;
		// Total capacity is 25001 path points; any beyond that are dropped.
		PointF[] fullPts = new PointF[25001];
		int fullIndex = 0;
		// The flattened path needs at least one point.
		PointF tmpStart = gpath.PathPoints[0];
		for (int i = 0; i <= gpath.PathPoints.Length - 2; i++)
		{
			if (fullIndex >= fullPts.Length)
				break;
			// When the next point starts a new subpath, or this point closes one, the segment runs
			// back to tmpStart, the current subpath's first point. fullIndex then advances by only
			// one, so the next segment overwrites the rest of that closing line.
			if (gpath.PathTypes[i + 1] == (byte)(PathPointType.Start) ||
				(gpath.PathTypes[i] & (byte)PathPointType.CloseSubpath) ==
				(byte)PathPointType.CloseSubpath)
			{
				tmpPts = GetLinePoints(gpath.PathPoints[i], tmpStart, 1);
				Array.ConstrainedCopy(tmpPts, 0, fullPts, fullIndex, Math.Min(tmpPts.Length, fullPts.Length - fullIndex));
				fullIndex++;
				tmpStart = gpath.PathPoints[i + 1];
			}
			else
			{
				tmpPts = GetLinePoints(gpath.PathPoints[i], gpath.PathPoints[i + 1], 1);
				int count = Math.Min(tmpPts.Length, fullPts.Length - fullIndex);
				Array.ConstrainedCopy(tmpPts, 0, fullPts, fullIndex, count);
				// Consecutive segments share an endpoint. Stepping back one slot lets the next
				// segment overwrite it, so every array index stays one unit of path length.
				fullIndex += count - 1; // to avoid a duplicate point, needed when calc round
			}
		}

		gpath.Dispose();
		tmpPts = new PointF[fullIndex];
		Array.Copy(fullPts, tmpPts, fullIndex);

		// Some filter
		fullPts = Filter(tmpPts);

		// Matching a PointF needs exact equality. LastPoint is set from one of these whole-number
		// path points, so a later span can resume where the previous one stopped. Everything
		// before that point is dropped.
		int lastKnownPoint = Array.IndexOf(fullPts, lp);
		if (lastKnownPoint > 0)
		{
			PointF[] fullPts2 = new PointF[fullPts.Length - lastKnownPoint];
			Array.ConstrainedCopy(fullPts, lastKnownPoint, fullPts2, 0, fullPts.Length - lastKnownPoint);
			fullPts = fullPts2;
		}
		// ppLen is the last valid index, not the count. The letter checks in PrintOnPath compare
		// against it so that pathPoints[curLength] stays in range.
		fullIndex = fullPts.Length - 1;
		PrintOnPath(fullPts, fullIndex);
	}

	private static PointF[] Filter(PointF[] p)
	{
		PointF[] filteredPts = new PointF[p.Length + 1];
		PointF tmpPoint = new PointF();
		int filterIndex = 0;
		for (int i = 0; i <= p.Length - 1; i++)
		{
			// The first point is always kept; later points are kept only when they differ from the
			// one before.
			if (i == 0 | !(p[i].X == tmpPoint.X) | !(p[i].Y == tmpPoint.Y))
			{
				filteredPts[filterIndex] = p[i];
				filterIndex++;
			}
			tmpPoint = p[i];
		}
		p = new PointF[filterIndex];
		Array.Copy(filteredPts, p, filterIndex);
		return p;
	}

	private void PrintOnPath(PointF[] pathPoints, int ppLen)
	{
		IGraphics graphics = this.graphics;
		// Get pathlength
		int curLength = 0;
		PointF curPoint = new PointF();
		int currPointIndex = 0;
		double textlength = 0;
		for (int i = 0; i <= this.text.Length - 1; i++)
			textlength += CalcLetterWidth(graphics, i);

		// Get beginning point
		switch (textPathAlign)
		{
			case IxvoTran.Svg.TextPathAlign.Left:
				curPoint = pathPoints[0];
				curLength = 0;

				break;
			case IxvoTran.Svg.TextPathAlign.Center:
				// Path length is measured in point indices, each about one unit apart. For
				// example, ppLen 300 and text width 100 start the text at index 100.
				curLength = (int)((ppLen - textlength) / 2);
				if (curLength > 0)
					curPoint = pathPoints[curLength];
				else
					curPoint = pathPoints[0];

				break;
			case IxvoTran.Svg.TextPathAlign.Right:
				// Right alignment also reserves the last letter's scaled width at the end of the
				// path.
				curLength = (int)(ppLen - textlength - (double)CalcLetterWidth(graphics, this.text.Length - 1) *
					this.lengthAdjust / 100);
				if (curLength > 0)
					curPoint = pathPoints[curLength];
				else
					curPoint = pathPoints[0];
				break;
		}

		// Draw letter by letter
		while (currPointIndex <= this.text.Length - 1)
		{
			// Measure current letter
			int letterWidth = (int)(CalcLetterWidth(graphics, currPointIndex) * this.lengthAdjust / 100);

			// Check if there is place to draw a letter, if not exit
			if (curLength + letterWidth / 2 >= 0 & curLength + letterWidth < ppLen)
			{
				// Add letterWidth
				curLength += letterWidth;

				// Get the next path point
				PointF nextPoint = pathPoints[curLength];

				// Calc tangent
				PointF middlePoint = pathPoints[curLength - letterWidth / 2];
				// The angle is taken along the chord from the letter's start point to its end
				// point. The glyph is then placed at the point halfway between them.
				double slope = CalcRotation(curPoint, nextPoint);

				// Print letter
				PrintLetter(graphics, this.text[currPointIndex].ToString(), (float)slope, middlePoint);

				// Step forward
				curPoint = pathPoints[curLength];
			}
			else
				curLength += letterWidth;

			currPointIndex++;
		}
	}

	private float CalcLetterWidth(IGraphics g, int index)
	{
		// Each letter is measured on its own inside a layout box the size of the whole string. A
		// StringFormat is used because MeasureString adds padding. The index must be within the
		// text.
		SizeF strSize = g.MeasureString(this.text, this.font);
		string letter = this.text.Substring(index, 1);
		if (letter == Strings.GetString(39370))
			letter = Strings.GetString(39365);
		// we need to use StringFormat to get right size
		var format = new StringFormat(StringFormat.GenericDefault);
		var range = new CharacterRange[] { new CharacterRange(0, letter.Length) };
		format.SetMeasurableCharacterRanges(range);
		var rect = new RectangleF(0.0f, 0.0f, strSize.Width, strSize.Height);
		float width = g.MeasureCharacterRanges(letter, this.font, rect, format)[0].Width;
		format.Dispose();
		return width;
	}

	private static double CalcRotation(PointF p1, PointF p2)
	{
		double theta = Math.Sqrt((Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2)));
		if (theta == 0) return 0;

		if (p1.X > p2.X)
			return Math.Asin((p1.Y - p2.Y) / theta) * 180 / Math.PI - 180;
		else
			return Math.Asin((p2.Y - p1.Y) / theta) * 180 / Math.PI;
	}

	private void PrintLetter(IGraphics g, string letter, float angle, PointF center)
	{
		// startOffset is subtracted from the rotation in degrees, not from the distance along the
		// path.
		angle -= this.startOffset;

		StringFormat sFormat = new StringFormat();
		sFormat.Alignment = StringAlignment.Center;
		g.CompositingQuality = CompositingQuality.HighQuality;

		GraphicsPath letterGPath = new GraphicsPath(FillMode.Winding);
		int posx = (int)(center.X + dx);
		int posy = (int)(center.Y + dy);
		switch (this.textPathPosition)
		{
			case TextPathPosition.OverPath:
				letterGPath.AddString(
					letter,                    // text to draw
					font.FontFamily,          // font family
					(int)font.Style,           // font style (bold, italic, etc.)
					font.Size,                // em size
					new System.Drawing.Point(posx, (int)(posy - font.Size)),                // location where to draw text
					sFormat);                 // center alignment
				break;
			case TextPathPosition.CenterPath:
				letterGPath.AddString(
					letter,                    // text to draw
					font.FontFamily,          // font family
					(int)font.Style,           // font style (bold, italic, etc.)
					font.Size,                // em size
					new System.Drawing.Point(posx, (int)(posy - font.Size / 2.0f)),                // location where to draw text
					sFormat);                 // center alignment
				break;
			case TextPathPosition.UnderPath:
				letterGPath.AddString(
					letter,                    // text to draw
					font.FontFamily,          // font family
					(int)font.Style,           // font style (bold, italic, etc.)
					font.Size,                // em size
					new System.Drawing.Point(posx, posy),                // location where to draw text
					sFormat);                 // center alignment
				break;
		}
		Matrix m = new Matrix();
		// The rotation pivots on the truncated anchor point, not on the glyph's centre. The
		// vertical offsets above decide whether the glyph sits over, across or under the path.
		m.RotateAt(angle, new PointF(posx, posy));
		letterGPath.Transform(m);

		// A clone is stored because letterGPath is disposed below.
		this.tpath.Paths.Add(letterGPath.Clone());
		RectangleF r = letterGPath.GetBounds();
		// RectangleF.IsEmpty is true for zero width or height. Replacing such bounds instead of
		// taking their union keeps the origin out of the result.
		if (this.tpath.Bounds.IsEmpty)
			this.tpath.Bounds = r;
		else
			this.tpath.Bounds = RectangleF.Union(this.tpath.Bounds, r);
		LastPoint = center;
		letterGPath.Dispose();
		sFormat.Dispose();
		m.Dispose();
	}

	#region Bresenham algorithm

	public PointF[] GetLinePoints(PointF p, PointF q, int d)
	{
		int linesize = 0;

		// At most 10001 points per segment; longer lines are cut off.
		PointF[] line = new PointF[10001];
		int md = d;

		// Endpoints are truncated toward zero, so every emitted coordinate is a whole number. This
		// lets the loop exit on exact equality.
		p.X = (float)((int)p.X);
		p.Y = (float)((int)p.Y);
		q.X = (float)((int)q.X);
		q.Y = (float)((int)q.Y);

		long dx = (long)(q.X - p.X);
		long dy = (long)(q.Y - p.Y);

		// Calc the direction
		long incx, incy;
		int pincx, pincy;
		if (dx < 0)
		{
			dx = -dx; incx = -1;
		}
		else
		{
			incx = 1;
		}
		if (dy < 0)
		{
			dy = -dy; incy = -1;
		}
		else
		{
			incy = 1;
		}
		long err = 0;

		// Ties (dx == dy) take the Y branch. For example, (0,0) to (3,1) yields (0,0), (1,0),
		// (2,1), (3,1), both endpoints included.
		if (dx > dy)
		{
			// X - Axis
			pincx = (int)(dx + dx);
			// pincy holds twice the minor-axis delta and pincx twice the major-axis delta. This
			// keeps err in integer steps of the standard half-pixel test.
			pincy = (int)(dy + dy);
			while (true)
			{
				if (md == d)
				{
					if (linesize >= line.Length)
						break;
					line[linesize].X = p.X;
					line[linesize].Y = p.Y;
					linesize++;
				}
				else
					md += d;

				if ((int)(p.X) == (int)(q.X))
					break;
				p.X = p.X + incx;
				err += pincy;
				if (err > dx)
				{
					p.Y = p.Y + incy;
					err -= pincx;
				}
			}
		}
		else
		{
			// Y - Axis
			pincx = (int)(dy + dy);
			pincy = (int)(dx + dx);
			while (true)
			{
				if (md == d)
				{
					if (linesize >= line.Length)
						break;
					line[linesize].X = p.X;
					line[linesize].Y = p.Y;
					linesize++;
				}
				else
					md += d;

				if ((int)(p.Y) == (int)(q.Y))
					break;
				p.Y = p.Y + incy;
				err += pincy;
				if (err > dy)
				{
					p.X = p.X + incx;
					err -= pincx;
				}
			}
		}

		// Fill resulting array with cached points
		PointF[] giveback = new PointF[linesize];
		Array.Copy(line, giveback, linesize);
		return giveback;
	}

	#endregion Bresenham algorithm

	public PointF LastPoint { get => lastPoint; set => lastPoint = value; }

	IxvoTran.Svg.TextPathAlign textPathAlign = IxvoTran.Svg.TextPathAlign.Center;
	int lengthAdjust = 100;
	IxvoTran.Svg.TextPathPosition textPathPosition = IxvoTran.Svg.TextPathPosition.CenterPath;
}

class TransformHelper
{
	private SvgElement se;

	public TransformHelper(SvgElement el)
	{
		this.se = el;
		// Any earlier commands on the element are discarded.
		se.TransformCommands = new ArrayList();
	}

	/// <summary>
	/// Massaging the transformation of a given element, flattening out what is needed
	/// </summary>
	/// <returns>The Matrix</returns>
	public static Matrix BuildMatrix(SvgElement se, bool includeMasks, bool onlyMasks)
	{
		Matrix m = new Matrix();
		foreach (object[] opts in se.TransformCommands)
		{
			// opts[2] is the SvgContainer flag recorded at parse time. includeMasks true with
			// onlyMasks false takes every command, both false take only unflagged ones, and
			// onlyMasks true takes only flagged ones.
			if ((includeMasks || !(bool)opts[2]) && (!onlyMasks || (bool)opts[2]))
			{
				if (opts[0].ToString() == Strings.GetString(39363))
					m.Multiply(opts[1] as Matrix);
				else if (opts[0].ToString() == Strings.GetString(39032))
				{
					float[] p = (float[])opts[1];
					m.Translate(p[0], p[1]);
				}
				else if (opts[0].ToString() == Strings.GetString(39022))
				{
					float[] p = (float[])opts[1];
					m.Scale(p[0], p[1]);
				}
				else if (opts[0].ToString() == Strings.GetString(39014))
				{
					float p = (float)opts[1];
					// The skew angle in degrees becomes a shear factor; 45 degrees gives tan = 1.
					m.Shear((float)(Math.Tan(GeometryHelper.DegreesToRadians(p))), 0);
				}
				else if (opts[0].ToString() == Strings.GetString(39075))
				{
					float p = (float)opts[1];
					m.Shear(0, (float)(Math.Tan(GeometryHelper.DegreesToRadians(p))));
				}
				else if (opts[0].ToString() == Strings.GetString(39069))
				{
					float[] p = (float[])opts[1];
					// One value rotates about the origin; three values rotate about (p[1], p[2]).
					if (p.Length == 1)
						m.RotateAt(p[0], new PointF(0, 0));
					else
						m.RotateAt(p[0], new PointF(p[1], p[2]));
				}
			}
		}
		return m;
	}

	/// <summary>
	/// Applies the transformation specified to a path if it has a path
	/// </summary>
	/// <param name="m">The transformation to be applied</param>
	/// <param name="se">The element that the matrix transformation has been created from</param>
	public static void ApplyMatrixToPath(Matrix m, SvgElement se)
	{
		if (se.Path != null)
			se.Path.Transform(m);
	}

	/// <summary>
	/// Applies the transformation of the element to its path
	/// </summary>
	public void ApplyTransformCommands()
	{
		Matrix m = BuildMatrix(se, true, false);
		if (se.Path != null)
		{
			se.Path.Transform(m);
		}
	}

	/// <summary>
	/// Applies transformation to a blank pen (line thickness, colour etc.)
	/// </summary>
	/// <returns>The changed pen.</returns>
	public static Pen ScalePenForTransform(SvgElement se, Pen p)
	{
		if (se.TransformCommands.Count > 0)
		{
			if (p.Width != 0)
			{
				Matrix m = new Matrix();
				// With a non-scaling stroke only the width factor is applied, not the element's
				// matrix.
				if (!se.NonScalingStroke)
					m = BuildMatrix(se, true, false);
				// The stroke width is folded into the pen transform: width 6 becomes width 2
				// scaled by 3. This lets the element's matrix scale the stroke too. Width 0 is
				// left untouched. The passed pen is modified.
				m.Scale(p.Width / 2, p.Width / 2);
				p.Width = 2;
				p.Transform = m;
			}
		}
		return p;
	}

	/// <summary>
	/// Applies transformation to a blank pen (line thickness, colour etc.)
	/// </summary>
	/// <returns>The changed pen.</returns>
	public static Pen ScalePen(Matrix m, Pen p)
	{
		if (p.Width != 0)
		{
			// This also changes the caller's matrix m.
			m.Scale(p.Width / 2, p.Width / 2);
			p.Width = 2;
			p.Transform = m;
		}
		return p;
	}

	public void ParseStyleTransforms(string trans)
	{
		if (se.Attributes != null)
		{
			StringBuilder p = new StringBuilder(trans);
			p.Replace(Strings.GetString(39044), ";");
			p.Replace(Strings.GetString(39797), ",");
			string[] pp = new string[6] { Strings.GetString(39795), Strings.GetString(39788), Strings.GetString(39778), Strings.GetString(39772), Strings.GetString(39765), Strings.GetString(39759) };
			foreach (string px in pp)
				p.Replace(px, Strings.GetString(39753) + px);
			string[] kommandot = p.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			// Container commands go in before the element's own, so they compose outside them.
			if (se.Container != null && se.Container.TransformCommands != null)
			{
				se.TransformCommands.AddRange(se.Container.TransformCommands);
			}

			foreach (string maty in kommandot)
			{
				if (maty.Contains(Strings.GetString(39795)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39795), GetMatrix(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39788)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39788), GetTranslate(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39778)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39778), GetScale(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39772)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39772), GetRotate(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39765)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39765), GetSkewX(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39759)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39759), GetSkewY(maty), se is SvgContainer });
			}
		}
	}

	/// <summary>
	/// Handles all process of  trans attribute for inheritance
	/// </summary>
	public void ParseTransformAttribute(string trans, bool fromSvg)
	{
		if (se.Attributes != null)
		{
			StringBuilder p = new StringBuilder(trans);
			p.Replace(Strings.GetString(39895), ";");
			p.Replace(Strings.GetString(39859), ",");
			string[] pp = new string[6] { Strings.GetString(39857), Strings.GetString(39850), Strings.GetString(39840), Strings.GetString(39834), Strings.GetString(39827), Strings.GetString(39821) };
			foreach (string pxx in pp)
				p.Replace(pxx, Strings.GetString(39815) + pxx);
			string[] kommandot = p.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			// Collect transformations of the container before parsing the element's transformation command
			if (fromSvg && se.Container != null && !(se.Container is IxvoTran.Svg.Svg) && se.Container.TransformCommands != null)
			{
				se.TransformCommands.AddRange(se.Container.TransformCommands);
			}
			foreach (string maty in kommandot)
			{
				if (maty.Contains(Strings.GetString(39857)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39857), GetMatrix(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39850)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39850), GetTranslate(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39840)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39840), GetScale(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39834)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39834), GetRotate(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39827)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39827), GetSkewX(maty), se is SvgContainer });
				if (maty.Contains(Strings.GetString(39821)))
					se.TransformCommands.Add(new object[] { Strings.GetString(39821), GetSkewY(maty), se is SvgContainer });
			}
		}
	}

	// The element classes call these members under the names below; they are the ones above.
	public static Matrix GetMatrix(SvgElement se, bool includeMasks, bool onlyMasks) => BuildMatrix(se, includeMasks, onlyMasks);
	public static Matrix GetTransform(SvgElement se, bool includeMasks, bool onlyMasks) => BuildMatrix(se, includeMasks, onlyMasks);
	public static Matrix GetTransforms(SvgElement se, bool includeMasks, bool onlyMasks) => BuildMatrix(se, includeMasks, onlyMasks);
	public static Matrix GetCombinedTransform(SvgElement se, bool includeMasks, bool onlyMasks) => BuildMatrix(se, includeMasks, onlyMasks);
	public static Matrix SvgMatrix(SvgElement se, bool includeMasks, bool onlyMasks) => BuildMatrix(se, includeMasks, onlyMasks);
	public static Matrix qi(SvgElement se, bool includeMasks, bool onlyMasks) => BuildMatrix(se, includeMasks, onlyMasks);
	public static Pen AdjustPen(SvgElement se, Pen p) => ScalePenForTransform(se, p);
	public static Pen qm(Matrix m, Pen p) => ScalePen(m, p);
	public void ExtractFromStyle(string trans, bool fromSvg) => ParseTransformAttribute(trans, fromSvg);
	public void ParseTransformation(string trans) => ParseStyleTransforms(trans);
	public void SetTextMechanics() => ApplyTransformCommands();

	#region Matrices

	/// <summary>
	/// Gets the matrix needed to use.
	/// </summary>
	/// <returns>The matrix.</returns>
	/// <param name="s">S.</param>
	private Matrix GetMatrix(string s)
	{
		s = s.Trim(new char[] { ' ', ',' });
		// Drops the first seven characters and the last one. The trimmed chunk must hold exactly
		// the command with its argument list. At least six numbers are needed, in the order m11,
		// m12, m21, m22, dx, dy.
		string matrix = PathParser.Normalize(s.Substring(7, s.Length - 8));

		string[] numbers = matrix.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

		float m11 = IxvoTran.Convert.ToSingle(numbers[0]);
		float m12 = IxvoTran.Convert.ToSingle(numbers[1]);
		float m21 = IxvoTran.Convert.ToSingle(numbers[2]);
		float m22 = IxvoTran.Convert.ToSingle(numbers[3]);
		float m31 = IxvoTran.Convert.ToSingle(numbers[4]);
		float m32 = IxvoTran.Convert.ToSingle(numbers[5]);

		return new Matrix(m11, m12, m21, m22, m31, m32);
	}

	/// <summary>
	/// Gets the translation vector compose by x and y.
	/// </summary>
	/// <returns>The translate.</returns>
	/// <param name="s">S.</param>
	private float[] GetTranslate(string s)
	{
		s = s.Trim(new char[] { ' ', ',' });
		string kommando = PathParser.Normalize(s.Substring(10, s.Length - 11));

		string[] p = kommando.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

		float px = IxvoTran.Convert.ToSingle(p[0]);
		float py = 0f;
		// A missing y translation defaults to 0.
		if (p.Length > 1)
			py = IxvoTran.Convert.ToSingle(p[1]);

		return new float[] { px, py };
	}

	/// <summary>
	/// Gets the scaling vector made up by x and y. Scaling can work with non proportional factors
	/// </summary>
	/// <returns>The scale.</returns>
	/// <param name="s">S.</param>
	private float[] GetScale(string s)
	{
		s = s.Trim(new char[] { ' ', ',' });
		string number = PathParser.Normalize(s.Substring(6, s.Length - 7));

		string[] numbers = number.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		float sx = IxvoTran.Convert.ToSingle(numbers[0]);
		float sy = 0f;
		// A single factor scales both axes equally.
		if (numbers.Length == 1)
			sy = sx;
		else
			sy = IxvoTran.Convert.ToSingle(numbers[1]);

		// As SVG scaling
		return new float[] { sx, sy };
	}

	/// <summary>
	/// Gets the rotation vector needed to rotate an SVG element. The info is made up by the angle and an optional center (cx, cy). By default the element would be rotated from the canvas origin.
	/// </summary>
	/// <returns>The rotate.</returns>
	/// <param name="s">S.</param>
	private float[] GetRotate(string s)
	{
		s = s.Trim(new char[] { ' ', ',' });
		string number = PathParser.Normalize(s.Substring(7, s.Length - 8));

		string[] numbers = number.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

		// Only one value or three values are handled: the angle, optionally followed by a centre.
		float[] cx = new float[numbers.Length];
		cx[0] = IxvoTran.Convert.ToSingle(numbers[0]);
		if (cx.Length > 1)
		{
			cx[1] = IxvoTran.Convert.ToSingle(numbers[1]);
			cx[2] = IxvoTran.Convert.ToSingle(numbers[2]);
		}
		return cx;
	}

	/// <summary>
	/// Gets the angle to apply to the element in the X axis.
	/// </summary>
	/// <returns>The skew x.</returns>
	/// <param name="s">S.</param>
	private float GetSkewX(string s)
	{
		s = s.Trim(new char[] { ' ', ',' });
		string number = PathParser.Normalize(s.Substring(6, s.Length - 7));

		return IxvoTran.Convert.ToSingle(number);
	}

	/// <summary>
	/// Gets the angle to apply to the element in the Y axis.
	/// </summary>
	/// <returns>The skew y.</returns>
	/// <param name="s">S.</param>
	private float GetSkewY(string s)
	{
		s = s.Trim(new char[] { ' ', ',' });
		string number = PathParser.Normalize(s.Substring(6, s.Length - 7));

		return IxvoTran.Convert.ToSingle(number);
	}
	#endregion

}
