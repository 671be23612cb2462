using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Infrastructure;
using System.Globalization;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.Domain.GanttOptions;

namespace Drarotro.Look.BusinessProcesses.ValidationRules
{
    /// <summary>
    /// Checks that left plus right margins leave at least 50 units of the page's EffectiveWidth.
    /// </summary>
    public class PageMarginXValidation : ValidationRule, IPageMarginXValidation
    {
        #region IValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
			var pageOptions = value as PageSettingsWrapper;

            ITranslator translator = Container.Resolve<ITranslator>();
            var m = pageOptions.Margins;
            // Example: EffectiveWidth 800 allows margins adding up to at most 750.
            if ((m.Left + m.Right) > pageOptions.EffectiveWidth - 50)
            {
                return new ValidationResult(false, "Left and right margins are too large.");
            }

            return new ValidationResult(true, null);
        }

        public string PropertyName { get; set; }
        public object PropertyValue { get; set; }
        public object[] ValidationParams { get; set; }

        [Dependency]
        public virtual IUnityContainer Container { get; set; }

        #endregion
    }
}
