using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Provides information about an event that is raised when the text has been changed.
	/// </summary>
	public class TextEventArgs : ComponentEventArgs
	{
		private string oldText;
		private string newText;

        /// <summary>
        /// Initializes a new instance of the TextEventArgs class.
        /// </summary>
        /// <param name="component">The component whose text has been changed.</param>
		public TextEventArgs(EditComponent component, string oldText, string newText) : base(component)
		{
			this.oldText = oldText;
			this.newText = newText;
		}

		/// <summary>
		/// Gets or sets the old text.		
		/// </summary>
		public string OldText
		{
			get { return oldText; }
			set { oldText = value; }
		}

		/// <summary>
		/// Gets or sets the new text.
		/// </summary>
		public string NewText
		{
			get { return newText; }
			set { newText = value; }
		}
	}
}
