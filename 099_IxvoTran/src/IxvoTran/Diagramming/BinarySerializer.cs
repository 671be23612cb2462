using System.IO;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Saves and loads tag values of types that the binary format does not handle itself.
	/// Assign an instance to <see cref="PersistContext.BinarySerializer"/> to replace the
	/// default formatter-based serialization of such values.
	/// </summary>
	/// <remarks>
	/// Written from its callers in <see cref="PersistContext"/>: SaveTag calls
	/// <see cref="Serialize"/> after writing the type code of a value it does not know,
	/// LoadTag calls <see cref="Deserialize"/> when it reads that code back, and
	/// IsSerializable asks <see cref="ShouldSerialize"/> before a tag is written at all.
	/// </remarks>
	public abstract class BinarySerializer
	{
		/// <summary>
		/// Writes a value to the binary stream.
		/// </summary>
		/// <param name="writer">The writer of the diagram file.</param>
		/// <param name="propertyName">Name of the property holding the value.</param>
		/// <param name="value">The value to write.</param>
		/// <param name="owner">The object declaring the property.</param>
		public abstract void Serialize(BinaryWriter writer, string propertyName, object value, object owner);

		/// <summary>
		/// Reads back a value written by <see cref="Serialize"/>.
		/// </summary>
		/// <param name="reader">The reader of the diagram file.</param>
		/// <param name="propertyName">Name of the property holding the value.</param>
		/// <param name="owner">The object declaring the property.</param>
		/// <returns>The value read.</returns>
		public abstract object Deserialize(BinaryReader reader, string propertyName, object owner);

		/// <summary>
		/// Tells whether a value should be saved at all.
		/// </summary>
		/// <param name="propertyName">Name of the property holding the value.</param>
		/// <param name="value">The value to check.</param>
		/// <param name="owner">The object declaring the property.</param>
		/// <returns><b>true</b> to save the value; otherwise, <b>false</b>.</returns>
		public abstract bool ShouldSerialize(string propertyName, object value, object owner);
	}
}
