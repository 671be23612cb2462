using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

using IxvoTran.Diagramming.Wpf;
using IxvoTran.Zip;


namespace IxvoTran.Diagramming.Wpf.Export
{
	/// <summary>
	/// Contains methods for exporting diagrams to PowerPoint format.
	/// </summary>
	public class PowerPointExporter
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		public PowerPointExporter()
		{
		}

		static XNamespace Ans = "http://schemas.openxmlformats.org/drawingml/2006/main";
		static XNamespace Acns = "http://schemas.openxmlformats.org/drawingml/2006/chart";
		static XNamespace Apns = "http://schemas.openxmlformats.org/presentationml/2006/main";
		static XNamespace Arns = "http://schemas.openxmlformats.org/package/2006/relationships";
		static XNamespace Aposns = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

		static double DiagramWidth = 9144000;
		static double DiagramHeight = 6858000;

		static double Points = 914400.0;

		// PowerPoint embeds text in shapes inside xml data files from a predetermined
		// template, so we need to modify the xml data the write the text from the nodes
		private void PopulateItems(Diagram diagram, XElement spTreeEl, double xOffset = 0, double yOffset = 0, double scale = 1)
		{
			foreach (DiagramItem di in diagram.Items)
			{
				DiagramNode node = di as DiagramNode;
				DiagramLink link = di as DiagramLink;
				Rect r = di.GetBounds();

				// A link's bounds are rebuilt from its two end points as a normalized rectangle,
				// so the width and height are never negative. Direction is expressed through the
				// flip flags below, and intermediate control points do not affect the box.
				if (link != null)
				{
					Point p = link.StartPoint;
					Point p2 = link.EndPoint;

					double minx = Math.Min(p.X, p2.X);
					double maxx = Math.Max(p.X, p2.X);
					double miny = Math.Min(p.Y, p2.Y);
					double maxy = Math.Max(p.Y, p2.Y);

					r = new Rect
						(new Point(minx, miny),
						new Point(maxx, maxy));
				}


				// adjust shape positions with offset for multi-page export
				r.X -= xOffset;
				r.Y -= yOffset;

				// Create a shape
				XElement spEl = node != null ? new XElement(Apns + "sp") : new XElement(Apns + "cxnSp");

				// Set the basic properties
				XElement nvSpPrEl = node != null ? new XElement(Apns + "nvSpPr") : new XElement(Apns + "nvCxnSpPr");

				spEl.Add(nvSpPrEl);

				XElement cNvPrEl = new XElement(Apns + "cNvPr");

				// The ids come from the item's position in diagram.Items. A connector's stCxn and
				// endCxn must use the same function so they point at the right node ids.
				int id = GetShapeId(diagram, di);

				cNvPrEl.SetAttributeValue("id", id);

				if (node != null)
					cNvPrEl.SetAttributeValue("name", string.Format("Shape {0}", id));
				else
					cNvPrEl.SetAttributeValue("name", string.Format("Connector {0}", id));

				nvSpPrEl.Add(cNvPrEl);

				if (node != null)
					nvSpPrEl.Add(new XElement(Apns + "cNvSpPr"));
				else
				{
					XElement cNvCxnSpEl = new XElement(Apns + "cNvCxnSpPr");

					if (link.Origin != null)
					{
						XElement st = new XElement(Ans + "stCxn");
						st.SetAttributeValue("id", GetShapeId(diagram, link.Origin));
						// The idx is the side of the node nearest to the link end, using the
						// mapping in FindConnectionPointIndex.
						st.SetAttributeValue("idx", FindConnectionPointIndex(link.Origin.Bounds, link.StartPoint));
						cNvCxnSpEl.Add(st);
					}

					if (link.Destination != null)
					{
						XElement end = new XElement(Ans + "endCxn");
						end.SetAttributeValue("id", GetShapeId(diagram, link.Destination));
						end.SetAttributeValue("idx", FindConnectionPointIndex(link.Destination.Bounds, link.EndPoint));
						cNvCxnSpEl.Add(end);
					}

					nvSpPrEl.Add(cNvCxnSpEl);
				}

				nvSpPrEl.Add(new XElement(Apns + "nvPr"));

				// Now onto the shape visual properties
				XElement spPrEl = new XElement(Apns + "spPr");
				spEl.Add(spPrEl);

				// Write the location
				XElement xfrmEl = new XElement(Ans + "xfrm");

				// Rotation
				if (node != null && Math.Abs(node.RotationAngle) > 0)
				{
					// Rotation is written in 60000ths of a degree. For example, 45 degrees becomes
					// 2700000. The cast truncates fractions.
					xfrmEl.SetAttributeValue("rot", (int)((node.RotationAngle * 60000.0)));
				}

				if (link != null)
				{
					// detect flip
					bool horizontal = false;
					bool vertical = false;

					// Because the box is normalized, a link drawn right to left or bottom to top
					// needs a flip to keep its ends in place. For example, start (100,10) and end
					// (20,40) give offset (20,10) with flipH.
					if (link.EndPoint.X < link.StartPoint.X)
						horizontal = true;

					if (link.EndPoint.Y < link.StartPoint.Y)
						vertical = true;

					if (horizontal)
						xfrmEl.SetAttributeValue("flipH", "1");

					if (vertical)
						xfrmEl.SetAttributeValue("flipV", "1");
				}

				XElement offEl = new XElement(Ans + "off",
					new XAttribute("x", (int) (Millimeters(diagram.MeasureUnit, r.X) * scale)),
					new XAttribute("y", (int) (Millimeters(diagram.MeasureUnit, r.Y) * scale)));

				XElement extEl = new XElement(Ans + "ext",
					new XAttribute("cx", (int) (Millimeters(diagram.MeasureUnit, r.Width) * scale)),
					new XAttribute("cy", (int) (Millimeters(diagram.MeasureUnit, r.Height) * scale)));

				xfrmEl.Add(offEl);
				xfrmEl.Add(extEl);
				spPrEl.Add(xfrmEl);

				// Save the geometry
				string prstValue;
				if (node != null)
					prstValue = ToPowerPointShapeValueFromShape(RecognizeShape(node), "rect");
				else
					prstValue = ToPowerPointShapeValueFromLinkType(link.Shape);

				XElement prstGeomEl = new XElement(Ans + "prstGeom",
					new XAttribute("prst", prstValue));

				prstGeomEl.Add(new XElement(Ans + "avLst"));
				spPrEl.Add(prstGeomEl);

				// Now let's set the line colors
				string outLineFillColor = MakeColor(di.Stroke, "000000");
				string fillColor = MakeColor(di.Brush, "FFFFFF");

				string fontFillColor = MakeColor(di.TextBrush, "000000");

				XElement fillEl = new XElement(Ans + "solidFill",
						new XElement(Ans + "srgbClr",
						new XAttribute("val", fillColor)));

				spPrEl.Add(fillEl);

				// and outline
				XElement lnEl = new XElement(Ans + "ln");

				if (di.StrokeThickness > 0)
				{
					// The line width goes through the same unit conversion and scale as the
					// geometry, so outlines shrink together with shapes.
					int lineWidth = (int) (Millimeters(diagram.MeasureUnit, di.StrokeThickness) * scale);

					lnEl.SetAttributeValue("w", lineWidth);
				}

				lnEl.Add(new XElement(Ans + "solidFill",
						new XElement(Ans + "srgbClr",
						new XAttribute("val", outLineFillColor))));
									
				// (arrow heads) Create head and tail, Microsoft's headEnd and tailEnd
				if (link != null)
				{
					// The diagram's HeadShape sits at the end point, which is DrawingML's tailEnd.
					// BaseShape at the start is written as headEnd.
					if (link.HeadShape != null)
					{
						XElement tailEndEl = new XElement(Ans + "tailEnd");
						tailEndEl.SetAttributeValue("type", ToPowerPointArrowHeadShape(link.HeadShape));
						lnEl.Add(tailEndEl);
					}

					if (link.BaseShape != null)
					{
						XElement headEndEl = new XElement(Ans + "headEnd");
						headEndEl.SetAttributeValue("type", ToPowerPointArrowHeadShape(link.BaseShape));
						lnEl.Add(headEndEl);
					}
				}

				spPrEl.Add(lnEl);

				// now embedd text
				if (node != null)
				{
					XElement txBodyEl = new XElement(Apns + "txBody");

					txBodyEl.Add(new XElement(Ans + "bodyPr",
						new XAttribute("wrap", "square"),
						new XAttribute("rtlCol", "0"),
						new XAttribute("anchor", ToPowerPointTextAlignment(node.TextVerticalAlignment))
						));

					txBodyEl.Add(new XElement(Ans + "lstStyle"));
					
					// start writing properties
					XElement pEl = new XElement(Ans + "p");
					XElement pPrEl = new XElement(Ans + "pPr", new XAttribute("algn", ToPowerPointHorAlign(node.TextAlignment)));

					pEl.Add(pPrEl);

					XElement rEl = new XElement(Ans + "r");

					// Setup the basic look properties
					XElement rPrEl = new XElement(Ans + "rPr");

					double fontsize = PointsFromGraphicsUnit(diagram, di.FontSize);

					// The font size sz is in hundredths of a point. For example, 12 pt at scale
					// 0.5 gives 600.
					rPrEl.Add(new XAttribute("sz", (int)(fontsize * 100.0 * scale)));
					if (di.FontWeight == FontWeights.Bold)
						rPrEl.Add(new XAttribute("b", "1"));

					if (di.FontStyle == FontStyles.Italic)
						rPrEl.Add(new XAttribute("i", "1"));

					// Only an exact match to one decoration collection is recognised. A
					// combination of strikethrough and underline sets neither attribute.
					if (di.TextDecorations == TextDecorations.Strikethrough)
						rPrEl.Add(new XAttribute("strike", "1"));

					if (di.TextDecorations == TextDecorations.Underline)
						rPrEl.Add(new XAttribute("u", "1"));

					// Write the text color
					XElement textFillEl = new XElement(Ans + "solidFill",
						new XElement(Ans + "srgbClr",
						new XAttribute("val", fontFillColor)));

					rPrEl.Add(textFillEl);

					rEl.Add(rPrEl);

					string textWithStylingForNow = "";

					// Text is written as a single run with one style. Nodes whose text is null or
					// unavailable get an empty t element.
					InplaceEditable ie = node;
					if (ie != null)
					{
						textWithStylingForNow = ie.GetTextToEdit();
					}

					rEl.Add(new XElement(Ans + "t", textWithStylingForNow));

					pEl.Add(rEl);

					txBodyEl.Add(pEl);

					spEl.Add(txBodyEl);
				}

				// Lastly, write the complete shape to the PowerPoint shape tree
				spTreeEl.Add(spEl);
			}
		}

