namespace A
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Win32;
    using IxvoTran.Common.Wpf;
    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.StandardForms;

    using System.Windows.Media.TextFormatting;


    class DashStyleToPropertyConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			foreach (PropertyInfo item in typeof(DashStyles).GetProperties()) {
				var dashStyle = item.GetValue(null, null);
				if (object.Equals(value, dashStyle))
					return item;
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null || ((PropertyInfo)value).DeclaringType == typeof(AutomaticDashStyle))
				return null;
			return (DashStyle)((System.Reflection.PropertyInfo)value).GetValue(value, null);
		}
    }
    class OffsetConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string line1 = (string)value;
            string pattern = (string)parameter;

            if (line1 == BIT.K(1468) && pattern == BIT.K(1487)) {
				return 20;
			}
			if (line1 == BIT.K(1468) && pattern == BIT.K(1492)) {
				return 0;
			}
			if (line1 != BIT.K(1468) && pattern == BIT.K(1487)) {
				return 0;
			}
			return 20;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
    }
    class DashesConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return RNT.K((string)value).Dashes;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
    }
    class CultureConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is CultureInfo)) {
				return value;
			}
			return ((CultureInfo)value).DisplayName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null) {
				return null;
			}
			foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.AllCultures)) {
				if (info.DisplayName == value.ToString())
					return info;
			}
			return CultureInfo.GetCultureInfo(value.ToString());
		}
    }
    class EncodingConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return ((Encoding)value).EncodingName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			foreach (EncodingInfo info in Encoding.GetEncodings()) {
				if (info.GetEncoding().EncodingName == (string)value)
					return info.GetEncoding();
			}
			return Encoding.GetEncoding((string)value);
		}
    }
    class TypefaceConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			FamilyTypeface familyTypeface = value as FamilyTypeface;
			if (familyTypeface == null) {
				return value;
			}
			if (familyTypeface.Style == FontStyles.Normal && familyTypeface.Weight == FontWeights.Normal) {
				return BIT.K(1497);
			}
			if (familyTypeface.Style == FontStyles.Normal && familyTypeface.Weight == FontWeights.Bold) {
				return BIT.K(1512);
			}
			if (familyTypeface.Style == FontStyles.Italic && familyTypeface.Weight == FontWeights.Normal) {
				return BIT.K(1521);
			}
			return BIT.K(1534);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string text = value as string;
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			text = text.ToLower(CultureInfo.InvariantCulture);
            if (text == BIT.K(1557)) {
				return new FamilyTypeface
				{
					Style = FontStyles.Normal,
					Weight = FontWeights.Normal
				};
			}
			if (text == BIT.K(1572)) {
				return new FamilyTypeface
				{
					Style = FontStyles.Italic,
					Weight = FontWeights.Normal
				};
			}
			if (text == BIT.K(1585)) {
				return new FamilyTypeface
				{
					Style = FontStyles.Normal,
					Weight = FontWeights.Bold
				};
			}
			if (text == BIT.K(1594)) {
				return new FamilyTypeface
				{
					Style = FontStyles.Italic,
					Weight = FontWeights.Bold
				};
			}
			return null;
		}
    }
    class EmptyValueConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null || (value is string && (string)value == "")) {
				return parameter;
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value;
		}
    }
    class AutomaticColor
    {
		public static Color Automatic
		{
			get
			{
				return Colors.Black;
			}
		}
    }
    class AutomaticDashStyle
    {
		public static DashStyle Automatic
		{
			get
			{
				return DashStyles.Solid;
			}
		}
    }
    static class StyleHelper
    {
		public static void CopyStyle(IStyle source, IStyle target)
		{
			foreach (PropertyInfo propertyInfo in typeof(IStyle).GetProperties()) {
				if (propertyInfo.CanWrite) {
					object targetValue = propertyInfo.GetValue(target, null);
					object sourceValue = propertyInfo.GetValue(source, null);
					if (targetValue != null || sourceValue != null) {
						if (targetValue == null || !targetValue.Equals(sourceValue)) {
							propertyInfo.SetValue(target, sourceValue, null);
						}
					}
				}
			}
		}

        public static PropertyInfo FindProperty(Type type, object target)
		{
			foreach (PropertyInfo propertyInfo in type.GetProperties()) {
				object value = propertyInfo.GetValue(propertyInfo, null);
				if (target.GetType() == typeof(Color)) {
					if (target.ToString() == value.ToString()) {
						return propertyInfo;
					}
				}
				if (target.GetType() == typeof(DashStyle)) {
					if (((DashStyle)target).Dashes == ((DashStyle)value).Dashes) {
						return propertyInfo;
					}
				}
			}
			return null;
		}

        public static bool IsCustomBorder(ILT side, IStyle style)
		{
			if (side == ILT.K) {
				if (style.BorderLeftBrush == null || ((SolidColorBrush)style.BorderLeftBrush).Color == Color.FromArgb(byte.MaxValue, 208, 215, 229)) {
					if (new Measure(1.0).Equals(style.BorderLeftSize)) {
						return style.BorderLeftStyle != DashStyles.Solid;
					}
				}
				return true;
			}
			if (side == ILT.I) {
				if (style.BorderTopBrush == null || ((SolidColorBrush)style.BorderTopBrush).Color == Color.FromArgb(byte.MaxValue, 208, 215, 229)) {
					if (new Measure(1.0).Equals(style.BorderTopSize)) {
						return style.BorderTopStyle != DashStyles.Solid;
					}
				}
				return true;
			}
			if (side == ILT.J) {
				if (style.BorderRightBrush == null || ((SolidColorBrush)style.BorderRightBrush).Color == Color.FromArgb(byte.MaxValue, 208, 215, 229)) {
					if (new Measure(1.0).Equals(style.BorderRightSize)) {
						return style.BorderRightStyle != DashStyles.Solid;
					}
				}
				return true;
			}
			if (side == ILT.O) {
				if (style.BorderBottomBrush == null || ((SolidColorBrush)style.BorderBottomBrush).Color == Color.FromArgb(byte.MaxValue, 208, 215, 229)) {
					if (new Measure(1.0).Equals(style.BorderBottomSize)) {
						return style.BorderBottomStyle != DashStyles.Solid;
					}
				}
				return true;
			}
			if (side == ILT.V) {
				if (style.PrimaryDiagonalBrush == null || ((SolidColorBrush)style.PrimaryDiagonalBrush).Color == Color.FromArgb(byte.MaxValue, 208, 215, 229)) {
					if (new Measure(0.0).Equals(style.PrimaryDiagonalSize)) {
						return style.PrimaryDiagonalStyle != DashStyles.Solid;
					}
				}
				return true;
			}
			if (side == ILT.U) {
				if (style.SecondaryDiagonalBrush == null || ((SolidColorBrush)style.SecondaryDiagonalBrush).Color == Color.FromArgb(byte.MaxValue, 208, 215, 229)) {
					if (new Measure(0.0).Equals(style.SecondaryDiagonalSize)) {
						return style.SecondaryDiagonalStyle != DashStyles.Solid;
					}
				}
				return true;
			}
			return true;
		}

        public static string DescribeConditionalFormat(IConditionalFormat format)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(BIT.K(1617), format.Type.ToString());
			if (format.Type == ConditionalFormatType.Comparison) {
				switch (format.Operator) {
				case ComparisonOperator.Between:
				case ComparisonOperator.NotBetween:
					stringBuilder.AppendFormat(BIT.K(1626), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? BIT.K(1665) : format.First, string.IsNullOrEmpty(format.Second) ? BIT.K(1665) : format.Second);
					break;
				case ComparisonOperator.Equal:
				case ComparisonOperator.NotEqual:
					stringBuilder.AppendFormat(BIT.K(1670), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? BIT.K(1665) : format.First);
					break;
				case ComparisonOperator.Greater:
				case ComparisonOperator.LessOrEqual:
					stringBuilder.AppendFormat(BIT.K(1687), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? BIT.K(1665) : format.First);
					break;
				case ComparisonOperator.GreaterOrEqual:
				case ComparisonOperator.ContainsText:
					stringBuilder.AppendFormat(BIT.K(1712), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? BIT.K(1665) : format.First);
					break;
				case ComparisonOperator.DoesNotContainText:
				case ComparisonOperator.EndsWith:
					stringBuilder.AppendFormat(BIT.K(1733), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? BIT.K(1665) : format.First);
					break;
				}
			} else if (format.Type == ConditionalFormatType.Custom) {
				stringBuilder.AppendFormat(BIT.K(1760), string.IsNullOrEmpty(format.First) ? BIT.K(1665) : format.First);
			}
			return stringBuilder.ToString();
		}

        public static Measure ParseMeasure(string text, Measure fallback)
        {
            return ParseMeasure(text, fallback, false);
        }

        public static Measure ParseMeasure(string text, Measure fallback, bool nullOnError)
		{
			try {
				if (string.IsNullOrEmpty(text)) {
					return null;
				}
                if (double.TryParse(text, out var res) && fallback != null) {
                    return new Measure(res, fallback.Unit);
                }

                return new Measure(text);
			} catch {
				if (nullOnError) {
					return null;
				}
				return fallback;
			}
		}
    }
    class SortKeyWindow : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
		public event PropertyChangedEventHandler PropertyChanged;

        private SortKeyListItem currentItem;

        private ObservableCollection<SortKeyListItem> items;

        internal Label label;

        internal ComboBox comboBox;

        internal Button addButton;

        internal Button cancelButton;

		public SortKeyWindow(IList<SortKeyListItem> items)
		{
			this.InitializeComponent();
			this.UseLayoutRounding = true;
            this.Name = BIT.K(2163);
			this.Loaded += delegate(object s, RoutedEventArgs e)
		{
			this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
		};
			this.Background = SystemColors.ControlBrush;
			this.Items = new ObservableCollection<SortKeyListItem>(items);
			this.CurrentItem = this.Items[0];
			this.DataContext = this;
		}

		public Nullable<bool> ShowModal(Window owner)
		{
			this.Owner = owner;
			return this.ShowDialog();
		}

        public ObservableCollection<SortKeyListItem> Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
                this.OnPropertyChanged(BIT.K(1985));
			}
		}

        public SortKeyListItem CurrentItem
		{
			get
			{
				return this.currentItem;
			}
			set
			{
				this.currentItem = value;
                this.OnPropertyChanged(BIT.K(1996));
			}
		}

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = new bool?(true);
			this.Close();
		}

        private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
		{
			if (this.contentLoaded) {
				return;
			}
			this.contentLoaded = true;
            Uri resourceLocater = new Uri(BIT.K(2019), UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId) {
			case 1:
				this.label = (Label)target;
				return;
			case 2:
				this.comboBox = (ComboBox)target;
				return;
			case 3:
				this.addButton = (Button)target;
				this.addButton.Click += this.BtnAdd_Click;
				return;
			case 4:
				this.cancelButton = (Button)target;
				return;
			default:
				this.contentLoaded = true;
				return;
			}
		}

        private bool contentLoaded;
    }
    class CellValueInfo
    {
		public string Book
		{
			get
			{
				return this.book;
			}
			set
			{
				this.book = value;
			}
		}

		public string Sheet
		{
			get
			{
				return this.sheet;
			}
			set
			{
				this.sheet = value;
			}
		}

		public string Cell
		{
			get
			{
				return this.cell;
			}
			set
			{
				this.cell = value;
			}
		}

		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

        private string book;

        private string sheet;

        private string cell;

        private string value;
    }
}
