using System.Runtime.InteropServices;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Field order and types mirror the native timing structure field for field, so the layout
    /// handed to DwmGetCompositionTimingInfo depends on declaration order; reordering or retyping
    /// any field shifts every later field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DWM_TIMING_INFO
    {
        /// <summary>
        /// Must be set to the byte size of this structure before the native call, or the call
        /// rejects the request.
        /// </summary>
        public int cbSize;

        public DWM_UNSIGNED_RATIO rateRefresh;	// Monitor refresh rate
        public QPC_TIME qpcRefreshPeriod;		// Actual period

        // Data on DWM composition overall
        // These all have the same tick frequency
        public DWM_UNSIGNED_RATIO rateCompose;	// Interval between DWM compositions
        /// <summary>
        /// QPC_TIME wraps a single ulong, so each of these fields occupies eight bytes in the
        /// native layout.
        /// </summary>
        public QPC_TIME qpcVBlank;				// Most recent VBlank time
        public ulong cRefresh;					// Refresh count of the display
        /// <summary>
        /// The DX counters are uint while the frame and refresh counters are ulong; swapping widths
        /// misaligns the following fields.
        /// </summary>
        public uint cDXRefresh;					// DX refresh count when the above occurred
        public QPC_TIME qpcCompose;				// Most recent Compose time
        public ulong cFrame;					// Frame count at the most recent Compose
        public uint cDXPresent;					// DX Present count at the most recent Compose
        public ulong cRefreshFrame;				// Frame count when the last frame was on the screen.
        public ulong cFrameSubmitted;			// Frame count when last Present occurred
        public uint cDXPresentSubmitted;		// DX Present count when the above occurred
        public ulong cFrameConfirmed;			// Frame count when the last frame was confirmed presented
        public uint cDXPresentConfirmed;		// DX Present count when the above occurred
        public ulong cRefreshConfirmed;			// Refresh count when the last frame was confirmed presented
        public uint cDXRefreshConfirmed;		// DX refresh count when the above occurred
        public ulong cFramesLate;				// Number of frames late
        public uint cFramesOutstanding;			// Number of composition frames outstanding

        // Data on the current frame being displayed at the most recent VBlank
        public ulong cFrameDisplayed;			// Count of the last frame submitted for display
        public QPC_TIME qpcFrameDisplayed;		// Time the frame was displayed
        public ulong cRefreshFrameDisplayed;	// Refresh count of the display when it was first displayed
        public ulong cFrameComplete;			// Count of the last frame which has been completed by the GPU
        public QPC_TIME qpcFrameComplete;		// Time the frame was completed by the GPU
        public ulong cFramePending;				// Count of the last frame submitted to the GPU
        public QPC_TIME qpcFramePending;		// Time the frame was submitted too the GPU

        /// <summary>
        /// These are counts at the most recent VBlank, not cumulative totals, unlike the dropped
        /// and missed counts below.
        /// </summary>
        public ulong cFramesDisplayed;			// Count of frames displayed at the most recent VBlank
        public ulong cFramesComplete;			// Count of frames completed (but not necessarily displayed) at the most recent vblank
        public ulong cFramesPending;			// Count of the frames submitted to DWM, but not yet complete.

        public ulong cFramesAvailable;			// Count of the frames available for DWM to process
        /// <summary>
        /// Cumulative values only grow between calls, so a rate needs the difference of two
        /// samples.
        /// </summary>
        public ulong cFramesDropped;			// Cumulative count of frames which have been dropped
        public ulong cFramesMissed;				// Cumulative count of frames which missed their target display time

        public ulong cRefreshNextDisplayed;		// Refresh count of the display of next expected screen change
        public ulong cRefreshNextPresented;		// Refresh count of the display of next expected DX Present
        public ulong cRefreshesDisplayed;		// Refresh count of the number of times this frame was displayed
        public ulong cRefreshesPresented;		// Refresh count of the number times a PRESENT occurred
        public ulong cRefreshStarted;			// The refresh count when the GPU started working on the frame that is being displayed
        public ulong cPixelsReceived;			// The pixel number the GPU was received in the refresh cycle when it started to work on the frame that is being displayed
        public ulong cPixelsDrawn;				// The pixel number the GPU has drawn when the measure is taken in the refresh cycle where the GPU is actively working on
        public ulong cBuffersEmpty;				// The count where no buffers are available, so DWM has to wait before composing.
    } // DWM_TIMING_INFO

    /// <summary>
    /// Composition rate as a fraction; 60 compositions per second reads as 60 over 1, so the
    /// interval is the denominator divided by the numerator.
    /// </summary>
    public struct DWM_UNSIGNED_RATIO
    {
        public uint uiNumerator;
        public uint uiDenominator;
    }

    public struct QPC_TIME
    {
        /// <summary>
        /// Private raw performance counter value; it is laid out but not readable from managed code
        /// through this type.
        /// </summary>
        ulong uiQpcValue;
    }
}
