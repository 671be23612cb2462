/*
 * Lets the user pick one SortItem from a drop-down list and exposes that choice. The constructor
 * binds the given list to the combo box and preselects the first entry. The combo box is
 * owner-drawn, so each row shows the item's Text property as painted by the draw handler. The OK
 * and Cancel buttons set the dialog result, and SelectedField returns the current choice.
 */
using static IxvoTran.Spreadsheet.WinForms.SortForm;

/// <summary>
/// Dialog for selecting a <see cref="T:IxvoTran.Spreadsheet.WinForms.SortForm.SortItem"/>.
/// </summary>
internal partial class SortDialog : System.Windows.Forms.Form
{
	private System.ComponentModel.BindingList<IxvoTran.Spreadsheet.WinForms.SortForm.SortItem> fieldList;

	/// <summary>
	/// Initializes a new instance showing the specified list of <see cref="T:IxvoTran.Spreadsheet.WinForms.SortForm.SortItem"/> objects.
	/// </summary>
	/// <param name="parameters">A list of text / value pairs represented by <see cref="T:IxvoTran.Spreadsheet.WinForms.SortForm.SortItem"/> objects.</param>
	public SortDialog(System.Collections.Generic.IList<IxvoTran.Spreadsheet.WinForms.SortForm.SortItem> parameters)
	{
		// Must run first, since it creates fieldComboBox, which the following lines bind.
		InitializeComponent();
		fieldList = new System.ComponentModel.BindingList<IxvoTran.Spreadsheet.WinForms.SortForm.SortItem>(parameters);
		fieldComboBox.DataSource = fieldList;
		fieldComboBox.DisplayMember = ResourceStrings.GetString(12891);
		// The list needs at least one item, because WinForms rejects index 0 on an empty combo
		// box.
		fieldComboBox.SelectedIndex = 0;
	}

	/// <summary>
	/// Gets the selected <see cref="T:IxvoTran.Spreadsheet.WinForms.SortForm.SortItem"/> object.
	/// </summary>
	public SortItem SelectedField
	{
		get
		{
			// Returns null when nothing is selected.
			return fieldComboBox.SelectedItem as SortItem;
		}
	}

	private void OnFieldComboBoxDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
	{
		// An index of -1 means there is no item to paint, for example when the list is empty.
		if (e.Index == -1)
		{
			return;
		}
		System.Windows.Forms.ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
		e.DrawBackground();
		e.DrawFocusRectangle();
		System.Drawing.Brush brush;
		System.Drawing.Brush textBrush;
		// Disabled is tested before Selected, so an item that is both is drawn with the disabled
		// colours.
		if ((e.State & System.Windows.Forms.DrawItemState.Disabled) == System.Windows.Forms.DrawItemState.Disabled)
		{
			brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Control);
			textBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.ControlDark);
		}
		else if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
		{
			brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Highlight);
			textBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.HighlightText);
		}
		else
		{
			brush = new System.Drawing.SolidBrush(comboBox.BackColor);
			textBrush = new System.Drawing.SolidBrush(comboBox.ForeColor);
		}
		e.Graphics.FillRectangle(brush, e.Bounds);
		SortItem field = comboBox.Items[e.Index] as SortItem;
		// Uses the form's Font rather than the combo box's own font.
		e.Graphics.DrawString(field.Text, this.Font, textBrush, e.Bounds);
		textBrush.Dispose();
		brush.Dispose();
	}
}
