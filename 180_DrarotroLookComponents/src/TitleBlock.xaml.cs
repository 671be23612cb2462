namespace Drarotro.Look.Components
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for TitleBlock.xaml
    /// </summary>
    public partial class TitleBlock : UserControl
    {
        /// <summary>
        /// Declare an dependency property for the show date legends flag
        /// </summary>
        public static readonly DependencyProperty ShowDateLegendsProperty = DependencyProperty.Register("ShowDateLegends", typeof(bool), typeof(TitleBlock), new UIPropertyMetadata(false));
        /// <summary>
        /// Declare an dependency property for the show bar legends flag
        /// </summary>
        public static readonly DependencyProperty ShowBarLegendsProperty = DependencyProperty.Register("ShowBarLegends", typeof(bool), typeof(TitleBlock), new UIPropertyMetadata(true));
        /// <summary>
        /// Declare an dependency property for the show line legends flag
        /// </summary>
        public static readonly DependencyProperty ShowLineLegendsProperty = DependencyProperty.Register("ShowLineLegends", typeof(bool), typeof(TitleBlock), new UIPropertyMetadata(true));
        /// <summary>
        /// Declare an dependency property for the show main title flag
        /// </summary>
        public static readonly DependencyProperty ShowMainTitleProperty = DependencyProperty.Register("ShowMainTitle", typeof(bool), typeof(TitleBlock), new UIPropertyMetadata(true));
        /// <summary>
        /// Declare an dependency property for the show revision box flag
        /// </summary>
        public static readonly DependencyProperty ShowRevisionBoxProperty = DependencyProperty.Register("ShowRevisionBox", typeof(bool), typeof(TitleBlock), new UIPropertyMetadata(false));
        /// <summary>
        /// Declare an attached property for the main title font family
        /// </summary>
        public static readonly  DependencyProperty MainTitleFontFamilyProperty = DependencyProperty.RegisterAttached("MainTitleFontFamily", typeof(FontFamily), typeof(TitleBlock), 
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
        /// <summary>
        /// Declare an attached property for the main title font size
        /// </summary>
        public static readonly DependencyProperty MainTitleFontSizeProperty = DependencyProperty.RegisterAttached("MainTitleFontSize", typeof(double), typeof(TitleBlock),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Initializes a new instance of the <see cref="TitleBlock"/> class.
        /// </summary>
        public TitleBlock()
        {
            // This loads the XAML and hooks up the Loaded handler declared there. It must run
            // before the control is used.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a flag to show date legends on the document.
        /// </summary>
        public bool ShowDateLegends
        {
            // GetValue returns the registered default (false) when no value is set. The false
            // after ?? applies only if the stored value is not a bool, which the property type
            // rules out.
            get { return this.GetValue(TitleBlock.ShowDateLegendsProperty) as bool? ?? false; }
            // A local value set here takes precedence over style and inherited values. It also
            // replaces a one-way binding on this property.
            set { this.SetValue(TitleBlock.ShowDateLegendsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a flag to show bar legends on the document.
        /// </summary>
        public bool ShowBarLegends
        {
            // When nothing is set, GetValue returns the registered default, which is true. The
            // false after ?? is not the default here. It covers only a non-bool stored value.
            get { return this.GetValue(TitleBlock.ShowBarLegendsProperty) as bool? ?? false; }
            set { this.SetValue(TitleBlock.ShowBarLegendsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a flag to show line legends on the document.
        /// </summary>
        public bool ShowLineLegends
        {
            // The registered default is true, so an unset property reads as true. The false after
            // ?? is reached only for a non-bool value.
            get { return this.GetValue(TitleBlock.ShowLineLegendsProperty) as bool? ?? false; }
            set { this.SetValue(TitleBlock.ShowLineLegendsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a flag to show main title on the document.
        /// </summary>
        public bool ShowMainTitle
        {
            // Unset, this reads as the registered default of true. The trailing false applies only
            // when the stored value is not a bool.
            get { return this.GetValue(TitleBlock.ShowMainTitleProperty) as bool? ?? false; }
            set { this.SetValue(TitleBlock.ShowMainTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a flag to show the revision box on the document.
        /// </summary>
        public bool ShowRevisionBox
        {
            // The registered default is false, so an unset property and the ?? fallback give the
            // same result here.
            get { return this.GetValue(TitleBlock.ShowRevisionBoxProperty) as bool? ?? false; }
            set { this.SetValue(TitleBlock.ShowRevisionBoxProperty, value); }
        }

        #region Attached property accessors

        /// <summary>
        /// Gets the value of the attached property MainTitleFontFamily to the given element.
        /// </summary>
        /// <param name="obj">The element from which to read the property value.</param>
        /// <returns>The value of the attached property MainTitleFontFamily to the given element.</returns>
        public static FontFamily GetMainTitleFontFamily(DependencyObject obj)
        {
            // With the Inherits option, an element with no local value takes the value from its
            // nearest ancestor that has one. A null result means no element up the tree set it. A
            // null obj throws before any lookup.
            return (FontFamily)obj.GetValue(TitleBlock.MainTitleFontFamilyProperty);
        }

        /// <summary>
        /// Sets the value of the attached property MainTitleFontFamily to the given element.
        /// </summary>
        /// <param name="obj">The element to which to write the attached property.</param>
        /// <param name="value">Value of the property.</param>
        public static void SetMainTitleFontFamily(DependencyObject obj, FontFamily value)
        {
            // Setting this on the TitleBlock or any container passes the family down to all nested
            // elements that don't set their own.
            obj.SetValue(TitleBlock.MainTitleFontFamilyProperty, value);
        }

        /// <summary>
        /// Gets the value of the attached property MainTitleFontSize to the given element.
        /// </summary>
        /// <param name="obj">The element from which to read the property value.</param>
        /// <returns>The value of the attached property MainTitleFontSize to the given element.</returns>
        public static double GetMainTitleFontSize(DependencyObject obj)
        {
            // The registered default is 0.0, so 0 means no ancestor set a size. Callers should
            // treat it as unset rather than as a usable font size. The unboxing cast is safe
            // because the property type is double.
            return (double)obj.GetValue(TitleBlock.MainTitleFontSizeProperty);
        }

        /// <summary>
        /// Sets the value of the attached property MainTitleFontSize to the given element.
        /// </summary>
        /// <param name="obj">The element to which to write the attached property.</param>
        /// <param name="value">Value of the property.</param>
        public static void SetMainTitleFontSize(DependencyObject obj, double value)
        {
            // The value is inherited by descendants in the same way as the font family. A local
            // value on a child replaces it for that child's subtree.
            obj.SetValue(TitleBlock.MainTitleFontSizeProperty, value);
        }

        #endregion Attached property accessors

        /// <summary>
        /// Handles the Loaded event of the userControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
