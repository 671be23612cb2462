/*
 * A Silverlight content control that behaves as a button. It turns mouse input into a ButtonState
 * of Normal, MouseOver or Pressed that a style can bind to, and it raises MouseButtonDown on press
 * and Click on activation. A normal button clicks when the left button is released over its
 * bounds. A Repeat button instead starts a DispatcherTimer on press that raises Click on each tick
 * until release or loss of capture stops it. The mousedown flag, shared by these handlers, marks a
 * press in progress.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;

namespace IxvoTran.UI.Silverlight
{
public class ButtonElement : ContentControl
{
    /// <summary>
    /// True from a left press until the release or the loss of mouse capture.
    /// </summary>
    internal bool mousedown = false;
    private DispatcherTimer timer;

    public ButtonElement()
        : base() {
        DefaultStyleKey = typeof(ButtonElement);
        this.timer = new DispatcherTimer();
        this.timer.Tick += new EventHandler(OnTimerTick);
        // The timer runs only while a Repeat button is held down.
        timer.Stop();
    }

    /// <summary>
    /// OverBackground and PressedBackground default to null.
    /// </summary>
    public static readonly DependencyProperty OverBackgroundProperty =
        DependencyProperty.Register("OverBackground", typeof(Brush), typeof(ButtonElement), new PropertyMetadata(null));
    public static readonly DependencyProperty PressedBackgroundProperty =
        DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(ButtonElement), new PropertyMetadata(null));
    public static readonly DependencyProperty ButtonStateProperty =
        DependencyProperty.Register("ButtonState", typeof(ButtonState), typeof(ButtonElement), new PropertyMetadata(ButtonState.Normal));
    public static readonly DependencyProperty ButtonTypeProperty =
        DependencyProperty.Register("ButtonType", typeof(IxvoTranButtonType), typeof(ButtonElement), new PropertyMetadata(IxvoTranButtonType.Normal));
    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ButtonElement), new PropertyMetadata(new CornerRadius(3)));
    /// <summary>
    /// Defaults to true, so presses are marked handled and do not reach parent elements.
    /// </summary>
    public static readonly DependencyProperty HandleMouseEventsProperty =
        DependencyProperty.Register("HandleMouseEvents", typeof(bool), typeof(ButtonElement), new PropertyMetadata(true));

    /// <summary>
    /// Ramps the repeat rate. The first tick, at 0.00001 s, sets 0.5 s; the next sets 0.05 s. Later
    /// ticks keep 0.05 s, so Click fires at once, again after half a second, then every 50 ms.
    /// </summary>
    private void OnTimerTick(object sender, EventArgs e) {
        if (this.timer.Interval < TimeSpan.FromSeconds(0.05))
            this.timer.Interval = TimeSpan.FromSeconds(0.5);
        else if (this.timer.Interval > TimeSpan.FromSeconds(0.05))
            this.timer.Interval = TimeSpan.FromSeconds(0.05);
        OnClick(new EventArgs());
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
        base.OnMouseLeftButtonDown(e);

        if (HandleMouseEvents) e.Handled = true;
        if (IsTabStop) Focus();

        mousedown = true;
        ButtonState = ButtonState.Pressed;
        if (ButtonType == IxvoTranButtonType.Repeat) {
            timer.Start();
            // The near-zero interval makes the first repeated Click follow the press almost
            // immediately.
            timer.Interval = TimeSpan.FromSeconds(0.00001);
        }
        // Capture keeps the release and move events coming even when the pointer leaves the
        // control.
        CaptureMouse();
        OnMouseButtonDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e) {
        base.OnMouseMove(e);

        Point position = e.GetPosition(this);

        // A held Repeat button stays Pressed wherever the pointer goes. Other buttons show Pressed
        // only while the pointer is inside their bounds, and MouseOver otherwise, as with plain
        // hovering.
        if ((mousedown && ButtonType == IxvoTranButtonType.Repeat) ||
            (mousedown && position.X >= 0 && position.X <= this.ActualWidth && position.Y >= 0 && position.Y <= this.ActualHeight))
            ButtonState = ButtonState.Pressed;
        else
            ButtonState = ButtonState.MouseOver;
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
        base.OnMouseLeftButtonUp(e);

        Point position = e.GetPosition(this);

        if (position.X >= 0 && position.X <= this.ActualWidth && position.Y >= 0 && position.Y <= this.ActualHeight)
            ButtonState = ButtonState.MouseOver;
        else
            ButtonState = ButtonState.Normal;

        if (mousedown) {
            // Repeat buttons already clicked through the timer, so release adds no Click.
            // Releasing outside the bounds cancels a normal click.
            if (ButtonType != IxvoTranButtonType.Repeat &&
                position.X >= 0 && position.X <= this.ActualWidth && position.Y >= 0 && position.Y <= this.ActualHeight)
                OnClick(new EventArgs());
        }
        timer.Stop();
        // Clearing mousedown before releasing capture keeps OnLostMouseCapture from resetting the
        // state just chosen.
        mousedown = false;
        ReleaseMouseCapture();
    }

    protected override void OnMouseLeave(MouseEventArgs e) {
        base.OnMouseLeave(e);
        ButtonState = ButtonState.Normal;
    }

    protected override void OnLostMouseCapture(MouseEventArgs e) {
        base.OnLostMouseCapture(e);
        // Handles capture taken away mid-press by stopping the repeat and clearing the press,
        // without raising Click.
        if (mousedown) {
            timer.Stop();
            mousedown = false;
            ButtonState = ButtonState.Normal;
        }
    }

    public Brush OverBackground {
        get { return (Brush)GetValue(OverBackgroundProperty); }
        set { SetValue(OverBackgroundProperty, value); }
    }

    public Brush PressedBackground {
        get { return (Brush)GetValue(PressedBackgroundProperty); }
        set { SetValue(PressedBackgroundProperty, value); }
    }

    public ButtonState ButtonState {
        get { return (ButtonState)GetValue(ButtonStateProperty); }
        set { SetValue(ButtonStateProperty, value); }
    }

    public IxvoTranButtonType ButtonType {
        get { return (IxvoTranButtonType)GetValue(ButtonTypeProperty); }
        set { SetValue(ButtonTypeProperty, value); }
    }

    public CornerRadius CornerRadius {
        get { return (CornerRadius)GetValue(CornerRadiusProperty); }
        set { SetValue(CornerRadiusProperty, value); }
    }

    public bool HandleMouseEvents {
        get { return (bool)GetValue(HandleMouseEventsProperty); }
        set { SetValue(HandleMouseEventsProperty, value); }
    }

    public event EventHandler Click;

    public event MouseButtonEventHandler MouseButtonDown;

    #region Protected event invocator
    /// <summary>
    /// Virtual, so subclasses can act on every click, including each timer repeat.
    /// </summary>
    protected virtual void OnClick(EventArgs e) {
        if (Click != null) {
            Click(this, e);
        }
    }

    protected virtual void OnMouseButtonDown(MouseButtonEventArgs e) {
        if (MouseButtonDown != null) {
            MouseButtonDown(this, e);
        }
    }
    #endregion
}
}
