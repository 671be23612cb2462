using System.Collections.Generic;

using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Intermediate class that implements all abstract methods both on single
	/// pointer and on all pointers, both versions call the same handler method.
	/// </summary>
	public abstract class SinglePointerController : PointerController
	{
		/// <summary>
		/// The list may hold several pointers, but only the first one is forwarded; an empty list
		/// is ignored, so no handler runs.
		/// </summary>
		internal override void OnPointerDown(List<PointerInfo> all)
		{

			if (all.Count > 0)
			{
				OnPointerDown(all[0]);
			}
		}

		/// <summary>
		/// Later pointers in the list never reach the single-pointer handlers, even if the first
		/// one stays still.
		/// </summary>
		internal override void OnPointerMove(List<PointerInfo> all)
		{

			if (all.Count > 0)
			{
				OnPointerMove(all[0]);
			}
		}

		internal override void OnPointerUp(List<PointerInfo> all)
		{

			if (all.Count > 0)
			{
				OnPointerUp(all[0]);
			}
		}

		/// <summary>
		/// A cancel with an empty list does not set the cancelled flag, because the single-pointer
		/// overload is never called.
		/// </summary>
		internal override void OnCancel(List<PointerInfo> all)
		{

			if (all.Count > 0)
			{
				OnCancel(all[0]);
			}
		}

		/// <summary>
		/// Sent when the topmost pointer was pressed down.
		/// </summary>
		/// <param name="pointer">The pointer that went down.</param>
		public virtual void OnPointerDown(PointerInfo pointer)
		{
		}

		/// <summary>
		/// Sent when the topmost pointer moves.
		/// </summary>
		/// <param name="pointer">The pointer that moved.</param>
		public virtual void OnPointerMove(PointerInfo pointer)
		{
		}

		/// <summary>
		/// Sent when the topmost pointer was released.
		/// </summary>
		/// <param name="pointer">The pointer that went up.</param>
		public virtual void OnPointerUp(PointerInfo pointer)
		{
		}

		/// <summary>
		/// Sent when the interaction was invalidated, e.g. when the pointer got
		/// captured by the operating system for some reason.
		/// </summary>
		/// <param name="pointer">The pointer.</param>
		public virtual void OnCancel(PointerInfo pointer)
		{

			// Overrides must call the base method, or this flag stays false after a cancel.
			cancelled = true;
		}
	}

	/// <summary>
	/// Represents a diagram interaction.
	/// </summary>
	/// <remarks>This is an internal mechanism that handles all mouse and touch events of a diagram.</remarks>
	public abstract class PointerController
	{

		internal abstract void OnPointerDown(List<PointerInfo> pointers);

		internal abstract void OnPointerMove(List<PointerInfo> pointers);

		internal abstract void OnPointerUp(List<PointerInfo> pointers);

		internal abstract void OnCancel(List<PointerInfo> pointers);

		/// <summary>
		/// Should return true if the current ongoing interaction is valid and failing the operation would make
		/// the controller stop. False to force cancel.
		/// </summary>
		/// <returns></returns>
		public virtual bool Validate()
		{
			// The base result only reflects the valid field; overrides that add checks should
			// still honour it.
			return valid;
		}

		/// <summary>
		/// Determines which hint should be hiden during the interaction.
		/// </summary>
		/// <returns>The hint that should be hidden.</returns>
		public virtual CursorHint DisallowCursor()
		{

			return CursorHint.Default;
		}

		/// <summary>
		/// Allows the controller to render visual helpers before the actual diagram drawing happens.
		/// </summary>
		/// <param name="graphics">The drawing context to use.</param>
		public virtual void DrawInteraction(IGraphics graphics)
		{
		}

		internal virtual object GetInteractionState()
		{
			return null; // intendedly empty
		}

		/// <summary>
		/// This always returns false and does not read the cancelled field set by OnCancel.
		/// </summary>
		internal bool IsCancelled()
		{

			return false;
		}

		/// <summary>
		/// False by default; a controller that handles more than one pointer at a time must
		/// override this.
		/// </summary>
		internal virtual bool SupportsMultiplePointers()
		{

			return false;
		}

		/// <summary>
		/// Starts true, so a new controller counts as valid until something clears this flag.
		/// </summary>
		internal bool valid = true;
		internal bool cancelled;
	}
}
