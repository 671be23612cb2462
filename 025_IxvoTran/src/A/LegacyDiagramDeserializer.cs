/*
 * Reads diagram data written in an older XML layout into objects through reflection.
 * LoadFromString accepts either raw XML or, when the text does not begin with '<', base64 text of
 * gzip-compressed XML; it writes the XML into a memory stream for LoadFromStream, which, like
 * LoadFromFile, wraps the stream in an XmlTextReader for LoadFromReader. The private readers walk
 * the forward-only reader with explicit Read calls, each assuming a fixed element layout and
 * leaving the reader on a node its caller expects. ReadProperties maps each child element to a
 * writable property through propertyNames and converts its text by the property's type, and
 * version chooses how images and anchor patterns are decoded.
 */
namespace A
{
	using System;
	using System.Collections;
	using IxvoTran.Diagramming.Wpf;
	using System.Xml;
	using System.Xml.XPath;
	using Byte = System.Byte;
	using Convert = System.Convert;
	using Double = System.Double;
	using Int32 = System.Int32;
	using System.IO;
	using System.IO.Compression;

	using Font = IxvoTran.Diagramming.Wpf.Font;
	using System.Windows.Media;
	using System.Reflection;
	using System.Windows;

	using System.Collections.Generic;
	using System.Windows.Controls;

	[System.Runtime.InteropServices.ComVisible(true)]
	internal class LegacyDiagramDeserializer
	{
		private Diagram diagram;
		/// <summary>
		/// Maps serialized element names to property names. A string value applies to every target
		/// type; a Hashtable value holds names keyed by Type, for elements whose property name
		/// differs between Diagram and DiagramLink.
		/// </summary>
		private Hashtable propertyNames;
		/// <summary>
		/// Integer-keyed table of anchor patterns that ReadProperties consults when version is 11
		/// or higher; an id not found in it leaves the property unset.
		/// </summary>
		private SortedList anchorPatterns;
		/// <summary>
		/// Format version; below 11 anchor patterns are read inline or by id, and from 4 through 10
		/// images are decoded with ToImageV4.
		/// </summary>
		private int version = 1;

