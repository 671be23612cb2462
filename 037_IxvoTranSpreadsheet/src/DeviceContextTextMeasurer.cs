/*
 * Measures plain and formatted text by passing each request to a DeviceContext. That DeviceContext
 * is created with no arguments, for a given resolution, or over a supplied handle. The measurer
 * disposes it only when no handle was supplied, and the ownedDC flag records which case applies.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Performs text measuring operations on the specified device context.
    /// </summary>
    internal class DeviceContextTextMeasurer : ITextMeasurer
    {
        /// <summary>
        /// Constructs text measurer.
        /// </summary>
        public DeviceContextTextMeasurer()
        {
            // No handle is given, so this instance owns the DeviceContext and Dispose releases it.
            this.dc = new DeviceContext();
            this.ownedDC = true;
        }

        /// <summary>
        /// Constructs text measurer.
        /// </summary>
        public DeviceContextTextMeasurer(int dpix, int dpiy)
        {
            this.dc = new DeviceContext(dpix, dpiy);
            this.ownedDC = true;
        }

        /// <summary>
        /// Constructs text measurer.
        /// </summary>
        public DeviceContextTextMeasurer(IntPtr hdc)
        {
            // ownedDC stays false here, so Dispose leaves this DeviceContext alone.
            this.dc = new DeviceContext(hdc);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            if (ownedDC)
            {
                if (dc != null)
                {
                    dc.Dispose();
                    dc = null;
                }
            }
        }

        /// <inheritdoc/>
        public Size MeasureString(string s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText)
        {
            // The result comes straight from the DeviceContext, with maxWidth and wrapText passed
            // through as given.
            return dc.MeasureString(s, fontName, fontSize, fontStyle, maxWidth, wrapText);
        }

        /// <inheritdoc/>
        public Size MeasureFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText)
        {
            return dc.MeasureFormattedText(s, fontName, fontSize, fontStyle, maxWidth, wrapText);
        }

        private DeviceContext dc;
        /// <summary>
        /// Set only by the two constructors that take no handle.
        /// </summary>
        private bool ownedDC;
    }
}
