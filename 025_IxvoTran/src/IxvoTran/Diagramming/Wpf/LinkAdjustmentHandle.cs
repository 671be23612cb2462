using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents an adjustment handle that allows setting of a
    /// link's intermediate point position.
    /// </summary>
    public class LinkAdjustmentHandle : AdjustmentHandle
    {
        public LinkAdjustmentHandle(int pointIndex)
        {
            PointIndex = pointIndex;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets index of the point that this handle controls.
        /// </summary>
        public int PointIndex 
        {
          get => pointIndex;
          set => pointIndex = value;
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Returns a new handle for the following point instead of changing this one. The index is
        /// not checked against the link's point count.
        /// </summary>
        internal override AdjustmentHandle Next()
        {
            return new LinkAdjustmentHandle(this.PointIndex + 1);
        }

        /// <summary>
        /// Works like Next, one point back. From index 0 this yields -1.
        /// </summary>
        internal override AdjustmentHandle Previous()
        {
            return new LinkAdjustmentHandle(this.PointIndex - 1);
        }
        #endregion

        #region Implementation Details

        internal override int GetPointIndex()
        {
            return this.PointIndex;
        }

        #endregion Implementation Details

        private int pointIndex;
    }
}
