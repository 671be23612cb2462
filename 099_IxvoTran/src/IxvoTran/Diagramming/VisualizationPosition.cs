using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Specifies where to position the visualizer in relation to owner.
    /// </summary>
    public enum VisualizationPosition
    {
        /// <summary>
        /// The enum values are listed in this order and take the default values 0 to 3.
        /// </summary>
        Left,
        Right,
        Top,
        Bottom
    }
}
