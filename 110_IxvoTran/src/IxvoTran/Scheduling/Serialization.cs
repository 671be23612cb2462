using System;
using System.Collections;
// ItemsChangedEventArgs carries the action of the item collection (Collections.cs) as it is.
using CollectionAction = IxvoTran.Scheduling.NotifyCollectionChangedAction;

namespace IxvoTran.Scheduling
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Collections;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Xml.Serialization;
	using System.Reflection;
    using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Provides functionality to serialize items using BinaryFormatter.
	/// </summary> 
	public class BinarySerializationContext : SerializationContext
	{
		/// <summary>
		/// Initializes a new instance of the BinarySerializationContext class.
		/// </summary>
		/// <param name="schedule">The schedule to serialize.</param>
		/// <param name="fileVersion">The version of the file being saved.</param>
		public BinarySerializationContext(Schedule schedule, 
			int fileVersion) : base(schedule, fileVersion)
		{
			_bFormatter = new BinaryFormatter();
			_bFormatter.Binder = new TypeNameBinder();
		}

		/// <summary>
		/// Initializes a new instance of the BinarySerializationContext class.
		/// </summary>
		/// <param name="schedule">The schedule to serialize.</param>
		public BinarySerializationContext(Schedule schedule) : 
			this(schedule, 7)
		{
		}
		
		internal void WriteItem(Item item, BinaryWriter writer)
		{
			if (Schedule.classMap.ContainsKey(item.GetType()))
			{
				ClassInfo entry = Schedule.classMap[item.GetType()];

				if (entry != null)
				{
					WriteString(entry.ClassId, writer);
					WriteInt(entry.ClassVersion, writer);

					item.SaveTo(writer, this);
					return;
				}
			}

			throw new InvalidOperationException(string.Format(StringResources.GetString(5289), item));
		}

		internal void WriteResource(Resource resource, BinaryWriter writer)
		{
			if (Schedule.classMap.ContainsKey(resource.GetType()))
			{
				ClassInfo entry = Schedule.classMap[resource.GetType()];

				if (entry != null)
				{
					WriteString(entry.ClassId, writer);
					WriteInt(entry.ClassVersion, writer);

					resource.SaveTo(writer, this);
					return;
				}
			}

			throw new InvalidOperationException(string.Format(StringResources.GetString(5163), resource));
		}

		/// <summary>
		/// Writes the supplied string to a binary stream.
		/// </summary>
		/// <param name="stringValue">The string to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteString (string stringValue, BinaryWriter writer)
		{
			writer.Write(stringValue);
		}

		/// <summary>
		/// Writes the supplied bool to a binary stream.
		/// </summary>
		/// <param name="boolValue">The bool to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteBool (bool boolValue, BinaryWriter writer)
		{
			writer.Write(boolValue);
		}

		/// <summary>
		/// Writes the supplied char to a binary stream.
		/// </summary>
		/// <param name="charValue">The char to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteChar (char charValue, BinaryWriter writer)
		{
			writer.Write(charValue);
		}

		/// <summary>
		/// Writes the supplied decimal to a binary stream.
		/// </summary>
		/// <param name="decimalValue">The decimal to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteDecimal (decimal decimalValue, BinaryWriter writer)
		{
			writer.Write(decimalValue);
		}

		/// <summary>
		/// Writes the supplied byte to a binary stream.
		/// </summary>
		/// <param name="byteValue">The byte to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteByte (byte byteValue, BinaryWriter writer)
		{
			writer.Write(byteValue);
		}

		/// <summary>
		/// Writes the supplied sbyte to a binary stream.
		/// </summary>
		/// <param name="byteValue">The sbyte to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		[CLSCompliant(false)]
		public void WriteSByte (sbyte byteValue, BinaryWriter writer)
		{
			writer.Write(byteValue);
		}

		/// <summary>
		/// Writes the supplied int to a binary stream.
		/// </summary>
		/// <param name="intValue">The int to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteInt (int intValue, BinaryWriter writer)
		{
			writer.Write(intValue);
		}

		/// <summary>
		/// Writes the supplied short to a binary stream.
		/// </summary>
		/// <param name="shortValue">The short to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteShort (short shortValue, BinaryWriter writer)
		{
			writer.Write(shortValue);
		}

		/// <summary>
		/// Writes the supplied long to a binary stream.
		/// </summary>
		/// <param name="longValue">The long to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteLong (long longValue, BinaryWriter writer)
		{
			writer.Write(longValue);
		}

		/// <summary>
		/// Writes the supplied unsigned int to a binary stream.
		/// </summary>
		/// <param name="uintValue">The unsigned int to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		[CLSCompliant(false)]
		public void WriteUInt (uint uintValue, BinaryWriter writer)
		{
			writer.Write(uintValue);
		}

		/// <summary>
		/// Writes the supplied unsigned short to a binary stream.
		/// </summary>
		/// <param name="ushortValue">The unsigned short to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		[CLSCompliant(false)]
		public void WriteUShort (ushort ushortValue, BinaryWriter writer)
		{
			writer.Write(ushortValue);
		}

		/// <summary>
		/// Writes the supplied unsigned long to a binary stream.
		/// </summary>
		/// <param name="ulongValue">The unsigned long to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		[CLSCompliant(false)]
		public void WriteULong (ulong ulongValue, BinaryWriter writer)
		{
			writer.Write(ulongValue);
		}

		/// <summary>
		/// Writes the supplied float to a binary stream.
		/// </summary>
		/// <param name="floatValue">The float to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteFloat (float floatValue, BinaryWriter writer)
		{
			writer.Write(floatValue);
		}

		/// <summary>
		/// Writes the supplied double to a binary stream.
		/// </summary>
		/// <param name="doubleValue">The double to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteDouble (double doubleValue, BinaryWriter writer)
		{
			writer.Write(doubleValue);
		}

		/// <summary>
		/// Writes the supplied size to a binary stream.
		/// </summary>
		/// <param name="size">The size to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteSizeF (SizeF size, BinaryWriter writer)
		{
			WriteFloat(size.Width, writer);
			WriteFloat(size.Height, writer);
		}

		/// <summary>
		/// Writes the supplied rectangle to a binary stream.
		/// </summary>
		/// <param name="rectangle">The rectangle to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteRectangleF (RectangleF rectangle, BinaryWriter writer)
		{
			WriteFloat(rectangle.X, writer);
			WriteFloat(rectangle.Y, writer);
			WriteFloat(rectangle.Width, writer);
			WriteFloat(rectangle.Height, writer);
		}

		/// <summary>
		/// Writes the supplied point to a binary stream.
		/// </summary>
		/// <param name="point">The point to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WritePointF (PointF point, BinaryWriter writer)
		{
			WriteFloat(point.X, writer);
			WriteFloat(point.Y, writer);
		}

#if !WPF && !XAMARIN
		/// <summary>
		/// Writes the supplied brush to a binary stream.
		/// </summary>
		/// <param name="brush">The brush to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteBrush (IxvoTran.Drawing.Brush brush, BinaryWriter writer)
		{
			if (brush == null)
				WriteBool(false, writer);
			else
			{
				WriteBool(true, writer);
				WriteString(IxvoTran.Drawing.Brush.Serialize(brush), writer);
			}
		}
#endif

		/// <summary>
		/// Writes the supplied array of floats to a binary stream.
		/// </summary>
		/// <param name="array">The array to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteFloatArray (float[] array, BinaryWriter writer)
		{
			if (array == null)
				WriteBool(false, writer);
			else 
			{
				WriteBool(true, writer);

				WriteInt(array.Length, writer);
				foreach (float f in array)
					WriteFloat(f, writer);
			}
		}

		/// <summary>
		/// Writes the supplied array of colors to a binary stream.
		/// </summary>
		/// <param name="array">The array to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteColorArray (Color[] array, 
			BinaryWriter writer)
		{
			if (array == null)
				WriteBool(false, writer);
			else 
			{
				WriteBool(true, writer);

				WriteInt(array.Length, writer);
				foreach (Color color in array)
					WriteColor(color, writer);
			}
		}

