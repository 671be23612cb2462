/*
 * Reads a zipped drawing archive and turns the XML pages inside it into diagram nodes and links.
 * The output is either one DiagramPage per source page or all pages tiled into a single Diagram.
 * Each Import overload first resets the per-import dictionaries through ClearData.
 * ReadDrawDocument then loads document.xml and pages/pages.xml, collects gradient, fill and text
 * styles and page layouts, and passes every Page element to an IElementHandler. Handlers call
 * ReadItems, which builds items with ReadItem, styles them from the collected dictionaries and
 * resolves link ends after the whole page is read. All coordinates are converted to millimetres
 * and shifted by offsetX/offsetY, which DiagramImportHandler advances from page to page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using IxvoTran.Zip;
using System.Text.RegularExpressions;

using IxvoTran.Drawing;
using Shapes = IxvoTran.Diagramming.Shapes;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Pen = IxvoTran.Drawing.Pen;

namespace IxvoTran.Diagramming.Import
{
  /// <summary>
  /// Imports a diagram stored in the Draw format.
  /// </summary>
  public class DrawImporter
  {
    /// <summary>
    /// PagesPerRow defaults to 1. With that value DiagramImportHandler closes a row after every
    /// page, so single-diagram imports stack pages vertically.
    /// </summary>
    public DrawImporter()
    {
      this.PagesPerRow = 1;
    }

    /// <summary>
    /// Imports diagram from a file.
    /// </summary>
    public DiagramDocument Import(string filePath)
    {
      // Builds a fresh document and fills it through the two-argument overload, so each source
      // page becomes its own DiagramPage.
      DiagramDocument result = new DiagramDocument();
      Import(filePath, result);
      return result;
    }

    /// <summary>
    /// Reads diagram from a file.
    /// </summary>
    public void Import(string filePath, DiagramDocument document)
    {
      // The dictionaries and offsets live on the importer instance. ClearData must run before
      // reading, or styles and item IDs from an earlier import on this instance would still
      // resolve.
      ClearData();
      DocumentImportHandler c = new DocumentImportHandler(document);
      ReadDrawDocument(filePath, c);
    }

    /// <summary>
    /// Reads diagram from a file into the specified diagram, replacing its current content.
    /// </summary>
    public void Import(string filePath, Diagram diagram)
    {
      ClearData();

      // Undo is switched off so that clearing the diagram and adding every imported item are not
      // recorded. The saved setting is restored in the finally block, even when reading throws.
      bool undoEnabled = diagram.UndoManager.UndoEnabled;
      diagram.UndoManager.UndoEnabled = false;
      try
      {
        diagram.BackBrush = new SolidBrush(Color.White);
        // Millimetres match the unit that ReadNodeShape, ReadLinkShape and CollectLayouts convert
        // every coordinate into.
        diagram.MeasureUnit = MeasureUnit.Millimeter;      
        diagram.ClearAll();
        // This handler tiles every page into this one diagram and grows its BoundsSize as pages
        // are added.
        DiagramImportHandler c = new DiagramImportHandler(diagram);

        ReadDrawDocument(filePath, c);

        diagram.GetContentBounds(false, false);
        // The bounds start at the origin and take the size the handler accumulated, which is never
        // smaller than its initial 210 by 297.
        diagram.Bounds = new RectangleF(new PointF(0, 0), c.BoundsSize);
      }
      finally
      {
        diagram.UndoManager.UndoEnabled = undoEnabled;
      }
    }

    /// <summary>
    /// The desired number of diagram pages displayed in a single row, once the diagram
    /// is converted to a single page diagram. The default value is 1.
    /// </summary>
    public int PagesPerRow
    {
      get { return pagesPerRow; }
      set { pagesPerRow = value; }
    }
    int pagesPerRow; 
    
    // Storage
    private float offsetX = 0, offsetY = 0;
    /// <summary>
    /// Holds gradient definitions keyed by ID. ReadFillInfo looks them up through a fill's
    /// gradientidref, and an ID that is not present throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GradientStyle> presetStyles;
    /// <summary>
    /// Holds fill styles keyed by ID, looked up by an item's Style attribute and by a style's
    /// Parent attribute. Any ID referenced there must already have been collected.
    /// </summary>
    private Dictionary<string, FillStyle> activeStyles;
    /// <summary>
    /// Holds text styles referenced by the Style attribute of tspan elements in ReadText.
    /// </summary>
    private Dictionary<string, TextStyle> textStyles;
    /// <summary>
    /// Holds text styles referenced from an item's SharedStyle child.
    /// </summary>
    private Dictionary<string, TextStyle> textContentStyles;
    /// <summary>
    /// Holds paper sizes keyed by attachment ID. CollectDrawLayouts needs these when it links a
    /// page setup to its layout.
    /// </summary>
    private Dictionary<string, PageLayout> layouts;
    /// <summary>
    /// Holds page setups keyed by ID. A Page element's LayoutID is looked up here to find its size.
    /// </summary>
    private Dictionary<string, PageSetup> drawLayouts;
    private TextStyle defaultTextStyle;
    /// <summary>
    /// Maps the ID attribute of each read item to the item. When an ID repeats, the later item
    /// replaces the earlier one.
    /// </summary>
    private Dictionary<string, DiagramItem> drawItems;
    /// <summary>
    /// Stores, for each link, the raw ID of its origin and destination items. These IDs are
    /// resolved against drawItems only after the page is complete.
    /// </summary>
    private Dictionary<DiagramLink, string> drawOrigins;
    private Dictionary<DiagramLink, string> drawDestinations;
    // Reading
    private XmlDocument doc;
    /// <summary>
    /// Namespace prefixes used by every XPath query below. The manager is rebuilt on each
    /// ReadDrawDocument call and must exist before any SelectNodes or SelectSingleNode runs.
    /// </summary>
    private XmlNamespaceManager nsm;

    static string drawNS = "http://schemas.microsoft.com/visio/2003/vdx";
    static string officeNS = "urn:schemas-microsoft-com:office:office";
    static string svgNS = "http://www.w3.org/2000/svg";
    static string mfNS = "http://ixvotran.eu/DiagramDocument/2005/drawex";
    static string xlinkNS = "http://www.w3.org/1999/xlink";
    /// <summary>
    /// The shape namespace URI and the prefix it is registered under both come from
    /// ResourceStrings.
    /// </summary>
    static string shapeNS = ResourceStrings.GetString(30296);

    /// <summary>
    /// The order of steps matters here. document.xml is loaded first because the namespace manager
    /// is built on its NameTable. Styles and layouts from pages.xml are gathered before the master
    /// styles, and all of them before any page is handled, since ReadItem and the handlers look
    /// them up.
    /// </summary>
    private void ReadDrawDocument(string filename, IElementHandler collector)
    {
      Archive zip = Archive.Open(filename);
      try
      {

      using (Stream str = zip.GetUnzipStream("visio/document.xml"))
        doc = ReadXmlDocument(str);

      nsm = new XmlNamespaceManager(doc.NameTable);
      nsm.AddNamespace("draw", drawNS);
      nsm.AddNamespace("office", officeNS);
      nsm.AddNamespace("svg", svgNS);
      nsm.AddNamespace("mf", mfNS);
      nsm.AddNamespace("xlink", xlinkNS);
      nsm.AddNamespace(ResourceStrings.GetString(32751), shapeNS);

      using (Stream str = zip.GetUnzipStream("visio/pages/pages.xml"))
      {
        XmlDocument pageDoc = ReadXmlDocument(str);
        // The indexer finds only a direct child named Pages of the root. Style definitions nested
        // elsewhere in pages.xml are not collected.
        XmlElement pagesElement = pageDoc.DocumentElement["Pages", drawNS] as XmlElement;

        if (pagesElement != null)
          CollectStyleDefinitions(pagesElement);

        // CollectLayouts has to run before CollectDrawLayouts, because the page setups look up
        // attachment layouts by ID.
        CollectLayouts(pageDoc);
        CollectDrawLayouts(pageDoc);
      }

      XmlElement masters = doc.DocumentElement["Masters", drawNS] as XmlElement;

      if (masters != null)
        CollectStyleDefinitions(masters);

      // Selects only Page elements that are children of the root's Pages element. Each one goes to
      // the handler in document order.
      XmlNodeList pages = doc.SelectNodes("/draw:VisioDocument/draw:Pages/draw:Page", nsm);
      
      if (pages != null)
      {
        foreach (XmlElement page in pages)
          collector.HandleElement(page, this);
      }

      }
      finally
      {
        // The archive is closed once reading ends, also when reading fails.
        zip.Close();
      }
    }

    /// <summary>
    /// Creates one PageLayout per Attachment element, keyed by its ID, starting from the PageLayout
    /// default size. Paper width and height, when present, are parsed as Measure values and
    /// converted to millimetres. A repeated ID replaces the earlier layout, and an Attachment
    /// without an ID throws on id.Value.
    /// </summary>
    private void CollectLayouts(XmlDocument pageDoc)
    {
      XmlNodeList layoutsNodes = pageDoc.SelectNodes(
        "/draw:PagesAttachments/draw:Attachment", nsm);

      if (layoutsNodes != null)
      {
        foreach (XmlElement layoutElem in layoutsNodes)
        {
          XmlAttribute id = layoutElem.Attributes["ID", svgNS];
          PageLayout l = new PageLayout();
          layouts[id.Value] = l;

          XmlElement image = layoutElem["Image", svgNS];
          if (image != null)
          {
            XmlAttribute width = image.Attributes["PaperWidth", mfNS];
            XmlAttribute height = image.Attributes["PaperHeight", mfNS];

            if (width != null)
            {
              Measure uv = ParseUnitValue(width.Value);
              l.PageWidth = uv.ConvertTo(MeasureUnit.Millimeter, null).Amount;
            }

            if (height != null)
            {
              Measure uv = ParseUnitValue(height.Value);
              l.PageHeight = uv.ConvertTo(MeasureUnit.Millimeter, null).Amount;
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates one PageSetup per Page element in pages.xml. The setup keeps its own default
    /// PageLayout unless LayoutID names an attachment already present in layouts.
    /// </summary>
    private void CollectDrawLayouts(XmlDocument pageDoc)
    {
      XmlNodeList layoutsNodes = pageDoc.SelectNodes(
        "/draw:PagesAttachments/draw:Page", nsm);

      if (layoutsNodes != null)
      {
        foreach (XmlElement layoutElem in layoutsNodes)
        {
          XmlAttribute id = layoutElem.Attributes["ID", svgNS];
          PageSetup l = new PageSetup();
          drawLayouts[id.Value] = l;

          XmlAttribute layout = layoutElem.Attributes["LayoutID", svgNS];
          if (layout != null && layouts.ContainsKey(layout.Value))
            l.Layout = layouts[layout.Value];
        }
      }
    }

    /// <summary>
    /// Adds each non-null item to the diagram as it is read. Child elements with names ReadItem
    /// does not recognise produce null and are skipped.
    /// </summary>
    private void ReadItems(XmlElement page, Diagram diagram)
    {
      foreach (XmlElement item in page.ChildNodes)
      {
        DiagramItem result = ReadItem(item, diagram);

        if (result != null)
          diagram.Items.Add(result);
      }

      // End links are resolved only after every item on the page is read, because a link may refer
      // to a node that appears after it. An ID missing from drawItems, or of a non-node item, leaves
      // that end null.
      foreach (DiagramLink link in diagram.Links)
      {
        DiagramNode origin = null;
        DiagramNode destination = null;
        if (drawOrigins.ContainsKey(link) && drawItems.ContainsKey(drawOrigins[link]))
          origin = drawItems[drawOrigins[link]] as DiagramNode;
        if (drawDestinations.ContainsKey(link) && drawItems.ContainsKey(drawDestinations[link]))
          destination = drawItems[drawDestinations[link]] as DiagramNode;

        if (origin != null || destination != null)
        {
          // The path is copied before the ends are assigned and written back afterwards. This
          // keeps the points read from the file whatever assigning Origin and Destination does to
          // ControlPoints, and UpdateFromPoints then refreshes the link from those points.
          PointCollection pc = link.ControlPoints.Clone();

          link.Origin = origin;
          link.Destination = destination;
          link.ControlPoints.Clear();
          link.ControlPoints.AddRange(pc);
          link.UpdateFromPoints(false);
        }
      }
    }

    /// <summary>
    /// The element name picks the item type: Line and Segment become links, while Rect, Ellipse,
    /// Gen and FShape become shape nodes. Styles are applied in a fixed order. The fill comes
    /// first, then the default text font, then the SharedStyle font, then the text, whose first
    /// tspan style can set the font again. A later font step therefore overrides an earlier one.
    /// </summary>
    private DiagramItem ReadItem(XmlElement node, Diagram diagram)
    {
      DiagramItem result = null;

      if (node.Name == "Line" || node.Name == "Segment")
      {
        // The link is attached to the diagram's Dummy node at both ends. ReadItems replaces these
        // ends once the real IDs can be resolved.
        result = new DiagramLink(diagram);
        ((DiagramLink)result).Origin = (DiagramNode)diagram.Dummy;
        ((DiagramLink)result).Destination = (DiagramNode)diagram.Dummy;
      }

      if (node.Name == "Rect")
        result = new ShapeNode(diagram) { Shape = Shapes.Rectangle };

      if (node.Name == "Ellipse")
        result = new ShapeNode(diagram) { Shape = Shapes.Ellipse };

      if (node.Name == "Gen")
        result = new ShapeNode(diagram) { Shape = Shapes.Rectangle };

      if (node.Name == "FShape")
        result = new ShapeNode(diagram) { Shape = ReadShape(node) };

      if (result is DiagramNode)
        ReadNodeShape(node, (DiagramNode)result);
      else if (result is DiagramLink)
        ReadLinkShape(node, (DiagramLink)result);

      if (result != null)
      {        
        XmlAttribute id = node.Attributes["ID", xlinkNS];
        if (id != null)
          drawItems[id.Value] = result;
        
        XmlAttribute style = node.Attributes["Style", xlinkNS];
        if (style != null)
          activeStyles[style.Value].ApplyFill(result);

        if (defaultTextStyle != null)
          defaultTextStyle.ApplyFont(result);

        XmlNode contentStyleNode = node.SelectSingleNode("draw:SharedStyle", nsm);
        
        if (contentStyleNode != null)
        {
          XmlAttribute contentStyle = contentStyleNode.Attributes["Style", officeNS];
          if (contentStyle != null)
            textContentStyles[contentStyle.Value].ApplyFont(result);
        }

        result.Text = ReadText(node, result);

        ShapeNode sn = result as ShapeNode;
        if (sn != null)
        {
          // Styled text is switched on because DecorateText can wrap parts of the text in <i> and
          // <b> tags.
          sn.PolygonalTextLayout = sn.EnableStyledText = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Maps the idref of an FShape's Master child to a built-in shape. A missing Master, a missing
    /// idref or an unlisted value all give Rectangle, and several idrefs map to the same shape.
    /// </summary>
    private Shape ReadShape(XmlElement node)
    {
      XmlNode master = node.SelectSingleNode("draw:Master", nsm);

      if (master != null)
      {
        XmlAttribute id = master.Attributes["idref", xlinkNS];

        if (id == null)
          return Shapes.Rectangle;

        if (id.Value == "s2")
          return Shapes.Rectangle;
        if (id.Value == "s5")
          return Shapes.RoundRect;
        if (id.Value == "s7")
          return Shapes.Ellipse;
        if (id.Value == "s8")
          return Shapes.Ellipse;
        if (id.Value == "s9")
          return Shapes.Alternative;
        if (id.Value == "s12")
          return Shapes.Alternative;
        if (id.Value == "s13")
          return Shapes.ManualOperation;
        if (id.Value == "s14")
          return Shapes.Save;
        if (id.Value == "s15")
          return Shapes.Pentagon;
        if (id.Value == "s16")
          return Shapes.Decision2;
        if (id.Value == "s17")
          return Shapes.Octagon;
        if (id.Value == "s18")
          return Shapes.Cross;
        if (id.Value == "s25")
          return Shapes.Ellipse;
        if (id.Value == "s26")
          return Shapes.Delay;
        if (id.Value == "s27")
          return Shapes.Cylinder;
        if (id.Value == "s29")
          return Shapes.Cube;
        if (id.Value == "s30")
          return Shapes.File;
        if (id.Value == "s31")
          return Shapes.Rectangle;
        if (id.Value == "s33")
          return Shapes.Rectangle;
        if (id.Value == "s34")
          return Shapes.RoundRect;
        if (id.Value == "s35")
          return Shapes.Decision;
        if (id.Value == "s37")
          return Shapes.Save;
        if (id.Value == "s40")
          return Shapes.Procedure;
        if (id.Value == "s41")
          return Shapes.InternalStorage;
        if (id.Value == "s42")
          return Shapes.Document;
        if (id.Value == "s43")
          return Shapes.MultiDocument;
        if (id.Value == "s44")
          return Shapes.Terminator;
        if (id.Value == "s51")
          return Shapes.Decision2;
        if (id.Value == "s67")
          return Shapes.Input;
        if (id.Value == "s68")
          return Shapes.ManualOperation;
        if (id.Value == "s69")
          return Shapes.Ellipse;
        if (id.Value == "s70")
          return Shapes.OffpageReference;
        if (id.Value == "s71")
          return Shapes.PunchedCard;
        if (id.Value == "s72")
          return Shapes.Microform;
        if (id.Value == "s73")
          return Shapes.Junction;
        if (id.Value == "s74")
          return Shapes.Or;
        if (id.Value == "s75")
          return Shapes.Collate;
        if (id.Value == "s76")
          return Shapes.Sort;
        if (id.Value == "s77")
          return Shapes.Alternative;
        if (id.Value == "s78")
          return Shapes.Merge;
        if (id.Value == "s79")
          return Shapes.DDelay;
        if (id.Value == "s26")
          return Shapes.Delay;
        if (id.Value == "s82")
          return Shapes.Tape;
        if (id.Value == "s83")
          return Shapes.Cylinder;
        if (id.Value == "s85")
          return Shapes.DirectAccessStorage;
        if (id.Value == "s87")
          return Shapes.Display;
        if (id.Value == "s88")
          return Shapes.Rectangle;
        if (id.Value == "s89")
          return Shapes.RoundRect;
        if (id.Value == "s90")
          return Shapes.Ellipse;
        if (id.Value == "s91")
          return Shapes.Cloud;
        if (id.Value == "s92")
          return Shapes.Rectangle;
        if (id.Value == "s93")
          return Shapes.Rectangle;
        if (id.Value == "s94")
          return Shapes.Rectangle;
      }

      return Shapes.Rectangle;
    }

    /// <summary>
    /// Position and size default to 0,0 and 10 by 10 mm for each attribute that is absent. Each
    /// attribute present is parsed as a Measure and converted to millimetres. Only the position is
    /// shifted by the page offset. For example, an x that converts to 20 mm with offsetX at 210
    /// gives a left edge of 230.
    /// </summary>
    private void ReadNodeShape(XmlElement node, DiagramNode result)
    {
      float x = 0;
      float y = 0;
      float width = 10;
      float height = 10;

      XmlAttribute pinAttr = node.Attributes["x", shapeNS];
      if (pinAttr != null)
        x = (float)ParseUnitValue(pinAttr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      XmlAttribute piyAttr = node.Attributes["y", shapeNS];
      if (piyAttr != null)
        y = (float)ParseUnitValue(piyAttr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      XmlAttribute wAttr = node.Attributes["width", shapeNS];
      if (wAttr != null)
        width = (float)ParseUnitValue(wAttr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      XmlAttribute hAttr = node.Attributes["height", shapeNS];
      if (hAttr != null)
        height = (float)ParseUnitValue(hAttr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      result.Bounds = new RectangleF(offsetX + x, offsetY + y, width, height);
    }

    /// <summary>
    /// Under and Over store the IDs of the origin and destination, which ReadItems resolves later.
    /// The link is made a fixed, non-routed, single-segment polyline from (x1,y1) to (x2,y2), and
    /// those ends default to (0,0) and (10,10) mm. A d path, when it yields more than one point,
    /// replaces that straight segment.
    /// </summary>
    private void ReadLinkShape(XmlElement node, DiagramLink result)
    {
      float x1 = 0;
      float y1 = 0;
      float x2 = 10;
      float y2 = 10;

      XmlAttribute underAttr = node.Attributes["Under", xlinkNS];
      if (underAttr != null)
        drawOrigins[result] = underAttr.Value;

      XmlAttribute overAttr = node.Attributes["Over", xlinkNS];
      if (overAttr != null)
        drawDestinations[result] = overAttr.Value;

      XmlAttribute x1Attr = node.Attributes["x1", shapeNS];
      if (x1Attr != null)
        x1 = (float)ParseUnitValue(x1Attr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      XmlAttribute y1Attr = node.Attributes["y1", shapeNS];
      if (y1Attr != null)
        y1 = (float)ParseUnitValue(y1Attr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      XmlAttribute x2Attr = node.Attributes["x2", shapeNS];
      if (x2Attr != null)
        x2 = (float)ParseUnitValue(x2Attr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      XmlAttribute y2Attr = node.Attributes["y2", shapeNS];
      if (y2Attr != null)
        y2 = (float)ParseUnitValue(y2Attr.Value).ConvertTo(MeasureUnit.Millimeter, null).Amount;

      result.AutoRoute = false;
      result.Dynamic = false;
      result.Shape = LinkShape.Polyline;
      result.SegmentCount = 1;
      result.StartPoint = new PointF(x1, y1);
      result.EndPoint = new PointF(x2, y2);

      XmlAttribute d = node.Attributes["d", shapeNS];
      if (d != null)
      {
        string value = d.Value;

        List<PointF> cp = new List<PointF>();
        PointF cursor = new PointF(0, 0);

        string sep = @"(?<=[\w,])(?=[mlhvzMLHVZ])|(?<=[mlhvzMLHVZ])(?=[-.\d])";

        // Each fragment adds one point at the current cursor. Its first character selects the
        // command, and a character that is not handled here leaves the cursor unchanged but still
        // adds a point. Upper-case commands set absolute values and lower-case commands add to the
        // cursor.
        foreach (string fragment in Regex.Split(value, sep))
        {
          if (String.IsNullOrEmpty(fragment))
            continue;

          char command = fragment[0];
          string rest = fragment.Substring(1);

          string[] param = Regex.Split(rest, @"[\s,]+");
          List<string> paramList = new List<string>();

          foreach (string par in param)
            if (!String.IsNullOrEmpty(par))
              paramList.Add(par);

          switch (command)
          {
            case 'M':
              float mx = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              float my = float.Parse(paramList[1], System.Globalization.CultureInfo.InvariantCulture);
              cursor = new PointF(mx, my);
              break;
            case 'm':
              float mdx = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              float mdy = float.Parse(paramList[1], System.Globalization.CultureInfo.InvariantCulture);
              cursor.X += mdx;
              cursor.Y += mdy;
              break;
            case 'L':
              float lx = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              float ly = float.Parse(paramList[1], System.Globalization.CultureInfo.InvariantCulture);
              cursor = new PointF(lx, ly);
              break;
            case 'l':
              float ldx = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              float ldy = float.Parse(paramList[1], System.Globalization.CultureInfo.InvariantCulture);
              cursor.X += ldx;
              cursor.Y += ldy;
              break;
            case 'H':
              float hx = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              cursor = new PointF(hx, cursor.Y);
              break;
            case 'h':
              float hdx = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              cursor.X += hdx;
              break;
            case 'V':
              float vy = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              cursor = new PointF(cursor.X, vy);
              break;
            case 'v':
              float vdy = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
              cursor.Y += vdy;
              break;
          }

          // Path coordinates are divided by 100, so a cursor at (1500, 800) becomes the control
          // point (15, 8).
          cp.Add(new PointF(cursor.X / 100, cursor.Y / 100));
        }

        // A path that yields at most one point is ignored, so the line keeps its x1/y1 to x2/y2
        // segment.
        if (cp.Count > 1)
        {
          result.ControlPoints.Clear();
          result.ControlPoints.AddRange(cp);
          result.UpdateFromPoints(false);
        }
      }

      // The page offset is added to every control point, whether those points came from the path
      // or from the end attributes. Points are read, changed and written back one at a time
      // because PointF is a value type.
      if (offsetX != 0 || offsetY != 0)
      {
        for (int i = 0; i < result.ControlPoints.Count; ++i)
        {
          PointF p = result.ControlPoints[i];
          p.X += offsetX;
          p.Y += offsetY;
          result.ControlPoints[i] = p;
        }
      }
      result.UpdateFromPoints(false);
    }

    /// <summary>
    /// When the node has a Text/tr element, the method recurses on that element and looks for spans
    /// only beneath it. Otherwise it joins the text of every office span descendant, with one space
    /// between spans. Inside a span, text nodes are appended as they are, and each tspan's inner
    /// text is decorated by its style. A space is inserted first when the text before it does not
    /// already end in one. For example, "Total" followed by a bold tspan "42" gives "Total
    /// &lt;b&gt;42&lt;/b&gt;".
    /// </summary>
    private string ReadText(XmlElement node, DiagramItem destination)
    {
      string result = "";
      bool first = false;

      XmlElement tr = node.SelectSingleNode("draw:Text/draw:tr", nsm) as XmlElement;
      if (tr != null)
        return ReadText(tr, destination);

      foreach (XmlElement span in node.GetElementsByTagName("span", officeNS))
      {
        if (!String.IsNullOrEmpty(result))
          result += " ";

        string partialResult = "";
        foreach (object child in span.ChildNodes)
        {
          XmlText t = child as XmlText;
          if (t != null)
            partialResult += t.Value;

          XmlElement e = child as XmlElement;
          if (e != null && e.Name == "tspan")
          {
            if (!String.IsNullOrEmpty(partialResult) && !partialResult.EndsWith(" "))
              partialResult += " ";

            string structuredText = e.InnerText;

            XmlAttribute style = e.Attributes["Style", officeNS];
            if (style != null)
            {
              // A tspan Style value missing from textStyles throws KeyNotFoundException.
              TextStyle ts = textStyles[style.Value];
              structuredText = ts.DecorateText(structuredText);
              // The first flag turns true after the first child of any span is processed. As a
              // result, only a tspan that is the very first child of the first span applies its
              // font to the item.
              if (!first)
                ts.ApplyFont(destination);
            }

            partialResult += structuredText;
          }
          first = true;
        }

        result += partialResult;
      }

      return result;
    }

    /// <summary>
    /// GetElementsByTagName searches every descendant, not just direct children. FillStyle elements
    /// become gradients. TextStyle elements are sorted by their Use attribute: "Text" goes into
    /// activeStyles as a fill style, "Shape" into textContentStyles, and a third value into
    /// textStyles. The "Text" style whose ID is "text" also becomes the default text style. A
    /// TextStyle without Use throws on usage.Value, and a repeated ID keeps the later definition.
    /// </summary>
    private void CollectStyleDefinitions(XmlElement page)
    {
      foreach (XmlElement fill in page.GetElementsByTagName("FillStyle", xlinkNS))
      {
        XmlAttribute id = fill.Attributes["ID", xlinkNS];
        presetStyles[id.Value] = ReadGradientInfo(fill);
      }
      foreach (XmlElement textParent in page.GetElementsByTagName("TextStyle", svgNS))
      {
        XmlAttribute id = textParent.Attributes["ID", svgNS];
        XmlAttribute usage = textParent.Attributes["Use", svgNS];
        if (usage.Value == "Text")
          activeStyles[id.Value] = ReadFillInfo(textParent);
        if (usage.Value == "Shape")
          textContentStyles[id.Value] = ReadTextInfo(textParent);
        if (usage.Value == ResourceStrings.GetString(30804))
          textStyles[id.Value] = ReadTextInfo(textParent);
        if (usage.Value == "Text" && id.Value == "text")
          defaultTextStyle = ReadTextInfo(textParent);
      }
    }

    /// <summary>
    /// The attribute names come from ResourceStrings. Each value is optional and stays at its
    /// default when missing. A center value loses its last character when it ends with the resource
    /// suffix, and is then parsed with the invariant culture.
    /// </summary>
    private GradientStyle ReadGradientInfo(XmlElement gradientNode)
    {
      GradientStyle result = new GradientStyle();

      XmlAttribute style = gradientNode.Attributes[ResourceStrings.GetString(30790), xlinkNS];
      if (style != null)
        result.Style = style.Value;

      XmlAttribute startColor = gradientNode.Attributes[ResourceStrings.GetString(30784), xlinkNS];
      if (startColor != null)
        result.StartColor = ParseColor(startColor.Value);

      XmlAttribute endColor = gradientNode.Attributes[ResourceStrings.GetString(30772), xlinkNS];
      if (endColor != null)
        result.EndColor = ParseColor(endColor.Value);

      XmlAttribute angle = gradientNode.Attributes[ResourceStrings.GetString(30778), xlinkNS];
      if (angle != null)
        result.Angle = float.Parse(angle.Value, System.Globalization.CultureInfo.InvariantCulture);

      XmlAttribute centerX = gradientNode.Attributes[ResourceStrings.GetString(30756), xlinkNS];
      if (centerX != null)
      {
        string value = centerX.Value;
        if (value.EndsWith(ResourceStrings.GetString(30753)))
          value = value.Remove(value.Length - 1);
        result.CenterX = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
      }

      XmlAttribute centerY = gradientNode.Attributes[ResourceStrings.GetString(30767), xlinkNS];
      if (centerY != null)
      {
        string value = centerY.Value;
        if (value.EndsWith(ResourceStrings.GetString(30753)))
          value = value.Remove(value.Length - 1);
        result.CenterY = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
      }

      return result;
    }

    /// <summary>
    /// Reads a fill style and keeps its source element. A Parent reference must already be in
    /// activeStyles, so parents must come earlier in document order. The fill type, gradient
    /// reference, fill colour, stroke type and stroke colour are all optional. The stroke colour is
    /// read from the color attribute in the shape namespace, while the fill colour is read from the
    /// one in the xlink namespace.
    /// </summary>
    private FillStyle ReadFillInfo(XmlElement styleNode)
    {
      FillStyle result = new FillStyle();
      result.sourceElement = styleNode;

      XmlAttribute parentId = styleNode.Attributes["Parent", svgNS];
      if (parentId != null)
        result.ParentStyle = activeStyles[parentId.Value];

      XmlNode fill = styleNode.SelectSingleNode("draw:Fill", nsm);
      if (fill != null)
      {
        XmlAttribute type = fill.Attributes["Type", xlinkNS];
        if (type != null)
          result.Fill = type.Value;

        XmlAttribute gradientId = fill.Attributes["gradientidref", xlinkNS];
        if (gradientId != null)
          result.Gradient = presetStyles[gradientId.Value];

        XmlAttribute color = fill.Attributes["color", xlinkNS];
        if (color != null)
          result.FillColor = ParseColor(color.Value);

        XmlAttribute type2 = fill.Attributes["stroke", xlinkNS];
        if (type2 != null)
          result.Stroke = type2.Value;

        XmlAttribute color2 = fill.Attributes["color", shapeNS];
        if (color2 != null)
          result.StrokeColor = ParseColor(color2.Value);
      }

      return result;
    }

    /// <summary>
    /// Reads alignment from the Para child and family, size, style, weight and colour from the Font
    /// child. The size is converted to points, and each attribute that is missing leaves its
    /// property unset.
    /// </summary>
    private TextStyle ReadTextInfo(XmlElement textNode)
    {
      TextStyle result = new TextStyle();
      result.sourceElement = textNode;

      XmlNode para = textNode.SelectSingleNode("draw:Para", nsm);
      if (para != null)
      {
        XmlAttribute align = para.Attributes["align", mfNS];
        if (align != null)
          result.TextAlign = align.Value;
      }

      XmlNode font = textNode.SelectSingleNode("draw:Font", nsm);
      if (font != null)
      {
        XmlAttribute family = font.Attributes["family", mfNS];
        if (family != null)
          result.FontName = family.Value;

        XmlAttribute size = font.Attributes["size", mfNS];
        if (size != null)
        {
          Measure unit = ParseUnitValue(size.Value);
          result.FontSize = (float)unit.ConvertTo(MeasureUnit.Point, null).Amount;
        }

        XmlAttribute style = font.Attributes["style", mfNS];
        if (style != null)
          result.FontStyle = style.Value;

        XmlAttribute weight = font.Attributes["weight", mfNS];
        if (weight != null)
          result.FontWeight = weight.Value;

        XmlAttribute color = font.Attributes["color", mfNS];
        if (color != null)
          result.TextColor = ParseColor(color.Value);
      }

      return result;
    }

    /// <summary>
    /// A "#RRGGBB" value gets FF prepended so it is parsed as opaque ARGB. For example, "#336699"
    /// becomes 0xFF336699. Eight hex digits are taken as ARGB directly, and any value not starting
    /// with # gives white.
    /// </summary>
    private Color ParseColor(string value)
    {
      if (value.StartsWith("#"))
      {
        value = value.Substring(1);
        if (value.Length == 6)
          value = "FF" + value;

        return Color.FromArgb(Int32.Parse(value, System.Globalization.NumberStyles.HexNumber));
      }

      return Color.White;
    }

    private Measure ParseUnitValue(string value)
    {
      // The accepted formats and units are defined by Measure. Every coordinate and size above
      // passes through this method before conversion.
      return new Measure(value);
    }

    static private XmlDocument ReadXmlDocument(Stream source)
    {
      XmlDocument result = new XmlDocument();
      result.Load(source);

      return result;
    }

    /// <summary>
    /// Replaces every per-import dictionary and resets the offsets and the default text style, so
    /// no reference from an earlier import can be resolved.
    /// </summary>
    private void ClearData()
    {
      offsetX = offsetY = 0;

      presetStyles = new Dictionary<string, GradientStyle>();
      activeStyles = new Dictionary<string, FillStyle>();
      textStyles = new Dictionary<string, TextStyle>();
      textContentStyles = new Dictionary<string, TextStyle>();
      layouts = new Dictionary<string, PageLayout>();
      drawLayouts = new Dictionary<string, PageSetup>();
      defaultTextStyle = null;

      drawItems = new Dictionary<string, DiagramItem>();
      drawOrigins = new Dictionary<DiagramLink, string>();
      drawDestinations = new Dictionary<DiagramLink, string>();
    }
    internal class GradientStyle
    {
      #region Storage

      private string style;
      private System.Nullable<Color> startColor;
      private System.Nullable<Color> endColor;
      private float angle;
      private float centerX;
      private float centerY;

      #endregion

      #region Methods

      /// <summary>
      /// Missing colours are written back into the style, white for the start and gray for the end,
      /// so later calls see them. Only the style "linear" gives a linear brush using Angle. Any
      /// other style gives a path gradient, with EndColor passed before StartColor.
      /// </summary>
      public Brush CreateBrush()
      {
        if (!StartColor.HasValue)
          StartColor = Color.White;

        if (!EndColor.HasValue)
          EndColor = Color.Gray;

        if (Style == "linear")
          return new LinearGradientBrush(StartColor.Value, EndColor.Value, Angle);
        
        return new PathGradientBrush(EndColor.Value, StartColor.Value);
      }

      #endregion

      #region Properties

      public string Style
      {
        get { return this.style; }
        set { this.style = value; }
      }

      public System.Nullable<Color> StartColor
      {
        get { return this.startColor; }
        set { this.startColor = value; }
      }

      public System.Nullable<Color> EndColor
      {
        get { return this.endColor; }
        set { this.endColor = value; }
      }

      public float Angle
      {
        get { return this.angle; }
        set { this.angle = value; }
      }

      public float CenterX
      {
        get { return this.centerX; }
        set { this.centerX = value; }
      }

      public float CenterY
      {
        get { return this.centerY; }
        set { this.centerY = value; }
      }

      #endregion
    }

    /// <summary>
    /// Holds one fill style read by ReadFillInfo. It can chain to a parent style through
    /// ParentStyle.
    /// </summary>
    internal class FillStyle
    {
      #region Storage

      private DrawImporter.FillStyle parentStyle;
      private string fill;
      private GradientStyle gradient;
      private System.Nullable<Color> fillColor;
      private string stroke;
      private System.Nullable<Color> strokeColor;
      public System.Xml.XmlElement sourceElement;

      #endregion

      #region Methods

      /// <summary>
      /// The parent is applied first so that this style's own settings override it. A fill of
      /// "none" makes the brush and shadow of nodes transparent. A fill of "gradient" needs
      /// Gradient to be set. Otherwise a fill colour, when present, becomes a solid brush. The
      /// stroke works the same way: "none" gives a transparent zero-width pen, otherwise a stroke
      /// colour sets the pen.
      /// </summary>
      public void ApplyFill(DiagramItem item)
      {
        if (this.ParentStyle != null)
          this.ParentStyle.ApplyFill(item);

        if (this.Fill == "none" && item is DiagramNode)
        {
          item.Brush = item.ShadowBrush = new SolidBrush(Color.Transparent);
        }
        else if (this.Fill == "gradient")
        {
          item.Brush = this.Gradient.CreateBrush();
        }
        else if (this.FillColor.HasValue)
        {
          item.Brush = new SolidBrush(this.FillColor.Value);
        }

        if (this.Stroke == "none")
          item.Pen = new Pen(Color.Transparent, 0);
        else if (this.StrokeColor.HasValue)
          item.Pen = new Pen(this.StrokeColor.Value, 0);
      }

      #endregion

      #region Properties

      public DrawImporter.FillStyle ParentStyle
      {
        get { return this.parentStyle; }
        set { this.parentStyle = value; }
      }

      public string Fill
      {
        get { return this.fill; }
        set { this.fill = value; }
      }

      public DrawImporter.GradientStyle Gradient
      {
        get { return this.gradient; }
        set { this.gradient = value; }
      }

      public System.Nullable<Color> FillColor
      {
        get { return this.fillColor; }
        set { this.fillColor = value; }
      }

      public string Stroke
      {
        get { return this.stroke; }
        set { this.stroke = value; }
      }

      public System.Nullable<Color> StrokeColor
      {
        get { return this.strokeColor; }
        set { this.strokeColor = value; }
      }

      #endregion
    }

    /// <summary>
    /// Holds one text style read by ReadTextInfo.
    /// </summary>
    internal class TextStyle
    {
      #region Storage

      private string textAlign;
      private string fontName;
      private float fontSize;
      private string fontStyle;
      private string fontWeight;
      private System.Nullable<Color> textColor;
      public System.Xml.XmlElement sourceElement;

      #endregion

      #region Methods

      /// <summary>
      /// Builds a new Font from the item's effective font. It keeps that font's name when FontName
      /// is null and its size when FontSize is 0. The font style is rebuilt from this style alone,
      /// so applying a plain style after a bold one clears the bold.
      /// </summary>
      public void ApplyFont(DiagramItem item)
      {
        System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;

        if (this.FontStyle == "italic")
          style |= System.Drawing.FontStyle.Italic;

        if (this.FontWeight == "bold")
          style |= System.Drawing.FontStyle.Bold;

        Font font = item.EffectiveFont;

        font = new Font(FontName ?? font.Name,
          FontSize != 0 ? FontSize : font.Size, style);

        item.Font = font;

        if (TextColor.HasValue)
          item.TextBrush = new SolidBrush(TextColor.Value);
      }

      /// <summary>
      /// Italic is wrapped first and bold around it, so bold italic text "x" becomes
      /// "&lt;b&gt;&lt;i&gt;x&lt;/i&gt;&lt;/b&gt;".
      /// </summary>
      public string DecorateText(string structuredText)
      {
        if (this.FontStyle == "italic")
          structuredText = "<i>" + structuredText + "</i>";

        if (this.FontWeight == "bold")
          structuredText = "<b>" + structuredText + "</b>";

        return structuredText;
      }

      #endregion

      #region Properties

      public string TextAlign
      {
        get { return this.textAlign; }
        set { this.textAlign = value; }
      }

      public string FontName
      {
        get { return this.fontName; }
        set { this.fontName = value; }
      }

      public float FontSize
      {
        get { return this.fontSize; }
        set { this.fontSize = value; }
      }

      public string FontStyle
      {
        get { return this.fontStyle; }
        set { this.fontStyle = value; }
      }

      public string FontWeight
      {
        get { return this.fontWeight; }
        set { this.fontWeight = value; }
      }

      public System.Nullable<Color> TextColor
      {
        get { return this.textColor; }
        set { this.textColor = value; }
      }
      
      #endregion
    }

    internal class PageLayout
    {
      #region Storage

      private double pageWidth;
      private double pageHeight;

      #endregion

      #region Constructors

      /// <summary>
      /// These defaults, in millimetres, apply when an attachment gives no paper size or a page
      /// setup has no matching attachment.
      /// </summary>
      public PageLayout()
      {
        this.PageWidth = 215.9;
        this.PageHeight = 279.4;
      }

      #endregion


      #region Properties

      public double PageWidth
      {
        get { return this.pageWidth; }
        set { this.pageWidth = value; }
      }

      public double PageHeight
      {
        get { return this.pageHeight; }
        set { this.pageHeight = value; }
      }

      #endregion
    }

    internal class PageSetup
    {
      #region Constructors

      /// <summary>
      /// Each setup starts with its own default layout, so GetPageSize and ApplyBounds always have
      /// a Layout to read.
      /// </summary>
      public PageSetup()
      {
        this.Layout = new PageLayout();
      }

      #endregion

      #region Properties

      private PageLayout layout;
      
      public PageLayout Layout
      {
        get { return this.layout; }
        set { this.layout = value; }
      }
      
      #endregion

      #region Methods

      /// <summary>
      /// Sets the page bounds from the origin to the layout's width and height.
      /// </summary>
      public void ApplyBounds(Diagram diagram)
      {
        diagram.Bounds = new RectangleF(
          0, 0, (float)Layout.PageWidth, (float)Layout.PageHeight);
      }

      public SizeF GetPageSize()
      {
        return new SizeF(
          (float)Layout.PageWidth, (float)Layout.PageHeight);
      }

      #endregion
    }

    /// <summary>
    /// Creates one titled, white DiagramPage for each Page element, which suits imports that keep
    /// pages separate. The offsets stay at zero.
    /// </summary>
    internal class DocumentImportHandler : IElementHandler
    {
      private DiagramDocument document;

      public DocumentImportHandler(DiagramDocument document)
      {
        this.document = document;
      }

      #region IElementHandler Members

      public void HandleElement(XmlElement node, DrawImporter reader)
      {
        // NameU is required; a page without it throws on .Value.
        string title = node.Attributes["NameU", xlinkNS].Value;
        DiagramPage page = new DiagramPage();
        page.Title = title;
        page.BackBrush = new SolidBrush(Color.White);
        // The page is added to the document before its items are read, and it is sized only when
        // its LayoutID matches a page setup.
        document.Pages.Add(page);

        XmlAttribute layoutAttr = node.Attributes["LayoutID", xlinkNS];
        if (layoutAttr != null && reader.drawLayouts.ContainsKey(layoutAttr.Value))
          reader.drawLayouts[layoutAttr.Value].ApplyBounds(page);

        reader.ReadItems(node, page);
      }

      #endregion
    }

    /// <summary>
    /// Places every page into one diagram in rows of PagesPerRow, moving the reader's offsets after
    /// each page. With PagesPerRow at 2 and pages of 210 by 297 and 216 by 279, the first page
    /// lands at (0,0) and the second at (210,0). BoundsSize becomes 426 by 297, and the next row
    /// starts at offsetY 297.
    /// </summary>
    internal class DiagramImportHandler : IElementHandler
    {
      private Diagram diagram;
      /// <summary>
      /// This is the tallest page height in the current row. It sets how far the next row moves
      /// down.
      /// </summary>
      private float rowViewportHeight = 0;
      private int pagesInRow = 0;

      public DiagramImportHandler(Diagram diagram)
      {
        this.diagram = diagram;
        // The bounds start at 210 by 297 and only grow as pages are added.
        this.BoundsSize = new SizeF(210, 297);
      }

      #region IElementHandler Members

      public void HandleElement(XmlElement node, DrawImporter reader)
      {
        // A page whose LayoutID is missing or unknown is treated as 210 by 297.
        SizeF pageSize = new SizeF(210, 297);
        XmlAttribute layoutAttr = node.Attributes["LayoutID", xlinkNS];
        if (layoutAttr != null)
        {
          if (reader.drawLayouts.ContainsKey(layoutAttr.Value))
            pageSize = reader.drawLayouts[layoutAttr.Value].GetPageSize();
        }

        reader.ReadItems(node, diagram);
        rowViewportHeight = Math.Max(rowViewportHeight, pageSize.Height);
        ++pagesInRow;

        SizeF s = BoundsSize;
        s.Width = Math.Max(s.Width, reader.offsetX + pageSize.Width);
        s.Height = Math.Max(s.Height, reader.offsetY + pageSize.Height);
        BoundsSize = s;

        // When PagesPerRow is zero or negative, pagesInRow never equals it, so every page goes
        // into a single row.
        if (pagesInRow == reader.PagesPerRow)
        {
          reader.offsetX = 0;
          reader.offsetY += rowViewportHeight;
          rowViewportHeight = 0;
          pagesInRow = 0;
        }
        else
          reader.offsetX += pageSize.Width;
      }

      #endregion
      public SizeF BoundsSize
      {
        get { return bs; }
        set { bs = value; }
      }
      SizeF bs;
    }

    /// <summary>
    /// Called once for each Page element. The reader argument gives access to the importer's
    /// layouts, offsets and ReadItems.
    /// </summary>
    internal interface IElementHandler
    {
      void HandleElement(XmlElement node, DrawImporter reader);
    }
  }
}
