/*
 * Provides the data structures for the smart link router. SmartNode is a search-tree node that
 * holds a PF, angle and cost fields, and parent and child links. Nodes are ordered by centerAngle
 * and then by the left and top of the point's DRect. PriorityQueue is a one-based binary min-heap
 * that orders items either with a supplied comparer or through their own IComparable. LinkRoute
 * and LinkSegment describe a routed link as a list of segments. SegmentPositionComparer sorts
 * those segments by height, and SegmentOrderComparer sorts them by the offsets and heights of
 * their neighbouring segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Represents a node of the smart routing search tree.
    /// </summary>
    internal class SmartNode : IComparable
    {
        /// <summary>
        /// A new node starts as a parentless leaf; its angle and cost fields start at zero.
        /// </summary>
        public SmartNode(PF point)
        {
            Point = point;
            Leaf = true;
            Parent = null;
        }

        /// <summary>
        /// Compares this smart route node to another object.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (!(obj is SmartNode))
            {
                throw new ArgumentException(EZQ.K(30957), EZQ.K(3084));
            }

            SmartNode node = obj as SmartNode;
            if (this == node)
            {
                return 0; // a node is always equal to itself
            }

            // The order is centerAngle first, then DRect.Left, then DRect.Top. Two distinct nodes
            // that are equal in all three compare as 0.
            if (centerAngle > node.centerAngle)
            {
                return 1;
            }

            if (centerAngle < node.centerAngle)
            {
                return -1;
            }

            if (Point.DRect.Left > node.Point.DRect.Left)
            {
                return 1;
            }

            if (Point.DRect.Left < node.Point.DRect.Left)
            {
                return -1;
            }

            if (Point.DRect.Top > node.Point.DRect.Top)
            {
                return 1;
            }

            if (Point.DRect.Top < node.Point.DRect.Top)
            {
                return -1;
            }

            return 0;
        }

        internal PF Point;
        internal double centerAngle;
        internal double cost;
        internal double g;
        internal bool Leaf;
        internal SmartNode Parent;

        internal List<SmartNode> Children = new List<SmartNode>();
    }


    /// <summary>
    /// Implements a generic min-priority queue.
    /// </summary>
    internal class PriorityQueue<T>
        where T : class
    {
        /// <summary>
        /// Initializes a new instance of the PriorityQueue class
        /// </summary>
        public PriorityQueue(int capacity) : this(capacity, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PriorityQueue class
        /// </summary>
        public PriorityQueue(int capacity, IComparer<T> comparer)
        {
            // Slot 0 holds a null placeholder, which makes the heap one-based: the parent of slot
            // k is k/2 and its children are 2k and 2k+1. The capacity argument only sizes the
            // list.
            nodes = new List<T>(capacity);
            nodes.Add(null);

            count = 0;
            comp = comparer;

            if (comp != null)
            {
                // Without a comparer, every item must implement IComparable; otherwise the cast in
                // CompareWithComparable yields null and the call throws.
                compare = new HeapComparison(CompareWithComparer);
            }
            else
            {
                compare = new HeapComparison(CompareWithComparable);
            }
        }

        /// <summary>
        /// Adds a new value to the queue
        /// </summary>
        public void Enqueue(T node)
        {
            // The item goes into slot count+1 and sifts up. Dequeue never removes list slots, so
            // after dequeues the list holds stale entries past count.
            nodes.Add(null);
            nodes[++count] = node;
            SiftUp(count);
        }

        /// <summary>
        /// Removes from queue the node with the minimal cost
        /// and returns it
        /// </summary>
        public T Dequeue()
        {
            // Precondition: the queue is not Empty. The root, which is the minimum, is swapped
            // into the last live slot, and the heap is restored over slots 1..count-1 before that
            // slot is returned. For example, [_,2,5,3] becomes [_,3,5,2]; 3 is not larger than 5,
            // so the sink stops, 2 is returned and count becomes 2.
            Swap(1, count);
            Sink(1, count - 1);
            return nodes[count--];
        }

        /// <summary>
        /// Restores the min-priority heap property
        /// </summary>
        public void Fix(T node)
        {
            // This is meant for an item whose priority has changed. IndexOf finds its first slot
            // with a linear scan by equality. SiftUp and then Sink move the item in whichever
            // direction restores the heap.
            int index = nodes.IndexOf(node);
            SiftUp(index);
            Sink(index, count);
        }

        // returns true if Parent > Child
        bool CompareWithComparer(int i, int j)
        {
            // Returns true when item i orders after item j, meaning i must sit below j in the
            // min-heap.
            return comp.Compare(nodes[i], nodes[j]) > 0;
        }

        // returns true if Parent > Child
        bool CompareWithComparable(int i, int j)
        {
            return (nodes[i] as System.IComparable).CompareTo(nodes[j]) > 0;
        }

        // SiftUp loop
        private void SiftUp(int k)
        {
            // The item swaps with its parent only while the parent is strictly larger, so equal
            // items stay put and insertion order among ties is not kept.
            while (k > 1 && compare(k / 2, k))
            {
                Swap(k, k / 2);
                k = k / 2;
            }
        }

        // SiftDown loop
        private void Sink(int k, int count)
        {
            // The count parameter bounds the live heap. Dequeue passes count-1 so the item just
            // moved into the last slot is left out.
            while (2 * k <= count)
            {
                int j = 2 * k;
                // Picks the smaller child; the right child j+1 exists only when j < count.
                if (j < count && compare(j, j + 1))
                {
                    j++;
                }

                if (!compare(k, j))
                {
                    break;
                }

                Swap(k, j);
                k = j;
            }
        }

        private void Swap(int i, int j)
        {
            T node = nodes[i];
            nodes[i] = nodes[j];
            nodes[j] = node;
        }

        /// <summary>
        /// Gets whether the queue is empty
        /// </summary>
        public bool Empty
        {
            get { return count == 0; }
        }

        private delegate bool HeapComparison(int i, int j);

        private List<T> nodes;
        private int count;
        private IComparer<T> comp;
        private HeapComparison compare;
    }


    internal class LinkSegment
    {
        public double Offset;
        public bool IsHorizontal;
        public double Height;
        public double X;
        public double Height2;
        public List<LinkSegment> Segments;
        public int Index;

        public LinkSegment(double offset, bool horizontal, double height, DoubleRect rect)
        {
            Offset = offset;
            IsHorizontal = horizontal;
            Height = height;

            if (horizontal)
            {
                X = rect.Top;
                Height2 = rect.Bottom;
            }
            else
            {
                X = rect.Left;
                Height2 = rect.Right;
            }
        }

        /// <summary>
        /// Transform adds Offset to X for horizontal segments and to Y otherwise, and DeTransform
        /// subtracts it, so the two undo each other. DoublePoint is a struct, so only the returned
        /// copy changes.
        /// </summary>
        public DoublePoint Transform(DoublePoint point)
        {
            if (IsHorizontal)
            {
                point.X += Offset;
                return point;
            }

            point.Y += Offset;
            return point;
        }

        public DoublePoint DeTransform(DoublePoint point)
        {
            if (IsHorizontal)
            {
                point.X -= Offset;
                return point;
            }

            point.Y -= Offset;
            return point;
        }

        public double[] Interval
        {
            get
            {
                // Returns the heights of the two neighbouring segments, smaller first: neighbours
                // with heights 30 and 10 give {10, 30}. Index must have a segment on both sides,
                // or the list access throws.
                double left = Segments[Index - 1].Height;
                double right = Segments[Index + 1].Height;
                if (left < right)
                {
                    return new double[] { left, right };
                }

                return new double[] { right, left };
            }
        }
    }

    internal class LinkRoute
    {
        public DiagramLink Link;

        public List<PF> RoutingPath;
        public DoublePoint Start;
        public DoublePoint End;

        /// <summary>
        /// The constructor does not set Beam, so it stays null until it is assigned.
        /// </summary>
        public List<LinkSegment> Beam;

        public LinkRoute(DiagramLink link, List<PF> path, DoublePoint start, DoublePoint end)
        {
            Link = link;
            RoutingPath = path;
            Start = start;
            End = end;
        }
    }

    internal class SegmentPositionComparer : IComparer<LinkSegment>
    {
        /// <summary>
        /// Orders segments by Height, ascending; equal heights compare as 0.
        /// </summary>
        public int Compare(LinkSegment x, LinkSegment y)
        {
            if (x.Height < y.Height)
            {
                return -1;
            }

            if (x.Height > y.Height)
            {
                return 1;
            }

            return 0;
        }
    }

    internal class SegmentOrderComparer : IComparer<LinkSegment>
    {
        public int Compare(LinkSegment s1, LinkSegment s2)
        {
            // Segments are ranked by GetDecision first. Ties are broken by GetT1, then
            // GetDecisionSym, then GetT2, and each of those reads a neighbour in the segment's own
            // Segments list at Index.
            if (object.ReferenceEquals(s1, s2))
            {
                return 0;
            }

            int d1 = GetDecision(s1);
            int d2 = GetDecision(s2);
            if (d1 != d2)
            {
                return d1.CompareTo(d2);
            }

            double t1 = GetT1(s1);
            double t2 = GetT1(s2);
            // With decision -1 the larger neighbour height comes first: t1 = 40 against t1 = 20
            // gives -(1) = -1, so s1 sorts first. With decision 1 the smaller height comes first.
            // Decision 0, or equal t1, falls through to the checks below.
            if (d1 == -1 && (t1 != t2))
            {
                return -t1.CompareTo(t2);
            }

            if (d1 == 1 && (t1 != t2))
            {
                return t1.CompareTo(t2);
            }

            int d3 = GetDecisionSym(s1);
            int d4 = GetDecisionSym(s2);
            if (d3 != d4)
            {
                return d3.CompareTo(d4);
            }

            double t2_s1 = GetT2(s1);
            double t2_s2 = GetT2(s2);
            // The final tie-break orders by the opposite neighbour's height, descending, with the
            // result multiplied by d3. When d3 is 0, the segments compare as equal.
            return t2_s2.CompareTo(t2_s1) * d3;
        }

        /// <summary>
        /// A segment with Offset &gt;= 0 looks at its previous neighbour and one with Offset &lt; 0
        /// at its next. The result is 0 when that neighbour does not exist, -1 when the neighbour's
        /// offset has the same sign, and 1 otherwise.
        /// </summary>
        static int GetDecision(LinkSegment s1)
        {
            List<LinkSegment> segments = s1.Segments;
            int max = segments.Count - 1;

            int i1 = s1.Index;
            if (s1.Offset >= 0)
            {
                if (i1 == 0)
                {
                    return 0;
                }

                if (segments[i1 - 1].Offset >= 0)
                {
                    return -1;
                }
                else if (segments[i1 - 1].Offset < 0)
                {
                    return 1;
                }
            }

            if (s1.Offset < 0)
            {
                if (i1 == max)
                {
                    return 0;
                }

                if (segments[i1 + 1].Offset < 0)
                {
                    return -1;
                }
                else if (segments[i1 + 1].Offset >= 0)
                {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the height of the same neighbour that GetDecision reads, or double.MinValue when
        /// there is no such neighbour.
        /// </summary>
        static double GetT1(LinkSegment s1)
        {
            List<LinkSegment> segments = s1.Segments;
            int max = segments.Count - 1;

            int i1 = s1.Index;
            if (s1.Offset >= 0)
            {
                if (i1 != 0)
                {
                    return segments[i1 - 1].Height;
                }
                else
                {
                    return double.MinValue;
                }
            }
            else if (s1.Offset < 0)
            {
                if (i1 != max)
                {
                    return segments[i1 + 1].Height;
                }
                else
                {
                    return double.MinValue;
                }
            }

            return 0;
        }

        /// <summary>
        /// The mirror of GetDecision: a segment with Offset &lt; 0 looks at its previous neighbour
        /// and one with Offset &gt;= 0 at its next, and the same 0, -1 and 1 rule applies.
        /// </summary>
        static int GetDecisionSym(LinkSegment s1)
        {
            List<LinkSegment> segments = s1.Segments;
            int max = segments.Count - 1;

            int i1 = s1.Index;
            if (s1.Offset < 0)
            {
                if (i1 == 0)
                {
                    return 0;
                }
                if (segments[i1 - 1].Offset >= 0)
                {
                    return -1;
                }
                else if (segments[i1 - 1].Offset < 0)
                {
                    return 1;
                }
            }

            if (s1.Offset >= 0)
            {
                if (i1 == max)
                {
                    return 0;
                }

                if (segments[i1 + 1].Offset < 0)
                {
                    return -1;
                }
                else if (segments[i1 + 1].Offset >= 0)
                {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the height of the neighbour that GetDecisionSym reads, or double.MaxValue when
        /// there is no such neighbour.
        /// </summary>
        static double GetT2(LinkSegment s1)
        {
            List<LinkSegment> segments = s1.Segments;
            int max = segments.Count - 1;

            int i1 = s1.Index;
            if (s1.Offset < 0)
            {
                if (i1 != 0)
                {
                    return segments[i1 - 1].Height;
                }
                else
                {
                    return double.MaxValue;
                }
            }
            else if (s1.Offset >= 0)
            {
                if (i1 != max)
                {
                    return segments[i1 + 1].Height;
                }
                else
                {
                    return double.MaxValue;
                }
            }

            return 0;
        }
    }
}
