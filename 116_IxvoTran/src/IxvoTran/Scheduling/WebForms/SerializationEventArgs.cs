using System;
using System.Web.Script.Serialization;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Hands the serializer that writes schedule objects for the client script to a handler,
	/// which can register converters of its own.
	/// </summary>
	public class SerializationEventArgs : EventArgs
	{
		public SerializationEventArgs(JavaScriptSerializer serializer)
		{
			Serializer = serializer;
		}

		public JavaScriptSerializer Serializer { get; set; }
	}
}
