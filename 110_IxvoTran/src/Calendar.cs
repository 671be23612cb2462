/// <summary>
/// Provides a shared enumerator over ViewElement that yields no items, and a day-sized calendar
/// cell whose overlay style is stored on the cell itself. GetInstance hands out one lazily created
/// EmptyEnumerator.
/// </summary>
internal class EmptyEnumerator : System.Collections.Generic.IEnumerator<ViewElement>
{
	#region Instance creation

	static EmptyEnumerator instance;

	private EmptyEnumerator ()
	{
	}

	public static EmptyEnumerator GetInstance ()
	{
		// Created on the first call; every later call returns that same object, which is harmless
		// because it holds no position state.
		if (instance == null)
		{
			instance = new EmptyEnumerator ();
		}

		return instance;
	}

	#endregion

	#region IEnumerator Members

	public void Reset ()
	{
	}

	#region IEnumerator<ViewElement> Members

	public ViewElement Current
	{
		get { return null; }
	}

	#endregion

	#region IEnumerator Members

	object System.Collections.IEnumerator.Current
	{
		get { return null; }
	}

	#region IDisposable Members

	public void Dispose ()
	{
	}

	#endregion

	#endregion

	#endregion

	#region Enumerator

	public bool MoveNext ()
	{
		// Always false, so a foreach over it runs zero times.
		return false;
	}

	#endregion
}
#region Parameter objects

internal class DayOverlayItem : CalendarCell
{
	#region IxvoTran.Scheduling.WinForms.Item Members

	IxvoTran.Scheduling.Style overlayStyle;

	public override IxvoTran.Scheduling.Style OverlayStyle
	{
		get
		{
			return this.overlayStyle;
		}
		set
		{
			this.overlayStyle = value;
		}
	}

	#endregion

	/// <summary>
	/// Passes null as the base's fifth argument and fixes the time unit to Day; OverlayStyle stays
	/// null until set.
	/// </summary>
	public DayOverlayItem (IxvoTran.Scheduling.WinForms.Calendar calendar, ViewElement element, System.Drawing.Rectangle bounds, System.DateTime date)
		: base (calendar, element, bounds, date, null, IxvoTran.Scheduling.WinForms.TimeUnit.Day)
	{
	}
}
#endregion
