/*
 * Combo box for choosing a color. It lists every KnownColor value as an owner-drawn row with a
 * swatch and its name, and it also accepts typed color text. The chosen value lives in
 * selectedColor, which is set by picking a row, by leaving the box after typing, or through
 * SelectedColor. Each of these paths rewrites Text in the ColorConverter string form, so the box
 * shows a normalized name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Globalization;

[ToolboxItem(false)]
internal class ColorComboBox : ComboBox
{
	private Color selectedColor;
	/// <summary>
	/// Shared by every instance; both conversion helpers use it with the invariant culture.
	/// </summary>
	private static ColorConverter converter = new ColorConverter();

	public ColorComboBox()
	{
		DrawMode = DrawMode.OwnerDrawFixed;
		DropDownStyle = ComboBoxStyle.DropDown;
		ItemHeight = 16;
		foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
			Items.Add (kc);

		// Starts with no row selected, so selectedColor keeps its default Color.Empty.
		SelectedIndex = -1;
	}

	protected override void OnDrawItem(DrawItemEventArgs e)
	{
		base.OnDrawItem (e);
		e.DrawBackground();
		KnownColor kc = (KnownColor)Items[e.Index];
		SolidBrush solidBrush = new SolidBrush(Color.FromKnownColor(kc));
		Pen pen = new Pen(Color.Black, 0f);
		Rectangle bounds = e.Bounds;
		// The swatch sits one pixel inside the row and is 20 pixels wide; the name below starts 22
		// pixels in, leaving a two-pixel gap.
		bounds.Inflate(-1, -1);
		bounds.Width = 20;
		bounds.Height--;
		e.Graphics.FillRectangle(solidBrush, bounds);
		e.Graphics.DrawRectangle(pen, bounds);
		bounds = e.Bounds;
		bounds.Inflate(-1, -1);
		bounds.X += 22;
		bounds.Width -= 22;
		bounds.Height--;
		e.Graphics.DrawString(kc.ToString(), this.Font, Brushes.Black, 
			new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
		pen.Dispose();
		solidBrush.Dispose();
	}

	protected override void OnLeave(EventArgs e)
	{
		// Typed text the converter can't parse becomes White, and Text is rewritten in canonical
		// form.
		selectedColor = ConvertFromString(this.Text);
		this.Text = ConvertToString(selectedColor);
		base.OnLeave (e);
	}

	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		// An index of -1 (cleared selection) leaves selectedColor and Text untouched.
		if (SelectedIndex != -1)
		{
			selectedColor = Color.FromKnownColor((KnownColor)base.SelectedItem);
			this.Text = ConvertToString(selectedColor);
		}

		base.OnSelectedIndexChanged (e);
	}

	/// <summary>
	/// Gets or sets the currently selected color.
	/// </summary>
	[Browsable(true)]
	[Category("Data")]
	[Description("Gets or sets the currently selected hatch style.")]
	public Color SelectedColor
	{
		get { return selectedColor; }
		set
		{
			// The row is cleared first so a value with no equal KnownColor leaves nothing
			// selected; a match sets SelectedIndex, which also runs OnSelectedIndexChanged.
			SelectedIndex = -1;
			selectedColor = value;
			for (int i = 0; i < Items.Count; i++)
			{
				if (Color.FromKnownColor((KnownColor)Items[i]).Equals(value))
				{
					SelectedIndex = i;
					break;
				}
			}
			// The round trip through the converter makes Text match what OnLeave would show for
			// the same color.
			this.Text = ConvertToString(ConvertFromString(ConvertToString(selectedColor)));
		}
	}

	/// <summary>
	/// Gets the items associated with this combo box.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public new ObjectCollection Items
	{
		get { return base.Items; }
	}

	private static Color ConvertFromString(string colorString)
	{
		try
		{
			return (Color)converter.ConvertFrom(null, CultureInfo.InvariantCulture, colorString);
		}
		catch
		{
			return Color.White;
		}
	}
	/// <summary>
	/// Converts some color to it's corresponding string representation.
	/// </summary>
	/// <param name="color"></param>
	/// <returns>The string form of the given color.</returns>
	private static string ConvertToString(Color color)
	{
		try
		{
			return (string)converter.ConvertTo(
				null,
				CultureInfo.InvariantCulture,
				color,
				typeof(string));
		}
		catch
		{
			return "White";
		}
	}
}