		public LegacyDiagramDeserializer(Diagram diagram)
		{
			this.diagram = diagram;
			propertyNames = new Hashtable();
			Hashtable typeNames = null;

			// Hashtable.Add throws ArgumentException on a duplicate key, so every serialized name
			// in this table must be distinct.
			propertyNames.Add(KNY.I(6209), KNY.I(39608));
			propertyNames.Add(KNY.I(39649), KNY.I(2745));
			propertyNames.Add(KNY.I(39666), KNY.I(5872));
			propertyNames.Add(KNY.I(39689), KNY.I(5907));
			propertyNames.Add(KNY.I(39716), KNY.I(2678));
			propertyNames.Add(KNY.I(39745), KNY.I(10213));
			propertyNames.Add(KNY.I(39768), KNY.I(6413));
			propertyNames.Add(KNY.I(5338), KNY.I(10122));
			propertyNames.Add(KNY.I(5367), KNY.I(10149));
			propertyNames.Add(KNY.I(39795), KNY.I(6014));
			propertyNames.Add(KNY.I(39822), KNY.I(23679));
			propertyNames.Add(KNY.I(39861), KNY.I(5526));
			propertyNames.Add(KNY.I(39896), KNY.I(39921));
			propertyNames.Add(KNY.I(39982), KNY.I(40015));
			propertyNames.Add(KNY.I(40046), KNY.I(19644));
			propertyNames.Add(KNY.I(40061), KNY.I(5273));
			propertyNames.Add(KNY.I(40082), KNY.I(19655));
			propertyNames.Add(KNY.I(40111), KNY.I(7144));
			propertyNames.Add(KNY.I(40140), KNY.I(6303));
			propertyNames.Add(KNY.I(40169), KNY.I(7238));
			propertyNames.Add(KNY.I(40202), KNY.I(40227));
			propertyNames.Add(KNY.I(40268), KNY.I(6446));
			propertyNames.Add(KNY.I(40295), KNY.I(6471));
			propertyNames.Add(KNY.I(40334), KNY.I(7189));
			propertyNames.Add(KNY.I(40357), KNY.I(6791));
			propertyNames.Add(KNY.I(40384), KNY.I(40411));
			propertyNames.Add(KNY.I(40440), KNY.I(40483));
			propertyNames.Add(KNY.I(40524), KNY.I(40557));
			propertyNames.Add(KNY.I(40588), KNY.I(40611));
			propertyNames.Add(KNY.I(40632), KNY.I(40661));
			propertyNames.Add(KNY.I(40704), KNY.I(40735));
			propertyNames.Add(KNY.I(40764), KNY.I(5064));
			propertyNames.Add(KNY.I(40795), KNY.I(6068));
			propertyNames.Add(KNY.I(40828), KNY.I(5313));
			propertyNames.Add(KNY.I(40855), KNY.I(7107));
			propertyNames.Add(KNY.I(40894), KNY.I(5294));
			propertyNames.Add(KNY.I(40915), KNY.I(6267));
			propertyNames.Add(KNY.I(40934), KNY.I(6099));
			propertyNames.Add(KNY.I(40963), KNY.I(40990));
			propertyNames.Add(KNY.I(41021), KNY.I(5639));
			propertyNames.Add(KNY.I(41052), KNY.I(6284));
			propertyNames.Add(KNY.I(41067), KNY.I(41094));
			propertyNames.Add(KNY.I(41119), KNY.I(5975));
			propertyNames.Add(KNY.I(41148), KNY.I(6047));
			propertyNames.Add(KNY.I(41171), KNY.I(5402));
			propertyNames.Add(KNY.I(41198), KNY.I(316));
			propertyNames.Add(KNY.I(41219), KNY.I(2604));
			propertyNames.Add(KNY.I(41258), KNY.I(2641));

			// For these per-type entries, a target whose runtime type is not exactly one of the
			// listed keys keeps the serialized name unchanged.
			typeNames = new Hashtable();
			typeNames.Add(typeof(Diagram), KNY.I(4924));
			typeNames.Add(typeof(DiagramLink), KNY.I(23876));
			propertyNames.Add(KNY.I(41297), typeNames);

			typeNames = new Hashtable();
			typeNames.Add(typeof(Diagram), KNY.I(5029));
			typeNames.Add(typeof(DiagramLink), KNY.I(23895));
			propertyNames.Add(KNY.I(41316), typeNames);

			typeNames = new Hashtable();
			typeNames.Add(typeof(Diagram), KNY.I(4897));
			typeNames.Add(typeof(DiagramLink), KNY.I(24000));
			propertyNames.Add(KNY.I(41343), typeNames);

			typeNames = new Hashtable();
			typeNames.Add(typeof(Diagram), KNY.I(4994));
			typeNames.Add(typeof(DiagramLink), KNY.I(24019));
			propertyNames.Add(KNY.I(41362), typeNames);
			propertyNames.Add(KNY.I(41389), KNY.I(316));
			propertyNames.Add(KNY.I(41414), KNY.I(23487));

			typeNames = new Hashtable();
			typeNames.Add(typeof(Diagram), KNY.I(4951));
			typeNames.Add(typeof(DiagramLink), KNY.I(23922));
			propertyNames.Add(KNY.I(41435), typeNames);
			propertyNames.Add(KNY.I(41466), KNY.I(23957));
			propertyNames.Add(KNY.I(41495), KNY.I(23423));
			propertyNames.Add(KNY.I(41516), KNY.I(41543));
		}

