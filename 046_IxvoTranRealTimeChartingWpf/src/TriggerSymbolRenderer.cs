using BackendInterfaces;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Draws the trigger symbol: a filled diamond SYMBOL_SIZE_PIXELS across, centred on the trigger
    /// point. Create picks its colour against the background it is drawn on (white on a dark
    /// background, black on a light one), so it stays visible there.
    /// </summary>
    public class TriggerSymbolRenderer : BaseRenderer
    {
        public const float SYMBOL_SIZE_PIXELS = 12.0f;
        private const int VERTEX_COUNT = 6;

        private Buffer _vertexBuffer;

        public Color4 Color { get; private set; }

        public void Create(Device device, Color4 backgroundColor)
        {
            Dispose();

            float fLuminance = backgroundColor.Red + backgroundColor.Green + backgroundColor.Blue;
            Color = (fLuminance <= 1.5f) ? new Color4(1.0f, 1.0f, 1.0f, 1.0f) : new Color4(0.0f, 0.0f, 0.0f, 1.0f);

            Vector4 color = (Vector4)Color;
            float fHalf = 0.5f * SYMBOL_SIZE_PIXELS;
            CustomVertex[] vertices = new CustomVertex[VERTEX_COUNT]
            {
                Vertex(-fHalf, 0.0f, color), Vertex(0.0f, fHalf, color), Vertex(fHalf, 0.0f, color),
                Vertex(-fHalf, 0.0f, color), Vertex(fHalf, 0.0f, color), Vertex(0.0f, -fHalf, color)
            };
            _vertexBuffer = Buffer.Create(device, BindFlags.VertexBuffer, vertices, VERTEX_COUNT * CustomVertex.LAYOUT_SIZE_BYTES);
            CreateLineBuffers(device);
        }

        public void Dispose()
        {
            SharpDX.Utilities.Dispose(ref _vertexBuffer);
            DisposeLineBuffers();
        }

        /// <summary>
        /// fX, fY is the trigger point in centred client pixels. The symbol is scaled by
        /// fScaleFactor and by the scale-ups that keep its size in a stacked channel's viewport or
        /// under the zoom.
        /// </summary>
        public void Render(DeviceContext dc, float fX, float fY, float fScaleFactor, float fScaleUpX, float fScaleUpY)
        {
            if (_vertexBuffer == null)
                return;

            Matrix matrix = Matrix.Scaling(fScaleFactor * fScaleUpX, fScaleFactor * fScaleUpY, 1.0f) * Matrix.Translation(fX, fY, 0.0f);
            SetLineTransform(dc, AlphaVertexShader, matrix, (Vector4)Color, (Vector4)Color);
            SetLineThickness(dc, 0.0f, 0.0f, 0.0f, 0.0f);
            SetLineStyle(dc, LineStyle.SOLID, LineOrientation.HORIZONTAL, 0.0f);
            DrawVertices(dc, _vertexBuffer, VERTEX_COUNT, PrimitiveTopology.TriangleList);
        }
    }
}
