/*
 * Reads a .vsdx package, which is a zip archive of XML parts, and rebuilds its pages as diagram
 * nodes and links. An import opens the archive, loads the optional theme into color arrays and
 * fill style builders, and loads every master shape into knownShapes keyed by master ID. It then
 * hands each page element to an IPageProcessor, which sizes the target and calls back into
 * ProcessPage. ProcessPage turns page shapes into nodes or links through ImportVisioNodes, wires
 * links to nodes from the Connect records, and applies the collected link points last. Positions
 * are shifted by the shared inkX, inkY and inkSize state, which the processors set before each
 * page, and every created item can be inspected or replaced through the ImportItem event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace IxvoTran.Diagramming.Import
{
	// The importer's own shape record (global namespace), not the core's IxvoTran.Diagramming.ShapeData.
	using ShapeData = global::ShapeData;

	/// <summary>
	/// Imports Visio 2013 .vsdx files.
	/// </summary>
	public class Visio2013Importer
	{
		public Visio2013Importer()
		{
			// Defaults to one page per row, so a multi-page import into a single Diagram stacks
			// the pages vertically unless this is changed.
			PagesPerRow = 1;
		}

		/// <summary>
		/// Gets or sets how many pages of the .vsdx file will be imported in a Diagram.
		/// </summary>
		/// <remarks>
		/// This property is used only when pages are imported in the same diagram.
		/// </remarks>
		public int PagesPerRow
		{
			get
			{
				return pagesPerRow;
			}
			set
			{
				pagesPerRow = value;
			}
		}
		private int pagesPerRow;

		/// <summary>
		/// Imports Visio 2013 .vsdx file to a new DiagramDocument.
		/// Diagram pages will have the same size and orientation as the
		/// diagram pages in the .vsdx file
		///</summary>
		/// <param name="filePath">.vsdx file path.</param>
		public DiagramDocument Import(string filePath)
		{
			var doc = new DiagramDocument();
			// Delegates to the overload that resets the ink offset and builds one DiagramPage per
			// Visio page.
			Import(filePath, doc);
			
			return doc;
		}

		/// <summary>
		/// Imports a .vsdx file to an existing Document. Diagram pages will
		/// have the same size and orientation as the diagram pages in the .vsdx file
		/// </summary>
		/// <param name="filePath">.vsdx file path.</param>
		/// <param name="document">Document to deserialize to.</param>
		public void Import(string filePath, DiagramDocument document)
		{
			// Each page goes to its own DiagramPage, so the ink offset stays at its reset value of
			// zero for every page and only inkSize changes between pages.
			ResetInk();

			var builder = new DocumentPageProcessor(document);
			Import(filePath, builder);
		}

		/// <summary>
		/// Imports *.vsdx file in a Diagram. If there is more than 1 page in the
		/// diagram pages in the .vsdx file, all pages are placed side by side
		/// in the specified diagram.
		/// </summary>
		/// <param name="filePath">File path.</param>
		/// <param name="diagram">Diagram to import to.</param>
		public void Import(string filePath, Diagram diagram)
		{
			// All pages share one diagram here, so the offset must start at the origin; a previous
			// import would otherwise shift the first page.
			ResetInk();
            // Undo is switched off so the bulk changes below are not recorded, and the finally
            // block restores the caller's setting even when the import throws.
            bool undoEnabled = diagram.UndoManager.UndoEnabled;
            diagram.UndoManager.UndoEnabled = false;
			try
			{

            diagram.BackBrush = new Drawing.SolidBrush(Colors.White);
			diagram.MeasureUnit = MeasureUnit.Millimeter;
            // Existing items are removed, so afterwards the diagram holds only the imported pages.
            diagram.ClearAll();
			var builder = new DiagramPageProcessor(diagram);

			// The import runs first because the style brush set next depends on theme fields that
			// are only filled while the package is read.
			this.Import(filePath, builder);
			((DiagramItemStyle)diagram.ShapeNodeStyle).Brush = GetBackgroundBrush();
			diagram.GetContentBounds(false, false);
			// ContentSize grows with every page the processor places, so the bounds cover all
			// pages in their rows; with no pages it stays at its initial 297 by 210.
			diagram.Bounds = new Rect(new Point(0, 0), builder.ContentSize);
			}
			finally
			{
				diagram.UndoManager.UndoEnabled = undoEnabled;
			}
		}

		/// <summary>
		/// Resets the running page offset used to place pages inside one Diagram.
		/// </summary>
		private void ResetInk()
		{
			inkX = inkY = 0;
		}

		/// <summary>
		/// Raised once per imported shape after its item is built; a handler may replace args.Item,
		/// and the replacement is what ends up in the diagram and in the connection lookup.
		/// </summary>
		public event EventHandler<ImportItemEventArgs> ImportItem;

		/// <summary>
		/// Order matters: the theme must be read before pages so fill styles and variation colors
		/// exist, and masters must be loaded before pages because page shapes look them up by
		/// master ID.
		/// </summary>
		private void Import(string path, IPageProcessor builder)
		{
			// Fresh per import, so master IDs from an earlier package never leak into this one.
			knownShapes = new Dictionary<string, ShapeData>();

			// The archive is kept in a field because ProcessPage opens page parts from it during
			// the page loop; it is disposed in the finally block once all pages are done.
			zipFile = ZipFile.Open(path, ZipArchiveMode.Read);
			try
			{

			// set theme manager
			if (zipFile.GetEntry(theounePath) != null)
			{
				// The theme part is optional; without it colors2 and fillStyles are not set here,
				// and node fills and the background brush take their non-theme paths.
				using (Stream stream = GetZipFileStream(zipFile, theounePath))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(stream);
					// This manager carries the a and t prefixes that the theme lookups need; it is
					// replaced by the masters manager right after.
					nsMgr = new XmlNamespaceManager(doc.NameTable);
					nsMgr.AddNamespace("v", threeOh);
					nsMgr.AddNamespace("a", aDotNamespace); // for theme colors
					nsMgr.AddNamespace("t", threeOhTheme); // for theme styles

					SetTheme(doc, nsMgr);
				}
			}

			// preload all master shapes - first iteration
			using (Stream stream = GetZipFileStream(zipFile, "visio/masters/masters.xml"))
			{
				XmlDocument masters = new XmlDocument();
				masters.Load(stream);

				// From here on nsMgr knows only the v prefix, which is all that master and page
				// queries use.
				nsMgr = new XmlNamespaceManager(masters.NameTable);
				nsMgr.AddNamespace("v", threeOh);

				// Master parts are opened by position: the first Master element reads master1.xml,
				// the second master2.xml, whatever their IDs are.
				int counter = 1;
				foreach (XmlElement element in masters.SelectNodes("//v:Masters/v:Master", nsMgr))
				{
					// NameU is preferred over Name; the result becomes the shape's Text and drives
					// link detection and shape mapping later. With neither attribute it stays
					// empty.
					string nameU = "";
					if (element.Attributes["NameU"] != null) {
						nameU = element.Attributes["NameU"].Value;
                    } else if (element.Attributes["Name"] != null) {
						nameU = element.Attributes["Name"].Value;
                    }
					string id = string.Format("visio/masters/master{0}.xml", counter++);

					using (Stream shapeStream = GetZipFileStream(zipFile, id))
					{
						XmlDocument mastersDoc = new XmlDocument();
						mastersDoc.Load(shapeStream);

						// Only the first top-level shape of each master is loaded; its nested
						// shapes come in through the group recursion in LoadMasterShape.
						XmlElement masterElement = (XmlElement)mastersDoc.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape", nsMgr);
						ShapeData shape = LoadMasterShape(masterElement, nameU);

						// Keyed by the Master element's ID, which page shapes reference in their
						// Master attribute; a duplicate ID overwrites the earlier entry.
						knownShapes[element.Attributes["ID"].Value] = shape;

						XmlAttribute hiddenAttr = element.Attributes["Hidden"];
						// A master marked Hidden makes every page shape based on it invisible
						// later in ImportVisioNodes.
						if (hiddenAttr != null && hiddenAttr.Value == "1") {
							shape.IsPlaceholder = true;
						}
					}
				}
			}

			// use loaded shapes from masters.xml in page1.xml
			using (Stream stream = GetZipFileStream(zipFile, "visio/pages/pages.xml"))
			{
				XmlDocument pages = new XmlDocument();
				pages.Load(stream);
				
				XmlNamespaceManager pagesNsMgr = new XmlNamespaceManager(pages.NameTable);
				pagesNsMgr.AddNamespace("v", threeOh);
				// Page parts are opened by position too: ProcessPage formats page{0} with this
				// counter, so the first Page element reads page1.xml.
				pageCounter = 1;
				foreach (XmlElement element in pages.SelectNodes("//v:Pages/v:Page", pagesNsMgr))
				{
					// The processor sets inkSize and any offset, then calls back into ProcessPage.
					builder.ProcessPage(element, this);
				}
			}

			}
			finally
			{
				zipFile.Dispose();
			}
		}

		/// <summary>
		/// Builds a ShapeData from a master shape's cells; several fields hold Visio cells under
		/// other names, and ImportVisioNodes reads them back the same way.
		/// </summary>
		private ShapeData LoadMasterShape(XmlElement element, string nameU)
		{
			ShapeData shape = new ShapeData();
			// Only the top master keeps its name here; nested children get empty text, so they
			// never match connector names or the classNames table.
			shape.Text = nameU;
			shape.SourceElement = element;

			XmlAttribute idAttr = element.Attributes["ID"];
			if (idAttr != null) {
				// The child ID is what page shapes name in their MasterShape attribute, found
				// later by FindChildByName.
				shape.Name = idAttr.Value;
			}

			foreach (XmlElement cell in element.SelectNodes("v:Cell", nsMgr))
			{
				// The Width cell is stored in Height and Height in Width; ImportVisioNodes builds
				// its default rectangle as (masterShape.Height, masterShape.Width), which puts
				// them back in width, height order.
				if (cell.Attributes["N"].Value == "Width") {
					shape.Height = GetCellAttributeValueFromInches(cell);
				}

				if (cell.Attributes["N"].Value == "Height") {
					shape.Width = GetCellAttributeValueFromInches(cell);
				}

				// IsHidden and IsLocked carry the master's FlipX and FlipY flags, which
				// ImportVisioNodes uses as default link flips.
				if (cell.Attributes["N"].Value == "FlipX") {
					shape.IsHidden = cell.Attributes["V"].Value == "1";
				}

				if (cell.Attributes["N"].Value == "FlipY") {
					shape.IsLocked = cell.Attributes["V"].Value == "1";
				}

				// Left and Top carry the master's local pin in millimeters, used as the default
				// LocPinX and LocPinY for links.
				if (cell.Attributes["N"].Value == "LocPinX") {
					shape.Left = GetCellAttributeValueFromInches(cell);
				}

				if (cell.Attributes["N"].Value == "LocPinY") {
					shape.Top = GetCellAttributeValueFromInches(cell);
				}

				// The cell is in radians; the result is negated degrees, so 1.5708 becomes about
				// -90.
				if (cell.Attributes["N"].Value == "Angle")
				{
					shape.Rotation = -(double.Parse(cell.Attributes["V"].Value,
						System.Globalization.CultureInfo.InvariantCulture) * 180 / Math.PI);
				}
			}

			var groupAttr = element.Attributes["Type"];
			// Group masters are walked recursively so nested page shapes can find their sub-master
			// by name.
			if (groupAttr != null && groupAttr.Value == "Group")
			{
				shape.Children = new List<ShapeData>();
				foreach (XmlElement child in element.SelectNodes("v:Shapes/v:Shape", nsMgr))
				{
					var childShape = LoadMasterShape(child, "");
					shape.Children.Add(childShape);
				}
			}

			return shape;
		}

		/// <summary>
		/// Reads one page part and builds its items into the target; the three dictionaries live
		/// only for this page, so Connect records can only wire shapes on the same page.
		/// </summary>
		private void ProcessPage(XmlElement element, Diagram diagram)
		{
			string pageId = string.Format(page, pageCounter++);

			using (Stream stream = GetZipFileStream(zipFile, pageId))
			{
				diagram.BackBrush = new Drawing.SolidBrush(Colors.White);

				XmlDocument doc = new XmlDocument();
				doc.Load(stream);

				// Maps Visio shape IDs to the created items so Connect records, which name sheets
				// by ID, can find them.
				var transformers = new Dictionary<string, DiagramItem>();
				// Link points and shapes are collected here and applied only after the connections
				// below are wired.
				var controlPoints = new Dictionary<DiagramLink, List<Point>>();
				var linkShapes = new Dictionary<DiagramLink, LinkShape>();

				XmlNodeList list = doc.SelectNodes("//v:PageContents/v:Shapes/v:Shape", nsMgr);
				// Top-level shapes have no parent master and no parent ShapeData; groups recurse
				// from inside ImportVisioNodes.
				ImportVisioNodes(list, transformers, linkShapes, controlPoints, diagram, null, null);

				foreach (XmlElement el in doc.SelectNodes("//v:PageContents/v:Connects/v:Connect", nsMgr))
				{
					string fromSheet = el.Attributes["FromSheet"].Value;
					string toSheet = el.Attributes["ToSheet"].Value;
					// Records whose sheets produced no item on this page are skipped.
					if (transformers.ContainsKey(fromSheet) && transformers.ContainsKey(toSheet))
					{
						DiagramLink first = transformers[fromSheet] as DiagramLink;
						DiagramNode second = transformers[toSheet] as DiagramNode;
						// Only link-to-node pairs are wired; a Connect whose FromSheet is a node
						// or whose ToSheet is a link is ignored.
						if (first != null && second != null)
						{
							// A FromCell starting with Begin, such as BeginX, sets the link's
							// origin; any other cell name sets its destination.
							if (el.Attributes["FromCell"].Value.StartsWith("Begin")) {
								first.Origin = second;
							} else {
								first.Destination = second;
							}
						}
					}
				}

				// Iterates every link in the target, including links from earlier pages in the
				// same Diagram, but only links in controlPoints, which are this page's, are
				// touched.
				foreach (DiagramLink link in diagram.Links)
				{
					if (link != null && controlPoints.ContainsKey(link))
					{
						List<Point> pts2 = controlPoints[link];
						
						// set it as a self loop
						if (!(link.Origin is DummyNode) && link.Origin == link.Destination) { 
							// A link whose origin and destination are the same real node gets
							// three segments as a self loop before its points are replaced.
							link.SegmentCount = 3;
                        }

						// The stored shape, Polyline or Bezier as decided in ImportVisioNodes, is
						// set before the stored points are copied in and UpdateFromPoints is
						// called.
						link.Shape = linkShapes[link];
						link.ControlPoints.Clear();
						link.ControlPoints.AddRange(pts2);
						link.UpdateFromPoints(false);
					}
				}
			}
		}

		/// <summary>
		/// Turns each shape element into a DiagramLink or a ShapeNode, raises ImportItem, records
		/// the item under its ID, and recurses into group shapes with the new node as parentMaster
		/// and the master's ShapeData as parentShape, so children are placed relative to the group
		/// and resolve sub-masters through it.
		/// </summary>
		private void ImportVisioNodes(XmlNodeList list, 
				Dictionary<string, DiagramItem> transformers,
				Dictionary<DiagramLink, LinkShape> linkShapes, 
				Dictionary<DiagramLink, List<Point>> controlPoints, 
				Diagram diagram, 
				DiagramNode parentMaster,
				ShapeData parentShape)
		{
			foreach (XmlElement element in list)
			{
				DiagramItem transformer = null;
				ShapeData masterShape = null;

				// A Master attribute names a top-level master; a shape inside a group instead
				// names a child of its parent's master through MasterShape. A Master ID missing
				// from knownShapes throws KeyNotFoundException.
				if (element.Attributes["Master"] != null) {
					masterShape = knownShapes[element.Attributes["Master"].Value];
				} else if (parentShape != null && element.Attributes["MasterShape"] != null) {
					masterShape = parentShape.FindChildByName(element.Attributes["MasterShape"].Value);
				}

				// With no master the shape name is empty, which matches no connector prefix and no
				// classNames entry.
				string itemShape = masterShape != null ? masterShape.Text : "";

				// is the shape a link?
				if (itemShape.StartsWith("Dynamic connector") || itemShape.StartsWith("Line-curve connector") || HasConnectionExtremities(element))
				{
					// Link detection uses the master name prefixes or, for shapes without such a
					// master, the cell and geometry test in HasConnectionExtremities.
					DiagramLink link = diagram.Factory.CreateDiagramLink(new Point(), new Point());

					List<Point> pts = new List<Point>();
					Point beginPt = link.StartPoint;
					Point endPt = link.EndPoint;
					Point center = new Point();
					double angle = 0;
					
					// NaN marks a missing PinX or PinY so the midpoint fallback below can tell it
					// apart from a real zero.
					double pinX = double.NaN;
					double pinY = double.NaN;

					double beginX = 0;
					double beginY = 0;
					double endX = 0;
					double endY = 0;

					// Master values are defaults that the shape's own cells override in the loop
					// below.
					double locPinX = masterShape != null ? masterShape.Left : 0;
					double locPinY = masterShape != null ? masterShape.Top : 0;
					bool flipX = masterShape != null ? masterShape.IsHidden : false;
					bool flipY = masterShape != null ? masterShape.IsLocked : false;
					// center ends as pin minus local pin on X and pin plus local pin on Y; it is
					// the origin that geometry row offsets are added to, and Y adds because page Y
					// is flipped.
					center.X -= locPinX;
					center.Y += locPinY;

					foreach (XmlElement cell in element.SelectNodes("v:Cell", nsMgr))
					{
						if (cell.Attributes["N"].Value == "FlipX") {
							flipX = cell.Attributes["V"].Value == "1";
						}

						if (cell.Attributes["N"].Value == "FlipY") {
							flipY = cell.Attributes["V"].Value == "1";
						}

						if (cell.Attributes["N"].Value == "BeginX")
						{
							beginX = GetCellAttributeValueFromInches(cell);
							beginPt.X = inkX + beginX;
						}
						if (cell.Attributes["N"].Value == "BeginY")
						{
							beginY = GetCellAttributeValueFromInches(cell);
							// Visio Y grows upward, so it is flipped against the page height: with
							// inkY 0 and a 210 mm page, BeginY of 1 inch (25.4 mm) gives 184.6.
							beginPt.Y = inkY + inkSize.Height - beginY;
						}
						if (cell.Attributes["N"].Value == "EndX")
						{
							endX = GetCellAttributeValueFromInches(cell);
							endPt.X = inkX + endX;
						}
						if (cell.Attributes["N"].Value == "EndY")
						{
							endY = GetCellAttributeValueFromInches(cell);
							endPt.Y = inkY + inkSize.Height - endY;
						}
						if (cell.Attributes["N"].Value == "PinX")
						{
							// if the link is not a group
							if (parentMaster == null) {
								// Top-level shapes are placed relative to the page offset; shapes
								// in a group are placed relative to the group node's left edge.
								pinX = inkX + GetCellAttributeValueFromInches(cell);
							} else
							{
								var parentBounds = parentMaster.Bounds;
								pinX = parentBounds.X + GetCellAttributeValueFromInches(cell);
							}
							center.X += pinX;
						}

						if (cell.Attributes["N"].Value == "PinY")
						{
							if (parentMaster == null) {
								// Nested shapes flip against the group's bottom edge, matching the
								// page flip used for top-level ones.
								pinY = inkY + inkSize.Height - GetCellAttributeValueFromInches(cell);
							} else
							{
								var parentBounds = parentMaster.Bounds;
								pinY = parentBounds.Bottom - GetCellAttributeValueFromInches(cell);
							}
							center.Y += pinY;
						}

						if (cell.Attributes["N"].Value == "LocPinX")
						{
							// The master's local pin was subtracted at the start; it is undone
							// before the shape's own value is applied, so the order of the cells
							// does not matter.
							center.X += locPinX;
							locPinX = GetCellAttributeValueFromInches(cell);
							center.X -= locPinX;
						}

						if (cell.Attributes["N"].Value == "LocPinY")
						{
							center.Y -= locPinY;
							locPinY = GetCellAttributeValueFromInches(cell);
							center.Y += locPinY;
						}

						if (cell.Attributes["N"].Value == "Angle")
						{
							// Kept in radians; converted only when rotating the points below.
							angle = double.Parse(cell.Attributes["V"].Value, System.Globalization.CultureInfo.InvariantCulture);
						}
					}

					// Here if PinX has not been found in the Cells, Visio calculates
					// PinX as an average between the first and last points.
					if (double.IsNaN(pinX)) 
					{
						// Example: begin at x 10 and end at x 50 give pinX 30.
						pinX = (beginPt.X + endPt.X)/2;
						center.X += pinX;
					}

					// Same for PinY
					if (double.IsNaN(pinY))
					{
						pinY = (beginPt.Y + endPt.Y)/2;
						center.Y += pinY;
					}

					// A flipped shape mirrors its geometry around the local pin, so the origin
					// moves by twice the local pin and GetPointFromInkProperties then negates the
					// row offsets.
					if (flipX) center.X += 2 * locPinX;
					if (flipY) center.Y -= 2 * locPinY;


					// Only the first Geometry section is used.
					XmlElement geometry = (XmlElement)element.SelectSingleNode("v:Section[@N='Geometry'][1]", nsMgr);

					if (geometry != null)
					{
						foreach (XmlElement row in geometry.SelectNodes("v:Row", nsMgr))
						{
							// Do we have a null Del attribute tag?
							var del = row.Attributes["Del"];
							// Rows with Del set to 1 are skipped.
							if (del == null || del.Value != "1")
							{
								var rowType = row.Attributes["T"].Value;

								// A MoveTo or SplineStart row replaces the start point taken from
								// the Begin cells; LineTo and SplineKnot rows add points, and
								// other row types are ignored.
								if (rowType == "MoveTo" || rowType == "SplineStart")
								{
									beginPt = GetPointFromInkProperties(center, flipX, flipY, row, nsMgr);
								}
								else if (rowType == "LineTo" || rowType == "SplineKnot")
								{
									var ctrlPt = GetPointFromInkProperties(center, flipX, flipY, row, nsMgr);
									pts.Add(ctrlPt);
								}
							}
						}
					}
					
					// The start point always leads the list; with no drawn rows the link falls
					// back to a straight line from begin to end.
					pts.Insert(0, beginPt);
					if (pts.Count == 1)
						pts.Add(endPt);

					// A non-zero Angle rotates every point about the pin by the negated angle in
					// degrees, so 0.5236 radians turns the points by about -30 degrees.
					if (angle != 0)
					{
						if (HasSplineStart(element))
						{
							pts.Insert(0, center);
							pts.Insert(0, center);
						}
						var ptr = pts.ToArray();
						var m = new Drawing.MauiMatrix();

						m.RotateAt((double)(-angle * 180 / Math.PI), new Point(pinX, pinY));

						// rotate
						m.TransformPoints(ptr);

						pts.Clear();
						pts.AddRange(ptr);
					}

					// Every link is a polyline unless its first Geometry section has a SplineStart
					// row, in which case it becomes Bezier; the map entry is what ProcessPage
					// applies later.
					linkShapes[link] = LinkShape.Polyline;
					link.Text = GetText(element, nsMgr);
					if (HasSplineStart(element))
					{
						link.Shape = LinkShape.Bezier;
						linkShapes[link] = LinkShape.Bezier;
					}

					controlPoints[link] = pts;

					transformer = link;

					// if it's not a link
				}
				else
				{
					ShapeNode node = new ShapeNode();

					// Without a master the node starts at 20 by 20; the cells below override size
					// and position.
					Rect bounds = masterShape != null
						? new Rect(inkX, inkY, masterShape.Height, masterShape.Width)
						: new Rect(inkX, inkY, 20, 20);
					// Minus one means no quick style cell was seen, which fails the range test
					// below.
					int quickStyleFillColor = -1;
					int quickStyleFillMatrix = -1;

					// The master's rotation is the default; the shape's own Angle cell replaces
					// it.
					double rotationAngle = 0;
					if (masterShape != null)
					{
						rotationAngle = masterShape.Rotation;
                    }

					foreach (XmlElement cell in element.SelectNodes("v:Cell", nsMgr))
					{
						string cellName = cell.Attributes["N"].Value;
						// PinX and PinY give the shape's center, using the page offset and flipped
						// page Y at top level, or the group node's left and bottom edges inside a
						// group.
						if (cellName == "PinX")
						{
							if (parentMaster == null) {
								bounds.X = inkX + GetCellAttributeValueFromInches(cell);
							} else
							{
								var parentBounds = parentMaster.Bounds;
								bounds.X = parentBounds.X + GetCellAttributeValueFromInches(cell);
							}
						}

						if (cellName == "PinY")
						{
							if (parentMaster == null) {
								bounds.Y = inkY + inkSize.Height - GetCellAttributeValueFromInches(cell);
							} else
							{
								var parentBounds = parentMaster.Bounds;
								bounds.Y = parentBounds.Bottom - GetCellAttributeValueFromInches(cell);
							}
						}

						// Fill cells are applied in document order, so a later FillPattern of 0
						// overrides an earlier FillForegnd, and the theme quick style below can
						// override both.
						if (cellName == "FillForegnd")
						{
							node.Brush = GetBrushByFillForeg(cell);
						}

						if (cellName == "FillGradientEnabled" && cell.Attributes["V"].Value == "1") {
							node.Brush = GetBrushForGradient(element, nsMgr);
                        }

						if (cellName == "FillPattern" && cell.Attributes["V"].Value == "0")
						{
							node.Brush = new Drawing.SolidBrush(Colors.Transparent);
							node.ShadowBrush = new Drawing.SolidBrush(Colors.Transparent);
						}

						// A LinePattern of 0 hides the outline with a transparent zero-width pen.
						if (cellName == "LinePattern" && cell.Attributes["V"].Value == "0") {
							node.Pen = new Drawing.Pen(Colors.Transparent, 0);
						}

						if (cellName == "QuickStyleFillColor") {
							quickStyleFillColor = int.Parse(cell.Attributes["V"].Value);
						}

						if (cellName == "QuickStyleFillMatrix") {
							quickStyleFillMatrix = int.Parse(cell.Attributes["V"].Value);
						}

						if (cellName == "Angle") {
							rotationAngle = -(double.Parse(cell.Attributes["V"].Value, System.Globalization.CultureInfo.InvariantCulture) * 180 / Math.PI);
						}

						if (cell.Attributes["N"].Value == "Width") {
							bounds.Width = GetCellAttributeValueFromInches(cell);
						}

						if (cell.Attributes["N"].Value == "Height") {
							bounds.Height = GetCellAttributeValueFromInches(cell);
						}
					}

					// A zero width becomes 40 and a zero height copies the width, so a master with
					// no size gives a 40 by 40 node.
					if (bounds.Width == 0) {
                        bounds.Width = 40;
                    }
                    if (bounds.Height == 0) {
                        bounds.Height = bounds.Width;
                    }

					// Define the geometry as centered around the requested point
					bounds.X -= bounds.Width/2;
					// Pins mark the center, so half the size is subtracted: pin y 100 with height
					// 30 gives a top of 85.
					bounds.Y -= bounds.Height/2;
					node.Bounds = bounds;

					if (rotationAngle != 0)
					{
						node.RotationAngle = (float)rotationAngle;
                    }

					// Master names first go through the classNames table; other names are tried as
					// shape IDs directly, with Rectangle when none match.
					if (classNames.ContainsKey(itemShape)) {
						node.Shape = Shape.FromId(classNames[itemShape]);
					} else {
						node.Shape = Shape.FromId(itemShape) ?? Shapes.Rectangle;
                    }

					node.Text = GetText(element, nsMgr, true);
					node.TextFormat = new Drawing.StringFormat { Alignment = Drawing.StringAlignment.Center, LineAlignment = Drawing.StringAlignment.Center };
					node.RotateText = true;

					// Quick style color 200 to 206 selects one of the seven theme variation
					// colors, and the 1-based fill matrix picks a fill style: color 202 with
					// matrix 3 uses colors2[2] and fillStyles[2]. Both theme parts must have been
					// loaded.
					if (quickStyleFillColor >= 200 && quickStyleFillColor < 207 && quickStyleFillMatrix > 0 && colors2 != null && fillStyles != null)
					{
						var baseColor = colors2[quickStyleFillColor - 200];
						node.Brush = fillStyles[quickStyleFillMatrix - 1].CreateBrush(baseColor);
					}

					// A shape with no Geometry section, neither its own nor its master's, draws
					// only its text, so the node is made transparent.
					if (!ContainsGeom(element))
					{
						if (masterShape == null || !ContainsGeom(masterShape.SourceElement))
						{
							node.Transparent = true;
						}
					}

					diagram.Items.Add(node);
					transformer = node;
				}

				// The master's hidden flag was set while loading masters.
				if (masterShape != null && masterShape.IsPlaceholder) {
					transformer.Visible = false;
				}

				// The event sees the page element and the master element and name, and may return
				// a different item.
				var updated = FireItemEvent(element,  masterShape != null? masterShape.SourceElement : null, masterShape != null ? masterShape.Text : "", transformer, nsMgr);

				// A replaced item swaps places in the diagram, so the replacement, not the
				// original, is connected and attached below.
				if (updated != transformer)
				{
					diagram.Items.Remove(transformer);
					diagram.Items.Add(updated);
					transformer = updated;
				}

				// A duplicate ID overwrites the earlier entry, so Connect records then reach the
				// later item.
				transformers[element.Attributes["ID"].Value] = transformer;

				if (parentMaster != null)
				{
					// Nested nodes are attached to the group node so they follow it; nested links
					// are not attached.
					var node = transformer as DiagramNode;
					if (node != null) {
						node.AttachTo(parentMaster, AttachToNode.TopLeft);
					}
				}

				// The new item is passed as parent only if it is a node, together with the master
				// ShapeData so children can resolve MasterShape names.
				if (element.Attributes["Type"] != null && element.Attributes["Type"].Value == "Group")
				{
					XmlNodeList list2 = element.SelectNodes("v:Shapes/v:Shape", nsMgr);
					this.ImportVisioNodes(list2, transformers, linkShapes, controlPoints, diagram, transformer as DiagramNode, masterShape);
				}
			}
		}

		/// <summary>
		/// Checks for a first Geometry section; a null element, such as the SourceElement of a
		/// missing master, counts as having none.
		/// </summary>
		private bool ContainsGeom(XmlElement element)
		{
			if (element == null) {
				return false;
			}
			return element.SelectSingleNode("v:Section[@N='Geometry'][1]", nsMgr) != null;
		}

		/// <summary>
		/// Shared by all queries; it holds the namespace manager of the last part set up, which
		/// after the masters step has only the v prefix.
		/// </summary>
		private XmlNamespaceManager nsMgr;
		/// <summary>
		/// Maps Visio master names to shape IDs; filled once by the static constructor.
		/// </summary>
		private static Dictionary<string, string> classNames;
		/// <summary>
		/// Master ShapeData keyed by master ID, rebuilt on every import.
		/// </summary>
		private Dictionary<string, ShapeData> knownShapes;
		/// <summary>
		/// colors1 holds the twelve scheme colors in the clrSchemes order of SetTheme; colors2 to
		/// colors4 and accentColors hold up to four variation schemes of seven colors each.
		/// </summary>
		private Color[] colors1;
		private Color[] colors2;
		private Color[] colors3;
		private Color[] colors4;
		private Color[] accentColors;
		/// <summary>
		/// Fill style builders from the theme's fillStyleLst in document order; quick style
		/// matrices and the background index select them.
		/// </summary>
		private List<FillBrushBuilder> fillStyles;
		private static Microsoft.Maui.Graphics.Converters.ColorTypeConverter colorConverter = new ColorTypeConverter();
		/// <summary>
		/// Zero-based index of the background fill style, taken from the first varStyle fillIdx.
		/// </summary>
		private int backStyleIndex;

		// in millimeters
		private double inkX, inkY;

		private ZipArchive zipFile;

		/// <summary>
		/// Next page part number, reset per import.
		/// </summary>
		private int pageCounter;

		/// <summary>
		/// Current page size; ProcessPage flips Y against its Height.
		/// </summary>
		private SizeF inkSize;

		private double GetCellAttributeValueFromInches(XmlElement cell)
		{
			return ConvertAttributeValueToInches(cell.Attributes["V"]);
		}

		/// <summary>
		/// Parses with the invariant culture so a period is always the decimal separator, then
		/// passes the number through MeasureUnit.Inch.Convert with millimeters as the target.
		/// </summary>
		private double ConvertAttributeValueToInches(XmlAttribute att)
		{
			return (double)MeasureUnit.Inch.Convert(double.Parse(att.Value, System.Globalization.CultureInfo.InvariantCulture),
				MeasureUnit.Millimeter);
		}
		
		// returns the control points in default page units.
		private Point GetPointFromInkProperties(Point pt, bool flipX, bool flipY, XmlElement row, XmlNamespaceManager nm)
		{
			// Adds the row's X cell to the start point and subtracts its Y cell, since page Y is
			// flipped, and a flip negates the offset: center (30, 169.2) with row X 10 and Y 5
			// gives (40, 164.2), or (20, 164.2) with flipX.
			foreach (XmlElement xmlElement in row.SelectNodes("v:Cell", nm))
			{
				if (xmlElement.Attributes["N"].Value == "X")
				{
					pt.X += GetCellAttributeValueFromInches(xmlElement) * (flipX ? -1 : 1);
				}
				else if (xmlElement.Attributes["N"].Value == "Y")
				{
					pt.Y -= GetCellAttributeValueFromInches(xmlElement) * (flipY ? -1 : 1);
				}
			}

			return pt;
		}

		/// <summary>
		/// Joins the direct text children of the Text element, so inline child elements are left
		/// out; with no Text element it joins the V values of every cell in the first Field
		/// section, and returns an empty string when neither exists.
		/// </summary>
		private string GetText(XmlElement element, XmlNamespaceManager mgr, bool buildFromFields = false)
		{
			XmlNode textEl = element.SelectSingleNode("v:Text", mgr);
			if (textEl != null)
			{
				StringBuilder builder = new StringBuilder();
				foreach (XmlNode childNode in textEl.ChildNodes)
				{
					XmlText text = childNode as XmlText;
					if (text != null)
					{
						builder.Append(text.Data);
					}
				}

				return builder.ToString();
			}
			else
			{
				var textBuilder = new StringBuilder();

				var fieldEl = element.SelectSingleNode("v:Section[@N='Field'][1]", mgr);

				if (fieldEl != null)
				{
					foreach (XmlElement cell in fieldEl.SelectNodes("v:Row/v:Cell", mgr))
					{
						var val = cell.Attributes["V"];
						if (val != null) {
							textBuilder.Append(val.Value);
                        }
                    }
                }

				return textBuilder.ToString();
			}
		}

		/// <summary>
		/// Wraps the color resolved from the cell in a solid brush.
		/// </summary>
		private Drawing.Brush GetBrushByFillForeg(XmlElement cell)
		{
			return new Drawing.SolidBrush(GetBrushColor(cell));
		}

		/// <summary>
		/// Resolves a color cell value: Themed uses the current fill color from FillBrushBuilder,
		/// an integer from 0 to 23 indexes the fixed color table, and anything else is read as hex
		/// with an optional leading #, a six-digit value getting an FF alpha prefix.
		/// </summary>
		private Color GetBrushColor(XmlElement cell)
		{
			string value = cell.Attributes["V"].Value;
			if (value == "Themed")
			{
				return FillBrushBuilder.CurrentColor;
            }

			int colorId;
			// A number outside 0 to 23 falls through and is parsed as hex text.
			if (int.TryParse(value, out colorId) && colorId >= 0 && colorId <= 23)
			{
				return _cmykColors[colorId];
            }

			if (value.StartsWith("#")) {
                value = value.Substring(1);
            }

			if (value.Length == 6)
			{
				value = "FF" + value;
			}

			var res = Microsoft.Maui.Graphics.Color.FromArgb(value);

			return res;
		}

		/// <summary>
		/// Builds a linear gradient from the stop rows of the first FillGradient section; rows
		/// missing a position or a color cell are skipped, and null is returned when the section or
		/// every stop is missing.
		/// </summary>
		private Drawing.Brush GetBrushForGradient(XmlNode item, XmlNamespaceManager mgr)
		{
			var fillGradient = item.SelectSingleNode("v:Section[@N='FillGradient'][1]", mgr);
			if (fillGradient == null) {
				return null;
            }

			List<double> positions = new List<double>();
			List<Color> colors = new List<Color>();
			foreach (XmlElement row in fillGradient.SelectNodes("v:Row", mgr))
			{
				var stopPosition = row.SelectSingleNode("v:Cell[@N='GradientStopPosition'][1]", mgr);
				var stopColor = row.SelectSingleNode("v:Cell[@N='GradientStopColor'][1]", mgr);

				if (stopPosition != null && stopColor != null)
				{
					double position = double.Parse(stopPosition.Attributes["V"].Value, System.Globalization.CultureInfo.InvariantCulture);
					positions.Add(position);

					var color = GetBrushColor((XmlElement)stopColor);
					colors.Add(color);
				}
			}

			if (positions.Count == 0) {
				return null;
			}
			// The stops are padded to span 0 to 1 by repeating the edge colors: positions 0.3 and
			// 0.8 become 0, 0.3, 0.8, 1.
			if (positions[0] != 0)
			{
				positions.Insert(0, 0);
				colors.Insert(0, colors[0]);
			}

			// lastPositionIndex is taken after the possible insert at the front, so it still
			// points at the color of the last real stop.
			var lastPositionIndex = positions.Count - 1;
			if (positions[lastPositionIndex] != 1)
			{
				positions.Add(1);
				colors.Add(colors[lastPositionIndex]);
			}


			var res = new Drawing.LinearGradientBrush(Colors.White,Colors.Gray, 0);

			res.Colors = colors.ToArray();
			res.Positions = positions.ToArray();

			// The angle cell is looked up on the shape element and converted from radians to
			// degrees without negation.
			var fillGradientAngle = item.SelectSingleNode("v:Cell[@N='FillGradientAngle'][1]", mgr);
			if (fillGradientAngle != null) {
				res.Angle = (double)(double.Parse(fillGradientAngle.Attributes["V"].Value,
					System.Globalization.CultureInfo.InvariantCulture) * 180 / Math.PI);
			}

			return res;
		}

		/// <summary>
		/// Upper-cases the first letter so a system color value such as windowText becomes
		/// WindowText before the converter looks it up by name.
		/// </summary>
		private static Color GetColorForName(string name)
		{
			char start = Char.ToUpper(name[0]);
			string stripedName = start + name.Substring(1);
			return (Color)colorConverter.ConvertFromInvariantString(stripedName);
		}

		/// <summary>
		/// Adds an opaque alpha to a six-digit hex value before parsing; other lengths are passed
		/// through unchanged.
		/// </summary>
		private Color GetColorForHEX(string name)
		{
			if (name.Length == 6)
				name = "FF" + name;
			return Microsoft.Maui.Graphics.Color.FromArgb(name);
		}

		/// <summary>
		/// Returns Green when the tag is absent, and that Green then fills the slot it was read
		/// for.
		/// </summary>
		private Color GetColorByTag(XmlElement element, string tag, XmlNamespaceManager mgr)
		{
			var clrNode = element.SelectSingleNode(tag, mgr);
			if (clrNode == null) {
				return Microsoft.Maui.Graphics.Colors.Green;
            }

			return ReadDrawingColor((XmlElement)clrNode, mgr);
		}

		/// <summary>
		/// Checks sysClr, then srgbClr, then schemeClr, and returns the first one found; an element
		/// with none of them yields Green.
		/// </summary>
		internal Color ReadDrawingColor(XmlElement element, XmlNamespaceManager mgr)
		{
			var sysClrNode = element.SelectSingleNode("a:sysClr", mgr);
			if (sysClrNode != null)
			{
				string name = sysClrNode.Attributes["val"].Value;
				return GetColorForName(name);
			}

			var srgbNode = element.SelectSingleNode("a:srgbClr", mgr);
			if (srgbNode != null)
			{
				string name = srgbNode.Attributes["val"].Value;
				return GetColorForHEX(name);
			}

			var schemeNodes = element.SelectSingleNode("a:schemeClr", mgr);
			if (schemeNodes != null)
			{
				Color color = Microsoft.Maui.Graphics.Colors.Green;
				string clrValue = schemeNodes.Attributes["val"].Value;
				// Scheme names map onto colors1 in the clrSchemes order of SetTheme; an unknown
				// name stays Green, and phClr takes the color currently set on FillBrushBuilder.
				if (clrValue == "lt1") {
					color = colors1[0];
				} else if (clrValue == "dk1") {
					color = colors1[1];
				} else if (clrValue == "lt2") {
					color = colors1[2];
				} else if (clrValue == "dk2") {
					color = colors1[3];
				} else if (clrValue == "accent1") {
					color = colors1[4];
				} else if (clrValue == "accent2") {
					color = colors1[5];
				} else if (clrValue == "accent3") {
					color = colors1[6];
				} else if (clrValue == "accent4") {
					color = colors1[7];
				} else if (clrValue == "accent5") {
					color = colors1[8];
				} else if (clrValue == "accent6") {
					color = colors1[9];
				} else if (clrValue == "hlink") {
					color = colors1[10];
				} else if (clrValue == "folHlink") {
					color = colors1[11];
				} else if (clrValue == "phClr") {
					color = FillBrushBuilder.CurrentColor;
                }

				// Tint values are in thousandths of a percent: 40000 gives 0.4, which blends
				// toward white.
				var tintNode = schemeNodes.SelectSingleNode("a:tint", mgr);
				if (tintNode != null)
				{
					double tintVal = double.Parse(tintNode.Attributes["val"].Value, System.Globalization.CultureInfo.InvariantCulture);
					tintVal /= 100000;
					color = ChangeColorBrightness(color, tintVal);
				}

				// Shade 75000 gives 0.75 minus 1, that is -0.25, so ChangeColorBrightness scales
				// each channel to 75 percent; a tint and a shade on the same node are applied in
				// that order.
				var shadeNode = schemeNodes.SelectSingleNode("a:shade", mgr);
				if (shadeNode != null)
				{
					double shadeVal = double.Parse(shadeNode.Attributes["val"].Value, System.Globalization.CultureInfo.InvariantCulture);
					shadeVal = shadeVal/100000 - 1;
					color = ChangeColorBrightness(color, shadeVal);
				}

				return color;
			}
			return Microsoft.Maui.Graphics.Colors.Green;
		}

		private Color ChangeColorBrightness(Color color, double factor)
		{
			// A negative factor scales the colour channels toward zero, keeping alpha. A positive
			// factor blends toward 255. For example, a channel of 100 with a factor of 0.4 gives
			// 100 * 0.6 + 102 = 162.
			if (factor < 0)
			{
				double rFactor = 1 + factor;
				color = Color.FromRgba((int)(color.Red * 255 * rFactor), (int)(color.Green * 255 * rFactor),
					(int)(color.Blue * 255 * rFactor), (int)(color.Alpha * 255));
			}
			else if (factor > 0) {
				double rFactor = 1 - factor;
				int rValue = (int)(255 * factor);
				color = Color.FromRgba((int)(color.Red * 255 * rFactor + rValue), (int)(color.Green * 255 * rFactor + rValue),
					(int)(color.Blue * 255 * rFactor + rValue), (int)(color.Alpha * 255 * rFactor + rValue));
			}

			return color;
		}

		/// <summary>
		/// Fixed palette of 24 colors for integer color ids, parsed once through the shared
		/// converter.
		/// </summary>
		private static Color[] _cmykColors = new[]
		                                     {
		                                     (Color)colorConverter.ConvertFromString("#000000"), (Color)colorConverter.ConvertFromString("#FFFFFF"), (Color)colorConverter.ConvertFromString("#FF0000"),
		                                     (Color)colorConverter.ConvertFromString("#00FF00"), (Color)colorConverter.ConvertFromString("#0000FF"), (Color)colorConverter.ConvertFromString("#FFFF00"),
		                                     (Color)colorConverter.ConvertFromString("#FF00FF"), (Color)colorConverter.ConvertFromString("#00FFFF"), (Color)colorConverter.ConvertFromString("#800000"),
		                                     (Color)colorConverter.ConvertFromString("#008000"), (Color)colorConverter.ConvertFromString("#000080"), (Color)colorConverter.ConvertFromString("#808000"),
		                                     (Color)colorConverter.ConvertFromString("#800080"), (Color)colorConverter.ConvertFromString("#008080"), (Color)colorConverter.ConvertFromString("#C0C0C0"),
		                                     (Color)colorConverter.ConvertFromString("#E6E6E6"), (Color)colorConverter.ConvertFromString("#CDCDCD"), (Color)colorConverter.ConvertFromString("#B3B3B3"),
		                                     (Color)colorConverter.ConvertFromString("#9A9A9A"), (Color)colorConverter.ConvertFromString("#808080"), (Color)colorConverter.ConvertFromString("#666666"),
		                                     (Color)colorConverter.ConvertFromString("#4D4D4D"), (Color)colorConverter.ConvertFromString("#333333"), (Color)colorConverter.ConvertFromString("#1A1A1A")
		                                     };

		/// <summary>
		/// Fills classNames once for the type; keys are Visio master names and values are shape IDs
		/// passed to Shape.FromId. Names not listed are tried as shape IDs unchanged.
		/// </summary>
		static Visio2013Importer()
		{
			classNames = new Dictionary<string, string>();

			classNames["Square"] = "Rectangle";
			classNames["Circle"] = "Ellipse";
			classNames["Triangle"] = "Alternative";
			classNames["Right Triangle"] = "RightTriangle";
			classNames["Hexagon"] = "Decision2";
			classNames["Can"] = "Cylinder";
			classNames["Parallelogram"] = "Save";
			classNames["Diamond"] = "Decision";
			classNames["Chevron"] = "Arrow1";
			classNames["4-Point Star"] = "Star4Pointed";
			classNames["5-Point Star"] = "Star5Pointed";
			classNames["6-Point Star"] = "Star6Pointed";
			classNames["7-Point Star"] = "Star7Pointed";
			classNames["16-Point Star"] = "Star16Pointed";
			classNames["24-Point Star"] = "Star24Pointed";
			classNames["32-Point Star"] = "Star32Pointed";
			classNames["Rounded Rectangle"] = "RoundRect";
			classNames["Circle.204"] = "Ellipse";
			classNames["Center Drag Circle"] = "Ellipse";
			classNames["Lightning Bolt"] = "Lightning";
			classNames["Venn Diagram Shape"] = "Ellipse";
			classNames["Main topic"] = "Ellipse";
			classNames["Tagged process"] = "Process";
			classNames["Tagged document"] = "Document";
			classNames["I/O"] = "Save";
			classNames["Manual operation"] = "ManualOperation";
			classNames["Manual file"] = "Merge";
			classNames["On-page reference"] = "Ellipse";
			classNames["Off-page reference"] = "OffpageReference";
			classNames["Divided process"] = "DividedProcess";
			classNames["Multi proc/doc"] = "MultiDocument";
			classNames["Lined/Shaded process"] = "Process";
			classNames["Lined document"] = "Document";
			classNames["Multi document"] = "MultiDocument";
			classNames["Disk storage"] = "DiskStorage";
			classNames["Magnetic tape"] = "Tape";
			classNames["Data transmission"] = "DataTransmition";
			classNames["Manual input"] = "Input";
			classNames["Check 1 (audit)"] = "Decision";
			classNames["Compare 1"] = "Decision";
			classNames["Event"] = "RoundRect";
			classNames["Divided event"] = "DividedEvent";
			classNames["Start.179"] = "Start";
			classNames["Variable start"] = "Start";
			classNames["Variable procedure"] = "Procedure";
			classNames["Decision 1"] = "Decision2";
			classNames["Message from user"] = "MessageFromUser";
			classNames["Primitive from call control"] = "PrimitiveFromCall";
			classNames["Decision 2"] = "Decision";
			classNames["Message to user"] = "MessageToUser";
			classNames["Primitive to call control"] = "PrimitiveToCall";
			classNames["Return"] = "Junction";
			classNames["On-page reference.193"] = "Ellipse";
			classNames["Off-page reference.194"] = "OffpageReference";
			classNames["Multi document.195"] = "MultiDocument";
			classNames["Disk storage.197"] = "DiskStorage";
			classNames["Divided process.198"] = "DividedProcess";
			classNames["Divided event.199"] = "DividedEvent";
			classNames["Terminator.200"] = "Terminator";
			classNames["Data process"] = "Ellipse";
			classNames["Object"] = "Cloud";
			classNames["Oval process"] = "Ellipse";
			classNames["Oval process (offset)"] = "Ellipse";
			classNames["Entity relationship"] = "Decision";
		}

		/// <summary>
		/// Uses the theme's background fill style with the first variation color; without a loaded
		/// theme it returns a plain light steel blue brush.
		/// </summary>
		internal Drawing.Brush GetBackgroundBrush()
		{
			if (fillStyles == null || colors2 == null) {
				return new Drawing.SolidBrush(Colors.LightSteelBlue);
            }

			return fillStyles[backStyleIndex].CreateBrush(colors2[0]);
		}

		/// <summary>
		/// Reads PageWidth and PageHeight from the page's PageSheet in millimeters; each missing
		/// value keeps its default of 297 or 210.
		/// </summary>
		internal SizeF ReadPageSize(XmlElement element)
		{
			SizeF sheetSize = new SizeF(297, 210); // default
			var pageSheet = element.SelectSingleNode("v:PageSheet", nsMgr);
			if (pageSheet != null)
			{
				var widthNode = pageSheet.SelectSingleNode("v:Cell[@N='PageWidth'][1]", nsMgr);
				if (widthNode != null) {
					sheetSize.Width = (float)GetCellAttributeValueFromInches((XmlElement)widthNode);
				}

				var heightNode = pageSheet.SelectSingleNode("v:Cell[@N='PageHeight'][1]", nsMgr);
				if (heightNode != null)
				{
					sheetSize.Height = (float)GetCellAttributeValueFromInches((XmlElement)heightNode);
				}
			}

			return sheetSize;
		}

		/// <summary>
		/// True when the first Geometry section has a SplineStart row, which makes a link Bezier.
		/// </summary>
		private bool HasSplineStart(XmlElement shape)
		{
			return shape.SelectSingleNode("v:Section[@N='Geometry'][1]/v:Row[@T='SplineStart']", nsMgr) != null;
		}

		/// <summary>
		/// Treats a shape as a link when it has a BeginX cell and a first Geometry section of
		/// exactly two rows, such as one MoveTo and one LineTo.
		/// </summary>
		private bool HasConnectionExtremities(XmlElement shape)
		{
			// Contains the begin/end cells
			if (shape.SelectSingleNode("v:Cell[@N='BeginX']", nsMgr) == null) {
				return false;
            }
			
			// Contains only one geometry header
			var geometry = shape.SelectNodes("v:Section[@N='Geometry'][1]", nsMgr);
			// The [1] predicate returns at most one section, so this only rejects shapes with no
			// Geometry section.
			if (geometry.Count != 1) {
                return false;
            }

			// Contains only 2 geometry rows
			return geometry[0].SelectNodes("v:Row", nsMgr).Count == 2;
		}

		///<summary>Open the file within the zip package.</summary>
		private Stream OpenZipEntry(ZipArchive zip, string fileName)
		{
			// In Create mode a new entry is returned for writing; otherwise the entry must exist.
			// The import opens archives in Read mode, so a missing part such as masters.xml raises
			// FileNotFoundException.
			ZipArchiveEntry entry;

			if (zip.Mode == System.IO.Compression.ZipArchiveMode.Create) {
				entry = zip.CreateEntry(fileName);
			} else {
				entry = zip.GetEntry(fileName);
			}

			if (entry == null)
				throw new FileNotFoundException("File missing in zip archive", fileName);

			return entry.Open();
		}

		private Stream GetZipFileStream(ZipArchive zip, string fileName)
		{
			return OpenZipEntry(zip, fileName);
		}

		/// <summary>
		/// Skips building event args when nobody listens; otherwise returns whatever item the
		/// handlers left in args.Item.
		/// </summary>
		private DiagramItem FireItemEvent(XmlElement element, XmlElement masterElement, string itemShape, DiagramItem item, XmlNamespaceManager mgr)
		{
			if (ImportItem == null)
				return item;

			var args = new ImportItemEventArgs(element, masterElement, itemShape, item, mgr);
			OnImportItem(this, args);
			return args.Item;
		}

		/// <summary>
		/// Derived classes can override this to act on each item; it raises ImportItem with the
		/// importer as sender.
		/// </summary>
		protected virtual void OnImportItem(object sender, ImportItemEventArgs args)
		{
			if (ImportItem != null)
				ImportItem(this, args);
		}

		// namespaces
		private const string aDotNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		/// <summary>
		/// Bound to the v prefix for master and page parts.
		/// </summary>
		private const string threeOh = "http://schemas.microsoft.com/office/visio/2012/main";
		/// <summary>
		/// Bound to the t prefix for theme variation elements.
		/// </summary>
		private const string threeOhTheme = "http://schemas.microsoft.com/office/visio/2012/theme";

		//files
		private const string theounePath = "visio/theme/theme1.xml";
		/// <summary>
		/// Formatted with pageCounter, starting at 1.
		/// </summary>
		private const string page = "visio/pages/page{0}.xml";

		/// <summary>
		/// Gets the theme colors and fill styles and saves them in the importer.
		/// </summary>
		/// <param name="themeDoc"></param>
		/// <param name="nsMgr"></param>
		private void SetTheme(XmlDocument themeDoc, XmlNamespaceManager nsMgr)
		{
			// colorScheme node
			XmlNode clrScheme =
				themeDoc.SelectSingleNode("//a:theme/a:themeElements", nsMgr).SelectSingleNode("a:clrScheme", nsMgr);

			// get theme colors
			if (clrScheme != null)
			{
				// The order here fixes the colors1 indices, which ReadDrawingColor relies on when
				// resolving scheme names.
				string[] clrSchemes = { "lt1", "dk1", "lt2", "dk2", "accent1", "accent2", "accent3", "accent4", "accent5",
						"accent6", "hlink", "folHlink"  };

				colors1 = new Color[clrSchemes.Length];

				for (int i = 0; i < clrSchemes.Length; i++)
				{
					colors1[i] = GetColorByTag((XmlElement)clrScheme, "a:" + clrSchemes[i], nsMgr);
				}

				// Only the first ext holding a variationClrSchemeLst is read, because of the break
				// below.
				var extlstNodes = clrScheme.SelectNodes("a:extLst/a:ext", nsMgr);
				foreach (XmlElement ext in extlstNodes)
				{
					var variationClrScheme = ext.SelectSingleNode("t:variationClrSchemeLst", nsMgr);
					if (variationClrScheme != null)
					{
						colors2 = new Color[7];
						colors3 = new Color[7];
						colors4 = new Color[7];
						accentColors = new Color[7];

						// Variation schemes fill these arrays in order, a fourth scheme filling
						// accentColors; an array with no matching scheme keeps unset entries.
						Color[][] variations = {colors2, colors3, colors4, accentColors};
						int variation = 0;

						foreach (XmlElement variationClrNode in variationClrScheme.SelectNodes("t:variationClrScheme", nsMgr))
						{
							var varColors = variations[variation++];
							// varColor1 to varColor7 go to indices 0 to 6; a missing one becomes
							// Green.
							for (int i = 1; i <= 7; i++)
							{
								varColors[i - 1] = GetColorByTag(variationClrNode, "t:varColor" + i, nsMgr);
							}
						}

						break;
					}
				}
			}

			// fill styles node
			fillStyles = new List<FillBrushBuilder>();

			// Every child of fillStyleLst becomes a builder in order, each given the importer and
			// the theme namespace manager.
			var fillStylesEl = themeDoc.SelectSingleNode("//a:theme/a:themeElements/a:fmtScheme/a:fillStyleLst", nsMgr);
			if (fillStylesEl != null)
			{
				foreach (XmlNode node in fillStylesEl)
				{
					FillBrushBuilder style = new FillBrushBuilder((XmlElement) node, nsMgr, this);
					fillStyles.Add(style);
				}
			}

			XmlNodeList styleVariations = themeDoc.SelectNodes("//a:theme/a:themeElements/a:extLst/a:ext/t:variationStyleSchemeLst/t:variationStyleScheme/t:varStyle", nsMgr);
			if (styleVariations.Count > 0)
			{
				// fillIdx is 1-based, so fillIdx 2 gives backStyleIndex 1; with no varStyle the
				// index keeps its previous value, zero on a fresh importer.
				backStyleIndex = int.Parse(styleVariations[0].Attributes["fillIdx"].Value) - 1;
			}
		}

		/// <summary>
		/// Puts each Visio page on its own DiagramPage added to the document and sized to the Visio
		/// page.
		/// </summary>
		internal class DocumentPageProcessor : IPageProcessor
		{
			private DiagramDocument document;

			public DocumentPageProcessor(DiagramDocument document)
			{
				this.document = document;
			}

			public void ProcessPage(XmlElement element, Visio2013Importer importer)
			{
				// Name is preferred over NameU here, the opposite of master naming; with neither,
				// the title is empty.
				XmlAttribute nameAttr = element.Attributes["Name"] ?? element.Attributes["NameU"];
				string title = nameAttr != null ? nameAttr.Value : "";
				DiagramPage page = new DiagramPage();
				page.Title = title;
				page.BackBrush = new Drawing.SolidBrush(Colors.White);
				((DiagramItemStyle)page.ShapeNodeStyle).Brush = importer.GetBackgroundBrush();
				document.Pages.Add(page);

				SizeF pageSize = importer.ReadPageSize(element);
				page.Bounds = new Rect(0, 0, pageSize.Width, pageSize.Height);
				// inkSize must be set before ProcessPage, which flips every Y against its height.
				importer.inkSize = pageSize;
				importer.ProcessPage(element, page);
			}
		}

		/// <summary>
		/// Lays all Visio pages out in one Diagram in rows of PagesPerRow pages, advancing the
		/// importer's ink offset after each page.
		/// </summary>
		internal class DiagramPageProcessor : IPageProcessor
		{
			private Diagram diagram;
			/// <summary>
			/// Height of the tallest page in the current row, added to inkY when the row wraps.
			/// </summary>
			private double rowHeight;
			private int pagesInRow;

			public DiagramPageProcessor(Diagram diagram)
			{
				this.diagram = diagram;
				// Starts at 297 by 210, so the content never shrinks below that, even for smaller
				// pages.
				ContentSize = new Size(297, 210);
			}

			public void ProcessPage(XmlElement element, Visio2013Importer importer)
			{
				SizeF pageSize = importer.ReadPageSize(element);
				importer.inkSize = pageSize;
				importer.ProcessPage(element, diagram);

				// Example with PagesPerRow 2 and 297 by 210 pages: page one leaves inkX at 297 and
				// content at 297 by 210; page two grows the content to 594 wide, fills the row,
				// and moves the offset to x 0, y 210 for page three.
				rowHeight = Math.Max(rowHeight, pageSize.Height);
				pagesInRow++;

				Size size = ContentSize;
				size.Width = Math.Max(size.Width, importer.inkX + pageSize.Width);
				size.Height = Math.Max(size.Height, importer.inkY + pageSize.Height);
				ContentSize = size;

				// The count is compared for equality, so a PagesPerRow of zero or less never wraps
				// and all pages sit in one row.
				if (pagesInRow == importer.PagesPerRow)
				{
					importer.inkX = 0;
					importer.inkY += rowHeight;
					rowHeight = 0;
					pagesInRow = 0;
					return;
				}

				importer.inkX += pageSize.Width;
			}

			public Size ContentSize { get; set; }
		}

		/// <summary>
		/// Decides where a page's items go and prepares the importer's page size and offset before
		/// calling back into its ProcessPage.
		/// </summary>
		internal interface IPageProcessor
		{
			void ProcessPage(XmlElement element, Visio2013Importer importer);
		}
	}
}
