namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Represents the scale mode that determines how the target control is zoomed in and out.    
    /// </summary>
    public enum ScaleMode
    {
        /// <summary>
        /// The target control is scaled so as to fit all elements. When using this mode, the <see cref="ZoomControl.MaxZoomFactor" /> property value may not be taken into account depending on current target control layout. Note that this mode fits all elements not just the visible ones.
        /// </summary>
        FitAll,
        /// <summary>
        /// The target control is scaled so the current zoom factor is in the [minZoomFactor, maxZoomFactor] interval. The zoom scale is changed using the element scales (if any) and the ZoomStep property value is used when the target control does not contain any element or all elements on it are currently not in view.
        /// </summary>
        CombinedScales,
        /// <summary>
        /// The target control is scaled so the current zoom factor is in the [minZoomFactor, maxZoomFactor] interval. The zoom scale is changed using only the ZoomStep property value.
        /// </summary>
        FixedScale
    } 
}
