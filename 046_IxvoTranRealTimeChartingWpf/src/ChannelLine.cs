using System;
using System.Collections.Generic;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The samples of one line of a channel, in channel units, as the renderer uploads them. In
    /// frame mode each new line replaces the last, which moves into the history (newest first, at
    /// most MaxHistory lines). In roll mode new points are appended and the line scrolls left;
    /// points scrolled past MinX are dropped but for the last one, so the line still reaches the
    /// left edge. An envelope line holds its points in (minimum, maximum) pairs.
    /// </summary>
    public class ChannelLine
    {
        private readonly List<float[][]> _history = new List<float[][]>();

        public float[] X = new float[0];
        public float[] Y = new float[0];
        public int Count;
        public bool IsEnvelope;

        public uint MaxPointsFrameMode;
        public uint MaxPointsRollMode;
        public uint MaxHistory;
        public float MinX;

        public int HistoryCount { get { return _history.Count; } }

        public float[][] GetHistory(int nIndex)
        {
            return _history[nIndex];
        }

        public void SetLine(uint uPointCount, float[] xValues, float[] yValues, bool bEnvelope)
        {
            if ((Count > 0) && (MaxHistory > 0))
            {
                // X and Y hold exactly Count points and are replaced below, so they move as they are.
                _history.Insert(0, new float[][] { X, Y });
                if (_history.Count > MaxHistory)
                    _history.RemoveRange((int)MaxHistory, _history.Count - (int)MaxHistory);
            }

            int nCount = (int)Math.Min(uPointCount, (uint)Math.Min(xValues.Length, yValues.Length));
            if ((MaxPointsFrameMode > 0) && (nCount > MaxPointsFrameMode))
                nCount = (int)MaxPointsFrameMode;

            X = Copy(xValues, 0, nCount);
            Y = Copy(yValues, 0, nCount);
            Count = nCount;
            IsEnvelope = bEnvelope;
        }

        public void AppendAndScroll(float fScroll, uint uPointCount, float[] xValues, float[] yValues, bool bEnvelope)
        {
            if (IsEnvelope != bEnvelope)
                Clear();
            IsEnvelope = bEnvelope;

            Scroll(fScroll);

            int nNew = (int)Math.Min(uPointCount, (uint)Math.Min(xValues.Length, yValues.Length));
            int nTotal = Count + nNew;
            int nKeep = nTotal;
            if ((MaxPointsRollMode > 0) && (nKeep > MaxPointsRollMode))
                nKeep = (int)MaxPointsRollMode;
            // An envelope keeps whole (minimum, maximum) pairs.
            if (IsEnvelope && (nKeep % 2 != 0))
                nKeep--;

            float[] x = new float[nKeep];
            float[] y = new float[nKeep];
            int nSkip = nTotal - nKeep;
            for (int i = 0; i < nKeep; i++)
            {
                int nSource = nSkip + i;
                x[i] = (nSource < Count) ? X[nSource] : xValues[nSource - Count];
                y[i] = (nSource < Count) ? Y[nSource] : yValues[nSource - Count];
            }
            X = x;
            Y = y;
            Count = nKeep;
        }

        public void Scroll(float fAmount)
        {
            for (int i = 0; i < Count; i++)
                X[i] -= fAmount;

            // Every point left of MinX goes but the last of them (two for an envelope pair).
            int nStep = IsEnvelope ? 2 : 1;
            int nFirst = 0;
            while ((nFirst + nStep < Count) && (X[nFirst + nStep] <= MinX))
                nFirst += nStep;
            if (nFirst > 0)
            {
                X = Copy(X, nFirst, Count - nFirst);
                Y = Copy(Y, nFirst, Count - nFirst);
                Count -= nFirst;
            }
        }

        public void Clear()
        {
            X = new float[0];
            Y = new float[0];
            Count = 0;
            _history.Clear();
        }

        public void ClearHistory()
        {
            _history.Clear();
        }

        /// <summary>
        /// Where the line lies against the visible range yMin..yMax.
        /// </summary>
        public SignalLocationEnum Locate(float fYMin, float fYMax)
        {
            bool bAbove = false;
            bool bBelow = false;
            for (int i = 0; i < Count; i++)
            {
                if (Y[i] > fYMax)
                    bAbove = true;
                else if (Y[i] < fYMin)
                    bBelow = true;
            }

            if (bAbove && bBelow)
                return SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW;
            if (bAbove)
                return SignalLocationEnum.SIGNAL_LOCATION_ABOVE;
            if (bBelow)
                return SignalLocationEnum.SIGNAL_LOCATION_BELOW;
            return SignalLocationEnum.SIGNAL_LOCATION_IN_RANGE;
        }

        /// <summary>
        /// The line's value at x, found between the two points around it; NaN outside the line.
        /// </summary>
        public float ValueAt(float fX)
        {
            for (int i = 1; i < Count; i++)
            {
                if ((X[i - 1] <= fX) && (fX <= X[i]))
                {
                    float fSpan = X[i] - X[i - 1];
                    return (fSpan == 0.0f) ? Y[i] : Y[i - 1] + (Y[i] - Y[i - 1]) * (fX - X[i - 1]) / fSpan;
                }
            }
            return float.NaN;
        }

        private static float[] Copy(float[] values, int nStart, int nCount)
        {
            float[] copy = new float[nCount];
            Array.Copy(values, nStart, copy, 0, nCount);
            return copy;
        }
    }
}
