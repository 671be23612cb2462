using System;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using IxvoTran.Charting.Components;
#if !MAUI && !XAMARIN
using IxvoTran.Geometry.Geometry2D;
#endif

namespace IxvoTran.Charting
{
    /// <summary>
    /// Handles interactive rotation of a <see cref="PolarPlot"/> component.
    /// </summary>
    /// <remarks>
    /// 
    /// Applications can add additional effects when rotation occurs by handling
    /// the <see cref="PolarPlot.LayoutNotRequired"/> or <see cref="PolarPlot.Invalidated"/>
    /// events of the <see cref="PolarPlot"/> instance
    /// being rotated and by examining the <see cref="PolarPlot.StartAngle"/> 
    /// property.
    /// 
    /// </remarks>
    public class RotationController : PlotController
    {
        private bool enableAnimation;
        private float startAngle;
        /// <summary>
        /// Only one coasting animation at a time; a new press stops and discards the current one.
        /// </summary>
        private RotationAnimation animation;
        private VelocityTracker motion;
        private PointD lastPos;
        private double lastTime;

        /// <summary>
        /// Constructs a rotation controller instance.
        /// </summary>
        /// <param name="renderContext">A component is assigned when <see cref="OnMouseDown"/> is called.</param>
        public RotationController(RenderContext renderContext) : base(renderContext)
        {
            EnableAnimation = true;
            motion = new VelocityTracker();
        }

        /// <summary>
        /// Handles left mouse button down for this plot controller and
        /// starts a rotation interaction.
        /// </summary>
        /// <param name="x">Horizontal coordinate of the mouse position in the plot.</param>
        /// <param name="y">Vertical coordinate of the mouse position in the plot.</param>
        public override void OnMouseDown(double x, double y)
        {
            PolarPlot plot = this.Component as PolarPlot;
            if (plot == null)
                return;

			// The centre of rotation is the middle of the plot's actual size, in the same
			// coordinates as x and y.
			PointF center = new PointF((float)plot.ActualWidth / 2, (float)plot.ActualHeight / 2);
            
#if MAUI || XAMARIN
            double tmp1 = 0;
            double tmp2 = 0;
            IxvoTran.Geometry.CartesianToPolar(center, new PointD(x, y), ref tmp1, ref tmp2);
#else
            float tmp1 = 0;
            float tmp2 = 0;
            IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, new PointF((float)x, (float)y), ref tmp1, ref tmp2);
#endif
            // Stores the plot angle plus the pointer's polar angle at press, so OnMouseMove can
            // set StartAngle = startAngle - current angle and the plot turns by the pointer's
            // angular change from the press.
            startAngle = (float)(plot.StartAngle + tmp1);

            if (EnableAnimation)
            {
                if (animation != null)
                {
                    animation.Stop();
                    animation = null;
                }
                // The velocity history is reset so samples from an earlier drag do not affect this
                // one's release speed.
                motion.Reset();

                lastPos = new PointD(x, y);
                // Timestamps are DateTime ticks, in 100-nanosecond units, and sample times are
                // differences of these.
                lastTime = DateTime.Now.Ticks;
            }
        }

        /// <summary>Interactively rotates the plot based on new mouse position.</summary>
        public override void OnMouseMove(double x, double y)
        {
            PolarPlot plot = this.Component as PolarPlot;
            if (plot == null)
                return;

            PointF center = new PointF((float)plot.ActualWidth / 2, (float)plot.ActualHeight / 2);

#if MAUI || XAMARIN
            double tmp1 = 0;
            double tmp2 = 0;
            IxvoTran.Geometry.CartesianToPolar(center, new PointD(x, y), ref tmp1, ref tmp2);
#else
            float tmp1 = 0;
            float tmp2 = 0;
            IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, new PointF((float)x, (float)y), ref tmp1, ref tmp2);
#endif
            plot.StartAngle = (float)(startAngle - tmp1);
            // Rotation changes only the layout, so invalidating it makes the plot redraw at the
            // new angle.
            plot.InvalidateLayout();

