using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;

using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines a collection of shapes stored in an XML format.
	/// </summary>
	public class ShapeLibrary
	{
		/// <summary>
		/// Written as the "version" attribute of the root "shapes" element; loading never reads it
		/// back.
		/// </summary>
		private const int FileFormatVersion = 1;

		private const string Namespace = "http://ixvotran.org/flowchart";

		/// <summary>
		/// Initializes a new instance of the ShapeLibrary class.
		/// </summary>
		public ShapeLibrary()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ShapeLibrary class.
		/// </summary>
		/// <param name="shapes">The shapes in the library.</param>
		public ShapeLibrary(Shape[] shapes)
		{
			this.shapes = shapes;
		}


		Shape[] shapes;

		/// <summary>
		/// Gets or sets the shapes in the library.
		/// </summary>
		[Description("The shapes contained in the library.")]
		public Shape[] Shapes
		{
			get { return shapes; }
			set { shapes = value; }
		}

		/// <summary>
		/// Saves the library to a file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public void SaveToXml(string fileName)
		{
			// FileMode.Create truncates an existing file, so a save fully replaces the old
			// library.
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
				SaveToXml(stream);
		}

		/// <summary>
		/// Saves the library to a stream.
		/// </summary>
		/// <param name="s">The target stream.</param>
		public void SaveToXml(Stream s)
		{
			XDocument document = new XDocument();

			SaveToXml(document);

			// The writer is flushed but never disposed, so the caller's stream stays open after
			// saving.
			var writer = System.Xml.XmlWriter.Create(s);
			document.Save(writer);
			writer.Flush();
		}

		/// <summary>
		/// Saves the library to an XML document.
		/// </summary>
		/// <param name="document">The target XML document.</param>
		public void SaveToXml(XDocument document)
		{
			// Shapes are written with the latest persist format, whatever format the library was
			// loaded from.
			XmlPersistContext context = new XmlPersistContext(null, document, XmlPersistContext.LatestFormat);

			XDeclaration declaration = new XDeclaration("1.0", "utf-8", "no");
			document.Declaration = declaration;

			var target = new XElement("shapes");
			document.Add(target);

			target.SetAttributeValue("version", FileFormatVersion.ToString());

			// Shapes is null right after the parameterless constructor; an empty library is
			// written then.
			if (shapes != null)
			foreach (Shape shape in shapes)
			{
				XElement shapeElement = context.AddChildElement("shape", target);
				shape.SaveToXml(shapeElement, context);
			}
		}

		/// <summary>
		/// Creates a ShapeLibrary from a disk file.
		/// </summary>
		/// <param name="fileName">The name of the library file.</param>
		/// <returns>A new ShapeLibrary instance.</returns>
		public static ShapeLibrary LoadFrom(string fileName)
		{
			ShapeLibrary result = new ShapeLibrary();
			result.LoadFromXml(fileName);
			return result;
		}

		/// <summary>
		/// Restores the library from a file.
		/// </summary>
		/// <param name="fileName">The name of the library file.</param>
		/// <remarks>
		/// Any existing content in the library is discarded.
		/// </remarks>
		public void LoadFromXml(string fileName)
		{
			XDocument document = XDocument.Load(fileName);

			LoadFromXml(document, fileName);
		}

		/// <summary>
		/// Restores the library from an XML document.
		/// </summary>
		/// <param name="document">The XML document to load the shapes from.</param>
		/// <remarks>
		/// Any existing content in the library is discarded.
		/// </remarks>
		public void LoadFromXml(
			XDocument document)
		{
			LoadFromXml(document, String.Empty);
		}

		/// <summary>
		/// The libraryPath argument is accepted but not used by the shown code; a document without
		/// a root "shapes" element leaves the current shapes unchanged.
		/// </summary>
		public void LoadFromXml(
			XDocument document,
			string libraryPath)
		{
			XmlPersistContext context = new XmlPersistContext(null, document, XmlPersistContext.LatestFormat);

			XElement shapesElement = document.Element("shapes");
			if (shapesElement == null)
				return;

			var shapeElements = shapesElement.Elements("shape");
			if (shapeElements == null)
				return;

			// A local list hides the field, so the field is replaced only once every shape has
			// loaded; a throwing shape leaves the old array in place.
			List<Shape> shapes = new List<Shape>();
			foreach (XElement shapeElement in shapeElements)
			{
				Shape shape = new Shape(null, FillRule.Nonzero);
				shape.LoadFromXml(shapeElement, context);
				shapes.Add(shape);
			}
			this.shapes = shapes.ToArray();
		}
	}
}
