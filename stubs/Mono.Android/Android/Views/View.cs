// Stand-in for Android.Views (View, ViewGroup, MotionEvent, GestureDetector, the window manager
// and display, the input method manager), Android.Util.DisplayMetrics and Android.Widget
// (ImageView, TextView, EditText, Button): a view holds its context, size, padding and children,
// draws itself and its children on a canvas, raises its touch events, and counts invalidations
// (no message loop runs here); a text view holds its text's colour, typeface, size and gravity.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
	public enum LayerType { None, Software, Hardware }

	public interface IWindowManager : Android.Runtime.IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	public class Display : Java.Lang.Object
	{
		readonly DisplayMetrics metrics;

		public Display(DisplayMetrics metrics)
		{
			this.metrics = metrics;
		}

		public void GetMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.DensityDpi = metrics.DensityDpi;
			outMetrics.Density = metrics.Density;
			outMetrics.WidthPixels = metrics.WidthPixels;
			outMetrics.HeightPixels = metrics.HeightPixels;
		}
	}

	public class View : Java.Lang.Object, Android.OS.IBinder
	{
		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class GenericMotionEventArgs : EventArgs
		{
			public GenericMotionEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public bool WillNotDraw { get; private set; } = true;
		public LayerType LayerType { get; private set; }
		/// <summary>How often the view was invalidated.</summary>
		public int InvalidateCount { get; private set; }
		public ViewGroup Parent { get; internal set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		/// <summary>The token of the window the view is attached to (its root view).</summary>
		public Android.OS.IBinder WindowToken => Parent != null ? Parent.WindowToken : this;

		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<GenericMotionEventArgs> GenericMotion;

		public void Layout(int l, int t, int r, int b)
		{
			Left = l; Top = t;
			Width = r - l; Height = b - t;
			OnLayout(true, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}

		public void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left; PaddingTop = top;
			PaddingRight = right; PaddingBottom = bottom;
		}

		public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;

		public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

		public void Invalidate() => InvalidateCount++;

		public virtual void Draw(Canvas canvas)
		{
			if (!WillNotDraw)
				OnDraw(canvas);
			DispatchDraw(canvas);
		}

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		protected virtual void DispatchDraw(Canvas canvas)
		{
		}

		/// <summary>Hands a touch to the view's Touch handlers; true when one handled it.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			var handler = Touch;
			if (handler == null)
				return OnTouchEvent(e);
			var args = new TouchEventArgs(true, e);
			handler(this, args);
			return args.Handled;
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public virtual bool OnHoverEvent(MotionEvent e) => false;

		public virtual bool OnCapturedPointerEvent(MotionEvent e) => false;

		public virtual bool DispatchGenericMotionEvent(MotionEvent e)
		{
			var args = new GenericMotionEventArgs(true, e);
			GenericMotion?.Invoke(this, args);
			return GenericMotion != null && args.Handled;
		}

		public bool HasPointerCapture { get; private set; }

		public void RequestPointerCapture() => HasPointerCapture = true;

		public void ReleasePointerCapture() => HasPointerCapture = false;
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public int ChildCount => children.Count;

		public View GetChildAt(int index) => children[index];

		public void AddView(View child)
		{
			children.Add(child);
			child.Parent = this;
		}

		public void RemoveView(View child)
		{
			children.Remove(child);
			child.Parent = null;
		}

		protected override void DispatchDraw(Canvas canvas)
		{
			foreach (var child in children)
			{
				canvas.Save();
				canvas.Translate(child.Left, child.Top);
				child.Draw(canvas);
				canvas.Restore();
			}
		}
	}

	[Flags]
	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
		PointerDown = 5,
		PointerUp = 6,
		Mask = 0xff,
		PointerIndexMask = 0xff00,
		PointerIndexShift = 8,
		HoverMove = 7,
		HoverEnter = 9,
		HoverExit = 10,
		ButtonRelease = 12
	}

	[Flags]
	public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Top = 48, Bottom = 80, Center = 17 }

	[Flags]
	public enum MotionEventFlags { WindowIsObscured = 1 }

	/// <summary>A one-pointer motion event (pointer id 0).</summary>
	public sealed class MotionEvent : Java.Lang.Object
	{
		float x, y, size;

		MotionEvent()
		{
		}

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y, size = 1 };
		}

		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public MotionEventActions Action { get; private set; }
		public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
		public int ActionIndex => ((int)Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
		public MotionEventFlags Flags { get; private set; }
		public int PointerCount => 1;

		public int GetPointerId(int pointerIndex) => CheckIndex(pointerIndex);
		public int FindPointerIndex(int pointerId) => pointerId == 0 ? 0 : -1;
		public float GetX() => x;
		public float GetY() => y;
		public float GetX(int pointerIndex) => CheckIndex(pointerIndex) == 0 ? x : 0;
		public float GetY(int pointerIndex) => CheckIndex(pointerIndex) == 0 ? y : 0;
		public float GetSize(int pointerIndex) => CheckIndex(pointerIndex) == 0 ? size : 0;

		static int CheckIndex(int pointerIndex)
		{
			if (pointerIndex != 0)
				throw new ArgumentException("pointerIndex out of range");
			return 0;
		}
	}

	/// <summary>Reports a down, a single tap up, and a long press when a touch is held 500 ms or
	/// more before it is lifted (no timer runs here).</summary>
	public class GestureDetector : Java.Lang.Object
	{
		public interface IOnGestureListener : Android.Runtime.IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
		{
			public virtual bool OnDown(MotionEvent e) => false;
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
			public virtual void OnLongPress(MotionEvent e) { }
			public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
			public virtual void OnShowPress(MotionEvent e) { }
			public virtual bool OnSingleTapUp(MotionEvent e) => false;
		}

		const long LongPressTimeout = 500;
		readonly IOnGestureListener listener;
		MotionEvent down;

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			this.listener = listener;
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					down = e;
					return listener.OnDown(e);
				case MotionEventActions.Up:
					if (down == null)
						return false;
					var start = down;
					down = null;
					if (e.EventTime - start.EventTime >= LongPressTimeout)
					{
						listener.OnLongPress(start);
						return true;
					}
					return listener.OnSingleTapUp(e);
				case MotionEventActions.Move:
					return down != null && listener.OnScroll(down, e, down.GetX() - e.GetX(), down.GetY() - e.GetY());
			}
			return false;
		}
	}
}

