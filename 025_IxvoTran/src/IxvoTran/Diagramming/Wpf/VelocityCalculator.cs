namespace IxvoTran.Diagramming.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Estimates drag velocity from the most recent movements, keeping at most sampleSize of them
    /// (five by default).
    /// </summary>
    class VelocityCalculator
    {
        public VelocityCalculator()
            : this(5)
        {
        }

        public VelocityCalculator(int sampleSize)
        {
            this.sampleSize = sampleSize;
            this.samples = new List<Pair<Vector, double>>();
        }

        public void Reset()
        {
            this.samples.Clear();
        }

        public void AddSample(Vector movement, double time)
        {
            // Non-positive intervals are dropped, so sumTime in Calculate stays positive.
            if (time <= 0)
                return;

            // A near-zero movement adds its time to the last sample instead of becoming a sample.
            // With no samples yet, it is discarded.
            if (System.Math.Abs(movement.Length) < VelocityCalculator.Epsilon)
            {
                if (this.samples.Count > 0)
                    this.samples[this.samples.Count - 1].Second += time;

                return;
            }

            if (this.samples.Count == this.sampleSize)
            {
                // remove oldest sample
                this.samples.RemoveAt(0);
            }
            this.samples.Add(new Pair<Vector, double>(movement, time));
        }

        // Calculates the velocity
        public Vector Calculate()
        {
            if (!this.CanCalculate)
                return new Vector();

            var sumTime = this.samples.Sum((s) => s.Second);
            var velocity = new Vector();

            // multiply every movement by a number which is proportional to
            // the time of the interval this sample represents and to the position
            // it has in the samples colleciton.
            // for example: movement 20px made over 200ms is more significant than
            // movemnet of 40px made in 500ms and 'older' that the 20px movement.
            for (int i = 0; i < this.samples.Count; ++i)
            {
                var sample = this.samples[i];
                var movement = sample.First;
                // The sample's own time cancels out, so the length is scaled by (i + 1) / Count *
                // 10000000 / sumTime, and newer samples weigh more. Example: two same-direction
                // samples with sumTime 2,000,000, older 10 and newer 20, give 25 + 100 = 125.
                var timeTakenModifier =
                    movement.Length
                    * (1.0 / this.samples.Count)
                    * (i + 1)
                    * (sample.Second / sumTime);

                // normalize modifier to make it comparable to the weights of
                // other samples
                timeTakenModifier /= (sample.Second / 10000000.0);

                movement.Normalize();
                movement *= timeTakenModifier;
                velocity += movement;
            }

            return velocity;
        }

        public bool CanCalculate
        {
            get { return this.samples.Count > 0; }
        }

        private int sampleSize;
        private List<Pair<Vector, double>> samples;

        private static readonly double Epsilon = 0.000001;
    }
}
