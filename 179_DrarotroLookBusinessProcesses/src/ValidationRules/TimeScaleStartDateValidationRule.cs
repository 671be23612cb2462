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
    /// Mirrors the finish-date rule from the start side so each field shows its own message.
    /// </summary>
    public class TimeScaleStartDateValidationRule : ValidationRule, ITimeScaleStartDateValidationRule
    {
        #region IValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            TimeScaleFormatOptions tsFormat = value as TimeScaleFormatOptions;

            //check that timescale start is earlier than timescale finish
            ITranslator translator = Container.Resolve<ITranslator>();
            // Equal dates fail; the origin must be strictly earlier than the end.
            if (tsFormat.TimeScaleOrigin.IsGreaterThan(tsFormat.TimeScaleEnd) ||
                tsFormat.TimeScaleOrigin.IsEqual(tsFormat.TimeScaleEnd))
            {
                return
                    new ValidationResult(false,
                        translator.Translate(100001, "Timescale Start date must be earlier than the Timescale Finish date"));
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
