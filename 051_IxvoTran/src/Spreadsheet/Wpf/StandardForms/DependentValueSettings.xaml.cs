/*
 * Edits one conditional-format rule inside a panel that shows either a one-line summary at 30 px
 * tall or the full editor at 160 px tall. The constructor fills the type and operator combo boxes
 * from their enums and copies the rule's two references into text boxes. From then on, typing
 * writes straight into the rule's First and Second values. Picking a type or operator stores it on
 * the rule, then calls updateForm to show only the inputs that choice uses. Setting Selected
 * resizes the panel, swaps the summary and raises SelectedChanged. The style button opens a format
 * dialog and repaints the preview label through updateStyle.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Interaction logic for DependentValueSettings.xaml
    /// </summary>
    internal partial class DependentValueSettings : UserControl
    {
		/// <summary>
		/// Backing delegate for the SelectedChanged event; the event's add and remove accessors
		/// forward to it.
		/// </summary>
		EventHandler selectedChanged;
        /// <summary>
        /// The rule's position, substituted into the header title by GetFormatTitle.
        /// </summary>
        int formatIndex;
        /// <summary>
        /// True only while the constructor loads the combo boxes, so the selection handlers return
        /// without writing to Format if they fire during that setup.
        /// </summary>
        bool updatingFormat;
        bool selected;
        Workbook workbook;
        IConditionalFormat format;

        public DependentValueSettings(Workbook workbook, IConditionalFormat format, int index)
		{
            // Must run first because every later step reads or sets controls declared in the XAML.
            InitializeComponent();
            Name = "DependentValueSettings";
			workbook.Localization.TranslateForm(this);

			// formatIndex and workbook must be assigned before GetFormatTitle is called below,
			// since the title reads both.
			formatIndex = index;
            this.workbook = workbook;
            this.Format = format;
            
            updatingFormat = true;

            // A new panel has selected still false, so this gives the collapsed 30 px height; the
            // 160 px branch matches the expanded size used by OnSelectedChanged.
            if (Selected)
                this.Height = 160;
            else
                this.Height = 30;
            
            label.Content = GetFormatTitle();
            summary.Content = StandardFormUtilities.GetSummary(Format);

			// Both lists hold every enum value, and the current rule values are selected while
			// updatingFormat is still true.
			this.type.ItemsSource = Enum.GetValues(typeof(ConditionalFormatType));
            this.type.SelectedItem = format.Type;
            this.oper.ItemsSource = Enum.GetValues(typeof(ComparisonOperator));
            this.oper.SelectedItem = format.Operator;

            this.ref1.Text = format.First;
            // Each handler is attached after its box's initial text is set, so loading does not
            // write back; afterwards every keystroke updates Format at once, with no parsing or
            // checking.
            this.ref1.TextChanged += (s, e) => { Format.First = this.ref1.Text; };
            this.ref2.Text = format.Second;
            this.ref2.TextChanged += (s, e) => { Format.Second = this.ref2.Text; };
            
            updatingFormat = false;

            // Runs after the flag is cleared so the visible inputs match the loaded type and
            // operator; updateStyle then paints the preview from the rule's style.
            updateForm();
            updateStyle(format.Style);
		}

        /// <summary>
        /// Only ever expands the panel; nothing in this class sets Selected back to false.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            Console.WriteLine("click");
            this.Selected = true;
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                // Assigning the current value again does nothing, so SelectedChanged fires only on
                // a real change.
                if (selected == value)
                    return;

                selected = value;
                this.OnSelectedChanged();
            }
        }

		private void OnSelectedChanged(EventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a call on null.
            EventHandler handler = this.selectedChanged;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Expanding clears the summary and grows to 160 px. Collapsing rebuilds the summary from
        /// Format, so edits made while open appear in it, and shrinks to 30 px. Listeners are
        /// notified only after the resize.
        /// </summary>
        private void OnSelectedChanged()
        {
            if (Selected)
            {
                summary.Content = "";
                this.Height = 160;
            }
            else
            {
                summary.Content = StandardFormUtilities.GetSummary(Format);
                this.Height = 30;
            }

            OnSelectedChanged(EventArgs.Empty);
        }

        public event EventHandler SelectedChanged
        {
            add { selectedChanged += value; }
            remove { selectedChanged -= value; }
        }

        /// <summary>
        /// Only swaps the rule reference; no control is refreshed, so the boxes keep the values
        /// loaded in the constructor.
        /// </summary>
        public IConditionalFormat Format
        {
            get { return this.format;}
            set
            {
                this.format = value;
            }
        }

        public int Index
        {
            get { return formatIndex; }
            set 
            { 
                // Changing the index also refreshes the header title.
                formatIndex = value;
                label.Content = this.GetFormatTitle();
            }
        }

        public String GetFormatTitle()
        {
            // The localized "ValueRuleN" text is a format pattern whose {0} receives formatIndex;
            // with index 3, the title is that text with 3 in place of {0}.
            return String.Format(workbook.Localization["ValueRuleN"], formatIndex);
        }

        private void OnStyleClicked(object sender, EventArgs e)
        {
            // A rule without its own style opens the dialog on the workbook default style.
            IStyle style = Format.Style ?? WorkbookView.DefaultWorkbookStyle;

            FormatForm dialog = new FormatForm(workbook, style);

            bool? result = dialog.ShowDialog();
            // Changes are applied only when the dialog returns true; false or null, as when it is
            // closed, leaves the style untouched.
            if (result.GetValueOrDefault(false) && result.HasValue)
            {
                dialog.Apply(Format.Style);
                updateStyle(Format.Style);
            }
        }

        /// <summary>
        /// Paints the preview label, its background and six lines from a style. Any value the style
        /// leaves unset falls back to black text, the workbook default font size and name, silver
        /// edges, transparent diagonals or 1-pixel strokes.
        /// </summary>
        private void updateStyle(IStyle style)
        {
            if (style.TextBrush == null)
                this.labelText.Foreground = new SolidColorBrush(Colors.Black);
            else
                this.labelText.Foreground = style.TextBrush;

            if (style.FontSize.HasValue)   
                this.labelText.FontSize = UnitConversion.FontSizeToScreen(style.FontSize.Value);
            else
                this.labelText.FontSize = UnitConversion.FontSizeToScreen(WorkbookView.DefaultWorkbookStyle.FontSize.Value);

            if (style.FontName != null)
                this.labelText.FontFamily = new FontFamily(style.FontName);
            else
                this.labelText.FontFamily = new FontFamily(WorkbookView.DefaultWorkbookStyle.FontName);
            
            // Italic and bold apply only when the nullable flag holds true; null counts as off.
            this.labelText.FontStyle = style.FontItalic.GetValueOrDefault(false) == true && style.FontItalic.HasValue ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            this.labelText.FontWeight = style.FontBold.GetValueOrDefault(false) == true && style.FontBold.HasValue ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal; 

            this.labelBack.Background = style.Background;
            
            // Cleared first so an underline or strikeout from a previous style does not remain.
            labelText.TextDecorations.Clear();
            if (style.FontUnderline.GetValueOrDefault(false) && style.FontUnderline.HasValue)
                labelText.TextDecorations.Add(System.Windows.TextDecorations.Underline);

            if (style.FontStrikeout.GetValueOrDefault(false) && style.FontStrikeout.HasValue)
                labelText.TextDecorations.Add(System.Windows.TextDecorations.Strikethrough);

            this.LeftBorder.Stroke = style.BorderLeftBrush ?? System.Windows.Media.Brushes.Silver;
            if (style.BorderLeftSize != null)
                this.LeftBorder.StrokeThickness = style.BorderLeftSize.ConvertToPixels();
            else
                this.LeftBorder.StrokeThickness = 1;

            // When the style has no dash style, the line keeps whatever dash array it already has.
            if (style.BorderLeftStyle != null)
                this.LeftBorder.StrokeDashArray = style.BorderLeftStyle.Dashes;

            this.TopBorder.Stroke = style.BorderTopBrush ?? System.Windows.Media.Brushes.Silver;
            if (style.BorderTopSize != null)
                this.TopBorder.StrokeThickness = style.BorderTopSize.ConvertToPixels();
            else 
                this.TopBorder.StrokeThickness = 1;
            if (style.BorderTopStyle != null)
                this.TopBorder.StrokeDashArray = style.BorderTopStyle.Dashes; 

            this.RightBorder.Stroke = style.BorderRightBrush ?? System.Windows.Media.Brushes.Silver;
            if (style.BorderRightSize != null)
                this.RightBorder.StrokeThickness = style.BorderRightSize.ConvertToPixels();
            else
                this.RightBorder.StrokeThickness = 1;
            if (style.BorderRightStyle != null)
                this.RightBorder.StrokeDashArray = style.BorderRightStyle.Dashes;

            this.BottomBorder.Stroke = style.BorderBottomBrush ?? System.Windows.Media.Brushes.Silver;
            if (style.BorderBottomSize != null)
                this.BottomBorder.StrokeThickness = style.BorderBottomSize.ConvertToPixels();
            else
                this.BottomBorder.StrokeThickness = 1;
            if (style.BorderBottomStyle != null)
                this.BottomBorder.StrokeDashArray = style.BorderBottomStyle.Dashes;

            // Diagonals default to a transparent stroke, so an unset diagonal draws nothing
            // visible.
            this.D1.Stroke = style.PrimaryDiagonalBrush ?? System.Windows.Media.Brushes.Transparent;
            if (style.PrimaryDiagonalSize != null)
                this.D1.StrokeThickness = style.PrimaryDiagonalSize.ConvertToPixels();
            else
                this.D1.StrokeThickness = 1;
            if (style.PrimaryDiagonalStyle != null)
                this.D1.StrokeDashArray = style.PrimaryDiagonalStyle.Dashes;

            this.D2.Stroke = style.SecondaryDiagonalBrush ?? System.Windows.Media.Brushes.Transparent;
            if (style.SecondaryDiagonalSize != null)
                this.D2.StrokeThickness = style.SecondaryDiagonalSize.ConvertToPixels();
            else
                this.D2.StrokeThickness = 1;
            if (style.SecondaryDiagonalStyle != null)
                this.D2.StrokeDashArray = style.SecondaryDiagonalStyle.Dashes;

        }

        /// <summary>
        /// A null size falls back to the workbook default bottom-border size before conversion to
        /// screen units.
        /// </summary>
        private double GetBorderThickness(Measure measure)
        {
            if (measure == null)
                return WorkbookView.DefaultWorkbookStyle.BorderBottomSize.ToScreen();
            return measure.ToScreen();
        }


        private void updateForm()
        {
            ConditionalFormatType type = Format.Type;
            ComparisonOperator comp = Format.Operator;

            // Expression rules hide the operator and second box and widen the first box to 333 for
            // a formula; any other type shows the operator and narrows the first box to 100.
            this.oper.Visibility = this.ref2.Visibility = ((type == ConditionalFormatType.Expression) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible);
            this.ref1.Width = ((type == ConditionalFormatType.Expression) ? 333 : 100);
            if (type == ConditionalFormatType.Expression)
            {
                this.ref1.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Between and NotBetween need both operands, single comparisons need only the
                // first, and EqualGreater and EqualLess only the second. This matches which of
                // First and Second GetSummary prints.
                switch (comp)
                {
                    case ComparisonOperator.Between:
                    case ComparisonOperator.NotBetween:
                        this.ref1.Visibility = System.Windows.Visibility.Visible;
                        this.ref2.Visibility = System.Windows.Visibility.Visible;
                        break;

                    // range with one refs
                    case ComparisonOperator.Greater:
                    case ComparisonOperator.GreaterOrEqual:
                    case ComparisonOperator.Less:
                    case ComparisonOperator.LessOrEqual:
                    case ComparisonOperator.Equal:
                    case ComparisonOperator.NotEqual:
                        this.ref1.Visibility = System.Windows.Visibility.Visible;
                        this.ref2.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case ComparisonOperator.EqualGreater:
                    case ComparisonOperator.EqualLess:
                        this.ref1.Visibility = System.Windows.Visibility.Hidden;
                        this.ref2.Visibility = System.Windows.Visibility.Visible;
                        break;
                        
                }
            }
        }

        private void OnTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means nothing is selected, so there is no value to store.
            if (updatingFormat || this.type.SelectedIndex == -1)
                return;

            Format.Type = (ConditionalFormatType)this.type.SelectedItem;
            updateForm();
        }

        private void OnOperatorSelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingFormat || this.oper.SelectedIndex == -1)
                return;

            Format.Operator = (ComparisonOperator)this.oper.SelectedItem;
            updateForm();
        }

        /// <summary>
        /// Make panel clickable to focus into it
        /// </summary>
        private void OnHeaderClick(object sender, MouseEventArgs e)
        {
            // Clicking a collapsed panel's header expands it; an already expanded panel is left as
            // it is.
            if (!this.Selected)
            {
                this.Selected = true;
            }
        }
    }
}
