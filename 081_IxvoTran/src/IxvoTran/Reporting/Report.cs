using System;
using System.Drawing;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using IxvoTran.DataBinding;

namespace IxvoTran.Reporting {

	#region Helpers

	// Internal helper class
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Reference<T> : IDisposable
	{
		/// <summary>
		/// Wraps a value so that disposing the wrapper disposes the value when it is disposable; a
		/// null value is ignored.
		/// </summary>
		private T inner;

		public Reference(T inner){
			this.inner = inner;
		}

		/// <exclude/>
		public void Dispose() {
			if (inner != null) {
				if (inner is IDisposable) {
					(inner as IDisposable).Dispose();
				}
			}
		}

		public bool IsNull() {
			return inner == null;
		}

		public void Set(T value) {
			inner = value;
		}

		/// <summary>
		/// Converts back to the wrapped value, so a Reference can be passed wherever a T is
		/// expected.
		/// </summary>
		public static implicit operator T(Reference<T> reference) {
			return reference.inner;
		}
	}

	#endregion

	/// <summary>
	/// Represents the root container of a report to be printed.
	/// </summary>
	/// <remarks>
	/// Add pages to the report, call Run to evaluate it and then
	/// use Layout to arrange the report's items for printing.
	/// </remarks>
    [Designer("IxvoTran.Reporting.Design.ReportRootDesigner, IxvoTran.Reporting.Design", typeof(IRootDesigner))]
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
    [DefaultEvent("ReportRun")]
    [ToolboxBitmapAttribute(typeof(Report), "Report")]
	public class Report : Component
    {
		internal static readonly int FormatVersion = 1;

		private IList<Page> pages;
		private IList<Page> pagesLayout;
		private GraphicsUnit measureUnit;
		private string fontName;
		private float fontSize;
		private FontStyle fontStyle;
		private List<ReportParameter> parameters;

		#region Event declarations

		/// <summary>
		/// Occurs when the report was lastly run.
		/// </summary>
		public event EventHandler ReportRun;

		/// <summary>
		/// Raised when the report's data source is about to be serialized to XML.
		/// </summary>
		/// <remarks>
		/// Handle this event to control how the Report's DataSource property gets serialized.
		/// </remarks>
		public event EventHandler<SerializeDataSourceEventArgs> SerializeDataSource;

		/// <summary>
		/// Raised after the report's DataSource property was deserialized from XML.
		/// </summary>
		/// <remarks>
		/// Handle this event to deserialize custom data sources.
		/// <seealso cref="SerializeDataSource"/>
		/// </remarks>
		public event EventHandler<SerializeDataSourceEventArgs> DeserializeDataSource;

		#endregion

		/// <summary>
		/// Creates a new report instance.
		/// </summary>
		public Report() {
			pages = new List<Page>();
			pagesLayout = null;
			measureUnit = GraphicsUnit.Millimeter;
			fontName = "Arial";
			fontSize = 10;
			fontStyle = FontStyle.Regular;
			parameters = new List<ReportParameter>();
		}

		/// <summary>
		/// Saves report's description to an XML file at the specified path.
		/// </summary>
		/// <param name="fileName">File name to save the report at.</param>
		/// <remarks>
		/// This method may be called at design time, after all report components
		/// were customized. Report instances can be loaded from an XML file later.
		/// <seealso cref="SaveToXml(Stream)"/>
		/// <seealso cref="SaveToXml(XmlNode)"/>
		/// </remarks>
		public void SaveToXml(string fileName) {
			// Create a new document for the report
			XmlDocument document = new XmlDocument();

			// Save report description as a child of the document
			SaveToXml(document);

			// Save the XML document in the specified file
			document.Save(fileName);
		}

		/// <summary>
		/// Saves report's description to an XML stream.
		/// </summary>
		/// <param name="stream">Stream to save the report description to.</param>
		/// <remarks>
		/// This method may be called at design time, after all report components
		/// were customized. Report instances can be loaded from an XML stream
		/// later.
		/// <seealso cref="SaveToXml(string)"/>
		/// <seealso cref="SaveToXml(XmlNode)"/>
		/// </remarks>
		public void SaveToXml(Stream stream) {
			// Create a new document for the report
			XmlDocument document = new XmlDocument();

			// Save report description as a child of the document
			SaveToXml(document);

			// Save the XML document to the stream
			document.Save(stream);
		}