		/// <summary>
		/// Indexed by the integer attribute of each constraint entry in ReadConstraints, so indexes
		/// run 0 through 6; each entry names a property found by reflection on the constraints
		/// object.
		/// </summary>
		private static string[] constraintNames = new string[]{KNY.I(30272), KNY.I(30299), KNY.I(30316), KNY.I(17302), KNY.I(30335), KNY.I(30354), KNY.I(30387)};
		public void LoadFromString(string xml)
		{
			// Any text not starting with '<' is taken as base64 gzip data; invalid base64 makes
			// FromBase64String throw FormatException, and an empty string already fails on xml[0].
			if (xml[0] != '<')
			{
				byte[] data;
				MemoryStream compressed;
				GZipStream gzip;
				StreamReader reader;

				data = Convert.FromBase64String(xml);
				compressed = new MemoryStream(data);
				gzip = new GZipStream(compressed, CompressionMode.Decompress);
				reader = new StreamReader(gzip);
				xml = reader.ReadToEnd();
				compressed.Close();
			}

			// The StreamWriter uses its default UTF-8 encoding, so the XmlTextReader decodes the
			// same bytes back into text.
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(xml);
			writer.Flush();
			// Rewinding is required: after writing, the position is at the end and the reader
			// would see no content.
			long position = stream.Seek(0L, System.IO.SeekOrigin.Begin);
			LoadFromStream(stream);
		}

		public void LoadFromStream(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// Whitespace-only text nodes are suppressed because the helpers count Read calls per
			// element and would otherwise land on whitespace.
			reader.WhitespaceHandling = WhitespaceHandling.None;
			// A null resolver keeps DTD and external entity references from being fetched.
			reader.XmlResolver = null;

			LoadFromReader(reader);
			reader.Close();
		}

		/// <summary>
		/// The file stream is closed whether parsing succeeds or throws.
		/// </summary>
		public void LoadFromFile(string path)
		{
			Stream stream;

			stream = File.OpenRead(path);
			try
			{
				LoadFromStream(stream);
			}
			finally
			{
				stream.Close();
			}
		}

		public void LoadFromReader(XmlReader reader)
		{
			throw new InvalidOperationException(KNY.I(37515));
		}

		private void ReadExpected(XmlReader reader, XmlNodeType nodeType, string message)
		{
			if (!reader.Read())
			{
				throw new Exception(message);
			}
			if(reader.NodeType != nodeType)
			{
				throw new Exception(message);
			}
		}

		private void ReadExpected(XmlReader reader, string name, string message)
		{
			if (!reader.Read())
			{
				throw new Exception(message);
			}
			if(reader.Name != name)
			{
				throw new Exception(message);
			}
		}

