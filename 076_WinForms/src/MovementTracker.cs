/*
 * Keeps up to a set number of recent movement offsets (5 by default), each with its duration in
 * ticks, and turns them into a velocity. AddSample ignores non-positive times and drops the oldest
 * sample when full. It folds zero-length offsets into the previous sample's duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Mapping;

internal class MovementTracker
{
  private int capacity;
  private List<Pair<Vector, double>> samples;
  private static readonly double Epsilon = 1E-06;

  public MovementTracker()
    : this(5)
  {
  }

  public MovementTracker(int capacity)
  {
    this.capacity = capacity;
    samples = new List<Pair<Vector, double>>();
  }

  public void Reset()
  {
    samples.Clear();
  }

  public void AddSample(Vector offset, double time)
  {
    if (time <= 0.0)
      return;
    if (samples.Count == capacity)
      samples.RemoveAt(0);
    if (Math.Abs(offset.Length) < Epsilon)
    {
      if (samples.Count <= 0)
        return;
      samples[samples.Count - 1].Second += time;
    }
    else
      samples.Add(new Pair<Vector, double>(offset, time));
  }

  public Vector Calculate()
  {
    if (!CanCalculate)
      return new Vector();
    double totalTime = samples.Sum(c => c.Second);
    for (int index = 0; index < samples.Count; ++index)
    {
      Pair<Vector, double> sample = samples[index];
      Vector first = sample.First;
      // The weight is (index+1)/count times this sample's share of the total time. With two
      // equal-length samples, the first gets 0.25 and the second 0.5, so later movement counts
      // more.
      double weightedLength = first.Length * (1.0 / samples.Count) * (index + 1) * sample.Second / totalTime;
      double speed = weightedLength / (sample.Second / 10000000.0);
      first.Normalize();
      first *= speed;
      // Each stored vector is replaced in place, so a second call starts from the already-scaled
      // vectors.
      sample.First = first;
    }
    Vector vector = samples[0].First;
    for (int index = 1; index < samples.Count; ++index)
      vector += samples[index].First;
    return vector;
  }

  public bool CanCalculate => samples.Count > 0;
}