		/// <summary>
		/// Returns the largest number N among attributes named embed with the value "rIdN", or 0
		/// when there are none. Values with non-numeric suffixes are ignored.
		/// </summary>
		private int ExtractRelationshipId(XDocument drawingData)
		{
			int rId = 0;
			foreach (XElement el in drawingData.Descendants())
			{
				XAttribute rAtt = el.Attribute("embed");
				if (rAtt == null) continue;

				string id = rAtt.Value;
				if (id.StartsWith("rId"))
				{
					int curr;
					if (int.TryParse(id.Substring(3), out curr))
						rId = Math.Max(rId, curr);
				}
			}
			return rId;
		}

		/// <summary>
		/// Only ShapeNode carries a Shape. Every other node type is exported as a rectangle.
		/// </summary>
		private Shape RecognizeShape(DiagramNode node)
		{
			ShapeNode sn = node as ShapeNode;
			if (sn != null)
				return sn.Shape;

			return Shapes.Rectangle;
		}

		/// <summary>
		/// The whole file is read into memory and every occurrence is replaced. The file is
		/// rewritten even when nothing matched.
		/// </summary>
		private void ReplaceText(string path, string toFind, string toReplace)
		{
			StreamReader streamReader = new StreamReader(path);
			string text = streamReader.ReadToEnd();
			streamReader.Close();

			text = text.Replace(toFind, toReplace);

			StreamWriter streamWriter = new StreamWriter(path, false);
			streamWriter.Write(text);
			streamWriter.Close();
		}

		private string CreateWorkingDir()
		{
			// A random name under the temp path is used so concurrent exports get separate
			// folders.
			string tempDir = Path.Combine(Path.GetTempPath(),
				Path.GetRandomFileName());

			Directory.CreateDirectory(tempDir);
			return tempDir;
		}

		int GetShapeId(Diagram diagram, DiagramItem di)
		{
			// The ids start at 2 for the first item. An item absent from the collection yields 1.
			return 2 + diagram.Items.IndexOf(di);
		}


