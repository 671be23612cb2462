using System.Collections.Generic;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// PointerController and SinglePointerController stand in no WPF copy (the WinForms ones are
	// 121's); written from the WPF controllers (Controllers/*) that derive from them and from the
	// input dispatcher that drives them.
	/// <summary>
	/// Handles the pointer (mouse and touch) events of one user interaction with the diagram, such
	/// as drawing a node or moving a link end.
	/// </summary>
	/// <remarks>This is an internal mechanism that handles all mouse and touch events of a diagram.</remarks>
	public abstract class PointerController
	{
		/// <summary>Called when the pointers of the interaction go down.</summary>
		internal virtual void OnPointerDown(List<PointerInfo> pointers)
		{
		}

		/// <summary>Called when a pointer of the interaction moves.</summary>
		internal virtual void OnPointerMove(List<PointerInfo> pointers)
		{
		}

		/// <summary>Called when a pointer of the interaction is released.</summary>
		internal virtual void OnPointerUp(List<PointerInfo> pointers)
		{
		}

		/// <summary>Called when the interaction is cancelled.</summary>
		internal virtual void OnCancel(List<PointerInfo> pointers)
		{
			cancelled = true;
		}

		/// <summary>Called for a short tap of gesture controllers.</summary>
		internal virtual void OnTap(List<PointerInfo> pointers)
		{
		}

		/// <summary>Called for a press of gesture controllers.</summary>
		internal virtual void OnPress(List<PointerInfo> pointers)
		{
		}

		/// <summary>Called for a drag of gesture controllers.</summary>
		internal virtual void OnDrag(List<PointerInfo> pointers)
		{
		}

		/// <summary>Called for a release of gesture controllers.</summary>
		internal virtual void OnRelease(List<PointerInfo> pointers)
		{
		}

		/// <summary>
		/// Returns whether the interaction would be accepted at the current pointer position.
		/// </summary>
		public virtual bool Validate()
		{
			return valid;
		}

		/// <summary>
		/// Returns the cursor shown while the interaction would be refused.
		/// </summary>
		public virtual CursorHint DisallowCursor()
		{
			return CursorHint.Disallow;
		}

		/// <summary>
		/// Returns whether the interaction should end because a validation handler cancelled the
		/// drag.
		/// </summary>
		internal virtual bool ShouldCancelDrag()
		{
			return false;
		}

		/// <summary>
		/// Returns the object that becomes the target of the interaction instead of the pointed
		/// one, or null to keep it.
		/// </summary>
		internal virtual object OverrideTarget()
		{
			return null;
		}

		/// <summary>
		/// Returns whether the view scrolls when the pointer nears its edge during the
		/// interaction.
		/// </summary>
		internal virtual bool SupportsAutoScroll()
		{
			return false;
		}

		/// <summary>
		/// Draws feedback of the interaction over the diagram.
		/// </summary>
		public virtual void DrawInteraction(DrawingContext graphics)
		{
		}

		/// <summary>
		/// Gets whether the interaction was cancelled.
		/// </summary>
		internal bool IsCancelled()
		{
			return cancelled;
		}

		/// <summary>
		/// Gets or sets whether the interaction was cancelled, by the dispatcher or by the
		/// controller itself.
		/// </summary>
		protected bool Cancelled
		{
			get { return canceled || cancelled; }
			set { canceled = value; }
		}

		/// <summary>
		/// Gets or sets whether the pointers have moved since the interaction started.
		/// </summary>
		protected bool Moved
		{
			get { return moved; }
			set { moved = value; }
		}

		internal bool valid = true;
		internal bool cancelled;
		private bool moved;

		/// <summary>Set when the controller cancels the interaction.</summary>
		protected bool canceled;

		/// <summary>Set once the pointers have moved and the interaction has been validated.</summary>
		protected bool validated;
	}

	/// <summary>
	/// Intermediate class that maps the list-based pointer events of PointerController to the
	/// first pointer, for interactions driven by one pointer.
	/// </summary>
	public abstract class SinglePointerController : PointerController
	{
		internal override void OnPointerDown(List<PointerInfo> all)
		{
			if (all.Count > 0)
				OnPointerDown(all[0]);
		}

		internal override void OnPointerMove(List<PointerInfo> all)
		{
			if (all.Count > 0)
				OnPointerMove(all[0]);
		}

		internal override void OnPointerUp(List<PointerInfo> all)
		{
			if (all.Count > 0)
				OnPointerUp(all[0]);
		}

		internal override void OnCancel(List<PointerInfo> all)
		{
			base.OnCancel(all);
			if (all.Count > 0)
				OnCancel(all[0]);
		}

		/// <summary>Called when the pointer goes down.</summary>
		public virtual void OnPointerDown(PointerInfo pointer)
		{
			canceled = false;
			validated = false;
		}

		/// <summary>Called when the pointer moves.</summary>
		public virtual void OnPointerMove(PointerInfo pointer)
		{
		}

		/// <summary>Called when the pointer is released.</summary>
		public virtual void OnPointerUp(PointerInfo pointer)
		{
		}

		/// <summary>Called when the interaction is cancelled.</summary>
		public virtual void OnCancel(PointerInfo pointer)
		{
			canceled = true;
		}

		/// <summary>
		/// Returns whether the controller drags an adjustment handle of an item.
		/// </summary>
		internal virtual bool IsItemHandle()
		{
			return false;
		}

	}
}
