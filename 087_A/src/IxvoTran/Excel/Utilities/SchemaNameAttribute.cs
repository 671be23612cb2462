namespace IxvoTran.Excel.Utilities
{
	using System;


	/// <summary>
	/// A custom attribute that is used to assign a custom name to a specific field, 
	/// in order to specify how the field will be serialized.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class SchemaNameAttribute : Attribute
	{
		/// <summary>
		/// Instantiates a new instance of the SchemaNameAttribute class
		/// </summary>
		/// <param name="name">Name of the field to be used during serialization</param>
		public SchemaNameAttribute(string name)
		{
			Name = name;
		}


		/// <summary>
		/// Settable after construction; the constructor stores the given name unchanged, so null or
		/// empty is not rejected here.
		/// </summary>
		public string Name { get; set; }
	}
}
