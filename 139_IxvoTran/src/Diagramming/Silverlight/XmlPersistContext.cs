using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Resources;

using System.Xml;
using System.Xml.Linq;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Browser;
using System.IO;
using IxvoTran.Geometry2D;
using Convert = IxvoTran.Geometry2D.Convert;
using System.Reflection;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Provides a context for persistance operations on Diagram object.
	/// </summary>
	public class XmlPersistContext
	{
		/// <summary>
		/// Initializes a new instance of the XmlPersistContext class.
		/// </summary>
		/// <param name="diagram">The Diagram object being saved/loaded.</param>
		/// <param name="document">The XML document used for output/input.</param>
		public XmlPersistContext( Diagram diagram, XDocument document )
		{
			this.diagram = diagram;
			this.document = document;

			idToBrush = new Dictionary<int, Brush>();
			brushToId = new Dictionary<Brush, int>();

			items = new Dictionary<int, DiagramItem>();
		}

		/// <summary>
		/// Saves a diagram item to the specified parent element.
		/// </summary>
		internal void SaveItemToXml( DiagramItem item, XElement collectionElement, string elementName )
		{
			XElement itemElement = new XElement( elementName );
			collectionElement.Add( itemElement );

			SetClassDescriptorAttributes( item, itemElement, "Class" );
			// The saved Id is the item's ZIndex; item references and FixZOrder on load both rely
			// on this number to find the item and restore its stacking position.
			itemElement.SetAttributeValue( "Id", Converter.FromInt32( item.ZIndex ) );

			item.SaveToXml( itemElement, this );
		}

		/// <summary>
		/// Creates a new child element with the specified name and attaches it to the specified parent element.
		/// </summary>
		public XElement AddChildElement( string elementName, XElement parentElement )
		{
			XElement element = new XElement( elementName );
			parentElement.Add( element );
			return element;
		}

		/// <summary>
		/// Creates a new child element with the specified name and attaches a string value to it, then attaches the new element to the specified parent element.
		/// </summary>
		public XElement AddChildElement( string elementName, XElement parentElement, string Value )
		{
			XElement childElement = AddChildElement( elementName, parentElement );
			childElement.Add( Value );
			return childElement;
		}

		/// <summary>
		/// Writes a string element to the specified parent element.
		/// </summary>
		public XElement WriteString( string stringValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, stringValue );
		}

		/// <summary>
		/// Writes a string format element to the specified parent element.
		/// </summary>
		public XElement WriteStringFormat( StringFormat stringFormat, string elementName, XElement parentElement )
		{
			if (stringFormat == null)
				return null;

			XElement element = AddChildElement( elementName, parentElement );
			WriteEnum( stringFormat.Alignment, "Alignment", element );
			WriteEnum( stringFormat.LineAlignment, "LineAlignment", element );
			return element;
		}

		/// <summary>
		/// Writes a boolean element to the specified parent element.
		/// </summary>
		public XElement WriteBool( bool boolValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromBoolean( boolValue ) );
		}

		/// <summary>
		/// Writes a char element to the specified parent element.
		/// </summary>
		public XElement WriteChar( char charValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromChar( charValue ) );
		}

		/// <summary>
		/// Writes a decimal element to the specified parent element.
		/// </summary>
		public XElement WriteDecimal( Decimal decimalValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromDecimal( decimalValue ) );
		}

		/// <summary>
		/// Writes a byte element to the specified parent element.
		/// </summary>
		public XElement WriteByte( byte byteValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromByte( byteValue ) );
		}

		/// <summary>
		/// Writes a byte element to the specified parent element.
		/// </summary>
		public XElement WriteSByte( sbyte byteValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromSByte( byteValue ) );
		}

		/// <summary>
		/// Writes an integer element to the specified parent element.
		/// </summary>
		public XElement WriteInt( int intValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromInt32( intValue ) );
		}

		/// <summary>
		/// Writes a short integer element to the specified parent element.
		/// </summary>
		public XElement WriteShort( short shortValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromInt16( shortValue ) );
		}

		/// <summary>
		/// Writes an int64 integer element to the specified parent element.
		/// </summary>
		public XElement WriteLong( long longValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromInt64( longValue ) );
		}

		/// <summary>
		/// Writes an unsigned integer element to the specified parent element.
		/// </summary>
		public XElement WriteUInt( uint uintValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromUInt32( uintValue ) );
		}

		/// <summary>
		/// Writes an unsigned short integer element to the specified parent element.
		/// </summary>
		public XElement WriteUShort( ushort ushortValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromUInt16( ushortValue ) );
		}

		/// <summary>
		/// Writes an unsigned int64 integer element to the specified parent element.
		/// </summary>
		public XElement WriteULong( ulong ulongValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromUInt64( ulongValue ) );
		}

		/// <summary>
		/// Writes a decimal float-point element to the specified parent element.
		/// </summary>
		public XElement WriteFloat( double floatValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromSingle( floatValue ) );
		}

		/// <summary>
		/// Writes a double float-point element to the specified parent element.
		/// </summary>
		public XElement WriteDouble( double doubleValue, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromDouble( doubleValue ) );
		}

		/// <summary>
		/// Writes a float-point quantity consisting of two floating-point numbers (width and height) to the specified parent element.
		/// </summary>
		public XElement WriteSizeF( Size size, string elementName, XElement parentElement )
		{
			// Stored as comma-separated text, for example "10, 20"; ReadSizeF splits it on commas
			// and trims each part.
			string value = Converter.FromSingle( size.Width ) + ", " + Converter.FromSingle( size.Height );
			return AddChildElement( elementName, parentElement, value );
		}

		/// <summary>
		/// Writes a float-point rectangle quantity consisting of four floating-point numbers (x, y, width and height) to the specified parent element.
		/// </summary>
		public XElement WriteRectangleF( Rect rectangle, string elementName, XElement parentElement )
		{
			string value = Converter.FromSingle( rectangle.X ) + ", " + Converter.FromSingle( rectangle.Y ) +
						   ", " + Converter.FromSingle( rectangle.Width ) + ", " + Converter.FromSingle( rectangle.Height );
			return AddChildElement( elementName, parentElement, value );
		}

		/// <summary>
		/// Writes a float-point point quantity consisting of two floating-point numbers (x and y) to the specified parent element.
		/// </summary>
		public XElement WritePointF( Point point, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, FromPointF( point ) );
		}

		/// <summary>
		/// Writes a float-point point quantity consisting of two floating-point numbers (x and y) to the specified parent element.
		/// </summary>
		public XElement WritePointF( double x, double y, string elementName, XElement parentElement )
		{
			XElement point = AddChildElement( elementName, parentElement );
			point.SetAttributeValue( "x", Converter.FromSingle( x ) );
			point.SetAttributeValue( "y", Converter.FromSingle( y ) );

			return point;
		}

		private string FromPointF( Point point )
		{
			return Converter.FromSingle( point.X ) + ", " + Converter.FromSingle( point.Y );
		}

		/// <summary>
		/// Writes an anchor pattern element to the specified parent element.
		/// </summary>
		public XElement WriteAnchorPattern( AnchorPattern anchorPattern, string elementName, XElement parentElement )
		{
			if (anchorPattern == null)
				return null;

			XElement element = AddChildElement( elementName, parentElement );
			element.SetAttributeValue( "Id", anchorPattern.Id );

			// An empty Id marks a custom pattern whose points are stored inline; a non-empty Id is
			// restored by AnchorPattern.FromId without points.
			if (anchorPattern.Id == "")
			{
				XElement pointsElement = AddChildElement( "Points", element );
				pointsElement.SetAttributeValue( "Count", Converter.FromInt32( anchorPattern.Points.Count ) );

				foreach (AnchorPoint point in anchorPattern.Points)
				{
					XElement pointElement = AddChildElement( "AnchorPoint", pointsElement );
					WriteBool( point.AllowIncoming, "AllowIncoming", pointElement );
					WriteBool( point.AllowOutgoing, "AllowOutgoing", pointElement );
					WriteColor( point.Brush, "Color", pointElement );
					WriteInt( point.Column, "Column", pointElement );
					WriteEnum( point.MarkStyle, "MarkStyle", pointElement );
					WriteTag( point, point.Tag, "Tag", pointElement );
					WriteXaml( point.ToolTip, "Tooltip", pointElement );
					WriteFloat( point.X, "X", pointElement );
					WriteFloat( point.Y, "Y", pointElement );
				}
			}

			return element;
		}

		/// <summary>
		/// Writes node constraints element to the specified parent element.
		/// </summary>
		public XElement WriteNodeConstraints( NodeConstraints nodeConstraints, string elementName, XElement parentElement )
		{
			if (nodeConstraints == null)
				return null;

			XElement element = AddChildElement( elementName, parentElement );

			XElement constraint = AddChildElement( "Constraint", element );
			// Constraint type codes 5 and 6 must match the cases in ReadNodeConstraints; any other
			// codes are ignored on load.
			constraint.SetAttributeValue( "Type", "5" );
			WriteBool( nodeConstraints.KeepInsideParent, "Value", constraint );

			constraint = AddChildElement( "Constraint", element );
			constraint.SetAttributeValue( "Type", "6" );
			WriteBool( nodeConstraints.KeepRatio, "Value", constraint );

			return element;
		}

		/// <summary>
		/// Writes a Shape object to the specified parent element.
		/// </summary>
		public XElement WriteShape( Shape shape, string elementName, XElement parentElement )
		{
			if (shape == null)
				return null;

			XElement shapeElement = AddChildElement( elementName, parentElement );
			// A shape with an empty Id is saved as "Rectangle".
			shapeElement.SetAttributeValue( "Id", shape.Id == "" ? "Rectangle" : shape.Id );
			
			return shapeElement;
		}

		/// <summary>
		/// Writes the Class, ClassId and ClassVersion attributes to the specified element.
		/// </summary>
		internal void SetClassDescriptorAttributes( DiagramItem item, XElement e, string classIdAttributeName )
		{
			Type type = item.GetType();
			ClassDescriptor info = diagram.TypeTable[type];

			string classId;
			string classVersion;
			// Types without a registered descriptor are saved under their full type name with
			// version "1".
			if (info == null)
			{
				classId = type.FullName;
				classVersion = "1";
			}
			else
			{
				classId = info.ClassId;
				classVersion = Converter.FromInt32( info.ClassVersion );
			}

			e.SetAttributeValue( classIdAttributeName, classId );
			e.SetAttributeValue( "Version", classVersion );
		}

		/// <summary>
		/// Writes a DiagramItem object to the specified parent element.
		/// </summary>
		public XElement WriteItemReference( DiagramItem item, string elementName, XElement parentElement )
		{
			if (item == null)
				return null;

			XElement itemElement = AddChildElement( elementName, parentElement );
			itemElement.SetAttributeValue( "Id", Converter.FromInt32( item.ZIndex ) );
			SetClassDescriptorAttributes( item, itemElement, "ClassId" );
			return itemElement;
		}

		/// <summary>
		/// Writes a list of float-point points to the specified parent element.
		/// </summary>
		public XElement WritePointCollection( List<Point> points, string elementName, XElement parentElement )
		{
			if (points == null)
				return null;

			XElement collectionElement = AddChildElement( elementName, parentElement );
			foreach (Point pt in points)
				WritePointF( pt, "Point", collectionElement );

			return collectionElement;
		}

		/// <summary>
		/// Writes a Brush object to the specified parent element.
		/// </summary>
		public XElement WriteBrush( Brush brush, string elementName, XElement parentElement )
		{
			if (brush == null)
				return null;

			int brushIndex;
			// Brush ids follow first-use order, so the first distinct brush gets 0, the second 1,
			// and so on. The same brush instance reuses its id, so WriteBrushes must run after
			// every item has been written or later brushes are missing from the table.
			if (!brushToId.TryGetValue( brush, out brushIndex ))
			{
				brushIndex = brushToId.Count;
				brushToId[brush] = brushIndex;
			}

			XElement brushElement = AddChildElement( elementName, parentElement );
			brushElement.SetAttributeValue( "Id", Converter.FromInt32( brushIndex ) );
			return brushElement;
		}

		/// <summary>
		/// Writes every brush collected by WriteBrush, with the Index matching the Id stored at
		/// each use.
		/// </summary>
		internal void WriteBrushes( XElement parentElement )
		{
			XElement brushesElement = AddChildElement( "Brushes", parentElement );

			foreach (KeyValuePair<Brush, int> kv in brushToId)
			{
				int brushIndex = kv.Value;
				Brush brush = kv.Key;

				XElement brushElement = AddChildElement( "Brush", brushesElement );
				WriteBrushContent( brushElement, brush, brushIndex );
			}
		}

		internal void WriteBrushContent( XElement brushElement, Brush brush, int index )
		{
			brushElement.SetAttributeValue( "Index", Converter.FromInt32( index ) );

			if (brush is SolidColorBrush)
			{
				SolidColorBrush solidBrush = brush as SolidColorBrush;
				brushElement.SetAttributeValue( "Type", "Solid" );
				WriteColor( solidBrush.Color, "Color", brushElement );

			}
			else if (brush is LinearGradientBrush)
			{
				LinearGradientBrush gradBrush = brush as LinearGradientBrush;

				brushElement.SetAttributeValue( "Type", "Gradient" );

				double angle = 0, length = 0;
				// The gradient direction is stored as an angle only; start and end points are not
				// kept, so the reader rebuilds the end point from the angle.
				Convert.DekartToPolar( gradBrush.StartPoint, gradBrush.EndPoint, ref angle, ref length );

				// The angle is written with its sign flipped relative to the value DekartToPolar
				// returns.
				WriteFloat( -angle, "Angle", brushElement );

				XElement colorBlend = AddChildElement( "ColorBlend", brushElement );

				double[] positions = new double[gradBrush.GradientStops.Count];
				Color[] colors = new Color[positions.Length];

				for (int i = 0, ii = positions.Length; i < ii; i++)
				{
					GradientStop stop = gradBrush.GradientStops[i];
					positions[i] = stop.Offset;
					colors[i] = stop.Color;
				}

				WriteFloatArray( positions, "Positions", "Pos", colorBlend );
				WriteColorArray( colors, "Colors", "Color", colorBlend );
			}
		}

		/// <summary>
		/// Writes a float-point array element to the specified parent element.
		/// </summary>
		public XElement WriteFloatArray( double[] array, string elementName, string subElementName, XElement parentElement )
		{
			if (array == null)
				return null;

			XElement arrayElement = AddChildElement( elementName, parentElement );
			foreach (double val in array)
				WriteFloat( val, subElementName, arrayElement );

			return arrayElement;
		}

		/// <summary>
		/// Writes a DoubleCollection object to the specified parent element.
		/// </summary>
		public XElement WriteDoubleCollection( DoubleCollection collection, string elementName, string subElementName, XElement parentElement )
		{
			if (collection == null)
				return null;

			XElement arrayElement = AddChildElement( elementName, parentElement );
			foreach (double val in collection)
				WriteFloat( val, subElementName, arrayElement );

			return arrayElement;
		}

		/// <summary>
		/// Writes a color array element to the specified parent element.
		/// </summary>
		public XElement WriteColorArray( Color[] array, string elementName, string subElementName, XElement parentElement )
		{
			if (array == null)
				return null;

			XElement arrayElement = AddChildElement( elementName, parentElement );
			foreach (Color val in array)
				WriteColor( val, subElementName, arrayElement );

			return arrayElement;
		}

		/// <summary>
		/// Writes a Pen object to the specified parent element.
		/// </summary>
		public XElement WritePen( Pen pen, string elementName, XElement parentElement )
		{
			return WritePen( pen, elementName, parentElement, false );
		}

		/// <summary>
		/// Writes a Pen object to the specified parent element.
		/// </summary>
		public XElement WritePen( Pen pen, string elementName, XElement parentElement, bool withBrushContent )
		{
			XElement penElement = AddChildElement( elementName, parentElement );

			XElement brushElement;
			if (withBrushContent)
			{
				brushElement = AddChildElement( "Brush", penElement );
				// Index -1 marks brush content written inline, outside the shared Brushes table.
				WriteBrushContent( brushElement, pen.Brush, -1 );
			}
			else
				WriteBrush( pen.Brush, "Brush", penElement );

			// Dash values and offset are saved only for style id 5; for any other id they are
			// written as empty and 0, and the id alone selects the style.
			DoubleCollection dashPattern = pen.DashStyle.Id == 5 ? pen.DashStyle.Dashes : null;
			double dashOffset = pen.DashStyle.Id == 5 ? pen.DashStyle.Offset : 0;

			WriteDoubleCollection( dashPattern, "DashPattern", "Pos", penElement );
			WriteDouble( dashOffset, "DashOffset", penElement );
			WriteInt( pen.DashStyle.Id, "DashStyle", penElement );
			
			WriteFloat( pen.Thickness, "Width", penElement );

			return penElement;
		}

		/// <summary>
		/// Writes a Font object to the specified parent element.
		/// </summary>
		public XElement WriteFont( Control control, string elementName, XElement parentElement )
		{
			if (control == null)
				return null;
			
			XElement fontElement = AddChildElement( elementName, parentElement );
			// Only locally set font properties are written, so values inherited from a parent are
			// not fixed onto the control when it is loaded.
			if (control.ReadLocalValue( Control.FontFamilyProperty ) != DependencyProperty.UnsetValue)
				WriteString( control.FontFamily.Source, "Name", fontElement );
			if (control.ReadLocalValue(Control.FontSizeProperty) != DependencyProperty.UnsetValue)
				WriteFloat( control.FontSize, "Size", fontElement );

			// Sizes are always saved in WpfPoint; on load they are converted from the stored unit,
			// so files using other units still load.
			WriteInt( GraphicsUnit.WpfPoint.Id, "Unit", fontElement );

			if (control.ReadLocalValue( Control.FontWeightProperty ) != DependencyProperty.UnsetValue)
				WriteBool( control.FontWeight != FontWeights.Normal, "Bold", fontElement );
			if (control.ReadLocalValue( Control.FontStyleProperty) != DependencyProperty.UnsetValue)
				WriteBool( control.FontStyle == FontStyles.Italic, "Italic", fontElement );

			return fontElement;
		}

		/// <summary>
		/// Writes an enumeration value to the specified parent element.
		/// </summary>
		public XElement WriteEnum( object enumValue, string elementName, XElement parentElement )
		{
			return WriteInt( (int)enumValue, elementName, parentElement );
		}

		/// <summary>
		/// Writes a data stream to the specified parent element.
		/// </summary>
		public XElement WriteStream( Stream stream, string elementName, XElement parentElement )
		{
			return WriteString( Converter.FromStream( stream ), elementName, parentElement );
		}

		/// <summary>
		/// Writes an image to the specified parent element.
		/// </summary>
		public XElement WriteImage( ImageSource image, string elementName, XElement parentElement )
		{
			if (image == null)
				return null;

			int brushIndex;
			if (imageToId.ContainsKey( image ))
			{
				brushIndex = imageToId[image];
			}
			else
			{
				brushIndex = imageToId.Count;
				imageToId[image] = brushIndex;
			}

			XElement brushElement = AddChildElement( elementName, parentElement );
			brushElement.SetAttributeValue( "Id", Converter.FromInt32( brushIndex ) );
			return brushElement;
		}

		internal void WriteImages( XElement parentElement )
		{
			XElement imagesElement = AddChildElement( "Images", parentElement );
			imagesElement.SetAttributeValue( "Count", Converter.FromInt32( images.Count ) );
		}

		/// <summary>
		/// Writes a color element to the specified parent element.
		/// </summary>
		public XElement WriteColor( Color color, string elementName, XElement parentElement )
		{
			return AddChildElement( elementName, parentElement, Converter.FromColor( color ) );
		}

		internal XElement WriteColor(Brush brush, string elementName, XElement parentElement)
		{
			if(brush is SolidColorBrush)
			{
				return WriteColor(brush as SolidColorBrush, elementName, parentElement);
			}
			else
			{
				throw new InvalidOperationException("Currently only SolidColorBrush is supported");
			}
		}

		internal XElement WriteColor(SolidColorBrush brush, string elementName, XElement parentElement)
		{
			return WriteColor(brush.Color, elementName, parentElement);
		}

		/// <summary>
		/// Writes a traits object to the specified parent element.
		/// </summary>
		public XElement WriteTraits( Dictionary<object, object> traits, string elementName, XElement parentElement )
		{
			if (traits == null)
				return null;

			XElement traitsElement = AddChildElement( elementName, parentElement );

			foreach (KeyValuePair<object, object> kv in traits)
			{
				object keyObj = kv.Key;
				object valueObj = kv.Value;

				XElement pairElement = AddChildElement( "Pair", traitsElement );

				// Keys whose type carries XmlElementNameAttribute are saved as "name:value" text.
				// The reader splits this text at the last colon and parses the value as an enum
				// member.
				object[] attributes = keyObj.GetType().GetCustomAttributes(typeof(XmlElementNameAttribute), false);

				if (attributes != null && attributes.Length > 0 && attributes[0] is XmlElementNameAttribute)
				{
					pairElement.SetAttributeValue("IsTraits", "1");
					string name = string.Format("{0}:{1}", (attributes[0] as XmlElementNameAttribute).Name, keyObj);
					WriteString(name, "Key", pairElement);
					if (valueObj is Enum)
					{
						pairElement.SetAttributeValue("IsEnum", "1");
						// Enum values are stored as their integer value, and the IsEnum flag tells
						// the reader to return an int.
						WriteInt((int)valueObj, "Value", pairElement);
					}
					else
					{
						WriteObject(valueObj, "Value", pairElement);
					}
				}
				else
				{
					WriteObject(keyObj, "Key", pairElement);
					WriteObject(valueObj, "Value", pairElement);
				}
			}

			return traitsElement;
		}

		/// <summary>
		/// Writes a hashtable to the specified parent element.
		/// </summary>
		public XElement WriteHashtable( Dictionary<object, object> hashtable, string elementName, XElement parentElement )
		{
			if (hashtable == null)
				return null;

			XElement hashtableElement = AddChildElement( elementName, parentElement );

			foreach (object key in hashtable.Keys)
			{
				object keyObj = key;
				object valueObj = hashtable[key];

				XElement pairElement = AddChildElement( "Pair", hashtableElement );
				WriteObject( keyObj, "Key", pairElement );
				WriteObject( valueObj, "Value", pairElement );
			}

			return hashtableElement;
		}

		/// <summary>
		/// Writes an object to the specified parent element.
		/// </summary>
		public XElement WriteObject( object objectValue, string elementName, XElement parentElement )
		{
			if (objectValue == null)
				return null;

			// These type codes must stay in step with the branches in ReadObject. Code 0 has no
			// branch there, so it reads back as null.
			int type;
			XElement objectElement;
			if (objectValue is string)
			{
				type = 1;
				objectElement = WriteString( objectValue as string, elementName, parentElement );
			}
			else if (objectValue is bool)
			{
				type = 2;
				objectElement = WriteBool( (bool)objectValue, elementName, parentElement );
			}
			else if (objectValue is byte)
			{
				type = 3;
				objectElement = WriteByte( (byte)objectValue, elementName, parentElement );
			}
			else if (objectValue is char)
			{
				type = 4;
				objectElement = WriteChar( (char)objectValue, elementName, parentElement );
			}
			else if (objectValue is decimal)
			{
				type = 5;
				objectElement = WriteDecimal( (Decimal)objectValue, elementName, parentElement );
			}
			else if (objectValue is double)
			{
				type = 6;
				objectElement = WriteDouble( (double)objectValue, elementName, parentElement );
			}
			else if (objectValue is short)
			{
				type = 7;
				objectElement = WriteShort( (short)objectValue, elementName, parentElement );
			}
			else if (objectValue is int)
			{
				type = 8;
				objectElement = WriteInt( (int)objectValue, elementName, parentElement );
			}
			else if (objectValue is long)
			{
				type = 9;
				objectElement = WriteLong( (long)objectValue, elementName, parentElement );
			}
			else if (objectValue is sbyte)
			{
				type = 10;
				objectElement = WriteSByte( (sbyte)objectValue, elementName, parentElement );
			}
			else if (objectValue is float)
			{
				type = 11;
				// A float is widened to double and shares the single-precision text format with
				// WriteFloat.
				objectElement = WriteFloat( (double)(float)objectValue, elementName, parentElement );
			}
			else if (objectValue is ushort)
			{
				type = 12;
				objectElement = WriteUShort( (ushort)objectValue, elementName, parentElement );
			}
			else if (objectValue is uint)
			{
				type = 13;
				objectElement = WriteUInt( (uint)objectValue, elementName, parentElement );
			}
			else if (objectValue is ulong)
			{
				type = 14;
				objectElement = WriteULong( (ulong)objectValue, elementName, parentElement );
			}
			else
			{
				type = 0;
				Stream stream = new MemoryStream();
				stream.Position = 0;
				objectElement = WriteStream( stream, elementName, parentElement );
			}

			objectElement.SetAttributeValue( "Type", Converter.FromInt32( type ) );
			return objectElement;
		}

		/// <summary>
		/// Writes a tag object to the specified parent element.
		/// </summary>
		public XElement WriteTag( object item, object tagValue, string elementName, XElement parentElement )
		{
			if (tagValue == null)
				return null;

			XElement tagElement = AddChildElement( elementName, parentElement );

			// When no handler serializes the tag, the empty element is discarded and the tag is
			// written by WriteObject under the same name, with a Type attribute.
			if (!diagram.RaiseSerializeTag( item, tagValue, tagElement, this ))
			{
				tagElement.Remove();
				WriteObject( tagValue, elementName, parentElement );
			}

			return tagElement;
		}

		/// <summary>
		/// Writes a control to the specified parent element.
		/// </summary>
		public XElement WriteControl( object item, string elementName, XElement parentElement )
		{
			if (item == null)
				return null;

			XElement controlElement = AddChildElement( elementName, parentElement );

			// The control element is kept only when a Serializing handler reports that it handled
			// the control.
			if (!diagram.RaiseSerializing( item as ControlNode, controlElement, this ))
			{
				controlElement.Remove();
			}

			return controlElement;
		}

		private DiagramItem InstantiateItem( string classId )
		{
			// Lookup order is the diagram's CreateItem, then a constructor taking a Diagram
			// (public or not), then a public parameterless constructor; if none produces an item,
			// an InvalidOperationException is thrown.
			DiagramItem item = diagram.CreateItem( classId ) as DiagramItem;
			UIElement element = null;

			ClassDescriptor info;
			diagram.ClsidTable.TryGetValue( classId, out info );

			if (item == null)
			{
				// A registered ClassDescriptor takes precedence over resolving classId as a type
				// name.
				Type itemType = info == null ? Utilities.GetLoadedType( classId ) : info.ClassType;
				if (itemType != null && typeof( DiagramItem ).IsAssignableFrom( itemType ))
				{
					BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
					ConstructorInfo cons = itemType.GetConstructor(flags, null,
						new Type[]{ typeof( Diagram ) }, null);

					if (cons != null)
						element = (UIElement)cons.Invoke( new object[] { diagram } );

					if (element == null)
					{
						cons = itemType.GetConstructor( Type.EmptyTypes );
						if (cons != null)
							element = (UIElement)cons.Invoke( new object[0] );
					}

					item = (DiagramItem)element;
				}

				if (item == null)
					throw new InvalidOperationException(string.Format( "Failed to instantiate item of type '{0}'.", info == null ? classId : info.ClassType.FullName ));
			}
			return item;
		}

		internal DiagramItem LoadItemFromXml( XElement itemElement )
		{
			string classId = itemElement.Attribute( "Class" ).Value;
			int id = Converter.ToInt32( itemElement.Attribute( "Id" ).Value );
			int classVersion = Converter.ToInt32( itemElement.Attribute( "Version" ).Value );

			DiagramItem item;
			// An item may already exist because a reference to it was read first; reusing that
			// instance makes every reference resolve to the same object.
			if (!items.TryGetValue( id, out item ))
			{
				item = InstantiateItem(classId);
				items[id] = item;
			}

			// Set before LoadFromXml so the item can read ClassVersion while it loads itself.
			this.classVersion = classVersion;
			item.LoadFromXml( itemElement, this );

            return item;
		}

		/// <summary>
		/// Reads a string from a child element.
		/// </summary>
		public string ReadString( string elementName, XElement parentElement )
		{
			return ReadString( elementName, parentElement, "" );
		}

		/// <summary>
		/// Reads a string from a child element with default value.
		/// </summary>
		public string ReadString( string elementName, XElement parentElement, string defaultValue )
		{
			XElement stringElement = parentElement.Element( elementName );
			if (stringElement == null)
				return defaultValue;

			return stringElement.Value;
		}

		/// <summary>
		/// Reads a StringFormat object from a child element.
		/// </summary>
		public StringFormat ReadStringFormat( string elementName, XElement parentElement )
		{
			XElement format = parentElement.Element( elementName );
			if (format == null)
				return null;

			return new StringFormat() {
				Alignment = (StringAlignment)ReadEnum("Alignment", format),
				LineAlignment = (StringAlignment)ReadEnum("LineAlignment", format)
			};
		}

		internal bool? ReadBoolable(string elementName, XElement parentElement)
		{
			XElement boolElt = parentElement.Element(elementName);
			if(boolElt == null)
			{
				return null;
			}
			else
			{
				return Converter.ToBoolean(boolElt.Value);
			}
		}

		/// <summary>
		/// Reads a boolean value from a child element.
		/// </summary>
		public bool ReadBool( string elementName, XElement parentElement )
		{
			return ReadBool( elementName, parentElement, false );
		}

		/// <summary>
		/// Reads a boolean value from a child element with default value.
		/// </summary>
		public bool ReadBool( string elementName, XElement parentElement, bool defaultValue )
		{
			XElement boolElement = parentElement.Element( elementName );
			if (boolElement == null)
				return defaultValue;

			return Converter.ToBoolean( boolElement.Value );
		}

		/// <summary>
		/// Reads a decimal number from a child element.
		/// </summary>
		public decimal ReadDecimal( string elementName, XElement parentElement )
		{
			XElement decimalElement = parentElement.Element( elementName );
			if (decimalElement == null)
				return 0;
			return Converter.ToDecimal( decimalElement.Value );
		}

		/// <summary>
		/// Reads a byte value from a child element.
		/// </summary>
		public byte ReadByte( string elementName, XElement parentElement )
		{
			XElement byteElement = parentElement.Element( elementName );
			if (byteElement == null)
				return 0;
			return Converter.ToByte( byteElement.Value );
		}

		/// <summary>
		/// Reads a byte value from a child element.
		/// </summary>
		public sbyte ReadSByte( string elementName, XElement parentElement )
		{
			XElement byteElement = parentElement.Element( elementName );
			if (byteElement == null)
				return 0;
			return Converter.ToSByte( byteElement.Value );
		}

		/// <summary>
		/// Reads a character from a child element.
		/// </summary>
		public char ReadChar( string elementName, XElement parentElement )
		{
			XElement charElement = parentElement.Element( elementName );
			// A missing element reads as 'a', not '\0'.
			if (charElement == null)
				return 'a';
			return Converter.ToChar( charElement.Value );
		}

		/// <summary>
		/// Reads an int32 number from a child element.
		/// </summary>
		public int ReadInt( string elementName, XElement parentElement )
		{
			XElement intElement = parentElement.Element( elementName );
			if (intElement == null)
				return 0;
			else 
				return Converter.ToInt32(intElement.Value, 0);
		}

		/// <summary>
		/// Reads an int32 number from a child element.
		/// </summary>
		public int ReadInt(string elementName, XElement parentElement, int defaultValue)
		{
			XElement intElement = parentElement.Element(elementName);
			return intElement == null ? defaultValue : Converter.ToInt32(intElement.Value, defaultValue);
		}

		/// <summary>
		/// Reads an int16 number from a child element.
		/// </summary>
		public short ReadShort( string elementName, XElement parentElement )
		{
			XElement shortElement = parentElement.Element( elementName );
			if (shortElement == null)
				return 0;
			return Converter.ToInt16( shortElement.Value );
		}

		/// <summary>
		/// Reads an int64 number from a child element.
		/// </summary>
		public long ReadLong( string elementName, XElement parentElement )
		{
			XElement longElement = parentElement.Element( elementName );
			if (longElement == null)
				return 0;
			return Converter.ToInt64( longElement.Value );
		}

		/// <summary>
		/// Reads an uint32 number from a child element.
		/// </summary>
		public uint ReadUInt( string elementName, XElement parentElement )
		{
			XElement intElement = parentElement.Element( elementName );
			if (intElement == null)
				return 0;
			return Converter.ToUint32( intElement.Value );
		}

		/// <summary>
		/// Reads an uint16 number from a child element.
		/// </summary>
		public ushort ReadUShort( string elementName, XElement parentElement )
		{
			XElement intElement = parentElement.Element( elementName );
			if (intElement == null)
				return 0;
			return Converter.ToUint16( intElement.Value );
		}

		/// <summary>
		/// Reads an uint64 number from a child element.
		/// </summary>
		public ulong ReadULong( string elementName, XElement parentElement )
		{
			XElement longElement = parentElement.Element( elementName );
			if (longElement == null)
				return 0;
			return Converter.ToUint64( longElement.Value );
		}

		/// <summary>
		/// Reads a floating point number from a child element.
		/// </summary>
		public double ReadFloat( string elementName, XElement parentElement )
		{
			return ReadFloat(elementName, parentElement, 0.0);
		}

		/// <summary>
		/// Reads a floating point number from a child element.
		/// </summary>
		public double ReadFloat( string elementName, XElement parentElement, double defaultValue )
		{
			XElement floatElement = parentElement.Element( elementName );
			if (floatElement == null)
				return defaultValue;
			// Read with single precision, matching WriteFloat.
			return Converter.ToSingle( floatElement.Value );
		}

		/// <summary>
		/// Reads a floating point number from a child element.
		/// </summary>
		public double ReadDouble( string elementName, XElement parentElement )
		{
			return ReadDouble(elementName, parentElement, 0.0);
		}

		/// <summary>
		/// Reads a floating point number from a child element.
		/// </summary>
		public double ReadDouble( string elementName, XElement parentElement, double defaultValue )
		{
			XElement doubleElt = parentElement.Element( elementName );
			return doubleElt == null ? defaultValue : Converter.ToDouble( doubleElt.Value );
		}

		internal double? ReadDoubleNullable(string elementName, XElement parentElement, double? defaultValue)
		{
			XElement doubleElt = parentElement.Element(elementName);
			return doubleElt == null ? defaultValue : Converter.ToDouble(doubleElt.Value);
		}

		/// <summary>
		/// Reads a float-point quantity consisting of two floating-point numbers (width and height) from a child element.
		/// </summary>
		public Size ReadSizeF( string elementName, XElement parentElement )
		{
			XElement sizeElement = parentElement.Element( elementName );
			if (sizeElement == null)
				return new Size();

			// Expects at least two comma-separated parts; fewer parts throw.
			string[] parts = sizeElement.Value.Split( ',' );
			return new Size() {
				Width = Converter.ToSingle( parts[0].Trim() ),
				Height = Converter.ToSingle( parts[1].Trim() )
			};
		}

		/// <summary>
		/// Reads a float-point quantity consisting of four floating-point numbers (x, y, width and height) from a child element.
		/// </summary>
		public Rect ReadRectangleF( string elementName, XElement parentElement )
		{
			XElement rectElement = parentElement.Element( elementName );
			if (rectElement == null)
				return Rect.Empty;

			string[] parts = rectElement.Value.Split( ',' );
			return new Rect() {
				X = Converter.ToSingle( parts[0].Trim() ),
				Y = Converter.ToSingle( parts[1].Trim() ),
				Width = Converter.ToSingle( parts[2].Trim() ),
				Height = Converter.ToSingle( parts[3].Trim() )
			};
		}

		/// <summary>
		/// Reads a float-point quantity consisting of two floating-point numbers (x and y) from a child element.
		/// </summary>
		public Point ReadPointF( string elementName, XElement parentElement )
		{
			XElement ptElement = parentElement.Element( elementName );
			return ReadPointF(ptElement);
		}

		/// <summary>
		/// Reads a float-point quantity consisting of two floating-point numbers (x and y) from a child element.
		/// </summary>
		public Point ReadPointF( XElement element )
		{
			// Accepts two forms: text like "3, 4", or x and y attributes. A missing element, or
			// one with neither text nor attributes, gives (0, 0).
			if (element == null)
				return new Point();
			else if (!string.IsNullOrEmpty( element.Value ))
				return ToPointF( element.Value );
			else if (element.Attribute( "x" ) == null && element.Attribute( "y" ) == null)
				return new Point();
			else
			{
				// When only one of the x and y attributes is present, reading the missing one
				// throws.
				double x = Converter.ToDouble( element.Attribute( "x" ).Value );
				double y = Converter.ToDouble( element.Attribute( "y" ).Value );
				return new Point( x, y );
			}
		}

		private Point ToPointF( string text )
		{
			string[] parts = text.Split( ',' );
			return new Point() {
				X = Converter.ToSingle( parts[0].Trim() ),
				Y = Converter.ToSingle( parts[1].Trim() )
			};
		}

		/// <summary>
		/// Reads an AnchorPattern object from a child element.
		/// </summary>
		public AnchorPattern ReadAnchorPattern( string elementName, XElement parentElement )
		{
			XElement element = parentElement.Element( elementName );
			if (element == null)
				return null;

			string id = element.Attribute( "Id" ).Value;
			if (id == "")
			{
				AnchorPattern pattern = new AnchorPattern();

				XElement points = element.Element( "Points" );
				// A custom pattern without a Points element loads as null.
				if (points == null)
					return null;

				foreach (XElement pointElem in points.Elements("AnchorPoint"))
				{
					AnchorPoint point = new AnchorPoint(0, 0);

					point.AllowIncoming = ReadBool("AllowIncoming", pointElem);
					point.AllowOutgoing = ReadBool("AllowOutgoing", pointElem);
					point.Brush = new SolidColorBrush(ReadColor("Color", pointElem));
					point.Column = ReadInt("Column", pointElem);
					point.MarkStyle = (MarkStyle)ReadEnum("MarkStyle", pointElem);
					point.Tag = ReadTag(point, "Tag", pointElem);
					point.ToolTip = ReadString("Tooltip", pointElem);
					point.X = ReadFloat("X", pointElem);
					point.Y = ReadFloat("Y", pointElem);

					pattern.Points.Add( point );
				}

				return pattern;
			}
			else
			{
				return AnchorPattern.FromId( id );
			}
		}

		/// <summary>
		/// Reads a NodeConstraints object from a child element.
		/// </summary>
		public NodeConstraints ReadNodeConstraints( string elementName, XElement parentElement )
		{
			XElement element = parentElement.Element( elementName );
			if (element == null)
				return null;

			NodeConstraints result = new NodeConstraints();
			foreach (XElement constraint in element.Elements("Constraint"))
			{
				string value = constraint.Attribute( "Type" ).Value;

				switch (value)
				{
				case "5":
					result.KeepInsideParent = ReadBool("Value", constraint);
					break;
				case "6":
					result.KeepRatio = ReadBool("Value", constraint);
					break;
				}
			}

			return result;
		}

		

		/// <summary>
		/// Reads a shape class from a child element.
		/// </summary>
		public Shape ReadShape( string elementName, XElement parentElement )
		{
			return ReadShape(elementName, parentElement, null);
		}

		/// <summary>
		/// Reads a shape class from a child element with default value.
		/// </summary>
		public Shape ReadShape(string elementName, XElement parentElement, Shape defaultValue)
		{
			XElement shapeElement = parentElement.Element(elementName);
			if (shapeElement == null)
				return defaultValue;

			string shape = shapeElement.Attribute("Id").Value;
			// An unknown shape id falls back to the default value.
			return Shape.FromId( shape ) ?? defaultValue;
        }

		/// <summary>
		/// Reads a DiagramItem object from a child element.
		/// </summary>
		public DiagramItem ReadItemReference( string elementName, System.Xml.Linq.XElement parentElement )
		{
			XElement itemElement = parentElement.Element( elementName );
			if (itemElement == null)
				return null;

			return ReadItemReference(itemElement);
		}

        /// <summary>
        /// Reads a DiagramItem object from a child element.
        /// </summary>
        public DiagramItem ReadItemReference(XElement itemElement)
        {
            int id = Converter.ToInt32(itemElement.Attribute("Id").Value);

            DiagramItem item;
            if (items.ContainsKey(id))
            {
                item = items[id];
            }
            else
            {
                // Only read when the item has not been created yet; the Id attribute is the saved
                // ZIndex.
                string classId = itemElement.Attribute("ClassId").Value;
                item = InstantiateItem(classId);
                items[id] = item;
            }

            return item;
        }

		/// <summary>
		/// Reads a floating-point points collection from a child element.
		/// </summary>
		public List<Point> ReadPointCollection( string elementName, XElement parentElement )
		{
			XElement pointsElement = parentElement.Element( elementName );
			if (pointsElement == null)
				return null;

			List<Point> points = new List<Point>();
			foreach (XElement point in pointsElement.Elements("Point"))
				points.Add(ToPointF(point.Value));

			return points;
		}

		/// <summary>
		/// Reads a Brush object from a child element.
		/// </summary>
		public Brush ReadBrush(string elementName, XElement parentElement)
		{
			XElement brushElement = parentElement.Element(elementName);
			if (brushElement == null)
				return null;

			// A pen written with its brush content inline has no Id.
			if (brushElement.Attribute("Id") == null)
				return ReadBrushContent(brushElement);

			// Only brushes loaded by ReadBrushes can be found here, so that must run first; an id
			// missing from the table throws.
			int brushIndex = Converter.ToInt32(brushElement.Attribute("Id").Value, -1);

			return idToBrush[brushIndex];
		}

		internal void ReadBrushes( XElement parentElement )
		{
			XElement brushes = parentElement.Element( "Brushes" );

			// A file without a Brushes section is rejected rather than loaded with unresolved
			// brush ids.
			if (brushes == null)
				throw new Exception( "Brushes section not found." );

			foreach (XElement brushElement in brushes.Elements("Brush"))
			{
				int index = Converter.ToInt32( brushElement.Attribute( "Index" ).Value );
				idToBrush[index] = ReadBrushContent(brushElement);
			}
		}

		internal Brush ReadBrushContent(XElement brushElement)
		{
			// Used when the Type attribute is missing or names neither Solid nor Gradient.
			Brush result = new SolidColorBrush(Color.FromArgb(100, 255, 0, 0));

			var attr = brushElement.Attribute( "Type" );
			string type = (attr == null) ? null : attr.Value;
			switch ( type )
			{
			case "Solid":
				result = new SolidColorBrush( ReadColor( "Color", brushElement ) );
				break;

			case "Gradient":
				double angle = ReadFloat("Angle", brushElement);
				double rad = Utilities.Radians(angle);
				double sin = Math.Sin(rad);
				double cos = Math.Cos(rad);
				// Scales the direction so the larger component is 1. For 0 degrees this gives (1,
				// 0), for 45 it gives (1, 1), and for 90 it gives about (0, 1).
				Point p2 = Math.Abs(sin) < Math.Abs(cos) ? 
					new Point(1, sin/cos) :
					new Point(cos/sin, 1);

				XElement colorBlend = brushElement.Element( "ColorBlend" );
				LinearGradientBrush gradient;
				if (colorBlend != null)
				{
					double[] positions		= ReadFloatArray ("Positions", "Pos", colorBlend);
					Color[] colors			= ReadColorArray ("Colors",    "Color", colorBlend);

					GradientStopCollection stops = new GradientStopCollection();
					int i = 0;
					if (positions != null)
					{
						foreach (double pos in positions)
						{
							stops.Add(new GradientStop()
							{
								Color = colors[i],
								Offset = pos
							});
							++i;
						}
					}
					
					gradient = new LinearGradientBrush(stops, angle);
				}
				else
				{
					Color color1 = ReadColor( "Color1", brushElement );
					Color color2 = ReadColor( "Color2", brushElement );

					XElement blend	= brushElement.Element( "Blend" );
					double[] positions = null;
					double[] factors = null;
					if (blend == null)
					{
						// With no Blend element, a two-stop gradient runs from Color1 at offset 0
						// to Color2 at offset 1.
						positions = new double[] { 0, 1 };
						factors = new double[] { 1, 0 };
					}
					else
					{
						positions		= ReadFloatArray ("Positions", "Pos", blend);
						factors			= ReadFloatArray ("Factors",   "Fac", blend);
					}
					
					GradientStopCollection stops = new GradientStopCollection();
					int i = 0;
					foreach (double pos in positions)
					{
						Color col = new Color();
						double fac = factors[i];
						double inv = 1.0 - fac;
						// Factor 1 gives Color1 and factor 0 gives Color2. For example, factor
						// 0.25 with red channels 200 and 40 gives 0.25*200 + 0.75*40 = 80.
						col.A = (byte)(fac * color1.A + inv * color2.A);
						col.R = (byte)(fac * color1.R + inv * color2.R);
						col.G = (byte)(fac * color1.G + inv * color2.G);
						col.B = (byte)(fac * color1.B + inv * color2.B);
						stops.Add( new GradientStop() { 
							Color = col, 
							Offset = pos 
						});

						++i;
					}

					gradient = new LinearGradientBrush(stops, angle);
				}
				gradient.EndPoint = p2;
				// Gradients loaded here always use the Reflect spread method.
				gradient.SpreadMethod = GradientSpreadMethod.Reflect;
				result = gradient;

				break;
			}
			

			return result;
		}

		/// <summary>
		/// Reads a float-point array from a child element.
		/// </summary>
		public double[] ReadFloatArray( string elementName, string subElementName, XElement parentElement )
		{
			XElement arrayElement = parentElement.Element( elementName );
			if (arrayElement == null)
				return null;

			int index = 0;
			// The array is sized from the element count first and then filled in document order.
			double[] array = new double[arrayElement.Elements(subElementName).Count()];
            foreach( var element in arrayElement.Elements(subElementName) )
                array[index++] = Converter.ToSingle(element.Value);

			return array;
		}

		/// <summary>
		/// Reads a DoubleCollection object from a child element.
		/// </summary>
		public DoubleCollection ReadDoubleCollection( string elementName, string subElementName, XElement parentElement )
		{
			XElement arrayElement = parentElement.Element( elementName );
			if (arrayElement == null)
				return null;

			DoubleCollection array = new DoubleCollection();
			foreach (XElement element in arrayElement.Elements(subElementName))
				array.Add((double)Converter.ToSingle(element.Value));

			return array;
		}

		/// <summary>
		/// Reads a color array from a child element.
		/// </summary>
		public Color[] ReadColorArray( string elementName, string subElementName, XElement parentElement )
		{
			XElement arrayElement = parentElement.Element( elementName );
			if (arrayElement == null)
				return null;

			int index = 0;
			Color[] array = new Color[arrayElement.Elements(subElementName).Count()];
            foreach (var element in arrayElement.Elements(subElementName))
				array[index++] = Converter.ToColor(element.Value);

			return array;
		}

		/// <summary>
		/// Reads a Pen object from a child element.
		/// </summary>
		public Pen ReadPen( string elementName, XElement parentElement )
		{
			XElement penElement = parentElement.Element( elementName );
			if (penElement == null)
				return null;

			XElement element = FindChildElement(penElement);
			// Older files store the pen as a single child element named Pen, with its color and
			// thickness held in attributes.
			if (element != null && element.Name.LocalName == "Pen") // compatibility
			{
				Color color = Converter.ToColor( element.Attribute( "Brush" ).Value );
				Pen pen = new Pen() { 
					Brush = new SolidColorBrush( color )
				};

				var thicknessAttr = element.Attribute( "Thickness" );
				if (thicknessAttr != null)
					pen.Thickness = Utilities.ReplaceZero( Converter.ToDouble( thicknessAttr.Value ), diagram.PixelSize );

				DashStyle dashStyle = new DashStyle();
				dashStyle.Dashes = ReadDoubleCollection("DashPattern", "Pos", element) ?? new DoubleCollection();
				dashStyle.Offset = ReadDouble("DashOffset", element);
				dashStyle.Id = ReadInt("DashStyle", element);

				// Only id 5 keeps the dashes read from the file; any other id is replaced by the
				// predefined style for that id.
				if (dashStyle.Id != 5)
					dashStyle = DashStyle.FromId(dashStyle.Id);

				pen.DashStyle = dashStyle;

				return pen;
			}
			else
			{
				Pen pen = new Pen()
				{
					Brush = ReadBrush("Brush", penElement) ?? new SolidColorBrush(ReadColor("Color", penElement)),
					Thickness = Utilities.ReplaceZero(ReadDouble("Width", penElement), diagram == null ? 0 : diagram.PixelSize)
				};

				DashStyle dashStyle = new DashStyle() {
					Dashes = ReadDoubleCollection("DashPattern", "Pos", penElement) ??
						ReadDoubleCollection("CompoundArray", "Pos", penElement),
					Offset = ReadDouble("DashOffset", penElement),
					Id = ReadInt("DashStyle", penElement)
				};

				if (dashStyle.Id != 5)
					dashStyle = DashStyle.FromId(dashStyle.Id);

				pen.DashStyle = dashStyle;

				return pen;
			}
		}

		/// <summary>
		/// Reads a Font object from the specified parent element.
		/// </summary>
		public void ReadFont( string elementName, XElement parentElement, Control dest )
		{
			XElement fontElement = parentElement.Element( elementName );
			if (fontElement == null)
				return;

			string fontName = ReadString( "Name", fontElement );
			// A missing Name reads as an empty string and leaves the font family unchanged.
			if(fontName.Length > 0)
			    dest.FontFamily = new FontFamily( fontName );

			// Missing size, bold or italic elements leave the control's current value unchanged.
			double? fontSize = ReadDoubleNullable("Size", fontElement, null);
			if(fontSize.HasValue)
			{
				int unit = ReadInt( "Unit", fontElement );
				GraphicsUnit gu = GraphicsUnit.FromId( unit, diagram );
				dest.FontSize = gu.Convert(fontSize.Value, GraphicsUnit.WpfPoint);
			}

			bool? bold = ReadBoolable( "Bold", fontElement );
			if(bold.HasValue)
				dest.FontWeight = bold.Value ? FontWeights.Bold : FontWeights.Normal;
			bool? italic = ReadBoolable("Italic", fontElement);
			if(italic.HasValue)
				dest.FontStyle = italic.Value ? FontStyles.Italic : FontStyles.Normal;
		}

		/// <summary>
		/// Reads an enumeration value from a child element.
		/// </summary>
		public object ReadEnum(string elementName, XElement parentElement)
		{
			return ReadInt( elementName, parentElement );
		}

		/// <summary>
		/// Reads an enumeration value from a child element with default value.
		/// </summary>
		public object ReadEnum(string elementName, System.Xml.Linq.XElement parentElement, object defaultValue)
		{
			// The default enum value is passed as its integer value and is also used when the text
			// cannot be parsed.
			return ReadInt(elementName, parentElement, (int)defaultValue);
		}

		/// <summary>
		/// Reads an raw data stream from a child element.
		/// </summary>
		public Stream ReadStream( string elementName, XElement parentElement )
		{
			return Converter.ToStream( ReadString( elementName, parentElement ) );
		}

		/// <summary>
		/// Reads an Image object from a child element.
		/// </summary>
		public ImageSource ReadImage( string elementName, XElement parentElement )
		{
			XElement imageElement = parentElement.Element( elementName );
			if (imageElement == null)
				return null;

			int index = Converter.ToInt32( imageElement.Attribute( "Id" ).Value );

			ImageSource image;
			// An unknown index gives null rather than an exception.
			images.TryGetValue( index, out image );
			return image;
		}

		internal void ReadImages( XElement parentElement )
		{
			XElement imagesElement = parentElement.Element( "Images" );

			if (imagesElement == null)
				throw new Exception( "Images section not found." );

            foreach( var imageElement in imagesElement.Elements("Image" ) )
			{
				int index = Converter.ToInt32( imageElement.Attribute( "Index" ).Value );
				ImageSource image = Converter.ToImage( imageElement.Value );
				// Images that cannot be converted are skipped, so ReadImage returns null for their
				// index.
				if (image != null)
					images[index] = image;
			}

		}

		/// <summary>
		/// Reads a color from a child element.
		/// </summary>
		public Color ReadColor( string elementName, XElement parentElement )
		{
			XElement colorElement = parentElement.Element( elementName );

			// A missing element gives Utilities.EmptyColor.
			return colorElement == null ? Utilities.EmptyColor : Converter.ToColor( colorElement.Value );
		}

		/// <summary>
		/// Reads a hashtable from a child element.
		/// </summary>
		public Dictionary<object, object> ReadHashtable( string elementName, XElement parentElement )
		{
			XElement hashtable = parentElement.Element( elementName );
			if (hashtable == null)
				return null;

			Dictionary<object, object> h = new Dictionary<object, object>();
			IEnumerable<XElement> pairs = hashtable.Elements("Pair");
			foreach (XElement pair in pairs)
			{
				object key = null;
				object value = null;

				if (pair.Attribute("IsTraits") != null)
				{
					string keyStr = ReadString("Key", pair);
					int index = keyStr.LastIndexOf(':');
					string classId = keyStr.Substring(0, index);
					string keyValue = keyStr.Substring(index + 1);
					Type type = GetType(classId);
					// Parsing ignores case. GetType recognises only the four listed names and
					// returns null for anything else.
					key = Enum.Parse(type, keyValue, true);
					if (pair.Attribute("IsEnum") != null)
						value = ReadInt("Value", pair);
					else
						value = ReadObject("Value", pair);
				}
				else
				{
					key = ReadObject("Key", pair);
					value = ReadObject("Value", pair);
				}
				// A later pair with an equal key overwrites the earlier one.
				h[key] = value;
			}

			return h;
		}

		private static Type GetType(string name)
		{
			switch (name)
			{
				case "std:LayeredLayoutTraits":
					return typeof(IxvoTran.Layout.LayeredLayoutTraits);
				case "std:SpringLayoutTraits":
					return typeof(IxvoTran.Layout.SpringLayoutTraits);
				case "std:SwimlaneLayoutTraits":
					return typeof(IxvoTran.Layout.SwimlaneLayoutTraits);
				case "std:HierarchicalLayoutTraits":
					return typeof(IxvoTran.Layout.HierarchicalLayoutTraits);

				default:
					return null;
			}
		}

		/// <summary>
		/// Reads an object from a child element.
		/// </summary>
		public object ReadObject( string elementName, XElement parentElement )
		{
			XElement objectElement = parentElement.Element( elementName );
			if (objectElement == null)
				return null;

			int type = Converter.ToInt32( objectElement.Attribute( "Type" ).Value );
			if (type == 1)
				return ReadString( elementName, parentElement );
			else if (type == 2)
				return ReadBool( elementName, parentElement );
			else if (type == 3)
				return ReadByte( elementName, parentElement );
			else if (type == 4)
				return ReadChar( elementName, parentElement );
			else if (type == 5)
				return ReadDecimal( elementName, parentElement );
			else if (type == 6)
				return ReadDouble( elementName, parentElement );
			else if (type == 7)
				return ReadShort( elementName, parentElement );
			else if (type == 8)
				return ReadInt( elementName, parentElement );
			else if (type == 9)
				return ReadLong( elementName, parentElement );
			else if (type == 10)
				return ReadSByte( elementName, parentElement );
			else if (type == 11)
				return ReadFloat( elementName, parentElement );
			else if (type == 12)
				return ReadUShort( elementName, parentElement );
			else if (type == 13)
				return ReadUInt( elementName, parentElement );
			else if (type == 14)
				return ReadULong( elementName, parentElement );

			return null;
		}

		/// <summary>
		/// Reads a tag object from a child element.
		/// </summary>
		public object ReadTag( object item, string elementName, XElement parentElement )
		{
			XElement tagElement = parentElement.Element( elementName );
			if (tagElement == null)
				return null;

			object tagValue = null;
			// Falls back to the built-in object format when no handler deserializes the tag.
			if (!diagram.RaiseDeserializeTag( item, ref tagValue, tagElement, this ))
				return ReadObject(elementName, parentElement);
			else
				return tagValue;
		}

		/// <summary>
		/// Reads a control from a child element.
		/// </summary>
		public FrameworkElement ReadControl( ControlNode node, string elementName, XElement parentElement )
		{
			XElement controlElement = parentElement.Element( elementName );
			if (controlElement == null)
				return null;

			FrameworkElement control = null;
			// When no handler handles the element, it is removed and null is returned.
			if (!diagram.RaiseDeserializing( node, ref control, controlElement, this ))
			{
				controlElement.Remove();
			}

			return control;
		}

		/// <summary>
		/// Returns the first child element, or null when there are no children.
		/// </summary>
		internal static XElement FindChildElement(XElement elt)
		{
			foreach (XElement child in elt.Elements())
			{
				return child;
			}
			return null;
		}

		/// <summary>
		/// Writes a xaml object to the specified parent element.
		/// </summary>
		public XElement WriteXaml( object elt, string name, XElement parent )
		{
			if (elt == null)
				return null;

            XElement childElement = new XElement(name);
            parent.Add(childElement);

            Stream stream = new MemoryStream();

		    XDocument document = new XDocument();

			stream.Seek(0, SeekOrigin.Begin);

            XElement xamlElement = document.Root;
            childElement.Add(xamlElement);

			return xamlElement;
		}

        /// <summary>
        /// Applies the saved ids in ascending order so the stacking order matches the saved file.
        /// Items reached only through references are included too.
        /// </summary>
        internal void FixZOrder()
        {
            List<int> zindices = new List<int>(this.items.Keys);
            zindices.Sort();

            foreach (int idx in zindices)
            {
                DiagramItem child = this.items[idx];
                diagram.SetZIndex(child, idx);
            }
        }

		/// <summary>
		/// Gets the diagram being serialized.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
		}

		/// <summary>
		/// Gets the XmlDocument being written or read.
		/// </summary>
		public XDocument XDocument
		{
			get { return document; }
		}

		/// <summary>
		/// Gets the class version of the object being read.
		/// </summary>
		public int ClassVersion
		{
			get { return classVersion; }
		}

		private Diagram diagram;
		private XDocument document;
		private Dictionary<int, Brush> idToBrush;
		private Dictionary<Brush, int> brushToId;
		private Dictionary<int, DiagramItem> items;
		private Dictionary<int, ImageSource> images = new Dictionary<int, ImageSource>();
		private Dictionary<ImageSource, int> imageToId = new Dictionary<ImageSource, int>();
		private int classVersion;
	}
}
