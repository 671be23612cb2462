#if XAMARIN
using XRectangle = Xamarin.Forms.Rectangle;

/// <summary>
/// RenderOptions.VisibleRect is a Xamarin.Forms rectangle in this flavour, as the platforms'
/// renderers (136, 138, 140) set it; the map content converts it into map coordinates.
/// </summary>
internal static class RenderOptionsNames
{
	public static IxvoTran.Mapping.Rect ToMapRect(this MapCanvas canvas, XRectangle rect) => canvas.ToMapRect(rect.ToRectF());
}
#endif
