using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Describes a text editor control.
	/// </summary>
	public interface ITextEditor
	{
		/// <summary>
		/// Gets or sets the text in the editor.
		/// </summary>
		string Text { get; set; }

		/// <summary>
		/// Gets or set the index of the first selected character.
		/// </summary>
		int SelectionStart { get; set; }

		/// <summary>
		/// Gets or sets the number of selected characters.
		/// </summary>
		int SelectionLength { get; set; }

		/// <summary>
		/// Gets or sets the text selected in the editor.
		/// </summary>
		string SelectedText { get; set; }

		/// <summary>
		/// Selects a given range of the editor text if any.
		/// </summary>
		/// <param name="start">The first character to select.</param>
		/// <param name="length">The number of characters to select.</param>
		void Select(int start, int length);


		///<inheritdoc cref="TextBox.SelectionChanged"/>
		event RoutedEventHandler SelectionChanged;

		///<inheritdoc cref="TextBox.TextChanged"/>
		event TextChangedEventHandler TextChanged;
	}
}