		/// <summary>
		/// Saves report's description to an XML node.
		/// </summary>
		/// <param name="node">The XML node to be populated with report data.</param>
		/// <remarks>
		/// This method may be called at design time, after all report components
		/// were customized. Report instances can be loaded from an XML node
		/// later.
		/// <seealso cref="SaveToXml(string)"/>
		/// <seealso cref="SaveToXml(Stream)"/>
		/// </remarks>
		public void SaveToXml(XmlNode node){
			// A document itself has no OwnerDocument, so it is used directly; any other node must
			// belong to a document for new elements to be created.
			XmlDocument document = node as XmlDocument;
			if (document == null) {
				document = node.OwnerDocument;
			}
			if (document == null) {
				throw new InvalidOperationException("Provided XML node is not attached to a document.");
			}

			// Create a context that manages enum serialization,
			// custom data serialization, oject references
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			XmlSerializationContext context = new XmlSerializationContext(this, host, document);
			context.SerializeDataSource += new EventHandler<SerializeDataSourceEventArgs>(
				context_SerializeDataSource);

			// Create a main report element and serialize report properties
			XmlElement stateNode = context.AddChildElement("Report", node);

			// The format version is written so that loading can hand it to the deserialization
			// context.
			stateNode.SetAttribute("Version", ValueConverter.FormatInt(FormatVersion));
            if (Site != null && !string.IsNullOrEmpty(Site.Name))
            {
                stateNode.SetAttribute("Name", Site.Name);
            }

			Save(stateNode, context);

			// Serialize the shared brushes and images
			XmlElement dataSourcesNode = context.AddChildElement("ObjectReferences", stateNode);
			context.WriteBrushTable(dataSourcesNode);
			context.WriteImageTable(dataSourcesNode);
		}

		/// <summary>
		/// Serializes report properties to the specified XML node.
		/// </summary>
		/// <param name="element">Report element to save properties in.</param>
		/// <param name="context">Context to use for serialization.</param>
		/// <remarks>
		/// Override this method to store additional data in the XML node
		/// when saving the report. Remember to call the base implementation.
		/// </remarks>
		/// <example>
		/// The following example demonstrates how to serialize a single custom property.
		/// <code>
		/// // A class that inherits Report and defines a custom property
		/// public class MyReport : Report
		/// {
		///		private float multiplier = 1.0f;
		///		public float Multiplier {
		///			get { return multiplier; }
		///			set { multiplier = value; }
		///		}
		///
		///		protected override void Save(XmlElement element, XmlSerializationContext context) {
		///			// Call the inherited functionality
		///			base.Save(element, context);
		///
		///			// This report inherits Report and defines a custom property.
		///			// Serialize it in the custom report root element.
		///			context.WriteFloat(multiplier, "Multiplier", element);
		///		}
		/// }
		/// </code>
		/// </example>
		protected virtual void Save(XmlElement element, XmlSerializationContext context){
			context.WriteEnum(MeasureUnit, "MeasureUnit", element);
			context.WriteString(FontName, "FontName", element);
			context.WriteFloat(FontSize, "FontSize", element);
			context.WriteEnum(FontStyle, "FontStyle", element);

			XmlElement paperSize = context.AddChildElement("PaperSize", element);
			// PaperSize is reached through the type descriptor, so the element is always written
			// but stays empty when no such property is found.
			PropertyDescriptor pdPaperSize = TypeDescriptor.GetProperties(this)["PaperSize"];
			if (pdPaperSize != null){
				context.WriteSizeF((SizeF)pdPaperSize.GetValue(this), "Size", paperSize);
			}

			XmlElement parametersNode = context.AddChildElement("Parameters", element);
			foreach (ReportParameter param in this.parameters) {
				XmlElement paramNode = context.AddChildElement("Parameter", parametersNode);
				param.Serialize(paramNode, context);
			}

			XmlElement pagesNode = context.AddChildElement("Pages", element);
			foreach(Page page in pages){
				XmlElement pageNode = context.AddChildElement("Page", pagesNode);
				pageNode.SetAttribute("Name", page.Name);
				page.SaveToXml(pageNode, context);
            }
        }

