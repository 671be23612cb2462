/*
 * Holds a row index, a column span and a height as four plain integers, which callers read and
 * write through matching properties.
 */
using B;
using C;

namespace A
{
   internal class RowHeightRecord : ZDX
   {
      // Fields
      private int row;
      /// <summary>
      /// The setters accept any int, so nothing here keeps fromColumn at or below toColumn or
      /// rejects negative values.
      /// </summary>
      private int fromColumn;
      private int toColumn;
      private int rowHeight;

      // Properties
      public int Row {
         get {
            return this.row;
         }
         set {
            this.row = value;
         }
      }
      public int FromColumn {
         get {
            return this.fromColumn;
         }
         set {
            this.fromColumn = value;
         }
      }
      public int ToColumn {
         get {
            return this.toColumn;
         }
         set {
            this.toColumn = value;
         }
      }
      public int RowHeight {
         get {
            return this.rowHeight;
         }
         set {
            this.rowHeight = value;
         }
      }
   }
}
