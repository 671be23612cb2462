#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	/// <summary>
	/// Specifies a user interaction (such as panning the map or selecting elements).
	/// </summary>
	public enum Behavior
	{
		/// <summary>
		/// Map panning.
		/// </summary>
		Pan,

		/// <summary>
		/// Element selecting.
		/// </summary>
		Select
	}

	/// <summary>
	/// Specifies one of the mouse buttons.
	/// </summary>
	public enum MouseButton
	{
		/// <summary>
		/// none
		/// </summary>
		None = 0,

		/// <summary>
		/// Specifies the left mouse button.
		/// </summary>
		Left = 0x00100000,
		
		/// <summary>
		/// Specifies the right mouse button.
		/// </summary>
		Right = 0x00200000,
		
		/// <summary>
		/// Specifies the middle mouse button.
		/// </summary>
		Middle = 0x00400000,
		
		/// <summary>
		/// Specifies the first extended mouse (X) button.
		/// </summary>
		XButton1 = 0x00800000,
		
		/// <summary>
		/// Specifies the second extended mouse (X) button.
		/// </summary>
		XButton2 = 0x01000000
	}
}
