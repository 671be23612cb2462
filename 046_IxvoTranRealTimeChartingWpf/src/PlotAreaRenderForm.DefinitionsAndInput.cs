/*
 * Maintains the per-series channel definitions and the shared x-axis cursor definition, tears down
 * the Direct3D resources, and turns left mouse presses and the Escape key into drag and
 * area-selection state. Public definition and selection methods run under _syncLock and mostly
 * just set fields on a ChannelDefinition. They then raise _bChannelDefinitionChanged or
 * _bDrawMainViewChannels so the next render picks up the change. OnMouseDown decides which drag
 * starts and records it in the _bMoving* flags, and EndMouseMove clears them all. DisposeContent
 * releases content first, then DirectX objects, then detaches every event hookup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using D3D11 = SharpDX.Direct3D11;
using Device = SharpDX.Direct3D11.Device;
using SdxVector4 = SharpDX.Vector4;
using SdxVector2 = SharpDX.Vector2;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using GeometryShader4 = SharpDX.Direct3D11.GeometryShader;
using PixelShader4 = SharpDX.Direct3D11.PixelShader;
using VertexShader4 = SharpDX.Direct3D11.VertexShader;
using ShaderBytecode4 = SharpDX.D3DCompiler.ShaderBytecode;


namespace IxvoTran.RealTimeCharting.Wpf
{
    public partial class PlotAreaRenderForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Replaces the zoom viewport quad buffer with a dynamic, CPU-writable vertex buffer. The
		/// old buffer is disposed first, so repeated calls do not leak.
		/// </summary>
		private void CreateViewportBackgroundVertexBuffer(DeviceContext dc) 
		{
			SharpDX.Utilities.Dispose(ref _zoomViewportQuadVertexBuffer);

			int nCount = _quadVerticesCount;

			// The size is in bytes: each of the nCount vertices gets 32 bytes, so 4 vertices give
			// a 128-byte buffer.
			int nBufferSize = nCount * 32;

			_zoomViewportQuadVertexBuffer = new D3D11.Buffer(_device, nBufferSize, ResourceUsage.Dynamic, BindFlags.VertexBuffer, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);					
		}

		/// <summary>
		/// Creates, or wholly replaces, the channel for nSeriesId. It does nothing when the device
		/// is already gone. The dimensions are set before the vertex buffer is initialized, and the
		/// cursors and history traces are set up only outside compact mode. Any running area
		/// selection is cancelled because the channel set has changed.
		/// </summary>
		public void DefineChannel(int nSeriesId, string sChannelName, float fXMin, float fXMax, float fYMin, float fYMax, uint uMaxPointsFrameMode, uint uMaxPointsRollMode, SdxVector4 color) 
		{
			lock (_syncLock)
			{
				if (_device == null)
				{
					// The window may have been closed without us knowing about it.
					return;
				}

				_bChannelDefinitionChanged = true;

				ChannelDefinition channelDef = null;

				// A redefined id has its old definition cleared and removed first, so the Add
				// below never meets a duplicate key.
				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					channelDef.Clear();
					channelDef = null;

					_channelDefinitionList.Remove(nSeriesId);
				}

				channelDef = new ChannelDefinition();

				channelDef.nSeriesId = nSeriesId;

				_channelDefinitionList.Add(nSeriesId, channelDef);	

				channelDef.sChannelName = sChannelName;

				channelDef.uMaxPointsFrameMode = uMaxPointsFrameMode;
				channelDef.uMaxPointsRollMode = uMaxPointsRollMode;
				// Trace history depth comes from the renderer-wide maximum, not from a parameter.
				channelDef.uMaxTraceHistory = _uMaximumTraceHistory;

				channelDef.color = color;

				channelDef.uPrecision = 0;

				channelDef.vertexBuffer.RendererManager = this;

				channelDef.SetChannelDimensions(_device, fXMin, fXMax, fYMin, fYMax);

				channelDef.vertexBuffer.SetLineThickness(ChannelLineThickness);
				channelDef.vertexBuffer.SetLineColor(channelDef.color);
				channelDef.vertexBuffer.CompactMode = _compactMode;
				channelDef.vertexBuffer.Initialize(_device, uMaxPointsFrameMode, uMaxPointsRollMode);

				if (!_compactMode)
				{
					channelDef.vertexBuffer.CursorA.Initialize(_device);
					channelDef.vertexBuffer.CursorB.Initialize(_device);
					channelDef.vertexBuffer.SetHistoryTraceCount(_uCurrentTraceHistory);
				}

				// Runs after the vertex buffer is initialized and takes the current plot
				// background into account.
				channelDef.ChoosePlotColor(_device, _plotAreaBackgroundColor);		

				CancelAreaSelection();

				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// Only stores the requested placement as pending values. It flags a definition change only
		/// when they differ from the current nViewTopPos/nViewHeight, and unknown ids are ignored.
		/// </summary>
		public void DefineChannelViewLocation(int nSeriesId, int nVerticalOffset, int nVerticalHeight) 
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{

					channelDef.nVerticalOffsetPending = nVerticalOffset;
					channelDef.nVerticalHeightPending = nVerticalHeight;

					if (channelDef.nViewTopPos != channelDef.nVerticalOffsetPending || channelDef.nViewHeight != channelDef.nVerticalHeightPending)
					{
						_bChannelDefinitionChanged = true;
					}

					// EndMouseMove clears every drag flag, and only does so while the frame is
					// visible. The selection object itself is left in place.
					if (_areaSelection != null && channelDef.nSeriesId == _areaSelection.selectionChannel.nSeriesId)
					{
						// If the channel is being moved, then cancel area selection

						EndMouseMove();
					}
				}
			}
		}


		/// <summary>
		/// Unknown ids are silently ignored. Unlike the envelope variants, no main-view redraw is
		/// requested here.
		/// </summary>
		public void DefineChannelReferenceLine(int nSeriesId, uint uPointCount, float [] xValues, float [] yValues) 
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					channelDef.vertexBuffer.DefineNonZoomReferenceLine(uPointCount, xValues, yValues);
				}
			}
		}

		public void DefineChannelZoomReferenceLine(int nSeriesId, uint uPointCount, float [] xValues, float [] yValues) 
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					channelDef.vertexBuffer.DefineZoomReferenceLine(uPointCount, xValues, yValues);
				}
			}
		}

		public void DefineChannelEnvelopeReferenceLine(int nSeriesId, uint uPointCount, float [] xValues, float [] yValues) 
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					channelDef.vertexBuffer.DefineNonZoomEnvelopeReferenceLine(uPointCount, xValues, yValues);
				}

				// Set even when the id was not found.
				_bDrawMainViewChannels = true;
			}
		}


		public void DefineChannelZoomEnvelopeReferenceLine(int nSeriesId, uint uPointCount, float [] xValues, float [] yValues) 
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					channelDef.vertexBuffer.DefineZoomEnvelopeReferenceLine(uPointCount, xValues, yValues);
				}

				_bDrawMainViewChannels = true;
			}
		}


		/// <summary>
		/// Reuses the single x-axis cursor definition instead of creating one. It returns early if
		/// the device or that definition is missing. Its vertex buffer is cleared and
		/// re-initialized with two points, and any area selection is cancelled.
		/// </summary>
		public void DefineXAxis(int seriesId, float fXMin, float fXMax, float fYMin, float fYMax, SdxVector4 color) 
		{
			lock (_syncLock)
			{
				if (_device == null)
				{
					return;
				}

				if (_xAxisCursorChannelDef == null)
				{
					return;
				}

				_xAxisCursorChannelDef.nSeriesId = seriesId;

				// This member will not be examined, but will be used as an object to 'pass' the channel dimensions
				// to the vertex buffer.
				_xAxisCursorChannelDef.sChannelName = "";

				// Irrelevant
				_xAxisCursorChannelDef.uMaxPointsFrameMode = 0;
				_xAxisCursorChannelDef.uMaxPointsRollMode = 0;
				_xAxisCursorChannelDef.uMaxTraceHistory = 0;

				_xAxisCursorChannelDef.color = color;

				_xAxisCursorChannelDef.uPrecision = 0;

				_xAxisCursorChannelDef.vertexBuffer.Clear();
				_xAxisCursorChannelDef.vertexBuffer.RendererManager = this;

				// Doesn't matter what we pass here so long as it can be used to transport the channel dimensions to the vertex buffer.
				_xAxisCursorChannelDef.SetChannelDimensions(null, fXMin, fXMax, fYMin, fYMax);

				_xAxisCursorChannelDef.vertexBuffer.SetLineThickness(ChannelLineThickness);
				_xAxisCursorChannelDef.vertexBuffer.SetLineColor(_xAxisCursorChannelDef.color);

				// Irrelevant
				_xAxisCursorChannelDef.vertexBuffer.Initialize(_device, 2, 2);

				_xAxisCursorChannelDef.ChooseXAxisCursorColor(_device, _plotAreaBackgroundColor);

				if (!CompactMode)
				{
					// The selection-area geometry exists only outside compact mode, but the
					// selection color below is set in both modes.
					_xAxisCursorChannelDef.vertexBuffer.InitializeForSelectionArea(_device);
				}

				_xAxisCursorChannelDef.vertexBuffer.AreaSelectionColor = ChooseColorRelativeToBackground(_areaSelectionBackgroundColor, _plotAreaBackgroundColor);

				CancelAreaSelection();

				_bDrawMainViewChannels = true;
			}
		}


		/// <summary>
		/// Unbinds the render targets and clears and flushes the immediate context before any view
		/// is disposed. The view objects, shaders, swap chain and finally the device are then
		/// released. SharpDX.Utilities.Dispose skips nulls and nulls the reference, so calling this
		/// twice is harmless.
		/// </summary>
		private void DestroyDirectXObjects() 
		{
			if (_device != null)
			{
				DeviceContext dc = _device.ImmediateContext;

				RenderTargetView rtv = null;
				DepthStencilView dsv = null;

				// Binding null views leaves the context holding no reference to the views disposed
				// next.
				dc.OutputMerger.SetTargets(dsv, rtv);

				dc.ClearState();
				dc.Flush();

				DestroyDirectXViewObjects();
			}

			SharpDX.Utilities.Dispose(ref _basicPixelShader);
			SharpDX.Utilities.Dispose(ref _lineThicknessPS);
			SharpDX.Utilities.Dispose(ref _dashedLinePixelShader);
			SharpDX.Utilities.Dispose(ref _lineThicknessGeometryShader);
			SharpDX.Utilities.Dispose(ref _straightLineVertexShader);
			SharpDX.Utilities.Dispose(ref _alphaVertexShader);
			SharpDX.Utilities.Dispose(ref _basicVertexInputLayout);
			SharpDX.Utilities.Dispose(ref _lineStyleVertexShader);
			SharpDX.Utilities.Dispose(ref _lineStyleVertexInputLayout);
			SharpDX.Utilities.Dispose(ref _lineStyleGeometryShader);
			SharpDX.Utilities.Dispose(ref _lineStyleEnvelopeGeometryShader);
			SharpDX.Utilities.Dispose(ref _lineStylePixelShader);

			if (m_vertexShaders != null)
			{
				// Walks a fixed 91 entries, so the array must hold at least that many. Dispose(ref
				// shader) nulls only the local copy, and the whole array is dropped afterwards.
				for (uint nIndex = 0; nIndex < 91; ++nIndex)
				{
					VertexShader4 shader = m_vertexShaders[nIndex];

					SharpDX.Utilities.Dispose(ref shader);
				}

				m_vertexShaders = null;
			}

			SharpDX.Utilities.Dispose(ref _swapChain);
			// The description keeps no window handle once the swap chain is gone.
			_swapChainDescription.OutputHandle = IntPtr.Zero;

			// The device goes last, after every resource created from it.
			SharpDX.Utilities.Dispose(ref _device);
		}


		/// <summary>
		/// Releases the render target, depth buffer, pipeline states, constant buffers, zoom
		/// mini-window and viewport vertex buffers, and the trigger-symbol and timeline renderers.
		/// Each field is left null.
		/// </summary>
		private void DestroyDirectXViewObjects() 
		{
			SharpDX.Utilities.Dispose(ref _backBuffer);
			SharpDX.Utilities.Dispose(ref _renderView);
			SharpDX.Utilities.Dispose(ref _blendStateTransparent);
			SharpDX.Utilities.Dispose(ref _depthStencilBuffer);
			SharpDX.Utilities.Dispose(ref _depthStencilView);
			SharpDX.Utilities.Dispose(ref _projectionConstantBuffer);
			SharpDX.Utilities.Dispose(ref _zoomViewportConstantBuffer);
			SharpDX.Utilities.Dispose(ref _depthEnabledStencilState);
			SharpDX.Utilities.Dispose(ref _depthDisabledStencilState);
			SharpDX.Utilities.Dispose(ref _rasterizerAntiAliasingState);
			SharpDX.Utilities.Dispose(ref _rasterizerState);

			SharpDX.Utilities.Dispose(ref _zoomMiniWindowBackgroundQuadVertexBuffer);
			SharpDX.Utilities.Dispose(ref _zoomMiniWindowBorderVertexBuffer);
			SharpDX.Utilities.Dispose(ref _zoomMiniWindowCloseVertexBuffer);
			SharpDX.Utilities.Dispose(ref _zoomMiniWindowTitleBarVertexBuffer);
			SharpDX.Utilities.Dispose(ref _zoomViewportQuadVertexBuffer);

			if (_triggerSymbolRenderer != null)
			{
				_triggerSymbolRenderer.Dispose();
				_triggerSymbolRenderer = null;
			}

			if (_timelineIndicatorRenderer != null)
			{
				_timelineIndicatorRenderer.Dispose();
				_timelineIndicatorRenderer = null;
			}
		}


		/// <summary>
		/// Clears every channel and then sets the dictionary itself to null. The lookup methods
		/// above call TryGetValue on it directly, so they must not be used after this without a new
		/// dictionary.
		/// </summary>
		private void DisposeChannelDefinitions()
		{

			lock (_syncLock)
			{
				if (_channelDefinitionList != null)
				{
					foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
					{
						channelDefPair.Value.Clear();
					}

					_channelDefinitionList.Clear();

					_channelDefinitionList = null;
				}

				_bChannelDefinitionChanged = true;
			}
		}

		/// <summary>
		/// Tear-down order is grid lines, channels, x-axis definition, then DirectX objects. The
		/// nested lock in DisposeChannelDefinitions is the same re-entrant monitor on the same
		/// thread. Form events are unhooked and all public event subscribers are dropped, so no
		/// notifications follow.
		/// </summary>
		public void DisposeContent()
		{
			lock (_syncLock)
			{
				if (_gridLines != null)
				{
					_gridLines.Clear();
					_gridLines.RendererManager = null;
					_gridLines = null;
				}

				DisposeChannelDefinitions();

				if (_xAxisCursorChannelDef != null)
				{
					_xAxisCursorChannelDef.Clear();
					_xAxisCursorChannelDef = null;
				}

				DestroyDirectXObjects();


				this.SizeChanged -= new EventHandler(OnSizeChanged);
				this.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
				this.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
				this.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);

				this.MouseCaptureChanged -= new System.EventHandler(this.OnMouseCaptureChanged);

				ChannelCursorChanged = null;
				ZoomViewportChanged = null;
				ZoomMiniWindowChanged = null;
				ZoomMiniWindowClosed = null;
				ChartSelected = null;
				ChartMouseMove = null;
			}
		}

		public void Draw() 
		{
			RenderDirectX(false);
		}

		/// <summary>
		/// A zero-width selection, for example begin and end both 120, is cancelled. Any other
		/// width is reported through SendAreaSelectionEvent.
		/// </summary>
		private void EndAreaSelection(int nMousePosX)
		{
			_bAreaSelectionDraggingLeft = false;
			_bAreaSelectionDraggingRight = false;

			if (_areaSelection.nMousePosBegin == _areaSelection.nMousePosEnd)
			{
				CancelAreaSelection();
			}
			else
			{
				SendAreaSelectionEvent();
			}
		}


		
		/// <summary>
		/// Ends whatever drag is in progress, but only while the frame is visible. The trigger
		/// symbol's position is captured before its flag is cleared. The view is then redrawn,
		/// TriggerSymbolMoved is raised with -1 and that position, and the mouse cursor is
		/// refreshed from the current screen position converted to client coordinates.
		/// </summary>
		private void EndMouseMove()
		{
			if (_frameVisible)
			{
				_bAreaSelectionDraggingLeft = false;
				_bAreaSelectionDraggingRight = false;
				_bMovingChannelCursor = false;
				_bMovingXAxisCursor = false;
				_bMovingZoomViewport = false;
				_bMovingZoomMiniWindow = false;
				_bMovingReferenceWaveform = false;
				_bMovingTimelineIndicator = false;

				bool bTriggerSymbolMoved;
				System.Windows.Point triggerSymbolStartPoint;

				// The position is read from _mouseChannelDef while it still names the dragged
				// channel.
				if (_bMovingTriggerSymbol && _mouseChannelDef != null)
				{
					bTriggerSymbolMoved = true;
					triggerSymbolStartPoint = new System.Windows.Point(_mouseChannelDef.fTriggerSymbolPosX, _mouseChannelDef.fTriggerSymbolPosY);
				}
				else
				{
					bTriggerSymbolMoved = false;
					triggerSymbolStartPoint = new System.Windows.Point(0, 0);
				}

				_bMovingTriggerSymbol = false;
				_referenceWaveformChannelDef = null;

				Draw();

				if (bTriggerSymbolMoved)
				{
					if (TriggerSymbolMoved != null)
					{
						TriggerSymbolMovedEventArgs eventArgs = new TriggerSymbolMovedEventArgs(-1, triggerSymbolStartPoint);

						TriggerSymbolMoved(this, eventArgs);
					}
				}

				System.Drawing.Point pt = PointToClient(System.Windows.Forms.Cursor.Position);
				SetMouseCursor(pt.X, pt.Y);
			}
		}

		/// <summary>
		/// Starts a selection on an existing channel only when both x-axis cursors are enabled;
		/// otherwise any selection is cancelled. The range is the two cursor x positions in
		/// ascending order, and _bXAxisCursorAIsLeftOfB records which cursor is on the left.
		/// </summary>
		public void EnterAreaSelectionMode(int nSeriesId) 
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					// Do not permit area selection unless the xaxis cursors are visible.

					if (_xAxisCursorChannelDef != null && _xAxisCursorChannelDef.vertexBuffer != null && _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.CursorEnabled &&
						_xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.CursorEnabled)
					{
						channelDef.bAreaSelectionEnabled = true;
						_bAreaSelectionDraggingLeft = false;
						_bAreaSelectionDraggingRight = false;

						_areaSelection = new AreaSelectionStruct();

						_areaSelection.selectionChannel = channelDef;

						float fStartPosRealUnits = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.StartPoint.X;
						float fEndPosRealUnits = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.StartPoint.X;

						float fMin, fMax;

						if (fStartPosRealUnits <= fEndPosRealUnits)
						{
							_bXAxisCursorAIsLeftOfB = true;

							fMin = fStartPosRealUnits;
							fMax = fEndPosRealUnits;
						}
						else
						{
							_bXAxisCursorAIsLeftOfB = false;

							fMin = fEndPosRealUnits;
							fMax = fStartPosRealUnits;
						}

						_areaSelection.fStartPosXAxisUnits = fMin;
						_areaSelection.fEndPosXAxisUnits = fMax;

						// The begin pixel is truncated while the end pixel is rounded. A view
						// position of 99.7 gives begin 99 but end (int)(100.2) = 100.
						_areaSelection.nMousePosBegin = (int) _xAxisCursorChannelDef.ConvertChannelXUnitsToViewPos(fMin, ClientRectangle.Width, _isZoomWindowVisible, _zoomViewport);
						_areaSelection.nMousePosEnd = (int) (_xAxisCursorChannelDef.ConvertChannelXUnitsToViewPos(fMax, ClientRectangle.Width, _isZoomWindowVisible, _zoomViewport) + .5f);

						_mouseXAxisCursorId = "";
						_bMovingXAxisCursor = false;
						_areaSelection.bIsSelectionComplete = false;

						_xAxisCursorChannelDef.ChooseXAxisCursorColorForAreaSelection(_areaSelection.selectionChannel.color, _plotAreaBackgroundColor);

						// The selection event goes out only for a non-empty range, so coincident
						// cursors start selection mode silently.
						if (fMax > fMin)
						{
							SendAreaSelectionEvent();
						}

						SetMouseCursor();

						// Raised while _syncLock is still held.
						if (AreaSelectionModeChanged != null)
						{
							AreaSelectionModeChanged(this, new AreaSelectionModeChangedEventArgs(true));
						}
					}
					else
					{
						CancelAreaSelection();
					}
				}
				else
				{
					CancelAreaSelection();
				}
			}
		}

		/// <summary>
		/// Cancels under the lock, but draws after releasing it.
		/// </summary>
		public void ExitAreaSelectionMode()
		{
			lock (_syncLock)
			{
				CancelAreaSelection();
			}

			Draw();
		}

		/// <summary>
		/// Reads _areaSelection without taking _syncLock.
		/// </summary>
		public bool IsAreaSelectionActive
		{
			get
			{
				return (_areaSelection != null);
			}
		}

		
		/// <summary>
		/// Returns false for unknown ids.
		/// </summary>
		public bool GetChannelEnabledAreaSelection(int nSeriesId)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					return channelDef.bAreaSelectionEnabled;
				}
			}

			return false;
		}


		/// <summary>
		/// Acts only on an actual change. If the channel owns the running selection, the cancel is
		/// only flagged as pending rather than done here.
		/// </summary>
		public void SetChannelEnabledAreaSelection(int nSeriesId, bool bEnable)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDef = null;

				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
				{
					if (channelDef.bAreaSelectionEnabled != bEnable)
					{
						channelDef.bAreaSelectionEnabled = bEnable;

						if (_areaSelection != null && _areaSelection.selectionChannel != null &&
							_areaSelection.selectionChannel.nSeriesId == nSeriesId)
						{
							_bCancelAreaSelectionPending = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// MOVE maps to a horizontal resize cursor and each edge or corner to the matching pan
		/// cursor. NONE and any other value give the default cursor.
		/// </summary>
		private System.Windows.Forms.Cursor GetCursorForEdgeType(ViewportEdge edge)
		{
			switch(edge)
			{
				case ViewportEdge.MOVE:
					return System.Windows.Forms.Cursors.SizeWE;

				case ViewportEdge.LEFT:
					return System.Windows.Forms.Cursors.PanWest;

				case ViewportEdge.RIGHT:
					return System.Windows.Forms.Cursors.PanEast;

				case ViewportEdge.TOP:
					return System.Windows.Forms.Cursors.PanNorth;

				case ViewportEdge.BOTTOM:
					return System.Windows.Forms.Cursors.PanSouth;

				case ViewportEdge.UPPER_LEFT:
					return System.Windows.Forms.Cursors.PanNW;

				case ViewportEdge.UPPER_RIGHT:
					return System.Windows.Forms.Cursors.PanNE;

				case ViewportEdge.LOWER_LEFT:
					return System.Windows.Forms.Cursors.PanSW;

				case ViewportEdge.LOWER_RIGHT:
					return System.Windows.Forms.Cursors.PanSE;

			}

			return System.Windows.Forms.Cursors.Default;
		}


		/// <summary>
		/// Indexes the array directly, so uIndex must be below its length and the shaders must
		/// still exist.
		/// </summary>
		public VertexShader4 GetModelSpaceTransparentVertexShader(uint uIndex)
		{
			return m_vertexShaders[uIndex];
		}

		private void GetMonitorRefreshRate()
		{

		}

		/// <summary>
		/// Only Escape is handled. It cancels the selection under the lock and redraws outside it.
		/// </summary>
		public void HandleKeyboardEvent(System.Windows.Input.KeyEventArgs args)
		{
			if (args.Key == Key.Escape)
			{
				lock (_syncLock)
				{
					CancelAreaSelection();
				}

				Draw();
			}
		}

		/// <summary>
		/// Hit-tests within ±0.02 normalized units of _fTimelineIndicatorPcnt. Unzoomed, an
		/// indicator at 0.5 on a 1000-pixel client matches pixels 480–520. With a zoom viewport of
		/// width 0.25 the half width becomes 0.005, which again spans 0.005/0.25×1000 = 20 pixels
		/// either side.
		/// </summary>
		private bool MouseIsOverTimelineIndicator(float fMouseScreenPosX, float fClientWidth, bool bZoom, System.Windows.Rect zoomViewport)
		{
			if (!_bTimelineIndicatorVisible)
			{
				return false;
			}

			float fMousePos = ConvertMousePosToTimelineIndicatorUnits(fMouseScreenPosX, fClientWidth, bZoom, zoomViewport);

			float fHalfIndicatorWidth = .02f;

			if (bZoom)
			{
				fHalfIndicatorWidth *= (float) zoomViewport.Width;
			}

			return ((fMousePos >= _fTimelineIndicatorPcnt - fHalfIndicatorWidth) && (fMousePos <= _fTimelineIndicatorPcnt + fHalfIndicatorWidth));
		}


		/// <summary>
		/// Maps the mouse's fraction of the client width into the visible range and clamps it to
		/// [0,1]. With zoom Left 0.2, Right 0.6 and the mouse at 250 of 1000, the result is 0.2 +
		/// 0.4×0.25 = 0.3.
		/// </summary>
		private float ConvertMousePosToTimelineIndicatorUnits(float fMouseScreenPosX, float fClientWidth, bool bZoom, System.Windows.Rect zoomViewport)
		{
			float fMinValue;
			float fMaxValue;

			if (bZoom)
			{
				fMinValue = (float) zoomViewport.Left;
				fMaxValue = (float) zoomViewport.Right;
			}
			else
			{
				fMinValue = 0f;
				fMaxValue = 1f;
			}

			float fDiff = fMaxValue - fMinValue;

			float fPcnt = fMouseScreenPosX / (float) fClientWidth;

			float fPos = fMinValue + fDiff * fPcnt;

			if (fPos < 0)
			{
				fPos = 0;
			}
			else if (fPos > 1)
			{
				fPos = 1;
			}

			return fPos;
		}

		/// <summary>
		/// Reacts only when capture was lost. EndMouseMove runs under the lock, so its Draw and
		/// TriggerSymbolMoved event also happen while the lock is held.
		/// </summary>
		private void OnMouseCaptureChanged(object sender, EventArgs e)
		{
			// The mouse has been stolen from us by some external process - e.g. the user may have
			// hit Ctrl-Alt-Delete.

			if (!Capture)
			{
				lock (_syncLock)
				{
					// Any operation can be safely cancelled without completion.

					EndMouseMove();
				}
			}
		}

		

		/// <summary>
		/// Handles only the left button. When the frame is visible, hits are tested in priority
		/// order: zoom viewport or mini window, timeline indicator, x-axis cursors of an active
		/// selection, then channel cursors, x-axis cursors, trigger symbols and reference
		/// waveforms. When the frame is hidden, ChartSelected is raised instead. The mouse cursor
		/// is refreshed in both cases.
		/// </summary>
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs mouseEventArgs)
		{
			//
			// This is also the mouse-down method for Mouse Move operations.
			//
			if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (_frameVisible)
				{
					// These locals carry decisions out of the locked block, so cancelling and
					// drawing happen after the lock is released.
					bool bDraw = false;
					bool bCancelAreaSelection = false;
					bool bCancelAreaSelectionNotification = false;
					bool bMoveIsZoomViewport = false;
					bool bIsMouseOverMiniZoomTitleBar = false;
					bool bIsMouseOverMiniZoomWindow = false;

					lock (_syncLock)
					{
						ViewportEdge edgeType = ViewportEdge.NONE;

						if (_isZoomWindowVisible)
						{
							edgeType = ZoomMouseIsOverViewport(mouseEventArgs.X, mouseEventArgs.Y);

							if (!_bAllowVerticalZoom)
							{
								// Handles are not displayed if vertical zoom is not allowed.

								if (edgeType != ViewportEdge.LEFT &&
									edgeType != ViewportEdge.RIGHT &&
									edgeType != ViewportEdge.MOVE)
								{
									// Forget it.

									edgeType = ViewportEdge.NONE;
								}
							}

							if (edgeType != ViewportEdge.NONE)
							{
								bMoveIsZoomViewport = true;
							}

							bIsMouseOverMiniZoomTitleBar = ZoomMouseIsOverMiniZoomTitleBar(mouseEventArgs.X, mouseEventArgs.Y);
							bIsMouseOverMiniZoomWindow = ZoomMouseIsOverMiniZoomWindow(mouseEventArgs.X, mouseEventArgs.Y);

							if (bIsMouseOverMiniZoomTitleBar || bIsMouseOverMiniZoomWindow)
							{
								bMoveIsZoomViewport = true;
							}
						}

						if (!bMoveIsZoomViewport)
						{
							// The timeline indicator is considered only when the press is not on
							// the zoom viewport or mini window.
							_bMovingTimelineIndicator = MouseIsOverTimelineIndicator(mouseEventArgs.X, ClientSize.Width, _isZoomWindowVisible, _zoomViewport);

							if (_bMovingTimelineIndicator)
							{
								_ptMouseMoveStart.X = mouseEventArgs.X;
								_ptMouseMoveStart.Y = mouseEventArgs.Y;

								System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
							}
						}

						bool bIsSelectionMove = false;

						if (!_bMovingTimelineIndicator)
						{
							// Check for selection area move conditions

							if (_areaSelection != null && !bMoveIsZoomViewport)
							{
								// Check if the mouse is over an X-Axis cursor

								if (_xAxisCursorChannelDef != null)
								{
									float screenX = mouseEventArgs.X;
									float nScreenWidth = ClientSize.Width;

									// Returns null when no cursor is under the mouse; otherwise
									// "A" or the other cursor's id.
									string id = _xAxisCursorChannelDef.MouseIsOverXAxisCursor(screenX, nScreenWidth, _isZoomWindowVisible, _zoomViewport);

									if (id != null)
									{
										// Clicked on XAxisCursor, establish status

										bIsSelectionMove = true;
										_mouseXAxisCursorId = id;
										_bMovingXAxisCursor = true;

										float fStartPosRealUnits = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorA.StartPoint.X;
										float fEndPosRealUnits = _xAxisCursorChannelDef.vertexBuffer.XAxisCursorB.StartPoint.X;

										// Whichever cursor is currently the leftmost is treated as
										// the left edge being dragged, whatever its id.
										if (_mouseXAxisCursorId == "A")
										{
											// Cursor A is being dragged.  Determine if cursor A is left of cursor B

											if (fStartPosRealUnits <= fEndPosRealUnits)
											{
												// A is left of B

												_bAreaSelectionDraggingLeft = true;
												_bAreaSelectionDraggingRight = false;
											}
											else
											{
												// B is left of A

												_bAreaSelectionDraggingLeft = false;
												_bAreaSelectionDraggingRight = true;
											}
										}
										else
										{
											// Cursor B is being dragged.  Determine if cursor A is left of cursor B

											if (fStartPosRealUnits <= fEndPosRealUnits)
											{
												// A is left of B

												_bAreaSelectionDraggingLeft = false;
												_bAreaSelectionDraggingRight = true;
											}
											else
											{
												// B is left of A

												_bAreaSelectionDraggingLeft = true;
												_bAreaSelectionDraggingRight = false;
											}
										}

										if (_bAreaSelectionDraggingLeft)
										{
											// The fixed end is re-derived from the stored x-axis
											// units. If the mouse has passed it, the ends swap:
											// with the end at 300 and the mouse at 350, begin
											// becomes 300 and end 350.
											_areaSelection.nMousePosEnd = (int) (_xAxisCursorChannelDef.ConvertChannelXUnitsToViewPos(_areaSelection.fEndPosXAxisUnits, ClientRectangle.Width, _isZoomWindowVisible, _zoomViewport) + .5f);

											if (mouseEventArgs.X > _areaSelection.nMousePosEnd)
											{
												_areaSelection.nMousePosBegin = _areaSelection.nMousePosEnd;
												_areaSelection.nMousePosEnd = mouseEventArgs.X;
											}
											else
											{
												// Anchored to the end of the X cursor range
												_areaSelection.nMousePosBegin = mouseEventArgs.X;
											}

											ConvertAreaSelectionToXAxisUnits();
										}
										else if (_bAreaSelectionDraggingRight)
										{
											_areaSelection.nMousePosBegin = (int) (_xAxisCursorChannelDef.ConvertChannelXUnitsToViewPos(_areaSelection.fStartPosXAxisUnits, ClientRectangle.Width, _isZoomWindowVisible, _zoomViewport) + .5f);

											if (mouseEventArgs.X < _areaSelection.nMousePosBegin)
											{
												_areaSelection.nMousePosEnd = _areaSelection.nMousePosBegin;
												_areaSelection.nMousePosBegin = mouseEventArgs.X;
											}
											else
											{
												// Anchored to the end of the X cursor range
												_areaSelection.nMousePosEnd = mouseEventArgs.X;
											}

											ConvertAreaSelectionToXAxisUnits();
										}
									}
									else
									{
										// A press away from both cursors while a selection is
										// active cancels the selection once the lock is released.
										bCancelAreaSelection = true;

										_bAreaSelectionDraggingLeft = false;
										_bAreaSelectionDraggingRight = false;
									}

									bDraw = true;
									bCancelAreaSelectionNotification = true;
								}
							}
						}

						if (!_bMovingTimelineIndicator)
						{
							// bIsSelectionMove is only set when a selection exists and is false
							// whenever a cancel was chosen, so this amounts to "the press did not
							// grab a selection cursor".
							if ((_areaSelection == null) || (_areaSelection != null && bCancelAreaSelection) || !bIsSelectionMove)
							{
								// Will not move channel cursors if we are in XAxisCursor move mode or in channel cursor move mode

								if (!_bMovingXAxisCursor && !_bMovingChannelCursor && !_bMovingZoomViewport && !_bMovingZoomMiniWindow && !_bMovingTriggerSymbol && !_bMovingReferenceWaveform)
								{
									if (_isZoomWindowVisible)
									{
										if (edgeType != ViewportEdge.NONE)
										{
											// Records the grabbed edge, its cursor, the mouse
											// start and a snapshot of the viewport, so later moves
											// can be applied relative to where the drag began.
											_viewportDragEdgeType = edgeType;
											_viewportDragCursor = GetCursorForEdgeType(edgeType);

											_ptMouseMoveStart.X = mouseEventArgs.X;
											_ptMouseMoveStart.Y = mouseEventArgs.Y;

											_viewportMoveStart = _zoomViewport;

											_bMovingZoomViewport = true;
											_bMovingZoomMiniWindow = false;
										}
										else if (bIsMouseOverMiniZoomTitleBar)
										{
											// The close icon hides the zoom window and raises
											// ZoomMiniWindowClosed. Anywhere else on the title bar
											// starts moving the mini window from its recorded
											// position.
											if (ZoomMouseIsOverMiniZoomCloseIcon(mouseEventArgs.X, mouseEventArgs.Y))
											{
												IsZoomWindowVisible = false;
												if (ZoomMiniWindowClosed != null)
												{
													ZoomMiniWindowClosed(this, new EventArgs());
												}
											}
											else
											{
												System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;

												_ptMouseMoveStart.X = mouseEventArgs.X;
												_ptMouseMoveStart.Y = mouseEventArgs.Y;

												_zoomMiniWindowMoveStartPosition = _zoomMiniWindowPosition;

												_bMovingZoomMiniWindow = true;
												_bMovingZoomViewport = false;
											}
										}
									}

									// Will not initiate a channel move if the mouse is over the zoom viewport or the mini zoom window
									if (!bMoveIsZoomViewport)
									{
										// The first channel in dictionary order whose cursor lies
										// under the mouse's Y wins.
										foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
										{
											ChannelDefinition channelDef = channelDefPair.Value;

											if (channelDef.vertexBuffer != null)
											{
												string sChannelId = channelDef.MouseIsOverChannelCursor(mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport);

												if (sChannelId != null)
												{
													_mouseChannelDef = channelDef;
													_mouseChannelCursorId = sChannelId;

													_bMovingChannelCursor = true;

													break;
												}
											}
										}

										// Checked even after a channel cursor was grabbed, so both
										// drag flags can end up set.
										if (_xAxisCursorChannelDef != null)
										{
											string id = _xAxisCursorChannelDef.MouseIsOverXAxisCursor(mouseEventArgs.X, ClientSize.Width, _isZoomWindowVisible, _zoomViewport);

											if (id != null)
											{
												_mouseXAxisCursorId = id;

												_bMovingXAxisCursor = true;
											}
										}

										if (!_bMovingChannelCursor && !_bMovingXAxisCursor)
										{
											// Trigger symbols are tried only when dragging them is
											// enabled and no cursor was hit. Reference waveforms
											// are tried only when no trigger symbol was hit.
											if (_bTriggerSymbolDragEnabled)
											{
												foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
												{
													ChannelDefinition channelDef = channelDefPair.Value;

													if (channelDef.vertexBuffer != null)
													{
														if (channelDef.MouseIsOverTriggerSymbol(mouseEventArgs.X, mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport))
														{
															_bMovingTriggerSymbol = true;
															_mouseChannelDef = channelDef;

															break;
														}
													}
												}
											}

											if (!_bMovingTriggerSymbol)
											{

												foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
												{
													ChannelDefinition channelDef = channelDefPair.Value;

													if (channelDef.vertexBuffer != null)
													{
														if (channelDef.MouseIsOverReferenceWaveform(mouseEventArgs.X, mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport))
														{
															_bMovingReferenceWaveform = true;
															_referenceWaveformChannelDef = channelDef;
															// Stores the start position in channel Y units
															// together with the current offset percentage, as
															// the baseline for the move.
															_fReferenceWaveformMoveStartPos = _referenceWaveformChannelDef.ConvertMousePosToChannelYUnits(mouseEventArgs.Y, _isZoomWindowVisible, _zoomViewport);
															_fReferenceWaveformMoveStartPcnt = _referenceWaveformChannelDef.fReferenceWaveformVerticalOffsetPcnt;

															break;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}

					// A cancel takes precedence over the cancel notification. The notification
					// runs outside the lock, as the existing note requires.
					if (bCancelAreaSelection)
					{
						lock (_syncLock)
						{
							CancelAreaSelection();
						}
					}
					else if (bCancelAreaSelectionNotification)
					{
						// Don't call this method while other locks are in effect - lock
						// MUST be released because area selection can be initiated
						// by the methods called here.

						CancelAreaSelectionNotification();
					}

					if (bDraw)
					{
						Draw();
					}
				}
				else
				{
					if (ChartSelected != null)
					{
						ChartSelected(this, new EventArgs());
					}
				}

				
				SetMouseCursor(mouseEventArgs.X, mouseEventArgs.Y);
			}
		}
	}
}
