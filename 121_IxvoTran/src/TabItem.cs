using System.ComponentModel;
using System.Drawing;

/// <summary>
/// Represents a single tab displayed in a tab strip.
/// </summary>
internal class TabItem : INotifyPropertyChanged
{
	#region Constructors

	public TabItem()
	{
	}

	public TabItem(string title)
	{
		this.title = title;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Draws the tab.
	/// </summary>
	public virtual void Draw(Graphics graphics)
	{
	}

	/// <summary>
	/// Raises the PropertyChanged event.
	/// </summary>
	protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		// The test runs before the call, so a change made while nobody is subscribed raises
		// nothing.
		if (PropertyChanged != null)
			PropertyChanged(this, e);
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the title of the tab.
	/// </summary>
	public string Title
	{
		get { return title; }
		set
		{
			// Setting the same title again returns early and raises no PropertyChanged.
			if (title == value)
				return;

			title = value;
			// The property name passed to listeners comes from the resource table and not from a
			// literal.
			OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(35696)));
		}
	}

	/// <summary>
	/// Gets or sets the color of the tab title.
	/// </summary>
	public Color TitleColor
	{
		get { return titleColor; }
		set
		{
			if (titleColor == value)
				return;

			titleColor = value;
			OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(35085)));
		}
	}

	/// <summary>
	/// Gets or sets the icon of the tab.
	/// </summary>
	public Image Icon
	{
		get { return icon; }
		set
		{
			// Images are compared by reference, so an equal but separate image still counts as a
			// change.
			if (icon == value)
				return;

			icon = value;
			OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(35118)));
		}
	}

	/// <summary>
	/// Gets or sets custom data associated with the tab.
	/// </summary>
	public object Tag
	{
		get { return tag; }
		set
		{
			// Tags are compared by reference with ==, so boxed value types always count as a
			// change, even when their values are equal.
			if (tag == value)
				return;

			tag = value;
			OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(35155)));
		}
	}

	/// <summary>
	/// DesiredSize and Bounds raise no PropertyChanged, so changing them never notifies listeners.
	/// </summary>
	internal Size DesiredSize
	{
		get { return desiredSize; }
		set { desiredSize = value; }
	}

	internal Rectangle Bounds
	{
		get { return bounds; }
		set { bounds = value; }
	}

	#endregion

	#region Events

	/// <summary>
	/// Raised when a property value of the tab changes.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;

	#endregion

	#region Variables

	string title;
	Color titleColor;
	Image icon;
	object tag;
	Size desiredSize;
	Rectangle bounds;

	#endregion
}

/// <summary>
/// Event arguments for tab-related events.
/// </summary>
internal class TabEventArgs : System.EventArgs
{
	public TabEventArgs(TabItem tab)
	{
		this.tab = tab;
	}

	public TabItem Tab
	{
		get { return tab; }
	}

	TabItem tab;
}

/// <summary>
/// Event arguments for events raised when a tab is moved.
/// </summary>
internal class TabMovedEventArgs : TabEventArgs
{
	/// <summary>
	/// Both indexes are stored unchecked and may be equal.
	/// </summary>
	public TabMovedEventArgs(TabItem tab, int fromIndex, int toIndex)
		: base(tab)
	{
		this.fromIndex = fromIndex;
		this.toIndex = toIndex;
	}

	public int FromIndex
	{
		get { return fromIndex; }
	}

	public int ToIndex
	{
		get { return toIndex; }
	}

	int fromIndex;
	int toIndex;
}

/// <summary>
/// Event arguments for tab events that can be cancelled.
/// </summary>
internal class TabCancelEventArgs : TabEventArgs
{
	public TabCancelEventArgs(TabItem tab)
		: base(tab)
	{
		// A cancellable event starts out not cancelled; a handler sets Cancel to true to veto it.
		cancel = false;
	}

	public bool Cancel
	{
		get { return cancel; }
		set { cancel = value; }
	}

	bool cancel;
}
