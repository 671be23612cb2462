/// <summary>
/// Supplies the fixed 0.01 tolerance used by RectGeometry.
/// </summary>
static class Tolerance {
	public static double Epsilon {
		get { return 0.01; }
	}
}
