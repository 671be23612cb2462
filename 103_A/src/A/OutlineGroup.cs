/*
 * Describes one outline group over a row or column range, with a level, an implicit flag, a
 * top-level flag and a list of nested groups. Groups sort by start, with wider groups first when
 * starts are equal.
 */
using System;
using System.Collections.Generic;

namespace A
{
    internal class OutlineGroup : IComparable<OutlineGroup>
    {
        private bool isRow;

        private bool isImplicit;

        private bool isTopLevel;

        private int start;

        private int end;

        private int outlineLevel;

        private List<OutlineGroup> subOutlines;

        /// <summary>
        /// End stays 0 until assigned; every new group starts as top-level with an empty child
        /// list.
        /// </summary>
        public OutlineGroup(bool row, int first, int level)
        {
            IsRow = row;

            Start = first;

            OutlineLevel = level;

            SubOutlines = new List<OutlineGroup>();

            IsTopLevel = true;
        }

        /// <summary>
        /// Sorts by ascending Start; for equal Start the End comparison is negated so the larger
        /// End comes first, putting (3,10) before (3,5). An enclosing group thus precedes the
        /// groups it contains that start at the same index.
        /// </summary>
        public int CompareTo(OutlineGroup other)
        {
            if (Start == other.Start)
            {
                return -End.CompareTo(other.End);
            }
            return Start.CompareTo(other.Start);
        }

        public override string ToString()
        {
            return string.Format(ERZ.U(44069), Start, End, OutlineLevel);
        }

        public bool IsRow
        {
            get
            {
                return isRow;
            }
            private set
            {
                isRow = value;
            }
        }

        public bool IsImplicit
        {
            get
            {
                return isImplicit;
            }
            set
            {
                isImplicit = value;
            }
        }

        public bool IsTopLevel
        {
            get
            {
                return isTopLevel;
            }
            set
            {
                isTopLevel = value;
            }
        }

        public int Start
        {
            get
            {
                return start;
            }
            private set
            {
                start = value;
            }
        }

        /// <summary>
        /// Only End, of the two bounds, has a public setter, so the range can be extended after
        /// construction while Start stays fixed.
        /// </summary>
        public int End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }

        public int OutlineLevel
        {
            get
            {
                return outlineLevel;
            }
            private set
            {
                outlineLevel = value;
            }
        }

        public List<OutlineGroup> SubOutlines
        {
            get
            {
                return subOutlines;
            }
            private set
            {
                subOutlines = value;
            }
        }
    }
}
