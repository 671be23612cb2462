namespace IxvoTran.Layout.Layout3D
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/Layout3D/Surface.cs (other platform's copy).
	/// <summary>
	/// Specifies surfaces for 3D layout.
	/// </summary>
	public enum Surface
	{
		Sphere = 0,
		Cone = 1,
		Cylinder = 2,
		/// <summary>
		/// Unspecified is 3, so default(Surface) is Sphere, not Unspecified.
		/// </summary>
		Unspecified = 3
	}
}
