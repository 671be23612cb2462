namespace IxvoTran.RealTimeCharting.Wpf
{
    using SharpDX;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Constant buffer of the line thickness geometry shader: the screen size in pixels, the line
    /// thickness along X and Y, and two shaping factors handed to the shader as given. Six floats
    /// (24 bytes) padded to the 32 bytes of LAYOUT_SIZE_BYTES.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = LAYOUT_SIZE_BYTES)]
    public struct GSConstantBuffer
    {
        public const int LAYOUT_SIZE_BYTES = 32;

        public Vector2 screenSize;
        public Vector2 lineThickness;
        public float edgeFactor;
        public float joinFactor;

        public static GSConstantBuffer CreateBuffer(float fScreenWidth, float fScreenHeight,
            float fThicknessX, float fThicknessY, float fEdgeFactor, float fJoinFactor)
        {
            GSConstantBuffer buffer = new GSConstantBuffer();
            buffer.screenSize = new Vector2(fScreenWidth, fScreenHeight);
            buffer.lineThickness = new Vector2(fThicknessX, fThicknessY);
            buffer.edgeFactor = fEdgeFactor;
            buffer.joinFactor = fJoinFactor;
            return buffer;
        }
    }
}
