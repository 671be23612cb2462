using System;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Provides means for panning charts of types line, pie, radar or ternary.
	/// </summary>
	/// <seealso cref="Plot2DController"/>
	/// <seealso cref="ScrollController"/>
	/// <seealso cref="ZoomController"/>
	/// <seealso cref="PolarPanController"/>
	/// <seealso cref="TernaryPanController"/>
	public class PanController : Plot2DController
	{
		bool _enableAnimation;

		double origValue;

		PanAnimation animation;

		VelocityTracker velocityTracker;
		PointD prevMovePos;
		double prevMoveTime;

		/// <summary>
		/// Initializes a new instance of the PanController class.
		/// </summary>
		/// <param name="renderContext">The context to configure.</param>
		/// <param name="vertical">Specifies wheter the controller is supposed to respond to vertical or horizontal mouse movements.</param>
		public PanController(RenderContext renderContext, bool vertical)
			: base(renderContext, vertical)
		{
			EnableAnimation = true;
			velocityTracker = new VelocityTracker();
		}

		/// <summary>
		/// Handles mouse down events.
		/// </summary>
		/// <param name="x">The x coordinate of the mouse.</param>
		/// <param name="y">The y coordinate of the mouse.</param>
		public override void OnMouseDown(double x, double y)
		{
			base.OnMouseDown (x, y);

			origValue = Vertical ? y : x;

			if (EnableAnimation)
			{
				// A press stops any glide still running, so the new drag is not fought by timer
				// updates.
				if (animation != null)
				{
					animation.Stop();
					animation = null;
				}

				velocityTracker.Reset();

				prevMovePos = new PointD(x, y);
				// Ticks are 100-nanosecond units, so the move intervals fed to the tracker are in
				// ticks.
				prevMoveTime = DateTime.Now.Ticks;
			}
		}
		
		/// <summary>
		/// Handles mouse move events.
		/// </summary>
		/// <param name="x">The x coordinate of the mouse.</param>
		/// <param name="y">The y coordinate of the mouse.</param>
		public override void OnMouseMove(double x, double y)
		{
			base.OnMouseMove(x, y);

			// The offset is measured from the press point, not the previous move, so each move
			// sets an absolute pan; the horizontal sign is flipped so dragging right lowers the
			// axis values.
			Pan (Vertical ? y - origValue : origValue - x);

			if (EnableAnimation)
			{
				// Y is negated so the sample points up on screen, matching the sign used by the
				// vertical pan offset.
				Vector d = new Vector(x - prevMovePos.X, prevMovePos.Y - y);
				double dtime = DateTime.Now.Ticks - prevMoveTime;

				prevMovePos = new PointD(x, y);
				prevMoveTime = DateTime.Now.Ticks;

				velocityTracker.AddSample(d, dtime);
			}
		}

		/// <summary>
		/// Handles mouse up events.
		/// </summary>
		/// <param name="x">The x coordinate of the mouse.</param>
		/// <param name="y">The y coordinate of the mouse.</param>
		public override void OnMouseUp(double x, double y)
		{
			base.OnMouseUp(x, y);

			if (EnableAnimation)
			{
				// Without enough samples no glide starts and the chart stays where the drag left
				// it.
				if (velocityTracker.CanCalculate)
				{
					velocityTracker.AddSample(new Vector(x - prevMovePos.X, prevMovePos.Y - y), DateTime.Now.Ticks - prevMoveTime);

					Vector dir = velocityTracker.ComputeVelocity();

					if (dir.Length > 0)
					{
						// The glide starts from the offset reached at release, so it continues
						// without a jump.
						animation = new PanAnimation(this, dir, Vertical, Vertical ? y - origValue : origValue - x);
						animation.StartTimer();
					}
				}
			}
		}

		private void Pan(double value)
		{
			foreach (Axis axis in axisRanges.Keys)
			{
				AxisInfo ai = axisRanges[axis];
				double resolution = ai.Resolution;
				double origin = ai.Origin;
				// Each axis keeps its range width, so panning shifts the window without zooming.
				double delta = value * resolution;
				axis.MinValue = origin + delta;
				axis.MaxValue = axis.MinValue + ai.Range;
			}
			Component.InvalidateLayout();
		}

		public override IxvoTran.Charting.Components.ComponentAnimation GetRunningAnimation ()
		{
			return animation;
		}

		/// <summary>
		/// Gets or sets whether the panning will be animated.
		/// </summary>
		public bool EnableAnimation
		{
			get { return _enableAnimation; }
			set { _enableAnimation = value; }
		}

		private class PanAnimation : IxvoTran.Charting.Components.ComponentAnimation
		{
			PanController ctrl;

			Vector direction;
			bool vertical;

			System.Timers.Timer timer;

			double prevTime;
			double panPos;

			readonly object sync = new object();

			public PanAnimation(PanController ctrl, Vector direction, bool vertical, double startValue)
			{
				this.ctrl = ctrl;
				this.direction = direction;
				this.vertical = vertical;

				// The timer fires every 10 ms on a thread-pool thread, not on the UI thread.
				timer = new System.Timers.Timer(10);
				timer.AutoReset = true;
				timer.Elapsed += (o, e) => UpdatePan ();

				prevTime = DateTime.Now.Ticks;

				panPos = startValue;
			}

			public void StartTimer()
			{
				timer.Start();
			}

			public void Stop()
			{
				lock (sync)
				{
					timer.Stop();
					timer.Dispose();
					timer = null;
				}
			}

			private void UpdatePan()
			{
				lock (sync)
				{
					if (timer == null)
						return;

					// Ticks are divided by ten million to get seconds, so direction is read as pixels
					// per second.
					double time = (DateTime.Now.Ticks - prevTime) / 1e7;
					prevTime = DateTime.Now.Ticks;

					Vector offs = direction;
					offs *= time;
					
					panPos -= vertical ? offs.Y : offs.X;

					ctrl.Pan(panPos);

					// Deceleration is at least 200 per second, or three times the current speed if
					// larger; at speed 1000 over 0.01 s the speed drops by 30.
					double decel = Math.Max(200, 3.0 * direction.Length) * time;

					// Once the remaining speed is below one step's deceleration the timer stops
					// instead of reversing direction.
					if (direction.Length < decel)
					{
						timer.Stop();
					}
					else
					{
						double dlen = direction.Length - decel;
						direction.Normalize();
						direction *= dlen;
					}
				}
			}
		}
	}
}