		double PointsFromGraphicsUnit(Diagram diagram, double value)
		{
			return diagram.MeasureUnit.Convert(value,
				GraphicsUnit.Point);
		}

		/// <summary>
		/// Returns the index of the edge midpoint nearest to the point: "0" right, "1" top, "2"
		/// left, "3" bottom. For example, a rect at (0,0) of size 100 by 50 and the point (100,25)
		/// gives "0". When distances tie, the key collides and the later entry wins.
		/// </summary>
		private string FindConnectionPointIndex(Rect rect, Point point)
		{
			double topdist = DistanceSquared(point, rect.X + rect.Width / 2, rect.Top);
			double bottomdist = DistanceSquared(point, rect.X + rect.Width / 2, rect.Bottom);

			double leftdist = DistanceSquared(point, rect.Left, rect.Y + rect.Height / 2);
			double rightdist = DistanceSquared(point, rect.Right, rect.Y + rect.Height / 2);

			return new Dictionary<double, string>()
				{
					[topdist] = "1",
					[leftdist] = "2",
					[bottomdist] = "3",
					[rightdist] = "0"
				}
			.OrderBy(e => e.Key).FirstOrDefault().Value;
		}

		private double DistanceSquared(Point point, double x, double y)
		{
			return Math.Pow(point.X - x, 2) + Math.Pow(point.Y - y, 2);
		}

		double Millimeters(GraphicsUnit unit, double value)
		{
			double points = unit.Convert(value, GraphicsUnit.Point);
			return Millimeters(points);
		}

		double Millimeters(double points)
		{
			// Despite its name, this method converts points to slide units at 914400 per 72
			// points, which is 12700 per point. For example, 72 points gives 914400.
			return points / 72.0 * Points;
		}

		private string MakeColor(Brush brush, string defaultColor)
		{
			// Solid brushes give their own color and linear gradients give their first stop. Any
			// other brush, or null, falls back to defaultColor. Alpha is dropped.
			SolidColorBrush scb = brush as SolidColorBrush;
			if (scb != null)
			{
				return MakeColor(scb.Color);
			}

			LinearGradientBrush lgb = brush as LinearGradientBrush;
			if (lgb != null && lgb.GradientStops.Count > 0)
			{
				return MakeColor(lgb.GradientStops[0].Color);
			}

			return defaultColor;
		}

		private string MakeColor(Color color)
		{
			// The color is written as uppercase hex RRGGBB. For example, (255,128,0) gives
			// "FF8000".
			return string.Format("{0:X2}{1:X2}{2:X2}",
				color.R, color.G, color.B);
		}

		private string ToPowerPointArrowHeadShape(Shape headShape)
		{
			if (headShape == ArrowHeads.Arrow)
				return "arrow";

			if (headShape == ArrowHeads.Rhombus)
				return "diamond";

			if (headShape == ArrowHeads.Circle)
				return "oval";

			if (headShape == ArrowHeads.BowArrow)
				return "stealth";

			if (headShape == ArrowHeads.Triangle)
				return "triangle";

			// Unmapped arrowhead shapes fall back to "arrow".
			return "arrow";
		}

		private string ToPowerPointShapeValueFromLinkType(LinkShape linkShape)
		{
			if (linkShape == LinkShape.Cascading)
				return "bentConnector3";

			if (linkShape == LinkShape.Bezier || linkShape == LinkShape.Spline)
				return "curvedConnector3";

			// Link shapes other than cascading and curved ones are written as a straight line.
			return "line";
		}

		private string ToPowerPointShapeValueFromShape(Shape shape, string defaultValue)
		{
			if (shape == Shapes.Cylinder)
				return "can";

			if (shape == Shapes.Cloud)
				return "cloud";

			if (shape == Shapes.Cube)
				return "cube";

			if (shape == Shapes.Decagon)
				return "decagon";

			if (shape == Shapes.Decision || shape == Shapes.Decision2)
				return "diamond";

			if (shape == Shapes.Donut)
				return "donut";

			if (shape == Shapes.Ellipse)
				return "ellipse";

			if (shape == Shapes.RoundRect)
				return "roundRect";

			if (shape == Shapes.Delay)
				return "flowChartDelay";

			if (shape == Shapes.Display)
				return "flowChartDisplay";

			if (shape == Shapes.Document)
				return "flowChartDocument";

			if (shape == Shapes.Alternative)
				return "flowChartAlternateProcess";

			if (shape == Shapes.Save)
				return "flowChartMagneticDisk";

			if (shape == Shapes.InternalStorage)
				return "flowChartInternalStorage";

			if (shape == Shapes.DiskStorage)
				return "flowChartMagneticDrum";

			if (shape == Shapes.DirectAccessStorage)
				return "flowChartMagneticTape";

			if (shape == Shapes.Collate)
				return "flowChartCollate";

			if (shape == Shapes.Tape)
				return "flowChartPunchedTape";

			if (shape == Shapes.Input)
				return "flowChartInputOutput";

			if (shape == Shapes.ManualOperation)
				return "flowChartManualOperation";

			if (shape == Shapes.Merge)
				return "flowChartMerge";

			if (shape == Shapes.MultiDocument)
				return "flowChartMultidocument";

			if (shape == Shapes.OfflineStorage)
				return "flowChartOfflineStorage";

			if (shape == Shapes.OffpageReference)
				return "flowChartOffpageConnector";

			if (shape == Shapes.Procedure)
				return "flowChartPredefinedProcess";

			if (shape == Shapes.PunchedCard)
				return "flowChartPunchedCard";

			if (shape == Shapes.Sort)
				return "flowChartSort";

			if (shape == Shapes.Junction)
				return "flowChartSummingJunction";

			if (shape == Shapes.Terminator)
				return "flowChartTerminator";

			if (shape == Shapes.Heart)
				return "heart";

			if (shape == Shapes.Heptagon)
				return "heptagon";

			if (shape == Shapes.RightTriangle)
				return "rtTriangle";

			if (shape == Shapes.Star4Pointed)
				return "star4";

			if (shape == Shapes.Star5Pointed)
				return "star5";

			if (shape == Shapes.Star6Pointed)
				return "star6";

			if (shape == Shapes.Star7Pointed)
				return "star7";

			if (shape == Shapes.Star16Pointed)
				return "star16";

			if (shape == Shapes.Star24Pointed)
				return "star24";

			if (shape == Shapes.Star32Pointed)
				return "star32";

			if (shape == Shapes.Microform)
				return "flowChartAlternateProcess";

			// Shapes without a preset equivalent use the caller's default.
			return defaultValue;
		}

