/*
 * Drives mouse dragging, channel removal and Direct3D 11 drawing for a WinForms plot surface.
 * Mouse handlers compute new cursor, selection, zoom, trigger-symbol and reference-waveform values
 * while holding `_syncLock`. They then raise the matching events after the lock is released and
 * request a redraw through `Draw`. `RenderDirectX` is the single entry point for a frame: under
 * the same lock it applies pending layout, view and zoom changes, then either presents to the
 * window's swap chain or renders offscreen and returns a `BitmapSource` for printing.
 * `RenderModels` and the `Render*` helpers it calls draw the grid, channel traces, selection band,
 * trigger symbols, cursors and timeline indicator into whichever target is bound.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
    using System.IO;
	using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Forms;
    using System.Drawing;
    using SharpDX;
    using SharpDX.D3DCompiler;
    using SharpDX.Direct3D;
    using SharpDX.Direct3D11;
    using SharpDX.DXGI;
    using Format = SharpDX.DXGI.Format;
    using Device = SharpDX.Direct3D11.Device;


	public partial class PlotAreaRenderForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Handles mouse movement. While the frame is visible, new values are worked out inside
        /// `_syncLock` and held in the locals declared below; the public events are raised only
        /// after the lock is released. When the frame is hidden, it shows a hand cursor and raises
        /// `ChartMouseMove`. In both cases the cursor shape is refreshed at the end.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            if (this._frameVisible)
            {
                // These locals carry the results computed under the lock into the event-raising
                // code further down, so the handlers never run while `_syncLock` is held.
                bool bNewRenderRequired = false;
                bool bSendAreaSelectionEvent = false;
                float y = 0.0f;
                float x = 0.0f;
                float fNewReferenceVerticalPlotOffsetPcnt = 0.0f;
                float pcntMiniZoomTimelineIndicatorPosition = 0.0f;
                Rect zoomViewport = new Rect();
                System.Windows.Point zoomMoveMiniWindowResult = new System.Windows.Point();
                System.Windows.Point newTriggerSymbolPos = new System.Windows.Point();

                lock (_syncLock)
                {
                    // The hit test against the timeline indicator is passed the zoom state because
                    // the indicator's screen position depends on whether the zoom window is shown.
                    bool bMouseIsOverTimelineIndicator = MouseIsOverTimelineIndicator(mouseEventArgs.X, ClientSize.Width, _isZoomWindowVisible, _zoomViewport);
                    bool bMouseIsOverZoomRelatedArea = false;
                    ViewportEdge viewportEdge = ViewportEdge.NONE;

                    if (_isZoomWindowVisible)
                    {
                        viewportEdge = this.ZoomMouseIsOverViewport(mouseEventArgs.X, mouseEventArgs.Y);

                        // When vertical zoom is not allowed, hits on the top and bottom viewport
                        // edges are ignored. Only the left or right edge and the move handle can
                        // start a zoom drag.
                        if (!_bAllowVerticalZoom
                            && (viewportEdge != ViewportEdge.LEFT)
                            && (viewportEdge != ViewportEdge.RIGHT)
                            && (viewportEdge != ViewportEdge.MOVE))
                        {
                            viewportEdge = ViewportEdge.NONE;
                        }

                        if (viewportEdge != ViewportEdge.NONE)
                        {
                            bMouseIsOverZoomRelatedArea = true;
                        }

                        // Any hit on the mini zoom window or its title bar counts as zoom-related.
                        // This keeps an area-selection drag from running while the pointer is over
                        // zoom controls.
                        bool bMouseIsOverMiniZoomTitleBar = this.ZoomMouseIsOverMiniZoomTitleBar(mouseEventArgs.X, mouseEventArgs.Y);
                        bMouseIsOverZoomRelatedArea = bMouseIsOverZoomRelatedArea || this.ZoomMouseIsOverMiniZoomWindow(mouseEventArgs.X, mouseEventArgs.Y);
                        if (bMouseIsOverMiniZoomTitleBar)
                        {
                            bMouseIsOverZoomRelatedArea = true;
                        }
                        else if (bMouseIsOverZoomRelatedArea)
                        {
                            bMouseIsOverZoomRelatedArea = true;
                        }
                    }

                    // An area-selection drag updates only the edge being dragged. If the pointer
                    // crosses the opposite edge, the two ends are swapped and the drag direction
                    // flips, so `nMousePosBegin` stays at or below `nMousePosEnd`.
                    if ((_areaSelection != null) && !bMouseIsOverZoomRelatedArea && !bMouseIsOverTimelineIndicator && _bMovingXAxisCursor)
                    {
                        if (_bAreaSelectionDraggingLeft == true)
                        {
                            // Example: begin 100, end 200, dragging the left edge to 250. Begin
                            // becomes 200, end becomes 250, and from then on the right edge is the
                            // one being dragged.
                            if (mouseEventArgs.X > _areaSelection.nMousePosEnd)
                            {
                                _areaSelection.nMousePosBegin = _areaSelection.nMousePosEnd;
                                _areaSelection.nMousePosEnd = mouseEventArgs.X;
                                _bAreaSelectionDraggingLeft = false;
                                _bAreaSelectionDraggingRight = true;
                            }
                            else
                            {
                                _areaSelection.nMousePosBegin = mouseEventArgs.X;
                            }
                            // Pixel positions are converted to x-axis units at once, so the
                            // selection event and the redraw both see the updated range.
                            ConvertAreaSelectionToXAxisUnits();
                            bSendAreaSelectionEvent = true;
                            bNewRenderRequired = true;
                        }
                        else if (_bAreaSelectionDraggingRight == true)
                        {
                            // Mirror of the left-edge case. Example: begin 100, end 200, right
                            // edge dragged to 50 gives begin 50, end 100, and the drag switches to
                            // the left edge.
                            if (mouseEventArgs.X < _areaSelection.nMousePosBegin)
                            {
                                _areaSelection.nMousePosEnd = _areaSelection.nMousePosBegin;
                                _areaSelection.nMousePosBegin = mouseEventArgs.X;
                                _bAreaSelectionDraggingLeft = true;
                                _bAreaSelectionDraggingRight = false;
                            }
                            else
                            {
                                _areaSelection.nMousePosEnd = mouseEventArgs.X;
                            }
                            ConvertAreaSelectionToXAxisUnits();
                            bSendAreaSelectionEvent = true;
                            bNewRenderRequired = true;
                        }
                    }

                    // Only one drag kind is handled per move, in this priority order: timeline
                    // indicator, zoom viewport, mini window, trigger symbol. Channel cursor,
                    // x-axis cursor and reference waveform are grouped in the final branch, which
                    // can update several of them together.
                    if (_bMovingXAxisCursor || _bMovingChannelCursor || _bMovingZoomViewport || _bMovingZoomMiniWindow || _bMovingTriggerSymbol || _bMovingReferenceWaveform || _bMovingTimelineIndicator)
                    {
                        if (_bMovingTimelineIndicator)
                        {
                            pcntMiniZoomTimelineIndicatorPosition = ConvertMousePosToTimelineIndicatorUnits(mouseEventArgs.X, ClientSize.Width, _isZoomWindowVisible, _zoomViewport);
                        }
                        else if (_bMovingZoomViewport)
                        {
                            // The viewport is moved only while the pointer is inside the mini zoom
                            // window. Otherwise `zoomViewport` stays empty, and the zero-size
                            // check after the lock skips the update.
                            bool isMouseOverMiniZoom = ZoomMouseIsOverMiniZoomWindow(mouseEventArgs.X, mouseEventArgs.Y);
                            if (isMouseOverMiniZoom == true)
                            {
                                zoomViewport = this.ZoomMoveViewport(mouseEventArgs.X, mouseEventArgs.Y);
                            }
                        }
                        else if (_bMovingZoomMiniWindow)
                        {
                            zoomMoveMiniWindowResult = this.ZoomMoveMiniWindow(mouseEventArgs.X, mouseEventArgs.Y);
                        }
                        else if (_bMovingTriggerSymbol && _bTriggerSymbolDragEnabled)
                        {
                            // The trigger symbol position is stored in channel units rather than
                            // pixels, so it follows the channel's axis ranges when the view is
                            // resized.
                            newTriggerSymbolPos.X = _mouseChannelDef.ConvertMousePosToChannelXUnits(mouseEventArgs.X, ClientSize.Width, _isZoomWindowVisible, _zoomViewport);
                            newTriggerSymbolPos.Y = _mouseChannelDef.ConvertMousePosToChannelYUnits(mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport);
                            _mouseChannelDef.fTriggerSymbolPosX = (float)newTriggerSymbolPos.X;
                            _mouseChannelDef.fTriggerSymbolPosY = (float)newTriggerSymbolPos.Y;
                        }
                        else
                        {
                            if (_bMovingChannelCursor)
                            {
                                y = _mouseChannelDef.ConvertMousePosToChannelYUnits(mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport);
                            }

                            if (_bMovingXAxisCursor)
                            {
                                x = _xAxisCursorChannelDef.ConvertMousePosToChannelXUnits(mouseEventArgs.X, ClientSize.Width, _isZoomWindowVisible, _zoomViewport);
                            }

                            if (_bMovingReferenceWaveform)
                            {
                                // The vertical offset is driven by how far the pointer has moved
                                // since the drag began, measured in channel Y units and expressed
                                // as a fraction of the channel's Y range. Example: range -1..1 (2
                                // units), a 0.5-unit move and a start offset of 0.1 give 0.1 -
                                // 0.25 = -0.15. If `fYMax` equals `fYMin`, the float division
                                // yields infinity or NaN.
                                float fMouseMoveDeltaVerticalUnits = _referenceWaveformChannelDef.ConvertMousePosToChannelYUnits(mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport) - _fReferenceWaveformMoveStartPos;
                                float fMouseMoveDeltaPcnt = fMouseMoveDeltaVerticalUnits / (_referenceWaveformChannelDef.fYMax - _referenceWaveformChannelDef.fYMin);
                                fNewReferenceVerticalPlotOffsetPcnt = _fReferenceWaveformMoveStartPcnt - fMouseMoveDeltaPcnt;

                                _referenceWaveformChannelDef.SetReferenceWaveformVerticalPlotOffsetPcnt(fNewReferenceVerticalPlotOffsetPcnt);
                            }
                        }
                    }
                } // lock (_syncLock)



                // From here on the lock is released. Each branch publishes the values gathered
                // above, using the same priority order as inside the lock.
                if (_bMovingZoomViewport)
                {
                    // An empty rectangle means the pointer was outside the mini window, so no
                    // viewport change is applied or reported.
                    if (zoomViewport.Width > 0 && zoomViewport.Height > 0)
                    {
                        this.ZoomViewport = zoomViewport;
                        Cursor.Current = this._viewportDragCursor;
                        if (this.ZoomViewportChanged != null)
                        {
                            ZoomPlotViewportChangedEventArgs args = new ZoomPlotViewportChangedEventArgs(zoomViewport);
                            this.ZoomViewportChanged(this, args);
                        }
                    }
                }
                else if (_bMovingZoomMiniWindow)
                {
                    this.ZoomMiniWindowPosition = zoomMoveMiniWindowResult;
                    if (this.ZoomMiniWindowChanged != null)
                    {
                        ZoomMiniWindowChangedEventArgs args = new ZoomMiniWindowChangedEventArgs(this._zoomMiniWindowPosition, this._zoomMiniWindowWidth);
                        this.ZoomMiniWindowChanged(this, args);
                    }
                }
                else if (_bMovingTriggerSymbol && (_mouseChannelDef != null))
                {
                    // This position is read after the lock block above has already written the
                    // dragged position into the channel definition.
                    System.Windows.Point oldTriggerSymbolPos = new System.Windows.Point(_mouseChannelDef.fTriggerSymbolPosX, _mouseChannelDef.fTriggerSymbolPosY);

                    // The dragged position is also copied into the pending fields under the lock.
                    // Those pending fields are what the renderer consumes, so the copy must happen
                    // before `Draw`.
                    lock (_syncLock)
                    {
                        _bTriggerSymbolPosXPending = true;
                        _bTriggerSymbolPosYPending = true;
                        _fTriggerSymbolPosXPending = _mouseChannelDef.fTriggerSymbolPosX;
                        _fTriggerSymbolPosYPending = _mouseChannelDef.fTriggerSymbolPosY;
                    }

                    Draw();

                    if (this.TriggerSymbolMoved != null)
                    {
                        TriggerSymbolMovedEventArgs args = new TriggerSymbolMovedEventArgs(_mouseChannelDef.nSeriesId, oldTriggerSymbolPos);
                        this.TriggerSymbolMoved(this, args);
                    }
                }
                else if (_bMovingReferenceWaveform)
                {
                    Draw();

                    if (this.ReferenceWaveformMoved != null)
                    {
                        ReferenceWaveformMovedEventArgs args = new ReferenceWaveformMovedEventArgs(_referenceWaveformChannelDef.nSeriesId, fNewReferenceVerticalPlotOffsetPcnt);
                        this.ReferenceWaveformMoved(this, args);
                    }
                }
                else
                {
                    if (_bMovingXAxisCursor && (this.ChannelCursorChanged != null))
                    {
                        ChannelCursorChangedEventArgs args = new ChannelCursorChangedEventArgs(_xAxisCursorChannelDef.nSeriesId, _mouseXAxisCursorId, x);
                        this.ChannelCursorChanged(this, args);
                    }

                    if (_bMovingChannelCursor && (this.ChannelCursorChanged != null))
                    {
                        ChannelCursorChangedEventArgs args = new ChannelCursorChangedEventArgs(_mouseChannelDef.nSeriesId, _mouseChannelCursorId, y);
                        this.ChannelCursorChanged(this, args);
                    }

                    // The timeline indicator is redrawn and reported only when its percentage
                    // actually changed. This avoids redundant events while the pointer moves
                    // without changing the computed value.
                    if (_bMovingTimelineIndicator)
                    {
                        if (pcntMiniZoomTimelineIndicatorPosition != _fTimelineIndicatorPcnt)
                        {
                            _fTimelineIndicatorPcnt = pcntMiniZoomTimelineIndicatorPosition;

                            this.Draw();

                            if (this.TimelineIndicatorMoved != null)
                            {
                                TimelineIndicatorMovedEventArgs args = new TimelineIndicatorMovedEventArgs(_fTimelineIndicatorPcnt);
                                this.TimelineIndicatorMoved(this, args);
                            }
                        }
                    }
                }

                // Area-selection changes are drawn first and then reported. A handler of the
                // selection event therefore sees a chart that already shows the new range.
                if (bNewRenderRequired == true)
                {
                    Draw();
                }

                if (bSendAreaSelectionEvent == true)
                {
                    SendAreaSelectionEvent();
                }
            }
            else
            {
                Cursor.Current = Cursors.Hand;
                if (this.ChartMouseMove != null)
                {
                    ChartMouseMove(this, new EventArgs());
                }
            }

            // Runs for both visible and hidden frames, so the cursor shape reflects whatever lies
            // under the pointer after any state changes above.
            SetMouseCursor(mouseEventArgs.X, mouseEventArgs.Y);
        }

        /// <summary>
        /// Ends drags on release of the left button; other buttons are ignored. With an area
        /// selection active, only the x-axis cursor state is reset and the selection is finalized
        /// at the release point. Otherwise every move flag is cleared.
        /// </summary>
        void OnMouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }

            if (_frameVisible)
            {
                if (_areaSelection != null)
                {
                    bool newRenderRequired = false;
                    _bMovingXAxisCursor = false;
                    _mouseXAxisCursorId = "";

                    // `_areaSelection` is checked again under the lock because it can be cancelled
                    // elsewhere, for example by `RemoveChannelLocal`.
                    lock (_syncLock)
                    {
                        if (_areaSelection != null)
                        {
                            if ((_bAreaSelectionDraggingLeft == true) || (_bAreaSelectionDraggingRight == true))
                            {
                                this.EndAreaSelection(mouseEventArgs.X);
                                newRenderRequired = true;
                            }
                        }
                    }

                    if (newRenderRequired == true)
                    {
                        Draw();
                    }
                }
                else
                {
                    // Before the drag state is cleared, a final `TriggerSymbolMoved` is raised
                    // with series id -1. The position carried is the one last stored on the
                    // channel.
                    if (_bMovingTriggerSymbol && (_mouseChannelDef != null))
                    {
                        System.Windows.Point oldTriggerSymbolPos = new System.Windows.Point(_mouseChannelDef.fTriggerSymbolPosX, _mouseChannelDef.fTriggerSymbolPosY);

                        _bMovingTriggerSymbol = false;
                        _mouseChannelDef = null;

                        if (this.TriggerSymbolMoved != null)
                        {
                            TriggerSymbolMovedEventArgs args = new TriggerSymbolMovedEventArgs(-1, oldTriggerSymbolPos);
                            this.TriggerSymbolMoved(this, args);
                        }
                    }

                    _bMovingChannelCursor = false;
                    _bMovingXAxisCursor = false;
                    _bMovingZoomViewport = false;
                    _bMovingZoomMiniWindow = false;
                    _bMovingReferenceWaveform = false;
                    _bMovingTimelineIndicator = false;
                    _referenceWaveformChannelDef = null;
                }
            }
        }

        #region DirectX stuff

        /// <summary>
        /// Paint requests redraw to the window. The `BitmapSource` result is only produced in print
        /// mode, so it is ignored here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            RenderDirectX(false);
        }


        internal void WaitForVerticalBlank()
        {
            if (_device != null)
            {
                double elapsed = (_stopwatch.ElapsedTicks - _lastElapsed) / (double)Stopwatch.Frequency;
                _lastElapsed = _stopwatch.ElapsedTicks;
            }
        }


        /// <summary>
        /// Size changes only set a flag, which `RenderDirectX` consumes on the next frame by
        /// rebuilding the views. Zero widths or heights, such as when the window is minimized, do
        /// not trigger a rebuild.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            lock (_syncLock)
            {
                if (((ClientSize.Width != 0) && (ClientSize.Width != _nLastClientWidth)) ||
                    ((ClientSize.Height != 0) && (ClientSize.Height != _nLastClientHeight)))
                {
                    _bViewSizeChanged = true;
                }
            }
        }

        #endregion DirectX stuff



        /// <summary>
        /// Removes a channel by series id under `_syncLock`. An unknown id changes nothing except
        /// setting `_bDrawMainViewChannels`, which is set in every case.
        /// </summary>
        public void RemoveChannel(int nSeriesId)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                bool bChannelFound = _channelDefinitionList.TryGetValue(nSeriesId, out channelDef);
                if (bChannelFound)
                {
                    this.RemoveChannelLocal(channelDef);
                }
                _bDrawMainViewChannels = true;
            }
        }

        /// <summary>
        /// Caller must hold `_syncLock`. Any mouse drag that refers to the channel is ended first,
        /// so later mouse events never touch a cleared definition. `_bChannelDefinitionChanged`
        /// makes the next frame recompute channel layout.
        /// </summary>
        private void RemoveChannelLocal(ChannelDefinition channelDef)
        {
            if ((_mouseChannelDef != null) && (_mouseChannelDef.nSeriesId == channelDef.nSeriesId))
            {
                EndMouseMove();
            }
            else if ((_referenceWaveformChannelDef != null) && (_referenceWaveformChannelDef.nSeriesId == channelDef.nSeriesId))
            {
                EndMouseMove();
            }
            
            channelDef.Clear();
            _channelDefinitionList.Remove(channelDef.nSeriesId);
            _bChannelDefinitionChanged = true;

            // A selection bound to the removed channel is cancelled, because its x-axis units
            // would no longer map to any plotted channel.
            if ((_areaSelection != null) && (_areaSelection.selectionChannel != null) && (_areaSelection.selectionChannel.nSeriesId == channelDef.nSeriesId))
            {
                this.CancelAreaSelection();
            }
        }

        /// <summary>
        /// Draws the selection band through the x-axis cursor channel's vertex buffer. Callers
        /// check `_areaSelection` for null first. An empty or reversed range (end not greater than
        /// start) draws nothing.
        /// </summary>
        private void RenderSelectionArea(DeviceContext dc)
        {
            if (_xAxisCursorChannelDef != null)
            {
                if (_xAxisCursorChannelDef.vertexBuffer != null)
                {
                    if (_areaSelection.fEndPosXAxisUnits > _areaSelection.fStartPosXAxisUnits)
                    {
                        _xAxisCursorChannelDef.vertexBuffer.RenderSelectionArea(dc, _areaSelection.fStartPosXAxisUnits, _areaSelection.fEndPosXAxisUnits);
                    }
                }
            }
        }

        /// <summary>
        /// On screen the trace is drawn as stored. When printing, a trace is normally drawn as is.
        /// But if both the channel color and the plot background are black, the vertex buffer's
        /// line color is temporarily set to `channelDef.color` for the draw and then restored, so
        /// later screen frames keep their color.
        /// </summary>
        private void RenderChannel(DeviceContext dc, ChannelDefinition channelDef, bool bZoomEnabled, bool bRenderHistory, float fScaleUpX, float fScaleUpY, bool bPrint)
        {
            if (!bPrint)
            {
                channelDef.vertexBuffer.Render(dc, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, _zoomViewport.Width, _zoomViewport.Height);
                return;
            }

            if ((Utilities.IsBlackColor(channelDef.color) == false) || (Utilities.IsBlackColor(_plotAreaBackgroundColor) == false))
            {
                channelDef.vertexBuffer.Render(dc, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, _zoomViewport.Width, _zoomViewport.Height);
            }
            else
            {
                var oldLineColor = channelDef.vertexBuffer.GetCurrentColor();
                channelDef.vertexBuffer.SetLineColor(channelDef.color);
                channelDef.vertexBuffer.Render(dc, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, _zoomViewport.Width, _zoomViewport.Height);
                channelDef.vertexBuffer.SetLineColor(oldLineColor);
            }
        }


        /// <summary>
        /// Draws the trigger symbol at the channel's stored trigger position, mapped into pixel
        /// coordinates centred on the client area. When printing with a non-black symbol color, the
        /// renderer is rebuilt in white for this draw and rebuilt again afterwards.
        /// </summary>
        private void RenderChannelTriggerSymbol(DeviceContext dc, ChannelDefinition channelDef, System.Drawing.Size clientSize, float fSymbolScaleFactor, float fScaleUpX, float fScaleUpY, bool bPrint)
        {
            if (this._triggerSymbolRenderer == null)
            {
                return;
            }

            bool bRestoreSymbolColor = false;
            if (bPrint && !Utilities.IsBlackColor(_triggerSymbolRenderer.Color))
            {
                bRestoreSymbolColor = true;
                _triggerSymbolRenderer.Create(_device, new SharpDX.Color4(1,1,1,1));
            }

            float X = (float)clientSize.Width;
            float Y = (float)clientSize.Height;

            float XRange = channelDef.fXMax - channelDef.fXMin;
            float YRange = channelDef.fYMax - channelDef.fYMin;
            // The vertical offset shifts the visible Y window by a fraction of the range. Example:
            // Y -1..1 with offset 0.25 gives an offset of 0.5, so the visible window is -0.5..1.5.
            float YRangeOffset = channelDef.fVerticalOffsetPcnt * YRange;
            float normalizedYMax = channelDef.fYMax + YRangeOffset;
            float normalizedYMin = normalizedYMax - YRange;

            // Positions are converted to pixels and then moved so the client centre is the origin.
            // Example: width 800, X 0..10, trigger X 2.5 gives 200 - 400 = -200. Height 600,
            // window -0.5..1.5, trigger Y 0 gives 150 - 300 = -150.
            float rX = X * ((channelDef.fTriggerSymbolPosX - channelDef.fXMin) / XRange);
            float rY = Y * ((channelDef.fTriggerSymbolPosY - normalizedYMin) / YRange);
            rX -= (0.5f * ClientSize.Width);
            rY -= (0.5f * ClientSize.Height);
            _triggerSymbolRenderer.Render(dc, rX, rY, fSymbolScaleFactor, fScaleUpX, fScaleUpY);
            
            if (bRestoreSymbolColor == true)
            {
                _triggerSymbolRenderer.Create(_device, _plotAreaBackgroundColor);
            }
        }

        /// <summary>
        /// Renders one frame under `_syncLock`. With `bPrint` false it draws into the swap chain,
        /// presents and returns null. With `bPrint` true it renders offscreen at power-of-two size,
        /// resolves and copies the image to the CPU, and returns it cropped to the client size. It
        /// returns null if there is no swap chain, the view cannot be created, or no offscreen
        /// target can be allocated.
        /// </summary>
        private BitmapSource RenderDirectX(bool bPrint)
        {
            lock (_syncLock)
            {
                // Pending changes queued by other threads, such as the trigger-symbol position set
                // during dragging, are applied before any drawing reads them.
                this.AcceptPendingChanges();

                if (_swapChain == null)
                    return null;

                DeviceContext dc = _device.ImmediateContext;
                bool recreateView = false;

                // A resize rebuilds the render views. Grid lines are marked dirty because their
                // geometry depends on the client size.
                if (_bViewSizeChanged == true)
                {
                    if (CreateView() == false)
                    {
                        return null;
                    }
                    recreateView = true;
                    _bGridLinesChanged = true;
                }

                // Channel viewports are recomputed after a resize or after channels were added or
                // removed, before the change flags are cleared.
                if ((_bViewSizeChanged == true) || (_bChannelDefinitionChanged == true))
                {
                    this.ApplyChannelLocationWithinClientArea();
                }

                _bViewSizeChanged = false;
                _bChannelDefinitionChanged = false;

                if (!_bViewSizeChanged)
                {
                    // if zoom was enabled/disabled - refresh
                    if (IsZoomWindowVisible)
                    {
                        // Showing or hiding the zoom window changes the view layout, so the view
                        // is rebuilt on the frame where visibility flips.
                        if (!_bWasZoomWindowVisible)
                        {
                            CreateView();
                            recreateView = true;
                        }
                    }
                    else if (_bWasZoomWindowVisible)
                    {
                        CreateView();
                        recreateView = true;
                    }
                }

                if (!recreateView)
                {
                    // A pending overlay/stacked toggle is applied here, and only on frames where
                    // the view was not rebuilt in this call. Channel viewports are then recomputed
                    // for the new mode.
                    bool mustChangeViewpoints = false;
                    if ((_bOverlayChannels && !_bOverlayChannelsPending) ||
                        (!_bOverlayChannels && _bOverlayChannelsPending))
                    {
                        _bOverlayChannels = _bOverlayChannelsPending;
                        mustChangeViewpoints = true;
                    }

                    if (mustChangeViewpoints == true)
                    {
                        this.ApplyChannelLocationWithinClientArea();
                    }
                }

                // Zoom history is cleared when the zoom window is hidden, when it is shown again,
                // and when the zoom viewport differs from `_zoomPreviousViewport`. Hiding the zoom
                // window also clears the zoom lines.
                if (_bWasZoomWindowVisible == true && _isZoomWindowVisible == false)
                {
                    ClearZoomLines();
                    ClearHistory();
                }
                else if (_bWasZoomWindowVisible == false && _isZoomWindowVisible == true)
                {
                    // cleared when disabled, so do the same
                    // when it became visible again
                    ClearHistory();
                }
                else if (_isZoomWindowVisible == true && _zoomViewport != _zoomPreviousViewport)
                {
                    // clear also when the zoom window is moved
                    ClearHistory();
                }

                // Remembered so the next frame can detect a visibility transition.
                _bWasZoomWindowVisible = IsZoomWindowVisible;

                if (_bGridLinesChanged == true)
                {
                    this.BuildGridLines();
                }

                if (!bPrint)
                {
                    // PRESENT TO TARGET WINDOW
                    RenderScene(dc, _renderView, _depthStencilView, false);
                    // A sync interval of 1 makes `Present` wait for one vertical blank, pacing
                    // on-screen frames to the display refresh.
                    _swapChain.Present(1, PresentFlags.None);
                    return null;
                }

                SharpDX.DXGI.Format renderingFormat = _enumDeviceFormat;
                
                int sampleDescCount = _nSampleCount;
                int sampleDescQuality = _nQualityLevel;

                // The offscreen size is rounded up to the next power of two, with 2 as the
                // minimum. Example: width 300 steps through 2, 4 … 256 and stops at 512. Width 0
                // or 1 gives 2.
                int _width = ClientSize.Width;
                int power2Width = 2;
                while (true)
                {
                    if (power2Width >= _width) { _width = power2Width; break;}
                    power2Width *= 2;
                }

                int _height = ClientSize.Height;
                int power2Height = 2;
                while (true)
                {
                    if (power2Height >= _height) { _height = power2Height; break; }
                    power2Height *= 2;
                }

                Texture2D target = null;
                try
                {
                    // The first attempt uses the device's configured multisample count and
                    // quality. If the texture cannot be created, the next block retries without
                    // multisampling.
                    target = new Texture2D(_device, new Texture2DDescription()
                    {
                        Width = _width,
                        Height = _height,
                        MipLevels = 1,
                        ArraySize = 1,
                        Format = renderingFormat,
                        SampleDescription = new SampleDescription(sampleDescCount, sampleDescQuality),
                        Usage = ResourceUsage.Default,
                        BindFlags = BindFlags.RenderTarget,
                        OptionFlags = ResourceOptionFlags.None,
                        CpuAccessFlags = CpuAccessFlags.None
                    });
                }
                catch (SharpDX.SharpDXException)
                {
                    target = null;
                }

                // couldnt create target texture
                if (target == null)
                {
                    sampleDescCount = 1;
                    sampleDescQuality = 0;
                    try
                    {
                        target = new Texture2D(_device, new Texture2DDescription()
                        {
                            Width = _width,
                            Height = _height,
                            MipLevels = 1,
                            ArraySize = 1,
                            Format = renderingFormat,
                            SampleDescription = new SampleDescription(sampleDescCount, sampleDescQuality),
                            Usage = ResourceUsage.Default,
                            BindFlags = BindFlags.RenderTarget,
                            OptionFlags = ResourceOptionFlags.None,
                            CpuAccessFlags = CpuAccessFlags.None
                        });
                    }
                    catch (SharpDX.SharpDXException)
                    {
                        target = null;
                    }
                }

                if (target == null)
                {
                    return null;
                }

                RenderTargetView targetView;

                // The view dimension must match how the texture was created: the multisampled view
                // for a sample count above 1, a plain 2D view otherwise.
                if (sampleDescCount > 1)
                {
                    targetView = new RenderTargetView(_device, target, new RenderTargetViewDescription()
                    {
                        Format = renderingFormat,
                        Dimension = RenderTargetViewDimension.Texture2DMultisampled,
                        Texture2D = new RenderTargetViewDescription.Texture2DResource()
                        {
                            MipSlice = 0
                        }
                    });
                }
                else
                {
                    targetView = new RenderTargetView(_device, target, new RenderTargetViewDescription()
                    {
                        Format = renderingFormat,
                        Dimension = RenderTargetViewDimension.Texture2D,
                        Texture2D = new RenderTargetViewDescription.Texture2DResource()
                        {
                            MipSlice = 0
                        }
                    });
                }

                // create DepthStencil and DepthStencilView
                Texture2D depthStencil = new Texture2D(_device, new Texture2DDescription()
                {
                    Width = _width,
                    Height = _height,
                    ArraySize = 1,
                    MipLevels = 1,
                    Format = Format.D24_UNorm_S8_UInt,
                    SampleDescription = new SampleDescription(sampleDescCount, sampleDescQuality),
                    Usage = ResourceUsage.Default,
                    BindFlags = BindFlags.DepthStencil,
                    CpuAccessFlags = CpuAccessFlags.None,
                    OptionFlags = ResourceOptionFlags.None
                });

                DepthStencilView depthView = new DepthStencilView(_device, depthStencil);

                // The scene is drawn into the offscreen views instead of the swap chain's. The
                // `true` argument selects print behaviour in the render helpers.
                this.RenderScene(dc, targetView, depthView, true);

                // Step 3 - Resolve Rendering

                Texture2D renderTarget = new Texture2D(_device, new Texture2DDescription()
                {
                    Width = _width,
                    Height = _height,
                    MipLevels = 1,
                    ArraySize = 1,
                    Format = renderingFormat,
                    SampleDescription = new SampleDescription(1, 0),
                    Usage = ResourceUsage.Default,
                    BindFlags = BindFlags.ShaderResource,
                    OptionFlags = ResourceOptionFlags.None,
                    CpuAccessFlags = CpuAccessFlags.None
                });

                int mipSlice = 0;
                int arraySlice = 0;
                // With one mip level, mip 0 and array slice 0 give subresource 0.
                // `ResolveSubresource` collapses the multisampled image into the single-sample
                // `renderTarget`; with one sample it is a plain copy.
                int resourceIndex = SharpDX.Direct3D11.Resource.CalculateSubResourceIndex(mipSlice, arraySlice, 1);
                dc.ResolveSubresource(target, resourceIndex, renderTarget, 0, renderingFormat);

                SharpDX.Utilities.Dispose<Texture2D>(ref target);
                SharpDX.Utilities.Dispose<RenderTargetView>(ref targetView);
                SharpDX.Utilities.Dispose<Texture2D>(ref depthStencil);
                SharpDX.Utilities.Dispose<DepthStencilView>(ref depthView);

                // Step 4 - Copy from GPU to CPU.
                Texture2D cpuTexture = new Texture2D(_device, new Texture2DDescription()
                {
                    Width = _width,
                    Height = _height,
                    MipLevels = 1,
                    ArraySize = 1,
                    Format = renderingFormat,
                    SampleDescription = new SampleDescription(1, 0),
                    Usage = ResourceUsage.Staging,
                    BindFlags = BindFlags.None,
                    OptionFlags = ResourceOptionFlags.None,
                    CpuAccessFlags = CpuAccessFlags.Read
                });

                dc.CopyResource(renderTarget, cpuTexture);
                SharpDX.Utilities.Dispose<Texture2D>(ref renderTarget);

                byte[] imageBytes = null;
                using (Surface dxgiSurface = cpuTexture.QueryInterface<Surface>())
                {
                    DataStream dataStream;
                    DataRectangle dataRectangle = dxgiSurface.Map(SharpDX.DXGI.MapFlags.Read, out dataStream);
                    // Rows are located using `Pitch`, since a mapped row can be wider than `width
                    // * 4` bytes.
                    int totalRows = (int)dataStream.Length / dataRectangle.Pitch;
                    // The output buffer holds only the visible client area, 4 bytes per pixel.
                    // Padding pixels from the power-of-two texture are read but skipped by the
                    // bounds checks below.
                    imageBytes = new byte[ClientSize.Width * ClientSize.Height * 4];
                    int p = 0;
                    for (int row = 0; row < _height; row++)
                    {
                        dataStream.Position = (long)row * dataRectangle.Pitch;
                        for (int column = 0; column < _width; column++)
                        {
                            // Each staged pixel is read as four bytes in b, g, r, a order. It is
                            // written to the output with the first and third bytes swapped, as r,
                            // g, b, a.
                            byte b = dataStream.Read<byte>();
                            byte g = dataStream.Read<byte>();
                            byte r = dataStream.Read<byte>();
                            byte a = dataStream.Read<byte>();

                            if (row < ClientSize.Height)
                            {
                                if (column < ClientSize.Width)
                                {
                                    imageBytes[p++] = r;
                                    imageBytes[p++] = g;
                                    imageBytes[p++] = b;
                                    imageBytes[p++] = a;
                                }
                            }
                        }
                    }

                    dataStream.Dispose();
                    dxgiSurface.Unmap();
                }

                SharpDX.Utilities.Dispose<Texture2D>(ref cpuTexture);

                PixelFormat pixelFormat = default(System.Windows.Media.PixelFormat);
                pixelFormat = System.Windows.Media.PixelFormats.Bgra32;
                // Bgra32 has 32 bits per pixel, so `bytesPerPixel` is (32 + 7) / 8 = 4. Example: a
                // 300-pixel-wide client area gives a stride of 1200.
                int bytesPerPixel = (pixelFormat.BitsPerPixel + 7) / 8;
                int stride = bytesPerPixel * ClientSize.Width;

                return (BitmapSource)BitmapSource.Create(
                    ClientSize.Width,
                    ClientSize.Height,
                    _fDpiX, _fDpiY,
                    pixelFormat, null,
                    imageBytes,
                    stride);
            } // lock (_syncLock)
        }

        /// <summary>
        /// Draws grid, selection, traces, trigger symbols, x-axis cursors, timeline indicator and
        /// out-of-range indicators into the bound target. In overlay mode, or with fewer than two
        /// channels, everything shares one viewport. Otherwise each channel gets its own viewport
        /// with scale factors derived from its share of the client area.
        /// </summary>
        private void RenderModels(DeviceContext dc, bool bZoomEnabled, bool bRenderHistory, Rect clientAreaRect, bool bPrint)
        {
            // The main (non-zoom) pass is either zoom disabled or the history pass with zoom
            // enabled. In that pass, traces are drawn only when `_bDrawMainViewChannels` is set;
            // in the zoom-only pass they are always drawn.
            bool bRenderVerticalAxes = !bZoomEnabled || (bZoomEnabled && bRenderHistory);
            bool bRenderPlotArea = !bRenderVerticalAxes || (bRenderVerticalAxes && _bDrawMainViewChannels);
            
            // Transparent blending and the projection matrix in constant slot 0 are set once, and
            // every draw below relies on them.
            dc.OutputMerger.BlendState = _blendStateTransparent;

            dc.VertexShader.SetConstantBuffer(0, this._projectionConstantBuffer);

            // Overlay layout is also used when there is only one channel (or none), so a single
            // channel always fills the client area.
            bool renderXAxisLabelsAndLines = _bOverlayChannels || (_channelDefinitionList.Count < 2);

            if (renderXAxisLabelsAndLines)
            {
                SetRasterizerViewportForOverlayMode(dc, clientAreaRect);

                if ((_areaSelection != null) && bRenderPlotArea)
                {
                    RenderSelectionArea(dc);
                }

                if (this._gridLines != null)
                {
                    this._gridLines.Render(dc, 1, 1);
                }
            }

            // Channels without a vertex buffer or with an empty view size are skipped. Such a
            // channel has no area to draw into.
            foreach (KeyValuePair<int, ChannelDefinition> kvPair in _channelDefinitionList)
            {
                ChannelDefinition channelDef = kvPair.Value;
                if (channelDef.vertexBuffer != null)
                {
                    if ((channelDef.nViewWidth > 0) && (channelDef.nViewHeight > 0))
                    {
                        if (!renderXAxisLabelsAndLines)
                        {
                            // Stacked layout: the channel's share of the client area sets the
                            // scale. Example: height 200 of 800 gives 0.25, so `fScaleUpY` is 4.
                            double ViewportWidthPcnt = (double)channelDef.nViewWidth / (double)ClientSize.Width;
                            double ViewportHeightPcnt = (double)channelDef.nViewHeight / (double)ClientSize.Height;

                            SetRasterizerViewportForChannel(dc, channelDef, clientAreaRect, ViewportWidthPcnt, ViewportHeightPcnt);

                            // The per-channel background is cleared only on screen, and not in the
                            // zoom-only pass, so that pass draws over the main view.
                            if (!bPrint && (!bZoomEnabled || (bZoomEnabled && bRenderHistory)))
                            {
                                channelDef.vertexBuffer.ClearChannelPlotArea(dc);
                            }

                            if ((_areaSelection != null) && bRenderPlotArea && (_areaSelection.selectionChannel.nSeriesId == channelDef.nSeriesId))
                            {
                                RenderSelectionArea(dc);
                            }

                            float fScaleUpX = (float)(1.0 / ViewportWidthPcnt);
                            float fScaleUpY = (float)(1.0 / ViewportHeightPcnt);

                            if (this._gridLines != null)
                            {
                                this._gridLines.Render(dc, fScaleUpX, fScaleUpY);
                            }

                            if (bRenderPlotArea)
                            {
                                RenderChannel(dc, channelDef, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, bPrint);

                                if (channelDef.bShowTriggerSymbol)
                                {
                                    float fScaleUpSymX = 1.0f; 
                                    if (bZoomEnabled && bRenderHistory)
                                    {
                                        // During the zoom history pass the symbol's X scale is
                                        // multiplied by the zoom viewport width, so its size
                                        // matches the zoomed horizontal scale.
                                        fScaleUpSymX = (float)_zoomViewport.Width;
                                    }
                                    RenderChannelTriggerSymbol(dc, channelDef, ClientSize, 1.0f, fScaleUpX * fScaleUpSymX, fScaleUpY, bPrint);
                                }
                            }

                            RenderXAxisCursors(dc, bZoomEnabled, bRenderHistory, fScaleUpX, fScaleUpY, bPrint);
                        }
                        else if (bRenderPlotArea)
                        {
                            // In overlay mode every trace shares the full client viewport, so no
                            // scaling is applied.
                            RenderChannel(dc, channelDef, bZoomEnabled, bRenderHistory, 1.0f, 1.0f, bPrint);
                        }
                    }
                }
            }

            // if (overlay) - render x axis cursor semaphore markers and the timeline indicator semaphore
            if (!_compactMode && bRenderPlotArea)
            {
                if (renderXAxisLabelsAndLines)
                {
                    // In overlay mode, trigger symbols and cursors are drawn after all traces so
                    // they appear on top of every channel.
                    foreach (KeyValuePair<int, ChannelDefinition> kvPair in _channelDefinitionList)
                    {
                        ChannelDefinition channelDef = kvPair.Value;
                        if (channelDef.bShowTriggerSymbol && channelDef.vertexBuffer != null)
                        {
                            if ((channelDef.nViewWidth > 0) && (channelDef.nViewHeight > 0))
                            {
                                float fScaleUpSymX = 1.0f;
                                if (bZoomEnabled && bRenderHistory)
                                {
                                    fScaleUpSymX = (float)_zoomViewport.Width;
                                }
                                RenderChannelTriggerSymbol(dc, channelDef, ClientSize, 1.0f, fScaleUpSymX, 1.0f, bPrint);
                            }
                        }
                    }

                    RenderXAxisCursors(dc, bZoomEnabled, bRenderHistory, 1, 1, bPrint);
                }

                if (this.TimelineIndicatorVisible == true && this._timelineIndicatorRenderer != null)
                {
                    SetRasterizerViewportForOverlayMode(dc, clientAreaRect);
                    // The first indicator factor applies the zoom width in the history pass, the
                    // second in the zoom-only pass. In any other case both factors are 1.
                    float FscaleUpIndicatorX = (bZoomEnabled && bRenderHistory) ? (float)_zoomViewport.Width : 1.0f;
                    float FscaleUpIndicatorX2 = (bZoomEnabled && !bRenderHistory) ? (float)_zoomViewport.Width : 1.0f;
                    this._timelineIndicatorRenderer.Render(dc, 
                        TimelineIndicatorPcnt,
                        TimelineIndicatorThickness,
                        ClientSize.Width, ClientSize.Height,
                        FscaleUpIndicatorX, FscaleUpIndicatorX2);
                }
            }

            // Out-of-range indicators are drawn in every pass. Their labels appear only outside
            // compact mode, during the zoom history pass.
            bool bRenderOutOfRangeIndicatorLabels = !_compactMode && bZoomEnabled && bRenderHistory;
            this.RenderOutOfRangeIndicators(dc, renderXAxisLabelsAndLines, bRenderOutOfRangeIndicatorLabels, clientAreaRect);
        }
    }
}
