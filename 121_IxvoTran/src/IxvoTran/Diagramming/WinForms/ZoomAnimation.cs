using IxvoTran.Diagramming;
using IxvoTran.Animations;
using IxvoTran.Common.WinForms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents an animation that animates the zoom level of a DiagramView.
	/// </summary>
	public class ZoomAnimation :
		ViewAnimation
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of the class.
		/// </summary>
		/// <param name="options">An AnimationOptions instance which
		/// defines the properties of the zoom animation.</param>
		public ZoomAnimation(AnimationOptions options)
			: base(null, options)
		{
		}

		/// <summary>
		/// Creates an instance of the class.
		/// </summary>
		/// <param name="diagramView">Diagram view associated with
		/// this animation instance.</param>
		/// <param name="options">An AnimationOptions instance which
		/// defines the properties of the zoom animation.</param>
		public ZoomAnimation(IZoomTarget diagramView, AnimationOptions options)
			: base(null, options)
		{
			// The view is assigned after the base constructor runs, so the base always sees a null
			// view.
			this.DiagramView = diagramView;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Changes the zoom level.
		/// </summary>
		/// <param name="animationDelta">Animation delta.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			if (this.DiagramView != null)
			{
				// A missing start value is taken from the view's current zoom the first time this
				// runs, so the animation starts from where the view is.
				if (Options.FromValue == null)
					Options.FromValue = this.DiagramView.GetZoomLevel();

				// With no target value the animation keeps ticking but the zoom is never changed.
				if (Options.ToValue != null)
					this.DiagramView.SetZoomLevel(FloatValue(animationDelta));
			}
		}

		#endregion
	}
}
