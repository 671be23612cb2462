/*
 * A bordered label with a font of 8 units that, when clicked, passes keyboard focus to its parent
 * control instead of keeping it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

[System.ComponentModel.ToolboxItem(false)]
class ClickFocusLabel : System.Windows.Forms.Label
{
	public ClickFocusLabel()
	{
		this.Font = new Font(ResourceStrings.GetString(12058), 8f);
		this.Cursor = Cursors.Default;
		BorderStyle = BorderStyle.FixedSingle;
	}
	
	protected override void OnClick(EventArgs e)
	{
		base.OnClick(e);
		Parent.Focus();
	}
}
