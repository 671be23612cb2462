/*
 * A Windows Forms surface that draws real-time chart channels with Direct3D 11 through SharpDX and
 * exposes the shared pipeline objects that channel and overlay renderers draw with. Appearance and
 * zoom setters do not touch the live fields that drawing reads. They store values in matching
 * "Pending" fields under _pendingLock and raise _bPendingPropertyChange, and AcceptPendingChanges
 * later copies them across in one locked pass. That pass also pushes the side effects onto every
 * channel: reference waveform invalidation, line thickness, recolouring and area-selection
 * cancellation. Sample data enters through the Append methods, which take _syncLock and hand the
 * points to the vertex buffer of the channel found by series id.
 */
using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using D3D11 = SharpDX.Direct3D11;
using DXGI = SharpDX.DXGI;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Matrix = SharpDX.Matrix;
using Color = SharpDX.Color;
using Forms = System.Windows.Forms;

namespace IxvoTran.RealTimeCharting.Wpf
{
    // The handler delegates are declared once, in their own files, with the event-argument
    // signatures the form raises them with.

    public partial class PlotAreaRenderForm : Form
    {   // Windows-forms-related members

        public event ChannelCursorChangedHandler ChannelCursorChanged;
        public event ZoomViewportChangedHandler ZoomViewportChanged;
        public event ZoomMiniWindowChangedHandler ZoomMiniWindowChanged;
        public event ZoomMiniWindowClosedHandler ZoomMiniWindowClosed;
        public event TriggerSymbolMovedHandler TriggerSymbolMoved;
        public event ReferenceWaveformMovedHandler ReferenceWaveformMoved;
        public event TimelineIndicatorMovedHandler TimelineIndicatorMoved;
        public event AreaSelectionMovedHandler AreaSelectionMoved;
        public event AreaSelectionModeChangedHandler AreaSelectionModeChanged;
        public event ChartSelectedHandler ChartSelected;
        public event ChartMouseMoveHandler ChartMouseMove;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Two separate locks: _syncLock serialises sample appends into channel vertex buffers,
        /// while _pendingLock pairs every buffered property setter with AcceptPendingChanges so a
        /// half-written group of pending values is never applied.
        /// </summary>
        private object _syncLock = new object();
        private object _pendingLock = new object();

        /// <summary>
        /// Screen DPI, read once in the constructor from a temporary Graphics object and not
        /// refreshed anywhere in this code.
        /// </summary>
        private float _fDpiX;
        private float _fDpiY;

        // DirectX-related members
        private DXGI.SwapChainDescription _swapChainDescription;
        private Device _device;
        private DXGI.SwapChain _swapChain;
        private Texture2D _backBuffer;
        private RenderTargetView _renderView;
        private Texture2D _depthStencilBuffer;
        private DepthStencilView _depthStencilView;
        private BlendState _blendStateTransparent;
        private DepthStencilState _depthEnabledStencilState;
        private DepthStencilState _depthDisabledStencilState;

        // Projection
        private Matrix _clientViewProjectionMatrix;
        /// <summary>
        /// Constant buffers for the projection and the zoom viewport; the constructor starts both
        /// as null.
        /// </summary>
        private Buffer _projectionConstantBuffer;
        private Buffer _zoomViewportConstantBuffer;

        /// <summary>
        /// Multisampling settings; the constructor sets count 1 and quality 0, the Direct3D
        /// description of a single sample per pixel.
        /// </summary>
        private int _nSampleCount;
        private int _nQualityLevel;

        private DXGI.Format _enumDeviceFormat;

        /// <summary>
        /// Channels keyed by series id. Because the dictionary is sorted, every loop over it here
        /// visits channels in ascending id order.
        /// </summary>
        private SortedDictionary<int, ChannelDefinition> _channelDefinitionList;
        /// <summary>
        /// Starts true so the first frame treats the view size as changed; the last-known client
        /// size starts at 0 by 0.
        /// </summary>
        private bool _bViewSizeChanged;
        private int _nLastClientWidth;
        private int _nLastClientHeight;
        /// <summary>
        /// Trace history counters, both 1 after construction.
        /// </summary>
        private uint _uMaximumTraceHistory;
        private uint _uCurrentTraceHistory;

        private GridLinesBase _gridLines;
        private bool _bGridLinesChanged;

        private uint _uGridLineType;
        private Vector4 _gridLineMajorColor;
        private Vector4 _gridLineMinorColor;
        private uint _nMaxXDivisions;
        private uint _nMaxYDivisions;
        private float _fGridLineMajorThickness;
        private float _fGridLineMinorThickness;

        private bool _bMovingXAxisCursor;
        private bool _bMovingChannelCursor;
        private ChannelDefinition _mouseChannelDef;
        private string _mouseChannelCursorId;
        private string _mouseXAxisCursorId;
        private bool _bMovingTriggerSymbol;
        private bool _bMovingZoomViewport;
        private Point _ptMouseMoveStart;
        private Rect _viewportMoveStart;
        private bool _bMovingZoomMiniWindow;
        private Point _zoomMiniWindowMoveStartPosition;

