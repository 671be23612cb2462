/*
 * Turns the base controller's list-based pointer overrides into four pair callbacks, Down, Move,
 * Up and Cancel, each given the first two pointers in list order. A list with fewer than two
 * entries produces no callback, and entries after the second are ignored. The pair methods are
 * empty virtuals, so a subclass overrides only the phases it needs and the rest do nothing.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	internal abstract class DualPointerController : PointerController
	{

		protected DualPointerController()
		{
		}

		internal override void MJ(List<PointerInfo> pointers)
		{
			// The check makes sure both pointers are present before forwarding to the pair overload.
			if (pointers.Count > 1)
			{
				OnPointerPairDown(pointers[0], pointers[1]);
			}
		}

		internal override void TJ(List<PointerInfo> pointers)
		{
			if (pointers.Count > 1)
			{
				OnPointerPairMove(pointers[0], pointers[1]);
			}
		}

		internal override void FJ(List<PointerInfo> pointers)
		{
			if (pointers.Count > 1)
			{
				OnPointerPairUp(pointers[0], pointers[1]);
			}
		}

		internal override void PJ(List<PointerInfo> pointers)
		{
			if (pointers.Count > 1)
			{
				OnPointerPairCancel(pointers[0], pointers[1]);
			}
		}

		public virtual void OnPointerPairDown(PointerInfo first, PointerInfo second)
		{
		}

		public virtual void OnPointerPairMove(PointerInfo first, PointerInfo second)
		{
		}

		public virtual void OnPointerPairUp(PointerInfo first, PointerInfo second)
		{
		}

		public virtual void OnPointerPairCancel(PointerInfo first, PointerInfo second)
		{
		}
	}
}
