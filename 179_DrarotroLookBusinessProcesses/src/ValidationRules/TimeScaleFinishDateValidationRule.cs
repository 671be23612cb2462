using System.Globalization;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Extensions;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.BusinessProcesses.ValidationRules
{
    /// <summary>
    /// Fails unless the timescale end is strictly later than the origin.
    /// </summary>
    public class TimeScaleFinishDateValidationRule : ValidationRule, ITimeScaleFinishDateValidationRule
    {
        #region IValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            TimeScaleFormatOptions tsFormat = value as TimeScaleFormatOptions;
            //check that timescale finish is later than timescale start date
            ITranslator translator = Container.Resolve<ITranslator>();
            // Equal dates fail as well, so a zero-length timescale is rejected.
            if (tsFormat.TimeScaleEnd.IsLessThan(tsFormat.TimeScaleOrigin) ||
                tsFormat.TimeScaleEnd.IsEqual(tsFormat.TimeScaleOrigin))
            {
                return
                    new ValidationResult(false,
                      translator.Translate(100002, "Timescale Finish date must be later than the Timescale Start date"));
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
