using System;
using SharpDX;
using Device = SharpDX.Direct3D11.Device;
using Rect = System.Windows.Rect;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// One channel of the render form: its series id, ranges, place in the client area, trigger
    /// symbol and vertex buffer, and the conversions between mouse pixels and channel units the
    /// form's hit tests use. Pixels are client pixels; with the zoom window up the main view shows
    /// only the zoom viewport (fractions of the client), so a pixel maps into that part.
    /// </summary>
    public class ChannelDefinition
    {
        private const float CURSOR_HIT_TOLERANCE_PIXELS = 5.0f;

        public int nSeriesId;
        public string sChannelName;
        public uint uMaxPointsFrameMode;
        public uint uMaxPointsRollMode;
        public uint uMaxTraceHistory;
        public uint uPrecision;
        public Vector4 color;

        public float fXMin;
        public float fXMax;
        public float fYMin;
        public float fYMax;

        public int nViewLeftPos;
        public int nViewTopPos;
        public int nViewWidth;
        public int nViewHeight;
        public int nVerticalOffsetPending;
        public int nVerticalHeightPending;

        public float fVerticalOffsetPcnt;
        public float fReferenceWaveformVerticalOffsetPcnt;

        public bool bShowTriggerSymbol;
        public float fTriggerSymbolPosX;
        public float fTriggerSymbolPosY;
        public bool bAreaSelectionEnabled;
        public SignalLocationEnum OwnerSignalLocation;

        public ChannelVertexBuffer vertexBuffer;

        public ChannelDefinition()
        {
            vertexBuffer = new ChannelVertexBuffer(this);
        }

        public void Clear()
        {
            vertexBuffer.Clear();
        }

        /// <summary>
        /// The device is not used: the call carries the ranges to the channel and its vertex buffer.
        /// </summary>
        public void SetChannelDimensions(Device device, float xMin, float xMax, float yMin, float yMax)
        {
            fXMin = xMin;
            fXMax = xMax;
            fYMin = yMin;
            fYMax = yMax;
            vertexBuffer.SetMinX(xMin);
        }

        public void SetVerticalPlotOffsetPcnt(float fPcnt)
        {
            fVerticalOffsetPcnt = fPcnt;
        }

        public void SetReferenceWaveformVerticalPlotOffsetPcnt(float fPcnt)
        {
            fReferenceWaveformVerticalOffsetPcnt = fPcnt;
        }

        public void ChoosePlotColor(Device device, Color4 backgroundColor)
        {
            Vector4 plotColor = ChooseColorRelativeToBackground(color, backgroundColor);
            vertexBuffer.SetLineColor(plotColor);
            vertexBuffer.CursorA.Color = plotColor;
            vertexBuffer.CursorB.Color = plotColor;
        }

        public void ChooseXAxisCursorColor(Device device, Color4 backgroundColor)
        {
            ChooseXAxisCursorColorForAreaSelection(color, backgroundColor);
        }

        /// <summary>
        /// During an area selection the X-axis cursors take the selected channel's colour.
        /// </summary>
        public void ChooseXAxisCursorColorForAreaSelection(Vector4 selectionColor, Color4 backgroundColor)
        {
            Vector4 cursorColor = ChooseColorRelativeToBackground(selectionColor, backgroundColor);
            vertexBuffer.XAxisCursorA.Color = cursorColor;
            vertexBuffer.XAxisCursorB.Color = cursorColor;
        }

        /// <summary>
        /// A colour that would vanish into the background (both black, or both light) is inverted.
        /// </summary>
        private static Vector4 ChooseColorRelativeToBackground(Vector4 givenColor, Color4 backgroundColor)
        {
            if ((Utilities.IsBlackColor(backgroundColor) && Utilities.IsBlackColor(givenColor)) ||
                (Utilities.IsLightColor(backgroundColor) && Utilities.IsLightColor(givenColor)))
                return Utilities.InvertColor(givenColor);
            return givenColor;
        }

        public float ConvertMousePosToChannelXUnits(float fMousePosX, float fClientWidth, bool bZoom, Rect zoomViewport)
        {
            double dFraction = fMousePosX / fClientWidth;
            if (bZoom)
                dFraction = zoomViewport.X + dFraction * zoomViewport.Width;
            return fXMin + (float)dFraction * (fXMax - fXMin);
        }

        public float ConvertChannelXUnitsToViewPos(float fXUnits, float fClientWidth, bool bZoom, Rect zoomViewport)
        {
            double dFraction = (fXUnits - fXMin) / (fXMax - fXMin);
            if (bZoom)
                dFraction = (dFraction - zoomViewport.X) / zoomViewport.Width;
            return (float)(dFraction * fClientWidth);
        }

        public float ConvertMousePosToChannelYUnits(float fMousePosY, bool bZoom, Rect zoomViewport)
        {
            float fTop, fHeight;
            GetViewBand(out fTop, out fHeight);

            double dClientY = fMousePosY;
            if (bZoom)
                dClientY = vertexBuffer.TargetHeight * (zoomViewport.Y + zoomViewport.Height * fMousePosY / vertexBuffer.TargetHeight);
            double dFractionFromTop = (dClientY - fTop) / fHeight;
            return vertexBuffer.VisibleYMax - (float)dFractionFromTop * (fYMax - fYMin);
        }

        private float ConvertChannelYUnitsToViewPos(float fYUnits, bool bZoom, Rect zoomViewport)
        {
            float fTop, fHeight;
            GetViewBand(out fTop, out fHeight);

            double dClientY = fTop + fHeight * (vertexBuffer.VisibleYMax - fYUnits) / (fYMax - fYMin);
            if (bZoom)
                dClientY = (dClientY / vertexBuffer.TargetHeight - zoomViewport.Y) / zoomViewport.Height * vertexBuffer.TargetHeight;
            return (float)dClientY;
        }

        /// <summary>
        /// The client rows the channel is drawn in: all of them when the channels are overlaid,
        /// else the channel's own band.
        /// </summary>
        private void GetViewBand(out float fTop, out float fHeight)
        {
            PlotAreaRenderForm form = vertexBuffer.RendererManager;
            if ((form != null) && form.OverlayChannels)
            {
                fTop = 0.0f;
                fHeight = vertexBuffer.TargetHeight;
            }
            else
            {
                fTop = nViewTopPos;
                fHeight = nViewHeight;
            }
        }

        /// <summary>
        /// Returns "A" or "B" for a shown X-axis cursor within a few pixels of the mouse, else null.
        /// </summary>
        public string MouseIsOverXAxisCursor(float fMousePosX, float fClientWidth, bool bZoom, Rect zoomViewport)
        {
            if (IsNear(vertexBuffer.XAxisCursorA, fMousePosX, ConvertChannelXUnitsToViewPos(vertexBuffer.XAxisCursorA.StartPoint.X, fClientWidth, bZoom, zoomViewport)))
                return "A";
            if (IsNear(vertexBuffer.XAxisCursorB, fMousePosX, ConvertChannelXUnitsToViewPos(vertexBuffer.XAxisCursorB.StartPoint.X, fClientWidth, bZoom, zoomViewport)))
                return "B";
            return null;
        }

        /// <summary>
        /// Returns "A" or "B" for a shown channel cursor within a few pixels of the mouse, else null.
        /// </summary>
        public string MouseIsOverChannelCursor(float fMousePosY, bool bZoom, Rect zoomViewport)
        {
            if (IsNear(vertexBuffer.CursorA, fMousePosY, ConvertChannelYUnitsToViewPos(vertexBuffer.CursorA.StartPoint.Y, bZoom, zoomViewport)))
                return "A";
            if (IsNear(vertexBuffer.CursorB, fMousePosY, ConvertChannelYUnitsToViewPos(vertexBuffer.CursorB.StartPoint.Y, bZoom, zoomViewport)))
                return "B";
            return null;
        }

        private static bool IsNear(ChannelCursor cursor, float fMousePos, float fCursorPos)
        {
            return cursor.CursorEnabled && (Math.Abs(fCursorPos - fMousePos) <= CURSOR_HIT_TOLERANCE_PIXELS);
        }

        public bool MouseIsOverTriggerSymbol(float fMousePosX, float fMousePosY, bool bZoom, Rect zoomViewport)
        {
            if (!bShowTriggerSymbol)
                return false;

            float fHalfSize = 0.5f * TriggerSymbolRenderer.SYMBOL_SIZE_PIXELS;
            float fX = ConvertChannelXUnitsToViewPos(fTriggerSymbolPosX, vertexBuffer.TargetWidth, bZoom, zoomViewport);
            float fY = ConvertChannelYUnitsToViewPos(fTriggerSymbolPosY, bZoom, zoomViewport);
            return (Math.Abs(fX - fMousePosX) <= fHalfSize) && (Math.Abs(fY - fMousePosY) <= fHalfSize);
        }

        /// <summary>
        /// True when the mouse is within a few pixels of the reference line as drawn, that is
        /// lowered by its vertical offset.
        /// </summary>
        public bool MouseIsOverReferenceWaveform(float fMousePosX, float fMousePosY, bool bZoom, Rect zoomViewport)
        {
            ChannelLine line = (bZoom && (vertexBuffer.zoomReferenceLine.Count > 0)) ? vertexBuffer.zoomReferenceLine : vertexBuffer.referenceLine;
            float fValue = line.ValueAt(ConvertMousePosToChannelXUnits(fMousePosX, vertexBuffer.TargetWidth, bZoom, zoomViewport));
            if (float.IsNaN(fValue))
                return false;

            float fDrawnValue = fValue - fReferenceWaveformVerticalOffsetPcnt * (fYMax - fYMin);
            return Math.Abs(ConvertChannelYUnitsToViewPos(fDrawnValue, bZoom, zoomViewport) - fMousePosY) <= CURSOR_HIT_TOLERANCE_PIXELS;
        }
    }
}