		private string ToPowerPointHorAlign(TextAlignment alignment)
		{
			switch (alignment)
			{
				case TextAlignment.Center:
					return "ctr";
				case TextAlignment.Left:
					return "l";
				case TextAlignment.Right:
					return "r";
			}
			return "l";
		}

		private string ToPowerPointTextAlignment(AlignmentY va)
		{
			switch (va)
			{
				case AlignmentY.Center:
					return "ctr";
				case AlignmentY.Top:
					return "t";
				case AlignmentY.Bottom:
					return "b";
			}

			return "t";
		}







		/// <summary>
		/// Exports the specified diagram to a PowerPoint file.
		/// </summary>
		/// <param name="diagram">The diagram to export.</param>
		/// <param name="filePath">A complete path to the output PowerPoint file.</param>
		public void Export(Diagram diagram, string filePath)
		{
			using (FileStream fs = File.Create(filePath))
			{
				// The file is created or truncated before export starts, so a failure part way
				// leaves a partial or empty file at filePath.
				Export(diagram, fs);
			}
		}

		/// <summary>
		/// Exports the specified diagram to a stream.
		/// </summary>
		/// <param name="diagram">The diagram to export.</param>
		/// <param name="stream">The stream to write to.</param>
		public void Export(Diagram diagram, Stream stream)
		{
			// The template is unpacked into a fresh temporary folder, edited as loose XML files,
			// then zipped back into the stream. The folder is deleted only on the success path.
			string tempDir = CreateWorkingDir();
			using (Stream inputStr = GetType().Assembly.GetManifestResourceStream(
				"IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointTemplate.zip"))
			{
				Archive archive = Archive.Open(inputStr);
				archive.ExtractAll(tempDir);
				archive.Close();
			}

			// Content bounds are in the diagram's MeasureUnit. They are converted to slide units
			// only after the offsets below are taken.
			Rect bounds = diagram.GetContentBounds(false, true);

			// outer left and top of diagram items bounds; may be better than content bounds for multi page export where consecutive pages
			// are depictions of the diagram on a another scale (zoom or larger/smaller page) where the positions of diagram elements differ on each page
			// Having x and y always at 0, 0 doesn't even give elements from later pages on position on the exported slide
			double topBoundary = Math.Min(0, bounds.Left);
			double leftBoundary = Math.Min(0, bounds.Top);

			// The width covers the distance from the offset to the right edge. With Left = -20 and
			// Right = 180 this gives 200. With Left = 30 and Right = 180 it gives 180, because the
			// leading margin is kept.
			double width = bounds.Right - topBoundary;
			double height = bounds.Bottom - leftBoundary;

			// The slide never shrinks below the default size. Larger content enlarges the slide
			// instead of being scaled down, which is why PopulateItems is called here without a
			// scale.
			double mmWidth = Math.Max(DiagramWidth, Millimeters(diagram.MeasureUnit, width));
			double mmHeight = Math.Max(DiagramHeight, Millimeters(diagram.MeasureUnit, height));

			string themePath = Path.Combine(tempDir, "ppt/presentation.xml");
			XDocument themeData = null;
			using (FileStream fs = File.Open(themePath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// Files are parsed with a resolver of null, so no external entities are fetched.
				// Entity expansion is capped at ten million characters.
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	themeData = XDocument.Load(reader);
				}
			}
			if (themeData != null)
			{
				XElement xfrmEl = themeData.Descendants(Apns + "sldSz").FirstOrDefault();
				if (xfrmEl != null)
				{
					xfrmEl.SetAttributeValue("cx", (int)(mmWidth));
					xfrmEl.SetAttributeValue("cy", (int)(mmHeight));

					// remove so that first slide is included
					XAttribute att = xfrmEl.Attribute("type");
					if (att != null)
						att.Remove();
				}
				themeData.Save(themePath);
			}

			// get data for drawing on template
			string relPath = Path.Combine(tempDir, "ppt/slides/slide2.xml");
			XDocument drawingData = null;
			using (FileStream fs = File.Open(relPath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	drawingData = XDocument.Load(reader);
				}
			}

			if (drawingData != null)
			{
				XElement xfrmEl = drawingData.Descendants(Apns + "spTree").FirstOrDefault();
				if (xfrmEl != null)
				{
					// The group properties and the group transform are materialised into a list
					// before RemoveNodes. A deferred query run after the removal would find
					// nothing. The shape tree keeps only these two children, and every template
					// shape is replaced by the diagram items.
					var remove = xfrmEl.Elements().Where(e => e.Name == (Apns + "grpSpPr") ||
						e.Name == (Apns + "xfrm")).ToList();

					xfrmEl.RemoveNodes();

					foreach (XElement e in remove)
					{
						xfrmEl.Add(e);
					}

					// topBoundary carries the X offset and leftBoundary carries the Y offset,
					// matching PopulateItems' xOffset and yOffset parameters.
					PopulateItems(diagram, xfrmEl, topBoundary, leftBoundary);
				}

				drawingData.Save(relPath);
			}

			// Back to root package
			Archive newArchive = Archive.Create(stream);
			newArchive.AddFolder("", tempDir);
			newArchive.Close();

			Directory.Delete(tempDir, true);
		}

		/// <summary>
		/// Exports the specified diagram document to a PowerPoint file.
		/// </summary>
		/// <param name="document">The diagram document to export.</param>
		/// <param name="filePath">A complete path to the output PowerPoint file.</param>
		public void Export(DiagramDocument document, string filePath)
		{
			using (FileStream fs = File.Create(filePath))
			{
				Export(document, fs);
			}
		}

