using System;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// The exception that is thrown when a shapefile does not meet
	/// file format constraints.
	/// </summary>
	public class InvalidDataException : Exception
	{
		public InvalidDataException(string message)
			: base(message)
		{
		}
	}
}
