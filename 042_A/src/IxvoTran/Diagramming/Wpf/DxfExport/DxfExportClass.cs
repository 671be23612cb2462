	/*
	 * Serializes a WPF Diagram into DXF-style text. The constructor opens an ASCII output file and
	 * loads an embedded XML template (DxfRegistry.xml) whose nodes serve as containers. Each
	 * export method turns a diagram item into formatted entity strings and appends them as child
	 * elements of those containers; bFinish then walks the XML tree, writes its text to the file
	 * and closes it. Geometry is built as WPF PathFigures that are rotated, Y-flipped (output Y is
	 * diagram height minus Y), flattened and formatted through the nested DxfNumberFormatter,
	 * which also issues object ids and maps colors to a 256-entry palette. All export calls must
	 * come between construction and bFinish, because nothing reaches the file before bFinish.
	 */
	using System;
	using System.Collections;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Xml;
	using IxvoTran.Diagramming.Wpf;
	using MFU = IxvoTran.Utilities;

	namespace IxvoTran.Diagramming.Wpf.DxfExport
	{
		/// <summary>
		/// Provides capabilities to export a Diagram to an AutoCAD dxf file. Only certain DiagramItem's are supported. These are: Node's and Link's. 
		/// <br/>List of supported Node's:
		/// <br/>ShapeNode
		/// <br/>TreeViewNode
		/// <br/>ContainerNode
		/// <br/>TableNode
		/// <br/>TableNode.Cell - can only be exported via the ExportNode method
		/// <br/>List of supported Link's:
		/// <br/>DiagramLink
		/// </summary>
		internal sealed class DxfExportClass
		{
			/// <summary>
			/// Layer and text-style names inserted into entity text; the static constructor sets
			/// them once and every instance shares them.
			/// </summary>
			private static string ImageLayer;
			private static string MtextStyle;
			private static string DefaultLayer;
			private static string LinkLayer;
			private static string FillLayer;
			/// <summary>
			/// Element name of the summary node that the constructor adds under the entities
			/// container.
			/// </summary>
			private static string LightCardNode;
			/// <summary>
			/// Fixed 256-entry RGB palette; GetColorIndex returns a position in this array, so the
			/// order of its entries must not change.
			/// </summary>
			private static System.Windows.Media.Color[] SystemSupportedColors;

			/// <summary>
			/// Counter behind NextId, CurId and SetNextId, guarded by m_ID_Locker. It is separate
			/// from the formatter's object-id counter that getNextUniqueID reads.
			/// </summary>
			private int cntr_ObjectIdentifier = 0;
			private object m_ID_Locker = new object();
			/// <summary>
			/// Message of the most recent caught exception. Many methods overwrite it, so it holds
			/// the last failure, not the first one.
			/// </summary>
			private string strWriteError = "";
			/// <summary>
			/// Construction outcome reported by bResult: true once the constructor has completed,
			/// false if any step threw.
			/// </summary>
			private bool bWriteError = false;
			/// <summary>
			/// Opened by the constructor and written only while bFinish serializes the tree;
			/// bFinish then closes it and sets it to null.
			/// </summary>
			private StreamWriter writer = null;
			/// <summary>
			/// Provider passed to every string.Format call in this class, so each argument goes
			/// through its custom rules; it also supplies the getNextUniqueID values.
			/// </summary>
			private DxfNumberFormatter dxfnumberformatter = null;
			/// <summary>
			/// Template tree loaded from the embedded resource; bFinish walks it from its root.
			/// </summary>
			private XmlDocument xmldoc = null;
			private XmlNode docroot = null;
			/// <summary>
			/// Containers resolved in the constructor. Entity strings go under mainENTITIES, image
			/// definitions under nodeSNAPANG, and bFinish adds one node under nodeTSTACKALIGN. The
			/// other containers are written nowhere here, but construction still fails if any of
			/// them is missing.
			/// </summary>
			private XmlNode nodeTSTACKALIGN = null;
			private XmlNode nodeDIMASO = null;
			private XmlNode nodeSDVAR = null;
			private XmlNode nodeLUNITS = null;
			private XmlNode mainENTITIES = null;
			private XmlNode nodeDIMVAR = null;
			private XmlNode nodeTSTACKSIZE = null;
			private XmlNode nodeSNAPANG = null;
			private Diagram diagram = null;
			/// <summary>
			/// Passed to DxfNumberFormatter as its scale factor.
			/// </summary>
			private float unitScale = 1f;
			/// <summary>
			/// The constructor sets this to true, which makes ExportNode(object, ...) return
			/// NodeToMtext's result.
			/// </summary>
			private bool exportBaseLines = false;
			/// <summary>
			/// Taken from KeepImagesSeparate. When it is false, ExportBackgroundImageToDxfMtext
			/// does nothing and reports success.
			/// </summary>
			private bool exportBackgroundImages = true;
			/// <summary>
			/// Prefix placed before "&lt;ID&gt;.jpg" when image files are saved.
			/// </summary>
			private string exportImagesPathPrefix = "";
			private string urlImages = "";
			/// <summary>
			/// Holds the value that detectSystemAspectRatio returns during construction.
			/// </summary>
			private float screenDpi = 0f;

			/// <summary>
			/// Prepares an export without writing anything to the file yet: it opens the file,
			/// loads the template, resolves the containers and adds a summary node. Failures are
			/// not thrown to the caller, so check bResult and bError after construction.
			/// </summary>
			public DxfExportClass(String FileName, Diagram Where, bool ExportImages, bool KeepImagesSeparate, String exportImagesPathPrefix, String urlImages)
			{
				try
				{
					// Overwrites any existing file. With the ASCII encoding, characters outside
					// ASCII are written as '?'.
					writer = new StreamWriter(FileName, false, System.Text.Encoding.ASCII);
					exportBaseLines = true;
					exportBackgroundImages = KeepImagesSeparate;
					dxfnumberformatter = new DxfNumberFormatter(unitScale, ".");
					diagram = Where;
					this.exportImagesPathPrefix = exportImagesPathPrefix;
					this.urlImages = urlImages;
					xmldoc = new XmlDocument();

					//load the registry settings
					try
					{
						// The resource is read by its full manifest name, so renaming the
						// namespace or the resource file breaks construction.
						StreamReader streamReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("IxvoTran.Diagramming.Wpf.DxfExport.DxfRegistry.xml"), System.Text.Encoding.ASCII);
						if (streamReader == null) throw new System.Exception("Cannot open embedded DxfRegistry.xml");
						String reg;
						using (streamReader) reg = streamReader.ReadToEnd();
						if (reg == "") throw new System.Exception("Empty embedded assembly resource DxfRegistry.xml");

						xmldoc.LoadXml(reg);
						// This call sits inside the same try, so a failure in the native calls is
						// also reported as a missing template resource.
						screenDpi = detectSystemAspectRatio();
					}
					catch (System.Exception)
					{
						// Every failure in this block, including an empty resource or malformed
						// XML, is reported with this one message; the outer catch stores it in
						// strWriteError.
						throw new System.Exception("Cannot find or load the embedded assembly resource DxfRegistry.xml");
					}

					docroot = xmldoc.DocumentElement;
					if (docroot == null) throw new System.Exception("Cannot find the registry document root");

					// Each lookup throws when its path matches nothing, so the template must
					// contain all eight containers for construction to succeed.
					ProcessChildNode("header.$TSTACKALIGN", ref nodeTSTACKALIGN);
					ProcessChildNode("header.$DIMASO", ref nodeDIMASO);
					ProcessChildNode("header.$SDVAR", ref nodeSDVAR);
					ProcessChildNode("header.$LUNITS", ref nodeLUNITS);
					ProcessChildNode("header.$TSTACKSIZE", ref nodeTSTACKSIZE);
					ProcessChildNode("header.$DIMVAR", ref nodeDIMVAR);
					ProcessChildNode("root.ENTITIES", ref mainENTITIES);
					ProcessChildNode("header.$SNAPANG", ref nodeSNAPANG);

					// insert remarks with information about conversion result
					XmlNode node = mainENTITIES.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, LightCardNode, ""));
					if (node != null)
					{
						// Diagram width and height fill placeholders {6} and {7}, the background
						// color fills {8} and the node name fills {9}. Numbers pass through the
						// formatter with no format spec, so an 800 by 600 diagram starts the text
						// with "0//0//800//0//0//600//800//600//".
						node.InnerText = string.Format(dxfnumberformatter, "0//0//{6}//0//0//{7}//{6}//{7}//{8}//{9}//{8}",
							0, 0, Where.Bounds.Width,
							0, 0, Where.Bounds.Height,
							Where.Bounds.Width, Where.Bounds.Height,
							GetBrushColor(Where.BackBrush, Colors.White), LightCardNode,
							99);
					}

					// Set only after every step above has succeeded.
					bWriteError = true;
				}
				catch (Exception e)
				{
					bWriteError = false;
					strWriteError = e.Message;
					if (writer != null)
					{
						// Releases the file handle when construction fails, so the partly created
						// file is not left open.
						writer.Close();
						writer = null;
					}
				}
			}

			/// <summary>
			/// Runs once before the class is first used and initializes the shared names and the
			/// palette.
			/// </summary>
			static DxfExportClass()
			{
				ImageLayer = "";
				MtextStyle = "";
				DefaultLayer = "";
				LinkLayer = "";
				FillLayer = "";
				LightCardNode = "light_card";
				// A color's palette index is its position in this initializer, which must keep
				// exactly 256 entries because GetColorIndex loops over 256.
				SystemSupportedColors = new System.Windows.Media.Color[256]{System.Windows.Media.Color.FromRgb(255,255,255),System.Windows.Media.Color.FromRgb(255,0,0),System.Windows.Media.Color.FromRgb(255,255,0),
System.Windows.Media.Color.FromRgb(0,255,0),System.Windows.Media.Color.FromRgb(0,255,255),System.Windows.Media.Color.FromRgb(0,0,255),System.Windows.Media.Color.FromRgb(255,0,255),
System.Windows.Media.Color.FromRgb(255,255,255),System.Windows.Media.Color.FromRgb(128,128,128),System.Windows.Media.Color.FromRgb(192,192,192),System.Windows.Media.Color.FromRgb(255,0,0),
System.Windows.Media.Color.FromRgb(255,127,127),System.Windows.Media.Color.FromRgb(204,0,0),System.Windows.Media.Color.FromRgb(204,102,102),System.Windows.Media.Color.FromRgb(153,0,0),
System.Windows.Media.Color.FromRgb(153,76,76),System.Windows.Media.Color.FromRgb(127,0,0),System.Windows.Media.Color.FromRgb(127,63,63),System.Windows.Media.Color.FromRgb(76,0,0),
System.Windows.Media.Color.FromRgb(76,38,38),System.Windows.Media.Color.FromRgb(255,63,0),System.Windows.Media.Color.FromRgb(255,159,127),System.Windows.Media.Color.FromRgb(204,51,0),
System.Windows.Media.Color.FromRgb(204,127,102),System.Windows.Media.Color.FromRgb(153,38,0),System.Windows.Media.Color.FromRgb(153,95,76),System.Windows.Media.Color.FromRgb(127,31,0),
System.Windows.Media.Color.FromRgb(127,79,63),System.Windows.Media.Color.FromRgb(76,19,0),System.Windows.Media.Color.FromRgb(76,47,38),System.Windows.Media.Color.FromRgb(255,127,0),
System.Windows.Media.Color.FromRgb(255,191,127),System.Windows.Media.Color.FromRgb(204,102,0),System.Windows.Media.Color.FromRgb(204,153,102),System.Windows.Media.Color.FromRgb(153,76,0),
System.Windows.Media.Color.FromRgb(153,114,76),System.Windows.Media.Color.FromRgb(127,63,0),System.Windows.Media.Color.FromRgb(127,95,63),System.Windows.Media.Color.FromRgb(76,38,0),
System.Windows.Media.Color.FromRgb(76,57,38),System.Windows.Media.Color.FromRgb(255,191,0),System.Windows.Media.Color.FromRgb(255,223,127),System.Windows.Media.Color.FromRgb(204,153,0),
System.Windows.Media.Color.FromRgb(204,178,102),System.Windows.Media.Color.FromRgb(153,114,0),System.Windows.Media.Color.FromRgb(153,133,76),System.Windows.Media.Color.FromRgb(127,95,0),
System.Windows.Media.Color.FromRgb(127,111,63),System.Windows.Media.Color.FromRgb(76,57,0),System.Windows.Media.Color.FromRgb(76,66,38),System.Windows.Media.Color.FromRgb(255,255,0),
System.Windows.Media.Color.FromRgb(255,255,127),System.Windows.Media.Color.FromRgb(204,204,0),System.Windows.Media.Color.FromRgb(204,204,102),System.Windows.Media.Color.FromRgb(153,153,0),
System.Windows.Media.Color.FromRgb(153,153,76),System.Windows.Media.Color.FromRgb(127,127,0),System.Windows.Media.Color.FromRgb(127,127,63),System.Windows.Media.Color.FromRgb(76,76,0),
System.Windows.Media.Color.FromRgb(76,76,38),System.Windows.Media.Color.FromRgb(191,255,0),System.Windows.Media.Color.FromRgb(223,255,127),System.Windows.Media.Color.FromRgb(153,204,0),
System.Windows.Media.Color.FromRgb(178,204,102),System.Windows.Media.Color.FromRgb(114,153,0),System.Windows.Media.Color.FromRgb(133,153,76),System.Windows.Media.Color.FromRgb(95,127,0),
System.Windows.Media.Color.FromRgb(111,127,63),System.Windows.Media.Color.FromRgb(57,76,0),System.Windows.Media.Color.FromRgb(66,76,38),System.Windows.Media.Color.FromRgb(127,255,0),
System.Windows.Media.Color.FromRgb(191,255,127),System.Windows.Media.Color.FromRgb(102,204,0),System.Windows.Media.Color.FromRgb(153,204,102),System.Windows.Media.Color.FromRgb(76,153,0),
System.Windows.Media.Color.FromRgb(114,153,76),System.Windows.Media.Color.FromRgb(63,127,0),System.Windows.Media.Color.FromRgb(95,127,63),System.Windows.Media.Color.FromRgb(38,76,0),
System.Windows.Media.Color.FromRgb(57,76,38),System.Windows.Media.Color.FromRgb(63,255,0),System.Windows.Media.Color.FromRgb(159,255,127),System.Windows.Media.Color.FromRgb(51,204,0),
System.Windows.Media.Color.FromRgb(127,204,102),System.Windows.Media.Color.FromRgb(38,153,0),System.Windows.Media.Color.FromRgb(95,153,76),System.Windows.Media.Color.FromRgb(31,127,0),
System.Windows.Media.Color.FromRgb(79,127,63),System.Windows.Media.Color.FromRgb(19,76,0),System.Windows.Media.Color.FromRgb(47,76,38),System.Windows.Media.Color.FromRgb(0,255,0),
System.Windows.Media.Color.FromRgb(127,255,127),System.Windows.Media.Color.FromRgb(0,204,0),System.Windows.Media.Color.FromRgb(102,204,102),System.Windows.Media.Color.FromRgb(0,153,0),
System.Windows.Media.Color.FromRgb(76,153,76),System.Windows.Media.Color.FromRgb(0,127,0),System.Windows.Media.Color.FromRgb(63,127,63),System.Windows.Media.Color.FromRgb(0,76,0),
System.Windows.Media.Color.FromRgb(38,76,38),System.Windows.Media.Color.FromRgb(0,255,63),System.Windows.Media.Color.FromRgb(127,255,129),System.Windows.Media.Color.FromRgb(0,204,51),
System.Windows.Media.Color.FromRgb(102,204,127),System.Windows.Media.Color.FromRgb(0,153,38),System.Windows.Media.Color.FromRgb(76,153,95),System.Windows.Media.Color.FromRgb(0,127,31),
System.Windows.Media.Color.FromRgb(63,127,79),System.Windows.Media.Color.FromRgb(0,76,19),System.Windows.Media.Color.FromRgb(38,76,47),System.Windows.Media.Color.FromRgb(0,255,127),
System.Windows.Media.Color.FromRgb(127,255,191),System.Windows.Media.Color.FromRgb(0,204,102),System.Windows.Media.Color.FromRgb(102,204,153),System.Windows.Media.Color.FromRgb(0,153,76),
System.Windows.Media.Color.FromRgb(76,153,114),System.Windows.Media.Color.FromRgb(0,127,63),System.Windows.Media.Color.FromRgb(63,127,95),System.Windows.Media.Color.FromRgb(0,76,38),
System.Windows.Media.Color.FromRgb(38,76,57),System.Windows.Media.Color.FromRgb(0,255,191),System.Windows.Media.Color.FromRgb(127,255,223),System.Windows.Media.Color.FromRgb(0,204,153),
System.Windows.Media.Color.FromRgb(102,204,178),System.Windows.Media.Color.FromRgb(0,153,114),System.Windows.Media.Color.FromRgb(76,153,133),System.Windows.Media.Color.FromRgb(0,127,95),
System.Windows.Media.Color.FromRgb(63,127,111),System.Windows.Media.Color.FromRgb(0,76,57),System.Windows.Media.Color.FromRgb(38,76,66),System.Windows.Media.Color.FromRgb(0,255,255),
System.Windows.Media.Color.FromRgb(127,255,255),System.Windows.Media.Color.FromRgb(0,204,204),System.Windows.Media.Color.FromRgb(102,204,204),System.Windows.Media.Color.FromRgb(0,153,153),
System.Windows.Media.Color.FromRgb(76,153,153),System.Windows.Media.Color.FromRgb(0,127,127),System.Windows.Media.Color.FromRgb(63,127,127),System.Windows.Media.Color.FromRgb(0,76,76),
System.Windows.Media.Color.FromRgb(38,76,76),System.Windows.Media.Color.FromRgb(0,191,255),System.Windows.Media.Color.FromRgb(127,223,255),System.Windows.Media.Color.FromRgb(0,153,204),
System.Windows.Media.Color.FromRgb(102,178,204),System.Windows.Media.Color.FromRgb(0,114,153),System.Windows.Media.Color.FromRgb(76,133,153),System.Windows.Media.Color.FromRgb(0,95,127),
System.Windows.Media.Color.FromRgb(63,111,127),System.Windows.Media.Color.FromRgb(0,57,76),System.Windows.Media.Color.FromRgb(38,66,76),System.Windows.Media.Color.FromRgb(0,127,255),
System.Windows.Media.Color.FromRgb(127,191,255),System.Windows.Media.Color.FromRgb(0,102,204),System.Windows.Media.Color.FromRgb(102,153,204),System.Windows.Media.Color.FromRgb(0,76,153),
System.Windows.Media.Color.FromRgb(76,114,153),System.Windows.Media.Color.FromRgb(0,63,127),System.Windows.Media.Color.FromRgb(63,95,127),System.Windows.Media.Color.FromRgb(0,38,76),
System.Windows.Media.Color.FromRgb(38,57,76),System.Windows.Media.Color.FromRgb(0,63,255),System.Windows.Media.Color.FromRgb(127,159,255),System.Windows.Media.Color.FromRgb(0,51,204),
System.Windows.Media.Color.FromRgb(102,127,204),System.Windows.Media.Color.FromRgb(0,38,153),System.Windows.Media.Color.FromRgb(76,95,153),System.Windows.Media.Color.FromRgb(0,31,127),
System.Windows.Media.Color.FromRgb(63,79,127),System.Windows.Media.Color.FromRgb(0,19,76),System.Windows.Media.Color.FromRgb(38,47,76),System.Windows.Media.Color.FromRgb(0,0,255),
System.Windows.Media.Color.FromRgb(127,127,255),System.Windows.Media.Color.FromRgb(0,0,204),System.Windows.Media.Color.FromRgb(102,102,204),System.Windows.Media.Color.FromRgb(0,0,153),
System.Windows.Media.Color.FromRgb(76,76,153),System.Windows.Media.Color.FromRgb(0,0,127),System.Windows.Media.Color.FromRgb(63,63,127),System.Windows.Media.Color.FromRgb(0,0,76),
System.Windows.Media.Color.FromRgb(38,38,76),System.Windows.Media.Color.FromRgb(63,0,255),System.Windows.Media.Color.FromRgb(159,127,255),System.Windows.Media.Color.FromRgb(51,0,204),
System.Windows.Media.Color.FromRgb(127,102,204),System.Windows.Media.Color.FromRgb(38,0,153),System.Windows.Media.Color.FromRgb(95,76,153),System.Windows.Media.Color.FromRgb(31,0,127),
System.Windows.Media.Color.FromRgb(79,63,127),System.Windows.Media.Color.FromRgb(19,0,76),System.Windows.Media.Color.FromRgb(47,38,76),System.Windows.Media.Color.FromRgb(127,0,255),
System.Windows.Media.Color.FromRgb(191,127,255),System.Windows.Media.Color.FromRgb(102,0,204),System.Windows.Media.Color.FromRgb(153,102,204),System.Windows.Media.Color.FromRgb(76,0,153),
System.Windows.Media.Color.FromRgb(114,76,153),System.Windows.Media.Color.FromRgb(63,0,127),System.Windows.Media.Color.FromRgb(95,63,127),System.Windows.Media.Color.FromRgb(38,0,76),
System.Windows.Media.Color.FromRgb(57,38,76),System.Windows.Media.Color.FromRgb(191,0,255),System.Windows.Media.Color.FromRgb(223,127,255),System.Windows.Media.Color.FromRgb(153,0,204),
System.Windows.Media.Color.FromRgb(178,102,204),System.Windows.Media.Color.FromRgb(114,0,153),System.Windows.Media.Color.FromRgb(133,76,153),System.Windows.Media.Color.FromRgb(95,0,127),
System.Windows.Media.Color.FromRgb(111,63,127),System.Windows.Media.Color.FromRgb(57,0,76),System.Windows.Media.Color.FromRgb(66,38,76),System.Windows.Media.Color.FromRgb(255,0,255),
System.Windows.Media.Color.FromRgb(255,127,255),System.Windows.Media.Color.FromRgb(204,0,204),System.Windows.Media.Color.FromRgb(204,102,204),System.Windows.Media.Color.FromRgb(153,0,153),
System.Windows.Media.Color.FromRgb(153,76,153),System.Windows.Media.Color.FromRgb(127,0,127),System.Windows.Media.Color.FromRgb(127,63,127),System.Windows.Media.Color.FromRgb(76,0,76),
System.Windows.Media.Color.FromRgb(76,38,76),System.Windows.Media.Color.FromRgb(255,0,191),System.Windows.Media.Color.FromRgb(255,127,223),System.Windows.Media.Color.FromRgb(204,0,153),
System.Windows.Media.Color.FromRgb(204,102,178),System.Windows.Media.Color.FromRgb(153,0,114),System.Windows.Media.Color.FromRgb(153,76,133),System.Windows.Media.Color.FromRgb(127,0,95),
System.Windows.Media.Color.FromRgb(127,63,111),System.Windows.Media.Color.FromRgb(76,0,57),System.Windows.Media.Color.FromRgb(76,38,66),System.Windows.Media.Color.FromRgb(255,0,127),
System.Windows.Media.Color.FromRgb(255,127,191),System.Windows.Media.Color.FromRgb(204,0,102),System.Windows.Media.Color.FromRgb(204,102,153),System.Windows.Media.Color.FromRgb(153,0,76),
System.Windows.Media.Color.FromRgb(153,76,114),System.Windows.Media.Color.FromRgb(127,0,63),System.Windows.Media.Color.FromRgb(127,63,95),System.Windows.Media.Color.FromRgb(76,0,38),
System.Windows.Media.Color.FromRgb(76,38,57),System.Windows.Media.Color.FromRgb(255,0,63),System.Windows.Media.Color.FromRgb(255,127,159),System.Windows.Media.Color.FromRgb(204,0,51),
System.Windows.Media.Color.FromRgb(204,102,127),System.Windows.Media.Color.FromRgb(153,0,38),System.Windows.Media.Color.FromRgb(153,76,95),System.Windows.Media.Color.FromRgb(127,0,31),
System.Windows.Media.Color.FromRgb(127,63,79),System.Windows.Media.Color.FromRgb(76,0,19),System.Windows.Media.Color.FromRgb(76,38,47),System.Windows.Media.Color.FromRgb(51,51,51),
System.Windows.Media.Color.FromRgb(91,91,91),System.Windows.Media.Color.FromRgb(132,132,132),System.Windows.Media.Color.FromRgb(173,173,173),System.Windows.Media.Color.FromRgb(214,214,214),
System.Windows.Media.Color.FromRgb(255,255,255)
				};
			}

			/// <summary>
			/// Reads device capability 88 from the DC of the calling thread's active window and
			/// releases the DC before returning. When no window is active, GetDC receives a null
			/// handle and returns the DC of the whole screen.
			/// </summary>
			[System.Security.SecuritySafeCritical]
			internal long detectSystemAspectRatio()
			{
				IntPtr windowHandle = NativeMethods.GetActiveWindow();
				IntPtr screenDC = NativeMethods.GetDC(windowHandle);
				long retval = NativeMethods.GetDeviceCaps(screenDC, 88);
				NativeMethods.ReleaseDC(windowHandle, screenDC);
				return retval;
			}

			/// <summary>
			/// Reduces a brush to a single color so it can be matched against the palette.
			/// </summary>
			private Color GetBrushColor(Brush InputBrush, Color InputDefaultColor)
			{
				if (InputBrush != null)
				{
					SolidColorBrush SCB = InputBrush as SolidColorBrush;
					if (SCB != null) return SCB.Color;
					LinearGradientBrush LGB = InputBrush as LinearGradientBrush;
					// A linear gradient is represented by the average of its first two stops, so
					// the brush must have at least two stops.
					if (LGB != null) return MixColors(LGB.GradientStops[0].Color, LGB.GradientStops[1].Color);
					RadialGradientBrush RGB = InputBrush as RadialGradientBrush;
					if (RGB != null) return RGB.GradientStops[0].Color;
				}
				// Null brushes and any other brush type, such as image or drawing brushes, fall
				// back to the caller's default color.
				return InputDefaultColor;
			}

			/// <summary>
			/// Builds a font in the given unit and copies style and weight onto it.
			/// </summary>
			private IxvoTran.Diagramming.Wpf.Font getFont(String in_FamilyStr, double in_FontSize, GraphicsUnit in_From, FontStyle in_Style, FontWeight in_Weight)
			{
				IxvoTran.Diagramming.Wpf.Font font;
				font = new IxvoTran.Diagramming.Wpf.Font(in_FamilyStr, in_FontSize, in_From);
				font.Style = in_Style;
				font.Weight = in_Weight;

				return font;
			}

			/// <summary>
			/// Maps WPF horizontal and vertical alignment onto Near, Center and Far. Justify is
			/// treated like Left, and any unlisted value keeps GenericDefault's setting.
			/// </summary>
			private IxvoTran.Diagramming.Wpf.StringFormat getStringFormat(System.Windows.TextAlignment TextAlignment, AlignmentY Where)
			{
				IxvoTran.Diagramming.Wpf.StringFormat stringFormat = IxvoTran.Diagramming.Wpf.StringFormat.GenericDefault;
				
				switch(TextAlignment)
				{
					case System.Windows.TextAlignment.Center:
						stringFormat.Alignment = StringAlignment.Center;
						break;
					case System.Windows.TextAlignment.Justify:
					case System.Windows.TextAlignment.Left:
						stringFormat.Alignment = StringAlignment.Near;
						break;
					case System.Windows.TextAlignment.Right:
						stringFormat.Alignment = StringAlignment.Far;
						break;
				}

				switch(Where)
				{
					case AlignmentY.Bottom:
						stringFormat.LineAlignment = StringAlignment.Far;
						break;
					case AlignmentY.Center:
						stringFormat.LineAlignment = StringAlignment.Center;
						break;
					case AlignmentY.Top:
						stringFormat.LineAlignment = StringAlignment.Near;
						break;
				}

				return stringFormat;
			}

			/// <summary>
			/// Converts in_Value between units through GraphicsUnit.Convert. A null source or
			/// target unit is replaced by in_To_default before the conversion.
			/// </summary>
			public static double dxcon(double in_Value, IxvoTran.Diagramming.Wpf.GraphicsUnit in_From, IxvoTran.Diagramming.Wpf.GraphicsUnit in_To, IxvoTran.Diagramming.Wpf.GraphicsUnit in_To_default, float rounder)
			{
				if ((object)in_From == null)
					in_From = in_To_default;
				if ((object)in_To == null)
					in_To = in_To_default;
				return in_From.Convert(in_Value, in_To);
			}

			/// <summary>
			/// Picks the nearest palette entry by the sum of absolute R, G and B differences; alpha
			/// is ignored.
			/// </summary>
			public static int GetColorIndex(Color realcolor)
			{
				int retval = 0;

				// calculate the diff between the given color and all of the other colors in SystemSupportedColors
				// the index of the best matching color is returned

				int sum;
				int minsum = 0;

				int i;
				for (i = 0; i < 256; i++)
				{
					sum = System.Math.Abs(realcolor.R - SystemSupportedColors[i].R) +
						  System.Math.Abs(realcolor.G - SystemSupportedColors[i].G) +
						  System.Math.Abs(realcolor.B - SystemSupportedColors[i].B);
					if (i == 0)
					{
						minsum = sum;
					}

					// Using <= lets later entries win ties. Pure white matches indices 0, 7 and
					// 255 with a sum of 0, so 255 is returned.
					if (sum <= minsum)
					{
						minsum = sum;
						retval = i;
					}
				}

				return retval;
			}

			/// <summary>
			/// Serializes the whole template tree to the file and closes it; call it once, after
			/// all export calls. If construction failed, nodeTSTACKALIGN may be null and writeNode
			/// throws out of this method, so check bResult first.
			/// </summary>
			public bool bFinish()
			{
				// Adds one more element under nodeTSTACKALIGN before serialization, so that
				// element is part of the output.
				writeNode(nodeTSTACKALIGN, "/UNITS-ACI:true", String.Format(dxfnumberformatter, "{0}", 0));
				bool written = ExportNode(docroot); // this triggers all data to be written into the output file recursively!
				if (writer != null)
				{
					// Trailer text written after the tree; the stream is then flushed and closed,
					// and no further calls can write to the file.
					writer.Write("disclaimer==>");
					writer.Flush();
					writer.Close();
					writer = null;
				}
				return written;
			}

			/// <summary>
			/// True when construction succeeded.
			/// </summary>
			public bool bResult()
			{
				return bWriteError;
			}

			/// <summary>
			/// Last stored error message, or an empty string if no error has occurred.
			/// </summary>
			public String bError()
			{
				return strWriteError;
			}

			/// <summary>
			/// Formats a point list as line or polyline entity text with the given color, layer and
			/// dash style. Any exception is swallowed and recorded in strWriteError, and the method
			/// then returns an empty string, which callers concatenate or register like any other
			/// result.
			/// </summary>
			public string LinkToDxfPolyline(Point[] points, Color color, string layer, LinkType type, System.Windows.Media.DashStyle dashStyle, double thickness)
			{
				string returnthis = "";
				try
				{
					if (points == null) throw new System.Exception("list == null");
					if (points.Length == 0) throw new System.Exception("list.length == 0 in LinkToMtext");
					bool Closed = points[0] == points[points.Length - 1];
					long Size1;
					// Line modes write one record per pair of neighbouring points, hence Length -
					// 1 iterations; the other modes visit every point. Example: four points in
					// Line mode give three LINE records.
					if (type == LinkType.Line || type == LinkType.ClosedLine) Size1 = points.Length - 1;
					else Size1 = points.Length;
					int curcoord;
					for (curcoord = 0; curcoord < Size1; curcoord++)
					{
						switch (type)
						{
							case LinkType.Line:
							case LinkType.ClosedLine:
								returnthis += string.Format(dxfnumberformatter, "LINE,{0}//{1}//18//{2}//{3}//REAL//8//{4}//REAL//8//{5}//18//{6}//1//2",
									color, layer, points[curcoord].X, points[curcoord].Y, points[curcoord + 1].X, points[curcoord + 1].Y, dashStyle);
								break;
							case LinkType.Bezier:
								returnthis += string.Format(dxfnumberformatter, "POLYLINE,{0}//{1}//90//16//{2}//16//REAL//8//{3}//REAL//8//{4}//REAL//0",
									points[curcoord].X, points[curcoord].Y, layer, 16, color, dashStyle);
								break;
							case LinkType.WidthVertex:
								returnthis += string.Format(dxfnumberformatter, "POLYLINE,{0}//{1}//90//16//{2}//16//REAL//8//{3}//REAL//8//{4}//REAL//0",
									points[curcoord].X, points[curcoord].Y, layer, thickness, color);
								break;
							case LinkType.Polyline:
								returnthis += string.Format(dxfnumberformatter, "POLYLINE,{0}//{1}//40//{2}//REAL//8//{3}//REAL//8//{4}//REAL//0",
									points[curcoord].X, points[curcoord].Y);
								break;
							case LinkType.Vertex:
								returnthis += string.Format(dxfnumberformatter, "POLYLINE,{0}//{1}//40//{2}//REAL//8//{3}//REAL//8//{4}//REAL//0",
									points[curcoord].X, points[curcoord].Y);
								break;
							// Polygon and any other unlisted mode end up here, so the whole call
							// returns an empty string.
							default: throw new System.Exception("Bad mode selected in to-mtext dxf format.");
						}
					}
					// Adds the closing segment from the last point back to the first. With points
					// A, B and C, the result is A–B, B–C and then C–A.
					if (type == LinkType.ClosedLine)
						returnthis += string.Format(dxfnumberformatter, "LINE,{0}//{1}//18//{2}//{3}//REAL//8//{4}//REAL//8//{5}//18//{6}//1//2",
							color, layer, points[points.Length - 1].X, points[points.Length - 1].Y, points[0].X, points[0].Y, dashStyle);
					// Wraps the vertex records gathered in the loop in a header that carries the
					// point count.
					if (type == LinkType.Polyline)
						returnthis = string.Format(dxfnumberformatter, "POLYLINE,{0}//{1}//{2}//42//{3}//{4}//44//18//{5}//1//1//6//13//0",
							color, layer, points.Length, returnthis, Closed ? "18" : "18", dashStyle);
					// For Bezier, the points are read as a start point followed by groups of three
					// (two control points and an end point), so the list needs 1 + 3k points. Any
					// other count throws, and the method returns an empty string.
					if (type == LinkType.Bezier)
					{
						PathFigure deglitcher = new PathFigure();
						deglitcher.StartPoint = points[0];
						for (curcoord = 1; curcoord < points.Length; curcoord += 3) // <- beziers
							deglitcher.Segments.Add(new BezierSegment(points[curcoord], points[curcoord + 1], points[curcoord + 2], true));
						// The curve is flattened so it can be written as straight vertices. The
						// recursive call formats those vertices in WidthVertex mode with width
						// 8.0, and the wrapper combines them with the per-point records built in
						// the loop.
						deglitcher = deglitcher.GetFlattenedPathFigure();
						Point[] flattened = MFU.Flatten(deglitcher);
						returnthis = string.Format(dxfnumberformatter, "POLYLINE,{0}//{1}//{2}//32//{3}//34//{4}//70//8//2",
							layer, color, returnthis, LinkToDxfPolyline(flattened, color, layer, LinkType.WidthVertex, dashStyle, 8.0), dashStyle);
					}
				}
				catch (System.Exception e)
				{
					returnthis = "";
					strWriteError = e.Message;
				}
				return returnthis;
			}

			/// <summary>
			/// Copies link control points into output orientation: Y becomes diagram height minus Y
			/// and X is unchanged. Example: with height 600, point (40,100) becomes (40,500). On
			/// failure the message is stored and the partly filled array, or null, is returned.
			/// </summary>
			private Point[] getFlippedControlPoints(IxvoTran.Diagramming.Wpf.PointCollection ControlPoints)
			{
				Point[] retval = null;
				try
				{
					retval = new Point[ControlPoints.Count];
					for (int j = 0; j < ControlPoints.Count; j++)
					{
						// Export flip
						retval[j] = ControlPoints[j];
						retval[j].Y = diagram.Bounds.Height - ControlPoints[j].Y;
					}
				}
				catch (System.Exception e)
				{
					strWriteError = e.Message;
				}
				return retval;
			}

			/// <summary>
			/// True only when the node has an attribute named efflat. ExportNode(XmlNode) uses this
			/// to decide whether to write markers and whether to descend into the node's children.
			/// </summary>
			public static bool CheckAttributes(XmlNode Node)
			{
				bool retval = false;
				try
				{
					if (Node.Attributes != null)
					{
						if (Node.Attributes["efflat"] != null)
							retval = true;
					}
				}
				catch (System.Exception)
				{
					retval = false;
				}
				return retval;
			}

			/// <summary>
			/// Converts the given DiagramItem to Node's or Link's that will be exported into the DXF format;
			/// </summary>
			/// <param name="di">Type: IxvoTran.Diagramming.Wpf.DiagramItem; Desc: Instance of IxvoTran.Diagramming.Wpf.DiagramItem (i.e. instance of a Node or Link) which shall be exported.</param>
			/// <returns>Returns the outline text of the last exported element, or null on error.</returns>
			public string DxfExportDiagramItem(DiagramItem di)
			{
				string retstr = null;
				Rect captionBounds = Rect.Empty;
				try
				{
					// The order of the checks matters. ShapeNode, DiagramLink and TableNode are
					// exported directly. ContainerNode, TreeViewNode and every other item are
					// rebuilt as a temporary TableNode or rectangle ShapeNode and passed back
					// through this method.
					if (di is ShapeNode)
					{
						ShapeNode oSN = (ShapeNode)di;
						PathFigure pathfigure = new PathFigure();

						retstr = "";
						// The outline is filled with the node's brush color, or sky blue when
						// there is no brush, and is registered under the node's RuntimeIndex.
						Color B = GetBrushColor(oSN.Brush, Colors.SkyBlue);
						AppendPath(oSN, 0f, ref pathfigure, ref retstr, oSN.Shape.Outline, B, oSN.RuntimeIndex);

						// retstr is reset here, so only the decorations' border text ends up in
						// the value this branch returns.
						retstr = "";
						// Decorations are passed a transparent color, so they get no fill; each
						// takes a fresh id from NextId.
						AppendPath(oSN, 0f, ref pathfigure, ref retstr, oSN.Shape.Decorations, Colors.Transparent, NextId);

						// Shape decorations are exported on a best-effort basis: a failure is
						// traced and does not abort the rest of the node.
						try
						{
							if (oSN.Shape.ShapeDecorations != null)
							{
								string xstr;
								PathFigure xpath;
								foreach (ShapeDecoration sd in oSN.Shape.ShapeDecorations)
								{
									xstr = "";
									xpath = new PathFigure();
									AppendPath(oSN, 0f, ref xpath, ref xstr, sd.Elements, GetBrushColor(sd.Brush, Colors.SkyBlue), NextId);
								}
							}
						}
						catch (System.Exception e)
						{
							System.Diagnostics.Trace.WriteLine(e.Message);
						}

						if (oSN.Image != null)
						{
							// The image is exported from a clone of the node's image, and
							// getNextUniqueID supplies the id used for both the file name and the
							// entity.
							ExportBackgroundImageToDxfMtext(
								oSN.Bounds,
								oSN.Image.Clone(),
								getNextUniqueID(),
								oSN.ImageAlign,
								GetBrushColor(diagram.BackBrush, Colors.White));
						}

						// Text is exported last, after outline, fill and image.
						ExportNode((object)oSN);
					}
					else if (di is DiagramLink)
					{
						DiagramLink dl = (DiagramLink)di;
						Brush dlB = dl.Stroke;

						// Control points are Y-flipped first. Every link shape other than Bezier
						// is written as straight LINE segments.
						retstr = LinkToDxfPolyline(getFlippedControlPoints(dl.ControlPoints), GetBrushColor(dlB, Colors.Black), LinkLayer,
							dl.Shape == LinkShape.Bezier ? LinkType.Bezier : LinkType.Line, dl.StrokeDashStyle, dl.StrokeThickness);
						// The link is registered under "entity$:" followed by its RuntimeIndex.
						// writeAttribs refuses empty text, so a failed conversion adds nothing
						// here.
						registerEntityWithID(string.Format("entity$:{0}", dl.RuntimeIndex), retstr);

						ExportNode((object)dl);

						// The base shape is exported first, then the head shape, then one
						// intermediate shape per segment.
						ExportLinkBase(dl);
						ExportLinkHead(dl);
						ExportLinkIntermediates(dl);
					}
					else if (di is TableNode)
					{
						// actList collects every cell already covered by a span, so those cells
						// are skipped later in the walk.
						ArrayList actList = new ArrayList();
						TableNode tableNode = (TableNode)di;

						Brush TableNodeStrokeBrush = tableNode.Stroke;

						Rect bounds = tableNode.Bounds;

						// Rows above the current scroll row are not exported.
						int rows = tableNode.CurrentScrollRow;

						int curCol = 0;
						double curWidth = 0;
						Color TableBackgroundColor = GetBrushColor(tableNode.Brush, Colors.LightGray);
						// This draws only the table's background fill, because a transparent
						// stroke suppresses the border. The outlines are registered at the end, so
						// they come after all the fills.
						ExportBackgroundRectangle(bounds, tableNode.RuntimeIndex, Colors.Transparent, TableBackgroundColor, tableNode.StrokeDashStyle);

						if (tableNode.CaptionHeight != 0.0)
						{
							// Exports the caption text and remembers the caption strip so its
							// frame can be drawn at the end.
							ExportNode((object)tableNode);

							captionBounds = new Rect(bounds.X, bounds.Y, bounds.Width, tableNode.CaptionHeight);
						}

						// curLeft & curTop are the coordinates of the upper left corner of each table cell
						double curLeft = bounds.X;
						double curTop = bounds.Y + tableNode.CaptionHeight;
						int actcol = 0;

						double actColWidth = 0.0; // sum of widths of all fixed columns in the table
						// actcol counts the AutoWidth columns and actColWidth sums the widths of
						// the others. Example: a table 300 wide with fixed columns of 100 and 80
						// and one AutoWidth column gives that column (300 - 180) / 1 = 120.
						foreach (TableNode.Column column in tableNode.Columns)
						{
							if (column.ColumnStyle == ColumnStyle.AutoWidth) actcol++;
							else actColWidth += column.Width;
						}

						// rows
						for (; rows < tableNode.Rows.Count; rows++)
						{
							double rowMaxHeight;
							// curTop moves down by the previous row's height. The walk stops at
							// the first row whose top passes Bounds.Bottom minus that height, so
							// rows that would overflow the node are not exported.
							if (rows != tableNode.CurrentScrollRow) rowMaxHeight = tableNode.Rows[rows - 1].Height;
							else rowMaxHeight = 0.0;
							curTop += rowMaxHeight;
							if (curTop > tableNode.Bounds.Bottom - rowMaxHeight) break;

							// cols
							for (; curCol < tableNode.Columns.Count; curCol++)
							{
								// curLeft advances by the previous column's stored Width before
								// the span check, so positions stay correct after cells that are
								// hidden under a span.
								if (curCol != 0) curLeft += tableNode.Columns[curCol - 1].Width;

								TableNode.Cell cell = tableNode[curCol, rows];

								// A cell covered by an earlier span produces no rectangle and no
								// text.
								if (actList.Contains(cell)) continue;

								// iterate over all row spans
								double curHeight = 0.0;
								// The height is the sum of the spanned rows. The width is
								// recomputed for each spanned row and ends up as the sum across
								// the spanned columns.
								for (int r = rows; r < rows + cell.RowSpan; r++)
								{
									curHeight += tableNode.Rows[r].Height;

									// iterate over all column spans
									curWidth = 0.0;
									bool flag = true;
									for (int c = curCol; c < curCol + cell.ColumnSpan; c++)
									{
										double actWidth;
										// Only the first column of a span takes the shared
										// leftover width, and only when that column is AutoWidth;
										// the other spanned columns use their stored Width.
										if (tableNode.Columns[curCol].ColumnStyle == ColumnStyle.AutoWidth && flag)
										{
											actWidth = (tableNode.Bounds.Width - actColWidth) / actcol;
											flag = false;
										}
										else actWidth = tableNode.Columns[c].Width;

										curWidth += actWidth;

										actList.Add(tableNode[c, r]);
									}
								}

								// With no AutoWidth column, the last column absorbs the leftover
								// width. Example: a table 300 wide whose fixed widths sum to 250
								// makes the last cell 50 wider.
								if (actcol == 0)
								{
									if (curCol == tableNode.Columns.Count - 1) curWidth += tableNode.Bounds.Width - actColWidth;
								}

								Rect CaptionRect = new Rect(curLeft, curTop, curWidth, curHeight);

								Color TableCellFrameColor;
								// CellFrameStyle.None gives a transparent frame, which
								// ExportBackgroundRectangle skips.
								if (tableNode.CellFrameStyle == CellFrameStyle.None) TableCellFrameColor = Colors.Transparent;
								else TableCellFrameColor = GetBrushColor(TableNodeStrokeBrush, Colors.Black);

								ExportBackgroundRectangle(
									CaptionRect,
									tableNode.RuntimeIndex,
									TableCellFrameColor,
									TableBackgroundColor,
									tableNode.StrokeDashStyle);

								// Table Node's cells with text
								ExportNode(cell, tableNode, CaptionRect);

								if (cell.Image != null)
								{
									ExportBackgroundImageToDxfMtext(
										CaptionRect,
										cell.Image.Clone(),
										getNextUniqueID(),
										cell.ImageAlign,
										GetBrushColor(tableNode.Brush, Colors.LightGray));
								}
							}
							// Each new row starts again at the table's left edge and its first
							// column.
							curLeft = bounds.X;
							curCol = 0;
						}

						// The frames are drawn last with a transparent fill: first the caption
						// strip, then the whole table border.
						if (tableNode.CaptionHeight != 0.0)
							ExportBackgroundRectangle(captionBounds, tableNode.RuntimeIndex, GetBrushColor(TableNodeStrokeBrush, Colors.Black), Colors.Transparent, tableNode.StrokeDashStyle);

						ExportBackgroundRectangle(bounds, tableNode.RuntimeIndex, GetBrushColor(TableNodeStrokeBrush, Colors.Black), Colors.Transparent, tableNode.StrokeDashStyle);
					}
					else if (di is ContainerNode)
					{
						ContainerNode containerNode = (ContainerNode)di;
						// A container is exported as a table with no rows, so only its background,
						// caption and frame appear.
						TableNode proxyTable = new TableNode(diagram);
						proxyTable.SetRuntimeIndex(di.RuntimeIndex);
						proxyTable.Bounds = containerNode.Bounds;
						proxyTable.RowCount = 0;
						proxyTable.Caption = containerNode.Caption;
						proxyTable.Brush = containerNode.Brush;
						return DxfExportDiagramItem(proxyTable);
					}
					else if (di is TreeViewNode)
					{
						TreeViewNode treeViewNode = (TreeViewNode)di;
						// A tree view becomes a one-column table with one row per root item; only
						// the root items' text is included.
						TableNode proxyTable = new TableNode(diagram);
						proxyTable.SetRuntimeIndex(di.RuntimeIndex);
						proxyTable.Bounds = treeViewNode.Bounds;
						proxyTable.Caption = treeViewNode.Caption;
						proxyTable.Brush = treeViewNode.Brush;
						proxyTable.RowCount = treeViewNode.RootItems.Count;
						proxyTable.ColumnCount = 1;
						for (int i = 0; i < proxyTable.RowCount; i++)
							proxyTable[0, i].Text = treeViewNode.RootItems[i].Text;
						return DxfExportDiagramItem(proxyTable);
					}
					else
					{
						// Any other item becomes a rectangular ShapeNode that carries the item's
						// bounds, brush and text.
						ShapeNode proxyNode = new ShapeNode(diagram);
						proxyNode.SetRuntimeIndex(di.RuntimeIndex);
						proxyNode.Bounds = di.GetBounds();
						proxyNode.Shape = Shapes.Rectangle;
						proxyNode.Brush = di.Brush;
						proxyNode.Text = di.Text;
						return DxfExportDiagramItem(proxyNode);
					}
				}
				catch (System.Exception e)
				{
					// Any exception aborts the item and returns null. Entities registered before
					// the failure stay in the tree.
					retstr = null;
					strWriteError = e.Message;
				}
				return retstr;
			}

			/// <summary>
			/// Adds an entity element under the entities container: line1 becomes the element name
			/// and line2 its text.
			/// </summary>
			public bool registerEntityWithID(string line1, string line2)
			{
				return writeAttribs(line1, line2, mainENTITIES);
			}

			/// <summary>
			/// Works like registerEntityWithID but adds the element under nodeSNAPANG, where image
			/// definitions are kept.
			/// </summary>
			public bool registerImageWithID(string line1, string line2)
			{
				return writeAttribs(line1, line2, nodeSNAPANG);
			}

			/// <summary>
			/// Both strings must be non-null and non-empty. Otherwise, or if the element cannot be
			/// created under parent, it returns false and stores the message. Duplicate names are
			/// allowed and simply add another element.
			/// </summary>
			public bool writeAttribs(string line1, string line2, XmlNode parent)
			{
				bool retval = false;
				try
				{
					if (line1 == null) throw new System.Exception("");
					if (line1 == "") throw new System.Exception("");
					if (line2 == null) throw new System.Exception("");
					if (line2 == "") throw new System.Exception("");
					XmlNode child_node = parent.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, line1, ""));
					if (child_node != null)
					{
						child_node.InnerText = line2;
						retval = true;
					}
				}
				catch (System.Exception e)
				{
					retval = false;
					strWriteError = e.Message;
				}
				return retval;
			}

			/// <summary>
			/// Returns the named attribute's value. A missing attribute throws inside the try, so
			/// the result is then an empty string and the message is stored. Null is returned when
			/// the node has no attribute collection.
			/// </summary>
			private string getAttrib(XmlNode n, string a)
			{
				string s = null;

				try
				{
					if (n.Name == "") return null;
					if (n.Name == "") return null;
					if (n.Name == "") return null;
					if (n.Attributes != null) s = n.Attributes[a].Value.ToString();
				}
				catch (System.Exception e)
				{
					s = "";
					strWriteError = e.Message;
				}

				return s;
			}

			/// <summary>
			/// Returns the total count of all child nodes and spawned nodes of the given node.
			/// If Node == null, the method will return a value of zero.
			/// </summary>
			/// <param name="Node">Type: System.Xml.XmlNode; Desc: Node which will be scanned for child nodes.</param>
			/// <returns>Type: Int64; Value: Total count of all child nodes and all spawned child nodes of the given node. If Node == null, the method will return a value of zero.</returns>
			/// <remarks>
			/// a) If the given Node == null, the method returns 0 (zero)
			/// b) If the given Node has NO child nodes AND:
			///    1) the given Node's InnerText != "", the method returns 1
			///    2) the given Node's InnerText == "", the method returns 0
			/// c) If the given Node has one or more child node(s), the method returns the sum of the results for all of its child nodes.
			/// </remarks>
			private Int64 GetAllowedChildsCount(XmlNode Node)
			{
				Int64 retval = 0;

				try
				{
					if (Node == null)
					{
						return retval;
					}

					if (Node.ChildNodes.Count == 0)
					{
						if (Node.InnerText != "")
						{
							retval++;
						}
						return retval;
					}

					// Sums the counts of the child nodes recursively. An exception stops the walk,
					// and the partial sum is returned.
					foreach(XmlNode chnode in Node.ChildNodes)
					{
						retval += GetAllowedChildsCount(chnode);
					}
				}
				catch (System.Exception) { }

				return retval;
			}

			/// <summary>
			/// Exports an XmlNode as it is, to the DXF file. This method processes also all child nodes which the passed node contains.
			/// </summary>
			/// <param name="Node">Type: System.Xml.XmlNode; Desc: Node which will processed for exporting. If this argument is null, it will perform no action at all.</param>
			private bool ExportNode(XmlNode Node)
			{
				// Writes a node's text to the file, wrapped in start and end markers when the node
				// has an efflat attribute and at least one non-empty leaf.
				string line = "";
				bool hasSubNode, hasAttribs;
				bool retVal = true;

				if (Node == null)
				{
					return false;
				}

				try
				{
					hasSubNode = false;
					hasAttribs = CheckAttributes(Node);

					// A node with no children, or whose first child is text, is treated as a leaf;
					// any later element children of such a node are not visited.
					if (Node.ChildNodes.Count == 0)
					{
						hasSubNode = true;
					}
					else
					{
						if (Node.FirstChild.NodeType == XmlNodeType.Text)
							hasSubNode = true;
					}

					if ((hasAttribs) && (GetAllowedChildsCount(Node) != 0))
					{
						line = getAttrib(Node, "");
						if (line != null)
						{
							// The start marker is the attribute text from getAttrib, or "Unknown"
							// when that text is empty, followed by the upper-cased element name.
							line =
								String.Format(
									"{0}//{1} entity start marker",
									(line == "" ? "Unknown" : line),
									Node.Name.ToString().ToUpper());
							if (GetAllowedChildsCount(Node) != 0) writer.Write(line);
						}
					}
					if (hasSubNode)
					{
						if (hasAttribs)
						{
							if (line != null)
							{
								if (Node.Value != null)
								{
									line = Node.Value.ToString();
									writer.Write(line);
								}
							}
						}
						else
						{
							// A leaf without efflat writes its InnerText as it is, with no
							// separator, so consecutive entity strings are written back to back.
							if (Node.InnerText != "")
								writer.Write(Node.InnerText);
						}
					}
					else
					{
						// Only nodes with efflat are descended into, so an element that has
						// element children but no efflat attribute writes nothing. A failing child
						// sets the result to false, but the remaining children are still written.
						if (hasAttribs)
						{
							foreach(XmlNode chnode in Node.ChildNodes)
								if (!ExportNode(chnode))
									retVal = false;
						}
					}
					// The end marker is written under the same condition as the start marker.
					if ((hasAttribs) && (GetAllowedChildsCount(Node) != 0))
					{
						line = getAttrib(Node, "");
						if (line != null)
						{
							line =
								String.Format(
									"ENDSEC{0} entity end marker",
									(line == "" ? "" : line));
							writer.Write(line);
						}
					}

				}
				catch (System.Exception e)
				{
					// Write failures end this node with false; this includes writing through a
					// null writer after bFinish.
					retVal = false;
					strWriteError = e.Message;
				}

				return retVal;
			}

			/// <summary>
			/// Unlike writeAttribs, this accepts empty text, and it throws instead of returning
			/// false when the child cannot be created.
			/// </summary>
			public bool writeNode(XmlNode MyNode, string tag, string text)
			{
				XmlNode child_node = MyNode.AppendChild(xmldoc.CreateNode(XmlNodeType.Element, tag, ""));
				if (child_node != null) child_node.InnerText = text;
				else throw new System.Exception(string.Format("Cannot create child node {0}", tag));
				return true;
			}

			/// <summary>
			/// Exports the text of a node or link without a container or bounds; TableNode.Cell
			/// needs the three-argument form.
			/// </summary>
			public bool ExportNode(object oDN)
			{
				return ExportNode(oDN, null, Rect.Empty);
			}

			/// <summary>
			/// Collects the item's text, color, id, bounds, font, alignment and rotation and hands
			/// them to NodeToMtext. Unsupported types return false, as does a cell without a
			/// TableNode container or with empty bounds. Empty text returns true without writing
			/// anything.
			/// </summary>
			public bool ExportNode(object oDN, object oCont, Rect oBounds)
			{
				Point[] constraint = null;
				Color Color;
				string str;
				long ID;
				Rect rect;
				IxvoTran.Diagramming.Wpf.Font font;
				IxvoTran.Diagramming.Wpf.StringFormat stringFormat;
				double angle = 0.0;
				bool flag = false;
				try
				{
					PathFigure path = new PathFigure();
					if (oDN is ShapeNode)
					{
						ShapeNode n = (ShapeNode)oDN;
						str = n.PlainText;
						Color = GetBrushColor(n.TextBrush, Colors.Black);
						// Shape text uses the node's RuntimeIndex as its id, while cells and table
						// captions take fresh ids from getNextUniqueID.
						ID = n.RuntimeIndex;
						rect = n.Bounds;
						font = getFont(n.FontFamily.Source, n.FontSize, diagram.MeasureUnit, n.FontStyle, n.FontWeight);
						stringFormat = getStringFormat(n.TextAlignment, n.TextVerticalAlignment);
						angle = n.RotationAngle;
						if (!exportBaseLines)
						{
							AppendPath(n, 0f, ref path);
							constraint = MFU.Flatten(path);
						}
					}
					else
					{
						if (oDN is TableNode.Cell)
						{
							TableNode.Cell c = oDN as TableNode.Cell;
							if (c == null) return false;
							TableNode t = oCont as TableNode;
							if (t == null) return false;
							if (oBounds == Rect.Empty) return false;
							str = c.PlainText;
							Color = GetBrushColor(c.TextBrush, Colors.Black);
							ID = getNextUniqueID();
							font = getFont(c.FontFamily.Source, c.FontSize, diagram.MeasureUnit, c.FontStyle, c.FontWeight);
							if (font == null) font = getFont(t.FontFamily.Source, t.FontSize, diagram.MeasureUnit, t.FontStyle, t.FontWeight);
							stringFormat = getStringFormat(c.TextAlignment, c.TextVerticalAlignment);
							angle = 0.0;
							if (!exportBaseLines)
							{
								AppendAdjustedPath(oBounds, ref path);
								constraint = MFU.Flatten(path);
							}
							rect = oBounds;
						}
						else if (oDN is DiagramLink)
						{
							DiagramLink c = (DiagramLink)oDN;
							str = c.Text;
							Color = GetBrushColor(c.TextBrush, Colors.Black);
							ID = c.RuntimeIndex;
							font = getFont(c.FontFamily.Source, c.FontSize, diagram.MeasureUnit, c.FontStyle, c.FontWeight);
							stringFormat = getStringFormat(c.TextAlignment, c.TextVerticalAlignment);
							Color MtextToDxfBackBrushColor = GetBrushColor(c.TextBrush, Colors.Black);
							// The link's text box and rotation come from getLinkTextbox, which
							// writes the angle through the ref parameter.
							oBounds = getLinkTextbox(c.Shape, c.TextStyle, c.ControlPoints, MtextToDxfBackBrushColor, c.SegmentCount, c.Text, c, ref angle);
							rect = oBounds;
							if (!exportBaseLines)
							{
								oBounds.Width = oBounds.Width + 1;
								oBounds.Height += 1;
								rect = oBounds;
								if (angle != 0.0) angle = 360.0 - angle;
								AppendAdjustedPath(oBounds, ref path);
								constraint = MFU.Flatten(path);
							}
						}
						else if (oDN is TableNode)
						{
							TableNode c = (TableNode)oDN;
							str = c.CaptionPlainText;
							Color = GetBrushColor(c.CaptionBrush, Colors.Black);
							ID = getNextUniqueID();
							// The caption's bounds are the top strip of the table, CaptionHeight
							// tall.
							oBounds = new Rect(c.Bounds.X, c.Bounds.Y, c.Bounds.Width, c.CaptionHeight);
							rect = oBounds;
							font = getFont(c.FontFamily.Source, c.FontSize, diagram.MeasureUnit, c.FontStyle, c.FontWeight);
							stringFormat = getStringFormat(c.TextAlignment, c.TextVerticalAlignment);
							angle = 0.0;
							if (!exportBaseLines)
							{
								AppendAdjustedPath(oBounds, ref path);
								constraint = MFU.Flatten(path);
							}
						}
						else return false;
					}
					if (str == "") return true;
					if (font == null) font = diagram.Font;
					// exportBaseLines is true after construction, so the result normally comes
					// from here. NodeToMtext flips Y itself, so rect stays in diagram coordinates.
					if (exportBaseLines) return NodeToMtext(ID, rect, str, Color, font, stringFormat, true, angle, false);
				}
				catch (System.Exception e)
				{
					flag = false;
					strWriteError = e.Message;
				}
				return flag;
			}

			/// <summary>
			/// Formats one text entity and registers it under "entity: id=&lt;ID&gt;". Null or
			/// empty text returns false. Once formatting completes, the method returns true even if
			/// the registration is refused.
			/// </summary>
			public bool NodeToMtext(long ID, Rect oBounds, string oText, Color oColor, IxvoTran.Diagramming.Wpf.Font oFont, IxvoTran.Diagramming.Wpf.StringFormat stringFormat, bool bPrecise, double rotateTextBy, bool Simple)
			{
				if (oText == "") return false;
				if (oText == null) return false;
				if (oFont == null) oFont = diagram.Font;
				try
				{
					// Converts the font size from the font's unit to the diagram's measure unit.
					double font_size = dxcon(oFont.Size, oFont.Unit, diagram.MeasureUnit, diagram.MeasureUnit, screenDpi);
					// NoWrap is set on the caller's StringFormat object itself, which changes what
					// the formatter's nowrap rule later produces for it.
					if (Simple) stringFormat.FormatFlags = StringFormatFlags.NoWrap;
					string line;
					if (bPrecise)
					{
						// Backslashes are doubled first and semicolons replaced afterwards, so the
						// backslashes inserted for semicolons are not doubled again. Example:
						// a;b\c becomes a\\b\\c.
						oText = oText.Replace(@"\", @"\\");
						oText = oText.Replace(@";", @"\\");
						// The anchor X is the left edge, or the horizontal centre for centred
						// text, and Y is the flipped vertical centre. Example: with height 600,
						// top 100 and box height 40, Y = 600 - 120 = 480. Line spacing is 0.6
						// times the converted font size, and the rotation is negated.
						line = string.Format(dxfnumberformatter, "",
							oColor,
							oBounds.Left + (stringFormat.Alignment == StringAlignment.Center ? oBounds.Width / 2 : 0),
							diagram.Bounds.Height - (oBounds.Top + oBounds.Height / 2),
							oBounds.Width,
							stringFormat,
							"18",
							"",
							oFont,
							oText,
							"",
							font_size * 0.6, // linespacing
							oBounds.Width / 2, oBounds.Height / 2, -1 * rotateTextBy,
							"\\U+0000", MtextStyle);
					}
					else
					{
						// This mode anchors at the flipped top edge (height minus top) and shifts
						// X right by a quarter of the width when the text is rotated. The opposite
						// corner is also supplied, flipped the same way.
						line = string.Format(dxfnumberformatter, "",
							oColor,
							rotateTextBy != 0 ? oBounds.Left + oBounds.Width / 4 : oBounds.Left,
							diagram.Bounds.Height - oBounds.Top,
							oBounds.Width,
							"18",
							rotateTextBy != 0 ? "18" : "18",
							"",
							oFont,
							oText,
							"",
							font_size,
							oBounds.Width, oBounds.Height, rotateTextBy,
							"\\U+0000", MtextStyle,
							oBounds.Left + oBounds.Width, diagram.Bounds.Height - (oBounds.Top + oBounds.Height), rotateTextBy != 0 ? "18" : "\\P");
					}
					registerEntityWithID(string.Format("entity: id={0}", ID), line);
				}
				catch (System.Exception)
				{
					return false;
				}
				return true;
			}

			public static bool NoFillCondition(Color fillColor, DiagramItem item)
			{
				// No fill is displayed if the color is fully transparent or the shape node is marked transparent.
				if (fillColor.A == 0) return true;
				// item may be null, in which case only the color's alpha decides.
				if (item is ShapeNode)
				{
					if ((item as ShapeNode).Transparent) return true;
				}
				return false;
			}

			/// <summary>
			/// Translates a copy of the points into coordinates relative to the top-left corner of
			/// Bounds; the input array is not changed. Example: (150,80) with bounds at (100,50)
			/// becomes (50,30).
			/// </summary>
			private Point[] getReversePathPoints(Point[] Original, Rect Bounds)
			{
				Point[] resultPoints = (Point[])Original.Clone();

				for(int ResultIndex=0; ResultIndex < resultPoints.Length; ResultIndex++)
				{
					resultPoints[ResultIndex].X -= Bounds.X;
					resultPoints[ResultIndex].Y -= Bounds.Y;
				}

				return resultPoints;
			}

			/// <summary>
			/// Averages two colors channel by channel using Math.Round's default round-half-to-even
			/// and forces full opacity. Example: red (255,0,0) and blue (0,0,255) give 127.5 for
			/// red, which rounds to 128, so the result is (128,0,128).
			/// </summary>
			public static Color MixColors(Color x, Color y)
			{
				return System.Windows.Media.Color.FromArgb(
					(byte)255,
					(byte)System.Math.Round((float)((int)x.R + y.R) / 2.0),
					(byte)System.Math.Round((float)((int)x.G + y.G) / 2.0),
					(byte)System.Math.Round((float)((int)x.B + y.B) / 2.0));
			}

			/// <summary>
			/// Places a box of the measured text size around an anchor on the link and returns its
			/// rotation through angle. Rotate picks a segment or point near the middle and derives
			/// a readable angle. Center uses the middle point. Follow only pads the size and leaves
			/// the anchor at (0,0).
			/// </summary>
			private Rect getLinkTextbox(LinkShape LinkLineShape, LinkTextStyle LinkTextLocation, IxvoTran.Diagramming.Wpf.PointCollection ControlPointsColl,
				Color MtextToDxfBackBrushColor, int ExtraLinkSegments, string textToDxf, ITextAttributes TextAttribs, ref double angle)
			{
				SolidColorBrush MtextToDxfBackBrushSolid = new SolidColorBrush(MtextToDxfBackBrushColor);
				IxvoTran.Diagramming.Wpf.StringFormat MtextToDxfStringFormat = IxvoTran.Diagramming.Wpf.StringFormat.GenericDefault;
				MtextToDxfStringFormat.Alignment = StringAlignment.Center;
				MtextToDxfStringFormat.LineAlignment = StringAlignment.Far;

				double x, y;
				x = 0;
				y = 0;
				angle = 0;

				// The text is measured with a maximum width of 10000, so it is effectively not
				// wrapped.
				System.Windows.Size size = this.diagram.MeasureString(textToDxf, TextAttribs, 10000);
				if (LinkTextLocation == LinkTextStyle.Rotate)
				{
					// The search starts near the middle. Example: 6 control points give spot 2,
					// the segment from point 2 to point 3.
					int spot = ControlPointsColl.Count / 2 - 1;
					int i = 1;
					int best = spot;
					double val1, val2;
					val1 = val2 = 0.0;

					if (LinkLineShape != LinkShape.Bezier)
					{
						if (LinkLineShape == LinkShape.Cascading || LinkLineShape == LinkShape.Polyline && ExtraLinkSegments % 2 == 1)
						{
							// Searches outward from the middle, visiting spot, spot+1, spot-1,
							// spot+2 and so on as i alternates 1, -2, 3, -4, and keeps the segment
							// with the largest val1 from CartesianToPolar. It stops once a
							// segment's val1 reaches the measured text width or the next index
							// falls outside the list.
							do
							{
								IxvoTran.Geometry2D.Convert.CartesianToPolar(ControlPointsColl[spot], ControlPointsColl[spot + 1], ref angle, ref val1);
								if (val1 > val2)
								{
									val2 = val1;
									best = spot;
								}
								spot += i;
								i = -Math.Sign(i) * (Math.Abs(i) + 1);
								if (spot < 0 || spot >= ControlPointsColl.Count - 1)
								{
									break;
								}
							}
							while (size.Width > val1);
							spot = best;
							// The anchor is the midpoint of the chosen segment.
							x = (ControlPointsColl[spot].X + ControlPointsColl[spot + 1].X) / 2;
							y = (ControlPointsColl[spot].Y + ControlPointsColl[spot + 1].Y) / 2;
						}
						else
						{
							// In the other non-Bezier cases, the anchor is control point Count /
							// 2, the vertex where two segments meet.
							spot++;
							x = ControlPointsColl[spot].X;
							y = ControlPointsColl[spot].Y;
						}
					}
					else
					{
						if (ExtraLinkSegments % 2 == 1)
						{
							// Example: 4 control points give spot 1, then (1 + 1) / 4 = 0, so the
							// anchor is the point at t = 0.5 on segment 0.
							spot = (spot + 1) / 4;
							Point pt = MFU.GetBezierPt(ControlPointsColl, spot, 0.5);
							x = pt.X;
							y = pt.Y;
						}
						else
						{
							// With an even segment count, the anchor is the control point that
							// joins two segments. Example: 7 points give spot 2, then (2 + 1) / 4
							// = 0, so the anchor is point 3, the end of the first segment.
							spot = (spot + 1) / 4;
							Point pt = ControlPointsColl[(spot + 1) * 3];
							x = pt.X;
							y = pt.Y;
						}
					}
					if (LinkLineShape != LinkShape.Bezier)
					{
						if (LinkLineShape == LinkShape.Cascading || LinkLineShape == LinkShape.Polyline && ExtraLinkSegments % 2 == 1)
						{
							Point A = ControlPointsColl[spot], B = ControlPointsColl[spot + 1];
							IxvoTran.Geometry2D.Convert.CartesianToPolar(A, B, ref angle, ref val1);
						}
						else
						{
							double angle2 = 0;
							double a2 = 0;
							// At a vertex, the angle is the average of the incoming and outgoing
							// segment angles.
							IxvoTran.Geometry2D.Convert.CartesianToPolar(ControlPointsColl[spot - 1], ControlPointsColl[spot], ref angle, ref val1);
							IxvoTran.Geometry2D.Convert.CartesianToPolar(ControlPointsColl[spot], ControlPointsColl[spot + 1], ref a2, ref angle2);
							angle = (angle + a2) / 2;
						}
					}
					else
					{
						if (ExtraLinkSegments % 2 == 1)
						{
							// Short chords around the anchor approximate the curve's direction: t
							// = 0.45 to 0.55 in the middle of a segment, or 0.95 on one segment to
							// 0.05 on the next across a joint.
							Point A = MFU.GetBezierPt(ControlPointsColl, spot, 0.45F);
							Point B = MFU.GetBezierPt(ControlPointsColl, spot, 0.55F);
							IxvoTran.Geometry2D.Convert.CartesianToPolar(A, B, ref angle, ref val1);
						}
						else
						{
							Point A = MFU.GetBezierPt(ControlPointsColl, spot, 0.95F);
							Point B = MFU.GetBezierPt(ControlPointsColl, spot + 1, 0.05F);
							IxvoTran.Geometry2D.Convert.CartesianToPolar(A, B, ref angle, ref val1);
						}
					}
					// Mirrors the angle for output and keeps the text upright by turning anything
					// between 90 and 270 back by 180. Examples: 0 becomes 180 and then 0; 30
					// becomes 150 and then -30; -30 becomes 210 and then 30; 120 becomes 60 and
					// stays.
					angle = 180.0 - angle;
					if (angle > 90 && angle < 270)
					{
						angle = (double)(angle - 180);
					}
				}
				else if (LinkTextLocation == LinkTextStyle.Center)
				{
					// With an odd count, the anchor is the middle point; with an even count, it is
					// the midpoint of the two middle points. Example: 4 points average points 1
					// and 2.
					if (ControlPointsColl.Count % 2 == 1)
					{
						x = ControlPointsColl[ControlPointsColl.Count / 2].X;
						y = ControlPointsColl[ControlPointsColl.Count / 2].Y;
					}
					else
					{
						x = ControlPointsColl[ControlPointsColl.Count / 2 - 1].X + ControlPointsColl[ControlPointsColl.Count / 2].X;
						y = ControlPointsColl[ControlPointsColl.Count / 2 - 1].Y + ControlPointsColl[ControlPointsColl.Count / 2].Y;
						x /= 2;
						y /= 2;
					}
				}
				else if (LinkTextLocation == LinkTextStyle.Follow)
				{
					size = this.diagram.MeasureString(textToDxf, TextAttribs, 10000);
					// Follow pads each dimension by PCE.U of the measure unit; x and y stay 0.
					size.Width += PCE.U(diagram.MeasureUnit);
					size.Height += PCE.U(diagram.MeasureUnit);
				}

				// The box is centred on the anchor. Example: size 60 by 20 at (200,100) gives
				// Rect(170, 90, 60, 20).
				Rect bounds =
					new Rect(
						x - size.Width / 2,
						y - size.Height / 2,
						size.Width,
						size.Height);

				return bounds;
			}

			/// <summary>
			/// Builds only the path of the node's text region (TextArea if the shape has one,
			/// otherwise Outline), rotated by ShapeOrientation minus RotationAngle. No border text
			/// is requested, so no closed-outline fallback is produced. A null Shape makes the core
			/// overload fail and return false.
			/// </summary>
			public bool AppendPath(ShapeNode DiagramShapeNode, float extend, ref PathFigure OutputPath)
			{
				string restr = null;
				ElementTemplate[] what = null;

				if(DiagramShapeNode.Shape != null)
				{
					if (DiagramShapeNode.Shape.TextArea != null) what = DiagramShapeNode.Shape.TextArea;
					else what = DiagramShapeNode.Shape.Outline;
				}

				Brush outline = DiagramShapeNode.Stroke;

				return AppendPath
					(
					DiagramShapeNode.Bounds, false,
					what, GetBrushColor(outline, Colors.Black), -DiagramShapeNode.RotationAngle + DiagramShapeNode.ShapeOrientation,
					DiagramShapeNode.StrokeDashStyle, DiagramShapeNode.StrokeThickness,
					extend,
					false, ref OutputPath, ref restr
					);
			}

			/// <summary>
			/// Builds a closed rectangle path for the given bounds with no rotation, no flip and no
			/// border text.
			/// </summary>
			public bool AppendAdjustedPath(Rect DiagramNodeBounds, ref PathFigure pathfigure)
			{
				string retstr = null;

				return AppendPath(DiagramNodeBounds, true, null, Colors.Transparent, 0, DashStyles.Solid, 1, 0, false, ref pathfigure, ref retstr);
			}

			/// <summary>
			/// Draws a shape node's template list: the border text accumulates in OutputText, and
			/// the fill and outline entities are registered under ID. A null or empty Drawing
			/// returns false and registers nothing.
			/// </summary>
			public bool AppendPath(ShapeNode DiagramShapeNode, float extend, ref PathFigure OutputPath, ref string OutputText, ElementTemplate[] Drawing, Color PathColor, int ID)
			{
				bool retval = false;

				Brush ShapeNodeTopStrokeColor = DiagramShapeNode.Stroke;
				if (Drawing != null)
				{
					if (Drawing.Length > 0)
					{
						double ShapeNodeOrientationWithStrokeRotation = -DiagramShapeNode.RotationAngle + DiagramShapeNode.ShapeOrientation;

						// While recording is on, every object id the formatter issues is
						// collected, so the markactivecount spec can list the ids of this border;
						// recording stops right after the border is built.
						dxfnumberformatter.RecordIds(true);
						retval = AppendPath(DiagramShapeNode.Bounds, false, Drawing, GetBrushColor(ShapeNodeTopStrokeColor, Colors.Black),
							ShapeNodeOrientationWithStrokeRotation, DiagramShapeNode.StrokeDashStyle, DiagramShapeNode.StrokeThickness,
							extend, true, ref OutputPath, ref OutputText);
						dxfnumberformatter.RecordIds(false);

						// The fill is skipped for a fully transparent color or a Transparent node;
						// otherwise the flattened path is written as vertices on FillLayer.
						if (!NoFillCondition(PathColor, DiagramShapeNode))
						{
							Point[] mtdxf_cur_pnt = MFU.Flatten(OutputPath);
							string mtdxf_value = string.Format(dxfnumberformatter, "",
								FillLayer, "",
								"18", "18", "18",
								"", "18", "18",
								mtdxf_cur_pnt.Length,
								LinkToDxfPolyline(mtdxf_cur_pnt, PathColor, FillLayer, LinkType.Vertex, DashStyles.Solid, 1.0),
								PathColor);
							registerEntityWithID(string.Format("LINE-B-up-ard-{0}", ID), mtdxf_value);
						}

						// Transparent nodes get neither a fill nor an outline.
						if (!DiagramShapeNode.Transparent)
						{
							registerEntityWithID(string.Format("OUTLINE ({0})", ID), OutputText);
						}
					}
				}

				return retval;
			}

			/// <summary>
			/// Same as the full form, drawing on DefaultLayer.
			/// </summary>
			public bool AppendPath(Rect DiagramNodeBounds, bool arg_mirror, ElementTemplate[] arg_BorderShape, Color arg_BorderColor, double arg_BorderOrientation,
				System.Windows.Media.DashStyle arg_BorderStroke, double arg_BorderThickness, double arg_TextAttachedToLink, bool arg_FlipText,
				ref PathFigure arg_TextPathOutput, ref string arg_BorderPathOutput)
			{
				return AppendPath(DiagramNodeBounds, arg_mirror, arg_BorderShape, arg_BorderColor, arg_BorderOrientation,
					arg_BorderStroke, arg_BorderThickness, arg_TextAttachedToLink, arg_FlipText,
					ref arg_TextPathOutput, ref arg_BorderPathOutput, DefaultLayer);
			}

			/// <summary>
			/// Uses the centre of the bounds as the rotation pivot.
			/// </summary>
			public bool AppendPath(Rect DiagramNodeBounds, bool arg_mirror, ElementTemplate[] arg_BorderShape, Color arg_BorderColor, double arg_BorderOrientation,
				System.Windows.Media.DashStyle arg_BorderStroke, double arg_BorderThickness, double arg_TextAttachedToLink, bool arg_FlipText,
				ref PathFigure arg_TextPathOutput, ref string arg_BorderPathOutput, string arg_Layer)
			{
				return AppendPath(DiagramNodeBounds, arg_mirror, arg_BorderShape, arg_BorderColor, arg_BorderOrientation,
					arg_BorderStroke, arg_BorderThickness, arg_TextAttachedToLink, arg_FlipText,
					ref arg_TextPathOutput, ref arg_BorderPathOutput, arg_Layer, CenterPoint(DiagramNodeBounds));
			}

			/// <summary>
			/// Returns the current end of a path: its last flattened point, or its start point if
			/// it has no segments yet. Each template segment is built in a temporary figure that
			/// starts here, so it continues where the previous segment ended.
			/// </summary>
			private Point copyMatrixPathStartPoint(PathFigure path)
			{
				if (path.Segments.Count < 1) return path.StartPoint;

				Point[] p = MFU.Flatten(path);

				if (p == null) return path.StartPoint;
				if (p.Length < 1) return path.StartPoint;

				return p[p.Length - 1];
			}

			/// <summary>
			/// Core path builder. It either traces the bounds as a closed rectangle (arg_mirror) or
			/// walks the element templates, appending each one to arg_TextPathOutput and its
			/// formatted border text to arg_BorderPathOutput. The path is then rotated by
			/// -arg_BorderOrientation about arg_Center, Y-mirrored when arg_FlipText is set, and
			/// flattened. Any exception returns false and leaves partly appended border text in
			/// place.
			/// </summary>
			public bool AppendPath(Rect DiagramNodeBounds, bool arg_mirror, ElementTemplate[] arg_BorderShape, Color arg_BorderColor, double arg_BorderOrientation,
				System.Windows.Media.DashStyle arg_BorderStroke, double arg_BorderThickness, double arg_TextAttachedToLink, bool arg_FlipText,
				ref PathFigure arg_TextPathOutput, ref string arg_BorderPathOutput, string arg_Layer, Point arg_Center)
			{
				bool noOutput;
				Point[] p;
				bool retval;
				string mtdxf_tmp_Originalstring = "";
				PathFigure mtdxf_tmp_PathFig = new PathFigure();

				try
				{
					if (arg_TextPathOutput == null) throw new System.Exception("arg_TextPathOutput == null");

					// A null border string means the caller wants no closed-outline fallback;
					// template text is still appended to it.
					noOutput = arg_BorderPathOutput == null;
					if (arg_mirror)
					{
						arg_TextPathOutput.StartPoint = DiagramNodeBounds.TopLeft;
						arg_TextPathOutput.Segments.Add(new LineSegment(DiagramNodeBounds.TopRight, true));
						arg_TextPathOutput.Segments.Add(new LineSegment(DiagramNodeBounds.BottomRight, true));
						arg_TextPathOutput.Segments.Add(new LineSegment(DiagramNodeBounds.BottomLeft, true));
						arg_TextPathOutput.IsClosed = true;
					}
					else
					{
						if (arg_BorderShape == null) throw new System.Exception("arg_BorderShape == null");
						// The first template sets the path's start point.
						bool fff = true;
						foreach(ElementTemplate elt in arg_BorderShape)
						{
							if (fff)
							{
								arg_TextPathOutput.StartPoint = elt.GetStartPoint(DiagramNodeBounds);
								fff = false;
							}

							if (elt is ArcTemplate)
							{
								ArcTemplate ax = (ArcTemplate)elt;

								// Template bounds are percentages of the node, so dividing by 200
								// gives half sizes. Example: a node 200 by 100 at (0,0) with arc
								// bounds (0,0,100,100) gives w = 100, h = 50 and a centre at
								// (100,50).
								double w = DiagramNodeBounds.Width * (ax.Bounds.Width / 200.0);
								double h = DiagramNodeBounds.Height * (ax.Bounds.Height / 200.0);

								double X = DiagramNodeBounds.X + DiagramNodeBounds.Width * (ax.Bounds.X / 100.0) + w;
								double Y = DiagramNodeBounds.Y + DiagramNodeBounds.Height * (ax.Bounds.Y / 100.0) + h;

								elt.UpdatePath(arg_TextPathOutput, DiagramNodeBounds);

								// The arc centre is rotated together with the rest of the shape.
								if (arg_BorderOrientation != 0)
								{
									Point[] point = new Point[] { new Point((float)X, (float)Y) };
									FlipPathOnExportAsDxf(arg_BorderOrientation, arg_Center, false, ref point);
									X = point[0].X;
									Y = point[0].Y;
								}

								double a;
								double b;

								// Circular arc angles, in degrees. Example: start 0, sweep 90 and
								// no orientation give a = 180 + 0 + 270 = 450 and b = 540.
								a = 180.0 + ax.StartAngle + (360.0 - ax.SweepAngle) - arg_BorderOrientation;
								b = a + ax.SweepAngle;

								// Elliptical arc: the major-axis endpoint is (w, 0) when the
								// ellipse is wider and (0, h) when it is taller. It is negated
								// when the start angle, normalized into 0..360, lies in 0–90 or
								// 180–270. The ratio is minor over major; for example w = 100 and
								// h = 50 give 0.5. The angles restart from StartAngle plus
								// orientation and are passed in radians.
								if (w != h)
								{
									double slope1;

									if (ax.StartAngle < 0) slope1 = (360.0 - Math.Abs(ax.StartAngle)); else slope1 = ax.StartAngle;
									double secondHypot = w < h ? 0 : w;
									double thirdHypot = w < h ? h : 0;

									if (slope1 >= 0 && slope1 < 90)
									{
										secondHypot = secondHypot * -1;
										thirdHypot = thirdHypot * -1;
									}
									else if (slope1 >= 180 && slope1 < 270)
									{
										secondHypot = secondHypot * -1;
										thirdHypot = thirdHypot * -1;
									}

									a = (double)(ax.StartAngle + arg_BorderOrientation);
									b = (double)(a + ax.SweepAngle);

									// For tall ellipses with large sweeps, the angles are shifted
									// by 90 degrees to match the vertical major axis.
									if (ax.SweepAngle >= 270 && ax.SweepAngle < 360)
									{
										if (h > w)
										{
											a = (double)(ax.StartAngle + arg_BorderOrientation + 90 + (360 - ax.SweepAngle));
											b = (double)(ax.StartAngle + arg_BorderOrientation + 90);
										}
									}
									else
									{
										if (ax.SweepAngle >= 180)
										{
											if (h > w)
											{
												a -= 90;
												b -= 90;
											}
										}
									}

									mtdxf_tmp_Originalstring = string.Format(
										dxfnumberformatter,
										"",
										X,
										this.diagram.Bounds.Height - Y,
										0, a * Math.PI / 180.0, b * Math.PI / 180.0, DefaultLayer, arg_BorderColor,
										secondHypot, thirdHypot, w < h ? w / h : h / w
										);
								}
								else
								{
									// Circular arcs pass radius w and angles in degrees, with Y
									// measured from the diagram height.
									mtdxf_tmp_Originalstring = string.Format(
										dxfnumberformatter,
										"",
										X, this.diagram.Bounds.Height - Y,
										w, a, b, DefaultLayer, arg_BorderColor
										);
								}
							}
							else if (elt is BezierTemplate)
							{
								// The segment is built twice: once on its own so it can be
								// formatted, and once appended to the running path.
								mtdxf_tmp_PathFig = new PathFigure();
								mtdxf_tmp_PathFig.StartPoint = copyMatrixPathStartPoint(arg_TextPathOutput);
								elt.UpdatePath(mtdxf_tmp_PathFig, DiagramNodeBounds);
								elt.UpdatePath(arg_TextPathOutput, DiagramNodeBounds);
								// Converting PathFigures into point arrays and transform flipped to common
								Point[] p_0 = WalkPath(arg_BorderOrientation, arg_Center, mtdxf_tmp_PathFig);
								// p_1 is the same segment flattened without rotation or flip. Both
								// versions are written as WidthVertex polylines, with widths 16
								// and 8.
								Point[] p_1 = MFU.Flatten(mtdxf_tmp_PathFig);

								mtdxf_tmp_Originalstring = string.Format(dxfnumberformatter, "",
									arg_Layer,
									arg_BorderColor,
									LinkToDxfPolyline(p_0, arg_BorderColor, arg_Layer, LinkType.WidthVertex, arg_BorderStroke, 16.0),
									LinkToDxfPolyline(p_1, arg_BorderColor, arg_Layer, LinkType.WidthVertex, arg_BorderStroke, 8.0));
							}
							else if (elt is LineTemplate)
							{
								mtdxf_tmp_PathFig = new PathFigure();
								mtdxf_tmp_PathFig.StartPoint = copyMatrixPathStartPoint(arg_TextPathOutput);
								elt.UpdatePath(mtdxf_tmp_PathFig, DiagramNodeBounds);
								elt.UpdatePath(arg_TextPathOutput, DiagramNodeBounds);
								
								// Line segments are rotated, Y-flipped and written as individual
								// LINE records.
								Point[] curline = WalkPath(arg_BorderOrientation, arg_Center, mtdxf_tmp_PathFig);
								mtdxf_tmp_Originalstring = LinkToDxfPolyline(curline, arg_BorderColor, arg_Layer, LinkType.Line, DashStyles.Solid, 1.0);
							}

							arg_BorderPathOutput = arg_BorderPathOutput + mtdxf_tmp_Originalstring;
						}
					}

					// The whole path is flattened before the transform, and the figure itself is
					// replaced by its transformed, flattened copy.
					p = MFU.Flatten(arg_TextPathOutput);
					
					FlipPathOnExportAsDxf(arg_BorderOrientation, arg_Center, arg_FlipText, ref p);
					FlipPathOnExportAsDxf(arg_BorderOrientation, arg_Center, arg_FlipText, ref arg_TextPathOutput);

					if (!noOutput)
					{
						// This fallback outline applies when no template produced text, as in the
						// rectangle case: the transformed points become a closed LINE loop with
						// the caller's stroke and thickness.
						if (arg_BorderPathOutput == "")
						{
							arg_BorderPathOutput = LinkToDxfPolyline(p, arg_BorderColor, arg_Layer, LinkType.ClosedLine, arg_BorderStroke, arg_BorderThickness);
						}
					}
					retval = true;
				}
				catch (System.Exception)
				{
					retval = false;
				}
				return retval;
			}

			/// <summary>
			/// Transforms the points in place: rotation by -extend degrees about dest, then, when
			/// flip is set, Y' = diagram height - Y. Prepended operations apply in the reverse
			/// order of the calls, which is why rotation comes first. Example with flip only and
			/// height 600: (10,100) becomes (10,500).
			/// </summary>
			public bool FlipPathOnExportAsDxf(double extend, Point dest, bool flip, ref Point[] src)
			{
				try
				{
					Matrix xForm = new Matrix();
					if (flip)
					{
						xForm.TranslatePrepend(0, this.diagram.Bounds.Height);
						xForm.ScalePrepend(1, -1);
					}
					if (extend != 0)
					{
						xForm.RotateAtPrepend(-extend, dest.X, dest.Y);
					}
					xForm.Transform(src);
				}
				catch (System.Exception)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Applies the same transform to a figure: it is wrapped in a PathGeometry, transformed
			/// and flattened, and src is replaced by the result, so curves come back as line
			/// segments.
			/// </summary>
			private bool FlipPathOnExportAsDxf(double extend, Point dest, bool flip, ref PathFigure src)
			{
				try
				{
					Matrix xForm = new Matrix();
					if (flip)
					{
						xForm.TranslatePrepend(0, this.diagram.Bounds.Height);
						xForm.ScalePrepend(1, -1);
					}
					if (extend != 0)
					{
						xForm.RotateAtPrepend(-extend, dest.X, dest.Y);
					}

					PathGeometry pathgeo = new PathGeometry();
					pathgeo.Figures.Add(src);
					pathgeo.Transform = new MatrixTransform(xForm);
					PathGeometry flatgeo = pathgeo.GetFlattenedPathGeometry();
					if (flatgeo.Figures.Count > 0) src = flatgeo.Figures[0];
				}
				catch (System.Exception)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Flattens a figure and always applies the Y flip together with the rotation. Returns
			/// null if flattening throws.
			/// </summary>
			public Point[] WalkPath(double extend, Point dest, PathFigure src)
			{
				Point[] set;
				try
				{
					set = MFU.Flatten(src);
					FlipPathOnExportAsDxf(extend, dest, true, ref set);
				}
				catch (System.Exception)
				{
					set = null;
				}
				return set;
			}

			/// <summary>
			/// Centres the image and uses a transparent background color.
			/// </summary>
			public bool ExportBackgroundImageToDxfMtext(Rect DiagramNodeBounds, ImageSource DiagramNodeImageSource, long ID)
			{
				return ExportBackgroundImageToDxfMtext(DiagramNodeBounds, DiagramNodeImageSource, ID, ImageAlign.Center, Colors.Transparent);
			}

			/// <summary>
			/// Saves the image as a JPEG named from the prefix and ID, registers an image
			/// definition and then a placed image entity. Returns true when images are not exported
			/// separately or the source is null, and false on any exception.
			/// </summary>
			public bool ExportBackgroundImageToDxfMtext(Rect DiagramNodeBounds, ImageSource DiagramNodeImageSource, long ID, ImageAlign DiagramNodeImageAlignment, Color DiagramNodeColor)
			{
				string imagePath = "";

				try
				{
					if (!exportBackgroundImages) return true;

					double x, y, w, h;
					x = y = w = h = 0;

					if (DiagramNodeImageSource == null) return true;
					Rect dnb = new Rect(DiagramNodeBounds.X, DiagramNodeBounds.Y, DiagramNodeBounds.Width, DiagramNodeBounds.Height);
					// The aligned bounds replace the node bounds only when the alignment resolves;
					// otherwise the image occupies the node bounds.
					if (resolveAlignment(DiagramNodeImageSource, dnb, DiagramNodeImageAlignment, ref w, ref h, ref x, ref y))
					{
						dnb.Width = w;
						dnb.Height = h;
						dnb.X = x;
						dnb.Y = y;
					}

					// Example: prefix "out/img_" and ID 300 give "out/img_300.jpg".
					imagePath = string.Format("{0}{1}.jpg", exportImagesPathPrefix, ID, urlImages);
					// The image is passed on after an as-cast to BitmapSource, so other
					// ImageSource kinds arrive as null.
					MFU.SaveJpeg(DiagramNodeImageSource as BitmapSource, imagePath);

					string mtdxf_value = string.Format(dxfnumberformatter, "image id={0}, path={1}, w={2}, h={3}",
						ID, imagePath, dnb.Width, dnb.Height);

					// The placed entity is added only when the definition was registered. Its Y is
					// the flipped bottom edge, height minus Bottom.
					if (registerImageWithID(String.Format("/*image id=*/", ID), mtdxf_value))
					{
						mtdxf_value = string.Format(dxfnumberformatter, "", dnb.X,
							this.diagram.Bounds.Height - dnb.Bottom, ID,
							ImageLayer, dnb.Width, dnb.Height);

						registerEntityWithID(String.Format("entity: id={0}, (image)", ID), mtdxf_value);
					}
				}
				catch (System.Exception)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Resolves a container by XPath from the template root and throws when nothing
			/// matches; the result is handed back through the ref parameter.
			/// </summary>
			public bool ProcessChildNode(string myTag, ref XmlNode MyOutputNode)
			{
				MyOutputNode = docroot.SelectSingleNode(myTag);
				if (MyOutputNode == null) throw new System.Exception(string.Format("Cannot take node by tag {0}", myTag));

				return true;
			}

			/// <summary>
			/// Returns the next unique object ID to be used for serializing objects to file.
			/// </summary>
			public long getNextUniqueID()
			{
				// The counter is pre-incremented from 256, so the first id is 257. Ids issued
				// while recording is on are also collected.
				return dxfnumberformatter.NextObjectId();
			}

			/// <summary>
			/// Draws a rectangle as an optional hatch fill and an optional border. A transparent
			/// fill or stroke suppresses that part, which is how the TableNode export draws fills
			/// first and frames last. The path is Y-flipped but not rotated.
			/// </summary>
			private bool ExportBackgroundRectangle(
				Rect DiagramNodeBounds,
				long ID,
				Color DiagramNodeStrokeColor,
				Color FillColor,
				System.Windows.Media.DashStyle DiagramNodeStrokeD)
			{
				bool retval;
				string borderOutput, mtdxf_value;
				PathFigure pf = null;
				try
				{
					pf = new PathFigure();
					borderOutput = "";
					if (AppendPath(DiagramNodeBounds, true,
						null, DiagramNodeStrokeColor, 0,
						DiagramNodeStrokeD, 1,
						0,
						true, ref pf, ref borderOutput))
					{
						if (!NoFillCondition(FillColor, null))
						{
							// Consecutive repeated points and the closing duplicate are removed
							// before the hatch boundary is written.
							Point[] fillPath = RemoveDuplicatePoints(MFU.Flatten(pf));

							string doHatch = string.Format(dxfnumberformatter,
								@"HATCH,{0}//ANSI31//{1}//{2}s{3}SOLID",
								FillLayer, "",
								"18", "18", "18",
								"", "18", "18",
								fillPath.Length,
								LinkToDxfPolyline(fillPath, FillColor, FillLayer, LinkType.Vertex, DashStyles.Solid, 1.0),
								FillColor);

							registerEntityWithID(string.Format("LINE-B-up-ard-{0}", ID), doHatch);
						}

						if (!NoFillCondition(DiagramNodeStrokeColor, null))
						{
							registerEntityWithID(string.Format("entityid2:{0}", ID), borderOutput);
						}
					}

					retval = true;
				}
				catch (System.Exception)
				{
					retval = false;
				}
				return retval;
			}

			/// <summary>
			/// Compares the coordinates of the first and last points; an empty array throws.
			/// </summary>
			public static bool IsClosedPath(Point[] points)
			{
				return points[0].X == points[points.Length - 1].X && points[0].Y == points[points.Length - 1].Y;
			}

			/// <summary>
			/// Drops each point equal to the one before it, then drops a trailing point equal to
			/// the first. Example: A, A, B, C, A becomes A, B, C. An empty input throws when
			/// list[0] is read.
			/// </summary>
			public static Point[] RemoveDuplicatePoints(Point[] points)
			{
				Point previous = default(Point);
				bool first = true;
				ArrayList list = new ArrayList();
				foreach (Point pt in points)
				{
					bool add = true;
					if (!first && pt == previous) add = false;
					if (add) list.Add(pt);
					previous = pt;
					first = false;
				}
				if ((Point)list[0] == (Point)list[list.Count - 1]) list.RemoveAt(list.Count - 1);
				return (Point[])(list.Clone() as ArrayList).ToArray(typeof(Point));
			}

			/// <summary>
			/// Returns the handle of the calling thread's active window.
			/// </summary>
			[System.Security.SecuritySafeCritical]
			private static IntPtr GetWindowHandle()
			{
				return NativeMethods.GetActiveWindow();
			}

			/// <summary>
			/// Computes an image's size and top-left position inside a target rectangle for the
			/// given alignment, starting from the image's own Width and Height. Returns false for
			/// an empty target, an unknown alignment or an exception, in which case callers keep
			/// their own bounds.
			/// </summary>
			public bool resolveAlignment(ImageSource iimage, Rect itarget, ImageAlign ialign,
				ref double width, ref double height, ref double left, ref double top)
			{
				try
				{
					if (itarget.Equals(Rect.Empty)) return false;
					left = 0;
					top = 0;
					Rect ibound = MFU.FromLTRB(0, 0, iimage.Width, iimage.Height);
					width = ibound.Width;
					height = ibound.Height;
					switch (ialign)
					{
						case ImageAlign.TopLeft:
							left = itarget.Left;
							top = itarget.Top;
							break;
						case ImageAlign.BottomLeft:
							left = itarget.Left;
							top = itarget.Bottom - height;
							break;
						case ImageAlign.TopRight:
							left = itarget.Right - width;
							top = itarget.Top;
							break;
						case ImageAlign.BottomRight:
							left = itarget.Right - width;
							top = itarget.Bottom - height;
							break;
						case ImageAlign.Center:
							left = (itarget.Right + itarget.Left - width) / 2;
							top = (itarget.Bottom + itarget.Top - height) / 2;
							break;
						case ImageAlign.TopCenter:
							left = itarget.X + itarget.Width / 2 - width / 2;
							top = itarget.Y;
							break;
						case ImageAlign.BottomCenter:
							left = itarget.X + itarget.Width / 2 - width / 2;
							top = itarget.Bottom - height;
							break;
						case ImageAlign.MiddleLeft:
							left = itarget.X;
							top = itarget.Y + itarget.Height / 2 - height / 2;
							break;
						case ImageAlign.MiddleRight:
							left = itarget.Right - width;
							top = itarget.Y + itarget.Height / 2 - height / 2;
							break;
						// Fit keeps the aspect ratio, fills one dimension and truncates sizes to
						// whole units. Example: a target 200 by 100 at (0,0) and a 50 by 50 image
						// give 2 > 1, so height 100, width 100, top 0 and left (200 + 0 - 100) / 2
						// = 50.
						case ImageAlign.Fit:
							double rel1 = itarget.Bottom - itarget.Top;
							double rel2 = itarget.Right - itarget.Left;
							// A zero-height target leaves the image at its natural size at the
							// origin, and true is still returned.
							if (rel1 == 0) break;
							double rel = rel2 / rel1;
							double rel_i = width / height;
							if (rel > rel_i)
							{
								height = (int)rel1;
								width = (int)(rel_i * height);
								top = itarget.Top;
								left = (itarget.Right + itarget.Left - width) / 2;
							}
							else
							{
								width = (int)rel2;
								if (rel_i == 0) break;
								height = (int)(width / rel_i);
								left = itarget.Left;
								top = (itarget.Bottom + itarget.Top - height) / 2;
							}
							break;
						case ImageAlign.Stretch:
							width = itarget.Right - itarget.Left;
							height = itarget.Bottom - itarget.Top;
							left = itarget.Left;
							top = itarget.Top;
							break;
						// Tile only anchors the image at the top-left at its natural size; no
						// repetition is computed.
						case ImageAlign.Tile:
							left = itarget.Left;
							top = itarget.Top;
							break;
						default:
							return false;
					}
				}
				catch (System.Exception)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Moves the rectangle's top to diagram height minus top and keeps its width and
			/// height. Example: with height 600, a rectangle with top 100 and height 50 gets top
			/// 500 and bottom 550.
			/// </summary>
			private void getBackgroundImageRectFlip(ref Rect DiagramNodeBounds)
			{
				Matrix mat = new Matrix();
				mat.TranslatePrepend(0, this.diagram.Bounds.Height);
				mat.ScalePrepend(1, -1);

				Point[] pt = new Point[2];
				pt[0].X = DiagramNodeBounds.Left;
				pt[0].Y = DiagramNodeBounds.Top;
				pt[1].X = DiagramNodeBounds.Right;
				pt[1].Y = DiagramNodeBounds.Bottom;
				mat.Transform(pt);
				DiagramNodeBounds = MFU.FromLTRB(
					pt[0].X, pt[0].Y,
					pt[0].X + DiagramNodeBounds.Width, pt[0].Y + DiagramNodeBounds.Height);
			}

			/// <summary>
			/// Midpoint of two points; it anchors intermediate shapes on a segment.
			/// </summary>
			public static Point MidPoint(Point a, Point b)
			{
				return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
			}

			/// <summary>
			/// Centre of a rectangle, which AppendPath uses as its default rotation pivot.
			/// </summary>
			public static Point CenterPoint(Rect r)
			{
				return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
			}

			/// <summary>
			/// The head shape sits on the last control point; -2 selects it in ExportLinkArrowhead.
			/// </summary>
			public bool ExportLinkHead(DiagramLink dl)
			{
				return ExportLinkArrowhead(dl, -2);
			}

			/// <summary>
			/// The base shape sits on the first control point; -1 selects it.
			/// </summary>
			public bool ExportLinkBase(DiagramLink dl)
			{
				return ExportLinkArrowhead(dl, -1);
			}

			/// <summary>
			/// Draws one intermediate shape at the midpoint of each segment; the results are
			/// ignored.
			/// </summary>
			public void ExportLinkIntermediates(DiagramLink dl)
			{
				for (int i = 0; i < dl.SegmentCount; i++) ExportLinkArrowhead(dl, i);
			}

			/// <summary>
			/// Draws one link end or intermediate shape. It picks the shape, brushes, size and
			/// from/to control points, builds the decorations and outline with AppendPath, and adds
			/// a hatch fill. Returns false when that shape is not set; otherwise it returns the
			/// result of the last AppendPath call.
			/// </summary>
			public bool ExportLinkArrowhead(DiagramLink dl, int segment)
			{
				IxvoTran.Diagramming.Wpf.Shape arrowShape = null;
				Brush fillBrush = null;
				Brush penBrush = null;
				System.Windows.Size arrowSize = System.Windows.Size.Empty;
				Point arrowPoint = new Point();
				int toIndex = 0;
				int fromIndex = 0;
				if (segment == -2)
				{
					if (dl.HeadShape == null) return false;
					arrowShape = dl.HeadShape;
					fillBrush = dl.HeadStroke ?? dl.Stroke;
					penBrush = dl.HeadPen != null ? dl.HeadPen.Brush : dl.Stroke;
					arrowSize = new System.Windows.Size(dl.HeadShapeSize, dl.HeadShapeSize);
					toIndex = dl.ControlPoints.Count - 1;
					fromIndex = dl.ControlPoints.Count - 2;
					arrowPoint = new Point(dl.ControlPoints[toIndex].X, dl.ControlPoints[toIndex].Y);
				}
				else if (segment == -1)
				{
					if (dl.BaseShape == null) return false;
					arrowShape = dl.BaseShape;
					// The base shape reuses the head's stroke and pen brushes.
					fillBrush = dl.HeadStroke ?? dl.Stroke;
					penBrush = dl.HeadPen != null ? dl.HeadPen.Brush : dl.Stroke;
					arrowSize = new System.Windows.Size(dl.BaseShapeSize, dl.BaseShapeSize);
					toIndex = 0;
					fromIndex = 1;
					arrowPoint = new Point(dl.ControlPoints[toIndex].X, dl.ControlPoints[toIndex].Y);
				}
				else
				{
					if (dl.IntermediateShape == null) return false;
					arrowShape = dl.IntermediateShape;
					fillBrush = dl.Brush;
					penBrush = dl.HeadPen != null ? dl.HeadPen.Brush : dl.Stroke;
					arrowSize = new System.Windows.Size(dl.IntermediateShapeSize, dl.IntermediateShapeSize);
					toIndex = segment + 1;
					fromIndex = segment;
					arrowPoint = MidPoint(dl.ControlPoints[fromIndex], dl.ControlPoints[toIndex]);
				}
				// A square of the shape size whose top edge sits on the anchor, shifted left by
				// half its width so it is centred horizontally. Example: size 10 at (50,50) gives
				// Rect(45, 50, 10, 10).
				Rect arrowBounds = new Rect(arrowPoint.X, arrowPoint.Y, arrowSize.Width, arrowSize.Height);
				arrowBounds.Offset(-1 * arrowSize.Width / 2, 0);

				double angle = 0.0;
				double radius = 0.0;
				string outline = string.Empty;
				string hatch = string.Empty;
				bool result = false;
				PathFigure arrowPath = new PathFigure();
				// The fill color comes from the fill brush, otherwise from the pen brush,
				// otherwise black.
				Color arrowColor = GetBrushColor(fillBrush, GetBrushColor(penBrush, Colors.Black));
				IxvoTran.Geometry2D.Convert.CartesianToPolar(dl.ControlPoints[fromIndex], dl.ControlPoints[toIndex], ref angle, ref radius);
				// The shape's rotation about the anchor is the angle of the from-to direction
				// minus 90.
				angle -= 90;
				if (arrowShape.Decorations != null)
				{
					arrowPath = new PathFigure();
					outline = string.Empty;
					// AppendPath rotates and Y-flips the shape here, so the raw control points are
					// used, unlike for the link line itself.
					result = AppendPath(arrowBounds, false, arrowShape.Decorations, arrowColor, angle,
						dl.StrokeDashStyle, dl.StrokeThickness, 0, true, ref arrowPath, ref outline, LinkLayer, arrowPoint);
					registerEntityWithID(string.Format("LINK-{0}_HEAD<D->{1}", dl.RuntimeIndex, segment), outline);
				}
				if (arrowShape.Outline != null)
				{
					arrowPath = new PathFigure();
					outline = string.Empty;
					result = AppendPath(arrowBounds, false, arrowShape.Outline, arrowColor, angle,
						dl.StrokeDashStyle, dl.StrokeThickness, 0, true, ref arrowPath, ref outline, LinkLayer, arrowPoint);
					registerEntityWithID(string.Format("", dl.RuntimeIndex, segment), outline);
					outline = string.Empty;
					// The outline's transformed points also form the boundary of a hatch on
					// FillLayer.
					Point[] p = RemoveDuplicatePoints(MFU.Flatten(arrowPath));
					outline = LinkToDxfPolyline(p, arrowColor, FillLayer, LinkType.Vertex, DashStyles.Solid, 1.0);
					hatch = string.Format(dxfnumberformatter, @"HATCH,{0}//ANSI31//{1}//{2}s{3}SOLID",
						FillLayer, "",
						"18", "18", "18",
						"", "18", "18",
						p.Length, outline, arrowColor);
					if (hatch != "")
					{
						registerEntityWithID(string.Format("", dl.RuntimeIndex, segment), hatch);
					}
				}
				return result;
			}

			/// <summary>
			/// Resets the NextId counter under the lock.
			/// </summary>
			public void SetNextId(int id)
			{
				lock (m_ID_Locker)
				{
					cntr_ObjectIdentifier = id;
				}
			}

			/// <summary>
			/// Returns the current value and then increments it. Example: after SetNextId(5),
			/// NextId returns 5 and CurId then returns 6.
			/// </summary>
			public int NextId
			{
				get
				{
					lock (m_ID_Locker)
					{
						return cntr_ObjectIdentifier++;
					}
				}
			}

			/// <summary>
			/// Reads the counter without advancing it.
			/// </summary>
			public int CurId
			{
				get
				{
					lock (m_ID_Locker)
					{
						return cntr_ObjectIdentifier;
					}
				}
			}

			/// <summary>
			/// Custom formatter used as the provider for every string.Format call in the outer
			/// class. Numbers are written with its own decimal separator regardless of the current
			/// culture, and named format specs switch on special output: issuing ids, listing
			/// recorded ids, palette indices, dash styles and alignment codes.
			/// </summary>
			private sealed class DxfNumberFormatter : System.ICustomFormatter, System.IFormatProvider
			{
				/// <summary>
				/// Scale factor; the constructor replaces the initial value with its argument.
				/// </summary>
				private float cntr_UnitScale = 0.083333336f;
				private System.Globalization.NumberFormatInfo cntr_NFI = null;
				/// <summary>
				/// Object-id counter advanced by NextObjectId.
				/// </summary>
				private long cntr_ObjectId = 256;
				/// <summary>
				/// Ids collected while cntr_RecordIds is true.
				/// </summary>
				private ArrayList cntr_IdList = null;
				private bool cntr_RecordIds = false;

				public DxfNumberFormatter(float unitScale, string decimalSeparator)
				{
					cntr_UnitScale = unitScale;
					// A freshly created NumberFormatInfo is culture-neutral; only its decimal
					// separator is changed.
					cntr_NFI = new System.Globalization.NumberFormatInfo();
					cntr_NFI.NumberDecimalSeparator = decimalSeparator;
				}

				/// <summary>
				/// Turning recording on clears earlier ids, while turning it off keeps them for a
				/// later markactivecount spec.
				/// </summary>
				public void RecordIds(bool record)
				{
					if (cntr_IdList == null) cntr_IdList = new ArrayList();
					if (record) cntr_IdList.Clear();
					cntr_RecordIds = record;
				}

				/// <summary>
				/// Returning itself for ICustomFormatter makes string.Format call Format for every
				/// argument; other requests go to the current culture.
				/// </summary>
				public object GetFormat(System.Type argType)
				{
					if (argType == typeof(ICustomFormatter)) return this;
					return System.Globalization.CultureInfo.CurrentCulture.GetFormat(argType);
				}

				/// <summary>
				/// Pre-increments, so starting from 256 the first id is 257.
				/// </summary>
				public long NextObjectId()
				{
					cntr_ObjectId++;
					if (cntr_RecordIds)
					{
						if (cntr_IdList == null) cntr_IdList = new ArrayList();
						cntr_IdList.Add(cntr_ObjectId);
					}
					return cntr_ObjectId;
				}

				/// <summary>
				/// char counts as a numeric type here.
				/// </summary>
				private static bool IsNumeric(System.Type type)
				{
					return type == typeof(int) ||
						type == typeof(uint) ||
						type == typeof(long) ||
						type == typeof(ulong) ||
						type == typeof(short) ||
						type == typeof(ushort) ||
						type == typeof(byte) ||
						type == typeof(sbyte) ||
						type == typeof(char) ||
						type == typeof(float) ||
						type == typeof(double);
				}

				/// <summary>
				/// Dispatches on the trimmed format spec. A placeholder without a spec passes null,
				/// which skips all the named rules: numbers go to the NumberFormatInfo path and
				/// other values to their own formatting.
				/// </summary>
				public string Format(string formatString, object argToBeFormatted, System.IFormatProvider provider)
				{
					// Issues a new object id prefixed with "(+)", whatever the argument is.
					if (formatString != null && formatString.Trim() == "saveinvcount")
					{
						return string.Format("(+){0}", NextObjectId());
					}
					// Writes the argument with plain default formatting and bypasses the rules
					// below.
					if (formatString != null && formatString.Trim() == "orgval")
					{
						return IsNumeric(argToBeFormatted.GetType()) ? string.Format("{0}", argToBeFormatted) : argToBeFormatted.ToString();
					}
					// Writes the number of recorded ids followed by all the ids concatenated
					// without separators. Example: ids 257 and 258 give "2257258".
					if (formatString != null && formatString.Trim() == "markactivecount")
					{
						if (cntr_IdList == null) return "";
						if (cntr_IdList.Count == 0) return "";
						string buf = "";
						for (int j = 0; j < cntr_IdList.Count; j++)
						{
							buf += string.Format("{0}", (long)cntr_IdList[j]);
						}
						return string.Format("{0}{1}", cntr_IdList.Count, buf);
					}
					// Numbers are widened to double and written with cntr_NFI; for example 2.5
					// becomes "2.5" with the "." separator the outer class passes in.
					double num_rep = 0.0;
					if (IsNumeric(argToBeFormatted.GetType()))
					{
						try
						{
							if (argToBeFormatted is float) num_rep = (float)argToBeFormatted;
							else if (argToBeFormatted is double) num_rep = (double)argToBeFormatted;
							else if (argToBeFormatted is long) num_rep = (long)argToBeFormatted;
							else num_rep = (int)argToBeFormatted;
						}
						catch (System.Exception) { }
						if (formatString != null)
						{
							if (formatString.Trim().StartsWith("")) num_rep *= cntr_UnitScale;
						}
						return string.Format(cntr_NFI, "{0}", num_rep);
					}
					else
					{
						if (argToBeFormatted is System.Windows.Media.Color)
						{
							// Colors become palette indices; for example, white gives 255.
							if (formatString != null && formatString.Trim() == "mfwvid")
								return string.Format("{0}", DxfExportClass.GetColorIndex((System.Windows.Media.Color)argToBeFormatted));
						}
						if (argToBeFormatted is IxvoTran.Diagramming.Wpf.Font)
						{
							if (formatString != null && formatString.Trim() == "markref") return "";
						}
						if (argToBeFormatted is System.Windows.Media.DashStyle)
						{
							if (formatString != null && formatString.Trim() == "markpath")
							{
								// DashStyles.Solid is recognized only as the shared instance, by
								// reference. Any other dash style writes its upper-cased ToString.
								if ((object)(System.Windows.Media.DashStyle)argToBeFormatted == (object)DashStyles.Solid) return "Solid_{U$";
								return argToBeFormatted.ToString().ToUpper();
							}
						}
						if (argToBeFormatted is IxvoTran.Diagramming.Wpf.StringFormat)
						{
							if (formatString != null && formatString.Trim() == "nowrap")
							{
								IxvoTran.Diagramming.Wpf.StringFormat format = argToBeFormatted as IxvoTran.Diagramming.Wpf.StringFormat;
								if (format.FormatFlags == StringFormatFlags.NoWrap) return "";
								// The code runs 1 to 9, row by row from the top-left: vertical
								// Near gives 1, Center 4 and Far 7, plus 0, 1 or 2 for horizontal
								// Near, Center or Far. Example: centred both ways gives 4 + 1 = 5,
								// and Far/Far gives 9.
								StringAlignment a = format.Alignment;
								StringAlignment b = format.LineAlignment;
								long c = 0;
								switch (b)
								{
									case StringAlignment.Near:
										c = 1; break;
									case StringAlignment.Center:
										c = 4; break;
									case StringAlignment.Far:
										c = 7; break;
								}
								switch (a)
								{
									case StringAlignment.Near:
										break;
									case StringAlignment.Center:
										c += 1; break;
									case StringAlignment.Far:
										c += 2; break;
								}
								return c.ToString();
							}
						}
						// Anything else uses its own IFormattable formatting with the spec, or
						// plain ToString.
						if (argToBeFormatted is IFormattable) return ((IFormattable)argToBeFormatted).ToString(formatString, provider);
						else return argToBeFormatted.ToString();
					}
				}
			}

			/// <summary>
			/// Native declarations for the screen query in detectSystemAspectRatio and for
			/// GetWindowHandle.
			/// </summary>
			internal class NativeMethods
			{
				[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
				internal static extern int GetDeviceCaps(IntPtr hdc, int index);

				[DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
				internal static extern IntPtr GetActiveWindow();

				[DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
				internal static extern IntPtr GetDC(IntPtr hWnd);

				[DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
				internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);
			}

			/// <summary>
			/// Modes passed to LinkToDxfPolyline to choose the record layout it writes.
			/// </summary>
			public enum LinkType
			{
				Line = 0,
				ClosedLine = 1,
				Polyline = 2,
				Polygon = 3,
				Bezier = 4,
				Vertex = 5,
				WidthVertex = 6,
			}

			public enum DxfFormat
			{
				Ascii = 0,
				Binary = 1,
				Xml = 2,
			}
		}
	}
