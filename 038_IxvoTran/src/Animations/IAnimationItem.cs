namespace IxvoTran.Animations
{
	/// <summary>
	/// An object that an <see cref="Animation"/> updates on each step.
	/// </summary>
	public interface IAnimationItem
	{
		/// <summary>
		/// Applies the animation's progress to the item.
		/// </summary>
		/// <param name="animation">The running animation.</param>
		/// <param name="animationDelta">The eased progress of the animation, from 0 to 1.</param>
		void UpdateAnimation(Animation animation, double animationDelta);
	}
}
