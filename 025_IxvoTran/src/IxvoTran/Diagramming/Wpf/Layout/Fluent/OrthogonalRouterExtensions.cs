/*
 * Chainable setters for OrthogonalRouter: each method stores its argument in one router property
 * and hands back the same router, so several settings can be applied in one expression. The
 * generic methods return the caller's static type, which keeps a derived router's own extensions
 * reachable further down the chain. The non-generic ones return OrthogonalRouter.
 */
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class OrthogonalRouterExtensions
{
	/// <summary>
	/// Generic over T, so a call on a derived router still returns that derived type, for example
	/// router.BendDistance(10).PutEndPointsAtNodeBorders(true).
	/// </summary>
	public static T BendDistance<T>(this T orthogonalRouter, double value)
		where T : OrthogonalRouter
	{
		orthogonalRouter.BendDistance = value;
		return orthogonalRouter;
	}

	/// <summary>
	/// Not generic: after this call the chain's static type narrows to OrthogonalRouter, so putting
	/// it last in a chain keeps derived-type calls available before it.
	/// </summary>
	public static OrthogonalRouter GridSize(this OrthogonalRouter orthogonalRouter, double value)
	{
		orthogonalRouter.GridSize = value;
		return orthogonalRouter;
	}

	public static OrthogonalRouter RandomSeed(this OrthogonalRouter orthogonalRouter, int value)
	{
		orthogonalRouter.RandomSeed = value;
		return orthogonalRouter;
	}

	public static OrthogonalRouter Orientation(this OrthogonalRouter orthogonalRouter, Orientation value)
	{
		orthogonalRouter.Orientation = value;
		return orthogonalRouter;
	}

	public static OrthogonalRouter Direction(this OrthogonalRouter orthogonalRouter, Direction value)
	{
		orthogonalRouter.Direction = value;
		return orthogonalRouter;
	}

	public static OrthogonalRouter LayerDistance(this OrthogonalRouter orthogonalRouter, double value)
	{
		orthogonalRouter.LayerDistance = value;
		return orthogonalRouter;
	}

	public static OrthogonalRouter NodeDistance(this OrthogonalRouter orthogonalRouter, double value)
	{
		orthogonalRouter.NodeDistance = value;
		return orthogonalRouter;
	}

	public static T PutEndPointsAtNodeBorders<T>(this T orthogonalRouter, bool value)
		where T : OrthogonalRouter
	{
		orthogonalRouter.PutEndPointsAtNodeBorders = value;
		return orthogonalRouter;
	}

	/// <summary>
	/// The argument type is written with its namespace, IxvoTran.Diagramming.Wpf.Orientation, while
	/// Orientation(...) above uses the name as it resolves through the using directives.
	/// </summary>
	public static T StartOrientation<T>(this T orthogonalRouter, IxvoTran.Diagramming.Wpf.Orientation value)
		where T : OrthogonalRouter
	{
		orthogonalRouter.StartOrientation = value;
		return orthogonalRouter;
	}

	public static T EndOrientation<T>(this T orthogonalRouter, IxvoTran.Diagramming.Wpf.Orientation value)
		where T : OrthogonalRouter
	{
		orthogonalRouter.EndOrientation = value;
		return orthogonalRouter;
	}
}
}
