/*
 * Integer interval from O to U that the overlap test treats as half-open. It offers endpoint,
 * overlap and containment checks, an intersection that returns null when nothing overlaps,
 * copying, equality, and a split of this interval at another interval's endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    internal class IntInterval
    {
        public int O;

        public int U;

        public IntInterval()
        {
        }

        /// <summary>
        /// True when any endpoint of one interval equals any endpoint of the other, so [0,3) and
        /// [3,5) share 3.
        /// </summary>
        public bool J(IntInterval other)
        {
            if (this.O != other.O && this.O != other.U)
            {
                return U == other.O || U == other.U;
            }
            return true;
        }

        /// <summary>
        /// Strict comparisons keep touching intervals from overlapping: [0,3) and [3,5) give false.
        /// </summary>
        public bool I(IntInterval other)
        {
            if (U <= other.O)
            {
                return false;
            }
            if (this.O >= other.U)
            {
                return false;
            }
            return true;
        }

        public bool V(IntInterval other)
        {
            if (this.O > other.O)
            {
                return false;
            }
            return other.U <= U;
        }

        /// <summary>
        /// [0,5) and [3,9) give [3,5); disjoint or touching inputs give null.
        /// </summary>
        public static IntInterval W(IntInterval first, IntInterval second)
        {
            if (!first.I(second))
            {
                return null;
            }
            IntInterval result = new IntInterval();
            result.O = Math.Max(first.O, second.O);
            result.U = Math.Min(first.U, second.U);
            return result;
        }

        public IntInterval P()
        {
            return new IntInterval
            {
                O = O,
                U = U
            };
        }

        public bool K(IntInterval other)
        {
            return other.O == this.O && other.U == U;
        }

        /// <summary>
        /// Sorts both intervals' endpoints, drops duplicates and any point outside this interval
        /// (bounds included), and links neighbouring points. [0,10) with [3,5) gives [0,3), [3,5),
        /// [5,10); with [8,15) it gives [0,8), [8,10).
        /// </summary>
        public List<IntInterval> QA(IntInterval other)
        {
            List<int> list = new List<int>();
            list.Add(this.O);
            list.Add(U);
            list.Add(other.O);
            list.Add(other.U);
            List<int> list2 = list;
            list2.Sort();
            list2 = list2.Distinct().Where(IsWithin).ToList();
            List<IntInterval> list3 = new List<IntInterval>();
            for (int i = 0; i < list2.Count - 1; i++)
            {
                IntInterval item = new IntInterval
                {
                    O = list2[i],
                    U = list2[i + 1]
                };
                list3.Add(item);
            }
            return list3;
        }

        private bool IsWithin(int value)
        {
            if (value >= this.O)
            {
                return value <= U;
            }
            return false;
        }
    }
}
