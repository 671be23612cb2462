using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines the available positions.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// No position.
        /// </summary>
        None,
        /// <summary>
        /// Left position.
        /// </summary>
        Left,
        /// <summary>
        /// Top position.
        /// </summary>
        Top,
        /// <summary>
        /// Right position.
        /// </summary>
        Right,
        /// <summary>
        /// Bottom position.
        /// </summary>
        Bottom
    }
}
