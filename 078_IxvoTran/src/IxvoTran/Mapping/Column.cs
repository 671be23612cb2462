using System;

namespace IxvoTran.Mapping
{
   /// <summary>
   /// Describes one field of a dBase table: its name, type code, byte width and where its value
   /// starts inside a row.
   /// </summary>
   public class Column
   {
      internal Column()
      {
      }


      public override string ToString()
      {
         return Name;
      }


      /// <summary>
      /// Gets the name of the column.
      /// </summary>
      public string Name { get; internal set; }


      /// <summary>
      /// Gets the type of the column.
      /// </summary>
      public ColumnType Type { get; internal set; }


      /// <summary>
      /// Gets the maximum length of values in the column.
      /// </summary>
      public int Length { get; internal set; }


      /// <summary>
      /// Gets or sets the number of decimals in number columns.
      /// </summary>
      public byte Decimals { get; set; }
      

      /// <summary>
      /// Byte offset of this column's value from the start of a row; offset 0 is the deletion flag,
      /// so the first column starts at 1.
      /// </summary>
      internal int DataOffset { get; set; }


      /// <summary>
      /// Maps a dBase field type letter to a ColumnType, case-insensitively; any other letter
      /// throws NotSupportedException.
      /// </summary>
      internal static ColumnType ParseTypeCode(char c)
      {
         switch (char.ToUpper(c))
         {
            case 'C': return ColumnType.Character;
            case 'N': return ColumnType.Number;
            case 'L': return ColumnType.Boolean;
            case 'D': return ColumnType.Date;
            case 'M': return ColumnType.Memo;
            case 'B': return ColumnType.Binary;
            case 'F': return ColumnType.FloatingPoint;
            case 'I': return ColumnType.Integer;
            default:
               throw new NotSupportedException("Column type " + c);
         }
      }


      /// <summary>
      /// Inverse of ParseTypeCode; an unknown type yields a zero byte, which ParseTypeCode would
      /// reject on reading back.
      /// </summary>
      internal static char FormatTypeCode(ColumnType type)
      {
         switch (type)
         {
            case ColumnType.Character: return 'C';
            case ColumnType.Number: return 'N';
            case ColumnType.Boolean: return 'L';
            case ColumnType.Date: return 'D';
            case ColumnType.Memo: return 'M';
            case ColumnType.Binary: return 'B';
            case ColumnType.FloatingPoint: return 'F';
            case ColumnType.Integer: return 'I';

            default: return '\0';
         }
      }
   }
}
