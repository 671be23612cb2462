/*
 * Splits a free rectangle (SecondRect) around an area inside it (FirstRect) into at most four
 * pieces, returned in the order right, below, left, above. AdditionalGraphProperty.Divider sets
 * FirstRect to a node's overlap with a free rectangle and SecondRect to that rectangle. The
 * vertical split keeps full-height side columns and cuts the middle column. The horizontal split
 * keeps full-width top and bottom bands and cuts the middle band. Each kept piece is also appended
 * to a list in the node's data under a key for that side.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Windows.Foundation;
namespace IxvoTran.Layout
{
   internal class Obstacle
   {
      private Rect m_FirstRect;
      private Rect m_SecondRect;
      /// <summary>
      /// Both rectangles start empty and must be set before either estimate method runs.
      /// </summary>
      public Obstacle()
      {
         m_SecondRect = Rect.Empty;
         m_FirstRect = Rect.Empty;
      }
      /// <summary>
      /// For SecondRect (0,0,100,50), FirstRect (40,10,20,20) and division 1, the pieces are right
      /// (60,0,40,50), below (40,30,20,20), left (0,0,40,50) and above (40,0,20,10). Together they
      /// tile SecondRect minus FirstRect.
      /// </summary>
      public List<object> EstimateVerticalBounds(INode firstNode, double division)
      {
         object o;
         List<object> list = new List<object>();
         List<object> list2 = new List<object>();
         // Math.Max turns a gap of zero or less into a width of exactly division, which the strict
         // test below rejects, so a side with no room yields no piece.
         Rect rect = new Rect(FirstRect.Right, SecondRect.Y, Math.Max(division, SecondRect.Right - FirstRect.Right), SecondRect.Height);
         if (rect.Width > division && rect.Height > division)
         {
            list2.Add(rect);
            // The node's existing list for this side is extended, or a new list is started when
            // the key is absent. A rectangle already listed is not added twice.
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37443), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect))
            {
               list.Add(rect);
            }
            // Writing the list back attaches a newly created list to the node.
            DataOperations.SetData(firstNode, Strings.Get(37443), list);
         }
         Rect rect2 = new Rect(FirstRect.X, FirstRect.Bottom, FirstRect.Width, Math.Max(division, SecondRect.Bottom - FirstRect.Bottom));
         if (rect2.Height > division && rect2.Width > division)
         {
            list2.Add(rect2);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37433), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect2))
            {
               list.Add(rect2);
            }
            DataOperations.SetData(firstNode, Strings.Get(37433), list);
         }
         Rect rect3 = new Rect(SecondRect.X, SecondRect.Y, Math.Max(division, FirstRect.Left - SecondRect.X), SecondRect.Height);
         if (rect3.Width > division && rect3.Height > division)
         {
            list2.Add(rect3);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37428), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect3))
            {
               list.Add(rect3);
            }
            DataOperations.SetData(firstNode, Strings.Get(37428), list);
         }
         Rect rect4 = new Rect(FirstRect.X, SecondRect.Y, FirstRect.Width, Math.Max(division, FirstRect.Top - SecondRect.Y));
         if (rect4.Height > division && rect4.Width > division)
         {
            list2.Add(rect4);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37427), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect4))
            {
               list.Add(rect4);
            }
            DataOperations.SetData(firstNode, Strings.Get(37427), list);
         }
         return list2;
      }
      /// <summary>
      /// With the same inputs as the vertical example, the horizontal split gives right
      /// (60,10,40,20), below (0,30,100,20), left (0,10,40,20) and above (0,0,100,10).
      /// </summary>
      public List<object> EstimateHorizontalBounds(INode firstNode, double division)
      {
         object o;
         List<object> list = new List<object>();
         List<object> list2 = new List<object>();
         Rect rect = new Rect(FirstRect.Right, FirstRect.Y, Math.Max(division, SecondRect.Right - FirstRect.Right), FirstRect.Height);
         if (rect.Width > division && rect.Height > division)
         {
            list2.Add(rect);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37423), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect))
            {
               list.Add(rect);
            }
            DataOperations.SetData(firstNode, Strings.Get(37423), list);
         }
         // The below band spans SecondRect's full width, from FirstRect's bottom down to
         // SecondRect's bottom.
         Rect rect2 = new Rect(SecondRect.X, FirstRect.Bottom, SecondRect.Width, Math.Max(division, SecondRect.Bottom - FirstRect.Bottom));
         if (rect2.Height > division && rect2.Width > division)
         {
            list2.Add(rect2);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37413), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect2))
            {
               list.Add(rect2);
            }
            DataOperations.SetData(firstNode, Strings.Get(37413), list);
         }
         Rect rect3 = new Rect(SecondRect.X, FirstRect.Y, Math.Max(division, FirstRect.Left - SecondRect.X), FirstRect.Height);
         if (rect3.Width > division && rect3.Height > division)
         {
            list2.Add(rect3);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37408), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect3))
            {
               list.Add(rect3);
            }
            DataOperations.SetData(firstNode, Strings.Get(37408), list);
         }
         Rect rect4 = new Rect(SecondRect.X, SecondRect.Y, SecondRect.Width, Math.Max(division, FirstRect.Top - SecondRect.Y));
         if (rect4.Height > division && rect4.Width > division)
         {
            list2.Add(rect4);
            if (!DataOperations.TryGetData(firstNode, Strings.Get(37407), out o))
            {
               list = new List<object>();
            }
            else
            {
               list = (List<object>)o;
            }
            if (list.Count == 0 || !list.Contains(rect4))
            {
               list.Add(rect4);
            }
            DataOperations.SetData(firstNode, Strings.Get(37407), list);
         }
         return list2;
      }
      /// <summary>
      /// The area cut out of SecondRect; its edges bound every piece.
      /// </summary>
      public Rect FirstRect
      {
         get
         {
            return m_FirstRect;
         }
         set
         {
            m_FirstRect = value;
         }
      }
      /// <summary>
      /// The rectangle being split; the pieces cover what remains of it outside FirstRect.
      /// </summary>
      public Rect SecondRect
      {
         get
         {
            return m_SecondRect;
         }
         set
         {
            m_SecondRect = value;
         }
      }
   }
}
