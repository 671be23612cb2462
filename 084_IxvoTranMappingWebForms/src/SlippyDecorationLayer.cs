using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Defines a layer that contains markers, bubbles and other decorations for Slippy maps.
    /// </summary>
    public class SlippyDecorationLayer : SlippyLayer
    {
        private bool visible;

        /// <summary>
        /// Gets the list of decorations in this layer.
        /// </summary>
        public List<SlippyDecoration> Decorations
        {
            get { return decorations; }
        }
        /// <summary>
        /// The list is created once and exposed directly, so callers add and remove decorations on
        /// it in place. Markers, Bubbles and Circles are all derived from it.
        /// </summary>
        List<SlippyDecoration> decorations = new List<SlippyDecoration>();

        /// <summary>
        /// Initializes a new instance of the SlippyDecorationLayer class.
        /// </summary>
        public SlippyDecorationLayer()
        {
            // Layers start out visible, because the bool field alone would default to false.
            Visible = true;
        }

        /// <summary>
        /// Initializes a new instance of the SlippyDecorationLayer class.
        /// </summary>
        /// <param name="id"></param>
        public SlippyDecorationLayer(string id)
            : base(id)
        {
            // This repeats the default from the parameterless constructor, which it does not chain
            // to.
            Visible = true;
        }

        /// <summary>
        /// Gets the list of markers contained in the decoration layer.
        /// </summary>
        public List<SlippyDecoration> Markers
        {
            get
            {
                // This builds a new list on every call, so adding to the result does not change
                // the layer. It also matches subclasses of SlippyMarker.
                return decorations.Where(d => d is SlippyMarker).ToList();
            }
        }

        /// <summary>
        /// Gets the list of bubbles in the decoration layer.
        /// </summary>
        public List<SlippyDecoration> Bubbles
        {
            get
            {
                return decorations.Where(d => d is SlippyBubble).ToList();
            }
        }

        /// <summary>
        /// Gets the list of circle markers in the decoration layer.
        /// </summary>
        public List<SlippyDecoration> Circles
        {
            get
            {
                return decorations.Where(d => d is SlippyCircleMarker).ToList();
            }
        }

        /// <summary>
        /// Gets or sets whether the layer is visible.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