#if !WPF && !XAMARIN
		/// <summary>
		/// Writes the supplied pen to a binary stream.
		/// </summary>
		/// <param name="pen">The pen to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WritePen (IxvoTran.Drawing.Pen pen, BinaryWriter writer)
		{
			if (pen == null)
				WriteBool(false, writer);
			else
			{
				WriteBool(true, writer);
				WriteString(IxvoTran.Drawing.Pen.Serialize(pen), writer);
			}
		}
#endif

		/// <summary>
		/// Saves a the supplied DateTime to a binary stream.
		/// </summary>
		/// <param name="dateTime">The DateTime to save.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteDateTime (DateTime dateTime, BinaryWriter writer)
		{
			WriteLong(dateTime.Ticks, writer);
		}

		/// <summary>
		/// Writes the supplied reminder to a binary stream.
		/// </summary>
		/// <param name="reminder">The reminder to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteReminder (Reminder reminder, 
			BinaryWriter writer)
		{
			if (reminder == null)
				WriteBool(false, writer);
			else 
			{
				WriteBool(true, writer);
				reminder.SaveTo(writer, this);
			}
		}

		/// <summary>
		/// Writes the supplied recurrence to a binary stream.
		/// </summary>
		/// <param name="recurrence">The recurrence to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteRecurrence (Recurrence recurrence,
			BinaryWriter writer)
		{
			if (recurrence == null)
				WriteBool(false, writer);
			else
			{
				WriteBool(true, writer);
				recurrence.SaveTo(writer, this);
			}
		}

