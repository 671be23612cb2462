using System;
using IxvoTran.Scheduling.Wpf;

/// <summary>
/// Represents the EventArgs for the Updated event.
/// </summary>
internal class UpdateTypeEventArgs : EventArgs
{
	#region Fields
	/// <summary>
	/// A value indicating the object that has changed.
	/// </summary>
	private LayoutChangeKind updateType;
	#endregion

	#region Ctor
	/// <summary>
	/// Creates a new <see cref="UpdateTypeEventArgs"/> instance.
	/// </summary>
	/// <param name="updateType">A value indicating the object that has changed.</param>
	public UpdateTypeEventArgs(LayoutChangeKind updateType)
	{
		// The change kind is fixed at construction; the property has no setter.
		this.updateType = updateType;
	}
	#endregion

	#region Properties
	/// <summary>
	/// Gets a value indicating the object that has changed.
	/// </summary>
	/// <value>The object that has changed.</value>
	public LayoutChangeKind UpdateType
	{
		get
		{
			return updateType;
		}
	}
	#endregion
}
