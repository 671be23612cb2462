/*
 * Defines the base of every touch controller. Four abstract hooks take the list of active pointers
 * for down, move, up and cancel. Drawing, cursor and activity queries have defaults that do
 * nothing or return null or false, and subclasses may override them.
 */
using IxvoTran.Diagramming.Manipulators;
using System.Collections.Generic;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public abstract class BaseController
	{
		internal abstract void OnTouchDown(List<PointerInfo> touches);

		internal abstract void OnTouchMove(List<PointerInfo> touches);

		internal abstract void OnTouchUp(List<PointerInfo> touches);

		internal abstract void OnCancel(List<PointerInfo> touches);

        public virtual void DrawInteraction(Drawing.IGraphics graphics)
        { }

        internal virtual object GetCursor()
        {
            return null;
        }

        internal bool IsCompleted()
        {
            return false;
        }

        internal virtual bool IsActive()
        {
            return false;
        }
    }
}
