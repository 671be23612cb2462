/*
 * Resolves identifiers, members and function calls for script expressions evaluated against a
 * report element. An identifier is looked up first as a field of the element's data context, then
 * as a named Label reachable from the element, then through the base context, and otherwise
 * evaluates to its own name. Members read from the report or from the parameters placeholder
 * object resolve to report parameters. Expression-typed parameters are compiled and evaluated in
 * this same context, and a stack of the parameters under evaluation is used to reject
 * self-reference. Aggregate functions run over the data context when it is enumerable, and
 * otherwise over what the report's PY returns for the element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Scripting;

namespace IxvoTran.Reporting.Wpf
{
    internal class ReportEvaluationContext : EvaluationContext
    {
        private DependencyObject element;
        private Report report;
        private object parametersObject;
        /// <summary>
        /// Holds the parameters whose expressions are being evaluated, innermost on top.
        /// EvaluateMember checks it so that a parameter reached again through its own expression,
        /// directly or via other parameters, is rejected.
        /// </summary>
        private Stack<ReportParameter> evaluatingParameters;

        /// <summary>
        /// Without a report, no culture is copied and no locals are registered, and
        /// parametersObject stays null, so EvaluateMember never resolves parameters.
        /// </summary>
        public ReportEvaluationContext(DependencyObject element) : base(element)
        {
            this.element = element;
            report = Report.GetReport(element);
            evaluatingParameters = new Stack<ReportParameter>();
            if (report != null)
            {
                CultureInfo = report.CultureInfo;
                LocalVars.Add(HZY.I(1890), report);
                // A bare object that serves only as an identity: EvaluateMember recognises it by
                // reference, and nothing reads its members.
                parametersObject = new object();
                LocalVars.Add(HZY.I(1903), parametersObject);
            }
        }

        /// <summary>
        /// The base result counts only when it is non-null, and an unresolved name evaluates to its
        /// own text, so an unknown identifier Foo yields the string "Foo".
        /// </summary>
        public override object EvaluateIdentifier(string name)
        {
            object value;
            if (TryGetDataField(name, out value))
                return value;
            if (TryGetLabelValue(name, out value))
                return value;
            value = base.EvaluateIdentifier(name);
            if (value != null)
                return value;
            return name;
        }

        public override object EvaluateMember(object target, string name, bool last)
        {
            // Parameters match by exact, case-sensitive name, and the first match wins.
            if (target != null && (target == (object)report || target == parametersObject))
            {
                foreach (ReportParameter parameter in report.Parameters)
                {
                    if (parameter.Name == name)
                    {
                        // A parameter already on the stack means its expression has led back to
                        // itself, for example A's expression reading A, so evaluation throws
                        // instead of recursing.
                        if (evaluatingParameters.Contains(parameter))
                            throw new InvalidOperationException(HZY.I(1683));
                        // When last is true the value is computed now. Otherwise the caller gets a
                        // proxy exposing Name, Description and Type, whose Value evaluates only
                        // when it is read.
                        if (last)
                            return EvaluateParameter(parameter);
                        return new ParameterProxy(parameter, this);
                    }
                }
            }
            return base.EvaluateMember(target, name, last);
        }

        private object EvaluateParameter(ReportParameter parameter)
        {
            // Non-expression parameters return their stored Value unchanged, and an empty
            // expression yields null.
            if (parameter.Type != ReportParameterType.Expression)
                return parameter.Value;

            string expression = parameter.Value as string;
            if (string.IsNullOrEmpty(expression))
                return null;

            ByteCode code = Compiler.Compile(expression, false);
            // The parameter stays on the stack for exactly the duration of its evaluation so
            // nested references to it are detected; the pop runs even when evaluation throws.
            PushParameter(parameter);
            try
            {
                // Evaluation runs in this same context, so parameter references nested in the
                // expression come back through EvaluateMember and meet the stack check.
                return code.Evaluate(this);
            }
            finally
            {
                PopParameter();
            }
        }

        private bool TryGetDataField(string name, out object value)
        {
            value = null;
            // A data context that is null or equal to ReportItem.P offers no fields.
            if (DataContext == ReportItem.P || DataContext == null)
                return false;

            GWY accessor = DataContext.GetAccessor();
            // A field that exists but throws when read still counts as found, with value null, so
            // lookup stops here and never falls through to labels or the base context.
            if (accessor.V(name))
            {
                try
                {
                    value = accessor.U(name);
                }
                catch
                {
                    value = null;
                }
                return true;
            }
            return false;
        }

        private bool TryGetLabelValue(string name, out object value)
        {
            value = null;
            Label label = FindElement<Label>(name);
            if (label != null)
            {
                value = label.Value;
                return true;
            }
            return false;
        }

        private object FindElement(string name)
        {
            return FindElement<DependencyObject>(name);
        }

        private T FindElement<T>(string name) where T : DependencyObject
        {
            // For the name HZY.I(1829), the element itself is returned when it is a T, with no
            // search.
            if (name == HZY.I(1829))
                return element as T;
            return FindElement<T>(name, element);
        }

        /// <summary>
        /// Checks the scope's own name, then its siblings in the parent ItemWithChildren's Items,
        /// then repeats from the parent, climbing until a parent is not an ItemWithChildren. A
        /// sibling must match both type and name, but a scope whose own name matches ends the
        /// search, returning null if it is not a T.
        /// </summary>
        private T FindElement<T>(string name, DependencyObject scope) where T : DependencyObject
        {
            FrameworkElement frameworkElement = scope as FrameworkElement;
            if (frameworkElement == null)
                return default(T);

            if (frameworkElement.Name == name)
                return frameworkElement as T;

            ItemWithChildren parent = frameworkElement.Parent as ItemWithChildren;
            if (parent != null)
            {
                foreach (ReportItem item in parent.Items)
                {
                    T found = item as T;
                    if (found != null && item.Name == name)
                        return found;
                }
                return FindElement<T>(name, parent);
            }
            return default(T);
        }

        /// <summary>
        /// The first four names read attached page and range values from the element. Names not
        /// handled here go to the base context.
        /// </summary>
        public override object InvokeFunction(string name, params object[] p)
        {
            if (name != null)
            {
                if (name == HZY.I(27))
                    return element.GetValue(ReportItem.PageCurrentProperty);

                if (name == HZY.I(50))
                    return element.GetValue(ReportItem.PageCountProperty);

                if (name == HZY.I(69))
                    return element.GetValue(ReportItem.RangeItemCurrentProperty);

                if (name == HZY.I(102))
                    return element.GetValue(ReportItem.RangeItemCountProperty);

                if (name == HZY.I(1838))
                {
                    string field = ToText(p[0]);
                    IEnumerable items = GetDataItems();
                    // With no items source, every aggregate here returns int 0 rather than a
                    // double.
                    if (items == null)
                        return 0;
                    // Average and sum use GetNumber, so rows lacking the field count as 0 and
                    // lower an average. An empty sequence averages to 0.
                    return items.Cast<object>().Select(item => GetNumber(item, field)).DefaultIfEmpty().Average();
                }

                if (name == HZY.I(1845))
                {
                    string field = ToText(p[0]);
                    IEnumerable items = GetDataItems();
                    if (items == null)
                        return 0;
                    return items.Cast<object>().Sum(item => GetNumber(item, field));
                }

                if (name == HZY.I(1852))
                {
                    string field = ToText(p[0]);
                    IEnumerable items = GetDataItems();
                    if (items == null)
                        return 0;
                    // Min and Max compare raw field values with the default comparer rather than
                    // GetNumber, so values keep their own type. A missing field contributes int 0,
                    // and an empty sequence gives null because the selected type is object.
                    return items.Cast<object>().Min(item => GetFieldValue(item, field));
                }

                if (name == HZY.I(1859))
                {
                    string field = ToText(p[0]);
                    IEnumerable items = GetDataItems();
                    if (items == null)
                        return 0;
                    return items.Cast<object>().Max(item => GetFieldValue(item, field));
                }

                if (name == HZY.I(1866))
                {
                    // Every item is counted, whether or not it has the field.
                    ToText(p[0]);
                    IEnumerable items = GetDataItems();
                    if (items == null)
                        return 0;
                    int count = 0;
                    foreach (object item in items)
                        count++;
                    return count;
                }

                if (name == HZY.I(1877))
                {
                    string field = ToText(p[0]);
                    IEnumerable items = GetDataItems();
                    if (items == null)
                        return 0;

                    // An even count averages the two middle values and an odd count takes the
                    // middle one. For 3, 1, 2, 4 the sorted order is 1, 2, 3, 4, giving (2 + 3) /
                    // 2 = 2.5. For 1, 2, 3 the result is 2.
                    IOrderedEnumerable<double> sorted = items.Cast<object>()
                        .Select(item => GetNumber(item, field))
                        .OrderBy(number => number);
                    int count = sorted.Count();
                    if (count == 0)
                        return 0;
                    if (count % 2 == 0)
                        return (sorted.ElementAt(count / 2 - 1) + sorted.ElementAt(count / 2)) / 2d;
                    return sorted.ElementAt(count / 2);
                }
            }
            return base.InvokeFunction(name, p);
        }

        private IEnumerable GetDataItems()
        {
            // The element's own data context is used when it is enumerable. Only a ReportItem can
            // fall back to the items its report supplies.
            IEnumerable items = DataContext as IEnumerable;
            if (items == null)
            {
                ReportItem reportItem = element as ReportItem;
                if (reportItem != null)
                    items = reportItem.Report.PY(reportItem, reportItem.DataContext);
            }
            return items;
        }

        /// <summary>
        /// A null item or a missing field gives 0. Conversion uses the report's culture when there
        /// is one, else the context's culture, so "1,5" reads as 1.5 under a culture using a
        /// decimal comma.
        /// </summary>
        private double GetNumber(object item, string field)
        {
            if (item == null)
                return 0d;
            GWY accessor = item.GetAccessor();
            if (accessor.V(field))
                return Convert.ToDouble(accessor.U(field), report != null ? report.CultureInfo : CultureInfo);
            return 0d;
        }

        /// <summary>
        /// Unlike GetNumber, the value keeps its own type, and a null item or missing field yields
        /// a boxed int 0.
        /// </summary>
        private static object GetFieldValue(object item, string field)
        {
            if (item == null)
                return 0;
            GWY accessor = item.GetAccessor();
            if (accessor.V(field))
                return accessor.U(field);
            return 0;
        }

        private string ToText(object value)
        {
            return Convert.ToString(value, CultureInfo);
        }

        /// <summary>
        /// PushParameter and PopParameter are paired in EvaluateParameter's try/finally, which
        /// keeps the stack balanced.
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
        /// Read through the dependency property, so the value reflects whatever data context is in
        /// effect on the element.
        /// </summary>
        private object DataContext
        {
            get { return element.GetValue(FrameworkElement.DataContextProperty); }
        }

        private string ElementName
        {
            get { return element.GetValue(FrameworkElement.NameProperty) as string; }
        }

        /// <summary>
        /// Each read of Value re-evaluates the parameter through the owning context, so the cycle
        /// check applies to it as well.
        /// </summary>
        private class ParameterProxy
        {
            private ReportParameter parameter;
            private ReportEvaluationContext context;

            public ParameterProxy(ReportParameter parameter, ReportEvaluationContext context)
            {
                this.parameter = parameter;
                this.context = context;
            }

            public string Name
            {
                get { return parameter.Name; }
            }

            public string Description
            {
                get { return parameter.Description; }
            }

            public ReportParameterType Type
            {
                get { return parameter.Type; }
            }

            public object Value
            {
                get { return context.EvaluateParameter(parameter); }
            }
        }
    }
}
