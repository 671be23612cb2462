using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace IxvoTran.Spreadsheet {
		partial class OkCancelControl {
				private IContainer components = null;

				private Button btnOk;
				
				private Button btnCancel;

				protected override void Dispose(bool disposing) {
						if (disposing && components != null) {
								components.Dispose();
						}
						base.Dispose(disposing);
				}
				
				private void InitializeComponent() {
						btnOk = new Button();
						btnCancel = new Button();
						SuspendLayout();
						btnOk.Location = new Point(3, 3);
						btnOk.Name = global::ig.fkn(13809);
						btnOk.Size = new Size(75, 23);
						btnOk.TabIndex = 0;
						btnOk.Text = global::ig.fkn(10588);
						btnOk.UseVisualStyleBackColor = true;
						btnOk.Click += OnOkClicked;
						btnCancel.Location = new Point(84, 3);
						btnCancel.Name = global::ig.fkn(10566);
						btnCancel.Size = new Size(75, 23);
						btnCancel.TabIndex = 0;
						btnCancel.Text = global::ig.fkn(10615);
						btnCancel.UseVisualStyleBackColor = true;
						btnCancel.Click += OnCancelClicked;
						AutoScaleDimensions = new SizeF(6F, 13F);
						AutoScaleMode = AutoScaleMode.Font;
						Controls.Add(btnCancel);
						Controls.Add(btnOk);
						Name = global::ig.fkn(10606);
						Size = new Size(162, 29);
						ResumeLayout(false);
				}
		}
}
