using System;
using System.Windows;

namespace IxvoTran.RealTimeCharting.Wpf
{
    // Channel cursor changed event (user dragged a channel cursor interactively)
    public class ChannelCursorChangedEventArgs : EventArgs
    {
        public int nChannelSeriesId;	// The series the cursor belongs to
        /// <summary>
        /// Stored as a percentage of the series buffer rather than in sample units, so 50 means the
        /// buffer midpoint whatever its length.
        /// </summary>
        public double dNewCursorPosition;	// The new position of the moved trigger (as a percentage of series buffer)
        /// <summary>
        /// Identifies which cursor of the series moved when a series carries more than one.
        /// </summary>
        public string sCursorId;

        public ChannelCursorChangedEventArgs(int seriesId, string cursorId, double newCursorPos)
        {
            nChannelSeriesId = seriesId;
            sCursorId = cursorId;
            dNewCursorPosition = newCursorPos;
        }
    }

    // Zoom plot viewport changed event (user dragged the zoom plot box)
    public class ZoomPlotViewportChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Replaces the previous viewport entirely rather than giving an offset from it.
        /// </summary>
        public Rect newZoomViewport;	// The new zoom viewport rectangle

        public ZoomPlotViewportChangedEventArgs(Rect viewport)
        {
            newZoomViewport = viewport;
        }
    }

    // Zoom plot mini window changed event (user dragged the mini window
    public class ZoomMiniWindowChangedEventArgs : EventArgs
    {
        public Point newWindowLocation; // The new position of the mini window
        /// <summary>
        /// A single value, so the mini window size is carried as one dimension only.
        /// </summary>
        public double newWindowSize;	// The new size of the mini window

        public ZoomMiniWindowChangedEventArgs(Point pt, double size)
        {
            newWindowLocation = pt;
            newWindowSize = size;
        }
    }

    // Used to notify the owner of the control that the trigger position 
    // has changed (the user dragged the trigger symbol using the mouse)
    public class TriggerSymbolMovedEventArgs : EventArgs
    {
        // Members
        public int nSeriesId;
        public Point newTriggerLocation;

        // Methods
        public TriggerSymbolMovedEventArgs(int seriesId, Point pt)
        {
            nSeriesId = seriesId;
            newTriggerLocation = pt;
        }
    }

    // Used to notify the owner of the control that the reference waveform 
    // position has changed (the user dragged the ref wave symbol using the mouse)
    public class ReferenceWaveformMovedEventArgs : EventArgs
    {
        // Members
        public int nSeriesId;
        /// <summary>
        /// Offset of the reference waveform as a percentage, not a pixel or sample distance.
        /// </summary>
        public double dNewOffsetPcnt;

        // Methods
        public ReferenceWaveformMovedEventArgs(int seriesId, double dOffset)
        {
            nSeriesId = seriesId;
            dNewOffsetPcnt = dOffset;
        }
    }

    // Used to notify the owner of the control that the timeline indicator position has changed 
    public class TimelineIndicatorMovedEventArgs : EventArgs
    {
        // Members
        public double dNewIndicatorPcnt;

        // Methods
        public TimelineIndicatorMovedEventArgs(double dNewPosition)
        {
            // Indicator position expressed as a percentage, matching the other percentage based
            // arguments.
            dNewIndicatorPcnt = dNewPosition;
        }
    }

    // Used to notifythe owner of the control that the area select region has changed 
    public class AreaSelectionMovedEventArgs : EventArgs
    {
        // Members
        public bool bValidSelection;
        public int nSeriesId;
        public double dXAxisStartPos;
        public double dXAxisEndPos;

        // Constructor
        public AreaSelectionMovedEventArgs(int seriesId, double startPos, double endPos)
        {
            // Only this constructor marks the selection valid; the series and axis positions are
            // meaningful only when this flag is true.
            bValidSelection = true;
            nSeriesId = seriesId;
            dXAxisStartPos = startPos;
            dXAxisEndPos = endPos;
        }

        /// <summary>
        /// Signals that no selection exists; handlers should test the validity flag before reading
        /// the zeroed positions.
        /// </summary>
        public AreaSelectionMovedEventArgs()
        {
            bValidSelection = false;
            nSeriesId = 0;
            dXAxisStartPos = 0;
            dXAxisEndPos = 0;
        }
    }

    // Used to notify the owner of the control that the area select mode was turned 
    // on or off and that a selection region was made
    public class AreaSelectionModeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// True when area selection mode is switched on, false when it is switched off.
        /// </summary>
        public bool bAreaSelectionActive;

        public AreaSelectionModeChangedEventArgs(bool bActive)
        {
            bAreaSelectionActive = bActive;
        }
    }
}
