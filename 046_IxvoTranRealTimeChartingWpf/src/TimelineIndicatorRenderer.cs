/*
 * Draws a timeline position marker with Direct3D 11: a dashed vertical line across the whole chart
 * height and a small triangle at its top. Create builds the fixed triangle vertices, a reusable
 * dynamic line vertex buffer and three dynamic constant buffers. Render rewrites all of these each
 * frame and then draws twice: first the line as a line strip with adjacency through a thickness
 * geometry shader and a dashed-line pixel shader, then the triangle as a triangle list with the
 * geometry shader unbound. Render does nothing until Create has run, and Dispose undoes Create.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.Direct3D;
using SharpDX.D3DCompiler;


using BackendInterfaces;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Carries a new indicator position value in NewIndicatorPcnt, which can also be set after
    /// construction.
    /// </summary>
    public class TimelineIndicatorChangedEventArgs : EventArgs
    {
        public TimelineIndicatorChangedEventArgs(double newPcnt)
        {
            NewIndicatorPcnt = newPcnt;
        }

        public double NewIndicatorPcnt
        {
            get;
            set;
        }
    }

    public class TimelineIndicatorRenderer : BaseRenderer
    {
        /// <summary>
        /// Gates both Render and Dispose, so calling either before Create is a no-op.
        /// </summary>
        private bool                    _bCreated;
        private Color4                  _color;
        private SharpDX.Direct3D11.Buffer    _triangleVertexBuffer;
        private int                     _nTriangleVertexCount;
        /// <summary>
        /// Shared by both draws in Render: identity for the line, scale plus translation for the
        /// triangle, bound each time to vertex shader slot 1.
        /// </summary>
        private SharpDX.Direct3D11.Buffer    _triangleTranslationBuffer;

        private SharpDX.Direct3D11.Buffer    _lineVertexBuffer;
        private int                     _nLineVertexCount;
        private SharpDX.Direct3D11.Buffer    _PSConstantBuffer;
        private SharpDX.Direct3D11.Buffer    _GSConstantBuffer;

        public TimelineIndicatorRenderer()
        {
            _bCreated                   = false;
            _triangleVertexBuffer       = null;
            _triangleTranslationBuffer  = null;
            _lineVertexBuffer           = null;
            _PSConstantBuffer           = null;
            _GSConstantBuffer           = null;
            _nTriangleVertexCount       = 0;
            _nLineVertexCount           = 0;
            _color                      = new Color4(0);
        }

        /// <summary>
        /// Calls Dispose first, so calling Create again releases the previous buffers. The color is
        /// baked into the triangle vertices, so changing it requires another Create.
        /// </summary>
        public void Create(Device device, Color4 color)
        {
            Dispose();

            _color = color;

            // Create triangle buffers
            _nTriangleVertexCount = 3;
            CustomVertex [] vertices = new CustomVertex[_nTriangleVertexCount];
            UInt32 nVertexIdx = 0;

            // Top left
            vertices[nVertexIdx].pt.X     = -NOMINAL_TRIANGLE_SIZE / 2.0f;
            vertices[nVertexIdx].pt.Y     = 0.0f;
            vertices[nVertexIdx].pt.W     = 1.0f;
            vertices[nVertexIdx].pt.Z     = 1.0f;
            vertices[nVertexIdx].color    = (Vector4)_color;
            ++nVertexIdx;
            
            // With NOMINAL_TRIANGLE_SIZE 25 the three vertices are (-12.5, 0), (12.5, 0) and (0,
            // -25). The apex lies below the base, so once translated to the top edge the triangle
            // points down into the chart.
            vertices[nVertexIdx].pt.X     = NOMINAL_TRIANGLE_SIZE / 2.0f;
            vertices[nVertexIdx].pt.Y     = 0.0f;
            vertices[nVertexIdx].pt.W     = 1.0f;
            vertices[nVertexIdx].pt.Z     = 1.0f;
            vertices[nVertexIdx].color    = (Vector4)_color;
            ++nVertexIdx;
            
            vertices[nVertexIdx].pt.X     = 0.0f;
            vertices[nVertexIdx].pt.Y     = -NOMINAL_TRIANGLE_SIZE;
            vertices[nVertexIdx].pt.W     = 1.0f;
            vertices[nVertexIdx].pt.Z     = 1.0f;
            vertices[nVertexIdx].color    = (Vector4)_color;
            ++nVertexIdx;

            Int32 nVertexBufferSize = CustomVertex.LAYOUT_SIZE_BYTES * _nTriangleVertexCount;
            _triangleVertexBuffer = SharpDX.Direct3D11.Buffer.Create(device, BindFlags.VertexBuffer, vertices, nVertexBufferSize);

            ChannelLineBuffer channelLineBuffer = new ChannelLineBuffer();
            channelLineBuffer.channelLineMatrix     = Matrix.Identity;
            channelLineBuffer.lineColorCurrent      = Vector4.Zero;
            channelLineBuffer.lineColorHistory      = Vector4.Zero;

            DataStream stream = new SharpDX.DataStream(ChannelLineBuffer.LAYOUT_SIZE_BYTES, canRead: true, canWrite: true);
            stream.Write(channelLineBuffer);

            // Initial contents are the identity; Render overwrites them before each draw.
            _triangleTranslationBuffer = new SharpDX.Direct3D11.Buffer(device, stream, ChannelLineBuffer.LAYOUT_SIZE_BYTES,
                                                            ResourceUsage.Dynamic, BindFlags.ConstantBuffer,
                                                            CpuAccessFlags.Write, ResourceOptionFlags.None, 0);
            stream.Dispose();

            // create PS constant buffer for drawing a dashed line
            PSConstantBuffer PSCBuffer = new PSConstantBuffer();
            PSCBuffer.lineOrientation = 1;
            PSCBuffer.dashLength = 40.0f;

            DataStream dataStream = new SharpDX.DataStream(PSConstantBuffer.LAYOUT_SIZE_BYTES, canRead: true, canWrite: true);
            dataStream.Write(PSCBuffer);

            // The 40-unit dash set here is replaced in Render by 40 × fScaleY.
            _PSConstantBuffer = new SharpDX.Direct3D11.Buffer(device, dataStream, PSConstantBuffer.LAYOUT_SIZE_BYTES,
                                                            ResourceUsage.Dynamic, SharpDX.Direct3D11.BindFlags.ConstantBuffer,
                                                            SharpDX.Direct3D11.CpuAccessFlags.Write, SharpDX.Direct3D11.ResourceOptionFlags.None, 0);
            dataStream.Dispose();

            // create GS constant buffer for the line thickness
            GSConstantBuffer GSCBuffer = new GSConstantBuffer();
            // The zero screen size is a starting value only; Render rewrites this buffer with the
            // real screen size and thickness.
            GSCBuffer = GSConstantBuffer.CreateBuffer(0.0f, 0.0f, 1.0f, 1.0f, 0.75f, 1.2f );
            
            dataStream = new SharpDX.DataStream(GSConstantBuffer.LAYOUT_SIZE_BYTES, canRead: true, canWrite: true);
            dataStream.Write(GSCBuffer);

            _GSConstantBuffer = new SharpDX.Direct3D11.Buffer(device, dataStream, GSConstantBuffer.LAYOUT_SIZE_BYTES,
                                                            ResourceUsage.Dynamic, BindFlags.ConstantBuffer,
                                                            CpuAccessFlags.Write, SharpDX.Direct3D11.ResourceOptionFlags.None, 0);
            dataStream.Dispose();

            // Create the line vertex buffer
            _nLineVertexCount   = 4;
            nVertexBufferSize   = _nLineVertexCount * CustomVertex.LAYOUT_SIZE_BYTES;
            
            // Created without data, because Render fills all four vertices each frame.
            _lineVertexBuffer = new SharpDX.Direct3D11.Buffer(device, nVertexBufferSize,
                                ResourceUsage.Dynamic, BindFlags.VertexBuffer,
                                CpuAccessFlags.Write, ResourceOptionFlags.None, 0);

            _bCreated = true;
        }



        /// <summary>
        /// Also clears the base class's RendererManager, and only does any of this if Create ran.
        /// </summary>
        public void Dispose()
        {
            if (_bCreated)
            {
                SharpDX.Utilities.Dispose(ref _triangleVertexBuffer);
                SharpDX.Utilities.Dispose(ref _triangleTranslationBuffer);
                SharpDX.Utilities.Dispose(ref _lineVertexBuffer);
                SharpDX.Utilities.Dispose(ref _PSConstantBuffer);
                SharpDX.Utilities.Dispose(ref _GSConstantBuffer);
            
                RendererManager = null;
            
                _bCreated = false;
            }
        }



        /// <summary>
        /// fIndicatorPos is a fraction of the chart width. Sizes are in the same origin-centred
        /// units used for the vertices. fScaleX widens the triangle, and fScaleY scales the dash
        /// length.
        /// </summary>
        public void Render(DeviceContext dc, float fIndicatorPos,
                            float fLineThickness,
                            float fScreenWidth,
                            float fScreenHeight,
                            float fScaleX,
                            float fScaleY)
        {
            if (_bCreated)
            {
                dc.Rasterizer.State = RasterizerAntiAliasingState;
            
                int stride = CustomVertex.LAYOUT_SIZE_BYTES;
                int offset = 0;

                // First draw the line
                float fX        = (fIndicatorPos - 0.5f) * fScreenWidth;
                // fX maps the fraction to an origin-centred x: 0 → -W/2, 0.5 → 0, 1 → W/2; for
                // example, 0.75 with width 800 gives 200. The line runs from +H/2 down to -H/2.
                float fHalfScreenHeight = fScreenHeight / 2.0f;
                float fY        = fHalfScreenHeight;

                CustomVertex [] lineVertices = new CustomVertex[_nLineVertexCount];
            
                // Top left
                lineVertices[0].pt.X     = fX;
                // Vertices 0 and 3 sit fLineThickness beyond the two ends. With
                // LineStripWithAdjacency, four vertices make one segment from vertex 1 to vertex
                // 2, and vertices 0 and 3 become its adjacency neighbours for the geometry shader.
                lineVertices[0].pt.Y     = fY + fLineThickness;
                lineVertices[0].pt.W     = 1.0f;
                lineVertices[0].pt.Z     = 1.0f;
                lineVertices[0].color    = (Vector4)_color;
            
                lineVertices[1].pt.X     = fX;
                lineVertices[1].pt.Y     = fY;
                lineVertices[1].pt.W     = 1.0f;
                lineVertices[1].pt.Z     = 1.0f;
                lineVertices[1].color    = (Vector4)_color;

                fY = -fHalfScreenHeight;

                lineVertices[2].pt.X     = fX;
                lineVertices[2].pt.Y     = fY;
                lineVertices[2].pt.W     = 1.0f;
                lineVertices[2].pt.Z     = 1.0f;
                lineVertices[2].color    = (Vector4)_color;

                lineVertices[3].pt.X     = fX;
                lineVertices[3].pt.Y     = fY - fLineThickness;
                lineVertices[3].pt.W     = 1.0f;
                lineVertices[3].pt.Z     = 1.0f;
                lineVertices[3].color    = (Vector4)_color;

                // WriteDiscard replaces the whole buffer, which is why all four vertices are
                // written every call.
                SharpDX.Utilities.Write(dc.MapSubresource(_lineVertexBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, lineVertices, 0, _nLineVertexCount);
                dc.UnmapSubresource(_lineVertexBuffer, 0);
            
                dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_lineVertexBuffer, stride, offset));

                ChannelLineBuffer channelLineBuffer = new ChannelLineBuffer();
                // The line vertices are already in final coordinates, so they get the identity;
                // transposing the identity leaves it unchanged, and this matches the triangle
                // path.
                channelLineBuffer.channelLineMatrix     = Matrix.Identity;
                channelLineBuffer.channelLineMatrix.Transpose();
                channelLineBuffer.lineColorCurrent      = Vector4.Zero;
                channelLineBuffer.lineColorHistory      = Vector4.Zero;
            
                SharpDX.Utilities.Write(dc.MapSubresource(_triangleTranslationBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref channelLineBuffer);
                dc.UnmapSubresource(_triangleTranslationBuffer, 0);
                // Slot numbers 1 (vertex), 3 (pixel) and 2 (geometry) must match the registers the
                // shaders declare for these buffers.
                dc.VertexShader.SetConstantBuffer(1, _triangleTranslationBuffer);
            
                dc.InputAssembler.InputLayout       = BasicVertexInputLayout;
                dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.LineStripWithAdjacency;
            
                dc.VertexShader.Set(AlphaVertexShader);
            
                // set PS constant buffer to draw a dashed line
                PSConstantBuffer PSCBuffer = new PSConstantBuffer();
                PSCBuffer.lineOrientation = 1;
                // Scaling the dash by fScaleY makes the dashes follow the vertical zoom; for
                // example, fScaleY 0.5 gives 20.
                PSCBuffer.dashLength = 40.0f * fScaleY;
                SharpDX.Utilities.Write(dc.MapSubresource(_PSConstantBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref PSCBuffer);
                dc.UnmapSubresource(_PSConstantBuffer, 0);
                dc.PixelShader.Set(DashedLinePixelShader);
                dc.PixelShader.SetConstantBuffer(3, _PSConstantBuffer);
            
                // update the line Geometry Shader constant buffer and draw
                GSConstantBuffer GSCBuffer = new GSConstantBuffer();
                // The screen size and line thickness are passed for both thickness arguments on
                // every frame, replacing the placeholders set in Create.
                GSCBuffer = GSConstantBuffer.CreateBuffer(fScreenWidth, fScreenHeight, fLineThickness, fLineThickness, 0.75f, 1.2f );
                SharpDX.Utilities.Write(dc.MapSubresource(_GSConstantBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref GSCBuffer);
                dc.UnmapSubresource(_GSConstantBuffer, 0);
                dc.GeometryShader.SetConstantBuffer(2, _GSConstantBuffer);
            
                dc.GeometryShader.Set(LineThicknessGeometryShader);
            
                dc.Draw(_nLineVertexCount, 0);

                Vector3         position;

                position.Z = 0;
                // Same x as the line, with y at the top edge, so the triangle's base sits on the
                // line's upper end.
                position.X = (fIndicatorPos - 0.5f) * fScreenWidth;
                position.Y = fScreenHeight / 2.0f;

                Matrix translation;
                Matrix.Translation(ref position, out translation);

                Vector3 vVector;
                vVector.X = fScaleX;
                vVector.Y = 1.0f;
                vVector.Z = 1.0f;

                Matrix scaling;
                // Only x is scaled: fScaleX 2 makes the base 50 wide while the height stays 25. In
                // SharpDX's row-vector convention, scaling * translation applies the scale first,
                // so scaling does not move the marker's position.
                Matrix.Scaling(ref vVector, out scaling);

                channelLineBuffer.channelLineMatrix = scaling * translation;

                // Transposed before upload, the same way as the identity for the line pass.
                channelLineBuffer.channelLineMatrix.Transpose();
                channelLineBuffer.lineColorCurrent      = Vector4.Zero;
                channelLineBuffer.lineColorHistory      = Vector4.Zero;

                SharpDX.Utilities.Write(dc.MapSubresource(_triangleTranslationBuffer, 0, MapMode.WriteDiscard, MapFlags.None).DataPointer, ref channelLineBuffer);
                dc.UnmapSubresource(_triangleTranslationBuffer, 0);
                dc.VertexShader.SetConstantBuffer(1, _triangleTranslationBuffer);
            
            
                // The line-thickness geometry shader was fed line-with-adjacency primitives above,
                // so it is unbound below and not left in place for this triangle list.
                dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;

                dc.PixelShader.Set(BasicPixelShader);

                // disable the Geometry shader
                dc.GeometryShader.Set(null);

                // The input layout and vertex shader bound for the line pass stay in effect for
                // this draw.
                dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_triangleVertexBuffer, stride, offset));
                dc.Draw(_nTriangleVertexCount, 0);
            }
        }

        /// <summary>
        /// Width and height of the triangle in screen units. Only Create reads it, so a change
        /// takes effect at the next Create.
        /// </summary>
        private static float NOMINAL_TRIANGLE_SIZE = 25.0f;
    }
}