		private IxvoTran.Diagramming.Wpf.Font ReadFont(XmlReader reader)
		{
			GraphicsUnit unit = GraphicsUnit.Pixel;
			string name;
			int depth = reader.Depth;
			// Each child is read as start tag, text, end tag; the loop ends when the first Read of
			// an iteration returns to the font element's own depth, which is its end tag.
			do
			{
				bool elementRead = reader.Read();
				if(reader.Depth == depth)
					break;

				name = reader.Name;
				bool valueRead = reader.Read();
				if(name == KNY.I(19893))
				{
					string fontName = reader.Value;
				}
				else if(name == KNY.I(37920))
				{
					float size = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.Value);
				}
				else if(name == KNY.I(37929))
				{
					GraphicsUnit fontUnit = GraphicsUnit.FromId(IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.Value), unit);
				}
				else if(name == KNY.I(1720))
				{
					bool bold = IxvoTran.Diagramming.Wpf.Converter.ToBoolean(reader.Value.ToLower());
				}
				else if(name == KNY.I(1677))
				{
					bool italic = IxvoTran.Diagramming.Wpf.Converter.ToBoolean(reader.Value.ToLower());
				}
				else if(name == KNY.I(1802))
				{
					bool underline = IxvoTran.Diagramming.Wpf.Converter.ToBoolean(reader.Value.ToLower());
				}
				else if(name == KNY.I(37938))
				{
					bool strikeout = IxvoTran.Diagramming.Wpf.Converter.ToBoolean(reader.Value.ToLower());
				}
				else if(name == KNY.I(39013))
				{
					int weight = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.Value);
				}
				bool endRead = reader.Read();
			}while(true);

			throw new InvalidOperationException(KNY.I(37515));
		}

		/// <summary>
		/// The count attribute fixes how many children are read, each as start tag, text, end tag;
		/// values pass through ToSingle, so they carry single precision. For count 2 with children
		/// 1.5 and 2 the result is {1.5, 2.0}, and the last Read consumes the parent's end tag.
		/// </summary>
		private double[] ReadDoubles(XmlReader reader)
		{
			double[] values = null;

			int count = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(37577)));
			values = new double[count];

			int depth = reader.Depth;
			for(int index = 0; index < count; ++index)
			{
				bool elementRead = reader.Read();
				bool valueRead = reader.Read();
				values[index] = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.Value);
				bool endRead = reader.Read();
			}

			bool closeRead = reader.Read();
			return values;
		}

		/// <summary>
		/// Same layout as ReadDoubles, with each text parsed by Converter.ToColor.
		/// </summary>
		private System.Windows.Media.Color[] ReadColors(XmlReader reader)
		{
			System.Windows.Media.Color[] colors = null;

			int count = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(37577)));
			colors = new System.Windows.Media.Color[count];
			int depth = reader.Depth;
			for(int index = 0; index < count; ++index)
			{
				bool elementRead = reader.Read();
				bool valueRead = reader.Read();
				colors[index] = IxvoTran.Diagramming.Wpf.Converter.ToColor(reader.Value);
				bool endRead = reader.Read();
			}

			bool closeRead = reader.Read();
			return colors;
		}

		private System.Windows.Media.Pen ReadPen(XmlReader reader, SortedList brushTable)
		{
			System.Windows.Media.Pen pen;
			int depth;

			// Starts from a black pen of thickness 1, which an empty element returns unchanged and
			// which any child not matched below leaves as is.
			pen = new System.Windows.Media.Pen(Brushes.Black, 1.0);
			if(reader.IsEmptyElement)
				return pen;

			depth = reader.Depth;
			while(true)
			{
				// The loop ends when a Read returns to the pen element's depth, which is its end
				// tag.
				reader.Read();
				if(reader.Depth == depth)
					break;

				string name = reader.Name;
				if(name == KNY.I(429))
				{
					// Brush by reference: the attribute is an integer key into brushTable, and a
					// missing key returns null from the SortedList indexer. No further node is
					// read, so this child is expected to be self-closing.
					pen.Brush = (Brush)brushTable[IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(558)))];
				}
				else if(name == KNY.I(37665))
				{
					reader.Read();
					pen.Brush = IxvoTran.Diagramming.Wpf.Converter.ToBrush(reader.Value);
					bool endRead = reader.Read();
				}
				else if(name == KNY.I(39520))
				{
					reader.Read();
					bool elementRead = reader.Read();
					// Keeps the existing dash offset and replaces only the dash array.
					pen.DashStyle = new System.Windows.Media.DashStyle(ReadDoubles(reader), pen.DashStyle.Offset);
				}
				else if(name == KNY.I(39547))
				{
					bool elementRead = reader.Read();
					bool valueRead = reader.Read();
					// The text names a static DashStyles property; an unknown name leaves the dash
					// style unchanged.
					PropertyInfo dashInfo = typeof(System.Windows.Media.DashStyles).GetProperty(reader.Value, BindingFlags.Public | BindingFlags.Static);
					if(dashInfo != null)
						pen.DashStyle = (System.Windows.Media.DashStyle)dashInfo.GetValue(null, null);
					bool endRead = reader.Read();
				}
				else if(name == KNY.I(39568))
				{
					bool elementRead = reader.Read();
					bool valueRead = reader.Read();
					pen.MiterLimit = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.Value);
					reader.Read();
				}
				else if(name == KNY.I(37861))
				{
					reader.Read();
					pen.Thickness = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.Value);
					bool endRead = reader.Read();
				}
			}

			return pen;
		}

		private AnchorPattern ReadAnchorPattern(XmlReader reader)
		{
			AnchorPointCollection points;
			// Moves onto the element that carries the count attribute.
			bool started = reader.Read();
			points = new AnchorPointCollection();

			int count = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(37577)));
			for ( int index = 0; index < count; ++index )
			{
				IxvoTran.Diagramming.Wpf.AnchorPoint point = new IxvoTran.Diagramming.Wpf.AnchorPoint( 0, 0 );

				bool pointRead = reader.Read();
				// ReadProperties fills the point from the children one level below it and stops on
				// the first node at another depth.
				bool more = ReadProperties(reader, point, reader.Depth+1);
				points.Add( point );
			}

			// With no points there is no extra node to step past, so only the final Read remains.
			if(count > 0)
				reader.Read();

			bool endRead = reader.Read();
			return new AnchorPattern( points );
		}

		AnchorPattern ReadAnchorPatternReference(XmlReader reader)
		{
			// An id of -1 means the pattern is written inline and parsed by ReadAnchorPattern; any
			// other id is resolved through AnchorPattern.YY. A null result makes ReadProperties
			// leave the property unset.
			int id = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(39591)));
			AnchorPattern pattern = null;

			if(id == IxvoTran.Diagramming.Wpf.Constants.NoAnchorPattern)
				pattern = null;

			if(id != -1)
			{
				pattern = IxvoTran.Diagramming.Wpf.AnchorPattern.YY(id);
			}

			if(id == -1)
			{
				pattern = ReadAnchorPattern(reader);
			}

			return pattern;
		}

		void ReadConstraints(XmlReader reader, DiagramNode node)
		{
			// Each of the count entries is a key element whose index attribute selects a name from
			// constraintNames, followed by a value element whose text is converted by the
			// property's type.
			int count = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(37577)));
			NodeConstraints constraints = node.Constraints;
			
			for(int index = 0; index < count; index ++)
			{
				bool keyRead = reader.Read();
				int nameIndex = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(17633)));
				string propertyName = LegacyDiagramDeserializer.constraintNames[nameIndex];
				PropertyInfo property = constraints.GetType().GetProperty(propertyName);

				bool elementRead = reader.Read();
				bool valueRead = reader.Read();

				// Only DirectionConstraint, float and bool properties are assigned; for other
				// types the value nodes are still consumed, so reading stays aligned.
				if( property.PropertyType.Equals(typeof(IxvoTran.Diagramming.Wpf.DirectionConstraint)) )
				{
					property.SetValue(constraints, IxvoTran.Diagramming.Wpf.Converter.ToEnum(property.PropertyType, reader.Value), null);
				}
				else if( property.PropertyType.Equals(typeof(float)) )
				{
					property.SetValue(constraints, IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.Value), null);
				}
				else if( property.PropertyType.Equals(typeof(bool)) )
				{
					property.SetValue(constraints, IxvoTran.Diagramming.Wpf.Converter.ToBoolean(reader.Value), null);
				}

				bool valueEndRead = reader.Read();
				bool keyEndRead = reader.Read();
			}

			// Consumes the end tag of the constraints element.
			bool endRead = reader.Read();
		}

		// translates serialized property name to actual property name
		private string TranslatePropertyName(string name, Type type)
		{
			// A string entry wins for any type; a Hashtable entry matches only the exact runtime
			// type, so a subclass falls back to the serialized name, as does any name not in the
			// table.
			if(propertyNames.Contains(name))
			{
				object entry = propertyNames[name];

				if(entry is string)
					return entry as string;

				if(entry is Hashtable)
				{
					Hashtable typeNames = entry as Hashtable;

					if(typeNames.Contains(type))
						return typeNames[type] as string;
				}
			}

			return name;
		}

		/// <summary>
		/// Reads sibling elements at the given depth and assigns each to a property of target. It
		/// returns true when a Read lands on a node at another depth, leaving the reader there for
		/// the caller, and false when input runs out.
		/// </summary>
		private bool ReadProperties(XmlReader reader, object target, int depth)
		{
			Type type = target.GetType();
			
			while(reader.Read())
			{
				if(reader.Depth != depth)
					return true;

				string name = TranslatePropertyName(reader.Name, type);

				// NonPublic is included, so properties with internal setters are filled as well.
				PropertyInfo property = type.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance);

				// Unknown or read-only elements are stepped over: an empty element has no end tag,
				// otherwise nodes are read until one returns to the element's depth, which is its
				// end tag.
				if(property == null || !property.CanWrite)
				{
					if(!reader.IsEmptyElement)
					{
						for(int elementDepth = reader.Depth; ;)
						{
							bool skipped = reader.Read();

							if(reader.Depth == elementDepth)
								break;
						}
					}
					continue;
				}

				Type propertyType = property.PropertyType;

				// The text-valued types below share one pattern: read the text node, convert it,
				// then read the end tag; an empty element leaves the property unchanged.
				if( propertyType.Equals(typeof(System.Windows.Media.Color)))
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();
					property.SetValue(target, IxvoTran.Diagramming.Wpf.Converter.ToColor(reader.Value), null);
					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(IxvoTran.Diagramming.Wpf.Font)))
				{
					if(reader.IsEmptyElement)
						continue;

					Font font = ReadFont(reader);
					property.SetValue(target, font, null);
					continue;
				}
				else if(propertyType.Equals(typeof(StringFormat)))
				{
					// Both alignments come from attributes, so no child nodes are read.
					string alignment = reader.GetAttribute(KNY.I(38129));
					string lineAlignment = reader.GetAttribute(KNY.I(38159));
					StringAlignment horizontal = (StringAlignment)IxvoTran.Diagramming.Wpf.Converter.ToEnum(typeof(StringAlignment), alignment);
					StringAlignment vertical = (StringAlignment)IxvoTran.Diagramming.Wpf.Converter.ToEnum(typeof(StringAlignment), lineAlignment);
					StringFormat format = new StringFormat();

					format.Alignment = horizontal;
					format.LineAlignment = vertical;
					
					property.SetValue(target, format, null);
					continue;
				}
				else if(propertyType.IsEnum)
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();
					object enumValue = IxvoTran.Diagramming.Wpf.Converter.ToEnum(propertyType, reader.Value);

					// A null from ToEnum leaves the property unchanged, but the end tag is still
					// read.
					if( enumValue != null )
					{
						property.SetValue(target, enumValue, null);
					}

					reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(System.Windows.Controls.Image)))
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();

					// With the default version 1 this uses ToImage; only versions 4 through 10 use
					// ToImageV4. The bitmap is wrapped in a new Image control before assignment.
					System.Windows.Media.Imaging.BitmapSource image = version >= 4 && version < 11 ?
						IxvoTran.Diagramming.Wpf.Converter.ToImageV4(reader.Value) :
						IxvoTran.Diagramming.Wpf.Converter.ToImage(reader.Value);

					System.Windows.Controls.Image imageControl = new System.Windows.Controls.Image();
					imageControl.Source = image;
					property.SetValue(target, imageControl, null);

					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(bool)))
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();
					bool boolValue = IxvoTran.Diagramming.Wpf.Converter.ToBoolean(reader.Value.ToLower());

					property.SetValue(target, boolValue, null);
					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(float)))
				{
					if(reader.IsEmptyElement)
						continue;

					reader.Read();
					float floatValue = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.Value);
					property.SetValue(target, floatValue, null);
					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(string)))
				{
					// For strings an empty element sets an empty string rather than keeping the
					// old value.
					if(reader.IsEmptyElement)
					{
						property.SetValue(target, "", null);
						continue;
					}

					bool valueRead = reader.Read();

					property.SetValue(target, reader.Value, null);

					// For an element written as a start tag followed directly by its end tag, the
					// Read lands on the end tag, whose Value is empty, so the property becomes an
					// empty string and no further Read is needed.
					if(reader.NodeType == XmlNodeType.EndElement)
						continue;

					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(Int16)))
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();
					Int16 shortValue = IxvoTran.Diagramming.Wpf.Converter.ToInt16(reader.Value);
					property.SetValue(target, shortValue, null);
					reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(Int32)))
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();
					Int32 intValue = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.Value);
					property.SetValue(target, intValue, null);
					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(Int64)))
				{
					if(reader.IsEmptyElement)
						continue;

					bool valueRead = reader.Read();
					Int64 longValue = IxvoTran.Diagramming.Wpf.Converter.ToInt64(reader.Value);
					property.SetValue(target, longValue, null);
					reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(IxvoTran.Diagramming.Wpf.Shape)))
				{
					if(reader.IsEmptyElement)
						continue;
					reader.Read();
					IxvoTran.Diagramming.Wpf.Shape shape = IxvoTran.Diagramming.Wpf.Shape.FromId(reader.Value);

					property.SetValue(target, shape, null);

					bool endRead = reader.Read();
					continue;
				}
				else if(propertyType.Equals(typeof(System.Windows.Rect)))
				{
					// The element stores edges, not size: left 10, top 20, right 50, bottom 80
					// gives a Rect at (10, 20) with width 40 and height 60. A right edge smaller
					// than left gives a negative width, which the Rect constructor rejects with
					// ArgumentException.
					double left = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.GetAttribute(KNY.I(30035)));
					double top = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.GetAttribute(KNY.I(30044)));
					double right = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.GetAttribute(KNY.I(30024)));
					double bottom = IxvoTran.Diagramming.Wpf.Converter.ToSingle(reader.GetAttribute(KNY.I(30139)));

					property.SetValue(target, new System.Windows.Rect(left, top, right-left, bottom-top), null);
					continue;
				}
				else if(propertyType.Equals(typeof(AnchorPattern)))
				{
					AnchorPattern pattern;

					// Older versions carry the pattern in the element; newer ones reference an
					// entry of anchorPatterns by its id attribute.
					if(version < 11)
					{
						pattern = ReadAnchorPatternReference(reader);
						if(pattern == null)
							continue;
						property.SetValue(target, pattern, null);
					}
					else
					{
						int patternId = IxvoTran.Diagramming.Wpf.Converter.ToInt32(reader.GetAttribute(KNY.I(558)));
						if(!anchorPatterns.Contains(patternId))
							continue;
						property.SetValue(target, anchorPatterns[patternId], null);
					}

					continue;
				}
				else if(propertyType.Equals(typeof(IxvoTran.Diagramming.Wpf.NodeConstraints)))
				{
					// Precondition: target must be a DiagramNode, since ReadConstraints reads
					// node.Constraints from the result of this as cast.
					ReadConstraints(reader, target as DiagramNode);
					continue;
				}

				// Properties of any other type are not assigned; their element's content is only
				// stepped over.
				if(reader.IsEmptyElement)
					continue;

				bool contentRead = reader.Read();
				// For this one property, or when the content is text, content is consumed to the
				// end tag; otherwise only one node is advanced.
				if((property.Name == KNY.I(551) || reader.NodeType == XmlNodeType.Text) && reader.NodeType != XmlNodeType.EndElement)
				{
					bool closeRead = reader.Read();
					continue;
				}
			}

			// Reached only when reader.Read returns false at the end of input.
			return false;
		}
	}
}
