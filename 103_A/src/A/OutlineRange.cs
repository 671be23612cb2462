/*
 * Describes a row or column outline range with a level and a list of nested ranges; sorting places
 * an enclosing range before the ranges it contains.
 */
namespace A {
    using System;
    using System.Collections.Generic;

    internal class OutlineRange : IComparable<OutlineRange> {
        private bool isRow;
        private bool isImplicit;
        private bool isTopLevel;

        /// <summary>
        /// End is not set by the constructor and stays 0 until assigned; Start and level are fixed
        /// once constructed.
        /// </summary>
        int start;
        int end;
        int level;

        private List<OutlineRange> subOutlines;

        public OutlineRange(bool isRow, int start, int level) {
            this.IsRow = isRow;
            this.Start = start;
            this.OutlineLevel = level;
            this.SubOutlines = new List<OutlineRange>();
            // Every range starts as top level until IsTopLevel is set to false.
            this.IsTopLevel = true;
        }

        public int CompareTo(OutlineRange other) {
            // Equal starts sort by descending End, so [2, 9] comes before [2, 5]; otherwise ranges
            // sort by ascending Start.
            if (Start == other.Start) {
                return -End.CompareTo(other.End);
            }

            return Start.CompareTo(other.Start);
        }

        public override string ToString() {
            return string.Format("[{0}, {1}], level = {2}", Start, End, OutlineLevel);
        }

        public bool IsRow {
            get { return isRow; }
            private set { isRow = value; }
        }

        public bool IsImplicit {
            get { return isImplicit; }
            set { isImplicit = value; }
        }

        public bool IsTopLevel {
            get { return isTopLevel; }
            set { isTopLevel = value; }
        }

        public int Start {
            get { return start; }
            private set { start = value; }
        }

        public int End {
            get { return end; }
            set { end = value; }
        }

        public int OutlineLevel {
            get { return level; }
            private set { level = value; }
        }

        public List<OutlineRange> SubOutlines {
            get { return subOutlines; }
            private set { subOutlines = value; }
        }
    }
}
