using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Base of the built-in data items: raises PropertyChanged when a property gets a new value.
	/// </summary>
	public abstract class ModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (Equals(field, value))
				return;
			field = value;
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