namespace Android.Util
{
	public enum DisplayMetricsDensity { None = 0, Default = 0, Low = 120, Medium = 160, High = 240, Xhigh = 320, Xxhigh = 480 }

	public class DisplayMetrics : Java.Lang.Object
	{
		public const int DensityDefault = 160;

		public DisplayMetricsDensity DensityDpi { get; set; }
		public float Density { get; set; }
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum ShowFlags { Implicit = 1, Forced = 2 }

	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	/// <summary>Shows and hides the soft keyboard; here it records whether it is shown and for
	/// which window.</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		public Android.OS.IBinder ShownFor { get; private set; }

		public void ShowSoftInputFromInputMethod(Android.OS.IBinder token, ShowFlags flags) => ShownFor = token;

		public bool ShowSoftInput(Android.Views.View view, ShowFlags flags)
		{
			ShownFor = view.WindowToken;
			return true;
		}

		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			bool shown = ShownFor != null && ShownFor == windowToken;
			if (shown)
				ShownFor = null;
			return shown;
		}
	}
}

namespace Android.Widget
{
	public class TextView : Android.Views.View
	{
		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; }
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public Typeface Typeface { get; private set; }
		public float TextSize { get; private set; } = 14;
		public Android.Views.GravityFlags Gravity { get; set; } = Android.Views.GravityFlags.Top | Android.Views.GravityFlags.Left;

		public void SetTextColor(Color color) => CurrentTextColor = color;

		public void SetTypeface(Typeface typeface, TypefaceStyle style) => Typeface = Typeface.Create(typeface?.FamilyName, style);

		/// <summary>The size in pixels: sp and dip scale by the display's density.</summary>
		public void SetTextSize(ComplexUnitType unit, float size)
		{
			float density = unit == ComplexUnitType.Px ? 1 : Context.DisplayMetrics.Density;
			TextSize = size * density;
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}

	/// <summary>A view showing a bitmap scaled to its size.</summary>
	public class ImageView : Android.Views.View
	{
		public ImageView(Context context) : base(context)
		{
			SetWillNotDraw(false);
		}

		public Bitmap Bitmap { get; private set; }

		public void SetImageBitmap(Bitmap bitmap)
		{
			Bitmap = bitmap;
			Invalidate();
		}

		protected override void OnDraw(Canvas canvas)
		{
			if (Bitmap == null)
				return;
			var m = new Matrix();
			m.PreScale((float)Width / Bitmap.Width, (float)Height / Bitmap.Height);
			canvas.DrawBitmap(Bitmap, m, null);
		}
	}
}
