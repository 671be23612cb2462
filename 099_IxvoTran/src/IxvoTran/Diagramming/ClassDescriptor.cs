using System;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a registered diagram item class.
	/// </summary>
	internal class ClassDescriptor
	{
		Type type;
		string name;
		int index;

		/// <summary>
		/// Index is meant to be unique per descriptor, and Name is the key written to saved
		/// diagrams, so it has to stay stable.
		/// </summary>
		public ClassDescriptor(Type type, string name, int index)
		{
			this.type = type;
			this.name = name;
			this.index = index;
		}

		/// <summary>
		/// Gets type of the descriptor's class.
		/// </summary>
		public Type Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets the descriptor name, which appears in saved diagrams.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets an integer index unique for this descriptor. 
		/// </summary>
		public int Index
		{
			get { return index; }
		}
	}
}
