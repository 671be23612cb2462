using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.BusinessProcesses.ValidationRules
{
    /// <summary>
    /// Fails when two visible entries use the same FieldName. Hidden entries may repeat a field
    /// freely.
    /// </summary>
    public class SortFieldsValidationRule : ValidationRule, ISortFieldsValidationRule
    {
        #region IValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null collection has no duplicates and passes.
            if (PropertyValue == null)
            {
                return new ValidationResult(true, null);
            }
            ITranslator translator = Container.Resolve<ITranslator>();
            for (int i = 0; i < (PropertyValue as ICollection<GroupSortFieldInfo>).Count; i++)
            {
                // Compares each pair once, with j after i, so the cost grows with the square of
                // the count.
                for (int j = i + 1; j < (PropertyValue as ICollection<GroupSortFieldInfo>).Count; j++)
                {
                    GroupSortFieldInfo x = (PropertyValue as ICollection<GroupSortFieldInfo>).ElementAt(i);
                    GroupSortFieldInfo y = (PropertyValue as ICollection<GroupSortFieldInfo>).ElementAt(j);
                    
                    // The comparison is an ordinal, case-sensitive string match.
                    if (x.Visible && y.Visible && x.FieldName.Equals(y.FieldName))
                    {
                        return new ValidationResult(false, translator.Translate(100005, "Group fields or sort fields must be unique"));
                    }
                }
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
