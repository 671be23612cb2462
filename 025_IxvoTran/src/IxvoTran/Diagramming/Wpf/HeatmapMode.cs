using System;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies which metrics a heatmap displays.
	/// </summary>
	[Flags]
	public enum HeatmapMode
	{
		None = 0,
		ActivityLevel = 1,
		BetweennessCentrality = 2,
		FanInFanOut = 4,
		ArticulationPoints = 8,
		/// <summary>
		/// AllTopology is 14 = 2 | 4 | 8, every flag except ActivityLevel; All is 15.
		/// </summary>
		AllTopology = 14,
		All = 15
	}
}
