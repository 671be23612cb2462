// Stand-in for Android.Views.ScaleGestureDetector: the pinch listener base and the scale factor it
// reads (1 while no pinch is under way).
namespace Android.Views
{
	public class ScaleGestureDetector : Java.Lang.Object
	{
		public float ScaleFactor { get; private set; } = 1;

		public class SimpleOnScaleGestureListener : Java.Lang.Object
		{
			public virtual bool OnScale(ScaleGestureDetector detector) => false;
		}
	}
}
