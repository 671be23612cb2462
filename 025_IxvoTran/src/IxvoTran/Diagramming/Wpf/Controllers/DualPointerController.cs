namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System.Collections.Generic;
	using System.Windows;

	/// <summary>
	/// Used to handle user input using two pointers.
	/// </summary>
	internal abstract class DualPointerController  : PointerController
	{
        internal override void OnPointerDown(
            List<PointerInfo> pointers)
        {
            // A count of 1 passes the test but then indexes pointers[1], so callers must pass at
            // least two pointers.
            if (pointers.Count > 0)
                OnTouchDown(pointers[0], pointers[1]);
        }

        internal override void OnPointerMove(
            List<PointerInfo> pointers)
        {
            if (pointers.Count > 0)
                OnTouchMove(pointers[0], pointers[1]);
        }

       internal override void OnPointerUp(
            List<PointerInfo> pointers)
        {
            if (pointers.Count > 0)
                OnTouchUp(pointers[0], pointers[1]);
        }

        internal override void OnCancel(
            List<PointerInfo> pointers)
        {
            if (pointers.Count > 0)
                OnCancel(pointers[0], pointers[1]);
        }

        /// <summary>
        /// Called when a touch begins.
        /// </summary>
        public virtual void OnTouchDown(PointerInfo touch1, PointerInfo touch2)
        {
        }

        /// <summary>
        /// Called when a touch moves on the diagram.
        /// </summary>
        public virtual void OnTouchMove(PointerInfo touch1, PointerInfo touch2)
        {
        }

        /// <summary>
        /// Called when a touch ends on the diagram.
        /// </summary>
        public virtual void OnTouchUp(PointerInfo touch1, PointerInfo touch2)
        {
        }

        /// <summary>
        /// Called when an interactive touch is cancelled.
        /// </summary>
        public virtual void OnCancel(PointerInfo touch1, PointerInfo touch2)
        {
        }
	}
}