		/// <summary>
		/// Deserializes a report from an XML file at the specified path.
		/// </summary>
		/// <param name="fileName">File name to load the report from.</param>
		public void LoadFromXml(string fileName) {
			// Create a new document for the report
			XmlDocument document = new XmlDocument();

			// Load the XML document from the specified file
			document.Load(fileName);

			// Load the report from the XML document
			LoadFromXml(document);
		}

		/// <summary>
		/// Deserializes a report from an XML stream.
		/// </summary>
		/// <param name="stream">Stream to read the report description from.</param>
		public void LoadFromXml(Stream stream) {
			// Create a new document for the report
			XmlDocument document = new XmlDocument();

			// Load the XML document from the stream
			document.Load(stream);

			// Load the report from the XML document
			LoadFromXml(document);
		}

		/// <summary>
		/// Deserializes a report from an XML node.
		/// </summary>
		/// <param name="node">Node containing report data.</param>
		public void LoadFromXml(XmlNode node) {
			XmlDocument document = node as XmlDocument;
			if (document == null) {
				document = node.OwnerDocument;
			}
			if (document == null) {
				throw new InvalidOperationException("Provided XML node is not attached to a document.");
			}

			// Create a main report element
			XmlElement stateNode = Utilities2.SelectSingleElement(node, "Report");
			// The version must be parsed before the context is created, because the context is
			// constructed with it.
			int version = ValueConverter.ParseInt(stateNode.GetAttribute("Version"));

			// Create a context that manages enum deserialization, custom data
			// deserialization, creation of other components
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			XmlSerializationContext context = new XmlSerializationContext(this, host, version, document);
			context.DeserializeDataSource += new EventHandler<SerializeDataSourceEventArgs>(context_DeserializeDataSource);

            if (stateNode.HasAttribute("Name") && Site != null)
                Site.Name = stateNode.GetAttribute("Name");

			// Load the shared brushes and images that may be referenced
			XmlElement referencesNode =	Utilities2.SelectSingleElement(stateNode, "ObjectReferences");
			if (referencesNode != null){
				context.ReadBrushTable(referencesNode);
				context.ReadImageTable(referencesNode);
			}

            Load(stateNode, context);
        }

		/// <summary>
		/// Loads this report's properties from the specified XML node.
		/// </summary>
		/// <param name="element">Report element to load properties from.</param>
		/// <param name="context">Context to use for deserialization.</param>
		/// <remarks>
		/// Override this method to load custom data that was stored in the XML node
		/// when saving the report. Remember to call the base implementation.
		/// </remarks>
		/// <example>
		/// The following example demonstrates how to deserialize a single custom property.
		/// <code>
		/// // A class that inherits Report and defines a custom property
		/// public class MyReport : Report
		/// {
		///		private float multiplier = 1.0f;
		///		public float Multiplier {
		///			get { return multiplier; }
		///			set { multiplier = value; }
		///		}
		///
		///		protected override void Load(XmlElement element, XmlSerializationContext context){
		///			// Call the inherited functionality
		///			base.Load(element, context);
		///
		///			// This report inherits Report and defines a custom property.
		///			// Deserialize it from the custom report root element.
		///			multiplier = context.ReadFloat("Multiplier", element);
		///		}
		/// }
		/// </code>
		/// </example>
		protected virtual void Load(XmlElement element, XmlSerializationContext context) {
			if (element.SelectSingleNode("MeasureUnit") != null){
				measureUnit = (GraphicsUnit)context.ReadEnum("MeasureUnit", element);
			}

			// A single Font element takes precedence; without it the separate name, size and style
			// entries are read.
			if (element.SelectSingleNode("Font") != null) {
				Font font = context.ReadFont("Font", element);
				this.fontName = font.Name;
				this.fontSize = font.Size;
				this.fontStyle = font.Style;
			} else {
				this.fontName = context.ReadString("FontName", element);
				this.fontSize = context.ReadFloat("FontSize", element);
				this.fontStyle = (FontStyle)context.ReadEnum("FontStyle", element);
			}

			XmlElement sizeNode = Utilities2.SelectSingleElement(element, "PaperSize");
			if (sizeNode != null){
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this);
				SizeF paperSize = context.ReadSizeF("Size", sizeNode);
				// An empty stored size leaves the current paper size unchanged.
				if (!paperSize.IsEmpty){
					PropertyDescriptor pdPaperSize = properties["PaperSize"];
					if (pdPaperSize != null){
						pdPaperSize.SetValue(this, paperSize);
					}
				}
			}

