using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.UI.WinForms;

namespace WinFormsUI
{
	/// <summary>
	/// A window with a dock control: a "Controls" window docked left holds buttons and check
	/// boxes, a "Log" window docked at the bottom lists what happens, and the tabbed document
	/// holds a text box. The virtual keyboard below types into the text box. Drag a window by its
	/// title bar or tab onto the guides to dock it elsewhere; its context menu (right-click or the
	/// title bar's triangle) floats, tabs, auto-hides it or shows it as a dialog.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			Form form = new Form { Text = "WinForms UI", ClientSize = new Size(900, 640) };

			ListBox log = new ListBox { IntegralHeight = false };
			Action<string> write = text =>
			{
				log.Items.Add(text);
				log.TopIndex = log.Items.Count - 1;
			};

			// Buttons and check boxes.
			Panel controls = new Panel { BackColor = Color.White };
			IxvoTran.UI.WinForms.Button hello = new IxvoTran.UI.WinForms.Button { Text = "Say hello", Bounds = new Rectangle(10, 10, 120, 28) };
			hello.Click += (sender, e) => write("Button clicked");
			IxvoTran.UI.WinForms.CheckBox bold = new IxvoTran.UI.WinForms.CheckBox { Text = "Bold text", Bounds = new Rectangle(10, 50, 140, 24) };
			IxvoTran.UI.WinForms.CheckBox three = new IxvoTran.UI.WinForms.CheckBox { Text = "Three states", ThreeState = true, Bounds = new Rectangle(10, 80, 140, 24) };
			controls.Controls.AddRange(new Control[] { hello, bold, three });

			TextBox text = new TextBox { Multiline = true, Text = "Type here with the virtual keyboard.\r\n", Font = new Font(FontFamily.GenericSansSerif, 11) };
			bold.CheckStateChanged += (sender, e) =>
			{
				bool on = bold.CheckState == CheckState.Checked;
				text.Font = new Font(text.Font, on ? FontStyle.Bold : FontStyle.Regular);
				write("Bold: " + on);
			};
			three.CheckStateChanged += (sender, e) => write("Three states: " + three.CheckState);

			DockControl dock = new DockControl();
			((Control)dock).Dock = DockStyle.Fill;
			dock.ItemClosed += (sender, e) => write("Closed " + e.Item.Header);
			dock.Items.Add(new DockItem { Header = "Controls", Content = controls, DockStyle = DockStyle.Left, Size = new Size(180, 200) });
			dock.Items.Add(new DockItem { Header = "Log", Content = log, DockStyle = DockStyle.Bottom, Size = new Size(200, 110) });
			DockItem document = new DockItem { Header = "Document", Content = text };
			dock.Items.Add(document);
			dock.Dock(document.DockWindow, DockWindowMode.TabbedDocument);

			VirtualKeyboard keyboard = new VirtualKeyboard { Dock = DockStyle.Bottom, Height = 240 };
			keyboard.KeyPressed += (sender, e) => write("Key " + (e.Key.Content ?? (e.Key as RegularKey)?.CurrentCase));
			ComboBox modes = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Bottom };
			modes.Items.AddRange(new object[] { KeyboardMode.Default, KeyboardMode.Extended, KeyboardMode.Compact, KeyboardMode.Numeric3x4, KeyboardMode.Numeric4x4 });
			modes.SelectedIndex = 0;
			modes.SelectedIndexChanged += (sender, e) => keyboard.Mode = (KeyboardMode)modes.SelectedItem;

			form.Controls.Add(dock);
			form.Controls.Add(modes);
			form.Controls.Add(keyboard);
			form.Shown += (sender, e) =>
			{
				keyboard.AttachedWindow = form.Handle;
				form.ActiveControl = text;
			};

			Application.Run(form);
		}
	}
}