        private ChannelDefinition _xAxisCursorChannelDef;

        /// <summary>
        /// Master flag for the general buffered properties: every such setter sets it under
        /// _pendingLock, and only AcceptPendingChanges clears it.
        /// </summary>
        private volatile bool _bPendingPropertyChange;

        /// <summary>
        /// Pending copies written by the setters. The public getters keep returning the live values
        /// until AcceptPendingChanges runs.
        /// </summary>
        private float _channelLineThicknessPending;

        private Color4 _plotAreaBackgroundColorPending;
        private Color4 _areaSelectionBackgroundColorPending;
        private Color4 _clientBackgroundColorPending;
        private Color4 _zoomAreaBackgroundColorPending;
        private bool _bCancelAreaSelectionPending;

        /// <summary>
        /// Trigger changes carry one "changed" flag per field instead of using the master flag, so
        /// AcceptPendingChanges can apply only the fields that were set, and can hold them back
        /// while the trigger symbol is being dragged.
        /// </summary>
        private volatile bool _bTriggerChannelIdPending;
        private volatile bool _bTriggerSymbolVisiblePending;
        private volatile bool _bTriggerSymbolPosXPending;
        private volatile bool _bTriggerSymbolPosYPending;
        private bool _bTimelineIndicatorColorPending;
        private Color4 _timelineIndicatorColorPendingValue;

        private bool _isZoomWindowVisiblePending;
        private Point _zoomMiniWindowPositionPending;
        private double _zoomMiniWindowWidthPending;
        private Rect _zoomViewportPending;
        private Color4 _zoomViewportBackgroundColorPending;
        private Color4 _zoomMiniWindowBorderColorPending;
        private bool _bAllowVerticalZoomPending;
        private bool _bOverlayChannelsPending;

        private bool _bChannelDefinitionChanged;

        // Vertex layout description
        private D3D11.InputLayout _basicVertexInputLayout;

        /// <summary>
        /// Holds 91 vertex shader slots; the constructor allocates the array with every entry null.
        /// </summary>
        private D3D11.VertexShader[] m_vertexShaders;

        // Shaders

        private D3D11.PixelShader _basicPixelShader;
        private D3D11.PixelShader _lineThicknessPS;
        private D3D11.PixelShader _dashedLinePixelShader;
        private D3D11.GeometryShader _lineThicknessGeometryShader;
        private D3D11.VertexShader _straightLineVertexShader;
        private D3D11.VertexShader _alphaVertexShader;
        private D3D11.VertexShader _lineStyleVertexShader;
        private D3D11.GeometryShader _lineStyleEnvelopeGeometryShader;
        private D3D11.GeometryShader _lineStyleGeometryShader;
        private D3D11.PixelShader _lineStylePixelShader;
        private D3D11.InputLayout _lineStyleVertexInputLayout;

        // State
        private D3D11.RasterizerState _rasterizerAntiAliasingState;
        private D3D11.RasterizerState _rasterizerState;

        // Zoom viewport stuff
        private bool _bDrawMainViewChannels;
        private bool _bWasZoomWindowVisible;
        private bool _isZoomWindowVisible;
        private Rect _zoomViewport;
        private bool _bAllowVerticalZoom;
        private bool _bOverlayChannels;

        // Zoom mini-window stuff
        private Buffer _zoomMiniWindowBackgroundQuadVertexBuffer;
        private Buffer _zoomMiniWindowBorderVertexBuffer;
        private Buffer _zoomMiniWindowCloseVertexBuffer;
        private int _zoomMiniWindowCloseVerticesCount;
        private int _quadVerticesCount;
        private Buffer _zoomMiniWindowTitleBarVertexBuffer;
        private int _zoomMiniWindowBorderVerticesCount;
        private bool _bZoomMiniWindowBorderChanged;
        private Buffer _zoomViewportQuadVertexBuffer;
        private Point _zoomMiniWindowPosition;
        private Point _zoomPreviousMiniWindowPosition;
        private Rect _zoomPreviousViewport;
        private Rect _zoomDrawnViewport;
        /// <summary>
        /// Distance in pixels within which a pointer counts as being on a zoom viewport edge.
        /// </summary>
        private const double VIEWPORT_EDGE_TOLERANCE_PIXELS = 10.0;
        private ViewportEdge _viewportDragEdgeType;
        private Forms.Cursor _viewportDragCursor;