		/// <summary>
		/// Exports the specified diagram document to a PowerPoint file.
		/// </summary>
		/// <param name="document">The diagram document to export.</param>
		/// <param name="stream">The stream to write to.</param>
		public void Export(DiagramDocument document, Stream stream)
		{
			// Sanity check
			if (document == null || document.Pages.Count == 0)
				throw new ArgumentException("DiagramNode document is empty or invalid!");

			string tempDir = CreateWorkingDir();
			using (Stream inputStr = GetType().Assembly.GetManifestResourceStream(
				"IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointTemplateWithSlide.zip"))
			{
				Archive archive = Archive.Open(inputStr);
				archive.ExtractAll(tempDir);
				archive.Close();
			}

			// The slide size starts at the default and only grows. All pages share one slide size
			// equal to the largest page, so no page is scaled.
			double mmWidth = DiagramWidth;
			double mmHeight = DiagramHeight;

			// The offsets are stored per page index, so the second loop must visit the pages in
			// the same order.
			List<Point> diagramOffsets = new List<Point>();

			// slide size is based upon biggest diagram in document
			for (int i = 0; i < document.Pages.Count; i++)
			{
				DiagramPage page = document.Pages[i];
				// outer left and top of diagram items bounds; may be better than content bounds for multi page export where consecutive pages
				// are depictions of the diagram on a another scale (zoom or larger/smaller page) where the positions of diagram elements differ on each page
				// Having x and y always at 0, 0 doesn't even give elements from later pages on position on the exported slide
				Rect bounds = page.GetContentBounds(false, true);
				double xOffset = Math.Min(0, bounds.Left);
				double yOffset = Math.Min(0, bounds.Top);
                // The clamp rule is the same as in the single-diagram export. Each page keeps its
                // own offset.
                diagramOffsets.Add(new Point(xOffset, yOffset));

				double width = bounds.Right - xOffset;
				double height = bounds.Bottom - yOffset;

				double slideWidth = Millimeters(page.MeasureUnit, width);
				double slideHeight = Millimeters(page.MeasureUnit, height);

				if (slideWidth > mmWidth)
					mmWidth = slideWidth;

				if (slideHeight > mmHeight)
					mmHeight = slideHeight;
			}

			string themePath = Path.Combine(tempDir, "ppt/presentation.xml");
			XDocument themeData = null;
			using (FileStream fs = File.Open(themePath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	themeData = XDocument.Load(reader);
				}
			}
			if (themeData != null)
			{
				XElement xfrmEl = themeData.Descendants(Apns + "sldSz").FirstOrDefault();
				if (xfrmEl != null)
				{
					xfrmEl.SetAttributeValue("cx", (int)(mmWidth));
					xfrmEl.SetAttributeValue("cy", (int)(mmHeight));

					// remove so that first slide is included
					XAttribute att = xfrmEl.Attribute("type");
					if (att != null)
						att.Remove();
				}
				themeData.Save(themePath);
			}

			// now copy the drawing layout for each slide

			string drawingTemplatePath = Path.Combine(tempDir, "ppt/slides/slide2.xml");
			string newDrawingTemplatePath = Path.Combine(tempDir, "ppt/slides/drawingsheet.xml");
			// The template slide is renamed out of the slideN naming so that the copies
			// slide1..slideN below cannot overwrite it. It is deleted before zipping.
			File.Move(drawingTemplatePath, newDrawingTemplatePath);

			string relTemplatePath = Path.Combine(tempDir, "ppt/slides/_rels/slide2.xml.rels");
			string newRelTemplatePath = Path.Combine(tempDir, "ppt/slides/_rels/drawingsheet.xml.rels");
			File.Move(relTemplatePath, newRelTemplatePath);

			string footerText = "";
			string slideListText = "";

            for (int i = 0; i < document.Pages.Count; i++)
			{
				string drawingPath = Path.Combine(tempDir, string.Format(CultureInfo.InvariantCulture,
					"ppt/slides/slide{0}.xml", i + 1));

				// File.Copy without overwrite throws if slideN already exists in the template, so
				// the template is expected to hold no slide files other than slide2.
				File.Copy(newDrawingTemplatePath, drawingPath);

				string relPath = Path.Combine(tempDir, string.Format(CultureInfo.InvariantCulture,
					"ppt/slides/_rels/slide{0}.xml.rels", i + 1));

				File.Copy(newRelTemplatePath, relPath);

				XDocument drawingData = null;
				using (FileStream fs = File.Open(drawingPath, FileMode.Open, FileAccess.ReadWrite))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(fs, settings))
					{	
					  	drawingData = XDocument.Load(reader);
					}
				}

				if (drawingData != null)
				{
					XElement xfrmEl = drawingData.Descendants(Apns + "spTree").FirstOrDefault();
					if (xfrmEl != null)
					{
						var remove = xfrmEl.Elements().Where(e => e.Name == (Apns + "grpSpPr") ||
							e.Name == (Apns + "xfrm")).ToList();

						xfrmEl.RemoveNodes();

						foreach (XElement e in remove)
						{
							xfrmEl.Add(e);
						}

						PopulateItems(document.Pages[i], xfrmEl, diagramOffsets[i].X, diagramOffsets[i].Y);
					}

					drawingData.Save(drawingPath);
				}

				// The format string contains no placeholders, so the extra arguments are ignored
				// and the same element is appended once per page.
				footerText += string.Format(CultureInfo.InvariantCulture,
                    "<Default Extension=\"xml\" ContentType=\"application/vnd.openxmlformats-officedocument.presentationml.slide+xml\"/>",
					10 + i, (i + 1));

