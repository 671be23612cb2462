namespace Drarotro.Look.Constants
{
	public enum DrawRelationship
	{
		/// <summary>
		/// Explicit values keep stored settings stable if members are reordered.
		/// </summary>
		AllRelationships=0,
		DrivingRelationshipsOnly=1
	}
}
