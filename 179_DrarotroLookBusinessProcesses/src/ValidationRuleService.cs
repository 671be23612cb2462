using Drarotro.Look.Infrastructure;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using System.Windows.Controls;
using System.Reflection;
using System.Globalization;

namespace Drarotro.Look.BusinessProcesses
{
    public class ValidationRuleService : IValidationRuleService
    {
        /// <summary>
        /// Runs every SetValidationRule attribute on the named property in turn and stops at the
        /// first failure, so later rules are not run once one fails.
        /// </summary>
        public ValidationResult Validate(object dataObject, string columnName)
        {
            object[] customAttrs = dataObject.GetType().GetProperty(columnName)
                                        .GetCustomAttributes(typeof(SetValidationRule), true);
            foreach (SetValidationRule attr in customAttrs)
            {
                // Resolves the rule type named by the attribute; the rule instance is shared, so
                // its parameters and value are overwritten on each call.
                IValidationRule validationRule = Container.Resolve(attr.IValidationRuleType) as IValidationRule;
                validationRule.ValidationParams = attr.Parameters;
                validationRule.PropertyName = columnName;
                validationRule.PropertyValue = dataObject.GetType().GetProperty(columnName).GetValue(dataObject, null);
                ValidationResult result = validationRule.Validate(dataObject, CultureInfo.CurrentCulture);
                
                // Objects that track errors themselves are told the pass or fail result for each
                // rule that runs.
                var ero = dataObject as IErrorProvider;
                // special validation support can only work with classes like group, sort, timescale (complex validation among child control)
                if (ero != null)
                {
                    if (result.IsValid)
                    {
                        ero.SetValidationPass(columnName);
                    }
                    else ero.SetValidationFail(columnName);
                }

                if (!result.IsValid)
                {
                    return result;
                }
            }
            // A property with no rule attributes counts as valid.
            return new ValidationResult(true, null);
        }
        
        [Dependency]
        public virtual IUnityContainer Container
        {
            get;
            set;
        }

    }
}