			// Parameters and pages are cleared first, so loading replaces the report's content
			// instead of appending to it.
			parameters.Clear();
			XmlElement parametersNode = Utilities2.SelectSingleElement(element, "Parameters");
			if (parametersNode != null){
				foreach (XmlElement paramNode in Utilities2.SelectNodeList(parametersNode, "Parameter")) {
					ReportParameter param = new ReportParameter();
					param.Deserialize(paramNode, context);
					parameters.Add(param);
				}
			}

			pages.Clear();
			XmlElement pagesNode = Utilities2.SelectSingleElement(element, "Pages");
			if (pagesNode != null) {
				foreach (XmlElement pageNode in Utilities2.SelectNodeList(pagesNode, "Page")) {
					string name = pageNode.GetAttribute("Name");
                    // Pages are created through the context by their saved name so they can be
                    // registered as named components when a designer host is present.
                    Page page = context.CreateNamedComponent(typeof(Page), name) as Page;
					page.LoadFromXml(pageNode, context);
					pages.Add(page);
                }
            }
        }

		private void context_SerializeDataSource(object sender, SerializeDataSourceEventArgs args){
			OnSerializeDataSource(args);
		}

		private void context_DeserializeDataSource(object sender, SerializeDataSourceEventArgs args){
			OnDeserializeDataSource(args);
		}

		/// <summary>
		/// Evaluates the report's data-bound properties and updates their values.
		/// </summary>
		public virtual void Run()
		{
			// Create the global arrangement of report's page items
			this.pagesLayout = new List<Page>();
			// All pages clear their previous run output before any page runs, so items carried
			// over from an earlier Run never mix with the new results.
			foreach (Page page in this.pages) {
				page.ClearLayoutState();
			}
			// Run2 is a second pass over the produced pages and starts only after every page has
			// run, so it can rely on the whole run output existing.
			foreach (Page page in this.pages) {
				this.pagesLayout.Add(page.CloneForReport(this));
			}
			foreach (Page page in this.pagesLayout) {
				page.InitializeItems(this);
			}

			// Notify any interested party that the report is ready
			OnReportRun(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the ReportRun event.
		/// </summary>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		protected virtual void OnReportRun(EventArgs e){
			if (ReportRun != null) {
				ReportRun(this, e);
			}
		}

		/// <summary>
		/// Raises the SerializeDataSource event.
		/// </summary>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		protected virtual void OnSerializeDataSource(SerializeDataSourceEventArgs e) {
			if (SerializeDataSource != null) {
				SerializeDataSource(this, e);
			}
		}

