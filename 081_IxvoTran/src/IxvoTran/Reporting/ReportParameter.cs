using System;
using System.ComponentModel;
using System.Xml;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a single parameter that can be used by a report: labels read it by name, and an
	/// Expression parameter is evaluated as script each time it is read.
	/// </summary>
	public class ReportParameter
	{
		private string name;
		private ReportParameterType type;
		private object value;
		private string description;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportParameter"/> class.
		/// </summary>
		public ReportParameter()
		{
			name = "";
			type = ReportParameterType.Text;
			value = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportParameter"/> class.
		/// </summary>
		/// <param name="name">The name of the report parameter.</param>
		/// <param name="value">The value of the report parameter.</param>
		public ReportParameter(string name, object value)
			: this()
		{
			Name = name;
			Value = value;
		}

		internal void Serialize(XmlElement element, XmlSerializationContext context)
		{
			context.WriteString(name, "Name", element);
			context.WriteEnum(type, "Type", element);
			if (!string.IsNullOrEmpty(description))
				context.WriteString(description, "Description", element);
			if (value != null)
				context.WriteObject(value, "Value", element);
		}

		internal void Deserialize(XmlElement element, XmlSerializationContext context)
		{
			name = context.ReadString("Name", element);
			type = (ReportParameterType)context.ReadEnum("Type", element);
			description = context.ReadString("Description", element);
			value = context.ReadObject("Value", element);
		}

		/// <summary>
		/// Gets or sets the name of the report parameter.
		/// </summary>
		[Description("The name of the report parameter.")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the report parameter type. A value that is set is converted to the new type
		/// where its text form allows; Unknown drops the value.
		/// </summary>
		[Description("The type of the report parameter.")]
		public ReportParameterType Type
		{
			get { return type; }
			set
			{
				if (type == value)
					return;

				type = value;
				if (this.value == null)
					return;

				string text = this.value.ToString();
				switch (type)
				{
					case ReportParameterType.Boolean:
						bool b;
						if (bool.TryParse(text, out b))
							this.value = b;
						break;
					case ReportParameterType.Date:
						DateTime d;
						if (DateTime.TryParse(text, out d))
							this.value = d;
						break;
					case ReportParameterType.Double:
						double x;
						// A number is formatted invariantly, like the parse, so it reads back unchanged.
						if (double.TryParse(Convert.ToString(this.value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any,
							System.Globalization.CultureInfo.InvariantCulture, out x))
							this.value = x;
						break;
					case ReportParameterType.Integer:
						int i;
						if (int.TryParse(Convert.ToString(this.value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any,
							System.Globalization.CultureInfo.InvariantCulture, out i))
							this.value = i;
						break;
					case ReportParameterType.Text:
					case ReportParameterType.Expression:
						this.value = text;
						break;
					case ReportParameterType.Unknown:
						this.value = null;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the report parameter. Setting a value sets the type from it; a
		/// string keeps the Expression type.
		/// </summary>
		[Description("The value of the report parameter.")]
		public object Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (value is int)
					type = ReportParameterType.Integer;
				else if (value is double)
					type = ReportParameterType.Double;
				else if (value is string)
				{
					if (type != ReportParameterType.Expression)
						type = ReportParameterType.Text;
				}
				else if (value is bool)
					type = ReportParameterType.Boolean;
				else if (value is DateTime)
					type = ReportParameterType.Date;
				else if (value != null)
					type = ReportParameterType.Unknown;
			}
		}

		/// <summary>
		/// Gets or sets a custom message that describes the report parameter.
		/// </summary>
		[Description("A message that describes the report parameter.")]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
	}
}
