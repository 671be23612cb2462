using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.ComponentModel.Design.Serialization;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Converts string values to Shaoe and vice-versa. Used to display the list of
	/// shapes as combo box items at design time.
	/// </summary>
	public class ShapeConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Determines whether the converter can convert values from the specified type.
		/// </summary>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom (context, sourceType);
		}

		/// <summary>
		/// Determines whether the converter can convert values to the specified type.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;

			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo (context, destinationType);
		}

		/// <summary>
		/// Converts the specified text into a Shape.
		/// </summary>
		public override object ConvertFrom(
			System.ComponentModel.ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value)
		{
			string strValue = value as string;
			if (strValue == null)
				return base.ConvertFrom(context, culture, value);

			// A registered id is tried before parsing. Text that matches an id yields the shared
			// registered shape, not a new one.
			Shape known = Shape.FromId(strValue);
			if (known != null)
				return known;

			ElementTemplate[] templates = ParseGeometry(strValue);
			// Null comes back only for null or empty text. Text with no recognised tokens gives an
			// empty template array, which still produces a Shape.
			if (templates == null)
				return null;

			return new Shape(templates, FillMode.Winding);
		}

		/// <summary>
		/// Converts the specified value to an string
		/// </summary>
		public override object ConvertTo(
			System.ComponentModel.ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType)
		{
			Shape shape = value as Shape;
			if (destinationType == typeof(string) && shape != null)
				return shape.Id;

			if (destinationType == typeof(InstanceDescriptor) && shape != null)
			{
				// The designer serializes the property as a call to Shape.FromId(id). GetMethod by
				// name alone throws AmbiguousMatchException if FromId ever gains overloads.
				MethodInfo method = typeof(Shape).GetMethod("FromId");
				string[] args = new string[] { shape.Id };
				return new InstanceDescriptor(method, args, true);
			}

			return base.ConvertTo (context, culture, value, destinationType);
		}

		/// <summary>
		/// Determines whether the object supports a standard set of values
		/// that can be picked from a list.
		/// </summary>
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Gets values on the list for the shape property.
		/// </summary>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(
			System.ComponentModel.ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			// The null entry lets the property grid offer "no shape" ahead of the registered
			// shapes.
			values.Add(null);
			values.AddRange(Shape.Shapes);

			return new System.ComponentModel.TypeConverter.StandardValuesCollection (values);
		}

		/// <summary>
		/// Specifies whether string values to be converted into actual
		/// values must be picked from the list of standard values.
		/// </summary>
		public override bool GetStandardValuesExclusive(
			System.ComponentModel.ITypeDescriptorContext context)
		{
			// The list is exclusive, so the property grid shows a drop-down of standard values
			// rather than a free-text box.
			return true;
		}

		/// <summary>
		/// A token is one capital letter followed by one or more numbers separated by commas or
		/// whitespace. Numbers may be negative and take forms like "1.5", "1,5", "1", "1." or ".5".
		/// </summary>
		private static readonly Regex regexTokens = new Regex(@"[A-Z](\s*-?((\d+[\.,]\d+)|(\d+[\.,]?)|([\.,]\d+))(\s*(,|\s)\s*-?((\d+[\.,]\d+)|(\d+[\.,]?)|([\.,]\d+)))*)", RegexOptions.Compiled);
		private static readonly Regex regexPoints = new Regex(@"(-?((\d+[\.,]\d+)|(\d+[\.,]?)|([\.,]\d+))(\s*(,|\s)\s*-?((\d+[\.,]\d+)|(\d+[\.,]?)|([\.,]\d+))))");
		private static readonly Regex regexNumbers = new Regex(@"(-?((\d+\.\d+)|(\d+\.?)|(\.\d+))\s*,\s*-?((\d+\.\d+)|(\d+\.?)|(\.\d+)))|(-?((\d+[\.,]\d+)|(\d+[\.,]?)|([\.,]\d+)))|(F|S|C|E|I|G)");

		private ElementTemplate[] ParseGeometry(string spec)
		{
			List<ElementTemplate> templates = new List<ElementTemplate>();
			PointF firstPoint = PointF.Empty;
			PointF lastPoint = PointF.Empty;

			if (string.IsNullOrEmpty(spec))
				return null;

			// Upper-casing happens before matching, so lower-case input is treated like upper
			// case.
			spec = spec.ToUpper();
			MatchCollection matches = regexTokens.Matches(spec);

			int start = 0;
			string letter = "";
			foreach (Match match in matches)
			{
				// Each pass hands ParseLines the previous match's letter and the text from after
				// that letter up to the current match. The text after the last letter is flushed
				// after the loop.
				string partial = spec.Substring(start, match.Index - start);
				ParseLines(letter, partial, templates, ref firstPoint, ref lastPoint);
				letter = match.Value.Substring(0, 1);

				start = match.Index + 1;
			}

			string lastpart = spec.Substring(start, spec.Length - start);
			ParseLines(letter, lastpart, templates, ref firstPoint, ref lastPoint);

			return templates.ToArray();
		}

		private void ParseLines(
			string letter,
			string values,
			List<ElementTemplate> templates,
			ref PointF firstPoint,
			ref PointF lastPoint)
		{
			switch (letter)
			{
				case "M":
					PointF[] point = GetPoints(values);
					// Only the first pair is used. It becomes both the subpath start that the
					// close case returns to and the current pen position.
					firstPoint = point[0];
					lastPoint = point[0];
					break;

				case "L":
					PointF[] pair = GetPoints(values);
					// The line starts at the current position. Pairs after the first are ignored.
					LineTemplate line = new LineTemplate(
						lastPoint.X, lastPoint.Y,
						pair[0].X, pair[0].Y);
					templates.Add(line);
					lastPoint = pair[0];
					break;

				case "B":
					PointF[] quad = GetPoints(values);
					// This needs at least three pairs: two control points and the end point, with
					// the current position as the start.
					BezierTemplate bezier = new BezierTemplate(
						lastPoint.X, lastPoint.Y,
						quad[0].X, quad[0].Y,
						quad[1].X, quad[1].Y,
						quad[2].X, quad[2].Y);
					templates.Add(bezier);
					lastPoint = quad[2];
					break;

				case "A":
					object[] args = GetArgs(values);
					if (args.Length != 5)
						throw new ArgumentException(
							"Arc command should have 5 arguments", "spec");
					if (!(args[0] is PointF) ||
						!(args[1] is float) ||
						!(args[2] is float) ||
						!(args[3] is float) ||
						!(args[4] is PointF))
						throw new ArgumentException(
							"Arc command should take parameters of type ((float,float), float, float, float, (float, float))", "spec");

					PointF origin = (PointF)args[0];
					float x = origin.X, y = origin.Y;
					float radius = (float)args[1];
					// Any positive third argument means clockwise. Only an exact zero in the
					// fourth selects the smaller arc.
					bool clockwise = (float)args[2] > 0;
					bool smaller = (float)args[3] == 0;
					PointF end = (PointF)args[4];

					// find vertex
					PointF vertex = PointF.Empty;
					float startAngle = 0, endAngle = 0;
					InternalUtils.FindArcVertex(
						lastPoint, end, clockwise, smaller, x, y, 0,
						out vertex, out startAngle, out endAngle);

					// The first pair serves as half-width and half-height of the arc's box. For
					// example, a pair of (10, 5) and a vertex of (50, 50) give a 20 × 10 box at
					// (40, 45).
					ArcTemplate arc = new ArcTemplate(
						vertex.X - x, vertex.Y - y,
						x * 2, y * 2,
						startAngle, endAngle);

					templates.Add(arc);
					lastPoint = end;
					break;

				case "C":
					// A closing line is added only when the pen is away from the start, so an
					// already closed path gains no zero-length segment.
					if (lastPoint != firstPoint)
					{
						LineTemplate lx = new LineTemplate(
							lastPoint.X, lastPoint.Y, firstPoint.X, firstPoint.Y);
						templates.Add(lx);
						lastPoint = firstPoint;
					}
					break;
			}
		}

		private static PointF[] GetPoints(string values)
		{
			List<PointF> points = new List<PointF>();

			MatchCollection matches = regexPoints.Matches(values);
			foreach (Match match in matches)
			{
				// Each match is split on commas and white space and must yield exactly two
				// invariant-culture floats. For example, "10,20" gives (10, 20), and anything else
				// throws. Text between matches is ignored, and no match gives an empty array.
				string[] coords = match.Value.Split(
					new char[] { ',', ' ', '\t', '\r', '\n', '\f', '\v' }, StringSplitOptions.RemoveEmptyEntries);

				float x, y;
				if (coords.Length != 2 ||
					!float.TryParse(coords[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
					!float.TryParse(coords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					throw new ArgumentException("Values must be comma or white space separated pairs of floating point numbers", "values");

				points.Add(new PointF(x, y));
			}

			return points.ToArray();
		}

		private static object[] GetArgs(string values)
		{
			List<object> args = new List<object>();

			MatchCollection matches = regexNumbers.Matches(values);
			foreach (Match match in matches)
			{
				if (match.Value.Contains(","))
				{
					string[] coords = match.Value.Split(
						new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					if (coords.Length != 2)
					{
						throw new System.ArgumentException(
							"Values must be comma separated pairs of floating point numbers",
							"values");
					}

					float x, y;
					if (!float.TryParse(coords[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					{
						throw new System.ArgumentException(
							"Values must be comma separated pairs of floating point numbers",
							"values");
					}

					if (!float.TryParse(coords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					{
						throw new System.ArgumentException(
							"Values must be comma separated pairs of floating point numbers",
							"values");
					}

					args.Add(new PointF(x, y));
				}
				// A lone letter, such as a close command after the arc, is no argument and is skipped.
				else if (!char.IsLetter(match.Value, 0))
				{
					float number;
					// The invariant culture makes '.' the decimal point whatever the current
					// locale.
					if (!float.TryParse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
						throw new System.ArgumentException(
							"Values must be comma or white space separated floating point numbers",
							"values");

					args.Add(number);
				}
			}

			return args.ToArray();
		}
	}

	/// <summary>
	/// Contains cached data about a shape.
	/// </summary>
	public class ShapeData : System.ICloneable, IPersists
	{
		/// <summary>
		/// Initializes a new instance of ShapeData class.
		/// </summary>
		/// <param name="numElements">Number of ShapeElement objects.</param>
		public ShapeData(int numElements)
		{
			// There is one slot per shape element, indexed by element id. The slots stay null
			// until SetElement fills them.
			this.vertices = new float[numElements][];
		}

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			SaveTo (writer, context);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			LoadFrom (reader, context);
		}

		void IPersists.SetReference(int id, object value, PersistContext context)
		{
			SetReference (id, value);
		}

		internal virtual int GetClassId()
		{
			// This value is reported through IPersists. Subclasses override it to report their own
			// id.
			return 27;
		}
	
		internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
			// The layout is an Int32 count followed by that many float arrays in element order,
			// and LoadFrom reads it back in the same order.
			int count = this.vertices.GetLength(0);
			writer.Write(count);
			
			for (int i = 0; i < count; i++)
				context.SaveFloatArray(this.vertices[i]);
		}

		internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
			int count = reader.ReadInt32();
			// The loaded count replaces the constructor's size, so the array length follows the
			// stream rather than the original element count.
			this.vertices = new float[count][];

			for (int i = 0; i < count; i++)
				this.vertices[i] = context.LoadFloatArray();
		}

		internal virtual void SetReference(int id, object value)
		{
		}

		/// <summary>
		/// Creates a deep copy of the ShapeData object.
		/// </summary>
		/// <returns>A clone of the ShapeData.</returns>
		public object Clone()
		{
			ShapeData data = new ShapeData(this.vertices.GetLength(0));

			// Every slot must be filled before cloning, because a null element array throws
			// NullReferenceException here.
			for (int i = 0; i < this.vertices.GetLength(0); i++)
				data.vertices[i] = (float[])this.vertices[i].Clone();

			return data;
		}

		internal void SetElement(int elementId, float[] vertices)
		{
			this.vertices[elementId] = vertices;
		}

		internal void ReplaceElement(int elementId, float[] vertices)
		{
			this.vertices[elementId] = vertices;
		}

		internal float[] GetElement(int elementId)
		{
			return this.vertices[elementId];
		}

		internal void SetBounds(RectangleF rectangle)
		{
			boundingRect = rectangle;
		}

		internal RectangleF GetBounds()
		{
			return boundingRect;
		}

		/// <summary>
		/// Gets the width of the bounding rectangle.
		/// </summary>
		public float Width
		{
			get { return boundingRect.Width; }
		}

		/// <summary>
		/// Gets the height of the bounding rectangle.
		/// </summary>
		public float Height
		{
			get { return boundingRect.Height; }
		}

		private float[][] vertices;
		private RectangleF boundingRect;
	}

	/// <summary>
	/// Represents formula parameters used to customize the shape behavior.
	/// </summary>
	public class ShapeFormulaParam
	{
		/// <summary>
		/// Initializes a new instance of the ShapeFormulaParam class.
		/// </summary>
		public ShapeFormulaParam() { }

		/// <summary>
		/// Initializes a new instance of the ShapeFormulaParam class.
		/// </summary>
		/// <param name="x">X coordinate of shape defined beyond its bounding rect..</param>
		/// <param name="y">Y coordinate of shape defined beyond its bounding rect.</param>
		public ShapeFormulaParam(float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// X coordinate of shape defined beyond its bounding rect.
		/// </summary>
		public float X
		{
			get { return cPtX; }
			set { cPtX = value; }
		}

		/// <summary>
		/// Y coordinate of shape defined beyond its bounding rect.
		/// </summary>
		public float Y
		{
			get { return cPtY; }
			set { cPtY = value; }
		}

		/// <summary>
		/// Creates a copy of this ShapeFormulaParam.
		/// </summary>
		/// <returns>A clone of the geometric shape.</returns>
		public ShapeFormulaParam Clone()
		{
			return new ShapeFormulaParam() { X = X, Y = Y };
		}

		/// <summary>
		/// Writes the formula parameter to an XML element.
		/// </summary>
		/// <param name="xmlElement">The element that receives the parameter values.</param>
		/// <param name="context">Used to access the diagram and its resources.</param>
		public void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteFloat(X, "X", xmlElement);
			context.WriteFloat(Y, "Y", xmlElement);
		}

		/// <summary>
		/// Reads the geometric shape from an XML element.
		/// </summary>
		/// <param name="xmlElement">The element containing the geometric shape.</param>
		/// <param name="context">Used to access the diagram and its resources.</param>
		public void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			X = context.ReadFloat("X", xmlElement);
			Y = context.ReadFloat("Y", xmlElement);
		}

		internal void SaveBinary(BinaryWriter writer, PersistContext context)
		{
			// The format is eight bytes, X then Y. LoadBinary must read them in the same order.
			writer.Write(X);
			writer.Write(Y);
		}

		internal void LoadBinary(BinaryReader reader, PersistContext context)
		{
			X = reader.ReadSingle();
			Y = reader.ReadSingle();
		}

		private float cPtX;
		private float cPtY;
	}

	/// <summary>
	/// Provides methods to load and save library XML files.
	/// </summary>
	public class ShapeLibrary
	{
		private const int currentVersion = 2;
		private const string ns_v1 = "http://schemas.example/shape-library/v1";

		/// <summary>
		/// Initializes a new instance of ShapeLibrary class.
		/// </summary>
		public ShapeLibrary() : this(null) { }

		/// <summary>
		/// Initializes a new instance of ShapeLibrary class.
		/// </summary>
		/// <param name="shapes">Shapes to be included in the library.</param>
		public ShapeLibrary(Shape[] shapes)
		{
			// The parameterless constructor leaves this null; an empty library is saved then.
			this.shapes = shapes;
		}

		/// <summary>
		/// Saves the shape library to an XML file.
		/// </summary>
		/// <param name="fileName">An XML file path.</param>
		public void SaveToXml(string fileName)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document, fileName);
			document.Save(fileName);
		}

		/// <summary>
		/// Saves the shape library to an XML document.
		/// </summary>
		/// <param name="document">An XML document.</param>
		public void SaveToXml(XmlDocument document)
		{
			SaveToXml(document, String.Empty);
		}
		
		/// <summary>
		/// Saves the shape library to an XML document.
		/// </summary>
		/// <param name="document">An XML document.</param>
		/// <param name="libraryFileName">The full path of the library file, or null.</param>
		public void SaveToXml(XmlDocument document, string libraryFileName)
		{
			XmlPersistContext context = new XmlPersistContext(null, document, XmlPersistContext.LatestFormat);
			context.BaseURI = libraryFileName;

			// The declaration and Root are appended to the given document, which must be empty.
			// XmlDocument throws when a second declaration or document element is added.
			XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
			document.AppendChild(declaration);

			XmlElement root = document.CreateElement("Root");
			document.AppendChild(root);
			root.SetAttribute("version", currentVersion.ToString());

			if (shapes != null)
			foreach (Shape shape in shapes)
			{
				XmlElement shapeElem = context.AddChildElement("Shape", root);
				shape.SaveToXml(shapeElem, context);
			}
		}

		/// <summary>
		/// Loads shapes from a file containing serialized ShapeLibrary object.
		/// </summary>
		/// <param name="fileName">Location of the library file.</param>
		/// <returns>A ShapeLibrary object constructed from the library file.</returns>
		public static ShapeLibrary LoadFrom(string fileName)
		{
			ShapeLibrary library = new ShapeLibrary();
			library.LoadFromXml(fileName);
			return library;
		}

		/// <summary>
		/// Loads a library file into the current instance of the ShapeLibrary class.
		/// </summary>
		/// <param name="fileName">Location of the library file.</param>
		public void LoadFromXml(string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			LoadFromXml(document, fileName);
		}

		/// <summary>
		/// Loads a library from an XML document into the current instance
		/// of the ShapeLibrary class.
		/// </summary>
		public void LoadFromXml(XmlDocument document)
		{
			LoadFromXml(document, String.Empty);
		}

		/// <summary>
		/// Loads a library from an XML document into the current instance
		/// of the ShapeLibrary class.
		/// </summary>
		public void LoadFromXml(XmlDocument document, string libraryPath)
		{
			// An empty document has no DocumentElement and throws NullReferenceException here.
			if (document.DocumentElement.NamespaceURI == ns_v1)
			{
				// perform xslt transofrmation to the latest version
				XslCompiledTransform xslt = new XslCompiledTransform();
				System.Xml.XmlReader docReader = new System.Xml.XmlTextReader(new StringReader(Strings.RemoveNamespaceXslt));
				xslt.Load(docReader);
				StringWriter stringWriter = new StringWriter();
				xslt.Transform(document.CreateNavigator(), null, stringWriter);
				string result = stringWriter.ToString();

				// Only the local variable is replaced, so the caller's document keeps its v1
				// content.
				document = new XmlDocument();
				document.LoadXml(result);
			}

			XmlPersistContext context = new XmlPersistContext(null, document, XmlPersistContext.LatestFormat);
			context.BaseURI = libraryPath;

			// The first element named Root anywhere in the document is used. Without one, the
			// library keeps its previous shapes.
			XmlNodeList roots = document.GetElementsByTagName("Root");
			if (roots.Count == 0)
				return;

			XmlElement root = roots[0] as XmlElement;
			if (root == null)
				return;

			List<Shape> shapelist = new List<Shape>();
			// The loop casts every child to XmlElement, so a comment or other non-element node
			// under Root throws InvalidCastException.
			foreach (XmlElement shapeElem in root.ChildNodes)
			{
				Shape shape = new Shape(null, FillMode.Winding);
				shape.LoadFromXml(shapeElem, context);
				Shape.UpdateID(shape);
				shapelist.Add(shape);
			}

			// Shapes are replaced only after every element has loaded, so an exception part way
			// through leaves the previous array in place.
			shapes = shapelist.ToArray();
		}

		/// <summary>
		/// Gets or sets the shapes included in the library.
		/// </summary>
		[System.ComponentModel.Description("The shapes contained in the library.")]
		public Shape[] Shapes
		{
			get { return shapes; }
			set { shapes = value; }
		}

		private Shape[] shapes;
	}
}
