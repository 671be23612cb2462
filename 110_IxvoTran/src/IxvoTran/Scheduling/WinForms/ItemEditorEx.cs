using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// An advanced item editor for the calendar control.
	/// </summary>
	/// <remarks>This editor provides finer control of item text
	/// alignment and font during the editing operation.
	/// When an item starts editing, the HeaderText and DescriptionText properties
	/// are transferred within the respective text fields. When the item editing ends,
	/// the text is transferred back to HeaderText and DescriptionText field.
	/// The editor uses item text alignment and font.
	/// </remarks>
	[ToolboxItem(false)]
	public sealed class ItemEditorEx : 
		System.Windows.Forms.UserControl, IItemEditor
	{
		private System.ComponentModel.Container	components;
		private bool			 editing;
		private ItemEditContext context;

		private TextBox input;
		private TextBox desc;
		private Label	clrShadow;
		private	Label	clrBorder;
		private	Label	clrClient;
		private	Label	clrForecolor;


		/// <summary>
		/// Creates and initializes a new instance of the ItemEditorEx class.
		/// </summary>
		public ItemEditorEx()
		{
			InitializeComponent();
			editing = false;
			this.Visible = false;
		}

		/// <summary>
		/// Cleans up resources in use.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
            this.input = new TextBox();
            this.desc = new TextBox();
            this.clrShadow = new Label();
            this.clrBorder = new Label();
            this.clrClient = new Label();
            this.clrForecolor = new Label();
            this.SuspendLayout();
            // 
            // input
            // 
            this.input.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.input.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.input.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.input.Location = new System.Drawing.Point(3, 3);
            this.input.Name = "input";
            this.input.Size = new System.Drawing.Size(146, 14);
            this.input.TabIndex = 0;
            this.input.Text = "";
            this.input.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // desc
            // 
            this.desc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.desc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.desc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.desc.Location = new System.Drawing.Point(3, 20);
            this.desc.Multiline = true;
            this.desc.Name = "desc";
            this.desc.Size = new System.Drawing.Size(146, 73);
            this.desc.TabIndex = 1;
            this.desc.Text = "";
            // 
            // clrShadow
            // 
            this.clrShadow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clrShadow.BackColor = System.Drawing.SystemColors.ControlDark;
            this.clrShadow.Location = new System.Drawing.Point(2, 2);
            this.clrShadow.Name = "clrShadow";
            this.clrShadow.Size = new System.Drawing.Size(148, 16);
            this.clrShadow.TabIndex = 2;
            // 
            // clrBorder
            // 
            this.clrBorder.BackColor = System.Drawing.Color.MediumSlateBlue;
            this.clrBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clrBorder.Location = new System.Drawing.Point(0, 0);
            this.clrBorder.Name = "clrBorder";
            this.clrBorder.Size = new System.Drawing.Size(152, 96);
            this.clrBorder.TabIndex = 5;
            // 
            // clrClient
            // 
            this.clrClient.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clrClient.Location = new System.Drawing.Point(1, 1);
            this.clrClient.Name = "clrClient";
            this.clrClient.Size = new System.Drawing.Size(150, 94);
            this.clrClient.TabIndex = 6;
            // 
            // clrForecolor
            // 
            this.clrForecolor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clrForecolor.BackColor = System.Drawing.SystemColors.ControlDark;
            this.clrForecolor.Location = new System.Drawing.Point(2, 19);
            this.clrForecolor.Name = "clrForecolor";
            this.clrForecolor.Size = new System.Drawing.Size(148, 75);
            this.clrForecolor.TabIndex = 7;
            // 
            // ItemEditorEx
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.desc,
            this.input,
            this.clrShadow,
            this.clrForecolor,
            this.clrClient,
            this.clrBorder});
            this.Name = "ItemEditorEx";
            this.Size = new System.Drawing.Size(152, 96);
            this.ResumeLayout(false);
        }


		/// <summary>
		/// Called when editing starts.
		/// </summary>
		/// <param name="context">An ItemEditContext instance that
		/// provides context data for editing.</param>
		public void StartEdit(ItemEditContext context)
		{
			this.context = context;
			this.editing = true;

			input.Text = context.Item.HeaderText;
			input.Font = context.TextFont;
			input.TextAlign = context.TextAlignment;
			desc.Text = context.Item.DescriptionText;

			// The caret is placed after the header text rather than selecting it all.
			this.input.Select(input.Text.Length, 0);
			this.input.Focus();
		}


		/// <summary>
		/// Called when editing ends.
		/// </summary>
		/// <param name="context">An ItemEditContext instance that
		/// provides context data for editing.</param>
		/// <param name="accept">True if the new text is accepted.
		/// False otherwise.</param>
		public void EndEdit(ItemEditContext context, bool accept)
		{
			//	If we are not editing, quit
			if(!editing) return;
			// Cleared before Accept or Cancel so that a focus loss triggered by them cannot end
			// the edit a second time.
			editing = false; // prevents recursive calls

			if(accept)
			{
				context.Item.HeaderText = input.Text;
				context.Item.DescriptionText = desc.Text;
				context.Accept();
			}
			else
			{
				context.Cancel();
			}
		}

		/// <summary>
		/// Overridden. Ends editing.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);

			// Losing focus commits the edit instead of discarding it.
			EndEdit(context, true);
		}

		/// <summary>
		/// Accepts the changes on CTRL+ENTER pressed and cancels on ESC pressed.
		/// </summary>
		/// <param name="keyData">Keys virtual code.</param>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool result = base.ProcessDialogKey (keyData);

			// The low 16 bits hold the key code, so Escape is matched regardless of modifiers and
			// cancels the edit.
			if(((int)keyData & 0xffff) == 0x1b) // VK_ESCAPE
			{
				EndEdit(context, false);
				return true;
			}
			else if(((int)keyData & 0xffff) == 0x0d && ((int)ModifierKeys & 0x20000) > 0)  // VK_RETURN
			{
				EndEdit(context, true);
				return true;
			}
			else
				return result;
		}

		/// <summary>
		/// Gets the edited text.
		/// </summary>
		public string Text
		{
			// Returns only the header field; the description text is not included.
			get {return input.Text;}
		}
	}
}