#if !WPF && !XAMARIN
		/// <summary>
		/// Writes the supplied custom brushes to a binary stream.
		/// </summary>
		/// <param name="customBrushes">The custom brushes to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteCustomBrushes (CustomBrushes customBrushes,
			BinaryWriter writer)
		{
			WriteBrush(customBrushes.PrimaryBrush, writer);
			WriteBrush(customBrushes.SecondaryBrush, writer);
		}

		/// <summary>
		/// Writes the supplied style to a binary stream.
		/// </summary>
		/// <param name="style">The style to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteStyle (Style style, BinaryWriter writer)
		{
			if (style == null)
				WriteBool(false, writer);
			else
			{
				WriteBool(true, writer);
				WriteString(style.SerializeDefinition(), writer);
			}
		}
#endif

        /// <summary>
        /// Writes the supplied font to a binary stream.
        /// </summary>
        /// <param name="font">The font to write.</param>
        /// <param name="writer">The BinaryWriter to use.</param>
        public void WriteFont(Font font, BinaryWriter writer)
        {
			if (font == null)
				WriteBool(false, writer);
			else
			{
				WriteBool(true, writer);
				WriteString(font.Name, writer);
				WriteFloat(font.Size, writer);
				WriteEnum(font.Unit, writer);
				WriteBool(font.Bold, writer);
				WriteBool(font.Italic, writer);
				WriteBool(font.Underline, writer);
				WriteBool(font.Strikeout, writer);
				WriteInt(font.GdiCharSet, writer);
			}
        }

		/// <summary>
		/// Writes the supplied enum to a binary stream.
		/// </summary>
		/// <param name="enumValue">The enum to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteEnum (object enumValue, BinaryWriter writer)
		{
			WriteInt((int)enumValue, writer);
		}

		/// <summary>
		/// Writes the supplied stream to a binary stream.
		/// </summary>
		/// <param name="stream">The stream to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteStream (Stream stream, BinaryWriter writer)
		{
			byte[] buf = new byte[stream.Length];
			stream.Read(buf, 0, (int)stream.Length);

			WriteLong(stream.Length, writer);
			writer.Write(buf, 0, buf.Length);
		}

		/// <summary>
		/// Writes the supplied Image to a binary stream.
		/// </summary>
		/// <param name="image">The Image to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteImage (Image image, BinaryWriter writer)
		{
			// No image supplied
			if (image == null)
			{
				WriteBool(false, writer);
				return;
			}

			MemoryStream stream = new MemoryStream();
			
			try 
			{ 
				image.Save(stream, image.RawFormat);
			}
			catch (ArgumentNullException)
			{
				image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			stream.Position = 0;
		
			WriteBool(true, writer);
			WriteStream(stream, writer);

			stream.Dispose();
		}

		/// <summary>
		/// Write the supplied color to a binary stream.
		/// </summary>
		/// <param name="color">The color to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteColor (Color color, BinaryWriter writer)
		{
			WriteInt(color.ToArgb(), writer);
		}

		/// <summary>
		/// Writes the supplied StringFormat to a binary stream.
		/// </summary>
		/// <param name="stringFormat">The StringFormat to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteStringFormat (StringFormat stringFormat, 
			BinaryWriter writer)
		{
			// StringFormat is null
			if (stringFormat == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);
			WriteEnum(stringFormat.Alignment, writer);
			WriteEnum(stringFormat.FormatFlags, writer);
			WriteEnum(stringFormat.LineAlignment, writer);
			WriteEnum(stringFormat.Trimming, writer);
		}

		/// <summary>
		/// Writes the supplied hashtable to a binary stream.
		/// </summary>
		/// <param name="hashtable">The hashtable to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteHashtable(Hashtable hashtable, BinaryWriter writer)
		{
			if (hashtable == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);
			WriteInt(hashtable.Count, writer);

			foreach (object key in hashtable.Keys)
			{
				object val = hashtable[key];

				WriteObject(key, writer);
				WriteObject(val, writer);
			}
		}

		private void WriteObjectCore(object obj, BinaryWriter writer, 
			bool recoverable)
		{
			// Object is null
			if (obj == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);

			int objType;
			string strObj = obj as string;
			if (strObj != null)
			{
				objType = 1;
				WriteInt(objType, writer);
				WriteString(strObj, writer);
			}
			else if (obj is bool)
			{
				objType = 2;
				WriteInt(objType, writer);
				WriteBool((bool)obj, writer);
			}
			else if (obj is byte)
			{
				objType = 3;
				WriteInt(objType, writer);
				WriteByte((byte)obj, writer);
			}
			else if (obj is char)
			{
				objType = 4;
				WriteInt(objType, writer);
				WriteChar((char)obj, writer);
			}
			else if (obj is decimal)
			{
				objType = 5;
				WriteInt(objType, writer);
				WriteDecimal((decimal)obj, writer);
			}
			else if (obj is double)
			{
				objType = 6;
				WriteInt(objType, writer);
				WriteDouble((double)obj, writer);
			}
			else if (obj is short)
			{
				objType = 7;
				WriteInt(objType, writer);
				WriteShort((short)obj, writer);
			}
			else if (obj is int)
			{
				objType = 8;
				WriteInt(objType, writer);
				WriteInt((int)obj, writer);
			}
			else if (obj is long)
			{
				objType = 9;
				WriteInt(objType, writer);
				WriteLong((long)obj, writer);
			}
			else if (obj is sbyte)
			{
				objType = 10;
				WriteInt(objType, writer);
				WriteSByte((sbyte)obj, writer);
			}
			else if (obj is float)
			{
				objType = 11;
				WriteInt(objType, writer);
				WriteFloat((float)obj, writer);
			}
			else if (obj is ushort)
			{
				objType = 12;
				WriteInt(objType, writer);
				WriteUShort((ushort)obj, writer);
			}
			else if (obj is uint)
			{
				objType = 13;
				WriteInt(objType, writer);
				WriteUInt((uint)obj, writer);
			}
			else if (obj is ulong)
			{
				objType = 14;
				WriteInt(objType, writer);
				WriteULong((ulong)obj, writer);
			}
			else
			{
				objType = 0;
				WriteInt(objType, writer);

				MemoryStream ms = new MemoryStream();
				bool serialized = false;

				// Try to serialize first
				try
				{
					_bFormatter.Serialize(ms, obj);
				}
				catch (System.Runtime.Serialization.SerializationException)
				{
					if (recoverable)
					{
						ms.Close();
						throw;
					}
					serialized = true;
				}

				// Save the object
				if (!serialized)
				{
					ms.Position = 0;
					WriteBool(true, writer);
					WriteStream(ms, writer);
				}
				else
				{
					WriteBool(false, writer);					
				}
			}
		}

		/// <summary>
		/// Writes the supplied object to a binary stream.
		/// </summary>
		/// <param name="objectValue">The object to write.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteObject(object objectValue, BinaryWriter writer)
		{
			WriteObjectCore(objectValue, writer, true);
		}

		/// <summary>
		/// Writes the item's tag to a binary stream.
		/// </summary>
		/// <param name="tagValue">Item's tag.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteTag(object tagValue, BinaryWriter writer)
		{
			WriteObjectCore(tagValue, writer, false);
		}
		
		internal Item ReadItem(BinaryReader reader)
		{
			string classId = ReadString(reader);
			int classVersion = 1;
			if (FileVersion >= 6)
				classVersion = ReadInt(reader);

			Item item = CreateItem(classId);
			classData = classVersion;

			item.LoadFrom(reader, this);

			return item;
		}

		internal Resource ReadResource(BinaryReader reader)
		{
			string classId = ReadString(reader);
			int classVersion = 1;
			if (FileVersion >= 6)
				classVersion = ReadInt(reader);

			Resource item = CreateResource(classId);
			classData = classVersion;

			item.LoadFrom(reader, this);

			return item;
		}

		/// <summary>
		/// Returns the string value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The string in the binary stream.</returns>
		public string ReadString (BinaryReader reader)
		{
			return reader.ReadString();
		}

		/// <summary>
		/// Returns the bool value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The bool in the binary stream.</returns>
		public bool ReadBool (BinaryReader reader)
		{
			return reader.ReadBoolean();
		}

		/// <summary>
		/// Returns the decimal value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The decimal in the binary stream.</returns>
		public decimal ReadDecimal (BinaryReader reader)
		{
			return reader.ReadDecimal();
		}

		/// <summary>
		/// Returns the byte value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The byte in the binary stream.</returns>
		public byte ReadByte (BinaryReader reader)
		{
			return reader.ReadByte();
		}

		/// <summary>
		/// Returns the sbyte value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The sbyte in the binary stream.</returns>
		[CLSCompliant(false)]
		public sbyte ReadSByte (BinaryReader reader)
		{
			return reader.ReadSByte();
		}

		/// <summary>
		/// Returns the char value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The char in the binary stream.</returns>
		public char ReadChar (BinaryReader reader)
		{
			return reader.ReadChar();
		}

		/// <summary>
		/// Returns the int value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The int in the binary stream.</returns>
		public int ReadInt (BinaryReader reader)
		{
			return reader.ReadInt32();
		}

		/// <summary>
		/// Returns the short value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The short in the binary stream.</returns>
		public short ReadShort (BinaryReader reader)
		{
			return reader.ReadInt16();
		}

		/// <summary>
		/// Returns the long value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The long in the binary stream.</returns>
		public long ReadLong (BinaryReader reader)
		{
			return reader.ReadInt64();
		}

		/// <summary>
		/// Returns the unsigned int value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The unsigned int value in the binary stream.</returns>
		[CLSCompliant(false)]
		public uint ReadUInt (BinaryReader reader)
		{
			return reader.ReadUInt32();
		}

		/// <summary>
		/// Returns the unsigned short value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The unsigned short in the binary stream.</returns>
		[CLSCompliant(false)]
		public ushort ReadUShort (BinaryReader reader)
		{
			return reader.ReadUInt16();
		}

		/// <summary>
		/// Returns the unsigned long value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The unsigned long in the binary stream.</returns>
		[CLSCompliant(false)]
		public ulong ReadULong (BinaryReader reader)
		{
			return reader.ReadUInt64();
		}

		/// <summary>
		/// Returns the float value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The float in the binary stream.</returns>
		public float ReadFloat (BinaryReader reader)
		{
			return reader.ReadSingle();
		}

		/// <summary>
		/// Returns the double value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The double in the binary stream.</returns>
		public double ReadDouble (BinaryReader reader)
		{
			return reader.ReadDouble();
		}

		/// <summary>
		/// Returns the size value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The size in the binary stream.</returns>
		public SizeF ReadSizeF (BinaryReader reader)
		{
			SizeF size = new SizeF();
			size.Width = ReadFloat(reader);
			size.Height = ReadFloat(reader);
			return size;
		}

		/// <summary>
		/// Returns a rectangle specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The rectangle in the binary stream.</returns>
		public RectangleF ReadRectangleF (BinaryReader reader)
		{
			RectangleF rectangle = new RectangleF();
			rectangle.X = ReadFloat(reader);
			rectangle.Y = ReadFloat(reader);
			rectangle.Width = ReadFloat(reader);
			rectangle.Height = ReadFloat(reader);
			return rectangle;
		}

		/// <summary>
		/// Returns the point value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The point in the binary stream.</returns>
		public PointF ReadPointF (BinaryReader reader)
		{
			PointF point = new PointF();
			point.X = ReadFloat(reader);
			point.Y = ReadFloat(reader);
			return point;
		}

