using System;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;

namespace LogEvents
{
	/// <remarks>
	/// This example shows how to log events in a ListBox control.
	/// </remarks>
	public partial class Window1 : Window
	{
		public Window1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Wired to the diagram's NodeClicked in the XAML; renaming this handler requires changing
		/// that attribute too.
		/// </summary>
		private void OnNodeClicked(object sender, NodeEventArgs e)
		{
			listBox.Items.Add("node clicked");
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			// Appends without limit, so the list grows for as long as the window stays open.
			listBox.Items.Add("selection changed");
		}
	}
}
