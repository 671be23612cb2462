/*
 * Wraps an OK and a Cancel button in a user control and re-raises each button's click as this
 * control's own OkClicked or CancelClicked event, with the control as sender.
 */
using System;
using System.Windows.Forms;
namespace IxvoTran.Spreadsheet {
		internal partial class OkCancelControl : UserControl {
				public OkCancelControl() {
						InitializeComponent();
				}

				public event EventHandler OkClicked;

				public event EventHandler CancelClicked;

				private void OnOkClicked(object sender, EventArgs e) {
						RaiseOkClicked(EventArgs.Empty);
				}

				private void OnCancelClicked(object sender, EventArgs e) {
						RaiseCancelClicked(EventArgs.Empty);
				}

				/// <summary>
				/// When no handler is attached, the click is simply dropped.
				/// </summary>
				private void RaiseOkClicked(EventArgs e) {
						if (OkClicked != null)
								OkClicked(this, e);
				}

				private void RaiseCancelClicked(EventArgs e) {
						if (CancelClicked != null)
								CancelClicked(this, e);
				}
		}
}
