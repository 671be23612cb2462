/*
 * Draws a resize grip over an element and changes the element's Width and Height as the grip is
 * dragged with the left button. ResizeBehavior's CreateAdorner builds it; for a Popup the grip is
 * drawn on the popup's child while the Popup itself is resized. All dragging runs through the
 * grip's PreviewMouseMove: the first pressed move captures the mouse and records a start point,
 * later moves add the pointer's offset to each axis that IsWidthSizable or IsHeightSizable allows,
 * and a move with the button up ends the drag. If capture is lost mid-drag, the grip takes it
 * back.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace DorsaVel.Behaviors
{
    public sealed partial class ResizeBehavior
    {
        private class ResizeAdorner : System.Windows.Documents.Adorner
        {
            private FrameworkElement _ResizeGrip;
            private readonly System.Windows.Media.VisualCollection visualChildren;
            private FrameworkElement ResizeGrip
            {
                get
                {
                    return _ResizeGrip;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set
                {
                    // New delegates are built on each set, but removal still detaches the old
                    // handlers because delegates for the same instance method on the same target
                    // compare equal.
                    var PreviewMouseMoveDelegate = new MouseEventHandler(OnVisualPreviewMouseMove);
                    var LostMouseCaptureDelegate = new MouseEventHandler(Prevent_lostMouseCapture);
                    FrameworkElement itemArgValue = _ResizeGrip;
                    if (itemArgValue is object)
                    {
                        _ResizeGrip.PreviewMouseMove -= PreviewMouseMoveDelegate;
                        _ResizeGrip.LostMouseCapture -= LostMouseCaptureDelegate;
                    }

                    _ResizeGrip = value;
                    itemArgValue = _ResizeGrip;
                    if (itemArgValue is object)
                    {
                        _ResizeGrip.PreviewMouseMove += PreviewMouseMoveDelegate;
                        _ResizeGrip.LostMouseCapture += LostMouseCaptureDelegate;
                    }
                }
            }

            private FrameworkElement _ResizingElement;
            private FrameworkElement ResizingElement
            {
                get
                {
                    return _ResizingElement;
                }
                set
                {
                    _ResizingElement = value;
                }
            }

            /// <summary>
            /// Pointer position, relative to PointReferenceElement, at which each axis last changed
            /// the size; X and Y are updated separately.
            /// </summary>
            private System.Windows.Point LastPoint;
            private bool IsResizing;

            /// <summary>
            /// The popup case: the grip is rendered on renderableElement (the popup's child), while
            /// adornedElement (the Popup) is the one resized.
            /// </summary>
            public ResizeAdorner(UIElement adornedElement, UIElement renderableElement) : base(renderableElement)
            {
                visualChildren = new System.Windows.Media.VisualCollection(this);
                IsResizing = false;
                Initialize(adornedElement);
            }

            /// <summary>
            /// The ordinary case, where the adorned element both shows the grip and is resized.
            /// </summary>
            public ResizeAdorner(UIElement adornedElement) : base(adornedElement)
            {
                visualChildren = new System.Windows.Media.VisualCollection(this);
                IsResizing = false;
                Initialize(adornedElement);
            }

            private void Initialize(UIElement adornedElement)
            {
                ResizingElement = (FrameworkElement)adornedElement;
                // A FrameworkElement set through the ResizeVisual attached property replaces the
                // default 16x16 image, which sits in the bottom-right corner with a diagonal
                // resize cursor.
                ResizeGrip = GetResizeVisual((FrameworkElement)adornedElement);
                if (ResizeGrip == null)
                {
                    ResizeGrip = new System.Windows.Controls.Image()
                    {
                        Source = Recursos.BitmapImage("/Resources/img/16x16/resize_grip.png"),
                        Width = 16d,
                        Height = 16d,
                        Cursor = System.Windows.Input.Cursors.SizeNWSE,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Bottom
                    };
                }

                // The grip is the adorner's single visual child, matching VisualChildrenCount and
                // GetVisualChild below.
                visualChildren.Add(ResizeGrip);
            }

            private void OnVisualPreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed & ResizingElement is object)
                {
                    e.Handled = true;
                    // PointReferenceElement defaults to the resized element itself when the
                    // behavior is switched on.
                    System.Windows.Point currentPoint = e.GetPosition((FrameworkElement)ResizeBehavior.GetPointReferenceElement(ResizingElement));
                    // The first pressed move only starts the drag; no size changes until the next
                    // move.
                    if (!IsResizing)
                    {
                        IsResizing = true;
                        LastPoint = currentPoint;
                        ResizeGrip.CaptureMouse();
                    }
                    else
                    {
                        // A popup's own ActualWidth/ActualHeight are not used; its child's
                        // rendered size is the base instead.
                        UIElement popupChild = (ResizingElement as System.Windows.Controls.Primitives.Popup)?.Child;
                        double newWidth = popupChild is object ? popupChild.RenderSize.Width : ResizingElement.ActualWidth;
                        double newHeight = popupChild is object ? popupChild.RenderSize.Height : ResizingElement.ActualHeight;

                        // Width compares unequal to itself only when it is NaN (Auto), so an
                        // explicit Width is the base and ActualWidth (a popup's child size) is
                        // used otherwise. For example, an Auto width with ActualWidth 300 and a
                        // 12 px drag becomes Width 312.
                        if ((double)ResizingElement.Width == (double)ResizingElement.Width)
                        {
                            newWidth = ResizingElement.Width;
                        }

                        if ((double)ResizingElement.Height == (double)ResizingElement.Height)
                        {
                            newHeight = ResizingElement.Height;
                        }

                        // If a new size would drop below the minimum, that axis keeps its size and
                        // LastPoint, so the offset builds from the old point. For example, base
                        // width 50, MinWidth 40 and a 15 px drag left gives 35, which is refused
                        // until the pointer comes back far enough.
                        double width = newWidth + (currentPoint.X - LastPoint.X);
                        double height = newHeight + (currentPoint.Y - LastPoint.Y);
                        if (ResizeBehavior.GetIsWidthSizable(ResizingElement) & width >= ResizingElement.MinWidth)
                        {
                            ResizingElement.Width = width;
                            LastPoint.X = currentPoint.X;
                        }

                        if (ResizeBehavior.GetIsHeightSizable(ResizingElement) & height >= ResizingElement.MinHeight)
                        {
                            ResizingElement.Height = height;
                            LastPoint.Y = currentPoint.Y;
                        }
                    }
                    // button state is up, if mouse is capturing then disable it
                }
                else if (IsResizing)
                {
                    // Reached when the button is no longer pressed (or no element is set) while a
                    // drag is running.
                    IsResizing = false;
                    ResizeGrip.ReleaseMouseCapture();
                }
            }

            /// <summary>
            /// Replaying the move after recapturing lets the drag continue; if the button is
            /// already up, the replay takes the release branch and lets capture go.
            /// </summary>
            public void Prevent_lostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
            {
                if (IsResizing)
                {
                    ResizeGrip.CaptureMouse();
                    OnVisualPreviewMouseMove(RuntimeHelpers.GetObjectValue(sender), e);
                }
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                // The grip gets the whole adorner area, so its own alignment decides where it
                // shows.
                ResizeGrip.Arrange(new Rect(finalSize));
                return finalSize;
            }

            // Para que se muestre el Thumb
            protected override int VisualChildrenCount
            {
                get
                {
                    return 1;
                }
            }

            /// <summary>
            /// The index is ignored because there is only one child.
            /// </summary>
            protected override System.Windows.Media.Visual GetVisualChild(int index) => ResizeGrip;

        }
    }

}
