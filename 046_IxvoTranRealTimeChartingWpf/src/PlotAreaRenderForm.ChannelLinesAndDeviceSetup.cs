/*
 * Pushes incoming series data into per-channel vertex buffers, handles cancelling and announcing
 * the mouse area selection, and builds the Direct3D 11 device, swap chain, size-dependent views
 * and shaders that the plot area draws with. Public entry points take _syncLock and look up a
 * ChannelDefinition by series id in _channelDefinitionList. They set _bDrawMainViewChannels so the
 * next frame redraws. Setup runs in two stages: CreateDirectXDevice first probes multisampling
 * with CheckDirectXQuality, then creates the device, swap chain and shaders. CreateView then
 * builds everything that depends on the client size and can be rerun on resize. _device and
 * _nSampleCount carry over from the first stage to the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Drawing = System.Drawing;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.IO;
using SharpDX.D3DCompiler;
using Forms = System.Windows.Forms;

using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace IxvoTran.RealTimeCharting.Wpf
{
	public partial class PlotAreaRenderForm : Forms.Form
	{
		/// <summary>
		/// Appends envelope points for one series under _syncLock. An unknown series id is ignored,
		/// but the main view is still flagged for redraw.
		/// </summary>
		public void AppendEnvelopeChannelLine(int nSeriesId, uint uPointCount, float[] xValues, float[] yValues)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDefinition = null;
				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDefinition))
					channelDefinition.vertexBuffer.AppendEnvelopeLine(uPointCount, xValues, yValues);
				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// Same lookup-and-append pattern as the envelope version, but the points go to the vertex
		/// buffer's zoom line instead.
		/// </summary>
		public void AppendZoomChannelLine(int nSeriesId, uint uPointCount, float[] xValues, float[] yValues)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDefinition = null;
				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDefinition))
					channelDefinition.vertexBuffer.AppendZoomLine(uPointCount, xValues, yValues);
				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// Appends zoom points together with a scroll offset in a single locked call, so the buffer
		/// never holds new points without the matching scroll.
		/// </summary>
		public void AppendZoomChannelPointsAndScroll(int nSeriesId, float fScroll, uint uPointCount, float[] xValues, float[] yValues)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDefinition = null;
				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDefinition))
					channelDefinition.vertexBuffer.AppendZoomPointsAndScroll(fScroll, uPointCount, xValues, yValues);
				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// Envelope counterpart of AppendZoomChannelPointsAndScroll: the zoom envelope points and
		/// the scroll are applied together under the lock.
		/// </summary>
		public void AppendZoomChannelEnvelopeAndScroll(int nSeriesId, float fScroll, uint uPointCount, float[] xValues, float[] yValues)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDefinition = null;
				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDefinition))
					channelDefinition.vertexBuffer.AppendZoomEnvelopeAndScroll(fScroll, uPointCount, xValues, yValues);
				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// Appends envelope points to the zoom line of one series, with no scroll. Unknown ids
		/// change nothing but the redraw flag.
		/// </summary>
		public void AppendZoomEnvelopeChannelLine(int nSeriesId, uint uPointCount, float[] xValues, float[] yValues)
		{
			lock (_syncLock)
			{
				ChannelDefinition channelDefinition = null;
				if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDefinition))
					channelDefinition.vertexBuffer.AppendZoomEnvelopeLine(uPointCount, xValues, yValues);
				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// Rebuilds the grid line geometry for the current client size and division limits, then
		/// clears _bGridLinesChanged so the rebuild is not repeated until something changes again.
		/// </summary>
		private void BuildGridLines()
		{
			// if pointer is null, do nothing
			if (_gridLines == null)
				return;

			// RendererManager is assigned before CreateLines, so the grid renderer has its manager
			// set by the time it builds its lines.
			_gridLines.RendererManager = this;
			_gridLines.CreateLines(_device, _gridLineMajorColor, _gridLineMinorColor,
				(uint)ClientSize.Width, (uint)ClientSize.Height,
				_nMaxXDivisions, _nMaxYDivisions,
				_fGridLineMajorThickness, _fGridLineMinorThickness);

			_bGridLinesChanged = false;
		}

		/// <summary>
		/// Leaves area-selection mode: it drops the selection and both edge-drag flags, picks a
		/// fresh x-axis cursor color against the background, and resets the mouse cursor at the
		/// pointer's current position. It then withdraws any selection already announced and raises
		/// AreaSelectionModeChanged with false. With no active selection it does nothing.
		/// </summary>
		private void CancelAreaSelection()
		{
			if (_areaSelection != null)
			{
				_areaSelection = null;
				_bAreaSelectionDraggingLeft = false;
				_bAreaSelectionDraggingRight = false;

				// The x-axis cursor color is chosen again against the plot background now that the
				// selection has gone.
				_xAxisCursorChannelDef.ChooseXAxisCursorColor(_device, _plotAreaBackgroundColor);

				// restore to standard cursor
				Drawing.Point mousePoint = PointToClient(Forms.Cursor.Position);
				SetMouseCursor(mousePoint.X, mousePoint.Y);

				// Must run after the selection is cleared, so subscribers get the empty
				// AreaSelectionMoved only for a selection that SendAreaSelectionEvent had actually
				// reported.
				CancelAreaSelectionNotification();

                if (AreaSelectionModeChanged != null)
                    AreaSelectionModeChanged(this, new AreaSelectionModeChangedEventArgs(false));

			}
		}

		/// <summary>
		/// Raises an AreaSelectionMoved with empty arguments only when a completed selection was
		/// previously announced. Resetting the flag means one withdrawal per announcement. If
		/// nobody is subscribed, the flag stays set.
		/// </summary>
		private void CancelAreaSelectionNotification()
		{
			if (_areaSelectionValidNotification && AreaSelectionMoved != null)
			{
				AreaSelectionMoved(this, new AreaSelectionMovedEventArgs());
				_areaSelectionValidNotification = false;
			}
		}

		/// <summary>
		/// Clears the history of every channel that has a vertex buffer. It does not take _syncLock
		/// itself.
		/// </summary>
		private void ClearHistory()
		{
			foreach (KeyValuePair<int, ChannelDefinition> kvp in _channelDefinitionList)
			{
				ChannelDefinition channelDefinition = kvp.Value;

				if (channelDefinition.vertexBuffer != null)
					channelDefinition.vertexBuffer.ClearHistory();
			}
		}

		/// <summary>
		/// Clears the zoom lines of every channel that has a vertex buffer, again without taking
		/// _syncLock itself.
		/// </summary>
		private void ClearZoomLines()
		{
			foreach (KeyValuePair<int, ChannelDefinition> kvp in _channelDefinitionList)
			{
				ChannelDefinition channelDefinition = kvp.Value;

				if (channelDefinition.vertexBuffer != null)
					channelDefinition.vertexBuffer.ClearZoomLines();
			}
		}

		/// <summary>
		/// Marks the current selection complete and records that a valid selection was announced.
		/// The flag is set even with no subscribers, so a later cancel still sends the clearing
		/// event.
		/// </summary>
		private void SendAreaSelectionEvent()
		{
			if (_areaSelection != null)
			{
				_areaSelection.bIsSelectionComplete = true;
				_areaSelectionValidNotification = true;
				if (AreaSelectionMoved != null)
					AreaSelectionMoved(this, new AreaSelectionMovedEventArgs(_areaSelection.selectionChannel.nSeriesId, _areaSelection.fStartPosXAxisUnits, _areaSelection.fEndPosXAxisUnits));
			}
		}

		/// <summary>
		/// Converts the begin and end mouse x positions into channel x-axis units through the
		/// x-axis cursor channel, taking the zoom window and its viewport into account.
		/// _areaSelection must be non-null. The two ends keep their drag order, since nothing here
		/// sorts them.
		/// </summary>
		private void ConvertAreaSelectionToXAxisUnits()
		{
			float fMousePosBegin = _areaSelection.nMousePosBegin;
			float fMousePosEnd = _areaSelection.nMousePosEnd;
			_areaSelection.fStartPosXAxisUnits = _xAxisCursorChannelDef.ConvertMousePosToChannelXUnits(
				fMousePosBegin,
				ClientSize.Width,
				_isZoomWindowVisible,
				_zoomViewport);

			_areaSelection.fEndPosXAxisUnits = _xAxisCursorChannelDef.ConvertMousePosToChannelXUnits(
				fMousePosEnd,
				ClientSize.Width,
				_isZoomWindowVisible,
				_zoomViewport);
		}

		/// <summary>
		/// Builds the standard alpha blend state for render target 0. Any earlier state is disposed
		/// first, so repeated CreateView calls do not stack up blend states.
		/// </summary>
		private void CreateBlendStateTransparentSource()
		{
			SharpDX.Utilities.Dispose(ref _blendStateTransparent);

			BlendStateDescription blendStateDesc = new BlendStateDescription();
			blendStateDesc.AlphaToCoverageEnable = false;
			blendStateDesc.IndependentBlendEnable = false;

			RenderTargetBlendDescription rtbd = new RenderTargetBlendDescription();
			rtbd.IsBlendEnabled = true;
			// Colour becomes src*srcAlpha + dst*(1-srcAlpha). For example, red at alpha 0.25 over
			// blue gives 0.25 red plus 0.75 blue. Alpha uses One+One, so the two alphas add.
			rtbd.SourceBlend = SharpDX.Direct3D11.BlendOption.SourceAlpha;
			rtbd.DestinationBlend = SharpDX.Direct3D11.BlendOption.InverseSourceAlpha;
			rtbd.BlendOperation = SharpDX.Direct3D11.BlendOperation.Add;
			rtbd.SourceAlphaBlend = SharpDX.Direct3D11.BlendOption.One;
			rtbd.DestinationAlphaBlend = SharpDX.Direct3D11.BlendOption.One;
			rtbd.AlphaBlendOperation = SharpDX.Direct3D11.BlendOperation.Add;
			rtbd.RenderTargetWriteMask = SharpDX.Direct3D11.ColorWriteMaskFlags.All;

			blendStateDesc.RenderTarget[0] = rtbd;

			_blendStateTransparent = new BlendState(_device, blendStateDesc);
		}

		/// <summary>
		/// Creates a throwaway hardware device at feature level 10.0 to find the highest
		/// multisample count among 1, 2, 4 and 8 that the back buffer format supports. Results go
		/// into _nSampleCount and _nQualityLevel, and the device is disposed on every path. On
		/// failure it returns false with _createStatus set.
		/// </summary>
		private bool CheckDirectXQuality()
		{
			bool retIsQualityChecked = false;
            Device tmpDevice = null;
			try
			{
				// start by getting standard Renderer
				FeatureLevel[] featureLevelList = new FeatureLevel[1] { FeatureLevel.Level_10_0 };
				tmpDevice = new Device(DriverType.Hardware, DeviceCreationFlags.SingleThreaded, featureLevelList);

				if (tmpDevice == null)
				{
					_createStatus = "Failed to create temporary DirectX device";
					return false;
				}

				// Defaults to no multisampling if no larger count reports any quality level.
				_nSampleCount = 1;
				_nQualityLevel = 0;

				int i;
				int nCurrentQualityLevel;
				// i runs 1, 2, 4, 8. Each count with a nonzero number of quality levels overwrites
				// the last, so the highest supported count wins.
				for (i = 1; i <= 8; i *= 2)
				{
					nCurrentQualityLevel = tmpDevice.CheckMultisampleQualityLevels(_enumDeviceFormat, i);
					if (nCurrentQualityLevel > 0)
					{
						_nSampleCount = i;
						_nQualityLevel = nCurrentQualityLevel;
					}
				}

				// CheckMultisampleQualityLevels returns a count, so decrementing turns it into the
				// highest valid quality index. For example, if 4x reports 3 levels and 8x reports
				// 0, the result is sample count 4 with quality 2.
				if (_nSampleCount > 1 && _nQualityLevel > 1)
					_nQualityLevel--;

				retIsQualityChecked = true;
			}
			catch (Exception ex)
			{
				_createStatus = "Failed to create temporary DirectX device, error: " + ex.Message;
				retIsQualityChecked = false;
			}

			SharpDX.Utilities.Dispose(ref tmpDevice);

			return retIsQualityChecked;
		}

		/// <summary>
		/// Static probe telling whether a hardware device at feature level 10.0 can be created at
		/// all. Any exception yields false, and the probe device is disposed before returning.
		/// </summary>
		public static bool CheckDirectXSupported()
		{
			bool retIsQualityChecked = false;
            Device tmpDevice = null;
			try
			{
				// start by getting standard Renderer
                FeatureLevel[] featureLevelList = new FeatureLevel[1] { FeatureLevel.Level_10_0 };
                tmpDevice = new Device(DriverType.Hardware, DeviceCreationFlags.SingleThreaded, featureLevelList);

				if (tmpDevice == null)
				{
					return false;
				}

				retIsQualityChecked = true;
			}
			catch (SharpDXException)
			{
				retIsQualityChecked = false;
			}
			catch (Exception)
			{
				retIsQualityChecked = false;
			}

			SharpDX.Utilities.Dispose(ref tmpDevice);

			return retIsQualityChecked;
		}

		/// <summary>
		/// This is helper function that decides what color to choose between a given
		/// color and the background color of the plot area
		/// </summary>
		/// <param name="givenColor">A given color you want to choose background color relative to </param>
		/// <param name="backgroundColor">The current plot area background color</param>
		/// <returns>a color relative to plotareabackground</returns>
        public SharpDX.Color4 ChooseColorRelativeToBackground(SharpDX.Color4 givenColor, SharpDX.Color4 backgroundColor)
		{
			// Inverts the given color when it would be lost against the background: both colors
			// black, or both light. In every other case the given color is returned unchanged.
			if(Utilities.IsBlackColor(backgroundColor) && Utilities.IsBlackColor(givenColor))
				return Utilities.InvertColor(givenColor);

			if (Utilities.IsLightColor(backgroundColor) && Utilities.IsLightColor(givenColor))
				return Utilities.InvertColor(givenColor);

			return givenColor;
		}

		/// <summary>
		/// Releases the DirectX content under _syncLock, so it cannot interleave with the locked
		/// append and clear calls.
		/// </summary>
		public void CleanUpResources()
		{
			lock (_syncLock)
			{
				DisposeContent();
			}
		}

		/// <summary>
		/// Removes every channel through RemoveChannelLocal, then flags the channel set as changed,
		/// requests a redraw and cancels any area selection. A selection would otherwise point at a
		/// channel that no longer exists.
		/// </summary>
		public void ClearChannelDefinitions()
		{
			lock (_syncLock)
			{
				while (_channelDefinitionList.Count > 0)
				{
					// The first key is fetched afresh on each pass instead of using a foreach,
					// because removing Dictionary entries during a foreach throws.
					int nKey = _channelDefinitionList.Keys.First<int>();
					
					ChannelDefinition channelDefinition = null;
					if (!_channelDefinitionList.TryGetValue(nKey, out channelDefinition))
						break;

					RemoveChannelLocal(channelDefinition);
				}
				_bChannelDefinitionChanged = true;
				_bDrawMainViewChannels = true;
				CancelAreaSelection();
			}
		}

		/// <summary>
		/// Clears the lines of every channel but keeps the channel definitions themselves, then
		/// requests a main view redraw.
		/// </summary>
		public void ClearChannelLines()
		{
			lock (_syncLock)
			{
				_bDrawMainViewChannels = true;
				foreach (KeyValuePair<int, ChannelDefinition> kvp in _channelDefinitionList)
				{
					ChannelDefinition channelDefinition = kvp.Value;

					if (channelDefinition.vertexBuffer != null)
						channelDefinition.vertexBuffer.ClearLines();
				}
			}
		}

		/// <summary>
		/// Sets the main view redraw flag directly. Every append and clear call above sets it back
		/// to true, so false lasts only until the next one of those.
		/// </summary>
		public void ShowNonZoomChannelLines(bool bShow)
		{
			lock(_syncLock)
			{
				_bDrawMainViewChannels = bShow;
			}
		}

		/// <summary>
		/// Allocates dynamic, CPU-writable vertex buffers for the zoom mini window's background,
		/// border, title bar and close mark. At 32 bytes per vertex each has room for a float4
		/// position and a float4 color. Setting the two changed flags makes the next draw fill the
		/// new, empty buffers.
		/// </summary>
		private void CreateZoomMiniWindowBackgroundBuffers(DeviceContext dc)
		{
			int nSizeInBytes = _quadVerticesCount * 32;
			
			_zoomMiniWindowBackgroundQuadVertexBuffer
				= new Buffer(_device, nSizeInBytes, ResourceUsage.Dynamic,
					BindFlags.VertexBuffer, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);
			
			nSizeInBytes = _zoomMiniWindowBorderVerticesCount * 32;
			
			_zoomMiniWindowBorderVertexBuffer
				= new Buffer(_device, nSizeInBytes, ResourceUsage.Dynamic,
					BindFlags.VertexBuffer, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);

			nSizeInBytes = _quadVerticesCount * 32;
			
			_zoomMiniWindowTitleBarVertexBuffer
				= new Buffer(_device, nSizeInBytes, ResourceUsage.Dynamic,
					BindFlags.VertexBuffer, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);

			nSizeInBytes = _zoomMiniWindowCloseVerticesCount * 32;
			
			_zoomMiniWindowCloseVertexBuffer
				= new Buffer(_device, nSizeInBytes, ResourceUsage.Dynamic,
					BindFlags.VertexBuffer, CpuAccessFlags.Write, ResourceOptionFlags.None, 0);

			_bZoomAreaBackgroundColorChanged = true;
			_bZoomMiniWindowBorderChanged = true;
		}

		/// <summary>
		/// Creates the rendering device and its swap chain on this form's window, then loads the
		/// shaders. CheckDirectXQuality must succeed first, since the swap chain's sample count
		/// comes from it. On failure it returns false and leaves the reason in _createStatus.
		/// </summary>
		public bool CreateDirectXDevice()
		{
			if (!CheckDirectXQuality())
				return false;

			// Three buffers in the chain, sized to the current client area. The sample count is
			// the probed one at quality 0, and Discard leaves back buffer contents undefined after
			// each present.
			_swapChainDescription = new SwapChainDescription()
			{
				BufferCount = 3,
				ModeDescription = new ModeDescription(ClientSize.Width, ClientSize.Height, new Rational(72, 1), _enumDeviceFormat),
				IsWindowed = true,
				OutputHandle = Handle,
				SampleDescription = new SampleDescription(_nSampleCount, 0),
				SwapEffect = SwapEffect.Discard,
				Usage = Usage.RenderTargetOutput
			};

			try
			{
				DeviceCreationFlags creationFlags = DeviceCreationFlags.SingleThreaded;
				FeatureLevel[] featureLevelList = new FeatureLevel[1] { FeatureLevel.Level_10_0 };
				Device.CreateWithSwapChain(DriverType.Hardware, creationFlags, featureLevelList, _swapChainDescription, out _device, out _swapChain);
			}
			catch (SharpDXException ex)
			{
				// Anything half-created is disposed, so a failed attempt leaves both fields null.
				SharpDX.Utilities.Dispose(ref _swapChain);
				SharpDX.Utilities.Dispose(ref _device);
				_createStatus = "Failed to create swap chain, error: " + ex.Message;
				return false;
			}

			if (_device == null || _swapChain == null)
			{
				_createStatus = "Could not create DirectX device";
				return false;
			}

			// Pixel, geometry and vertex shaders are created from embedded bytecode before the
			// shader array is built.
			CreateShaders();
			CreateVertexShadersArray();

			_createStatus = "DirectX device created successfully";
			return true;
		}

		/// <summary>
		/// Builds every size-dependent resource for the current client area. It returns false when
		/// there is no device or either dimension is zero, for example while minimized. It can be
		/// called again on resize, because it first unbinds and destroys the previous views.
		/// </summary>
		private bool CreateView()
		{
			// if crap doesnt exist, leave
			if (_device == null || ClientSize.Width == 0 || ClientSize.Height == 0)
				return false;

			// The client size used for this build is recorded here.
			_nLastClientWidth = ClientSize.Width;
			_nLastClientHeight = ClientSize.Height;

			DeviceContext dc = _device.ImmediateContext;

			RenderTargetView rtv = null;
			DepthStencilView dsv = null;

			// unbind things from pipeline - incase we are resizing
			dc.OutputMerger.SetTargets(dsv, rtv);
			dc.ClearState();
			dc.Flush();

			// Dispose all previous allocated resources
			DestroyDirectXViewObjects();

			// Format.Unknown keeps the existing back buffer format, with only the width and height
			// changed.
			_swapChain.ResizeBuffers(_swapChainDescription.BufferCount, ClientSize.Width, ClientSize.Height, Format.Unknown, 0);

			// Create new views
			_backBuffer = SharpDX.Direct3D11.Resource.FromSwapChain<SharpDX.Direct3D11.Texture2D>(_swapChain, 0);
			_renderView = new RenderTargetView(_device, _backBuffer);

			// Create DepthStencil State
			DepthStencilStateDescription depthStencilDesc = new DepthStencilStateDescription();
			// Depth test passes nearer fragments (Less). The stencil always passes and changes
			// only on depth failure: front faces increment, back faces decrement.
			depthStencilDesc.IsDepthEnabled = true;
			depthStencilDesc.DepthWriteMask = DepthWriteMask.All;
			depthStencilDesc.DepthComparison = Comparison.Less;

			depthStencilDesc.IsStencilEnabled = true;
			depthStencilDesc.StencilReadMask = 0xff;
			depthStencilDesc.StencilWriteMask = 0xff;

			depthStencilDesc.FrontFace.Comparison = Comparison.Always;
			depthStencilDesc.FrontFace.FailOperation = StencilOperation.Keep;
			depthStencilDesc.FrontFace.DepthFailOperation = StencilOperation.Increment;
			depthStencilDesc.FrontFace.PassOperation = StencilOperation.Keep;

			depthStencilDesc.BackFace.Comparison = Comparison.Always;
			depthStencilDesc.BackFace.FailOperation = StencilOperation.Keep;
			depthStencilDesc.BackFace.DepthFailOperation = StencilOperation.Decrement;
			depthStencilDesc.BackFace.PassOperation = StencilOperation.Keep;

			_depthEnabledStencilState = new DepthStencilState(_device, depthStencilDesc);

			// A second state is built from the same description with depth testing off, for
			// drawing that should ignore depth.
			depthStencilDesc.IsDepthEnabled = false;
			_depthDisabledStencilState = new DepthStencilState(_device, depthStencilDesc);

			// Define and create depth stencil buffer and views
			Texture2DDescription depthTextureDescriptor = new Texture2DDescription()
			{
				Width = ClientSize.Width,
				Height = ClientSize.Height,
				ArraySize = 1,
				MipLevels = 1,
				Format = Format.D24_UNorm_S8_UInt,
				SampleDescription = new SampleDescription(_nSampleCount, 0),
				Usage = ResourceUsage.Default,
				BindFlags = BindFlags.DepthStencil,
				CpuAccessFlags = CpuAccessFlags.None,
				OptionFlags = ResourceOptionFlags.None
			};
			_depthStencilBuffer = new Texture2D(_device, depthTextureDescriptor);
			_depthStencilView = new DepthStencilView(_device, _depthStencilBuffer);

			// multisampling?
			if (_nSampleCount > 1)
			{	// Define rasterizer state
				RasterizerStateDescription rasterizerStateDesc = new RasterizerStateDescription();
				rasterizerStateDesc.FillMode = FillMode.Solid;
				rasterizerStateDesc.CullMode = CullMode.None;
				rasterizerStateDesc.IsFrontCounterClockwise = false;
				rasterizerStateDesc.DepthBias = 0;
				rasterizerStateDesc.DepthBiasClamp = 0.0f;
				rasterizerStateDesc.SlopeScaledDepthBias = 0.0f;
				rasterizerStateDesc.IsDepthClipEnabled = true;
				rasterizerStateDesc.IsScissorEnabled = false;
				rasterizerStateDesc.IsMultisampleEnabled = true;
				rasterizerStateDesc.IsAntialiasedLineEnabled = true;

				_rasterizerAntiAliasingState = new RasterizerState(_device, rasterizerStateDesc);
			}

			// Define rasterizer state
			RasterizerStateDescription rasterDesc = new RasterizerStateDescription();
			rasterDesc.FillMode = FillMode.Solid;
			rasterDesc.CullMode = CullMode.Back;
			rasterDesc.IsFrontCounterClockwise = false;
			rasterDesc.DepthBias = 0;
			rasterDesc.DepthBiasClamp = 0.0f;
			rasterDesc.SlopeScaledDepthBias = 0.0f;
			rasterDesc.IsDepthClipEnabled = true;
			rasterDesc.IsScissorEnabled = false;
			rasterDesc.IsMultisampleEnabled = false;
			rasterDesc.IsAntialiasedLineEnabled = false;

			_rasterizerState = new RasterizerState(_device, rasterDesc);

			// set raster state
			dc.Rasterizer.State = _rasterizerState;
			dc.Rasterizer.SetViewport((SharpDX.ViewportF)new Viewport(0, 0, ClientSize.Width, ClientSize.Height));

			CreateBlendStateTransparentSource();
			
			
			// set up client area orthographic projection matrix
			_clientViewProjectionMatrix = Matrix.OrthoLH(ClientSize.Width, ClientSize.Height, 0, 1.1f);

			// Usage Default without CPU access, so this constant buffer is written by the GPU
			// update path rather than by Map.
			BufferDescription cbDesc = new BufferDescription();
			cbDesc.BindFlags = BindFlags.ConstantBuffer;
			cbDesc.CpuAccessFlags = CpuAccessFlags.None;
			cbDesc.OptionFlags = ResourceOptionFlags.None;
			cbDesc.SizeInBytes = SharpDX.Utilities.SizeOf<ProjectionConstantBuffer>(); ;
			cbDesc.Usage = ResourceUsage.Default;
			_projectionConstantBuffer = new Buffer(_device, cbDesc);


			// Reuses the same description, so the zoom viewport constant buffer is also sized as a
			// ProjectionConstantBuffer.
			_zoomViewportConstantBuffer = new Buffer(_device, cbDesc);

			CreateZoomMiniWindowBackgroundBuffers(dc);
			
			CreateViewportBackgroundVertexBuffer(dc);


			// Compact mode skips the trigger symbol and timeline indicator renderers. Otherwise
			// each is created once and rebuilt on the current device with every call to
			// CreateView.
			if (!CompactMode)
			{
				if (_triggerSymbolRenderer == null)
				{
					_triggerSymbolRenderer = new TriggerSymbolRenderer();
					_triggerSymbolRenderer.RendererManager = this;
				}
				_triggerSymbolRenderer.Create(_device, _plotAreaBackgroundColor);

				if (_timelineIndicatorRenderer == null)
				{
					_timelineIndicatorRenderer = new TimelineIndicatorRenderer();
					_timelineIndicatorRenderer.RendererManager = this;
				}
				_timelineIndicatorRenderer.Create(_device, _timelineIndicatorColor);
			}
			// The remembered zoom mini window position and viewport are zeroed each time the views
			// are rebuilt.
			_zoomPreviousMiniWindowPosition.X = 0;
			_zoomPreviousMiniWindowPosition.Y = 0;
			_zoomPreviousViewport.X = 0;
			_zoomPreviousViewport.Y = 0;
			_zoomPreviousViewport.Width = 0;
			_zoomPreviousViewport.Height = 0;
			
			_bDrawMainViewChannels = true;
			
			return true;
		}

		/// <summary>
		/// Loads compiled shaders from the project resources. Each bytecode object is disposed once
		/// its shader exists. Compact mode creates only the basic pixel, dashed line pixel and line
		/// thickness geometry shaders.
		/// </summary>
		private void CreateShaders()
		{
			Assembly assem = Assembly.GetExecutingAssembly();

			// load shader from the embedded resource
			ShaderBytecode pshBytecode = new ShaderBytecode(Properties.Resources.BasicLinePS);
			_basicPixelShader = new PixelShader(_device, pshBytecode);
			pshBytecode.Dispose();

			ShaderBytecode psdBytecode = new ShaderBytecode(Properties.Resources.DashedLinePS);
			_dashedLinePixelShader = new PixelShader(_device, psdBytecode);
			psdBytecode.Dispose();

			ShaderBytecode thicknessGeometryBytecode = new ShaderBytecode(Properties.Resources.LineThicknessGS);
			_lineThicknessGeometryShader = new GeometryShader(_device, thicknessGeometryBytecode);
			thicknessGeometryBytecode.Dispose();

			// check if to load following resources
			if (!CompactMode)
			{
				ShaderBytecode vertexStraightBytecode = new ShaderBytecode(Properties.Resources.StraightLinesVS);
				_straightLineVertexShader = new VertexShader(_device, vertexStraightBytecode);
				vertexStraightBytecode.Dispose();

				ShaderBytecode vshBytecode = new ShaderBytecode(Properties.Resources.AlphaVS);
				_alphaVertexShader = new VertexShader(_device, vshBytecode);
				vshBytecode.Dispose();

				ShaderBytecode lineGSBytecode = new ShaderBytecode(Properties.Resources.LineStyleGS);
				_lineStyleGeometryShader = new GeometryShader(_device, lineGSBytecode);
				lineGSBytecode.Dispose();

				ShaderBytecode envelopeGSBytecode = new ShaderBytecode(Properties.Resources.LineStyleEnvelopeGS);
				_lineStyleEnvelopeGeometryShader = new GeometryShader(_device, envelopeGSBytecode);
				envelopeGSBytecode.Dispose();

				ShaderBytecode lineStylePSBytecode = new ShaderBytecode(Properties.Resources.LineStylePS);
				_lineStylePixelShader = new PixelShader(_device, lineStylePSBytecode);
				lineStylePSBytecode.Dispose();
			}

			if (!CompactMode)
			{
				// This bytecode is kept until the input layout is built, because the layout is
				// checked against the vertex shader's input signature.
				ShaderBytecode lineStyleVSBytecode = new ShaderBytecode(Properties.Resources.LineStyleVS);
				_lineStyleVertexShader = new VertexShader(_device, lineStyleVSBytecode);

				// 40-byte vertex made of a float4 position at offset 0, a float4 color at 16 and a
				// float2 texture coordinate at 32, all in input slot 0.
				_lineStyleVertexInputLayout = new InputLayout(
					_device,
					ShaderSignature.GetInputSignature(lineStyleVSBytecode),
					new[]
			{
				new InputElement("POSITION", 0, Format.R32G32B32A32_Float, 0, 0),
				new InputElement("COLOR", 0, Format.R32G32B32A32_Float, 16, 0),
				new InputElement("TEXCOORD", 0, Format.R32G32_Float, 32, 0)
			});

				lineStyleVSBytecode.Dispose();
			}
		}
	}
}