#if !WPF && !XAMARIN
		/// <summary>
		/// Returns the brush specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The brush in the binary stream.</returns>
		public IxvoTran.Drawing.Brush ReadBrush (BinaryReader reader)
		{
            if (!ReadBool(reader))
                return null;

            string serialized = ReadString(reader);
            IxvoTran.Drawing.Brush brush = 
                (IxvoTran.Drawing.Brush)IxvoTran.Drawing.Brush.Deserialize(serialized);

			return brush;
		}
#endif

		/// <summary>
		/// Returns the array of floats specified in the supplied 
		/// binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The array in the binary stream.</returns>
		public float[] ReadFloatArray (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			int length = ReadInt(reader);
			float[] array = new float[length];
			for (int i = 0; i < length; ++i)
				array[i] = ReadFloat(reader);
			return array;
		}

		/// <summary>
		/// Returns the array of colors specified in the supplied 
		/// binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The array in the binary stream.</returns>
		public Color[] ReadColorArray(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			int length = ReadInt(reader);
			Color[] array = new Color[length];
			for (int i = 0; i < length; ++i)
				array[i] = ReadColor(reader);
			return array;
		}

#if !WPF && !XAMARIN
		/// <summary>
		/// Returns the pen specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The pen in the binary stream.</returns>
		public IxvoTran.Drawing.Pen ReadPen (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

            return IxvoTran.Drawing.GraphicObject.Deserialize(ReadString(reader)) 
                as IxvoTran.Drawing.Pen;
		}
