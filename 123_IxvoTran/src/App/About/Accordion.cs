namespace App.About {
    internal static class ControlSearch {
        /// <summary>
        /// Walks parent's Controls depth-first, yielding each control before its descendants;
        /// results are produced lazily as the caller enumerates.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<TControl>
        FindControls<TControl>(
            System.Web.UI.Control parent,
            
            bool recursive=true)
            where TControl: System.Web.UI.Control {
            foreach (System.Web.UI.Control control in
                parent.
                Controls)
             {
                // Exact type comparison, so controls of a subclass of TControl are not yielded.
                if (control.GetType() == typeof(TControl))
                    yield
                        return (TControl)control;
                
                if (recursive) {
                    // Recursion also enters controls that already matched, so nested matches are
                    // returned too.
                    foreach (TControl child in
                        FindControls<TControl>(
                            control,
                            true))
                         yield
                        return child;
                }
            }
        }
    }
}
namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Carries the value before and after a change; both are set only through the constructor.
	/// </summary>
	public class ValueChangedEventArgs<T> : System.EventArgs
	{
		private T _oldValue;

		private T _newValue;

		public T OldValue
		{
			get
			{
				return _oldValue;
			}
			private set
			{
				_oldValue = value;
			}
		}

		public T NewValue
		{
			get
			{
				return _newValue;
			}
			private set
			{
				_newValue = value;
			}
		}

		public ValueChangedEventArgs(T oldValue, T newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
}
