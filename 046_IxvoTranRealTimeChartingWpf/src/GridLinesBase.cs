using System.Collections.Generic;
using BackendInterfaces;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The plot area's grid, built once per client size in centred client pixels and drawn in two
    /// passes, major lines then minor lines, each with its own colour and thickness. The styles
    /// differ only in the lines they add.
    /// </summary>
    public abstract class GridLinesBase : BaseRenderer
    {
        private Buffer _majorVertexBuffer;
        private Buffer _minorVertexBuffer;
        private int _nMajorVertexCount;
        private int _nMinorVertexCount;
        private float _fMajorThickness;
        private float _fMinorThickness;
        private float _fWidth;
        private float _fHeight;

        public void CreateLines(Device device, Vector4 majorColor, Vector4 minorColor, uint uWidth, uint uHeight,
            uint uMaxXDivisions, uint uMaxYDivisions, float fMajorThickness, float fMinorThickness)
        {
            Clear();
            _fWidth = uWidth;
            _fHeight = uHeight;
            _fMajorThickness = fMajorThickness;
            _fMinorThickness = fMinorThickness;

            List<CustomVertex> major = new List<CustomVertex>();
            List<CustomVertex> minor = new List<CustomVertex>();
            AddLines(major, minor, majorColor, minorColor, 0.5f * uWidth, 0.5f * uHeight, uMaxXDivisions, uMaxYDivisions);

            _majorVertexBuffer = CreateLineList(device, major, out _nMajorVertexCount);
            _minorVertexBuffer = CreateLineList(device, minor, out _nMinorVertexCount);
            CreateLineBuffers(device);
        }

        /// <summary>
        /// Adds the style's lines; the client spans -fHalfWidth..fHalfWidth and
        /// -fHalfHeight..fHalfHeight.
        /// </summary>
        protected abstract void AddLines(List<CustomVertex> major, List<CustomVertex> minor, Vector4 majorColor, Vector4 minorColor,
            float fHalfWidth, float fHalfHeight, uint uMaxXDivisions, uint uMaxYDivisions);

        public void Render(DeviceContext dc, float fScaleUpX, float fScaleUpY)
        {
            RenderLines(dc, _majorVertexBuffer, _nMajorVertexCount, _fMajorThickness, fScaleUpX, fScaleUpY);
            RenderLines(dc, _minorVertexBuffer, _nMinorVertexCount, _fMinorThickness, fScaleUpX, fScaleUpY);
        }

        public void Clear()
        {
            SharpDX.Utilities.Dispose(ref _majorVertexBuffer);
            SharpDX.Utilities.Dispose(ref _minorVertexBuffer);
            DisposeLineBuffers();
            _nMajorVertexCount = 0;
            _nMinorVertexCount = 0;
        }

        private void RenderLines(DeviceContext dc, Buffer buffer, int nCount, float fThickness, float fScaleUpX, float fScaleUpY)
        {
            if (nCount == 0)
                return;

            SetLineTransform(dc, AlphaVertexShader, Matrix.Identity, Vector4.Zero, Vector4.Zero);
            SetLineThickness(dc, fThickness * fScaleUpX, fThickness * fScaleUpY, _fWidth, _fHeight);
            SetLineStyle(dc, LineStyle.SOLID, LineOrientation.HORIZONTAL, 0.0f);
            DrawVertices(dc, buffer, nCount, PrimitiveTopology.LineListWithAdjacency);
        }

        private static Buffer CreateLineList(Device device, List<CustomVertex> vertices, out int nCount)
        {
            nCount = vertices.Count;
            if (nCount == 0)
                return null;
            return Buffer.Create(device, BindFlags.VertexBuffer, vertices.ToArray(), nCount * CustomVertex.LAYOUT_SIZE_BYTES);
        }

        /// <summary>
        /// One segment for the thickness shader: its two ends with an adjacency point beyond each.
        /// </summary>
        protected static void AddLine(List<CustomVertex> vertices, float fX1, float fY1, float fX2, float fY2, Vector4 color)
        {
            vertices.Add(Vertex(2 * fX1 - fX2, 2 * fY1 - fY2, color));
            vertices.Add(Vertex(fX1, fY1, color));
            vertices.Add(Vertex(fX2, fY2, color));
            vertices.Add(Vertex(2 * fX2 - fX1, 2 * fY2 - fY1, color));
        }

        protected static void AddBorder(List<CustomVertex> vertices, float fHalfWidth, float fHalfHeight, Vector4 color)
        {
            AddLine(vertices, -fHalfWidth, fHalfHeight, fHalfWidth, fHalfHeight, color);
            AddLine(vertices, fHalfWidth, fHalfHeight, fHalfWidth, -fHalfHeight, color);
            AddLine(vertices, fHalfWidth, -fHalfHeight, -fHalfWidth, -fHalfHeight, color);
            AddLine(vertices, -fHalfWidth, -fHalfHeight, -fHalfWidth, fHalfHeight, color);
        }

        /// <summary>
        /// Vertical lines at nDivisions equal steps across the width and horizontal lines at
        /// nYDivisions steps down the height, the border excluded.
        /// </summary>
        protected static void AddDivisions(List<CustomVertex> vertices, float fHalfWidth, float fHalfHeight,
            uint uXDivisions, uint uYDivisions, Vector4 color)
        {
            for (uint i = 1; i < uXDivisions; i++)
            {
                float fX = -fHalfWidth + 2 * fHalfWidth * i / uXDivisions;
                AddLine(vertices, fX, -fHalfHeight, fX, fHalfHeight, color);
            }
            for (uint i = 1; i < uYDivisions; i++)
            {
                float fY = -fHalfHeight + 2 * fHalfHeight * i / uYDivisions;
                AddLine(vertices, -fHalfWidth, fY, fHalfWidth, fY, color);
            }
        }
    }
}
