/*
 * Orders Label objects by Link.length. Nulls sort before non-null labels, and the SortOrder chosen
 * at construction decides which operand comes first.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
    internal class LabelLinkLengthComparer : IComparer<Label>
    {
        #region SortOrder
        public enum SortOrder
        {
            Ascending,
            Descending
        }
        #endregion

        private SortOrder _sortOrder;

        #region Constructors
        public LabelLinkLengthComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public LabelLinkLengthComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }
        #endregion
        public int Compare(Label x, Label y)
        {
            // The same reference, including two nulls, returns 0. A null on either side decides
            // the result before Link is read.
            if ((object)x == (object)y)
                return 0;

            if (x == null)
                return -1;
            if (y == null)
                return 1;

            Label itmInnerX;
            Label itmInnerY;
            itmInnerX = x;
            itmInnerY = y;
            // Lengths are floats compared with Comparer<float>.Default, which places NaN before
            // every number.
            float attrInnerX = itmInnerX.Link.length;
            float attrInnerY = itmInnerY.Link.length;

            if (_sortOrder == SortOrder.Descending)
                return Comparer<float>.Default.Compare(attrInnerX, attrInnerY);
            else
                return Comparer<float>.Default.Compare(attrInnerY, attrInnerX);
        }
    }
}
