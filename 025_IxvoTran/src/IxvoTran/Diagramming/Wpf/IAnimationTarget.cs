using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies that a <see cref="DiagramItem"/> can be used
	/// as the source/target of animated links.
	/// </summary>
	interface IAnimationTarget
	{
		/// <summary>
		/// Updates binding points based on the specified vector offset.
		/// </summary>
		/// <param name="vector">The vector offset.</param>
		void Update(Vector vector);
	}
}
