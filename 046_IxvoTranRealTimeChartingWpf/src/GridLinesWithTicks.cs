using System.Collections.Generic;
using SharpDX;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The border and major lines, with minor tick marks along the two centre lines, MINOR_STEPS to
    /// a major division.
    /// </summary>
    public class GridLinesWithTicks : GridLinesBase
    {
        private const uint MINOR_STEPS = 5;
        private const float TICK_HALF_LENGTH_PIXELS = 4.0f;

        protected override void AddLines(List<CustomVertex> major, List<CustomVertex> minor, Vector4 majorColor, Vector4 minorColor,
            float fHalfWidth, float fHalfHeight, uint uMaxXDivisions, uint uMaxYDivisions)
        {
            AddBorder(major, fHalfWidth, fHalfHeight, majorColor);
            AddDivisions(major, fHalfWidth, fHalfHeight, uMaxXDivisions, uMaxYDivisions, majorColor);

            uint uXTicks = uMaxXDivisions * MINOR_STEPS;
            for (uint i = 1; i < uXTicks; i++)
            {
                float fX = -fHalfWidth + 2 * fHalfWidth * i / uXTicks;
                AddLine(minor, fX, -TICK_HALF_LENGTH_PIXELS, fX, TICK_HALF_LENGTH_PIXELS, minorColor);
            }
            uint uYTicks = uMaxYDivisions * MINOR_STEPS;
            for (uint i = 1; i < uYTicks; i++)
            {
                float fY = -fHalfHeight + 2 * fHalfHeight * i / uYTicks;
                AddLine(minor, -TICK_HALF_LENGTH_PIXELS, fY, TICK_HALF_LENGTH_PIXELS, fY, minorColor);
            }
        }
    }
}
