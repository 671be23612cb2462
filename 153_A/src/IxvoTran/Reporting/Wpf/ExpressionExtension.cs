using System;
using System.ComponentModel;
using IxvoTran.Scripting;
using System.Windows;
using System.Windows.Markup;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Provides expression binding functionality to all properties that support DependancyProperties.
	/// </summary>
	public class ExpressionExtension : MarkupExtension
	{
		private ByteCode eCode;


		/// <summary>
		/// Default constructor
		/// </summary>
		public ExpressionExtension()
			: base()
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="expression">A string contining the expression.</param>
		public ExpressionExtension(String expression)
			: this()
		{
			this.Expression = expression;
		}


		/// <summary>
		/// Evalues the extesion to the value of the property the expression is assigned to.
		/// </summary>
		/// <param name="serviceProvider">Service Provider services.</param>
		/// <returns>The result of expression evaluation.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The IXamlTypeResolver lookup on the next line discards its result.
			IProvideValueTarget target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			serviceProvider.GetService(typeof(IXamlTypeResolver));
			if (serviceProvider != null)
			{
				DependencyObject element;
				DependencyProperty property;

				//Get the targets of target.
				GetObjectAndProperty(this, target, out element, out property);
				if (element != null && property != null)
				{
					// Create an evaluation context for the target element.
					ReportEvaluationContext context = new ReportEvaluationContext(element);

					// Evaluate the expression in this context.
					object value = eCode.Evaluate(context);

					// Check if value is null.
					if (value == null)
					{
						return value;
					}

					// Return value if types are the same.
					if (value.GetType() == property.PropertyType)
					{
						return value;
					}

					// Check for custom type converter.
					foreach (object attribute in property.PropertyType.GetCustomAttributes(typeof(TypeConverterAttribute), false))
					{
						Type converterType = Type.GetType((attribute as TypeConverterAttribute).ConverterTypeName);
						if (converterType == null)
						{
							continue;
						}
						System.Reflection.ConstructorInfo ctor = converterType.GetConstructor(Type.EmptyTypes);
						if (ctor == null)
						{
							continue;
						}
						System.ComponentModel.TypeConverter customConverter = ctor.Invoke(null) as System.ComponentModel.TypeConverter;
						if (customConverter != null && customConverter.CanConvertFrom(value.GetType()))
						{
							return customConverter.ConvertFrom(value);
						}
					}

					return value;
				}
			}

			// Returning the extension itself when no dependency property target is available keeps
			// it in place, as happens when it is used inside a template.
			return this;
		}


		/// <summary>
		/// Sets the targets of the target.
		/// </summary>
		private static void GetObjectAndProperty(MarkupExtension extension,
			IProvideValueTarget target, out DependencyObject element,
			out DependencyProperty property)
		{
			element = null;
			property = null;

			if (target != null)
			{
				object o = target.TargetObject;
				if (o != null)
				{
					object p = target.TargetProperty;
					if (p != null)
					{
						property = p as DependencyProperty;
						if (property != null)
						{
							element = o as DependencyObject;
						}
					}
				}
			}
		}


		/// <summary>
		/// Expression for the extension.
		/// </summary>
		public string Expression
		{
			// The expression is compiled when it is set, so syntax errors show up on assignment
			// and each ProvideValue only evaluates it.
			set 
			{
				if (string.IsNullOrEmpty(value))
				{
					this.eCode = ByteCode.Empty();
				}
				else
				{
					this.eCode = Compiler.Compile(value, false);
				}
			}
		}
	}
}