		/// <summary>
		/// Raises the DeserializeDataSource event.
		/// </summary>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		protected virtual void OnDeserializeDataSource(SerializeDataSourceEventArgs e) {
			if (DeserializeDataSource != null) {
				DeserializeDataSource(this, e);
			}
		}

		/// <summary>
		/// Prepares a ReportLayout instance at runtime.
		/// </summary>
		/// <param name="paperSize">Size of the paper.</param>
		/// <param name="margin">Printer margins on each side.</param>
		/// <param name="defaultPageOrientation">Specifies how the report will be printed on the page.</param>
		/// <returns>A layout of all report items based on the settings specified and the available space.</returns>
		/// <remarks>
		/// Returns null if the report has not been run yet or if the
		/// specified orientation is unspecified.
		/// </remarks>
		public ReportLayout Layout(SizeF paperSize, Margins margin, PageOrientation defaultPageOrientation){
			// Layout works on the pages produced by Run, so before the first Run there is nothing
			// to arrange and null is returned.
			if (this.pagesLayout == null) {
				return null;
			}

			if (defaultPageOrientation == PageOrientation.Unspecified) {
				return null;
			}

			ReportLayout layout = new ReportLayout(this, MeasureReport(margin, defaultPageOrientation));

			// Create a measure graphics context, used to compute the
			// bounds of text items in respect to the font size
			Bitmap image = new Bitmap(1, 1,
				System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			Graphics graphics = Graphics.FromImage(image);
			graphics.PageUnit = measureUnit;

			MeasureContext measureContext = new MeasureContext(this);
			measureContext.MeasureGraphics = graphics;
			measureContext.FontName = fontName;
			measureContext.FontSize = fontSize;
			measureContext.FontStyle = fontStyle;

			layout.ComputeLayout(paperSize, measureContext);

			// The graphics and bitmap are released only after ComputeLayout returns; an exception
			// from it skips this disposal.
			graphics.Dispose();
			image.Dispose();

			return layout;
		}

		private LayoutNode MeasureReport(Margins margin, PageOrientation defaultPageOrientation) {
			PageLayoutBuilder builder = new PageLayoutBuilder(this);

			foreach (Page page in this.pagesLayout) {
				page.BuildLayout(builder, margin, defaultPageOrientation);
			}
			return builder;
		}

		#region Global properties

		/// <summary>
		/// Gets the list of the report's pages.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public IList<Page> Pages{
			get { return this.pages; }
		}

		/// <summary>
		/// Gets or sets the default report's measure unit.
		/// </summary>
		/// <remarks>
		/// The World, Document and Display units are not supported.
		/// </remarks>
		[Category("Layout")]
		[Description("The unit of the report measures.")]
		[DefaultValue(typeof(GraphicsUnit), "Millimeter")]
		public GraphicsUnit MeasureUnit {
			get { return measureUnit; }
			set {
				// Returning early when the unit is unchanged avoids a pointless conversion pass
				// over every page and item.
				if (measureUnit == value) {
					return;
				}

				// These three units are rejected before any state changes, so a failed assignment
				// leaves the unit and all item geometry untouched.
				if (value == GraphicsUnit.World ||
					value == GraphicsUnit.Document ||
					value == GraphicsUnit.Display)
				{
					throw new Exception("Graphics unit is not supported");
				}

				// The old unit is captured before the field changes so every delegate below
				// converts from the previous unit to the new one; reading measureUnit inside them
				// yields the new value.
				GraphicsUnit oldMeasureUnit = this.measureUnit;
				measureUnit = value;
				foreach (Page page in pages) {
					// The first delegate converts each page's border and the second is applied to
					// each item, so every length stored in the old unit is rewritten in the new
					// one.
					page.Traverse(
						delegate(Page p) { UnitConverter.ConvertBorderUnits(p.Border, oldMeasureUnit, measureUnit); },
						delegate(ReportItem item) {
							// A line is positioned by its two end points and its stroke width
							// rather than by Size and Location, so it takes its own branch.
							Line line = item as Line;
							if (line != null) {
								line.StartPoint = UnitConverter.ConvertLocationUnits(line.StartPoint, oldMeasureUnit, measureUnit);
								line.EndPoint = UnitConverter.ConvertLocationUnits(line.EndPoint, oldMeasureUnit, measureUnit);
								line.Width = UnitConverter.ConvertLength(line.Width, oldMeasureUnit, measureUnit);
							}
							else {
								// A null Size means the item falls back to DefaultItemSize, which
								// already follows the current unit, so only explicit sizes are
								// converted.
								if (item.Size != null)
									item.Size = UnitConverter.ConvertDimensionUnits(item.Size.Value, oldMeasureUnit, measureUnit);
								item.Location = UnitConverter.ConvertLocationUnits(item.Location, oldMeasureUnit, measureUnit);
							}

							// These type checks are independent, not exclusive, so a type that
							// matches more than one of them gets each matching border or margin
							// converted.
							Chart chart = item as Chart;
							if (chart != null) {
								UnitConverter.ConvertBorderUnits(chart.Border, oldMeasureUnit, measureUnit);
							}

							ControlWrapper cw = item as ControlWrapper;
							if (cw != null) {
								UnitConverter.ConvertBorderUnits(cw.Border, oldMeasureUnit, measureUnit);
							}

							DataRange dataRange = item as DataRange;
							if (dataRange != null) {
								UnitConverter.ConvertBorderUnits(dataRange.Border, oldMeasureUnit, measureUnit);
								UnitConverter.ConvertMarginUnits(dataRange.Margin, oldMeasureUnit, measureUnit);
							}

							ItemContainer ic = item as ItemContainer;
							if (ic != null) {
								UnitConverter.ConvertBorderUnits(ic.Border, oldMeasureUnit, measureUnit);
							}

							Label label = item as Label;
							if (label != null) {
								UnitConverter.ConvertBorderUnits(label.Border, oldMeasureUnit, measureUnit);
								UnitConverter.ConvertMarginUnits(label.Padding, oldMeasureUnit, measureUnit);
							}

							Picture pic = item as Picture;
							if (pic != null) {
								UnitConverter.ConvertBorderUnits(pic.Border, oldMeasureUnit, measureUnit);
							}
						}
					);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default font to be used by the report items.
		/// </summary>
		/// <remarks>
		/// Use the FontName, FontSize, and FontStyle properties instead.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Appearance")]
		[Description("The default font of the report.")]
		[Obsolete("Use the FontName, FontSize, and FontStyle properties instead.")]
		public Font Font {
			// Each read returns a new Font object built from the three stored fields.
			get { return new Font(fontName, fontSize, fontStyle); }
			set {
				if (value == null) {
					throw new ArgumentNullException();
				}
				fontName = value.Name;
				fontSize = value.Size;
				fontStyle = value.Style;
			}
		}

		/// <summary>
		/// Gets or sets the name of the default font used by the report items.
		/// </summary>
		[Category("Appearance")]
		[Description("The default font in the report.")]
		[DefaultValue("Arial")]
		public string FontName{
			get { return fontName; }
			set {
				if (fontName == value) {
					return;
				}
				fontName = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the default font used by the report items.
		/// </summary>
		[Category("Appearance")]
		[Description("The default font size in the report.")]
		[DefaultValue(10f)]
		public float FontSize{
			get { return fontSize; }
			set {
				if (fontSize == value) {
					return;
				}
				fontSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the default font used by the report items.
		/// </summary>
		[Category("Appearance")]
		[Description("The default font style in the report.")]
		[DefaultValue(typeof(FontStyle), "Regular")]
		public FontStyle FontStyle{
			get { return fontStyle; }
			set {
				if (fontStyle == value) {
					return;
				}
				fontStyle = value;
			}
		}

		/// <summary>
		/// Gets a collection of this report's parameters.
		/// </summary>
		[Category("Data")]
		[Description("A list with the report parameters.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ReportParameter> Parameters {
			get { return this.parameters; }
		}

		/// <summary>
		/// The designer calls this by naming convention; parameters are emitted only when there are
		/// some.
		/// </summary>
		private bool ShouldSerializeParameters() {
			return parameters.Count > 0;
		}

		private void ResetReportParameters() {
			parameters.Clear();
		}

		/// <summary>
		/// Gets the default size of report items, e.g. when they are resized to initial state.
		/// </summary>
		/// <remarks>
		/// This value reflects the current measure unit. It is expressed in mm for
		/// GraphicsUnit.Millimeter, inches for GraphicsUnit.Inch, pt for GraphicsUnit.Point
		/// and pixels for GraphicsUnit.Pixel.
		/// </remarks>
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public Dimension DefaultItemSize{
			get {
				// The four sizes describe the same 40 x 15 mm box in each unit: 40 mm is about
				// 1.58 in, 113.4 pt and 151.2 px at 96 dpi.
				switch(measureUnit){
					case GraphicsUnit.Inch:
						return new Dimension(1.58f, 0.59f);
					case GraphicsUnit.Millimeter:
						return new Dimension(40, 15);
					case GraphicsUnit.Pixel:
						return new Dimension(151.2f, 56.7f);
					case GraphicsUnit.Point:
						return new Dimension(113.4f, 42.5f);
				}

				// Units without an entry here yield an empty dimension, so items without a Size
				// get zero size in them.
				return Dimension.Empty;
			}
		}
		#endregion
	}
}
