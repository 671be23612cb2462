/*
 * Orders Label objects by link angle. Ascending and Descending compare Link.angle as stored. Asc
 * and Dsc first add eInfo.Rotation and pass the sum through CommonMethod.RealAngle, so labels sort
 * by their rotated angle.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
    internal class LabelAngleComparer : IComparer<Label>
    {
        public enum SortOrder
        {
            Ascending,
            Descending,
            Asc,
            Dsc
        }
        private SortOrder _sortOrder;
        public LabelAngleComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public LabelAngleComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(Label x, Label y)
        {
            // The same reference, including two nulls, compares equal. A null sorts before any
            // non-null label.
            if ((object)x == (object)y)
                return 0;

            if (x == null)
                return -1;
            if (y == null)
                return 1;

            double attrInnerX = ( x as Label).Link.angle;
            double attrInnerY = (y as Label).Link.angle;
            // Both rotated angles are computed on every call, even for orders that ignore them, so
            // each non-null label needs a non-null eInfo.
            double attrInnerX1 = CommonMethod.RealAngle( (x as Label).Link.angle + (x as Label).eInfo.Rotation);
            double attrInnerY1 = CommonMethod.RealAngle( (y as Label).Link.angle + (y as Label).eInfo.Rotation);
            // Any SortOrder value other than the first three falls to the last branch, descending
            // by rotated angle.
            if (_sortOrder == SortOrder.Ascending)
                return Comparer<double>.Default.Compare(attrInnerX, attrInnerY);
            else if (_sortOrder == SortOrder.Descending)
                return Comparer<double>.Default.Compare(attrInnerY, attrInnerX);
            else if (_sortOrder == SortOrder.Asc)
                return Comparer<double>.Default.Compare(attrInnerX1, attrInnerY1);
            else return Comparer<double>.Default.Compare(attrInnerY1, attrInnerX1);
        }
    }
}
