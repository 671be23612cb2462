/*
 * Base for gestures that need two pointers. The list-based overrides pass the first two pointers
 * to the two-pointer hooks. They do nothing when fewer than two pointers are present. Pointers
 * beyond the second are ignored. Subclasses override only the hooks they need; the hooks here are
 * empty.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;

internal abstract class MultiPointerController : PointerController
{
	protected MultiPointerController()
	{
	}

	internal override void OnPointerDown(List<PointerInfo> infos) 
	{
		// For example, a list of three pointers calls OnTwoPointerDown(infos[0], infos[1]); a list
		// of one pointer calls nothing.
		if (infos.Count > 1) OnTwoPointerDown(infos[0], infos[1]);
	}

	internal override void OnPointerMove(List<PointerInfo> infos) 
	{
		if (infos.Count > 1) OnTwoPointerMove(infos[0], infos[1]);
	}

	internal override void OnPointerUp(List<PointerInfo> infos) 
	{
		if (infos.Count > 1) OnTwoPointerUp(infos[0], infos[1]);
	}

	internal override void OnCancel(List<PointerInfo> infos) 
	{
		if (infos.Count > 1) OnCancel(infos[0], infos[1]);
	}

	public virtual void OnTwoPointerDown(PointerInfo point1, PointerInfo point2) 
	{
	}

	public virtual void OnTwoPointerMove(PointerInfo point1, PointerInfo point2) 
	{
	}
	public virtual void OnTwoPointerUp(PointerInfo point1, PointerInfo point2) 
	{
	}
	public virtual void OnCancel(PointerInfo point1, PointerInfo point2) 
	{
	}
}
