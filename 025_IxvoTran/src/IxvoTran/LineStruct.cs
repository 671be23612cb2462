namespace IxvoTran
{
   using System.Windows;

   /// <summary>
   /// A structure representing a line.
   /// </summary>
   internal struct LineStruct
   {
      /// <summary>
      /// Starting point of the line.
      /// </summary>
      internal Point Start;

      /// <summary>
      /// End point of the line.
      /// </summary>
      internal Point End;

      /// <summary>
      /// Initializes a new instance of the <see cref="LineStruct"/> structure.
      /// </summary>
      /// <param name="start">
      /// Start point of the line.
      /// </param>
      /// <param name="end">
      /// End point of the line.
      /// </param>
      internal LineStruct(Point start, Point end)
      {
         // Points are stored as given with no check, so equal points make a zero-length segment;
         // the fields stay writable per struct copy.
         this.Start = start;
         this.End = end;
      }
   }
}
