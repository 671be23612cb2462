/*
 * Extends LayoutSettings with the surface type that SpringLayout3D uses for initial Z heights;
 * both constructors pass straight to the base.
 */
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;

internal class SurfaceLayoutSettings : LayoutSettings
{
	Surface surface;

	public SurfaceLayoutSettings()
		:base()
	{
	}

	public SurfaceLayoutSettings(int iterationCount, float nodeDistance, bool enableClusters, bool enableCooling)
		: base(iterationCount, nodeDistance, enableClusters, enableCooling)
	{
	}

	public Surface Surface3D
	{
		get { return surface; }
		set { surface = value; }
	}
}
