using System;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Indicates that a property should be exported/imported
	/// to JSON equally as if it was a simple property
	/// not just methods with calls to SetPropertyValue
	/// </summary>
	public class AutoJson : Attribute
	{
	}
}