            if (EnableAnimation)
            {
                // The sample is the screen-space pointer movement since the previous event, not
                // the angle change; the animation later turns its length into degrees.
                Vector delta = new Vector(x - lastPos.X, y - lastPos.Y);
                double time = DateTime.Now.Ticks - lastTime;

                lastTime = DateTime.Now.Ticks;
                lastPos = new PointD(x, y);

                motion.AddSample(delta, time);
            }
        }

        /// <summary>
        /// Ends current rotation interaction.
        /// </summary>
        /// <remarks>Rotation animation is started if applicable.</remarks>
        public override void OnMouseUp(double x, double y)
        {
            base.OnMouseUp(x, y);

            PolarPlot plot = this.Component as PolarPlot;
            if (plot == null)
                return;
            
			if (EnableAnimation)
            {
                // includes the last mouse movement before mouse up
                if (motion.CanCalculate)
                {
                    motion.AddSample(new Vector(x - lastPos.X, y - lastPos.Y),
                        DateTime.Now.Ticks - lastTime);
                    
                    Vector vector = motion.ComputeVelocity();
                    if (vector.Length > 0)
                    {
                        // The direction is fixed at start from the velocity vector compared with
                        // the vector toward the centre.
                        animation = new RotationAnimation(this, vector,
                            new PointD(plot.ActualWidth / 2, plot.ActualHeight / 2),
                            new PointD(x, y));

                        animation.StartTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Adds to the current StartAngle; called from the animation's timer.
        /// </summary>
        private void Rotate(double angle)
        {
            PolarPlot plot = this.Component as PolarPlot;
            if (plot == null)
                return;

            plot.StartAngle = plot.StartAngle + (float)angle;
            plot.InvalidateLayout();
        }

        /// <summary>
        /// Returns running rotation animation if any.
        /// </summary>
        public override ComponentAnimation GetRunningAnimation()
        {
            return animation;
        }

        /// <summary>
        /// Gets or sets whether to display motion effect.
        /// The effect appears after the mouse button is released
        /// upon completing interactive rotation.
        /// </summary>
        public bool EnableAnimation
        {
            get { return enableAnimation; }
            set { enableAnimation = value; }
        }
        
        class RotationAnimation : ComponentAnimation
        {
            public RotationAnimation(RotationController controller, Vector lastDelta,
                PointD center, PointD mousePos)
            {
                this.controller = controller;
                this.lastDelta = lastDelta;
                
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so Rotate and the
                // layout invalidation run off the UI thread.
                timer = new Timer(10);
                timer.AutoReset = true;
                timer.Elapsed += InterpolateStep;

                this.lastTime = DateTime.Now.Ticks;

                this.dscDirection = Vector.AngleBetween(lastDelta,
                    new Vector(center.X - mousePos.X, center.Y - mousePos.Y)) > 0;
            }

            public void StartTimer()
            {
                timer.Start();
            }

            public void Stop()
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }

            private void InterpolateStep(object sender, ElapsedEventArgs args)
            {
                // timer events have low precision, doubles added to the ticks
                // account for this
                double dt = (DateTime.Now.Ticks - lastTime) / 10000000.0;
                lastTime = DateTime.Now.Ticks;

                Vector delta = lastDelta;
                delta *= dt; 
                controller.Rotate(dscDirection ? delta.Length : -delta.Length);

                // Deceleration is at least 200 units per second, or three times the current speed
                // if larger, so fast flings slow down in proportion to their speed.
                double deceleration = Math.Max(200, lastDelta.Length * 3);
                deceleration *= dt;

                // Once the remaining speed is below this step's deceleration the timer stops; it
                // is not disposed here and the controller still holds the animation.
                if (lastDelta.Length < deceleration)
                  ((Timer)sender).Stop();
                else
                {
                    // The vector keeps its direction while its length falls by the deceleration.
                    // At speed 600 and dt 0.01, deceleration is 18 and the next speed is 582.
                    double time = lastDelta.Length - deceleration;
                    lastDelta.Normalize();
                    lastDelta *= time;
                }
            }

            Vector lastDelta;
            double lastTime;
            Timer timer;
            bool dscDirection;
            RotationController controller;
        }
	}
}
