/*
 * Pairs a link with a reference string and records, for each end of its control points, whether
 * the end segment is vertical or horizontal. It also finds a coordinate of the first control point
 * that RectangleOperations.ajs accepts for a given rectangle.
 */
using IxvoTran.Diagramming;
using Windows.Foundation;
namespace IxvoTran.Layout
{
   internal class LinkInfo
   {
      public ILink m_ILink;
      public string m_LinkPointReferenceString;
      public int m_FirstIndexVertical;
      public int m_FirstIndexHorizontal;
      public int m_LastIndexVertical;
      public int m_LastIndexHorizontal;
      public LinkInfo()
      {
      }
      /// <summary>
      /// Needs at least two control points. The first indexes start at 0 and move to 1 when the
      /// first segment is not vertical (X changes) or not horizontal (Y changes); the last indexes
      /// start at the point count n and drop to n - 1 in the same way. For (0,0), (0,5), (4,5) the
      /// values are FirstIndexVertical 0, FirstIndexHorizontal 1, LastIndexVertical 2 and
      /// LastIndexHorizontal 3.
      /// </summary>
      public LinkInfo(ILink linkItem, string referenceValue)
      {
         m_ILink = linkItem;
         m_LinkPointReferenceString = referenceValue;
         int n = linkItem.ControlPoints.Count;
         m_FirstIndexVertical = 0;
         m_FirstIndexHorizontal = 0;
         m_LastIndexVertical = n;
         m_LastIndexHorizontal = n;
         if (m_ILink.ControlPoints[0].X != m_ILink.ControlPoints[1].X)
         {
            m_FirstIndexVertical = 1;
         }
         if (m_ILink.ControlPoints[0].Y != m_ILink.ControlPoints[1].Y)
         {
            m_FirstIndexHorizontal = 1;
         }
         if (m_ILink.ControlPoints[m_ILink.ControlPoints.Count - 1].X != m_ILink.ControlPoints[m_ILink.ControlPoints.Count - 2].X)
         {
            m_LastIndexVertical = n - 1;
         }
         if (m_ILink.ControlPoints[m_ILink.ControlPoints.Count - 1].Y != m_ILink.ControlPoints[m_ILink.ControlPoints.Count - 2].Y)
         {
            m_LastIndexHorizontal = n - 1;
         }
      }
      /// <summary>
      /// Checks the interior points in order, then the last point, then the first. It returns X
      /// when vertical equals the compared string and Y otherwise, and 0 when no point passes.
      /// </summary>
      public double PropertyExtremeValue(Rect nRect, string vertical)
      {
         Point point;
         for (int num = 1; num < m_ILink.ControlPoints.Count - 1; num++)
         {
            point = m_ILink.ControlPoints[num];
            if (RectangleOperations.ajs(nRect, point))
            {
               if (vertical == Strings.Get(37403))
               {
                  return point.X;
               }
               return point.Y;
            }
         }
         point = m_ILink.ControlPoints[m_ILink.ControlPoints.Count - 1];
         if (RectangleOperations.ajs(nRect, point))
         {
            if (vertical == Strings.Get(37403))
            {
               return point.X;
            }
            return point.Y;
         }
         point = m_ILink.ControlPoints[0];
         if (RectangleOperations.ajs(nRect, point))
         {
            if (vertical == Strings.Get(37403))
            {
               return point.X;
            }
            return point.Y;
         }
         return 0;
      }
   }
}