#endif

		/// <summary>
		/// Returns the DateTime value specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The DateTime value in the binary stream.</returns>
		public DateTime ReadDateTime (BinaryReader reader)
		{
			if (FileVersion >= 6)
				return new DateTime (ReadLong(reader));
			else
			{
				int year, month, day, hour, minute, second, millisecond;
				year = ReadInt(reader);
				month = ReadInt(reader);
				day = ReadInt(reader);
				hour = ReadInt(reader);
				minute = ReadInt(reader);
				second = ReadInt(reader);
				millisecond = ReadInt(reader);

				return new DateTime(year, month, day, hour, minute, second, millisecond);
			}
		}

		/// <summary>
		/// Returns the reminder value in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The reminder in the binary stream.</returns>
		public Reminder ReadReminder (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			Reminder reminder = new Reminder();
			reminder.LoadFrom(reader, this);

			return reminder;
		}

		/// <summary>
		/// Returns the recurrence specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The recurrence in the binary stream.</returns>
		public Recurrence ReadRecurrence (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			Recurrence recurrence = new Recurrence();
			recurrence.LoadFrom(reader, this);

			return recurrence;
		}
		
#if !WPF && !XAMARIN
		/// <summary>
		/// Returns the custom brushes in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The custom brushes in the binary stream.</returns>
		public CustomBrushes ReadCustomBrushes (BinaryReader reader)
		{
			CustomBrushes brushes = new CustomBrushes();
			brushes.PrimaryBrush = ReadBrush(reader);
			brushes.SecondaryBrush = ReadBrush(reader);
			
			return brushes;
		}

		/// <summary>
		/// Returns the style specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The style in the binary stream.</returns>
		public Style ReadStyle (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			return new Style(ReadString(reader));
		}
