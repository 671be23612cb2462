namespace IxvoTran.Animations
{
	/// <summary>
	/// Called on each step of an <see cref="Animation"/> with its eased progress, from 0 to 1.
	/// </summary>
	public delegate void UpdateCallback(Animation animation, double animationDelta);

	/// <summary>
	/// The progress curve of an animation of type <see cref="AnimationType.Custom"/>: maps the
	/// elapsed fraction to progress.
	/// </summary>
	public delegate double CustomFunctionCallback(double value, double? param);
}
