using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Contains diagram items in the default visual tree.
    /// </summary>
    public class TranslateLayer : Canvas
    {
        /// <summary>
        /// Initializes a new instance of the diagram layer.
        /// </summary>
        public TranslateLayer()
            : base() { }

        /// <summary>
        /// The diagram that owns this layer, set from within the library.
        /// </summary>
        internal Diagram Diagram
        {
            get { return this.diagram; }
            set { this.diagram = value; }
        }

        Diagram diagram;
    }
}
