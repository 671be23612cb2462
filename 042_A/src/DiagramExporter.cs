/*
 * Turns a Diagram into DXF text by filling an XML skeleton loaded from an embedded resource and
 * then writing that tree to a file. The constructor opens the output stream, loads the skeleton
 * and caches the first child element of each DXF section. ExportItem and the Render* methods build
 * DXF code with String.Format through the private ExportFormatProvider, and append it as elements
 * under those cached nodes. Finish walks the tree and writes it out once. Y values are mirrored
 * about the diagram height, and most failures are caught and recorded in lastError instead of
 * thrown. Callers should construct the exporter, check IsSucceeded, export the items, then call
 * Finish.
 */
using IxvoTran.Diagramming.Wpf;

/// <summary>
/// This class provides methods for exporting Diagram content as DXF format.
/// </summary>
internal sealed partial class DiagramExporter
{
	/// <summary>
	/// Counter behind NextId and CurId, read and changed only under idLock; SetIdCounter can reset
	/// it.
	/// </summary>
	private int idCounter;
	private object idLock = new object();
	/// <summary>
	/// Message of the most recent caught exception; many methods store it here and return false,
	/// null or an empty string instead of throwing.
	/// </summary>
	private string lastError = "";
	/// <summary>
	/// Set to true only when every constructor step succeeds; IsSucceeded reports it.
	/// </summary>
	private bool opened;
	/// <summary>
	/// ASCII writer for the output file; closed and set to null by Finish or by a failed
	/// constructor.
	/// </summary>
	private System.IO.StreamWriter output;
	/// <summary>
	/// Passed as the provider to String.Format for DXF snippets, so custom specifiers such as px,
	/// ln, color and extra are handled by ExportFormatProvider.Format; it also issues the numeric
	/// ids used by NextImageId.
	/// </summary>
	private ExportFormatProvider nf;
	/// <summary>
	/// Skeleton tree loaded from the embedded resource; the fields below point into it.
	/// </summary>
	private System.Xml.XmlDocument doc;
	private System.Xml.XmlNode root;
	/// <summary>
	/// The header, layers, ltype, tablesStyle, cls, entities, blocks and vport fields each hold the
	/// first element child of their section, as matched by SelectRequiredNode; AddBodyElement
	/// writes under blocks, AddFooterElement under vport, and Finish under header.
	/// </summary>
	private System.Xml.XmlNode header;
	private System.Xml.XmlNode layers;
	private System.Xml.XmlNode ltype;
	private System.Xml.XmlNode tablesStyle;
	private System.Xml.XmlNode blocks;
	private System.Xml.XmlNode entities;
	private System.Xml.XmlNode cls;
	private System.Xml.XmlNode vport;
	/// <summary>
	/// The exported diagram; its Bounds.Height is the axis about which every Y coordinate is
	/// mirrored.
	/// </summary>
	private Diagram adoc;
	/// <summary>
	/// Passed to ExportFormatProvider as its scale; at 1, values formatted with a px specifier come
	/// out unchanged.
	/// </summary>
	private float dotScale = 1f;
	/// <summary>
	/// When true, RenderObjectBounds writes text through WriteTextItem; when false it only builds
	/// outline figures.
	/// </summary>
	private bool useUnderlyingLines;
	private bool exportImages = true;
	/// <summary>
	/// imgOutPath and imgOutUrl are formatted into the image file name in PlaceImage.
	/// </summary>
	private string imgOutPath = "";
	private string imgOutUrl = "";
	/// <summary>
	/// Read once in the constructor and passed to ConvertUnits as its last argument.
	/// </summary>
	private float screenDpi;

	/// <summary>
	/// Name of the element added to the blocks node in the constructor, also formatted into that
	/// element's text.
	/// </summary>
	private static string blockName = "block";

	/// <summary>
	/// Does not throw: any failure is caught at the end, so a caller must check IsSucceeded and
	/// read GetLastError.
	/// </summary>
	public DiagramExporter(string fileName, Diagram diagram, 
		bool saveUnderlyingLines, 
		bool saveImages, 
		string imageOutPath, string imageOutUrl)
	{
		// Every step below runs inside this try; an exception leaves opened false, stores its
		// message and closes a writer that is already open.
		try
		{
			// The false argument overwrites an existing file. Encoding.ASCII writes each character
			// outside ASCII as '?'.
			output = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.ASCII);

			// The outline (false) path below writes no text, so text is always exported.
			useUnderlyingLines = true;
			
			exportImages = saveImages;

			// Built before any formatting, because the dxfView text below already goes through nf.
			nf = new ExportFormatProvider(dotScale, NumberDecimalSeparator);
			
			adoc = diagram;

			imgOutPath = imageOutPath;
			imgOutUrl = imageOutUrl;

            doc = new System.Xml.XmlDocument();
            string resourceText;
            System.IO.StreamReader reader = null;
			try
			{
                // A missing resource makes GetManifestResourceStream return null and the
                // StreamReader constructor then throws; the catch below reports that with the same
                // message as an empty resource.
                reader = new System.IO.StreamReader(
                    System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
                        "IxvoTran.Diagramming.Wpf.DxfExport.dxf.xml"), System.Text.Encoding.ASCII);
				if (reader == null)
					throw new System.Exception("Could not load DXF filter resource");
				resourceText = reader.ReadToEnd();
				// An empty resource counts as a failure, the same as one that can't be read.
				if (resourceText == "")
                    throw new System.Exception("Could not load DXF filter resource");

				doc.LoadXml(resourceText);
				// Inside this try, so a failure while reading the DPI is also reported as a
				// resource failure.
				screenDpi = GetScreenDpi();
			}
			catch (System.Exception )
			{
                // The original exception is replaced, so lastError only ever shows this generic
                // message for any failure in the block.
                throw (new System.Exception("Could not load DXF filter resource"));
			}
			finally
			{
				// The reader is closed on every path, including after the rethrow.
				if (reader != null)
					reader.Close();
			}

			// Must be set before the SelectRequiredNode calls, which search from root.
			root = doc.DocumentElement;
            if (root == null)
                throw (new System.Exception("Failed to load the DXF export transformations"));
			
            SelectRequiredNode("/dxf/header/*", ref header);
            SelectRequiredNode("/dxf/tables/layer/*", ref layers);
            SelectRequiredNode("/dxf/tables/ltype/*", ref ltype);
            SelectRequiredNode("/dxf/tables/style/*", ref tablesStyle);
            SelectRequiredNode("/dxf/classes/class/*", ref cls);
            SelectRequiredNode("/dxf/entities/*", ref entities);
            SelectRequiredNode("/dxf/blocks/*", ref blocks);
            SelectRequiredNode("/dxf/tables/vport/*", ref vport);

            // Adds the first block element, whose text is the dxfView template filled with the
            // page width and height, the background colour, blockName and 99.
            System.Xml.XmlNode x = blocks.AppendChild(doc.CreateNode(System.Xml.XmlNodeType.Element, blockName, ""));
            if (x != null)
                x.InnerText = System.String.Format(nf, dxfView,
                    0, 0, adoc.Bounds.Width, 0, 0, adoc.Bounds.Height, adoc.Bounds.Width, adoc.Bounds.Height, getColor(adoc.BackBrush, System.Windows.Media.Colors.White), blockName, 99);

