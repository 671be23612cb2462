using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
    /// <summary>
    /// Describes the type, identifier and version of a diagram class.
    /// </summary>
    internal class ClassDescr
    {
		/// <summary>
		/// Fields are set only by the constructor, so a descriptor never changes after creation.
		/// </summary>
		private Type classType;
		private string typeId;
		private int version;

        /// <summary>
        /// Initializes the ClassDescr object with given element type, name and version.
        /// </summary>
		public ClassDescr(Type classType, string typeId, int version)
		{
			this.classType = classType;
			this.typeId = typeId;
			this.version = version;
		}

        /// <summary>
        /// Gets the type of the Diagramming class that is described.
        /// </summary>
		public Type ClassType
		{
			get { return classType; }
		}


        /// <summary>
        /// Gets the unique identification for the described class.
        /// </summary>
		public string ClassId
		{
			// Returns the identifier passed as typeId in the constructor.
			get { return typeId; }
		}


        /// <summary>
        /// Gets the described class version.
        /// </summary>
		public int ClassVersion
		{
			get { return version; }
		}
    }
}
