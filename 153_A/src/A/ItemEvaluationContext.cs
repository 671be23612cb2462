/*
 * Resolves script identifiers, member accesses and function calls for one report element. A name
 * is looked up first as a field of the element's data context, then as a named Label near the
 * element in the item tree, then through the base context, and otherwise evaluates to its own
 * text. The report and a placeholder object are registered as local variables, and member access
 * on either resolves report parameters. Expression parameters are compiled and evaluated here,
 * with a stack of in-progress parameters to reject cycles. Aggregate functions run over the data
 * context's rows, or over the rows that the report's PF supplies for the item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using IxvoTran.Reporting.Wpf;
using IxvoTran.Scripting;

namespace A
{
    class ItemEvaluationContext : EvaluationContext
    {
        /// <summary>
        /// When the element has no report, the culture and local variables stay unset and report
        /// remains null, so the parameter branch in EvaluateMember can never match.
        /// </summary>
        public ItemEvaluationContext(DependencyObject element)
            : base(element)
        {
            this.element = element;

            report = Report.GetReport(element);
            evaluatingParameters = new Stack<ReportParameter>();

            if (report != null)
            {
                CultureInfo = report.CultureInfo;
                LocalVars.Add(JBF.V(1665), report);
                // This plain object is only an identity token: EvaluateMember recognizes it by
                // reference and answers its members with report parameters, just as it does for
                // the report itself.
                parametersObject = new object();
                LocalVars.Add(JBF.V(1678), parametersObject);
            }
        }

        /// <summary>
        /// Because the name itself is the last fallback, an unknown identifier never comes back as
        /// null; it evaluates to its own text.
        /// </summary>
        public override object EvaluateIdentifier(string name)
        {
            object value;

            if (TryGetDataField(name, out value))
            {
                return value;
            }

            if (TryGetLabelValue(name, out value))
            {
                return value;
            }

            // A null from the base lookup is treated the same as not found, so it also falls
            // through to returning the name.
            value = base.EvaluateIdentifier(name);
            if (value != null)
            {
                return value;
            }

            return name;
        }

        /// <summary>
        /// Parameters are matched by exact name, and the first match wins. The last member in a
        /// chain yields the parameter's value. An inner member yields a proxy, so an access such as
        /// Name or Type can follow it. A name that matches no parameter falls through to the base.
        /// </summary>
        public override object EvaluateMember(object target, string name, bool last)
        {
            if (target != null && (target == report || target == parametersObject))
            {
                foreach (var p in report.Parameters)
                {
                    if (p.Name == name)
                    {
                        // If parameter A's expression refers to B and B's refers back to A, then
                        // evaluating A pushes A, B's expression reaches A while A is still on the
                        // stack, and this throws.
                        if (evaluatingParameters.Contains(p))
                            throw new InvalidOperationException(JBF.V(1354));

                        if (last)
                        {
                            return EvaluateParameter(p);
                        }
                        else
                        {
                            return new ParameterProxy(p, this);
                        }
                    }
                }
            }

            return base.EvaluateMember(target, name, last);
        }

        /// <summary>
        /// Non-expression parameters return their stored value unchanged. An expression parameter
        /// needs a string value, and a null, empty or non-string value yields null. The expression
        /// is compiled again on every call.
        /// </summary>
        private object EvaluateParameter(ReportParameter parameter)
        {
            if (parameter.Type != ReportParameterType.Expression)
            {
                return parameter.Value;
            }

            string expression = parameter.Value as string;
            if (string.IsNullOrEmpty(expression))
            {
                return null;
            }

            ByteCode code = Compiler.Compile(expression, false);

            // The push and pop bracket the evaluation so that nested parameter references can
            // detect cycles. The pop runs even when the evaluation throws.
            PushParameter(parameter);
            object result;
            try
            {
                result = code.Evaluate(this);
            }
            finally
            {
                PopParameter();
            }

            return result;
        }

        /// <summary>
        /// Reports no field when the data context is null or is ReportItem.PF. The data context is
        /// passed through P, and the name counts as a field when K returns true for it.
        /// </summary>
        private bool TryGetDataField(string name, out object value)
        {
            value = null;

            if (CurrentDataContext == ReportItem.PF || CurrentDataContext == null)
            {
                return false;
            }

            YYF fields = CurrentDataContext.P();

            if (fields.K(name))
            {
                // A failure while reading the field still counts as found, with a null value, so
                // the field keeps shadowing any Label or base identifier of the same name.
                try
                {
                    value = fields.I(name);
                }
                catch
                {
                    value = null;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        private bool TryGetLabelValue(string name, out object value)
        {
            value = null;

            // Only a Label whose Name matches exactly is found, and its Value is returned as it
            // is.
            Label label = FindItem<Label>(name);

            if (label != null)
            {
                value = label.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// An untyped variant that matches an element of any DependencyObject type.
        /// </summary>
        private object FindItem(string name)
        {
            return FindItem<DependencyObject>(name);
        }

        private T FindItem<T>(string name) where T : DependencyObject
        {
            // One reserved name refers to the element itself, with no search; the result is null
            // if the element is not a T.
            if (name == JBF.V(1500))
            {
                return (object)element as T;
            }

            return FindItem<T>(name, element);
        }

        /// <summary>
        /// Checks the start element, then the direct items of its ItemWithChildren parent, then
        /// repeats from that parent. Items nested deeper inside siblings are never examined. The
        /// walk ends at the first element that is not a FrameworkElement, or whose parent is
        /// missing or is not an ItemWithChildren.
        /// </summary>
        private T FindItem<T>(string name, DependencyObject start) where T : DependencyObject
        {
            FrameworkElement current = start as FrameworkElement;
            if (current == null) return null;

            if (current.Name == name && current is T)
            {
                return (T)(object)current;
            }

            if (current.Parent != null)
            {
                if (current.Parent is ItemWithChildren)
                {
                    ItemWithChildren parent = current.Parent as ItemWithChildren;

                    foreach (var sibling in parent.Items)
                    {
                        if (sibling is T)
                        {
                            if (sibling.Name == name)
                            {
                                return (T)(object)sibling;
                            }
                        }
                    }

                    return FindItem<T>(name, parent);
                }
            }

            return null;
        }

        /// <summary>
        /// Page and range functions return the element's values of ReportItem's page and range
        /// properties. The aggregate functions use the data context when it is enumerable, and
        /// otherwise the result of the report's PF for the item. With no data they return 0.
        /// </summary>
        public override object InvokeFunction(string name, params object[] p)
        {
            if (name == JBF.V(1509))
            {
                return element.GetValue(ReportItem.PageCurrentProperty);
            }
            else if (name == JBF.V(1532))
            {
                return element.GetValue(ReportItem.PageCountProperty);
            }
            else if (name == JBF.V(1551))
            {
                return element.GetValue(ReportItem.RangeItemCurrentProperty);
            }
            else if (name == JBF.V(1584))
            {
                return element.GetValue(ReportItem.RangeItemCountProperty);
            }
            else if (name == JBF.V(1613))
            {
                string fieldName = ToText(p[0]);

                IEnumerable data = CurrentDataContext as IEnumerable;
                if (data == null)
                {
                    var item = element as ReportItem;
                    if (item != null)
                    {
                        data = item.Report.PF(item, item.DataContext);
                    }
                }

                if (data == null) return 0;
                // DefaultIfEmpty turns empty data into one null row, which scores 0, so Average
                // returns 0 instead of throwing. Null rows and rows without the field count as 0
                // and still add to the divisor; values 2, 4 and one missing give (2+4+0)/3 = 2.
                return data.Cast<object>().DefaultIfEmpty().Average(row =>
                {
                    if (row == null) return 0;
                    var fields = row.P();
                    if (fields.K(fieldName))
                    {
                        return Convert.ToDouble(fields.I(fieldName), AggregateCulture);
                    }
                    else
                    {
                        return 0;
                    }
                });
            }
            else if (name == JBF.V(1620))
            {
                string fieldName = ToText(p[0]);

                IEnumerable data = CurrentDataContext as IEnumerable;
                if (data == null)
                {
                    var item = element as ReportItem;
                    if (item != null)
                    {
                        data = item.Report.PF(item, item.DataContext);
                    }
                }

                if (data == null) return 0;
                // An empty sequence sums to 0, and null rows or missing fields add nothing.
                return data.Cast<object>().Sum(row =>
                {
                    if (row == null) return 0;
                    var fields = row.P();
                    if (fields.K(fieldName))
                    {
                        return Convert.ToDouble(fields.I(fieldName), AggregateCulture);
                    }
                    else
                    {
                        return 0;
                    }
                });
            }
            else if (name == JBF.V(1627))
            {
                string fieldName = ToText(p[0]);

                IEnumerable data = CurrentDataContext as IEnumerable;
                if (data == null)
                {
                    var item = element as ReportItem;
                    if (item != null)
                    {
                        data = item.Report.PF(item, item.DataContext);
                    }
                }

                if (data == null) return 0;
                // Min and Max compare the raw field objects rather than doubles, with integer 0
                // standing in for null rows and missing fields. Over empty data the result is
                // null, not 0.
                return data.Cast<object>().Min(row =>
                {
                    if (row == null) return 0;
                    var fields = row.P();
                    if (fields.K(fieldName))
                    {
                        return fields.I(fieldName);
                    }
                    else
                    {
                        return 0;
                    }
                });
            }
            else if (name == JBF.V(1634))
            {
                string fieldName = ToText(p[0]);

                IEnumerable data = CurrentDataContext as IEnumerable;
                if (data == null)
                {
                    var item = element as ReportItem;
                    if (item != null)
                    {
                        data = item.Report.PF(item, item.DataContext);
                    }
                }

                if (data == null) return 0;
                return data.Cast<object>().Max(row =>
                {
                    if (row == null) return 0;
                    var fields = row.P();
                    if (fields.K(fieldName))
                    {
                        return fields.I(fieldName);
                    }
                    else
                    {
                        return 0;
                    }
                });
            }
            else if (name == JBF.V(1641))
            {
                // The field argument is converted but not used: every row is counted, null rows
                // and rows without the field included.
                ToText(p[0]);

                IEnumerable data = CurrentDataContext as IEnumerable;
                if (data == null)
                {
                    var item = element as ReportItem;
                    if (item != null)
                    {
                        data = item.Report.PF(item, item.DataContext);
                    }
                }

                if (data == null) return 0;

                int count = 0;
                foreach (var row in data)
                {
                    count++;
                }
                return count;
            }
            else if (name == JBF.V(1652))
            {
                string fieldName = ToText(p[0]);

                IEnumerable data = CurrentDataContext as IEnumerable;
                if (data == null)
                {
                    var item = element as ReportItem;
                    if (item != null)
                    {
                        data = item.Report.PF(item, item.DataContext);
                    }
                }

                if (data == null) return 0;

                // Values are converted to double and sorted. The query is deferred, so Count and
                // each ElementAt enumerate and sort the data again.
                var values = data.Cast<object>().Select(row =>
                {
                    if (row == null) return 0;
                    var fields = row.P();
                    if (fields.K(fieldName))
                    {
                        return Convert.ToDouble(fields.I(fieldName), AggregateCulture);
                    }
                    else
                    {
                        return 0;
                    }
                }).OrderBy(value => value);

                int count = values.Count();
                if (count == 0) return 0;

                // Four sorted values 1, 3, 5, 9 give the mean of the values at indices 1 and 2,
                // (3+5)/2 = 4; three values 1, 3, 5 give the value at index 1, which is 3.
                if (count % 2 == 0)
                {
                    return (values.ElementAt(count / 2 - 1) + values.ElementAt(count / 2)) / 2.0;
                }
                else
                {
                    return values.ElementAt(count / 2);
                }
            }
            else
            {
                return base.InvokeFunction(name, p);
            }
        }

        /// <summary>
        /// Uses the context's own culture, not AggregateCulture, to turn a function argument into a
        /// field name.
        /// </summary>
        private string ToText(object value)
        {
            return Convert.ToString(value, CultureInfo);
        }

        /// <summary>
        /// Every push must be matched by a pop, as EvaluateParameter ensures with its finally
        /// block; a missed pop would make later reads of that parameter look cyclic and throw.
        /// </summary>
        private void PushParameter(ReportParameter parameter)
        {
            evaluatingParameters.Push(parameter);
        }

        private void PopParameter()
        {
            evaluatingParameters.Pop();
        }

        private bool IsEvaluating(ReportParameter parameter)
        {
            return evaluatingParameters.Contains(parameter);
        }

        /// <summary>
        /// Read through the dependency property, so a data context inherited from an ancestor
        /// element is seen here too.
        /// </summary>
        private object CurrentDataContext
        {
            get
            {
                return element.GetValue(FrameworkElement.DataContextProperty);
            }
        }

        private string ElementName
        {
            get
            {
                return element.GetValue(FrameworkElement.NameProperty) as string;
            }
        }

        private DependencyObject element;
        private Report report;
        private object parametersObject;
        /// <summary>
        /// Holds the parameters whose expressions are being evaluated, innermost last; it is empty
        /// whenever no parameter evaluation is in progress.
        /// </summary>
        private Stack<ReportParameter> evaluatingParameters;

        /// <summary>
        /// The culture the aggregates convert values with: the report's, or the context's own
        /// when there is no report.
        /// </summary>
        private CultureInfo AggregateCulture
        {
            get { return (report != null) ? report.CultureInfo : CultureInfo; }
        }

        /// <summary>
        /// Name, Description and Type are passed straight through from the parameter. Value is
        /// evaluated anew on every read through the owning context, so cycle detection applies
        /// there as well.
        /// </summary>
        private class ParameterProxy
        {
            public ParameterProxy(ReportParameter parameter, ItemEvaluationContext context)
            {
                this.parameter = parameter;
                this.context = context;
            }

            public string Name
            {
                get
                {
                    return parameter.Name;
                }
            }

            public string Description
            {
                get
                {
                    return parameter.Description;
                }
            }

            public ReportParameterType Type
            {
                get
                {
                    return parameter.Type;
                }
            }

            public object Value
            {
                get
                {
                    return context.EvaluateParameter(parameter);
                }
            }

            private ReportParameter parameter;
            private ItemEvaluationContext context;
        }
    }
}
