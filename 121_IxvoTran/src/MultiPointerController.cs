/*
 * Adapts list-based pointer input to two-pointer hooks. Each list handler passes only the first
 * two entries to the matching virtual method and does nothing when fewer than two pointers are
 * present. Subclasses therefore override OnTwoPointerDown, OnTwoPointerMove, OnTwoPointerUp and
 * OnCancel and always receive both pointers.
 */
using System.Collections.Generic;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Controllers;

/// <summary>
/// Base class for controllers that process input from two pointers.
/// </summary>
internal abstract class MultiPointerController : PointerController
{
	#region Constructor

	protected MultiPointerController()
	{
	}

	#endregion

	#region Overrides

	internal override void OnPointerDown(List<PointerInfo> pointers)
	{
		if (pointers.Count > 1)
			OnTwoPointerDown(pointers[0], pointers[1]);
	}

	internal override void OnPointerMove(List<PointerInfo> pointers)
	{
		if (pointers.Count > 1)
			OnTwoPointerMove(pointers[0], pointers[1]);
	}

	internal override void OnPointerUp(List<PointerInfo> pointers)
	{
		if (pointers.Count > 1)
			OnTwoPointerUp(pointers[0], pointers[1]);
	}

	/// <summary>
	/// This OnCancel overload calls the two-pointer OnCancel below, not itself, because the
	/// argument types differ.
	/// </summary>
	internal override void OnCancel(List<PointerInfo> pointers)
	{
		if (pointers.Count > 1)
			OnCancel(pointers[0], pointers[1]);
	}

	public override void DrawInteraction(IGraphics graphics)
	{
	}

	#endregion

	#region Two pointer handlers

	public virtual void OnTwoPointerDown(PointerInfo pointerA, PointerInfo pointerB)
	{
	}

	public virtual void OnTwoPointerMove(PointerInfo pointerA, PointerInfo pointerB)
	{
	}

	public virtual void OnTwoPointerUp(PointerInfo pointerA, PointerInfo pointerB)
	{
	}

	public virtual void OnCancel(PointerInfo pointerA, PointerInfo pointerB)
	{
	}

	#endregion
}