#endif

		/// <summary>
		/// Returns the font specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The font in the binary stream.</returns>
		public Font ReadFont (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			string name = ReadString(reader);
			float size = ReadFloat(reader);
			GraphicsUnit unit = (GraphicsUnit)ReadEnum(reader);
			bool bold = ReadBool(reader);
			bool italic = ReadBool(reader);
			bool underline = ReadBool(reader);
			bool strikeout = ReadBool(reader);
			byte charSet = (byte)ReadInt(reader);
			
			FontStyle style = FontStyle.Regular;
			if (bold)
				style |= FontStyle.Bold;
			if (italic)
				style |= FontStyle.Italic;
			if (underline)
				style |= FontStyle.Underline;
			if (strikeout)
				style |= FontStyle.Strikeout;
					
			return new Font(name, size, style, unit, charSet);
		}

		/// <summary>
		/// Returns the enum specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The enum in the binary stream.</returns>
		public object ReadEnum (BinaryReader reader)
		{
			return ReadInt(reader);
		}

		/// <summary>
		/// Returns the stream specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The stream in the binary stream.</returns>
		public Stream ReadStream (BinaryReader reader)
		{
			long length = ReadLong(reader);
			
			byte[] data = new byte[length];
			int offset = 0;
			while (offset < length)
			{
				int bytesRead = reader.Read(data, offset, (int)length - offset);
				if (bytesRead == 0)
					throw new EndOfStreamException();
				offset += bytesRead;
			}
			
			return new MemoryStream(data, false);
		}

		/// <summary>
		/// Returns the image specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The image in the binary stream.</returns>
		public Image ReadImage (BinaryReader reader)
		{
			// No image
			if (!ReadBool(reader))
				return null;

			return Image.FromStream(ReadStream(reader));
		}

		/// <summary>
		/// Returns the color in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The color in the binary stream.</returns>
		public Color ReadColor (BinaryReader reader)
		{
			int value = ReadInt(reader);
			return Color.FromArgb(value);
		}

		/// <summary>
		/// Returns the StringFormat specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The StringFormat in the binary stream.</returns>
		public StringFormat ReadStringFormat (BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			StringFormat f = new StringFormat();
			f.Alignment = (StringAlignment)ReadEnum(reader);
			f.FormatFlags = (StringFormatFlags)ReadEnum(reader);
			f.LineAlignment = (StringAlignment)ReadEnum(reader);
			f.Trimming = (StringTrimming)ReadEnum(reader);
			return f;
		}

		/// <summary>
		/// Returns the hashtable specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The hashtable in the binary stream.</returns>
		public Hashtable ReadHashtable(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			int count = ReadInt(reader);
			Hashtable hashtable = new Hashtable();

			for (int i = 0; i < count; ++i)
			{
				object key = ReadObject(reader);
				object val = ReadObject(reader);
				hashtable[key] = val;
			}
			return hashtable;
		}

		/// <summary>
		/// Returns the object specified in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The object in the binary stream.</returns>
		public object ReadObject(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			int objType = -1;
			if (FileVersion >= 6)
				objType = ReadInt(reader);

			if (objType == -1) // old files
				return _bFormatter.Deserialize(reader.BaseStream);
			
			if (objType == 0)
			{
				if (ReadBool(reader))
				{
					Stream s = ReadStream(reader);
					if (s.Length != 0)
						return _bFormatter.Deserialize(s);
				}
			}

			switch (objType)
			{
				case 1:
					return ReadString(reader);
				case 2:
					return ReadBool(reader);
				case 3:
					return ReadByte(reader);
				case 4:
					return ReadChar(reader);
				case 5:
					return ReadDecimal(reader);
				case 6:
					return ReadDouble(reader);
				case 7:
					return ReadShort(reader);
				case 8:
					return ReadInt(reader);
				case 9:
					return ReadLong(reader);
				case 10:
					return ReadSByte(reader);
				case 11:
					return ReadFloat(reader);
				case 12:
					return ReadUShort(reader);
				case 13:
					return ReadUInt(reader);
				case 14:
					return ReadULong(reader);
			}

			return null;
		}

		/// <summary>
		/// Returns the item's tag in the supplied binary stream.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The tag in the binary stream.</returns>
		public object ReadTag(BinaryReader reader)
		{
			return ReadObject(reader);
		}

		/// <summary>
		/// Gets the version of the current class being serialized.
		/// </summary>
		public int ClassVersion
		{
			get{return classData;}
		}
		
		
		private BinaryFormatter _bFormatter;
		private int classData;
	}
}

