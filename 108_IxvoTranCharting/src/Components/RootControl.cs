#nullable enable

namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Defines the requirements for a control designed to display chart elements.
    /// </summary>
    public interface RootControl
    {
        /// <summary>
        /// Invalidates the specified area of a chart.
        /// </summary>
        /// <param name="rect">The rectangle to invalidate.</param>
        /// <param name="panel">The component which initiates the invalidation.</param>
        void Invalidate(RectD rect, Component panel);

        /// <summary>
        /// Recalculates the layout of the child elements of a chart element.
        /// </summary>
        /// <param name="panel">The component to recalculate the layout for.</param>
        void InvalidateLayout(Component panel);
    }
}
