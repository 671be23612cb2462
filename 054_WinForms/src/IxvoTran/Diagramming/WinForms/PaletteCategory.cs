using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Defines a category in the tool palette.
	/// </summary>
	public class PaletteCategory : INotifyPropertyChanged
	{
		private string title;
		private Image icon;
		private bool isExpanded;
		private PropertyChangedEventHandler propertyChanged;
		private readonly ObservableCollection<DiagramItem> items = new ObservableCollection<DiagramItem>();

		/// <summary>
		/// Gets or sets the category title.
		/// </summary>
		public string Title 
		{
			get { return title; }
			set
			{
				title = value;
				// The event is raised on every assignment, even when the value is unchanged.
				OnPropertyChanged(nameof(Title));
			}
		}

		/// <summary>
		/// Gets or sets the category icon.
		/// </summary>
		public Image Icon 
		{
			get { return icon; }
			set
			{
				icon = value;
				OnPropertyChanged(nameof(Icon));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the category is expanded by default.
		/// </summary>
		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				isExpanded = value;
				// The palette's handler copies this to the accordion item, whose change event
				// writes it back here. That loop stops only if the accordion item skips an
				// unchanged value.
				OnPropertyChanged(nameof(IsExpanded));
			}
		}

		/// <summary>
		/// Gets the items in the category.
		/// </summary>
		public ObservableCollection<DiagramItem> Items 
		{ 
			get { return items; }
		}

		/// <summary>
		/// Occurs when a property is changed on the item.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Lock-free add: the delegate is combined with a snapshot and swapped in only if
				// the field still holds that snapshot. Otherwise the loop retries with the newer
				// value, so concurrent subscribers are not lost.
				PropertyChangedEventHandler handler = propertyChanged;
				PropertyChangedEventHandler assumed;
				do
				{
					assumed = handler;
					PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(assumed, value);
					handler = Interlocked.CompareExchange(ref propertyChanged, newHandler, assumed);
				} while (handler != assumed);
			}
			remove
			{
				PropertyChangedEventHandler handler = propertyChanged;
				PropertyChangedEventHandler assumed;
				do
				{
					assumed = handler;
					// Delegate.Remove of a handler that is not subscribed returns the same list,
					// so removing it is harmless.
					PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(assumed, value);
					handler = Interlocked.CompareExchange(ref propertyChanged, newHandler, assumed);
				} while (handler != assumed);
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Reads the field once, so a handler removed on another thread during the call still
			// gets a final notification rather than causing a null dereference.
			propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
