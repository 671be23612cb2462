/*
 * An owner-drawn combo box for choosing a color. It lists every KnownColor value and draws each
 * one as a swatch followed by its name, and it also accepts color text typed into its edit box.
 * The chosen color is kept in _selectedColor, which changes in three ways: through the
 * SelectedColor setter, by picking an item, or by leaving the control after typing. Each of these
 * rewrites Text through ColorConverter with the invariant culture, so the text shown matches the
 * stored color. Text the converter rejects becomes white.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
	[ToolboxItem(false)]
	internal class ColorCombo : ComboBox
	{
		/// <summary>
		/// One static converter serves both conversion helpers for every instance.
		/// </summary>
		private static System.Drawing.ColorConverter Converter = 
			new System.Drawing.ColorConverter();
		/// <summary>
		/// Color.Empty until a color is set, picked or typed.
		/// </summary>
		private Color _selectedColor = Color.Empty;

		public ColorCombo()
		{
			// Combo initial setup
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// The editable DropDown style lets a color be typed, and OnLeave parses what was
			// typed.
			this.DropDownStyle = ComboBoxStyle.DropDown;
			// The 16-pixel row height is what the swatch and text rectangles in OnDrawItem are cut
			// from.
			this.ItemHeight = 16;

			// Fill combo with known colors
			Array arr = Enum.GetValues(typeof(KnownColor));
			foreach(KnownColor knownColor in arr)
			{
				this.Items.Add(knownColor);
			}

			this.SelectedIndex = -1;
		}

		/// <summary>
		/// Gets or sets the currently selected color.
		/// </summary>
		[Description("Gets or sets the currently selected hatch style.")]
		[Browsable(true)]
		[Category("Data")]
		public Color SelectedColor
		{
			get
			{ 
				return this._selectedColor; 
			}
			set
			{
				// Clearing the selection first means that a color matching no known color ends
				// with no item selected.
				this.SelectedIndex = -1;
				this._selectedColor = value;
				for( int i=0; i<Items.Count; i++)
				{
					// Color.Equals also compares the known-color identity and the name, so
					// Color.FromArgb(255, 0, 0) does not match the Red item.
					Color col = Color.FromKnownColor((KnownColor)Items[i]);
					if( col.Equals(value)) 
					{
						this.SelectedIndex = i;
						break;
					}
				}

				// Formats, parses and formats again, so the text is the converter's form of the
				// parsed color; any conversion failure ends as "White".
				this.Text = ColorToText(TextToColor(ColorToText(this._selectedColor)));
			}
		}

		#region Hide some things
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public System.Windows.Forms.ComboBox.ObjectCollection Items
		{
			get
			{
				return base.Items;
			}
		}
		#endregion

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem (e);

			// A negative index has no item behind it, so nothing is drawn.
			if( e.Index < 0)
				return;

			// Draw the color swatch and name of the item
			e.DrawBackground ();
			KnownColor knownColor = (KnownColor)this.Items[e.Index];
			Color col = Color.FromKnownColor(knownColor);
			SolidBrush brush = new SolidBrush(col);
			Pen pen = new Pen(Color.Black, 0);

			Rectangle r = e.Bounds;
			// With bounds (0,0,200,16), the swatch rectangle becomes (1,1,20,13).
			r.Inflate(-1, -1);
			r.Width = 20;
			r.Height -= 1;
			e.Graphics.FillRectangle(brush, r);
			e.Graphics.DrawRectangle(pen, r);

			r = e.Bounds;
			r.Inflate(-1, -1);
			// With the same bounds, the name is drawn in (23,1,176,13), just right of the swatch.
			r.X += 22;
			r.Width -= 22;
			r.Height -= 1;
			e.Graphics.DrawString(knownColor.ToString(), this.Font, Brushes.Black, 
				new RectangleF(r.X, r.Y, r.Width, r.Height));

			pen.Dispose();
			brush.Dispose();
		}

		protected override void OnLeave(EventArgs e)
		{
			// Typed text is parsed and written back in converter form; unparsable text yields
			// white.
			this._selectedColor = ColorCombo.TextToColor(this.Text);
			this.Text = ColorCombo.ColorToText(this._selectedColor);
			base.OnLeave (e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// Index -1 comes from the constructor or from the setter with an unlisted color, and
			// it leaves the color and text untouched.
			if( this.SelectedIndex != -1)
			{
				this._selectedColor = Color.FromKnownColor((KnownColor)this.SelectedItem);
				this.Text = ColorCombo.ColorToText(this._selectedColor);
			}

			base.OnSelectedIndexChanged (e);
		}

		// Color conversion functions
		private static string ColorToText(Color color)
		{
			try
			{
				return (string)ColorCombo.Converter.ConvertTo(
					null, 
					System.Globalization.CultureInfo.InvariantCulture, 
					color, 
					typeof(string));
			}
			catch
			{
				return "White";
			}
		}

		private static Color TextToColor(string text)
		{
			try
			{
				return (Color)ColorCombo.Converter.ConvertFrom(
					null, 
					System.Globalization.CultureInfo.InvariantCulture, 
					text);
			}
			catch
			{
				return Color.White;
			}
		}
	}
}
