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
            // Events carrying fewer than two pointers are ignored.
            if (pointers.Count > 1)
                OnTouchDown(pointers[0], pointers[1]);
        }

        internal override void OnPointerMove(
            List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
                OnTouchMove(pointers[0], pointers[1]);
        }

       internal override void OnPointerUp(
            List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
                OnTouchUp(pointers[0], pointers[1]);
        }

        internal override void OnCancel(
            List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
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
