using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		/// <summary>
		/// The members of Diagram.WorkersAndEnumerators.cs's LinkRectEnumerable that stand nowhere: the current link,
		/// Reset, GetEnumerator and the disposal of the links enumerator, written after the same
		/// members of the other enumerators beside it (ItemsAtPointEnumerator and its kin).
		/// </summary>
		private sealed partial class LinkRectEnumerable
		{
			private void DisposeInner()
			{
				state = -1;
				if (innerEnumerator != null)
					innerEnumerator.Dispose();
			}

			DiagramLink IEnumerator<DiagramLink>.Current
			{
				[DebuggerHidden]
				get { return current; }
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get { return current; }
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			[DebuggerHidden]
			IEnumerator<DiagramLink> IEnumerable<DiagramLink>.GetEnumerator()
			{
				LinkRectEnumerable enumerator;
				if (state == -2 && threadId == Environment.CurrentManagedThreadId)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new LinkRectEnumerable(0) { Owner = Owner };
				}
				enumerator.rect = Rect;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<DiagramLink>)this).GetEnumerator();
			}
		}
	}
}
