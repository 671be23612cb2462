using System.Drawing;

namespace IxvoTran.Mapping.WinForms
{
    /// <summary>
    /// Represents the default layer implementation.
    /// </summary>
    public class MapLayer : MapLayerBase<Color, GdiPalette>
    {
    }
}
