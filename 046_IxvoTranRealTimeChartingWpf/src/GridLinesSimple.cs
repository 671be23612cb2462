using System.Collections.Generic;
using SharpDX;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The border and one grid of major lines dividing the plot area.
    /// </summary>
    public class GridLinesSimple : GridLinesBase
    {
        protected override void AddLines(List<CustomVertex> major, List<CustomVertex> minor, Vector4 majorColor, Vector4 minorColor,
            float fHalfWidth, float fHalfHeight, uint uMaxXDivisions, uint uMaxYDivisions)
        {
            AddBorder(major, fHalfWidth, fHalfHeight, majorColor);
            AddDivisions(major, fHalfWidth, fHalfHeight, uMaxXDivisions, uMaxYDivisions, majorColor);
        }
    }
}
