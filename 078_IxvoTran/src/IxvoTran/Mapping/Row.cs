using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using A;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// One record of a dBase table: a deletion flag byte followed by each column's value as
	/// fixed-width text. Data binding sees one read-only string property per column.
	/// </summary>
	public class Row : ICustomTypeDescriptor
	{
		internal Row(Database database)
		{
			this.database = database;
			values = new string[database.ColumnCount];
		}

		/// <summary>
		/// Gets the position of the row in its table.
		/// </summary>
		public int Index { get; internal set; }

		/// <summary>
		/// Gets the value of the named column, without its padding.
		/// </summary>
		public string this[string name]
		{
			get
			{
				Column column = database[name];
				if (column == null)
					throw new ArgumentException("No column " + name);
				return values[database.Columns.IndexOf(column)];
			}
		}

		internal void ReadData(BinaryReader reader)
		{
			byte[] data = reader.ReadBytes(database.RowLength);
			if (data.Length < database.RowLength)
				throw new EndOfStreamException();

			deleted = data[0] == (byte)'*';
			for (int i = 0; i < values.Length; i++)
			{
				Column column = database[i];
				string value = encoding.GetString(data, column.DataOffset, column.Length);
				// Character values are padded on the right, numbers on the left.
				values[i] = column.Type == ColumnType.Character
					? value.TrimEnd(' ', '\0')
					: value.Trim(' ', '\0');
			}
		}

		internal void WriteData(BinaryWriter writer)
		{
			writer.Write(deleted ? (byte)'*' : (byte)' ');
			for (int i = 0; i < values.Length; i++)
			{
				Column column = database[i];
				string value = values[i] ?? string.Empty;
				if (value.Length > column.Length)
					value = value.Substring(0, column.Length);
				value = column.Type == ColumnType.Character
					? value.PadRight(column.Length)
					: value.PadLeft(column.Length);
				writer.Write(encoding.GetBytes(value));
			}
		}

		#region ICustomTypeDescriptor

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// One read-only property per column, named as the column.
			PropertyDescriptor[] properties = new PropertyDescriptor[database.ColumnCount];
			for (int i = 0; i < properties.Length; i++)
				properties[i] = new RowFieldDescriptor(database[i].Name, attributes);
			return new PropertyDescriptorCollection(properties);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion

		/// <summary>
		/// The table's text encoding, as Database uses for its header.
		/// </summary>
		static Encoding encoding = Encoding.ASCII;

		private Database database;
		private string[] values;
		private bool deleted;
	}
}
