namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Enumerates types of object properties.
	/// </summary>
	public enum PropertyType
	{
		/// <summary>
		/// Storage type for primitive values.
		/// </summary>
		Value,

		/// <summary>
		/// Storage type for a single object reference.
		/// </summary>
		Reference,

		/// <summary>
		/// Storage type for a single collection.
		/// </summary>
		Collection,

		/// <summary>
		/// Many to one relation between object and its collection.
		/// </summary>
		ManyToOne,

		/// <summary>
		/// Many to many relation between objects.
		/// </summary>
		ManyToMany,

		/// <summary>
		/// Master-detail relation: the target's Items get the linked tracker's targets of the
		/// source item's related rows, and the target (a BindingTarget) is told those rows.
		/// </summary>
		LongProperty
	}
}
