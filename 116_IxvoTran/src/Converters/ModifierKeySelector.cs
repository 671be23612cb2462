/*
 * A WinForms user control with four radio buttons lets the user pick one modifier key: None, Alt,
 * Control or Shift. The Value property maps between the checked button and a scheduling Keys
 * value, so callers can load a current setting and read the choice back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel; // Container
using System.ComponentModel.Design;

namespace Converters
{
	internal class ModifierKeySelector : System.Windows.Forms.UserControl  
	{
		private System.ComponentModel.Container components;	
		private System.Windows.Forms.RadioButton noneRadioButton;
		private System.Windows.Forms.RadioButton altRadioButton;
		private System.Windows.Forms.RadioButton ctrlRadioButton;
		private System.Windows.Forms.RadioButton shiftRadioButton;

		public ModifierKeySelector()
		{
			InitializeComponent();
		}		

		protected override void Dispose( Boolean disposing )
		{
			if( disposing ) {
				if( components != null )
					components.Dispose();
			}	
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.noneRadioButton = new System.Windows.Forms.RadioButton();
			this.altRadioButton = new System.Windows.Forms.RadioButton();
			this.ctrlRadioButton = new System.Windows.Forms.RadioButton();
			this.shiftRadioButton = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// radioButton3
			// 
			this.noneRadioButton.Location = new System.Drawing.Point(4, 4);
			this.noneRadioButton.Name = "radioButton3";
			this.noneRadioButton.Size = new System.Drawing.Size(80, 16);
			this.noneRadioButton.TabIndex = 0;
			this.noneRadioButton.Text = "&None";
			// 
			// radioButton2
			// 
			this.altRadioButton.Location = new System.Drawing.Point(4, 24);
			this.altRadioButton.Name = "radioButton2";
			this.altRadioButton.Size = new System.Drawing.Size(80, 16);
			this.altRadioButton.TabIndex = 0;
			this.altRadioButton.Text = "A&lt";
			// 
			// radioButton1
			// 
			this.ctrlRadioButton.Location = new System.Drawing.Point(4, 44);
			this.ctrlRadioButton.Name = "radioButton1";
			this.ctrlRadioButton.Size = new System.Drawing.Size(80, 16);
			this.ctrlRadioButton.TabIndex = 0;
			this.ctrlRadioButton.Text = "C&trl";
			// 
			// radioButton4
			// 
			this.shiftRadioButton.Location = new System.Drawing.Point(4, 64);
			this.shiftRadioButton.Name = "radioButton4";
			this.shiftRadioButton.Size = new System.Drawing.Size(80, 16);
			this.shiftRadioButton.TabIndex = 0;
			this.shiftRadioButton.Text = "&Shift";
			// 
			// PropertiesWindow
			// 
			this.Controls.Add(this.noneRadioButton);
			this.Controls.Add(this.altRadioButton);
			this.Controls.Add(this.ctrlRadioButton);
			this.Controls.Add(this.shiftRadioButton);
			this.Name = "PropertiesWindow";
			this.Size = new System.Drawing.Size(88, 84);
			this.ResumeLayout(false);
		}
		#endregion

		[Browsable(false)]
		public object Value {
			get {
				// The buttons are checked in a fixed order, and if none is checked the getter also
				// returns Keys.None.
				if (noneRadioButton.Checked) return IxvoTran.Scheduling.WebForms.Keys.None;
				else if (altRadioButton.Checked) return IxvoTran.Scheduling.WebForms.Keys.Alt;
				else if (ctrlRadioButton.Checked) return IxvoTran.Scheduling.WebForms.Keys.Control;
				else if (shiftRadioButton.Checked) return IxvoTran.Scheduling.WebForms.Keys.Shift;
				else return IxvoTran.Scheduling.WebForms.Keys.None;
			}
			set 
			{ 
				// Unboxing throws if value is null or not a boxed Keys value.
				IxvoTran.Scheduling.WebForms.Keys keys = (IxvoTran.Scheduling.WebForms.Keys)value;
				// None is checked first, so Keys.None or any other unmatched value leaves None
				// selected. Checking a later button unchecks it, because radio buttons in one
				// container exclude each other.
				noneRadioButton.Checked = true;
				if (keys == IxvoTran.Scheduling.WebForms.Keys.Alt) altRadioButton.Checked = true;
				if (keys == IxvoTran.Scheduling.WebForms.Keys.Control) ctrlRadioButton.Checked = true;
				if (keys == IxvoTran.Scheduling.WebForms.Keys.Shift) shiftRadioButton.Checked = true;
			}
		}
	}
}
