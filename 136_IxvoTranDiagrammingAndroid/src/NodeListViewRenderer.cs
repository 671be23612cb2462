/*
 * Adapts a NodeListView to the native Android list. Touches on the native control are tracked by a
 * single active pointer. A press checks the row under the finger and selects the matching item,
 * then down, move and up positions go to the element's pointer handlers. Drag start and end events
 * from the element toggle an isDragging flag.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using IxvoTran.Diagramming.Controls;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using ListView = Xamarin.Forms.ListView;
using Point = Xamarin.Forms.Point;

namespace IxvoTran.Diagramming.Android
{
	public class NodeListViewRenderer : ListViewRenderer
	{
		/// <summary>
		/// Marks that no finger is currently tracked.
		/// </summary>
		const int InvalidPointerId = -1;

		bool isDragging;
		bool isDisposing;
		/// <summary>
		/// Id of the finger that started the current press. Moves and ups from other fingers are
		/// ignored.
		/// </summary>
		int activePointerId = InvalidPointerId;

		public NodeListViewRenderer(Context context) : base(context)
		{
			this.SetWillNotDraw(false);
		}

		/// <summary>
		/// The touch handler leaves the current native control before the base handler possibly
		/// replaces it, and joins the control that exists afterwards.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			if (Control != null)
				Control.Touch -= OnTouch;

			var oldNodeList = e.OldElement as IxvoTran.Diagramming.Controls.NodeListView;
			if (oldNodeList != null)
			{
				oldNodeList.DragStarting -= OnDragStarting;
				oldNodeList.DragComplete -= OnDragComplete;
			}

			base.OnElementChanged(e);

			if (isDisposing)
				return;

			// Single choice mode lets SetItemChecked below keep exactly one row checked.
			if (Control != null)
			{
				Control.ChoiceMode = ChoiceMode.Single;
                Control.Touch += OnTouch;
            }

            if (e.NewElement != null)
            {
                NodeList.DragStarting += OnDragStarting;
                NodeList.DragComplete += OnDragComplete;
            }
		}

		void OnDragStarting(object sender, EventArgs args)
		{
			this.isDragging = true;
		}

		void OnDragComplete(object sender, EventArgs args)
		{
			this.isDragging = false;
		}

		void OnTouch(object sender, TouchEventArgs e)
		{		
			switch (e.Event.Action) 
			{
				case MotionEventActions.Move:
				{
                    int pointerIndex = ((int)e.Event.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
                    var pointerId = e.Event.GetPointerId(pointerIndex);
                    // Only the finger that began the press may drive moves.
                    if (pointerId != activePointerId)
                        break;

                    var size = e.Event.GetSize(pointerIndex);

                    NodeList.HandlePointerMove(this, new Point(e.Event.GetX(pointerId), e.Event.GetY(pointerId)));
					break;
				}
				case MotionEventActions.Down:
				{
                    // A press always starts with pointer 0, whose id becomes the active one.
                    activePointerId = e.Event.GetPointerId(0);

                    int pointerIndex = e.Event.FindPointerIndex(activePointerId);
                    var size = e.Event.GetSize(pointerIndex);

                    // The native row position is mapped to the element item one lower. Position 0
                    // sets no selected item, and position 3 selects item 2.
                    int index = Control.PointToPosition((int)e.Event.GetX(), (int)e.Event.GetY());
                    Control.SetItemChecked(index, true);
                    if (index >= 1)
                    {
                        NodeList.SelectedItem = NodeList.GetItemAt(index - 1);

                    }

                    NodeList.HandlePointerDown(this, new Point(e.Event.GetX(), e.Event.GetY()));
                    break;
				}

				case MotionEventActions.PointerUp:
				case MotionEventActions.Up:
                {
                    int pointerIndex = ((int)e.Event.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
                    var pointerId = e.Event.GetPointerId(pointerIndex);
                    if (pointerId == activePointerId)
                    {
                        var pressure = e.Event.GetSize(pointerIndex);
                        // The last argument is the ratio of native pixels to Forms units for the
                        // list width. For example, 1080 over 360 gives 3.
                        NodeList.HandlePointerUp(this, new Point(e.Event.GetX(pointerId), e.Event.GetY(pointerId)), Control.Width / Element.Width);
                    }

                    // Any up, even from another finger, clears the tracked pointer.
                    activePointerId = InvalidPointerId;
                    break;
                }
			}

			e.Handled = isDisposing;
		}

		/// <summary>
		/// Null when the element is a plain ListView, not a NodeListView.
		/// </summary>
		IxvoTran.Diagramming.Controls.NodeListView NodeList
		{
			get
			{
				return Element as IxvoTran.Diagramming.Controls.NodeListView;
			}
		}

		protected override void Dispose(bool disposing)
		{
			this.isDisposing = disposing;
			base.Dispose(disposing);
		}

		void OnImageReady(object sender, EventArgs e)
		{
			if (isDisposing)
				return;

			this.Invalidate();
		}
	}
}
