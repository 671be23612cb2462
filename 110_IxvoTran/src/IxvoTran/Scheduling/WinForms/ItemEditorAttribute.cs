using System;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Defines the editor used to edit items of a given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ItemEditorAttribute : Attribute
	{
		private Type editorType;
		private string editorTypeName;

		/// <summary>
		/// Initializes a new instance of the ItemEditorAttribute class.
		/// </summary>
		/// <param name="editorType">Type of the item editor class.</param>
		public ItemEditorAttribute(Type editorType)
		{
			this.editorType = editorType;
		}

		/// <summary>
		/// Initializes a new instance of the ItemEditorAttribute class.
		/// </summary>
		/// <param name="editorTypeName">Name of the item editor class.</param>
		public ItemEditorAttribute(string editorTypeName)
		{
			this.editorTypeName = editorTypeName;
		}

		internal Type GetEditorType()
		{
			if(editorType != null)
				return editorType;
			else if(editorTypeName != "")
				return Type.GetType(editorTypeName);
			else
				return null;
		}

		/// <summary>
		/// Gets the type of the item editor class.
		/// </summary>
		public Type EditorType{get{return editorType;}}
		/// <summary>
		/// Gets the name of the item editor class.
		/// </summary>
		public string EditorTypeName{get{return editorTypeName;}}
	}
}
