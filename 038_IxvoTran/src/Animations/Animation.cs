using System;
using System.Linq;
using System.Timers;

namespace IxvoTran.Animations
{
	/// <summary>
	/// Encapsulates a property animation and provides methods to start and stop it.
	/// </summary>
	public class Animation : IDisposable
	{
		/// <summary>
		/// Indicates how many Animation objects are running at an instant.
		/// </summary>
		public static int AnimationsRunning = 0;

		/// <summary>
		/// Invoked when the animation completes.
		/// </summary>
		public event EventHandler AnimationComplete;

		private UpdateCallback _updateCallback;

		private CustomFunctionCallback _onCustomFunctionCallback;

		private System.Timers.Timer _timer;

		private IAnimationItem _animationItem;

		private AnimationOptions _animationOptions;

		private long _currentTicks;

		private double _animationDelta;

		private int _repeatCounter;

		private long _lastTicks;

		public static Action<Action> InvokeOnMain;

		/// <summary>
		/// Initializes a new instance of the Animation class.
		/// </summary>
		/// <param name="item">An instance of the item that will be animated.</param>
		/// <param name="options">The options associated with the animation.</param>
		public Animation(IAnimationItem item, AnimationOptions options)
			: this(item, options, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Animation class.
		/// </summary>
		/// <param name="item">An instance of the item that will be animated.</param>
		/// <param name="options">The options associated with the animation.</param>		
		/// <param name="onUpdateCallback">User defined method that is to be executed on each Timer tick.</param>
		public Animation(IAnimationItem item, AnimationOptions options, UpdateCallback onUpdateCallback)
			: this(item, options, onUpdateCallback, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Animation class.
		/// </summary>
		/// <param name="item">An instance of the item that will be animated.</param>
		/// <param name="options">The options associated with the animation.</param>		
		/// <param name="onUpdateCallback">User defined method that is to be executed on each Timer tick.</param>
		/// <param name="onCustomFunctionCallback">User defined method used if AnimationType == Custom</param>
		public Animation(IAnimationItem item, AnimationOptions options, UpdateCallback onUpdateCallback, CustomFunctionCallback onCustomFunctionCallback)
		{
			_animationItem = item;
			_animationOptions = options;
			_updateCallback = onUpdateCallback ?? new UpdateCallback(DefaultUpdateCallback);
			_onCustomFunctionCallback = onCustomFunctionCallback ?? new CustomFunctionCallback(DefaultOnCustomFunctionCallback);
			
			// Some AnimationTypes require a default Param value assignment
			if (_animationOptions.AnimationType == AnimationType.Power && !_animationOptions.Param.HasValue) _animationOptions.Param = 2;
			if (_animationOptions.AnimationType == AnimationType.BackBow && !_animationOptions.Param.HasValue) _animationOptions.Param = 1.5;
			if (_animationOptions.AnimationType == AnimationType.Elastic && !_animationOptions.Param.HasValue) _animationOptions.Param = 0.5;
			if (_animationOptions.AnimationType == AnimationType.Exponential && !_animationOptions.Param.HasValue) _animationOptions.Param = 10;

			_currentTicks = 0;
			_animationDelta = 0;

			// The timer fires about every 16 ms, roughly 60 updates per second, and repeats until
			// stopped.
			_timer = new System.Timers.Timer(16);
			_timer.AutoReset = true;
			_timer.Elapsed += new ElapsedEventHandler(OnTimerTick);
		}

		/// <summary>
		/// Releases the Animation.
		/// </summary>
		public void Dispose()
		{
			Stop();
			_timer.Dispose();
			_timer = null;
		}

		/// <summary>
		/// Starts the animation.
		/// </summary>
		public void Start()
		{
			// Restarting a running animation stops it first so AnimationsRunning is not counted
			// twice; this also raises AnimationComplete.
			if (_timer.Enabled)
				Stop();

			System.Threading.Interlocked.Increment(ref Animation.AnimationsRunning);

			_repeatCounter = 0;
			_lastTicks = DateTime.Now.Ticks;

			_timer.Start();
		}

		/// <summary>
		/// Stops the animation.
		/// </summary>
		public void Stop()
		{
			// The Enabled check keeps repeated Stop calls from decrementing the counter or raising
			// the completion event more than once.
			if (_timer.Enabled)
			{
				System.Threading.Interlocked.Decrement(ref Animation.AnimationsRunning);
				_timer.Stop();
				InvokeAnimationComplete();
			}
		}

		private void DefaultUpdateCallback(Animation animation, double animationDelta)
		{
			Action update = () =>
			{
				if (animation.Item != null)
					animation.Item.UpdateAnimation(animation, animationDelta);
				else
					this.UpdateAnimation(animationDelta);
			};

			// When InvokeOnMain is set, updates are marshalled through it, because Elapsed is
			// raised on a thread-pool thread.
			if (InvokeOnMain != null)
				InvokeOnMain(update);
			else
				update();
		}

		protected virtual void UpdateAnimation(double animationDelta)
		{
		}

		private double DefaultOnCustomFunctionCallback(double value, double? param)
		{
			return value;
		}

		private double In(double value)
		{
			// Both ends are pinned exactly, so every curve starts at 0 and ends at 1 whatever its
			// formula gives at the edges.
			if (value == 0)
				return 0;
			else if (value == 1)
				return 1;

			switch (_animationOptions.AnimationType)
			{
				case AnimationType.Linear:
					return (value);

				case AnimationType.Power:
					return (Math.Pow(value, _animationOptions.Param.HasValue ? _animationOptions.Param.Value : 1));

				case AnimationType.Exponential:
					// The curve is normalised by e^p - 1 so that value 1 maps to 1; with p = 10
					// and value 0.5 the result is about 0.0067.
					return ((Math.Pow(Math.E, (_animationOptions.Param.HasValue ? _animationOptions.Param.Value : 1) * value) - 1)
						/ (Math.Pow(Math.E, _animationOptions.Param.HasValue ? _animationOptions.Param.Value : 1) - 1));

				case AnimationType.Circular:
					return (1 - Math.Sin(Math.Acos(value)));

				case AnimationType.BackBow:
					return (Math.Pow(value, 2) * (((_animationOptions.Param.HasValue ? _animationOptions.Param.Value : 1) + 1) * value
						- (_animationOptions.Param.HasValue ? _animationOptions.Param.Value : 1)));

				case AnimationType.Bounce:
					// Each loop pass moves to the next smaller bounce, with half the height of the
					// one before; the first arc covers value >= 7/11.
					double a = 0, b = 1;
					while (true)
					{
						if (value >= (7 - 4 * a) / 11)
							return -Math.Pow((11 - 6 * a - 11 * value) / 4, 2) + Math.Pow(b, 2);
						a += b;
						b = b / 2;
					}

				case AnimationType.Elastic:
					return (Math.Pow(2, 10 * (value - 1)) * Math.Cos(20 * Math.PI * (_animationOptions.Param.HasValue ? _animationOptions.Param.Value : 1) * value));

				case AnimationType.Custom:
					return _onCustomFunctionCallback.Invoke(value, _animationOptions.Param);

				default:
					return 0;
			}
		}

		private double EaseIn(double value)
		{
			return (In(value));
		}

		private double EaseOut(double value)
		{
			// Ease-out mirrors the in-curve: for Power with p = 2, value 0.5 gives 1 - 0.25 =
			// 0.75.
			return (1 - In(1 - value));
		}

		private double EaseInOut(double value)
		{
			// The first half runs the in-curve at double speed scaled into 0..0.5, and the second
			// half runs the out-curve into 0.5..1.
			if (value <= 0.5)
				return In(value * 2) / 2;
			else
				return EaseOut((value - 0.5) * 2) / 2 + 0.5;
		}

		private double EaseOutIn(double value)
		{
			if (value <= 0.5)
				return EaseOut(value * 2) / 2;
			else
				return In((value - 0.5) * 2) / 2 + 0.5;
		}

		private void OnTimerTick(object sender, ElapsedEventArgs e)
		{
			_currentTicks = DateTime.Now.Ticks;

			// Elapsed milliseconds divided by Duration; 400 ms into an 800 ms animation gives 0.5.
			// The result is clamped to 1 so the last frame lands exactly on the end value.
			_animationDelta = (double)(_currentTicks - _lastTicks) / TimeSpan.TicksPerMillisecond / _animationOptions.Duration;

			if (_animationDelta >= 1)
				_animationDelta = 1;

			switch (_animationOptions.EasingType)
			{
				case EasingType.EaseIn:
					_updateCallback(this, EaseIn(_animationDelta));
					break;
				case EasingType.EaseOut:
					_updateCallback(this, EaseOut(_animationDelta));
					break;
				case EasingType.EaseInOut:
					_updateCallback(this, EaseInOut(_animationDelta));
					break;
				case EasingType.EaseOutIn:
					_updateCallback(this, EaseOutIn(_animationDelta));
					break;
			}

			// Completion is tested on the raw delta, not the eased value, so curves that overshoot
			// still finish on time.
			if (_animationDelta == 1)
			{
				_repeatCounter++;

				// With no RepeatCount the animation repeats forever; otherwise the counter,
				// already incremented, must stay below the count to continue.
				if (_animationOptions.Repeat && (!_animationOptions.RepeatCount.HasValue || _animationOptions.RepeatCount.Value > _repeatCounter))
				{
					_animationDelta = 0;
					_lastTicks = DateTime.Now.Ticks;
				}
				else
				{
					Stop();
				}

				// swap ToValue and FromValue
				if (_animationOptions.Reverse)
				{
					object swap = _animationOptions.ToValue;
					_animationOptions.ToValue = _animationOptions.FromValue;
					_animationOptions.FromValue = swap;
				}
			}
		}

		/// <summary>
		/// The item associated with the animation.
		/// </summary>
		public IAnimationItem Item
		{
			get { return _animationItem; }
			set { _animationItem = value; }
		}

		/// <summary>
		/// The options associated with the animation.
		/// </summary>
		public AnimationOptions Options
		{
			get { return _animationOptions; }
			set { _animationOptions = value; }
		}

		/// <summary>
		/// Indicates whether the Animation is running.
		/// </summary>
		public bool IsRunning
		{
			get { return _timer.Enabled; }
		}

		/// <summary>
		/// How much of the Animation is completed.
		/// </summary>
		public double Progress
		{
			get
			{
				// Reports 0 once stopped, even though the last delta computed was 1.
				if (IsRunning)
					return _animationDelta;
				return 0;
			}
		}

		/// <summary>
		/// Called when the animation is complete.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnAnimationComplete(EventArgs e)
		{
			if (AnimationComplete != null)
				AnimationComplete(this, e);
		}

		private void InvokeAnimationComplete()
		{
			if (InvokeOnMain != null)
				InvokeOnMain(() => OnAnimationComplete(EventArgs.Empty));
			else
				OnAnimationComplete(EventArgs.Empty);
		}

		protected float FloatValue(double animationDelta)
		{
			double result = (double)animationDelta;
			// The delta is interpolated between FromValue and ToValue only when both are set;
			// otherwise the raw delta is returned. From 10 to 20 at 0.25 gives 12.5.
			if (Options.FromValue != null)
				if (Options.ToValue != null)
					result = (System.Convert.ToDouble(Options.FromValue, System.Globalization.CultureInfo.InvariantCulture) +
						result * (System.Convert.ToDouble(Options.ToValue, System.Globalization.CultureInfo.InvariantCulture) - System.Convert.ToDouble(Options.FromValue, System.Globalization.CultureInfo.InvariantCulture)));

			return (float)result;
		}
	}
}
