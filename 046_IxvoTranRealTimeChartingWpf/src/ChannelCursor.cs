using SharpDX;
using SharpDX.Direct3D11;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// One cursor line of a channel, from StartPoint to EndPoint in channel units: a horizontal
    /// channel cursor (A or B) or a vertical X-axis cursor. Initialize makes the vertex buffer the
    /// channel's vertex buffer draws it from; a cursor that was never initialized is not drawn.
    /// </summary>
    public class ChannelCursor
    {
        internal const int VERTEX_COUNT = 4;

        internal Buffer vertexBuffer;

        public FPoint StartPoint = new FPoint();
        public FPoint EndPoint = new FPoint();
        public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
        public LineStyle LineStyle = LineStyle.SOLID;
        public float LineThickness = 1.0f;
        public bool CursorEnabled;

        public void Initialize(Device device)
        {
            Dispose();
            vertexBuffer = new Buffer(device, VERTEX_COUNT * CustomVertex.LAYOUT_SIZE_BYTES, ResourceUsage.Dynamic,
                BindFlags.VertexBuffer, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);
        }

        public void Dispose()
        {
            SharpDX.Utilities.Dispose(ref vertexBuffer);
        }
    }
}
