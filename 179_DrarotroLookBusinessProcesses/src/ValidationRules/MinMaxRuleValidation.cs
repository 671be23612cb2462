using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Infrastructure;
using System;
using System.Globalization;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using System.Windows;

namespace Drarotro.Look.BusinessProcesses.ValidationRules
{
    /// <summary>
    /// Checks that the property parses as an int within inclusive bounds given by the attribute
    /// parameters.
    /// </summary>
    public class MinMaxRuleValidation : ValidationRule, IMinMaxRuleValidation
    {
        #region IMinMaxRuleValidation Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ITranslator translator = Container.Resolve<ITranslator>();
            // parameters expected: 
            // 0 min value - Int
            // 1 max value - Int
            // 2 translation id - Int
            // 3 default error message - String
            if (ValidationParams.Length != 4)
            {
                throw new Exception("MinMaxRuleValidation - Parameters expected in this order: <minvalue><maxvalue><translationId><def.error message>");
            }
            int iValidFrom = (int) ValidationParams[0];
            int iValidTo = (int) ValidationParams[1];

            int iValue;
            // Parses the ToString text, so a non-numeric or out-of-int-range value fails with the
            // same message as one outside the bounds.
            bool bRet = int.TryParse(PropertyValue.ToString(), out iValue);
            if (bRet)
            {
                // Bounds are inclusive: with 1 and 10, both 1 and 10 pass and 0 and 11 fail.
                if (iValue < iValidFrom || iValue > iValidTo)
                {
                    return
                        new ValidationResult(false,
                                             translator.Translate((int) ValidationParams[2],
                                                                  (string) ValidationParams[3]));
                }
            }
            else
            {
                return
                    new ValidationResult(false,
                                         translator.Translate((int) ValidationParams[2], (string) ValidationParams[3]));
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
