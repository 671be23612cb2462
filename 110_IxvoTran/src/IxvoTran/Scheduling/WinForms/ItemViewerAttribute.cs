using System;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Specifies the item viewer used to draw items of the Item class and its derived classes for a specific View.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ItemViewerAttribute : Attribute
	{
		private Type viewerType;
		private string viewerTypeName;

        /// <summary>
        /// Initializes the ItemViewerAttribute given a type of an item viewer.
        /// </summary>
        /// <param name="viewerType">The item viewer type.</param>
		public ItemViewerAttribute(Type viewerType)
		{
			this.viewerType = viewerType;
			// Empty rather than null marks "no name given", which is what ResolveViewerType tests
			// for.
			this.viewerTypeName = "";
		}

        /// <summary>
        /// Initializes the ItemViewerAttribute given a fully qualified name of an item viewer type.
        /// </summary>
        /// <param name="viewerTypeName">The name of the item viewer type.</param>
		public ItemViewerAttribute(string viewerTypeName)
		{
			// Null marks "no Type given", sending ResolveViewerType to the name instead.
			this.viewerType = null;
			this.viewerTypeName = viewerTypeName;
		}

		/// <summary>
		/// An explicit Type wins over a name. A name that fails to resolve yields null, as does an
		/// empty name, so callers must handle null.
		/// </summary>
		internal Type ResolveViewerType()
		{
			if (viewerType != null)
				return viewerType;

			if (viewerTypeName != "")
				return Type.GetType(viewerTypeName);

			return null;
		}

        /// <summary>
        /// Gets the item viewer type, if specified.
        /// </summary>
		public Type ViewerType
		{
			get { return viewerType; }
		}

        /// <summary>
        /// Gets the name of the item viewer type, if specified.
        /// </summary>
		public string ViewerTypeName
		{
			get { return viewerTypeName; }
		}
	}
}
