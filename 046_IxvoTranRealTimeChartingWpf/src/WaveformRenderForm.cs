/*
 * Handles part of the plot form's state and drawing: per-channel cursor and signal-indicator
 * settings, trigger and timeline properties, the grid line style, and the Direct3D vertex buffers
 * and mouse hit tests for the zoom mini window and its viewport outline. Channel and grid setters
 * take _syncLock. The trigger and timeline setters take _pendingLock, and most of them record a
 * pending flag plus a new value instead of writing the live field. Geometry uses two spaces:
 * normalized rects with the origin at the top-left and Y down, and vertices in pixels centered on
 * the client area with Y up. Each Update method rebuilds its buffer only when its changed flag is
 * set or its rect differs, and the hit tests and drag helpers turn mouse pixels back into those
 * normalized rects.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows;

using SharpDX;
using DXGI = SharpDX.DXGI;
using Direct3D11 = SharpDX.Direct3D11;
using Direct3D = SharpDX.Direct3D;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxvoTran.RealTimeCharting.Wpf
{
	public partial class PlotAreaRenderForm : Form
	{
		/// <summary>
		/// Holds one area selection: the begin and end mouse positions in pixels, the same span in
		/// x-axis units, whether the selection is finished, and the channel it belongs to. A new
		/// instance starts incomplete, zeroed and with no channel.
		/// </summary>
		internal class AreaSelectionStruct
		{
			public bool bIsSelectionComplete;
			public Int32 nMousePosBegin;
			public Int32 nMousePosEnd;
			public float fStartPosXAxisUnits;		// For calculations, left is negative, right positive
			public float fEndPosXAxisUnits;			// For calculations, left is negative, right positive
			public ChannelDefinition selectionChannel;

			public AreaSelectionStruct()
			{
				bIsSelectionComplete = false;
				nMousePosBegin = 0;
				nMousePosEnd = 0;
				fStartPosXAxisUnits = 0.0f;
				fEndPosXAxisUnits = 0.0f;
				selectionChannel = null;
			}
		}

		/// <summary>
		/// Smallest size of the viewport outline in pixels. Both the drawn outline and drag
		/// resizing convert it to normalized units by dividing by the mini window's size.
		/// </summary>
		static float MIN_VIEWPORT_SIZE_PIXELS = 15.0f;
		static float OUT_OF_RANGE_INDICATOR_SIZE_PORTION = 0.05f;
		static float OUT_OF_RANGE_INDICATOR_INITIAL_OFFSET_PIXELS = 10.0f;
		static float OUT_OF_RANGE_INDICATOR_MIN_SEPARATION_PIXELS = 5.0f;
		static float OUT_OF_RANGE_INDICATOR_HEIGHT_OFFSET_PIXELS = 10.0f;
		/// <summary>
		/// Height of the title bar drawn above the mini window. It also sizes the close icon and
		/// its hit square, and it keeps the bar on-screen when the window is moved.
		/// </summary>
		static float ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS = 20.0f;

		#region Zoom Mini View

		/// <summary>
		/// Part of the viewport outline under the mouse. ZoomMouseIsOverViewport returns it, and
		/// ZoomMoveViewport uses it to choose which of x, y, width and height a drag changes. MOVE
		/// means the whole body, and each corner changes both sides that meet there.
		/// </summary>
		enum ViewportEdge
		{
			NONE,
			MOVE,
			TOP,
			BOTTOM,
			LEFT,
			RIGHT,
			UPPER_LEFT,
			UPPER_RIGHT,
			LOWER_LEFT,
			LOWER_RIGHT
		}

		#endregion

		// For signals

		public void SetChannelCursorLineThickness(int nSeriesId, float fLineThickness)
		{
			// An unknown series id is ignored. Each cursor pair is updated only when both of its
			// cursors exist, so a channel holding just one of A or B keeps that cursor's old
			// thickness.
			lock (_syncLock)
			{
				ChannelDefinition chan = null;

				// Look up the channel definition based on its id
				if (_channelDefinitionList.TryGetValue(nSeriesId, out chan))
				{
					if (chan.vertexBuffer != null)
					{
						if (chan.vertexBuffer.CursorA != null && chan.vertexBuffer.CursorB != null)
						{
							chan.vertexBuffer.CursorA.LineThickness = fLineThickness;
							chan.vertexBuffer.CursorB.LineThickness = fLineThickness;
						}

						if (chan.vertexBuffer.XAxisCursorA != null && chan.vertexBuffer.XAxisCursorB != null)
						{
							chan.vertexBuffer.XAxisCursorA.LineThickness = fLineThickness;
							chan.vertexBuffer.XAxisCursorB.LineThickness = fLineThickness;
						}
					}
				}
			}
		}

		/// <summary>
		/// Enables or hides cursor A of one channel. Nothing happens if the id is unknown or the
		/// channel has no vertex buffer or no cursor A. ShowChannelCursorB does the same for cursor
		/// B.
		/// </summary>
		public void ShowChannelCursorA(int nSeriesId, bool bShow)
		{
			lock (_syncLock)
			{
				ChannelDefinition chan = null;

				// Look up the channel definition based on its id
				if (_channelDefinitionList.TryGetValue(nSeriesId, out chan))
				{
					if (chan.vertexBuffer != null && chan.vertexBuffer.CursorA != null)
					{
						chan.vertexBuffer.CursorA.CursorEnabled = bShow;
					}
				}
			}
		}

		public void ShowChannelCursorB(int nSeriesId, bool bShow)
		{
			lock (_syncLock)
			{
				ChannelDefinition chan = null;

				// Look up the channel definition based on its id
				if (_channelDefinitionList.TryGetValue(nSeriesId, out chan))
				{
					if (chan.vertexBuffer != null && chan.vertexBuffer.CursorB != null)
					{
						chan.vertexBuffer.CursorB.CursorEnabled = bShow;
					}
				}
			}
		}

		public void DisplaySignalIndicator(int nSeriesId, SignalLocationEnum enumLocation)
		{
			lock (_syncLock)
			{
				ChannelDefinition chan = null;

				// Look up the channel definition based on its id
				if (_channelDefinitionList.TryGetValue(nSeriesId, out chan))
				{
					chan.OwnerSignalLocation = enumLocation;
				}

				// Set even when the id is not found, so a redraw of the main view is requested in
				// either case.
				_bDrawMainViewChannels = true;
			}
		}

		/// <summary>
		/// The getter reads the live value without a lock. The setter never changes the live value:
		/// a different value is recorded as pending, and assigning the current value cancels any
		/// pending change. Example: with the symbol hidden, setting true and then false leaves
		/// nothing pending.
		/// </summary>
		public bool TriggerSymbolVisible
		{
			get
			{
				return _bTriggerSymbolVisible;
			}


			set
			{
				lock (_pendingLock) 
				{
					if (value != _bTriggerSymbolVisible)
					{
						_bTriggerSymbolVisiblePending = true;
						_bTriggerSymbolVisiblePendingNewValue = value;
					}
					else
					{
						_bTriggerSymbolVisiblePending = false;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other trigger properties, this one writes the live field directly and takes
		/// no lock.
		/// </summary>
		public bool TriggerSymbolDragEnabled
		{
			get
			{
				return _bTriggerSymbolDragEnabled;
			}


			set
			{
				_bTriggerSymbolDragEnabled = value;
			}
		}

		/// <summary>
		/// Uses the same pending scheme as TriggerSymbolVisible: a new id goes into
		/// _nTriggerChannelIdPending with its flag set, and assigning the current id drops any
		/// pending one.
		/// </summary>
		public int TriggerChannelId
		{
			get
			{
				return _nTriggerChannelId;
			}


			set
			{
				lock (_pendingLock)
				{
					if (value != _nTriggerChannelId)
					{
						_bTriggerChannelIdPending = true;
						_nTriggerChannelIdPending = value;
					}
					else
					{
						_bTriggerChannelIdPending = false;
					}

				}
			}
		}

		/// <summary>
		/// A new X position is staged only while _bMovingTriggerSymbol is false. During a symbol
		/// drag, or when the value equals the live one, any staged X is dropped, so outside
		/// assignments do not stage anything while a drag is in progress.
		/// </summary>
		public float TriggerSymbolPosX
		{
			get
			{
				return _fTriggerSymbolPosX;
			}


			set
			{
				lock (_pendingLock)
				{
					if (value != _fTriggerSymbolPosX && _bMovingTriggerSymbol == false)
					{
						_bTriggerSymbolPosXPending = true;
						_fTriggerSymbolPosXPending = value;
					}
					else
					{
						_bTriggerSymbolPosXPending = false;
					}
				}
			}
		}

		/// <summary>
		/// Follows the same rule as TriggerSymbolPosX, for the Y position.
		/// </summary>
		public float TriggerSymbolPosY
		{
			get
			{
				return _fTriggerSymbolPosY;
			}


			set
			{
				lock (_pendingLock)
				{
					if (value != _fTriggerSymbolPosY && _bMovingTriggerSymbol == false)
					{
						_bTriggerSymbolPosYPending = true;
						_fTriggerSymbolPosYPending = value;
					}
					else
					{
						_bTriggerSymbolPosYPending = false;
					}
				}
			}
		}

		/// <summary>
		/// Visibility, thickness and percent are written straight to the live fields under
		/// _pendingLock, with no pending stage. Only the color is staged.
		/// </summary>
		public bool TimelineIndicatorVisible
		{
			get
			{
				return _bTimelineIndicatorVisible;
			}


			set
			{
				lock (_pendingLock)
				{
					_bTimelineIndicatorVisible = value;
				}
			}
		}

		public float TimelineIndicatorThickness
		{
			get
			{
				return _fTimelineIndicatorThickness;
			}


			set
			{
				lock (_pendingLock)
				{
					_fTimelineIndicatorThickness = value;
				}
			}
		}

		/// <summary>
		/// Staged like the trigger properties: a differing Color4 goes into
		/// _timelineIndicatorColorPendingValue, and assigning the current color cancels a pending
		/// one.
		/// </summary>
		public Color4 TimelineIndicatorColor
		{
			get
			{
				return _timelineIndicatorColor;
			}


			set
			{
				lock (_pendingLock)
				{
					if (value != _timelineIndicatorColor)
					{
						_bTimelineIndicatorColorPending = true;
						_timelineIndicatorColorPendingValue = value;
					}
					else
					{
						_bTimelineIndicatorColorPending = false;
					}
				}
			}
		}

		public float TimelineIndicatorPcnt
		{
			get
			{
				return _fTimelineIndicatorPcnt;
			}


			set
			{
				lock (_pendingLock)
				{
					_fTimelineIndicatorPcnt = value;
				}
			}
		}

		/// <summary>
		/// Replaces the grid line object under _syncLock, clearing the old one and detaching it
		/// from its RendererManager first. Type 1 gives GridLinesSimple, 2 gives
		/// GridLinesWithTicks, 3 gives GridLinesTwoLevels, and any other value, including 0, gives
		/// GridLinesBorderOnly.
		/// </summary>
		public void SetGridLines(UInt32 uGridLinesType,
		Vector4 majorGridStroke, Vector4 minorGridStroke, UInt32 uMaxVerticalGridLines, UInt32 uMaxHorizontalGridLines,
		float fMajorGridStrokeThickness, float fMinorGridStrokeThickness)
		{
			lock (_syncLock)
			{
				if (_gridLines != null)
				{
					_gridLines.Clear();
					_gridLines.RendererManager = null;
					_gridLines = null;
				}

				switch (uGridLinesType)
				{
					case 1:
						_gridLines = new GridLinesSimple();
						break;

					case 2:
						_gridLines = new GridLinesWithTicks();
						break;

					case 3:
						_gridLines = new GridLinesTwoLevels();
						break;

					default:
						_gridLines = new GridLinesBorderOnly();
						break;
				}

				if (_gridLines != null)
				{
					_uGridLineType = uGridLinesType;
					_gridLineMajorColor = majorGridStroke;
					_gridLineMinorColor = minorGridStroke;
					// Vertical grid lines divide the X axis and horizontal ones divide the Y axis,
					// which is why the names cross over here.
					_nMaxXDivisions = uMaxVerticalGridLines;
					_nMaxYDivisions = uMaxHorizontalGridLines;
					_fGridLineMajorThickness = fMajorGridStrokeThickness;
					_fGridLineMinorThickness = fMinorGridStrokeThickness;
					// Only flags the change; this method builds no grid geometry.
					_bGridLinesChanged = true;
				}
			}
		}

		public void SetMaximumTraceHistory(uint uCount)
		{
			lock (_syncLock)
			{
				_uMaximumTraceHistory = uCount;
			}
		}


		/// <summary>
		/// Laid out sequentially and packed to 16 bytes, because Direct3D 11 requires constant
		/// buffer sizes in multiples of 16. The single 4x4 float matrix fills 64 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 16)]
		private struct ProjectionConstantBuffer
		{
			public SharpDX.Matrix matrix;
		}

		#region Methods


		/// <summary>
		/// Rebuilds the translucent quad drawn over the viewport rect in the mini window. It runs
		/// only when _zoomViewport differs from the last drawn rect or the background color flag is
		/// set. It also sets _zoomDrawnViewport, the rect actually shown, which the hit tests use.
		/// </summary>
		private void UpdateViewportBackgroundVertexBuffer(Direct3D11.DeviceContext dc)
		{
			if (_zoomViewport != _zoomPreviousViewport)
			{
				_zoomPreviousViewport = _zoomViewport;

				_bViewportBackgroundColorChanged = false;
			}
			else if (_bViewportBackgroundColorChanged == false)
			{
				return;
			}

			_bViewportBackgroundColorChanged = false;

			float clientWidth = ClientSize.Width;
			float clientHeight = ClientSize.Height;

			float width = ((float)_zoomViewport.Width) * clientWidth;
			float height = ((float)_zoomViewport.Height) * clientHeight;

			// Converts the normalized rect, origin top-left and Y down, to pixel vertices centered
			// on the client area with Y up. Example: a client of 800x600 with X 0.25 and Y 0.5
			// gives left -200 and top 0.
			float left = ((float)_zoomViewport.X) * clientWidth - 0.5f * clientWidth;
			float right = left + width;
			float top = 0.5f * clientHeight - ((float)(_zoomViewport.Y)) * clientHeight;
			float bottom = top - height;

			// The 15-pixel minimum is divided by the mini window's size fraction, so a fraction of
			// 0.25 gives 60.
			float MIN_SIZE_PIXELS = MIN_VIEWPORT_SIZE_PIXELS / (float)_zoomMiniWindowWidth;

			// If the viewport becomes smaller than some size, the background stretches.
			// This way, it can be grabbed
			if (width < MIN_SIZE_PIXELS)
			{
				// We know we are within the mini window
				float fMiniWindowSize = (float)_zoomMiniWindowWidth;
				// The outline is expanded only if the minimum fits inside the mini window's width,
				// which is clientWidth times its fraction.
				float fViewportSizePixels = clientWidth * fMiniWindowSize;

				if (MIN_SIZE_PIXELS < fViewportSizePixels)
				{
					// Grows the outline to the minimum width around its center and scales the
					// height by the same ratio. Example: with a minimum of 60, width 30 and height
					// 20, the result is width 60 and height 40, with left moved 15 to the left and
					// top moved 10 up.
					float expanded_width = MIN_SIZE_PIXELS;
					float expanded_half_width = 0.5f * (expanded_width - width);
					left = left - expanded_half_width;
					right = left + expanded_width;

					float expanded_height = height / width * expanded_width;
					float expanded_half_height = 0.5f * (expanded_height - height);
					top = top + expanded_half_height;
					bottom = top - expanded_height;

					// Stores the enlarged outline in normalized form by reversing the pixel
					// conversion, so hit testing matches what is drawn.
					_zoomDrawnViewport.X = (left + 0.5f * clientWidth) / clientWidth;
					_zoomDrawnViewport.Y = (0.5f * clientHeight - top) / clientHeight;
					_zoomDrawnViewport.Width = expanded_width / clientWidth;
					_zoomDrawnViewport.Height = expanded_height / clientHeight;
				}
				else				// The zoom window is smaller than the display rect, so we can't expand the viewport outline
				{
					_zoomDrawnViewport = _zoomViewport;
				}
			}
			else
			{
				_zoomDrawnViewport = _zoomViewport;
			}

			// The array must hold at least six entries because indices 0 to 5 are written below:
			// the four corners, then top-left and lower-right again.
			CustomVertex[] viewportQuadVertexArray = new CustomVertex[_quadVerticesCount];

			// Keeps the fill translucent: alpha above 0.25 is capped at 0.25, and lower values
			// pass through.
			float a = _zoomViewportBackgroundColor.Alpha;

			if (a > 0.25f)
			{
				a = 0.25f;
			}
			Vector4 backgroundColor = new Vector4(_zoomViewportBackgroundColor.Red, _zoomViewportBackgroundColor.Green, _zoomViewportBackgroundColor.Blue, a);


			// The viewport box

			// Top left corner
			viewportQuadVertexArray[0].pt.X = left;
			viewportQuadVertexArray[0].pt.Y = top;
			viewportQuadVertexArray[0].pt.Z = 1;
			viewportQuadVertexArray[0].pt.W = 1;
			viewportQuadVertexArray[0].color = backgroundColor;

			// Top right corner
			viewportQuadVertexArray[1].pt.X = right;
			viewportQuadVertexArray[1].pt.Y = top;
			viewportQuadVertexArray[1].pt.Z = 1;
			viewportQuadVertexArray[1].pt.W = 1;
			viewportQuadVertexArray[1].color = backgroundColor;

			// Lower right
			viewportQuadVertexArray[2].pt.X = right;
			viewportQuadVertexArray[2].pt.Y = bottom;
			viewportQuadVertexArray[2].pt.Z = 1;
			viewportQuadVertexArray[2].pt.W = 1;
			viewportQuadVertexArray[2].color = backgroundColor;

			// Lower left
			viewportQuadVertexArray[3].pt.X = left;
			viewportQuadVertexArray[3].pt.Y = bottom;
			viewportQuadVertexArray[3].pt.Z = 1;
			viewportQuadVertexArray[3].pt.W = 1;
			viewportQuadVertexArray[3].color = backgroundColor;

			// First triangle ABC
			viewportQuadVertexArray[4].pt.X = left;
			viewportQuadVertexArray[4].pt.Y = top;
			viewportQuadVertexArray[4].pt.Z = 1;
			viewportQuadVertexArray[4].pt.W = 1;
			viewportQuadVertexArray[4].color = backgroundColor;

			viewportQuadVertexArray[5].pt.X = right;
			viewportQuadVertexArray[5].pt.Y = bottom;
			viewportQuadVertexArray[5].pt.Z = 1;
			viewportQuadVertexArray[5].pt.W = 1;
			viewportQuadVertexArray[5].color = backgroundColor;

			// Second triangle CDA

			IntPtr stream;

			// WriteDiscard hands back fresh memory with undefined contents, so the whole quad is
			// written each time. Unmap must follow before the buffer is drawn.
			stream = dc.MapSubresource(_zoomViewportQuadVertexBuffer, 0, Direct3D11.MapMode.WriteDiscard, Direct3D11.MapFlags.None).DataPointer;
			SharpDX.Utilities.Write<CustomVertex>(stream, viewportQuadVertexArray, 0, _quadVerticesCount);

			dc.UnmapSubresource(_zoomViewportQuadVertexBuffer, 0);
		}

		/// <summary>
		/// Fills the mini window's background quad so it covers the full client area in centered
		/// pixel coordinates. It runs only when _bZoomAreaBackgroundColorChanged is set, clears
		/// that flag first, and uses the same vertex order as the viewport quad.
		/// </summary>
		private void UpdateZoomMiniWindowBackgroundBuffers(Direct3D11.DeviceContext dc)
		{
			CustomVertex[] backgroundQuadVertexArray;
			IntPtr stream;

			// Mini view background

			if (_bZoomAreaBackgroundColorChanged)
			{
				_bZoomAreaBackgroundColorChanged = false;

				backgroundQuadVertexArray = new CustomVertex[_quadVerticesCount];

				float halfWidth = 0.5f * (float)ClientSize.Width;
				float halfHeight = 0.5f * (float)ClientSize.Height;

				// Upper left corner
				backgroundQuadVertexArray[0].pt.X = -halfWidth;
				backgroundQuadVertexArray[0].pt.Y = halfHeight;
				backgroundQuadVertexArray[0].pt.Z = 1;
				backgroundQuadVertexArray[0].pt.W = 1;
				backgroundQuadVertexArray[0].color = (Vector4)_zoomAreaBackgroundColor;

				// Top right corner
				backgroundQuadVertexArray[1].pt.X = halfWidth;
				backgroundQuadVertexArray[1].pt.Y = halfHeight;
				backgroundQuadVertexArray[1].pt.Z = 1;
				backgroundQuadVertexArray[1].pt.W = 1;
				backgroundQuadVertexArray[1].color = (Vector4)_zoomAreaBackgroundColor;

				// Lower right
				backgroundQuadVertexArray[2].pt.X = halfWidth;
				backgroundQuadVertexArray[2].pt.Y = -halfHeight;
				backgroundQuadVertexArray[2].pt.Z = 1;
				backgroundQuadVertexArray[2].pt.W = 1;
				backgroundQuadVertexArray[2].color = (Vector4)_zoomAreaBackgroundColor;

				// Lower left
				backgroundQuadVertexArray[3].pt.X = -halfWidth;
				backgroundQuadVertexArray[3].pt.Y = -halfHeight;
				backgroundQuadVertexArray[3].pt.Z = 1;
				backgroundQuadVertexArray[3].pt.W = 1;
				backgroundQuadVertexArray[3].color = (Vector4)_zoomAreaBackgroundColor;

				// First triangle ABC
				backgroundQuadVertexArray[4].pt.X = -halfWidth;
				backgroundQuadVertexArray[4].pt.Y = halfHeight;
				backgroundQuadVertexArray[4].pt.Z = 1;
				backgroundQuadVertexArray[4].pt.W = 1;
				backgroundQuadVertexArray[4].color = (Vector4)_zoomAreaBackgroundColor;

				backgroundQuadVertexArray[5].pt.X = halfWidth;
				backgroundQuadVertexArray[5].pt.Y = -halfHeight;
				backgroundQuadVertexArray[5].pt.Z = 1;
				backgroundQuadVertexArray[5].pt.W = 1;
				backgroundQuadVertexArray[5].color = (Vector4)_zoomAreaBackgroundColor;

				// Second triangle CDA

				stream = dc.MapSubresource(_zoomMiniWindowBackgroundQuadVertexBuffer, 0, Direct3D11.MapMode.WriteDiscard, Direct3D11.MapFlags.None).DataPointer;
				SharpDX.Utilities.Write<CustomVertex>(stream, backgroundQuadVertexArray, 0, _quadVerticesCount);

				dc.UnmapSubresource(_zoomMiniWindowBackgroundQuadVertexBuffer, 0);
			}
		}

		/// <summary>
		/// When _bZoomMiniWindowBorderChanged is set, rewrites three buffers from one reused array:
		/// the border outline, the title bar quad and the close icon. The flag is cleared only
		/// after all three are written.
		/// </summary>
		private void UpdateZoomMiniWindowBorder(Direct3D11.DeviceContext dc)
		{
			IntPtr stream;

			// The border around the mini zoom window

			if (_bZoomMiniWindowBorderChanged)
			{
				float clientWidth = ClientSize.Width;
				float clientHeight = ClientSize.Height;

				float width = ((float)_zoomMiniWindowWidth) * clientWidth;
				// Height also uses _zoomMiniWindowWidth, because one fraction scales both client
				// dimensions and the mini window keeps the client's aspect ratio.
				float height = ((float)_zoomMiniWindowWidth) * clientHeight;

				float left = ((float)_zoomMiniWindowPosition.X) * clientWidth - 0.5f * clientWidth;
				float right = left + width;
				float top = 0.5f * clientHeight - ((float)_zoomMiniWindowPosition.Y) * clientHeight;
				float bottom = top - height;

				// Make the border slightly larger than the main box.
				float boxLeft = left - 1;
				// With Y up, adding the title bar height to top reserves the bar's space above the
				// window. The other three sides get a one-pixel margin.
				float boxRight = right + 1;
				float boxTop = top + ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;
				float boxBottom = bottom - 1;

				CustomVertex[] boxQuadVertexArray = new CustomVertex[_quadVerticesCount];

				Vector4 color = (Vector4)new Color4(0, 0, 0, 255);

				// Outer border
				// Top left corner
				boxQuadVertexArray[0].pt.X = boxLeft;
				boxQuadVertexArray[0].pt.Y = boxTop;
				boxQuadVertexArray[0].pt.Z = 1;
				boxQuadVertexArray[0].pt.W = 1;
				boxQuadVertexArray[0].color = color;

				// Top right corner
				boxQuadVertexArray[1].pt.X = boxRight;
				boxQuadVertexArray[1].pt.Y = boxTop;
				boxQuadVertexArray[1].pt.Z = 1;
				boxQuadVertexArray[1].pt.W = 1;
				boxQuadVertexArray[1].color = color;

				// Lower right
				boxQuadVertexArray[2].pt.X = boxRight;
				boxQuadVertexArray[2].pt.Y = boxBottom;
				boxQuadVertexArray[2].pt.Z = 1;
				boxQuadVertexArray[2].pt.W = 1;
				boxQuadVertexArray[2].color = color;

				// Lower left
				boxQuadVertexArray[3].pt.X = boxLeft;
				boxQuadVertexArray[3].pt.Y = boxBottom;
				boxQuadVertexArray[3].pt.Z = 1;
				boxQuadVertexArray[3].pt.W = 1;
				boxQuadVertexArray[3].color = color;

				// Back to the top left corner to close the border

				boxQuadVertexArray[4].pt.X = boxLeft;
				boxQuadVertexArray[4].pt.Y = boxTop;
				boxQuadVertexArray[4].pt.Z = 1;
				boxQuadVertexArray[4].pt.W = 1;
				boxQuadVertexArray[4].color = color;

				// Five vertices form a closed loop, with the fifth repeating the first.
				// _zoomMiniWindowBorderVerticesCount sets how many are copied.
				stream = dc.MapSubresource(_zoomMiniWindowBorderVertexBuffer, 0, Direct3D11.MapMode.WriteDiscard, Direct3D11.MapFlags.None).DataPointer;
				SharpDX.Utilities.Write<CustomVertex>(stream, boxQuadVertexArray, 0, _zoomMiniWindowBorderVerticesCount);

				dc.UnmapSubresource(_zoomMiniWindowBorderVertexBuffer, 0);


				// The title bar.
				float lightGrayBarTop = top + 1;

				// Top left corner
				boxQuadVertexArray[0].pt.X = boxLeft;
				boxQuadVertexArray[0].pt.Y = boxTop;
				boxQuadVertexArray[0].pt.Z = 1;
				boxQuadVertexArray[0].pt.W = 1;
				boxQuadVertexArray[0].color = color;

				// Top right corner
				boxQuadVertexArray[1].pt.X = boxRight;
				boxQuadVertexArray[1].pt.Y = boxTop;
				boxQuadVertexArray[1].pt.Z = 1;
				boxQuadVertexArray[1].pt.W = 1;
				boxQuadVertexArray[1].color = color;

				// Lower right
				boxQuadVertexArray[2].pt.X = boxRight;
				// The title bar runs from the border's top down to one pixel above the window. It
				// uses the border's color and the same six-vertex order as the other quads.
				boxQuadVertexArray[2].pt.Y = lightGrayBarTop;
				boxQuadVertexArray[2].pt.Z = 1;
				boxQuadVertexArray[2].pt.W = 1;
				boxQuadVertexArray[2].color = color;

				// Lower left
				boxQuadVertexArray[3].pt.X = boxLeft;
				boxQuadVertexArray[3].pt.Y = lightGrayBarTop;
				boxQuadVertexArray[3].pt.Z = 1;
				boxQuadVertexArray[3].pt.W = 1;
				boxQuadVertexArray[3].color = color;

				// First triangle ABC
				// Top left
				boxQuadVertexArray[4].pt.X = boxLeft;
				boxQuadVertexArray[4].pt.Y = boxTop;
				boxQuadVertexArray[4].pt.Z = 1;
				boxQuadVertexArray[4].pt.W = 1;
				boxQuadVertexArray[4].color = color;

				// Lower right
				boxQuadVertexArray[5].pt.X = boxRight;
				boxQuadVertexArray[5].pt.Y = lightGrayBarTop;
				boxQuadVertexArray[5].pt.Z = 1;
				boxQuadVertexArray[5].pt.W = 1;
				boxQuadVertexArray[5].color = color;
				// Second triangle CDA

				stream = dc.MapSubresource(_zoomMiniWindowTitleBarVertexBuffer, 0, Direct3D11.MapMode.WriteDiscard, Direct3D11.MapFlags.None).DataPointer;
				SharpDX.Utilities.Write<CustomVertex>(stream, boxQuadVertexArray, 0, _quadVerticesCount);

				dc.UnmapSubresource(_zoomMiniWindowTitleBarVertexBuffer, 0);

				// Close window icon

				float sparam = ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS * 0.25f;
				// The close icon is a square of half-size sparam, which is 5 pixels for a 20-pixel
				// bar, centered 10 pixels in from the box's top-right corner. Its four vertices
				// pair up as the two diagonals of that square and take the mini window's
				// background color.
				float cx = boxRight - 2 * sparam;
				float cy = boxTop - 2 * sparam;

				boxQuadVertexArray[0].pt.X = cx - sparam;
				boxQuadVertexArray[0].pt.Y = cy + sparam;
				boxQuadVertexArray[0].pt.Z = 1;
				boxQuadVertexArray[0].pt.W = 1;
				boxQuadVertexArray[0].color = (Vector4)_zoomAreaBackgroundColor;

				boxQuadVertexArray[1].pt.X = cx + sparam;
				boxQuadVertexArray[1].pt.Y = cy - sparam;
				boxQuadVertexArray[1].pt.Z = 1;
				boxQuadVertexArray[1].pt.W = 1;
				boxQuadVertexArray[1].color = (Vector4)_zoomAreaBackgroundColor;

				boxQuadVertexArray[2].pt.X = cx + sparam;
				boxQuadVertexArray[2].pt.Y = cy + sparam;
				boxQuadVertexArray[2].pt.Z = 1;
				boxQuadVertexArray[2].pt.W = 1;
				boxQuadVertexArray[2].color = (Vector4)_zoomAreaBackgroundColor;

				boxQuadVertexArray[3].pt.X = cx - sparam;
				boxQuadVertexArray[3].pt.Y = cy - sparam;
				boxQuadVertexArray[3].pt.Z = 1;
				boxQuadVertexArray[3].pt.W = 1;
				boxQuadVertexArray[3].color = (Vector4)_zoomAreaBackgroundColor;

				// Only _zoomMiniWindowCloseVerticesCount entries are copied. Entries past index 3
				// still hold title bar values from the step above.
				stream = dc.MapSubresource(_zoomMiniWindowCloseVertexBuffer, 0, Direct3D11.MapMode.WriteDiscard, Direct3D11.MapFlags.None).DataPointer;
				SharpDX.Utilities.Write<CustomVertex>(stream, boxQuadVertexArray, 0, _zoomMiniWindowCloseVerticesCount);

				dc.UnmapSubresource(_zoomMiniWindowCloseVertexBuffer, 0);


				_bZoomMiniWindowBorderChanged = false;
			}
		}

		#endregion

		#region Zoom Mini View

		/// <summary>
		/// Gives the mini window rect in client pixels with Y down, flooring the position and
		/// ceiling the size so partial pixels are covered. Example: a client of 800x600, position
		/// (0.7, 0.05) and fraction 0.25 give (560, 30, 200, 150).
		/// </summary>
		private void ZoomComputeMiniWindowLocation(out Rect windowPos)
		{
			windowPos = new System.Windows.Rect(
									Math.Floor(ClientSize.Width * _zoomMiniWindowPosition.X),
									Math.Floor(ClientSize.Height * _zoomMiniWindowPosition.Y),
									Math.Ceiling(ClientSize.Width * _zoomMiniWindowWidth),
									Math.Ceiling(ClientSize.Height * _zoomMiniWindowWidth));
		}

		/// <summary>
		/// This function converts from the normzlied viewport rectangle
		/// (where a rect of 0,0,1,1 is all of the mini window) to the window
		/// coordinates of the app (in pixels). The mini window is not 100% of the app window
		/// (its less), so this function gets the mini window coordinates and scales the viewport rect
		/// coordinates to conform to the pixel coordinates of the app window
		/// </summary>
		/// <param name="viewportRect"></param>
		private void ZoomConvertViewportToClient(out Rect viewportRect)
		{
			Rect windowPos;
			ZoomComputeMiniWindowLocation(out windowPos);

			// Uses _zoomDrawnViewport, which may be enlarged, not _zoomViewport. Example: mini
			// window (560, 30, 200, 150) and drawn rect (0.1, 0.2, 0.5, 0.5) give (580, 60, 100,
			// 75).
			double x = windowPos.X + _zoomDrawnViewport.X * windowPos.Width;
			double y = windowPos.Y + _zoomDrawnViewport.Y * windowPos.Height;
			double width = _zoomDrawnViewport.Width * windowPos.Width;
			double height = _zoomDrawnViewport.Height * windowPos.Height;
			viewportRect = new Rect(x, y, width, height);
		}

		private bool ZoomMouseIsOverMiniZoomCloseIcon(int nMousePosX, int nMousePosY)
		{
			Rect windowPos;
			ZoomComputeMiniWindowLocation(out windowPos);

			// The hit square is as high and as wide as the title bar and sits at the right end of
			// the bar, above the window. For the example window it spans x 740 to 760 and y 10 to
			// 30.
			windowPos.X = windowPos.X + windowPos.Width - ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;
			windowPos.Width = ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;

			windowPos.Y = windowPos.Y - ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;
			windowPos.Height = ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;

			bool bResult = windowPos.Contains(nMousePosX, nMousePosY);
			return bResult;
		}

		private bool ZoomMouseIsOverMiniZoomTitleBar(int nMousePosX, int nMousePosY)
		{
			Rect windowPos;
			ZoomComputeMiniWindowLocation(out windowPos);

			// The bar spans the full window width just above it, from Y minus the bar height down
			// to Y.
			windowPos.Y = windowPos.Y - ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;
			windowPos.Height = ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS;

			bool bResult = windowPos.Contains(nMousePosX, nMousePosY);
			return bResult;
		}

		private bool ZoomMouseIsOverMiniZoomWindow(int nMousePosX, int nMousePosY)
		{
			Rect windowPos;
			ZoomComputeMiniWindowLocation(out windowPos);

			// Covers only the body below the title bar; ZoomMouseIsOverMiniZoomTitleBar tests the
			// bar.
			bool bResult = windowPos.Contains(nMousePosX, nMousePosY);
			return bResult;
		}

		private ViewportEdge ZoomMouseIsOverViewport(int nMousePosX, int nMousePosY)
		{
			Rect viewportRect;
			ZoomConvertViewportToClient(out viewportRect);

			double x = (double)nMousePosX;
			double y = (double)nMousePosY;

			// A viewport narrower than 20 pixels gets side zones one viewport-width wide outside
			// its left and right edges, so it can still be resized. The vertical test here is
			// strict. A point in none of the three zones falls through to the normal test.
			if (y < viewportRect.Bottom && y > viewportRect.Top && viewportRect.Width < 20)
			{
				if (x > viewportRect.Left - viewportRect.Width && x < viewportRect.Left)
				{
					return ViewportEdge.LEFT;
				}
				else if (x > viewportRect.Right && x < viewportRect.Right + viewportRect.Width)
				{
					return ViewportEdge.RIGHT;
				}
				else if (x >= viewportRect.Left && x <= viewportRect.Right)
				{
					return ViewportEdge.MOVE;
				}
			}

			if (viewportRect.Contains(x, y) == false)
			{
				return ViewportEdge.NONE;
			}

			// Corners are tested before sides, so a point within VIEWPORT_EDGE_TOLERANCE_PIXELS of
			// two edges picks the corner. In client pixels Y grows downward, so the top edge has
			// the smaller Y.
			double topYEdge = viewportRect.Top + VIEWPORT_EDGE_TOLERANCE_PIXELS;
			double bottomYEdge = viewportRect.Bottom - VIEWPORT_EDGE_TOLERANCE_PIXELS;
			double leftXEdge = viewportRect.Left + VIEWPORT_EDGE_TOLERANCE_PIXELS;
			double rightXEdge = viewportRect.Right - VIEWPORT_EDGE_TOLERANCE_PIXELS;

			if (x <= leftXEdge && y <= topYEdge)
			{
				return ViewportEdge.UPPER_LEFT;
			}
			else if (x >= rightXEdge && y <= topYEdge)
			{
				return ViewportEdge.UPPER_RIGHT;
			}
			else if (x <= leftXEdge && y >= bottomYEdge)
			{
				return ViewportEdge.LOWER_LEFT;
			}
			else if (x >= rightXEdge && y >= bottomYEdge)
			{
				return ViewportEdge.LOWER_RIGHT;
			}
			else if (y <= topYEdge)
			{
				return ViewportEdge.TOP;
			}
			else if (y >= bottomYEdge)
			{
				return ViewportEdge.BOTTOM;
			}
			else if (x <= leftXEdge)
			{
				return ViewportEdge.LEFT;
			}
			else if (x >= rightXEdge)
			{
				return ViewportEdge.RIGHT;
			}
			else
			{
				return ViewportEdge.MOVE;
			}
		}

		/// <summary>
		/// Returns the new normalized top-left of the mini window for a drag that started at
		/// _ptMouseMoveStart from _zoomMiniWindowMoveStartPosition. It does not store the result.
		/// </summary>
		private System.Windows.Point ZoomMoveMiniWindow(int nMousePosX, int nMousePosY)
		{
			double dx = nMousePosX - _ptMouseMoveStart.X;
			double dy = nMousePosY - _ptMouseMoveStart.Y;

			// Convert from pixel coordinates to normalized client coordinates
			double dNormalizedX = dx / ClientSize.Width;
			double dNormalizedY = dy / ClientSize.Height;

			// Add the normalized delta to the original mini window start position
			double x = _zoomMiniWindowMoveStartPosition.X + dNormalizedX;
			double y = _zoomMiniWindowMoveStartPosition.Y + dNormalizedY;

			// X is kept between 0 and 1 minus the size fraction. Example: with a client 800 wide,
			// a start of 0.5 and a fraction of 0.25, a 400-pixel drag gives 1.0, which is clamped
			// to 0.75.
			if (x < 0)
			{
				x = 0;
			}
			else if (x + _zoomMiniWindowWidth > 1.0f)
			{
				x = 1.0f - _zoomMiniWindowWidth;
			}

			// The top limit is the title bar height rather than 0, so the bar above the window
			// stays inside the client area.
			double thresholdHeight = ZOOM_MINI_WINDOW_TITLE_BAR_HEIGHT_PIXELS / (double)ClientSize.Height;

			if (y < thresholdHeight)
			{
				y = thresholdHeight;
			}
			else if (y + _zoomMiniWindowWidth > 1.0f)
			{
				y = 1.0f - _zoomMiniWindowWidth;
			}

			return new System.Windows.Point(x, y);
		}

		/// <summary>
		/// Computes the viewport rect for the current drag from _viewportMoveStart and
		/// _viewportDragEdgeType. The mouse delta is divided by the mini window's pixel size
		/// because the viewport is normalized to the mini window, not the client.
		/// </summary>
		private Rect ZoomMoveViewport(int nMousePosX, int nMousePosY)
		{
			double dx = nMousePosX - _ptMouseMoveStart.X;
			double dy = nMousePosY - _ptMouseMoveStart.Y;

			// Convert from pixels to viewport coordinates
			double miniWindowWidth = ClientSize.Width * _zoomMiniWindowWidth;
			double normalizedX = dx / miniWindowWidth;

			double miniWindowHeight = ClientSize.Height * _zoomMiniWindowWidth;
			double normalizedY = dy / miniWindowHeight;

			double x, y, width, height;

			x = _viewportMoveStart.X;
			y = _viewportMoveStart.Y;
			width = _viewportMoveStart.Width;
			height = _viewportMoveStart.Height;

			// Depending on the drag edge, make an adjustment to the x, y, width, or height.
			switch (_viewportDragEdgeType)
			{
				case ViewportEdge.MOVE:
					x = x + normalizedX;
					y = y + normalizedY;
					break;

				// Left-side drags move x and take the same amount from width, so the right edge
				// stays fixed. Top-side drags do the same with y and height.
				case ViewportEdge.LEFT:
					x = x + normalizedX;
					width = width - normalizedX;
					break;

				case ViewportEdge.RIGHT:
					width = width + normalizedX;
					break;

				case ViewportEdge.TOP:
					y = y + normalizedY;
					height = height - normalizedY;
					break;

				case ViewportEdge.BOTTOM:
					height = height + normalizedY;
					break;

				case ViewportEdge.UPPER_LEFT:
					x = x + normalizedX;
					width = width - normalizedX;
					y = y + normalizedY;
					height = height - normalizedY;
					break;

				case ViewportEdge.UPPER_RIGHT:
					width = width + normalizedX;
					y = y + normalizedY;
					height = height - normalizedY;
					break;

				case ViewportEdge.LOWER_LEFT:
					x = x + normalizedX;
					width = width - normalizedX;
					height = height + normalizedY;
					break;

				case ViewportEdge.LOWER_RIGHT:
					width = width + normalizedX;
					height = height + normalizedY;
					break;
			}

			double minSizePixels = MIN_VIEWPORT_SIZE_PIXELS;
			double minSizeNormalizedX = minSizePixels / miniWindowWidth;
			double minSizeNormalizedY = minSizePixels / miniWindowHeight;

			// Example: a 200 by 150 pixel mini window gives minimums of 0.075 and 0.1. MOVE skips
			// the size check. A resize that would go below the minimum returns _zoomViewport, the
			// current rect rather than the drag start, so the outline stops at its last valid
			// size.
			if (_viewportDragEdgeType == ViewportEdge.MOVE || (width >= minSizeNormalizedX && height >= minSizeNormalizedY))
			{
				// Clamping shifts the rect back inside 0 to 1 instead of trimming it, so width and
				// height stay as computed.
				if (x < 0)
				{
					x = 0;
				}

				if (x + width > 1.0f)
				{
					x = 1.0f - width;
				}

				if (y < 0)
				{
					y = 0;
				}

				if (y + height > 1.0f)
				{
					y = 1.0f - height;
				}

				return new System.Windows.Rect(x, y, width, height);
			}
			else
			{
				// This is so small we can't drag it any smaller so just return the current viewport value.
				return _zoomViewport;
			}
		}

		#endregion

		public BitmapSource GetPrintBitmap()
		{
			// Renders through RenderDirectX with its flag set to true and returns the resulting
			// bitmap.
			return RenderDirectX(true);
		}

		protected override void Dispose(bool disposing)
		{
			// CleanUpResources runs only on the disposing path and only when components exists.
			// The base class dispose always runs.
			if (disposing && (components != null))
			{
				CleanUpResources();
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the components container that Dispose checks before cleaning up resources.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "PlotAreaRenderForm";
		}

	}

	/// <summary>
	/// Event data carrying a series id and the new offset, as a percent, for a reference waveform.
	/// </summary>
	public class ReferenceWaveformChangedEventArgs : EventArgs
	{
		public int nSeriesId;
		public double dNewOffsetPcnt;

		public ReferenceWaveformChangedEventArgs(int seriesId, double dOffset)
		{
			nSeriesId = seriesId;
			dNewOffsetPcnt = dOffset;
		}
	}
}
