using System;
using Direct3D11 = SharpDX.Direct3D11;

namespace IxvoTran.RealTimeCharting.Wpf
{
	public class Shaders
	{
		// The number of shaders we compile. Doesn't have to be static.
		public const UInt32 NUM_VERTEX_SHADERS = 91;

		// The index of the shaders with no transparency applied
		public const UInt32 NON_TRANSPARENT_SHADER = 90;

		public const UInt32 LOWEST_SHADER_ALPHA = 10;		// Cannot use byte for types, causes problems when setting online shader attributes

		public const UInt32 SHADER_ALPHA_DELTA = 1;         // Cannot use byte for types, causes problems when setting online shader attributes
        #region Methods

        public Shaders()
        {
	    }
	    #endregion
    }

	/// <summary>
	/// Holds a two-point segment. Z and W are fixed at 1, matching the other vertices, which are
	/// already in pixel space.
	/// </summary>
	public class StraightLine
	{
		public CustomVertex[] vertices = new CustomVertex[2];

		public StraightLine()
		{
			// Start point
			vertices[0].pt.X = 0.0f;
			vertices[0].pt.Y = 0.0f;
			vertices[0].pt.Z = 1.0f;
			vertices[0].pt.W = 1.0f;

			// End point
			vertices[1].pt.X = 0.0f;
			vertices[1].pt.Y = 0.0f;
			vertices[1].pt.Z = 1.0f;
			vertices[1].pt.W = 1.0f;
		}

		public StraightLine(FPoint start, FPoint end)
		{
			// Start point
			vertices[0].pt.X = start.X;
			vertices[0].pt.Y = start.Y;
			vertices[0].pt.Z = 1.0f;
			vertices[0].pt.W = 1.0f;

			// End point
			vertices[1].pt.X = end.X;
			vertices[1].pt.Y = end.Y;
			vertices[1].pt.Z = 1.0f;
			vertices[1].pt.W = 1.0f;
		}
    }
}
