/*
 * Evaluates script identifiers, member accesses and function calls for one element of a report,
 * layering report-specific lookups over the base evaluation context. Identifiers resolve first
 * against the element's data context, then against named labels found by walking up the item tree,
 * then through the base context. Members of the report or of the parameters object resolve to
 * report parameters by name. Expression-typed parameters are compiled and evaluated in this same
 * context, with a stack of in-progress parameters used to reject circular references. Function
 * calls add page and range counters read from the element, and average, sum, minimum, maximum,
 * count and median over the element's data records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

using IxvoTran.Scripting;

namespace ReportLayout2
{
    class ReportEvaluationContext : EvaluationContext
    {
        /// <summary>
        /// The element this context evaluates for. Its DataContext feeds identifier lookup and the
        /// aggregates, and label searches start from its place in the tree. Its dependency values
        /// supply the page and range counters.
        /// </summary>
        private DependencyObject item;
        /// <summary>
        /// The report that owns the element, or null; when null, no member access resolves to a
        /// parameter and all of them fall through to the base context.
        /// </summary>
        private IxvoTran.Reporting.Silverlight.Report report;
        /// <summary>
        /// A fresh object whose only role is its identity: it is stored as a local variable, and
        /// EvaluateMember treats a member access on it like one on the report.
        /// </summary>
        private object parametersObject;
        /// <summary>
        /// Parameters whose expressions are being evaluated right now, innermost on top;
        /// EvaluateMember refuses to resolve any parameter that is still on it.
        /// </summary>
        private Stack<IxvoTran.Reporting.Silverlight.ReportParameter> evaluatingParameters;
        /// <summary>
        /// Key selector for sorting median values, created once on first use and shared by all
        /// instances.
        /// </summary>
        private static Func<double, double> identitySelector;

        /// <summary>
        /// The element is also handed to the base context; the report is looked up from the element
        /// once here and kept for the context's life.
        /// </summary>
        public ReportEvaluationContext(DependencyObject item)
            : base(item)
        {
            this.item = item;
            report = IxvoTran.Reporting.Silverlight.Report.GetReport(item);
            evaluatingParameters = new Stack<IxvoTran.Reporting.Silverlight.ReportParameter>();
            if (report != null)
            {
                // Without a report, the context's culture and the report and parameter variables
                // are left unset, so parameter lookups fall through to the base context. The
                // aggregates then convert values with the context's own culture.
                CultureInfo = report.CultureInfo;
                // Two local variables are registered, one bound to the report itself and one to
                // the parameters sentinel, so script can reach parameters through either name.
                LocalVars.Add(StringResources.ReadString(2611), report);
                parametersObject = new object();
                LocalVars.Add(StringResources.ReadString(3824), parametersObject);
            }
        }

        /// <summary>
        /// Resolution order matters: a data property of the element's DataContext shadows a label
        /// of the same name, and both shadow whatever the base context knows. When nothing
        /// resolves, the identifier's own text is returned, so an unknown bare word evaluates to
        /// that string instead of null.
        /// </summary>
        public override object EvaluateIdentifier(string name)
        {
            object result;
            if (this.TryEvaluateDataProperty(name, out result))
            {
                return result;
            }
            if (this.TryEvaluateLabel(name, out result))
            {
                return result;
            }
            result = base.EvaluateIdentifier(name);
            if (result != null)
            {
                return result;
            }
            // Any null from the base context, whatever its cause, is replaced by the identifier
            // text.
            return name;
        }

        /// <summary>
        /// Matches the member name against the report's parameters, and the first parameter with an
        /// equal Name wins. The last flag chooses between the parameter's value, at the end of a
        /// member chain, and a ParameterView, so a longer chain can go on to read Name,
        /// Description, Type or Value. Any other target, or a name matching no parameter, goes to
        /// the base context.
        /// </summary>
        public override object EvaluateMember(object target, string name, bool last)
        {
            // Without a report both the report and the sentinel are null, so the null check keeps
            // a null target from matching them, which also keeps report.Parameters from being read
            // on a null report.
            if ((target != null) && ((target == report) || (target == parametersObject)))
            {
                foreach (IxvoTran.Reporting.Silverlight.ReportParameter parameter in report.Parameters)
                {
                    if (parameter.Name == name)
                    {
                        // A parameter reached while it is already on the stack means its
                        // expression led back to itself. If A's expression reads B and B's reads
                        // A, evaluating A pushes A, evaluating B pushes B, and B's reference to A
                        // lands here and throws.
                        if (evaluatingParameters.Contains(parameter))
                        {
                            throw new InvalidOperationException(StringResources.ReadString(3628));
                        }
                        if (last)
                        {
                            return this.EvaluateParameter(parameter);
                        }
                        return new ParameterView(parameter, this);
                    }
                }
            }
            return base.EvaluateMember(target, name, last);
        }

        /// <summary>
        /// A non-expression parameter returns its stored Value unchanged. An expression parameter
        /// treats Value as source text, compiles it on every call and evaluates it against this
        /// context, so it can use identifiers, other parameters and the aggregate functions. Null
        /// or empty text, or a Value that is not a string, yields null.
        /// </summary>
        private object EvaluateParameter(IxvoTran.Reporting.Silverlight.ReportParameter parameter)
        {
            ByteCode code;
            string expression;
            if (parameter.Type != IxvoTran.Reporting.Silverlight.ReportParameterType.Expression)
            {
                return parameter.Value;
            }
            expression = parameter.Value as string;
            if (string.IsNullOrEmpty(expression))
            {
                return null;
            }
            code = Compiler.Compile(expression, false);
            // Push and pop wrap the evaluation so the cycle check in EvaluateMember sees this
            // parameter while its own expression runs. A try/finally ensures the parameter leaves
            // the stack even when evaluation throws.
            this.PushParameter(parameter);
            try
            {
                return code.Evaluate(this);
            }
            finally
            {
                PopParameter();
            }
        }

        /// <summary>
        /// Looks the name up as a property of the element's DataContext. A property that exists but
        /// whose getter throws still counts as found, with a null value, so it still shadows any
        /// label or base variable of that name. A missing DataContext or property reports not
        /// found.
        /// </summary>
        private bool TryEvaluateDataProperty(string name, out object value)
        {
            IPropertyAccessor properties;
            value = null;
            if (this.ItemDataContext == null)
            {
                return false;
            }
            properties = ObjectProperties.WithProperties(this.ItemDataContext);
            if (properties.HasProperty(name))
            {
                try
                {
                    value = properties.GetPropertyValue(name);
                }
                catch
                {
                    value = null;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A Label found by FindItem yields the value of the label member read below, and counts as
        /// resolved even when that value is null.
        /// </summary>
        private bool TryEvaluateLabel(string name, out object value)
        {
            value = null;
            IxvoTran.Reporting.Silverlight.Label label;
            label = this.FindItem<IxvoTran.Reporting.Silverlight.Label>(name);
            if (label != null)
            {
                value = label.cf1e84b9b720ebabfd6785850b82dab1a;
                return true;
            }
            return false;
        }

        private object FindItem(string name)
        {
            return this.FindItem<DependencyObject>(name);
        }

        /// <summary>
        /// The search starts at this context's own element and proceeds as the overload taking a
        /// start element describes.
        /// </summary>
        private T FindItem<T>(string name) where T : DependencyObject
        {
            // One reserved name resolves to this context's own item; the result is null if that
            // item is not a T.
            if (name == StringResources.ReadString(3774))
            {
                return item as T;
            }
            return this.FindItem<T>(name, item);
        }

        /// <summary>
        /// Searches outward through the item tree: at each level it checks the start element, then
        /// the items of its parent container in order, then repeats from the container. Descendants
        /// of those items are never searched. With element X and label L both in group G, which
        /// sits in page P, the search checks X, then G's items and finds L; a label directly in P
        /// is found only one level later, after G itself. It ends with null at a
        /// non-FrameworkElement or when the parent is missing or not a container.
        /// </summary>
        private T FindItem<T>(string name, DependencyObject start) where T : DependencyObject
        {
            IxvoTran.Reporting.Silverlight.ItemWithChildren container;
            FrameworkElement element = start as FrameworkElement;
            if (element == null)
            {
                return default(T);
            }
            // Name and type must both match; an element with the right name but another type is
            // passed over and the search goes on.
            if ((element.Name == name) && (element is T))
            {
                return (T)((object)element);
            }
            if (element.Parent != null)
            {
                if (element.Parent is IxvoTran.Reporting.Silverlight.ItemWithChildren)
                {
                    container = element.Parent as IxvoTran.Reporting.Silverlight.ItemWithChildren;
                    // Only direct items of the container are compared, and the first that is a T
                    // with the given name wins.
                    foreach (IxvoTran.Reporting.Silverlight.ReportItem child in container.Items)
                    {
                        if (child is T)
                        {
                            if (child.Name == name)
                            {
                                return (T)((object)child);
                            }
                        }
                    }
                    return this.FindItem<T>(name, container);
                }
            }
            return default(T);
        }

        /// <summary>
        /// Dispatches the function name through a table of reserved names mapped to indexes 0 to 9;
        /// names not in the table, and a null name, go to the base context. Indexes 0 to 3 read
        /// page and range counters from the element. Indexes 4 to 9 aggregate over the element's
        /// data records. Except for the count, each takes the field name from its first argument,
        /// so p must hold at least one value.
        /// </summary>
        public override object InvokeFunction(string name, params object[] p)
        {
            if (name != null)
            {
                // The name table is static, shared by all instances, and built on the first call
                // that finds it unset.
                if (PropertyIndexes.indexByName == null)
                {
                    Dictionary<string, int> indexes = new Dictionary<string, int>(10);
                    indexes.Add(StringResources.ReadString(728), 0);
                    indexes.Add(StringResources.ReadString(751), 1);
                    indexes.Add(StringResources.ReadString(770), 2);
                    indexes.Add(StringResources.ReadString(803), 3);
                    indexes.Add(StringResources.ReadString(3783), 4);
                    indexes.Add(StringResources.ReadString(3790), 5);
                    indexes.Add(StringResources.ReadString(3797), 6);
                    indexes.Add(StringResources.ReadString(3804), 7);
                    indexes.Add(StringResources.ReadString(3610), 8);
                    indexes.Add(StringResources.ReadString(3811), 9);
                    PropertyIndexes.indexByName = indexes;
                }
                int index;
                if (PropertyIndexes.indexByName.TryGetValue(name, out index))
                {
                    switch (index)
                    {
                        // Counters are returned as stored in the element's dependency properties,
                        // without conversion.
                        case 0:
                            return item.GetValue(IxvoTran.Reporting.Silverlight.ReportItem.PageCurrentProperty);
                        case 1:
                            return item.GetValue(IxvoTran.Reporting.Silverlight.ReportItem.PageCountProperty);
                        case 2:
                            return item.GetValue(IxvoTran.Reporting.Silverlight.ReportItem.RangeItemCurrentProperty);
                        case 3:
                            return item.GetValue(IxvoTran.Reporting.Silverlight.ReportItem.RangeItemCountProperty);
                        case 4:
                            {
                                // Field values 2 and 4 average to 3. A null record, or one lacking
                                // the field, counts as 0 and still adds to the divisor, so 2, 4
                                // and a missing field give (2 + 4 + 0) / 3 = 2.
                                AverageSelector average = new AverageSelector();
                                average.evaluator = this;
                                average.field = ToFieldName(p[0]);
                                // Every aggregate gathers records the same way: the element's
                                // DataContext when it is a sequence, otherwise, for a report item,
                                // the sequence obtained from the item and its own DataContext.
                                // When neither gives a sequence, the result is the integer 0, not
                                // a double.
                                IEnumerable items = this.ItemDataContext as IEnumerable;
                                if (items == null)
                                {
                                    IxvoTran.Reporting.Silverlight.ReportItem reportItem = item as IxvoTran.Reporting.Silverlight.ReportItem;
                                    if (reportItem != null)
                                    {
                                        items = reportItem.c2d2e693fb37a710f21c38cffe4554666.cf1f441fedfbbb42a3bf5e9938b532351(reportItem, reportItem.DataContext);
                                    }
                                }
                                if (items == null)
                                {
                                    return 0;
                                }
                                // Enumerable.Average throws InvalidOperationException on an empty
                                // sequence, so an empty sequence is given one null record, which
                                // counts as 0, matching Sum and the median.
                                return Enumerable.Average<object>(Enumerable.DefaultIfEmpty<object>(Enumerable.Cast<object>(items)), new Func<object, double>(average.SelectNumber));
                            }
                        case 5:
                            {
                                // An empty sequence sums to 0, and null records or records lacking
                                // the field add 0, so 1.5, a missing field and 2 give 3.5.
                                SumSelector sum = new SumSelector();
                                sum.evaluator = this;
                                sum.field = ToFieldName(p[0]);
                                IEnumerable items = this.ItemDataContext as IEnumerable;
                                if (items == null)
                                {
                                    IxvoTran.Reporting.Silverlight.ReportItem reportItem = item as IxvoTran.Reporting.Silverlight.ReportItem;
                                    if (reportItem != null)
                                    {
                                        items = reportItem.c2d2e693fb37a710f21c38cffe4554666.cf1f441fedfbbb42a3bf5e9938b532351(reportItem, reportItem.DataContext);
                                    }
                                }
                                if (items == null)
                                {
                                    return 0;
                                }
                                return Enumerable.Sum<object>(Enumerable.Cast<object>(items), new Func<object, double>(sum.SelectNumber));
                            }
                        case 6:
                            {
                                // Minimum and maximum compare the raw field values, unconverted,
                                // through the default comparer for object, so the result keeps the
                                // field's own type. A null record or a record lacking the field is
                                // represented by a boxed integer 0 that takes part in the
                                // comparison.
                                MinSelector min = new MinSelector();
                                min.field = this.ToFieldName(p[0]);
                                IEnumerable items = this.ItemDataContext as IEnumerable;
                                if (items == null)
                                {
                                    IxvoTran.Reporting.Silverlight.ReportItem reportItem = item as IxvoTran.Reporting.Silverlight.ReportItem;
                                    if (reportItem != null)
                                    {
                                        items = reportItem.c2d2e693fb37a710f21c38cffe4554666.cf1f441fedfbbb42a3bf5e9938b532351(reportItem, reportItem.DataContext);
                                    }
                                }
                                if (items == null)
                                {
                                    return 0;
                                }
                                // Because the selected values are of a reference type, null values
                                // are skipped and an empty sequence returns null instead of
                                // throwing.
                                return Enumerable.Min<object, object>(Enumerable.Cast<object>(items), new Func<object, object>(min.SelectValue));
                            }
                        case 7:
                            {
                                // Mirrors the minimum, using Enumerable.Max, including the null
                                // result on an empty sequence.
                                MaxSelector max = new MaxSelector();
                                max.field = this.ToFieldName(p[0]);
                                IEnumerable items = this.ItemDataContext as IEnumerable;
                                if (items == null)
                                {
                                    IxvoTran.Reporting.Silverlight.ReportItem reportItem = item as IxvoTran.Reporting.Silverlight.ReportItem;
                                    if (reportItem != null)
                                    {
                                        items = reportItem.c2d2e693fb37a710f21c38cffe4554666.cf1f441fedfbbb42a3bf5e9938b532351(reportItem, reportItem.DataContext);
                                    }
                                }
                                if (items == null)
                                {
                                    return 0;
                                }
                                return Enumerable.Max<object, object>(Enumerable.Cast<object>(items), new Func<object, object>(max.SelectValue));
                            }
                        case 8:
                            {
                                // Counts every record, null ones included, and takes no field
                                // argument. The enumerator is disposed when it supports
                                // IDisposable, even if enumeration throws.
                                IEnumerable items = this.ItemDataContext as IEnumerable;
                                if (items == null)
                                {
                                    IxvoTran.Reporting.Silverlight.ReportItem reportItem = item as IxvoTran.Reporting.Silverlight.ReportItem;
                                    if (reportItem != null)
                                    {
                                        items = reportItem.c2d2e693fb37a710f21c38cffe4554666.cf1f441fedfbbb42a3bf5e9938b532351(reportItem, reportItem.DataContext);
                                    }
                                }
                                if (items == null)
                                {
                                    return 0;
                                }
                                int count = 0;
                                IEnumerator enumerator = items.GetEnumerator();
                                try
                                {
                                    while (enumerator.MoveNext())
                                    {
                                        count++;
                                    }
                                }
                                finally
                                {
                                    IDisposable disposable = enumerator as IDisposable;
                                    if (disposable != null)
                                    {
                                        disposable.Dispose();
                                    }
                                }
                                return count;
                            }
                        case 9:
                            {
                                // Takes the median of the field converted to double, with null
                                // records and missing fields counting as 0.
                                MedianSelector median = new MedianSelector();
                                median.evaluator = this;
                                median.field = ToFieldName(p[0]);
                                IEnumerable items = this.ItemDataContext as IEnumerable;
                                if (items == null)
                                {
                                    IxvoTran.Reporting.Silverlight.ReportItem reportItem = item as IxvoTran.Reporting.Silverlight.ReportItem;
                                    if (reportItem != null)
                                    {
                                        items = reportItem.c2d2e693fb37a710f21c38cffe4554666.cf1f441fedfbbb42a3bf5e9938b532351(reportItem, reportItem.DataContext);
                                    }
                                }
                                if (items == null)
                                {
                                    return 0;
                                }
                                // The selection and the sort are deferred, so Count and each
                                // ElementAt run them again over the records.
                                IEnumerable<double> values = Enumerable.Select<object, double>(Enumerable.Cast<object>(items), new Func<object, double>(median.SelectNumber));
                                if (identitySelector == null)
                                {
                                    identitySelector = new Func<double, double>(Identity);
                                }
                                IOrderedEnumerable<double> sorted = Enumerable.OrderBy<double, double>(values, identitySelector);
                                int count = Enumerable.Count<double>(sorted);
                                // An empty sequence yields the integer 0.
                                if (count == 0)
                                {
                                    return 0;
                                }
                                // With an even count, the result is the mean of the two middle
                                // values. Values 4, 1, 3, 2 sort to 1, 2, 3, 4, and count 4 picks
                                // zero-based positions 1 and 2, giving (2 + 3) / 2 = 2.5.
                                if (count % 2 == 0)
                                {
                                    return (Enumerable.ElementAt<double>(sorted, (count / 2) - 1) + Enumerable.ElementAt<double>(sorted, count / 2)) / 2;
                                }
                                // With an odd count, the result is the middle value: sorted 1, 3,
                                // 5 with count 3 picks position 1, giving 3.
                                return Enumerable.ElementAt<double>(sorted, count / 2);
                            }
                    }
                }
            }
            return base.InvokeFunction(name, p);
        }

        /// <summary>
        /// Turns an aggregate's argument into a field name using the context's culture; a null
        /// argument gives an empty string.
        /// </summary>
        private string ToFieldName(object value)
        {
            return Convert.ToString(value, CultureInfo);
        }

        private void PushParameter(IxvoTran.Reporting.Silverlight.ReportParameter parameter)
        {
            evaluatingParameters.Push(parameter);
        }

        private void PopParameter()
        {
            evaluatingParameters.Pop();
        }

        private bool IsEvaluating(IxvoTran.Reporting.Silverlight.ReportParameter parameter)
        {
            return evaluatingParameters.Contains(parameter);
        }

        /// <summary>
        /// Read through GetValue on each access, so it reflects the element's current DataContext,
        /// including one inherited from an ancestor.
        /// </summary>
        private object ItemDataContext
        {
            get
            {
                return item.GetValue(FrameworkElement.DataContextProperty);
            }
        }

        private string ItemName
        {
            get
            {
                return item.GetValue(FrameworkElement.NameProperty) as string;
            }
        }

        private static double Identity(double value)
        {
            return value;
        }

        /// <summary>
        /// Stands for a parameter in the middle of a member chain, so script can read its
        /// descriptive properties; Value defers evaluation until it is read.
        /// </summary>
        private class ParameterView
        {
            private IxvoTran.Reporting.Silverlight.ReportParameter parameter;
            private ReportEvaluationContext context;

            public ParameterView(IxvoTran.Reporting.Silverlight.ReportParameter parameter, ReportEvaluationContext context)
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

            public IxvoTran.Reporting.Silverlight.ReportParameterType Type
            {
                get
                {
                    return parameter.Type;
                }
            }

            /// <summary>
            /// Evaluated anew on each read through the owning context, so an expression parameter
            /// is recompiled every time and passes through the push and pop in EvaluateParameter.
            /// </summary>
            public object Value
            {
                get
                {
                    return context.EvaluateParameter(parameter);
                }
            }
        }

        /// <summary>
        /// The culture the aggregates convert values with: the report's, or the context's own
        /// when there is no report.
        /// </summary>
        private CultureInfo AggregateCulture
        {
            get { return (report != null) ? report.CultureInfo : CultureInfo; }
        }

        /// <summary>
        /// The selectors hold the field name and, where they convert values to double, the context
        /// whose culture they use. Their methods are passed as delegates to the LINQ aggregates.
        /// </summary>
        private sealed class AverageSelector
        {
            public string field;
            public ReportEvaluationContext evaluator;

            public double SelectNumber(object arg)
            {
                if (arg == null)
                {
                    return 0;
                }
                IPropertyAccessor properties = ObjectProperties.WithProperties(arg);
                if (properties.HasProperty(field))
                {
                    return Convert.ToDouble(properties.GetPropertyValue(field), evaluator.AggregateCulture);
                }
                return 0;
            }
        }

        /// <summary>
        /// Uses the same conversion rules as the average selector.
        /// </summary>
        private sealed class SumSelector
        {
            public string field;
            public ReportEvaluationContext evaluator;

            public double SelectNumber(object arg)
            {
                if (arg == null)
                {
                    return 0;
                }
                IPropertyAccessor properties = ObjectProperties.WithProperties(arg);
                if (properties.HasProperty(field))
                {
                    return Convert.ToDouble(properties.GetPropertyValue(field), evaluator.AggregateCulture);
                }
                return 0;
            }
        }

        private sealed class MinSelector
        {
            public string field;

            /// <summary>
            /// Returns the field value unconverted; a null record or a missing field gives a boxed
            /// integer 0.
            /// </summary>
            public object SelectValue(object arg)
            {
                if (arg == null)
                {
                    return 0;
                }
                IPropertyAccessor properties = ObjectProperties.WithProperties(arg);
                if (properties.HasProperty(field))
                {
                    return properties.GetPropertyValue(field);
                }
                return 0;
            }
        }

        private sealed class MaxSelector
        {
            public string field;

            /// <summary>
            /// Same as the minimum selector: the raw field value, or a boxed integer 0.
            /// </summary>
            public object SelectValue(object arg)
            {
                if (arg == null)
                {
                    return 0;
                }
                IPropertyAccessor properties = ObjectProperties.WithProperties(arg);
                if (properties.HasProperty(field))
                {
                    return properties.GetPropertyValue(field);
                }
                return 0;
            }
        }

        /// <summary>
        /// Uses the same conversion rules as the average selector, and its results feed the sort
        /// for the median.
        /// </summary>
        private sealed class MedianSelector
        {
            public string field;
            public ReportEvaluationContext evaluator;

            public double SelectNumber(object arg)
            {
                if (arg == null)
                {
                    return 0;
                }
                IPropertyAccessor properties = ObjectProperties.WithProperties(arg);
                if (properties.HasProperty(field))
                {
                    return Convert.ToDouble(properties.GetPropertyValue(field), evaluator.AggregateCulture);
                }
                return 0;
            }
        }
    }
}
