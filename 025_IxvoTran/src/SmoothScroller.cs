/*
 * Estimates a scroll velocity from recent movement samples and then keeps scrolling an
 * IOffsetReceiver with a velocity that decays on each timer tick. VelocityTracker keeps the newest
 * samples with their durations in ticks, and Calculate turns them into one vector in units per
 * second. InertiaScroller takes an initial velocity, and its DispatcherTimer moves the owner on
 * each tick until the speed would drop past zero.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

internal class Pair2<T0, T1>
{
	public Pair2()
	{
	}

	public Pair2(T0 a, T1 b)
	{
		First = a;
		Second = b;
	}

	public T0 First { get; set; }
	public T1 Second { get; set; }
}

internal class VelocityTracker
{
	private static readonly double epsilon = 0.000001;
	private readonly int maxSize;
	private System.Collections.Generic.List<Pair2<Vector, double>> queue;

	public VelocityTracker() : this(5)
	{
	}

	public VelocityTracker(int size)
	{
		maxSize = size;
		queue = new System.Collections.Generic.List<Pair2<Vector, double>>();
	}

	public void Reset()
	{
		queue.Clear();
	}

	/// <summary>
	/// Time is in ticks, because Calculate divides by TimeSpan.TicksPerSecond. Non-positive times
	/// are ignored. A zero movement only lengthens the newest sample, so a pause lowers its speed.
	/// At maxSize samples the oldest one is evicted.
	/// </summary>
	public void AddSample(Vector v, double time)
	{
		if (!(time > 0))
			return;

		if (Math.Abs(v.Length) < epsilon)
		{
			if (queue.Count > 0)
				queue[queue.Count - 1].Second += time;
		}
		else
		{
			if (queue.Count == maxSize)
			{
				queue.RemoveAt(0);
			}
			queue.Add(new Pair2<Vector, double>(v, time));
		}
	}

	public Vector Calculate()
	{
		if (!CanCalculate)
			return new Vector();

		double sum = queue.Sum(i => i.Second);
		Vector res = new Vector();
		for (int i = 0; i < queue.Count; i++)
		{
			Pair2<Vector, double> p = queue[i];
			Vector v = p.First;
			// Newer samples and longer samples weigh more. With two equal-time samples the weights
			// are 0.25 and 0.5. Dividing by the duration in seconds then gives units per second.
			double len = v.Length * (1.0 / queue.Count) * (i + 1) * p.Second / sum;
			len /= p.Second / TimeSpan.TicksPerSecond;
			v.Normalize();
			v *= len;
			res += v;
		}

		return res;
	}

	public bool CanCalculate
	{
		get { return queue.Count > 0; }
	}
}

/// <summary>
/// Keeps scrolling its owner with a velocity that
/// decreases on every timer tick until it runs out.
/// </summary>
internal class InertiaScroller
{
	private IOffsetReceiver owner;
	private Vector velocity;
	private DispatcherTimer timer;
	private double lastTicks;
	private Vector origin;

	/// <summary>
	/// Initializes a new instance of the <see cref="InertiaScroller"/> class.
	/// </summary>
	/// <param name="owner">The owner.</param>
	/// <param name="initialVelocity">The initial velocity.</param>
	public InertiaScroller(IOffsetReceiver owner, Vector initialVelocity)
	{
		this.owner = owner;
		this.velocity = initialVelocity;
		this.timer = new DispatcherTimer()
		{
			Interval = TimeSpan.FromMilliseconds(10)
		};
		this.timer.Tick += OnTimerTick;
		this.lastTicks = DateTime.Now.Ticks;
		this.origin = new Vector(initialVelocity.X, initialVelocity.Y);
	}

	/// <summary>
	/// Starts
	/// </summary>
	public void Start()
	{
		this.timer.Start();
	}

	/// <summary>
	/// Stops this instance.
	/// </summary>
	public void Stop()
	{
		this.timer.Stop();
		this.timer = null;
	}

	private void OnTimerTick(object sender, EventArgs ev)
	{
		// Uses real elapsed seconds rather than the nominal 10 ms interval, because ticks can
		// arrive late.
		double len = (DateTime.Now.Ticks - lastTicks) / 10000000.0;
		this.lastTicks = DateTime.Now.Ticks;

		Vector offset = this.velocity;
		offset *= len;
		this.owner.OffsetBy(offset);

		// Deceleration is the larger of 200 and three times the speed. At a speed of 1000 over
		// 0.01 s, the owner moves by 10 and the speed drops by 30 to 970. The timer stops once a
		// step would go past zero.
		double fac = Math.Max(200, 3 * this.velocity.Length);
		fac *= len;
		if (this.velocity.Length < fac)
		{
			this.timer.Stop();
			return;
		}

		double temp = this.velocity.Length - fac;
		this.velocity.Normalize();
		this.velocity *= temp;
	}
}
