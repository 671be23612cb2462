/*
 * A language picker control. Its static constructor builds, once for all instances, the list of
 * Languages values that have a UI translation, each wrapped in an EnumItem. The constructor
 * registers SelectedLanguage as a dependency property. It also loads the default control template
 * from a XAML resource dictionary.
 */
namespace DorsaVel.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Linq;

    using Sql;
    using Common;

    public class ControlLanguage : Control
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLanguage"/> class.
        /// </summary>
        public ControlLanguage() : base()
        {
        }

        /// <summary>
        /// Static constructor
        /// </summary>
        static ControlLanguage()
        {
            // Create Enum list
            UILanguages = CoreModule.GetEnumValues<Languages>()
                .Where(lang => lang.IsUITranslationAvailable())
                .Select(lang => new EnumItem<Languages>(lang)).ToList();

            // Declared without a default value, so SelectedLanguage starts at the enum's zero
            // value.
            SelectedLanguageProperty = DependencyProperty.Register("SelectedLanguage", typeof(Languages), typeof(ControlLanguage));

            // Set the value of the TemplateProperty
            var controlTemplateResourceDictionary = new ResourceDictionary()
            {
                Source = new System.Uri("pack://application:,,,/DorsaVel;component/Themes/ControlLanguageTemplate.xaml", System.UriKind.Absolute)
            };
            // The dictionary is keyed by the control's type, so the XAML must contain an entry
            // under that key. That entry becomes the default Template for every instance.
            TemplateProperty.OverrideMetadata(typeof(ControlLanguage), new FrameworkPropertyMetadata(controlTemplateResourceDictionary[typeof(ControlLanguage)]));

        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Materialized with ToList so the translation filter runs once rather than on every
        /// enumeration.
        /// </summary>
        public static readonly IEnumerable<EnumItem<Languages>> UILanguages;

        public static readonly DependencyProperty SelectedLanguageProperty;

        public Languages SelectedLanguage
        {
            get { return (Languages)GetValue(SelectedLanguageProperty); }
            set { SetValue(SelectedLanguageProperty, value); }
        }

        #endregion Fields
    }
}
