/*
 * Resolves identifiers, members and functions for report expressions evaluated against a WPF
 * element. An identifier is tried first as a field of the element's data context, then as a named
 * Label near the element, then through the base context, and at last yields the name itself.
 * Report parameters reached through Report or Parameters return their value, or, for expression
 * parameters, are compiled and evaluated while a stack rejects a parameter that refers back to one
 * still in progress. Aggregate functions read one field across the data context, or across the
 * items the report supplies for the element when the context is not enumerable.
 */
using IxvoTran.Reporting.Wpf;
using IxvoTran.Scripting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace A
{
	internal class ReportEvaluationContext : EvaluationContext
	{
		private DependencyObject element;
		private Report report;
		private object parametersObject;
		/// <summary>
		/// Parameters currently being evaluated, innermost on top; EvaluateMember checks it to stop
		/// cycles.
		/// </summary>
		private Stack<ReportParameter> parameterStack;

		public ReportEvaluationContext(DependencyObject element)
			: base(element)
		{
			this.element = element;
			report = Report.GetReport(element);
			parameterStack = new Stack<ReportParameter>();
			// Without a report, neither Report nor Parameters is registered and the culture stays
			// the base one.
			if (report != null) {
				base.CultureInfo = report.CultureInfo;
				((Dictionary<string, object>)(object)base.LocalVars).Add("Report", (object)report);
				// A bare object whose only role is identity: EvaluateMember compares targets
				// against it to recognize Parameters.X.
				parametersObject = new object();
				((Dictionary<string, object>)(object)base.LocalVars).Add("Parameters", parametersObject);
			}
		}

		public override object EvaluateIdentifier(string name)
		{
			object value;
			if (TryGetDataField(name, out value)) {
				return value;
			}
			if (TryGetLabelValue(name, out value)) {
				return value;
			}
			value = base.EvaluateIdentifier(name);
			if (value != null) {
				return value;
			}
			// An unresolved name evaluates to its own text rather than null.
			return name;
		}

		public override object EvaluateMember(object target, string name, bool last)
		{
			// Report.X and Parameters.X search the same parameter list; a name matching no
			// parameter falls through to normal member lookup.
			if (target != null && (target == (object)report || target == parametersObject)) {
				foreach (ReportParameter reportParameter in report.Parameters) {
					if (reportParameter.Name == name) {
						// Finding the parameter already on the stack means an expression parameter
						// refers to itself, directly or through others.
						if (parameterStack.Contains(reportParameter)) {
							throw new InvalidOperationException("Parameters cannot reference each other.");
						}
						// When last is false a proxy is returned, so a following member such as
						// Name, Type or Value is read from it.
						if (last) {
							return EvaluateParameter(reportParameter);
						}
						return new ParameterProxy(reportParameter, this);
					}
				}
			}
			return base.EvaluateMember(target, name, last);
		}

		private object EvaluateParameter(ReportParameter parameter)
		{
			// Non-expression parameters return their stored value unchanged; an expression
			// parameter's text is compiled anew on each evaluation.
			if (parameter.Type != ReportParameterType.Expression) {
				return parameter.Value;
			}
			string text = parameter.Value as string;
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			ByteCode byteCode = Compiler.Compile(text, false);
			// The push must precede evaluation so that nested member lookups see this parameter as
			// in progress; the pop runs even when evaluation throws.
			PushParameter(parameter);
			try {
				return byteCode.Evaluate(this);
			} finally {
				PopParameter();
			}
		}

		private bool TryGetDataField(string name, out object value)
		{
			value = null;
			// A data context equal to ReportItem.V is treated like a missing one.
			if (CurrentDataContext == ReportItem.V || CurrentDataContext == null) {
				return false;
			}
			YCE fields = ExtensionMethods.GetFieldAccessor(CurrentDataContext);
			// A field that exists but throws when read still counts as found, with value null, so
			// labels are not tried.
			if (fields.I(name)) {
				try {
					value = fields.P(name);
				} catch {
					value = null;
				}
				return true;
			}
			return false;
		}

		private bool TryGetLabelValue(string name, out object value)
		{
			value = null;
			// Only Label items match; another element with the same name is skipped.
			Label label = this.FindItem<Label>(name);
			if (label != null) {
				value = label.Value;
				return true;
			}
			return false;
		}

		private object FindItem(string name)
		{
			return this.FindItem<DependencyObject>(name);
		}

		private T FindItem<T>(string name) where T : DependencyObject
		{
			if (name == "this") {
				return (object)this.element as T;
			}
			return this.FindItem<T>(name, this.element);
		}

		/// <summary>
		/// Climbs from start through ItemWithChildren parents, at each level checking the element
		/// itself and then each item in the parent's Items; the first match of both name and type
		/// wins.
		/// </summary>
		private T FindItem<T>(string name, DependencyObject start) where T : DependencyObject
		{
			FrameworkElement frameworkElement = start as FrameworkElement;
			if (frameworkElement == null) {
				return null;
			}
			if (frameworkElement.Name == name && frameworkElement is T) {
				return (T)(object)frameworkElement;
			}
			// The climb stops at the first parent that is not an ItemWithChildren, so items
			// outside that chain are never found.
			if (frameworkElement.Parent != null && frameworkElement.Parent is ItemWithChildren) {
				ItemWithChildren itemWithChildren = frameworkElement.Parent as ItemWithChildren;
				foreach (ReportItem current in itemWithChildren.Items) {
					T match = (object)current as T;
					if (match != null && current.Name == name) {
						return match;
					}
				}
				return this.FindItem<T>(name, itemWithChildren);
			}
			return null;
		}

		public override object InvokeFunction(string name, params object[] p)
		{
			object result;
			// Page and item position functions read values attached to the element; the aggregates
			// take their field name as the first argument.
			switch (name) {
				case "PageCurrent":
					result = element.GetValue(ReportItem.PageCurrentProperty);
					break;
				case "PageCount":
					result = element.GetValue(ReportItem.PageCountProperty);
					break;
				case "ItemCurrent":
					result = element.GetValue(ReportItem.RangeItemCurrentProperty);
					break;
				case "ItemCount":
					result = element.GetValue(ReportItem.RangeItemCountProperty);
					break;
				case "Average":
					{
						string field = ToText(p[0]);
						// An enumerable data context is aggregated directly; otherwise the report
						// supplies items for this element and its data context.
						IEnumerable items = CurrentDataContext as IEnumerable;
						if (items == null) {
							ReportItem reportItem = element as ReportItem;
							if (reportItem != null) {
								items = reportItem.Report.YE(reportItem, reportItem.DataContext);
							}
						}
						if (items != null) {
							// Null records and records missing the field count as 0.0 and stay in
							// the divisor, so the records 4, null and 8 average 4. An empty
							// sequence averages one null record, giving 0.
							result = items.Cast<object>().DefaultIfEmpty().Average(item => {
								if (item == null) {
									return 0.0;
								}
								YCE fields = item.GetFieldAccessor();
								return fields.I(field) ? Convert.ToDouble(fields.P(field), AggregateCulture) : 0.0;
							});
						} else {
							result = 0;
						}
						break;
					}
				case "Sum":
					{
						string field = ToText(p[0]);
						IEnumerable items = CurrentDataContext as IEnumerable;
						if (items == null) {
							ReportItem reportItem = element as ReportItem;
							if (reportItem != null) {
								items = reportItem.Report.YE(reportItem, reportItem.DataContext);
							}
						}
						if (items != null) {
							// Null records and missing fields add 0.0; an empty sequence sums to
							// 0.0.
							result = items.Cast<object>().Sum(item => {
								if (item == null) {
									return 0.0;
								}
								YCE fields = item.GetFieldAccessor();
								return fields.I(field) ? Convert.ToDouble(fields.P(field), AggregateCulture) : 0.0;
							});
						} else {
							result = 0;
						}
						break;
					}
				case "Min":
					{
						string field = ToText(p[0]);
						IEnumerable items = CurrentDataContext as IEnumerable;
						if (items == null) {
							ReportItem reportItem = element as ReportItem;
							if (reportItem != null) {
								items = reportItem.Report.YE(reportItem, reportItem.DataContext);
							}
						}
						if (items != null) {
							// Min and Max compare raw field values rather than converted doubles;
							// null records and missing fields become integer 0.
							result = items.Cast<object>().Min<object, object>(item => {
								if (item == null) {
									return 0;
								}
								YCE fields = item.GetFieldAccessor();
								return fields.I(field) ? fields.P(field) : 0;
							});
						} else {
							result = 0;
						}
						break;
					}
				case "Max":
					{
						string field = ToText(p[0]);
						IEnumerable items = CurrentDataContext as IEnumerable;
						if (items == null) {
							ReportItem reportItem = element as ReportItem;
							if (reportItem != null) {
								items = reportItem.Report.YE(reportItem, reportItem.DataContext);
							}
						}
						if (items != null) {
							result = items.Cast<object>().Max<object, object>(item => {
								if (item == null) {
									return 0;
								}
								YCE fields = item.GetFieldAccessor();
								return fields.I(field) ? fields.P(field) : 0;
							});
						} else {
							result = 0;
						}
						break;
					}
				case "Count":
					{
						string field = ToText(p[0]);
						IEnumerable items = CurrentDataContext as IEnumerable;
						if (items == null) {
							ReportItem reportItem = element as ReportItem;
							if (reportItem != null) {
								items = reportItem.Report.YE(reportItem, reportItem.DataContext);
							}
						}
						int count = 0;
						// Every item is counted, including null records and records without the
						// field.
						if (items != null) {
							foreach (object item in items) {
								count++;
							}
						}
						result = count;
						break;
					}
				case "Median":
					{
						string field = ToText(p[0]);
						IEnumerable items = CurrentDataContext as IEnumerable;
						if (items == null) {
							ReportItem reportItem = element as ReportItem;
							if (reportItem != null) {
								items = reportItem.Report.YE(reportItem, reportItem.DataContext);
							}
						}
						if (items != null) {
							IOrderedEnumerable<double> values = items.Cast<object>()
								.Select(item => {
									if (item == null) {
										return 0.0;
									}
									YCE fields = item.GetFieldAccessor();
									return fields.I(field) ? Convert.ToDouble(fields.P(field), AggregateCulture) : 0.0;
								})
								.OrderBy(value => value);
							// For sorted values 1, 3, 7, 9 the count is 4, so indexes 1 and 2
							// average to 5; for 1, 3, 7 index 1 gives 3.
							int count = values.Count();
							if (count == 0) {
								result = 0;
							} else if (count % 2 == 0) {
								result = (values.ElementAt(count / 2 - 1) + values.ElementAt(count / 2)) / 2.0;
							} else {
								result = values.ElementAt(count / 2);
							}
						} else {
							result = 0;
						}
						break;
					}
				default:
					// Any other function name goes to the base context.
					result = base.InvokeFunction(name, p);
					break;
			}
			return result;
		}

		private string ToText(object value)
		{
			// Uses the base context culture, which the constructor set to the report's when a
			// report was found.
			return Convert.ToString(value, (IFormatProvider)base.CultureInfo);
		}

		private void PushParameter(ReportParameter parameter)
		{
			parameterStack.Push(parameter);
		}

		private void PopParameter()
		{
			parameterStack.Pop();
		}

		private bool IsEvaluating(ReportParameter parameter)
		{
			return parameterStack.Contains(parameter);
		}

		/// <summary>
		/// Read on every call, so lookups follow changes to the element's data context.
		/// </summary>
		private object CurrentDataContext => element.GetValue(FrameworkElement.DataContextProperty);

		private string ElementName => element.GetValue(FrameworkElement.NameProperty) as string;

		/// <summary>
		/// The culture the aggregates convert values with: the report's, or the context's own
		/// when there is no report.
		/// </summary>
		private System.Globalization.CultureInfo AggregateCulture
		{
			get { return (report != null) ? report.CultureInfo : CultureInfo; }
		}

		/// <summary>
		/// Name, Description and Type are read straight from the parameter, while Value is
		/// evaluated through the owning context on each read, under the same cycle check.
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

			public string Name => parameter.Name;

			public string Description => parameter.Description;

			public ReportParameterType Type => parameter.Type;

			public object Value => context.EvaluateParameter(parameter);
		}
	}
}
