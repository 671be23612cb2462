using System;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Arguments of events firing before element drawing.
	/// </summary>
	public class PrepaintEventArgs : CustomPaintEventArgs
	{
		bool cancelDefaultPainting;

		/// <summary>
		/// Gets or sets a value that determines whether to paint the content of the element as it was defined in the control.
		/// </summary>
		public bool CancelDefaultPainting
		{
			// False until a handler sets it.
			get { return cancelDefaultPainting; }
			set { cancelDefaultPainting = value; }
		}
	}
}

/// <summary>
/// Carries the name and value of a property.
/// </summary>
internal class AmbientPropertyEventArgs : EventArgs
{
	/// <summary>
	/// Both values are null until assigned.
	/// </summary>
	string propertyName;
	object propertyValue;

	/// <summary>
	/// Gets or sets the name of the property.
	/// </summary>
	public string PropertyName
	{
		get { return propertyName; }
		set { propertyName = value; }
	}

	/// <summary>
	/// Gets or sets the value of the property.
	/// </summary>
	public object PropertyValue
	{
		get { return propertyValue; }
		set { propertyValue = value; }
	}
}
