using System;

namespace IxvoTran.Reporting.Silverlight.Export
{
    /// <summary>
    /// A class that holds information for custom actions performed
    /// before text is rendered.
    /// </summary>
	public class TextEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextEventArgs"/> class.
		/// </summary>
		internal TextEventArgs() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TextEventArgs"/> class.
		/// </summary>
		/// <param name="text">Text to be rendered.</param>
		internal TextEventArgs(string text)
		{
			// Text may be null here, and handlers must expect it.
			Text = text;
		}

        /// <summary>
		/// Gets or sets text to be rendered.
		/// </summary>
        public string Text { get; set; }
	}
}
