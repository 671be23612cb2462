using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.UI.WinForms;
using Xunit;

namespace IxvoTran.UI.WinForms.Tests
{
	public class DockControlTests : IDisposable
	{
		readonly Form form = new Form { ClientSize = new Size(800, 600), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
		readonly DockControl dock = new DockControl();

		public DockControlTests()
		{
			((Control)dock).Dock = DockStyle.Fill;
			form.Controls.Add(dock);
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		DockItem Add(string header, DockStyle side)
		{
			DockItem item = new DockItem { Header = header, Content = new TextBox(), DockStyle = side, Size = new Size(150, 120) };
			dock.Items.Add(item);
			return item;
		}

		static Rectangle ScreenBounds(Control control)
		{
			return control.RectangleToScreen(control.ClientRectangle);
		}

		[Fact]
		public void WindowDocksFloatsAndDocksBack()
		{
			DockItem item = Add("Tools", DockStyle.Left);
			DockWindow window = item.DockWindow;
			Rectangle root = ScreenBounds(dock.RootPanel);
			Assert.Equal(root.Left, ScreenBounds(window).Left);
			Assert.Equal(150, window.Width);
			Assert.Same(window, item.Content.Parent);
			Assert.True(dock.TabbedDocument.Left > window.Right);

			dock.Dock(window, DockWindowMode.FloatingWindow);
			Form frame = window.FindForm();
			Assert.NotSame(form, frame);
			Assert.True(frame.Visible);
			Assert.Equal(DockWindowMode.DOCKED, item.WindowMode);
			Assert.Equal(0, dock.TabbedDocument.Left);

			dock.Dock(window, DockWindowMode.Docked);
			Assert.Same(form, window.FindForm());
			Assert.True(frame.IsDisposed || !frame.Visible);
			Assert.Equal(root.Left, ScreenBounds(window).Left);
		}

		[Fact]
		public void AutoHiddenWindowSlidesOutOfItsEdge()
		{
			DockItem item = Add("Tools", DockStyle.Right);
			dock.OnItemWindowModeChanged(item.DockWindow, DockWindowMode.AUTOHIDE);

			DockWindow strip = item.DockWindow;
			Assert.Equal(DockWindowMode.AUTOHIDE, item.WindowMode);
			Assert.IsType<DockContainer>(strip.Parent);
			Assert.True(ScreenBounds(strip).Left >= ScreenBounds(dock.RootPanel).Right);
			Assert.Null(item.Content.Parent);

			dock.ShowAutoHideItem(item);
			Form popup = item.Content.FindForm();
			Assert.IsType<AutoHideForm>(popup);
			Assert.True(popup.Visible);

			dock.HideAutoHideItem();
			Assert.False(popup.Visible);
			Assert.Same(strip, item.DockWindow);
		}

		static void WaitFor(Func<bool> done)
		{
			for (int i = 0; i < 300 && !done(); i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		[Fact]
		public void AutoHiddenWindowShowsItsContentSlidesBackAndDocksAtItsSize()
		{
			DockItem item = Add("Log", DockStyle.Bottom);
			int height = item.DockWindow.Height;
			dock.OnItemWindowModeChanged(item.DockWindow, DockWindowMode.AUTOHIDE);
			DockWindow strip = item.DockWindow;

			// Hovering the tab slides the window out with its content.
			Rectangle tab = ScreenBounds(strip);
			Cursor.Position = new Point(tab.X + 5, tab.Y + tab.Height / 2);
			WaitFor(() => item.Content.FindForm() is AutoHideForm);
			Form popup = item.Content.FindForm();
			Assert.IsType<AutoHideForm>(popup);
			Assert.True(popup.Visible);
			Assert.True(item.Content.Visible);
			Assert.True(item.Content.Width > 0 && item.Content.Height > 0);

			// Away from it, the window slides back and the tab takes its item again.
			Cursor.Position = new Point(400, 100);
			WaitFor(() => !popup.Visible && item.Content.Parent == null);
			Assert.False(popup.Visible);
			Assert.Null(item.Content.Parent);
			Assert.Same(strip, item.DockWindow);

			// Docked again, as its title bar pin does, it has the height it had.
			dock.Dock(strip, DockWindowMode.Docked);
			Assert.Same(form, item.Content.FindForm());
			Assert.True(item.Content.Visible);
			Assert.Equal(height, item.DockWindow.Height);
		}

		[Fact]
		public void SlidOutWindowShownAsDialogHoldsItsContentAndDocksBackOnClose()
		{
			DockItem item = Add("Log", DockStyle.Bottom);
			dock.OnItemWindowModeChanged(item.DockWindow, DockWindowMode.AUTOHIDE);
			dock.ShowAutoHideItem(item);
			Form popup = item.Content.FindForm();

			// "Dialog" from the slid-out window's menu.
			dock.OnItemWindowModeChanged((DockWindow)item.Content.Parent, DockWindowMode.FULLDOCUMENT);
			WaitFor(() => item.Content.Parent != null);
			Form dialog = item.Content.FindForm();
			Assert.NotNull(dialog);
			Assert.NotSame(form, dialog);
			Assert.NotSame(popup, dialog);
			Assert.True(dialog.Visible);
			Assert.Same(item.DockWindow, item.Content.Parent);
			Assert.True(item.Content.Width > 0 && item.Content.Height > 0);

			dialog.Close();
			Assert.Same(form, item.Content.FindForm());
			Assert.Equal(DockWindowMode.DIALOG, item.WindowMode);
			Assert.True(item.Content.Width > 0 && item.Content.Height > 0);
		}

		[Fact]
		public void CloseAsksHandlersAndRemovesTheItem()
		{
			DockItem item = Add("Tools", DockStyle.Bottom);
			DockWindow window = item.DockWindow;
			bool keep = true;
			DockItem closed = null;
			dock.ItemClosing += (sender, e) => e.Cancel = keep;
			dock.ItemClosed += (sender, e) => closed = e.Item;

			dock.Close(window, null);
			Assert.Contains(item, dock.Items);
			Assert.Null(closed);

			keep = false;
			dock.Close(window, null);
			Assert.DoesNotContain(item, dock.Items);
			Assert.Same(item, closed);
			Assert.Null(window.Parent);
			Assert.Equal(dock.RootPanel.ClientSize, dock.TabbedDocument.Size);
		}

		[Fact]
		public void ClearedWindowReleasesItsItems()
		{
			DockItem item = Add("Tools", DockStyle.Bottom);
			DockWindow window = item.DockWindow;

			window.Items.Clear();
			Assert.Null(item.DockWindow);
			Assert.Null(item.DockControl);
		}

		[Fact]
		public void DraggedWindowDocksWhereItIsDropped()
		{
			DockItem item = Add("Tools", DockStyle.Left);
			DockWindow window = item.DockWindow;

			// A drag from the title bar floats the window; a drop on the right edge guide docks it
			// at the right.
			dock.DetachItem(window, null, new Point(10, 5));
			Assert.NotSame(form, window.FindForm());
			Rectangle root = ScreenBounds(dock.RootPanel);
			Point rightGuide = new Point(root.Right - 23, root.Top + root.Height / 2);
			dock.DragMove(rightGuide);
			dock.DragDrop(rightGuide);

			Assert.Same(form, window.FindForm());
			Assert.Equal(root.Right, ScreenBounds(window).Right);

			// The middle of the centre guide over the document adds the window's item as a tab.
			dock.DetachItem(window, null, new Point(10, 5));
			Rectangle document = ScreenBounds(dock.TabbedDocument);
			Assert.Equal(root, document);
			Point center = new Point(document.Left + document.Width / 2, document.Top + document.Height / 2);
			dock.DragMove(center);
			dock.DragDrop(center);
			Assert.Same(dock.TabbedDocument, item.DockWindow);
			Assert.Equal(DockWindowMode.TABBED, item.WindowMode);
		}
	}
}