			// Reached only when every earlier step succeeded.
			opened = true;
		}
		catch (System.Exception ex)
		{
			opened = false;
			lastError = ex.Message;
			if (output != null)
			{
				output.Close();
				output = null;
			}
		}
	}

    /// <summary>
    /// Queries a device capability of the active window's device context and releases the context
    /// before returning the value.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
	internal long GetScreenDpi()
	{
		// GetActiveWindow returns zero when the calling thread has no active window; GetDC then
		// returns the device context of the entire screen.
		System.IntPtr desktopwindow = NativeMethods.GetActiveWindow();
		System.IntPtr graphdc = NativeMethods.GetDC(desktopwindow);
		long graphicsdpi = NativeMethods.GetDeviceCaps(graphdc, 88);
		// The context from GetDC is released with the same window handle it was obtained with.
		NativeMethods.ReleaseDC(desktopwindow, graphdc);
		return graphicsdpi;
	}

	/// <summary>
	/// Reduces a brush to one colour: a solid brush gives its colour, a linear gradient the average
	/// of its first two stops, a radial gradient its first stop, and any other or null brush gives
	/// defaultColor.
	/// </summary>
	System.Windows.Media.Color getColor(System.Windows.Media.Brush brush, System.Windows.Media.Color defaultColor)
	{

        if (brush != null)
        {
            System.Windows.Media.SolidColorBrush b = brush as System.Windows.Media.SolidColorBrush;
            if (b != null)
                return b.Color;
            System.Windows.Media.LinearGradientBrush lgb = brush as System.Windows.Media.LinearGradientBrush;
            // Reads stops 0 and 1, so a linear gradient with fewer than two stops throws to the
            // caller's catch; stops (0,0,0) and (255,255,255) give (128,128,128).
            if(lgb!= null)
                return AverageColor(lgb.GradientStops[0].Color, lgb.GradientStops[1].Color);
            System.Windows.Media.RadialGradientBrush rdbr = brush as System.Windows.Media.RadialGradientBrush;
            if (rdbr  != null)
                return rdbr.GradientStops[0].Color;
        }
        return defaultColor;
	}

    /// <summary>
    /// Builds a Font from the given family, size and unit, and copies the WPF style and weight onto
    /// it.
    /// </summary>
    private Font toGdiFont(string familyName, double size, GraphicsUnit unit, System.Windows.FontStyle fontStyle, System.Windows.FontWeight fontWeight)
    {
        return new Font(familyName, size, unit)
            {
                Style = fontStyle,
                Weight = fontWeight
            };
    }

    /// <summary>
    /// Maps WPF text alignment onto a StringFormat: Justify is treated as Left, and an alignment
    /// value outside the listed cases keeps the default of StringFormat.GenericDefault.
    /// </summary>
    private StringFormat toGdiStringFormat(System.Windows.TextAlignment horizontalAlignment, System.Windows.Media.AlignmentY verticalAlignment)
    {
        StringFormat format = StringFormat.GenericDefault;
        switch (horizontalAlignment)
        {
            case System.Windows.TextAlignment.Center:
                format.Alignment = StringAlignment.Center;
                break;
            case System.Windows.TextAlignment.Justify:
            case System.Windows.TextAlignment.Left:
                format.Alignment = StringAlignment.Near;
                break;
            case System.Windows.TextAlignment.Right:
                format.Alignment = StringAlignment.Far;
                break;
        }

        // Vertical mapping: Top becomes Near, Center stays Center and Bottom becomes Far;
        // ExportFormatProvider later turns these into the textalign index.
        switch (verticalAlignment)
        {
            case System.Windows.Media.AlignmentY.Bottom:
                format.LineAlignment = StringAlignment.Far;
                break;
            case System.Windows.Media.AlignmentY.Center:
                format.LineAlignment = StringAlignment.Center;
                break;
            case System.Windows.Media.AlignmentY.Top:
                format.LineAlignment = StringAlignment.Near;
                break;
        }

        return format;
    }

    /// <summary>
    /// A null unit falls back to pageunits, then the value is converted from sourceunits into
    /// destunits by the destination unit's Convert method.
    /// </summary>
    public static double ConvertUnits(double value, GraphicsUnit destunits, GraphicsUnit sourceunits, GraphicsUnit pageunits, float dpixgraphicsunit)
	{
		if (destunits==null) 
			destunits = pageunits;
		if (sourceunits==null)
			sourceunits = pageunits;

		return destunits.Convert(value,sourceunits);
	}

    /// <summary>
    /// Returns the rgb256 index whose colour is nearest by summed absolute R, G and B differences;
    /// alpha is ignored.
    /// </summary>
    public static int FindPaletteIndex(System.Windows.Media.Color color)
    {
        int bestindex = 0;

        int difference;
        int bestdiff = 0;
        for (int i = 0; i < 256; i++)
        {
            difference = System.Math.Abs(color.R - rgb256[i].R);
            difference += System.Math.Abs(color.G - rgb256[i].G);
            difference += System.Math.Abs(color.B - rgb256[i].B);

            // The first entry sets the baseline distance, so index 0 is returned when nothing is
            // closer.
            if (i == 0) bestdiff = difference;

            // Uses <= so that among entries with equal distance the one with the higher index
            // wins.
            if (difference <= bestdiff)
            {
                bestdiff = difference;
                bestindex = i;
            }
        }

        return bestindex;
    }

	/// <summary>
	/// The header element is appended before the tree is written, so it appears in the output.
	/// After the first call the writer is closed and set to null, and the trailing text is written
	/// only once. The method returns false when writing failed, with the failure in lastError.
	/// </summary>
	public bool Finish()
	{
		// Header element named h with the esi1 template, formatted with 0; each call adds another
		// one.
		AddChildElement(header, "h", string.Format(nf, esi1, 0));
		// A false result means some part of the tree failed to write; the failure message is then
		// in lastError.
		bool written = WriteNode(root);

		// output is null when the constructor failed or Finish already ran, so the trailing esi2
		// text and closing happen at most once.
		if (output != null)
		{
			output.Write(esi2);
			output.Flush();
			output.Close();
			output = null;
		}

		return written;
	}

	/// <summary>
	/// Reflects only the constructor; later export failures leave it unchanged and are reported
	/// through return values and GetLastError.
	/// </summary>
	public bool IsSucceeded()
	{
		return opened;
	}

	public string GetLastError()
	{
		return lastError;
	}

	/// <summary>
	/// Exports a polyline with specified color into the dxf file.
	/// </summary>
	/// <param name="point">Polyline points</param>
	/// <param name="strcolor">ARGB color of the polyline</param>
	/// <param name="layer">Layer name</param>
	/// <param name="style">Style - line/polyline/brush paint/hatch paint etc.</param>
	/// <param name="dashStyle">Dash style of the polyline</param>
	/// <param name="thickness">Thickness of the polyline</param>
	/// <returns>Code for dxf file</returns>
    public string FormatPath(System.Windows.Point[] point, System.Windows.Media.Color strcolor,
        string layer, PathKind style, System.Windows.Media.DashStyle dashStyle, double thickness)
	{
		// The result builds up here and is reset to an empty string on any failure, which
		// AddElement later refuses to add.
		string strPoly = "";

		try
		{
            // Null and empty arrays throw into the catch below, so the caller gets an empty string
            // and the message goes to lastError.
            if(point == null)
                throw new System.Exception("Failed to export a polyline - points are null");
            if (point.Length == 0)
                throw new System.Exception("Failed to export a polyline - points are zero");
			// Exact equality of the first and last points; only the Polygon kind uses it, to
			// choose between the closed and open markers.
			bool closed = (point[0] == point[point.Length-1]);

			int max;
            // Line kinds write one record per pair of neighbours, so the loop stops one short:
            // four points give three lines, and a single point gives none.
            if (style == PathKind.Polyline || style == PathKind.ClosedPolyline)
                max = point.Length - 1;
            else
                max = point.Length;

			// Every other kind writes one record for each point.
			for (int i=0; i<max; i++)
				switch (style)
			{
				case PathKind.Polyline:
				case PathKind.ClosedPolyline:
                    strPoly += string.Format(nf, dxfLine, strcolor, layer, point[i].X, point[i].Y, point[i + 1].X, point[i + 1].Y, dashStyle);
					break;

				// Each Bezier point becomes a dxfBrushedLine record with 16 as its thickness
				// argument; the curve itself is added after the loop.
				case PathKind.Bezier:
                    strPoly += string.Format(nf, dxfBrushedLine, point[i].X, point[i].Y, layer, 16, strcolor, dashStyle);
					break;

				// Flattened points use the caller's thickness; the Bezier step below calls back
				// into this method with this kind.
				case PathKind.Flattened:
                    strPoly += string.Format(nf, dxfBrushedLine, point[i].X, point[i].Y, layer, thickness, strcolor);
					break;
                    
				// Polygon and Arc give only vertex records; Arc returns that bare list, which
				// callers wrap in dxfHatch as the boundary.
				case PathKind.Polygon:
				case PathKind.Arc:
					strPoly += string.Format(nf, dxfLWPolylineVertex, point[i].X, point[i].Y);
					break;

				// Curve, and any value not listed, throws, so FormatPath returns an empty string
				// for it.
				default:
                    throw (new System.Exception("Export style not defined"));
			}

			// Adds the segment from the last point back to the first, so four points become four
			// lines.
			if (style == PathKind.ClosedPolyline)
				strPoly += string.Format(nf, dxfLine, strcolor, layer, point[point.Length-1].X, point[point.Length-1].Y, point[0].X, point[0].Y, dashStyle);

            // Wraps the vertex records in an LWPolyline record holding the point count and the
            // closed or open marker.
            if (style == PathKind.Polygon)
                strPoly = string.Format(nf, dxfLWPolyline, strcolor, layer, point.Length, strPoly, closed ? strStringClosed : strStringOpen, dashStyle);

			// Rebuilds the curve from a start point followed by triples of control points; a count
			// that is not 1 plus a multiple of 3 runs past the array and ends in the catch.
			if (style == PathKind.Bezier)
			{
				System.Windows.Media.PathFigure gpPath = new System.Windows.Media.PathFigure();

				gpPath.StartPoint = point[0];
                for (int i = 1; i < point.Length; i += 3)
                    gpPath.Segments.Add(new System.Windows.Media.BezierSegment(point[i], point[i + 1], point[i + 2], true));

				// The figure is flattened twice, by WPF and then by Flatten, to get plain points
				// for the outline.
				gpPath = gpPath.GetFlattenedPathFigure();
				System.Windows.Point[] gp_point = IxvoTran.Utilities.Flatten(gpPath);

				// Combines the per-point records with a flattened outline made by a recursive call
				// (thickness 8); if that inner call fails it returns an empty string and this
				// result is still built.
				strPoly = string.Format(nf, bezierHatch, layer, strcolor, strPoly, FormatPath(gp_point, strcolor, layer, PathKind.Flattened, dashStyle, 8), dashStyle);
			}
		}
		catch (System.Exception ex)
		{
			strPoly = "";
			lastError = ex.Message;
		}

		return strPoly;
	}

    /// <summary>
    /// Copies the control points and replaces each Y with diagram height minus Y: with a height of
    /// 200, Y 30 becomes 170.
    /// </summary>
    private System.Windows.Point[] flipYnodes(IxvoTran.Diagramming.Wpf.PointCollection originalPoints)
    {
        System.Windows.Point[] result = null;
        try
        {
            result = new System.Windows.Point[originalPoints.Count];
            for (int i = 0; i < originalPoints.Count; i++)
            {
                result[i] = originalPoints[i];
                result[i].Y = this.adoc.Bounds.Height - originalPoints[i].Y;
            }
        }
        catch (System.Exception ex)
        {
            // On failure, such as a null collection, the result stays null, and FormatPath then
            // reports null points.
            lastError = ex.Message;
        }
        return result;
    }

    /// <summary>
    /// True only when the node carries the the_one attribute; WriteNode only descends into such
    /// nodes and writes section markers only for them.
    /// </summary>
    public static bool HasIdAttribute(System.Xml.XmlNode node)
    {
        bool result = false;
        try
        {
            if (
                node.Attributes != null && node.Attributes["the_one"] != null)
            {
                result = true;
            }
        }
        catch (System.Exception)
        {
            // A null node throws inside the try and is reported as false.
            result = false;
        }
        return result;
    }

	/// <summary>
	/// Exports a DiagramItem as a vector shape.
	/// </summary>
	public string ExportItem(IxvoTran.Diagramming.Wpf.DiagramItem diagramItem)
	{
		string shapeCode = null;
		System.Windows.Rect captionBox = System.Windows.Rect.Empty;

		try
		{
			if (diagramItem is IxvoTran.Diagramming.Wpf.ShapeNode)
			{
				IxvoTran.Diagramming.Wpf.ShapeNode diagramNode = (IxvoTran.Diagramming.Wpf.ShapeNode)diagramItem;

				// start drawing
				System.Windows.Media.PathFigure gpPolygon = new System.Windows.Media.PathFigure();

				// An empty, non-null string makes RenderFigure produce code; a null one would make
				// it skip the fallback polyline.
				shapeCode="";
				// Fill for the outline pass; brushes that are neither solid nor gradient fall back
				// to SkyBlue.
				System.Windows.Media.Color brushColor = getColor(diagramItem.Brush, System.Windows.Media.Colors.SkyBlue);
				//Shapes
				RenderElements(diagramNode, 0.0f, ref gpPolygon, ref shapeCode, diagramNode.Shape.Outline, brushColor, diagramNode.RuntimeIndex);

				// A fresh figure is needed because RenderFigure appends segments to the one it is
				// given; otherwise the decoration geometry would carry on from the outline.
				gpPolygon = new System.Windows.Media.PathFigure();

				//Decorations
				shapeCode="";
				// A transparent fill keeps RenderElements from adding a hatch; each call takes a
				// new NextId for its element names.
				RenderElements(diagramNode, 0.0f, ref gpPolygon, ref shapeCode, diagramNode.Shape.Decorations, 
					System.Windows.Media.Colors.Transparent,
					NextId);

                // A failure while drawing one of the ShapeDecorations is only traced and does not
                // stop the item's image or text.
                try
                {
                    if (diagramNode.Shape.ShapeDecorations != null)
                    {
                        foreach (IxvoTran.Diagramming.Wpf.ShapeDecoration sd in diagramNode.Shape.ShapeDecorations)
                        {
                            // Local code buffer; RenderElements adds its own elements, so nothing
                            // here reads it afterwards.
                            string inlineCode = "";
                            System.Windows.Media.PathFigure gpDecor = new System.Windows.Media.PathFigure();
                            RenderElements(diagramNode, 0.0f, ref gpDecor, ref inlineCode, sd.Elements, getColor(sd.Brush, System.Windows.Media.Colors.SkyBlue), NextId);
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

				// The image is cloned before it is placed, aligned by ImageAlign within the node
				// bounds, with the diagram background as its back colour.
				if (diagramNode.Image != null)
				{
					PlaceImage(
						diagramNode.Bounds, 
						diagramNode.Image.Clone(), 
						NextImageId(), 
						diagramNode.ImageAlign, 
						getColor(adoc.BackBrush, System.Windows.Media.Colors.White)
						);
				}

                // Text goes last, through RenderObjectBounds' ShapeNode branch.
                RenderObject(diagramNode);
			}
			else if (diagramItem is IxvoTran.Diagramming.Wpf.DiagramLink)
			{
				IxvoTran.Diagramming.Wpf.DiagramLink diagramLink = (IxvoTran.Diagramming.Wpf.DiagramLink)diagramItem;

				System.Windows.Media.Brush diagramLinkStroke = diagramLink.Stroke;

				// Control points are mirrored before formatting; Bezier links become curve
				// records, and every other link shape becomes straight segments.
				shapeCode = FormatPath(flipYnodes(diagramLink.ControlPoints),
					getColor(diagramLinkStroke, System.Windows.Media.Colors.Black),
					strUnderlyingLinesLayer,
					(diagramLink.Shape == IxvoTran.Diagramming.Wpf.LinkShape.Bezier
					? PathKind.Bezier : PathKind.Polyline), diagramLink.StrokeDashStyle, diagramLink.StrokeThickness
					);

				// The element name has no placeholder, so every link adds an element with this
				// same name. An empty shapeCode is refused by AddElement and recorded as
				// lastError.
				AddBodyElement(string.Format("dxf_line", diagramLink.RuntimeIndex), shapeCode);

				RenderObject(diagramLink);

                // Decorations come after the line and text: base first, then head, then one per
                // segment.
                RenderBaseDecoration(diagramLink);
                RenderHeadDecoration(diagramLink);
                RenderIntermediateDecorations(diagramLink);
			}
			else if (diagramItem is IxvoTran.Diagramming.Wpf.TableNode)
			{
				// Holds every cell already drawn, so a cell spanning several rows or columns is
				// written only once.
				System.Collections.ArrayList cells = new System.Collections.ArrayList();

				IxvoTran.Diagramming.Wpf.TableNode diagramNode = (IxvoTran.Diagramming.Wpf.TableNode)diagramItem;

                System.Windows.Media.Brush diagramNodeStroke = diagramNode.Stroke;

				System.Windows.Rect rect = diagramNode.Bounds;

				// Rows above the current scroll row are not exported.
				int curRow = diagramNode.CurrentScrollRow;
				int curCol = 0;
				double width=0;

                double tableX = rect.X; 
                double tableY = rect.Y;			
                double tableWidth = rect.Width;

                // Fill for the table background and every cell; LightGray when the brush gives no
                // colour.
                System.Windows.Media.Color fillColor = getColor(diagramNode.Brush, System.Windows.Media.Colors.LightGray);

				// First pass: fill only (transparent stroke) over the whole table; the caption and
				// outer outlines are added after the cells, so they come later in the output.
				exportRectangle(rect, diagramNode.RuntimeIndex, 
                    System.Windows.Media.Colors.Transparent, fillColor, diagramNode.StrokeDashStyle);

				// A zero caption height means no caption text and no caption frame.
				if (diagramNode.CaptionHeight != 0)
				{
                    RenderObject(diagramNode);
                    captionBox = new System.Windows.Rect(tableX, tableY, tableWidth, diagramNode.CaptionHeight);
				}

                double cellX = tableX;
				// Cells start directly below the caption band.
				double cellY = tableY + diagramNode.CaptionHeight;

				// Find out the width of the unsized columns.
				int unsizedColumns = 0;
                double fixedColsWidth = 0;

				// Auto-width columns share whatever the fixed columns leave: with bounds 300 wide,
				// fixed columns totalling 100 and two auto columns, each gets 100.
				foreach (IxvoTran.Diagramming.Wpf.TableNode.Column column in diagramNode.Columns)
				{
                    if (column.ColumnStyle == IxvoTran.Diagramming.Wpf.ColumnStyle.AutoWidth)
                        unsizedColumns++;
                    else
                        fixedColsWidth += column.Width;
				}

                double lastRowHeight = 0;
				
				for (int y = curRow; y < diagramNode.Rows.Count; y++)
				{
					// cellY moves down by the height of the previous row; the first drawn row adds
					// nothing.
					if (y != diagramNode.CurrentScrollRow)
						lastRowHeight = diagramNode.Rows[y-1].Height;
					else
						lastRowHeight = 0;

					cellY += lastRowHeight;

					// Stops at the first row whose top lies below the bottom minus the previous
					// row's height: with bottom 200 and rows 20 high, cellY 185 is past 180 and
					// ends the loop.
					if (cellY > (diagramNode.Bounds.Bottom - lastRowHeight))
						break;
					
					for (curCol = 0; curCol < diagramNode.Columns.Count; curCol++)
					{
						// cellX moves right by the Width property of the previous column.
						if (curCol != 0)
                            cellX += diagramNode.Columns[curCol - 1].Width;

						IxvoTran.Diagramming.Wpf.TableNode.Cell cell = diagramNode[curCol, y];

						// Cells already covered by an earlier span are skipped.
						if (cells.Contains(cell) == false)
						{
							double height = 0;
							// Height sums the heights of all spanned rows; width is recomputed on
							// each of those rows over the spanned columns.
							for (int rows = y; rows < y + cell.RowSpan; rows++)
							{
								height += diagramNode.Rows[rows].Height;

								width = 0;
								bool first = true;
								for (int cols = curCol; cols < curCol + cell.ColumnSpan; cols++)
								{
									// The auto-width test looks at the starting column only and
									// applies the shared width just to the first spanned column;
									// the others add their own Width.
									if ((diagramNode.Columns[curCol].ColumnStyle == IxvoTran.Diagramming.Wpf.ColumnStyle.AutoWidth)							
										&& first)
                                    {
                                        double unsizedWidth = (diagramNode.Bounds.Width - fixedColsWidth) / unsizedColumns;
										first = false;
                                        width += unsizedWidth;
                                    }
                                    else
                                    {
                                        width += diagramNode.Columns[cols].Width;
                                    }

                                    // Every covered cell is recorded so later iterations skip it.
                                    cells.Add(diagramNode[cols, rows]);
								}
							}

                            // With no auto columns, the last column also takes the width not used
                            // by fixed columns: bounds 300 with fixed total 250 add 50 to it.
                            if (unsizedColumns == 0 && curCol == diagramNode.Columns.Count - 1)
                                width += (diagramNode.Bounds.Width - fixedColsWidth);
                            System.Windows.Rect rcCell = new System.Windows.Rect(cellX, cellY, width, height);
                            // CellFrameStyle.None gives a transparent border, so exportRectangle
                            // adds only the fill hatch for the cell.
                            System.Windows.Media.Color cellBorderColor = (diagramNode.CellFrameStyle == IxvoTran.Diagramming.Wpf.CellFrameStyle.None) ?
                                System.Windows.Media.Colors.Transparent : getColor(diagramNodeStroke, System.Windows.Media.Colors.Black);
							exportRectangle(rcCell, diagramNode.RuntimeIndex, 
                                cellBorderColor, fillColor, diagramNode.StrokeDashStyle);

							// Cell text uses rcCell as its box; RenderObjectBounds needs both the
							// table and non-empty bounds for a cell.
							RenderObjectBounds(cell, diagramNode, rcCell);
                            if (cell.Image != null)
                            {
                                // Cell images take the table fill as their back colour.
                                PlaceImage(
                                    rcCell,
                                    cell.Image.Clone(),
                                    NextImageId(),
                                    cell.ImageAlign, getColor(diagramNode.Brush, System.Windows.Media.Colors.LightGray)
                                    );
                            }

						}
					}
					// Each row starts again at the table's left edge.
					cellX = tableX;
				}

                // Caption frame and outer frame are stroke only, so they don't cover the fills
                // added earlier.
                if (diagramNode.CaptionHeight != 0)
                    exportRectangle(captionBox, diagramNode.RuntimeIndex, 
                        getColor(diagramNodeStroke,
                        System.Windows.Media.Colors.Black),
                        System.Windows.Media.Colors.Transparent, diagramNode.StrokeDashStyle);

                exportRectangle(rect, diagramNode.RuntimeIndex, 
                    getColor(diagramNodeStroke, System.Windows.Media.Colors.Black),
                    System.Windows.Media.Colors.Transparent, diagramNode.StrokeDashStyle);
			}
			else if (diagramItem  is IxvoTran.Diagramming.Wpf.ContainerNode)
			{
				// A ContainerNode is drawn as a table with no rows: background, caption text and
				// frames, keeping the original runtime index.
				IxvoTran.Diagramming.Wpf.ContainerNode cnode = (IxvoTran.Diagramming.Wpf.ContainerNode)diagramItem;
				IxvoTran.Diagramming.Wpf.TableNode node = new IxvoTran.Diagramming.Wpf.TableNode(adoc);
				node.SetRuntimeIndex(diagramItem.RuntimeIndex);
				node.Bounds = cnode.Bounds;
				node.RowCount = 0;
                node.Caption = cnode.Caption;
                node.Brush = cnode.Brush;
				// Returning here means the label loop below runs for the substitute table, not for
				// the container.
				return ExportItem(node);
			}
			else if (diagramItem is IxvoTran.Diagramming.Wpf.TreeViewNode)
			{
				// A TreeViewNode becomes a one-column table with one row per root item's text;
				// items under the roots are not included.
				IxvoTran.Diagramming.Wpf.TreeViewNode tvnode = (IxvoTran.Diagramming.Wpf.TreeViewNode)diagramItem;
				IxvoTran.Diagramming.Wpf.TableNode node = new IxvoTran.Diagramming.Wpf.TableNode(adoc);
				node.SetRuntimeIndex(diagramItem.RuntimeIndex);
				node.Bounds = tvnode.Bounds;
                node.Caption = tvnode.Caption;
                node.Brush = tvnode.Brush;
				node.RowCount = tvnode.RootItems.Count;
				node.ColumnCount = 1;
				for (int i = 0; i < node.RowCount; i++)
				{
					node[0, i].Text = tvnode.RootItems[i].Text;
				}
				return ExportItem(node);
			}
			else
			{
				// Any other item type is drawn as a rectangle ShapeNode with the item's bounds,
				// brush and text.
				IxvoTran.Diagramming.Wpf.ShapeNode node = new IxvoTran.Diagramming.Wpf.ShapeNode(adoc);
				node.SetRuntimeIndex(diagramItem.RuntimeIndex);
				node.Bounds = diagramItem.GetBounds();
				node.Shape = IxvoTran.Diagramming.Wpf.Shapes.Rectangle;
                node.Brush = diagramItem.Brush;
				node.Text = diagramItem.Text;
				return ExportItem(node);
			}

			// export labels
			foreach (IxvoTran.Diagramming.Wpf.ItemLabel label in diagramItem.EnumLabels())
			{
				RenderItemLabel(label);
			}
		}
		catch (System.Exception ex)
		{
			// null tells the caller that the export failed; the message is in lastError.
			shapeCode = null;
			lastError = ex.Message;
		}
			
		return shapeCode;
	}

	public bool AddBodyElement(string name, string text)
	{
		return AddElement(name, text, blocks);
	}

	public bool AddFooterElement(string name, string text)
	{
		return AddElement(name, text, vport);
	}

	/// <summary>
	/// Adds an element with the given name and text under parent; a null or empty name or text, or
	/// a null parent, gives false and a message in lastError, so empty export output never becomes
	/// an element.
	/// </summary>
	public bool AddElement(string name, string text, System.Xml.XmlNode parent)
	{
		bool result = false;
		try
		{
			if (name == null)
				throw new System.Exception(elementNameMissing);
			if (name == "")
				throw new System.Exception(elementNameMissing);
			if (text == null)
				throw new System.Exception(elementTextMissing);
			if (text == "")
				throw new System.Exception(elementTextMissing);

			System.Xml.XmlNode node = parent.AppendChild(doc.CreateNode(System.Xml.XmlNodeType.Element, name, ""));
			if (node != null)
			{
				node.InnerText = text;
				result = true;
			}
		}
		catch (System.Exception ex)
		{
			result = false;
			lastError = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Returns null for nodes named by any of the three skip names, which makes WriteNode write no
	/// section marker for them.
	/// </summary>
	private string GetAttributeText(System.Xml.XmlNode node, string attributeName)
	{
		string result = null;
		try
		{
			if (node.Name == skipNodeName1)
				return null;
			if (node.Name == skipNodeName2)
				return null;
			if (node.Name == skipNodeName3)
				return null;

			// A missing attribute makes the indexer return null and .Value throws; the catch then
			// returns an empty string, which WriteNode replaces with its default section name or
			// end.
			if (node.Attributes != null)
				result = node.Attributes[attributeName].Value;
		}
		catch (System.Exception ex)
		{
			result = "";
			lastError = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Counts leaf nodes with non-empty text under node, the node included; a text node has no
	/// children and so counts itself.
	/// </summary>
	private long CountTextNodes(System.Xml.XmlNode node)
	{
		long count = 0;
		try
		{
			if (node == null)
				return count;

			if (node.ChildNodes.Count == 0)
			{
				if (node.InnerText != "")
					count++;
				return count;
			}

			// Recursion stops at leaves; an exception leaves the count found so far.
			foreach (System.Xml.XmlNode child in node.ChildNodes)
				count += CountTextNodes(child);
		}
		catch (System.Exception)
		{
		}
		return count;
	}

	/// <summary>
	/// Writes node recursively to output. Only nodes with the the_one attribute get begin and end
	/// markers and have their children visited; a leaf without it writes its inner text, and an
	/// inner node without it writes nothing.
	/// </summary>
	private bool WriteNode(System.Xml.XmlNode node)
	{
		string text = "";
		bool isLeaf, hasId;
		bool result = true;

		if (node == null)
			return false;

		try
		{
			isLeaf = false;
			hasId = HasIdAttribute(node);

			// A node is treated as a leaf when it has no children or its first child is text,
			// which is the shape of every element made by AddElement.
			if (node.ChildNodes.Count == 0)
				isLeaf = true;
			else if (node.FirstChild.NodeType == System.Xml.XmlNodeType.Text)
				isLeaf = true;

			// Begin markers are written only for sections that hold some text, so empty sections
			// vanish from the output.
			if (hasId && CountTextNodes(node) != 0)
			{
				text = GetAttributeText(node, beginAttribute);
				if (text != null)
				{
					// The marker uses the begin attribute, or the default section name when it is
					// empty, and the node name in upper case.
					text = string.Format(sectionBeginFormat, text == "" ? defaultSectionName : text, node.Name.ToUpper());
					if (CountTextNodes(node) != 0)
						output.Write(text);
				}
			}

			if (isLeaf)
			{
				if (hasId)
				{
					// node.Value is null for an element, so this writes only for node types that
					// carry a value.
					if (text != null && node.Value != null)
					{
						text = node.Value;
						output.Write(text);
					}
				}
				else if (node.InnerText != "")
				{
					output.Write(node.InnerText);
				}
			}
			else if (hasId)
			{
				// A child that fails marks the whole result false, but its siblings are still
				// written.
				foreach (System.Xml.XmlNode child in node.ChildNodes)
					if (!WriteNode(child))
						result = false;
			}

			// The end marker follows the same text test as the begin marker, so markers always
			// come in pairs for a section.
			if (hasId && CountTextNodes(node) != 0)
			{
				text = GetAttributeText(node, endAttribute);
				if (text != null)
				{
					text = string.Format(sectionEndFormat, text == "" ? defaultSectionEnd : text);
					output.Write(text);
				}
			}
		}
		catch (System.Exception ex)
		{
			// Typically reached when output is already null, after Finish has run once.
			result = false;
			lastError = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Unlike AddElement it accepts empty text and does not catch: an exception reaches the caller,
	/// which for Finish means out of Finish.
	/// </summary>
	public bool AddChildElement(System.Xml.XmlNode parent, string name, string text)
	{
		System.Xml.XmlNode node = parent.AppendChild(doc.CreateNode(System.Xml.XmlNodeType.Element, name, ""));
		if (node != null)
			node.InnerText = text;
		else
			throw new System.Exception(string.Format(childElementFailed, name));
		return true;
	}

	/// <summary>
	/// Passes no owner and empty bounds, so table cells can't be written this way; they need
	/// RenderObjectBounds with the table and the cell box.
	/// </summary>
	public bool RenderObject(object item)
	{
		return RenderObjectBounds(item, null, System.Windows.Rect.Empty);
	}

	/// <summary>
	/// Writes a label's text with its own font, alignment and colour; label bounds are shifted by
	/// the node's top-left, while labels of links keep their bounds as given.
	/// </summary>
	public bool RenderItemLabel(IxvoTran.Diagramming.Wpf.ItemLabel label)
	{
		System.Windows.Rect bounds = label.Bounds;
		IxvoTran.Diagramming.Wpf.DiagramItem item = label.Item;
		Font font = toGdiFont(label.FontFamily.Source, label.FontSize, adoc.MeasureUnit, label.FontStyle, label.FontWeight);
		StringFormat format = toGdiStringFormat(label.TextAlignment, label.TextVerticalAlignment);
		System.Windows.Media.Color textColor = getColor(label.TextBrush, System.Windows.Media.Colors.Black);

		IxvoTran.Diagramming.Wpf.DiagramNode node = item as IxvoTran.Diagramming.Wpf.DiagramNode;
		if (node != null)
			bounds.Offset(node.Bounds.Left, node.Bounds.Top);

		// Written as multiline text without rotation, and each label takes a new id from nf.
		return WriteTextItem(NextImageId(), bounds, label.Text, textColor, font, format, true, 0, false);
	}

	/// <summary>
	/// Collects text, colour, id, bounds, font, alignment and rotation for a shape node, table
	/// cell, link or table caption, then writes the text via WriteTextItem. Unknown types, and
	/// cells without a table or bounds, give false.
	/// </summary>
	public bool RenderObjectBounds(object item, object owner, System.Windows.Rect bounds)
	{
		System.Windows.Media.Color textColor;
		string text;
		long index;
		System.Windows.Rect textBounds;
		Font font;
		StringFormat format;
		double rotation = 0;
		bool result = false;

		try
		{
			System.Windows.Media.PathFigure figure = new System.Windows.Media.PathFigure();

			if (item is IxvoTran.Diagramming.Wpf.ShapeNode)
			{
				IxvoTran.Diagramming.Wpf.ShapeNode node = (IxvoTran.Diagramming.Wpf.ShapeNode)item;
				text = node.PlainText;
				textColor = getColor(node.TextBrush, System.Windows.Media.Colors.Black);
				// Shape nodes keep their runtime index as the text id, while cells and captions
				// take a new id from nf.
				index = node.RuntimeIndex;
				textBounds = node.Bounds;
				font = toGdiFont(node.FontFamily.Source, node.FontSize, adoc.MeasureUnit, node.FontStyle, node.FontWeight);
				format = toGdiStringFormat(node.TextAlignment, node.TextVerticalAlignment);
				rotation = node.RotationAngle;
				if (!useUnderlyingLines)
				{
					RenderShapeGeometry(node, 0f, ref figure);
					IxvoTran.Utilities.Flatten(figure);
				}
			}
			else if (item is IxvoTran.Diagramming.Wpf.TableNode.Cell)
			{
				IxvoTran.Diagramming.Wpf.TableNode.Cell cell = item as IxvoTran.Diagramming.Wpf.TableNode.Cell;
				if (cell == null)
					return false;
				IxvoTran.Diagramming.Wpf.TableNode table = owner as IxvoTran.Diagramming.Wpf.TableNode;
				if (table == null)
					return false;
				// Cells need a real box, because their text is positioned only by the bounds the
				// caller passes.
				if (bounds == System.Windows.Rect.Empty)
					return false;

				text = cell.PlainText;
				textColor = getColor(cell.TextBrush, System.Windows.Media.Colors.Black);
				index = NextImageId();
				font = toGdiFont(cell.FontFamily.Source, cell.FontSize, adoc.MeasureUnit, cell.FontStyle, cell.FontWeight);
				// A null cell font falls back to the table's font.
				if (font == null)
					font = toGdiFont(table.FontFamily.Source, table.FontSize, adoc.MeasureUnit, table.FontStyle, table.FontWeight);
				format = toGdiStringFormat(cell.TextAlignment, cell.TextVerticalAlignment);
				rotation = 0;
				if (!useUnderlyingLines)
				{
					RenderRectGeometry(bounds, ref figure);
					IxvoTran.Utilities.Flatten(figure);
				}
				textBounds = bounds;
			}
			else if (item is IxvoTran.Diagramming.Wpf.DiagramLink)
			{
				IxvoTran.Diagramming.Wpf.DiagramLink link = (IxvoTran.Diagramming.Wpf.DiagramLink)item;
				text = link.Text;
				textColor = getColor(link.TextBrush, System.Windows.Media.Colors.Black);
				index = link.RuntimeIndex;
				font = toGdiFont(link.FontFamily.Source, link.FontSize, adoc.MeasureUnit, link.FontStyle, link.FontWeight);
				format = toGdiStringFormat(link.TextAlignment, link.TextVerticalAlignment);
				System.Windows.Media.Color linkTextColor = getColor(link.TextBrush, System.Windows.Media.Colors.Black);
				// bounds is replaced by a box centred on the link's text anchor, and rotation is
				// set through the ref argument.
				bounds = GetLinkTextRect(link.Shape, link.TextStyle, link.ControlPoints, linkTextColor, link.SegmentCount, link.Text, link, ref rotation);
				textBounds = bounds;
				if (!useUnderlyingLines)
				{
					// Only in the outline path is the box widened by one unit, with rotation
					// mirrored as 360 minus the angle.
					bounds.Width += 1;
					bounds.Height += 1;
					textBounds = bounds;
					if (rotation != 0)
						rotation = 360 - rotation;
					RenderRectGeometry(bounds, ref figure);
					IxvoTran.Utilities.Flatten(figure);
				}
			}
			else if (item is IxvoTran.Diagramming.Wpf.TableNode)
			{
				IxvoTran.Diagramming.Wpf.TableNode table = (IxvoTran.Diagramming.Wpf.TableNode)item;
				text = table.CaptionPlainText;
				textColor = getColor(table.CaptionBrush, System.Windows.Media.Colors.Black);
				index = NextImageId();
				// The caption is the band of CaptionHeight at the top of the table.
				bounds = new System.Windows.Rect(table.Bounds.X, table.Bounds.Y, table.Bounds.Width, table.CaptionHeight);
				textBounds = bounds;
				font = toGdiFont(table.FontFamily.Source, table.FontSize, adoc.MeasureUnit, table.FontStyle, table.FontWeight);
				format = toGdiStringFormat(table.TextAlignment, table.TextVerticalAlignment);
				rotation = 0;
				if (!useUnderlyingLines)
				{
					RenderRectGeometry(bounds, ref figure);
					IxvoTran.Utilities.Flatten(figure);
				}
			}
			else
			{
				return false;
			}

			// Empty text counts as success without writing anything; null text reaches
			// WriteTextItem, which returns false.
			if (text == "")
				return true;

			if (font == null)
				font = adoc.Font;

			// When useUnderlyingLines is false nothing is written and result stays false.
			if (useUnderlyingLines)
				return WriteTextItem(index, textBounds, text, textColor, font, format, true, rotation, false);
		}
		catch (System.Exception ex)
		{
			result = false;
			lastError = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Exports a text as dxf text.
	/// </summary>
	/// <param name="id">Index used for the element name.</param>
	/// <param name="bounds">Text bounds.</param>
	/// <param name="str">Actual text.</param>
	/// <param name="strcolor">Color of text.</param>
	/// <param name="font">Font used to calculate the text height.</param>
	/// <param name="stringFormat">String format.</param>
	/// <param name="adjustLocation">Export as multiline text.</param>
	/// <param name="rotation">Clockwise, in degrees.</param>
	/// <param name="useTabs">Replace tabs with spaces.</param>
	/// <returns></returns>
	public bool WriteTextItem(long id, System.Windows.Rect bounds, string str,
        System.Windows.Media.Color strcolor,
		Font font, StringFormat stringFormat, 
		bool adjustLocation, 
		double rotation, 
        bool useTabs
		)
	{
		if (str == "")
			return false;

		if(str==null)
			return false;

		// Falls back to the diagram font when none is given.
		if (font == null)
			font = adoc.Font;

		try
		{
            // Text height comes from the font size, with font.Unit as the destination and the
            // diagram's MeasureUnit as the source unit.
            double textPixelHeight = ConvertUnits(font.Size, font.Unit,
                this.adoc.MeasureUnit, this.adoc.MeasureUnit, screenDpi);

			// NoClip makes the textalign formatter in ExportFormatProvider return its
			// middle-center value.
			if (useTabs)
				stringFormat.FormatFlags = StringFormatFlags.NoClip;

            string multilineText;

			if (adjustLocation)
			{
				// vbCrLf is replaced first, then vbCr, and both become vbLf.
				str = str.Replace(vbCrLf, vbLf);
				str = str.Replace(vbCr, vbLf);

				// X is the left edge, or the horizontal centre for centred text; Y is the mirrored
				// vertical centre: with diagram height 500 and a box at top 100, height 40, Y is
				// 380. Height is 0.6 times the converted font height, and rotation is negated.
				multilineText = System.String.Format(nf, dxfTextMultiline,
					strcolor, 
					bounds.Left + (stringFormat.Alignment == StringAlignment.Center ? bounds.Width/2 : 0), 
					adoc.Bounds.Height - (bounds.Top + bounds.Height/2), //bottom 
					bounds.Width, stringFormat,
					" align_center", "",
					font, str, "", 
					textPixelHeight * .6, 
					bounds.Width/2, bounds.Height/2, -1*rotation, 
					textLayer, 
					textStyle);
			}
			else
			{
                // Single-line text anchors at the mirrored top-left, moved right by a quarter of
                // the width when rotated (left 10, width 80 gives 30), and adds the mirrored
                // bottom-right corner as a second point.
                multilineText = System.String.Format(nf, dxfText,
                    strcolor,
					rotation != 0 ? bounds.Left + bounds.Width/4 : bounds.Left , 
					adoc.Bounds.Height - bounds.Top, // bottom
                    bounds.Width,
					" middle_left",
					rotation != 0 ? " align_center" : " middle_left", 
					"",
					font, str, "", textPixelHeight, 
					bounds.Width,
					bounds.Height, 
					rotation, textLayer, textStyle,
					bounds.Left + bounds.Width,
					adoc.Bounds.Height - (bounds.Top + bounds.Height),
					rotation != 0 ? " align_center" : " bottom_right");
			}

            // The element name has no placeholder, so the id is not part of it and every text
            // element has the same name.
            AddBodyElement(string.Format("dxf_text", id), multilineText);
		}
		catch (System.Exception)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// Prevent optimized export of vector shapes that had been entirely covered by full opacity,
    /// not transparent vector shapes.
    /// </summary>
    public static bool IsTransparent(System.Windows.Media.Color color, IxvoTran.Diagramming.Wpf.DiagramItem item)
    {
        if ((color.A == 0)) // Transparent color
        {
            return true;
        }
        if (item is IxvoTran.Diagramming.Wpf.ShapeNode)
        {
            if ((item as IxvoTran.Diagramming.Wpf.ShapeNode).Transparent)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Returns a copy of the points moved so that rect's top-left becomes the origin: (15,25) with
	/// the rect at (10,20) becomes (5,5). Points are structs, so the input array is unchanged.
	/// </summary>
	System.Windows.Point[] flip(System.Windows.Point[] arrow, System.Windows.Rect rect)
	{
		System.Windows.Point[] temp = (System.Windows.Point[])arrow.Clone();

		for (int n = 0; n < temp.Length ; n++)
		{
			temp[n].X -= rect.X;
			temp[n].Y -= rect.Y;
		}

		return temp;
	}

    /// <summary>
    /// Averages R, G and B separately and always returns full opacity; Math.Round rounds half to
    /// even, so 127.5 becomes 128.
    /// </summary>
    public static System.Windows.Media.Color AverageColor(System.Windows.Media.Color c1, System.Windows.Media.Color c2)
    {
        return System.Windows.Media.Color.FromArgb(255, 
            (byte)System.Math.Round((double)((c1.R + c2.R) / 2f)),
            (byte)System.Math.Round((double)((c1.G + c2.G) / 2f)), 
            (byte)System.Math.Round((double)((c1.B + c2.B) / 2f)));
    }

	/// <summary>
	/// Returns a box the size of the measured text (up to 10000 wide), centred on an anchor on the
	/// link, and sets angle for the Rotate style. For styles other than Rotate and Center the
	/// anchor stays at (0,0).
	/// </summary>
	System.Windows.Rect GetLinkTextRect(IxvoTran.Diagramming.Wpf.LinkShape shape, IxvoTran.Diagramming.Wpf.LinkTextStyle style, IxvoTran.Diagramming.Wpf.PointCollection point, System.Windows.Media.Color color, int SegmentCount, 
        string text, IxvoTran.Diagramming.Wpf.ITextAttributes textAttr, ref double angle)
	{
		double x = 0;
		double y = 0;

		angle = 0;

        System.Windows.Size size = adoc.MeasureString(text, textAttr, 10000);

		if (style == IxvoTran.Diagramming.Wpf.LinkTextStyle.Rotate)
		{ 
			// Starts from the middle segment: with 4 control points, n is 1.
			int n = point.Count / 2 - 1;
			int step = 1;
			int bestN = n;

			double dist = 0;
			double bestDist = 0;

			// Cascading links, and polylines with an odd number of segments, are handled segment
			// by segment; polylines with an even count use the middle control point.
			bool straight = shape == IxvoTran.Diagramming.Wpf.LinkShape.Cascading ||
				(shape == IxvoTran.Diagramming.Wpf.LinkShape.Polyline && SegmentCount % 2 == 1);

			if (shape == IxvoTran.Diagramming.Wpf.LinkShape.Bezier)
			{
				// For a Bezier, n becomes a curve index: 4 points (one curve) give n 0 and the
				// anchor is that curve at t 0.5; 7 points (two curves) give n 0 and the anchor is
				// point 3, where the curves meet.
				n = (n + 1) / 4;
				if (SegmentCount % 2 == 1)
				{
					System.Windows.Point pt = IxvoTran.Utilities.GetBezierPt(point, n, 0.5);
					x = pt.X;
					y = pt.Y;
				}
				else
				{
					System.Windows.Point pt = point[(n + 1) * 3];
					x = pt.X;
					y = pt.Y;
				}
			}
			else if (straight)
			{
				// Searches outward from the middle in the order n, n+1, n-1, n+2, n-2…, keeping
				// the longest segment seen, and stops as soon as a segment is at least as long as
				// the text or the index leaves the range.
				do
				{
					IxvoTran.Geometry2D.Convert.CartesianToPolar(point[n], point[n + 1], ref angle, ref dist);

					if (dist > bestDist)
					{
						bestDist = dist;
						bestN = n;
					}

					n += step;
					step = -System.Math.Sign(step) * (System.Math.Abs(step) + 1);
				}
				while (n >= 0 && (n < (point.Count - 1)) && size.Width > dist);

				n = bestN;
				// The anchor is the midpoint of the chosen segment.
				x = (point[n].X + point[n + 1].X) / 2;
				y = (point[n].Y + point[n + 1].Y) / 2;
			}
			else
			{
				// Even-segment polylines anchor at the middle control point, index Count/2.
				n += 1;
				x = point[n].X;
				y = point[n].Y;
			}

			if (shape == IxvoTran.Diagramming.Wpf.LinkShape.Bezier)
			{
				if (SegmentCount % 2 == 1)
				{
					// For an odd Bezier count the angle comes from the chord between t 0.45 and
					// 0.55 of the middle curve; otherwise from the end of curve n to the start of
					// the next.
					System.Windows.Point p1 = IxvoTran.Utilities.GetBezierPt(point, n, 0.45f);
					System.Windows.Point p2 = IxvoTran.Utilities.GetBezierPt(point, n, 0.55f); 
					IxvoTran.Geometry2D.Convert.CartesianToPolar(p1, p2, ref angle, ref dist);
				}
				else
				{
					System.Windows.Point p1 = IxvoTran.Utilities.GetBezierPt(point, n, 0.95f); 
					System.Windows.Point p2 = IxvoTran.Utilities.GetBezierPt(point, n + 1, 0.05f);
					IxvoTran.Geometry2D.Convert.CartesianToPolar(p1, p2, ref angle, ref dist);
				}
			}
			else if (straight)
			{
				System.Windows.Point p1 = point[n];
				System.Windows.Point p2 = point[n + 1];
				IxvoTran.Geometry2D.Convert.CartesianToPolar(p1, p2, ref angle, ref dist);
			}
			else
			{
				// At a middle control point the angle is the mean of the two segments meeting
				// there.
				double angle2 = 0;
				double dist2 = 0;

				IxvoTran.Geometry2D.Convert.CartesianToPolar(point[n - 1], point[n], ref angle, ref dist);
				IxvoTran.Geometry2D.Convert.CartesianToPolar(point[n], point[n + 1], ref angle2, ref dist2);

				angle = (angle + angle2) / 2;
			}

			// Turns the polar angle into text rotation and then flips angles between 90 and 270 by
			// 180 so text is never upside down: a polar angle of 30 gives 150 and then -30.
			angle = 180 - angle;

			if (angle > 90 && angle < 270) 
				angle = angle - 180;
		}
		else if (style == IxvoTran.Diagramming.Wpf.LinkTextStyle.Center)
		{
			// An odd count anchors at the middle point; an even count at the midpoint of the two
			// middle points, so with 4 points that is between points 1 and 2.
			if (point.Count % 2 == 1)
			{
				x = point[point.Count / 2].X;
				y = point[point.Count / 2].Y;
			}
			else
			{
				x = point[point.Count / 2 - 1].X + point[point.Count / 2].X;
				y = point[point.Count / 2 - 1].Y + point[point.Count / 2].Y;
				x /= 2;
				y /= 2;
			}
		}
		else if (style == IxvoTran.Diagramming.Wpf.LinkTextStyle.Follow)
		{
			System.Windows.Size textSize = adoc.MeasureString(text, textAttr, 10000);
			textSize.Width += LinkGeometry.UnitsPerMillimeter(adoc.MeasureUnit);
			textSize.Height += LinkGeometry.UnitsPerMillimeter(adoc.MeasureUnit);
		}
		// The box is centred on the anchor using the measured size.
		return new System.Windows.Rect(x - size.Width / 2, y - size.Height / 2, size.Width, size.Height);
	}

    /// <summary>
    /// Builds the node's outline figure only, from the TextArea templates when there are any and
    /// the Outline templates otherwise; inlineCode is null, so no fallback DXF code is produced,
    /// and a null Shape makes RenderFigure fail and return false.
    /// </summary>
    public bool RenderShapeGeometry(IxvoTran.Diagramming.Wpf.ShapeNode node, float angle, ref System.Windows.Media.PathFigure figure)
	{
		string inlineCode=null;
		IxvoTran.Diagramming.Wpf.ElementTemplate[] templates = null;
		if (node.Shape != null)
		{
			if (node.Shape.TextArea != null)
                templates = node.Shape.TextArea;
			else
                templates = node.Shape.Outline;
		}

		System.Windows.Media.Brush brushStrokeColor = node.Stroke;

		// Rotation is the negated RotationAngle plus ShapeOrientation, and exportPoly is false, so
		// the figure is not mirrored.
		return RenderGeometry(node.Bounds, false, templates, getColor(brushStrokeColor, System.Windows.Media.Colors.Black),
			-1 * node.RotationAngle + node.ShapeOrientation, node.StrokeDashStyle, node.StrokeThickness, 
			angle,
			false, 
			ref figure, ref inlineCode);
	}

	/// <summary>
	/// Builds a plain rectangle figure for r with no rotation and no DXF code, because str is null.
	/// </summary>
	public bool RenderRectGeometry(System.Windows.Rect r, ref System.Windows.Media.PathFigure figure)
	{
		string str = null;
		return RenderGeometry(r, true, null, System.Windows.Media.Colors.Transparent,
			0, System.Windows.Media.DashStyles.Solid, 1, 0, false, ref figure, ref str);
	}

	/// <summary>
	/// Writes a node's templates as outline code plus an optional fill hatch, with element names
	/// formatted with id. Null or empty templates give false and add nothing.
	/// </summary>
	public bool RenderElements(IxvoTran.Diagramming.Wpf.ShapeNode node, float angle, ref System.Windows.Media.PathFigure figure, ref string inlineCode,
		IxvoTran.Diagramming.Wpf.ElementTemplate[] templates, System.Windows.Media.Color fillColor, int id)
	{
		bool result = false;
		System.Windows.Media.Brush brushStroke = node.Stroke;

		if (templates != null)
		{
			if (templates.Length != 0)
			{
				double rotation = -1 * node.RotationAngle + node.ShapeOrientation;

				// While recording, every id issued during formatting is kept, and an extra format
				// item later lists them; they stay available until recording is next switched on.
				nf.SetRecording(true);
				// exportPoly is true, so the figure comes back rotated and mirrored, ready for the
				// hatch below.
				result = RenderGeometry(node.Bounds, false, templates, getColor(brushStroke, System.Windows.Media.Colors.Black),
					rotation, node.StrokeDashStyle, node.StrokeThickness, angle, true, ref figure, ref inlineCode);
				nf.SetRecording(false);

				if (!IsTransparent(fillColor, node))
				{
					// The hatch boundary is the flattened, already transformed figure written as
					// Arc vertices, with the point count passed separately.
					System.Windows.Point[] points = IxvoTran.Utilities.Flatten(figure);
					string hatchString = System.String.Format(nf, dxfHatch,
						hatchLayer, hatchParamA, hatchParamB, hatchParamB, hatchParamB, hatchParamC, hatchParamD, hatchParamB,
						points.Length,
						FormatPath(points, fillColor, hatchLayer, PathKind.Arc, System.Windows.Media.DashStyles.Solid, 1),
						fillColor);
					AddBodyElement(string.Format(shapeHatchElement, id), hatchString);
				}

				// A Transparent node keeps its fill but no outline; an empty inlineCode is refused
				// by AddElement.
				if (!node.Transparent)
					AddBodyElement(string.Format(shapeElement, id), inlineCode);
			}
		}
		return result;
	}

    /// <summary>
    /// Same as RenderGeometryWithTag on defaultLayer.
    /// </summary>
    public bool RenderGeometry(System.Windows.Rect r, bool useBounds, IxvoTran.Diagramming.Wpf.ElementTemplate[] templates, System.Windows.Media.Color strcolor, double rotation, System.Windows.Media.DashStyle dashStyle, double thickness, double angle, bool exportPoly, ref System.Windows.Media.PathFigure figure, ref string str)
    {
        return RenderGeometryWithTag(r, useBounds, templates, strcolor, rotation, dashStyle, thickness, angle, exportPoly, ref figure, ref str, defaultLayer);
    }

    /// <summary>
    /// Rotation is about the centre of r, and the layer passed on is defaultLayer.
    /// </summary>
    public bool RenderGeometryWithTag(System.Windows.Rect r, bool useBounds, IxvoTran.Diagramming.Wpf.ElementTemplate[] templates, System.Windows.Media.Color strcolor, double rotation, System.Windows.Media.DashStyle dashStyle, double thickness, double angle, bool exportPoly, ref System.Windows.Media.PathFigure figure, ref string str, string layer)
    {
        return RenderFigure(r, useBounds, templates, strcolor, rotation, dashStyle, thickness, angle, exportPoly, ref figure, ref str, defaultLayer, GetCenter(r));
    }

    /// <summary>
    /// Returns the last flattened point of the figure, or its start point when it has no segments
    /// or flattens to nothing.
    /// </summary>
    private System.Windows.Point GetEndPoint(System.Windows.Media.PathFigure figure)
    {
        if (figure.Segments.Count < 1)
            return figure.StartPoint;

        System.Windows.Point[] points = IxvoTran.Utilities.Flatten(figure);
        if (points == null || points.Length < 1)
            return figure.StartPoint;

        return points[points.Length - 1];
    }

    /// <summary>
    /// Exports element templates or rectangle bounds as DXF code.
    /// </summary>
    /// <param name="useBounds">Do not use any templates but export the bounds as vector rectangle.</param>
    /// <param name="templates">Templates used in Shape class.</param>
    public bool RenderFigure(System.Windows.Rect r, bool useBounds,
        IxvoTran.Diagramming.Wpf.ElementTemplate[] templates,
        System.Windows.Media.Color strcolor,
		double rotation, System.Windows.Media.DashStyle dashStyle, double thickness,
		double angle, 
        bool exportPoly, 
		ref System.Windows.Media.PathFigure figure,
        ref string str, string layer,
        System.Windows.Point offset)
	{
		// Appends the geometry of r, or of each template scaled into r, to figure and adds the DXF
		// code to str; afterwards the whole figure is rotated about offset and, when exportPoly is
		// set, mirrored. Any exception gives false without touching lastError.
		bool bSuccess;
		string code = "";
		try
		{
            if (figure == null)
                throw new System.Exception("Failed to export a rectangle - PathFigure is null");

            // A null str means the caller wants no fallback polyline; template code is still
            // concatenated onto it.
            bool noCode = str == null;

            System.Windows.Media.PathFigure figureTemp;

            if (useBounds)
            {
                // Rectangle as a closed figure of three line segments from the top-left, clockwise
                // on screen.
                figure.StartPoint = r.TopLeft;

                figure.Segments.Add(new System.Windows.Media.LineSegment(r.TopRight, true));
                figure.Segments.Add(new System.Windows.Media.LineSegment(r.BottomRight, true));
                figure.Segments.Add(new System.Windows.Media.LineSegment(r.BottomLeft, true));

                figure.IsClosed = true;
            }
            else
            {

                if (templates == null)
                    throw new System.Exception("Failed to export a rectangle - ShapeNode's elements are null (no view is initialized)");


                foreach (IxvoTran.Diagramming.Wpf.ElementTemplate template in templates)
                {
                    figureTemp = new System.Windows.Media.PathFigure();
                    figureTemp.StartPoint = template.GetStartPoint(r);

                    // The first template sets the start point only when the figure is still empty.
                    if (figure.Segments.Count == 0)
                        figure.StartPoint = figureTemp.StartPoint;

                    #region Arc
                    if (template is IxvoTran.Diagramming.Wpf.ArcTemplate)
                    {
                        IxvoTran.Diagramming.Wpf.ArcTemplate arc = (IxvoTran.Diagramming.Wpf.ArcTemplate)template;

                        // Arc bounds are percentages of r; widthArc and heightArc are radii: r 200
                        // wide with arc width 50 gives a radius of 50, and the centre is r.X plus
                        // 200 times X/100 plus 50.
                        double widthArc = r.Width * (arc.Bounds.Width / 200);
                        double heightArc = r.Height * (arc.Bounds.Height / 200);

                        double x0 = r.X + r.Width * (arc.Bounds.X / 100) + widthArc;
                        double y0 = r.Y + r.Height * (arc.Bounds.Y / 100) + heightArc;

                        // The template path goes into both figureTemp and the shared figure, so
                        // the final outline includes every template.
                        template.UpdatePath(figureTemp, r);
                        template.UpdatePath(figure, r);

                        // Only the centre is rotated here, without mirroring; the mirrored Y is
                        // applied when the code is formatted.
                        if (rotation != 0)
                        {
                            System.Windows.Point[] tempp = new System.Windows.Point[] { new System.Windows.Point((float)x0, (float)y0) };
                            TransformPoints(rotation, offset,
                                false, ref tempp);
                            x0 = tempp[0].X;
                            y0 = tempp[0].Y;
                        }


                        double startAngle, endAngle;

                        // Circle angles in degrees: start 0, sweep 90 and no rotation give 450 to
                        // 540.
                        startAngle = 180 + arc.StartAngle + (360 - arc.SweepAngle) - rotation;
                        endAngle = startAngle + arc.SweepAngle;

                        // Unequal radii make an ellipse; the major axis vector lies along the
                        // larger radius, and its sign is reversed when the start angle, taken into
                        // 0–360, is in the first or third quarter.
                        if (widthArc != heightArc)
                        {
                            double currentAngle;
                            if (arc.StartAngle < 0)
                                currentAngle = 360 - System.Math.Abs(arc.StartAngle);
                            else
                                currentAngle = arc.StartAngle;

                            double x, y;
                            // Radii 60 and 30 give axis (60,0) and ratio 0.5; with a start angle
                            // of 45 the axis becomes (-60,0).
                            x = widthArc < heightArc ? 0 : widthArc;
                            y = widthArc < heightArc ? heightArc : 0;

                            if (currentAngle >= 0d && currentAngle < 90)
                            {
                                x *= -1;
                                y *= -1;
                            }
                            else if (currentAngle >= 180 && currentAngle < 270)
                            {
                                x *= -1;
                                y *= -1;
                            }

                            startAngle = arc.StartAngle + rotation;
                            endAngle = startAngle + arc.SweepAngle;

                            // Sweeps from 270 up to 360 on taller ellipses are recomputed from the
                            // start angle plus 90; sweeps from 180 up to 270 on taller ellipses
                            // move back by 90.
                            if (arc.SweepAngle >= 270 && arc.SweepAngle < 360)
                            {
                                if (heightArc > widthArc)
                                {
                                    startAngle = arc.StartAngle + rotation + 90 + (360 - arc.SweepAngle);
                                    endAngle = arc.StartAngle + rotation + 90;
                                }
                            }
                            else if (arc.SweepAngle >= 180)
                            {
                                if (heightArc > widthArc)
                                {
                                    startAngle -= 90;
                                    endAngle -= 90;
                                }
                            }

                            // Ellipse angles are converted to radians, while the circular arc
                            // below keeps degrees; both use the mirrored centre Y.
                            code = System.String.Format(nf, dxfEllipse, x0, adoc.Bounds.Height - y0, 0,
                                startAngle * System.Math.PI / 180,
                                endAngle * System.Math.PI / 180,
                                defaultLayer,
                                strcolor,
                                x, y,
                                widthArc < heightArc ? widthArc / heightArc : heightArc / widthArc
                                );

                        }
                        else
                        {
                            code = System.String.Format(nf, dxfArc, x0, adoc.Bounds.Height - y0, widthArc,
                                startAngle, endAngle, defaultLayer, strcolor);
                        }

                    }
                    #endregion

                    #region Bezier
                    else if (template is IxvoTran.Diagramming.Wpf.BezierTemplate)
                    {
                        template.UpdatePath(figureTemp, r);
                        template.UpdatePath(figure, r);

                        // pts is the curve flattened, then rotated and mirrored; points is the
                        // same curve after TransformFigure and a second flattening. Both go into
                        // texturedBrush, at thickness 16 and 8.
                        System.Windows.Point[] pts = FlattenTransformed(rotation, offset, figureTemp);

                        TransformFigure(rotation, offset, true, ref figureTemp);

                        System.Windows.Point[] points = IxvoTran.Utilities.Flatten(figureTemp);

                        code = System.String.Format(nf, texturedBrush, layer, strcolor,
                            FormatPath(pts, strcolor, layer, PathKind.Flattened, dashStyle, 16),
                            FormatPath(points, strcolor, layer, PathKind.Flattened, dashStyle, 8));
                    }
                    
                    #endregion

                    #region Line
                    
                    else if (template is IxvoTran.Diagramming.Wpf.LineTemplate)
                    {
                        template.UpdatePath(figureTemp, r);
                        template.UpdatePath(figure, r);

                        // Lines are flattened, rotated and mirrored, then written as individual
                        // segments.
                        System.Windows.Point[] pts = FlattenTransformed(rotation, offset, figureTemp);

                        code = FormatPath(pts, strcolor, layer, PathKind.Polyline, System.Windows.Media.DashStyles.Solid, 1);
                    }
                    #endregion

                    // Code from each template is concatenated in template order.
                    str = str + code;
                }
            }

            // The whole figure, including any earlier segments in it, is flattened and transformed
            // once at the end.
            System.Windows.Point[] figurePoints = IxvoTran.Utilities.Flatten(figure);

            TransformPoints(rotation, offset, exportPoly, ref figurePoints);
            TransformFigure(rotation, offset, exportPoly, ref figure);

            // When code was wanted but nothing was produced, as for a bounds rectangle, the
            // transformed figure is written as a closed polyline.
            if (!noCode && str == "")
                str = FormatPath(figurePoints, strcolor, layer, PathKind.ClosedPolyline, dashStyle, thickness);
            
            bSuccess = true;
        }
        catch (System.Exception)
        {
            bSuccess = false;
        }
		return bSuccess;
	}

    /// <summary>
    /// Rotates the points by -angle about center and then, if flipY, mirrors them about the diagram
    /// height; the prepends make the rotation apply first. With height 100 and no rotation, (10,30)
    /// becomes (10,70).
    /// </summary>
    public bool TransformPoints(double angle, System.Windows.Point center, bool flipY, ref System.Windows.Point[] polygon)
    {
        bool result;
        try
        {
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
            if(flipY)
            {
                matrix.TranslatePrepend(0, this.adoc.Bounds.Height);
                matrix.ScalePrepend(1, -1);
            }
            if (angle != 0 )
            {
                matrix.RotateAtPrepend(-angle, center.X,
                    center.Y);
            }

            matrix.Transform(polygon);

            result = true;
        }
        catch (System.Exception)
        {
            result = false;
        }
        return result;
    }
    
    /// <summary>
    /// Applies the same rotation and mirroring to a figure by flattening it through a PathGeometry;
    /// figure is replaced by the first resulting figure and kept unchanged if there is none.
    /// </summary>
    private bool TransformFigure(double angle, System.Windows.Point center, bool flipY, ref System.Windows.Media.PathFigure figure)
    {
        bool bSuccess;
        try
        {
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
            if (flipY)
            {
                matrix.TranslatePrepend(0, this.adoc.Bounds.Height);
                matrix.ScalePrepend(1, -1);
            }
            if (angle != 0)
            {
                matrix.RotateAtPrepend(-angle, center.X,
                    center.Y);
            }
            System.Windows.Media.PathGeometry pg = new System.Windows.Media.PathGeometry();
            pg.Figures.Add(figure);
            pg.Transform = new System.Windows.Media.MatrixTransform(matrix);
            System.Windows.Media.PathGeometry pfg = pg.GetFlattenedPathGeometry();
            if (pfg.Figures.Count > 0)
                figure = pfg.Figures[0];

            bSuccess = true;
        }
        catch (System.Exception)
        {
            bSuccess = false;
        }
        return bSuccess;
    }

    /// <summary>
    /// Flattens and always mirrors; null on an exception. TransformPoints reports its own failures
    /// as false, so the points then come back untransformed.
    /// </summary>
    public System.Windows.Point[] FlattenTransformed(double angle, System.Windows.Point center, System.Windows.Media.PathFigure figure)
    {
        System.Windows.Point[] singlePolygon;
        try
        {
            singlePolygon = IxvoTran.Utilities.Flatten(figure);
            TransformPoints(angle, center, true, ref singlePolygon);
        }
        catch (System.Exception)
        {
            singlePolygon = null;
        }

        return singlePolygon;
    }

    /// <summary>
	/// Export image to file, add code for embedding in DXF.
	/// </summary>
    public bool DrawImage(System.Windows.Rect bounds, System.Windows.Media.ImageSource image, long runtimeIndex)
	{
		return PlaceImage(
			bounds,
			image, 
			runtimeIndex,
			IxvoTran.Diagramming.Wpf.ImageAlign.Center,
			System.Windows.Media.Colors.Transparent
			);
	}

    /// <summary>
    /// Saves the image to a file, adds its definition to the vport section and, only if that
    /// succeeded, its placement to the blocks section. Disabled image export or a null image count
    /// as success; any exception gives false.
    /// </summary>
    public bool PlaceImage(System.Windows.Rect bounds, System.Windows.Media.ImageSource image, long runtimeIndex, IxvoTran.Diagramming.Wpf.ImageAlign imageAlign, System.Windows.Media.Color backColor)
	{
		string filename = "";

		try
		{
            if (!exportImages) return true;
			double x = 0;
			double y = 0;
			double resultWidth = 0;
			double resultHeight = 0;
			
			if (image == null) return true;

			System.Windows.Rect rect = new System.Windows.Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            // applying the image align
			if (ComputeImageBounds(image, rect, imageAlign, ref resultWidth, ref resultHeight, ref x, ref y))
			{
                rect.Width = resultWidth;
                rect.Height = resultHeight;
				rect.X = x;
				rect.Y = y;
			}

			// The file name is built from the output path, the id and the URL, so each id gives
			// its own file.
			filename = System.String.Format(imageFilenameString, imgOutPath, runtimeIndex, imgOutUrl);
            IxvoTran.Utilities.SaveJpeg(image as System.Windows.Media.Imaging.BitmapSource, filename);

			string dxfImage = System.String.Format(nf, dxfSection2,
				runtimeIndex, filename, rect.Width , rect.Height);

            if (AddFooterElement(string.Format("dxf_section2", runtimeIndex), dxfImage))
			{
				// Placement is the mirrored lower-left corner: with diagram height 500 and an
				// image bottom of 120, Y is 380.
				dxfImage = System.String.Format(nf, imgString, 
					rect.X , adoc.Bounds.Height - rect.Bottom, 
					runtimeIndex, imageLayer, rect.Width, rect.Height);

				AddBodyElement(string.Format("dxf_img", runtimeIndex), dxfImage);
			}
		}
		catch (System.Exception)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Throws when the path matches nothing; the constructor relies on this to stop with a clear
	/// message.
	/// </summary>
	public bool SelectRequiredNode(string nodeName, ref System.Xml.XmlNode node)
	{
		node = root.SelectSingleNode(nodeName);
		if (node == null)
            throw new System.Exception(System.String.Format("Failed to get required node {0}.", nodeName));

		return true;
	}

	/// <summary>
	/// Ids come from the same counter in nf that ln format items use, starting at 257, and are
	/// recorded while recording is on.
	/// </summary>
	public long NextImageId()
	{
		return nf.IssueId();
	}

	/// <summary>
	/// Writes a rectangle as an optional fill hatch and an optional stroke polyline, each skipped
	/// when its colour has zero alpha. Element names have no placeholder.
	/// </summary>
	bool exportRectangle(System.Windows.Rect r, long runtimeIndex,
        System.Windows.Media.Color strcolor, System.Windows.Media.Color fillcolor,
        System.Windows.Media.DashStyle dashStyle)
	{
        bool result;
		try
		{
            System.Windows.Media.PathFigure figure = null;
			figure = new System.Windows.Media.PathFigure();
			string str = "";

            // exportPoly true mirrors the rectangle, and the empty str asks for the fallback
            // closed polyline as its stroke code.
            if (RenderGeometry(r, true, null, strcolor, 0, dashStyle, 1, 0, true, ref figure, ref str))
            {

                if (!IsTransparent(fillcolor, null))
                {
                    // Duplicate points and the repeated closing point are removed before the
                    // points are written as hatch vertices.
                    System.Windows.Point[] points = RemoveDuplicatePoints(IxvoTran.Utilities.Flatten(figure));
                    string hatchString = System.String.Format(nf, dxfHatch,
                        hatchLayer, hatchParamA, hatchParamB, hatchParamB, hatchParamB, hatchParamC, hatchParamD, hatchParamB,
                        points.Length,
                        FormatPath(points, fillcolor, hatchLayer, PathKind.Arc,
                        System.Windows.Media.DashStyles.Solid, 1),
                        fillcolor);

                    AddBodyElement(string.Format("dxf_hatch", runtimeIndex), hatchString);
                }

                if (!IsTransparent(strcolor, null))
                    AddBodyElement(string.Format("dxf_polyline", runtimeIndex), str);
            }

            result = true;
		}
		catch (System.Exception)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Compares first and last points exactly; an empty array throws.
	/// </summary>
	public static bool IsClosedPath(System.Windows.Point[] points)
	{
		return points[0].X == points[points.Length-1].X && points[0].Y == points[points.Length-1].Y;
	}

	/// <summary>
	/// Drops each point equal to the one before it, then the last point if it equals the first: A,
	/// A, B, C, A becomes A, B, C. An empty array throws at newPts[0].
	/// </summary>
	public static System.Windows.Point[] RemoveDuplicatePoints(System.Windows.Point[] pts)
	{
        System.Collections.ArrayList newPts = new System.Collections.ArrayList();
        
        for (int i=0;i<pts.Length;i++)
        {
            bool okToAdd = true;
            
            if (i>0)
            {
                if (pts[i]==pts[i-1])
                {
                    okToAdd = false;
                }
            }
          
            if(okToAdd)
                newPts.Add(pts[i]);
        }
        if ((System.Windows.Point)newPts[0] == (System.Windows.Point)newPts[newPts.Count-1])
            newPts.RemoveAt(newPts.Count-1);
        return (System.Windows.Point[])(newPts.Clone() as System.Collections.ArrayList).ToArray(typeof(System.Windows.Point));
	}

    /// <summary>
    /// Returns the handle of the active window.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    static System.IntPtr getDesktopWindow()
    {
        return NativeMethods.GetActiveWindow();
    }

    /// <summary>
    /// Works out where an image of its natural size goes inside rectangle for each alignment; an
    /// empty rectangle or an alignment not listed gives false, and an exception also gives false.
    /// </summary>
    public bool ComputeImageBounds(System.Windows.Media.ImageSource image,
        System.Windows.Rect rectangle, IxvoTran.Diagramming.Wpf.ImageAlign imageAlign,
        ref double width, ref double height, ref double x, ref double y)
    {
        bool result;
        try
        {
            if (rectangle.Equals(System.Windows.Rect.Empty))
                return false;

            x = 0;
            y = 0;

            // Starts from the image's own width and height; only Fit and Stretch change them.
            System.Windows.Rect imageRectSrc = IxvoTran.Utilities.FromLTRB(0,0,image.Width, image.Height);

            width = imageRectSrc.Width;
            height = imageRectSrc.Height;

            switch(imageAlign)
            {
                case IxvoTran.Diagramming.Wpf.ImageAlign.TopLeft:
                    x = rectangle.Left;
                    y = rectangle.Top;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.BottomLeft:
                    x = rectangle.Left;
                    y = rectangle.Bottom - height;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.TopRight:
                    x = rectangle.Right - width;
                    y = rectangle.Top;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.BottomRight:
                    x = rectangle.Right - width;
                    y = rectangle.Bottom - height;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.Center:
                    // Centre: rectangle 0..200 wide with an image 50 wide gives x 75.
                    x = (rectangle.Right+rectangle.Left-width)/2;
                    y = (rectangle.Bottom+rectangle.Top-height)/2;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.TopCenter:
                    x = rectangle.X + rectangle.Width/2 - width/2;
                    y = rectangle.Y;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.BottomCenter:
                    x = rectangle.X + rectangle.Width/2 - width/2;
                    y = rectangle.Bottom - height;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.MiddleLeft:
                    x = rectangle.X;
                    y = rectangle.Y + rectangle.Height/2 - height/2;
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.MiddleRight:
                    x = rectangle.Right - width;
                    y = rectangle.Y + rectangle.Height/2 - height/2;
                    break;

                // Fit keeps the aspect ratio and truncates to whole units: a 200×100 box with a
                // 50×50 image gives 100×100, at the top and centred, so x is 50.
                case IxvoTran.Diagramming.Wpf.ImageAlign.Fit:
                    {
                        double factorY = rectangle.Bottom - rectangle.Top;
                        double factorX = rectangle.Right - rectangle.Left;

                        // A zero-height box, or an image with zero ratio, stops early and keeps
                        // the sizes and positions set before that point.
                        if (factorY == 0)
                            break;

                        double ratio = factorX / factorY;

                        double destRatio = (width / height);

                        if (ratio > destRatio)
                        {
                            height = (int)factorY;
                            width = (int)(destRatio*height);
                            y = rectangle.Top;
                            x = (rectangle.Right+rectangle.Left-width)/2;
                        }
                        else
                        {
                            width = (int)factorX;
                            if (destRatio == 0)
                                break;

                            height = (int)(width/destRatio);
                            x = rectangle.Left;
                            y = (rectangle.Bottom+rectangle.Top-height)/2;
                        }
                    }
                    break;

                case IxvoTran.Diagramming.Wpf.ImageAlign.Stretch:
                    width = rectangle.Right - rectangle.Left;
                    height = rectangle.Bottom - rectangle.Top;
                    x = rectangle.Left;
                    y = rectangle.Top;
                    break;

                // Tile places one image at its natural size at the top-left.
                case IxvoTran.Diagramming.Wpf.ImageAlign.Tile:
                    x = rectangle.Left;
                    y = rectangle.Top;
                    break;

                default:
                    return false;
            }
			
            result = true;
        }
        catch (System.Exception)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Replaces the rectangle with one starting at the mirrored top-left that keeps the same width
    /// and height: with height 500, (10,20,30,40) becomes (10,480,30,40).
    /// </summary>
    private void sizeToWorld(ref System.Windows.Rect rectangle)
    {
        System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
        matrix.TranslatePrepend(0, this.adoc.Bounds.Height);
        matrix.ScalePrepend(1, -1);

        System.Windows.Point[] points = new System.Windows.Point[2];
        points[0].X = rectangle.Left;
        points[0].Y = rectangle.Top;

        points[1].X = rectangle.Right;
        points[1].Y = rectangle.Bottom;

        matrix.Transform(points);

        rectangle = IxvoTran.Utilities.FromLTRB(points[0].X, points[0].Y, points[0].X + rectangle.Width, points[0].Y + rectangle.Height);
    }

    public static System.Windows.Point MidPoint(System.Windows.Point first, System.Windows.Point second)
    {
        return new System.Windows.Point((first.X + second.X) / 2, (first.Y + second.Y) / 2);
    }

    public static System.Windows.Point GetCenter(System.Windows.Rect rect)
    {
        return new System.Windows.Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
    }
    
    /// <summary>
    /// -2 selects the head decoration.
    /// </summary>
    public bool RenderHeadDecoration(IxvoTran.Diagramming.Wpf.DiagramLink link)
    {
        return RenderLinkDecoration(link, -2);
    }

    /// <summary>
    /// -1 selects the base decoration.
    /// </summary>
    public bool RenderBaseDecoration(IxvoTran.Diagramming.Wpf.DiagramLink link)
    {
        return RenderLinkDecoration(link, -1);
    }

    public void RenderIntermediateDecorations(IxvoTran.Diagramming.Wpf.DiagramLink link)
    {
        // Tries a decoration at the middle of every segment; RenderLinkDecoration returns early
        // when the link has no intermediate shape.
        for (int i = 0; i < link.SegmentCount; i++)
            RenderLinkDecoration(link, i);
    }

    /// <summary>
    /// Draws the decoration shape at one end or segment midpoint of a link: -2 is the head, -1 the
    /// base, and 0 or more a segment. The shape's decorations, outline and a filled hatch are added
    /// as elements; the result is from the last RenderFigure call, or false when the shape is
    /// missing.
    /// </summary>
    public bool RenderLinkDecoration(IxvoTran.Diagramming.Wpf.DiagramLink link, int pointIndex)
    {
        IxvoTran.Diagramming.Wpf.Shape shape = null;

        System.Windows.Media.Brush brush = null;
        System.Windows.Media.Brush brushStroke = null;
        
        System.Windows.Size size = System.Windows.Size.Empty;
        System.Windows.Point shapeCenter = new System.Windows.Point();


        int pIndex1 = 0;
        int pIndex2 = 0;

        if (pointIndex == -2)
        {
            if (link.HeadShape == null)
                return false;

            shape = link.HeadShape;
            brush = link.HeadStroke != null ? link.HeadStroke : link.Stroke;
            brushStroke = link.HeadPen != null ? link.HeadPen.Brush : link.Stroke;

            size = new System.Windows.Size(link.HeadShapeSize, link.HeadShapeSize);

            // Head: placed on the last point and oriented from the last but one to the last.
            pIndex1 = link.ControlPoints.Count - 1;
            pIndex2 = link.ControlPoints.Count - 2;

            shapeCenter = new System.Windows.Point(link.ControlPoints[pIndex1].X, link.ControlPoints[pIndex1].Y);
        }
        else if (pointIndex == -1)
        {
            if (link.BaseShape == null)
                return false;

            shape = link.BaseShape;
            brush = link.HeadStroke != null ? link.HeadStroke : link.Stroke;
            brushStroke = link.HeadPen != null ? link.HeadPen.Brush : link.Stroke;

            size = new System.Windows.Size(link.BaseShapeSize, link.BaseShapeSize);

            // Base: placed on the first point and oriented from point 1 back towards point 0.
            pIndex1 = 0;
            pIndex2 = 1;

            shapeCenter = new System.Windows.Point(link.ControlPoints[pIndex1].X, link.ControlPoints[pIndex1].Y);
        }
        else
        {
            if (link.IntermediateShape == null)
                return false;

            shape = link.IntermediateShape;
            brush = link.Brush;
            brushStroke = link.HeadPen != null ? link.HeadPen.Brush : link.Stroke;

            size = new System.Windows.Size(link.IntermediateShapeSize, link.IntermediateShapeSize);

            pIndex1 = pointIndex + 1;
            pIndex2 = pointIndex;

            // Intermediate: placed on the midpoint of segment pointIndex and oriented along it.
            shapeCenter = MidPoint(link.ControlPoints[pIndex2], link.ControlPoints[pIndex1]);
        }

        // Box of the decoration size, centred horizontally on the point and extending down from
        // it: size 10 at (100,50) gives (95,50,10,10).
        System.Windows.Rect rect = new System.Windows.Rect(shapeCenter.X, shapeCenter.Y, size.Width, size.Height);
        rect.Offset(-1f * size.Width / 2, 0);

        double angle = 0;
        double length = 0;

        string shapeCode = string.Empty;
        string str = string.Empty;

        bool exported = false;

        // begin drawing

        System.Windows.Media.PathFigure gpPolygon = new System.Windows.Media.PathFigure();
		// Uses the brush colour, else the stroke colour, else black.
		System.Windows.Media.Color brushStrokeColor
            = getColor(brush, getColor(brushStroke, System.Windows.Media.Colors.Black));
        IxvoTran.Geometry2D.Convert.CartesianToPolar(link.ControlPoints[pIndex2], link.ControlPoints[pIndex1],
				ref angle, ref length);
			// The shape is rotated about its point by the segment's polar angle minus 90.
			angle -= 90;


        // Some of the shapes below could let the decorations out of the control's page.

        // Export decorations for the current shape.
        if (shape.Decorations != null)
        {
            gpPolygon = new System.Windows.Media.PathFigure();

            shapeCode = string.Empty;

            // exportPoly is true, so the figure and code come back rotated and mirrored.
            exported = RenderFigure(rect, false, shape.Decorations, brushStrokeColor, angle,
                link.StrokeDashStyle, link.StrokeThickness, 0,
                true, ref gpPolygon, ref shapeCode, strUnderlyingLinesLayer, shapeCenter);

            AddBodyElement(string.Format("dxf_line_head_decoration", link.RuntimeIndex, pointIndex), shapeCode);
        }

        // Export the shapes.
        if (shape.Outline != null)
        {
            gpPolygon = new System.Windows.Media.PathFigure();

            shapeCode = string.Empty;

            exported = RenderFigure(rect, false, shape.Outline, brushStrokeColor, angle,
                link.StrokeDashStyle, link.StrokeThickness, 0,
                true, ref gpPolygon, ref shapeCode, strUnderlyingLinesLayer, shapeCenter);

            AddBodyElement(string.Format("dxf_line_head", link.RuntimeIndex, pointIndex), shapeCode);

            shapeCode = string.Empty;

            // The filled hatch uses the outline figure after duplicate points are removed, in the
            // same colour as the stroke.
            System.Windows.Point[] points = RemoveDuplicatePoints(IxvoTran.Utilities.Flatten(gpPolygon));

            shapeCode = FormatPath(
                points, brushStrokeColor, hatchLayer, PathKind.Arc
                , System.Windows.Media.DashStyles.Solid, 1);
            
            str = System.String.Format(nf, dxfHatch,
                hatchLayer, hatchParamA, hatchParamB, hatchParamB, hatchParamB, hatchParamC, hatchParamD, hatchParamB,
                points.Length,
                shapeCode, brushStrokeColor);

            if (str != "")
            {
                // Export inlineCode of this shape.
                AddBodyElement(string.Format("dxf_line_head_underline", link.RuntimeIndex, pointIndex), str);
            }
        }
        return exported;
    }

    /// <summary>
    /// Resets the counter read by NextId and CurId.
    /// </summary>
    public void SetIdCounter(int value)
    {
        lock (idLock)
        {
            idCounter = value;
        }
    }

    /// <summary>
    /// Returns the current value and then increments it: starting from 0, reads give 0, 1, 2.
    /// </summary>
    public int NextId
    {
        get
        {
            lock (idLock)
            {
                return idCounter++;
            }
        }
    }

    /// <summary>
    /// Reads the value without changing it.
    /// </summary>
    public int CurId
    {
        get
        {
            lock (idLock)
            {
                return idCounter;
            }
        }
    }

    /// <summary>
    /// Kinds handled by FormatPath; Curve has no case there and makes it throw.
    /// </summary>
    public enum PathKind
	{
		Polyline = 0,
		ClosedPolyline = 1,
		Polygon = 2,
		Curve = 3,
		Bezier = 4,
		Arc = 5,
		Flattened = 6
	}

	public enum TextAnchor
	{
		Start = 0,
		Middle = 1,
		End = 2
	}

    #region rgb256
    /// <summary>
    /// Palette searched by FindPaletteIndex; the chosen index is what brushcolor format items
    /// produce.
    /// </summary>
    static System.Windows.Media.Color[] rgb256 = new System.Windows.Media.Color[]{
		System.Windows.Media.Color.FromRgb(255,255,255),
		System.Windows.Media.Color.FromRgb(255,0,0),
		System.Windows.Media.Color.FromRgb(255,255,0),
		System.Windows.Media.Color.FromRgb(0,255,0),
		System.Windows.Media.Color.FromRgb(0,255,255),
		System.Windows.Media.Color.FromRgb(0,0,255),
		System.Windows.Media.Color.FromRgb(255,0,255),
		System.Windows.Media.Color.FromRgb(255,255,255),
		System.Windows.Media.Color.FromRgb(128,128,128),
		System.Windows.Media.Color.FromRgb(192,192,192),
		System.Windows.Media.Color.FromRgb(255,0,0),
		System.Windows.Media.Color.FromRgb(255,127,127),
		System.Windows.Media.Color.FromRgb(204,0,0),
		System.Windows.Media.Color.FromRgb(204,102,102),
		System.Windows.Media.Color.FromRgb(153,0,0),
		System.Windows.Media.Color.FromRgb(153,76,76),
		System.Windows.Media.Color.FromRgb(127,0,0),
		System.Windows.Media.Color.FromRgb(127,63,63),
		System.Windows.Media.Color.FromRgb(76,0,0),
		System.Windows.Media.Color.FromRgb(76,38,38),
		System.Windows.Media.Color.FromRgb(255,63,0),
		System.Windows.Media.Color.FromRgb(255,159,127),
		System.Windows.Media.Color.FromRgb(204,51,0),
		System.Windows.Media.Color.FromRgb(204,127,102),
		System.Windows.Media.Color.FromRgb(153,38,0),
		System.Windows.Media.Color.FromRgb(153,95,76),
		System.Windows.Media.Color.FromRgb(127,31,0),
		System.Windows.Media.Color.FromRgb(127,79,63),
		System.Windows.Media.Color.FromRgb(76,19,0),
		System.Windows.Media.Color.FromRgb(76,47,38),
		System.Windows.Media.Color.FromRgb(255,127,0),
		System.Windows.Media.Color.FromRgb(255,191,127),
		System.Windows.Media.Color.FromRgb(204,102,0),
		System.Windows.Media.Color.FromRgb(204,153,102),
		System.Windows.Media.Color.FromRgb(153,76,0),
		System.Windows.Media.Color.FromRgb(153,114,76),
		System.Windows.Media.Color.FromRgb(127,63,0),
		System.Windows.Media.Color.FromRgb(127,95,63),
		System.Windows.Media.Color.FromRgb(76,38,0),
		System.Windows.Media.Color.FromRgb(76,57,38),
		System.Windows.Media.Color.FromRgb(255,191,0),
		System.Windows.Media.Color.FromRgb(255,223,127),
		System.Windows.Media.Color.FromRgb(204,153,0),
		System.Windows.Media.Color.FromRgb(204,178,102),
		System.Windows.Media.Color.FromRgb(153,114,0),
		System.Windows.Media.Color.FromRgb(153,133,76),
		System.Windows.Media.Color.FromRgb(127,95,0),
		System.Windows.Media.Color.FromRgb(127,111,63),
		System.Windows.Media.Color.FromRgb(76,57,0),
		System.Windows.Media.Color.FromRgb(76,66,38),
		System.Windows.Media.Color.FromRgb(255,255,0),
		System.Windows.Media.Color.FromRgb(255,255,127),
		System.Windows.Media.Color.FromRgb(204,204,0),
		System.Windows.Media.Color.FromRgb(204,204,102),
		System.Windows.Media.Color.FromRgb(153,153,0),
		System.Windows.Media.Color.FromRgb(153,153,76),
		System.Windows.Media.Color.FromRgb(127,127,0),
		System.Windows.Media.Color.FromRgb(127,127,63),
		System.Windows.Media.Color.FromRgb(76,76,0),
		System.Windows.Media.Color.FromRgb(76,76,38),
		System.Windows.Media.Color.FromRgb(191,255,0),
		System.Windows.Media.Color.FromRgb(223,255,127),
		System.Windows.Media.Color.FromRgb(153,204,0),
		System.Windows.Media.Color.FromRgb(178,204,102),
		System.Windows.Media.Color.FromRgb(114,153,0),
		System.Windows.Media.Color.FromRgb(133,153,76),
		System.Windows.Media.Color.FromRgb(95,127,0),
		System.Windows.Media.Color.FromRgb(111,127,63),
		System.Windows.Media.Color.FromRgb(57,76,0),
		System.Windows.Media.Color.FromRgb(66,76,38),
		System.Windows.Media.Color.FromRgb(127,255,0),
		System.Windows.Media.Color.FromRgb(191,255,127),
		System.Windows.Media.Color.FromRgb(102,204,0),
		System.Windows.Media.Color.FromRgb(153,204,102),
		System.Windows.Media.Color.FromRgb(76,153,0),
		System.Windows.Media.Color.FromRgb(114,153,76),
		System.Windows.Media.Color.FromRgb(63,127,0),
		System.Windows.Media.Color.FromRgb(95,127,63),
		System.Windows.Media.Color.FromRgb(38,76,0),
		System.Windows.Media.Color.FromRgb(57,76,38),
		System.Windows.Media.Color.FromRgb(63,255,0),
		System.Windows.Media.Color.FromRgb(159,255,127),
		System.Windows.Media.Color.FromRgb(51,204,0),
		System.Windows.Media.Color.FromRgb(127,204,102),
		System.Windows.Media.Color.FromRgb(38,153,0),
		System.Windows.Media.Color.FromRgb(95,153,76),
		System.Windows.Media.Color.FromRgb(31,127,0),
		System.Windows.Media.Color.FromRgb(79,127,63),
		System.Windows.Media.Color.FromRgb(19,76,0),
		System.Windows.Media.Color.FromRgb(47,76,38),
		System.Windows.Media.Color.FromRgb(0,255,0),
		System.Windows.Media.Color.FromRgb(127,255,127),
		System.Windows.Media.Color.FromRgb(0,204,0),
		System.Windows.Media.Color.FromRgb(102,204,102),
		System.Windows.Media.Color.FromRgb(0,153,0),
		System.Windows.Media.Color.FromRgb(76,153,76),
		System.Windows.Media.Color.FromRgb(0,127,0),
		System.Windows.Media.Color.FromRgb(63,127,63),
		System.Windows.Media.Color.FromRgb(0,76,0),
		System.Windows.Media.Color.FromRgb(38,76,38),
		System.Windows.Media.Color.FromRgb(0,255,63),
		System.Windows.Media.Color.FromRgb(127,255,129),
		System.Windows.Media.Color.FromRgb(0,204,51),
		System.Windows.Media.Color.FromRgb(102,204,127),
		System.Windows.Media.Color.FromRgb(0,153,38),
		System.Windows.Media.Color.FromRgb(76,153,95),
		System.Windows.Media.Color.FromRgb(0,127,31),
		System.Windows.Media.Color.FromRgb(63,127,79),
		System.Windows.Media.Color.FromRgb(0,76,19),
		System.Windows.Media.Color.FromRgb(38,76,47),
		System.Windows.Media.Color.FromRgb(0,255,127),
		System.Windows.Media.Color.FromRgb(127,255,191),
		System.Windows.Media.Color.FromRgb(0,204,102),
		System.Windows.Media.Color.FromRgb(102,204,153),
		System.Windows.Media.Color.FromRgb(0,153,76),
		System.Windows.Media.Color.FromRgb(76,153,114),
		System.Windows.Media.Color.FromRgb(0,127,63),
		System.Windows.Media.Color.FromRgb(63,127,95),
		System.Windows.Media.Color.FromRgb(0,76,38),
		System.Windows.Media.Color.FromRgb(38,76,57),
		System.Windows.Media.Color.FromRgb(0,255,191),
		System.Windows.Media.Color.FromRgb(127,255,223),
		System.Windows.Media.Color.FromRgb(0,204,153),
		System.Windows.Media.Color.FromRgb(102,204,178),
		System.Windows.Media.Color.FromRgb(0,153,114),
		System.Windows.Media.Color.FromRgb(76,153,133),
		System.Windows.Media.Color.FromRgb(0,127,95),
		System.Windows.Media.Color.FromRgb(63,127,111),
		System.Windows.Media.Color.FromRgb(0,76,57),
		System.Windows.Media.Color.FromRgb(38,76,66),
		System.Windows.Media.Color.FromRgb(0,255,255),
		System.Windows.Media.Color.FromRgb(127,255,255),
		System.Windows.Media.Color.FromRgb(0,204,204),
		System.Windows.Media.Color.FromRgb(102,204,204),
		System.Windows.Media.Color.FromRgb(0,153,153),
		System.Windows.Media.Color.FromRgb(76,153,153),
		System.Windows.Media.Color.FromRgb(0,127,127),
		System.Windows.Media.Color.FromRgb(63,127,127),
		System.Windows.Media.Color.FromRgb(0,76,76),
		System.Windows.Media.Color.FromRgb(38,76,76),
		System.Windows.Media.Color.FromRgb(0,191,255),
		System.Windows.Media.Color.FromRgb(127,223,255),
		System.Windows.Media.Color.FromRgb(0,153,204),
		System.Windows.Media.Color.FromRgb(102,178,204),
		System.Windows.Media.Color.FromRgb(0,114,153),
		System.Windows.Media.Color.FromRgb(76,133,153),
		System.Windows.Media.Color.FromRgb(0,95,127),
		System.Windows.Media.Color.FromRgb(63,111,127),
		System.Windows.Media.Color.FromRgb(0,57,76),
		System.Windows.Media.Color.FromRgb(38,66,76),
		System.Windows.Media.Color.FromRgb(0,127,255),
		System.Windows.Media.Color.FromRgb(127,191,255),
		System.Windows.Media.Color.FromRgb(0,102,204),
		System.Windows.Media.Color.FromRgb(102,153,204),
		System.Windows.Media.Color.FromRgb(0,76,153),
		System.Windows.Media.Color.FromRgb(76,114,153),
		System.Windows.Media.Color.FromRgb(0,63,127),
		System.Windows.Media.Color.FromRgb(63,95,127),
		System.Windows.Media.Color.FromRgb(0,38,76),
		System.Windows.Media.Color.FromRgb(38,57,76),
		System.Windows.Media.Color.FromRgb(0,63,255),
		System.Windows.Media.Color.FromRgb(127,159,255),
		System.Windows.Media.Color.FromRgb(0,51,204),
		System.Windows.Media.Color.FromRgb(102,127,204),
		System.Windows.Media.Color.FromRgb(0,38,153),
		System.Windows.Media.Color.FromRgb(76,95,153),
		System.Windows.Media.Color.FromRgb(0,31,127),
		System.Windows.Media.Color.FromRgb(63,79,127),
		System.Windows.Media.Color.FromRgb(0,19,76),
		System.Windows.Media.Color.FromRgb(38,47,76),
		System.Windows.Media.Color.FromRgb(0,0,255),
		System.Windows.Media.Color.FromRgb(127,127,255),
		System.Windows.Media.Color.FromRgb(0,0,204),
		System.Windows.Media.Color.FromRgb(102,102,204),
		System.Windows.Media.Color.FromRgb(0,0,153),
		System.Windows.Media.Color.FromRgb(76,76,153),
		System.Windows.Media.Color.FromRgb(0,0,127),
		System.Windows.Media.Color.FromRgb(63,63,127),
		System.Windows.Media.Color.FromRgb(0,0,76),
		System.Windows.Media.Color.FromRgb(38,38,76),
		System.Windows.Media.Color.FromRgb(63,0,255),
		System.Windows.Media.Color.FromRgb(159,127,255),
		System.Windows.Media.Color.FromRgb(51,0,204),
		System.Windows.Media.Color.FromRgb(127,102,204),
		System.Windows.Media.Color.FromRgb(38,0,153),
		System.Windows.Media.Color.FromRgb(95,76,153),
		System.Windows.Media.Color.FromRgb(31,0,127),
		System.Windows.Media.Color.FromRgb(79,63,127),
		System.Windows.Media.Color.FromRgb(19,0,76),
		System.Windows.Media.Color.FromRgb(47,38,76),
		System.Windows.Media.Color.FromRgb(127,0,255),
		System.Windows.Media.Color.FromRgb(191,127,255),
		System.Windows.Media.Color.FromRgb(102,0,204),
		System.Windows.Media.Color.FromRgb(153,102,204),
		System.Windows.Media.Color.FromRgb(76,0,153),
		System.Windows.Media.Color.FromRgb(114,76,153),
		System.Windows.Media.Color.FromRgb(63,0,127),
		System.Windows.Media.Color.FromRgb(95,63,127),
		System.Windows.Media.Color.FromRgb(38,0,76),
		System.Windows.Media.Color.FromRgb(57,38,76),
		System.Windows.Media.Color.FromRgb(191,0,255),
		System.Windows.Media.Color.FromRgb(223,127,255),
		System.Windows.Media.Color.FromRgb(153,0,204),
		System.Windows.Media.Color.FromRgb(178,102,204),
		System.Windows.Media.Color.FromRgb(114,0,153),
		System.Windows.Media.Color.FromRgb(133,76,153),
		System.Windows.Media.Color.FromRgb(95,0,127),
		System.Windows.Media.Color.FromRgb(111,63,127),
		System.Windows.Media.Color.FromRgb(57,0,76),
		System.Windows.Media.Color.FromRgb(66,38,76),
		System.Windows.Media.Color.FromRgb(255,0,255),
		System.Windows.Media.Color.FromRgb(255,127,255),
		System.Windows.Media.Color.FromRgb(204,0,204),
		System.Windows.Media.Color.FromRgb(204,102,204),
		System.Windows.Media.Color.FromRgb(153,0,153),
		System.Windows.Media.Color.FromRgb(153,76,153),
		System.Windows.Media.Color.FromRgb(127,0,127),
		System.Windows.Media.Color.FromRgb(127,63,127),
		System.Windows.Media.Color.FromRgb(76,0,76),
		System.Windows.Media.Color.FromRgb(76,38,76),
		System.Windows.Media.Color.FromRgb(255,0,191),
		System.Windows.Media.Color.FromRgb(255,127,223),
		System.Windows.Media.Color.FromRgb(204,0,153),
		System.Windows.Media.Color.FromRgb(204,102,178),
		System.Windows.Media.Color.FromRgb(153,0,114),
		System.Windows.Media.Color.FromRgb(153,76,133),
		System.Windows.Media.Color.FromRgb(127,0,95),
		System.Windows.Media.Color.FromRgb(127,63,111),
		System.Windows.Media.Color.FromRgb(76,0,57),
		System.Windows.Media.Color.FromRgb(76,38,66),
		System.Windows.Media.Color.FromRgb(255,0,127),
		System.Windows.Media.Color.FromRgb(255,127,191),
		System.Windows.Media.Color.FromRgb(204,0,102),
		System.Windows.Media.Color.FromRgb(204,102,153),
		System.Windows.Media.Color.FromRgb(153,0,76),
		System.Windows.Media.Color.FromRgb(153,76,114),
		System.Windows.Media.Color.FromRgb(127,0,63),
		System.Windows.Media.Color.FromRgb(127,63,95),
		System.Windows.Media.Color.FromRgb(76,0,38),
		System.Windows.Media.Color.FromRgb(76,38,57),
		System.Windows.Media.Color.FromRgb(255,0,63),
		System.Windows.Media.Color.FromRgb(255,127,159),
		System.Windows.Media.Color.FromRgb(204,0,51),
		System.Windows.Media.Color.FromRgb(204,102,127),
		System.Windows.Media.Color.FromRgb(153,0,38),
		System.Windows.Media.Color.FromRgb(153,76,95),
		System.Windows.Media.Color.FromRgb(127,0,31),
		System.Windows.Media.Color.FromRgb(127,63,79),
		System.Windows.Media.Color.FromRgb(76,0,19),
		System.Windows.Media.Color.FromRgb(76,38,47),
		System.Windows.Media.Color.FromRgb(51,51,51),
		System.Windows.Media.Color.FromRgb(91,91,91),
		System.Windows.Media.Color.FromRgb(132,132,132),
		System.Windows.Media.Color.FromRgb(173,173,173),
		System.Windows.Media.Color.FromRgb(214,214,214),
		System.Windows.Media.Color.FromRgb(255,255,255)};
    #endregion

    /// <summary>
    /// Custom formatter used by every String.Format(nf, …) call: named specifiers give ids, hex
    /// colours, recorded id lists, palette indices, line patterns and text alignment codes, numbers
    /// are written with four decimals, and a value with a px specifier is also scaled.
    /// </summary>
    private sealed class ExportFormatProvider: System.IFormatProvider, System.ICustomFormatter
	{
		/// <summary>
		/// Replaced by the constructor argument, which is 1 as the exporter passes it.
		/// </summary>
		float toDxfScale = 0.083333336f;//1/12;
		/// <summary>
		/// Shared id counter: IssueId increments it first, so the first id is 257.
		/// </summary>
		long nColorIndex = 256;

		/// <summary>
		/// Only carries the decimal separator used for numbers.
		/// </summary>
		System.Globalization.NumberFormatInfo nf;
		
		System.Collections.ArrayList extraIndices;
		bool inlineExtraIndices;

		public ExportFormatProvider(float toDxfScale, string numberDecimalSeparator)
		{
			this.toDxfScale = toDxfScale;
			nf = new System.Globalization.NumberFormatInfo();
			nf.NumberDecimalSeparator = numberDecimalSeparator;
		}

		/// <summary>
		/// Turning recording on clears the list, so it holds only the ids issued since; turning it
		/// off keeps the list for later extra items.
		/// </summary>
		public void SetRecording(bool val)
		{
			if (extraIndices == null)
				extraIndices = new System.Collections.ArrayList();
			
			if (val)
				extraIndices.Clear();

			inlineExtraIndices = val;
		}

		/// <summary>
		/// Returning this for ICustomFormatter makes String.Format pass each placeholder to Format
		/// below; other requests go to the current culture.
		/// </summary>
		public object GetFormat(System.Type formatType)
		{
			if (formatType == typeof(System.ICustomFormatter))
				return this;
			else
				return System.Globalization.CultureInfo.CurrentCulture.GetFormat(formatType);
		}

		/// <summary>
		/// Each call takes the next number and, while recording, also adds it to extraIndices.
		/// </summary>
		public long IssueId()
		{
			nColorIndex++;
			if (inlineExtraIndices)
			{
				if (extraIndices == null)
					extraIndices = new System.Collections.ArrayList();

				extraIndices.Add(nColorIndex);
			}

			return nColorIndex;
		}

		/// <summary>
		/// Types formatted as numbers below; decimal is not listed and goes to the IFormattable
		/// branch.
		/// </summary>
		private static bool IsNumericType(System.Type o)
		{
			if (o == typeof(int) || o == typeof(uint) ||
				o == typeof(long) || o == typeof(ulong) ||
				o == typeof(short) || o == typeof(ushort) ||
				o == typeof(byte) || o == typeof(sbyte) ||
				o == typeof(char) || o == typeof(float) ||
				o == typeof(double)) 
				return true;
			return false;
		}

		public string Format(string format, object val, System.IFormatProvider prov)
		{
			// ln ignores the value and prints a new id in lower-case hex: 257 is written as 101.
			if (format != null && format.Trim() == "ln")
			{
				return System.String.Format("{0:x}", IssueId());
			}


			if (format != null && format.Trim() == "color")
			{
				// color writes a number in hex (255 as ff) and anything else with ToString.
				if (!IsNumericType(val.GetType()))
					return val.ToString();
				return System.String.Format("{0:x}", val);
			}

			// extra lists the recorded ids as the count, a slash, then upper-case hex ids each
			// followed by a comma: 257 and 258 give 2/101,102,; an empty list gives an empty
			// string.
			if (format != null && format.Trim() == "extra")
			{
				if (extraIndices == null) 
					return "";

				if (extraIndices.Count == 0)
					return "";

				string result = "";

				for (int i = 0; i < extraIndices.Count; i++)
					result += System.String.Format("{0:X},", (long)extraIndices[i]);

				return System.String.Format("{0}/{1}", extraIndices.Count, result);
			}

			double d = 0;

			// A failed conversion is swallowed and leaves d at 0.
			if (IsNumericType(val.GetType()))
			{
				// calculates graphic unit
				try
				{
					if (val is float)
						d = (double)(float)val;
					else if (val is double)
						d = (double)val;
					else if (val is long)
						d = (double)((long)val);
					else
						d = (double)((int)val);
				}
				catch (System.Exception )
				{}

				// px multiplies by toDxfScale; with the scale of 1 from the exporter, 24 stays 24.
				if (format != null && format.Trim().StartsWith("px"))
					d = d * toDxfScale;

				// Always four decimals with nf's separator: 3.14159 becomes 3.1416.
				return System.String.Format(nf, "{0:F4}", d);
			}
			else if(val is System.Windows.Media.Color && format != null && format.Trim() == "brushcolor")
			{
				// Palette index written with F4 in the current culture, so index 5 becomes 5.0000
				// where the separator is a point.
				return System.String.Format("{0:F4}", DiagramExporter.FindPaletteIndex((System.Windows.Media.Color)val));
			}
            else if (val is Font && format != null && format.Trim() == "fontlist")
            {
                return "";
            }
            else if (val is System.Windows.Media.DashStyle && format != null && format.Trim() == "line_pattern")
            {
                // Solid dashes become CONTINUOUS; any other dash style uses its ToString in upper
                // case.
                if ((System.Windows.Media.DashStyle)val == System.Windows.Media.DashStyles.Solid)
                    return "CONTINUOUS";

                return val.ToString().ToUpper();
            }
            else if (val is StringFormat && format != null && format.Trim() == "textalign")
            {
                // NoClip, set by WriteTextItem when useTabs is true, gives the middle-center
                // value; otherwise vertical Near, Center and Far give 1, 4 and 7, and horizontal
                // Center adds 1, so Center and Center give 5.
                if ((val as StringFormat).FormatFlags == StringFormatFlags.NoClip)
                    return textAlignmentValues.middleCenter.ToString();
                else
                {
                    StringAlignment h = (val as StringFormat).Alignment;
                    StringAlignment v = (val as StringFormat).LineAlignment;

                    long index = 0;
                    switch (v)
                    {
                        case StringAlignment.Near: index = 1; break;
                        case StringAlignment.Center: index = 4; break;
                        case StringAlignment.Far: index = 7; break;
                    }

                    switch (h)
                    {
                        case StringAlignment.Near: index += 0; break;
                        case StringAlignment.Center: index += 1; break;
                        case StringAlignment.Far: index += 0; break;
                    }

                    return index.ToString();
                }
            }
            else if (val is System.IFormattable)
                return ((System.IFormattable)val).ToString(format, prov);
            else
				return val.ToString();
		}
	}

	/// <summary>
	/// Platform calls used by GetScreenDpi and getDesktopWindow; SetLastError lets
	/// Marshal.GetLastWin32Error read the error code after a failed call.
	/// </summary>
	internal class NativeMethods
	{
        [System.Runtime.InteropServices.DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern int GetDeviceCaps(
            System.IntPtr hdc, // handle to device context
            int nIndex  // index of capability
            );
        
        [System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern System.IntPtr GetActiveWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern System.IntPtr GetDC(
            System.IntPtr hWnd // handle of window
            );

        [System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern int ReleaseDC(
            System.IntPtr hWnd,	// handle of window
            System.IntPtr hDC	// handle of device context
            );
	}
}
