/*
 * Route step kinds: five ways to advance, five alignment targets, then left and right turns.
 */
namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Identifies route step kinds.
	/// </summary>
	public enum RouteStepKind
	{
		AdvanceRelative = 0,
		AdvanceAbsolute = 1,
		AdvancePreferred = 2,
		AdvanceDest = 3,
		AdvanceRemaining = 4,
		AlignToOrigin = 5,
		AlignToDestination = 6,
		AlignToStart = 7,
		AlignToEnd = 8,
		AlignToFarBorder = 9,
		TurnLeft = 10,
		TurnRight = 11
	}
}
