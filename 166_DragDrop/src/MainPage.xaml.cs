/*
 * Lets the user drag a node out of the diagram onto the ddtarget diagram. A press inside the small
 * top-left handle of a shape node starts the drag and shows the proxy element test on the ddplane
 * canvas, centred on the pointer and sized like the node. Mouse moves shift the proxy by the
 * pointer's movement. On release, the proxy fades out and then collapses, and a node of the same
 * size is created on ddtarget if the pointer is over it. The handlers share the dragging flag and
 * the last pointer position, and rely on the order press, moves, release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxvoTran.Diagramming.Silverlight;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace DragDrop
{
    public partial class MainPage : UserControl
    {

        /// <summary>
        /// True from a press on a drag handle until the next button release; gates the move,
        /// release and link-creation handlers.
        /// </summary>
        private bool dragging;
        /// <summary>
        /// Last pointer position relative to ddplane, used to compute each move's offset.
        /// </summary>
        private Point mouse;

        public MainPage()
        {
            dragging = false;
            mouse = new Point();

            InitializeComponent();

            // The default node is a 100 by 100 square outline with a blue filled square from 2 to
            // 20 in its top-left corner, which is the region the mouse-down handler treats as the
            // drag handle.
            this.diagram.DefaultShape = new Shape(
                new ElementTemplate[] {
                    new LineTemplate(0, 0, 100, 0),
                    new LineTemplate(100, 0, 100, 100),
                    new LineTemplate(100, 100, 0, 100),
                    new LineTemplate(0, 100, 0, 0)
                },
                null, System.Windows.Media.FillRule.EvenOdd, "draggableShape",
                new ShapeDecoration[] {
                    new ShapeDecoration(
                        new ElementTemplate[] {
                            new LineTemplate(2, 2, 20, 2),
                            new LineTemplate(20, 2, 20, 20),
                            new LineTemplate(20, 20, 2, 20),
                            new LineTemplate(2, 20, 2, 2)
                        },
                        Brushes.Blue,
                        System.Windows.Media.FillRule.EvenOdd,
                        new Pen(Brushes.Black, 1)
                    )
                }
            );
        }

        private void diagram_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var sn = (ShapeNode)diagram.GetNodeAt(e.GetPosition(diagram));
            if (sn == null) return;

            Rect bounds = sn.GetBounds();
            Rect dragHandle = bounds;
            // The handle covers 2% to 20% of the bounds on each axis; for bounds at X 50 with
            // width 100 that is X 52 to 70, matching the blue decoration.
            dragHandle.X = bounds.X + bounds.Width * 0.02;
            dragHandle.Y = bounds.Y + bounds.Height * 0.02;
            dragHandle.Width = bounds.Width * 0.18;
            dragHandle.Height = bounds.Height * 0.18;

            if (!dragHandle.Contains(e.GetPosition(diagram))) return;

            dragging = true;
            // Capturing keeps move and release events coming to the diagram after the pointer
            // leaves it.
            diagram.CaptureMouse();

            mouse = e.GetPosition(ddplane);

            test.Width = sn.Width;
            test.Height = sn.Height;
            // Centres the proxy on the pointer: at pointer X 300 with width 100, the left edge is
            // 250.
            Canvas.SetLeft(test, mouse.X - (test.Width / 2));
            Canvas.SetTop(test, mouse.Y - (test.Height / 2));
            test.Opacity = 1;
            test.Visibility = Visibility.Visible;
        }

        private void diagram_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (dragging)
            {
                diagram.ReleaseMouseCapture();
                dragging = false;

                DoubleAnimation fadeout = new DoubleAnimation();
                fadeout.To = 0;
                fadeout.Duration = TimeSpan.FromSeconds(.25);
                Storyboard.SetTarget(fadeout, test);
                Storyboard.SetTargetProperty(fadeout, new System.Windows.PropertyPath("UIElement.Opacity"));

                Storyboard story = new Storyboard();
                story.Children.Add(fadeout); 
                // After the fade the proxy is collapsed, and stopping the storyboard drops the
                // animated Opacity so the next press can set it back to 1.
                story.Completed += delegate
                {
                    OnStoryboardComplete();
                    story.Stop();
                };
                story.Begin();

                // Collects every element under the release point; a node is created only if
                // ddtarget is among them.
                var uie = (List<UIElement>)VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(LayoutRoot), LayoutRoot);
                if (uie.Contains(test)) uie.Remove(test);
                if (uie.Contains(ddplane)) uie.Remove(ddplane);
                if (uie.Contains(ddtarget))
                {
                    var p = e.GetPosition(ddtarget);
                    // The new node is centred on the release point: at p (200, 150) with a 100 by
                    // 100 proxy it is placed at (150, 100).
                    ddtarget.Factory.CreateShapeNode(p.X - test.Width / 2.0, p.Y - test.Height / 2.0, test.Width, test.Height);
                }
            }
        }

        private void OnStoryboardComplete()
        {
            test.Visibility = Visibility.Collapsed;
        }

        private void diagram_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                diagram.Behavior = Behavior.Pointer;
                diagram.Behavior = Behavior.FreeHand;

                double dx, dy;
                var m = e.GetPosition(ddplane);
                // The offset is taken from the previous move, and mouse is then updated, so each
                // move adds only its own step.
                dx = m.X - mouse.X;
                dy = m.Y - mouse.Y;

                Canvas.SetLeft(test, Canvas.GetLeft(test) + dx);
                Canvas.SetTop(test, Canvas.GetTop(test) + dy);

                mouse = m;
            }
        }

        private void diagram_LinkCreating(object sender, LinkValidationEventArgs e)
        {
            // While a node is being dragged, a link drag started by the same press is cancelled.
            if (dragging) e.CancelDrag();
        }
    }
}
