/*
 * Holds a named value with a fallback default and an optional change handler. A private sentinel
 * marks the unset state, so null can be stored as a real value that differs from unset. When the
 * value is a collection source, the property subscribes to its changes and to property changes of
 * items it later reports as added. Each such change reaches the handler with the same object as
 * the old and new value.
 */
#nullable disable
using System;

namespace IxvoTran.Diagramming
{
	internal class StyleProperty: IProperty
	{
		public StyleProperty (string name, ItemChangedHandler handler, object defaultValue)
		{
			this.name = name;
			value = NotSet;
			this.handler = handler;
			this.defaultValue = defaultValue;
		}
		
		public string Name
		{
			get
			{
				return name;
			}
		}
		
		public object Value
		{
			get
			{
				if (value == NotSet)
					return defaultValue;
				return value;
			}
			set
			{
				// The comparison uses the stored field, not the getter. On an unset property,
				// assigning a value equal to the default still stores it and makes HasValue true.
				if (object.Equals (this.value, value))
					return;
				// The old value is read through the getter, so leaving the unset state reports the
				// default as the old value.
				object oldValue = Value;
				ICollectionSource collection = oldValue as ICollectionSource;
				if (collection != null)
					collection.CollectionChanged -= OnCollectionChanged;
				this.value = value;
				collection = value as ICollectionSource;
				if (collection != null)
					collection.CollectionChanged += OnCollectionChanged;
				if (handler != null)
					handler (this, new PropertyChangeArgs(this, oldValue, value));
			}
		}
		
		object IProperty.GetValue ()
		{
			return Value;
		}
		
		void IProperty.SetValue (object value)
		{
			Value = value;
		}
		
		void IProperty.Unset ()
		{
			object oldValue = Value;
			ICollectionSource collection = oldValue as ICollectionSource;
			if (collection != null)
				collection.CollectionChanged -= OnCollectionChanged;
			// After resetting, Value falls back to the default, so the handler receives the
			// default as the new value.
			value = NotSet;
			if (handler != null)
				handler (this, new PropertyChangeArgs(this, oldValue, Value));
		}
		
		bool IProperty.HasValue
		{
			get
			{
				return value != NotSet;
			}
		}
		
		public override string ToString ()
		{
			return name;
		}
		
		private void OnCollectionChanged (object sender, CollectionChangedArgs e)
		{
			if (handler != null)
			{
				object current = Value;
				handler(this, new PropertyChangeArgs(this, current, current));
			}
			// Item subscriptions follow only the OldItems and NewItems this event reports. Items
			// already in the collection when it was assigned are not subscribed by the setter.
			if (e.OldItems != null)
				foreach (object oldItem in 
					e.OldItems)
				{
					System.ComponentModel.INotifyPropertyChanged notifier = oldItem as System.ComponentModel.INotifyPropertyChanged;
					if (notifier != null)
						notifier.PropertyChanged -= OnItemPropertyChanged;
				}
			if (e.NewItems != null)
				foreach (object newItem in 
					e.NewItems)
				{
					System.ComponentModel.INotifyPropertyChanged notifier = newItem as System.ComponentModel.INotifyPropertyChanged;
					if (notifier != null)
						notifier.PropertyChanged += OnItemPropertyChanged;
				}
		}
		
		private void OnItemPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (handler != null)
			{
				object current = Value;
				handler(this, new PropertyChangeArgs(this, current, current));
			}
		}
		/// <summary>
		/// The sentinel is compared by reference, and because it is private no caller value can
		/// equal it.
		/// </summary>
		private static readonly object NotSet = new object();
		private string name;
		private object value;
		private ItemChangedHandler handler;
		private object defaultValue;
	}
}
