/*
 * Base class for gauge elements that can raise a click event and pass input on to child elements.
 * The constructor applies DefaultMargin. During hit collection, a click that lands on the element
 * raises Clicked with the point in local coordinates and a value read from the owning scale. The
 * input's normalized coordinates are then swapped for local ones while the children collect hits,
 * and restored afterwards.
 */
using System.Drawing;
using System;

namespace IxvoTran.Gauges
{
    /// <summary>
    /// Represents an element that can be added to a <see cref="BaseScale"/> or any other <see cref="VisualElementContainer"/>.
    /// </summary>
    public abstract class ScaleElement : VisualElementContainer
    {
        /// <summary>
        /// Initializes a new instance of the <b>ScaleElement</b> class.
        /// </summary>
        protected ScaleElement()
        {
            Margin = DefaultMargin;
        }

        internal override void CollectHits(InputPoint input, PointF globalOrigin)
        {
            // Elements that are not hit-test visible or have no render size skip both the click
            // check and the children.
            if (!IsHitTestVisible || RenderSize.IsEmpty)
                return;

            PointF localOrigin = ToLocalPoint(globalOrigin);

            if (Clicked != null && input.Action == MouseAction.Click)
            {
                if (HitTest(globalOrigin))
                {
                    float scaleValue = 0;
                    // A value is taken from the owning Scale using the global point. An element
                    // that is itself a BaseScale with no owner uses its local point. Otherwise the
                    // value stays 0.
                    if (Scale != null)
                    {
                        scaleValue = Scale.GetValueFromPoint(globalOrigin);
                    }
                    else
                    {
                        BaseScale baseScale = this as BaseScale;
                        if (baseScale != null)
                            scaleValue = baseScale.GetValueFromPoint(localOrigin);
                    }

                    GaugeMouseEventArgs mouseArgs = new GaugeMouseEventArgs(
                        this, localOrigin, scaleValue);

                    OnClicked(mouseArgs);
                }
            }

            float x = input.NormalizedX;
            float y = input.NormalizedY;

            // The children see coordinates relative to this element. The saved values are put back
            // afterwards so that siblings and callers still see the original input.
            input.NormalizedX = localOrigin.X;
            input.NormalizedY = localOrigin.Y;

            base.CollectHits(input, globalOrigin);

            input.NormalizedX = x;
            input.NormalizedY = y;
        }

        #region Properties

        internal BaseScale Scale { get; set; }

        #region Margin

        private bool ShouldSerializeMargin()
        {
            // Margin is serialized only when it differs from DefaultMargin, following the
            // ShouldSerialize/Reset designer pattern.
            return !object.Equals(Margin, DefaultMargin);
        }

        private void ResetMargin()
        {
            Margin = DefaultMargin;
        }

        /// <summary>
        /// Subclasses override this to change the margin that both the constructor and ResetMargin
        /// apply.
        /// </summary>
        internal virtual Thickness DefaultMargin
        {
            get { return Thickness.Zero; }
        }
        #endregion

        #endregion

        #region Events

        public event EventHandler<GaugeMouseEventArgs> Clicked;

        protected virtual void OnClicked(GaugeMouseEventArgs e)
        {
            if (Clicked != null)
                Clicked(this, e);
        }

        #endregion
    }
}
