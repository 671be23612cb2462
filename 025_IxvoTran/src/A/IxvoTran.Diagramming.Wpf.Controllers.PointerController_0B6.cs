using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	/// <summary>
	/// Base for gestures that use two pointers; the list-based entry points forward to the pair
	/// overloads.
	/// </summary>
	internal abstract class DualPointerController : PointerController
	{

		protected DualPointerController()
		{
		}

		internal override void MJ(List<PointerInfo> pointers)
		{
			// The check only rules out an empty list; a list with a single pointer still reaches
			// pointers[1] and throws.
			if (pointers.Count > 0)
			{
				OnPointerPairDown(pointers[0], pointers[1]);
			}
		}

		internal override void TJ(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
			{
				OnPointerPairMove(pointers[0], pointers[1]);
			}
		}

		internal override void FJ(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
			{
				OnPointerPairUp(pointers[0], pointers[1]);
			}
		}

		internal override void PJ(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
			{
				OnPointerPairCancel(pointers[0], pointers[1]);
			}
		}

		/// <summary>
		/// Each pair hook is empty by default, so subclasses override only the phases they need.
		/// </summary>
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
