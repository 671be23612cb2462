/*
 * Edits an item's header text in place, using a borderless single-line TextBox. StartEdit loads
 * the text, font and alignment and takes focus. EndEdit writes the text back and accepts, or
 * cancels. The editingActive flag makes it act once per edit, so losing focus after Enter or
 * Escape does nothing more.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Scheduling.WinForms;

[ToolboxItem(false)]
internal sealed class InplaceEditor : TextBox, IItemEditor
{
	private Calendar calendar;
	private bool editingActive;
	private ItemEditContext editContext;

	public InplaceEditor(Calendar calendar) : base()
	{
		this.calendar = calendar;
		editingActive = false;
		this.Visible = false;
		this.Multiline = false;
		this.AutoSize = false;
		this.BorderStyle = BorderStyle.None;
		base.Text = "";
	}

	public void StartEdit(ItemEditContext context)
	{
		this.editingActive = true;
		this.editContext = context;
		base.Text = context.Item.HeaderText;
		this.Font = context.TextFont;
		// The caret goes after the last character, with nothing selected.
		this.Select(Text.Length, 0);
		this.TextAlign = context.TextAlignment;
		this.Focus();
	}

	public void EndEdit(ItemEditContext context, bool acceptChanges)
	{
		if(!editingActive) 
			return;

		editingActive = false;
		if(acceptChanges)
		{
			context.Item.HeaderText = Text;
			context.Accept();
		}
		else context.Cancel();
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus (e);
		// Leaving the box commits the edit, using the context stored by StartEdit.
		EndEdit(editContext, true);
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress (e);

		if(calendar.InplaceAcceptOnEnter)
		{
			if(e.KeyChar == '\r')
			{
				EndEdit(editContext, true);
				e.Handled = true;
			}
		}

		if(calendar.InplaceCancelOnEscape)
		{
			if(e.KeyChar == (char)Keys.Escape)
			{
				EndEdit (editContext, false);
				e.Handled = true;
			}
		}
	}

	/// <summary>
	/// This hides the inherited setter, so outside code can only read the text; the class writes
	/// through base.Text.
	/// </summary>
	public new string Text
	{
		get { return base.Text; }
	}
}