internal class ClassInfo
{
	public ClassInfo(Type classType, string classId, 
		int classVersion)
	{
		_classType = classType;
		_classId = classId;
		_classVersion = classVersion;
	}

	public Type ClassType
	{
		get{return _classType;}
	}

	public string ClassId
	{
		get{return _classId;}
	}

	public int ClassVersion
	{
		get{return _classVersion;}
	}

	private Type _classType;
	private string _classId;
	private int _classVersion;
}

/// <summary>
/// Encapsulates data for the events raised by collections.
/// </summary>
internal class ItemsChangedEventArgs : EventArgs
{
	/// <summary>
	/// Initializes a new instance of the ItemsChangedEventArgs class.
	/// </summary>
	/// <param name="action">One of the enumeration constants that 
	/// indicate the type of collection change.</param>
	public ItemsChangedEventArgs(CollectionAction action)
	{
		_action = action;
	}

	/// <summary>
	/// Initializes a new instance of the ItemsChangedEventArgs class.
	/// </summary>
	/// <param name="action">One of the enumeration constants that 
	/// indicate the type of collection change.</param>
	/// <param name="newItems">The list of items being added to the 
	/// collection.</param>
	/// <param name="oldItems">The list of items being removed from 
	/// the collection.</param>
	public ItemsChangedEventArgs(CollectionAction action, IList newItems, 
		IList oldItems)
	{
		_action = action;
		_newItems = newItems;
		_oldItems = oldItems;
	}

	/// <summary>
	/// Initializes a new instance of the ItemsChangedEventArgs class.
	/// </summary>
	/// <param name="action">One of the enumeration constants that 
	/// indicate the type of collection change.</param>
	/// <param name="newItem">The item being added to the collection.</param>
	/// <param name="oldItem">The item being removed from the collection.</param>
	public ItemsChangedEventArgs(CollectionAction action, object newItem, 
		object oldItem)
	{
		_action = action;
		if (newItem != null)
			_newItems = new object[]{newItem};
		if (oldItem != null)
			_oldItems = new object[]{oldItem};
	}

	/// <summary>
	/// Gets the action that caused the event.
	/// </summary>
	public CollectionAction Action
	{
		get{return _action;}
	}

	/// <summary>
	/// Gets the list of items being added to the collection.
	/// </summary>
	public IList NewItems
	{
		get{return _newItems;}
	}

	/// <summary>
	/// Gets the list of items being removed from the collection.
	/// </summary>
	public IList OldItems 
	{
		get{return _oldItems;}
	}

	private CollectionAction _action;
	private IList _newItems;
	private IList _oldItems;
}
