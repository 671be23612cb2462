/*
 * Records drawing calls as rectangle, text and image shapes and writes them out as one Excel
 * worksheet whose rows and columns are cut along the shapes' edges. Each supported Draw or Fill
 * call shifts its coordinates by the translation of the held Graphics transform and converts
 * lengths from the current page unit to points. It then stores a shape and adds the shape's four
 * edges to sorted column and row edge lists. StartRow pushes later drawing down by the previous
 * screen's height and records a page break edge, and MergeCloseEdges splits wide gaps and drops
 * leading zero edges. WriteWorkbook sizes rows and columns from the gaps between edges and maps
 * every shape onto the cells between its edges, with later shapes merging over earlier ones. Many
 * other IGraphics members do nothing or return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using IxvoTran.Excel;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;

/// <summary>
/// Converts GDI+ graphics to Microsoft Excel format.
/// </summary>
internal class ExcelGraphics : IxvoTran.Drawing.IGraphics
{
	/// <summary>
	/// Tolerance DrawLine uses to decide whether a converted line has no width or no height. It is
	/// separate from MinCellSize, which governs edge matching.
	/// </summary>
	const float epsilon = 1e-07f;

	/// <summary>
	/// Holds the world transform, page unit and saved states that callers set. Convert and
	/// TransformOffset read it.
	/// </summary>
	Graphics graphics;
	/// <summary>
	/// Second Graphics on the same bitmap with its page unit fixed to points. Convert uses it as
	/// the target unit of every length.
	/// </summary>
	Graphics cachedGraphics;
	/// <summary>
	/// One-pixel bitmap that only backs the two Graphics objects. Nothing is drawn on it.
	/// </summary>
	Bitmap bitmap;

	/// <summary>
	/// Initializes the <see cref="T:ExcelGraphics"/> instance.
	/// </summary>
	public ExcelGraphics()
	{
		// Both Graphics objects come from this bitmap, so they share its device space and
		// resolution, which Convert relies on when it maps from one to the other.
		bitmap = new Bitmap(1, 1);
		graphics = Graphics.FromImage(bitmap);
		cachedGraphics = Graphics.FromImage(bitmap);
		cachedGraphics.PageUnit = GraphicsUnit.Point;

		cellSize = 1F;
		maxCellSize = float.MaxValue;
		// Overrides the field's false initialiser, so a new instance exports in portrait unless
		// Portrait is set.
		portraitPageOrientation = true;

		shapes = new List<ShapeBase>();

		// AddColRow keeps the two edge lists ascending. pageBreakYs grows in the order StartRow is
		// called.
		colXs = new List<float>();
		rowYs = new List<float>();
		pageBreakYs = new List<float>();
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void AddMetafileComment(byte[] data)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public GraphicsContainer BeginContainer()
	{
		return null;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
	{
		return null;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
	{
		return null;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void EndContainer(GraphicsContainer container)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void BeginHyperLink(string url, string toolTip)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void EndHyperLink()
	{
	}

	/// <summary>
	/// Clears the graphics deletes all shapes.
	/// </summary>
	/// <param name="color">Ignored</param>
	public void Clear(Color color)
	{
		// Drops every recorded shape, edge and page break so the instance can be reused for a new
		// drawing.
		shapes.Clear();

		colXs.Clear();
		rowYs.Clear();
		pageBreakYs.Clear();

		// Resetting the screen offsets and the transform makes the next StartRow behave like the
		// first one. The accumulated rotation is kept.
		yOffset = 0;
		prevScreenHeight = 0;
		this.graphics.ResetTransform();
	}

	/// <summary>
	/// Disposes the graphics instance.
	/// </summary>
	public void Dispose()
	{
		// The Graphics objects are released before the bitmap they were created from.
		cachedGraphics.Dispose();
		graphics.Dispose();
		bitmap.Dispose();
	}

	/// <summary>
	/// Starts a new page of the specified screen size.
	/// </summary>
	public void StartRow(SizeF screenSize)
	{
		// yOffset sums the heights of all earlier screens in page units, and the first call adds
		// nothing because prevScreenHeight is still zero. Example: screen heights 100 and then 80
		// give breaks at Convert(0), Convert(100) and, on the third call, Convert(180).
		if (prevScreenHeight != 0)
		{
			yOffset += prevScreenHeight;
		}

		// The break is stored in points and also becomes a row edge. A row therefore ends at it,
		// and IsPageBreakAfter can match it later.
		float pageBreakY = Convert(yOffset);

		pageBreakYs.Add(pageBreakY);
		AddRowY(pageBreakY);

		// Translating by the previous height instead of yOffset works because translations add up
		// in the held transform. After the third call in the example above, drawing is shifted by
		// 180, which matches yOffset as long as the transform holds only translations.
		this.TranslateTransform(0, prevScreenHeight);

		prevScreenHeight = screenSize.Height;
	}

	/// <summary>
	/// Splits every gap wider than MaxCellSize between consecutive edges, and from zero to the
	/// first edge, by inserting edges every MaxCellSize. Example: MaxCellSize 15 and columns [10,
	/// 50] get 25 and 40 inserted, giving [10, 25, 40, 50]. WriteWorkbook uses the lists as they
	/// stand, so the splitting and the zero removal only take effect if this runs first.
	/// </summary>
	public void MergeCloseEdges()
	{
		float last = 0;
		for (int i = 0; i < colXs.Count; i++)
		{
			// Count grows as edges are inserted, so the loop reaches the new edge next and keeps
			// splitting until the rest of the gap fits.
			if (colXs[i] - last > maxCellSize)
				colXs.Insert(i, last + maxCellSize);
			last = colXs[i];
		}

		last = 0;
		for (int i = 0; i < rowYs.Count; i++)
		{
			if (rowYs[i] - last > maxCellSize)
				rowYs.Insert(i, last + maxCellSize);
			last = rowYs[i];
		}

		// Only exact zeros at the front are removed, such as the break the first StartRow records.
		// Without this removal, row 0 and column 0 would get zero size. An edge close to zero but
		// not equal to it stays.
		while (colXs.Count > 0 && colXs[0] == 0)
			colXs.RemoveAt(0);
		while (rowYs.Count > 0 && rowYs[0] == 0)
			rowYs.RemoveAt(0);
		while (pageBreakYs.Count > 0 && pageBreakYs[0] == 0)
			pageBreakYs.RemoveAt(0);
	}

	public void SaveToFile(string filename)
	{
		// FileMode.Create replaces an existing file, and the using block closes the stream even if
		// WriteWorkbook throws.
		using (Stream s = new FileStream(filename,
			FileMode.Create, FileAccess.Write))
		{
			WriteWorkbook(s);
		}
	}

	/// <summary>
	/// Reads the recorded shapes and edges without changing them, so the same drawing can be
	/// written more than once.
	/// </summary>
	public void WriteWorkbook(Stream stream)
	{
		IxvoTran.Excel.Document doc = new IxvoTran.Excel.Document();
		IxvoTran.Excel.Worksheet ws = doc.Workbook.Worksheets.Add(StringLookup.GetString(29908));

		PageSetupSettings pss = new PageSetupSettings();
		pss.Orientation = (portraitPageOrientation ? PageOrientation.Portrait : PageOrientation.Landscape);
		pss.PaperSize = PaperSize.A4;
		ws.PageSetup = pss;

		PageMargins pms = new PageMargins();
		pms.Left = 0; pms.Top = 0; pms.Right = 0; pms.Bottom = 0;
		pms.Header = 0; pms.Footer = 0;
		ws.PageMargins = pms;

		// Row i spans from rowYs[i-1], or from 0 for the first row, to rowYs[i], so its height is
		// the gap between those edges. Example: edges [20, 45, 60] give heights 20, 25 and 15.
		float prev = 0;
		for (int i = 0; i < rowYs.Count; i++)
		{
			IxvoTran.Excel.Row row = ws.Row(i);
			row.Height = rowYs[i] - prev;
			// A row whose bottom edge lies within MinCellSize of a recorded page break ends a
			// printed page.
			if (IsPageBreakAfter(rowYs[i]))
			{
				row.PageBreakAfter = true;
			}
			prev = rowYs[i];
		}

		// Column widths follow the same scheme, using colXs.
		prev = 0;
		for (int i = 0; i < colXs.Count; i++)
		{
			ws.Column(i).Width = colXs[i] - prev;
			prev = colXs[i];
		}

		// Shapes are applied in drawing order, so a later fill is blended over the style an
		// earlier shape left in a cell.
		foreach (ShapeBase s in this.shapes)
		{
			RectangleF r = s.Rect;

			// Row k ends at edge k, so a shape whose top lies on edge k starts in row k+1, and a
			// shape whose bottom lies on edge m ends in row m. Example: edges [20, 40, 60] and a
			// shape from 20 to 60 cover rows 1 and 2. A top at 0 that matches no edge gives -1 and
			// so starts in row 0.
			int rowStart = FindRowIndex(r.Top) + 1; // leave first row empty due to intersecting cell boundary issues
			int rowEnd = FindRowIndex(r.Bottom);

			int colStart = FindColIndex(r.Left) + 1; // leave first col empty due to intersecting cell boundary issues
			int colEnd = FindColIndex(r.Right);

			int row = rowStart;
			// down and across count cells beyond the first one, so 0 means a single row or column.
			int down = rowEnd - rowStart;

			int col = colStart;
			int across = colEnd - colStart;

			// Each handler returns false only for shapes of another type, so at most one of them
			// acts on a given shape.
			if (ProcessRect(s, ws, col, row, across, down))
				continue;
			else if (ProcessText(s, ws, col, row, across, down))
				continue;
			else if (ProcessImage(s, ws, col, row, across, down))
				continue;
		}

		// Text cells are merged over their spans, and those spans can overlap. This option asks
		// the library to resolve such overlaps when it saves.
		SerializationOptions excelOptions = new SerializationOptions();
		excelOptions.IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.Fix;

		doc.Save(stream, excelOptions);
	}

	private void AddCol(ShapeBase s)
	{
		AddCol(s.Rect);
	}

	/// <summary>
	/// Registers all four edges of a rectangle: left and right as column edges, top and bottom as
	/// row edges.
	/// </summary>
	private void AddCol(RectangleF rect)
	{
		AddColX(rect.Left);
		AddColX(rect.Right);
		AddRowY(rect.Top);
		AddRowY(rect.Bottom);
	}

	private void AddColX(float x)
	{
		AddColRow(this.colXs, x);
	}

	private void AddRowY(float y)
	{
		AddColRow(this.rowYs, y);
	}

	/// <summary>
	/// Keeps the list ascending and free of near-duplicates. x is dropped when an earlier edge, or
	/// the first larger edge, lies within MinCellSize of it; otherwise it is inserted before the
	/// first larger edge. Example with MinCellSize 1 and [10, 20]: 19.5 is dropped, 15 gives [10,
	/// 15, 20], and 25 is appended at the end.
	/// </summary>
	private void AddColRow(List<float> colRows, float x)
	{
		for (int i = 0; i < colRows.Count; i++)
		{
			float col = colRows[i];
			if (AreEqual(col, x))
				return;

			if (col > x)
			{
				colRows.Insert(i, x);
				return;
			}

		}

		colRows.Add(x);
	}

	/// <summary>
	/// Two edges count as the same when they differ by at most MinCellSize, with the bound
	/// included. With the default of 1, 10 and 11 match, but 10 and 11.1 do not.
	/// </summary>
	private bool AreEqual(float a, float b)
	{
		return System.Math.Abs(a - b) <= cellSize;
	}

	private int FindRowIndex(float y)
	{
		return FindColRowIndex(y, this.rowYs);
	}

	private int FindColIndex(float x)
	{
		return FindColRowIndex(x, this.colXs);
	}

	/// <summary>
	/// Returns the first edge within MinCellSize of the value, or -1 when there is none, using a
	/// linear search.
	/// </summary>
	private int FindColRowIndex(float y, List<float> colRows)
	{
		for (int i = 0; i < colRows.Count; i++)
			if (AreEqual(colRows[i], y))
				return i;
		return -1;
	}

	/// <summary>
	/// Width of column i in points, measured from 0 for the first column. An index outside colXs
	/// makes the List indexer throw ArgumentOutOfRangeException.
	/// </summary>
	public float ColumnWidth(int i)
	{
		if (i == 0) return this.colXs[0];
		return this.colXs[i] - this.colXs[i - 1];
	}

	/// <summary>
	/// Height of row i, computed the same way from rowYs.
	/// </summary>
	public float RowHeight(int i)
	{
		if (i == 0) return this.rowYs[0];
		return this.rowYs[i] - this.rowYs[i - 1];
	}

	/// <summary>
	/// Uses the MinCellSize tolerance, so a break that AddColRow folded into a nearby existing edge
	/// still matches that edge.
	/// </summary>
	private bool IsPageBreakAfter(float y)
	{
		foreach (float pageBreakY in this.pageBreakYs)
		{
			if (AreEqual(pageBreakY, y))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Writes fill and border styles into every cell of the inclusive range from rowStart to
	/// rowStart+rowSpan and from colStart to colStart+colSpan. Each cell's existing style is reused
	/// rather than replaced.
	/// </summary>
	bool ProcessRect(ShapeBase s, IxvoTran.Excel.Worksheet ws, int colStart, int rowStart, int colSpan, int rowSpan)
	{
		RectShape rs = s as RectShape;
		if (rs == null)
			return false;
		// A rectangle with neither a border nor a fill is handled without touching any cell.
		if (rs.BorderColor == Color.Empty && rs.Fill == null)
			return true;

		for (int i = rowStart; i <= rowStart + rowSpan; i++)
		{
			for (int j = colStart; j <= colStart + colSpan; j++)
			{
				Cell cell = ws.Cell(j, i);

				Style style = cell.Style;
				if (style == null)
					style = new Style();

				if (rs.Fill != null)
				{
					Fill f = rs.Fill;
					// The new fill is blended over whatever fill the cell already has, as
					// MergeFills decides.
					style.Fill = this.MergeFills(f, style.Fill);
				}
				if (rs.BorderColor != Color.Empty)
				{
					// Borders go only on the outer sides of the range, and only on sides the shape
					// marks visible, so inner cell edges stay unbordered. DrawLine depends on this
					// to draw a single side.
					bool leftBorderLines = j == colStart;
					bool topBorderLines = i == rowStart;
					bool rightBorderLines = j == colStart + colSpan;
					bool bottomBorderLines = i == rowStart + rowSpan;

					// Existing sides stay unless this shape replaces them, so borders from several
					// shapes add up on one cell.
					Border border = style.Border;
					if (border == null)
						border = new Border();

					if (rs.LeftVisible && leftBorderLines)
					{
						border.Left = new BorderSide();
						border.Left.Color = this.Convert(rs.BorderColor);
						border.Left.LineStyle = this.ConvertDash(rs.BorderWidth, rs.BorderDashStyle);
					}
					if (rs.TopVisible && topBorderLines)
					{
						border.Top = new BorderSide();
						border.Top.Color = this.Convert(rs.BorderColor);
						border.Top.LineStyle = this.ConvertDash(rs.BorderWidth, rs.BorderDashStyle);
					}
					if (rs.RightVisible && rightBorderLines)
					{
						border.Right = new BorderSide();
						border.Right.Color = this.Convert(rs.BorderColor);
						border.Right.LineStyle = this.ConvertDash(rs.BorderWidth, rs.BorderDashStyle);
					}
					if (rs.BottomVisible && bottomBorderLines)
					{
						border.Bottom = new BorderSide();
						border.Bottom.Color = this.Convert(rs.BorderColor);
						border.Bottom.LineStyle = this.ConvertDash(rs.BorderWidth, rs.BorderDashStyle);
					}

					style.Border = border;
				}
				else
				{
					// A shape without a border colour, which includes every FillRectangle shape,
					// removes the borders that earlier shapes set on these cells.
					if (style.Border != null)
						style.Border = null;
				}

				cell.Style = style;
			}
		}

		return true;
	}

	/// <summary>
	/// Puts the text in the top-left cell of the range. The cell is merged over the span only when
	/// the text is non-empty, so an empty string leaves the other cells free.
	/// </summary>
	bool ProcessText(ShapeBase s, IxvoTran.Excel.Worksheet ws, int colStart, int rowStart, int colSpan, int rowSpan)
	{
		TextShape tt = s as TextShape;
		if (tt == null)
			return false;

		StringItem value = tt.Value;
		Cell cell = ws.Cell(colStart, rowStart);
		cell.Value = value;
		cell.Type = CellType.String;

		if (!String.IsNullOrEmpty(value.ToString()))
		{
			cell.MergeAcross = colSpan;
			cell.MergeDown = rowSpan;
		}

		Style style = cell.Style;
		if (style == null)
			style = new Style();

		// Any set alignment, line alignment or wrap value replaces the cell's existing Alignment
		// with a new one. When all three are null, the existing Alignment stays.
		if (tt.Alignment != null || tt.LineAlignment != null || tt.Wrap != null)
		{
			style.Alignment = new Alignment();
		}

		if (tt.Alignment != null)
		{
			switch (tt.Alignment)
			{
				case StringAlignment.Near: style.Alignment.HorizontalAlignment = HorizontalAlignment.Left; break;
				case StringAlignment.Center: style.Alignment.HorizontalAlignment = HorizontalAlignment.Center; break;
				case StringAlignment.Far: style.Alignment.HorizontalAlignment = HorizontalAlignment.Right; break;
			}
		}

		if (tt.LineAlignment != null)
		{
			switch (tt.LineAlignment)
			{
				case StringAlignment.Near: style.Alignment.VerticalAlignment = VerticalAlignment.Top; break;
				case StringAlignment.Center: style.Alignment.VerticalAlignment = VerticalAlignment.Center; break;
				case StringAlignment.Far: style.Alignment.VerticalAlignment = VerticalAlignment.Bottom; break;
			}
		}

		// A Wrap of false still creates the Alignment above but leaves WrapText unset.
		if (tt.Wrap != null && tt.Wrap == true)
			style.Alignment.WrapText = true;

		// Without a font, no Font is written, and the text colour is dropped along with it.
		if (tt.Font != null)
		{
			style.Font = new IxvoTran.Excel.Font();
			style.Font.FontName = tt.Font.Name;
			style.Font.FontSize = tt.Font.SizeInPoints;
			if (tt.Font.Bold)
				style.Font.Bold = tt.Font.Bold;
			if (tt.Font.Italic)
				style.Font.Italic = tt.Font.Italic;
			if (tt.Font.Underline)
				style.Font.Underline = tt.Font.Underline;

			// tt.Color is still Color.Empty when DrawString got a brush that GetBrushColor does
			// not handle, and that converts to an Rgb of 0.
			style.Font.Color = this.Convert(tt.Color);
		}

		cell.Style = style;
		return true;
	}

	/// <summary>
	/// Anchors a picture from the first cell of the range to the cell just past the last one, so
	/// the picture covers the whole span. The from-offsets are 1.0 and no to-offsets are set.
	/// </summary>
	bool ProcessImage(ShapeBase s, IxvoTran.Excel.Worksheet ws, int colStart, int rowStart, int colSpan, int rowSpan)
	{
		ImageShape img = s as ImageShape;
		if (img == null)
			return false;

		IxvoTran.Excel.Picture pic = ws.Drawing().AddPicture();
		pic.Source = img.Source;
		// The angle is the accumulated RotateTransform value at the time DrawImage was called.
		pic.RotationAngle = img.Rotation;
		pic.FromColumn = colStart;
		pic.FromColumnOffset = 1.0;
		pic.FromRow = rowStart;
		pic.FromRowOffset = 1.0;
		pic.ToColumn = colStart + colSpan + 1;
		pic.ToRow = rowStart + rowSpan + 1;
		return true;
	}

	#region Conversions
	/// <summary>
	/// Reduces a brush to a single Excel colour. Solid brushes give their colour, hatch brushes the
	/// average of background and foreground, linear gradients the average of their interpolation
	/// colours, and path gradients their first interpolation colour. Other brush types give null.
	/// </summary>
	IxvoTran.Excel.Color GetBrushColor(Brush brush)
	{
		SolidBrush sb = brush as SolidBrush;
		if (sb != null)
			return Convert(sb.Color);

		LinearGradientBrush lb = brush as LinearGradientBrush;
		if (lb != null)
		{
			// If reading InterpolationColors throws, the two LinearColors are averaged instead. If
			// it returns an empty array, no later case matches and the method returns null.
			try
			{
				if (lb.InterpolationColors.Colors.Length > 0)
					return Convert(GetAvgColor(lb.InterpolationColors.Colors));
			}
			catch
			{
				return Convert(GetAvgColor(new Color[] { lb.LinearColors[0], lb.LinearColors[1] }));
			}
		}

		PathGradientBrush pb = brush as PathGradientBrush;
		if (pb != null)
		{
			// Only the first interpolation colour is used. A throwing read falls back to the
			// centre colour, and an empty array again leads to null.
			try
			{
				if (pb.InterpolationColors.Colors.Length > 0)
				{
					return Convert(pb.InterpolationColors.Colors[0]);
				}
			}
			catch { return Convert(pb.CenterColor); }
		}

		HatchBrush hb = brush as HatchBrush;
		if (hb != null)
		{
			return Convert(GetAvgColor(new Color[] { hb.BackgroundColor, hb.ForegroundColor }));
		}

		return null;
	}

	/// <summary>
	/// Builds the Excel fill for a brush. Solid and hatch brushes become solid patterns, and hatch
	/// brushes use the average of their two colours. Gradients become Excel gradient fills, or
	/// solid averages when DisableGradients is set. The size argument is not read.
	/// </summary>
	IxvoTran.Excel.Fill GetBrushPattern(Brush brush, SizeF size)
	{
		// A brush of none of the handled types returns a Fill with neither PatternFill nor
		// GradientFill set.
		IxvoTran.Excel.Fill f = new IxvoTran.Excel.Fill();
		if (brush is SolidBrush || brush is HatchBrush)
		{
			Pattern p = new Pattern();
			p.ForegroundColor = GetBrushColor(brush);
			p.PatternType = PatternType.Solid;
			f.PatternFill = p;
		}

		PathGradientBrush pb = brush as PathGradientBrush;
		if (pb != null)
		{
			if (ignoreGradients)
			{
				Pattern p = new Pattern();
				try
				{
					// With DisableGradients set, the interpolation colours are averaged. An empty
					// array averages to Color.Empty and so to Rgb 0, and a throwing read falls
					// back to the centre colour.
					p.ForegroundColor = Convert(GetAvgColor(pb.InterpolationColors.Colors));
				}
				catch { p.ForegroundColor = Convert(pb.CenterColor); }
				p.PatternType = PatternType.Solid;
				f.PatternFill = p;
			}
			else
			{
				Gradient g = new Gradient();
				g.GradientType = GradientType.Path;
				bool success = false;
				try
				{
					// Each interpolation colour becomes a stop at its matching position. success
					// is set only when at least one stop was added, so an empty array and a
					// throwing read both take the fallback below.
					if (pb.InterpolationColors.Colors.Length > 0)
					{
						for (int i = 0; i < pb.InterpolationColors.Colors.Length; i++)
						{
							GradientStop gs = new GradientStop();
							gs.Color = Convert(pb.InterpolationColors.Colors[i]);
							gs.Position = pb.InterpolationColors.Positions[i];
							g.Stops.Add(gs);
						}
						success = true;
					}
				}
				catch { }
				// The fallback places the centre colour at position 0 and, when there is one, the
				// first surround colour at position 1.
				if (!success)
				{
					g.Stops.Clear();
					GradientStop gs = new GradientStop();
					gs.Position = 0; gs.Color = Convert(pb.CenterColor);
					g.Stops.Add(gs);
					if (pb.SurroundColors.Length > 0)
					{
						gs = new GradientStop();
						gs.Position = 1; gs.Color = Convert(pb.SurroundColors[0]);
						g.Stops.Add(gs);
					}
				}
				f.GradientFill = g;
			}
		}

		LinearGradientBrush lb = brush as LinearGradientBrush;
		if (lb != null)
		{
			if (ignoreGradients)
			{
				Pattern p = new Pattern();
				try
				{
					p.ForegroundColor = Convert(GetAvgColor(lb.InterpolationColors.Colors));
				}
				catch { p.ForegroundColor = Convert(GetAvgColor(lb.LinearColors)); }

				p.PatternType = PatternType.Solid;
				f.PatternFill = p;
			}
			else
			{
				Gradient g = new Gradient();
				g.GradientType = GradientType.Linear;

				// If computing the angle throws, the gradient stays horizontal at 0.
				try { g.GradientAngle = GetLinearGradientAngle(lb); }
				catch { g.GradientAngle = 0; }

				bool success = false;
				try
				{
					if (lb.InterpolationColors.Colors.Length > 0)
					{
						for (int i = 0; i < lb.InterpolationColors.Colors.Length; i++)
						{
							GradientStop gs = new GradientStop();
							gs.Color = Convert(lb.InterpolationColors.Colors[i]);
							gs.Position = lb.InterpolationColors.Positions[i];
							g.Stops.Add(gs);
						}
						success = true;
					}
				}
				catch { }
				// The fallback uses the first two LinearColors, at positions 0 and 1, as far as
				// they exist.
				if (!success)
				{
					g.Stops.Clear();
					if (lb.LinearColors.Length > 0)
					{
						GradientStop gs = new GradientStop();
						gs.Position = 0; gs.Color = Convert(lb.LinearColors[0]);
						g.Stops.Add(gs);
					}
					if (lb.LinearColors.Length > 1)
					{
						GradientStop gs = new GradientStop();
						gs.Position = 1; gs.Color = Convert(lb.LinearColors[1]);
						g.Stops.Add(gs);
					}
				}

				f.GradientFill = g;
			}
		}

		return f;
	}

	/// <summary>
	/// Finds the gradient direction by passing a horizontal vector, from the centre of the bounds
	/// to the middle of the right edge, through the brush transform and reading its polar angle.
	/// TransformVectors ignores translation, so only rotation, scale and shear change the result.
	/// </summary>
	float GetLinearGradientAngle(LinearGradientBrush brush)
	{
		Matrix mm = brush.Transform;
		if (mm == null)
			return 0;

		RectangleF bounds = brush.Rectangle;

		PointF middleLeft = new PointF(
			bounds.X + (bounds.Width / 2),
			bounds.Y + (bounds.Height / 2));

		PointF middleRight = new PointF(
			bounds.X + bounds.Width,
			bounds.Y + (bounds.Height / 2));

		PointF[] points = new PointF[] { middleLeft, middleRight };

		float angle = 0;
		float module = 0;

		mm.TransformVectors(points);
		IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(points[0], points[1], ref angle, ref module);
		// The code treats the angle as degrees. It negates the angle and maps negative values into
		// the 0 to 360 range, so -30 becomes 330.
		angle = -angle;
		angle = angle < 0 ? 360 - Math.Abs(angle) : angle;
		// Angles within 1 degree of a multiple of 90 snap to that multiple. Examples: 89.5 gives
		// 90, 181 gives 180, and 45 stays 45. A raw -0.5 first becomes 359.5 and then snaps to
		// 360.
		float mod = angle % 90;
		float div = angle - mod;

		if (mod != 0)
		{
			if (Math.Abs(mod) <= 1)
				angle = div;
			else if (Math.Abs(mod) >= 89)
				angle = div + 90;
		}

		return angle;
	}

	/// <summary>
	/// Converts radians to degrees; for example, Math.PI / 2 gives 90.
	/// </summary>
	float GetGradientAngle(double radAngle)
	{
		return (float)(radAngle * 180 / Math.PI);
	}

	/// <summary>
	/// Converts the dash thickness and style to Excel line style
	/// </summary>
	/// <param name="thickness">The thickness of the line</param>
	/// <param name="ds">The line dash style</param>
	/// <returns>An Excel line style corresponding to the specified parameters</returns>
	LineStyle ConvertDash(float thickness, DashStyle ds)
	{
		// Dash patterns map directly, whatever the width. Solid and the remaining styles fall
		// through to a width-based choice, where widths are in points after conversion: below 2 is
		// Thin, 2 up to 3 is Medium, and 3 and above is Thick. Example: a 2-pixel pen at 96 dpi is
		// 1.5 points and gives Thin.
		switch (ds)
		{
			case DashStyle.Dash: return LineStyle.Dashed;
			case DashStyle.Dot: return LineStyle.Dotted;
			case DashStyle.DashDot: return LineStyle.DashDot;
			case DashStyle.DashDotDot: return LineStyle.DashDotDot;
		}
		if (thickness >= 0 && thickness < 1) return LineStyle.Thin;
		if (thickness >= 1 && thickness < 2) return LineStyle.Thin;
		if (thickness >= 2 && thickness < 3) return LineStyle.Medium;
		return LineStyle.Thick;
	}

	/// <summary>
	/// These helpers split a packed 0xAARRGGBB value. The byte casts keep only the wanted 8 bits,
	/// and Alpha needs no cast because the shift leaves only the top byte.
	/// </summary>
	static uint Alpha(uint color)
	{
		return (color >> 24);
	}

	static uint Red(uint color)
	{
		return (byte)(color >> 16);
	}

	static uint Green(uint color)
	{
		return (byte)(color >> 8);
	}

	static uint Blue(uint color)
	{
		return (byte)(color);
	}

	/// <summary>
	/// Blends a source colour over a destination colour. If either is null the result is null; if
	/// either lacks an Rgb value, the source is returned unchanged; and an opaque source wins
	/// outright.
	/// </summary>
	IxvoTran.Excel.Color MergeColors(IxvoTran.Excel.Color source, IxvoTran.Excel.Color dest)
	{
		if (source == null || dest == null)
			return null;
		
		if (!source.Rgb.HasValue || !dest.Rgb.HasValue)
			return source;

		if (Alpha(source.Rgb.Value) == 255)
			return source;
		return new IxvoTran.Excel.Color() { Rgb = MergeColors(source.Rgb.Value, dest.Rgb.Value) };
	}

	/// <summary>
	/// Averages each channel with integer division. Example: opaque red and opaque blue give A 255,
	/// R 127, G 0, B 127. An empty array gives Color.Empty.
	/// </summary>
	Color GetAvgColor(params Color[] colors)
	{
		if (colors.Length == 0)
			return Color.Empty;

		int a = 0;
		int r = 0;
		int g = 0;
		int b = 0;
		for (int i = 0; i < colors.Length; i++)
		{
			a += colors[i].A;
			r += colors[i].R;
			g += colors[i].G;
			b += colors[i].B;
		}

		return Color.FromArgb(a / colors.Length, r / colors.Length, g / colors.Length, b / colors.Length);
	}

	/// <summary>
	/// Alpha-blends each channel with integer division and always returns an opaque colour.
	/// Example: source 0x80FF0000 over white gives red 255*128/255 + 255*127/255 = 255, and green
	/// and blue 0 + 127 = 127, so the result is 0xFFFF7F7F.
	/// </summary>
	uint MergeColors(uint source, uint dest)
	{
		int src_a = 255;
		uint src_r = Red(source) * Alpha(source) / 255 + Red(dest) * (255 - Alpha(source)) / 255;
		uint src_g = Green(source) * Alpha(source) / 255 + Green(dest) * (255 - Alpha(source)) / 255;
		uint src_b = Blue(source) * Alpha(source) / 255 + Blue(dest) * (255 - Alpha(source)) / 255;

		return (uint)((src_a << 24) | (src_r << 16) | (src_g << 8) | src_b);
	}

	/// <summary>
	/// Combines a new fill with the one already in a cell. A missing destination counts as solid
	/// white, so the first translucent fill on a cell is blended against white.
	/// </summary>
	IxvoTran.Excel.Fill MergeFills(IxvoTran.Excel.Fill source, IxvoTran.Excel.Fill dest)
	{
		if (dest == null)
		{
			dest = new IxvoTran.Excel.Fill();
			dest.PatternFill = new Pattern();
			dest.PatternFill.ForegroundColor = this.Convert(Color.White);
			dest.PatternFill.PatternType = PatternType.Solid;
		}

		if (source == null)
			return dest;

		Pattern p = null;
		Gradient g = null;

		// Gradient over gradient keeps the new gradient, and gradient over solid blends each stop
		// over the solid colour. Solid over gradient blends the solid colour over each stop, and
		// solid over solid blends the two colours into a new solid pattern.
		if (source.GradientFill != null)
		{
			if (dest.GradientFill != null)
			{
				g = source.GradientFill;
			}
			else if (dest.PatternFill != null)
			{
				g = MergeGradient(source.GradientFill, dest.PatternFill);
			}
			else
			{
				g = source.GradientFill;
			}
		}
		else if (source.PatternFill != null)
		{
			if (dest.GradientFill != null)
			{
				g = MergeGradient(source.PatternFill, dest.GradientFill);
			}
			else if (dest.PatternFill != null)
			{
				p = new Pattern();
				p.ForegroundColor = this.MergeColors(source.PatternFill.ForegroundColor, dest.PatternFill.ForegroundColor);
				p.PatternType = PatternType.Solid;
			}
			else
			{
				p = source.PatternFill;
			}
		}

		// A source with neither part set returns a Fill with both parts null, which clears the
		// cell's fill.
		return new IxvoTran.Excel.Fill() { PatternFill = p, GradientFill = g };
	}

	/// <summary>
	/// Keeps the source gradient's type, angle and stop positions, and blends each stop colour over
	/// the pattern colour.
	/// </summary>
	Gradient MergeGradient(Gradient source, Pattern dest)
	{
		Gradient result = new Gradient();
		result.GradientType = source.GradientType;
		result.GradientAngle = source.GradientAngle;
		foreach (GradientStop gs in source.Stops)
		{
			GradientStop sgs = new GradientStop();
			sgs.Position = gs.Position;
			sgs.Color = this.MergeColors(gs.Color, dest.ForegroundColor);
			result.Stops.Add(sgs);
		}
		return result;
	}

	/// <summary>
	/// Keeps the destination gradient's type, angle and stop positions, and blends the pattern
	/// colour over each of its stops.
	/// </summary>
	Gradient MergeGradient(Pattern source, Gradient dest)
	{
		Gradient result = new Gradient();
		result.GradientType = dest.GradientType;
		result.GradientAngle = dest.GradientAngle;
		foreach (GradientStop gs in dest.Stops)
		{
			GradientStop sgs = new GradientStop();
			sgs.Position = gs.Position;
			sgs.Color = this.MergeColors(source.ForegroundColor, gs.Color);
			result.Stops.Add(sgs);
		}
		return result;
	}

	/// <summary>
	/// Packs A, R, G and B into 0xAARRGGBB; for Color.Empty every channel is 0.
	/// </summary>
	uint ToArgb(Color color)
	{
		return (uint)color.A << 24 | (uint)(color.R << 16) | (uint)(color.G << 8) | color.B;
	}

	IxvoTran.Excel.Color Convert(Color color)
	{
		return new IxvoTran.Excel.Color() { Rgb = ToArgb(color) };
	}
	#endregion
	#region Not supported IGraphics methods
	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawArc(Pen pen, System.Drawing.Rectangle rect, float startAngle, float sweepAngle)
	{
	}


	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawArc(Pen pen, int x, int y, int width, int height, int intstartAngle,
							int sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle,
							float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawBezier(Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawBezier(Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawBeziers(Pen pen, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawBeziers(Pen pen, PointF[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawClosedCurve(Pen pen, Point[] points, float tension, FillMode fillmode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawClosedCurve(Pen pen, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawClosedCurve(Pen pen, PointF[] points, float tension, FillMode fillmode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawClosedCurve(Pen pen, PointF[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, Point[] points, float tension)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, PointF[] points, float tension)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawCurve(Pen pen, PointF[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawEllipse(Pen pen, int x, int y, int width, int height)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawEllipse(Pen pen, Rectangle rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawEllipse(Pen pen, float x, float y, float width, float height)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawEllipse(Pen pen, RectangleF rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawIcon(Icon icon, Rectangle targetRect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawIcon(Icon icon, int x, int y)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawIconUnstretched(Icon icon, Rectangle targetRect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, Point[] destPoints)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImage(Image image, PointF[] destPoints)
	{
	}

	public void DrawImage(Image image, int x, int y, int width, int height)
	{
		this.DrawImage(image, (float)x, (float)y, (float)width, (float)height);
	}

	public void DrawImage(Image image, Rectangle rect)
	{
		this.DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
	}

	/// <summary>
	/// Overloads without a size pass image.Width and image.Height, the pixel counts, as lengths in
	/// the current page unit.
	/// </summary>
	public void DrawImage(Image image, int x, int y)
	{
		this.DrawImage(image, x, y, image.Width, image.Height);
	}

	public void DrawImage(Image image, Point p)
	{
		this.DrawImage(image, p.X, p.Y, image.Width, image.Height);
	}

	/// <summary>
	/// Adds the translation of the held transform to the position, then converts position and size
	/// to points. Scale and rotation in that transform do not affect the rectangle; the separate
	/// rotation angle is stored with the image instead.
	/// </summary>
	public void DrawImage(Image image, float x, float y, float width, float height)
	{
		ImageShape img;
		PointF offset = this.TransformOffset();
		float transX = this.Convert(x + offset.X);
		float transY = this.Convert(y + offset.Y);
		float transWidth = this.Convert(width);
		float transHeight = this.Convert(height);

		img = new ImageShape();

		img.Rect = new RectangleF(transX, transY, transWidth, transHeight);
		img.Source = image;
		img.Rotation = this.rotation;
		// Adding the edges now is what lets FindRowIndex and FindColIndex find this shape's cell
		// range when the workbook is written.
		this.shapes.Add(img);
		this.AddCol(img);
	}

	public void DrawImage(Image image, RectangleF rect)
	{
		this.DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public void DrawImage(Image image, float x, float y)
	{
		this.DrawImage(image, x, y, image.Width, image.Height);
	}

	public void DrawImage(Image image, PointF p)
	{
		this.DrawImage(image, p.X, p.Y, image.Width, image.Height);
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImageUnscaled(Image image, int x, int y, int width, int height)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImageUnscaled(Image image, Rectangle rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImageUnscaled(Image image, int x, int y)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawImageUnscaled(Image image, Point point)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public void DrawLine(Pen pen, Point pt1, Point pt2)
	{
		this.DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public void DrawLine(Pen pen, int x1, int y1, int x2, int y2)
	{
		this.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public void DrawLine(Pen pen, PointF pt1, PointF pt2)
	{
		this.DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
	}

	/// <summary>
	/// Records only horizontal and vertical lines; a line whose converted extent is at least
	/// epsilon in both directions is dropped. The line becomes a RectShape 10 points thick that
	/// shows a single border side. This adds an extra column or row edge 10 points past the line.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
	{
		PointF offset = this.TransformOffset();
		float bgcX = this.Convert(x1 + offset.X);
		float bgcY = this.Convert(y1 + offset.Y);
		float endX = this.Convert(x2 + offset.X);
		float endY = this.Convert(y2 + offset.Y);

		if (Math.Abs(bgcX - endX) >= epsilon && Math.Abs(bgcY - endY) >= epsilon)
			return;

		RectShape brdShape = new RectShape();
		// A vertical line shows its left border. A line with no length in either direction also
		// takes this branch and gets a zero-height rectangle.
		if (Math.Abs(bgcX - endX) < epsilon)
		{
			brdShape.Rect = new RectangleF(bgcX, Math.Min(bgcY, endY), 10, Math.Abs(bgcY - endY));
			brdShape.BorderColor = this.GetPenColor(pen);
			brdShape.BorderWidth = this.Convert(pen.Width);
			brdShape.BorderDashStyle = pen.DashStyle;

			brdShape.LeftVisible = true;
			brdShape.TopVisible = false;
			brdShape.RightVisible = false;
			brdShape.BottomVisible = false;
		}
		else
		{
			// A horizontal line shows its top border, which runs along the rectangle's top edge.
			brdShape.Rect = new RectangleF(Math.Min(bgcX, endX), bgcY, Math.Abs(bgcX - endX), 10);
			brdShape.BorderWidth = this.Convert(pen.Width);
			brdShape.BorderColor = this.GetPenColor(pen);
			brdShape.BorderDashStyle = pen.DashStyle;

			brdShape.LeftVisible = false;
			brdShape.TopVisible = true;
			brdShape.RightVisible = false;
			brdShape.BottomVisible = false;
		}

		this.shapes.Add(brdShape);
		this.AddCol(brdShape);
	}

	/// <summary>
	/// Uses the pen's colour. If reading Color throws, the colour comes from the pen's brush
	/// through GetBrushColor.
	/// </summary>
	private Color GetPenColor(Pen p)
	{
		try { return p.Color; }
		catch
		{
			IxvoTran.Excel.Color c = GetBrushColor(p.Brush);
			return Color.FromArgb((int)c.Rgb.Value);
		}
	}

	/// <summary>
	/// Only the translation part of the held transform is used. Graphics.Transform returns a copy,
	/// and the using block disposes it.
	/// </summary>
	private PointF TransformOffset()
	{
		using (Matrix m = this.graphics.Transform)
			return new PointF(m.OffsetX, m.OffsetY);
	}

	/// <summary>
	/// Returns a lookup string per dash style. Solid and every style other than Dot and Dash share
	/// one entry.
	/// </summary>
	string GetDashStyleString(DashStyle ds)
	{
		switch (ds)
		{
			case DashStyle.Solid: return StringLookup.GetString(30015);
			case DashStyle.Dot: return StringLookup.GetString(30170);
			case DashStyle.Dash: return StringLookup.GetString(30095);
			default: return StringLookup.GetString(30015);
		}
	}
	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawLines(Pen pen, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawLines(Pen pen, PointF[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPath(Pen pen, GraphicsPath path)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPie(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPie(Pen pen, Rectangle rect, float startAngle, float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle,
							float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPolygon(Pen pen, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawPolygon(Pen pen, PointF[] points)
	{
	}

	public void DrawRectangle(Pen pen, int x, int y, int width, int height)
	{
		this.DrawRectangle(pen, (float)x, (float)y, (float)width, (float)height);
	}

	/// <summary>
	/// Records an outline rectangle, offset and converted like DrawImage. RectShape makes all four
	/// sides visible by default, and no fill is set.
	/// </summary>
	public void DrawRectangle(Pen pen, float x, float y, float width, float height)
	{

		RectShape brdShape = new RectShape();

		PointF offset = this.TransformOffset();
		float transX = Convert(x + offset.X);
		float transY = Convert(y + offset.Y);
		float transWidth = Convert(width);
		float transHeight = Convert(height);
		brdShape.Rect = new RectangleF(transX, transY, transWidth, transHeight);
		brdShape.BorderColor = this.GetPenColor(pen);
		brdShape.BorderWidth = this.Convert(pen.Width);
		brdShape.BorderDashStyle = pen.DashStyle;
		this.shapes.Add(brdShape);
		this.AddCol(brdShape);
	}

	public void DrawRectangle(Pen pen, Rectangle rect)
	{
		this.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public void DrawRectangle(Pen pen, RectangleF rect)
	{
		this.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public void DrawRectangles(Pen pen, Rectangle[] rects)
	{
		foreach (Rectangle rect in rects)
		{
			this.DrawRectangle(pen, rect);
		}
	}

	public void DrawRectangles(Pen pen, RectangleF[] rects)
	{
		foreach (RectangleF rect in rects)
		{
			this.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}
	}

	/// <summary>
	/// Draws the text using the specified parameters.
	/// Converts the GDI+ graphics to Excel format.
	/// </summary>
	public void DrawString(string value, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
	{
		// Records a text shape in the converted layout rectangle. When the workbook is written,
		// the text lands in the top-left cell of the rectangle's range.
		TextShape tt = new TextShape();

		PointF offset = this.TransformOffset();
		float transX = this.Convert(layoutRectangle.X + offset.X);
		float transY = this.Convert(layoutRectangle.Y + offset.Y);
		float transWidth = this.Convert(layoutRectangle.Width);
		float transHeight = this.Convert(layoutRectangle.Height);
		tt.Rect = new RectangleF(transX, transY, transWidth, transHeight);

		tt.Value = new StringItem(value);

		// A null format leaves alignment and wrap null, so ProcessText writes no Alignment. The
		// NoWrap flag gives Wrap false; without it, Wrap is true.
		if (format != null)
		{
			tt.Alignment = format.Alignment;
			tt.LineAlignment = format.LineAlignment;

			if (((format.FormatFlags) & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
				tt.Wrap = false;
			else
				tt.Wrap = true;
		}

		// The GDI+ font object is kept as it is; ProcessText later reads its name, point size and
		// style flags.
		tt.Font = font;
		// Brush types that GetBrushColor does not recognise leave the colour unset.
		IxvoTran.Excel.Color brushColor = GetBrushColor(brush);
		if (brushColor != null)
			tt.Color = Color.FromArgb((int)brushColor.Rgb.Value);

		this.shapes.Add(tt);
		this.AddCol(tt);
	}

	public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle)
	{
		this.DrawString(s, font, brush, layoutRectangle, StringFormat.GenericDefault);
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
	{
		// Forwards to the x, y overload, which records nothing, so text drawn at a point never
		// reaches the sheet.
		this.DrawString(s, font, brush, point.X, point.Y, format);
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawString(string s, Font font, Brush brush, PointF point)
	{

	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DrawString(string s, Font font, Brush brush, float x, float y)
	{

	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillClosedCurve(Brush brush, Point[] points, FillMode mode, float tension)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillClosedCurve(Brush brush, Point[] points, FillMode mode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillClosedCurve(Brush brush, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode, float tension)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillClosedCurve(Brush brush, PointF[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillEllipse(Brush brush, int x, int y, int width, int height)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillEllipse(Brush brush, Rectangle rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillEllipse(Brush brush, float x, float y, float width, float height)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillEllipse(Brush brush, RectangleF rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPath(Brush brush, GraphicsPath path)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle,
							float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPolygon(Brush brush, Point[] points, FillMode mode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPolygon(Brush brush, Point[] points)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPolygon(Brush brush, PointF[] points, FillMode mode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillPolygon(Brush brush, PointF[] points)
	{
	}

	public void FillRectangle(Brush brush, int x, int y, int width, int height)
	{
		this.FillRectangle(brush, (float)x, (float)y, (float)width, (float)height);
	}

	public void FillRectangle(Brush brush, Rectangle rect)
	{
		this.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
	}

	/// <summary>
	/// Records a filled rectangle with no border colour, so ProcessRect also clears borders in the
	/// cells it covers. Drawing the outline after the fill keeps both.
	/// </summary>
	public void FillRectangle(Brush brush, float x, float y, float width, float height)
	{
		RectShape sq = new RectShape();

		PointF offset = this.TransformOffset();
		float transX = this.Convert(x + offset.X);
		float transY = this.Convert(y + offset.Y);
		float transWidth = this.Convert(width);
		float transHeight = this.Convert(height);
		sq.Rect = new RectangleF(transX, transY, transWidth, transHeight);

		sq.Fill = GetBrushPattern(brush, sq.Rect.Size);

		this.shapes.Add(sq);
		this.AddCol(sq);
	}

	public void FillRectangle(Brush brush, RectangleF rect)
	{
		this.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public void FillRectangles(Brush brush, Rectangle[] rects)
	{
		foreach (Rectangle rect in rects)
		{
			this.FillRectangle(brush, rect);
		}

	}

	public void FillRectangles(Brush brush, RectangleF[] rects)
	{
		foreach (RectangleF rect in rects)
		{
			this.FillRectangle(brush, rect);
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void FillRegion(Brush brush, Region region)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void Flush(System.Drawing.Drawing2D.FlushIntention intention)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void Flush()
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public float GetFontHeight(Font font)
	{
		// Returns the font's size in points, whatever PageUnit is set to.
		return font.SizeInPoints;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Color GetNearestColor(Color color)
	{
		return color;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(RectangleF rect)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(float x, float y, float width, float height)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(Rectangle rect)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(int x, int y, int width, int height)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(PointF pt)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(float x, float y)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(Point pt)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisible(int x, int y)
	{
		return true;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public RectangleF[] MeasureCharacterRanges(string text, Font fnt, RectangleF lRect, StringFormat sf)
	{
		return new RectangleF[] { RectangleF.Empty };
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font, int width, StringFormat format)
	{
		// Measurements here are empty, so callers that lay out text by measuring it get zero
		// sizes.
		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font, int width)
	{
		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font)
	{
		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat)
	{
		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font, SizeF layoutArea)
	{
		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font, PointF origin, StringFormat stringFormat)
	{
		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat,
								 out int charactersFitted, out int linesFilled)
	{
		charactersFitted = 0;
		linesFilled = 0;

		return SizeF.Empty;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public IntPtr GetHdc()
	{
		return IntPtr.Zero;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ResetState()
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ReleaseHdc(IntPtr hdc)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ReleaseHdcInternal(IntPtr hdc)
	{
	}

	public System.Drawing.Drawing2D.GraphicsState Save()
	{
		return graphics.Save();
	}

	public void Restore(System.Drawing.Drawing2D.GraphicsState state)
	{
		// Restoring resets the accumulated rotation to 0, whatever it was when the state was
		// saved. Translation and page unit come back from the saved Graphics state.
		graphics.Restore(state);
		this.rotation = 0;
	}
	#endregion
	#region Not supported IGraphics clippng methods
	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void IntersectClip(Region region)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void IntersectClip(RectangleF rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void IntersectClip(Rectangle rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ExcludeClip(Region region)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ExcludeClip(Rectangle rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(Region region, System.Drawing.Drawing2D.CombineMode combineMode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(GraphicsPath path, System.Drawing.Drawing2D.CombineMode combineMode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(GraphicsPath path)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(RectangleF rect, System.Drawing.Drawing2D.CombineMode combineMode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(RectangleF rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(Rectangle rect, System.Drawing.Drawing2D.CombineMode combineMode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(Rectangle rect)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(IxvoTran.Drawing.IGraphics g, System.Drawing.Drawing2D.CombineMode combineMode)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetClip(IxvoTran.Drawing.IGraphics g)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ResetClip()
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void TranslateClip(int dx, int dy)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void TranslateClip(float dx, float dy)
	{
	}

	#endregion
	#region Supported IGraphics transform methods

	public void TransformPoints(System.Drawing.Drawing2D.CoordinateSpace destSpace, System.Drawing.Drawing2D.CoordinateSpace srcSpace, Point[] pts)
	{
		this.graphics.TransformPoints(destSpace, srcSpace, pts);
	}

	public void TransformPoints(System.Drawing.Drawing2D.CoordinateSpace destSpace, System.Drawing.Drawing2D.CoordinateSpace srcSpace, PointF[] pts)
	{
		this.graphics.TransformPoints(destSpace, srcSpace, pts);
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void MultiplyTransform(Matrix matrix, MatrixOrder order)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void MultiplyTransform(Matrix matrix)
	{
	}

	/// <summary>
	/// The angle only accumulates in a field that DrawImage stores on images. The order argument is
	/// ignored and the held transform is not rotated, so shape positions do not change.
	/// </summary>
	public void RotateTransform(float angle, MatrixOrder order)
	{
		this.rotation += angle;
	}

	public void RotateTransform(float angle)
	{
		rotation += angle;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ScaleTransform(float sx, float sy, MatrixOrder order)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ScaleTransform(float sx, float sy)
	{
	}

	/// <summary>
	/// Translations do go into the held transform, where TransformOffset picks them up for every
	/// shape drawn afterwards.
	/// </summary>
	public void TranslateTransform(float dx, float dy, MatrixOrder order)
	{
		this.graphics.TranslateTransform(dx, dy, order);
	}

	public void TranslateTransform(float dx, float dy)
	{
		this.graphics.TranslateTransform(dx, dy);
	}

	public void ResetTransform()
	{
		this.graphics.ResetTransform();
	}
	#endregion

	public bool SupportsPenWidth0()
	{
		return false;
	}

	public bool TransformsPenWidth()
	{
		return false;
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	public void PushOpacity(float opacity)
	{
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	public void PopOpacity()
	{
	}

	/// <summary>
	/// Maps a point from page space to device pixels only, without the conversion to points that
	/// the PointF overload adds.
	/// </summary>
	Point InverseConvert(Point p)
	{
		Point[] ptArr = new Point[] { p };
        this.graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, ptArr);
		return ptArr[0];
	}

	/// <summary>
	/// Maps a point to device pixels, then to points through cachedGraphics.
	/// </summary>
	PointF InverseConvert(PointF p)
	{
		PointF[] ptArr = new PointF[] { p };
        this.graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, ptArr);
        this.cachedGraphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, ptArr);
		return ptArr[0];
	}

	/// <summary>
	/// Converts a length from the held page unit to points. Both ends of a horizontal segment go to
	/// device pixels and back into points, and subtracting them cancels any offset. The
	/// page-to-device step leaves out the world transform. Example: with PageUnit Pixel on a 96 dpi
	/// bitmap, 96 becomes 72.
	/// </summary>
	float Convert(float f)
	{
		PointF[] ptArr = new PointF[]
		{
			new PointF(0, 0),
			new PointF(f, 0)
		};
		this.graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, ptArr);
        this.cachedGraphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, ptArr);
		return ptArr[1].X - ptArr[0].X;
	}

	#region Unsupported Graphics properties
	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public CompositingMode CompositingMode
	{
		get
		{
			return CompositingMode.SourceCopy;
		}
		set
		{
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public CompositingQuality CompositingQuality
	{
		get
		{
			return CompositingQuality.Default;
		}
		set
		{
		}
	}

	public float DpiX
	{
		get
		{
			return this.graphics.DpiX;
		}
	}

	public float DpiY
	{
		get
		{
			return this.graphics.DpiY;
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	public float PageScale
	{
		get
		{
            return 1F;
		}
		set
		{
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Point RenderingOrigin
	{
		get
		{
			return Point.Empty;
		}
		set
		{
		}
	}

	/// <summary>
	/// Setting this changes the unit that Convert assumes for all coordinates and sizes passed in
	/// afterwards.
	/// </summary>
	public GraphicsUnit PageUnit
	{
		get
		{
			return this.graphics.PageUnit;
		}
		set
		{
            this.graphics.PageUnit = value;
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public PixelOffsetMode PixelOffsetMode
	{
		get
		{
			return PixelOffsetMode.Default;
		}
		set
		{
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public InterpolationMode InterpolationMode
	{
		get
		{
			return InterpolationMode.Bicubic;
		}
		set
		{
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public RectangleF VisibleClipBounds
	{
		get
		{
			return RectangleF.Empty;
		}
	}

	/// <summary>
	/// The clip is stored on the held Graphics, but none of the drawing methods here consults it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Region Clip
	{
		get
		{
			return this.graphics.Clip;
		}
		set
		{
			this.graphics.Clip = value;
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public RectangleF ClipBounds
	{
		get
		{
			return RectangleF.Empty;
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsClipEmpty
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool IsVisibleClipEmpty
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public SmoothingMode SmoothingMode
	{
		get
		{
			return SmoothingMode.Default;
		}
		set
		{
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public int TextContrast
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	/// <summary>
	/// Not implemented
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public TextRenderingHint TextRenderingHint
	{
		get
		{
			return TextRenderingHint.AntiAlias;
		}
		set
		{
		}
	}

	/// <summary>
	/// The getter returns the held Graphics' copy of the matrix. A null assignment is replaced by
	/// an identity matrix.
	/// </summary>
	public Matrix Transform
	{
		get
		{
			return this.graphics.Transform;
		}
		set
		{
            if (value == null)
                value = new Matrix();
			this.graphics.Transform = value;
		}
	}
	#endregion

    /// <summary>
    /// MinCellSize is the tolerance for treating two edges as one and for matching shapes and page
    /// breaks to edges. MaxCellSize is the widest gap MergeCloseEdges leaves between edges. Both
    /// are in points.
    /// </summary>
    public float MinCellSize { get { return cellSize; } set { cellSize = value; } }
    public float MaxCellSize { get { return maxCellSize; } set { maxCellSize = value; } }

    /// <summary>
    /// Gets or sets a value specifying whether printed page is in portrait or landscape orientation.
    /// </summary>
    public bool Portrait { get { return portraitPageOrientation; } set { portraitPageOrientation = value; } }

    /// <summary>
    /// Gets or sets a value specifying whether gradients should be exported as solid pattern fills.
    /// </summary>
    public bool DisableGradients { get { return ignoreGradients; } set { ignoreGradients = value; } }

    #region Private members

    /// <summary>
    /// Base of all recorded shapes. Rect is in points and already includes the transform
    /// translation that applied when the shape was drawn.
    /// </summary>
    abstract class ShapeBase
    {
        private RectangleF rect;
        public RectangleF Rect { get { return this.rect; } set { this.rect = value; } }
    }

    /// <summary>
    /// A null alignment, line alignment or wrap means unspecified, which ProcessText treats
    /// differently from any set value.
    /// </summary>
    class TextShape : ShapeBase
    {
        private StringItem value;
        private Font font;
        private Color color;
        private StringAlignment? align;
        private StringAlignment? lineAlignment;
        private bool? wrap;

        public StringItem Value { get { return this.value; } set { this.value = value; } }
        public Font Font { get { return this.font; } set { this.font = value; } }
        public Color Color { get { return this.color; } set { this.color = value; } }
        public StringAlignment? Alignment { get { return this.align; } set { this.align = value; } }
        public StringAlignment? LineAlignment { get { return this.lineAlignment; } set { this.lineAlignment = value; } }
        public bool? Wrap { get { return this.wrap; } set { this.wrap = value; } }
    }

    /// <summary>
    /// The image object is held by reference, not copied, so it has to stay usable until
    /// WriteWorkbook runs.
    /// </summary>
    class ImageShape : ShapeBase
    {
        private System.Drawing.Image image;
        private float angle;

        public System.Drawing.Image Source { get { return image; } set { this.image = value; } }
        public float Rotation { get { return this.angle; } set { this.angle = value; } }
    }

    class RectShape : ShapeBase
    {
        private IxvoTran.Excel.Fill fill;
        private Color color;
        private float borderWidth;
        private DashStyle dashstyle;
        private bool drawLeft;
        private bool drawTop;
        private bool drawBottom;
        private bool drawRight;
        /// <summary>
        /// New rectangles have no border colour and all four sides visible. DrawLine switches off
        /// the sides it does not draw.
        /// </summary>
        public RectShape()
        {
            this.color = Color.Empty;
            this.drawLeft = true;
            this.drawTop = true;
            this.drawBottom = true;
            this.drawRight = true;
        }
        public IxvoTran.Excel.Fill Fill { get { return this.fill; } set { this.fill = value; } }
        public Color BorderColor { get { return this.color; } set { this.color = value; } }
        public float BorderWidth { get { return this.borderWidth; } set { this.borderWidth = value; } }
        public DashStyle BorderDashStyle { get { return this.dashstyle; } set { this.dashstyle = value; } }

        public bool LeftVisible { get { return this.drawLeft; } set { this.drawLeft = value; } }
        public bool TopVisible { get { return this.drawTop; } set { this.drawTop = value; } }
        public bool RightVisible { get { return this.drawRight; } set { this.drawRight = value; } }
        public bool BottomVisible { get { return this.drawBottom; } set { this.drawBottom = value; } }
    }

    /// <summary>
    /// Shapes in drawing order; WriteWorkbook applies them in this order.
    /// </summary>
    private List<ShapeBase> shapes;
    /// <summary>
    /// Column and row edges in points, kept ascending by AddColRow.
    /// </summary>
    private List<float> colXs;
    private List<float> rowYs;
    /// <summary>
    /// Page break positions in points, appended by StartRow.
    /// </summary>
    private List<float> pageBreakYs;

    private float cellSize = 1f;
    private float maxCellSize = float.MaxValue;

    /// <summary>
    /// Height of the last screen and the sum of the heights of earlier screens, both in page units
    /// before conversion.
    /// </summary>
    private float prevScreenHeight = 0;
    private float yOffset = 0;
    /// <summary>
    /// Accumulated RotateTransform angle, which only Restore resets.
    /// </summary>
    private float rotation = 0;

    private bool portraitPageOrientation = false;
    private bool ignoreGradients = false;
    #endregion
}
