/*
 * A small WinForms control that edits one modifier key through four radio buttons, None, Alt,
 * Control and Shift, and exposes it as a boxed Keys value through Value. The setter checks None
 * first and then at most one matching modifier button; the getter reads the buttons back in that
 * order.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.Controls
{
    [ToolboxItem(false)]
    internal class ModifierKeyEdit : UserControl
	{
        private Container components;
		private RadioButton _rbNone;
		private RadioButton _rbAlt;
		private RadioButton _rbControl;
		private RadioButton _rbShift;

		public ModifierKeyEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
                components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._rbNone = new RadioButton();
            this._rbAlt = new RadioButton();
            this._rbControl = new RadioButton();
            this._rbShift = new RadioButton();
            this.SuspendLayout();
			// 
			// _rbNone
			// 
            this._rbNone.Location = new System.Drawing.Point(4, 4);
            this._rbNone.Name = "_rbNone";
            this._rbNone.Size = new System.Drawing.Size(80, 16);
            this._rbNone.TabIndex = 0;
            this._rbNone.Text = "None";
			// 
			// _rbAlt
			// 
            this._rbAlt.Location = new System.Drawing.Point(4, 24);
            this._rbAlt.Name = "_rbAlt";
            this._rbAlt.Size = new System.Drawing.Size(80, 16);
            this._rbAlt.TabIndex = 0;
            this._rbAlt.Text = "Alt";
			// 
			// _rbControl
			// 
            this._rbControl.Location = new System.Drawing.Point(4, 44);
            this._rbControl.Name = "_rbControl";
            this._rbControl.Size = new System.Drawing.Size(80, 16);
            this._rbControl.TabIndex = 0;
            this._rbControl.Text = "Control";
			// 
			// _rbShift
			// 
            this._rbShift.Location = new System.Drawing.Point(4, 64);
            this._rbShift.Name = "_rbShift";
            this._rbShift.Size = new System.Drawing.Size(80, 16);
            this._rbShift.TabIndex = 0;
            this._rbShift.Text = "Shift";
			// 
			// ModifierKeyEdit
			// 
            this.Controls.Add(this._rbNone);
            this.Controls.Add(this._rbAlt);
            this.Controls.Add(this._rbControl);
            this.Controls.Add(this._rbShift);
            this.Name = "ModifierKeyEdit";
            this.Size = new System.Drawing.Size(88, 84);
            this.ResumeLayout(false);

		}
		#endregion

        [Browsable(false)]
        public object Value
        {
            get
            {
                if (_rbNone.Checked) return Keys.None;
                if (_rbAlt.Checked) return Keys.Alt;
                if (_rbControl.Checked) return Keys.Control;
                if (_rbShift.Checked) return Keys.Shift;

                // Reached when no button is checked yet, for example before Value is ever set.
                return Keys.None;
            }
            set
            {
                Keys key = (Keys)value;

                // Checking None first clears any earlier choice, since the four buttons share one
                // container.
                _rbNone.Checked = true;
                // The mask drops the key code, so Alt+F selects Alt, while Control+Shift matches
                // no branch and leaves None checked.
                if ((key & Keys.Modifiers) == Keys.Alt) _rbAlt.Checked = true;
                if ((key & Keys.Modifiers) == Keys.Control) _rbControl.Checked = true;
                if ((key & Keys.Modifiers) == Keys.Shift) _rbShift.Checked = true;
            }
        }
	}
}
