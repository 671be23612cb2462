using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace IxvoTran
{
    /// <summary>
    /// Defines alignment for use with the Style resource.
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// The object is centered in the parent's layout slot.
        /// </summary>
        None,
        /// <summary>
        /// The object is aligned with the top (when vertically aligning), 
        /// or with the left (when horizontally aligning) edge of the parent's layout slot.
        /// </summary>
        Near,
        /// <summary>
        /// The object is aligned with the bottom (when vertically aligning),
        /// or with the right (when horizontally aligning) edge of the parent's layout slot.
        /// </summary>
        Far
    }
}
