using System.Collections.Generic;
using SharpDX;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Only the border of the plot area.
    /// </summary>
    public class GridLinesBorderOnly : GridLinesBase
    {
        protected override void AddLines(List<CustomVertex> major, List<CustomVertex> minor, Vector4 majorColor, Vector4 minorColor,
            float fHalfWidth, float fHalfHeight, uint uMaxXDivisions, uint uMaxYDivisions)
        {
            AddBorder(major, fHalfWidth, fHalfHeight, majorColor);
        }
    }
}
