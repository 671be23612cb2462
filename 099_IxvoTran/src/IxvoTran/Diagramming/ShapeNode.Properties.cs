/*
 * Holds a shape node's settings as plain fields. FreeResources runs the base cleanup first, then
 * drops any background image.
 */
using System.Drawing;

using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	public class ShapeNodeProperties : DiagramNodeProperties
	{
		public float ShapeOrientation;
		public Shape Shape;
		public bool Transparent;
		public bool UsePolyTextLt;
		
		internal bool ShowHandles;
		public bool RotateText;

		internal bool LockAspectRatio;
		public bool AllowFlip;

		public bool FlipX, FlipY;

		internal Image BackgroundImage;
		internal ImageAlign BackgroundImageAlign;

		public override void FreeResources()
		{
			base.FreeResources();

			// Garbage collection is forced only when an image was held, so later calls skip it.
			if (BackgroundImage != null)
			{
				BackgroundImage = null;
				Utilities.CollectGarbage();
			}
		}

		internal Thickness? TextMargin;
	}
}
