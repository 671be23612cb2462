using System;
using BackendInterfaces;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The Direct3D side of one channel: its lines (the main line with its history, the line of
    /// the zoomed view and the two reference lines), its cursors and its selection area. The
    /// samples stay in channel units; the channel matrix maps them into the client's centred pixel
    /// space, inside the view rectangle given by SetViewDimensions, and the stacked viewports and
    /// the zoom projection are set around it by the render form.
    /// </summary>
    public class ChannelVertexBuffer : BaseRenderer
    {
        private const int QUAD_VERTEX_COUNT = 6;
        private const int REFERENCE_SHADER_INDEX = 40;

        private readonly ChannelDefinition _channel;
        private readonly ChannelLine _line = new ChannelLine();
        private readonly ChannelLine _zoomLine = new ChannelLine();
        internal readonly ChannelLine referenceLine = new ChannelLine();
        internal readonly ChannelLine zoomReferenceLine = new ChannelLine();

        private Device _device;
        private Buffer _lineVertexBuffer;
        private int _nLineVertexCapacity;
        private Buffer _referenceVertexBuffer;
        private Buffer _zoomReferenceVertexBuffer;
        private int _nReferenceVertexCount;
        private int _nZoomReferenceVertexCount;
        private bool _bReferenceChanged;
        private Buffer _quadVertexBuffer;

        private Vector4 _lineColor;
        private float _fLineThickness;
        private uint _uHistoryTraceCount;
        private int _nViewLeft, _nViewTop, _nViewWidth, _nViewHeight;
        private int _nTargetWidth, _nTargetHeight;

        public ChannelCursor CursorA = new ChannelCursor();
        public ChannelCursor CursorB = new ChannelCursor();
        public ChannelCursor XAxisCursorA = new ChannelCursor();
        public ChannelCursor XAxisCursorB = new ChannelCursor();

        public bool CompactMode;
        public float ChannelTriggerPosition;
        public Color4 AreaSelectionColor;

        public ChannelVertexBuffer(ChannelDefinition channel)
        {
            _channel = channel;
            _fLineThickness = 1.0f;
        }

        internal int TargetWidth { get { return _nTargetWidth; } }

        internal int TargetHeight { get { return _nTargetHeight; } }

        /// <summary>
        /// The channel's Y range as shown, moved by its vertical plot offset.
        /// </summary>
        internal float VisibleYMin { get { return _channel.fYMin + _channel.fVerticalOffsetPcnt * (_channel.fYMax - _channel.fYMin); } }

        internal float VisibleYMax { get { return VisibleYMin + (_channel.fYMax - _channel.fYMin); } }

        public SignalLocationEnum InternalSignalLocation
        {
            get { return _line.Locate(VisibleYMin, VisibleYMax); }
        }

        public SignalLocationEnum InternalZoomSignalLocation
        {
            get { return ((_zoomLine.Count > 0) ? _zoomLine : _line).Locate(VisibleYMin, VisibleYMax); }
        }

        public void Initialize(Device device, uint uMaxPointsFrameMode, uint uMaxPointsRollMode)
        {
            _device = device;
            foreach (ChannelLine line in new ChannelLine[] { _line, _zoomLine })
            {
                line.MaxPointsFrameMode = uMaxPointsFrameMode;
                line.MaxPointsRollMode = uMaxPointsRollMode;
                line.MaxHistory = _channel.uMaxTraceHistory;
            }
            SetMinX(_channel.fXMin);

            CreateLineBuffers(device);
            SharpDX.Utilities.Dispose(ref _quadVertexBuffer);
            _quadVertexBuffer = CreateDynamicBuffer(device, QUAD_VERTEX_COUNT * CustomVertex.LAYOUT_SIZE_BYTES, BindFlags.VertexBuffer);
            EnsureLineCapacity((int)Math.Max(uMaxPointsFrameMode, uMaxPointsRollMode) + 2);
            _bReferenceChanged = true;
        }

        /// <summary>
        /// The X-axis cursors bound the area selection, so they are made with it.
        /// </summary>
        public void InitializeForSelectionArea(Device device)
        {
            XAxisCursorA.Initialize(device);
            XAxisCursorB.Initialize(device);
        }

        public void Clear()
        {
            foreach (ChannelLine line in new ChannelLine[] { _line, _zoomLine, referenceLine, zoomReferenceLine })
                line.Clear();
            foreach (ChannelCursor cursor in new ChannelCursor[] { CursorA, CursorB, XAxisCursorA, XAxisCursorB })
                cursor.Dispose();

            SharpDX.Utilities.Dispose(ref _lineVertexBuffer);
            SharpDX.Utilities.Dispose(ref _referenceVertexBuffer);
            SharpDX.Utilities.Dispose(ref _zoomReferenceVertexBuffer);
            SharpDX.Utilities.Dispose(ref _quadVertexBuffer);
            DisposeLineBuffers();
            _nLineVertexCapacity = 0;
            _device = null;
        }

        internal void SetMinX(float fXMin)
        {
            _line.MinX = fXMin;
            _zoomLine.MinX = fXMin;
        }

        public void SetViewDimensions(int nLeft, int nTop, int nWidth, int nHeight, int nTargetWidth, int nTargetHeight, Device device)
        {
            _nViewLeft = nLeft;
            _nViewTop = nTop;
            _nViewWidth = nWidth;
            _nViewHeight = nHeight;
            _nTargetWidth = nTargetWidth;
            _nTargetHeight = nTargetHeight;
        }

        public void SetLineColor(Vector4 color)
        {
            _lineColor = color;
        }

        public Vector4 GetCurrentColor()
        {
            return _lineColor;
        }

        public void SetLineThickness(float fLineThickness)
        {
            _fLineThickness = fLineThickness;
        }

        public void SetHistoryTraceCount(uint uCount)
        {
            _uHistoryTraceCount = uCount;
        }

        public void AppendLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            _line.SetLine(uPointCount, xValues, yValues, false);
        }

        public void AppendEnvelopeLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            _line.SetLine(uPointCount, xValues, yValues, true);
        }

        public void AppendPointsAndScroll(float fScroll, uint uPointCount, float[] xValues, float[] yValues)
        {
            _line.AppendAndScroll(fScroll, uPointCount, xValues, yValues, false);
        }

        public void AppendEnvelopeAndScroll(float fScroll, uint uPointCount, float[] xValues, float[] yValues)
        {
            _line.AppendAndScroll(fScroll, uPointCount, xValues, yValues, true);
        }

        public void AppendZoomLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            _zoomLine.SetLine(uPointCount, xValues, yValues, false);
        }

        public void AppendZoomEnvelopeLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            _zoomLine.SetLine(uPointCount, xValues, yValues, true);
        }

        public void AppendZoomPointsAndScroll(float fScroll, uint uPointCount, float[] xValues, float[] yValues)
        {
            _zoomLine.AppendAndScroll(fScroll, uPointCount, xValues, yValues, false);
        }

        public void AppendZoomEnvelopeAndScroll(float fScroll, uint uPointCount, float[] xValues, float[] yValues)
        {
            _zoomLine.AppendAndScroll(fScroll, uPointCount, xValues, yValues, true);
        }

        public void DefineNonZoomReferenceLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            DefineReferenceLine(referenceLine, uPointCount, xValues, yValues, false);
        }

        public void DefineZoomReferenceLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            DefineReferenceLine(zoomReferenceLine, uPointCount, xValues, yValues, false);
        }

        public void DefineNonZoomEnvelopeReferenceLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            DefineReferenceLine(referenceLine, uPointCount, xValues, yValues, true);
        }

        public void DefineZoomEnvelopeReferenceLine(uint uPointCount, float[] xValues, float[] yValues)
        {
            DefineReferenceLine(zoomReferenceLine, uPointCount, xValues, yValues, true);
        }

        private void DefineReferenceLine(ChannelLine line, uint uPointCount, float[] xValues, float[] yValues, bool bEnvelope)
        {
            // A reference line has no history: the line it replaces is dropped.
            line.Clear();
            line.SetLine(uPointCount, xValues, yValues, bEnvelope);
            _bReferenceChanged = true;
        }

        /// <summary>
        /// The reference lines are kept in their own vertex buffers; these are rebuilt on the next
        /// render.
        /// </summary>
        public void InvalidateReferenceWaveforms()
        {
            _bReferenceChanged = true;
        }

        public void Scroll(float fAmount)
        {
            _line.Scroll(fAmount);
            _zoomLine.Scroll(fAmount);
        }

        public void ClearLines()
        {
            _line.Clear();
            _zoomLine.Clear();
        }

        public void ClearHistory()
        {
            _line.ClearHistory();
            _zoomLine.ClearHistory();
        }

        public void ClearZoomLines()
        {
            _zoomLine.Clear();
        }

        /// <summary>
        /// Maps channel units into the client's centred pixel space (Y up), the channel filling its
        /// view rectangle. fReferenceOffsetPcnt lowers a reference line by that part of the Y range.
        /// </summary>
        internal Matrix ChannelMatrix(float fReferenceOffsetPcnt)
        {
            float fXRange = _channel.fXMax - _channel.fXMin;
            float fYRange = _channel.fYMax - _channel.fYMin;
            float fYMin = VisibleYMin + fReferenceOffsetPcnt * fYRange;

            return Matrix.Translation(-_channel.fXMin, -fYMin, 0.0f) *
                Matrix.Scaling(_nViewWidth / fXRange, _nViewHeight / fYRange, 1.0f) *
                Matrix.Translation(_nViewLeft - 0.5f * _nTargetWidth, 0.5f * _nTargetHeight - _nViewTop - _nViewHeight, 0.0f);
        }

        public void Render(DeviceContext dc, bool bZoomEnabled, bool bRenderHistory, float fScaleUpX, float fScaleUpY, double dZoomWidth, double dZoomHeight)
        {
            if (_device == null)
                return;

            // Lines keep their pixel thickness in a stacked channel's smaller viewport and under
            // the zoom's magnification.
            float fThicknessX = _fLineThickness * fScaleUpX * (bZoomEnabled ? (float)dZoomWidth : 1.0f);
            float fThicknessY = _fLineThickness * fScaleUpY * (bZoomEnabled ? (float)dZoomHeight : 1.0f);
            bool bZoomedMainView = bZoomEnabled && bRenderHistory;
            Matrix matrix = ChannelMatrix(0.0f);

            RenderReferenceLine(dc, bZoomedMainView, fThicknessX, fThicknessY);

            ChannelLine line = (bZoomedMainView && (_zoomLine.Count > 0)) ? _zoomLine : _line;

            // Older lines fade: with n lines shown, the newest is drawn at 100 - 90 / (n + 1)
            // percent alpha and each older one a step fainter. Compact mode has no faded shaders.
            if (bRenderHistory && !CompactMode)
            {
                int nHistory = (int)Math.Min(_uHistoryTraceCount, (uint)line.HistoryCount);
                for (int i = nHistory - 1; i >= 0; i--)
                {
                    int nAlpha = 100 - (i + 1) * (100 - (int)Shaders.LOWEST_SHADER_ALPHA) / (nHistory + 1);
                    uint uShader = (uint)(nAlpha - (int)Shaders.LOWEST_SHADER_ALPHA) / Shaders.SHADER_ALPHA_DELTA;
                    float[][] history = line.GetHistory(i);
                    RenderLine(dc, history[0], history[1], history[0].Length, line.IsEnvelope, matrix,
                        RendererManager.GetModelSpaceTransparentVertexShader(uShader), fThicknessX, fThicknessY);
                }
            }

            RenderLine(dc, line.X, line.Y, line.Count, line.IsEnvelope, matrix,
                RendererManager.GetModelSpaceTransparentVertexShader(Shaders.NON_TRANSPARENT_SHADER), fThicknessX, fThicknessY);

            if (!CompactMode)
            {
                RenderCursor(dc, CursorA, LineOrientation.HORIZONTAL, matrix, fScaleUpX, fScaleUpY);
                RenderCursor(dc, CursorB, LineOrientation.HORIZONTAL, matrix, fScaleUpX, fScaleUpY);
                RenderCursor(dc, XAxisCursorA, LineOrientation.VERTICAL, matrix, fScaleUpX, fScaleUpY);
                RenderCursor(dc, XAxisCursorB, LineOrientation.VERTICAL, matrix, fScaleUpX, fScaleUpY);
            }
        }

        private void RenderLine(DeviceContext dc, float[] x, float[] y, int nCount, bool bEnvelope, Matrix matrix,
            VertexShader vertexShader, float fThicknessX, float fThicknessY)
        {
            if (nCount < 2 || vertexShader == null)
                return;

            CustomVertex[] vertices = LineVertices(x, y, nCount, bEnvelope, _lineColor);
            EnsureLineCapacity(vertices.Length);
            WriteVertices(dc, _lineVertexBuffer, vertices, vertices.Length);
            DrawLine(dc, _lineVertexBuffer, vertices.Length, bEnvelope, matrix, vertexShader, fThicknessX, fThicknessY);
        }

        private void RenderReferenceLine(DeviceContext dc, bool bZoomedMainView, float fThicknessX, float fThicknessY)
        {
            VertexShader vertexShader = CompactMode ? null : RendererManager.GetModelSpaceTransparentVertexShader(REFERENCE_SHADER_INDEX);
            if (vertexShader == null)
                return;

            if (_bReferenceChanged)
            {
                _bReferenceChanged = false;
                _nReferenceVertexCount = UploadReferenceLine(dc, referenceLine, ref _referenceVertexBuffer);
                _nZoomReferenceVertexCount = UploadReferenceLine(dc, zoomReferenceLine, ref _zoomReferenceVertexBuffer);
            }

            // The zoomed view shows its own reference line when one is defined.
            ChannelLine line = referenceLine;
            Buffer buffer = _referenceVertexBuffer;
            int nCount = _nReferenceVertexCount;
            if (bZoomedMainView && (_nZoomReferenceVertexCount > 0))
            {
                line = zoomReferenceLine;
                buffer = _zoomReferenceVertexBuffer;
                nCount = _nZoomReferenceVertexCount;
            }

            if (nCount > 0)
                DrawLine(dc, buffer, nCount, line.IsEnvelope, ChannelMatrix(_channel.fReferenceWaveformVerticalOffsetPcnt),
                    vertexShader, fThicknessX, fThicknessY);
        }

        private int UploadReferenceLine(DeviceContext dc, ChannelLine line, ref Buffer buffer)
        {
            SharpDX.Utilities.Dispose(ref buffer);
            if (line.Count < 2)
                return 0;

            CustomVertex[] vertices = LineVertices(line.X, line.Y, line.Count, line.IsEnvelope, _lineColor);
            buffer = CreateDynamicBuffer(_device, vertices.Length * CustomVertex.LAYOUT_SIZE_BYTES, BindFlags.VertexBuffer);
            WriteVertices(dc, buffer, vertices, vertices.Length);
            return vertices.Length;
        }

        /// <summary>
        /// An envelope's (minimum, maximum) pairs fill a triangle strip; a line is a strip with an
        /// adjacency point beyond each end for the thickness shader.
        /// </summary>
        private static CustomVertex[] LineVertices(float[] x, float[] y, int nCount, bool bEnvelope, Vector4 color)
        {
            if (bEnvelope)
            {
                CustomVertex[] band = new CustomVertex[nCount];
                for (int i = 0; i < nCount; i++)
                    band[i] = Vertex(x[i], y[i], color);
                return band;
            }

            CustomVertex[] vertices = new CustomVertex[nCount + 2];
            vertices[0] = Vertex(2 * x[0] - x[1], 2 * y[0] - y[1], color);
            for (int i = 0; i < nCount; i++)
                vertices[i + 1] = Vertex(x[i], y[i], color);
            vertices[nCount + 1] = Vertex(2 * x[nCount - 1] - x[nCount - 2], 2 * y[nCount - 1] - y[nCount - 2], color);
            return vertices;
        }

        private void DrawLine(DeviceContext dc, Buffer buffer, int nCount, bool bEnvelope, Matrix matrix,
            VertexShader vertexShader, float fThicknessX, float fThicknessY)
        {
            SetLineTransform(dc, vertexShader, matrix, _lineColor, _lineColor);
            SetLineThickness(dc, bEnvelope ? 0.0f : fThicknessX, fThicknessY, _nTargetWidth, _nTargetHeight);
            SetLineStyle(dc, LineStyle.SOLID, LineOrientation.HORIZONTAL, 0.0f);
            DrawVertices(dc, buffer, nCount, bEnvelope ? PrimitiveTopology.TriangleStrip : PrimitiveTopology.LineStripWithAdjacency);
        }

        private void RenderCursor(DeviceContext dc, ChannelCursor cursor, LineOrientation orientation, Matrix matrix, float fScaleUpX, float fScaleUpY)
        {
            if (!cursor.CursorEnabled || (cursor.vertexBuffer == null))
                return;

            float fDx = cursor.EndPoint.X - cursor.StartPoint.X;
            float fDy = cursor.EndPoint.Y - cursor.StartPoint.Y;
            CustomVertex[] vertices = new CustomVertex[ChannelCursor.VERTEX_COUNT];
            vertices[0] = Vertex(cursor.StartPoint.X - fDx, cursor.StartPoint.Y - fDy, cursor.Color);
            vertices[1] = Vertex(cursor.StartPoint.X, cursor.StartPoint.Y, cursor.Color);
            vertices[2] = Vertex(cursor.EndPoint.X, cursor.EndPoint.Y, cursor.Color);
            vertices[3] = Vertex(cursor.EndPoint.X + fDx, cursor.EndPoint.Y + fDy, cursor.Color);
            WriteVertices(dc, cursor.vertexBuffer, vertices, vertices.Length);

            // Dashes of 20 pixels, kept at that length in a stacked channel's viewport.
            float fDashLength = 20.0f * ((orientation == LineOrientation.VERTICAL) ? fScaleUpY : fScaleUpX);
            SetLineTransform(dc, AlphaVertexShader, matrix, cursor.Color, cursor.Color);
            SetLineThickness(dc, cursor.LineThickness * fScaleUpX, cursor.LineThickness * fScaleUpY, _nTargetWidth, _nTargetHeight);
            SetLineStyle(dc, cursor.LineStyle, orientation, fDashLength);
            DrawVertices(dc, cursor.vertexBuffer, vertices.Length, PrimitiveTopology.LineStripWithAdjacency);
        }

        /// <summary>
        /// Shades the selected X range over the channel's whole visible Y range.
        /// </summary>
        public void RenderSelectionArea(DeviceContext dc, float fStartPosXAxisUnits, float fEndPosXAxisUnits)
        {
            if (_quadVertexBuffer == null)
                return;

            RenderQuad(dc, ChannelMatrix(0.0f), fStartPosXAxisUnits, VisibleYMax, fEndPosXAxisUnits, VisibleYMin, (Vector4)AreaSelectionColor);
        }

        /// <summary>
        /// Fills the channel's viewport with the plot area background (stacked channels only).
        /// </summary>
        public void ClearChannelPlotArea(DeviceContext dc)
        {
            if (_quadVertexBuffer == null)
                return;

            float fHalfWidth = 0.5f * _nTargetWidth;
            float fHalfHeight = 0.5f * _nTargetHeight;
            RenderQuad(dc, Matrix.Identity, -fHalfWidth, fHalfHeight, fHalfWidth, -fHalfHeight, (Vector4)RendererManager.PlotAreaBackgroundColor);
        }

        /// <summary>
        /// Draws the out-of-range marker in client pixels: a triangle pointing up at the top edge
        /// when the signal is above the range, pointing down at the bottom edge when it is below,
        /// both when it is above and below. The marker starts fNextPos pixels from the left edge
        /// and is fHalfIndicatorSize wide.
        /// </summary>
        public void RenderChannelOutOfRangeIndicator(DeviceContext dc, SignalLocationEnum location, float fNextPos,
            float fHalfIndicatorSize, float fIndicatorHeightPixels, float fHeightOffsetPixels, float fMinSeparationPixels)
        {
            if (_quadVertexBuffer == null)
                return;

            float fLeft = fNextPos - 0.5f * _nTargetWidth;
            float fRight = fLeft + fHalfIndicatorSize;
            float fMiddle = 0.5f * (fLeft + fRight);
            float fHeight = 0.5f * fIndicatorHeightPixels;
            float fTop = 0.5f * _nTargetHeight - fHeightOffsetPixels;
            float fBottom = -0.5f * _nTargetHeight + fHeightOffsetPixels;

            CustomVertex[] vertices = new CustomVertex[QUAD_VERTEX_COUNT];
            int nCount = 0;
            if ((location == SignalLocationEnum.SIGNAL_LOCATION_ABOVE) || (location == SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW))
            {
                vertices[nCount++] = Vertex(fLeft, fTop - fHeight, _lineColor);
                vertices[nCount++] = Vertex(fMiddle, fTop, _lineColor);
                vertices[nCount++] = Vertex(fRight, fTop - fHeight, _lineColor);
            }
            if ((location == SignalLocationEnum.SIGNAL_LOCATION_BELOW) || (location == SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW))
            {
                vertices[nCount++] = Vertex(fRight, fBottom + fHeight, _lineColor);
                vertices[nCount++] = Vertex(fMiddle, fBottom, _lineColor);
                vertices[nCount++] = Vertex(fLeft, fBottom + fHeight, _lineColor);
            }
            if (nCount == 0)
                return;

            WriteVertices(dc, _quadVertexBuffer, vertices, nCount);
            DrawFilled(dc, Matrix.Identity, _lineColor, nCount);
        }

        private void RenderQuad(DeviceContext dc, Matrix matrix, float fLeft, float fTop, float fRight, float fBottom, Vector4 color)
        {
            CustomVertex[] vertices = new CustomVertex[QUAD_VERTEX_COUNT];
            vertices[0] = Vertex(fLeft, fTop, color);
            vertices[1] = Vertex(fRight, fTop, color);
            vertices[2] = Vertex(fRight, fBottom, color);
            vertices[3] = Vertex(fLeft, fBottom, color);
            vertices[4] = Vertex(fLeft, fTop, color);
            vertices[5] = Vertex(fRight, fBottom, color);
            WriteVertices(dc, _quadVertexBuffer, vertices, QUAD_VERTEX_COUNT);
            DrawFilled(dc, matrix, color, QUAD_VERTEX_COUNT);
        }

        private void DrawFilled(DeviceContext dc, Matrix matrix, Vector4 color, int nCount)
        {
            SetLineTransform(dc, AlphaVertexShader, matrix, color, color);
            SetLineThickness(dc, 0.0f, 0.0f, _nTargetWidth, _nTargetHeight);
            SetLineStyle(dc, LineStyle.SOLID, LineOrientation.HORIZONTAL, 0.0f);
            DrawVertices(dc, _quadVertexBuffer, nCount, PrimitiveTopology.TriangleList);
        }

        private void EnsureLineCapacity(int nVertexCount)
        {
            if ((_device == null) || (nVertexCount <= _nLineVertexCapacity))
                return;

            SharpDX.Utilities.Dispose(ref _lineVertexBuffer);
            _lineVertexBuffer = CreateDynamicBuffer(_device, nVertexCount * CustomVertex.LAYOUT_SIZE_BYTES, BindFlags.VertexBuffer);
            _nLineVertexCapacity = nVertexCount;
        }
    }
}
