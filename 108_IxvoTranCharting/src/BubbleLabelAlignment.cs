using IxvoTran.Drawing;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Specifies whether/how a bubble's label is displayed.
    /// </summary>
    public enum BubbleLabelAlignment
    {
        /// <summary>
        /// Center is the first member, so it is the value of an unset alignment.
        /// </summary>
        Center,
        Above,
        Below,
        Left,
        Right,
    }
}
