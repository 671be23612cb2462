using System;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Provides data for the <see cref="ObservableCollection&lt;T>.CollectionChanged"/> event.
	/// </summary>
	/// <typeparam name="T">The type of element values.</typeparam>
	public class NotifyCollectionChangedEventArgs<T> : EventArgs
	{
		private NotifyCollectionChangedAction action;
		/// <summary>
		/// Each array holds exactly one element for Add, Remove and Replace, and all cleared items
		/// for Reset.
		/// </summary>
		private T[] newItems;
		/// <summary>
		/// OldItems stays null for Add, and NewItems stays null for Remove and Reset.
		/// </summary>
		private T[] oldItems;

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangedEventArgs&lt;T>"/> 
		/// class.
		/// </summary>
		public NotifyCollectionChangedEventArgs()
		{
		}

		/// <summary>
		/// Gets the action that caused the event.
		/// </summary>
		public NotifyCollectionChangedAction Action
		{
			get
			{
				return action;
			}

			set
			{
				// The setters are public, so any handler receiving the same instance can change
				// what later handlers see.
				action = value;
			}
		}

		/// <summary>
		/// Gets the list of new items involved in the change.
		/// </summary>
		public T[] NewItems
		{
			get
			{
				return newItems;
			}

			set
			{
				newItems = value;
			}
		}

		/// <summary>
		/// Gets the list of items affected by a <see cref="NotifyCollectionChangedAction.Remove"/>, 
		/// <see cref="NotifyCollectionChangedAction.Reset"/>, or 
		/// <see cref="NotifyCollectionChangedAction.Replace"/> action.
		/// </summary>
		public T[] OldItems
		{
			get
			{
				return oldItems;
			}

			set
			{
				oldItems = value;
			}
		}
	}
}
