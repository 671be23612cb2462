namespace IxvoTran.Animations
{
	/// <summary>
	/// Specifies how the progress curve of an animation is applied over time.
	/// </summary>
	public enum EasingType
	{
		/// <summary>The curve is applied as it is.</summary>
		EaseIn,
		/// <summary>The curve is applied in reverse.</summary>
		EaseOut,
		/// <summary>The curve is applied in the first half and reversed in the second.</summary>
		EaseInOut,
		/// <summary>The reversed curve is applied in the first half and the curve in the second.</summary>
		EaseOutIn
	}
}
