using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using IxvoTran.Scripting;
using IxvoTran.Reporting.Wpf;

/// <summary>
/// Represents an object instance evaluation context.
/// </summary>
internal class ReportEvaluationContext : EvaluationContext
{
	private DependencyObject eParent;
	private Report eReport;
	private object eParameters;
	/// <summary>
	/// Holds the parameters whose expressions are being evaluated, so a parameter that refers back
	/// to itself can be detected.
	/// </summary>
	private Stack<ReportParameter> eEvaluatingParameters;


	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	public ReportEvaluationContext(DependencyObject parent)
		: base(parent)
	{
		eParent = parent;
		eReport = Report.GetReport(parent);

		eEvaluatingParameters = new Stack<ReportParameter>();

		// Without a report, no culture is taken from it and neither the report nor the parameters
		// object is registered, so parameter names do not resolve.
		if (eReport != null)
		{
			this.CultureInfo = eReport.CultureInfo;

			// Register this object to evaluate report parameters.
			this.LocalVars.Add(LocalHelper.GetString("ReportParameter"), eReport);

			// Register this object to evaluate parameters.
			this.eParameters = new object();
			this.LocalVars.Add(LocalHelper.GetString("Parameters"), this.eParameters);
		}
	}


	/// <summary>
	/// Override to resolve an identifier name to a value.
	/// </summary>
	public override object EvaluateIdentifier(string name)
	{
		object value;

		// The lookup order is data item field, then a named Label, then the evaluator's own
		// variables.
		if (TryGetDataContextItem(name, out value))
		{
			return value;
		}

		if (TryGetElement(name, out value))
		{
			return value;
		}

		// Look into the current context of the evaluator.
		value = base.EvaluateIdentifier(name);
		if (value != null)
		{
			return value;
		}

		// An identifier that nothing resolves evaluates to its own name, so an unknown word turns
		// into text instead of null.
		return name;
	}


	/// <summary>
	/// Override to resolve a member of a type to a value.
	/// </summary>
	public override object EvaluateMember(object instance, string memberName, bool invokeMethodCall)
	{
		if (instance != null && (instance == this.eReport || instance == this.eParameters))
		{
			foreach (ReportParameter current in this.eReport.Parameters)
			{
				if (current.Name == memberName)
				{
					// The recursion check runs here, when the parameter is reached again while it
					// is still on the stack.
					if (this.eEvaluatingParameters.Contains(current))
					{
						throw new InvalidOperationException(LocalHelper.GetString("RecursiveEvaluation"));
					}

					if (invokeMethodCall)
					{
						return GetParameterValue(current);
					}
					else
					{
						// Without a method call, a proxy is returned, so expressions can read
						// Name, Description and Type, and Value is computed only on access.
						return new ParameterProxy(current, this);
					}
				}
			}
		}

		return base.EvaluateMember(instance, memberName, invokeMethodCall);
	}


	/// <summary>
	/// Gets a calculated value of a parameter.
	/// </summary>
	private object GetParameterValue(ReportParameter parameter)
	{
		if (parameter.Type == ReportParameterType.Expression)
		{
			string expression = parameter.Value as string;
			if (string.IsNullOrEmpty(expression))
			{
				return null;
			}

			ByteCode bcode = Compiler.Compile(expression, false);

			// The parameter stays on the stack only while its expression runs; it is popped
			// even if evaluation throws.
			PushEvaluatingParameter(parameter);

			object value;
			try
			{
				value = bcode.Evaluate(this);
			}
			finally
			{
				PopEvaluatingParameter();
			}

			return value;
		}
		else
		{
			return parameter.Value;
		}
	}


