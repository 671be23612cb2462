/*
 * A dialog that shows a font picker preloaded with a font description and reports which font
 * settings the user chose. Any part of the description may be null, meaning unset. The constructor
 * stores the given values and fills each null part from the default style only for display. It
 * then subscribes to the picker's change event. Each change event sets one bit in a mask. Each
 * public property returns the picker's current value only if its bit is set, and otherwise the
 * constructor's original value, so parts the user never touched come back null or exactly as
 * passed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
    public class FontPickerForm : Form
    {
        /// <summary>
        /// Bit mask of settings the user changed: bit 0 name, 1 size, 2 bold, 3 italic, 4
        /// underline, 5 strikeout, 6 colour. Bits are only ever set, never cleared, so changing a
        /// setting and then changing it back still reports the picker's value.
        /// </summary>
        private byte updated;

        /// <summary>
        /// Constructor inputs, returned unchanged by the matching property while its bit in updated
        /// is clear.
        /// </summary>
        private string fontName;
        private double? fontSize;
        private bool? bold;
        private bool? italic;
        private bool? underline;
        private bool? strikeout;
        private Color? color;

        private IContainer components;
        private FontPicker fonts;
        private Button ok;
        private Button cancel;

        /// <summary>
        /// Initializes the form.
        /// </summary>
        public FontPickerForm(Workbook workbook)
            : this(workbook, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Initializes the form and loads the font style from the specified style.
        /// </summary>
        public FontPickerForm(Workbook workbook, IStyle style)
            : this(workbook, style.FontName, style.FontSize, style.FontBold, style.FontItalic, style.FontUnderline, style.FontStrikeout, style.TextColor)
        {
        }

        /// <summary>
        /// Initializes the form.
        /// </summary>
        public FontPickerForm(Workbook workbook, string name, double? size, bool? bold, bool? italic, bool? underline, bool? strikeout, Color? color)
        {
            InitializeComponent();
            // Called after InitializeComponent, so the controls it is given already exist.
            workbook.Localization.Localize(this);

            fontName = name;
            fontSize = size;
            this.bold = bold;
            this.italic = italic;
            this.underline = underline;
            this.strikeout = strikeout;
            // Stored before it is snapped for the picker, so an unchanged colour is reported as
            // the exact input.
            this.color = color;
            // Only the copy passed to the picker is snapped to a known colour; the field keeps the
            // exact input.
            if (color.HasValue)
                color = FormatHelpers.NearestKnownColor(color.Value);

            // Null parts are shown using Style.DefaultStyle, but the stored fields stay null. For
            // example, a null size displays the default size, yet FontSize still returns null
            // until the user changes the size.
            fonts.Initialize(name ?? Style.DefaultStyle.FontName,
                size ?? Style.DefaultStyle.FontSize,
                bold ?? Style.DefaultStyle.FontBold,
                italic ?? Style.DefaultStyle.FontItalic,
                underline ?? Style.DefaultStyle.FontUnderline,
                strikeout ?? Style.DefaultStyle.FontStrikeout,
                color ?? Style.DefaultStyle.TextColor);
            // Subscribed only after Initialize, so any change events raised while the picker is
            // first filled reach no handler and mark nothing as updated.
            fonts.SettingsChanged += OptionSelected;
        }

        /// <summary>
        /// Gets the selected font name.
        /// </summary>
        public string FontName => (updated & 0b00001) == 0b00001 ? fonts.FontName : fontName;

        /// <summary>
        /// Gets the selected font size.
        /// </summary>
        public double? FontSize => (updated & 0b00010) == 0b00010 ? fonts.FontSize : fontSize;

        /// <summary>
        /// Gets the selected font weight.
        /// </summary>
        public bool? Bold => (updated & 0b00100) == 0b00100 ? fonts.Bold : bold;

        /// <summary>
        /// Gets the selected font style.
        /// </summary>
        public bool? Italic => (updated & 0b01000) == 0b01000 ? fonts.Italic : italic;

        /// <summary>
        /// Gets the selected font underline.
        /// </summary>
        public bool? Underline => (updated & 0b10000) == 0b10000 ? fonts.Underline : underline;

        /// <summary>
        /// Gets the selected font strikeout.
        /// </summary>
        public bool? Strikeout => (updated & 0b100000) == 0b100000 ? fonts.Strikeout : strikeout;

        /// <summary>
        /// Gets the text color.
        /// </summary>
        public Color? TextColor => (updated & 0b1000000) == 0b1000000 ? fonts.TextColor : color;

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OptionSelected(object sender, PropertyChangedArgs e)
        {
            // Names carry the "fonts." prefix, and any name not listed leaves the mask unchanged.
            // For example, "fonts.Italic" ORs in 8, after which Italic reads from the picker.
            switch (e.PropertyName)
            {
                case "fonts.FontName":
                    updated |= 1;
                    break;

                case "fonts.FontSize":
                    updated |= 2;
                    break;

                case "fonts.Bold":
                    updated |= 4;
                    break;

                case "fonts.Italic":
                    updated |= 8;
                    break;

                case "fonts.Underline":
                    updated |= 16;
                    break;

                case "fonts.Strikeout":
                    updated |= 32;
                    break;

                case "fonts.TextColor":
                    updated |= 64;
                    break;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            fonts = new FontPicker();
            ok = new Button();
            cancel = new Button();
            SuspendLayout();
            // 
            // fonts
            // 
            fonts.Location = new Point(13, 13);
            fonts.Name = "fonts";
            fonts.Size = new Size(567, 202);
            fonts.TabIndex = 0;
            // 
            // ok
            // 
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(421, 221);
            ok.Name = "ok";
            ok.Size = new Size(75, 23);
            ok.TabIndex = 1;
            ok.Text = "[local.OK]";
            ok.UseVisualStyleBackColor = true;
            // 
            // cancel
            // 
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(502, 221);
            cancel.Name = "cancel";
            cancel.Size = new Size(75, 23);
            cancel.TabIndex = 2;
            cancel.Text = "[local.Cancel]";
            cancel.UseVisualStyleBackColor = true;
            // 
            // FontPickerForm
            // 
            AcceptButton = ok;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancel;
            ClientSize = new Size(589, 253);
            Controls.Add(cancel);
            Controls.Add(ok);
            Controls.Add(fonts);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FontPickerForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "[local.Font]";
            ResumeLayout(false);
        }

        #endregion
    }
}
