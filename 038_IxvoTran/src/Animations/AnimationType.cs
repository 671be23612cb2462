namespace IxvoTran.Animations
{
	/// <summary>
	/// Specifies the progress curve of an animation.
	/// </summary>
	public enum AnimationType
	{
		/// <summary>Progress grows evenly with time.</summary>
		Linear,
		/// <summary>Progress follows a power of time (Param is the exponent, 2 by default).</summary>
		Power,
		/// <summary>Progress follows an exponential curve (Param 10 by default).</summary>
		Exponential,
		/// <summary>Progress follows a quarter circle.</summary>
		Circular,
		/// <summary>Progress first draws back, then moves forward (Param 1.5 by default).</summary>
		BackBow,
		/// <summary>Progress bounces at the end.</summary>
		Bounce,
		/// <summary>Progress oscillates like a spring (Param 0.5 by default).</summary>
		Elastic,
		/// <summary>Progress comes from the CustomFunctionCallback.</summary>
		Custom
	}
}
