/*
 * Edits a working copy of a cell style through five tabs: number format, font, alignment, borders
 * with padding, and background fill. The constructor copies the given style into editedStyle and
 * fills the list and combo data sources while updatingControls is raised. ResetControls then loads
 * every control from editedStyle, and after that each control's change handler writes its value
 * back into editedStyle. A caller commits the edits by passing a target to Apply. Closing with
 * Cancel restores the workbook's numeric locale, and any other result adds the form's new custom
 * number formats to the workbook. Two flags, updatingControls and settingStyle, stop handlers from
 * writing while the code itself is changing selections, and the borders and highlightBorders bit
 * sets decide which border lines the style, thickness and color controls act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// Formats cell contents.
	/// </summary>
	public class FormatForm : Form
	{
        /// <summary>
        /// Pairs a font family with a font style. Equality needs both parts to match, while
        /// ToString shows only the family name, so two choices that differ only in style display
        /// the same text.
        /// </summary>
        private class FontChoice
        {
            FontFamily fontFamily;
            FontStyle fontStyle;

            /// <summary>
            /// Assigns through the public properties rather than the fields; for this class the
            /// result is the same.
            /// </summary>
            public FontChoice(FontFamily fontFamily, FontStyle fontStyle)
            {
                this.Family = fontFamily;
                this.FontStyle = fontStyle;
            }

			public FontFamily Family
			{
				get { return fontFamily; }
				set { fontFamily = value; }
			}

			public FontStyle FontStyle
			{
				get { return fontStyle; }
				set { fontStyle = value; }
			}

			/// <summary>
			/// Only the family name is returned; the style is not part of the text.
			/// </summary>
			public override string ToString()
            {
                return Family.Name;
            }

            /// <summary>
            /// Returns false for null and for any object that is not a FontChoice. Otherwise both
            /// Family and FontStyle must be equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                FontChoice another = obj as FontChoice;
                if (another == null)
                    return false;

                return this.Family.Equals(another.Family)
                    && this.FontStyle.Equals(another.FontStyle);
            }

            /// <summary>
            /// XORs the hashes of the same two members that Equals compares, so equal choices
            /// always produce equal hashes.
            /// </summary>
            public override int GetHashCode()
            {
                return this.Family.GetHashCode()
                    ^ this.FontStyle.GetHashCode();
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of FormatForm.
        /// </summary>
        /// <param name="workbook">Currently opened workbook.</param>
        /// <param name="istyle">IStyle object to format.</param>
        public FormatForm(Workbook workbook, IStyle istyle)
			: this(workbook, istyle, null)
		{
		}

        /// <summary>
        /// Initializes a new instance of FormatForm.
        /// </summary>
        /// <param name="workbook">Currently opened workbook.</param>
        /// <param name="istyle">IStyle object to format.</param>
        /// <param name="locale">The locale used to format numbers.</param>
        public FormatForm(Workbook workbook, IStyle istyle, CultureInfo locale)
		{
			// Must run first, because every control referenced below is created inside
			// InitializeComponent.
			InitializeComponent();

            // Localization runs once the controls exist, and before the data sources and
            // selections below are set.
            workbook.Localization.Localize(this);
            // Each of the seven text boxes receives the same Win32 message with the same resource
            // string through its window handle. Reading Handle creates the native window if it
            // does not exist yet.
            Interop.SendMessage(this.txtDateFormat.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));
            Interop.SendMessage(this.txtThickness.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));
            Interop.SendMessage(this.txtIndent.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));
            Interop.SendMessage(this.txtBottomPadding.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));
            Interop.SendMessage(this.txtLeftPadding.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));
            Interop.SendMessage(this.txtBorderRightPadding.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));
            Interop.SendMessage(this.txtTopPadding.Handle, 0x1500 + 1, 1, ResourceStrings.GetString(15208));

			// initNumericLocale is read before anything here changes the workbook's numeric
			// locale, so Cancel and ResetForm can put the opening value back.
			this.workbook = workbook;
			this.initNumericLocale = workbook.DefaultNumericFormats.Locale;

            // A locale passed by the caller overrides the workbook's locale; null falls back to
            // workbook.Locale.
            if (locale != null)
                this.currentLocale = locale;
            else
			    this.currentLocale = workbook.Locale;

			// selectLocale keeps the opening locale. OnClosing on Cancel and ResetForm both copy
			// it back into currentLocale.
			this.selectLocale = currentLocale;

			// Kept so ResetForm can rebuild editedStyle from the same source the dialog opened
			// with.
			this.originalStyle = istyle;
			// Built from Style.DefaultStyle for the same worksheet, not from istyle.
			this.initStyle = new Style(istyle.Worksheet, Style.DefaultStyle);
            // All edits go to editedStyle, which is a new Style built from istyle. They reach a real style
            // only through Apply.
            this.editedStyle = new Style(istyle.Worksheet, istyle);
            // A private copy of the workbook's custom formats. Additions made in the dialog reach
            // the workbook only in OnClosing with a result other than Cancel, and ResetForm
            // replaces this copy with a fresh one.
            this.customFormats = new List<NumericFormatInfo>(this.workbook.CustomNumericFormats);

            // Assigning DataSource and SelectedItem below raises the change events. The handlers
            // check this flag and return early, so they do not write partial values into editedStyle.
            this.updatingControls = true;

			// do not show the neutral cultures
			this.cbLocales.DataSource = CultureInfo.GetCultures(
				CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures)
				.Where(c => !c.IsNeutralCulture)
				.OrderBy(c => c.DisplayName).ToList();
			// Its SelectedIndexChanged goes to OnChangeCurrentCulture, which rebuilds the format
			// list when the currency code changes.
			this.cbFormat.DataSource = CurrencyCodes.DefaultCodes;

            // Inserted at index 0 so that the fixed categories from the designer keep their order
            // after it.
            if (this.customFormats.Count > 0)
                this.lbCategory.Items.Insert(0, ResourceStrings.GetString(15186));

            // A lazy query over every KnownColor. The Union calls below build new sequences on top
            // of it instead of changing it.
            IEnumerable<Color> colors = Enum.GetValues(typeof(KnownColor)).OfType<KnownColor>()
				.Select(c => Color.FromKnownColor(c));

			// The current text color is snapped to the nearest known color. If that color is not
			// already in the list it is appended, so it can still be selected.
			Color fontColor = FormatHelpers.NearestKnownColor(this.editedStyle.TextColor.HasValue ? editedStyle.TextColor.Value : Color.Empty);
			if (!colors.Contains(fontColor))
				colors = colors.Union(new Color[] { fontColor });

			// The font picker starts from the current font values. Its SettingsChanged event is
			// subscribed only afterwards, so nothing raised during Initialize reaches
			// OnFontChanged.
			this.fontList.Initialize(
                this.editedStyle.FontName, this.editedStyle.FontSize,
                this.editedStyle.FontBold, this.editedStyle.FontItalic,
                this.editedStyle.FontUnderline, this.editedStyle.FontStrikeout,
                this.editedStyle.TextColor);

			this.fontList.SettingsChanged += this.OnFontChanged;

            // Each list starts with a resource-string entry placed before the enum names. The
            // alignment handlers read index 0 as no value and store null. Union also drops any
            // repeated entries.
            this.cbHAlignment.DataSource = new string[] { ResourceStrings.GetString(15208) }.Union(Enum.GetNames(typeof(HorizontalAlignment))).ToList();
			this.cbVAlignment.DataSource = new string[] { ResourceStrings.GetString(15208) }.Union(Enum.GetNames(typeof(VerticalAlignment))).ToList();
            this.cbStyle.DataSource = new string[] { ResourceStrings.GetString(15208) }.Union(Enum.GetNames(typeof(DashStyle))).ToList();

            // On Leave, OnBorderGotFocus rewrites the thickness box from the selected line's
            // stored size, so the box ends up showing the value that was actually kept.
            this.txtThickness.Leave += OnBorderGotFocus;

			// The initial border color comes from the left border only. If that color equals the
			// default line color that SetLineProperties writes, or is empty, it is replaced by
			// default(Color), which is the same value as Color.Empty.
			Color borderColor = this.editedStyle.BorderLeftColor.HasValue ? editedStyle.BorderLeftColor.Value : Color.Empty;
			if ((borderColor == Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5)) || (borderColor == Color.Empty))
				borderColor = default(Color);
			// Snaps the border color to the nearest known color so it can match an entry in the
			// color list.
			borderColor = FormatHelpers.NearestKnownColor(borderColor);

			// Color.Empty always sits first in this list. ApplyLineProperties and OnChangeLine
			// turn an empty selection into a null color, and OnColorDrawItem draws it without a
			// fill. Distinct removes repeats when borderColor is already a known color.
			if (!colors.Contains(borderColor))
				this.cbColor.DataSource = new Color[] { Color.Empty, borderColor }.Union(colors).Distinct().ToList();
			else
				this.cbColor.DataSource = new Color[] { Color.Empty }.Union(colors).Distinct().ToList();

            // Every child of groupBox3 is cast to RadioButton, here and in ResetControls. Any
            // other kind of control placed in that group box makes the cast throw.
            foreach (Control ctrl in this.groupBox3.Controls)
            {
                ((RadioButton)ctrl).CheckedChanged += OnBorderPreset;
            }

            // The colors of the current background brush are appended to both fill color lists, so
            // an existing fill can be selected even when its colors are not known colors.
            Color[] bg = FormatHelpers.GetBrushColors(this.editedStyle.Background);

            this.cbColor0.DataSource = colors.Union(bg).ToList();
            this.cbColor1.DataSource = colors.Union(bg).ToList();
            // HatchStyle has several names that share one value, and Enum.GetValues returns each
            // of them. Distinct keeps a single entry per value.
            this.ddbgPattern.DataSource = Enum.GetValues(typeof(HatchStyle)).Cast<HatchStyle>().Distinct().ToList();

			// Still runs with updatingControls raised, so most change handlers ignore the
			// selections it makes.
			this.ResetControls();

            // Lowered only after every control is loaded. From here on, any change made in the
            // controls writes into editedStyle.
            this.updatingControls = false;
        }

        #endregion

        #region Handling methods

		/// <summary>
		/// Handles widget closing.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancel puts back the opening locale and the workbook's numeric locale.
			// OnChangeCurrentCulture may have changed the numeric locale while the dialog was
			// open.
			if (this.DialogResult == DialogResult.Cancel)
			{
				this.currentLocale = this.selectLocale;
				this.workbook.DefaultNumericFormats.Locale = this.initNumericLocale;
			}
			else
			{
				// The locale is taken from the combo's selection. If no CultureInfo is selected,
				// the cast gives null.
				this.currentLocale = this.cbLocales.SelectedItem as CultureInfo;

                // commit any new custom number formats added
                foreach (NumericFormatInfo format in this.customFormats)
                    if (!this.workbook.CustomNumericFormats.Contains(format))
                        this.workbook.CustomNumericFormats.Add(format);
            }
            
            // Runs after the locale and format updates, so Closing subscribers see the updated
            // state.
            base.OnClosing(e);
		}

		/// <summary>
		/// Copies the changed style settings to the specified style.
		/// </summary>
		/// <param name="target">The style to modify.</param>
		public void Apply(IStyle target)
		{
			// Walks the public properties declared on IStyle and skips read-only ones.
			// Type.GetProperties on an interface type does not return properties declared on
			// interfaces it inherits from.
			foreach (PropertyInfo property in typeof(IStyle).GetProperties())
			{
				if (!property.CanWrite)
					continue;

				// Both values are read through the interface property. A null in editedStyle
				// overwrites a non-null target value. For example, target FontBold true with
				// edited FontBold null gives true not equal to null, so the target becomes null.
				object oldValue = property.GetValue(target, null);
				object newValue = property.GetValue(this.editedStyle, null);

				if (oldValue == null && newValue == null)
					continue;

				// A property is written only when the values differ by Equals, so unchanged
				// properties are never set on the target.
				if (oldValue == null || !oldValue.Equals(newValue))
					property.SetValue(target, newValue, null);
			}
		}

		/// <summary>
		/// Loads every control from editedStyle. Callers raise updatingControls around this call, so the
		/// change handlers stay quiet.
		/// </summary>
		private void ResetControls()
		{
			// Locale returns currentLocale, so the locale combo shows the locale currently used
			// for previews.
			this.cbLocales.SelectedItem = this.Locale;

			// If the format string maps to a currency code, that currency is selected. Otherwise
			// the first default currency with the current locale's LCID is selected, or null when
			// there is none.
			CurrencyCodeInfo currency = CurrencyCodes.InfoFromCode(this.editedStyle.Format);
			this.cbFormat.SelectedItem = currency ?? CurrencyCodes.DefaultCodes
				.Where(c => c.LCID == this.currentLocale.LCID).FirstOrDefault();

			// The search order is: the chosen currency's formats, or else all default formats;
			// then the custom formats; and finally a new NumericFormatInfo. Any format not found
			// among the defaults therefore becomes a custom format and goes to the workbook on OK.
			// For example, a Format missing from the defaults and the custom list becomes a new
			// entry appended to customFormats.
			NumericFormatInfo format = null;
			if (!string.IsNullOrEmpty(this.editedStyle.Format))
			{
				format = currency != null
					? this.workbook.DefaultNumericFormats.GetCurrencyFormats(currency).Where(t => t.Format == this.editedStyle.Format).FirstOrDefault()
					: this.workbook.DefaultNumericFormats.AllFormats.Where(t => t.Format == this.editedStyle.Format).FirstOrDefault();

				if (format == null)
				{
					format = this.customFormats.Where(t => t.Format == this.editedStyle.Format).FirstOrDefault();
					if (format == null)
						format = new NumericFormatInfo(this.editedStyle.Format);

					if (!this.customFormats.Contains(format))
						this.customFormats.Add(format);

					// Makes sure the custom category entry exists before it is selected below.
					if (!this.lbCategory.Items.Contains(ResourceStrings.GetString(15957)))
						this.lbCategory.Items.Insert(0, ResourceStrings.GetString(15957));
				}

				// The list is rebuilt for the category before the format is selected, because the
				// format can only be selected once it is an item of the new data source.
				this.lbCategory.SelectedItem = format.Category;
				this.RefreshLegalInputsList(format.Category);
				this.lbLegalInputs.SelectedItem = format;
			}
			else
			{
				// With no format, a fixed category is selected and no format item is highlighted.
				this.lbCategory.SelectedItem = ResourceStrings.GetString(16118);
				this.RefreshLegalInputsList(ResourceStrings.GetString(16118));
				this.lbLegalInputs.SelectedIndex = -1;
			}

			// The text box shows the raw format string. The two previews format PreviewValue and
			// its negation with the current locale.
			this.txtDateFormat.Text = this.editedStyle.Format;
			this.cmdAddRemoveCustomFormat.Enabled = this.lbCategory.Text == ResourceStrings.GetString(15957);
			this.numericPreview.Text = DefaultNumericFormats.Format(this.PreviewValue, this.editedStyle.Format, this.currentLocale);
			this.numericPreviewNeg.Text = DefaultNumericFormats.Format(-this.PreviewValue, this.editedStyle.Format, this.currentLocale);

			// A null alignment selects a resource-string entry instead of an enum name.
			this.cbHAlignment.SelectedItem = this.editedStyle.HorizontalAlignment.HasValue ? this.editedStyle.HorizontalAlignment.Value.ToString() : ResourceStrings.GetString(16122);
			this.cbVAlignment.SelectedItem = this.editedStyle.VerticalAlignment.HasValue ? this.editedStyle.VerticalAlignment.Value.ToString() : ResourceStrings.GetString(16122);
			this.txtIndent.Text = this.editedStyle.Indent != null ? this.editedStyle.Indent.ToString() : "";
			// The three-state checkbox lets a null WrapText show as indeterminate.
			this.wrapText.CheckState = FormatHelpers.ToCheckState(this.editedStyle.WrapText);

			// The field is rebuilt bit by bit from the style. It is written directly, not through
			// Borders, and the checkbox changes are ignored by OnChangeBorderLinePreset because
			// updatingControls is raised.
			this.borders = BorderFlag.None;
			this.chBorderLeft.Checked = FormatHelpers.HasDefaultBorder(BorderFlag.Left, this.editedStyle);
			if (this.chBorderLeft.Checked)
				this.borders |= BorderFlag.Left;

			this.chBorderTop.Checked = FormatHelpers.HasDefaultBorder(BorderFlag.Top, this.editedStyle);
			if (this.chBorderTop.Checked)
				this.borders |= BorderFlag.Top;

			this.chBorderRight.Checked = FormatHelpers.HasDefaultBorder(BorderFlag.Right, this.editedStyle);
			if (this.chBorderRight.Checked)
				this.borders |= BorderFlag.Right;

			this.chBorderBottom.Checked = FormatHelpers.HasDefaultBorder(BorderFlag.Bottom, this.editedStyle);
			if (this.chBorderBottom.Checked)
				this.borders |= BorderFlag.Bottom;

			this.chBorderDown.Checked = FormatHelpers.HasDefaultBorder(BorderFlag.Down, this.editedStyle);
			if (this.chBorderDown.Checked)
				this.borders |= BorderFlag.Down;

			this.chBorderUp.Checked = FormatHelpers.HasDefaultBorder(BorderFlag.Up, this.editedStyle);
			if (this.chBorderUp.Checked)
				this.borders |= BorderFlag.Up;

			// Must come after borders is rebuilt, because the GetPresetSelected methods pick their
			// line through IsLineSelected, which reads Borders.
			this.ResetRightGroupBox();
			this.ResetPaddingFields(null, EventArgs.Empty);

			// A preset radio is checked only on an exact match. For example, Left|Top|Right
			// matches no preset, so every radio is cleared. OnBorderPreset returns early here
			// because updatingControls is raised.
			if (this.borders == BorderFlag.None)
				this.rbBorderNone.Checked = true;
			else if (this.borders == BorderFlag.Outline)
				this.rbBorderOutline.Checked = true;
			else if (this.borders == (BorderFlag.Left | BorderFlag.Right))
				this.rbBorderLeftRight.Checked = true;
			else if (this.borders == (BorderFlag.Top | BorderFlag.Bottom))
				this.rbBorderTopBottom.Checked = true;
			else if (this.borders == BorderFlag.Diagonal)
				this.rbBorderDiags.Checked = true;
			else if (this.borders == BorderFlag.All)
				this.rbBorderAll.Checked = true;
			else
			{
				foreach (Control ctrl in this.groupBox3.Controls)
					((RadioButton)ctrl).Checked = false;
			}

			// None of the fill radios represents a texture brush, so a texture fill is replaced by
			// solid white before the fill controls are loaded.
			if (this.editedStyle.Background is IxvoTran.Drawing.TextureBrush)
				this.editedStyle.Background = new IxvoTran.Drawing.SolidBrush(Color.White);

            Color[] bg = FormatHelpers.GetBrushColors(this.editedStyle.Background);

            // With no brush colors, the combos get White and Navy. With one color, both combos get
            // that color. With two or more, the combos get the first two.
            this.cbColor0.SelectedItem = bg.Length != 0 ? bg[0] : Color.White;
            this.cbColor1.SelectedItem = bg.Length > 1 ? bg[1] : bg.Length == 1 ? bg[0] : Color.Navy;

            if (this.editedStyle.Background is IxvoTran.Drawing.HatchBrush)
                this.ddbgPattern.SelectedItem = (this.editedStyle.Background as IxvoTran.Drawing.HatchBrush).HatchStyle;

            // lgbgAngle accepts 0 to 359 (its designer Maximum and the default Minimum). Setting a
            // Value outside that range throws.
            if (this.editedStyle.Background is IxvoTran.Drawing.LinearGradientBrush)
                this.lgbgAngle.Value = (decimal)(this.editedStyle.Background as IxvoTran.Drawing.LinearGradientBrush).Angle;

			// These go last. Checking a fill radio runs FormatGroup_CheckedChanged, which has no
			// updatingControls check and rebuilds editedStyle.Background from the color, pattern and angle
			// controls set above.
			this.rbNoFill.Checked = this.editedStyle.Background == null;
			this.rbBgSolid.Checked = this.editedStyle.Background is IxvoTran.Drawing.SolidBrush;
			this.rbBgGradient.Checked = this.editedStyle.Background is IxvoTran.Drawing.LinearGradientBrush;
			this.rbBgPattern.Checked = this.editedStyle.Background is IxvoTran.Drawing.HatchBrush;
			// Only the radio that matches the brush type is set to true. A brush of any other type
			// leaves every fill radio unchecked.
			this.rbBgRadial.Checked = this.editedStyle.Background is IxvoTran.Drawing.PathGradientBrush;
		}

		/// <summary>
		/// Copies one font setting into editedStyle, matched by property name. Unknown names are ignored.
		/// Tag must hold the nullable type of that property, or the cast throws.
		/// </summary>
		private void OnFontChanged(object sender, PropertyChangedArgs ev)
		{
			// Also ignores changes while ResetForm calls fontList.RestoreOriginal, because
			// updatingControls is raised around that call.
			if (this.updatingControls)
				return;

			string name = ev.PropertyName;
			if (name == null)
				return;

			// Each property name is compared against a resource string, and the first match
			// decides which style property receives Tag.
			if (name == ResourceStrings.GetString(9214))
				editedStyle.FontName = (string)ev.Tag;
			else if (name == ResourceStrings.GetString(9172))
				editedStyle.FontSize = (double?)ev.Tag;
			else if (name == ResourceStrings.GetString(9925))
				editedStyle.FontBold = (bool?)ev.Tag;
			else if (name == ResourceStrings.GetString(9997))
				editedStyle.FontItalic = (bool?)ev.Tag;
			else if (name == ResourceStrings.GetString(10102))
				editedStyle.FontUnderline = (bool?)ev.Tag;
			else if (name == ResourceStrings.GetString(10084))
				editedStyle.FontStrikeout = (bool?)ev.Tag;
			else if (name == ResourceStrings.GetString(10066))
				editedStyle.TextColor = (Color?)ev.Tag;
		}

		/// <summary>
		/// Both previews are invalidated after the reset so they repaint from the rebuilt
		/// editedStyle.
		/// </summary>
		private void OnResetSettings(object sender, EventArgs ev)
		{
			this.ResetForm();
			this.fBrush.Invalidate();
			this.fBorderPreview.Invalidate();
		}

		/// <summary>
		/// Shared handler for the SelectedIndexChanged events of cbLocales, cbFormat, lbCategory
		/// and lbLegalInputs. It is also called directly with a null sender. Setting
		/// lbLegalInputs.SelectedIndex below raises this handler again, and settingStyle makes that
		/// nested call return at once.
		/// </summary>
		private void OnChangeCurrentCulture(object sender, EventArgs e)
		{
			if (this.updatingControls || this.settingStyle)
				return;

			// Raised here and lowered once the selection and Format are written.
			this.settingStyle = true;

			// The old index is saved first, because rebuilding the list's data source resets its
			// selection.
			int index = this.lbLegalInputs.SelectedIndex;

			// Only the locale combo changes the locale. The workbook's numeric locale is switched
			// at once so that the list rebuilt below uses it. Cancel and ResetForm restore it.
			if (sender == this.cbLocales)
			{
				this.currentLocale = this.cbLocales.SelectedItem as CultureInfo;
				this.workbook.DefaultNumericFormats.Locale = this.currentLocale;
			}

			// Picking a format in lbLegalInputs does not rebuild the list; every other source,
			// including a null sender, does.
			if (sender == this.cbLocales || sender == this.cbFormat || sender == this.lbCategory || sender == null)
				this.RefreshLegalInputsList(lbCategory.Text);

			if (sender != this.lbLegalInputs)
			{
				// A category change selects the first item. Otherwise the old index is kept if it
				// is still in range. For example, old index 5 with 3 items gives 0, and an empty
				// list gives -1.
				int itemToSelect = sender == this.lbCategory || index >= lbLegalInputs.Items.Count ? 0 : index;
				this.lbLegalInputs.SelectedIndex = this.lbLegalInputs.Items.Count > 0 ? itemToSelect : -1;
			}

			// With no selection the text box shows an empty string while Format becomes null.
			this.txtDateFormat.Text = this.lbLegalInputs.SelectedIndex != -1 ? this.lbLegalInputs.SelectedItem.ToString() : "";
			this.editedStyle.Format = this.lbLegalInputs.SelectedIndex != -1 ? this.lbLegalInputs.SelectedItem.ToString() : null;

			// Lowered before the previews are updated, since updating them changes no selection.
			this.settingStyle = false;

			// The add/remove button is enabled only when the category text equals this one
			// resource string.
			this.cmdAddRemoveCustomFormat.Enabled = this.lbCategory.Text == ResourceStrings.GetString(16301);
			this.numericPreview.Text = DefaultNumericFormats.Format(this.PreviewValue, this.editedStyle.Format, this.currentLocale);
			this.numericPreviewNeg.Text = DefaultNumericFormats.Format(-this.PreviewValue, this.editedStyle.Format, this.currentLocale);
		}

		private void RefreshLegalInputsList(string category)
		{
            // Each category chooses its own data source: the full list, the custom list, the
            // formats for the selected currency code, or default formats whose Category equals the
            // category text.
            if (category == ResourceStrings.GetString(8716))
				this.lbLegalInputs.DataSource = this.workbook.DefaultNumericFormats.AllFormats;
            else if (category == ResourceStrings.GetString(8887))
			{
				// Assigning the same List instance again does not reload a ListBox, and List<T>
				// raises no change notifications. Clearing DataSource first forces the items to
				// reload after customFormats has changed.
				this.lbLegalInputs.DataSource = null;
				this.lbLegalInputs.DataSource = this.customFormats;
			}
            else if (category == ResourceStrings.GetString(8918))
				this.lbLegalInputs.DataSource = this.workbook.DefaultNumericFormats.GetCurrencyFormats(this.cbFormat.SelectedItem as CurrencyCodeInfo);
			else
                this.lbLegalInputs.DataSource = this.workbook.DefaultNumericFormats.AllFormats.Where(t=>t.Category == category).ToList();
            
			// cbFormat is shown only for the currency category. Its VisibleChanged handler shows
			// or hides its label to match.
			this.cbFormat.Visible = category == ResourceStrings.GetString(8918);
		}

		private void OnInputFormatChanging(string fmt)
		{
            // Called when edit mode ends, with the typed text. Nothing happens if a custom format
            // with exactly that string exists already. A string that matches a default format but
            // not a custom one is still added as a custom format.
            int count = this.customFormats.Where(t=>t.Format == fmt).Count();
			if (count == 0)
			{
				// This blocks OnChangeCurrentCulture while the selections below change, so it
				// cannot overwrite editedStyle.Format.
				this.settingStyle = true;

				// The text is lowercased with invariant rules before it is compared with the
				// resource string. An empty text or a match clears the format instead of adding
				// one.
				if (string.IsNullOrEmpty(this.txtDateFormat.Text) || this.txtDateFormat.Text.ToLowerInvariant() == ResourceStrings.GetString(8897))
				{
					this.lbCategory.SelectedItem = ResourceStrings.GetString(8907);
					this.RefreshLegalInputsList(ResourceStrings.GetString(8907));
					this.lbLegalInputs.SelectedIndex = -1;
                    this.editedStyle.Format = null;
				}
				else
				{
					// The new format is appended to the end of customFormats. The custom category
					// is inserted at index 0 if it is missing, then selected, and after the list
					// is rebuilt the last item is the format just added.
					this.customFormats.Add(new NumericFormatInfo(fmt));

					if (!this.lbCategory.Items.Contains(ResourceStrings.GetString(9010)))
						this.lbCategory.Items.Insert(0, ResourceStrings.GetString(9010));

					// Relies on the custom category being the entry at index 0.
					this.lbCategory.SelectedIndex = 0;
					this.RefreshLegalInputsList(ResourceStrings.GetString(9010));
					this.lbLegalInputs.SelectedIndex = this.lbLegalInputs.Items.Count - 1;
					this.editedStyle.Format = this.lbLegalInputs.SelectedItem.ToString();
				}

				this.cmdAddRemoveCustomFormat.Enabled = this.lbCategory.Text == ResourceStrings.GetString(9010);

				this.settingStyle = false;
			}
		}

		/// <summary>
		/// Attached to KeyUp. It previews the text being typed, not editedStyle.Format.
		/// </summary>
		private void OnCurrentFormatTextChanged(object sender, KeyEventArgs ev)
		{
			this.numericPreview.Text = DefaultNumericFormats.Format(this.PreviewValue, this.txtDateFormat.Text, this.currentLocale);
			this.numericPreviewNeg.Text = DefaultNumericFormats.Format(-this.PreviewValue, this.txtDateFormat.Text, this.currentLocale);
		}

		/// <summary>
		/// Despite its name, this is wired to ReadOnlyChanged. When the box becomes read-only and
		/// is empty, it shows a placeholder string. When it becomes editable while showing that
		/// placeholder, the box is cleared so typing starts from nothing.
		/// </summary>
		private void OnCurrentFormatGotFocus(object sender, EventArgs e)
		{
			if (this.txtDateFormat.ReadOnly == true && (string.IsNullOrEmpty(this.txtDateFormat.Text)))
			{
				this.txtDateFormat.Text = ResourceStrings.GetString(8961);
				return;
			}

			if (this.txtDateFormat.ReadOnly == false && this.txtDateFormat.Text == ResourceStrings.GetString(8961))
			{
				this.txtDateFormat.Text = "";
			}
		}

		/// <summary>
		/// Owner-draws the entries of cbLocales. An index of -1 means there is no item to draw.
		/// </summary>
		private void OnCategoryDrawItem(object sender, DrawItemEventArgs ev)
		{
			if (ev.Index == -1)
				return;

            ComboBox cb = sender as ComboBox;
            ev.DrawBackground();
            ev.DrawFocusRectangle();

            // The disabled state is tested before the selected state, so a disabled combo never
            // shows highlight colors. Both brushes are created for each item and disposed at the
            // end.
            System.Drawing.Brush drawBrush, foreBrush;
            // Highlight combo box when disabled to prevent strange highlighting
            if ((ev.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((ev.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                drawBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                drawBrush = new SolidBrush(cb.BackColor);
                foreBrush = new SolidBrush(cb.ForeColor);
            }

            ev.Graphics.FillRectangle(drawBrush, ev.Bounds);

            // Items are expected to be CultureInfo objects; each is drawn by its DisplayName.
            CultureInfo rec = cb.Items[ev.Index] as CultureInfo;
            ev.Graphics.DrawString(rec.DisplayName, this.Font, foreBrush, ev.Bounds);

            foreBrush.Dispose();
            drawBrush.Dispose();
		}

		/// <summary>
		/// Owner-draws cbFormat. It uses the same brush selection as the other draw handlers and
		/// draws each CurrencyCodeInfo through ToString.
		/// </summary>
		private void OnCurrencyCodeDrawItem(object sender, DrawItemEventArgs ev)
		{
			if (ev.Index == -1)
				return;

            ComboBox cb = sender as ComboBox;
            ev.DrawBackground();
            ev.DrawFocusRectangle();

            System.Drawing.Brush drawBrush, foreBrush;
            // Highlight combo box when disabled to prevent strange highlighting
            if ((ev.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((ev.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                drawBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                drawBrush = new SolidBrush(cb.BackColor);
                foreBrush = new SolidBrush(cb.ForeColor);
            }

            ev.Graphics.FillRectangle(drawBrush, ev.Bounds);

            CurrencyCodeInfo rec = cb.Items[ev.Index] as CurrencyCodeInfo;
            ev.Graphics.DrawString(rec.ToString(), this.Font, foreBrush, ev.Bounds);

            foreBrush.Dispose();
            drawBrush.Dispose();
		}

		private void OnCurrencyCodeVisibleChanged(object sender, EventArgs e)
		{
			// The currency label follows the currency combo's visibility. The sender must be a
			// ComboBox, or the property access throws.
			this.lbl_OthersCurrencyFormats.Visible = (sender as ComboBox).Visible;
		}

		/// <summary>
		/// Toggles format edit mode on each click of cmdEditCustomFormat. While editing,
		/// AcceptButton is the edit button, so pressing Enter in the text box runs this handler
		/// again and ends edit mode.
		/// </summary>
		private void OnChangeCurrentInput(object sender, EventArgs e)
		{
			if (this.customInputMode == false)
			{
				customInputMode = true;
				this.AcceptButton = this.cmdEditCustomFormat;

				// Making the box writable raises ReadOnlyChanged, which clears the placeholder
				// text.
				txtDateFormat.ReadOnly = false;
				cmdEditCustomFormat.Text = ResourceStrings.GetString(9084);
				cmdAddRemoveCustomFormat.Text = ResourceStrings.GetString(9066);
				cmdAddRemoveCustomFormat.Enabled = true;
				txtDateFormat.Focus();

				return;
			}

			// Leaving edit mode restores OK as the accept button, makes the box read-only, and
			// takes the button captions from workbook.Localization.
			customInputMode = false;
			AcceptButton = okButton;

			txtDateFormat.ReadOnly = true;
			cmdEditCustomFormat.Text = this.workbook.Localization[ResourceStrings.GetString(9071)];
			cmdAddRemoveCustomFormat.Text = workbook.Localization[ResourceStrings.GetString(9039)];

            // enable only if custom format is selected
			this.cmdAddRemoveCustomFormat.Enabled = this.lbCategory.Text == ResourceStrings.GetString(9134);
            // The typed text is registered as a custom format, or clears the format, only here
            // when edit mode ends.
            OnInputFormatChanging(this.txtDateFormat.Text);
		}

		private void OnApplyCurrentInput(object sender, EventArgs e)
		{
            // In edit mode, this button cancels the edit. The text box goes back to the selected
            // list entry, and the typed text is never passed to OnInputFormatChanging.
            if (this.txtDateFormat.ReadOnly == false)
            {
                AcceptButton = okButton;
                this.customInputMode = false;
                this.cmdEditCustomFormat.Text = ResourceStrings.GetString(9111);
                this.cmdAddRemoveCustomFormat.Text = ResourceStrings.GetString(9096);
                this.txtDateFormat.ReadOnly = true;
                this.txtDateFormat.Text = this.lbLegalInputs.SelectedIndex == -1 ? "" : this.lbLegalInputs.Text;
            }
            else if (this.lbCategory.Text == ResourceStrings.GetString(9103) && this.lbLegalInputs.Items.Count > 0)
            {
                // Blocks OnChangeCurrentCulture while lbCategory changes; the explicit call at the
                // end then refreshes everything once.
                this.settingStyle = true;

                if (this.customFormats.Count == 1)
                {
                    this.lbCategory.SelectedIndex = 1;
                    this.lbCategory.Items.Remove(ResourceStrings.GetString(9103));
                }

                // Removes the format only from the form's copy. OnClosing adds missing formats to
                // the workbook but removes none.
                this.customFormats.Remove(this.lbLegalInputs.SelectedItem as NumericFormatInfo);

                this.settingStyle = false;
            }
            else
                this.cmdAddRemoveCustomFormat.Enabled = false;

            // A null sender makes OnChangeCurrentCulture rebuild the list, clamp the selection and
            // write the new Format.
            OnChangeCurrentCulture(null, EventArgs.Empty);
        }

		/// <summary>
		/// Shared by cbHAlignment and cbVAlignment. Index 0 is drawn as a resource string. Other
		/// items are parsed as the enum that matches the sending combo and drawn through
		/// EnumToText.
		/// </summary>
		private void OnVAlignmentDrawItem(object sender, DrawItemEventArgs ev)
		{
			if (ev.Index == -1)
				return;

            ComboBox cb = sender as ComboBox;
            ev.DrawBackground();
            ev.DrawFocusRectangle();

            System.Drawing.Brush drawBrush, foreBrush;
            // Highlight combo box when disabled to prevent strange highlighting
            if ((ev.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((ev.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                drawBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                drawBrush = new SolidBrush(cb.BackColor);
                foreBrush = new SolidBrush(cb.ForeColor);
            }

            ev.Graphics.FillRectangle(drawBrush, ev.Bounds);

            if (ev.Index == 0)
            {
                ev.Graphics.DrawString(ResourceStrings.GetString(10136), this.Font, foreBrush, ev.Bounds);
            }
            else
            {
                Enum alignment = (sender == this.cbHAlignment)
                    ? (Enum)Enum.Parse(typeof(HorizontalAlignment), (string)cb.Items[ev.Index])
                    : (Enum)Enum.Parse(typeof(VerticalAlignment), (string)cb.Items[ev.Index]);

                ev.Graphics.DrawString(FormatHelpers.EnumToText(alignment), this.Font, foreBrush, ev.Bounds);
            }

            foreBrush.Dispose();
            drawBrush.Dispose();
		}

		/// <summary>
		/// Handles both alignment combos. Index 0 stores null; any other item is parsed from the
		/// combo's Text, which in a DropDownList combo is the selected item's text.
		/// </summary>
		private void OnHAlignmentChanged(object sender, EventArgs e)
		{
			if (this.updatingControls)
				return;

			if (sender == this.cbHAlignment)
			{
				this.editedStyle.HorizontalAlignment = this.cbHAlignment.SelectedIndex == 0
					? default(HorizontalAlignment?)
					: (HorizontalAlignment?)Enum.Parse(typeof(HorizontalAlignment), this.cbHAlignment.Text);
			}
			else if (sender == this.cbVAlignment)
			{
				this.editedStyle.VerticalAlignment = this.cbVAlignment.SelectedIndex == 0
					? default(VerticalAlignment?)
					: (VerticalAlignment?)Enum.Parse(typeof(VerticalAlignment), this.cbVAlignment.Text);
			}
		}

		private void OnIndentChanged(object sender, EventArgs e)
		{
			if (this.updatingControls)
				return;

			// The current Indent is passed as the fallback value to ParseMeasureOrDefault, and the
			// value is parsed on every text change.
			this.editedStyle.Indent = FormatHelpers.ParseMeasureOrDefault(this.txtIndent.Text, this.editedStyle.Indent, true);
		}
        
		/// <summary>
		/// Wired to Leave, despite its name. It rewrites the box from the stored Indent, so the box
		/// shows the value that was kept.
		/// </summary>
		private void OnIndentGotFocus(object sender, EventArgs e)
		{
            this.settingStyle = true;
            this.txtIndent.Text = this.editedStyle.Indent != null ? this.editedStyle.Indent.ToString() : "";
            this.settingStyle = false;
		}

		private void OnWrapTextChanged(object sender, EventArgs e)
		{
			if (this.updatingControls)
				return;

			// Converts the three-state checkbox into a nullable bool.
			this.editedStyle.WrapText = FormatHelpers.ToNullableBool(this.wrapText.CheckState);
		}

		/// <summary>
		/// Uses the first selected line in the order Left, Top, Right, Bottom, Down, Up. A selected
		/// line without a style gives a resource string, and no selected line gives an empty
		/// string. The result becomes cbStyle's selection.
		/// </summary>
		private string GetPresetSelectedBorder()
		{
			if (this.IsLineSelected(BorderFlag.Left))
			{
				return this.editedStyle.BorderLeftStyle.HasValue ? this.editedStyle.BorderLeftStyle.Value.ToString() : ResourceStrings.GetString(10239);
			}

			if (this.IsLineSelected(BorderFlag.Top))
			{
				return this.editedStyle.BorderTopStyle.HasValue ? this.editedStyle.BorderTopStyle.Value.ToString() : ResourceStrings.GetString(10239);
			}

			if (this.IsLineSelected(BorderFlag.Right))
			{
				return this.editedStyle.BorderRightStyle.HasValue ? this.editedStyle.BorderRightStyle.Value.ToString() : ResourceStrings.GetString(10239);
			}

			if (this.IsLineSelected(BorderFlag.Bottom))
			{
				return this.editedStyle.BorderBottomStyle.HasValue ? this.editedStyle.BorderBottomStyle.Value.ToString() : ResourceStrings.GetString(10239);
			}

			if (this.IsLineSelected(BorderFlag.Down))
			{
				return this.editedStyle.PrimaryDiagonalStyle.HasValue ? this.editedStyle.PrimaryDiagonalStyle.Value.ToString() : ResourceStrings.GetString(10239);
			}

			if (this.IsLineSelected(BorderFlag.Up))
			{
				return this.editedStyle.SecondaryDiagonalStyle.HasValue ? this.editedStyle.SecondaryDiagonalStyle.Value.ToString() : ResourceStrings.GetString(10239);
			}

			return "";
		}

		/// <summary>
		/// Gets the size of the last selected border preset.
		/// </summary>
		/// <returns>Null if size is not set.</returns>
		private Measure GetPresetSelectedSize()
		{
			// Checks the lines in the same order as GetPresetSelectedBorder, so the style, size
			// and color getters all read the same line.
			if (this.IsLineSelected(BorderFlag.Left))
			{
				return this.editedStyle.BorderLeftSize;
			}

			if (this.IsLineSelected(BorderFlag.Top))
			{
				return this.editedStyle.BorderTopSize;
			}

			if (this.IsLineSelected(BorderFlag.Right))
			{
				return this.editedStyle.BorderRightSize;
			}

            if (this.IsLineSelected(BorderFlag.Bottom))
			{
				return this.editedStyle.BorderBottomSize;
			}

			if (this.IsLineSelected(BorderFlag.Down))
			{
				return this.editedStyle.PrimaryDiagonalSize;
			}

			if (this.IsLineSelected(BorderFlag.Up))
			{
				return this.editedStyle.SecondaryDiagonalSize;
			}

			return null;
		}

		/// <summary>
		/// Gets the color of the last selected border preset.
		/// </summary>
		/// <returns>Null if color is not set.</returns>
		private Color? GetPresetSelectedColor()
		{
			// Checks the lines in the same order as the other two getters. A null color reaches
			// ResetRightGroupBox, which maps it to the nearest known color of Color.Empty.
			if (this.IsLineSelected(BorderFlag.Left))
			{
				return this.editedStyle.BorderLeftColor;
			}

			if (this.IsLineSelected(BorderFlag.Top))
			{
				return this.editedStyle.BorderTopColor;
			}

			if (this.IsLineSelected(BorderFlag.Right))
			{
				return this.editedStyle.BorderRightColor;
			}

			if (this.IsLineSelected(BorderFlag.Bottom))
			{
				return this.editedStyle.BorderBottomColor;
			}

			if (this.IsLineSelected(BorderFlag.Down))
			{
				return this.editedStyle.PrimaryDiagonalColor;
			}

			if (this.IsLineSelected(BorderFlag.Up))
			{
				return this.editedStyle.SecondaryDiagonalColor;
			}

			return default(Color?);
		}

		/// <summary>
		/// Loads the style, thickness and color controls from the first selected line. Callers
		/// raise updatingControls so that OnChangeLine does not write these values back.
		/// </summary>
		private void ResetRightGroupBox()
		{
			this.cbStyle.SelectedItem = this.GetPresetSelectedBorder();

			Measure size = this.GetPresetSelectedSize();
			this.txtThickness.Text = (size == null) ? "" : size.ToString();

			Color? borderColor = this.GetPresetSelectedColor();

			this.cbColor.SelectedItem = FormatHelpers.NearestKnownColor(borderColor.HasValue ? borderColor.Value : Color.Empty);
		}
        
		/// <summary>
		/// Called from ResetControls and wired to Leave on each padding box. A null padding shows
		/// as an empty box.
		/// </summary>
		private void ResetPaddingFields(object sender, EventArgs e)
		{
			this.txtLeftPadding.Text = this.editedStyle.PaddingLeft == null ? "" : this.editedStyle.PaddingLeft.ToString();
			this.txtTopPadding.Text = this.editedStyle.PaddingTop == null ? "" : this.editedStyle.PaddingTop.ToString();
			this.txtBorderRightPadding.Text = this.editedStyle.PaddingRight == null ? "" : this.editedStyle.PaddingRight.ToString();
			this.txtBottomPadding.Text = this.editedStyle.PaddingBottom == null ? "" : this.editedStyle.PaddingBottom.ToString();
		}

		#endregion

		#region Borders tab

		/// <summary>
		/// Paints the border preview.
		/// </summary>
		private void OnBorderPaint(object sender, PaintEventArgs e)
		{
			// A light gray brush and a thick pen draw the fixed guides: four edge strips and two
			// diagonals.
			System.Drawing.Brush brush = new SolidBrush(Color.FromArgb(240, 240, 240));
			Pen pen = new Pen(brush, 8);

			Rectangle area = this.fBorderPreview.ClientRectangle;
			int width = area.Width;
			int height = area.Height;
			int tlx = area.Left;
			int tly = area.Top;
			int brx = area.Right;
			int bry = area.Bottom;

			// draw edge preset buttons
			Rectangle left   = new Rectangle(tlx+5, tly+5, 10, height-10);
			Rectangle top    = new Rectangle(tlx+5, tly+5, width-10, 10);
			Rectangle right  = new Rectangle(brx-15, tly+5, 10, height-10);
			Rectangle bottom = new Rectangle(tlx+5, bry-15, width-10, 10);

			e.Graphics.FillRectangle(brush, left);
			e.Graphics.FillRectangle(brush, top);
			e.Graphics.FillRectangle(brush, right);
			e.Graphics.FillRectangle(brush, bottom);

			// draw border diag1
			e.Graphics.DrawLine(pen, tlx+8, tly+8, brx-8, bry-8);

			// draw border diag2
			e.Graphics.DrawLine(pen, tlx+8, bry-8, brx-8, tly+8);

			// draw border left
			if (FormatHelpers.HasDefaultBorder(BorderFlag.Left, this.editedStyle))
			{
				// A line is drawn only when HasDefaultBorder reports it. A missing color falls
				// back to the same default color that SetLineProperties writes, a missing size to
				// 1 pixel, and a missing style to solid. The size is converted to pixels first.
				using (Pen borderPen = new Pen(
					this.editedStyle.BorderLeftColor.HasValue ? this.editedStyle.BorderLeftColor.Value : Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5),
					this.editedStyle.BorderLeftSize != null ? (float)this.editedStyle.BorderLeftSize.ConvertTo(MeasureUnit.Pixel, null).Amount : 1))
				{
					borderPen.StartCap = LineCap.Triangle;
					borderPen.EndCap = LineCap.Triangle;
					borderPen.DashStyle = this.editedStyle.BorderLeftStyle.HasValue ? this.editedStyle.BorderLeftStyle.Value : DashStyle.Solid;

					// Offset 10 runs each outer line along the middle of its 10-pixel guide strip.
					e.Graphics.DrawLine(borderPen, tlx+10, tly+10, tlx+10, bry-10);
				}
			}

			// draw border top
			if (FormatHelpers.HasDefaultBorder(BorderFlag.Top, this.editedStyle))
			{
				using (Pen borderPen = new Pen(
					this.editedStyle.BorderTopColor.HasValue ? this.editedStyle.BorderTopColor.Value : Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5),
					this.editedStyle.BorderTopSize != null ? (float)this.editedStyle.BorderTopSize.ConvertTo(MeasureUnit.Pixel, null).Amount : 1))
				{
					borderPen.StartCap = LineCap.Triangle;
					borderPen.EndCap = LineCap.Triangle;
					borderPen.DashStyle = this.editedStyle.BorderTopStyle.HasValue ? this.editedStyle.BorderTopStyle.Value : DashStyle.Solid;

					e.Graphics.DrawLine(borderPen, tlx+10, tly+10, brx-10, tly+10);
				}
			}

			// draw border right
			if (FormatHelpers.HasDefaultBorder(BorderFlag.Right, this.editedStyle))
			{
				using (Pen borderPen = new Pen(
					this.editedStyle.BorderRightColor.HasValue ? this.editedStyle.BorderRightColor.Value : Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5),
					this.editedStyle.BorderRightSize != null ? (float)this.editedStyle.BorderRightSize.ConvertTo(MeasureUnit.Pixel, null).Amount : 1))
				{
					borderPen.StartCap = LineCap.Triangle;
					borderPen.EndCap = LineCap.Triangle;
					borderPen.DashStyle = this.editedStyle.BorderRightStyle.HasValue ? this.editedStyle.BorderRightStyle.Value : DashStyle.Solid;

					e.Graphics.DrawLine(borderPen, brx-10, tly+10, brx-10, bry-10);
				}
			}

			// draw border bottom
			if (FormatHelpers.HasDefaultBorder(BorderFlag.Bottom, this.editedStyle))
			{
				using (Pen borderPen = new Pen(
					this.editedStyle.BorderBottomColor.HasValue ? this.editedStyle.BorderBottomColor.Value : Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5),
					this.editedStyle.BorderBottomSize != null ? (float)this.editedStyle.BorderBottomSize.ConvertTo(MeasureUnit.Pixel, null).Amount : 1))
				{
					borderPen.StartCap = LineCap.Triangle;
					borderPen.EndCap = LineCap.Triangle;
					borderPen.DashStyle = this.editedStyle.BorderBottomStyle.HasValue ? this.editedStyle.BorderBottomStyle.Value : DashStyle.Solid;

					e.Graphics.DrawLine(borderPen, tlx+10, bry-10, brx-10, bry-10);
				}
			}

			// draw border diag3
			if (FormatHelpers.HasDefaultBorder(BorderFlag.Down, this.editedStyle))
			{
				using (Pen borderPen = new Pen(
					this.editedStyle.PrimaryDiagonalColor.HasValue ? this.editedStyle.PrimaryDiagonalColor.Value : Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5),
					this.editedStyle.PrimaryDiagonalSize != null ? (float)this.editedStyle.PrimaryDiagonalSize.ConvertTo(MeasureUnit.Pixel, null).Amount : 1))
				{
					borderPen.StartCap = LineCap.Triangle;
					borderPen.EndCap = LineCap.Triangle;
					borderPen.DashStyle = this.editedStyle.PrimaryDiagonalStyle.HasValue ? this.editedStyle.PrimaryDiagonalStyle.Value : DashStyle.Solid;

					e.Graphics.DrawLine(borderPen, tlx+10, tly+10, brx-10, bry-10);
				}
			}

			// draw border diag4
			if (FormatHelpers.HasDefaultBorder(BorderFlag.Up, this.editedStyle))
			{
				using (Pen borderPen = new Pen(
					this.editedStyle.SecondaryDiagonalColor.HasValue ? this.editedStyle.SecondaryDiagonalColor.Value : Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5),
					this.editedStyle.SecondaryDiagonalSize != null ? (float)this.editedStyle.SecondaryDiagonalSize.ConvertTo(MeasureUnit.Pixel, null).Amount : 1))
				{
					borderPen.StartCap = LineCap.Triangle;
					borderPen.EndCap = LineCap.Triangle;
					borderPen.DashStyle = this.editedStyle.SecondaryDiagonalStyle.HasValue ? this.editedStyle.SecondaryDiagonalStyle.Value : DashStyle.Solid;

					e.Graphics.DrawLine(borderPen, tlx+10, bry-10, brx-10, tly+10);
				}
			}

			// draw selection borders
			Color activeSelection = Color.FromKnownColor(KnownColor.Highlight);
			using (Pen selectionPen = new Pen(Color.FromArgb(100, activeSelection.R, activeSelection.G, activeSelection.B), 0.1f))
			{
				if ((HighlightBorders & BorderFlag.Left) == BorderFlag.Left)
				{
					// A trapezoid covering the left guide strip, narrowing toward the inside
					// corners at offset 15.
					using (GraphicsPath path = new GraphicsPath(
						new Point[]
						{
							new Point(tlx+5,tly+5),
							new Point(tlx+5,bry-5),
							new Point(tlx+15,bry-15),
							new Point(tlx+15,tly+15),
							new Point(tlx+5,tly+5)
						},
						new byte[] { 0, 1, 1, 1, 1}))
					{
						selectionPen.DashStyle = DashStyle.Dash;
						e.Graphics.DrawPath(selectionPen, path);
					}
				}

				if ((HighlightBorders & BorderFlag.Top) == BorderFlag.Top)
				{
					using (GraphicsPath path = new GraphicsPath(
						new Point[]
						{
							new Point(tlx+5,tly+5),
							new Point(brx-5,tly+5),
							new Point(brx-15,tly+15),
							new Point(tlx+15,tly+15),
							new Point(tlx+5,tly+5)
						},
						new byte[] { 0, 1, 1, 1, 1 }))
					{
						selectionPen.DashStyle = DashStyle.Dash;
						e.Graphics.DrawPath(selectionPen, path);
					}
				}

				if ((HighlightBorders & BorderFlag.Right) == BorderFlag.Right)
				{
					using (GraphicsPath path = new GraphicsPath(
						new Point[] 
						{
							new Point(brx-5,tly+5),
							new Point(brx-5,bry-5),
							new Point(brx-15,bry-15),
							new Point(brx-15,tly+15),
							new Point(brx-5,tly+5)
						},
						new byte[] { 0, 1, 1, 1, 1 }))
					{
						selectionPen.DashStyle = DashStyle.Dash;
						e.Graphics.DrawPath(selectionPen, path);
					}
				}

				if ((HighlightBorders & BorderFlag.Bottom) == BorderFlag.Bottom)
				{
					using (GraphicsPath path = new GraphicsPath(
						new Point[]
						{
							new Point(brx-5,bry-5),
							new Point(tlx+5,bry-5),
							new Point(tlx+15,bry-15),
							new Point(brx-15,bry-15),
							new Point(brx-5,bry-5)
						},
						new byte[] { 0, 1, 1, 1, 1 }))
					{
						selectionPen.DashStyle = DashStyle.Dash;
						e.Graphics.DrawPath(selectionPen, path);
					}
				}

				if ((HighlightBorders & BorderFlag.Down) == BorderFlag.Down)
				{
					// A narrow band about 5 pixels wide along the top-left to bottom-right
					// diagonal, between the inner corners at offset 15.
					using (GraphicsPath path = new GraphicsPath(
						new Point[]
						{
							new Point(tlx+15,tly+15),
							new Point(tlx+20,tly+15),
							new Point(brx-15,bry-20),
							new Point(brx-15,bry-15),
							new Point(brx-20,bry-15),
							new Point(tlx+15,tly+20),
							new Point(tlx+15,tly+15),

						},
						new byte[] { 0, 1, 1, 1, 1, 1, 1 }))
					{
						selectionPen.DashStyle = DashStyle.Dash;
						e.Graphics.DrawPath(selectionPen, path);
					}
				}

				if ((HighlightBorders & BorderFlag.Up) == BorderFlag.Up)
				{
					using (GraphicsPath path = new GraphicsPath(new Point[]
						{
							new Point(tlx+15,bry-15),
							new Point(tlx+15,bry-20),
							new Point(brx-20,tly+15),
							new Point(brx-15,tly+15),
							new Point(brx-15,tly+20),
							new Point(tlx+20,bry-15),
							new Point(tlx+15,bry-15)
						},
						new byte[] { 0, 1, 1, 1, 1, 1, 1 }))
					{
						selectionPen.DashStyle = DashStyle.Dash;
						e.Graphics.DrawPath(selectionPen, path);
					}
				}
			}

			// These two objects are created without using blocks and are disposed explicitly here.
			pen.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// Handles the click on the border preview.
		/// </summary>
		private void OnBorderPreviewClick(object sender, MouseEventArgs e)
		{
			// Only left-button clicks at least 5 pixels inside the panel's outer size are
			// hit-tested. CheckForLine's return value is not used.
			if (e.Button == MouseButtons.Left)
			{
				if (e.X >= 5 && e.X <= this.fBorderPreview.Size.Width - 5)
				{
					if (e.Y >= 5 && e.Y <= this.fBorderPreview.Size.Height - 5)
					{
						this.CheckForLine(e.Location);
					}
				}
			}
		}

		private void OnStyleDrawItem(object sender, DrawItemEventArgs ev)
		{
			if (ev.Index == -1)
				return;

            ComboBox cb = sender as ComboBox;
            ev.DrawBackground();
            ev.DrawFocusRectangle();

            System.Drawing.Brush drawBrush, foreBrush;
            // Highlight combo box when disabled to prevent strange highlighting
            if ((ev.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((ev.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                drawBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                drawBrush = new SolidBrush(cb.BackColor);
                foreBrush = new SolidBrush(cb.ForeColor);
            }

            ev.Graphics.FillRectangle(drawBrush, ev.Bounds);

            if (ev.Index == 0)
            {
                ev.Graphics.DrawString(ResourceStrings.GetString(9297), this.Font, foreBrush, ev.Bounds.Left, ev.Bounds.Top + 3);
            }
            else
            {
                DashStyle alignment = (DashStyle)Enum.Parse(typeof(DashStyle), cb.Items[ev.Index].ToString());
                using (Pen borderpen = new Pen(foreBrush, 2))
                {
                    borderpen.DashStyle = alignment;
                    ev.Graphics.DrawLine(borderpen, ev.Bounds.Left + 5, ev.Bounds.Top + 10, ev.Bounds.Right - 5, ev.Bounds.Top + 10);
                }
            }

            foreBrush.Dispose();
            drawBrush.Dispose();
		}

		/// <summary>
		/// Sets the lines of the specified preset.
		/// </summary>
		/// <param name="bp">The preset to change.</param>
		/// <param name="setIfPresetNotSelected">Whether to apply the line settings from the controls; otherwise the default line is set.</param>
		private void ApplyLineProperties(BorderFlag bp, bool setIfPresetNotSelected)
		{
			// For each line in bp: when the flag is true, the thickness, color and style are read
			// from the controls; when it is false, the line gets SetLineProperties defaults. An
			// empty color becomes null, and a style equal to the resource string becomes null.
			if ((bp & BorderFlag.Left) == BorderFlag.Left)
			{
				if (setIfPresetNotSelected)
				{
					this.editedStyle.BorderLeftSize = FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.editedStyle.BorderLeftSize, true);
					this.editedStyle.BorderLeftColor = ((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem;
					// Enum.Parse throws when cbStyle's text is neither that resource string nor a
					// DashStyle name. Unboxing cbColor.SelectedItem also throws when nothing is
					// selected.
					this.editedStyle.BorderLeftStyle = this.cbStyle.Text == ResourceStrings.GetString(9372) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
				}
				else
				{
					this.SetLineProperties(BorderFlag.Left);
				}
			}

			if ((bp & BorderFlag.Top) == BorderFlag.Top)
			{
				if (setIfPresetNotSelected)
				{
					this.editedStyle.BorderTopSize = FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.editedStyle.BorderTopSize, true);
					this.editedStyle.BorderTopColor = ((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem;
					this.editedStyle.BorderTopStyle = this.cbStyle.Text == ResourceStrings.GetString(9372) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
				}
				else
				{
					this.SetLineProperties(BorderFlag.Top);
				}
			}

			if ((bp & BorderFlag.Right) == BorderFlag.Right)
			{
				if (setIfPresetNotSelected)
				{
					this.editedStyle.BorderRightSize = FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.editedStyle.BorderRightSize, true);
					this.editedStyle.BorderRightColor = ((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem;
					this.editedStyle.BorderRightStyle = this.cbStyle.Text == ResourceStrings.GetString(9372) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
				}
				else
				{
					this.SetLineProperties(BorderFlag.Right);
				}
			}

			if ((bp & BorderFlag.Bottom) == BorderFlag.Bottom)
			{
				if (setIfPresetNotSelected)
				{
					this.editedStyle.BorderBottomSize = FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.editedStyle.BorderBottomSize, true);
					this.editedStyle.BorderBottomColor = ((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem;
					this.editedStyle.BorderBottomStyle = this.cbStyle.Text == ResourceStrings.GetString(9372) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
				}
				else
				{
					this.SetLineProperties(BorderFlag.Bottom);
				}
			}

            if ((bp & BorderFlag.Down) == BorderFlag.Down)
            {
                if (setIfPresetNotSelected)
                {
                    this.editedStyle.PrimaryDiagonalSize = FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.editedStyle.PrimaryDiagonalSize, true);
                    this.editedStyle.PrimaryDiagonalColor = ((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem;
                    this.editedStyle.PrimaryDiagonalStyle = this.cbStyle.Text == ResourceStrings.GetString(9372) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
                }
                else
                {
                    this.SetLineProperties(BorderFlag.Down);
                }
            }

            if ((bp & BorderFlag.Up) == BorderFlag.Up)
            {
                if (setIfPresetNotSelected)
                {
                    this.editedStyle.SecondaryDiagonalSize = FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.editedStyle.SecondaryDiagonalSize, true);
                    this.editedStyle.SecondaryDiagonalColor = ((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem;
                    this.editedStyle.SecondaryDiagonalStyle = this.cbStyle.Text == ResourceStrings.GetString(9372) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
                }
                else
                {
                    this.SetLineProperties(BorderFlag.Up);
                }
            }
		}

		/// <summary>
		/// Handles a change in the preset checkboxes.
		/// </summary>
		private void OnChangeBorderLinePreset(object sender, EventArgs e)
		{
			// Each checkbox is identified by its Tag, compared against resource strings. Checking
			// a box sets its bit and copies the control values to that line. Unchecking clears the
			// bit and resets the line to defaults. For example, with borders = Left, checking Top
			// gives Left|Top.
			if (this.updatingControls == true)
				return;

			// Any exception, including a null Tag or a failed parse, is swallowed, and the preview
			// is still invalidated below.
			try
			{
				CheckBox cb = sender as CheckBox;
				string tag = cb.Tag.ToString();

				if (tag == ResourceStrings.GetString(9536))
				{
					this.borders = (cb.Checked ? borders | BorderFlag.Left : borders & ~BorderFlag.Left);
					this.ApplyLineProperties(BorderFlag.Left, cb.Checked);
				}
				else if (tag == ResourceStrings.GetString(9659))
				{
					this.borders = (cb.Checked ? borders | BorderFlag.Top : borders & ~BorderFlag.Top);
					this.ApplyLineProperties(BorderFlag.Top, cb.Checked);
				}
				else if (tag == ResourceStrings.GetString(9647))
				{
					this.Borders = (cb.Checked ? borders | BorderFlag.Right : borders & ~BorderFlag.Right);
					this.ApplyLineProperties(BorderFlag.Right, cb.Checked);
				}
				else if (tag == ResourceStrings.GetString(11150))
				{
					this.borders = (cb.Checked ? borders | BorderFlag.Bottom : borders & ~BorderFlag.Bottom);
					this.ApplyLineProperties(BorderFlag.Bottom, cb.Checked);
				}
				else if (tag == ResourceStrings.GetString(11255))
				{
					this.borders = (cb.Checked ? borders | BorderFlag.Down : borders & ~BorderFlag.Down);
					this.ApplyLineProperties(BorderFlag.Down, cb.Checked);
				}
				else if (tag == ResourceStrings.GetString(11263))
				{
					this.borders = (cb.Checked ? borders | BorderFlag.Up : borders & ~BorderFlag.Up);
					this.ApplyLineProperties(BorderFlag.Up, cb.Checked);
				}
			}
			catch 
			{
			}

			this.fBorderPreview.Invalidate();
		}

		/// <summary>
		/// Dispatches on the runtime type of val. A boxed DashStyle sets the style, a Measure sets
		/// the size, and a boxed Color sets the color, on every line for which IsLineSelected is
		/// true.
		/// </summary>
		private void SetPreset(object val)
		{
			if (IsLineSelected(BorderFlag.Left))
			{
				if (val is DashStyle?)
					this.editedStyle.BorderLeftStyle = (DashStyle?)val;
				else if (val is Measure)
					this.editedStyle.BorderLeftSize = (Measure)val;
				else if (val is Color?)
					this.editedStyle.BorderLeftColor = (Color?)val;
			}

			if (IsLineSelected(BorderFlag.Top))
			{
				if (val is DashStyle?)
					this.editedStyle.BorderTopStyle = (DashStyle?)val;
				else if (val is Measure)
					this.editedStyle.BorderTopSize = (Measure)val;
				else if (val is Color?)
					this.editedStyle.BorderTopColor = (Color?)val;
			}

			if (IsLineSelected(BorderFlag.Right))
			{
				if (val is DashStyle?)
					this.editedStyle.BorderRightStyle = (DashStyle?)val;
				else if (val is Measure)
					this.editedStyle.BorderRightSize = (Measure)val;
				else if (val is Color?)
					this.editedStyle.BorderRightColor = (Color?)val;
			}

			if (IsLineSelected(BorderFlag.Bottom))
			{
				if (val is DashStyle?)
					this.editedStyle.BorderBottomStyle = (DashStyle?)val;
				else if (val is Measure)
					this.editedStyle.BorderBottomSize = (Measure)val;
				else if (val is Color?)
					this.editedStyle.BorderBottomColor = (Color?)val;
			}

            if (IsLineSelected(BorderFlag.Down))
            {
                if (val is DashStyle?)
                    this.editedStyle.PrimaryDiagonalStyle = (DashStyle?)val;
                else if (val is Measure)
                    this.editedStyle.PrimaryDiagonalSize = (Measure)val;
                else if (val is Color?)
                    this.editedStyle.PrimaryDiagonalColor = (Color?)val;
            }

            if (IsLineSelected(BorderFlag.Up))
            {
                if (val is DashStyle?)
                    this.editedStyle.SecondaryDiagonalStyle = (DashStyle?)val;
                else if (val is Measure)
                    this.editedStyle.SecondaryDiagonalSize = (Measure)val;
                else if (val is Color?)
                    this.editedStyle.SecondaryDiagonalColor = (Color?)val;
            }

			this.fBorderPreview.Invalidate();
		}

		/// <summary>
		/// When HighlightBorders is None or All, every line in Borders counts as selected. Otherwise a line must
		/// be both clicked in the preview (HighlightBorders) and enabled (Borders). Example: Borders = Left|Right and
		/// HighlightBorders = Right gives only Right.
		/// </summary>
		private bool IsLineSelected(BorderFlag flag)
		{
			if (this.HighlightBorders == BorderFlag.None || this.HighlightBorders == BorderFlag.All)
				return (this.Borders & flag) == flag;

            return (this.HighlightBorders & flag) == flag && (this.Borders & flag) == flag;
		}

		/// <summary>
		/// Writes the default look for each line named in bp: the fixed default color and solid
		/// style. The four outer lines get size 1.0 and the two diagonals get size 0.0.
		/// </summary>
		private void SetLineProperties(BorderFlag bp)
		{
			if ((bp & BorderFlag.Left) == BorderFlag.Left)
			{
				this.editedStyle.BorderLeftColor = Color.FromArgb(255, 208, 215, 229);
				this.editedStyle.BorderLeftSize = (Measure)1.0;
				this.editedStyle.BorderLeftStyle = DashStyle.Solid;
			}

			if ((bp & BorderFlag.Top) == BorderFlag.Top)
			{
				this.editedStyle.BorderTopColor = Color.FromArgb(255, 208, 215, 229);
				this.editedStyle.BorderTopSize = (Measure)1.0;
				this.editedStyle.BorderTopStyle = DashStyle.Solid;
			}

			if ((bp & BorderFlag.Right) == BorderFlag.Right)
			{
				this.editedStyle.BorderRightColor = Color.FromArgb(255, 208, 215, 229);
				this.editedStyle.BorderRightSize = (Measure)1.0;
				this.editedStyle.BorderRightStyle = DashStyle.Solid;
			}

			if ((bp & BorderFlag.Bottom) == BorderFlag.Bottom)
			{
				this.editedStyle.BorderBottomColor = Color.FromArgb(255, 208, 215, 229);
				this.editedStyle.BorderBottomSize = (Measure)1.0;
				this.editedStyle.BorderBottomStyle = DashStyle.Solid;
			}

			if ((bp & BorderFlag.Down) == BorderFlag.Down)
			{
                this.editedStyle.PrimaryDiagonalColor = Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5);
                this.editedStyle.PrimaryDiagonalSize = (Measure)0.0;
				this.editedStyle.PrimaryDiagonalStyle = DashStyle.Solid;
			}

			if ((bp & BorderFlag.Up) == BorderFlag.Up)
			{
                this.editedStyle.SecondaryDiagonalColor = Color.FromArgb(0xFF, 0xD0, 0xD7, 0xE5);
                this.editedStyle.SecondaryDiagonalSize = (Measure)0.0;
				this.editedStyle.SecondaryDiagonalStyle = DashStyle.Solid;
			}
		}

		/// <summary>
		/// Handles changing border preset line style, thickness or color.
		/// </summary>
		private void OnChangeLine(object sender, EventArgs e)
		{
			// One handler for the style combo, the thickness box and the color combo. Each change
			// goes to SetPreset, which applies it to all selected lines. Thickness is parsed on
			// every text change, with the current size as the fallback.
			if (this.updatingControls)
				return;

			// The style text is compared with a resource string; a match stores null, and any
			// other text is parsed as a DashStyle name.
			if (sender == this.cbStyle)
			{
				DashStyle? ds = this.cbStyle.Text == ResourceStrings.GetString(11201) ? default(DashStyle?) : (DashStyle)Enum.Parse(typeof(DashStyle), this.cbStyle.Text);
				this.SetPreset(ds);
			}
			else if (sender == this.txtThickness)
			{
				this.SetPreset(FormatHelpers.ParseMeasureOrDefault(this.txtThickness.Text, this.GetPresetSelectedSize(), true));
			}
			else if (sender == this.cbColor)
			{
				this.SetPreset(((Color)this.cbColor.SelectedItem).IsEmpty ? default(Color?) : (Color)this.cbColor.SelectedItem);
			}
		}

        /// <summary>
        /// Switching radios raises CheckedChanged on the radio being unchecked too; only the newly
        /// checked radio gets past this guard. The flag is raised so the checkbox changes below do
        /// not run OnChangeBorderLinePreset.
        /// </summary>
        private void OnBorderPreset(object sender, EventArgs e)
        {
            if (this.updatingControls || (sender as RadioButton).Checked == false)
                return;

            this.updatingControls = true;

            // Each preset resets the lines outside it to defaults, sets the checkboxes to match,
            // copies the control values to the lines inside it, and then assigns Borders, which
            // repaints the preview.
            if (sender == this.rbBorderNone)
            {
                this.SetLineProperties(BorderFlag.All);

                this.chBorderLeft.Checked = this.chBorderTop.Checked =
                    this.chBorderRight.Checked = this.chBorderBottom.Checked =
                    this.chBorderDown.Checked = this.chBorderUp.Checked =
                    false;

                this.Borders = BorderFlag.None;
            }
            else if (sender == this.rbBorderOutline)
            {
                this.SetLineProperties(BorderFlag.Diagonal);

                this.chBorderLeft.Checked = this.chBorderTop.Checked =
                    this.chBorderRight.Checked = this.chBorderBottom.Checked = true;
                this.chBorderDown.Checked = this.chBorderUp.Checked = false;

                this.ApplyLineProperties(BorderFlag.Outline, true);
                this.Borders = BorderFlag.Outline;
            }
            else if (sender == this.rbBorderLeftRight)
            {
                this.SetLineProperties(BorderFlag.Top | BorderFlag.Bottom | BorderFlag.Diagonal);

                this.chBorderLeft.Checked = this.chBorderRight.Checked = true;
                this.chBorderTop.Checked = this.chBorderBottom.Checked =
                    this.chBorderDown.Checked = this.chBorderUp.Checked = false;

                this.ApplyLineProperties(BorderFlag.Left | BorderFlag.Right, true);
                this.Borders = BorderFlag.Left | BorderFlag.Right;
            }
            else if (sender == this.rbBorderTopBottom)
            {
                this.SetLineProperties(BorderFlag.Left | BorderFlag.Right | BorderFlag.Diagonal);

                this.chBorderTop.Checked = this.chBorderBottom.Checked = true;
                this.chBorderLeft.Checked = this.chBorderRight.Checked =
                    this.chBorderDown.Checked = this.chBorderUp.Checked = false;

                this.ApplyLineProperties(BorderFlag.Top | BorderFlag.Bottom, true);
                this.Borders = BorderFlag.Top | BorderFlag.Bottom;
            }
            else if (sender == this.rbBorderDiags)
            {
                this.SetLineProperties(BorderFlag.Outline);

                this.chBorderDown.Checked = this.chBorderUp.Checked = true;
                this.chBorderLeft.Checked = this.chBorderRight.Checked =
                    this.chBorderTop.Checked = this.chBorderBottom.Checked = false;

                this.ApplyLineProperties(BorderFlag.Diagonal, true);
                this.Borders = BorderFlag.Diagonal;
            }
            else if (sender == this.rbBorderAll)
            {
                // The All preset calls no SetLineProperties, because every line receives the
                // control values.
                this.chBorderLeft.Checked = this.chBorderTop.Checked
                    = this.chBorderRight.Checked = this.chBorderBottom.Checked
                    = this.chBorderDown.Checked = this.chBorderUp.Checked
                    = true;

                this.ApplyLineProperties(BorderFlag.All, true);
                this.Borders = BorderFlag.All;
            }

            this.updatingControls = false;
            this.fBorderPreview.Invalidate();
        }

		/// <summary>
		/// With uniform padding on, the text of whichever box changed is parsed into all four
		/// paddings, each with its own old value as fallback. The other three boxes keep their text
		/// until ResetPaddingFields rewrites them.
		/// </summary>
		private void OnPaddingTextChanged(object sender, EventArgs e)
		{
			if (this.updatingControls)
				return;

			bool linkedPadding = this.checkBoxUniformPadding.Checked;
			TextBox tb = (TextBox)sender;

			if (linkedPadding == true)
			{
				this.editedStyle.PaddingLeft = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingLeft, true);
				this.editedStyle.PaddingTop = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingTop, true);
				this.editedStyle.PaddingRight = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingRight, true);
				this.editedStyle.PaddingBottom = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingBottom, true);
			}
			else
			{
				// With uniform padding off, the sender picks one side. Any box not matched above
				// falls to PaddingBottom.
				if (tb == this.txtLeftPadding)
				{
					this.editedStyle.PaddingLeft = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingLeft, true);
				}
				else if (tb == this.txtTopPadding)
				{
					this.editedStyle.PaddingTop = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingTop, true);
				}
				else if (tb == this.txtBorderRightPadding)
				{
					this.editedStyle.PaddingRight = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingRight, true);
				}
				else
				{
					this.editedStyle.PaddingBottom = FormatHelpers.ParseMeasureOrDefault(tb.Text, this.editedStyle.PaddingBottom, true);
				}
			}
		}

		/// <summary>
		/// Wired to txtThickness.Leave. It shows the first selected line's size, or an empty box
		/// when that size is null.
		/// </summary>
		private void OnBorderGotFocus(object sender, EventArgs e)
		{
			Measure size = this.GetPresetSelectedSize();
			this.txtThickness.Text = size != null ? size.ToString() : "";
		}

        #endregion

        #region Radial gradient

        /// <summary>
        /// A click in the fill preview moves the gradient center to the click point, in panel
        /// client coordinates, but only for a radial fill. Every other fill ignores clicks.
        /// </summary>
        private void OnRadialImageMove(object sender, MouseEventArgs e)
        {
            if (this.editedStyle.Background is IxvoTran.Drawing.PathGradientBrush)
			{
                (this.editedStyle.Background as IxvoTran.Drawing.PathGradientBrush).CenterPoint = e.Location;
                this.fBrush.Invalidate();
			}
        }

        private void OnRadialDraw(object sender, PaintEventArgs e)
        {
            // With no fill, nothing is painted beyond the panel's own background.
            if (this.editedStyle.Background == null ) return;
            
            // The GDI brush is made for the whole preview and is disposed after the fill.
            using(Brush br = this.editedStyle.Background.CreateGdiBrush(this.fBrush.ClientRectangle))
            {
			    e.Graphics.FillRectangle(br, this.fBrush.ClientRectangle);

			    // For a radial fill, a small 6×6 circle marks the center point that
			    // OnRadialImageMove sets.
			    if (br is System.Drawing.Drawing2D.PathGradientBrush)
			    {
				    PointF pt = (br as System.Drawing.Drawing2D.PathGradientBrush).CenterPoint;
				    RectangleF r = new RectangleF(pt.X-3, pt.Y-3, 6, 6);

                    using(Pen pen = new Pen(Color.Red, 1))
                    using (SolidBrush solidBrush = new SolidBrush(Color.GhostWhite))
					{
						e.Graphics.DrawEllipse(pen, r);
						e.Graphics.FillEllipse(solidBrush, r);
					}
                }
			}
        }

        #endregion

        #region Gradient/patterns

		/// <summary>
		/// Shared by cbColor, cbColor0 and cbColor1; every item must be a Color. Color.Empty gets
		/// an unfilled swatch and a resource-string label. Other colors get a 20-pixel swatch and
		/// their Name.
		/// </summary>
		private void OnColorDrawItem(object sender, DrawItemEventArgs ev)
		{
			if (ev.Index == -1)
				return;

            ComboBox cb = sender as ComboBox;
            ev.DrawBackground();
            ev.DrawFocusRectangle();

            System.Drawing.Brush drawBrush, foreBrush;
            // Highlight combo box when disabled to prevent strange highlighting
            if ((ev.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((ev.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                drawBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                drawBrush = new SolidBrush(cb.BackColor);
                foreBrush = new SolidBrush(cb.ForeColor);
            }

            ev.Graphics.FillRectangle(drawBrush, ev.Bounds);

            Color color = (Color)cb.Items[ev.Index];
            Rectangle swatch = new Rectangle(ev.Bounds.X + 2, ev.Bounds.Y + 2, 20, ev.Bounds.Height - 4);

            if (!color.IsEmpty)
            {
                using (SolidBrush colorBrush = new SolidBrush(color))
                    ev.Graphics.FillRectangle(colorBrush, swatch);
            }

            ev.Graphics.DrawRectangle(Pens.Black, swatch);
            ev.Graphics.DrawString(color.IsEmpty ? ResourceStrings.GetString(10275) : color.Name,
                this.Font, foreBrush, swatch.Right + 5, ev.Bounds.Top + 4);

            foreBrush.Dispose();
            drawBrush.Dispose();
		}

		/// <summary>
		/// Each hatch swatch is filled with the colors currently selected in cbColor0 and cbColor1.
		/// Both must have a selection, or the unboxing throws. FormatGroup_CheckedChanged
		/// invalidates this combo so the swatches pick up new colors.
		/// </summary>
		private void OnPatternDrawItem(object sender, DrawItemEventArgs ev)
		{
			if (ev.Index == -1)
				return;

            ComboBox cb = sender as ComboBox;
            ev.DrawBackground();
            ev.DrawFocusRectangle();

            System.Drawing.Brush drawBrush, foreBrush;
            // Highlight combo box when disabled to prevent strange highlighting
            if ((ev.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((ev.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                drawBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                drawBrush = new SolidBrush(cb.BackColor);
                foreBrush = new SolidBrush(cb.ForeColor);
            }

            ev.Graphics.FillRectangle(drawBrush, ev.Bounds);

            Color foreground = (Color)this.cbColor0.SelectedItem;
            Color background = (Color)this.cbColor1.SelectedItem;
            HatchStyle hatch = (HatchStyle)cb.Items[ev.Index];
            Rectangle swatch = new Rectangle(ev.Bounds.X + 2, ev.Bounds.Y + 2, 30, ev.Bounds.Height - 4);

            using (Brush hatchBrush = new IxvoTran.Drawing.HatchBrush(hatch, foreground, background).CreateGdiBrush(swatch))
                ev.Graphics.FillRectangle(hatchBrush, swatch);

            ev.Graphics.DrawRectangle(Pens.Black, swatch);

            string text = string.Empty;
            // Several HatchStyle names share the values of Horizontal and Cross. All of those
            // names are title-cased and joined, each followed by a resource string, and the final
            // two characters of the joined text are removed.
            if (hatch == HatchStyle.Horizontal || hatch == HatchStyle.Cross)
            {
                // several style names share these values
                foreach (string name in Enum.GetNames(typeof(HatchStyle)).ToList()
                    .Where(n => (HatchStyle)Enum.Parse(typeof(HatchStyle), n) == hatch)
                    .Select(n => FormatHelpers.ToTitleText(n)))
                {
                    text = text + name + ResourceStrings.GetString(10265);
                }
                text = text.Remove(text.Length - 2);
            }
            else
            {
                text = FormatHelpers.EnumToText(hatch);
            }

            ev.Graphics.DrawString(text, this.Font, foreBrush, swatch.Right + 5, ev.Bounds.Top + 4);

            foreBrush.Dispose();
            drawBrush.Dispose();
		}

        /// <summary>
        /// Has no updatingControls check, so it runs whenever a fill radio changes, including
        /// during ResetControls. A radio switch calls it twice: the unchecked radio only re-enables
        /// the panel and refreshes the labels, and the checked radio rebuilds the brush.
        /// </summary>
        private void FormatGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (sender == this.rbNoFill)
            {
				// No fill disables the whole fill panel and clears Background. Every other sender
				// re-enables the panel.
				if (this.rbNoFill.Checked)
				{
					this.panelContainingImportantBGControls.Enabled = false;
					this.editedStyle.Background = null;
				}
            }
            else
            {
				this.panelContainingImportantBGControls.Enabled = true;
			}

            if (sender == this.rbBgSolid && this.rbBgSolid.Checked)
			{
                this.lblColor0.Visible = this.cbColor0.Visible = true;

                this.lblColor1.Visible = this.lblLGAngle.Visible =
                    this.lblPattern.Visible = this.cbColor1.Visible =
                    this.lgbgAngle.Visible = this.ddbgPattern.Visible =
                    this.radialBgTip.Visible = false;

                // A brush of the same type is updated in place; otherwise a new brush of the
                // chosen type replaces Background. The same pattern is repeated for gradient,
                // pattern and radial fills.
                if (editedStyle.Background is IxvoTran.Drawing.SolidBrush)
                    (editedStyle.Background as IxvoTran.Drawing.SolidBrush).Color = (Color)this.cbColor0.SelectedItem;
                else
                    editedStyle.Background = new IxvoTran.Drawing.SolidBrush((Color)this.cbColor0.SelectedItem);
			}
            else if (sender == this.rbBgGradient && this.rbBgGradient.Checked)
			{
                this.lblColor0.Visible = this.cbColor0.Visible = this.lblColor1.Visible =
                    this.cbColor1.Visible = this.lgbgAngle.Visible = this.lblLGAngle.Visible = true;

                this.lblPattern.Visible = this.ddbgPattern.Visible =
                    this.radialBgTip.Visible = false;

                if (editedStyle.Background is IxvoTran.Drawing.LinearGradientBrush)
                {
                    (editedStyle.Background as IxvoTran.Drawing.LinearGradientBrush).LinearColors =
                        new Color[] { (Color)this.cbColor0.SelectedItem, (Color)this.cbColor1.SelectedItem };
                    (editedStyle.Background as IxvoTran.Drawing.LinearGradientBrush).Angle =
                        (float)this.lgbgAngle.Value;
                }
                else
				    editedStyle.Background = new IxvoTran.Drawing.LinearGradientBrush((Color)this.cbColor0.SelectedItem, (Color)this.cbColor1.SelectedItem, (float)this.lgbgAngle.Value);
			}
            else if (sender == this.rbBgPattern && this.rbBgPattern.Checked)
    		{
                this.lblColor0.Visible = this.cbColor0.Visible = this.lblColor1.Visible =
                    this.cbColor1.Visible = this.ddbgPattern.Visible = this.lblPattern.Visible = true;

                this.lblLGAngle.Visible = this.lgbgAngle.Visible = 
                    this.radialBgTip.Visible = false;

                if (editedStyle.Background is IxvoTran.Drawing.HatchBrush)
                {
				    (editedStyle.Background as IxvoTran.Drawing.HatchBrush).ForegroundColor = (Color)this.cbColor0.SelectedItem;
                    (editedStyle.Background as IxvoTran.Drawing.HatchBrush).BackgroundColor = (Color)this.cbColor1.SelectedItem;
                    (editedStyle.Background as IxvoTran.Drawing.HatchBrush).HatchStyle = (HatchStyle)ddbgPattern.SelectedItem;
                }
                else
                    editedStyle.Background = new IxvoTran.Drawing.HatchBrush((HatchStyle)ddbgPattern.SelectedItem, (Color)this.cbColor0.SelectedItem, (Color)this.cbColor1.SelectedItem);

                this.ddbgPattern.Invalidate();
			}
			else if (sender == this.rbBgRadial && this.rbBgRadial.Checked)
			{
                this.lblColor0.Visible = this.cbColor0.Visible = this.lblColor1.Visible =
                    this.cbColor1.Visible = this.radialBgTip.Visible = true;

                this.lblLGAngle.Visible = this.lgbgAngle.Visible =
                    this.lblPattern.Visible = this.ddbgPattern.Visible = false;

                if (editedStyle.Background is IxvoTran.Drawing.PathGradientBrush)
                {
                    (editedStyle.Background as IxvoTran.Drawing.PathGradientBrush).CenterColor =
                        (Color)this.cbColor0.SelectedItem;
                    (editedStyle.Background as IxvoTran.Drawing.PathGradientBrush).SurroundingColor =
                        (Color)this.cbColor1.SelectedItem;
                }
                else
				    editedStyle.Background = new IxvoTran.Drawing.PathGradientBrush((Color)this.cbColor0.SelectedItem, (Color)this.cbColor1.SelectedItem);
			}
            
            // The labels follow whichever radio is checked. With no fill they keep their text, and
            // with no radio checked they become empty.
            this.lblColor0.Text =
                this.rbBgSolid.Checked ? this.workbook.Localization[ResourceStrings.GetString(10328)]
                : this.rbBgGradient.Checked ? this.workbook.Localization[ResourceStrings.GetString(10340)]
                : this.rbBgRadial.Checked ? this.workbook.Localization[ResourceStrings.GetString(10367)]
                : this.rbBgPattern.Checked ? this.workbook.Localization[ResourceStrings.GetString(10354)]
                : this.rbNoFill.Checked ? this.lblColor0.Text
                : "";

            this.lblColor1.Text =
                this.rbBgGradient.Checked ? this.workbook.Localization[ResourceStrings.GetString(10414)]
                : this.rbBgRadial.Checked ? this.workbook.Localization[ResourceStrings.GetString(10423)]
                : this.rbBgPattern.Checked ? this.workbook.Localization[ResourceStrings.GetString(10314)]
                : this.rbNoFill.Checked ? this.lblColor1.Text : "";

            this.fBrush.Invalidate();
        }

        /// <summary>
        /// Handles the color combos, the pattern combo, the angle box and rbNoFill. While
        /// updatingControls is raised, only rbNoFill gets through, so clearing the fill still takes
        /// effect during ResetControls.
        /// </summary>
        private void OnGradientChanged(object sender, EventArgs e)
        {
            if (this.updatingControls && sender != this.rbNoFill)
                return;

            // Replays the checked radio as the sender, so the current brush is rebuilt from the
            // controls. With no radio checked, rbNoFill is passed; because it is unchecked, that
            // only re-enables the panel and refreshes the labels.
            this.FormatGroup_CheckedChanged(
                this.rbBgSolid.Checked ? this.rbBgSolid
                : this.rbBgGradient.Checked ? this.rbBgGradient
                : this.rbBgPattern.Checked ? this.rbBgPattern
                : this.rbBgRadial.Checked ? this.rbBgRadial
                : this.rbNoFill,
                EventArgs.Empty);
        }

        #endregion

        #region Border properties

        /// <summary>
        /// The setter repaints only when the value changes. Code that writes the borders field
        /// directly does not trigger that repaint.
        /// </summary>
        private BorderFlag Borders
        {
            get { return this.borders; }

            set
            {
                if (this.borders != value)
                {
                    BorderFlag oldvalue = this.borders;
                    this.borders = value;
                    this.OnBordersChanged(oldvalue, value);
                }
            }
        }

		/// <summary>
		/// Lines clicked in the preview. IsLineSelected combines this with Borders, and the setter
		/// repaints only on change.
		/// </summary>
		private BorderFlag HighlightBorders
		{
			get { return this.highlightBorders; }

			set
			{
				if (this.highlightBorders != value)
				{
					BorderFlag oldvalue = this.highlightBorders;
					this.highlightBorders = value;
					this.OnBorderUpdated(oldvalue, value);
				}
			}
		}

        private void OnBorderUpdated(BorderFlag oldvalue, BorderFlag newvalue)
        {
            this.fBorderPreview.Invalidate();
        }

        private void OnBordersChanged(BorderFlag oldValue, BorderFlag newValue)
        {
            this.fBorderPreview.Invalidate();
        }

        /// <summary>
        /// Wired to button3. Resets every line to defaults, unchecks all line checkboxes and clears
        /// Borders. updatingControls is not raised, so each box that was checked also runs
        /// OnChangeBorderLinePreset, which clears the same bit and resets the same line again.
        /// </summary>
        private void OnBorderAllClick(object sender, EventArgs ev)
        {
            this.SetLineProperties(BorderFlag.All);

            this.chBorderLeft.Checked = this.chBorderTop.Checked =
                this.chBorderRight.Checked = this.chBorderBottom.Checked =
                this.chBorderDown.Checked = this.chBorderUp.Checked =
                false;

            this.Borders = BorderFlag.None;
        }

        /// <summary>
        /// Hit-tests the click against the same regions that OnBorderPaint outlines. The first
        /// match wins, in the order Left, Top, Right, Bottom, Down, Up. Each hit flips that line's
        /// bit in HighlightBorders. Returns false when no region is hit.
        /// </summary>
        private bool CheckForLine(Point location)
        {
            int width = fBorderPreview.Width;
            int height = fBorderPreview.Height;
            int tlx = 0;
            int tly = 0;
            int brx = width;
            int bry = height;

            using (GraphicsPath path = new GraphicsPath(
                new Point[] { new Point(tlx + 5,tly+5),
                    new Point(tlx + 5,bry-5),
                    new Point(tlx + 15,bry-15),
                    new Point(tlx + 15,tly+15),
                    new Point(tlx + 5,tly+5)},
                new byte[] { 0, 1, 1, 1, 1 }))
            {
                if (path.IsVisible(location))
                {
                    // The net effect toggles the Left bit: if it is absent it is set, and if it is
                    // present XOR clears it. For example, Left|Top becomes Top after a click on
                    // the left strip.
                    this.HighlightBorders = (this.HighlightBorders & BorderFlag.Left) != BorderFlag.Left ? this.HighlightBorders = this.HighlightBorders | BorderFlag.Left : this.HighlightBorders ^ BorderFlag.Left;
                    return true;
                }
            }

            using (GraphicsPath path = new GraphicsPath(
                new Point[] { new Point(tlx+5, tly+5),
                    new Point(brx-5, tly+5),
                    new Point(brx-15,tly+15),
                    new Point(tlx+15,tly+15),
                    new Point(tlx+5, tly+5)},
                new byte[] { 0, 1, 1, 1, 1 }))
            {
                if (path.IsVisible(location))
                {
                    this.HighlightBorders = (this.HighlightBorders & BorderFlag.Top) != BorderFlag.Top ? this.HighlightBorders = this.HighlightBorders | BorderFlag.Top : this.HighlightBorders ^ BorderFlag.Top;
                    return true;
                }
            }

            using (GraphicsPath path = new GraphicsPath(
                new Point[] { new Point(brx-5,tly+5),
                    new Point(brx-5,bry-5),
                    new Point(brx-15,bry-15),
                    new Point(brx-15,tly+15),
                    new Point(brx-5,tly+5)},
                new byte[] { 0, 1, 1, 1, 1 }))
            {
                if (path.IsVisible(location))
                {
                    this.HighlightBorders = (this.HighlightBorders & BorderFlag.Right) != BorderFlag.Right ? this.HighlightBorders = this.HighlightBorders | BorderFlag.Right : this.HighlightBorders ^ BorderFlag.Right;
                    return true;
                }
            }

            using (GraphicsPath path = new GraphicsPath(
                new Point[] { new Point(brx-5,bry-5),
                    new Point(tlx+5,bry-5),
                    new Point(tlx+15,bry-15),
                    new Point(brx-15,bry-15),
                    new Point(brx-5,bry-5)},
                new byte[] { 0, 1, 1, 1, 1 }))
            {
                if (path.IsVisible(location))
                {
                    this.HighlightBorders = (this.HighlightBorders & BorderFlag.Bottom) != BorderFlag.Bottom ? this.HighlightBorders = this.HighlightBorders | BorderFlag.Bottom : this.HighlightBorders ^ BorderFlag.Bottom;
                    return true;
                }
            }

            using (GraphicsPath path = new GraphicsPath(
                new Point[] { new Point(tlx+15,tly+15),
                    new Point(tlx+20,tly+15),
                    new Point(brx-15,bry-20),
                    new Point(brx-15,bry-15),
                    new Point(brx-20,bry-15),
                    new Point(tlx+15,tly+20),
                    new Point(tlx+15,tly+15)},
                new byte[] { 0, 1, 1, 1, 1, 1, 1 }))
            {
                if (path.IsVisible(location))
                {
                    this.HighlightBorders = (this.HighlightBorders & BorderFlag.Down) != BorderFlag.Down ? this.HighlightBorders = this.HighlightBorders | BorderFlag.Down: this.HighlightBorders ^ BorderFlag.Down;
                    return true;
                }
            }

            using (GraphicsPath path = new GraphicsPath(
                new Point[] { new Point(tlx+15,bry-15),
                    new Point(tlx+15,bry-20),
                    new Point(brx-20,tly+15),
                    new Point(brx-15,tly+15),
                    new Point(brx-15,tly+20),
                    new Point(tlx+20,bry-15),
                    new Point(tlx+15,bry-15)},
                new byte[] { 0, 1, 1, 1, 1,
                1, 1 }))
            {
                if (path.IsVisible(location))
                {
                    this.HighlightBorders = (this.HighlightBorders & BorderFlag.Up) != BorderFlag.Up ? this.HighlightBorders = this.HighlightBorders | BorderFlag.Up : this.HighlightBorders ^ BorderFlag.Up;
                    return true;
                }
            }

            return false;
        }

        // Clear HighlightBorders
        private void OnBorderApplyClick(object sender, EventArgs e)
        {
            // With HighlightBorders at None, IsLineSelected falls back to Borders for every line.
            this.HighlightBorders = BorderFlag.None;
        }

		#endregion

		/// <summary>
		/// Gets the locale used by the form.
		/// </summary>
		public CultureInfo Locale { get { return this.currentLocale; } }

        /// <summary>
        /// Used by the format previews. Only when the category text equals one resource string is
        /// the value scaled down. For example, 1339.718281828459 × 1.0e-4 gives 0.1339718281828459.
        /// </summary>
        private double PreviewValue
        {
            get
            {
				double value = 1339.718281828459;
                if (this.lbCategory.Text == ResourceStrings.GetString(10444))
                    return value * 1.0e-4;

                return value;
            }
		}

        /// <summary>
        /// Discards every edit. The locale, editedStyle and customFormats all come back to their state from
        /// when the dialog opened.
        /// </summary>
        private void ResetForm()
        {
            this.currentLocale = this.selectLocale;
            this.workbook.DefaultNumericFormats.Locale = this.initNumericLocale;

            // do not modify the original object
            this.editedStyle = new Style(this.originalStyle.Worksheet, originalStyle);
            this.customFormats = new List<NumericFormatInfo>(this.workbook.CustomNumericFormats);

            // Raised while the font picker and all controls reload. The fill radios still rebuild
            // Background through FormatGroup_CheckedChanged.
            this.updatingControls = true;

            this.fontList.RestoreOriginal();
            this.ResetControls();

            this.updatingControls = false;
            this.fBrush.Invalidate();
        }

        /// <summary>
        /// Disposing components releases the tooltip created with that container. The child
        /// controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds and lays out the controls and wires most handlers. Some handlers run on other
		/// events than their names suggest: OnCurrentFormatGotFocus on ReadOnlyChanged, and
		/// OnIndentGotFocus on Leave. rbNoFill goes to OnGradientChanged while the other fill
		/// radios go straight to FormatGroup_CheckedChanged. The border preset radios are wired in
		/// the constructor instead.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.tabControl1 = new TabControl();
			this.tabPage1 = new TabPage();
			this.gbCurrentFormat = new GroupBox();
			this.txtDateFormat = new TextBox();
			this.cmdAddRemoveCustomFormat = new Button();
			this.cmdEditCustomFormat = new Button();
			this.gbPreview = new GroupBox();
			this.numericPreviewNeg = new TextBox();
			this.numericPreview = new TextBox();
			this.lbl_OthersCurrencyFormats = new Label();
			this.cbFormat = new ComboBox();
			this.lblCurLocale = new Label();
			this.cbLocales = new ComboBox();
			this.lblOtherFormat = new Label();
			this.lbLegalInputs = new ListBox();
			this.lbCategory = new ListBox();
			this.lblCategory = new Label();
			this.tabPage5 = new TabPage();
			this.fontList = new FontPicker();
			this.tabPage2 = new TabPage();
			this.groupBox2 = new GroupBox();
			this.checkBox1 = new CheckBox();
			this.label1 = new Label();
			this.numericUpDown1 = new NumericUpDown();
			this.gbAlignment = new GroupBox();
			this.txtIndent = new TextBox();
			this.wrapText = new CheckBox();
			this.lblIndent = new Label();
			this.cbVAlignment = new ComboBox();
			this.lblVAlignment = new Label();
			this.cbHAlignment = new ComboBox();
			this.lblHorrAlignment = new Label();
			this.tabPage3 = new TabPage();
			this.groupBox3 = new GroupBox();
			this.rbBorderAll = new RadioButton();
			this.rbBorderDiags = new RadioButton();
			this.rbBorderTopBottom = new RadioButton();
			this.rbBorderLeftRight = new RadioButton();
			this.rbBorderOutline = new RadioButton();
			this.rbBorderNone = new RadioButton();
			this.txtThickness = new TextBox();
			this.gbPadding = new GroupBox();
			this.txtBottomPadding = new TextBox();
			this.txtTopPadding = new TextBox();
			this.txtBorderRightPadding = new TextBox();
			this.txtLeftPadding = new TextBox();
			this.checkBoxUniformPadding = new CheckBox();
			this.lblBottomPadding = new Label();
			this.lblTopPadding = new Label();
			this.lblRightPadding = new Label();
			this.lblLeftPadding = new Label();
			this.cbColor = new ComboBox();
			this.lblPreferenceColor = new Label();
			this.lblBorderThickness = new Label();
			this.cbStyle = new ComboBox();
			this.lblBorderStyle = new Label();
			this.gbBorder = new GroupBox();
			this.button4 = new Button();
			this.button3 = new Button();
			this.chBorderTop = new CheckBox();
			this.chBorderDown = new CheckBox();
			this.fBorderPreview = new BufferedPanel();
			this.chBorderUp = new CheckBox();
			this.chBorderBottom = new CheckBox();
			this.chBorderRight = new CheckBox();
			this.chBorderLeft = new CheckBox();
			this.tabPage4 = new TabPage();
			this.gbFillType = new GroupBox();
			this.rbNoFill = new RadioButton();
			this.rbBgRadial = new RadioButton();
			this.rbBgPattern = new RadioButton();
			this.rbBgGradient = new RadioButton();
			this.rbBgSolid = new RadioButton();
			this.panelContainingImportantBGControls = new Panel();
			this.ddbgPattern = new ComboBox();
			this.radialBgTip = new Label();
			this.gbBrushPreview = new GroupBox();
			this.fBrush = new BufferedPanel();
			this.lblPattern = new Label();
			this.cbColor0 = new ComboBox();
			this.lblColor0 = new Label();
			this.lgbgAngle = new NumericUpDown();
			this.lblColor1 = new Label();
			this.cbColor1 = new ComboBox();
			this.lblLGAngle = new Label();
			this.openDialog1 = new OpenFileDialog();
			this.toolTip1 = new ToolTip(this.components);
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.panel1 = new BufferedPanel();
			this.resetButton = new Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.gbCurrentFormat.SuspendLayout();
			this.gbPreview.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((ISupportInitialize)this.numericUpDown1).BeginInit();
			this.gbAlignment.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.gbPadding.SuspendLayout();
			this.gbBorder.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.gbFillType.SuspendLayout();
			this.panelContainingImportantBGControls.SuspendLayout();
			this.gbBrushPreview.SuspendLayout();
			((ISupportInitialize)this.lgbgAngle).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Dock = DockStyle.Fill;
			this.tabControl1.Location = new Point(0, 0);
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = ResourceStrings.GetString(10501);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(596, 246);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.BorderStyle = BorderStyle.FixedSingle;
			this.tabPage1.Controls.Add(this.gbCurrentFormat);
			this.tabPage1.Controls.Add(this.gbPreview);
			this.tabPage1.Controls.Add(this.lbl_OthersCurrencyFormats);
			this.tabPage1.Controls.Add(this.cbFormat);
			this.tabPage1.Controls.Add(this.lblCurLocale);
			this.tabPage1.Controls.Add(this.cbLocales);
			this.tabPage1.Controls.Add(this.lblOtherFormat);
			this.tabPage1.Controls.Add(this.lbLegalInputs);
			this.tabPage1.Controls.Add(this.lbCategory);
			this.tabPage1.Controls.Add(this.lblCategory);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = ResourceStrings.GetString(10616);
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(588, 220);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = ResourceStrings.GetString(10595);
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// gbCurrentFormat
			// 
			this.gbCurrentFormat.Controls.Add(this.txtDateFormat);
			this.gbCurrentFormat.Controls.Add(this.cmdAddRemoveCustomFormat);
			this.gbCurrentFormat.Controls.Add(this.cmdEditCustomFormat);
			this.gbCurrentFormat.Location = new Point(12, 164);
			this.gbCurrentFormat.Name = ResourceStrings.GetString(10576);
			this.gbCurrentFormat.Size = new Size(568, 49);
			this.gbCurrentFormat.TabIndex = 9;
			this.gbCurrentFormat.TabStop = false;
			this.gbCurrentFormat.Text = ResourceStrings.GetString(10586);
			// 
			// txtDateFormat
			// 
			this.txtDateFormat.Location = new Point(6, 19);
			this.txtDateFormat.Name = ResourceStrings.GetString(10560);
			this.txtDateFormat.ReadOnly = true;
			this.txtDateFormat.Size = new Size(454, 20);
			this.txtDateFormat.TabIndex = 10;
			this.txtDateFormat.ReadOnlyChanged += new EventHandler(this.OnCurrentFormatGotFocus);
			this.txtDateFormat.KeyUp += new KeyEventHandler(this.OnCurrentFormatTextChanged);
			// 
			// cmdAddRemoveCustomFormat
			// 
			this.cmdAddRemoveCustomFormat.Enabled = false;
			this.cmdAddRemoveCustomFormat.Location = new Point(517, 17);
			this.cmdAddRemoveCustomFormat.Name = ResourceStrings.GetString(10681);
			this.cmdAddRemoveCustomFormat.Size = new Size(45, 23);
			this.cmdAddRemoveCustomFormat.TabIndex = 12;
			this.cmdAddRemoveCustomFormat.Text = ResourceStrings.GetString(10671);
			this.cmdAddRemoveCustomFormat.UseVisualStyleBackColor = true;
			this.cmdAddRemoveCustomFormat.Click += new EventHandler(this.OnApplyCurrentInput);
			// 
			// cmdEditCustomFormat
			// 
			this.cmdEditCustomFormat.Location = new Point(466, 17);
			this.cmdEditCustomFormat.Name = ResourceStrings.GetString(10625);
			this.cmdEditCustomFormat.Size = new Size(45, 23);
			this.cmdEditCustomFormat.TabIndex = 11;
			this.cmdEditCustomFormat.Text = ResourceStrings.GetString(10736);
			this.cmdEditCustomFormat.UseVisualStyleBackColor = true;
			this.cmdEditCustomFormat.Click += new EventHandler(this.OnChangeCurrentInput);
			// 
			// gbPreview
			// 
			this.gbPreview.Controls.Add(this.numericPreviewNeg);
			this.gbPreview.Controls.Add(this.numericPreview);
			this.gbPreview.Location = new Point(374, 91);
			this.gbPreview.Name = ResourceStrings.GetString(10725);
			this.gbPreview.Size = new Size(206, 67);
			this.gbPreview.TabIndex = 20;
			this.gbPreview.TabStop = false;
			this.gbPreview.Text = ResourceStrings.GetString(10693);
			// 
			// numericPreviewNeg
			// 
			this.numericPreviewNeg.BorderStyle = BorderStyle.None;
			this.numericPreviewNeg.Font = new Font(ResourceStrings.GetString(10698), 10f);
			this.numericPreviewNeg.Location = new Point(9, 44);
			this.numericPreviewNeg.Name = ResourceStrings.GetString(12052);
			this.numericPreviewNeg.Size = new Size(191, 16);
			this.numericPreviewNeg.TabIndex = 14;
			this.numericPreviewNeg.TabStop = false;
			this.numericPreviewNeg.Text = ResourceStrings.GetString(12041);
			this.numericPreviewNeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// numericPreview
			// 
			this.numericPreview.BorderStyle = BorderStyle.None;
			this.numericPreview.Font = new Font(ResourceStrings.GetString(10698), 10f);
			this.numericPreview.Location = new Point(9, 19);
			this.numericPreview.Name = ResourceStrings.GetString(12150);
			this.numericPreview.Size = new Size(191, 16);
			this.numericPreview.TabIndex = 13;
			this.numericPreview.TabStop = false;
			this.numericPreview.Text = ResourceStrings.GetString(11602);
			this.numericPreview.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_OthersCurrencyFormats
			// 
			this.lbl_OthersCurrencyFormats.AutoSize = true;
			this.lbl_OthersCurrencyFormats.Location = new Point(371, 48);
			this.lbl_OthersCurrencyFormats.Name = ResourceStrings.GetString(11585);
			this.lbl_OthersCurrencyFormats.Size = new Size(87, 13);
			this.lbl_OthersCurrencyFormats.TabIndex = 7;
			this.lbl_OthersCurrencyFormats.Text = ResourceStrings.GetString(11700);
			this.lbl_OthersCurrencyFormats.Visible = false;
			// 
			// cbFormat
			// 
			this.cbFormat.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbFormat.FormattingEnabled = true;
			this.cbFormat.Location = new Point(374, 64);
			this.cbFormat.Name = ResourceStrings.GetString(11692);
			this.cbFormat.Size = new Size(206, 21);
			this.cbFormat.TabIndex = 8;
			this.cbFormat.Visible = false;
			this.cbFormat.VisibleChanged += new EventHandler(this.OnCurrencyCodeVisibleChanged);
			this.cbFormat.DrawItem += new DrawItemEventHandler(this.OnCurrencyCodeDrawItem);
			this.cbFormat.SelectedIndexChanged += new EventHandler(this.OnChangeCurrentCulture);
			// 
			// lblCurLocale
			// 
			this.lblCurLocale.AutoSize = true;
			this.lblCurLocale.Location = new Point(371, 7);
			this.lblCurLocale.Name = ResourceStrings.GetString(11650);
			this.lblCurLocale.Size = new Size(42, 13);
			this.lblCurLocale.TabIndex = 5;
			this.lblCurLocale.Text = ResourceStrings.GetString(11765);
			// 
			// cbLocales
			// 
			this.cbLocales.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbLocales.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbLocales.FormattingEnabled = true;
			this.cbLocales.Location = new Point(374, 24);
			this.cbLocales.Name = ResourceStrings.GetString(11748);
			this.cbLocales.Size = new Size(206, 21);
			this.cbLocales.TabIndex = 6;
			this.cbLocales.DrawItem += new DrawItemEventHandler(this.OnCategoryDrawItem);
			this.cbLocales.SelectedIndexChanged += new EventHandler(this.OnChangeCurrentCulture);
			// 
			// lblOtherFormat
			// 
			this.lblOtherFormat.AutoSize = true;
			this.lblOtherFormat.Location = new Point(178, 7);
			this.lblOtherFormat.Name = ResourceStrings.GetString(11737);
			this.lblOtherFormat.Size = new Size(42, 13);
			this.lblOtherFormat.TabIndex = 3;
			this.lblOtherFormat.Text = ResourceStrings.GetString(11721);
			// 
			// lbLegalInputs
			// 
			this.lbLegalInputs.FormattingEnabled = true;
			this.lbLegalInputs.Location = new Point(181, 24);
			this.lbLegalInputs.Name = ResourceStrings.GetString(4644);
			this.lbLegalInputs.Size = new Size(187, 134);
			this.lbLegalInputs.TabIndex = 4;
			this.lbLegalInputs.SelectedIndexChanged += new EventHandler(this.OnChangeCurrentCulture);
			// 
			// lbCategory
			// 
			this.lbCategory.FormattingEnabled = true;
			this.lbCategory.Items.AddRange(new object[] {
				ResourceStrings.GetString(4617),
				ResourceStrings.GetString(4730),
				ResourceStrings.GetString(4708),
				ResourceStrings.GetString(4694),
				ResourceStrings.GetString(4678),
				ResourceStrings.GetString(4790),
				ResourceStrings.GetString(4772),
				ResourceStrings.GetString(4758),
				ResourceStrings.GetString(4749),
				ResourceStrings.GetString(4804)});
			this.lbCategory.Location = new Point(12, 24);
			this.lbCategory.Name = ResourceStrings.GetString(4920);
			this.lbCategory.Size = new Size(162, 134);
			this.lbCategory.TabIndex = 2;
			this.lbCategory.SelectedIndexChanged += new EventHandler(this.OnChangeCurrentCulture);
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Location = new Point(9, 7);
			this.lblCategory.Name = ResourceStrings.GetString(4881);
			this.lblCategory.Size = new Size(52, 13);
			this.lblCategory.TabIndex = 1;
			this.lblCategory.Text = ResourceStrings.GetString(4886);
			// 
			// tabPage5
			// 
			this.tabPage5.BorderStyle = BorderStyle.FixedSingle;
			this.tabPage5.Controls.Add(this.fontList);
			this.tabPage5.Location = new Point(4, 22);
			this.tabPage5.Name = ResourceStrings.GetString(4867);
			this.tabPage5.Size = new Size(588, 220);
			this.tabPage5.TabIndex = 5;
			this.tabPage5.Text = ResourceStrings.GetString(4874);
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// fontList
			// 
			this.fontList.Location = new Point(12, 7);
			this.fontList.Name = ResourceStrings.GetString(4977);
			this.fontList.Size = new Size(567, 202);
			this.fontList.TabIndex = 0;
			// 
			// tabPage2
			// 
			this.tabPage2.BorderStyle = BorderStyle.FixedSingle;
			this.tabPage2.Controls.Add(this.groupBox2);
			this.tabPage2.Controls.Add(this.gbAlignment);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = ResourceStrings.GetString(4989);
			this.tabPage2.Size = new Size(588, 220);
			this.tabPage2.TabIndex = 2;
			this.tabPage2.Text = ResourceStrings.GetString(4964);
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBox1);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.numericUpDown1);
			this.groupBox2.Location = new Point(8, 85);
			this.groupBox2.Name = ResourceStrings.GetString(4974);
			this.groupBox2.Size = new Size(571, 127);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = ResourceStrings.GetString(4952);
			this.groupBox2.Visible = false;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(6, 90);
			this.checkBox1.Name = ResourceStrings.GetString(4933);
			this.checkBox1.Size = new Size(79, 17);
			this.checkBox1.TabIndex = 9;
			this.checkBox1.Text = ResourceStrings.GetString(4943);
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 23);
			this.label1.Name = ResourceStrings.GetString(5053);
			this.label1.Size = new Size(80, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = ResourceStrings.GetString(5029);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new Point(6, 39);
			this.numericUpDown1.Name = ResourceStrings.GetString(5012);
			this.numericUpDown1.Size = new Size(58, 20);
			this.numericUpDown1.TabIndex = 6;
			// 
			// gbAlignment
			// 
			this.gbAlignment.Controls.Add(this.txtIndent);
			this.gbAlignment.Controls.Add(this.wrapText);
			this.gbAlignment.Controls.Add(this.lblIndent);
			this.gbAlignment.Controls.Add(this.cbVAlignment);
			this.gbAlignment.Controls.Add(this.lblVAlignment);
			this.gbAlignment.Controls.Add(this.cbHAlignment);
			this.gbAlignment.Controls.Add(this.lblHorrAlignment);
			this.gbAlignment.Location = new Point(8, 4);
			this.gbAlignment.Name = ResourceStrings.GetString(4992);
			this.gbAlignment.Size = new Size(571, 208);
			this.gbAlignment.TabIndex = 0;
			this.gbAlignment.TabStop = false;
			this.gbAlignment.Text = ResourceStrings.GetString(5002);
			// 
			// txtIndent
			// 
			this.txtIndent.Location = new Point(264, 37);
			this.txtIndent.Name = ResourceStrings.GetString(5114);
			this.txtIndent.Size = new Size(82, 20);
			this.txtIndent.TabIndex = 5;
			this.txtIndent.TextChanged += new EventHandler(this.OnIndentChanged);
			this.txtIndent.Leave += new EventHandler(this.OnIndentGotFocus);
			// 
			// wrapText
			// 
			this.wrapText.AutoSize = true;
			this.wrapText.Location = new Point(352, 39);
			this.wrapText.Name = ResourceStrings.GetString(5092);
			this.wrapText.Size = new Size(72, 17);
			this.wrapText.TabIndex = 6;
			this.wrapText.Text = ResourceStrings.GetString(5100);
			this.wrapText.ThreeState = true;
			this.wrapText.UseVisualStyleBackColor = true;
			this.wrapText.CheckStateChanged += new EventHandler(this.OnWrapTextChanged);
			// 
			// lblIndent
			// 
			this.lblIndent.AutoSize = true;
			this.lblIndent.Location = new Point(261, 21);
			this.lblIndent.Name = ResourceStrings.GetString(5081);
			this.lblIndent.Size = new Size(37, 13);
			this.lblIndent.TabIndex = 4;
			this.lblIndent.Text = ResourceStrings.GetString(5057);
			// 
			// cbVAlignment
			// 
			this.cbVAlignment.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbVAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbVAlignment.FormattingEnabled = true;
			this.cbVAlignment.Location = new Point(137, 37);
			this.cbVAlignment.Name = ResourceStrings.GetString(5065);
			this.cbVAlignment.Size = new Size(121, 21);
			this.cbVAlignment.TabIndex = 3;
			this.cbVAlignment.DrawItem += new DrawItemEventHandler(this.OnVAlignmentDrawItem);
			this.cbVAlignment.SelectedIndexChanged += new EventHandler(this.OnHAlignmentChanged);
			// 
			// lblVAlignment
			// 
			this.lblVAlignment.AutoSize = true;
			this.lblVAlignment.Location = new Point(134, 21);
			this.lblVAlignment.Name = ResourceStrings.GetString(4149);
			this.lblVAlignment.Size = new Size(67, 13);
			this.lblVAlignment.TabIndex = 2;
			this.lblVAlignment.Text = ResourceStrings.GetString(4154);
			// 
			// cbHAlignment
			// 
			this.cbHAlignment.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbHAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbHAlignment.FormattingEnabled = true;
			this.cbHAlignment.Location = new Point(10, 37);
			this.cbHAlignment.Name = ResourceStrings.GetString(4138);
			this.cbHAlignment.Size = new Size(121, 21);
			this.cbHAlignment.TabIndex = 1;
			this.cbHAlignment.DrawItem += new DrawItemEventHandler(this.OnVAlignmentDrawItem);
			this.cbHAlignment.SelectedIndexChanged += new EventHandler(this.OnHAlignmentChanged);
			// 
			// lblHorrAlignment
			// 
			this.lblHorrAlignment.AutoSize = true;
			this.lblHorrAlignment.Location = new Point(7, 21);
			this.lblHorrAlignment.Name = ResourceStrings.GetString(4120);
			this.lblHorrAlignment.Size = new Size(79, 13);
			this.lblHorrAlignment.TabIndex = 0;
			this.lblHorrAlignment.Text = ResourceStrings.GetString(4097);
			// 
			// tabPage3
			// 
			this.tabPage3.BorderStyle = BorderStyle.FixedSingle;
			this.tabPage3.Controls.Add(this.groupBox3);
			this.tabPage3.Controls.Add(this.txtThickness);
			this.tabPage3.Controls.Add(this.gbPadding);
			this.tabPage3.Controls.Add(this.cbColor);
			this.tabPage3.Controls.Add(this.lblPreferenceColor);
			this.tabPage3.Controls.Add(this.lblBorderThickness);
			this.tabPage3.Controls.Add(this.cbStyle);
			this.tabPage3.Controls.Add(this.lblBorderStyle);
			this.tabPage3.Controls.Add(this.gbBorder);
			this.tabPage3.Location = new Point(4, 22);
			this.tabPage3.Name = ResourceStrings.GetString(4211);
			this.tabPage3.Size = new Size(588, 220);
			this.tabPage3.TabIndex = 3;
			this.tabPage3.Text = ResourceStrings.GetString(4218);
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.rbBorderAll);
			this.groupBox3.Controls.Add(this.rbBorderDiags);
			this.groupBox3.Controls.Add(this.rbBorderTopBottom);
			this.groupBox3.Controls.Add(this.rbBorderLeftRight);
			this.groupBox3.Controls.Add(this.rbBorderOutline);
			this.groupBox3.Controls.Add(this.rbBorderNone);
			this.groupBox3.Location = new Point(208, 3);
			this.groupBox3.Name = ResourceStrings.GetString(4194);
			this.groupBox3.Size = new Size(158, 52);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = ResourceStrings.GetString(4207);
			// 
			// rbBorderAll
			// 
			this.rbBorderAll.Appearance = Appearance.Button;
			this.rbBorderAll.BackgroundImage = Properties.Resources.BitmapResource02;
			this.rbBorderAll.FlatStyle = FlatStyle.Popup;
			this.rbBorderAll.Location = new Point(131, 19);
			this.rbBorderAll.Name = ResourceStrings.GetString(4182);
			this.rbBorderAll.Size = new Size(23, 23);
			this.rbBorderAll.TabIndex = 5;
			this.rbBorderAll.TabStop = true;
			this.rbBorderAll.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.rbBorderAll, ResourceStrings.GetString(4163));
			this.rbBorderAll.UseVisualStyleBackColor = true;
			// 
			// rbBorderDiags
			// 
			this.rbBorderDiags.Appearance = Appearance.Button;
			this.rbBorderDiags.BackgroundImage = Properties.Resources.BitmapResource05;
			this.rbBorderDiags.FlatStyle = FlatStyle.Popup;
			this.rbBorderDiags.Location = new Point(106, 19);
			this.rbBorderDiags.Name = ResourceStrings.GetString(4175);
			this.rbBorderDiags.Size = new Size(23, 23);
			this.rbBorderDiags.TabIndex = 4;
			this.rbBorderDiags.TabStop = true;
			this.rbBorderDiags.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.rbBorderDiags, ResourceStrings.GetString(4280));
			this.rbBorderDiags.UseVisualStyleBackColor = true;
			// 
			// rbBorderTopBottom
			// 
			this.rbBorderTopBottom.Appearance = Appearance.Button;
			this.rbBorderTopBottom.BackgroundImage = Properties.Resources.BitmapResource08;
			this.rbBorderTopBottom.FlatStyle = FlatStyle.Popup;
			this.rbBorderTopBottom.Location = new Point(81, 19);
			this.rbBorderTopBottom.Name = ResourceStrings.GetString(4265);
			this.rbBorderTopBottom.Size = new Size(23, 23);
			this.rbBorderTopBottom.TabIndex = 3;
			this.rbBorderTopBottom.TabStop = true;
			this.rbBorderTopBottom.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.rbBorderTopBottom, ResourceStrings.GetString(4242));
			this.rbBorderTopBottom.UseVisualStyleBackColor = true;
			// 
			// rbBorderLeftRight
			// 
			this.rbBorderLeftRight.Appearance = Appearance.Button;
			this.rbBorderLeftRight.BackgroundImage = Properties.Resources.BitmapResource16;
			this.rbBorderLeftRight.FlatStyle = FlatStyle.Popup;
			this.rbBorderLeftRight.Location = new Point(56, 19);
			this.rbBorderLeftRight.Name = ResourceStrings.GetString(4231);
			this.rbBorderLeftRight.Size = new Size(23, 23);
			this.rbBorderLeftRight.TabIndex = 2;
			this.rbBorderLeftRight.TabStop = true;
			this.rbBorderLeftRight.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.rbBorderLeftRight, ResourceStrings.GetString(4336));
			this.rbBorderLeftRight.UseVisualStyleBackColor = true;
			// 
			// rbBorderOutline
			// 
			this.rbBorderOutline.Appearance = Appearance.Button;
			this.rbBorderOutline.BackgroundImage = Properties.Resources.BitmapResource14;
			this.rbBorderOutline.FlatStyle = FlatStyle.Popup;
			this.rbBorderOutline.Location = new Point(31, 19);
			this.rbBorderOutline.Name = ResourceStrings.GetString(4323);
			this.rbBorderOutline.Size = new Size(23, 23);
			this.rbBorderOutline.TabIndex = 1;
			this.rbBorderOutline.TabStop = true;
			this.rbBorderOutline.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.rbBorderOutline, ResourceStrings.GetString(4332));
			this.rbBorderOutline.UseVisualStyleBackColor = true;
			// 
			// rbBorderNone
			// 
			this.rbBorderNone.Appearance = Appearance.Button;
			this.rbBorderNone.BackgroundImage = Properties.Resources.BitmapResource10;
			this.rbBorderNone.FlatStyle = FlatStyle.Popup;
			this.rbBorderNone.Location = new Point(6, 19);
			this.rbBorderNone.Name = ResourceStrings.GetString(4308);
			this.rbBorderNone.Size = new Size(23, 23);
			this.rbBorderNone.TabIndex = 0;
			this.rbBorderNone.TabStop = true;
			this.rbBorderNone.TextAlign = ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.rbBorderNone, ResourceStrings.GetString(4289));
			this.rbBorderNone.UseVisualStyleBackColor = true;
			// 
			// txtThickness
			// 
			this.txtThickness.Location = new Point(208, 123);
			this.txtThickness.Name = ResourceStrings.GetString(4303);
			this.txtThickness.Size = new Size(158, 20);
			this.txtThickness.TabIndex = 5;
			this.txtThickness.TextChanged += new EventHandler(this.OnChangeLine);
			// 
			// gbPadding
			// 
			this.gbPadding.Controls.Add(this.txtBottomPadding);
			this.gbPadding.Controls.Add(this.txtTopPadding);
			this.gbPadding.Controls.Add(this.txtBorderRightPadding);
			this.gbPadding.Controls.Add(this.txtLeftPadding);
			this.gbPadding.Controls.Add(this.checkBoxUniformPadding);
			this.gbPadding.Controls.Add(this.lblBottomPadding);
			this.gbPadding.Controls.Add(this.lblTopPadding);
			this.gbPadding.Controls.Add(this.lblRightPadding);
			this.gbPadding.Controls.Add(this.lblLeftPadding);
			this.gbPadding.Location = new Point(372, 3);
			this.gbPadding.Name = ResourceStrings.GetString(4413);
			this.gbPadding.Size = new Size(207, 209);
			this.gbPadding.TabIndex = 8;
			this.gbPadding.TabStop = false;
			this.gbPadding.Text = ResourceStrings.GetString(4391);
			// 
			// txtBottomPadding
			// 
			this.txtBottomPadding.Location = new Point(9, 149);
			this.txtBottomPadding.Name = ResourceStrings.GetString(4398);
			this.txtBottomPadding.Size = new Size(192, 20);
			this.txtBottomPadding.TabIndex = 8;
			this.txtBottomPadding.TextChanged += new EventHandler(this.OnPaddingTextChanged);
			this.txtBottomPadding.Leave += new EventHandler(this.ResetPaddingFields);
			// 
			// txtTopPadding
			// 
			this.txtTopPadding.Location = new Point(9, 110);
			this.txtTopPadding.Name = ResourceStrings.GetString(4353);
			this.txtTopPadding.Size = new Size(192, 20);
			this.txtTopPadding.TabIndex = 6;
			this.txtTopPadding.TextChanged += new EventHandler(this.OnPaddingTextChanged);
			this.txtTopPadding.Leave += new EventHandler(this.ResetPaddingFields);
			// 
			// txtBorderRightPadding
			// 
			this.txtBorderRightPadding.Location = new Point(9, 71);
			this.txtBorderRightPadding.Name = ResourceStrings.GetString(4367);
			this.txtBorderRightPadding.Size = new Size(192, 20);
			this.txtBorderRightPadding.TabIndex = 4;
			this.txtBorderRightPadding.TextChanged += new EventHandler(this.OnPaddingTextChanged);
			this.txtBorderRightPadding.Leave += new EventHandler(this.ResetPaddingFields);
			// 
			// txtLeftPadding
			// 
			this.txtLeftPadding.Location = new Point(9, 32);
			this.txtLeftPadding.Name = ResourceStrings.GetString(4479);
			this.txtLeftPadding.Size = new Size(192, 20);
			this.txtLeftPadding.TabIndex = 2;
			this.txtLeftPadding.TextChanged += new EventHandler(this.OnPaddingTextChanged);
			this.txtLeftPadding.Leave += new EventHandler(this.ResetPaddingFields);
			// 
			// checkBoxUniformPadding
			// 
			this.checkBoxUniformPadding.AutoSize = true;
			this.checkBoxUniformPadding.Checked = true;
			this.checkBoxUniformPadding.CheckState = CheckState.Checked;
			this.checkBoxUniformPadding.Location = new Point(9, 175);
			this.checkBoxUniformPadding.Name = ResourceStrings.GetString(4460);
			this.checkBoxUniformPadding.Size = new Size(84, 17);
			this.checkBoxUniformPadding.TabIndex = 9;
			this.checkBoxUniformPadding.Text = ResourceStrings.GetString(4445);
			this.checkBoxUniformPadding.UseVisualStyleBackColor = true;
			// 
			// lblBottomPadding
			// 
			this.lblBottomPadding.AutoSize = true;
			this.lblBottomPadding.Location = new Point(6, 133);
			this.lblBottomPadding.Name = ResourceStrings.GetString(4424);
			this.lblBottomPadding.Size = new Size(40, 13);
			this.lblBottomPadding.TabIndex = 7;
			this.lblBottomPadding.Text = ResourceStrings.GetString(4528);
			// 
			// lblTopPadding
			// 
			this.lblTopPadding.AutoSize = true;
			this.lblTopPadding.Location = new Point(6, 94);
			this.lblTopPadding.Name = ResourceStrings.GetString(4536);
			this.lblTopPadding.Size = new Size(26, 13);
			this.lblTopPadding.TabIndex = 5;
			this.lblTopPadding.Text = ResourceStrings.GetString(4512);
			// 
			// lblRightPadding
			// 
			this.lblRightPadding.AutoSize = true;
			this.lblRightPadding.Location = new Point(6, 55);
			this.lblRightPadding.Name = ResourceStrings.GetString(4519);
			this.lblRightPadding.Size = new Size(32, 13);
			this.lblRightPadding.TabIndex = 3;
			this.lblRightPadding.Text = ResourceStrings.GetString(4509);
			// 
			// lblLeftPadding
			// 
			this.lblLeftPadding.AutoSize = true;
			this.lblLeftPadding.Location = new Point(6, 16);
			this.lblLeftPadding.Name = ResourceStrings.GetString(4494);
			this.lblLeftPadding.Size = new Size(25, 13);
			this.lblLeftPadding.TabIndex = 1;
			this.lblLeftPadding.Text = ResourceStrings.GetString(4580);
			// 
			// cbColor
			// 
			this.cbColor.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbColor.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbColor.FormattingEnabled = true;
			this.cbColor.ItemHeight = 20;
			this.cbColor.Location = new Point(208, 162);
			this.cbColor.Name = ResourceStrings.GetString(4566);
			this.cbColor.Size = new Size(158, 26);
			this.cbColor.TabIndex = 7;
			this.cbColor.DrawItem += new DrawItemEventHandler(this.OnColorDrawItem);
			this.cbColor.SelectedIndexChanged += new EventHandler(this.OnChangeLine);
			// 
			// lblPreferenceColor
			// 
			this.lblPreferenceColor.AutoSize = true;
			this.lblPreferenceColor.Location = new Point(205, 146);
			this.lblPreferenceColor.Name = ResourceStrings.GetString(5685);
			this.lblPreferenceColor.Size = new Size(31, 13);
			this.lblPreferenceColor.TabIndex = 6;
			this.lblPreferenceColor.Text = ResourceStrings.GetString(5672);
			// 
			// lblBorderThickness
			// 
			this.lblBorderThickness.AutoSize = true;
			this.lblBorderThickness.Location = new Point(205, 107);
			this.lblBorderThickness.Name = ResourceStrings.GetString(5660);
			this.lblBorderThickness.Size = new Size(27, 13);
			this.lblBorderThickness.TabIndex = 4;
			this.lblBorderThickness.Text = ResourceStrings.GetString(5636);
			// 
			// cbStyle
			// 
			this.cbStyle.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStyle.FormattingEnabled = true;
			this.cbStyle.ItemHeight = 20;
			this.cbStyle.Location = new Point(208, 78);
			this.cbStyle.Name = ResourceStrings.GetString(5752);
			this.cbStyle.Size = new Size(158, 26);
			this.cbStyle.TabIndex = 3;
			this.cbStyle.DrawItem += new DrawItemEventHandler(this.OnStyleDrawItem);
			this.cbStyle.SelectedIndexChanged += new EventHandler(this.OnChangeLine);
			// 
			// lblBorderStyle
			// 
			this.lblBorderStyle.AutoSize = true;
			this.lblBorderStyle.Location = new Point(205, 62);
			this.lblBorderStyle.Name = ResourceStrings.GetString(5735);
			this.lblBorderStyle.Size = new Size(30, 13);
			this.lblBorderStyle.TabIndex = 2;
			this.lblBorderStyle.Text = ResourceStrings.GetString(5725);
			// 
			// gbBorder
			// 
			this.gbBorder.Controls.Add(this.button4);
			this.gbBorder.Controls.Add(this.button3);
			this.gbBorder.Controls.Add(this.chBorderTop);
			this.gbBorder.Controls.Add(this.chBorderDown);
			this.gbBorder.Controls.Add(this.fBorderPreview);
			this.gbBorder.Controls.Add(this.chBorderUp);
			this.gbBorder.Controls.Add(this.chBorderBottom);
			this.gbBorder.Controls.Add(this.chBorderRight);
			this.gbBorder.Controls.Add(this.chBorderLeft);
			this.gbBorder.Location = new Point(7, 3);
			this.gbBorder.Name = ResourceStrings.GetString(5809);
			this.gbBorder.Size = new Size(195, 209);
			this.gbBorder.TabIndex = 1;
			this.gbBorder.TabStop = false;
			this.gbBorder.Text = ResourceStrings.GetString(5793);
			// 
			// button4
			// 
			this.button4.Location = new Point(97, 175);
			this.button4.Name = ResourceStrings.GetString(5780);
			this.button4.Size = new Size(88, 23);
			this.button4.TabIndex = 9;
			this.button4.Text = ResourceStrings.GetString(5765);
			this.toolTip1.SetToolTip(this.button4, ResourceStrings.GetString(5886));
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new EventHandler(this.OnBorderApplyClick);
			// 
			// button3
			// 
			this.button3.Location = new Point(6, 175);
			this.button3.Name = ResourceStrings.GetString(5824);
			this.button3.Size = new Size(88, 23);
			this.button3.TabIndex = 8;
			this.button3.Text = ResourceStrings.GetString(5950);
			this.toolTip1.SetToolTip(this.button3, ResourceStrings.GetString(5934));
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new EventHandler(this.OnBorderAllClick);
			// 
			// chBorderTop
			// 
			this.chBorderTop.Appearance = Appearance.Button;
			this.chBorderTop.BackgroundImage = Properties.Resources.BitmapResource15;
			this.chBorderTop.FlatStyle = FlatStyle.Popup;
			this.chBorderTop.Location = new Point(7, 19);
			this.chBorderTop.Name = ResourceStrings.GetString(6002);
			this.chBorderTop.Size = new Size(23, 23);
			this.chBorderTop.TabIndex = 1;
			this.chBorderTop.Tag = ResourceStrings.GetString(5991);
			this.toolTip1.SetToolTip(this.chBorderTop, ResourceStrings.GetString(5976));
			this.chBorderTop.UseVisualStyleBackColor = true;
			this.chBorderTop.CheckedChanged += new EventHandler(this.OnChangeBorderLinePreset);
			// 
			// chBorderDown
			// 
			this.chBorderDown.Appearance = Appearance.Button;
			this.chBorderDown.BackgroundImage = Properties.Resources.BitmapResource11;
			this.chBorderDown.FlatStyle = FlatStyle.Popup;
			this.chBorderDown.Location = new Point(161, 145);
			this.chBorderDown.Name = ResourceStrings.GetString(6073);
			this.chBorderDown.Size = new Size(23, 23);
			this.chBorderDown.TabIndex = 5;
			this.chBorderDown.Tag = ResourceStrings.GetString(6061);
			this.toolTip1.SetToolTip(this.chBorderDown, ResourceStrings.GetString(6016));
			this.chBorderDown.UseVisualStyleBackColor = true;
			this.chBorderDown.CheckedChanged += new EventHandler(this.OnChangeBorderLinePreset);
			// 
			// fBorderPreview
			// 
			this.fBorderPreview.BackColor = Color.White;
			this.fBorderPreview.BorderStyle = BorderStyle.FixedSingle;
			this.fBorderPreview.Location = new Point(35, 19);
			this.fBorderPreview.Name = ResourceStrings.GetString(6117);
			this.fBorderPreview.Size = new Size(120, 120);
			this.fBorderPreview.TabIndex = 7;
			this.fBorderPreview.TabStop = true;
			this.fBorderPreview.Paint += new PaintEventHandler(this.OnBorderPaint);
			this.fBorderPreview.MouseClick += new MouseEventHandler(this.OnBorderPreviewClick);
			// 
			// chBorderUp
			// 
			this.chBorderUp.Appearance = Appearance.Button;
			this.chBorderUp.BackgroundImage = Properties.Resources.BitmapResource13;
			this.chBorderUp.FlatStyle = FlatStyle.Popup;
			this.chBorderUp.Location = new Point(7, 145);
			this.chBorderUp.Name = ResourceStrings.GetString(6110);
			this.chBorderUp.Size = new Size(23, 23);
			this.chBorderUp.TabIndex = 6;
			this.chBorderUp.Tag = ResourceStrings.GetString(5172);
			this.toolTip1.SetToolTip(this.chBorderUp, ResourceStrings.GetString(5164));
			this.chBorderUp.UseVisualStyleBackColor = true;
			this.chBorderUp.CheckedChanged += new EventHandler(this.OnChangeBorderLinePreset);
			// 
			// chBorderBottom
			// 
			this.chBorderBottom.Appearance = Appearance.Button;
			this.chBorderBottom.BackgroundImage = Properties.Resources.BitmapResource03;
			this.chBorderBottom.FlatStyle = FlatStyle.Popup;
			this.chBorderBottom.Location = new Point(7, 116);
			this.chBorderBottom.Name = ResourceStrings.GetString(5135);
			this.chBorderBottom.Size = new Size(23, 23);
			this.chBorderBottom.TabIndex = 2;
			this.chBorderBottom.Tag = ResourceStrings.GetString(5223);
			this.toolTip1.SetToolTip(this.chBorderBottom, ResourceStrings.GetString(5211));
			this.chBorderBottom.UseVisualStyleBackColor = true;
			this.chBorderBottom.CheckedChanged += new EventHandler(this.OnChangeBorderLinePreset);
			// 
			// chBorderRight
			// 
			this.chBorderRight.Appearance = Appearance.Button;
			this.chBorderRight.BackgroundImage = Properties.Resources.BitmapResource12;
			this.chBorderRight.FlatStyle = FlatStyle.Popup;
			this.chBorderRight.Location = new Point(132, 145);
			this.chBorderRight.Name = ResourceStrings.GetString(5300);
			this.chBorderRight.Size = new Size(23, 23);
			this.chBorderRight.TabIndex = 4;
			this.chBorderRight.Tag = ResourceStrings.GetString(5290);
			this.toolTip1.SetToolTip(this.chBorderRight, ResourceStrings.GetString(5275));
			this.chBorderRight.UseVisualStyleBackColor = true;
			this.chBorderRight.CheckedChanged += new EventHandler(this.OnChangeBorderLinePreset);
			// 
			// chBorderLeft
			// 
			this.chBorderLeft.Appearance = Appearance.Button;
			this.chBorderLeft.BackgroundImage = Properties.Resources.BitmapResource09;
			this.chBorderLeft.FlatStyle = FlatStyle.Popup;
			this.chBorderLeft.Location = new Point(35, 145);
			this.chBorderLeft.Name = ResourceStrings.GetString(5371);
			this.chBorderLeft.Size = new Size(23, 23);
			this.chBorderLeft.TabIndex = 3;
			this.chBorderLeft.Tag = ResourceStrings.GetString(5359);
			this.toolTip1.SetToolTip(this.chBorderLeft, ResourceStrings.GetString(5318));
			this.chBorderLeft.UseVisualStyleBackColor = true;
			this.chBorderLeft.CheckedChanged += new EventHandler(this.OnChangeBorderLinePreset);
			// 
			// tabPage4
			// 
			this.tabPage4.BorderStyle = BorderStyle.FixedSingle;
			this.tabPage4.Controls.Add(this.gbFillType);
			this.tabPage4.Controls.Add(this.panelContainingImportantBGControls);
			this.tabPage4.Location = new Point(4, 22);
			this.tabPage4.Name = ResourceStrings.GetString(5415);
			this.tabPage4.Padding = new Padding(3);
			this.tabPage4.Size = new Size(588, 220);
			this.tabPage4.TabIndex = 4;
			this.tabPage4.Text = ResourceStrings.GetString(5383);
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// gbFillType
			// 
			this.gbFillType.Controls.Add(this.rbNoFill);
			this.gbFillType.Controls.Add(this.rbBgRadial);
			this.gbFillType.Controls.Add(this.rbBgPattern);
			this.gbFillType.Controls.Add(this.rbBgGradient);
			this.gbFillType.Controls.Add(this.rbBgSolid);
			this.gbFillType.Location = new Point(8, 7);
			this.gbFillType.Name = ResourceStrings.GetString(5498);
			this.gbFillType.Size = new Size(120, 132);
			this.gbFillType.TabIndex = 0;
			this.gbFillType.TabStop = false;
			this.gbFillType.Text = ResourceStrings.GetString(5487);
			// 
			// rbNoFill
			// 
			this.rbNoFill.AutoSize = true;
			this.rbNoFill.Location = new Point(6, 19);
			this.rbNoFill.Name = ResourceStrings.GetString(5440);
			this.rbNoFill.Size = new Size(72, 17);
			this.rbNoFill.TabIndex = 0;
			this.rbNoFill.Text = ResourceStrings.GetString(5554);
			this.rbNoFill.UseVisualStyleBackColor = true;
			this.rbNoFill.CheckedChanged += new EventHandler(this.OnGradientChanged);
			// 
			// rbBgRadial
			// 
			this.rbBgRadial.AutoSize = true;
			this.rbBgRadial.Location = new Point(6, 111);
			this.rbBgRadial.Name = ResourceStrings.GetString(5549);
			this.rbBgRadial.Size = new Size(88, 17);
			this.rbBgRadial.TabIndex = 4;
			this.rbBgRadial.Text = ResourceStrings.GetString(5504);
			this.rbBgRadial.UseVisualStyleBackColor = true;
			this.rbBgRadial.CheckedChanged += new EventHandler(this.FormatGroup_CheckedChanged);
			// 
			// rbBgPattern
			// 
			this.rbBgPattern.AutoSize = true;
			this.rbBgPattern.Location = new Point(6, 88);
			this.rbBgPattern.Name = ResourceStrings.GetString(5624);
			this.rbBgPattern.Size = new Size(54, 17);
			this.rbBgPattern.TabIndex = 3;
			this.rbBgPattern.Text = ResourceStrings.GetString(5610);
			this.rbBgPattern.UseVisualStyleBackColor = true;
			this.rbBgPattern.CheckedChanged += new EventHandler(this.FormatGroup_CheckedChanged);
			// 
			// rbBgGradient
			// 
			this.rbBgGradient.AutoSize = true;
			this.rbBgGradient.Location = new Point(6, 65);
			this.rbBgGradient.Name = ResourceStrings.GetString(5595);
			this.rbBgGradient.Size = new Size(95, 17);
			this.rbBgGradient.TabIndex = 2;
			this.rbBgGradient.Text = ResourceStrings.GetString(6704);
			this.rbBgGradient.UseVisualStyleBackColor = true;
			this.rbBgGradient.CheckedChanged += new EventHandler(this.FormatGroup_CheckedChanged);
			// 
			// rbBgSolid
			// 
			this.rbBgSolid.AutoSize = true;
			this.rbBgSolid.Location = new Point(6, 42);
			this.rbBgSolid.Name = ResourceStrings.GetString(6702);
			this.rbBgSolid.Size = new Size(48, 17);
			this.rbBgSolid.TabIndex = 1;
			this.rbBgSolid.Text = ResourceStrings.GetString(6686);
			this.rbBgSolid.UseVisualStyleBackColor = true;
			this.rbBgSolid.CheckedChanged += new EventHandler(this.FormatGroup_CheckedChanged);
			// 
			// panelContainingImportantBGControls
			// 
			this.panelContainingImportantBGControls.Controls.Add(this.ddbgPattern);
			this.panelContainingImportantBGControls.Controls.Add(this.radialBgTip);
			this.panelContainingImportantBGControls.Controls.Add(this.gbBrushPreview);
			this.panelContainingImportantBGControls.Controls.Add(this.lblPattern);
			this.panelContainingImportantBGControls.Controls.Add(this.cbColor0);
			this.panelContainingImportantBGControls.Controls.Add(this.lblColor0);
			this.panelContainingImportantBGControls.Controls.Add(this.lgbgAngle);
			this.panelContainingImportantBGControls.Controls.Add(this.lblColor1);
			this.panelContainingImportantBGControls.Controls.Add(this.cbColor1);
			this.panelContainingImportantBGControls.Controls.Add(this.lblLGAngle);
			this.panelContainingImportantBGControls.Location = new Point(128, -1);
			this.panelContainingImportantBGControls.Name = ResourceStrings.GetString(6669);
			this.panelContainingImportantBGControls.Size = new Size(459, 220);
			this.panelContainingImportantBGControls.TabIndex = 15;
			// 
			// ddbgPattern
			// 
			this.ddbgPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.ddbgPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ddbgPattern.DropDownWidth = 180;
			this.ddbgPattern.FormattingEnabled = true;
			this.ddbgPattern.ItemHeight = 20;
			this.ddbgPattern.Location = new Point(7, 114);
			this.ddbgPattern.Name = ResourceStrings.GetString(6759);
			this.ddbgPattern.Size = new Size(121, 26);
			this.ddbgPattern.TabIndex = 12;
			this.ddbgPattern.Visible = false;
			this.ddbgPattern.DrawItem += new DrawItemEventHandler(this.OnPatternDrawItem);
			this.ddbgPattern.SelectedIndexChanged += new EventHandler(this.OnGradientChanged);
			// 
			// radialBgTip
			// 
			this.radialBgTip.AutoSize = true;
			this.radialBgTip.Location = new Point(138, 143);
			this.radialBgTip.Name = ResourceStrings.GetString(6751);
			this.radialBgTip.Size = new Size(272, 13);
			this.radialBgTip.TabIndex = 14;
			this.radialBgTip.Text = ResourceStrings.GetString(6834);
			this.radialBgTip.Visible = false;
			// 
			// gbBrushPreview
			// 
			this.gbBrushPreview.Controls.Add(this.fBrush);
			this.gbBrushPreview.Location = new Point(134, 5);
			this.gbBrushPreview.Name = ResourceStrings.GetString(6905);
			this.gbBrushPreview.Size = new Size(318, 135);
			this.gbBrushPreview.TabIndex = 1;
			this.gbBrushPreview.TabStop = false;
			this.gbBrushPreview.Text = ResourceStrings.GetString(10693);
			// 
			// fBrush
			// 
			this.fBrush.BorderStyle = BorderStyle.FixedSingle;
			this.fBrush.Location = new Point(7, 21);
			this.fBrush.Name = ResourceStrings.GetString(6893);
			this.fBrush.Size = new Size(305, 108);
			this.fBrush.TabIndex = 0;
			this.fBrush.Paint += new PaintEventHandler(this.OnRadialDraw);
			this.fBrush.MouseClick += new MouseEventHandler(this.OnRadialImageMove);
			// 
			// lblPattern
			// 
			this.lblPattern.AutoSize = true;
			this.lblPattern.Location = new Point(6, 100);
			this.lblPattern.Name = ResourceStrings.GetString(6854);
			this.lblPattern.Size = new Size(60, 13);
			this.lblPattern.TabIndex = 11;
			this.lblPattern.Text = ResourceStrings.GetString(6974);
			this.lblPattern.Visible = false;
			// 
			// cbColor0
			// 
			this.cbColor0.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbColor0.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbColor0.FormattingEnabled = true;
			this.cbColor0.ItemHeight = 20;
			this.cbColor0.Location = new Point(7, 24);
			this.cbColor0.Name = ResourceStrings.GetString(6957);
			this.cbColor0.Size = new Size(121, 26);
			this.cbColor0.TabIndex = 2;
			this.cbColor0.DrawItem += new DrawItemEventHandler(this.OnColorDrawItem);
			this.cbColor0.SelectedIndexChanged += new EventHandler(this.OnGradientChanged);
			// 
			// lblColor0
			// 
			this.lblColor0.AutoSize = true;
			this.lblColor0.Location = new Point(6, 8);
			this.lblColor0.Name = ResourceStrings.GetString(6924);
			this.lblColor0.Size = new Size(31, 13);
			this.lblColor0.TabIndex = 1;
			this.lblColor0.Text = ResourceStrings.GetString(5672);
			// 
			// lgbgAngle
			// 
			this.lgbgAngle.Location = new Point(7, 115);
			this.lgbgAngle.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
			this.lgbgAngle.Name = ResourceStrings.GetString(7030);
			this.lgbgAngle.Size = new Size(121, 20);
			this.lgbgAngle.TabIndex = 6;
			this.lgbgAngle.Visible = false;
			this.lgbgAngle.ValueChanged += new EventHandler(this.OnGradientChanged);
			// 
			// lblColor1
			// 
			this.lblColor1.AutoSize = true;
			this.lblColor1.Location = new Point(6, 54);
			this.lblColor1.Name = ResourceStrings.GetString(7017);
			this.lblColor1.Size = new Size(40, 13);
			this.lblColor1.TabIndex = 3;
			this.lblColor1.Text = ResourceStrings.GetString(6995);
			this.lblColor1.Visible = false;
			// 
			// cbColor1
			// 
			this.cbColor1.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbColor1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbColor1.FormattingEnabled = true;
			this.cbColor1.ItemHeight = 20;
			this.cbColor1.Location = new Point(7, 70);
			this.cbColor1.Name = ResourceStrings.GetString(7002);
			this.cbColor1.Size = new Size(121, 26);
			this.cbColor1.TabIndex = 4;
			this.cbColor1.Visible = false;
			this.cbColor1.DrawItem += new DrawItemEventHandler(this.OnColorDrawItem);
			this.cbColor1.SelectedIndexChanged += new EventHandler(this.OnGradientChanged);
			// 
			// lblLGAngle
			// 
			this.lblLGAngle.AutoSize = true;
			this.lblLGAngle.Location = new Point(6, 99);
			this.lblLGAngle.Name = ResourceStrings.GetString(6990);
			this.lblLGAngle.Size = new Size(34, 13);
			this.lblLGAngle.TabIndex = 5;
			this.lblLGAngle.Text = ResourceStrings.GetString(7097);
			this.lblLGAngle.Visible = false;
			// 
			// openDialog1
			// 
			this.openDialog1.Filter = ResourceStrings.GetString(7102);
			this.openDialog1.FilterIndex = 3;
			this.openDialog1.Title = ResourceStrings.GetString(7127);
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(347, 10);
			this.okButton.Name = ResourceStrings.GetString(7111);
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = ResourceStrings.GetString(7117);
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(428, 10);
			this.cancelButton.Name = ResourceStrings.GetString(7118);
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = ResourceStrings.GetString(6200);
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.resetButton);
			this.panel1.Controls.Add(this.cancelButton);
			this.panel1.Controls.Add(this.okButton);
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Location = new Point(0, 246);
			this.panel1.Name = ResourceStrings.GetString(6177);
			this.panel1.Size = new Size(596, 45);
			this.panel1.TabIndex = 1;
			// 
			// resetButton
			// 
			this.resetButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.resetButton.Location = new Point(509, 10);
			this.resetButton.Name = ResourceStrings.GetString(6182);
			this.resetButton.Size = new Size(75, 23);
			this.resetButton.TabIndex = 2;
			this.resetButton.Text = ResourceStrings.GetString(6161);
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new EventHandler(this.OnResetSettings);
			// 
			// FormatForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(596, 291);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ResourceStrings.GetString(6166);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = ResourceStrings.GetString(6147);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.gbCurrentFormat.ResumeLayout(false);
			this.gbCurrentFormat.PerformLayout();
			this.gbPreview.ResumeLayout(false);
			this.gbPreview.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((ISupportInitialize)this.numericUpDown1).EndInit();
			this.gbAlignment.ResumeLayout(false);
			this.gbAlignment.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.gbPadding.ResumeLayout(false);
			this.gbPadding.PerformLayout();
			this.gbBorder.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.gbFillType.ResumeLayout(false);
			this.gbFillType.PerformLayout();
			this.panelContainingImportantBGControls.ResumeLayout(false);
			this.panelContainingImportantBGControls.PerformLayout();
			this.gbBrushPreview.ResumeLayout(false);
			((ISupportInitialize)this.lgbgAngle).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// True while txtDateFormat is editable; OnChangeCurrentInput switches it each time it
		/// runs.
		/// </summary>
		private bool customInputMode;
		private Workbook workbook;
		/// <summary>
		/// Lines enabled by the checkboxes or presets, as BorderFlag bits.
		/// </summary>
		private BorderFlag borders;
		/// <summary>
		/// Lines clicked in the border preview. None means every enabled line is edited.
		/// </summary>
		private BorderFlag highlightBorders;
		/// <summary>
		/// The working copy that every handler writes to. It is replaced, not modified, by
		/// ResetForm.
		/// </summary>
		private Style editedStyle;
		private readonly Style initStyle;
		/// <summary>
		/// Locale for the previews and the value returned by Locale; changed by cbLocales and by
		/// OnClosing.
		/// </summary>
		private CultureInfo currentLocale;
		/// <summary>
		/// Locale in effect when the dialog opened, restored on Cancel and by ResetForm.
		/// </summary>
		private CultureInfo selectLocale;
		/// <summary>
		/// The workbook's number-format locale at opening.
		/// </summary>
		private CultureInfo initNumericLocale;
		/// <summary>
		/// Source style that ResetForm copies from.
		/// </summary>
		private IStyle originalStyle;
		/// <summary>
		/// Private copy of the workbook's custom formats, shown as the custom category's list.
		/// </summary>
		private List<NumericFormatInfo> customFormats;
		/// <summary>
		/// Raised while the code changes format selections itself; OnChangeCurrentCulture returns
		/// at once while it is set.
		/// </summary>
		private bool settingStyle;
		/// <summary>
		/// While set, most change handlers return without touching editedStyle.
		/// </summary>
		private bool updatingControls;

        /// <summary>
        /// Holds the tooltip; Dispose releases it.
        /// </summary>
        private IContainer components;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private BufferedPanel panel1;
        /// <summary>
        /// A custom category entry may be inserted at index 0 at runtime, ahead of the designer's
        /// entries.
        /// </summary>
        private ListBox lbCategory;
        private Label lblCategory;
        /// <summary>
        /// Its data source comes from RefreshLegalInputsList according to the selected category.
        /// </summary>
        private ListBox lbLegalInputs;
        private Label lblCurLocale;
        private ComboBox cbLocales;
        private Label lblOtherFormat;
        private Label lbl_OthersCurrencyFormats;
        /// <summary>
        /// Currency codes. Visible only for the currency category.
        /// </summary>
        private ComboBox cbFormat;
        /// <summary>
        /// Holds the current format string. It is writable only in edit mode.
        /// </summary>
        private TextBox txtDateFormat;
        private Button cmdAddRemoveCustomFormat;
        private Button cmdEditCustomFormat;
        private TextBox numericPreviewNeg;
        private TextBox numericPreview;
        private Button cancelButton;
        private Button okButton;
        private GroupBox gbCurrentFormat;
        private GroupBox gbPreview;
        private TabPage tabPage2;
        private GroupBox gbAlignment;
        private ComboBox cbHAlignment;
        private Label lblHorrAlignment;
        private ComboBox cbVAlignment;
        private Label lblVAlignment;
        private Label lblIndent;
        private GroupBox groupBox2;
        private Label label1;
        private NumericUpDown numericUpDown1;
        private CheckBox wrapText;
        private CheckBox checkBox1;
        private TabPage tabPage3;
        /// <summary>
        /// Painted by OnBorderPaint; its clicks are hit-tested by CheckForLine.
        /// </summary>
        private BufferedPanel fBorderPreview;
        private CheckBox chBorderUp;
        private CheckBox chBorderRight;
        private CheckBox chBorderLeft;
        private CheckBox chBorderBottom;
        private CheckBox chBorderTop;
        private CheckBox chBorderDown;
        private GroupBox gbBorder;
        /// <summary>
        /// Border color list with Color.Empty as its first entry.
        /// </summary>
        private ComboBox cbColor;
        private Label lblPreferenceColor;
        private Label lblBorderThickness;
        private ComboBox cbStyle;
        private Label lblBorderStyle;
        private GroupBox gbPadding;
        private Label lblBottomPadding;
        private Label lblTopPadding;
        private Label lblRightPadding;
        private Label lblLeftPadding;
        private CheckBox checkBoxUniformPadding;
        private TextBox txtIndent;
        private TextBox txtThickness;
        private TextBox txtBottomPadding;
        private TextBox txtTopPadding;
        private TextBox txtBorderRightPadding;
        private TextBox txtLeftPadding;
        private Button button4;
        private Button button3;
        private TabPage tabPage4;
        private GroupBox gbBrushPreview;
        /// <summary>
        /// Fill preview, painted by OnRadialDraw; a click moves the radial center.
        /// </summary>
        private BufferedPanel fBrush;
        private GroupBox gbFillType;
        private RadioButton rbBgGradient;
        private RadioButton rbBgSolid;
        private ComboBox cbColor0;
        private Label lblColor0;
        private ComboBox cbColor1;
        private Label lblColor1;
		/// <summary>
		/// Gradient angle, limited to 0 to 359.
		/// </summary>
		private NumericUpDown lgbgAngle;
		private Label lblLGAngle;
        private RadioButton rbBgPattern;
        /// <summary>
        /// Distinct HatchStyle values, drawn as swatches in the selected fill colors.
        /// </summary>
        private ComboBox ddbgPattern;
        private Label lblPattern;
        private OpenFileDialog openDialog1;
        private Button resetButton;
        private RadioButton rbBgRadial;
        private Label radialBgTip;
        /// <summary>
        /// Must contain only RadioButtons, because the constructor and ResetControls cast every
        /// child.
        /// </summary>
        private GroupBox groupBox3;
        private RadioButton rbBorderDiags;
        private RadioButton rbBorderTopBottom;
        private RadioButton rbBorderLeftRight;
        private RadioButton rbBorderOutline;
        private RadioButton rbBorderNone;
        private RadioButton rbBorderAll;
        private ToolTip toolTip1;
        private TabPage tabPage5;
        private FontPicker fontList;
        private RadioButton rbNoFill;
		/// <summary>
		/// Disabled when no fill is chosen.
		/// </summary>
		private Panel panelContainingImportantBGControls;
    }
}
