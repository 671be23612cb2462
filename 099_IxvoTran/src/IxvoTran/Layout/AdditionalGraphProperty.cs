/*
 * Splits OriginalBounds into free rectangles that avoid the node bounds in NodeBoundsList, once
 * per direction, and keeps the pieces. CalculatingDividedBoundsLists runs Divider twice. Each run
 * rebuilds m_BoundsList from OriginalBounds alone, cuts every free rectangle that overlaps a node
 * into pieces through Obstacle, and records which nodes touch each piece. Each pass's list is
 * sorted, appended to DividedBoundsList and stored as an InfoArray in ArrayCollection. Divider
 * pairs NodeBoundsList[j] with m_DividedMap[j], and reads OriginalBounds, so both lists and
 * OriginalBounds must be set before the passes run.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Windows.Foundation;
namespace IxvoTran.Layout
{
   internal partial class AdditionalGraphProperty
   {
      private double m_Margin;
      private double m_Left;
      private double m_Top;
      private double m_Right;
      private double m_Bottom;
      private double m_DivisionMargin;
      private double m_DivisionLeft;
      private double m_DivisionTop;
      private double m_DivisionRight;
      private double m_DivisionBottom;
      private double m_OriginXShift;
      private double m_OriginYShift;
      private double m_OriginAngle;
      /// <summary>
      /// Nodes being divided around; Divider sorts this object and takes m_DividedMap[j] as the
      /// node for the j-th entry of m_NodeBoundsList.
      /// </summary>
      private NodeCollection m_DividedMap;
      /// <summary>
      /// Pieces from every Divider pass, appended in turn, so after both passes it holds the first
      /// pass's list followed by the second's.
      /// </summary>
      private List<object> m_DividedBoundsList;
      /// <summary>
      /// Data keys whose values Divider treats as lists of rectangle references to redirect when a
      /// rectangle is split; other keys on a node are left alone.
      /// </summary>
      private List<object> m_ObstaclesReferenceList = new List<object>();
      /// <summary>
      /// Ten key strings copied into m_ObstaclesReferenceList by the parameterless constructor; the
      /// other constructor swaps in a different array before copying.
      /// </summary>
      private string[] m_ObstacleReference = new string[]{Strings.Get(37659), Strings.Get(37642), Strings.Get(37633), Strings.Get(37621), Strings.Get(37619), Strings.Get(37614), Strings.Get(37610), Strings.Get(37596), Strings.Get(37585), Strings.Get(37572)};
      private Rect m_InitialBounds = Rect.Empty;
      private Rect m_OriginalBounds = Rect.Empty;
      /// <summary>
      /// Working list of free rectangles; each Divider call replaces it with a new list seeded with
      /// m_OriginalBounds.
      /// </summary>
      private List<object> m_BoundsList = new List<object>();
      /// <summary>
      /// Node rectangles, expected to match m_DividedMap one to one once both are sorted in the
      /// same Y-then-X order.
      /// </summary>
      private List<object> m_NodeBoundsList = new List<object>();
      /// <summary>
      /// Holds one InfoArray per pass: the first pass's list goes in YArrays, the second's in
      /// XArrays.
      /// </summary>
      private InfoTensor m_ArrayCollection = new InfoTensor();
      /// <summary>
      /// Leaves m_DividedMap as an empty NodeCollection and divides nothing; the ten default keys
      /// become the obstacle reference list.
      /// </summary>
      public AdditionalGraphProperty()
      {
         m_Margin = 0;
         m_Left = 0;
         m_Top = 0;
         m_Right = 0;
         m_Bottom = 0;
         m_DivisionMargin = 0;
         m_DivisionLeft = 0;
         m_DivisionTop = 0;
         m_DivisionRight = 0;
         m_DivisionBottom = 0;
         m_BoundsList = new List<object>();
         m_NodeBoundsList = new List<object>();
         m_DividedMap = new NodeCollection();
         m_OriginXShift = 0f;
         m_OriginYShift = 0f;
         m_OriginAngle = 0;
         m_DividedBoundsList = new List<object>();
         m_ObstaclesReferenceList.AddRange(m_ObstacleReference);
      }
      /// <summary>
      /// Keeps nc by reference, not as a copy, so Divider's Sort calls act on the caller's
      /// collection.
      /// </summary>
      public AdditionalGraphProperty(NodeCollection nc, Size size)
      {
         m_ObstaclesReferenceList = new List<object>();
         m_ObstacleReference = new string[]{Strings.Get(37560), Strings.Get(37547), Strings.Get(37542), Strings.Get(37530), Strings.Get(37520), Strings.Get(37519), Strings.Get(37515), Strings.Get(37501), Strings.Get(37494), Strings.Get(37477)};
         m_InitialBounds = Rect.Empty;
         m_OriginalBounds = Rect.Empty;
         m_BoundsList = new List<object>();
         m_NodeBoundsList = new List<object>();
         m_ArrayCollection = new InfoTensor();
         m_Margin = 0;
         m_Left = 0;
         m_Top = 0;
         m_Right = 0;
         m_Bottom = 0;
         m_DivisionMargin = 0;
         m_DivisionLeft = 0;
         m_DivisionTop = 0;
         m_DivisionRight = 0;
         m_DivisionBottom = 0;
         m_BoundsList = new List<object>();
         m_NodeBoundsList = new List<object>();
         m_DividedBoundsList = new List<object>();
         m_DividedMap = nc;
         m_OriginXShift = 0;
         m_OriginYShift = 0;
         m_OriginAngle = 0;
         m_ObstaclesReferenceList.AddRange(m_ObstacleReference);
         // Initialize runs after every reset above, so those resets cannot overwrite anything it
         // sets.
         Initialize(m_DividedMap, size.Width, size.Height);
      }
      /// <summary>
      /// Returns the smallest gap between either end of span A..A1 and either end of span B..B1.
      /// For A 0..10 and B 15..30 the four gaps are 15, 30, 5 and 20, giving 5. Overlapping spans
      /// are not treated specially: 0..10 against 5..20 also gives 5, not 0.
      /// </summary>
      private double DistanceBetweenRectangles(double A, double A1, double B, double B1)
      {
         return Math.Min(Math.Min(Math.Abs(A - B), Math.Abs(A - B1)), Math.Min(Math.Abs(A1 - B), Math.Abs(A1 - B1)));
      }
      /// <summary>
      /// Takes the smaller of the edge gaps along X and along Y. For (0,0,10,10) and (15,3,10,10),
      /// X gives 5 and Y gives min(3, 13, 7, 3) = 3, so the result is 3.
      /// </summary>
      private double MinimalBoundsDistance(Rect A, Rect B)
      {
         double num2 = DistanceBetweenRectangles(A.X, A.Right, B.X, B.Right);
         double num = DistanceBetweenRectangles(A.Y, A.Bottom, B.Y, B.Bottom);
         double result = Math.Min(num2, num);
         return result;
      }
      private void CalculatingDividedBoundsLists()
      {
         // The first pass's pieces are sorted with YBoundsComparer GlobalInverse, which puts the
         // largest Y first and breaks ties by the largest X.
         bool flag = this.Divider(Strings.Get(37465), 1);
         m_BoundsList.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.GlobalInverse));
         m_DividedBoundsList.AddRange(m_BoundsList);
         InfoArray infoArray = new InfoArray();
         // The InfoArray keeps this exact list instance. It stays intact because the next Divider
         // call assigns a new list to m_BoundsList instead of clearing this one.
         infoArray.Items = m_BoundsList;
         m_ArrayCollection.YArrays.Add(infoArray);
         flag = this.Divider(Strings.Get(37463), 1);
         // The second pass's pieces are ordered by XBoundsComparer Ascending before they are
         // appended.
         m_BoundsList.Sort(new XBoundsComparer(XBoundsComparer.SortOrder.Ascending));
         m_DividedBoundsList.AddRange(m_BoundsList);
         infoArray = new InfoArray();
         infoArray.Items = m_BoundsList;
         m_ArrayCollection.XArrays.Add(infoArray);
      }
      /// <summary>
      /// Cuts the free area around each node for one direction and returns true. It returns false
      /// as soon as direction matches neither compared string, leaving m_BoundsList partly divided.
      /// division is the size a piece's sides must exceed, and the margin used when matching pieces
      /// back to nodes.
      /// </summary>
      private bool Divider(string direction, double division)
      {
         m_BoundsList = new List<object>();
         m_BoundsList.Add(m_OriginalBounds);
         // Maps each free rectangle to the nodes found overlapping it; this decides whose Data is
         // updated when that rectangle is later split.
         Hashtable boundsNodes = new Hashtable();
         List<object> list = new List<object>();
         List<object> list2 = new List<object>();
         bool changed = false;
         // Both sorts use the same order, larger Y first and then larger X. NodeBoundsList[j] and
         // m_DividedMap[j] therefore describe the same node as long as the two hold the same
         // rectangles. Nodes are processed bottom-most first.
         m_NodeBoundsList.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.GlobalInverse));
         m_DividedMap.Sort(new YBoundsNodeComparer(YBoundsNodeComparer.SortOrder.GlobalInverse));
         for (int j = 0; j < m_NodeBoundsList.Count; j++)
         {
            Rect node = (Rect)m_NodeBoundsList[j];
            // Overlapping rectangles are gathered first because the split below removes and adds
            // entries in m_BoundsList, which must not change while the foreach over it is running.
            List<object> tempList = new List<object>();
            foreach (Rect rect in m_BoundsList)
            {
               Rect intersection = rect;
               intersection.Intersect(node);
               // Only an empty or zero-by-zero overlap is skipped. An overlap with zero width but
               // some height, or the reverse, still counts, so the rectangle is split and the node
               // recorded.
               if (intersection.IsEmpty || intersection.Width == 0 && intersection.Height == 0)
               {
                  continue;
               }
               tempList.Add(rect);
               if (Interop.ContainsKey<object, object>(boundsNodes, rect))
               {
                  list = (List<object>)boundsNodes[rect];
               }
               else
               {
                  list = new List<object>();
               }
               list.Add(m_DividedMap[j]);
               boundsNodes[rect] = list;
            }
            foreach (Rect nrect in tempList)
            {
               Rect rect2 = node;
               rect2.Intersect(nrect);
               Obstacle obstacle = new Obstacle();
               obstacle.FirstRect = rect2;
               // Rect.Empty has negative-infinite width and height, so this test skips just the
               // empty overlaps.
               if (rect2.IsEmpty && rect2.Width < division && rect2.Height < division)
               {
                  continue;
               }
               obstacle.SecondRect = nrect;
               // The split rectangle leaves the working list, and its pieces take its place below.
               m_BoundsList.Remove(obstacle.SecondRect);
               if (direction == Strings.Get(37452))
               {
                  list2 = obstacle.EstimateHorizontalBounds(m_DividedMap[j], division);
               }
               else if (direction == Strings.Get(37450))
               {
                  list2 = obstacle.EstimateVerticalBounds(m_DividedMap[j], division);
               }
               else
               {
                  return false;
               }
               // A piece that an earlier split already added is not added again, but node j is
               // still recorded as touching it.
               foreach (Rect node2 in list2)
               {
                  if (!m_BoundsList.Contains(node2))
                  {
                     m_BoundsList.Add(node2);
                  }
                  if (Interop.ContainsKey<object, object>(boundsNodes, node2))
                  {
                     list = (List<object>)boundsNodes[node2];
                  }
                  else
                  {
                     list = new List<object>();
                  }
                  if (!list.Contains(m_DividedMap[j]))
                  {
                     list.Add(m_DividedMap[j]);
                  }
                  boundsNodes[node2] = list;
               }
               // The owners of the old rectangle are every node recorded against it, not only node
               // j, so Data entries of earlier nodes are redirected too.
               if (Interop.ContainsKey<object, object>(boundsNodes, nrect))
               {
                  // changed is reset for each split rectangle and becomes true once any owner's
                  // key takes a new piece.
                  changed = false;
                  list = (List<object>)boundsNodes[nrect];
                  for (int i = 0; i < list.Count; i++)
                  {
                     if (list[i] is INode)
                     {
                        IDictionary<object, object> pdata = (list[i] as INode).Data;
                        Rect odata = (list[i] as INode).Bounds;
                        foreach (KeyValuePair<object, object> entry in new Hashtable(pdata))
                        {
                           bool keyChanged = false;
                           if (!ObstaclesReferenceList.Contains(entry.Key))
                           {
                              continue;
                           }
                           List<object> references = (List<object>)entry.Value;
                           if (!references.Contains(nrect))
                           {
                              continue;
                           }
                           foreach (Rect newRect in list2)
                           {
                              Rect overlap = newRect;
                              // The search area starts division to the left of and above the node,
                              // but adding division to Width and Height brings its right and
                              // bottom edges back to the node's own. For node (10,10,20,20) and
                              // division 1 the area is (9,9,21,21), ending at 30.
                              Rect area = new Rect(odata.X - division, odata.Y - division, odata.Width + division, odata.Height + division);
                              overlap.Intersect(area);
                              // A piece is skipped when it misses that area or is already
                              // referenced under this key.
                              if (overlap.IsEmpty || overlap.Width == 0 && overlap.Height == 0 || references.Contains(newRect))
                              {
                                 continue;
                              }
                              references.Add(newRect);
                              changed = true;
                              keyChanged = true;
                              List<object> owners;
                              if (Interop.ContainsKey<object, object>(boundsNodes, newRect))
                              {
                                 owners = (List<object>)boundsNodes[newRect];
                              }
                              else
                              {
                                 owners = new List<object>();
                              }
                              // The owner is recorded against the new piece, so a later split of
                              // that piece also redirects this node's references.
                              if (owners.Count == 0 || !owners.Contains(list[i]))
                              {
                                 owners.Add(list[i]);
                                 boundsNodes[newRect] = owners;
                              }
                           }
                           // nrect is dropped only for a key that received a piece.
                           if (keyChanged)
                           {
                              references.Remove(nrect);
                              if (list[i] is INode)
                              {
                                 (list[i] as INode).Data[entry.Key] = references;
                              }
                           }
                        }
                     }
                  }
                  // The old rectangle leaves the table only when at least one owner took a new
                  // piece; otherwise its entry stays.
                  if (changed)
                  {
                     boundsNodes.Remove(nrect);
                  }
               }
               else
               {
                  changed = false;
               }
            }
         }
         return true;
      }
      /// <summary>
      /// Holds the keys Divider matches against node Data; replacing the list changes which entries
      /// get redirected.
      /// </summary>
      public List<object> ObstaclesReferenceList
      {
         get
         {
            return m_ObstaclesReferenceList;
         }
         set
         {
            m_ObstaclesReferenceList = value;
         }
      }
      /// <summary>
      /// CalculatingDividedBoundsLists appends to this list without clearing it, so each further
      /// call adds both passes again.
      /// </summary>
      public List<object> DividedBoundsList
      {
         get
         {
            return m_DividedBoundsList;
         }
         set
         {
            m_DividedBoundsList = value;
         }
      }
      public InfoTensor ArrayCollection
      {
         get
         {
            return m_ArrayCollection;
         }
         set
         {
            m_ArrayCollection = value;
         }
      }
      /// <summary>
      /// Divider reads this list and sorts it; it must correspond to m_DividedMap entry for entry.
      /// </summary>
      public List<object> NodeBoundsList
      {
         get
         {
            return m_NodeBoundsList;
         }
         set
         {
            m_NodeBoundsList = value;
         }
      }
      public Rect InitialBounds
      {
         get
         {
            return m_InitialBounds;
         }
         set
         {
            m_InitialBounds = value;
         }
      }
      /// <summary>
      /// Each Divider pass starts its working list from this rectangle.
      /// </summary>
      public Rect OriginalBounds
      {
         get
         {
            return m_OriginalBounds;
         }
         set
         {
            m_OriginalBounds = value;
         }
      }
      public double OriginAngle
      {
         get
         {
            return m_OriginAngle;
         }
         set
         {
            m_OriginAngle = value;
         }
      }
      /// <summary>
      /// Margin, the side and division values, and the origin shift and angle are stored and
      /// returned unchanged; no method here reads them, and both constructors set them to zero.
      /// </summary>
      public double Margin
      {
         get
         {
            return m_Margin;
         }
         set
         {
            m_Margin = value;
         }
      }
      public double Left
      {
         get
         {
            return m_Left;
         }
         set
         {
            m_Left = value;
         }
      }
      public double Top
      {
         get
         {
            return m_Top;
         }
         set
         {
            m_Top = value;
         }
      }
      public double Right
      {
         get
         {
            return m_Right;
         }
         set
         {
            m_Right = value;
         }
      }
      public double Bottom
      {
         get
         {
            return m_Bottom;
         }
         set
         {
            m_Bottom = value;
         }
      }
      public double DivisionMargin
      {
         get
         {
            return m_DivisionMargin;
         }
         set
         {
            m_DivisionMargin = value;
         }
      }
      public double DivisionLeft
      {
         get
         {
            return m_DivisionLeft;
         }
         set
         {
            m_DivisionLeft = value;
         }
      }
      public double DivisionTop
      {
         get
         {
            return m_DivisionTop;
         }
         set
         {
            m_DivisionTop = value;
         }
      }
      public double DivisionRight
      {
         get
         {
            return m_DivisionRight;
         }
         set
         {
            m_DivisionRight = value;
         }
      }
      public double DivisionBottom
      {
         get
         {
            return m_DivisionBottom;
         }
         set
         {
            m_DivisionBottom = value;
         }
      }
      public double OriginXShift
      {
         get
         {
            return m_OriginXShift;
         }
         set
         {
            m_OriginXShift = value;
         }
      }
      public double OriginYShift
      {
         get
         {
            return m_OriginYShift;
         }
         set
         {
            m_OriginYShift = value;
         }
      }
   }
}