				// The relationship ids start at rId256 and the targets start at
				// slides/slide10.xml, one per page.
				slideListText += string.Format(CultureInfo.InvariantCulture,
					"<Relationship Id=\"rId{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide\" Target=\"slides/slide{1}.xml\"/>",
					256 + i, 10 + i);
			}

			// Now cleanup the common template files
			// manifest
			string settingsPath = Path.Combine(tempDir, "ppt/presentation.xml");
			string oldManifestSheet = "<Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide\" Target=\"slides/slide2.xml\"/>";

			// ReplaceText swaps every exact textual match. If the template text differs by even
			// one character, such as whitespace or attribute order, the file is left unchanged.
			ReplaceText(settingsPath, oldManifestSheet, footerText);

			// slide list
			string oldContentSheet = "<Default Extension=\"xml\" ContentType=\"application/vnd.openxmlformats-officedocument.presentationml.slide+xml\"/>";
			ReplaceText(themePath, oldContentSheet, slideListText);

			// content types
			if (document.Pages.Count > 1)
			{
				string firstSlideContent = "<Override PartName=\"/ppt/slides/slide1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.presentationml.slide+xml\"/>";
				string slideContentFormat = "<Override PartName=\"/ppt/slides/slide{0}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.presentationml.slide+xml\"/>";
				string contentText = firstSlideContent;

				for (int i = 1; i < document.Pages.Count; i++)
				{
					contentText += string.Format(CultureInfo.InvariantCulture, slideContentFormat, i + 1);
				}

				string contentPath = Path.Combine(tempDir, "[Content_Types].xml");
				// The new overrides are inserted by replacing the slide1 override text, so they
				// land directly after it. For 3 pages the result is the overrides for slide1,
				// slide2 and slide3.
				ReplaceText(contentPath, firstSlideContent, contentText);
			}

			// Delete source slides
			File.Delete(newDrawingTemplatePath);
			File.Delete(newRelTemplatePath);

			// Back to root package
			Archive newArchive = Archive.Create(stream);
			newArchive.AddFolder("", tempDir);
			newArchive.Close();

			Directory.Delete(tempDir, true);
		}

		/// <summary>
		/// Adds a diagram as a new slide to the existing PowerPoint file.
		/// </summary>
		/// <param name="diagram">The diagram to add.</param>
		/// <param name="filePath">A complete path to the PowerPoint file.</param>
		public void Append(Diagram diagram, string filePath)
		{
			// The work is done on a temporary copy, so filePath is overwritten only after Append
			// succeeds. If it fails, the original file is untouched.
			string tempFile = Path.GetTempFileName();
			try
			{
				File.Copy(filePath, tempFile, true);
				using (FileStream fs = File.Open(tempFile, FileMode.Open, FileAccess.ReadWrite))
				{
					Append(diagram, fs);
				}
				// The copy back runs after the using block has closed the stream, so the temporary
				// file is fully flushed.
				File.Copy(tempFile, filePath, true);
			}
			finally
			{
				if (File.Exists(tempFile))
					File.Delete(tempFile);
			}
		}

		/// <summary>
		/// Adds a diagram as a new slide to the data from the stream.
		/// </summary>
		/// <param name="diagram">The diagram to add.</param>
		/// <param name="stream">The existing stream to append to.</param>
		public void Append(Diagram diagram, Stream stream)
		{
			// Create a temp folder for storing data
			string outputPath = CreateWorkingDir();
			string drawingPath = CreateWorkingDir();

			// Copy the main doc stream and extract it
			string dataPath = Path.GetTempFileName();
			using (FileStream fs = File.Create(dataPath))
			{
				// The stream is copied from its current position, so it is expected to sit at the
				// start of the package.
				stream.CopyTo(fs);
			}

			try
			{
				Archive dataArchive = Archive.Open(dataPath);
				dataArchive.ExtractAll(outputPath);
				dataArchive.Close();
			}
			catch (Exception e)
			{
				throw new InvalidOperationException("Failed to open the specified PowerPoint stream for read and write.", e);
			}
			finally
			{
				if (File.Exists(dataPath))
					File.Delete(dataPath);
			}

			// Now extract the resource from the embedded drawing template
			using (Stream inputStr = GetType().Assembly.GetManifestResourceStream(
				"IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointDrawingTemplateSlide.zip"))
			{
				Archive archive = Archive.Open(inputStr);
				archive.ExtractAll(drawingPath);
				archive.Close();
			}

			// first, get the id of the slides 
			string settingsPath = Path.Combine(outputPath, "ppt/presentation.xml");
			XDocument layoutData = null;
			using (FileStream fs = File.Open(settingsPath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	layoutData = XDocument.Load(reader);
				}
			}
			int lastSlideId = 0;
			// The slide reference starts at 255, so the first new sldId is at least 256 even when
			// the list is empty or its ids are smaller.
			int lastSlideRef = 255;
			XElement listEl =
				layoutData.Descendants(Apns + "sldIdLst").FirstOrDefault();
			if (listEl != null)
			{
				// The new slide file number is the count of existing slides plus one. For example,
				// 3 slides gives slide4.xml, overwriting any file with that name.
				lastSlideId = listEl.Elements(Apns + "sldId").Count();
				foreach (var element in listEl.Elements(Apns + "sldId"))
				{
					int value;
					// Ids that are missing or non-numeric are skipped, not rejected.
					if (int.TryParse(element.Attribute("id")?.Value, out value))
					{
						lastSlideRef = Math.Max(lastSlideRef, value);
					}
				}
			}

			string contentsPath = Path.Combine(outputPath, "[Content_Types].xml");
			XDocument contentData = null;
			using (FileStream fs = File.Open(contentsPath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	contentData = XDocument.Load(reader);
				}
			}
			// The highest existing rId number is taken, and the new relationship uses the next
			// one.
			int relationship = ExtractRelationshipId(contentData);

			// We currently support a single slide; we may append a
			// new slide to the presentation that contains a diagram
			// template.

			double mmWidth = DiagramWidth;
			double mmHeight = DiagramHeight;
			
			XElement size = 
				layoutData.Descendants(Apns + "sldSz").FirstOrDefault();
			if (size != null)
			{
				// A failed parse sets the out value to 0, not the default. A slide size of 0 then
				// leads to a scale of 0 for any non-empty content.
				double.TryParse(size.Attribute("cx")?.Value, 
					NumberStyles.Any, CultureInfo.InvariantCulture, out mmWidth);
				double.TryParse(size.Attribute("cy")?.Value, 
					NumberStyles.Any, CultureInfo.InvariantCulture, out mmHeight);
			}

			string drawingTemplatePath = Path.Combine(drawingPath, 
				"ppt/slides/drawingsheet.xml");
			string relDrawingTemplatePath = Path.Combine(drawingPath, 
				"ppt/slides/_rels/drawingsheet.xml.rels");

			// Copy the slide to the folder and rename it
			int newSlideId = lastSlideId + 1;

			string curDrawingTemplatePath = Path.Combine(outputPath, 
				string.Format(CultureInfo.InvariantCulture, 
				"ppt/slides/slide{0}.xml", newSlideId));
			File.Copy(drawingTemplatePath, curDrawingTemplatePath, true);

			string curRelTemplatePath = Path.Combine(outputPath, 
				string.Format(CultureInfo.InvariantCulture, 
				"ppt/slides/_rels/slide{0}.xml.rels", newSlideId));
			File.Copy(relDrawingTemplatePath, curRelTemplatePath, true);

			Rect bounds = diagram.GetContentBounds(false, true);

			// outer left and top of diagram items bounds; may be better than content bounds for multi page export where consecutive pages
			// are depictions of the diagram on a another scale (zoom or larger/smaller page) where the positions of diagram elements differ on each page
			// Having x and y always at 0, 0 doesn't even give elements from later pages on position on the exported slide
			double xOffset = Math.Min(0, bounds.Left);
			double yOffset = Math.Min(0, bounds.Top);

			double width = bounds.Right - xOffset;
			double height = bounds.Bottom - yOffset;

			double slideWidth = Millimeters(diagram.MeasureUnit, width);
			double slideHeight = Millimeters(diagram.MeasureUnit, height);

			double scale = 1;
			// Content is scaled only down, never up, and uniformly on both axes by the tighter
			// ratio. For example, slide 9144000 by 6858000 with content 18288000 by 6858000 gives
			// xScale 0.5 and yScale 1, so the scale is 0.5.
			if (slideWidth > mmWidth || slideHeight > mmHeight)
			{
				double xScale = mmWidth / slideWidth;
				double yScale = mmHeight / slideHeight;
				scale = Math.Min(xScale, yScale);
			}

			// Add shape entries to the diagram xml
			XDocument drawingData = null;
			using (FileStream fs = 
				File.Open(curDrawingTemplatePath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	drawingData = XDocument.Load(reader);
				}
			}

			if (drawingData != null)
			{
				XElement xfrmEl = drawingData.Descendants(Apns + "spTree").FirstOrDefault();
				if (xfrmEl != null)
				{
					var remove = xfrmEl.Elements().Where(e => e.Name == (Apns + "grpSpPr") ||
						e.Name == (Apns + "xfrm")).ToList();

					xfrmEl.RemoveNodes();

					foreach (XElement e in remove)
					{
						xfrmEl.Add(e);
					}

					PopulateItems(diagram, xfrmEl, xOffset, yOffset, scale);
				}

				drawingData.Save(curDrawingTemplatePath);
			}

			// Now modify the load paths manifest
			int newRelationship = relationship + 1;
			// The relationship Id must match the r:id written in the sldId entry below, since both
			// use newRelationship.
			contentData.Root.Add(new XElement(Arns + "Relationship", 
				new XAttribute("Id",
					string.Format(CultureInfo.InvariantCulture, "rId{0}", newRelationship)),
				new XAttribute("Type",
					"http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide"),
				new XAttribute("Target", 
					string.Format(CultureInfo.InvariantCulture, "slides/slide{0}.xml", newSlideId))
				));

			if (listEl != null)
			{
				// The sldId entry is added only when the presentation already has a slide list.
				listEl.Add(new XElement(Apns + "sldId",
					new XAttribute("id", (lastSlideRef + 1)),
					new XAttribute(Aposns + "id",
						string.Format(CultureInfo.InvariantCulture, "rId{0}", newRelationship))));
			}

			// Then for the manifest files
			string manifestPath = Path.Combine(outputPath, "ppt/_rels/presentation.xml.rels");
			XDocument manifestData = null;
			using (FileStream fs = File.Open(
				manifestPath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	manifestData = XDocument.Load(reader);
				}
			}
			if (manifestData != null)
			{
				manifestData.Root.Add(new XElement(Acns + "Override",
					new XAttribute("PartName",
						string.Format(CultureInfo.InvariantCulture,
							"/ppt/slides/slide{0}.xml", newSlideId)),
					new XAttribute("ContentType",
						"application/vnd.openxmlformats-officedocument.presentationml.slide+xml")
					));

				manifestData.Save(manifestPath);
			}

			// Save the data files
			layoutData.Save(settingsPath);
			contentData.Save(contentsPath);

			// Delete the temp path
			Directory.Delete(drawingPath, true);

			// Save the compiled zip
			if (stream.CanSeek)
			{
				stream.Seek(0, SeekOrigin.Begin);
				stream.SetLength(0);
			}

			Archive newArchive = Archive.Create(stream);
			newArchive.AddFolder("", outputPath);
			newArchive.Close();

			Directory.Delete(outputPath, true);
		}

		/// <summary>
		/// Adds a diagram document as a new slides to the existing PowerPoint file.
		/// </summary>
		/// <param name="document">The diagram document to add.</param>
		/// <param name="filePath">A complete path to the output PowerPoint file.</param>
		public void Append(DiagramDocument document, string filePath)
		{
			string tempFile = Path.GetTempFileName();
			try
			{
				File.Copy(filePath, tempFile, true);
				using (FileStream fs = File.Open(tempFile, FileMode.Open, FileAccess.ReadWrite))
				{
					Append(document, fs);
				}
				File.Copy(tempFile, filePath, true);
			}
			finally
			{
				if (File.Exists(tempFile))
					File.Delete(tempFile);
			}
		}

		/// <summary>
		/// Adds a diagram document as new slides to the data from the stream.
		/// </summary>
		/// <param name="document">The diagram document to add.</param>
		/// <param name="stream">The stream to write to.</param>
		public void Append(DiagramDocument document, Stream stream)
		{
			// Sanity check
			if (document == null || document.Pages.Count == 0)
				throw new ArgumentException("DiagramDocument is empty or invalid!");

			// Create a temp folder for storing data
			string outputPath = CreateWorkingDir();
			string drawingPath = CreateWorkingDir();

			// Copy the main doc stream
			string dataPath = Path.GetTempFileName();
			using (FileStream fs = File.Create(dataPath))
			{
				stream.CopyTo(fs);
			}

			// Extract the pptx file
			try
			{
				Archive dataArchive = Archive.Open(dataPath);
				dataArchive.ExtractAll(outputPath);
				dataArchive.Close();
			}
			catch (Exception e)
			{
				throw new InvalidOperationException("Failed to open the specified PowerPoint stream for read and write.", e);
			}
			finally
			{
				if (File.Exists(dataPath))
					File.Delete(dataPath);
			}

			// Now extract the resource from the embedded drawing template
			using (Stream inputStr = GetType().Assembly.GetManifestResourceStream(
				"IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointDrawingTemplateSlides.zip"))
			{
				Archive archive = Archive.Open(inputStr);
				archive.ExtractAll(drawingPath);
				archive.Close();
			}

			// first, get the id of the slides 
			string settingsPath = Path.Combine(outputPath, "ppt/presentation.xml");
			XDocument layoutData = null;
			using (FileStream fs = File.Open(settingsPath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	layoutData = XDocument.Load(reader);
				}
			}
			int lastSlideId = 0;
			int lastSlideRef = 255;
			XElement listEl =
				layoutData.Descendants(Apns + "sldIdLst").FirstOrDefault();
			if (listEl != null)
			{
				lastSlideId = listEl.Elements(Apns + "sldId").Count();
				foreach (var element in listEl.Elements(Apns + "sldId"))
				{
					int value;
					if (int.TryParse(element.Attribute("id")?.Value, out value))
					{
						lastSlideRef = Math.Max(lastSlideRef, value);
					}
				}
			}

			string contentsPath = Path.Combine(outputPath, "[Content_Types].xml");

			XDocument contentData = null;
			using (FileStream fs = File.Open(contentsPath, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fs, settings))
				{	
				  	contentData = XDocument.Load(reader);
				}
			}
			int relationship = ExtractRelationshipId(contentData);
			
			// We currently support a single slide; we may append a
			// new slide to the presentation that contains a diagram
			// template.

			double mmWidth = DiagramWidth;
			double mmHeight = DiagramHeight;

			XElement size =
				layoutData.Descendants(Apns + "sldSz").FirstOrDefault();
			if (size != null)
			{
				double.TryParse(size.Attribute("cx")?.Value, 
					NumberStyles.Any, CultureInfo.InvariantCulture, out mmWidth);
				double.TryParse(size.Attribute("cy")?.Value, 
					NumberStyles.Any, CultureInfo.InvariantCulture, out mmHeight);
			}

			// now copy the drawing layout for each slide

			string drawingTemplatePath = Path.Combine(drawingPath, "ppt/slides/slide1.xml");
			string relDrawingTemplatePath = Path.Combine(drawingPath, "ppt/slides/_rels/slide1.xml.rels");

			for (int i = 0; i < document.Pages.Count; i++)
			{
				// Copy the slide to the folder and rename it
				int newSlideId = lastSlideId + 1 + i;

				string curDrawingTemplatePath = Path.Combine(outputPath, 
					string.Format(CultureInfo.InvariantCulture,
					"ppt/slides/slide{0}.xml", newSlideId));
				File.Copy(drawingTemplatePath, curDrawingTemplatePath, true);

				string curRelTemplatePath = Path.Combine(outputPath,
					string.Format(CultureInfo.InvariantCulture,
					"ppt/slides/_rels/slide{0}.xml.rels", newSlideId));
				File.Copy(relDrawingTemplatePath, curRelTemplatePath, true);

				DiagramPage page = document.Pages[i];
				Rect bounds = page.GetContentBounds(false, true);

				// outer left and top of diagram items bounds; may be better than content bounds for multi page export where consecutive pages
				// are depictions of the diagram on a another scale (zoom or larger/smaller page) where the positions of diagram elements differ on each page
				// Having x and y always at 0, 0 doesn't even give elements from later pages on position on the exported slide
				double xOffset = Math.Min(0, bounds.Left);
				double yOffset = Math.Min(0, bounds.Top);

				double width = bounds.Right - xOffset;
				double height = bounds.Bottom - yOffset;

				double slideWidth = Millimeters(page.MeasureUnit, width);
				double slideHeight = Millimeters(page.MeasureUnit, height);

				// The scale is computed per page against the existing slide size, so each page is
				// fitted independently.
				double scale = 1;
				if (slideWidth > mmWidth || slideHeight > mmHeight)
				{
					double xScale = mmWidth / slideWidth;
					double yScale = mmHeight / slideHeight;
					scale = Math.Min(xScale, yScale);
				}

				// Add shape entries to the diagram xml
				XDocument drawingData = null;
				using (FileStream fs = File.Open(curDrawingTemplatePath, 
					FileMode.Open, FileAccess.ReadWrite))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(fs, settings))
					{	
					  	drawingData = XDocument.Load(reader);
					}
				}

				if (drawingData != null)
				{
					XElement xfrmEl = drawingData.Descendants(Apns + "spTree").FirstOrDefault();
					if (xfrmEl != null)
					{
						var remove = xfrmEl.Elements().Where(e => e.Name == (Apns + "grpSpPr") ||
							e.Name == (Apns + "xfrm")).ToList();

						xfrmEl.RemoveNodes();

						foreach (XElement e in remove)
						{
							xfrmEl.Add(e);
						}

						PopulateItems(page, xfrmEl, xOffset, yOffset, scale);
					}

					drawingData.Save(curDrawingTemplatePath);
				}

				// Now modify the load paths manifest
				int newRelationship = relationship + i + 1;
				contentData.Root.Add(new XElement(Arns + "Relationship",
					new XAttribute("Id",
						string.Format(CultureInfo.InvariantCulture,
							"rId{0}", newRelationship)),
					new XAttribute("Type",
						"http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide"),
					new XAttribute("Target",
						string.Format(CultureInfo.InvariantCulture,
							"slides/slide{0}.xml", newSlideId))
					));

				if (listEl != null)
				{
					listEl.Add(new XElement(Apns + "sldId", 
						new XAttribute("id", lastSlideRef + i + 1),
						new XAttribute(Aposns + "id",
							string.Format(CultureInfo.InvariantCulture, "rId{0}", newRelationship))));
				}

				// Then for the manifest files
				string manifestPath = Path.Combine(outputPath, "ppt/_rels/presentation.xml.rels"); 
				XDocument manifestData = null;
				using (FileStream fs = File.Open(manifestPath, FileMode.Open, FileAccess.ReadWrite))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(fs, settings))
					{	
					  	manifestData = XDocument.Load(reader);
					}
				}
				if (manifestData != null)
				{
					manifestData.Root.Add(new XElement(Acns + "Override",
						new XAttribute("PartName",
							string.Format(CultureInfo.InvariantCulture, 
							"/ppt/slides/slide{0}.xml", newSlideId)),
						new XAttribute("ContentType",
							"application/vnd.openxmlformats-officedocument.presentationml.slide+xml")
						));

					manifestData.Save(manifestPath);
				}
			}
			
			// Save common data files
			layoutData.Save(settingsPath);
			contentData.Save(contentsPath);

			// Delete the temp path
			Directory.Delete(drawingPath, true);

			// Save compiled zip
			if (stream.CanSeek)
			{
				stream.Seek(0, SeekOrigin.Begin);
				stream.SetLength(0);
			}

			Archive newArchive = Archive.Create(stream);
			newArchive.AddFolder("", outputPath);
			newArchive.Close();

			Directory.Delete(outputPath, true);
		}
	}
}
