using System.Globalization;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.BusinessProcesses.ValidationRules
{
    /// <summary>
    /// Fails when the timescale options show no visible line.
    /// </summary>
    public class TimeScaleLinesValidation : ValidationRule, ITimeScaleLinesValidation
    {
        #region IValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var timeScaleFormatOptions = value as TimeScaleFormatOptions;
            
            //at least one line should be visible
            int checkCount = timeScaleFormatOptions.VisibleTimeScaleCount;
            // The count must be at least one; zero fails.
            bool someVisibleRule = checkCount > 0;
            if (!someVisibleRule)
            {
                ITranslator translator = Container.Resolve<ITranslator>();
                return
                    new ValidationResult(false, translator.Translate(100003, "At least one Timescale Line checkbox must be selected."));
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
