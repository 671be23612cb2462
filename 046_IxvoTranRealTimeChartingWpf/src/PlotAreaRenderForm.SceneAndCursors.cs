/*
 * Draws one frame of the Direct3D 11 plot area and maintains the cursor and per-channel state that
 * the frame reads. RenderScene clears the targets and then takes one of two paths. When the zoom
 * window is hidden, it renders the models once with the client projection. When the zoom window is
 * up, it renders a magnified main view through RenderZoomMainView, then the mini window with its
 * background, border, models and visible-area quad. Most render steps load a transposed matrix
 * into the shared _projectionConstantBuffer and set their own viewport, shaders, layout and
 * topology, so call order decides what each draw sees. The public setters change that state under
 * _syncLock, and SetMouseCursor picks the pointer shape from the same state in a fixed priority
 * order.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

using IxvoTran.RealTimeCharting.Wpf;

namespace IxvoTran.RealTimeCharting.Wpf
{
    public partial class PlotAreaRenderForm : Form
    {
        /// <summary>
        /// Draws a marker for each channel whose signal is partly or wholly outside its visible
        /// range. A first pass only decides whether any channel needs a marker, so pipeline state
        /// is touched only when something will be drawn. In overlay mode the markers sit side by
        /// side across the client width. In stacked mode each marker is drawn inside its own
        /// channel viewport at the same initial offset.
        /// </summary>
        private void RenderOutOfRangeIndicators(DeviceContext dc, bool bOverlayPlots, bool bRenderingZoomState, System.Windows.Rect clientAreaRect)
        {
            bool bRenderOutOfRangeIndicators = false;
            // Channels without a vertex buffer are skipped, and the scan stops at the first
            // channel that is out of range by either location.
            foreach (var item in _channelDefinitionList)
            {
                ChannelDefinition channelDef = (ChannelDefinition)item.Value;
                if (channelDef.vertexBuffer != null)
                {
                    SignalLocationEnum vertexBufferSignalLocation;
                    // The zoom pass checks the vertex buffer's zoom location and the normal pass
                    // its regular location; either that or the owner location being out of range
                    // is enough to draw.
                    if (bRenderingZoomState) vertexBufferSignalLocation = channelDef.vertexBuffer.InternalZoomSignalLocation;
                    else vertexBufferSignalLocation = channelDef.vertexBuffer.InternalSignalLocation;

                    if ((channelDef.OwnerSignalLocation != SignalLocationEnum.SIGNAL_LOCATION_IN_RANGE) ||
                        (vertexBufferSignalLocation != SignalLocationEnum.SIGNAL_LOCATION_IN_RANGE))
                    {
                        bRenderOutOfRangeIndicators = true;
                        break;
                    }
                }
            }

            if (bRenderOutOfRangeIndicators)
            {
                float fNumChannels = (float)(_channelDefinitionList.Count);
                // An empty channel list draws nothing; the count is also the divisor for the
                // per-channel widths below.
                if (fNumChannels > 0.0)
                {
                    float fIndicatorWidth;
                    float fIndicatorSeparation;
                    float fClientWidth = (float)this.ClientSize.Width;
                    float fIndicatorSize;
                    float fHalfIndicatorSize;
                    if (bOverlayPlots)
                    {
                        float fLocalNumChannels = (float)(_channelDefinitionList.Count);
                        // This is the width left after removing the initial offset at both ends
                        // and one minimum gap between each pair of neighbours; with a single
                        // channel no gap is subtracted.
                        float fTotalSeparation = fClientWidth - (2.0f * OUT_OF_RANGE_INDICATOR_INITIAL_OFFSET_PIXELS) -
                            ((fNumChannels - 1.0f) * OUT_OF_RANGE_INDICATOR_MIN_SEPARATION_PIXELS);
                        // Each channel gets an equal share of that width, and this share caps the
                        // half marker size below.
                        float fMaxSeparationWidth = (float)(fTotalSeparation / fLocalNumChannels);

                        // dimension the size of the indicators as a portion of the plot area height
                        fIndicatorSize = OUT_OF_RANGE_INDICATOR_SIZE_PORTION * (float)ClientSize.Height;

                        // Switched to square indicators
                        fHalfIndicatorSize = 0.5f * fIndicatorSize;

                        // make sure that the indicator size won't cause dense packing
                        float fMaxIndicatorSeparation = fMaxSeparationWidth;
                        // Example: if the total separation is 300 pixels across 3 channels, each
                        // share is 100, so a half size of 120 taken from the client height is
                        // clamped to 100.
                        if (fHalfIndicatorSize > fMaxIndicatorSeparation)
                        {
                            fHalfIndicatorSize = fMaxIndicatorSeparation;
                        }

                        fIndicatorSize = 2.0f * fHalfIndicatorSize;

                        // compute the separation and indicator width
                        fIndicatorWidth = fHalfIndicatorSize;
                        // The room the markers do not fill is split into equal per-channel gaps.
                        // Continuing the example, (300 − 3 × 100) / 3 gives a gap of 0; a negative
                        // result is clamped to 0 just below.
                        fIndicatorSeparation = (fTotalSeparation - (fIndicatorWidth * fNumChannels)) / fNumChannels;

                        // ensure that the indicators stay within the mark of the client area
                        if (fIndicatorSeparation < 0.0f) fIndicatorSeparation = 0.0f;
                    }
                    else
                    {
                        // dimension the size of the indicators as a portion of the plot area height
                        fIndicatorSize = OUT_OF_RANGE_INDICATOR_SIZE_PORTION * (float)ClientSize.Height;

                        // Switched to square indicators
                        fHalfIndicatorSize = 0.5f * fIndicatorSize;

                        // Stacked markers get no gap because each one is drawn in its own channel
                        // viewport, and fNextPos never advances in this mode.
                        fIndicatorWidth = fHalfIndicatorSize;
                        fIndicatorSeparation = 0.0f;
                    }

                    // Markers start at the fixed initial offset. The blend state is cleared for
                    // the marker draws and set back to _blendStateTransparent once they are all
                    // done.
                    float fNextPos = OUT_OF_RANGE_INDICATOR_INITIAL_OFFSET_PIXELS;

                    // Make sure that the blend state is set correctly
                    dc.OutputMerger.BlendState = null;

                    // Initialize the projection matrix to use the client area coordinate system
                    Matrix viewMatrix = _clientViewProjectionMatrix;
                    // The client-area projection is transposed before upload, like every matrix
                    // written to _projectionConstantBuffer here, and bound to vertex shader slot
                    // 0.
                    viewMatrix.Transpose();
                    dc.UpdateSubresource(ref viewMatrix, _projectionConstantBuffer);
                    dc.VertexShader.SetConstantBuffer(0, _projectionConstantBuffer);

                    // determine the indicator vertical height (only relevant for stacked mode)
                    float fIndicatorHeightPixels = fIndicatorSize;

                    // The second pass repeats the location test per channel and draws; channel
                    // order sets the left-to-right order of the markers in overlay mode.
                    foreach (var item in _channelDefinitionList)
                    {
                        ChannelDefinition channelDef = (ChannelDefinition)item.Value;

                        if (channelDef.vertexBuffer != null)
                        {
                            // grab the two channel locations
                            SignalLocationEnum channelDefLocation = channelDef.OwnerSignalLocation;
                            SignalLocationEnum vertexBufferSignalLocation;
                            if (bRenderingZoomState) vertexBufferSignalLocation = channelDef.vertexBuffer.InternalZoomSignalLocation;
                            else vertexBufferSignalLocation = channelDef.vertexBuffer.InternalSignalLocation;

                            // compute the overall out of range state for this channel
                            SignalLocationEnum outOfRangeState = channelDefLocation;
                            // The owner location and the vertex buffer's location are merged. An
                            // owner that is already ABOVE_AND_BELOW stays so, an in-range owner
                            // takes the buffer's state, and opposite sides combine. For example,
                            // owner ABOVE with buffer BELOW gives ABOVE_AND_BELOW, while owner
                            // ABOVE with buffer ABOVE stays ABOVE.
                            if (channelDefLocation != SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW &&
                                vertexBufferSignalLocation != SignalLocationEnum.SIGNAL_LOCATION_IN_RANGE)
                            {
                                if (channelDefLocation == SignalLocationEnum.SIGNAL_LOCATION_IN_RANGE)
                                {
                                    outOfRangeState = vertexBufferSignalLocation;
                                }
                                else
                                {
                                    if (vertexBufferSignalLocation == SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW)
                                    {
                                        outOfRangeState = SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW;
                                    }
                                    else if (vertexBufferSignalLocation == SignalLocationEnum.SIGNAL_LOCATION_ABOVE)
                                    {
                                        if (channelDefLocation == SignalLocationEnum.SIGNAL_LOCATION_BELOW)
                                        {
                                            outOfRangeState = SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW;
                                        }
                                    }
                                    else if (vertexBufferSignalLocation == SignalLocationEnum.SIGNAL_LOCATION_BELOW)
                                    {
                                        if (channelDefLocation == SignalLocationEnum.SIGNAL_LOCATION_ABOVE)
                                        {
                                            outOfRangeState = SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW;
                                        }
                                    }
                                }
                            }

                            // execute the rendering code
                            if (outOfRangeState != SignalLocationEnum.SIGNAL_LOCATION_IN_RANGE)
                            {
                                // In stacked mode the rasterizer viewport is narrowed to this
                                // channel's own view rectangle before the marker is drawn.
                                if (!bOverlayPlots)
                                {
                                    double fScaleDownX = ((double)channelDef.nViewWidth / (double)(ClientSize.Width));
                                    double fScaleDownY = ((double)channelDef.nViewHeight / (double)(ClientSize.Height));
                                    SetRasterizerViewportForChannel(dc, channelDef, clientAreaRect, fScaleDownX, fScaleDownY);
                                    if (channelDef.nViewHeight > 0)
                                    {
                                        // The channel viewport squeezes the full client height
                                        // into nViewHeight pixels, so the marker height is
                                        // stretched by the inverse ratio. With a 600-pixel client
                                        // and a 200-pixel channel view, a 30-pixel size is passed
                                        // as 90. When nViewHeight is 0, the value from the
                                        // previous channel, or the unscaled size, is kept.
                                        fIndicatorHeightPixels = fIndicatorSize * ((float)ClientSize.Height / (float)(channelDef.nViewHeight));
                                    }
                                }

                                channelDef.vertexBuffer.RenderChannelOutOfRangeIndicator(dc, outOfRangeState, fNextPos, fHalfIndicatorSize, fIndicatorHeightPixels,
                                                                                         OUT_OF_RANGE_INDICATOR_HEIGHT_OFFSET_PIXELS, OUT_OF_RANGE_INDICATOR_MIN_SEPARATION_PIXELS);
                            }

                            // update the inital offset for the next indicator
                            if (bOverlayPlots)
                            {
                                // The position advances by one marker width plus the gap. It sits
                                // outside the out-of-range test, so an in-range channel with a
                                // buffer still takes a slot and each marker keeps a fixed place;
                                // only channels without a buffer take none.
                                fNextPos = fNextPos + fIndicatorWidth;
                                fNextPos = fNextPos + fIndicatorSeparation;
                            }
                        }
                    }

                    // Reset the blending state
                    dc.OutputMerger.BlendState = _blendStateTransparent;
                }
            }
        }

        /// <summary>
        /// Draws the shared X-axis cursor pair held by _xAxisCursorChannelDef, and does nothing
        /// when that definition or its vertex buffer is missing. When printing, RenderScene clears
        /// to white, so a light cursor A color is replaced by its inverse for this one draw.
        /// </summary>
        private void RenderXAxisCursors(DeviceContext dc, bool bZoomEnabled, bool bRenderHistory, float fScaleUpX, float fScaleUpY, bool bPrint)
        {
            if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null))
            {
                bool bShouldHighlightCursors = false;
                // Only cursor A's color is tested, and only while printing; a missing cursor A
                // skips the highlight path.
                if ((bPrint) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA != null) && Utilities.IsLightColor(_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.Color))
                {
                    bShouldHighlightCursors = true;
                }

                if (bShouldHighlightCursors)
                {
                    // save off what the normal color is to restore it
                    Vector4 origColor = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.Color;

                    // invert the color
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.Color = Utilities.InvertColor(_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.Color);
                    // Cursor B is drawn in the same inverted color as A. Afterwards both cursors
                    // are set back to A's saved color.
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.Color = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.Color;

                    // render with the high contrast color
                    _xAxisCursorChannelDef.vertexBuffer.Render(dc, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, _zoomViewport.Width, _zoomViewport.Height);

                    // restore the original color
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.Color = origColor;
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.Color = origColor;
                }
                else
                {
                    _xAxisCursorChannelDef.vertexBuffer.Render(dc, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, _zoomViewport.Width, _zoomViewport.Height);
                }
            }
        }

        /// <summary>
        /// Renders one frame into the given render target and depth views. A list with fewer than
        /// two channels is always drawn as overlay, whatever _bOverlayChannels says.
        /// </summary>
        private void RenderScene(DeviceContext dc, RenderTargetView renderTargetView, DepthStencilView depthStencilView, bool bPrint)
        {
            // render the overall background color
            bool bRenderAsOverlayChannels = (_bOverlayChannels || (_channelDefinitionList.Count < 2)) ? true : false;

            // Depth is cleared to 1.0 and depth testing is then switched off, so later draws
            // appear in the order they are issued rather than by depth.
            dc.OutputMerger.SetTargets(depthStencilView, renderTargetView);

            // clear the depth stencil
            dc.ClearDepthStencilView(depthStencilView, DepthStencilClearFlags.Depth, 1.0f, 0);

            // set the no depth testing stencil
            dc.OutputMerger.DepthStencilState = _depthDisabledStencilState;

            // clear the render target
            SharpDX.Color4 clearColor;
            // Printing always clears to opaque white. Otherwise, overlay mode fills with the plot
            // area color and stacked mode with the client background color.
            if (bPrint)
                clearColor = (Color4)new SharpDX.Color(255, 255, 255, 255);
            else if (bRenderAsOverlayChannels)
                clearColor = _plotAreaBackgroundColor;
            else
                clearColor = _clientBackgroundColor;
            dc.ClearRenderTargetView(renderTargetView, clearColor);

            // Compute the current viewport metrics
            System.Windows.Rect newViewport = new System.Windows.Rect(0, 0, ClientSize.Width, ClientSize.Height);
            // With the zoom window up, the magnified main view is drawn first and the mini window
            // on top of it. Printing omits the mini window, so the output shows only the zoomed
            // region.
            if (IsZoomWindowVisible == true)
            {
                RenderZoomMainView(dc, bPrint);

                // Skip the mini-popout window while printing
                if (bPrint == false)
                {
                    RenderZoomMiniWindow(dc);
                }
            }
            else
            {
                // Without zoom, the client projection is loaded and the models are drawn once over
                // the full client rectangle.
                Matrix projMatrix = _clientViewProjectionMatrix;
                projMatrix.Transpose();
                dc.UpdateSubresource(ref projMatrix, _projectionConstantBuffer);
                RenderModels(dc, false, true, newViewport, bPrint);
            }
        }

        /// <summary>
        /// Draws the quad in _zoomViewportQuadVertexBuffer with transparent blending, after
        /// UpdateViewportBackgroundVertexBuffer has had the chance to refresh it. It binds its own
        /// shaders, layout and topology but keeps the caller's viewport and projection; in
        /// RenderZoomMiniWindow those are the mini window's.
        /// </summary>
        private void RenderViewportBackground(DeviceContext dc)
        {
            // Update the border vertex buffer in case it is dirty
            UpdateViewportBackgroundVertexBuffer(dc);

            // Set the vertex input layout.
            dc.PixelShader.Set(BasicPixelShader);
            dc.InputAssembler.InputLayout = BasicVertexInputLayout;

            // Set which instEance of the Data to display.
            int stride = 32;  // FLOAT(4) FLOAT(4) => 32 bytes
            int offset = 0;
            dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_zoomViewportQuadVertexBuffer, stride, offset));

            // Set the type of primitive that should be rendered from this vertex buffer, in this case triangles.
            dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;

            // Set the vertex and pixel shader stage state.
            dc.GeometryShader.Set(null);
            dc.VertexShader.Set(StraightLineVertexShader);

            // Draw the quad.
            dc.OutputMerger.BlendState = _blendStateTransparent;
            dc.Draw(_quadVerticesCount, offset);
        }

        /// <summary>
        /// Draws the zoom mini window in order: background, border, then the models, then the
        /// visible-area quad over them. The shaders and input layout set at the start are shared by
        /// the background draw. The projection and viewport are switched between steps, so
        /// reordering these calls changes what each draw lands in.
        /// </summary>
        private void RenderZoomMiniWindow(DeviceContext dc)
        {
            // Set the vertex input layout.
            dc.PixelShader.Set(BasicPixelShader);
            dc.InputAssembler.InputLayout = BasicVertexInputLayout;

            // Set the type of primitive that should be rendered from this vertex buffer, in this case triangles.
            dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;

            // Set the vertex and pixel shader stage state.
            dc.GeometryShader.Set(null);
            dc.VertexShader.Set(StraightLineVertexShader);

            // Create a new viewport for the mini-pop-up window 
            // and compute the matrix transformation for its coordinate system
            System.Windows.Rect newViewport;
            // ZoomComputeMiniWindowLocation yields the mini window rectangle in client pixels.
            // That rectangle becomes the rasterizer viewport, so the background and models below
            // are shrunk into it.
            ZoomComputeMiniWindowLocation(out newViewport);
            dc.Rasterizer.SetViewport(new Viewport((int)newViewport.X, (int)newViewport.Y, (int)newViewport.Width, (int)newViewport.Height, 0.0f, 1.0f));

            // Build and transpose the viewport transform matrix
            float fHalfWidth = (float)ClientSize.Width * (float)0.5;
            float fHalfHeight = (float)ClientSize.Height * (float)0.5;
            // This orthographic projection is centered on the origin and spans the whole client
            // size. For an 800 × 600 client, X runs from −400 to 400 and Y from −300 to 300,
            // mapped onto the mini viewport, with depth from 0 to 1.1.
            Matrix viewMatrix = Matrix.OrthoOffCenterLH(-fHalfWidth, fHalfWidth, -fHalfHeight, fHalfHeight, 0.0f, 1.1f);
            viewMatrix.Transpose();

            // Update the projection matrix for rendering the background 
            dc.UpdateSubresource(ref viewMatrix, _projectionConstantBuffer);

            // Create and update the background vertex buffers in case they are dirty
            UpdateZoomMiniWindowBackgroundBuffers(dc);

            // Render the background color
            RenderZoomMiniWindowBackground(dc);

            // Create and update the border vertex buffers if it is dirty
            UpdateZoomMiniWindowBorder(dc);

            // Render the border
            RenderZoomMiniWindowBorder(dc);

            // Build the projection matrix based on the full client window size
            Matrix projMatrix = _clientViewProjectionMatrix;
            // The models use the client projection rather than the centered one, drawn into the
            // mini window rectangle passed as newViewport.
            projMatrix.Transpose();
            dc.UpdateSubresource(ref projMatrix, _projectionConstantBuffer);

            // Render the models
            RenderModels(dc, true, false, newViewport, false);

            // Reset the projection and viewport matrix
            dc.UpdateSubresource(ref viewMatrix, _projectionConstantBuffer);
            // RenderZoomMiniWindowBorder left a full-client viewport bound and the constant buffer
            // now holds the client projection, so both are restored before the visible-area quad
            // is drawn over the models.
            dc.Rasterizer.SetViewport(new Viewport((int)newViewport.X, (int)newViewport.Y, (int)newViewport.Width, (int)newViewport.Height, 0.0f, 1.0f));

            // Create and update the visible area quad vertex buffer in case they are dirty
            RenderViewportBackground(dc);
        }

        /// <summary>
        /// Draws the mini window background quad. It sets only the vertex buffer and topology, so
        /// the caller must already have bound the shaders, input layout, viewport and projection,
        /// as RenderZoomMiniWindow does.
        /// </summary>
        private void RenderZoomMiniWindowBackground(DeviceContext dc)
        {
            // Set which instEance of the Data to display.
            int stride = 32;  // FLOAT(4) FLOAT(4)  => 32 bytes
            int offset = 0;
            dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_zoomMiniWindowBackgroundQuadVertexBuffer, stride, offset));

            // Set the type of primitive that should be rendered from this vertex buffer, in this case triangles.
            dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;

            // Render the geometry.
            dc.Draw(_quadVerticesCount, offset);
        }

        /// <summary>
        /// Draws the mini window frame as a line strip, the title bar as a filled quad, and the
        /// close button as a line list. All three use the full-client viewport set here and
        /// whatever projection the caller loaded, and that viewport stays bound after return.
        /// </summary>
        private void RenderZoomMiniWindowBorder(DeviceContext dc)
        {
            // Set the viewport dimensions
            dc.Rasterizer.SetViewport(new Viewport(0, 0, (int)ClientSize.Width, (int)ClientSize.Height, 0.0f, 1.0f));

            // Set the vertex input layout.
            dc.PixelShader.Set(BasicPixelShader);
            dc.InputAssembler.InputLayout = BasicVertexInputLayout;

            // Set the vertex and pixel shader stage state.
            dc.GeometryShader.Set(null);
            dc.VertexShader.Set(StraightLineVertexShader);

            // Set common border geometry vars
            int stride = 32;  // FLOAT(4) FLOAT(4)  => 32 bytes
            int offset = 0;

            // Set the border vertex buffer
            dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_zoomMiniWindowBorderVertexBuffer, stride, offset));

            // Set the type of primitive that should be rendered from this vertex buffer, in this case line strips.
            dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.LineStrip;

            // Render the geometry.
            dc.Draw(_zoomMiniWindowBorderVerticesCount, offset);

            // Render the title bar fill
            dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_zoomMiniWindowTitleBarVertexBuffer, stride, offset));
            dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;
            dc.Draw(_quadVerticesCount, offset);

            // Render the close button
            dc.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(_zoomMiniWindowCloseVertexBuffer, stride, offset));
            // A line list turns each consecutive pair of vertices into one separate segment.
            dc.InputAssembler.PrimitiveTopology = PrimitiveTopology.LineList;
            dc.Draw(_zoomMiniWindowCloseVerticesCount, offset);
        }

        /// <summary>
        /// Renders the models magnified so that the region in _zoomViewport fills the whole client
        /// area. _zoomViewport holds fractions of the client size and is first turned into pixels.
        /// </summary>
        private void RenderZoomMainView(DeviceContext dc, bool bPrint)
        {
            // determine the location of the dimensions of the zoomed out viewport in pixel coordinates
            float fClientWidth = (float)ClientSize.Width;
            float fClientHeight = (float)ClientSize.Height;
            // Example: with an 800 × 600 client and a zoom viewport of X 0.5 and width 0.25, the
            // region spans pixels 400 to 600 and its center is 500.
            float fViewportMinX = (float)_zoomViewport.X * fClientWidth;
            float fViewportWidth = (float)_zoomViewport.Width * fClientWidth;
            float fViewportMinY = (float)_zoomViewport.Y * fClientHeight;
            float fViewportHeight = (float)_zoomViewport.Height * fClientHeight;
            float fViewportMaxX = fViewportMinX + fViewportWidth;
            float fViewportMaxY = fViewportMinY + fViewportHeight;

            // compute the translation for aligning the centerpoints 
            // of the client area with that of the zoomed in plot area
            float fViewportCenterX = (fViewportMinX + fViewportMaxX) * 0.5f;
            float fViewportCenterY = (fViewportMinY + fViewportMaxY) * 0.5f;
            Matrix clientTranslationMatrix;
            // The region's center is moved onto the client center; in the example, 400 − 500 =
            // −100. The Y term has the opposite sign because pixel rows grow downward while
            // clip-space Y grows upward.
            float clientXTranslate = fClientWidth * 0.5f - fViewportCenterX;
            float clientYTranslate = fViewportCenterY - fClientHeight * 0.5f;
            Matrix.Translation(clientXTranslate, clientYTranslate, 0.0f, out clientTranslationMatrix);

            // Compute the local scaling matrix
            float fViewportScaleX = 2.0f / fViewportWidth;
            float fViewportScaleY = 2.0f / fViewportHeight;
            Matrix viewScalingMatrix;
            Matrix.Scaling(fViewportScaleX, fViewportScaleY, 1.0f, out viewScalingMatrix);

            // generate the local projection matrix
            Matrix viewMatrix = clientTranslationMatrix * viewScalingMatrix;
            viewMatrix.Transpose();
            dc.UpdateSubresource(ref viewMatrix, _projectionConstantBuffer);

            // Render the models
            System.Windows.Rect dummyViewport = new System.Windows.Rect(0, 0, ClientSize.Width, ClientSize.Height);
            RenderModels(dc, true, true, dummyViewport, bPrint);
        }

        /// <summary>
        /// Passes the same scroll amount to every channel that has a vertex buffer, under _syncLock
        /// so it cannot interleave with the other locked updates.
        /// </summary>
        public void ScrollChannelPlots(float fAmount)
        {
            lock (_syncLock)
            {
                foreach (var item in _channelDefinitionList)
                {
                    ChannelDefinition channelDef = (ChannelDefinition)item.Value;
                    if (channelDef.vertexBuffer != null)
                    {
                        channelDef.vertexBuffer.Scroll(fAmount);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the channel by series id; an unknown id is ignored without error.
        /// </summary>
        public void SetChannelPlotOffsetPcnt(int nSeriesId, float fPcnt)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    channelDef.SetVerticalPlotOffsetPcnt(fPcnt);
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as SetChannelPlotOffsetPcnt, but the offset goes to the channel's
        /// reference waveform instead of its plot.
        /// </summary>
        public void SetChannelReferenceWaveformOffsetPcnt(int nSeriesId, float fPcnt)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    channelDef.SetReferenceWaveformVerticalPlotOffsetPcnt(fPcnt);
                }
            }
        }

        /// <summary>
        /// Stores the count in _uCurrentTraceHistory and also pushes it to every channel that has a
        /// vertex buffer.
        /// </summary>
        public void SetCurrentTraceHistory(uint uCount)
        {
            lock (_syncLock)
            {
                _uCurrentTraceHistory = uCount;
                foreach (var item in _channelDefinitionList)
                {
                    ChannelDefinition channelDef = (ChannelDefinition)item.Value;
                    if (channelDef.vertexBuffer != null)
                    {
                        channelDef.vertexBuffer.SetHistoryTraceCount(uCount);
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluates the pointer at the current mouse position after converting it from screen
        /// to client coordinates.
        /// </summary>
        private void SetMouseCursor()
        {
            System.Drawing.Point pt = this.PointToClient(System.Windows.Forms.Cursor.Position);
            SetMouseCursor((int)pt.X, (int)pt.Y);
        }

        /// <summary>
        /// Chooses the pointer by priority, and the first match returns. The order is: a timeline
        /// or mini window drag in progress, a zoom viewport or cursor drag, area selection, zoom
        /// window hits, the timeline indicator, channel cursors, X-axis cursors, trigger symbols
        /// and reference waveforms. A hidden frame, or no match, ends at the default pointer.
        /// </summary>
        private void SetMouseCursor(int mousePosX, int mousePosY)
        {
            if (_frameVisible)
            {
                lock (_syncLock)
                {
                    if (_bMovingTimelineIndicator)
                    {
                        System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
                        return;
                    }
                    else if (_bMovingZoomMiniWindow)
                    {
                        System.Windows.Forms.Cursor.Current = Cursors.Hand;
                        return;
                    }
                    // This candidate comes from the zoom window hit tests. It is used only while
                    // dragging the zoom viewport, or when no drag or area selection is active.
                    System.Windows.Forms.Cursor overrideCursor = null;

                    // swap the pixel coordinates if the zoom window is up
                    if (_isZoomWindowVisible)
                    {
                        // check for any mouse overs
                        ViewportEdge zoomMouseoverEdgeType = ZoomMouseIsOverViewport(mousePosX, mousePosY);
                        // Without vertical zoom, only the left edge, right edge and move area of
                        // the zoom viewport count as hits; top or bottom edge hits are treated as
                        // none.
                        if ((_bAllowVerticalZoom == false) &&
                            (zoomMouseoverEdgeType != ViewportEdge.LEFT) &&
                            (zoomMouseoverEdgeType != ViewportEdge.RIGHT) &&
                            (zoomMouseoverEdgeType != ViewportEdge.MOVE))
                        {
                            zoomMouseoverEdgeType = ViewportEdge.NONE;
                        }

                        // Edge hits win over the title bar, and the title bar over the mini window
                        // body. The body sets the default pointer, which still counts as an
                        // override and so hides the channel hit tests beneath it.
                        if (zoomMouseoverEdgeType != ViewportEdge.NONE)
                        {
                            overrideCursor = GetCursorForEdgeType(zoomMouseoverEdgeType);
                        }
                        else if (ZoomMouseIsOverMiniZoomTitleBar(mousePosX, mousePosY))
                        {
                            overrideCursor = Cursors.Hand;
                        }
                        else if (ZoomMouseIsOverMiniZoomWindow(mousePosX, mousePosY))
                        {
                            overrideCursor = Cursors.Default;
                        }
                    }

                    // if we are in the act of mouse scrolling a channel, render a different cursor
                    if (_bMovingZoomViewport == true)
                    {
                        if (overrideCursor != null)
                        {
                            System.Windows.Forms.Cursor.Current = overrideCursor;
                        }
                        else
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.Hand;
                        }
                        return;
                    }
                    else if (_bMovingChannelCursor == true)
                    {
                        // A channel cursor drag that also moves the X-axis cursor shows the hand;
                        // a plain channel cursor drag shows vertical resizing.
                        if (_bMovingXAxisCursor == true)
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.Hand;
                        }
                        else
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
                        }
                        return;
                    }
                    else if (_bMovingXAxisCursor == true)
                    {
                        System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
                        return;
                    }
                    else if (_areaSelection != null)
                    {
                        // only hit test against the x axis cursors if we are maintaining state
                        if (_xAxisCursorChannelDef.MouseIsOverXAxisCursor((float)mousePosX, ClientSize.Width, _isZoomWindowVisible, _zoomViewport) != null)
                        {
                            // While an area selection exists, only the X-axis cursors are tested;
                            // anywhere else falls through to the default pointer.
                            System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
                            return;
                        }
                    }
                    else
                    {
                        // check to see if the mouse is over one of the channel cursors
                        if (overrideCursor != null)
                        {
                            System.Windows.Forms.Cursor.Current = overrideCursor;
                            return;
                        }
                        else if (MouseIsOverTimelineIndicator((float)mousePosX, (float)ClientSize.Width, _isZoomWindowVisible, _zoomViewport))
                        {
                            // set the cursore accordingly
                            System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
                            return;
                        }
                        else
                        {
                            // Channel cursors are tested before the X-axis cursors. Where a
                            // channel cursor meets an X-axis cursor, the hand is shown instead of
                            // vertical resizing.
                            foreach (var item in _channelDefinitionList)
                            {
                                ChannelDefinition channelDef = (ChannelDefinition)item.Value;
                                if (channelDef.vertexBuffer != null)
                                {
                                    if (channelDef.MouseIsOverChannelCursor((float)mousePosY, _isZoomWindowVisible, _zoomViewport) != null)
                                    {
                                        if (_xAxisCursorChannelDef.MouseIsOverXAxisCursor((float)mousePosX, ClientSize.Width, _isZoomWindowVisible, _zoomViewport) != null)
                                        {
                                            System.Windows.Forms.Cursor.Current = Cursors.Hand;
                                        }
                                        else
                                        {
                                            System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
                                        }
                                        return;
                                    }
                                }
                            }
                            if (_xAxisCursorChannelDef != null)
                            {
                                // only hit test against the x axis cursors if we are maintaining state
                                if (_xAxisCursorChannelDef.MouseIsOverXAxisCursor((float)mousePosX, ClientSize.Width, _isZoomWindowVisible, _zoomViewport) != null)
                                {
                                    System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
                                    return;
                                }
                            }

                            // Trigger symbols are tested only when dragging them is enabled, and
                            // always before reference waveforms.
                            if (_bTriggerSymbolDragEnabled == true)
                            {
                                foreach (var item in _channelDefinitionList)
                                {
                                    ChannelDefinition channelDef = (ChannelDefinition)item.Value;
                                    if (channelDef.vertexBuffer != null)
                                    {
                                        if (channelDef.MouseIsOverTriggerSymbol((float)mousePosX, (float)mousePosY, _isZoomWindowVisible, _zoomViewport))
                                        {
                                            System.Windows.Forms.Cursor.Current = Cursors.Hand;
                                            return;
                                        }
                                    }
                                }
                            }

                            foreach (var item in _channelDefinitionList)
                            {
                                ChannelDefinition channelDef = (ChannelDefinition)item.Value;
                                if (channelDef.vertexBuffer != null)
                                {
                                    if (channelDef.MouseIsOverReferenceWaveform((float)mousePosX, (float)mousePosY, _isZoomWindowVisible, _zoomViewport))
                                    {
                                        System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when the frame is hidden or when no test above returned early.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Maps the channel's view rectangle, kept in client-size pixels, into clientAreaRect,
        /// which may differ in size, such as a print target. Position is scaled by clientAreaRect
        /// over ClientSize, and size by the passed ratios, which callers compute as nView over
        /// ClientSize. Example: with an 800 × 600 client, a clientAreaRect of 0,0,1600,1200, and a
        /// channel top and height of 300, viewY is 1200 × 300/600 = 600 and viewHeight is 1200 ×
        /// 0.5 = 600.
        /// </summary>
        private void SetRasterizerViewportForChannel(DeviceContext dc, ChannelDefinition channelDef, System.Windows.Rect clientAreaRect, double dScaleDownX, double dScaleDownY)
        {
            double viewX = clientAreaRect.X + clientAreaRect.Width * ((double)channelDef.nViewLeftPos / ClientSize.Width);
            double viewY = clientAreaRect.Y + clientAreaRect.Height * ((double)channelDef.nViewTopPos / ClientSize.Height);
            double viewWidth = clientAreaRect.Width * dScaleDownX;
            double viewHeight = clientAreaRect.Height * dScaleDownY;
            // Each value is truncated to whole pixels, so fractional edges round toward zero.
            dc.Rasterizer.SetViewport(new Viewport((int)viewX, (int)viewY, (int)viewWidth, (int)viewHeight));
        }

        /// <summary>
        /// Uses the whole client area rectangle as the viewport, truncated to whole pixels, so
        /// every overlaid channel shares one viewport.
        /// </summary>
        private void SetRasterizerViewportForOverlayMode(DeviceContext dc, System.Windows.Rect clientAreaRect)
        {
            dc.Rasterizer.SetViewport(new Viewport((int)clientAreaRect.X, (int)clientAreaRect.Y, (int)clientAreaRect.Width, (int)clientAreaRect.Height));
        }

        /// <summary>
        /// Changes cursor A's line style only. Nothing happens if the X-axis cursor channel, its
        /// vertex buffer or cursor A is missing.
        /// </summary>
        public void SetXAxisCursorALineStyle(LineStyle lineStyle)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA != null))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.LineStyle = lineStyle;
                }
            }
        }

        /// <summary>
        /// Same as SetXAxisCursorALineStyle, but for cursor B.
        /// </summary>
        public void SetXAxisCursorBLineStyle(LineStyle lineStyle)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorB != null))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.LineStyle = lineStyle;
                }
            }
        }

        /// <summary>
        /// Places cursor A as a vertical line at fCursorPos, spanning the X-axis cursor channel's
        /// fYMin to fYMax. It then refreshes any active area selection from the new positions.
        /// </summary>
        public void SetXAxisCursorAPos(float fCursorPos)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA != null))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.StartPoint = new FPoint(fCursorPos, _xAxisCursorChannelDef.fYMin);
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.EndPoint = new FPoint(fCursorPos, _xAxisCursorChannelDef.fYMax);

                    // Update the selection extents in case it is active
                    SetXAxisCursorForAreaSelection();
                }
            }
        }

        /// <summary>
        /// Same as SetXAxisCursorAPos, but for cursor B; either call reorders the pair through
        /// SetXAxisCursorForAreaSelection.
        /// </summary>
        public void SetXAxisCursorBPos(float fCursorPos)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorB != null))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.StartPoint = new FPoint(fCursorPos, _xAxisCursorChannelDef.fYMin);
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.EndPoint = new FPoint(fCursorPos, _xAxisCursorChannelDef.fYMax);

                    // Update the selection extents in case it is active
                    SetXAxisCursorForAreaSelection();
                }
            }
        }

        /// <summary>
        /// Rebuilds the active area selection from both X-axis cursors' start points, then raises
        /// the selection event. It takes no lock itself; the setters here call it while holding
        /// _syncLock.
        /// </summary>
        private void SetXAxisCursorForAreaSelection()
        {
            // Update the area selection if the X axis cursors are being moved
            if (_areaSelection != null)
            {
                float cursorAPos = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.StartPoint.X;
                float cursorBPos = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.StartPoint.X;
                float fLeftCursorPos;
                float fRightCursorPos;
                // _bXAxisCursorAIsLeftOfB follows which cursor is on the left and flips when they
                // cross. Example: with the flag true, A = 5 and B = 3 gives left 3 and right 5 and
                // clears the flag. Equal positions also take the flip branch.
                if (_bXAxisCursorAIsLeftOfB == true)
                {
                    if (cursorAPos < cursorBPos)
                    {
                        fLeftCursorPos = cursorAPos;
                        fRightCursorPos = cursorBPos;
                    }
                    else
                    {
                        // When switching the relative position 
                        // of A and B reset the move problem
                        _bXAxisCursorAIsLeftOfB = false;
                        fLeftCursorPos = cursorBPos;
                        fRightCursorPos = cursorAPos;
                    }
                }
                else
                {
                    if (cursorBPos < cursorAPos)
                    {
                        fLeftCursorPos = cursorBPos;
                        fRightCursorPos = cursorAPos;
                    }
                    else
                    {
                        // When switching the relative position 
                        // of A and B reset the move problem
                        _bXAxisCursorAIsLeftOfB = true;
                        fLeftCursorPos = cursorAPos;
                        fRightCursorPos = cursorBPos;
                    }
                }

                // Record X axis beginning and ends
                _areaSelection.fStartPosXAxisUnits = fLeftCursorPos;
                // The selection is stored in channel X units, ordered left to right regardless of
                // which cursor is which.
                _areaSelection.fEndPosXAxisUnits = fRightCursorPos;

                //  Convert the cursor units back into view coordinates
                _areaSelection.nMousePosBegin = (int)(_xAxisCursorChannelDef.ConvertChannelXUnitsToViewPos(fLeftCursorPos, ClientRectangle.Width, _isZoomWindowVisible, _zoomViewport));
                // The begin position is truncated and the end rounded half up. For example, 120.6
                // and 340.5 become 120 and 341.
                _areaSelection.nMousePosEnd = (int)(_xAxisCursorChannelDef.ConvertChannelXUnitsToViewPos(fRightCursorPos, ClientRectangle.Width, _isZoomWindowVisible, _zoomViewport) + 0.5f);

                // Deliver the signal location events
                SendAreaSelectionEvent();
            }
        }

        /// <summary>
        /// Requires both cursors to exist and sets the same thickness on each; if either is
        /// missing, neither changes.
        /// </summary>
        public void SetXAxisCursorLineThickness(float fLineThickness)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) &&
                    (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorB != null))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.LineThickness = fLineThickness;
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.LineThickness = fLineThickness;
                }
            }
        }

        /// <summary>
        /// Acts only on a real change of cursor A's enabled state, and then cancels any area
        /// selection. Repeating the current value leaves the selection alone.
        /// </summary>
        public void ShowXAxisCursorA(bool bShow)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.CursorEnabled != bShow))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.CursorEnabled = bShow;

                    CancelAreaSelection();
                }
            }
        }

        /// <summary>
        /// Same as ShowXAxisCursorA, but for cursor B; any change to either cursor cancels the area
        /// selection.
        /// </summary>
        public void ShowXAxisCursorB(bool bShow)
        {
            lock (_syncLock)
            {
                if ((_xAxisCursorChannelDef != null) && (_xAxisCursorChannelDef.vertexBuffer != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorB != null) && (_xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.CursorEnabled != bShow))
                {
                    _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.CursorEnabled = bShow;

                    CancelAreaSelection();
                }
            }
        }

        /// <summary>
        /// Sets the line style of channel cursor A for the given series. An unknown id, or a
        /// missing buffer or cursor, is ignored.
        /// </summary>
        public void SetChannelCursorALineStyle(int nSeriesId, LineStyle lineStyle)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    if ((channelDef.vertexBuffer != null) && (channelDef.vertexBuffer.CursorA != null))
                    {
                        channelDef.vertexBuffer.CursorA.LineStyle = lineStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetChannelCursorALineStyle, but for cursor B.
        /// </summary>
        public void SetChannelCursorBLineStyle(int nSeriesId, LineStyle lineStyle)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    if ((channelDef.vertexBuffer != null) && (channelDef.vertexBuffer.CursorB != null))
                    {
                        channelDef.vertexBuffer.CursorB.LineStyle = lineStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Channel cursors are horizontal, unlike the vertical X-axis cursors. Cursor A becomes a
        /// line at height fCursorPos running from the channel's fXMin to fXMax. Unlike the X-axis
        /// setters, this does not touch the area selection.
        /// </summary>
        public void SetChannelCursorAPos(int nSeriesId, float fCursorPos)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    if ((channelDef.vertexBuffer != null) && (channelDef.vertexBuffer.CursorA != null))
                    {
                        channelDef.vertexBuffer.CursorA.StartPoint = new FPoint(channelDef.fXMin, fCursorPos);
                        channelDef.vertexBuffer.CursorA.EndPoint = new FPoint(channelDef.fXMax, fCursorPos);
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetChannelCursorAPos, but for cursor B.
        /// </summary>
        public void SetChannelCursorBPos(int nSeriesId, float fCursorPos)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    if ((channelDef.vertexBuffer != null) && (channelDef.vertexBuffer.CursorB != null))
                    {
                        channelDef.vertexBuffer.CursorB.StartPoint = new FPoint(channelDef.fXMin, fCursorPos);
                        channelDef.vertexBuffer.CursorB.EndPoint = new FPoint(channelDef.fXMax, fCursorPos);
                    }
                }
            }
        }
    }
}
