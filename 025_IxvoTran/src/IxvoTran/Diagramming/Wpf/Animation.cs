/*
 * Moves a target in steps that shrink over time: a dispatcher timer ticks about every 10 ms,
 * passes the target the current velocity times the elapsed seconds, then reduces the velocity's
 * length until it runs out and the timer stops itself.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace IxvoTran.Diagramming.Wpf
{
    class Animation
    {
        public Animation(IAnimationTarget target, Vector dir)
        {
            this.target = target;
            this.dir = dir;
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromMilliseconds(10);
            this.timer.Tick += OnTick;

            // Set in the constructor, so the first tick measures the time since construction, not
            // since Start.
            this.previousTime = DateTime.Now.Ticks;

            this.dvalue = new Vector(dir.X, dir.Y);
        }

        public void Start()
        {
            this.timer.Start();
        }

        public void Stop()
        {
            this.timer.Stop();
            this.timer = null;
        }

        private void OnTick(object sender, EventArgs e)
        {
            // DateTime ticks are 100 ns units, so dividing by 10,000,000 gives seconds.
            double time = (DateTime.Now.Ticks - previousTime) / 10000000.0;
            this.previousTime = DateTime.Now.Ticks;
            Vector direction = this.dir * time;

            this.target.Update(direction);

            // Deceleration per second is at least 200, or three times the speed if that is larger;
            // for a speed of 1000 and a 10 ms tick, the speed drops by 30 to 970.
            double dec = System.Math.Max(200, 3.0 * this.dir.Length);
            dec *= time;
            // Stopping here keeps the subtraction below from going negative and reversing the
            // direction.
            if (this.dir.Length < dec)
            {
                this.timer.Stop();
                return;
            }

            var newLength = this.dir.Length - dec;
            this.dir.Normalize();
            this.dir *= newLength;
        }

        private IAnimationTarget target;
        private Vector dir;
        private DispatcherTimer timer;
        private double previousTime;

        private Vector dvalue;
    }
}
