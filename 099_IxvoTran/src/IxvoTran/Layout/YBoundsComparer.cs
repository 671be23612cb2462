/*
 * Orders rectangles, InfoArray values and nodes by top edge and then left edge. Both are rounded
 * to two decimals, so near-equal values such as 10.004 and 10.001 count as equal and X decides.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Windows.Foundation;
namespace IxvoTran.Layout
{
   internal class YBoundsComparer : IComparer<object>
   {
      private SortOrder m_SortOrder;
      public YBoundsComparer()
      {
         m_SortOrder = SortOrder.GlobalInverse;
      }
      public YBoundsComparer(SortOrder sortOrder)
      {
         m_SortOrder = sortOrder;
      }
      /// <summary>
      /// Null and type handling match MaxBoundsComparer. With GlobalInverse, y's Y is compared
      /// against x's, so larger Y comes first: x at Y 10 against y at Y 20 gives a positive result,
      /// and x goes after y. Global reverses the Y order. In both modes equal Y falls back to y's X
      /// against x's, which puts larger X first.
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
         double in0 = Math.Round(rect.X, 2);
         double in1 = Math.Round(rect2.X, 2);
         double in2 = Math.Round(rect.Y, 2);
         double in3 = Math.Round(rect2.Y, 2);
         if (m_SortOrder == SortOrder.GlobalInverse)
         {
            if (in2 == in3)
            {
               return Comparer<object>.Default.Compare(in0, in1);
            }
            return Comparer<object>.Default.Compare(in2, in3);
         }
         if (in2 == in3)
         {
            return Comparer<object>.Default.Compare(in0, in1);
         }
         return Comparer<object>.Default.Compare(in3, in2);
      }
      /// <summary>
      /// GlobalInverse is the default and is the order Divider uses.
      /// </summary>
      public enum SortOrder
      {
         GlobalInverse,
         Global
      }
   }
}
