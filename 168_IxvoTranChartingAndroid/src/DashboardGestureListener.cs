/*
 * Listens for gestures on behalf of a Dashboard. When a Dashboard is assigned, flings are reported
 * as handled, and long presses still reach the base handler.
 */
using Android.Runtime;
using Android.Views;
using IxvoTran.Charting.Controls;

namespace IxvoTran.Charting.Android
{
	/// <summary>
	/// An implementation of the gesture listener class.
	/// </summary>
	class DashboardGestureListener : GestureDetector.SimpleOnGestureListener
    {
		public Dashboard Dashboard { get; set; }


		public override void OnLongPress(MotionEvent e)
		{
			if (Dashboard is Dashboard)
			{
				// The pointer index sits in the bits selected by PointerIndexMask, shifted down by
				// PointerIndexShift.
				int index = ((int)e.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;

				int pointerId = e.GetPointerId(index);
				float size = e.GetSize(index);
			}

			base.OnLongPress(e);
		}

		public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (Dashboard is Dashboard)
				return true;

			return base.OnFling(e1, e2, velocityX, velocityY);
		}
	}
}
