#region Using Directives

using System.Windows;

#endregion

/// <summary>
/// Implementers move themselves by a relative delta rather than to an absolute position.
/// </summary>
internal interface IOffsetReceiver
{
	/// <summary>
	/// Moves by a specified delta.
	/// </summary>
	/// <param name="delta"></param>
	void OffsetBy(Vector delta);
}
