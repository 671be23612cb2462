/// <summary>
/// Holds the one non-link child and up to two link children of a junction.
/// </summary>
class JunctionParts
{
	public LayoutItem Main;
	public LayoutItem SecondConnector;
	public LayoutItem FirstConnector;
}
