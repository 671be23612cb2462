/*
 * Pans a map target with a velocity that decays over time, driven by a repeating 10 ms timer. Each
 * tick measures the real elapsed seconds, pans by velocity times those seconds, then lowers the
 * speed while keeping direction, stopping the timer once the slowdown would exceed the remaining
 * speed.
 */
using System;
using System.Timers;
using IxvoTran.Mapping;

internal class InertiaAnimator
{
  private IMapPannable target;
  private Vector velocity;
  private System.Timers.Timer timer;
  private double lastTicks;
  private Vector initialVelocity;

  public InertiaAnimator(IMapPannable target, Vector velocity)
  {
    this.target = target;
    this.velocity = velocity;
    timer = new System.Timers.Timer(10.0);
    timer.AutoReset = true;
    timer.Elapsed += OnTimerElapsed;
    lastTicks = DateTime.Now.Ticks;
    initialVelocity = new Vector(velocity.X, velocity.Y);
  }

  public void Start()
  {
    timer.Start();
  }

  public void Stop()
  {
    timer.Stop();
    timer.Dispose();
    timer = null;
  }

  private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
  {
    // DateTime ticks are 100 ns units, so 10,000,000 make one second; for example, 100,000 ticks
    // gives 0.01 s.
    double seconds = (DateTime.Now.Ticks - lastTicks) / 10000000.0;
    lastTicks = DateTime.Now.Ticks;
    Vector step = velocity;
    step *= seconds;
    target.Pan(step);
    // Deceleration is at least 200 per second squared and grows with speed. For example, at speed
    // 1000 over 0.01 s the slowdown is 30, leaving speed 970.
    double deceleration = Math.Max(200.0, 3.0 * velocity.Length);
    double slowdown = deceleration * seconds;
    if (velocity.Length < slowdown)
    {
      ((System.Timers.Timer)sender).Stop();
    }
    else
    {
      double speed = velocity.Length - slowdown;
      velocity.Normalize();
      velocity *= speed;
    }
  }
}
