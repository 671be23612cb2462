namespace BackendInterfaces
{
    using IxvoTran.RealTimeCharting.Wpf;
    using SharpDX;
    using SharpDX.Direct3D;
    using SharpDX.Direct3D11;
    using Buffer = SharpDX.Direct3D11.Buffer;
    using Device = SharpDX.Direct3D11.Device;

    /// <summary>
    /// Base of the Direct3D renderers the render form draws with. RendererManager is the form that
    /// owns the device: a renderer reads the form's shaders, input layout and rasterizer state
    /// through it. The constant buffers made by CreateLineBuffers carry a renderer's transform and
    /// colours (vertex shader slot 1), its line thickness (geometry shader slot 2) and its dash
    /// pattern (pixel shader slot 3), the slots the form's own renderers use.
    /// </summary>
    public class BaseRenderer
    {
        private Buffer _lineMatrixBuffer;
        private Buffer _thicknessBuffer;
        private Buffer _dashBuffer;

        public PlotAreaRenderForm RendererManager { get; set; }

        protected InputLayout BasicVertexInputLayout { get { return RendererManager.BasicVertexInputLayout; } }

        protected PixelShader BasicPixelShader { get { return RendererManager.BasicPixelShader; } }

        protected PixelShader DashedLinePixelShader { get { return RendererManager.DashedLinePixelShader; } }

        protected GeometryShader LineThicknessGeometryShader { get { return RendererManager.LineThicknessGeometryShader; } }

        protected VertexShader AlphaVertexShader { get { return RendererManager.AlphaVertexShader; } }

        protected RasterizerState RasterizerAntiAliasingState { get { return RendererManager.RasterizerAntiAliasingState; } }

        protected void CreateLineBuffers(Device device)
        {
            DisposeLineBuffers();
            _lineMatrixBuffer = CreateDynamicBuffer(device, ChannelLineBuffer.LAYOUT_SIZE_BYTES, BindFlags.ConstantBuffer);
            _thicknessBuffer = CreateDynamicBuffer(device, GSConstantBuffer.LAYOUT_SIZE_BYTES, BindFlags.ConstantBuffer);
            _dashBuffer = CreateDynamicBuffer(device, PSConstantBuffer.LAYOUT_SIZE_BYTES, BindFlags.ConstantBuffer);
        }

        protected void DisposeLineBuffers()
        {
            SharpDX.Utilities.Dispose(ref _lineMatrixBuffer);
            SharpDX.Utilities.Dispose(ref _thicknessBuffer);
            SharpDX.Utilities.Dispose(ref _dashBuffer);
        }

        protected static Buffer CreateDynamicBuffer(Device device, int nSizeInBytes, BindFlags bindFlags)
        {
            return new Buffer(device, nSizeInBytes, ResourceUsage.Dynamic, bindFlags, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);
        }

        protected static void WriteVertices(DeviceContext dc, Buffer buffer, CustomVertex[] vertices, int nCount)
        {
            SharpDX.Utilities.Write(dc.MapSubresource(buffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, vertices, 0, nCount);
            dc.UnmapSubresource(buffer, 0);
        }

        /// <summary>
        /// A vertex at depth 1, the form of every vertex the renderers draw.
        /// </summary>
        protected static CustomVertex Vertex(float fX, float fY, Vector4 color)
        {
            CustomVertex vertex = new CustomVertex();
            vertex.pt = new Vector4(fX, fY, 1.0f, 1.0f);
            vertex.color = color;
            return vertex;
        }

        /// <summary>
        /// Maps the vertices through matrix into the client's centred pixel space. The matrix is
        /// transposed for the shader, as every matrix the form uploads is.
        /// </summary>
        protected void SetLineTransform(DeviceContext dc, VertexShader vertexShader, Matrix matrix, Vector4 currentColor, Vector4 historyColor)
        {
            ChannelLineBuffer lineBuffer = new ChannelLineBuffer();
            lineBuffer.channelLineMatrix = matrix;
            lineBuffer.channelLineMatrix.Transpose();
            lineBuffer.lineColorCurrent = currentColor;
            lineBuffer.lineColorHistory = historyColor;
            SharpDX.Utilities.Write(dc.MapSubresource(_lineMatrixBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref lineBuffer);
            dc.UnmapSubresource(_lineMatrixBuffer, 0);

            dc.InputAssembler.InputLayout = BasicVertexInputLayout;
            dc.VertexShader.SetConstantBuffer(1, _lineMatrixBuffer);
            dc.VertexShader.Set(vertexShader);
        }

        /// <summary>
        /// A thickness above zero draws through the thickness geometry shader, which takes an
        /// adjacency topology; zero turns the geometry shader off for filled shapes.
        /// </summary>
        protected void SetLineThickness(DeviceContext dc, float fThicknessX, float fThicknessY, float fScreenWidth, float fScreenHeight)
        {
            if (fThicknessX <= 0.0f)
            {
                dc.GeometryShader.Set(null);
                return;
            }

            GSConstantBuffer gsBuffer = GSConstantBuffer.CreateBuffer(fScreenWidth, fScreenHeight, fThicknessX, fThicknessY, 0.75f, 1.2f);
            SharpDX.Utilities.Write(dc.MapSubresource(_thicknessBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref gsBuffer);
            dc.UnmapSubresource(_thicknessBuffer, 0);
            dc.GeometryShader.SetConstantBuffer(2, _thicknessBuffer);
            dc.GeometryShader.Set(LineThicknessGeometryShader);
        }

        protected void SetLineStyle(DeviceContext dc, LineStyle lineStyle, LineOrientation orientation, float fDashLength)
        {
            if (lineStyle != LineStyle.DASHED)
            {
                dc.PixelShader.Set(BasicPixelShader);
                return;
            }

            PSConstantBuffer psBuffer = new PSConstantBuffer();
            psBuffer.lineOrientation = (int)orientation;
            psBuffer.dashLength = fDashLength;
            SharpDX.Utilities.Write(dc.MapSubresource(_dashBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref psBuffer);
            dc.UnmapSubresource(_dashBuffer, 0);
            dc.PixelShader.SetConstantBuffer(3, _dashBuffer);
            dc.PixelShader.Set(DashedLinePixelShader);
        }

        protected static void DrawVertices(DeviceContext dc, Buffer vertices, int nCount, PrimitiveTopology topology)
        {
            dc.InputAssembler.PrimitiveTopology = topology;
            dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(vertices, CustomVertex.LAYOUT_SIZE_BYTES, 0));
            dc.Draw(nCount, 0);
        }
    }
}
