/*
 * Animates a zoom target's scroll offset. Each update picks a start point, interpolates a position
 * from the animation delta and scrolls the target there. The second class creates standard
 * WinForms scroll bars and reads or writes their minimum, maximum, value and large change. Its
 * setters run on the control's owning thread, and float inputs are truncated to int.
 */
using IxvoTran.Animations;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
    /// <summary>
    /// An animation object that scrolls a DiagramView.
    /// </summary>
    public class ScrollAnimation : ViewAnimation
    {
        /// <summary>
        /// Creates a scroll animation.
        /// </summary>
        /// <param name="options">Animation options.</param>
        public ScrollAnimation(AnimationOptions options)
            : base(null, options)
        {
        }

        /// <summary>
        /// Creates a scroll animation.
        /// </summary>
        /// <param name="diagramView">The DiagramView that will be scrolled.</param>
        /// <param name="options">Animation options.</param>
        public ScrollAnimation(IZoomTarget diagramView, AnimationOptions options)
            : base(null, options)
        {
            // The options-only constructor never assigns DiagramView, so updates from such an
            // instance do nothing until a target is set.
            DiagramView = diagramView;
        }

        /// <inheritdoc />
		protected override void UpdateAnimation(double animationDelta)
        {
            if (DiagramView == null)
                return;

            // The start point is captured on the first update, so it reflects the scroll offset
            // when the animation actually runs. Later frames reuse it because FromValue is no
            // longer null.
            if (Options.FromValue == null)
                Options.FromValue = new PointF(DiagramView.GetScrollX(), 
                    DiagramView.GetScrollY());

            // When no position comes back, the view is not scrolled on this frame.
            var pt = InterpolatePosition(animationDelta);
            if (pt.HasValue)
                DiagramView.ScrollTo(pt.Value.X, pt.Value.Y);
        }
    }
}

internal class WinFormsScrollBarProvider : IxvoTran.Diagramming.WinForms.IScrollBarProvider
{
    public Control CreateHorizontalScrollBar()
    {
        return new HScrollBar();
    }

    public Control CreateVerticalScrollBar()
    {
        return new VScrollBar();
    }

    public void SetMinimum(Control scrollBar, float minimum)
    {
        var sb = ScrollBar(scrollBar);
        // From another thread, the assignment goes through a synchronous Invoke on the control's
        // thread. The return keeps it from being applied a second time.
        if (sb.InvokeRequired)
        {
            // The cast truncates toward zero, so 12.7 becomes 12 and -0.5 becomes 0.
            sb.Invoke((MethodInvoker)(() => sb.Minimum = (int)minimum));
            return;
        }

        sb.Minimum = (int)minimum;
    }

    public float GetMinimum(Control scrollBar)
    {
        // Unlike the setters, the getters read the property on the calling thread without Invoke.
        return ScrollBar(scrollBar).Minimum;
    }

    public void SetMaximum(Control scrollBar, float maximum)
    {
        var sb = ScrollBar(scrollBar);
        if (sb.InvokeRequired)
        {
            sb.Invoke((MethodInvoker)(() => sb.Maximum = (int)maximum));
            return;
        }

        sb.Maximum = (int)maximum;
    }

    public float GetMaximum(Control scrollBar)
    {
        return ScrollBar(scrollBar).Maximum;
    }

    public void SetValue(Control scrollBar, float value)
    {
        var sb = ScrollBar(scrollBar);
        if (sb.InvokeRequired)
        {
            sb.Invoke((MethodInvoker)(() => sb.Value = (int)value));
            return;
        }

        sb.Value = (int)value;
    }

    public float GetValue(Control scrollBar)
    {
        return ScrollBar(scrollBar).Value;
    }

    public void SetLargeChange(Control scrollBar, float largeChange)
    {
        var sb = ScrollBar(scrollBar);
        if (sb.InvokeRequired)
        {
            sb.Invoke((MethodInvoker)(() => sb.LargeChange = (int)largeChange));
            return;
        }

        sb.LargeChange = (int)largeChange;
    }

    public float GetLargeChange(Control scrollBar)
    {
        return ScrollBar(scrollBar).LargeChange;
    }

    public void AddScrollEventHandler(Control scrollBar, ScrollEventHandler handler)
    {
        ScrollBar(scrollBar).Scroll += handler;
    }

    private ScrollBar ScrollBar(Control scrollBar)
    {
        // A direct cast, so passing a control that is not a ScrollBar throws InvalidCastException.
        return (ScrollBar)scrollBar;
    }
}