        /// <summary>
        /// Initial colours, given as RGB plus a fourth component: black client, plot and zoom
        /// areas, a white viewport background and a black mini-window border.
        /// </summary>
        private Color4 _clientBackgroundColor = new Color4(0.0f, 0.0f, 0.0f, 255.0f);
        private Color4 _plotAreaBackgroundColor = new Color4(0.0f, 0.0f, 0.0f, 255.0f);
        private Color4 _zoomAreaBackgroundColor = new Color4(0.0f, 0.0f, 0.0f, 255.0f);
        private bool _bZoomAreaBackgroundColorChanged;
        private Color4 _zoomViewportBackgroundColor = new Color4(255.0f, 255.0f, 255.0f, 255.0f);
        private bool _bViewportBackgroundColorChanged;
        private Color4 _zoomMiniWindowBorderColor = new Color4(0.0f, 0.0f, 0.0f, 255.0f);
        /// <summary>
        /// Live mini-window width, 1.0 until AcceptPendingChanges copies a pending width over it.
        /// </summary>
        private double _zoomMiniWindowWidth = 1.0;

        // Static behaviors
        private volatile bool _frameVisible;
        private volatile bool _compactMode;
        private float _channelLineThickness;

        private string _createStatus;

        private Stopwatch _stopwatch = new Stopwatch();
        private long _lastElapsed;

        // Trigger symbol stuff
        private TriggerSymbolRenderer _triggerSymbolRenderer;
        /// <summary>
        /// Trigger channel ids start at -1. A channel shows the trigger symbol only when its
        /// nSeriesId equals this id, so this value is compared directly with series ids.
        /// </summary>
        private int _nTriggerChannelId;
        private int _nTriggerChannelIdPending;

        private bool _bTriggerSymbolVisible;

        /// <summary>
        /// Holds the requested visibility value, while _bTriggerSymbolVisiblePending only records
        /// that a request is waiting.
        /// </summary>
        private bool _bTriggerSymbolVisiblePendingNewValue;

        private float _fTriggerSymbolPosX;
        private float _fTriggerSymbolPosXPending;

        private float _fTriggerSymbolPosY;
        private float _fTriggerSymbolPosYPending;
        private bool _bTriggerSymbolDragEnabled;

        // Reference Waveform stuff
        private bool _bMovingReferenceWaveform;
        private ChannelDefinition _referenceWaveformChannelDef;
        /// <summary>
        /// Reference waveform position and percentage captured when a drag starts.
        /// </summary>
        private float _fReferenceWaveformMoveStartPos;
        private float _fReferenceWaveformMoveStartPcnt;

        // Area Selection
        private bool _bAreaSelectionDraggingLeft;
        private bool _bAreaSelectionDraggingRight;
        private Color4 _areaSelectionBackgroundColor;
        private bool _bXAxisCursorAIsLeftOfB;
        private AreaSelectionStruct _areaSelection;

        private bool _areaSelectionValidNotification = false;

        // Timeline Indicator
        private bool _bMovingTimelineIndicator;
        private bool _bTimelineIndicatorVisible;
        private float _fTimelineIndicatorThickness;
        private TimelineIndicatorRenderer _timelineIndicatorRenderer;
        private Color4 _timelineIndicatorColor;
        /// <summary>
        /// Timeline indicator position as a percentage, 0 after construction.
        /// </summary>
        private float _fTimelineIndicatorPcnt;

