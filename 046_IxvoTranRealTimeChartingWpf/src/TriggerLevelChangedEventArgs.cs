/*
 * Event arguments that carry a trigger level as a double; the level is set at construction and can
 * still be changed afterwards.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	using System;

  public class TriggerLevelChangedEventArgs : EventArgs
  {
    public TriggerLevelChangedEventArgs(double newLevel)
    {
      NewTriggerLevel = newLevel;
    }

    public double NewTriggerLevel { get; set; }
  }
}
