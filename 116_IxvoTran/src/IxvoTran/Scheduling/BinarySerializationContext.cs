using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Security.Permissions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using RectangleF = System.Drawing.RectangleF;
using Brush = System.Drawing.Brush;
using Converters;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// A SerializationContext class extension which adds support for binary serialization/deserialization.
	/// </summary>
	public class BinarySerializationContext : SerializationContext
	{
		private BinaryFormatter formatter;
		private int classVersion; // The version of the class being saved/loaded.
		
		/// <summary>
		/// Creates new instance of the BinarySerializationContext class.
		/// </summary>
		/// <param name="schedule">The Schedule object.</param>
		/// <param name="fileVersion">The fileVersion.</param>
		public BinarySerializationContext(Schedule schedule, int fileVersion) : 
			base(schedule, fileVersion) 
		{
			this.formatter = new BinaryFormatter();
			this.formatter.Binder = new LenientTypeBinder();
		}

		/// <summary>
		/// Creates new instance of the BinarySerializationContext class.
		/// </summary>
		/// <param name="schedule">The Schedule object.</param>
		public BinarySerializationContext(Schedule schedule) : this(schedule, 6) { }

		/// <summary>
		/// Serializes item using the provided writer.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="writer">The writer.</param>
		internal void WriteItem(Item item, BinaryWriter writer)
		{
			if (Schedule.classesByType.ContainsKey(item.GetType()))
			{
				ClassEntry entry = Schedule.classesByType[item.GetType()];
				if (entry == null)
					throw new InvalidOperationException(String.Format(("Could not find an item entry for \"{0}\"."), item));

				this.WriteString(entry.ClassId, writer);
				WriteInt(entry.ClassVersion, writer);

				item.SaveTo(writer, this);
			}
			else
				throw new InvalidOperationException(String.Format(("Could not find an item entry for \"{0}\"."), item));
		}

		/// <summary>
		/// Serializes resource using the provided writer.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="writer">The writer.</param>
		internal void WriteResource(Resource resource, BinaryWriter writer)
		{
			if (Schedule.classesByType.ContainsKey(resource.GetType()))
			{
				ClassEntry entry = Schedule.classesByType[resource.GetType()];
				if (entry == null)
					throw new InvalidOperationException(String.Format(("Could not find a resource entry for \"{0}\"."), resource));

				this.WriteString(entry.ClassId, writer);
				this.WriteInt(entry.ClassVersion, writer);

				resource.SaveTo(writer, this);
			}
			else
				throw new InvalidOperationException(String.Format(("Could not find a resource entry for \"{0}\"."), resource));
		}

		/// <summary>
		/// Serializes the specified string value.
		/// </summary>
		/// <param name="stringValue">The string value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteString(string stringValue, BinaryWriter writer)
		{
			writer.Write(stringValue);
		}

		/// <summary>
		/// Serializes the specified bool value.
		/// </summary>
		/// <param name="boolValue">The bool value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteBool(bool boolValue, BinaryWriter writer)
		{
			writer.Write(boolValue);
		}

		/// <summary>
		/// Serializes the specified char value.
		/// </summary>
		/// <param name="charValue">The char value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteChar(char charValue, BinaryWriter writer)
		{
			writer.Write(charValue);
		}

		/// <summary>
		/// Serializes the specified decimal value.
		/// </summary>
		/// <param name="decimalValue">The decimal value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteDecimal(decimal decimalValue, BinaryWriter writer)
		{
			writer.Write(decimalValue);
		}

		/// <summary>
		/// Serializes the specified byte value.
		/// </summary>
		/// <param name="byteValue">The byte value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteByte(byte byteValue, BinaryWriter writer)
		{
			writer.Write(byteValue);
		}

		/// <summary>
		/// Serializes the specified byte value.
		/// </summary>
		/// <param name="byteValue">The byte value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteSByte(sbyte byteValue, BinaryWriter writer)
		{
			writer.Write(byteValue);
		}

		/// <summary>
		/// Serializes the specified int value.
		/// </summary>
		/// <param name="intValue">The int value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteInt(int intValue, BinaryWriter writer)
		{
			writer.Write(intValue);
		}

		/// <summary>
		/// Serializes the specified short value.
		/// </summary>
		/// <param name="shortValue">The short value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteShort(short shortValue, BinaryWriter writer)
		{
			writer.Write(shortValue);
		}

		/// <summary>
		/// Serializes the specified long value.
		/// </summary>
		/// <param name="longValue">The long value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteLong(long longValue, BinaryWriter writer)
		{
			writer.Write(longValue);
		}

		/// <summary>
		/// Serializes the specified unsigned int value.
		/// </summary>
		/// <param name="uintValue">The unsigned int value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteUInt(uint uintValue, BinaryWriter writer)
		{
			writer.Write(uintValue);
		}

		/// <summary>
		/// Serializes the specified unsigned short value.
		/// </summary>
		/// <param name="ushortValue">The unsigned short value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteUShort(ushort ushortValue, BinaryWriter writer)
		{
			writer.Write(ushortValue);
		}

		/// <summary>
		/// Serializes the specified unsigned long value.
		/// </summary>
		/// <param name="ulongValue">The unsigned long value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteULong(ulong ulongValue, BinaryWriter writer)
		{
			writer.Write(ulongValue);
		}

		/// <summary>
		/// Serializes the specified float value.
		/// </summary>
		/// <param name="floatValue">The float value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteFloat(float floatValue, BinaryWriter writer)
		{
			writer.Write(floatValue);
		}

		/// <summary>
		/// Serializes the specified double value.
		/// </summary>
		/// <param name="doubleValue">The double value.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteDouble(double doubleValue, BinaryWriter writer)
		{
			writer.Write(doubleValue);
		}

		/// <summary>
		/// Serializes the specified SizeF.
		/// </summary>
		/// <param name="size">The SizeF.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteSizeF(SizeF size, BinaryWriter writer)
		{
			WriteFloat(size.Width, writer);
			WriteFloat(size.Height, writer);
		}

		/// <summary>
		/// Serializes the specified RectangleF.
		/// </summary>
		/// <param name="rectangle">The RectangleF.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteRectangleF(RectangleF rectangle, BinaryWriter writer)
		{
			WriteFloat(rectangle.X, writer);
			WriteFloat(rectangle.Y, writer);
			WriteFloat(rectangle.Width, writer);
			WriteFloat(rectangle.Height, writer);
		}

		/// <summary>
		/// Serializes the specified PointF.
		/// </summary>
		/// <param name="point">The PointF.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WritePointF(PointF point, BinaryWriter writer)
		{
			WriteFloat(point.X, writer);
			WriteFloat(point.Y, writer);
		}

		/// <summary>
		/// Serializes the specified color.
		/// </summary>
		/// <param name="color">The Color.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteColor(Color color, BinaryWriter writer)
		{
			this.WriteString(ColorTranslator.ToHtml(color), writer);
		}

		/// <summary>
		/// Serializes the specified float array.
		/// </summary>
		/// <param name="array">The float array.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteFloatArray(float[] array, BinaryWriter writer)
		{
			if (array == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);
			WriteInt(array.Length, writer);

			foreach(float value in array)
				WriteFloat(value, writer);
		}

		/// <summary>
		/// Serializes the specified color array.
		/// </summary>
		/// <param name="array">The Color array.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteColorArray(Color[] array, BinaryWriter writer)
		{
			if(array==null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);
			WriteInt(array.Length, writer);
			
			foreach(Color color in array)
				this.WriteColor(color, writer);
		}

		/// <summary>
		/// Serializes the specified DateTime.
		/// </summary>
		/// <param name="dateTime">The DateTime.</param>
		/// <param name="writer">The writer.</param>
		public void WriteDateTime(DateTime dateTime, BinaryWriter writer)
		{
			this.WriteLong(dateTime.Ticks, writer);
		}

		/// <summary>
		/// Serializes the specified Reminder.
		/// </summary>
		/// <param name="reminder">The Reminder.</param>
		/// <param name="writer">The writer.</param>
		public void WriteReminder(Reminder reminder, BinaryWriter writer)
		{
			if(reminder == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);
			reminder.SaveTo(writer, this);
		}

		/// <summary>
		/// Serializes the specified Recurrence.
		/// </summary>
		/// <param name="recurrence">The Recurrence.</param>
		/// <param name="writer">The writer.</param>
		public void WriteRecurrence(Recurrence recurrence, BinaryWriter writer)
		{
			if(recurrence == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);
			recurrence.SaveTo(writer, this);
		}

		/// <summary>
		/// Serializes the specified Style.
		/// </summary>
		/// <param name="style">The Style.</param>
		/// <param name="writer">The writer.</param>
		public void WriteStyle(Style style, BinaryWriter writer)
		{
			if (style == null)
			{
				WriteBool(false, writer);
				return;
			}
			
			WriteBool(true, writer);
			this.WriteString(style.ToSerializedString(), writer);
		}

		/// <summary>
		/// Serializes the specified Style to HeaderStyle.
		/// </summary>
		/// <param name="style">The Style.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteHeaderStyle(HeaderStyle style, BinaryWriter writer)
		{
			WriteStyle(style, writer);
		}

		/// <summary>
		/// Serializes the specified Style to ItemStyle.
		/// </summary>
		/// <param name="style">The Style.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteItemStyle(ItemStyle style, BinaryWriter writer)
		{
			WriteStyle(style, writer);
		}

		/// <summary>
		/// Serializes the specified Font.
		/// </summary>
		/// <param name="font">The Font.</param>
		/// <param name="writer">The writer.</param>
		public void WriteFont(Font font, BinaryWriter writer)
		{
			if (font == null)
			{
				WriteBool(false, writer);
				return;
			}
			
			WriteBool(true, writer);
			this.WriteString(font.Name, writer);
			WriteFloat(font.Size, writer);
			WriteEnum(font.Unit, writer);
			WriteBool(font.Bold, writer);
			WriteBool(font.Italic, writer);
			WriteBool(font.Underline, writer);
			WriteBool(font.Strikeout, writer);	
			WriteInt(font.GdiCharSet, writer);
		}

		/// <summary>
		/// Serializes the specified Enum.
		/// </summary>
		/// <param name="enumValue">The Enum.</param>
		/// <param name="writer">The writer.</param>
		public void WriteEnum(object enumValue, BinaryWriter writer)
		{
			WriteInt((int)enumValue, writer);
		}

		public void WriteStream(Stream stream, BinaryWriter writer)
		{
			byte[] sbuff = new byte[stream.Length];
			int bytes = stream.Read(sbuff, 0, (int)stream.Length);

			WriteLong(stream.Length, writer);
			writer.Write(sbuff, 0, sbuff.Length);
		}

		/// <summary>
		/// Serializes the specified Image.
		/// </summary>
		/// <param name="image">The Image.</param>
		/// <param name="writer">The writer.</param>
		public void WriteImage(Image image, BinaryWriter writer)
		{
			if (image == null)
			{
				WriteBool(false, writer);
				return;
			}

			MemoryStream mem = new MemoryStream();
			try
			{
				image.Save(mem, image.RawFormat);
			}
			catch(ArgumentNullException)
			{
				image.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			mem.Position = 0;

			WriteBool(true, writer);
			WriteStream(mem, writer);
			mem.Dispose();
		}

		/// <summary>
		/// Serializes the specified StringFormat.
		/// </summary>
		/// <param name="stringFormat">The StringFormat.</param>
		/// <param name="writer">The writer.</param>
		public void WriteStringFormat(StringFormat stringFormat, BinaryWriter writer)
		{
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
		/// Serializes the specified Hashtable.
		/// </summary>
		/// <param name="hashtable">The Hashtable.</param>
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
				object value = hashtable[key];
				this.WriteObject(key, writer);
				this.WriteObject(value, writer);
			}
		}

		private void WriteTaggedObject(object obj, BinaryWriter writer, bool throwOnError)
		{
			if (obj == null)
			{
				WriteBool(false, writer);
				return;
			}

			WriteBool(true, writer);

			int tag;
			if (obj is string)
			{
				tag = 1;
				WriteInt(tag, writer);
				this.WriteString((string)obj, writer);
				return;
			}

			if (obj is bool)
			{
				tag = 2;
				WriteInt(tag, writer);
				this.WriteBool((bool)obj, writer);
				return;
			}

			if (obj is byte)
			{
				tag = 3;
				WriteInt(tag, writer);
				this.WriteByte((byte)obj, writer);
				return;
			}

			if (obj is char)
			{
				tag = 4;
				WriteInt(tag, writer);
				this.WriteChar((char)obj, writer);
				return;
			}

			if (obj is decimal)
			{
				tag = 5;
				WriteInt(tag, writer);
				this.WriteDecimal((decimal)obj, writer);
				return;
			}

			if (obj is double)
			{
				tag = 6;
				WriteInt(tag, writer);
				this.WriteDouble((double)obj, writer);
				return;
			}

			if (obj is short)
			{
				tag = 7;
				WriteInt(tag, writer);
				this.WriteShort((short)obj, writer);
				return;
			}

			if (obj is int)
			{
				tag = 8;
				WriteInt(tag, writer);
				this.WriteInt((int)obj, writer);
				return;
			}

			if (obj is long)
			{
				tag = 9;
				WriteInt(tag, writer);
				this.WriteLong((long)obj, writer);
				return;
			}

			if (obj is sbyte)
			{
				tag = 10;
				WriteInt(tag, writer);
				this.WriteSByte((sbyte)obj, writer);
				return;
			}

			if (obj is float)
			{
				tag = 11;
				WriteInt(tag, writer);
				this.WriteFloat((float)obj, writer);
				return;
			}

			if (obj is ushort)
			{
				tag = 12;
				WriteInt(tag, writer);
				this.WriteUShort((ushort)obj, writer);
				return;
			}

			if (obj is uint)
			{
				tag = 13;
				WriteInt(tag, writer);
				this.WriteUInt((uint)obj, writer);
				return;
			}

			if (obj is ulong)
			{
				tag = 14;
				WriteInt(tag, writer);
				this.WriteULong((ulong)obj, writer);
				return;
			}

			tag = 0;
			WriteInt(tag, writer);
			MemoryStream stream = new MemoryStream();
			bool failed = false;
			try
			{
				formatter.Serialize(stream, obj);
			}
			catch (SerializationException)
			{
				if (throwOnError)
				{
					stream.Close();
					throw;
				}
				else
					failed = true;
			}
			
			if (!failed)
			{
				stream.Position = 0;
				this.WriteBool(true, writer);
				this.WriteStream(stream, writer);
			}
			else
				this.WriteBool(false, writer);
		}

		/// <summary>
		/// Serializes the specified object.
		/// </summary>
		/// <param name="objectValue">The object.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteObject(object objectValue, BinaryWriter writer)
		{
			WriteTaggedObject(objectValue, writer, true);
		}

		/// <summary>
		/// Serializes the specified object.
		/// </summary>
		/// <param name="tagValue">The tag.</param>
		/// <param name="writer">The BinaryWriter to use.</param>
		public void WriteTag(object tagValue, BinaryWriter writer)
		{
			WriteTaggedObject(tagValue, writer, false);
		}

		internal Item ReadItem(BinaryReader reader)
		{
			string itemId = this.ReadString(reader);
			
			// The class version exists in file format 6 and above.
			int version = 1;
			if (FileVersion >= 6)
				version = ReadInt(reader);

			Item newItem = this.CreateItem(itemId);
			classVersion = version;
			newItem.LoadFrom(reader, this);
			return newItem;
		}

		internal Resource ReadResource(BinaryReader reader)
		{
			string resourceId = this.ReadString(reader);
			
			// The class version exists in file format 6 and above.
			int version = 1;
			if (FileVersion >= 6)
				version = ReadInt(reader);

			Resource newRes = this.CreateResource(resourceId);
			classVersion = version;
			newRes.LoadFrom(reader, this);
			return newRes;
		}

		/// <summary>
		/// Deserializes the string from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The string value.</returns>
		public string ReadString(BinaryReader reader)
		{
			return reader.ReadString();
		}
		
		/// <summary>
		/// Deserializes the bool from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The bool value.</returns>
		public bool ReadBool(BinaryReader reader)
		{
			return reader.ReadBoolean();
		}

		/// <summary>
		/// Deserializes the decimal from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The decimal value.</returns>
		public decimal ReadDecimal(BinaryReader reader)
		{
			return reader.ReadDecimal();
		}

		/// <summary>
		/// Deserializes the byte from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The byte value.</returns>
		public byte ReadByte(BinaryReader reader)
		{
			return reader.ReadByte();
		}

		/// <summary>
		/// Deserializes the byte from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The byte value.</returns>
		public sbyte ReadSByte(BinaryReader reader)
		{
			return reader.ReadSByte();
		}

		/// <summary>
		/// Deserializes the char from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The char value.</returns>
		public char ReadChar(BinaryReader reader)
		{
			return reader.ReadChar();
		}

		/// <summary>
		/// Deserializes the int from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The int value.</returns>
		public int ReadInt(BinaryReader reader)
		{
			return reader.ReadInt32();
		}

		/// <summary>
		/// Deserializes the short from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The short value.</returns>
		public short ReadShort(BinaryReader reader)
		{
			return reader.ReadInt16();
		}

		/// <summary>
		/// Deserializes the long from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The long value.</returns>
		public long ReadLong(BinaryReader reader)
		{
			return reader.ReadInt64();
		}

		/// <summary>
		/// Deserializes the unsigned int from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The unsigned int value.</returns>
		public uint ReadUInt(BinaryReader reader)
		{
			return reader.ReadUInt32();
		}

		/// <summary>
		/// Deserializes the unsigned short from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The unsigned short value.</returns>
		public ushort ReadUShort(BinaryReader reader)
		{
			return reader.ReadUInt16();
		}

		/// <summary>
		/// Deserializes the unsigned long from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The unsigned long value.</returns>
		public ulong ReadULong(BinaryReader reader)
		{
			return reader.ReadUInt64();
		}

		/// <summary>
		/// Deserializes the float from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The float value.</returns>
		public float ReadFloat(BinaryReader reader)
		{
			return reader.ReadSingle();
		}

		/// <summary>
		/// Deserializes the double from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The double value.</returns>
		public double ReadDouble(BinaryReader reader)
		{
			return reader.ReadDouble();
		}

		/// <summary>
		/// Deserializes the SizeF from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The SizeF.</returns>
		public SizeF ReadSizeF(BinaryReader reader)
		{
			return new SizeF(ReadFloat(reader), ReadFloat(reader));
		}

		/// <summary>
		/// Deserializes the RectangleF from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The RectangleF.</returns>
		public RectangleF ReadRectangleF(BinaryReader reader)
		{
			return new RectangleF(ReadFloat(reader), ReadFloat(reader), ReadFloat(reader), ReadFloat(reader));
		}

		/// <summary>
		/// Deserializes the PointF from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The PointF.</returns>
		public PointF ReadPointF(BinaryReader reader)
		{
			return new PointF(ReadFloat(reader), ReadFloat(reader));
		}

		/// <summary>
		/// Deserializes the float array from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The float array.</returns>
		public float[] ReadFloatArray(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;
			int count = ReadInt(reader);
			float[] array = new float[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = ReadFloat(reader);
			}
			return array;
		}

		/// <summary>
		/// Deserializes the color array from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The color array.</returns>
		public Color[] ReadColorArray(BinaryReader reader)
		{
			if(!ReadBool(reader))
				return null;
			int count = ReadInt(reader);
			Color[] array = new Color[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = ReadColor(reader);
			}
			return array;
		}

		/// <summary>
		/// Deserializes the DateTime from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The DateTime.</returns>
		public DateTime ReadDateTime(BinaryReader reader)
		{
			if (FileVersion >= 6)
				return new DateTime(this.ReadLong(reader));

			return new DateTime(ReadInt(reader), ReadInt(reader), ReadInt(reader), ReadInt(reader), ReadInt(reader), ReadInt(reader), ReadInt(reader));
		}

		/// <summary>
		/// Deserializes the Reminder from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Reminder.</returns>
		public Reminder ReadReminder(BinaryReader reader)
		{
			if(!ReadBool(reader))
				return null;

			Reminder reminder = new Reminder();
			reminder.LoadFrom(reader, this);
			return reminder;
		}

		/// <summary>
		/// Deserializes the Recurrence from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Recurrence.</returns>
		public Recurrence ReadRecurrence(BinaryReader reader)
		{
			if(!ReadBool(reader))
				return null;

			Recurrence recurrence = new Recurrence();
			recurrence.LoadFrom(reader, this);
			return recurrence;
		}

		/// <summary>
		/// Deserializes the Style from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Style.</returns>
		public Style ReadStyle(BinaryReader reader)
		{
			if (!this.ReadBool(reader))
				return null;
			
			Style style = new Style(ReadString(reader));
			return style;
		}

		/// <summary>
		/// Deserializes the Style from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Style.</returns>
		public HeaderStyle ReadHeaderStyle(BinaryReader reader)
		{
			if (!this.ReadBool(reader))
				return null;

			HeaderStyle style = new HeaderStyle(ReadString(reader));
			return style;
		}

		/// <summary>
		/// Deserializes the Style from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Style.</returns>
		public ItemStyle ReadItemStyle(BinaryReader reader)
		{
			if (!this.ReadBool(reader))
				return null;

			ItemStyle style = new ItemStyle(ReadString(reader));
			return style;
		}

		/// <summary>
		/// Deserializes the Font from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Font.</returns>
		public Font ReadFont(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			string name = this.ReadString(reader);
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

			return new Font(name, size, style, unit, charSet); // For backward compatibility, GdiCharSet is read into a byte.
		}

		/// <summary>
		/// Deserializes the generic enum from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The generic enum.</returns>
		public object ReadEnum(BinaryReader reader)
		{
			return (int)ReadInt(reader);
		}

		/// <summary>
		/// Deserializes the Stream from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Stream.</returns>
		public Stream ReadStream(BinaryReader reader)
		{
			long size = ReadLong(reader);
			byte[] buffer = new byte[size];

			int offset = 0;
			while (offset < size)
			{
				int bytesRead = reader.Read(buffer, offset, (int)size - offset);
				if (bytesRead == 0)
					throw new EndOfStreamException();
				offset += bytesRead;
			}
			return new MemoryStream(buffer, false);
		}

		/// <summary>
		/// Deserializes the Image from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Image.</returns>
		public Image ReadImage(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			return Image.FromStream(this.ReadStream(reader));
		}

		/// <summary>
		/// Deserializes the Color from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The Color.</returns>
		public Color ReadColor(BinaryReader reader)
		{
			return ColorTranslator.FromHtml(ReadString(reader));
		}

		/// <summary>
		/// Deserializes the StringFormat from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The StringFormat.</returns>
		public StringFormat ReadStringFormat(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = (StringAlignment)ReadEnum(reader);
			stringFormat.FormatFlags = (StringFormatFlags)ReadEnum(reader);
			stringFormat.LineAlignment = (StringAlignment)ReadEnum(reader);
			stringFormat.Trimming = (StringTrimming)ReadEnum(reader);
			return stringFormat;
		}

		/// <summary>
		/// Deserializes the hashtable value from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The hashtable value.</returns>
		public Hashtable ReadHashtable(BinaryReader reader)
		{
			if(!ReadBool(reader))
				return null;

			int count = ReadInt(reader);
			Hashtable hashtable = new Hashtable();
			for (int i = 0; i < count; i++)
			{
				object key = this.ReadObject(reader);
				object value = this.ReadObject(reader);
				hashtable[key] = value;
			}
			return hashtable;
		}

		/// <summary>
		/// Deserializes the generic Object from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The object.</returns>
		public object ReadObject(BinaryReader reader)
		{
			if (!ReadBool(reader))
				return null;

			int tag = -1;
			if (FileVersion >= 6)
				tag = this.ReadInt(reader);

			if (tag == -1)
			{
				// The data is too old to support typed serialization
				// try to load it using the BinaryFormatter.
				return formatter.Deserialize(reader.BaseStream);
			}
			else
			{
				if (tag == 0)
				{
					if (ReadBool(reader))
					{
						Stream stream = this.ReadStream(reader);
						if (stream.Length != 0)
							return formatter.Deserialize(stream);
					}
				}

				if (tag == 1)
					return this.ReadString(reader);

				if (tag == 2)
					return this.ReadBool(reader);

				if (tag == 3)
					return this.ReadByte(reader);

				if (tag == 4)
					return this.ReadChar(reader);

				if (tag == 5)
					return this.ReadDecimal(reader);

				if (tag == 6)
					return this.ReadDouble(reader);

				if (tag == 7)
					return this.ReadShort(reader);

				if (tag == 8)
					return this.ReadInt(reader);

				if (tag == 9)
					return this.ReadLong(reader);

				if (tag == 10)
					return this.ReadSByte(reader);

				if (tag == 11)
					return this.ReadFloat(reader);

				if (tag == 12)
					return this.ReadUShort(reader);

				if (tag == 13)
					return this.ReadUInt(reader);

				if (tag == 14)
					return this.ReadULong(reader);

				return null;
			}
		}

		/// <summary>
		/// Deserializes the tag from the specified reader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use.</param>
		/// <returns>The tag object.</returns>
		public object ReadTag(BinaryReader reader)
		{
			return this.ReadObject(reader);
		}

		/// <summary>
		/// Gets the version of the class currently being saved or loaded.
		/// </summary>
		public int ClassVersion
		{
			get { return classVersion; }
		}
	}
}
