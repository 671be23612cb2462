/*
 * Adapts the list-based hooks of the base controller to single-pointer handlers. Each list method
 * forwards only the first pointer to a virtual method that does nothing unless overridden.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Interaction
{
	public abstract class TouchController : BaseController
	{
		internal override void OnTouchDown(List<PointerInfo> touches)
		{
            // An empty list is ignored, and with several touches only the first is passed on, so
            // subclasses never see the others.
            if (touches.Count > 0)
                OnTouchDown(touches[0]);
		}

		internal override void OnTouchMove(List<PointerInfo> touches)
		{
            if (touches.Count > 0)
                OnTouchMove(touches[0]);
		}

		internal override void OnTouchUp(List<PointerInfo> touches)
		{
            if (touches.Count > 0)
                OnTouchUp(touches[0]);
		}

        internal override void OnCancel(List<PointerInfo> touches)
        {
            if (touches.Count > 0)
                OnCancel(touches[0]);
        }

		public virtual void OnTouchDown(PointerInfo info) { }

		public virtual void OnTouchMove(PointerInfo info) { }

		public virtual void OnTouchUp(PointerInfo info) { }

        public virtual void OnCancel(PointerInfo info) { }
	}
}
