namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The keyboard a key asks for state when it updates its appearance.
	/// </summary>
	public interface KeyboardState
	{
		/// <summary>
		/// Makes a layout ring key show the layout that its next press switches to.
		/// </summary>
		void UpdateLayoutRingKeyAppearance(LayoutRingKey layoutRingKey);
	}
}
