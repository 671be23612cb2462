using System;
using System.Collections.Generic;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The keys of a virtual keyboard with their places, in layout units, and the layout's size.
	/// The built-in layouts of the keyboard modes are made here; a custom layout is built in code.
	/// In a layout ring, Label or Image names the layout on the ring key.
	/// <see cref="AlternativeLayout"/> selects another layout of an input language that has several:
	/// with the Japanese layout, <see cref="Alternative.iME"/> makes the dictionary read typed romaji
	/// as kana.
	/// </summary>
	[Serializable]
	public class KeyboardLayout
	{
		/// <summary>
		/// The alternative layouts of an input language.
		/// </summary>
		public enum Alternative
		{
			None = 0,
			iME = 1
		}

		/// <summary>
		/// The alternative layout in use.
		/// </summary>
		public static Alternative AlternativeLayout = Alternative.None;

		private const double Unit = 40;
		private const double Gap = 2;

		public KeyboardLayout()
		{
			Keys = new List<Key>();
		}

		/// <summary>Gets or sets the keys.</summary>
		public List<Key> Keys { get; set; }

		/// <summary>Gets or sets the layout's width in layout units (the keys' bounds when 0).</summary>
		public double Width { get; set; }

		/// <summary>Gets or sets the layout's height in layout units (the keys' bounds when 0).</summary>
		public double Height { get; set; }

		/// <summary>Gets or sets the text that names the layout on a layout ring key.</summary>
		public string Label { get; set; }

		/// <summary>Gets or sets the image that names the layout on a layout ring key.</summary>
		public string Image { get; set; }

		/// <summary>
		/// Makes the keyboard's working copy of a template layout, so pressing keys changes no key of
		/// the template.
		/// </summary>
		internal static KeyboardLayout ApplyLayout(KeyboardLayout template)
		{
			KeyboardLayout layout = new KeyboardLayout { Width = template.Width, Height = template.Height, Label = template.Label, Image = template.Image };
			foreach (Key key in template.Keys)
				layout.Keys.Add((Key)key.Clone());
			layout.FitSize();
			return layout;
		}

		/// <summary>Makes the built-in layout of a keyboard mode (the main block for Default and Custom).</summary>
		internal static KeyboardLayout Create(KeyboardMode mode)
		{
			KeyboardLayout layout = new KeyboardLayout();
			switch (mode)
			{
				case KeyboardMode.Compact:
					layout.AddRow("QWERTYUIOP", 0, 0);
					layout.AddRow("ASDFGHJKL", Unit / 2, 1);
					layout.AddRow("ZXCVBNM", Unit + Gap, 2);
					layout.Add(new SpecialKey(0x10, "Shift"), 0, 3, 2);
					layout.Add(new SpecialKey(0x20, "Space"), Step(2), 3, 6);
					layout.Add(new SpecialKey(0x08, "Backspace"), Step(8), 3, 2);
					break;
				case KeyboardMode.Numeric3x4:
					layout.AddRow("789", 0, 0);
					layout.AddRow("456", 0, 1);
					layout.AddRow("123", 0, 2);
					layout.Add(new SpecialKey(0x08, "\u2190"), 0, 3, 1);
					layout.Add(new RegularKey('0'), Step(1), 3, 1);
					layout.Add(new SpecialKey(0x0D, "Enter"), Step(2), 3, 1);
					break;
				default:
					layout.AddMainBlock();
					break;
			}
			layout.FitSize();
			return layout;
		}

		/// <summary>
		/// The five rows of the main block: digits, letters and punctuation (virtual key codes of the
		/// US layout, labelled by the platform for the current culture) between the special keys.
		/// </summary>
		private void AddMainBlock()
		{
			double right = Step(15) - Gap;
			Add(new SpecialKey(0x08, "Backspace"), AddRow("\u00C01234567890\u00BD\u00BB", 0, 0), 0, 0);
			Add(new SpecialKey(0x09, "Tab"), 0, 1, 1.5);
			Add(new RegularKey(0xDC), AddRow("QWERTYUIOP\u00DB\u00DD", Step(1.5), 1), 1, 0);
			Add(new SpecialKey(0x14, "Caps"), 0, 2, 1.75);
			Add(new SpecialKey(0x0D, "Enter"), AddRow("ASDFGHJKL\u00BA\u00DE", Step(1.75), 2), 2, 0);
			Add(new SpecialKey(0x10, "Shift"), 0, 3, 2.25);
			Add(new SpecialKey(0x10, "Shift"), AddRow("ZXCVBNM\u00BC\u00BE\u00BF", Step(2.25), 3), 3, 0);
			Add(new SpecialKey(0x11, "Ctrl"), 0, 4, 1.5);
			Add(new SpecialKey(0x1B, "Esc"), Step(1.5), 4, 1.25);
			Add(new SpecialKey(0x12, "Alt"), Step(2.75), 4, 1.5);
			Add(new SpecialKey(0x20, "Space"), Step(4.25), 4, 8);
			Add(new SpecialKey(0x11, "Ctrl"), Step(12.25), 4, 0);

			// A width of 0 above makes the key reach the block's right edge.
			foreach (Key key in Keys)
				if (key.Width <= 0)
					key.Width = right - key.Left;
		}

		/// <summary>Adds a row of regular keys, one a virtual key code; returns where it ends.</summary>
		private double AddRow(string virtualKeys, double x, int row)
		{
			foreach (char vk in virtualKeys)
			{
				Add(new RegularKey(vk), x, row, 1);
				x += Step(1);
			}
			return x;
		}

		/// <summary>Places a key at x in the given row, units keys wide.</summary>
		private void Add(Key key, double x, int row, double units)
		{
			key.Left = x;
			key.Top = Step(row);
			key.Width = units > 0 ? Step(units) - Gap : 0;
			key.Height = Unit;
			Keys.Add(key);
		}

		private static double Step(double units)
		{
			return units * (Unit + Gap);
		}

		/// <summary>Takes the bounds of the keys as the size where none is given.</summary>
		private void FitSize()
		{
			if (Width > 0 && Height > 0)
				return;
			foreach (Key key in Keys)
			{
				Width = Math.Max(Width, key.Left + key.Width);
				Height = Math.Max(Height, key.Top + key.Height);
			}
		}
	}
}
