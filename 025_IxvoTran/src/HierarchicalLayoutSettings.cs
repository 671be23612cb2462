/*
 * Options for the layered engine: vertical by default, with 150 units between levels, which the
 * engine narrows to float.
 */
using IxvoTran.Diagramming;

internal class HierarchicalLayoutSettings
{
	private Orientation2 orientation;

	public Orientation2 Orientation
	{
		get
		{
			return orientation;
		}
		set
		{
			orientation = value;
		}
	}

	private double levelDistance;

	public double LevelDistance
	{
		get
		{
			return levelDistance;
		}
		set
		{
			levelDistance = value;
		}
	}

	public HierarchicalLayoutSettings()
	{
		orientation = Orientation2.Vertical;
		levelDistance = 150.0;
	}
}
