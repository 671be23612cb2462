using System.IO;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Implemented by objects that save themselves to and load themselves from the binary diagram
	/// format. References to other persisted objects are written by id and handed back through
	/// SetReference once every object has been read.
	/// </summary>
	public interface IPersists
	{
		/// <summary>
		/// Returns the number that identifies the object's class in the binary format.
		/// </summary>
		int GetClassId();

		/// <summary>
		/// Writes the object's content.
		/// </summary>
		void SaveTo(BinaryWriter writer, PersistContext context);

		/// <summary>
		/// Reads the object's content.
		/// </summary>
		void LoadFrom(BinaryReader reader, PersistContext context);

		/// <summary>
		/// Hands back the object that was saved as reference <paramref name="id"/>.
		/// </summary>
		void SetReference(int id, object target, PersistContext context);
	}
}