        public PlotAreaRenderForm()
        {
            InitializeComponent();

            // The Graphics object is used only to read DPI and is disposed at once, so no GDI
            // handle is kept.
            Graphics graphics = CreateGraphics();
            _fDpiX = graphics.DpiX;
            _fDpiY = graphics.DpiY;
            graphics.Dispose();

            // The form paints its whole client area itself and skips the background erase, so
            // Windows does not clear the Direct3D output first, which would show as flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            AutoScaleMode = Forms.AutoScaleMode.Dpi;

            _frameVisible = true;
            _compactMode = false;
            _bPendingPropertyChange = false;
            // These change flags start true so the first frame builds the view, zoom area,
            // viewport and mini-window resources instead of waiting for a property change.
            _bViewSizeChanged = true;
            _nLastClientWidth = 0;
            _nLastClientHeight = 0;
            _bZoomAreaBackgroundColorChanged = true;
            _bViewportBackgroundColorChanged = true;
            _bZoomMiniWindowBorderChanged = true;
            _uMaximumTraceHistory = 1;
            _uCurrentTraceHistory = 1;

            // Not a top-level window, with no caption buttons, padding or border, so the form can
            // be hosted as a plain child surface.
            TopLevel = false;
            ControlBox = false;
            HelpButton = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Padding = new Padding(0);
            FormBorderStyle = Forms.FormBorderStyle.None;

            _projectionConstantBuffer = null;
            _zoomViewportConstantBuffer = null;
            _device = null;
            _swapChain = null;
            _backBuffer = null;
            _depthStencilBuffer = null;
            _depthStencilView = null;
            _blendStateTransparent = null;
            _depthEnabledStencilState = null;
            _depthDisabledStencilState = null;
            _rasterizerAntiAliasingState = null;
            // One sample at quality 0 and an 8-bit RGBA unsigned-normalised format are the
            // starting device settings.
            _nSampleCount = 1;
            _nQualityLevel = 0;
            _enumDeviceFormat = DXGI.Format.R8G8B8A8_UNorm;
            _basicPixelShader = null;
            _dashedLinePixelShader = null;
            _lineThicknessGeometryShader = null;
            _straightLineVertexShader = null;
            m_vertexShaders = new D3D11.VertexShader[91];

            _channelDefinitionList = new SortedDictionary<int, ChannelDefinition>();

            _gridLines = null;
            _bGridLinesChanged = false;
            _uGridLineType = 0;
            _gridLineMajorColor = Vector4.Zero;
            _gridLineMinorColor = Vector4.Zero;
            _nMaxXDivisions = 0;
            _nMaxYDivisions = 0;
            _fGridLineMajorThickness = 1.0f;
            _fGridLineMinorThickness = 1.0f;

            // Size and mouse handling is wired here; the handlers drive cursor, zoom and trigger
            // dragging.
            SizeChanged += new EventHandler(OnSizeChanged);
            MouseDown += new MouseEventHandler(OnMouseDown);
            MouseMove += new MouseEventHandler(OnMouseMove);
            MouseUp += new MouseEventHandler(OnMouseUp);
            MouseCaptureChanged += new EventHandler(OnMouseCaptureChanged);

            _mouseXAxisCursorId = "";
            _bMovingChannelCursor = false;
            _bMovingXAxisCursor = false;
            _bMovingZoomViewport = false;
            _bMovingZoomMiniWindow = false;
            _bMovingTriggerSymbol = false;
            _mouseChannelDef = null;
            // The x-axis cursor channel is created up front, so the null checks on it pass; its
            // vertexBuffer is checked separately because it can still be null.
            _xAxisCursorChannelDef = new ChannelDefinition();

            _bCancelAreaSelectionPending = false;
            _channelLineThicknessPending = 0.0f;
            _plotAreaBackgroundColorPending = new Color4(0.0f);
            _areaSelectionBackgroundColorPending = new Color4(0.0f);
            _clientBackgroundColorPending = new Color4(0.0f);
            _zoomAreaBackgroundColorPending = new Color4(0.0f);
            _zoomViewportBackgroundColorPending = new Color4(0.0f);
            _zoomMiniWindowBorderColorPending = new Color4(0.0f);
            _isZoomWindowVisiblePending = false;
            _zoomMiniWindowPositionPending = new Point();
            _zoomMiniWindowWidthPending = 0.0;
            _zoomViewportPending = new Rect();
            _zoomPreviousViewport = new Rect();
            _zoomDrawnViewport = new Rect();

            // Every trigger field starts cleared, and no "changed" flag is set, so
            // AcceptPendingChanges applies no trigger update until a setter raises one.
            _nTriggerChannelId = -1;
            _nTriggerChannelIdPending = -1;
            _bTriggerChannelIdPending = false;
            _bTriggerSymbolVisible = false;
            _bTriggerSymbolVisiblePending = false;
            _bTriggerSymbolVisiblePendingNewValue = false;
            _fTriggerSymbolPosX = 0.0f;
            _fTriggerSymbolPosXPending = 0.0f;
            _bTriggerSymbolPosXPending = false;
            _fTriggerSymbolPosY = 0.0f;
            _fTriggerSymbolPosYPending = 0.0f;
            _bTriggerSymbolPosYPending = false;
            _bTriggerSymbolDragEnabled = false;

            _bDrawMainViewChannels = true;
            _bWasZoomWindowVisible = false;
            // Fixed vertex counts used when drawing the mini-window quad, border and close mark.
            _quadVerticesCount = 6;
            _zoomPreviousMiniWindowPosition = new Point(0.0, 0.0);
            _ptMouseMoveStart = new Point();
            _zoomMiniWindowBorderVerticesCount = 5;
            _zoomMiniWindowCloseVerticesCount = 4;
            _bAllowVerticalZoomPending = false;
            // Overlay starts true in both the live and pending fields so AcceptPendingChanges does
            // not see a difference right after construction.
            _bOverlayChannels = true;
            _bOverlayChannelsPending = true;
            _bChannelDefinitionChanged = true;

            _lineStyleVertexShader = null;
            _lineStyleVertexInputLayout = null;
            _lineStyleGeometryShader = null;
            _lineStyleEnvelopeGeometryShader = null;
            _lineStylePixelShader = null;

            _bMovingReferenceWaveform = false;
            _referenceWaveformChannelDef = null;
            _fReferenceWaveformMoveStartPos = 0.0f;
            _fReferenceWaveformMoveStartPcnt = 0.0f;

            _areaSelection = null;
            _bAreaSelectionDraggingLeft = false;
            _bAreaSelectionDraggingRight = false;
            _areaSelectionValidNotification = false;
            _bXAxisCursorAIsLeftOfB = false;

            _fTimelineIndicatorPcnt = 0.0f;
            _timelineIndicatorRenderer = null;
            _bMovingTimelineIndicator = false;
            _bTimelineIndicatorColorPending = false;
            _timelineIndicatorColorPendingValue = new Color4(0.0f);

            // Runs last, after every field above has its starting value.
            GetMonitorRefreshRate();
        }

