using System.Collections.Generic;
using SharpDX;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The border and major lines, with minor lines dividing each major division in MINOR_STEPS.
    /// </summary>
    public class GridLinesTwoLevels : GridLinesBase
    {
        private const uint MINOR_STEPS = 5;

        protected override void AddLines(List<CustomVertex> major, List<CustomVertex> minor, Vector4 majorColor, Vector4 minorColor,
            float fHalfWidth, float fHalfHeight, uint uMaxXDivisions, uint uMaxYDivisions)
        {
            AddDivisions(minor, fHalfWidth, fHalfHeight, uMaxXDivisions * MINOR_STEPS, uMaxYDivisions * MINOR_STEPS, minorColor);
            AddBorder(major, fHalfWidth, fHalfHeight, majorColor);
            AddDivisions(major, fHalfWidth, fHalfHeight, uMaxXDivisions, uMaxYDivisions, majorColor);
        }
    }
}
