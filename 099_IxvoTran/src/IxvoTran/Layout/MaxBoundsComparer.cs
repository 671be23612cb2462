/*
 * Orders rectangles, InfoArray values and nodes by area, width or height, taking each item's
 * rectangle from Bounds, from gpy or from the Rect itself.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Windows.Foundation;
namespace IxvoTran.Layout
{
   internal class MaxBoundsComparer : IComparer<object>
   {
      private SortOrder m_sortOrder;
      public MaxBoundsComparer()
      {
         m_sortOrder = SortOrder.Ascending;
      }
      public MaxBoundsComparer(SortOrder sortOrder)
      {
         m_sortOrder = sortOrder;
      }
      /// <summary>
      /// The same reference gives 0, and null sorts first. An item of any other type makes the
      /// result -1, whichever side it is on. rect belongs to y and rect2 to x, so comparing x's
      /// value to y's gives ascending order. With Ascending, an x of 2 by 3 (area 6) against a y of
      /// 4 by 4 (area 16) gives a negative result, and x goes first.
      /// </summary>
      public int Compare(object x, object y)
      {
         if (x == y)
         {
            return 0;
         }
         if (x == null)
         {
            return -1;
         }
         if (y == null)
         {
            return 1;
         }
         if (!(y is Rect) && !(y is InfoArray) && !(y is INode))
         {
            return -1;
         }
         if (!(x is Rect) && !(x is InfoArray) && !(x is INode))
         {
            return -1;
         }
         Rect rect;
         if (y is INode)
         {
            rect = (y as INode).Bounds;
         }
         else if (y is InfoArray)
         {
            rect = (y as InfoArray).gpy;
         }
         else if (y is Rect)
         {
            rect = (Rect)y;
         }
         else
         {
            rect = Rect.Empty;
         }
         Rect rect2;
         if (x is INode)
         {
            rect2 = (x as INode).Bounds;
         }
         else if (x is InfoArray)
         {
            rect2 = (x as InfoArray).gpy;
         }
         else if (x is Rect)
         {
            rect2 = (Rect)x;
         }
         else
         {
            rect2 = Rect.Empty;
         }
         double in0 = rect.Width * rect.Height;
         double in1 = rect2.Width * rect2.Height;
         if (m_sortOrder == SortOrder.Ascending)
         {
            return Comparer<object>.Default.Compare(in1, in0);
         }
         if (m_sortOrder == SortOrder.Descending)
         {
            return Comparer<object>.Default.Compare(in0, in1);
         }
         // The descending modes compare y's value to x's, so a wider x gets a negative result and
         // goes first.
         if (m_sortOrder == SortOrder.WidthDescending)
         {
            return Comparer<object>.Default.Compare(rect.Width, rect2.Width);
         }
         if (m_sortOrder == SortOrder.WidthAscending)
         {
            return Comparer<object>.Default.Compare(rect2.Width, rect.Width);
         }
         if (m_sortOrder == SortOrder.HeightDescending)
         {
            return Comparer<object>.Default.Compare(rect.Height, rect2.Height);
         }
         // HeightAscending, and any mode not matched above, falls through to ascending height.
         return Comparer<object>.Default.Compare(rect2.Height, rect.Height);
      }
      public enum SortOrder
      {
         Ascending,
         Descending,
         WidthDescending,
         WidthAscending,
         HeightDescending,
         HeightAscending
      }
   }
}
