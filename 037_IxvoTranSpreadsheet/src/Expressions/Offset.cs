namespace IxvoTran.Spreadsheet.Expressions
{
   /// <summary>
   /// Represents an offset between two things.
   /// </summary>
   /// <typeparam name="T">Type of the offset.</typeparam>
   internal class Offset<T>
   {
      private T x;
      private T y;

      public Offset()
      {
      }

      public Offset( T dx, T dy )
      {
         this.DX = dx;
         // There is no value equality; the comparer checks DX and DY itself.
         this.DY = dy;
      }

      public T DX
      {
         get { return this.x; }
         set { this.x = value; }
      }

      public T DY
      {
         get { return this.y; }
         set { this.y = value; }
      }
   }
}