        public float DpiX { get { return _fDpiX; } }

        public float DpiY { get { return _fDpiY; } }

        /// <summary>
        /// Accessors for shared shader, layout and rasterizer objects. Each returns null until the
        /// object has been assigned.
        /// </summary>
        public D3D11.InputLayout BasicVertexInputLayout { get { return _basicVertexInputLayout; } }

        public D3D11.PixelShader BasicPixelShader { get { return _basicPixelShader; } }

        public D3D11.PixelShader LineThicknessPS { get { return _lineThicknessPS; } }

        public D3D11.PixelShader DashedLinePixelShader { get { return _dashedLinePixelShader; } }

        public D3D11.GeometryShader LineThicknessGeometryShader { get { return _lineThicknessGeometryShader; } }

        public D3D11.VertexShader StraightLineVertexShader { get { return _straightLineVertexShader; } }

        public D3D11.VertexShader AlphaVertexShader { get { return _alphaVertexShader; } }

        public D3D11.VertexShader LineStyleVertexShader{ get { return _lineStyleVertexShader; } }

        public D3D11.GeometryShader LineStyleEnvelopeGeometryShader { get { return _lineStyleEnvelopeGeometryShader; } }

        public D3D11.GeometryShader LineStyleGeometryShader { get { return _lineStyleGeometryShader; } }

        public D3D11.PixelShader LineStylePixelShader { get { return _lineStylePixelShader; } }

        public D3D11.InputLayout LineStyleVertexInputLayout { get { return _lineStyleVertexInputLayout; } }

        public D3D11.RasterizerState RasterizerAntiAliasingState { get { return _rasterizerAntiAliasingState; } }

        public D3D11.RasterizerState RasterizerState { get { return _rasterizerState; } }

        /// <summary>
        /// Unlike most setters, FrameVisible and CompactMode write their volatile field directly
        /// and bypass the pending mechanism.
        /// </summary>
        public bool FrameVisible
        {
            get { return _frameVisible; }
            set { _frameVisible = value; }
        }

        public bool CompactMode
        {
            get { return _compactMode; }
            set { _compactMode = value; }
        }

        /// <summary>
        /// Buffered: the getter keeps returning the old thickness until AcceptPendingChanges
        /// applies the new one and passes it to every channel vertex buffer.
        /// </summary>
        public float ChannelLineThickness
        {
            get { return _channelLineThickness; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _channelLineThicknessPending = value; } }
        }

        public string CreateStatus
        {
            get { return _createStatus; }
        }

        /// <summary>
        /// Returns only the horizontal extent of a completed selection: X is the start and Width is
        /// end minus start, with Y and Height 0. For example, start 2.5 and end 4.0 give Rect(2.5,
        /// 0, 1.5, 0). An incomplete or absent selection gives an all-zero Rect. The WPF Rect
        /// constructor rejects a negative width, so this requires the end position not to lie left
        /// of the start.
        /// </summary>
        public System.Windows.Rect AreaSelection
        {
            get
            {
                if ((_areaSelection != null) && _areaSelection.bIsSelectionComplete)
                    return new System.Windows.Rect(_areaSelection.fStartPosXAxisUnits, 0.0,
                        _areaSelection.fEndPosXAxisUnits - _areaSelection.fStartPosXAxisUnits, 0.0);
                else
                    return new System.Windows.Rect(0.0, 0.0, 0.0, 0.0);
            }
        }

        /// <summary>
        /// Reports the series id of the channel the selection was made on, or 0 when there is no
        /// selection or no selection channel.
        /// </summary>
        public int AreaSelectionSeriesId
        {
            get
            {
                if ((_areaSelection != null) && (_areaSelection.selectionChannel != null))
                    return _areaSelection.selectionChannel.nSeriesId;
                else
                    return 0;
            }
        }