	/// <summary>
	/// Tries to look up a data context item using currently set data context objects.
	/// </summary>
	private bool TryGetDataContextItem(string name, out object value)
	{
		value = null;

		if (DataContext == ReportItem.DefaultDataContext || DataContext == null)
		{
			return false;
		}

		IxvoTran.Reporting.IValueProvider translator = DataContext.AsAccessor();

		if (translator.Contains(name))
		{
			try
			{
				value = translator.GetValue(name);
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
	/// Tries to look up a label element by name.
	/// </summary>
	private bool TryGetElement(string name, out object value)
	{
		value = null;

		Label label = GetElementByName<Label>(name);
		if (label != null)
		{
			value = label.Value;
			return true;
		}

		return false;
	}


	/// <summary>
	/// Finds an element by name.
	/// </summary>
	private DependencyObject FindElementByName(string elementName)
	{
		return GetElementByName<DependencyObject>(elementName);
	}


	/// <summary>
	/// Finds element by name.
	/// </summary>
	private T GetElementByName<T>(string elementName) where T : DependencyObject
	{
		if (elementName == LocalHelper.GetString("Self"))
		{
			return this.eParent as T;
		}
		else
		{
			return GetElementByName<T>(elementName, this.eParent);
		}
	}


	/// <summary>
	/// Finds element by name. If the type of the element is T return it.
	/// </summary>
	private T GetElementByName<T>(string elementName, DependencyObject element) where T : DependencyObject
	{
		FrameworkElement fw = element as FrameworkElement;
		if (fw == null)
		{
			return null;
		}

		if (fw.Name == elementName)
		{
			return fw as T;
		}

		// The search climbs through ItemWithChildren parents, checking each level's direct
		// children, so the nearest sibling of that name wins.
		if (fw.Parent != null && fw.Parent is ItemWithChildren)
		{
			ItemWithChildren parent = fw.Parent as ItemWithChildren;
			foreach (ReportItem item in parent.Items)
			{
				if (item is T && item.Name == elementName)
				{
					return item as T;
				}
			}
			return GetElementByName<T>(elementName, parent);
		}

		return null;
	}


	/// <summary>
	/// Invokes an extension function.
	/// </summary>
	public override object InvokeFunction(string functionName, params object[] parameters)
	{
		if (functionName == LocalHelper.GetString("PageCurrent"))
		{
			return this.eParent.GetValue(ReportItem.PageCurrentProperty);
		}
		if (functionName == LocalHelper.GetString("PageCount"))
		{
			return this.eParent.GetValue(ReportItem.PageCountProperty);
		}

		if (functionName == LocalHelper.GetString("RangeItemCurrent"))
		{
			return this.eParent.GetValue(ReportItem.RangeItemCurrentProperty);
		}
		if (functionName == LocalHelper.GetString("RangeItemCount"))
		{
			return this.eParent.GetValue(ReportItem.RangeItemCountProperty);
		}

		if (functionName == LocalHelper.GetString("Avg"))
		{
			string exp = Convert(parameters[0]);
			// The aggregates use the element's own data context when it is enumerable, and
			// otherwise ask the report for the enumerable context of the item.
			IEnumerable values = DataContext as IEnumerable;
			if (values == null)
			{
				ReportItem item = eParent as ReportItem;
				if (item != null)
				{
					values = item.Report.GetEnumerableContext(item, item.DataContext);
				}
			}
			if (values == null)
			{
				return 0;
			}

			// An empty sequence averages to zero.
			return values.Cast<object>().DefaultIfEmpty().Average(element => ToDoubleValue(element, exp));
		}

		if (functionName == LocalHelper.GetString("Sum"))
		{
			string exp = Convert(parameters[0]);
			IEnumerable values = DataContext as IEnumerable;
			if (values == null)
			{
				ReportItem item = eParent as ReportItem;
				if (item != null)
				{
					values = item.Report.GetEnumerableContext(item, item.DataContext);
				}
			}
			if (values == null)
			{
				return 0;
			}
			IEnumerator enumerator = values.GetEnumerator();
			double sum = 0;

			while (enumerator.MoveNext())
			{
				object value = enumerator.Current;
				if (value == null)
				{
					continue;
				}

				IxvoTran.Reporting.IValueProvider translator = value.AsAccessor();
				if (!translator.Contains(exp))
				{
					continue;
				}

				// Nulls and items lacking the field are skipped, so they do not add to the sum,
				// unlike Avg and Median where they count as zero.
				sum += System.Convert.ToDouble(translator.GetValue(exp), (eReport != null) ? eReport.CultureInfo : this.CultureInfo);
			}

			return sum;
		}

		if (functionName == LocalHelper.GetString("Min"))
		{
			string exp = Convert(parameters[0]);
			IEnumerable values = DataContext as IEnumerable;
			if (values == null)
			{
				ReportItem item = eParent as ReportItem;
				if (item != null)
				{
					values = item.Report.GetEnumerableContext(item, item.DataContext);
				}
			}
			if (values == null)
			{
				return 0;
			}

			// Min and Max compare raw field values, with 0 for a missing field, so mixing numbers
			// and text in one column can fail the comparison.
			return values.Cast<object>().Min(element => SelectValue(element, exp));
		}

		if (functionName == LocalHelper.GetString("Max"))
		{
			string exp = Convert(parameters[0]);
			IEnumerable values = DataContext as IEnumerable;
			if (values == null)
			{
				ReportItem item = eParent as ReportItem;
				if (item != null)
				{
					values = item.Report.GetEnumerableContext(item, item.DataContext);
				}
			}
			if (values == null)
			{
				return 0;
			}

			return values.Cast<object>().Max(element => SelectValue(element, exp));
		}

		if (functionName == LocalHelper.GetString("Count"))
		{
			string exp = Convert(parameters[0]);
			IEnumerable values = DataContext as IEnumerable;
			if (values == null)
			{
				ReportItem item = eParent as ReportItem;
				if (item != null)
				{
					values = item.Report.GetEnumerableContext(item, item.DataContext);
				}
			}
			if (values == null)
			{
				return 0;
			}
			// Every item is counted, including null ones; the field name is read but not used.
			IEnumerator enumerator = values.GetEnumerator();
			int count = 0;

			while (enumerator.MoveNext())
			{
				count++;
			}

			return count;
		}

		if (functionName == LocalHelper.GetString("Median"))
		{
			string exp = Convert(parameters[0]);
			IEnumerable values = DataContext as IEnumerable;
			if (values == null)
			{
				ReportItem item = eParent as ReportItem;
				if (item != null)
				{
					values = item.Report.GetEnumerableContext(item, item.DataContext);
				}
			}
			if (values == null)
			{
				return 0;
			}

			IEnumerable<double> sortedVals =
				from element in values.Cast<object>()
				select ToDoubleValue(element, exp) into val
				orderby val ascending
				select val;

			// The sorted query runs again on each Count and ElementAt call, so the source is
			// enumerated several times.
			int numVals = sortedVals.Count();
			if (numVals == 0)
			{
				return 0;
			}

			if (numVals % 2 == 0)
			{
				// Even number of elements - the median is the average of the two middle elements
				return (sortedVals.ElementAt(numVals / 2 - 1) + sortedVals.ElementAt(numVals / 2)) / 2;
			}
			else
			{
				// Odd number of elements - the median is the middle element
				return sortedVals.ElementAt(numVals / 2);
			}
		}

		return base.InvokeFunction(functionName, parameters);
	}


	/// <summary>
	/// Reads a property of a data item as a number; missing values count as zero.
	/// </summary>
	private double ToDoubleValue(object element, string propertyName)
	{
		if (element == null)
		{
			return 0;
		}

		IxvoTran.Reporting.IValueProvider translator = element.AsAccessor();
		if (translator.Contains(propertyName))
		{
			return System.Convert.ToDouble(translator.GetValue(propertyName), (eReport != null) ? eReport.CultureInfo : this.CultureInfo);
		}

		return 0;
	}


	/// <summary>
	/// Reads a property of a data item; missing values count as zero.
	/// </summary>
	private static object SelectValue(object element, string propertyName)
	{
		if (element == null)
		{
			return 0;
		}

		IxvoTran.Reporting.IValueProvider translator = element.AsAccessor();
		if (translator.Contains(propertyName))
		{
			return translator.GetValue(propertyName);
		}

		return 0;
	}


	/// <summary>
	/// Converts a value to its string representation.
	/// </summary>
	private string Convert(object value)
	{
		return System.Convert.ToString(value, this.CultureInfo);
	}


	/// <summary>
	/// Pushes a report parameter on the evaluation stack.
	/// </summary>
	private void PushEvaluatingParameter(ReportParameter parameter)
	{
		this.eEvaluatingParameters.Push(parameter);
	}


	/// <summary>
	/// Pops a report parameter from the evaluation stack.
	/// </summary>
	private void PopEvaluatingParameter()
	{
		this.eEvaluatingParameters.Pop();
	}


	/// <summary>
	/// Determines whether a report parameter is evaluted.
	/// </summary>
	private bool IsEvaluatingParameter(ReportParameter parameter)
	{
		return this.eEvaluatingParameters.Contains(parameter);
	}


	/// <summary>
	/// Gets the DataContext value of element.
	/// </summary>
	private object DataContext
	{
		get { return this.eParent.GetValue(FrameworkElement.DataContextProperty); }
	}


	/// <summary>
	/// Gets the instance name.
	/// </summary>
	private string Name
	{
		get { return this.eParent.GetValue(FrameworkElement.NameProperty) as string; }
	}


	/// <summary>
	/// Exposes a report parameter to expressions.
	/// </summary>
	private class ParameterProxy
	{
		private ReportParameter eParameter;
		private ReportEvaluationContext eContext;


		/// <summary>
		/// Initializes an instnace of the class.
		/// </summary>
		public ParameterProxy(ReportParameter parameter, ReportEvaluationContext context)
		{
			this.eParameter = parameter;
			this.eContext = context;
		}


		/// <summary>
		/// Gets the parameter name.
		/// </summary>
		public string Name
		{
			get { return this.eParameter.Name; }
		}


		/// <summary>
		/// Gets the parameter description.
		/// </summary>
		public string Description
		{
			get { return this.eParameter.Description; }
		}


		/// <summary>
		/// Gets the parameter type.
		/// </summary>
		public ReportParameterType Type
		{
			get { return this.eParameter.Type; }
		}


		/// <summary>
		/// Gets the parameter value.
		/// </summary>
		public object Value
		{
			get { return this.eContext.GetParameterValue(this.eParameter); }
		}
	}
}
