/// <summary>
/// Layout values for one vertex; each new instance takes the next number from a static counter
/// shared by all instances as its InstanceId.
/// </summary>
internal class LayoutData {
	internal int Layer;
	internal int Rank;

	internal double Weight;
	internal double Depth;
	internal double Span;
	internal double Offset;

	internal int Slot;
	internal int Lane;

	internal double GridPosition;

	internal bool IsLocked;
	internal long InstanceId;
	private static long nextInstanceId;

	public LayoutData() {
		InstanceId = nextInstanceId++;
	}
}
