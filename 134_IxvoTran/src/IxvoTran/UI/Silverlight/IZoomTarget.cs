/*
 * Declares a zoomable view's contract: get and set its zoom level and scroll offsets, and signal
 * zoom changes.
 */
using System;

namespace IxvoTran.UI.Silverlight
{
    public interface IZoomTarget
    {
        event EventHandler ZoomLevelChanged;
        void SetZoomLevel(double zoom);
        double GetZoomLevel();
        void SetScrollX(double scrollX);
        double GetScrollX();
        void SetScrollY(double scrollY);
        double GetScrollY();
    }
}
