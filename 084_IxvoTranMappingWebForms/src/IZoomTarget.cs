using System;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// A view that can be zoomed and scrolled: its zoom level in percent, the zoom step and the
    /// scroll offsets in pixels.
    /// </summary>
    public interface IZoomTarget
    {
        /// <summary>
        /// Occurs when the zoom level changes.
        /// </summary>
        event EventHandler ZoomLevelChanged;

        void SetZoomLevel(double zoom);
        double GetZoomLevel();

        void SetZoomStep(double zoomStep);
        double GetZoomStep();

        void SetScrollX(float scrollX);
        float GetScrollX();

        void SetScrollY(float scrollY);
        float GetScrollY();
    }
}
