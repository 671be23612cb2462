using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace IxvoTran.UI.WinForms.Tests
{
	public class ButtonTests
	{
		class TestButton : Button
		{
			public void Mouse(string what)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
				if (what == "enter") OnMouseEnter(EventArgs.Empty);
				if (what == "down") OnMouseDown(e);
				if (what == "up") OnMouseUp(e);
			}

			public bool Key(Keys key)
			{
				return ProcessDialogKey(key);
			}
		}

		class TestCheckBox : CheckBox
		{
			public void Click() { OnClick(EventArgs.Empty); }
			public void DoubleClick() { OnDoubleClick(EventArgs.Empty); }
		}

		static Color Background(ButtonBase button)
		{
			using (System.Drawing.SolidBrush brush = (System.Drawing.SolidBrush)button.GetBackgroundBrush())
				return brush.Color;
		}

		[Fact]
		public void PressShowsThePushedLookAndRaisesDown()
		{
			using (TestButton button = new TestButton { Size = new Size(80, 24) })
			{
				int downs = 0;
				button.Down += (sender, e) => downs++;
				Color normal = Background(button);

				button.Mouse("enter");
				Color over = Background(button);
				button.Mouse("down");
				Assert.Equal(ButtonStates.Pushed | ButtonStates.Hovered, button.State);
				Assert.Equal(1, downs);
				Color pushed = Background(button);

				button.Mouse("up");
				Assert.Equal(ButtonStates.Hovered, button.State);
				Assert.Equal(over, Background(button));
				Assert.NotEqual(normal, over);
				Assert.NotEqual(over, pushed);
			}
		}

		[Fact]
		public void EnterAndSpaceClickTheButton()
		{
			using (TestButton button = new TestButton())
			{
				int clicks = 0;
				button.Click += (sender, e) => clicks++;
				Assert.True(button.Key(Keys.Enter));
				Assert.True(button.Key(Keys.Space));
				Assert.False(button.Key(Keys.Enter | Keys.Shift));
				Assert.Equal(2, clicks);
			}
		}

		[Fact]
		public void ClicksCycleTheCheckStates()
		{
			using (TestCheckBox box = new TestCheckBox())
			{
				int changes = 0;
				box.CheckStateChanged += (sender, e) => changes++;
				box.Click();
				Assert.Equal(CheckState.Checked, box.CheckState);
				// A double click's second press arrives as DoubleClick: it toggles as well.
				box.Click();
				box.DoubleClick();
				Assert.Equal(CheckState.Checked, box.CheckState);
				Assert.Equal(3, changes);

				box.ThreeState = true;
				box.Click();
				Assert.Equal(CheckState.Indeterminate, box.CheckState);
				box.Click();
				Assert.Equal(CheckState.Unchecked, box.CheckState);

				box.CheckState = CheckState.Indeterminate;
				box.ThreeState = false;
				Assert.Equal(CheckState.Unchecked, box.CheckState);
			}
		}
	}
}
