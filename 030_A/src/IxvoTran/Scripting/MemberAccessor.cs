/*
 * Reads and writes one named property, either on a given object or, when chained, on the value
 * another accessor yields, so a.b.c becomes nested accessors. A direct accessor resolves the
 * property once at construction, while a chained one evaluates its inner accessor first and
 * resolves against that result. Reads with no matching property fall back to the context's
 * EvaluateMember.
 */
using System.Reflection;
using System.ComponentModel;

namespace IxvoTran.Scripting
{
	class MemberAccessor
	{
		public MemberAccessor(object obj, string name, EvaluationContext context)
		{
			ctx = context;
			this.obj = obj;
			prop = obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static |
				BindingFlags.NonPublic);
			memberName = name;
		}

		public MemberAccessor(MemberAccessor obj, string name, EvaluationContext context)
		{
			ctx = context;
			this.obj = obj;
			memberName = name;
			compound = true;
		}

		/// <summary>
		/// caller is null only for an outermost read through Value; an outer accessor passes
		/// itself, so the last argument tells the context whether this is the final link.
		/// </summary>
		private object Evaluate(MemberAccessor caller)
		{
			object parent = PropertyParent;
			if (prop != null)
				return prop.GetValue(parent, null);
			return ctx.EvaluateMember(parent, memberName, caller == null);
		}

		private object PropertyParent
		{
			get
			{
				object parent = obj;
				if (compound)
				{
					parent = ((MemberAccessor)obj).Evaluate(this);
					// The property is cached and looked up again whenever the parent's runtime
					// type differs from the type it was resolved against.
					if (prop == null || prop.ReflectedType != parent.GetType())
						prop = parent.GetType().GetProperty(memberName,
							BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static |
							BindingFlags.NonPublic);
				}
				return parent;
			}
		}

		public object Value
		{
			get
			{
				return Evaluate(null);
			}
			set
			{
				object parent = PropertyParent;
				if (prop == null)
					throw new System.MissingMemberException(parent.GetType().FullName, memberName);
				try
				{
					prop.SetValue(parent, value, null);
				}
				catch
				{
					// When SetValue fails, the value is converted with the property type's
					// converter and set again; if no conversion applies, the failure is swallowed
					// and nothing is set.
					TypeConverter typeConv = null;
					typeConv = TypeDescriptor.GetConverter(prop.PropertyType);
					if (typeConv != null && value != null && typeConv.CanConvertFrom(value.GetType()))
						prop.SetValue(parent, typeConv.ConvertFrom(value), null);
				}
			}
		}

		private object obj;
		private PropertyInfo prop;
		private bool compound;
		private string memberName;
		private EvaluationContext ctx;
	}
}
