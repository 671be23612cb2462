using System.Globalization;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.BusinessProcesses.ValidationRules
{
    /// <summary>
    /// Checks that top plus bottom margins do not exceed EffectiveHeight; unlike the X rule, no
    /// reserve is kept.
    /// </summary>
    public class PageMarginYValidation : ValidationRule, IPageMarginYValidation
    {
        #region IValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
			var pageOptions = value as PageSettingsWrapper;
            ITranslator translator = Container.Resolve<ITranslator>();
            var m = pageOptions.Margins;
            // Equal to EffectiveHeight still passes.
            if ((m.Top + m.Bottom) > pageOptions.EffectiveHeight)
            {
                return new ValidationResult(false, "Top and bottom margins are too large.");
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
