using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Interaction logic for ConditionalFormatControl.xaml
	/// </summary>
	internal partial class ConditionalFormatControl : UserControl
	{
		private IConditionalFormat format;
		private int index;
		private bool loading;
		private Workbook workbook;
		private bool selected;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionalFormatControl"/> class.
		/// </summary>
		/// <param name="workbook">The workbook.</param>
		/// <param name="format">The format.</param>
		/// <param name="index">The index.</param>
		public ConditionalFormatControl(Workbook workbook, IConditionalFormat format, int index)
		{
			this.InitializeComponent();

			this.Name = "FormatControlFormat";

			workbook.Localization.Localize(this);
			this.index = index;
			this.workbook = workbook;
			this.Format = format;
			// While loading is true the combo SelectionChanged handlers return at once, so filling
			// the combos below does not write back into Format.
			this.loading = true;
			// Height 160 shows the editor; 30 matches the header row, so a collapsed control shows
			// only the header.
			if (this.Selected)
			{
				this.Height = 160;
			}
			else
			{
				this.Height = 30;
			}
			formulaLabel.Content = GetLabelContent();
			typeLabel.Content = LocalizationHelper.Localize(this.Format);
			typeCombo.ItemsSource = Enum.GetValues(typeof(ConditionalFormatType));
			typeCombo.SelectedItem = format.Type;
			operatorCombo.ItemsSource = Enum.GetValues(typeof(ComparisonOperator));
			operatorCombo.SelectedItem = format.Operator;
			firstBox.Text = format.First;
			// Handlers are attached after the initial Text is set, so loading the values does not
			// fire them; later edits go to Format on every keystroke.
			firstBox.TextChanged += (s, e) =>
			{
				this.Format.First = firstBox.Text;
			};
			secondBox.Text = format.Second;
			secondBox.TextChanged += (s, e) =>
			{
				this.Format.Second = secondBox.Text;
			};
			// Cleared before ApplyOperatorVisibility so that later combo changes are written to
			// Format.
			this.loading = false;
			ApplyOperatorVisibility();
			ApplyStyle(format.Style);
		}

		/// <summary>
		/// Occurs when the user selects this instance.
		/// </summary>
		public event EventHandler SelectedChanged;

		/// <summary>
		/// Takes place when the user clicks the header.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			Console.WriteLine("OnSelectionChanged");
			// A header click only expands; nothing in this control sets Selected back to false.
			this.Selected = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ConditionalFormatControl"/> is selected.
		/// </summary>
		/// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
		public bool Selected
		{
			get
			{
				return this.selected;
			}

			set
			{
				// Assigning the current value does nothing, so SelectedChanged fires only on a
				// real change.
				if (this.selected != value)
				{
					this.selected = value;
					this.OnSelectedChanged();
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnSelectedChanged(EventArgs e)
		{
			if (this.SelectedChanged != null)
			{
				this.SelectedChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedChanged"/>.
		/// </summary>
		private void OnSelectedChanged()
		{
			if (this.Selected)
			{
				// While expanded the combos show the type, so the header's type text is cleared,
				// and it is restored on collapse.
				this.typeLabel.Content = string.Empty;
				this.Height = 160;
			}
			else
			{
				this.typeLabel.Content = LocalizationHelper.Localize(this.Format);
				this.Height = 30;
			}

			this.OnSelectedChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the format.
		/// </summary>
		/// <value>The format.</value>
		public IConditionalFormat Format
		{
			get
			{
				return this.format;
			}

			set
			{
				this.format = value;
			} // set
		}

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		/// <value>The index.</value>
		public int Index
		{
			get
			{
				return this.index;
			}

			set
			{
				this.index = value;
				// The header text embeds the index, so it is rebuilt whenever the index changes.
				this.formulaLabel.Content = this.GetLabelContent();
			}
		}

		/// <summary>
		/// Gets the content of the label.
		/// </summary>
		/// <returns>String for localized label content.</returns>
		public string GetLabelContent()
		{
			// The localized string is a composite format whose {0} receives the index.
			return string.Format(workbook.Localization["ConditionalFormatControl_Format"], this.index);
		}

		/// <summary>
		/// Takes place when the user clicks on the style button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnStyleClicked(object sender, EventArgs e)
		{
			// The dialog starts from the rule's style, or from the default style when the rule has
			// none.
			FormatForm form = new FormatForm(this.workbook, this.Format.Style ?? IxvoTran.Spreadsheet.Wpf.Style.DefaultStyle);
			// ShowDialog returns a nullable bool; only an explicit true applies the changes, and
			// then the preview is redrawn.
			if (form.ShowDialog().GetValueOrDefault(false))
			{
				form.Apply(this.Format.Style);
				this.ApplyStyle(this.Format.Style);
			}
		}

		/// <summary>
		/// Applies the style.
		/// </summary>
		/// <param name="style">The style.</param>
		private void ApplyStyle(IStyle style)
		{
			// Each missing style member falls back for the preview: black text, the default font,
			// silver 1-pixel borders and transparent diagonals.
			if (style.TextBrush == null)
			{
				this.label.Foreground = new SolidColorBrush(Colors.Black);
			}
			else
			{
				this.label.Foreground = style.TextBrush;
			}

			if (style.FontSize.HasValue)
			{
				// Style font sizes are in points and are converted to pixels for the TextBlock.
				this.label.FontSize = Utilities.GetPixelsFromPoints(style.FontSize.Value);
			}
			else
			{
				this.label.FontSize = Utilities.GetPixelsFromPoints(IxvoTran.Spreadsheet.Wpf.Style.DefaultStyle.FontSize.Value);
			}

			if (style.FontName != null)
			{
				this.label.FontFamily = new FontFamily(style.FontName);
			}
			else
			{
				this.label.FontFamily = new FontFamily(IxvoTran.Spreadsheet.Wpf.Style.DefaultStyle.FontName);
			}

			// ?? binds tighter than ?:, so a null flag counts as false.
			this.label.FontStyle = style.FontItalic ?? false ? FontStyles.Italic : FontStyles.Normal;
			this.label.FontWeight = style.FontBold ?? false ? FontWeights.Bold : FontWeights.Normal;

			this.contentGrid.Background = style.Background;

			// Cleared first so that decorations switched off in the style disappear from the
			// preview.
			this.label.TextDecorations.Clear();
			if (style.FontUnderline.GetValueOrDefault())
			{
				this.label.TextDecorations.Add(TextDecorations.Underline);
			} // if

			if (style.FontStrikeout.GetValueOrDefault())
			{
				this.label.TextDecorations.Add(TextDecorations.Strikethrough);
			} // if

			this.leftBorder.Stroke = style.BorderLeftBrush ?? Brushes.Silver;		
			if (style.BorderLeftSize != null)
			{
				this.leftBorder.StrokeThickness = style.BorderLeftSize.ConvertToPixels();
			}
            else
            {
                this.leftBorder.StrokeThickness = 1;
            }
			if (style.BorderLeftStyle != null)
			{
				this.leftBorder.StrokeDashArray = style.BorderLeftStyle.Dashes;
			}

			this.topBorder.Stroke = style.BorderTopBrush ?? Brushes.Silver;
			if (style.BorderTopSize != null)
			{
				this.topBorder.StrokeThickness = style.BorderTopSize.ConvertToPixels();
			}
            else
            {
                this.topBorder.StrokeThickness = 1;
            }
			if (style.BorderTopStyle != null)
			{
				this.topBorder.StrokeDashArray = style.BorderTopStyle.Dashes;
			}

			this.rightBorder.Stroke = style.BorderRightBrush ?? Brushes.Silver;
			if (style.BorderRightSize != null)
			{
				this.rightBorder.StrokeThickness = style.BorderRightSize.ConvertToPixels();
			}
            else
            {
                this.rightBorder.StrokeThickness = 1;
            }
			if (style.BorderRightStyle != null)
			{
				this.rightBorder.StrokeDashArray = style.BorderRightStyle.Dashes;
			}

			this.bottomBorder.Stroke = style.BorderBottomBrush ?? Brushes.Silver;
			if (style.BorderBottomSize != null)
			{
				this.bottomBorder.StrokeThickness = style.BorderBottomSize.ConvertToPixels();
			}
            else
            {
                this.bottomBorder.StrokeThickness = 1;
            }
			if (style.BorderBottomStyle != null)
			{
				this.bottomBorder.StrokeDashArray = style.BorderBottomStyle.Dashes;
			}

			this.diagonal1.Stroke = style.PrimaryDiagonalBrush ?? Brushes.Transparent;
			if (style.PrimaryDiagonalSize != null)
			{
				this.diagonal1.StrokeThickness = style.PrimaryDiagonalSize.ConvertToPixels();
			}
            else
            {
                this.diagonal1.StrokeThickness = 1;
            }
			if (style.PrimaryDiagonalStyle != null)
			{
				this.diagonal1.StrokeDashArray = style.PrimaryDiagonalStyle.Dashes;
			}

			this.diagonal2.Stroke = style.SecondaryDiagonalBrush ?? Brushes.Transparent;
            if (style.SecondaryDiagonalSize != null)
            {
                this.diagonal2.StrokeThickness = style.SecondaryDiagonalSize.ConvertToPixels();
            }
            else
            {
                this.diagonal2.StrokeThickness = 1;
            }
			if (style.SecondaryDiagonalStyle != null)
			{
				this.diagonal2.StrokeDashArray = style.SecondaryDiagonalStyle.Dashes;
			}
		}

		/// <summary>
		/// Gets the size of the border.
		/// </summary>
		/// <param name="borderSize">Size of the border.</param>
		/// <returns></returns>
		private double GetBorderSize(Measure borderSize)
		{
			if (borderSize == null)
			{
				return IxvoTran.Spreadsheet.Wpf.Style.DefaultStyle.BorderBottomSize.ConvertToPixels();
			}
			else
			{
				return borderSize.ConvertToPixels();
			}
		}

		/// <summary>
		/// Takes place when the type changes.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnTypeSelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores the selection made while the constructor fills the combo.
			if (loading)
			{
				return;
			}

			// SelectedIndex is -1 when the selection is cleared; casting the null SelectedItem to
			// the enum would throw.
			if (this.typeCombo.SelectedIndex == -1)
			{
				return;
			}

			this.Format.Type = (ConditionalFormatType)this.typeCombo.SelectedItem;
			ApplyOperatorVisibility();
		}

		/// <summary>
		/// Takes place when the operator changes.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnOperatorSelectedIndexChanged(object sender, EventArgs e)
		{
			if (loading)
			{
				return;
			}

			if (this.operatorCombo.SelectedIndex == -1)
			{
				return;
			}

			this.Format.Operator = (ComparisonOperator)this.operatorCombo.SelectedItem;
			ApplyOperatorVisibility();
		}

		/// <summary>
		/// Applies the operator visibility.
		/// </summary>
		private void ApplyOperatorVisibility()
		{
			var type = this.Format.Type;
			var op = this.Format.Operator;

			// Date rules use only the first value and no operator; the first box is widened from
			// 100 to 333.
			if (type == ConditionalFormatType.Date)
			{
				this.operatorCombo.Visibility = this.secondBox.Visibility = Visibility.Hidden;
				this.firstBox.Visibility = Visibility.Visible;
				this.firstBox.Width = 333;
			}
			else
			{
				this.operatorCombo.Visibility = this.secondBox.Visibility = Visibility.Visible;
				this.firstBox.Width = 100;
				switch (op)
				{
					// Between and NotBetween take a lower and an upper value.
					case ComparisonOperator.Between:
					case ComparisonOperator.NotBetween:
						this.firstBox.Visibility = Visibility.Visible;
						this.secondBox.Visibility = Visibility.Visible;
						break;
					case ComparisonOperator.Equal:
					case ComparisonOperator.GreaterThan:
					case ComparisonOperator.GreaterThanOrEqual:
					case ComparisonOperator.LessThanOrEqual:
					case ComparisonOperator.LessThan:
					case ComparisonOperator.NotEqual:
						this.firstBox.Visibility = Visibility.Visible;
						// Hidden, not Collapsed, keeps the box's slot in the row, so the layout
						// does not shift between operators.
						this.secondBox.Visibility = Visibility.Hidden;
						break;

					// Text operators read only the second box.
					case ComparisonOperator.ContainsText:
					case ComparisonOperator.NotContainsText:
						this.firstBox.Visibility = Visibility.Hidden;
						this.secondBox.Visibility = Visibility.Visible;
						break;
				}
			}
		}

		/// <summary>
		/// Takes place when the user clicks the header.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		private void OnHeaderClick(object sender, MouseEventArgs e)
		{
			if (!this.Selected)
			{
				this.Selected = true;
			}
		}
	}
}
