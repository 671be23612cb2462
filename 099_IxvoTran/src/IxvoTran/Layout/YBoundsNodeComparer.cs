/*
 * Orders nodes exactly as YBoundsComparer orders rectangles, reading each node's Bounds. A node
 * collection and a list of the same nodes' bounds, sorted in the same mode, therefore end up in
 * matching order, as Divider requires.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Windows.Foundation;
namespace IxvoTran.Layout
{
   internal class YBoundsNodeComparer : IComparer<INode>
   {
      private SortOrder m_SortOrder;
      public YBoundsNodeComparer()
      {
         m_SortOrder = SortOrder.GlobalInverse;
      }
      public YBoundsNodeComparer(SortOrder sortOrder)
      {
         m_SortOrder = sortOrder;
      }
      /// <summary>
      /// Nodes are compared by reference first, and null sorts first. With GlobalInverse, larger
      /// rounded Y comes first and ties put larger X first; Global puts smaller Y first.
      /// </summary>
      public int Compare(INode x, INode y)
      {
         if ((object)x == (object)y)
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
         Rect rect3 = y.Bounds;
         Rect rect4 = x.Bounds;
         double in0 = Math.Round(rect3.X, 2);
         double in1 = Math.Round(rect4.X, 2);
         double in2 = Math.Round(rect3.Y, 2);
         double in3 = Math.Round(rect4.Y, 2);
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
      public enum SortOrder
      {
         GlobalInverse,
         Global
      }
   }
}
