using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxvoTran.UI.WinForms.Tests
{
	public class VirtualKeyboardTests : IDisposable
	{
		class TestKeyboard : VirtualKeyboard
		{
			/// <summary>Clicks the middle of a key, in layout units (the keyboard is not scaled).</summary>
			public void Click(Key key)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)(key.Left + key.Width / 2), (int)(key.Top + key.Height / 2), 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}
		}

		readonly Form form = new Form();
		readonly TextBox text = new TextBox { Dock = DockStyle.Top };
		readonly TestKeyboard keyboard = new TestKeyboard { Stretch = Stretch.None, Dock = DockStyle.Fill };
		readonly List<Key> pressed = new List<Key>();

		public VirtualKeyboardTests()
		{
			NativeMethods.UnlockKeys();
			keyboard.KeyPressed += (sender, e) => pressed.Add(e.Key);
			form.Controls.Add(keyboard);
			form.Controls.Add(text);
			form.Show();
			keyboard.AttachedWindow = form.Handle;
			form.ActiveControl = text;
			keyboard.ChangeLanguage(new CultureInfo("en-US"));
			keyboard.InputLocale = new CultureInfo("en-US");
			keyboard.Width = (int)keyboard.CurrentLayout.Width;
			keyboard.Height = (int)keyboard.CurrentLayout.Height;
		}

		public void Dispose()
		{
			form.Dispose();
			NativeMethods.UnlockKeys();
			NativeMethods.CustomKeyLabels.Clear();
		}

		RegularKey Regular(char virtualKey)
		{
			return keyboard.CurrentLayout.Keys.OfType<RegularKey>().First(k => k.VirtualKey == virtualKey);
		}

		SpecialKey Special(int virtualKey)
		{
			return keyboard.CurrentLayout.Keys.OfType<SpecialKey>().First(k => k.VirtualKey == virtualKey);
		}

		[Fact]
		public void ClickedKeysTypeAndRaiseKeyPressed()
		{
			text.Text = "";
			keyboard.Click(Regular('A'));
			keyboard.Click(Regular('2'));
			Assert.Equal(new Key[] { Regular('A'), Regular('2') }, pressed);
			Assert.Equal("a2", text.Text);

			keyboard.Click(Special(0x08));
			Assert.Equal("a", text.Text);
			Assert.Equal(3, pressed.Count);
		}

		[Fact]
		public void UnicodeKeyWithALabelThatIsNoTextTypesItsCharacter()
		{
			text.Text = "";
			new UnicodeKey('\u00BD', 0.5).Send(false);
			Assert.Equal("\u00BD", text.Text);
		}

		[Fact]
		public void ShiftHoldsForTheNextKeyAndChangesTheLabels()
		{
			text.Text = "";
			RegularKey a = Regular('A');
			SpecialKey shift = Special(0x10);
			Assert.Equal("a", a.CurrentCase);

			keyboard.SendKey(shift);
			Assert.True(VirtualKeyboard.ShiftLocked);
			Assert.True(shift.IsLocked);
			Assert.Equal("A", a.CurrentCase);

			keyboard.SendKey(a);
			Assert.Equal("A", text.Text);
			Assert.False(VirtualKeyboard.ShiftLocked);
			Assert.Equal("a", a.CurrentCase);

			// Caps Lock stays on across keys; Shift with it types the lower case.
			keyboard.SendKey(Special(0x14));
			keyboard.SendKey(a);
			keyboard.SendKey(shift);
			keyboard.SendKey(a);
			Assert.Equal("AAa", text.Text);
			Assert.True(VirtualKeyboard.CapsLocked);
		}

		[Fact]
		public void ModesAndTheLayoutRingSwitchLayouts()
		{
			keyboard.Mode = KeyboardMode.Numeric3x4;
			Assert.Equal(12, keyboard.CurrentLayout.Keys.Count);
			keyboard.Mode = KeyboardMode.Extended;
			Assert.Contains(keyboard.CurrentLayout.Keys, k => k is NumPadKey);
			Assert.True(keyboard.CurrentLayout.Width > KeyboardLayout.DefaultLayout().Width);

			KeyboardLayout letters = KeyboardLayout.CompactLayout();
			letters.Label = "abc";
			KeyboardLayout digits = KeyboardLayout.Numeric4x4Layout();
			digits.Label = "123";
			LayoutRingKey ring = new LayoutRingKey { Width = 40, Height = 40 };
			letters.Keys.Add(ring);
			digits.Keys.Add(ring);
			keyboard.LayoutRing = new List<KeyboardLayout> { letters, digits };
			keyboard.SelectLayout(0);
			Assert.Equal(KeyboardMode.Custom, keyboard.Mode);
			LayoutRingKey shown = keyboard.CurrentLayout.Keys.OfType<LayoutRingKey>().Single();
			Assert.Equal("123", shown.Content);

			keyboard.SendKey(shown);
			Assert.Same(digits, keyboard.TemplateLayout);
			Assert.Equal(1, keyboard.LayoutRingIndex);
			Assert.Equal("abc", keyboard.CurrentLayout.Keys.OfType<LayoutRingKey>().Single().Content);
			Assert.Empty(pressed);
		}

		[Fact]
		public void LanguageKeySwitchesToTheNextLanguagesLabels()
		{
			CultureInfo german = new CultureInfo("de-DE");
			keyboard.SetKeyLabels(german, new KeyLabels[] {
				new KeyLabels { VirtualKey = 'Y', Lower = "z", Shift = "Z", Caps = "Z" },
				new KeyLabels { VirtualKey = 'Z', Lower = "y", Shift = "Y", Caps = "Y" } });

			keyboard.ChangeLanguage(german);
			keyboard.InputLocale = german;
			Assert.Equal("z", Regular('Y').CurrentCase);
			Assert.Equal("DE", Special(0).Content);

			keyboard.SendKey(Special(0));
			keyboard.InputLocale = NativeMethods.CurrentCulture;
			Assert.NotEqual(german, keyboard.InputLocale);
			Assert.Equal("y", Regular('Y').CurrentCase);
		}

		[Fact]
		public void ThemesChangeTheLook()
		{
			// OfficeBlue's background runs from #E3EFFF down to #AFD2FF.
			Color background = Render().GetPixel(2, 2);
			Assert.InRange(background.R, 0xE0, 0xE3);
			Assert.Equal(0xFF, background.B);

			keyboard.Theme = Theme.None;
			keyboard.BackColor = Color.Green;
			Assert.Equal(Color.Green.ToArgb(), Render().GetPixel(2, 2).ToArgb());

			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<Theme><Background><Color>#FF102030</Color></Background>" +
				"<HoverBackground><Color>Gray</Color></HoverBackground><PressedBackground><Color>Gray</Color></PressedBackground>" +
				"<Border Color=\"Black\" Width=\"2\" /><LowerCaseForeground>White</LowerCaseForeground></Theme>");
			keyboard.ApplyTheme(file);
			File.Delete(file);
			Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), Render().GetPixel(2, 2).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), keyboard.KeyTemplate.Border.Color.ToArgb());
		}

		Bitmap Render()
		{
			Bitmap bitmap = new Bitmap(keyboard.Width, keyboard.Height);
			keyboard.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			return bitmap;
		}
	}
}
