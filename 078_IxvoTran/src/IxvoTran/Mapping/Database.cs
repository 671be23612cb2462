/*
 * Reads and writes a dBase-style table file, accepting only version byte 0x03: a 32-byte header,
 * one 32-byte descriptor per column, a 0x0D terminator, then fixed-length rows. Loading runs
 * ReadDescriptor, which sets rowCount, the row length and each column's byte offset, then builds
 * one Row per counted record; each Row reads its own bytes and refers back to this table. Saving
 * writes a header rebuilt from the current Columns and Rows, then has each row write itself. Data
 * binding sees Rows through IListSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.IO;

namespace IxvoTran.Mapping
{
   public class Database : IListSource
   {
      /// <summary>
      /// Takes the schema's columns into a new list holding the same Column objects, plus its row
      /// length, but starts with no rows.
      /// </summary>
      public Database(Database schema)
      {
         Columns = new List<Column>(schema.Columns);
         Rows = new List<Row>();

         this.length = schema.length;
      }
      

      /// <summary>
      /// Initializes a new instance of the <see cref="Database"/> class.
      /// </summary>
      public Database(string fileName)
      {
         LoadFrom(fileName);
      }


      public Database(BinaryReader reader)
      {
         LoadFrom(reader);
      }


      /// <summary>
      /// Gets a list of the columns.
      /// </summary>
      public List<Column> Columns
      {
         get { return columns; }
         private set { columns = value; }
      }


      /// <summary>
      /// Gets a list of rows.
      /// </summary>
      public List<Row> Rows
      {
         get { return rows; }
         private set { rows = value; }
      }


      /// <summary>
      /// Gets the column at specified index.
      /// </summary>
      /// <param name="nIndex">Index of the column.</param>
      public Column this[int nIndex]
      {
         get { return Columns[nIndex]; }
      }
      

      /// <summary>
      /// Gets the column by name.
      /// </summary>
      /// <param name="name">The column's name.</param>
      public Column this[string name]
      {
         get
         {
            return FindColumn(name);
         }
      }
      

      /// <summary>
      /// Linear, case-sensitive match that returns the first column with that name, so the string
      /// indexer yields null for an unknown name.
      /// </summary>
      private Column FindColumn(string name)
      {
         foreach (var column in Columns)
            if (column.Name == name)
               return column;

         return null;
      }


      /// <summary>
      /// Gets he number of columns.
      /// </summary>
      public int ColumnCount
      {
         get { return Columns.Count; }
      }

      
      /// <summary>
      /// Gets the length of a row in bytes.
      /// </summary>
      public int RowLength
      {
         // Comes from the file header or from the schema copy; nothing here recomputes it when
         // Columns changes.
         get { return length; }
      }


      /// <summary>
      /// Binding sees the Rows list itself; ContainsListCollection false marks it as a flat list of
      /// rows.
      /// </summary>
      public IList GetList()
      {
         return Rows;
      }
      

      public bool ContainsListCollection
      {
         get { return false; }
      }


      public void SaveTo(string fileName)
      {
         // FileMode.Create overwrites an existing file.
         using (FileStream stream = new FileStream(fileName, FileMode.Create))
         using (BinaryWriter writer = new BinaryWriter(stream, encoding))
         {
            SaveTo(writer);
         }
      }


      public void SaveTo(BinaryWriter writer)
      {
         // The descriptor must precede the rows; rows are written in Rows order.
         WriteDescriptor(writer);

         foreach (var row in Rows)
            row.WriteData(writer);
      }


      public void LoadFrom(string fileName)
      {
         using (FileStream stream = new FileStream(fileName, FileMode.Open))
         using (BinaryReader reader = new BinaryReader(stream, encoding))
         {
            LoadFrom(reader);
         }
      }


      /// <summary>
      /// ReadDescriptor must run first because it sets rowCount and the columns each new Row relies
      /// on; any earlier rows are discarded.
      /// </summary>
      public void LoadFrom(BinaryReader reader)
      {
         ReadDescriptor(reader);
         Rows = new List<Row>();

         for (int row = 0; row < this.rowCount; row++)
            ReadNextRow(reader);
      }


      private void ReadNextRow(BinaryReader reader)
      {
         Row row = new Row(this);
         row.ReadData(reader);
         // Index is the row's zero-based position, assigned after its data is read.
         row.Index = Rows.Count;
         Rows.Add(row);
      }
      

      private void ReadDescriptor(BinaryReader reader)
      {
         byte type = reader.ReadByte();

         // Any other version byte throws before the rest of the header is read.
         if (type != 0x03)
            throw new NotSupportedException("dBase type " + type.ToString());

         // Date
         reader.ReadByte();
         reader.ReadByte();
         reader.ReadByte();

         rowCount = reader.ReadUInt32();

         ushort headerLength = reader.ReadUInt16();
         // Read as a signed 16-bit value into the short length field.
         length = reader.ReadInt16();

         // Skips the reserved bytes, leaving the reader at offset 32, where descriptors start.
         reader.ReadBytes(20);

         // For example, headerLength 97 gives (97 - 33) / 32 = 2 columns; integer division drops
         // leftover bytes, which are skipped after the terminator.
         int columnCount = (headerLength - HEADER_FIXED) / COLUMN_STRUCT_SIZE;
         int dataOffset = 1; // preceding deletion flag byte

         Columns = new List<Column>(columnCount);

         for (int i = 0; i < columnCount; i++)
         {
            var column = new Column();

            // Name
            char[] name = reader.ReadChars(11);
            // The 11-byte name field is NUL-padded; everything from the first NUL on is cut off
            // below.
            column.Name = new string(name);

            int endOfName = column.Name.IndexOf('\0');
            if (endOfName != -1)
               column.Name = column.Name.Substring(0, endOfName);

            // Type
            char typeCode = (char)reader.ReadByte();
            // An unrecognised type code throws and aborts the load.
            column.Type = Column.ParseTypeCode(typeCode);

            // Skips the stored field address; DataOffset is recomputed from the lengths instead.
            reader.ReadInt32();

            // Length and decimals
            if (column.Type == ColumnType.Character)
            {
               // length also stored in dec
               column.Length = reader.ReadUInt16();
            }
            else
            {
               // Other types keep length and decimal count in separate bytes.
               column.Length = reader.ReadByte();
               column.Decimals = reader.ReadByte();
            }

            // Completes the 32-byte descriptor: 11 + 1 + 4 + 2 + 14.
            reader.ReadBytes(14);

            column.DataOffset = dataOffset;
            // With lengths 10 and 5, the columns start at 1 and 11, and a row needs 16 bytes.
            dataOffset += column.Length;
            
            Columns.Add(column);
         }

         // Consumes the terminator byte without checking its value.
         reader.ReadByte();

         // With headerLength 97 and 2 columns, 97 - 33 - 64 = 0 and nothing is skipped; any extra
         // header bytes are skipped so the reader lands on the first row.
         int remainingData = headerLength - HEADER_FIXED - COLUMN_STRUCT_SIZE * Columns.Count;
         if (remainingData > 0)
            reader.ReadBytes(remainingData);
      }


      private void WriteDescriptor(BinaryWriter writer)
      {
         // dBase version
         writer.Write((byte)0x03);
         // Date
         DateTime now = DateTime.Now;
         // The header records the save date, with the year stored as an offset from 1900.
         writer.Write((byte)(now.Year - 1900));
         writer.Write((byte)now.Month);
         writer.Write((byte)now.Day);
         // Number of records
         uint rows = (uint)Rows.Count;
         // Uses the current row count, not the rowCount read at load time.
         writer.Write(rows);
         // Length of the file header structure
         ushort length = (ushort)(HEADER_FIXED + ColumnCount * COLUMN_STRUCT_SIZE);
         // Recomputed from the current columns, so extra header bytes from a loaded file are not
         // preserved.
         writer.Write(length);
         // Length of a Attribute record
         writer.Write((ushort)RowLength);
         // Reserved, zero
         writer.Write(new byte[20]);

         foreach (var column in Columns)
         {
            // Pads to the fixed 11-character field that ReadDescriptor trims at the first NUL.
            char[] name = column.Name.PadRight(11, '\0').ToCharArray();
            writer.Write(name);

            // Type
            char typeCode = Column.FormatTypeCode(column.Type);
            // A type FormatTypeCode does not map is written as '\0'.
            writer.Write((byte)typeCode);

            // Address in Data
            writer.Write((int)column.DataOffset);

            // Length and decimals
            if (column.Type == ColumnType.Character)
            {
               // Written as 16 bits, matching the read path, where the decimals byte serves as the
               // high byte of the length.
               ushort len = (ushort)column.Length;
               writer.Write(len);
            }
            else
            {
               byte len = (byte)column.Length;
               writer.Write(len);
               writer.Write((byte)column.Decimals);
            }

            // reserved
            writer.Write(new byte[14]);
         }

         // Header terminator that ReadDescriptor consumes.
         writer.Write((byte)0x0D);
      }


      /// <summary>
      /// The 32-byte fixed header plus the 1-byte terminator.
      /// </summary>
      const int HEADER_FIXED = 33;
      const int COLUMN_STRUCT_SIZE = 32;

      /// <summary>
      /// Used for both reading and writing, so names and text are treated as single-byte ASCII.
      /// </summary>
      static Encoding encoding = Encoding.ASCII;

      private List<Column> columns;
      private short length = (short)1; // Flag for deleted row
      /// <summary>
      /// Set only by ReadDescriptor; it bounds the row-reading loop in LoadFrom.
      /// </summary>
      private uint rowCount;
      private List<Row> rows;
   }
}
