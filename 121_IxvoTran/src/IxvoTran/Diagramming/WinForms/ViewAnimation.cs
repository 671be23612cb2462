using System.Drawing;
using IxvoTran.Animations;
using IxvoTran.Common.WinForms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Base class related to view animation classes (like ZoomAnimation).
	/// </summary>
	public class ViewAnimation :
		Animation
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of the class.
		/// </summary>
		/// <param name="diagramView">Diagram view associated with
		/// this animation instance.</param>
		/// <param name="options">An AnimationOptions instance which
		/// defines the properties of the view animation.</param>
		public ViewAnimation(IZoomTarget diagramView, AnimationOptions options)
			: base(null, options)
		{
			// The base animation is given no target; the view is kept here instead.
			this.DiagramView = diagramView;
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets or sets the target DiagramView instance.
		/// </summary>
		public IZoomTarget DiagramView
		{
			get { return mDiagramView; }
			set { mDiagramView = value; }
		}

		#endregion

		#region internal

		/// <summary>
		/// Linear interpolation between FromValue and ToValue, for example 0.25 between (0,0) and
		/// (100,40) gives (25,10). Both values must be boxed PointF, otherwise the cast throws.
		/// </summary>
		internal PointF? InterpolatePosition(double animationDelta)
		{
			if ((Options.FromValue != null) && (Options.ToValue != null))
			{
				float delta = (float)animationDelta;
				PointF fromPoint = (PointF)Options.FromValue;
				PointF toPoint = (PointF)Options.ToValue;

				return new PointF(
					fromPoint.X + delta * (toPoint.X - fromPoint.X),
					fromPoint.Y + delta * (toPoint.Y - fromPoint.Y)
					);
			}

			// Null means one end of the animation has not been set.
			return null;
		}

		#endregion

		#region Variables

		IZoomTarget mDiagramView;

		#endregion
	}
}