        /// <summary>
        /// The colour setters below all follow one pattern: they store the value as pending and
        /// raise the master flag, and the visible effect appears only after AcceptPendingChanges.
        /// </summary>
        public Color4 AreaSelectionBackgroundColor
        {
            get { return _areaSelectionBackgroundColor; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _areaSelectionBackgroundColorPending = value; } }
        }

        public Color4 ClientBackgroundColor
        {
            get { return _clientBackgroundColor; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _clientBackgroundColorPending = value; } }
        }

        public Color4 PlotAreaBackgroundColor
        {
            get { return _plotAreaBackgroundColor; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _plotAreaBackgroundColorPending = value; } }
        }

        public Color4 ZoomAreaBackgroundColor
        {
            get { return _zoomAreaBackgroundColor; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _zoomAreaBackgroundColorPending = value; } }
        }

        public Color4 ZoomViewportBackgroundColor
        {
            get { return _zoomViewportBackgroundColor; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _zoomViewportBackgroundColorPending = value; } }
        }

        public Color4 ZoomMiniWindowBorderColor
        {
            get { return _zoomMiniWindowBorderColor; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _zoomMiniWindowBorderColorPending = value; } }
        }

        /// <summary>
        /// Besides buffering visibility, this setter sets _bDrawMainViewChannels immediately, so
        /// the main channels are marked for drawing before the pending change is applied.
        /// </summary>
        public bool IsZoomWindowVisible
        {
            get { return _isZoomWindowVisible; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _bDrawMainViewChannels = true; _isZoomWindowVisiblePending = value; } }
        }

        public Point ZoomMiniWindowPosition
        {
            get { return _zoomMiniWindowPosition; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _zoomMiniWindowPositionPending = value; } }
        }

        public double ZoomMiniWindowWidth
        {
            get { return _zoomMiniWindowWidth; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _zoomMiniWindowWidthPending = value; } }
        }

        /// <summary>
        /// The stored viewport may still be adjusted when applied: with vertical zoom off,
        /// AcceptPendingChanges forces its vertical extent to cover the full height.
        /// </summary>
        public Rect ZoomViewport
        {
            get { return _zoomViewport; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _zoomViewportPending = value; } }
        }

        /// <summary>
        /// When this is false, AcceptPendingChanges overrides the viewport's Y and Height with 0
        /// and 1.
        /// </summary>
        public bool AllowVerticalZoom
        {
            get { return _bAllowVerticalZoom; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _bAllowVerticalZoomPending = value; } }
        }

        public bool OverlayChannels
        {
            get { return _bOverlayChannels; }
            set { lock (_pendingLock) { _bPendingPropertyChange = true; _bOverlayChannelsPending = value; } }
        }

        /// <summary>
        /// Applies buffered state in three independent groups, all under _pendingLock. General
        /// appearance and zoom changes run only when the master flag is set. Trigger changes run
        /// only when their own flags are set and no trigger drag is active. The timeline colour
        /// runs only when its flag is set. Unset groups leave their live values untouched.
        /// </summary>
        private void AcceptPendingChanges()
        {
            lock (_pendingLock)
            {
                if (_bPendingPropertyChange)
                {
                    // The flag is cleared first, inside the lock, so a setter arriving after this
                    // pass sets it again and is picked up on the next call.
                    _bPendingPropertyChange = false;

                    // These checks compare pending with live values before any live field is
                    // overwritten below. A change of overlay mode, zoom visibility, viewport or
                    // plot background invalidates every channel's reference waveforms; channels
                    // without a vertex buffer are skipped.
                    if ((_bOverlayChannelsPending != _bOverlayChannels) ||
                        (_isZoomWindowVisiblePending != _isZoomWindowVisible) ||
                        (_zoomViewportPending != _zoomViewport) ||
                        (_plotAreaBackgroundColor != _plotAreaBackgroundColorPending))
                    {
                        foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
                        {
                            ChannelDefinition channelDef = channelDefPair.Value;
                            if (null != channelDef.vertexBuffer)
                                channelDef.vertexBuffer.InvalidateReferenceWaveforms();
                        }
                    }

                    // A changed thickness becomes live and is pushed to every channel that has a
                    // vertex buffer.
                    if (_channelLineThicknessPending != _channelLineThickness)
                    {
                        _channelLineThickness = _channelLineThicknessPending;
                        foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
                        {
                            ChannelDefinition channelDef = channelDefPair.Value;
                            if (null != channelDef.vertexBuffer)
                                channelDef.vertexBuffer.SetLineThickness(_channelLineThickness);
                        }
                    }
                    // Switching overlay mode, or an explicit cancel request, drops the current
                    // area selection; the cancel request is then cleared.
                    if ((_bOverlayChannelsPending != _bOverlayChannels) || _bCancelAreaSelectionPending)
                    {
                        CancelAreaSelection();
                        _bCancelAreaSelectionPending = false;
                    }

                    // The area-selection contrast colour depends on both the selection colour and
                    // the plot background, so it is recomputed when either changes. The pending
                    // background is used because the live background is updated only further down.
                    // For example, if only the background changes, the selection colour stays the
                    // same but its contrast colour is chosen against the new background.
                    if ((_areaSelectionBackgroundColor != _areaSelectionBackgroundColorPending) ||
                        (_plotAreaBackgroundColor != _plotAreaBackgroundColorPending))
                    {
                        if (_areaSelectionBackgroundColor != _areaSelectionBackgroundColorPending)
                        {
                            _areaSelectionBackgroundColor = _areaSelectionBackgroundColorPending;
                        }
                        if ((null != _xAxisCursorChannelDef) && (null != _xAxisCursorChannelDef.vertexBuffer))
                        {
                            Color4 plotAreaBackgroundColor = ((_plotAreaBackgroundColor != _plotAreaBackgroundColorPending) ?
                                _plotAreaBackgroundColorPending : _plotAreaBackgroundColor);
                            _xAxisCursorChannelDef.vertexBuffer.AreaSelectionColor =
                                ChooseColorRelativeToBackground(_areaSelectionBackgroundColor, plotAreaBackgroundColor);
                        }
                    }

                    // A new plot background recolours every channel and the x-axis cursor, and
                    // outside compact mode it rebuilds the trigger symbol renderer with the new
                    // background and hands it this form.
                    if (_plotAreaBackgroundColor != _plotAreaBackgroundColorPending)
                    {
                        _plotAreaBackgroundColor = _plotAreaBackgroundColorPending;
                        foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
                            channelDefPair.Value.ChoosePlotColor(_device, _plotAreaBackgroundColor);
                        if (null != _xAxisCursorChannelDef)
                        {
                            // With an active selection, the cursor colour is derived from the
                            // selection channel's colour, so this branch relies on
                            // selectionChannel being set whenever _areaSelection is not null.
                            if (null == _areaSelection)
                                _xAxisCursorChannelDef.ChooseXAxisCursorColor(_device, _plotAreaBackgroundColor);
                            else
                                _xAxisCursorChannelDef.ChooseXAxisCursorColorForAreaSelection(
                                    _areaSelection.selectionChannel.color, _plotAreaBackgroundColor);
                            _xAxisCursorChannelDef.vertexBuffer.SetLineColor(_xAxisCursorChannelDef.color);
                        }
                        if (!_compactMode)
                        {
                            if (null != _triggerSymbolRenderer)
                            {
                                _triggerSymbolRenderer.Create(_device, _plotAreaBackgroundColor);
                                _triggerSymbolRenderer.RendererManager = this;
                            }
                        }
                    }

                    // Copied without a comparison, because no dependent resource has to be rebuilt
                    // for the client background.
                    _clientBackgroundColor = _clientBackgroundColorPending;

                    // Each zoom appearance change only raises a "changed" flag, so the matching
                    // zoom geometry or colour is rebuilt later. Mini-window position and width
                    // share the border flag with the border colour.
                    if (_zoomAreaBackgroundColor != _zoomAreaBackgroundColorPending)
                    {
                        _zoomAreaBackgroundColor = _zoomAreaBackgroundColorPending;
                        _bZoomAreaBackgroundColorChanged = true;
                    }
                    if (_zoomViewportBackgroundColor != _zoomViewportBackgroundColorPending)
                    {
                        _zoomViewportBackgroundColor = _zoomViewportBackgroundColorPending;
                        _bViewportBackgroundColorChanged = true;
                    }
                    if (_zoomMiniWindowBorderColor != _zoomMiniWindowBorderColorPending)
                    {
                        _zoomMiniWindowBorderColor = _zoomMiniWindowBorderColorPending;
                        _bZoomMiniWindowBorderChanged = true;
                    }
                    if (_zoomMiniWindowPosition != _zoomMiniWindowPositionPending)
                    {
                        _zoomMiniWindowPosition = _zoomMiniWindowPositionPending;
                        _bZoomMiniWindowBorderChanged = true;
                    }
                    if (_zoomMiniWindowWidth != _zoomMiniWindowWidthPending)
                    {
                        _zoomMiniWindowWidth = _zoomMiniWindowWidthPending;
                        _bZoomMiniWindowBorderChanged = true;
                    }

                    // These are copied on every pass through this block, whether or not the values
                    // changed.
                    _isZoomWindowVisible = _isZoomWindowVisiblePending;
                    _zoomMiniWindowWidth = _zoomMiniWindowWidthPending;
                    _bAllowVerticalZoom = _bAllowVerticalZoomPending;
                    _zoomViewport = _zoomViewportPending;
                    // Without vertical zoom the viewport always spans the full height. For
                    // example, a pending viewport (0.2, 0.3, 0.5, 0.4) is applied as (0.2, 0, 0.5,
                    // 1).
                    if (!_bAllowVerticalZoom)
                    {
                        _zoomViewport.Y = 0;
                        _zoomViewport.Height = 1.0;
                    }
                }

                // Runs even when the master flag is clear. While the user drags the trigger symbol
                // the pending values wait, with their flags still set, so the drag position is not
                // overwritten mid-move. Each applied field has its flag cleared.
                if ((_bTriggerChannelIdPending || _bTriggerSymbolPosXPending || _bTriggerSymbolPosYPending ||
                    _bTriggerSymbolVisiblePending) && !_bMovingTriggerSymbol)
                {
                    if (_bTriggerChannelIdPending)
                    {
                        _bTriggerChannelIdPending = false;
                        _nTriggerChannelId = _nTriggerChannelIdPending;
                    }
                    if (_bTriggerSymbolVisiblePending)
                    {
                        _bTriggerSymbolVisiblePending = false;
                        _bTriggerSymbolVisible = _bTriggerSymbolVisiblePendingNewValue;
                    }
                    if (_bTriggerSymbolPosXPending)
                    {
                        _bTriggerSymbolPosXPending = false;
                        _fTriggerSymbolPosX = _fTriggerSymbolPosXPending;
                    }
                    if (_bTriggerSymbolPosYPending)
                    {
                        _bTriggerSymbolPosYPending = false;
                        _fTriggerSymbolPosY = _fTriggerSymbolPosYPending;
                    }
                    // Every channel gets the trigger X position, but only the channel whose series
                    // id matches the trigger channel, and only while the symbol is visible, shows
                    // the symbol at the stored X and Y; every other channel hides it.
                    foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
                    {
                        ChannelDefinition channelDef = channelDefPair.Value;
                        channelDef.vertexBuffer.ChannelTriggerPosition = _fTriggerSymbolPosX;
                        if (_bTriggerSymbolVisible && (channelDef.nSeriesId == _nTriggerChannelId))
                        {
                            channelDef.bShowTriggerSymbol = true;
                            channelDef.fTriggerSymbolPosX = _fTriggerSymbolPosX;
                            channelDef.fTriggerSymbolPosY = _fTriggerSymbolPosY;
                        }
                        else
                            channelDef.bShowTriggerSymbol = false;
                    }
                }

                // A new timeline colour becomes live, and outside compact mode the timeline
                // renderer is rebuilt with it and handed this form.
                if (_bTimelineIndicatorColorPending)
                {
                    _bTimelineIndicatorColorPending = false;
                    _timelineIndicatorColor = _timelineIndicatorColorPendingValue;
                    if (!_compactMode)
                    {
                        if (null != _timelineIndicatorRenderer)
                        {
                            _timelineIndicatorRenderer.Create(_device, _timelineIndicatorColor);
                            _timelineIndicatorRenderer.RendererManager = this;
                        }
                    }
                }//bTimelineIndicatorColorPending
            }//lock( _pendingLock )
        }

        /// <summary>
        /// Appends a line to one channel under _syncLock. A series id that is not in the dictionary
        /// is ignored without error.
        /// </summary>
        public void AppendChannelLine(int nSeriesId, uint uPointCount, float[] xValues, float[] yValues)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    channelDef.vertexBuffer.AppendLine(uPointCount, xValues, yValues);
                }
            } // end lock
        }

        /// <summary>
        /// Appends points and applies a scroll amount under _syncLock. An unknown series id is
        /// ignored.
        /// </summary>
        public void AppendChannelPointsAndScroll(int nSeriesId, float fScroll, uint uPointCount,
            float[] xValues, float[] yValues)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    channelDef.vertexBuffer.AppendPointsAndScroll(fScroll, uPointCount, xValues, yValues);
                }
            } // end lock
        }

        /// <summary>
        /// Lays every channel across the full client width, taking its top and height from the
        /// channel's pending vertical offset and height, and gives each vertex buffer the whole
        /// client size. For example, with an 800 by 600 client and a pending offset of 150 and
        /// height of 150, the channel view is left 0, top 150, width 800, height 150, and the
        /// buffer receives 0, 0, 800, 600, 800, 600. No lock is taken here.
        /// </summary>
        private void ApplyChannelLocationWithinClientArea()
        {
            foreach (KeyValuePair<int, ChannelDefinition> channelDefPair in _channelDefinitionList)
            {
                ChannelDefinition channelDef = channelDefPair.Value;

                // Rearrange channel to allow for zoom viewport...
                channelDef.nViewLeftPos = 0;
                channelDef.nViewWidth = ClientSize.Width;
                channelDef.nViewTopPos = channelDef.nVerticalOffsetPending;
                channelDef.nViewHeight = channelDef.nVerticalHeightPending;

                if (null != channelDef.vertexBuffer)
                {
                    channelDef.vertexBuffer.SetViewDimensions(0, 0, ClientSize.Width, ClientSize.Height,
                        ClientSize.Width, ClientSize.Height, _device);
                }
            }
            // The x-axis cursor buffer gets the same full-client dimensions, provided it exists.
            if ((null != _xAxisCursorChannelDef) && (null != _xAxisCursorChannelDef.vertexBuffer))
            {
                _xAxisCursorChannelDef.vertexBuffer.SetViewDimensions(0, 0, ClientSize.Width, ClientSize.Height,
                    ClientSize.Width, ClientSize.Height, _device);
            }
        }

        /// <summary>
        /// Same pattern as the point variant, but with envelope data.
        /// </summary>
        public void AppendChannelEnvelopeAndScroll(int nSeriesId, float fScroll, uint uPointCount,
            float[] xValues, float[] yValues)
        {
            lock (_syncLock)
            {
                ChannelDefinition channelDef = null;
                if (_channelDefinitionList.TryGetValue(nSeriesId, out channelDef))
                {
                    channelDef.vertexBuffer.AppendEnvelopeAndScroll(fScroll, uPointCount, xValues, yValues);
                }
                // Set even when the series id is not found, so any envelope append marks the main
                // view channels for drawing.
                _bDrawMainViewChannels = true;
            } // end lock
        }
    }
}
