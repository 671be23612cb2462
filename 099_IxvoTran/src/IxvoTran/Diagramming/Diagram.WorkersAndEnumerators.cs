/*
 * Provides Diagram's private helpers for ordering items, relaying persistence calls, awaiting
 * layout arrangement and answering lazy item queries. DiagramItemComparer orders items back to
 * front by layer and depth. The query enumerators pass spatial-index results through that
 * comparer, ascending or descending. When EnableSpatialIndex is off, they walk the owner's item or
 * link lists instead. Each query enumerator calls UpdateSpatialIndex on its first MoveNext, so the
 * index is refreshed when enumeration starts, not when the query object is built. Each worker
 * class pairs a target diagram with an owner, sending tag or instantiate events to the owner's
 * On... methods and making one save or load call on the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;

namespace IxvoTran.Diagramming
{
	public partial class Diagram : DiagramBase, IItemFactory, IPersists
	{
		private partial class DiagramItemComparer : IComparer<DiagramItem>
		{
			/// <summary>
			/// Items in the same layer are ordered by their own ZIndex, then by UniqueId. Items in
			/// different layers are ordered by their layer's ZIndex, then by layer index.
			/// Out-of-range layer indices are handled before any lookup, so diagram.Layers is never
			/// indexed with a bad value.
			/// </summary>
			public int Compare(DiagramItem a, DiagramItem b)
			{
				// Reference equality returns 0 at once, so comparing an item with itself reads no
				// properties.
				if (a == b)
				{
					return 0;
				}
				DiagramItem firstItem = a;
				DiagramItem secondItem = b;
				int firstLayerIndex = firstItem.LayerIndex;
				int secondLayerIndex = secondItem.LayerIndex;
				// A matching index covers out-of-range values too, so two items both on LayerIndex
				// -1 are still ordered by ZIndex and then UniqueId.
				if (firstLayerIndex == secondLayerIndex)
				{
					if (firstItem.ZIndex != secondItem.ZIndex)
					{
						return firstItem.ZIndex.CompareTo(secondItem.ZIndex);
					}
					return firstItem.UniqueId.CompareTo(secondItem.UniqueId);
				}
				// An index is valid only in 0..Layers.Count-1; with 3 layers, both -1 and 3 are
				// invalid.
				bool firstLayerValid = firstLayerIndex >= 0 && firstLayerIndex < diagram.Layers.Count;
				bool secondLayerValid = secondLayerIndex >= 0 && secondLayerIndex < diagram.Layers.Count;
				if (!firstLayerValid && !secondLayerValid)
				{
					return firstLayerIndex.CompareTo(secondLayerIndex);
				}
				// An invalid index is ranked against 0 instead of against the other item's layer.
				// LayerIndex -1 versus a valid layer gives -1.CompareTo(0) = -1, so it sorts
				// first; LayerIndex 5 gives 1, so it sorts last. Here the valid side's layer
				// ZIndex is never read.
				if (!firstLayerValid)
				{
					return firstLayerIndex.CompareTo(0);
				}
				// Mirror of the previous case: 0.CompareTo(-1) = 1 puts the second item first, and
				// 0.CompareTo(5) = -1 puts it last.
				if (!secondLayerValid)
				{
					return 0.CompareTo(secondLayerIndex);
				}
				Layer firstLayer = diagram.Layers[firstLayerIndex];
				Layer secondLayer = diagram.Layers[secondLayerIndex];
				// Layer ZIndex outranks position. A layer at index 0 with ZIndex 10 sorts after a
				// layer at index 4 with ZIndex 2. Only equal layer ZIndex falls back to index
				// order.
				if (firstLayer.ZIndex != secondLayer.ZIndex)
				{
					return firstLayer.ZIndex.CompareTo(secondLayer.ZIndex);
				}
				return firstLayerIndex.CompareTo(secondLayerIndex);
			}
		}

		/// <summary>
		/// Identity key selectors for LINQ ordering. Each Select method returns its argument
		/// unchanged, so OrderBy and OrderByDescending hand whole items to DiagramItemComparer. The
		/// static delegate fields start null and are filled from Instance on first use, so each
		/// key's delegate is created once and then reused.
		/// </summary>
		[Serializable]
		private sealed class IdentityKeys
		{
			/// <summary>
			/// The class has no instance fields, so this one shared object serves as the target of
			/// every cached delegate.
			/// </summary>
			public static readonly IdentityKeys Instance = new IdentityKeys();

			public static Func<DiagramItem, DiagramItem> RectAscKey;

			public static Func<DiagramItem, DiagramItem> RectDescKey;

			public static Func<DiagramItem, DiagramItem> ExtraKey;

			public static Func<DiagramItem, DiagramItem> PointDescKey;

			public static Func<DiagramItem, DiagramItem> NearDescKey;

			public static Func<DiagramItem, DiagramItem> SpareAKey;

			public static Func<DiagramItem, DiagramItem> SpareBKey;

			internal DiagramItem SelectRectAsc(DiagramItem a)
			{
				return a;
			}

			internal DiagramItem SelectRectDesc(DiagramItem a)
			{
				return a;
			}

			internal DiagramItem SelectExtra(DiagramItem a)
			{
				return a;
			}

			internal DiagramItem SelectPointDesc(DiagramItem a)
			{
				return a;
			}

			internal DiagramItem SelectNearDesc(DiagramItem a)
			{
				return a;
			}

			internal DiagramItem SelectSpareA(DiagramItem a)
			{
				return a;
			}

			internal DiagramItem SelectSpareB(DiagramItem a)
			{
				return a;
			}
		}

		private sealed class LinkBoundFilter
		{
			public bool Descending;

			public DiagramLink Link;

			public DiagramItemComparer Comparer;

			public Func<DiagramLink, bool> Predicate;

			/// <summary>
			/// With Descending false, this matches only links that sort strictly after Link; with
			/// Descending true, only links strictly before it. A link for which Compare returns 0
			/// never matches in either direction.
			/// </summary>
			internal bool MatchesBound(DiagramLink a)
			{
				if (!Descending)
				{
					return Comparer.Compare(a, Link) > 0;
				}
				return Comparer.Compare(a, Link) < 0;
			}
		}

		/// <summary>
		/// Saves SaveTarget to Path while serialize-tag events are relayed to TagOwner. These are
		/// separate fields, so the diagram handling tags may differ from the one being written.
		/// </summary>
		private sealed class SerializeFileWorker
		{
			public Diagram TagOwner;

			public Diagram SaveTarget;

			public string Path;

			/// <summary>
			/// The sender a is dropped; only the event args reach TagOwner.OnSerializeTag.
			/// </summary>
			internal void RelaySerializeTag(object a, SerializeTagEventArgs b)
			{
				TagOwner.OnSerializeTag(b);
			}

			internal void SaveToPath()
			{
				SaveTarget.SaveToXml(Path);
			}
		}

		/// <summary>
		/// Same pairing as SerializeFileWorker, but it writes to Stream instead of a path.
		/// </summary>
		private sealed class SerializeStreamWorker
		{
			public Diagram TagOwner;

			public Diagram SaveTarget;

			public Stream Stream;

			internal void RelaySerializeTag(object a, SerializeTagEventArgs b)
			{
				TagOwner.OnSerializeTag(b);
			}

			internal void SaveToStream2()
			{
				SaveTarget.SaveToXml(Stream);
			}
		}

		/// <summary>
		/// Loads LoadTarget from Path while deserialize-tag events are relayed to TagOwner.
		/// </summary>
		private sealed class TextLoadWorker
		{
			public Diagram TagOwner;

			public Diagram LoadTarget;

			public string Path;

			internal void RelayDeserializeTag(object a, SerializeTagEventArgs b)
			{
				TagOwner.OnDeserializeTag(b);
			}

			internal void LoadFromPath()
			{
				LoadTarget.LoadFromXml(Path);
			}
		}

		private sealed class StreamReadWorker
		{
			public Diagram TagOwner;

			public Diagram LoadTarget;

			public Stream Stream;

			internal void RelayDeserializeTag(object a, SerializeTagEventArgs b)
			{
				TagOwner.OnDeserializeTag(b);
			}

			internal void LoadFromStream2()
			{
				LoadTarget.LoadFromXml(Stream);
			}
		}

		/// <summary>
		/// Writes SaveTarget into an existing XmlDocument, with serialize-tag events relayed to
		/// TagOwner.
		/// </summary>
		private sealed class SerializeXmlWorker
		{
			public Diagram TagOwner;

			public Diagram SaveTarget;

			public XmlDocument Document;

			internal void RelaySerializeTag(object a, SerializeTagEventArgs b)
			{
				TagOwner.OnSerializeTag(b);
			}

			internal void SaveToDocument()
			{
				SaveTarget.SaveToXml(Document);
			}
		}

		private sealed class XmlDocumentLoader
		{
			public Diagram TagOwner;

			public Diagram LoadTarget;

			public XmlDocument Document;

			internal void RelayDeserializeTag(object a, SerializeTagEventArgs b)
			{
				TagOwner.OnDeserializeTag(b);
			}

			internal void LoadFromDocument()
			{
				LoadTarget.LoadFromXml(Document);
			}
		}

		/// <summary>
		/// JSON counterpart of SerializeFileWorker; it relays the JSON tag event instead of the XML
		/// one.
		/// </summary>
		private sealed class JsonPathSaver
		{
			public Diagram TagOwner;

			public Diagram SaveTarget;

			public string Path;

			internal void RelayJsonSerializeTag(object a, JsonSerializeTagEventArgs b)
			{
				TagOwner.OnJsonSerializeTag(b);
			}

			internal void SaveToJsonPath()
			{
				SaveTarget.SaveToJson(Path);
			}
		}

		/// <summary>
		/// Unlike the other workers, this one has no owner and relays no event. It only passes Path
		/// and Option to SaveTarget.SaveToFile.
		/// </summary>
		private sealed class CloneWorker
		{
			public Diagram SaveTarget;

			public string Path;

			public bool Option;

			internal void SaveToFileInternal()
			{
				SaveTarget.SaveToFile(Path, Option);
			}
		}

		private sealed class JsonStreamSaver
		{
			public Diagram TagOwner;

			public Diagram SaveTarget;

			public Stream Stream;

			internal void RelayJsonSerializeTag(object a, JsonSerializeTagEventArgs b)
			{
				TagOwner.OnJsonSerializeTag(b);
			}

			internal void SaveToJsonStream()
			{
				SaveTarget.SaveToJson(Stream);
			}
		}

		private sealed class JsonDeserializeHelper
		{
			public Diagram TagOwner;

			public Diagram LoadTarget;

			public string Path;

			internal void RelayJsonDeserializeTag(object a, JsonSerializeTagEventArgs b)
			{
				TagOwner.OnJsonDeserializeTag(b);
			}

			internal void LoadFromJsonPath()
			{
				LoadTarget.LoadFromJson(Path);
			}
		}

		private sealed class JsonStreamLoader
		{
			public Diagram TagOwner;

			public Diagram LoadTarget;

			public Stream Stream;

			internal void RelayJsonDeserializeTag(object a, JsonSerializeTagEventArgs b)
			{
				TagOwner.OnJsonDeserializeTag(b);
			}

			internal void LoadFromJsonStream()
			{
				LoadTarget.LoadFromJson(Stream);
			}
		}

		/// <summary>
		/// Relays item instantiation rather than tag events: ItemOwner.OnInstantiateItem receives
		/// the args while LoadTarget reads the file.
		/// </summary>
		private sealed class FileLoader
		{
			public Diagram ItemOwner;

			public Diagram LoadTarget;

			public string Path;

			internal void RelayInstantiateItem(object a, InstantiateItemEventArgs b)
			{
				ItemOwner.OnInstantiateItem(b);
			}

			internal void LoadFromPath()
			{
				LoadTarget.LoadFromFile(Path);
			}
		}

		/// <summary>
		/// Returns SaveTarget's JSON as text instead of writing it to a destination.
		/// </summary>
		private sealed class JsonStringWorker
		{
			public Diagram TagOwner;

			public Diagram SaveTarget;

			internal void RelayJsonSerializeTag(object a, JsonSerializeTagEventArgs b)
			{
				TagOwner.OnJsonSerializeTag(b);
			}

			internal string GetJsonText()
			{
				return SaveTarget.SaveToJsonString();
			}
		}

		/// <summary>
		/// Parses JsonText into LoadTarget while JSON deserialize-tag events go to TagOwner.
		/// </summary>
		private sealed class FileLoadWorker
		{
			public Diagram TagOwner;

			public Diagram LoadTarget;

			public string JsonText;

			internal void RelayJsonDeserializeTag(object a, JsonSerializeTagEventArgs b)
			{
				TagOwner.OnJsonDeserializeTag(b);
			}

			internal void LoadFromJsonText()
			{
				LoadTarget.LoadFromJsonString(JsonText);
			}
		}

		/// <summary>
		/// Awaits an arrangement and yields its bool. A null layout completes with false without
		/// awaiting anything. state is -1 while running, 0 while suspended on the awaiter, and -2
		/// once the result or exception is set.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct ArrangeAsyncStateMachine : IAsyncStateMachine
		{
			public int state;

			public AsyncTaskMethodBuilder<bool> builder;

			public IxvoTran.Diagramming.Layout.Layout layout;

			public Diagram diagram;

			/// <summary>
			/// Holds the pending awaiter only while state is 0.
			/// </summary>
			private TaskAwaiter<bool> awaiter;

			void IAsyncStateMachine.MoveNext()
			{
				bool result;
				try
				{
					TaskAwaiter<bool> taskAwaiter;
					// On resume, the saved awaiter is moved to a local and the field is cleared
					// before GetResult, so no stale awaiter stays in the struct.
					if (state == 0)
					{
						taskAwaiter = awaiter;
						awaiter = default(TaskAwaiter<bool>);
						state = -1;
						result = taskAwaiter.GetResult();
					}
					else if (layout == null)
					{
						result = false;
					}
					else
					{
						taskAwaiter = layout.ArrangeAsync(diagram).GetAwaiter();
						// If ArrangeAsync has already finished, the result is read here and no
						// suspension occurs. Otherwise state 0 and the saved awaiter send the next
						// MoveNext to the branch above.
						if (!taskAwaiter.IsCompleted)
						{
							state = 0;
							awaiter = taskAwaiter;
							builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
							return;
						}
						result = taskAwaiter.GetResult();
					}
				}
				catch (Exception exception)
				{
					// Exceptions from ArrangeAsync or GetResult are stored on the builder, so they
					// surface to whoever awaits the task and are not thrown from MoveNext.
					state = -2;
					builder.SetException(exception);
					return;
				}
				state = -2;
				builder.SetResult(result);
			}

			[DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				builder.SetStateMachine(stateMachine);
			}
		}

		/// <summary>
		/// Lazily yields items for a rectangle query in descending comparer order, frontmost first.
		/// The object is both the sequence and its enumerator. State 0 means ready, -2 idle or
		/// finished, -3 and 1 the index path, -1 and 2 the list walk.
		/// </summary>
		private sealed class ItemsInRectDescEnumerator : IEnumerable<DiagramItem>, IEnumerable, IEnumerator<DiagramItem>, IEnumerator, IDisposable
		{
			private int state;

			private DiagramItem current;

			private int threadId;

			public Diagram Owner;

			private RectangleF rect;

			/// <summary>
			/// Set by the creator; GetEnumerator copies it into rect, so changing Rect later does
			/// not affect a running enumeration.
			/// </summary>
			public RectangleF Rect;

			/// <summary>
			/// Non-null only on the spatial-index path.
			/// </summary>
			private IEnumerator<DiagramItem> sortedEnumerator;

			/// <summary>
			/// Position in Owner.items on the list walk; it counts down from Count - 1.
			/// </summary>
			private int index;

			[DebuggerHidden]
			public ItemsInRectDescEnumerator(int initialState)
			{
				state = initialState;
				threadId = Environment.CurrentManagedThreadId;
			}

			/// <summary>
			/// Only the index-path states hold an enumerator to release. Setting state -2 makes
			/// later MoveNext calls return false and lets GetEnumerator reuse this object.
			/// </summary>
			[DebuggerHidden]
			void IDisposable.Dispose()
			{
				int currentState = state;
				if (currentState == -3 || currentState == 1)
				{
					try
					{
					}
					finally
					{
						ResetAndDispose();
					}
				}
				sortedEnumerator = null;
				state = -2;
			}

			bool IEnumerator.MoveNext()
			{
				try
				{
					switch (state)
					{
					// The first call refreshes the spatial index here, so results reflect items
					// changed after the query object was created.
					case 0:
						state = -1;
						if (Owner.EnableSpatialIndex)
						{
							Owner.UpdateSpatialIndex();
							// The identity key with OrderByDescending reverses the comparer's
							// back-to-front order. The sort itself runs on the first
							// sortedEnumerator.MoveNext, not on this line.
							Func<DiagramItem, DiagramItem> key = IdentityKeys.RectDescKey ??
								(IdentityKeys.RectDescKey = IdentityKeys.Instance.SelectRectDesc);
							sortedEnumerator = Owner.spatialIndex.GetItemsIntersecting(rect)
								.OrderByDescending(key, new DiagramItemComparer(Owner)).GetEnumerator();
							state = -3;
						}
						else
						{
							// Without the index, Owner.items is read from the end. With 3 items
							// the walk yields indices 2, 1 and 0, then stops; an empty list starts
							// at -1 and yields nothing.
							index = Owner.items.Count - 1;
						}
						break;
					case 1:
						state = -3;
						break;
					case 2:
						// Resuming after a list yield: step back one index before the bounds check
						// below.
						state = -1;
						index--;
						break;
					default:
						return false;
					}

					// When the sorted results run out, the enumerator is disposed and dropped.
					// ResetAndDispose leaves state at -1, so further calls reach the default case
					// and return false.
					if (state == -3)
					{
						if (sortedEnumerator.MoveNext())
						{
							current = sortedEnumerator.Current;
							state = 1;
							return true;
						}
						ResetAndDispose();
						sortedEnumerator = null;
						return false;
					}

					if (index >= 0)
					{
						current = Owner.items[index];
						state = 2;
						return true;
					}
					return false;
				}
				catch
				{
					((IDisposable)this).Dispose();
					// By this point Dispose has released the sorted enumerator and marked this
					// instance finished, and the exception propagates unchanged.
					throw;
				}
			}

			/// <summary>
			/// state becomes -1 before disposing. If sortedEnumerator.Dispose throws, the Dispose
			/// call from the catch sees a non-index state and does not dispose it a second time.
			/// </summary>
			private void ResetAndDispose()
			{
				state = -1;
				if (sortedEnumerator != null)
				{
					sortedEnumerator.Dispose();
				}
			}

			DiagramItem IEnumerator<DiagramItem>.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				// A fresh pass needs a new GetEnumerator call.
				throw new NotSupportedException();
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			IEnumerator<DiagramItem> IEnumerable<DiagramItem>.GetEnumerator()
			{
				ItemsInRectDescEnumerator enumerator;
				// This object is returned as its own enumerator only when idle (state -2) and on
				// the creating thread. Any other call gets a new instance that shares Owner, so
				// overlapping enumerations keep separate state. In both cases the query parameters
				// are copied into the private fields.
				if (state == -2 && threadId == Environment.CurrentManagedThreadId)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new ItemsInRectDescEnumerator(0)
					{
						Owner = Owner
					};
				}
				enumerator.rect = Rect;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<DiagramItem>)this).GetEnumerator();
			}
		}

		/// <summary>
		/// Same states and list fallback as ItemsInRectDescEnumerator, but the index query is
		/// GetItemsAtPoint(point), again ordered frontmost first.
		/// </summary>
		private sealed class ItemsAtPointEnumerator : IEnumerable<DiagramItem>, IEnumerable, IEnumerator<DiagramItem>, IEnumerator, IDisposable
		{
			private int state;

			private DiagramItem current;

			private int threadId;

			public Diagram Owner;

			private PointF point;

			public PointF Point;

			private IEnumerator<DiagramItem> sortedEnumerator;

			private int index;

			[DebuggerHidden]
			public ItemsAtPointEnumerator(int initialState)
			{
				state = initialState;
				threadId = Environment.CurrentManagedThreadId;
			}

			[DebuggerHidden]
			void IDisposable.Dispose()
			{
				int currentState = state;
				if (currentState == -3 || currentState == 1)
				{
					try
					{
					}
					finally
					{
						ResetAndDispose();
					}
				}
				sortedEnumerator = null;
				state = -2;
			}

			bool IEnumerator.MoveNext()
			{
				try
				{
					switch (state)
					{
					case 0:
						state = -1;
						if (Owner.EnableSpatialIndex)
						{
							Owner.UpdateSpatialIndex();
							Func<DiagramItem, DiagramItem> key = IdentityKeys.PointDescKey ??
								(IdentityKeys.PointDescKey = IdentityKeys.Instance.SelectPointDesc);
							sortedEnumerator = Owner.spatialIndex.GetItemsAtPoint(point)
								.OrderByDescending(key, new DiagramItemComparer(Owner)).GetEnumerator();
							state = -3;
						}
						else
						{
							index = Owner.items.Count - 1;
						}
						break;
					case 1:
						state = -3;
						break;
					case 2:
						state = -1;
						index--;
						break;
					default:
						return false;
					}

					if (state == -3)
					{
						if (sortedEnumerator.MoveNext())
						{
							current = sortedEnumerator.Current;
							state = 1;
							return true;
						}
						ResetAndDispose();
						sortedEnumerator = null;
						return false;
					}

					if (index >= 0)
					{
						current = Owner.items[index];
						state = 2;
						return true;
					}
					return false;
				}
				catch
				{
					((IDisposable)this).Dispose();
					throw;
				}
			}

			private void ResetAndDispose()
			{
				state = -1;
				if (sortedEnumerator != null)
				{
					sortedEnumerator.Dispose();
				}
			}

			DiagramItem IEnumerator<DiagramItem>.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			IEnumerator<DiagramItem> IEnumerable<DiagramItem>.GetEnumerator()
			{
				ItemsAtPointEnumerator enumerator;
				if (state == -2 && threadId == Environment.CurrentManagedThreadId)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new ItemsAtPointEnumerator(0)
					{
						Owner = Owner
					};
				}
				// Point is copied here, so moving Point afterwards does not change an enumeration
				// already handed out.
				enumerator.point = Point;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<DiagramItem>)this).GetEnumerator();
			}
		}

		/// <summary>
		/// Same pattern, with the query area built from Center and Radius on the first MoveNext.
		/// </summary>
		private sealed class ItemsNearPointEnumerator : IEnumerable<DiagramItem>, IEnumerable, IEnumerator<DiagramItem>, IEnumerator, IDisposable
		{
			private int state;

			private DiagramItem current;

			private int threadId;

			public Diagram Owner;

			private PointF center;

			public PointF Center;

			private float radius;

			public float Radius;

			private IEnumerator<DiagramItem> sortedEnumerator;

			private int index;

			[DebuggerHidden]
			public ItemsNearPointEnumerator(int initialState)
			{
				state = initialState;
				threadId = Environment.CurrentManagedThreadId;
			}

			[DebuggerHidden]
			void IDisposable.Dispose()
			{
				int currentState = state;
				if (currentState == -3 || currentState == 1)
				{
					try
					{
					}
					finally
					{
						ResetAndDispose();
					}
				}
				sortedEnumerator = null;
				state = -2;
			}

			bool IEnumerator.MoveNext()
			{
				try
				{
					switch (state)
					{
					case 0:
						state = -1;
						if (Owner.EnableSpatialIndex)
						{
							Owner.UpdateSpatialIndex();
							// The area is a square of side 2 * radius centred on center. Center
							// (10, 20) with radius 5 gives left 5, top 15, right 15, bottom 25,
							// and items are those the index reports as intersecting it.
							RectangleF searchRect = RectangleF.FromLTRB(center.X - radius, center.Y - radius, center.X + radius, center.Y + radius);
							Func<DiagramItem, DiagramItem> key = IdentityKeys.NearDescKey ??
								(IdentityKeys.NearDescKey = IdentityKeys.Instance.SelectNearDesc);
							sortedEnumerator = Owner.spatialIndex.GetItemsIntersecting(searchRect)
								.OrderByDescending(key, new DiagramItemComparer(Owner)).GetEnumerator();
							state = -3;
						}
						else
						{
							index = Owner.items.Count - 1;
						}
						break;
					case 1:
						state = -3;
						break;
					case 2:
						state = -1;
						index--;
						break;
					default:
						return false;
					}

					if (state == -3)
					{
						if (sortedEnumerator.MoveNext())
						{
							current = sortedEnumerator.Current;
							state = 1;
							return true;
						}
						ResetAndDispose();
						sortedEnumerator = null;
						return false;
					}

					if (index >= 0)
					{
						current = Owner.items[index];
						state = 2;
						return true;
					}
					return false;
				}
				catch
				{
					((IDisposable)this).Dispose();
					throw;
				}
			}

			private void ResetAndDispose()
			{
				state = -1;
				if (sortedEnumerator != null)
				{
					sortedEnumerator.Dispose();
				}
			}

			DiagramItem IEnumerator<DiagramItem>.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			IEnumerator<DiagramItem> IEnumerable<DiagramItem>.GetEnumerator()
			{
				ItemsNearPointEnumerator enumerator;
				if (state == -2 && threadId == Environment.CurrentManagedThreadId)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new ItemsNearPointEnumerator(0)
					{
						Owner = Owner
					};
				}
				// Both parameters are captured together, so a running enumeration keeps the center
				// and radius it started with.
				enumerator.center = Center;
				enumerator.radius = Radius;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<DiagramItem>)this).GetEnumerator();
			}
		}

		/// <summary>
		/// Ascending counterpart of ItemsInRectDescEnumerator: index results come out back to front
		/// through OrderBy. Without the index, it enumerates Owner.items forward through the same
		/// sortedEnumerator field, using states -4 and 2 instead of an index counter.
		/// </summary>
		private sealed class ItemsInRectEnumerator : IEnumerable<DiagramItem>, IEnumerable, IEnumerator<DiagramItem>, IEnumerator, IDisposable
		{
			private int state;

			private DiagramItem current;

			private int threadId;

			public Diagram Owner;

			private RectangleF rect;

			public RectangleF Rect;

			private IEnumerator<DiagramItem> sortedEnumerator;

			[DebuggerHidden]
			public ItemsInRectEnumerator(int initialState)
			{
				state = initialState;
				threadId = Environment.CurrentManagedThreadId;
			}

			[DebuggerHidden]
			void IDisposable.Dispose()
			{
				// Both paths keep an enumerator in sortedEnumerator, so either path's states lead
				// to a release. States 0, -1 and -2 hold nothing.
				switch (state)
				{
				case -3:
				case 1:
					try
					{
					}
					finally
					{
						ResetAndDisposeSorted();
					}
					break;
				case -4:
				case 2:
					try
					{
					}
					finally
					{
						ResetAndDisposeList();
					}
					break;
				}
				sortedEnumerator = null;
				state = -2;
			}

			bool IEnumerator.MoveNext()
			{
				try
				{
					switch (state)
					{
					case 0:
						state = -1;
						if (Owner.EnableSpatialIndex)
						{
							Owner.UpdateSpatialIndex();
							Func<DiagramItem, DiagramItem> key = IdentityKeys.RectAscKey ??
								(IdentityKeys.RectAscKey = IdentityKeys.Instance.SelectRectAsc);
							sortedEnumerator = Owner.spatialIndex.GetItemsIntersecting(rect)
								.OrderBy(key, new DiagramItemComparer(Owner)).GetEnumerator();
							state = -3;
						}
						else
						{
							// The list's own enumerator is stored unsorted, so items come out in
							// Owner.items order.
							sortedEnumerator = Owner.items.GetEnumerator();
							state = -4;
						}
						break;
					case 1:
						state = -3;
						break;
					case 2:
						state = -4;
						break;
					default:
						return false;
					}

					if (state == -3)
					{
						if (sortedEnumerator.MoveNext())
						{
							current = sortedEnumerator.Current;
							state = 1;
							return true;
						}
						ResetAndDisposeSorted();
						sortedEnumerator = null;
						return false;
					}

					// Reached only on the list path (state -4).
					if (sortedEnumerator.MoveNext())
					{
						current = sortedEnumerator.Current;
						state = 2;
						return true;
					}
					ResetAndDisposeList();
					sortedEnumerator = null;
					return false;
				}
				catch
				{
					((IDisposable)this).Dispose();
					throw;
				}
			}

			private void ResetAndDisposeSorted()
			{
				state = -1;
				if (sortedEnumerator != null)
				{
					sortedEnumerator.Dispose();
				}
			}

			/// <summary>
			/// Same steps as ResetAndDisposeSorted; it is used by the list-path states -4 and 2.
			/// </summary>
			private void ResetAndDisposeList()
			{
				state = -1;
				if (sortedEnumerator != null)
				{
					sortedEnumerator.Dispose();
				}
			}

			DiagramItem IEnumerator<DiagramItem>.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			IEnumerator<DiagramItem> IEnumerable<DiagramItem>.GetEnumerator()
			{
				ItemsInRectEnumerator enumerator;
				if (state == -2 && threadId == Environment.CurrentManagedThreadId)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new ItemsInRectEnumerator(0)
					{
						Owner = Owner
					};
				}
				enumerator.rect = Rect;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<DiagramItem>)this).GetEnumerator();
			}
		}

		private sealed partial class LinkRectEnumerable : IEnumerable<DiagramLink>, IEnumerable, IEnumerator<DiagramLink>, IEnumerator, IDisposable
		{
			/// <summary>
			/// Yields links for a rectangle. With the index, these are intersecting items filtered
			/// to DiagramLink, in index order with no sorting. Without it, every entry of
			/// Owner.links is yielded. States -3 and 1 mark the index path, -4 and 2 the list path.
			/// </summary>
			private int state;

			private DiagramLink current;

			private int threadId;

			public Diagram Owner;

			private RectangleF rect;

			public RectangleF Rect;

			/// <summary>
			/// Raw index results, which may include non-link items; set only on the index path.
			/// </summary>
			private IEnumerator<DiagramItem> itemsEnumerator;

			/// <summary>
			/// Enumerator over Owner.links; set only on the list path.
			/// </summary>
			private IEnumerator<DiagramLink> innerEnumerator;

			[DebuggerHidden]
			public LinkRectEnumerable(int initialState)
			{
				state = initialState;
				threadId = Environment.CurrentManagedThreadId;
			}

			[DebuggerHidden]
			void IDisposable.Dispose()
			{
				// Each path disposes only the enumerator it created, then both fields are cleared.
				switch (state)
				{
				case -3:
				case 1:
					try
					{
					}
					finally
					{
						ResetAndDisposeItems();
					}
					break;
				case -4:
				case 2:
					try
					{
					}
					finally
					{
						DisposeInner();
					}
					break;
				}
				itemsEnumerator = null;
				innerEnumerator = null;
				state = -2;
			}

			bool IEnumerator.MoveNext()
			{
				try
				{
					switch (state)
					{
					case 0:
						state = -1;
						if (Owner.EnableSpatialIndex)
						{
							Owner.UpdateSpatialIndex();
							// No comparer is applied here, unlike the item queries, so links keep
							// GetItemsIntersecting's order.
							itemsEnumerator = Owner.spatialIndex.GetItemsIntersecting(rect).GetEnumerator();
							state = -3;
						}
						else
						{
							innerEnumerator = Owner.links.GetEnumerator();
							state = -4;
						}
						break;
					case 1:
						state = -3;
						break;
					case 2:
						state = -4;
						break;
					default:
						return false;
					}

					if (state == -3)
					{
						// Non-link items are skipped inside the loop. After a yield, state 1
						// resumes here with the next index result. When none remain, the items
						// enumerator is disposed and MoveNext returns false.
						while (itemsEnumerator.MoveNext())
						{
							DiagramLink diagramLink = itemsEnumerator.Current as DiagramLink;
							if (diagramLink != null)
							{
								current = diagramLink;
								state = 1;
								return true;
							}
						}
						ResetAndDisposeItems();
						itemsEnumerator = null;
						return false;
					}

					if (innerEnumerator.MoveNext())
					{
						current = innerEnumerator.Current;
						state = 2;
						return true;
					}
					DisposeInner();
					innerEnumerator = null;
					return false;
				}
				catch
				{
					((IDisposable)this).Dispose();
					throw;
				}
			}

			private void ResetAndDisposeItems()
			{
				// Sets state -1 before disposing, as the other enumerators do, so a follow-up
				// Dispose does not release it twice.
				state = -1;
				if (itemsEnumerator != null)
				{
					itemsEnumerator.Dispose();
				}
			}
		}
	}
}
