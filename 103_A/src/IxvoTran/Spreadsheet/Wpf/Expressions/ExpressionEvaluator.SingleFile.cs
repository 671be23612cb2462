/*
 * Evaluates spreadsheet formulas from a static registry of function descriptors that the static
 * constructor fills once, keyed by name. The public static queries read flags from that registry
 * by upper-cased name. EvaluateParam turns one raw argument into the kind of value its position's
 * descriptor asks for, always working through the IEvaluationContext it is given. ExpressionList
 * flattens ranges, matrices and arrays into one stream of scalars, and Aggregates reduces such
 * values by function number. Lookup and LookupItem match criteria tables against a header row,
 * while EvaluateIdentifier resolves bare identifiers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Evaluates spreadsheet expressions.
	/// </summary>
	sealed class ExpressionEvaluator : IExpressionEvaluator
	{
		/// <summary>
		/// Evaluates an identifier which has no parameters.
		/// </summary>
		/// <param name="context">The context for the evaluation.</param>
		/// <param name="identifier">The identifier to evaluate.</param>
		/// <returns>The result of evaluating the identifier.</returns>
		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			// A null context throws here, before any lookup, even for identifiers that never reach
			// the named-range step.
			if (context == null)
				throw new ArgumentNullException("context");

			// The lower-cased copy drives the logical-literal match and the named-range key. The
			// error scan below compares the identifier exactly as given, so the case of an error
			// name matters there.
			string identLower = identifier.ToLower();
			switch (identLower)
			{
				case "true": return Logical.True;
				case "false": return Logical.False;
			}

			// Matching is exact string equality with each error's ToString. The first hit is
			// returned as the shared error instance itself.
			foreach (var error in m_Errors)
				if (error.ToString() == identifier)
					return error;

			// The named range is looked up by the lower-cased name. A hit is wrapped as a new
			// Reference to its CellRef, so the caller sees the range as if it had been written
			// out.
			NamedRange namedRange = context.Workbook.NamedRanges[identLower];
			if (namedRange != null)
				return new Reference(namedRange.CellRef);

			// Null means the identifier matched none of the three kinds; the caller decides what
			// an unresolved name becomes.
			return null;
		}

		/// <summary>
		/// Describes one registered function: its registry key, the bounds on its argument count, a
		/// descriptor for each argument position, and flags. Name and the count bounds have private
		/// setters, so only the constructors fix them. The other members are set by object
		/// initializers during registration and read by EvaluateParam and the static queries.
		/// </summary>
		class Attribute
		{
			/// <summary>
			/// With only a name, the function accepts anywhere from zero up to
			/// EvaluatorLimits.MaxParameters arguments.
			/// </summary>
			public Attribute(string name)
				: this()
			{
				Name = name;
				MinParams = 0;
				MaxParams = EvaluatorLimits.MaxParameters;
			}

			public Attribute(string name, int minParams)
				: this()
			{
				Name = name;
				MinParams = minParams;
				MaxParams = EvaluatorLimits.MaxParameters;
			}

			public Attribute(string name, int minParams, int maxParams)
				: this()
			{
				Name = name;
				MinParams = minParams;
				MaxParams = maxParams;
			}

			/// <summary>
			/// Every public constructor chains here first. An empty Params list leaves every
			/// position untyped until registration replaces it. Parameter evaluation, error
			/// propagation and strict aggregation start on. Volatility, invariance, dynamic and
			/// aggregate flags keep the bool default of false.
			/// </summary>
			Attribute()
			{
				Params = new List<ParamAttr>();
				EvaluateParams = true;
				PropagatesErrors = true;
				StrictAggregate = true;
			}

			public string Name 
			{
				get { return m_Name; }
				private set { m_Name = value; }
			}

			public int MinParams
			{
				get { return m_MinParams; }
				private set { m_MinParams = value; }
			}

			public int MaxParams
			{
				get { return m_MaxParams; }
				private set { m_MaxParams = value; }
			}

			/// <summary>
			/// Entry i describes argument i. EvaluateParam treats a position past the end of this
			/// list as untyped and scalar, with no default. The setter is public so that
			/// registration can replace the whole list.
			/// </summary>
			public List<ParamAttr> Params 
			{
				get { return m_Params; }
				set { m_Params = value; }
			}

			public bool IsInvariant
			{
				get { return m_IsInvariant; }
				set { m_IsInvariant = value; }
			}

			public bool IsVolatile
			{
				get { return m_IsVolatile; }
				set { m_IsVolatile = value; }
			}
			
			public bool IsDynamic
			{
				get { return m_IsDynamic; }
				set { m_IsDynamic = value; }
			}

			public bool PropagatesErrors
			{
				get { return m_PropagatesErrors; }
				set { m_PropagatesErrors = value; }
			}

			public bool EvaluateParams
			{
				get { return m_EvaluateParams; }
				set { m_EvaluateParams = value; }
			}

			public bool IsAggregate
			{
				get { return m_IsAggregate; }
				set { m_IsAggregate = value; }
			}

			public Type AggregateParamType
			{
				get { return m_AggregateParamType; }
				set { m_AggregateParamType = value; }
			}

			public bool StrictAggregate
			{
				get { return m_StrictAggregate; }
				set { m_StrictAggregate = value; }
			}

			string m_Name;
			int m_MinParams;
			int m_MaxParams;
			List<ParamAttr> m_Params;
			bool m_IsInvariant;
			bool m_IsVolatile;
			bool m_IsDynamic;
			bool m_PropagatesErrors;
			bool m_EvaluateParams;
			bool m_IsAggregate;
			Type m_AggregateParamType;
			bool m_StrictAggregate;
		}

		/// <summary>
		/// Describes one argument position for EvaluateParam. A null Type means no conversion is
		/// done. ElementType is read only on the List path. MissingValue, then DefaultValue, stands
		/// in when the argument qualifies to null. AllowNullValue lets a typed position stay null
		/// instead of failing. IsScalar chooses scalar qualification over whole-value
		/// qualification.
		/// </summary>
		class ParamAttr
		{
			public ParamAttr()
			{
				// Scalar is the default, so registrations only spell out IsScalar = false for
				// positions that take ranges or arrays whole.
				IsScalar = true;
			}

			public Type Type { get; set; }
			public Type ElementType { get; set; }
			public object DefaultValue { get; set; }
			public object MissingValue { get; set; }
			public bool AllowNullValue { get; set; }
			public bool IsScalar { get; set; }
		}

		/// <summary>
		/// Holds seven logical flags, true at the first and last positions only. It serves as the
		/// default for the last parameter registered near the end of the static constructor.
		/// </summary>
		static ValueArray m_DefaultWeekend = new ValueArray(new Logical[]
		{
			Logical.True,
			Logical.False,
			Logical.False,
			Logical.False,
			Logical.False,
			Logical.False,
			Logical.True
		});

		/// <summary>
		/// These are the error values that EvaluateIdentifier recognises when a formula writes them
		/// as bare identifiers.
		/// </summary>
		static Error[] m_Errors = new IxvoTran.Spreadsheet.Wpf.Expressions.Error[]
		{ Error.NULL, 
			Error.DIV0, 
			Error.VALUE, 
			Error.REF, 
			Error.NAME, 
			Error.NUM, 
			Error.NA, 
			Error.NOTIMPL 
		};

		/// <summary>
		/// The values run in descending order and include the subtractive pairs 900, 400, 90, 40, 9
		/// and 4. Taken largest-first, each subtracted while it fits, they split 1994 into 1000,
		/// 900, 90 and 4.
		/// </summary>
		static int[] m_RomanValues = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

		/// <summary>
		/// Entry i is the symbol for m_RomanValues[i]. The two arrays must keep the same length and
		/// order, or values and symbols fall out of step.
		/// </summary>
		static string[] m_RomanSymbols = new string[]
		{
			StringTable.Get(8415),
			StringTable.Get(39182),
			StringTable.Get(12759),
			StringTable.Get(39187),
			StringTable.Get(14278),
			StringTable.Get(39192),
			StringTable.Get(39197),
			StringTable.Get(39200),
			StringTable.Get(19501),
			StringTable.Get(39205),
			StringTable.Get(39210),
			StringTable.Get(39213),
			StringTable.Get(39218)
		};

		/// <summary>
		/// Maps single numeral characters to their values. The keys are upper-case chars and char
		/// equality is exact, so lower-case input finds no entry unless it is upper-cased first.
		/// </summary>
		static Dictionary<char, int> m_RomanDigits = new Dictionary<char, int>()
		{
			{ 'I', 1 },
			{ 'V', 5 },
			{ 'X', 10 },
			{ 'L', 50 },
			{ 'C', 100 },
			{ 'D', 500 },
			{ 'M', 1000 }
		};

		/// <summary>
		/// Uses the default, case-sensitive string comparer. IsVolatile, IsInvariant, IsDynamic and
		/// CannotBeEvaluatedOnServer upper-case the name they are given, so those queries only find
		/// entries stored under upper-case keys.
		/// </summary>
		static Dictionary<string, Attribute> m_Functions = 
			new Dictionary<string, Attribute>();

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a duplicate key. Because this runs inside the
		/// static constructor, a repeated name makes the whole type fail to initialise, so every
		/// registered name must be unique.
		/// </summary>
		static void Reg(Attribute a)
		{
			m_Functions.Add(a.Name, a);
		}

		#region Registration
		/// <summary>
		/// Runs once, before the type is first used. All static field initializers have already run
		/// by then, so m_DefaultWeekend and m_Functions exist here. Each entry takes its name from
		/// StringTable, its count bounds from the constructor arguments and its positional
		/// descriptors from the Params initializer.
		/// </summary>
		static ExpressionEvaluator()
		{
			Reg(new Attribute(StringTable.Get(35015), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35022), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35031), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			// An aggregate with a Logical AggregateParamType and no Params list, so every argument
			// position is untyped as far as EvaluateParam is concerned.
			Reg(new Attribute(StringTable.Get(35042)) { IsAggregate = true, AggregateParamType = ValueTypes.Logical });

			Reg(new Attribute(StringTable.Get(35049), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35058), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35069), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35078), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			// Both arguments are required by the 2..2 bounds, yet each still carries Number.Zero.
			// A present argument that qualifies to null becomes zero instead of a VALUE error.
			Reg(new Attribute(StringTable.Get(35089), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35100), 1) { IsAggregate = true });

			// Takes a reference list, then criteria, then an optional second reference list. The
			// criteria position goes through QualifyCriteria. Each list position wraps only its
			// own argument in an ExpressionList, converting elements to Reference.
			Reg(new Attribute(StringTable.Get(35115), 2, 3)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Reference, IsScalar = false },
					new ParamAttr() { Type = ValueTypes.Criteria },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Reference, IsScalar = false }
				}
			});

			// At least two arguments are allowed, but only the first has a descriptor. The second
			// and later arguments fall past Params and reach EvaluateParam untyped.
			Reg(new Attribute(StringTable.Get(35134), 2)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			// Volatile and invariant, with one non-scalar untyped argument, so EvaluateParam would
			// pass it on as QualifyValue returns it.
			Reg(new Attribute(StringTable.Get(35147), 1, 1)
			{
				IsVolatile = true,
				IsInvariant = true,
				EvaluateParams = false,
				Params = new List<ParamAttr>() { new ParamAttr() { IsScalar = false } }
			});

			Reg(new Attribute(StringTable.Get(35162), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35169), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			// A numeric aggregate with StrictAggregate and PropagatesErrors both cleared. With
			// PropagatesErrors off, an error value in an argument is not returned early by
			// EvaluateParam.
			Reg(new Attribute(StringTable.Get(35178))
			{
				IsAggregate = true,
				AggregateParamType = ValueTypes.Numeric,
				StrictAggregate = false,
				PropagatesErrors = false
			});

			Reg(new Attribute(StringTable.Get(35189)) { IsAggregate = true, PropagatesErrors = false });

			Reg(new Attribute(StringTable.Get(35202)) { EvaluateParams = false });

			Reg(new Attribute(StringTable.Get(35223), 2, 2)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.List },
					new ParamAttr() { Type = ValueTypes.Criteria }
				}
			});

			Reg(new Attribute(StringTable.Get(35238), 3, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(35247), 3, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Text }
				}
			});

			Reg(new Attribute(StringTable.Get(35262), 2, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			// No count bounds are given, so any number up to the limit is accepted. Only the first
			// three positions are described: non-scalar, scalar, non-scalar.
			Reg(new Attribute(StringTable.Get(35277))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35294), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Date } }
			});

			Reg(new Attribute(StringTable.Get(35301))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35314))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			// The fifth argument defaults to 2 when it qualifies to null. The registration at the
			// next entry has the same shape with 12 instead.
			Reg(new Attribute(StringTable.Get(35329), 4, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = new Number(2d) }
				}
			});

			Reg(new Attribute(StringTable.Get(35336), 4, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = new Number(12d) }
				}
			});

			Reg(new Attribute(StringTable.Get(35341), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35356))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35365))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35374))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35383))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35400))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35413))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35428))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35437))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35446))
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = false },
					new ParamAttr(),
					new ParamAttr() { IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(35457), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35466), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty }
				}
			});

			Reg(new Attribute(StringTable.Get(35477), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35484), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35493), 0, 0));

			Reg(new Attribute(StringTable.Get(35504), 2, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			Reg(new Attribute(StringTable.Get(35513), 1, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = new Number(2d) },
					new ParamAttr() { Type = ValueTypes.Logical, DefaultValue = Logical.False }
				}
			});

			Reg(new Attribute(StringTable.Get(35524), 3, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			// Of the four positions, only the last has a default (Logical.True), so it is the one
			// that can qualify to null and still be usable. The first keeps the default scalar
			// setting.
			Reg(new Attribute(StringTable.Get(35529), 3, 4)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = true },
					new ParamAttr() { Type = ValueTypes.List },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Logical, DefaultValue = Logical.True }
				}
			});

			Reg(new Attribute(StringTable.Get(35544), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Time } }
			});

			// The first argument falls back to Logical.False. The other two carry MissingValue
			// rather than DefaultValue; EvaluateParam prefers MissingValue, and these untyped
			// positions then skip conversion.
			Reg(new Attribute(StringTable.Get(35553), 1, 3)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Logical, DefaultValue = Logical.False },
					new ParamAttr() { MissingValue = Text.Empty },
					new ParamAttr() { MissingValue = Text.Empty }
				}
			});

			Reg(new Attribute(StringTable.Get(35558), 1, 3)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.List },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35569), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			// The second argument falls back to 0.1 when it qualifies to null. The first collects
			// its argument as a list whose elements are converted to Numeric, and elements that
			// fail conversion are dropped.
			Reg(new Attribute(StringTable.Get(35576), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric, DefaultValue = new Number(0.1) }
				}
			});

			Reg(new Attribute(StringTable.Get(35583), 1, 1));

			Reg(new Attribute(StringTable.Get(35598), 1, 1) { PropagatesErrors = false });

			Reg(new Attribute(StringTable.Get(35609), 1, 1) { PropagatesErrors = false });

			Reg(new Attribute(StringTable.Get(35624), 1, 1));

			Reg(new Attribute(StringTable.Get(35643), 1, 1) { PropagatesErrors = false });

			Reg(new Attribute(StringTable.Get(35652), 1, 1));

			Reg(new Attribute(StringTable.Get(35671), 1, 1));

			Reg(new Attribute(StringTable.Get(35688), 1, 1));

			Reg(new Attribute(StringTable.Get(35701), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			Reg(new Attribute(StringTable.Get(35710), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(35717), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35722), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = new Number(10d) }
				}
			});

			Reg(new Attribute(StringTable.Get(35729), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35740), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(35751), 2, 3)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = true },
					new ParamAttr() { Type = ValueTypes.List },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			Reg(new Attribute(StringTable.Get(35762), 1) { IsAggregate = true, StrictAggregate = false });

			Reg(new Attribute(StringTable.Get(35769), 3, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35776), 1) { IsAggregate = true, StrictAggregate = false });

			Reg(new Attribute(StringTable.Get(35783), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Time } }
			});

			Reg(new Attribute(StringTable.Get(35796), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(35803), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Date } }
			});

			Reg(new Attribute(StringTable.Get(7806), 1, 1));

			Reg(new Attribute(StringTable.Get(35814), 0, 0));

			Reg(new Attribute(StringTable.Get(35819), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Logical } }
			});

			Reg(new Attribute(StringTable.Get(35826), 0, 0) { IsVolatile = true });

			Reg(new Attribute(StringTable.Get(35833), 3, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			// Between 2 and 31 arguments are accepted, but only two are described. The third and
			// later ones reach EvaluateParam untyped, not as numeric lists.
			Reg(new Attribute(StringTable.Get(35842), 2, 31)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Numeric }
				}
			});

			Reg(new Attribute(StringTable.Get(35849), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35856)) { IsAggregate = true, AggregateParamType = ValueTypes.Logical });

			Reg(new Attribute(StringTable.Get(35861), 0, 0));

			Reg(new Attribute(StringTable.Get(35866), 3, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35873), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35884), 1) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(35899), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(35912), 3, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35917), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(35932), 3, 6)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Numeric, DefaultValue = new Number(0.1) }
				}
			});

			Reg(new Attribute(StringTable.Get(35941), 4, 4)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty }
				}
			});

			Reg(new Attribute(StringTable.Get(35956), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35965), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			Reg(new Attribute(StringTable.Get(35976), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(35987), 1, 1)
			{
				IsVolatile = true,
				IsInvariant = true,
				EvaluateParams = false,
				Params = new List<ParamAttr>() { new ParamAttr() { IsScalar = false } }
			});

			Reg(new Attribute(StringTable.Get(35996), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Time } }
			});

			Reg(new Attribute(StringTable.Get(36009), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36016), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			// The second argument uses MissingValue, not DefaultValue. Zero replaces a null there
			// before the Numeric conversion check.
			Reg(new Attribute(StringTable.Get(36025), 3, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric, MissingValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36032), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36041)) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(36052)) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(36065), 3, 4)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36086), 1) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(36093), 2, 3)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Reference, IsScalar = false },
					new ParamAttr() { Type = ValueTypes.Criteria },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Reference, IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(36104), 4, 4)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36111), 1, 1));

			Reg(new Attribute(StringTable.Get(36114), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36121), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36130), 3, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36139), 0, 0) { IsVolatile = true });

			Reg(new Attribute(StringTable.Get(36150), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(36159), 0, 0));

			Reg(new Attribute(StringTable.Get(36168), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36179), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(36190), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(36201)) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(36208)) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(36217), 3, 4)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = true },
					new ParamAttr() { Type = ValueTypes.List },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Logical, DefaultValue = Logical.True }
				}
			});

			Reg(new Attribute(StringTable.Get(36232), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			Reg(new Attribute(StringTable.Get(36247), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Date } }
			});

			Reg(new Attribute(StringTable.Get(36256), 2, 5)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One },
					new ParamAttr() { Type = ValueTypes.Logical, DefaultValue = Logical.True },
					new ParamAttr() { Type = ValueTypes.Text, DefaultValue = Text.Empty }
				}
			});

			Reg(new Attribute(StringTable.Get(36271), 1, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36286), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36295), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(36304), 0, 1)
			{
				IsInvariant = true,
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Reference, IsScalar = false } }
			});

			Reg(new Attribute(StringTable.Get(36317))
			{
				IsAggregate = true,
				AggregateParamType = ValueTypes.Text,
				StrictAggregate = false
			});

			Reg(new Attribute(StringTable.Get(36340), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36355), 1, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36366), 1) { IsAggregate = true, AggregateParamType = ValueTypes.Numeric });

			Reg(new Attribute(StringTable.Get(36373), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36386), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36397), 1) { IsAggregate = true, AggregateParamType = ValueTypes.Numeric });

			// Setting DefaultValue = null explicitly is the same as leaving it unset. A null third
			// argument therefore still ends in the VALUE error for a typed position.
			Reg(new Attribute(StringTable.Get(36404), 2, 3)
			{
				EvaluateParams = false,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { IsScalar = true },
					new ParamAttr() { Type = ValueTypes.List },
					new ParamAttr() { Type = ValueTypes.List, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36417), 1) { IsAggregate = true });

			// Both arguments use the Matrix path of EvaluateParam, so a reference argument is read
			// cell by cell into a new Matrix.
			Reg(new Attribute(StringTable.Get(36430), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Matrix, IsScalar = false },
					new ParamAttr() { Type = ValueTypes.Matrix, IsScalar = false }
				}
			});

			Reg(new Attribute(StringTable.Get(36441), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36452), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36465), 2, 4)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Logical }
				}
			});

			// Volatile and dynamic. The last two positions allow null, so an argument that
			// qualifies to null reaches the function as null instead of failing.
			Reg(new Attribute(StringTable.Get(36488), 3, 5)
			{
				IsVolatile = true,
				IsDynamic = true,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Reference, IsScalar = false },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null, AllowNullValue = true },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null, AllowNullValue = true }
				}
			});

			Reg(new Attribute(StringTable.Get(36501), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36514), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36527), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36544), 0, 0) { IsVolatile = true });

			Reg(new Attribute(StringTable.Get(36553), 2, 2)
			{
				IsVolatile = true,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36576), 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36587), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36606), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36621), 0, 1)
			{
				IsInvariant = true,
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Reference, IsScalar = false } }
			});

			Reg(new Attribute(StringTable.Get(36628), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36637), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(36650), 3, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Numeric }
				}
			});

			// Combines IsAggregate with positional descriptors: a Number first, then a list
			// converted to Numeric. Arguments past the second are untyped.
			Reg(new Attribute(StringTable.Get(36673), 2)
			{
				EvaluateParams = false,
				IsAggregate = true,
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Numeric }
				}
			});

			Reg(new Attribute(StringTable.Get(36690), 1) { EvaluateParams = false });

			Reg(new Attribute(StringTable.Get(36711), 1, 30) { IsAggregate = true });

			Reg(new Attribute(StringTable.Get(36722), 1, 1) { PropagatesErrors = false });

			Reg(new Attribute(StringTable.Get(36731), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			// The defaults are ValueArray.Empty and m_DefaultWeekend. Both are shared instances,
			// so code receiving them must not mutate them.
			Reg(new Attribute(StringTable.Get(36746), 2, 4)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Date, DefaultValue = ValueArray.Empty },
					new ParamAttr() { Type = ValueTypes.List, ElementType = ValueTypes.Logical, DefaultValue = m_DefaultWeekend }
				}
			});

			Reg(new Attribute(StringTable.Get(36761), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			// The third position has a null default and no AllowNullValue. A third argument that
			// qualifies to null makes EvaluateParam return a VALUE error.
			Reg(new Attribute(StringTable.Get(36774), 2, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36783), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36798), 1, 1));

			Reg(new Attribute(StringTable.Get(36813), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36828), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36843), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36856), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36875), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36886), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36905), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number }
				}
			});

			Reg(new Attribute(StringTable.Get(36918), 2, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Date }
				}
			});

			Reg(new Attribute(StringTable.Get(36927), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36942), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36957), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(36972), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36983), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Date },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(36994), 1, 1) { PropagatesErrors = false });

			Reg(new Attribute(StringTable.Get(37015), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Number } }
			});

			Reg(new Attribute(StringTable.Get(37036), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Reference } }
			});

			Reg(new Attribute(StringTable.Get(37051), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Number },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.Zero }
				}
			});

			Reg(new Attribute(StringTable.Get(37064), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(37079), 1, 1));

			Reg(new Attribute(StringTable.Get(37094), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(37109), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Text, MissingValue = Text.Empty }
				}
			});

			Reg(new Attribute(StringTable.Get(37128), 1, 2) { EvaluateParams = false });

			Reg(new Attribute(StringTable.Get(37143), 1, 2) { EvaluateParams = false });

			Reg(new Attribute(StringTable.Get(37152), 1, 1)
			{
				IsVolatile = true,
				IsDynamic = true,
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Text } }
			});

			Reg(new Attribute(StringTable.Get(37169), 1, 1)
			{
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Reference } }
			});

			Reg(new Attribute(StringTable.Get(37188), 1, 1)
			{
				IsInvariant = true,
				EvaluateParams = false,
				Params = new List<ParamAttr>() { new ParamAttr() { IsScalar = false } }
			});

			Reg(new Attribute(StringTable.Get(37199), 1) { IsAggregate = true, StrictAggregate = false });

			Reg(new Attribute(StringTable.Get(37208)) { IsAggregate = true, StrictAggregate = false });

			Reg(new Attribute(StringTable.Get(37217), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(37232), 1, 1));

			Reg(new Attribute(StringTable.Get(37247), 1, 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr(),
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = null }
				}
			});

			Reg(new Attribute(StringTable.Get(37262), 2, 3)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Text },
					new ParamAttr() { Type = ValueTypes.Number, DefaultValue = Number.One }
				}
			});

			Reg(new Attribute(StringTable.Get(37275), 0, 1)
			{
				IsInvariant = true,
				EvaluateParams = false,
				Params = new List<ParamAttr>() { new ParamAttr() { IsScalar = false } }
			});

			// Optional single reference, taken whole rather than as a scalar. With the count
			// bounds 0..1 the function may also receive no argument at all.
			Reg(new Attribute(StringTable.Get(37286), 0, 1)
			{
				IsInvariant = true,
				Params = new List<ParamAttr>() { new ParamAttr() { Type = ValueTypes.Reference, IsScalar = false, DefaultValue = null } }
			});

			// At least two arguments. Only the first two are typed, as Numeric then Text.
			Reg(new Attribute(StringTable.Get(37299), 2)
			{
				Params = new List<ParamAttr>()
				{
					new ParamAttr() { Type = ValueTypes.Numeric },
					new ParamAttr() { Type = ValueTypes.Text }
				}
			});
		}
		#endregion


		/// <summary>
		/// Expects at least three arguments: the key range whose top row holds column headers, the
		/// result-column selector, and the criteria table. An Error from either helper is returned
		/// at once. Otherwise the result is the lazy sequence from FindValues, so no cells are read
		/// until it is enumerated.
		/// </summary>
		object Lookup(IEvaluationContext ctx, List<object> args, string functionName)
		{
			LookupItem item = new LookupItem(args[0], ctx);

			// GetResultIndex returns either an Error or a boxed int, which is what makes the int
			// cast below valid.
			object resultIndex = GetResultIndex(ctx, args[1], item, functionName);
			if (resultIndex is Error)
				return resultIndex;

			object lookupTable = GetLookupTable(ctx, args[2], functionName);
			if (lookupTable is Error)
				return lookupTable;

			// When the table came from a Matrix, its Base[,] is accepted as object[,] through
			// array covariance. FindValues only reads from it, so no covariant store happens.
			return item.FindValues((int)resultIndex, (object[,])lookupTable, ctx);
		}

		object GetLookupTable(IEvaluationContext ctx, object value, string functionName)
		{
			// The table is indexed [column, row] from zero. For a range three columns wide and
			// four rows tall, the cell at Left + 1, Top + 2 lands in table[1, 2].
			if (value is Reference)
			{
				CellRef cellRef = ((Reference)value).Value;
				// A usable table needs at least one column and two rows: the header row plus at
				// least one criteria row, as FindValues expects.
				if (cellRef.Width < 1 || cellRef.Height < 2)
					return Error.VALUE.WithMessage(StringTable.Get(34960), new object[] { functionName });

				object[,] table = new object[cellRef.Width, cellRef.Height];
				for (int column = cellRef.Left; column <= cellRef.Right; column++)
					for (int row = cellRef.Top; row <= cellRef.Bottom; row++)
						table[column - cellRef.Left, row - cellRef.Top] = ctx.GetCellValue(cellRef.SheetRef, column, row);

				return table;
			}

			if (value is Matrix)
			{
				Base[,] matrixValue = ((Matrix)value).Value;
				int width = matrixValue.GetLength(0);
				int height = matrixValue.GetLength(1);
				// A Matrix gets the same shape rule as a range. It is returned without copying,
				// since it is already a two-dimensional array.
				if (width < 1 || height < 2)
					return Error.VALUE.WithMessage(StringTable.Get(34960), new object[] { functionName });

				return matrixValue;
			}

			return Error.VALUE.WithMessage(StringTable.Get(34960), new object[] { functionName });
		}

		/// <summary>
		/// Returns a one-based column number or an Error. Values that are neither Text nor Numeric
		/// get a VALUE error.
		/// </summary>
		object GetResultIndex(IEvaluationContext ctx, object value, LookupItem item, string functionName)
		{
			if (!(value is Text) && !(value is Numeric))
				return Error.VALUE.WithMessage(StringTable.Get(34960), new object[] { functionName });

			// Numbers are truncated toward zero, so 2.9 selects column 2 and -1.5 gives -1.
			if (value is Numeric)
				return ToInt32((Numeric)value);

			// Text is matched against the trimmed, lower-cased header row. A header that is not
			// found gives 0, and FindValues then yields nothing.
			return item.FindKeyIndex(((Text)value).Value, ctx);
		}

		/// <summary>
		/// Qualifies args[index] according to the descriptor at that position, then converts it.
		/// The steps are: pick the descriptor, branch on its Type, substitute MissingValue or
		/// DefaultValue for a null, and convert with ValueConverter. The result is the ready value
		/// or an Error. index must be within args.
		/// </summary>
		object EvaluateParam(IEvaluationContext ctx, Attribute function, IList args, int index)
		{
			string functionName = function.Name;
			object arg = args[index];
			ParamAttr param = null;
			Type type = null;
			Type elementType = null;
			object defaultValue = null;
			object missingValue = null;
			bool isScalar = true;
			bool allowNullValue = false;

			// Past the end of Params, every setting stays at its initial value: untyped, scalar,
			// no defaults and no null allowance. The argument is then returned as qualified.
			if (index < function.Params.Count)
			{
				param = function.Params[index];
				if (param != null)
				{
					type = param.Type;
					elementType = param.ElementType;
					defaultValue = param.DefaultValue;
					missingValue = param.MissingValue;
					isScalar = param.IsScalar;
					allowNullValue = param.AllowNullValue;
				}
			}

			// A List position wraps only this one argument, from index to index + 1, in an
			// ExpressionList. Ranges, matrices and arrays inside it are flattened lazily.
			if (type == ValueTypes.List)
			{
				ExpressionList list = new ExpressionList(args, ctx, index, index + 1, elementType);
				return new ValueArray(list);
			}

			// The Matrix branch does not consult PropagatesErrors. An error value that cannot
			// convert to Matrix ends as a VALUE error.
			if (type == ValueTypes.Matrix)
			{
				object qualified = ctx.QualifyValue(arg);
				if (qualified is Reference)
				{
					Reference refOp = (Reference)qualified;
					CellRef cellRef = refOp.Value;
					// An invalid reference is reported as a REF error before any cell is read.
					if (!cellRef.IsValid)
						return Error.REF.WithMessage(StringTable.Get(34631));

					Base[,] cells = new Base[cellRef.Width, cellRef.Height];
					for (int column = cellRef.Left; column <= cellRef.Right; column++)
					{
						for (int row = cellRef.Top; row <= cellRef.Bottom; row++)
						{
							object cellValue = ctx.GetCellValue(cellRef.SheetRef, column, row);
							// The first cell holding an Error stops the copy and is returned, even
							// if later cells are fine.
							if (cellValue is Error)
								return cellValue;
							cells[column - cellRef.Left, row - cellRef.Top] = (Base)cellValue;
						}
					}

					return new Matrix(cells);
				}

				// Values that are already a Matrix skip conversion. Anything else must convert
				// through ValueConverter or yields a VALUE error.
				if (!type.IsAssignableFrom(qualified.GetType()))
				{
					if (!ValueConverter.TryConvert(qualified, type, ctx, out qualified))
						return Error.VALUE.WithMessage(StringTable.Get(34960), new object[] { functionName });
				}

				return qualified;
			}

			// A scalar position narrows the reference through QualifyScalarReference, while a
			// non-scalar one keeps it as given. Anything that does not end up as a Reference is a
			// VALUE error.
			if (type == ValueTypes.Reference)
			{
				object reference = null;
				if (isScalar)
					reference = ctx.QualifyScalarReference(arg);
				else
					reference = ctx.QualifyValue(arg);

				// This check comes before the Reference test, so a propagating function gets the
				// original error rather than the generic VALUE error.
				if (function.PropagatesErrors && reference is Error)
					return reference;

				if (!(reference is Reference))
					return Error.VALUE.WithMessage(StringTable.Get(39120));

				return reference;
			}

			// Criteria arguments are handed to the context unconverted. No default, null or error
			// handling is applied to them here.
			if (type == ValueTypes.Criteria)
				return ctx.QualifyCriteria(arg);

			object value = null;
			if (isScalar)
				value = ctx.QualifyScalar(arg);
			else
				value = ctx.QualifyValue(arg);

			// MissingValue wins over DefaultValue. A descriptor with both set never uses its
			// DefaultValue.
			if (value == null)
				value = missingValue ?? defaultValue;

			// Null survives only when the position is untyped or has AllowNullValue. A typed
			// position without it gives a VALUE error.
			if (value == null)
			{
				if (type != null && !allowNullValue)
					return Error.VALUE.WithMessage(StringTable.Get(38184), new object[] { functionName });
				return null;
			}

			// With PropagatesErrors off, an error flows on to the conversion step. An untyped
			// position then returns it unchanged.
			if (function.PropagatesErrors && value is Error)
				return value;

			// Conversion is attempted only when the value is not already assignable to the target
			// type. For example, a Number offered to a Numeric position passes straight through.
			if (type != null)
			{
				if (!type.IsAssignableFrom(value.GetType()) && !ValueConverter.TryConvert(value, type, ctx, out value))
					return Error.VALUE.WithMessage(StringTable.Get(34960), new object[] { functionName });
			}

			return value;
		}


		/// <summary>
		/// Determines whether a certain function is volatile or not.
		/// </summary>
		/// <param name="functionName">The name of the function.</param>
		/// <returns>true if the function is volatile; false otherwise.</returns>
		public static bool IsVolatile(string functionName)
		{
			Attribute a;
			// An unregistered name reports false rather than throwing. The same holds for
			// IsInvariant and IsDynamic below.
			if (!m_Functions.TryGetValue(functionName.ToUpper(), out a))
				return false;
			return a.IsVolatile;
		}

		/// <summary>
		/// Determines whether a certain function is invariant or not.
		/// </summary>
		/// <param name="functionName">The name of the function.</param>
		/// <returns>true if the function is invariant; false otherwise.</returns>
		public static bool IsInvariant(string functionName)
		{
			Attribute a;
			if (!m_Functions.TryGetValue(functionName.ToUpper(), out a))
				return false;
			return a.IsInvariant;
		}

		/// <summary>
		/// Determines whether a certain function is dynamic or not.
		/// </summary>
		/// <param name="functionName">The name of the function.</param>
		/// <returns>true if the function is dynamic; false otherwise.</returns>
		public static bool IsDynamic(string functionName)
		{
			Attribute a;
			if (!m_Functions.TryGetValue(functionName.ToUpper(), out a))
				return false;
			return a.IsDynamic;
		}

		/// <summary>
		/// Determines whether a certain function is not registered with the evaluator.
		/// </summary>
		/// <param name="functionName">The name of the function.</param>
		/// <returns>true if the function is not registered; false otherwise.</returns>
		public static bool CannotBeEvaluatedOnServer(string functionName)
		{
			// Upper-cases the name before looking it up, like the other lookups.
			return !m_Functions.ContainsKey(functionName.ToUpper());
		}

		/// <summary>
		/// The argument must be a boxed Number, or the cast throws. The value then goes through the
		/// truncating overload below.
		/// </summary>
		static int ToInt32(object value)
		{
			return ToInt32((Numeric)(Number)value);
		}

		/// <summary>
		/// Truncates toward zero rather than rounding, so 3.7 gives 3 and -3.7 gives -3. Values
		/// outside the int range are not checked.
		/// </summary>
		static int ToInt32(Numeric value)
		{
			return (int)Math.Truncate(value.Value);
		}

		/// <summary>
		/// Orders two values. Values of the same type use their own CompareTo, with Text compared
		/// on lower-cased invariant copies, so "ABC" and "abc" compare equal. Values of different
		/// types are ordered by ValueTypes.BaseTypesPriority: the higher priority counts as
		/// greater, and the result is never 0. A type missing from that table throws
		/// ArgumentException.
		/// </summary>
		static int Compare(Base x, Base y)
		{
			Type xType = x.GetType();
			Type yType = y.GetType();
			if (xType == yType)
			{
				if (xType == typeof(Text))
				{
					Base xText = new Text(x.ToString().ToLowerInvariant());
					Base yText = new Text(y.ToString().ToLowerInvariant());
					return ((IComparable<Base>)xText).CompareTo(yText);
				}

				return ((IComparable<Base>)x).CompareTo(y);
			}

			if (!ValueTypes.BaseTypesPriority.ContainsKey(xType) || !ValueTypes.BaseTypesPriority.ContainsKey(yType))
				throw new ArgumentException();

			if (ValueTypes.BaseTypesPriority[xType] > ValueTypes.BaseTypesPriority[yType])
				return 1;
			return -1;
		}

		/// <summary>
		/// Holds the key range of a lookup and its normalised header row. It maps header names to
		/// column numbers and walks the data rows to find matches.
		/// </summary>
		class LookupItem
		{
			/// <summary>
			/// Only a Reference with at least one row builds a header array. Its slots follow the
			/// top row left to right, and non-text cells leave null slots that never match.
			/// </summary>
			public LookupItem(object value, IEvaluationContext ctx)
			{
				m_Value = value;

				if (value is Reference)
				{
					var r = ((Reference)value).Value;
					if (r.Height > 0)
					{
						m_KeyValues = new string[r.Width];
						for (int x = r.Left; x <= r.Right; x++)
						{
							object keyVal = ctx.GetCellValue(r.SheetRef, x, r.Top);
							if (keyVal is Text)
								m_KeyValues[x - r.Left] = ((Text)keyVal).Value.Trim().ToLower(ctx.Locale);
						}
					}
				}
			}

			/// <summary>
			/// Returns the one-based position of the first header equal to the trimmed,
			/// locale-lower-cased key, or 0 when there are no headers or no match. With headers
			/// "name" and "age", the key " Age " returns 2.
			/// </summary>
			public int FindKeyIndex(string key, IEvaluationContext ctx)
			{
				if (m_KeyValues == null)
					return 0;

				var k = key.Trim().ToLower(ctx.Locale);
				for (int i = 0; i < m_KeyValues.Length; i++)
					if (m_KeyValues[i] == k)
						return i + 1;

				return 0;
			}

			/// <summary>
			/// This is an iterator, so none of it runs until the result is enumerated, and it reads
			/// live cell values at that time. Each table header is mapped to a key-range column.
			/// Each data row below the key range's top is then tested against the criteria rows,
			/// and the result column's cell is yielded for every row that passes.
			/// </summary>
			public IEnumerable<object> FindValues(int resultIndex, object[,] lookupTable, IEvaluationContext ctx)
			{
				if (resultIndex == 0)
					yield break;

				// The size rule from GetLookupTable is checked again, since this method receives
				// the array directly.
				int tbl_width = lookupTable.GetLength(0);
				int tbl_height = lookupTable.GetLength(1);
				if (tbl_width < 1 || tbl_height < 2)
					yield break;

				string[] colKeys = new string[tbl_width];
				int[] colIndices = new int[tbl_width];

				for (int i = 0; i < tbl_width; i++)
				{
					var val = lookupTable[i, 0];
					// A null header cell ends the enumeration with no results, not just that
					// column.
					if (val == null)
						yield break;
					colKeys[i] = val.ToString();
					// colIndices[i] is the one-based key column for table column i. If the table's
					// second header matches the key range's third header, colIndices[1] is 3, and
					// that criterion reads the cell at keyRef.Left + 2.
					colIndices[i] = FindKeyIndex(colKeys[i], ctx);
				}

				if (!(m_Value is Reference))
					yield break;

				var keyRef = ((Reference)m_Value).Value;

				// Data starts one row below the top of the key range, because the top row holds
				// the headers.
				int ri = keyRef.Top + 1;
				while (ri <= keyRef.Bottom)
				{
					bool keysMatched = false;
					// Criteria rows are combined with OR: the first table row whose cells all
					// match accepts the data row. Within one row, every column must match, which
					// is AND. A null criterion cell makes that whole criteria row fail.
					for (int i = 1; i < tbl_height; i++)
					{
						bool rowMatched = true;
						for (int j = 0; j < tbl_width; j++)
						{
							var val = lookupTable[j, i];
							if (val == null)
							{
								rowMatched = false;
								break;
							}
							// Each criterion cell's text is parsed as a SearchExpr and matched
							// against the key cell in the mapped column, using the context locale.
							SearchExpr expr = new SearchExpr(val.ToString());
							if (!expr.Match(ctx.GetCellValue(keyRef.SheetRef, keyRef.Left + colIndices[j] - 1, ri) as Base, ctx.Locale))
							{
								rowMatched = false;
								break;
							}
						}

						if (rowMatched)
						{
							keysMatched = true;
							break;
						}
					}

					// For a result index of 2, the yielded value is the cell in the key range's
					// second column on the matching row.
					if (keysMatched)
						yield return ctx.GetCellValue(keyRef.SheetRef, keyRef.Left + resultIndex - 1, ri);

					ri++;
				}
			}



			readonly object m_Value;
			readonly string[] m_KeyValues;
		}

		/// <summary>
		/// Wraps a slice of argument items as one sequence of Base values. Ranges, matrices and
		/// value arrays are expanded in place, and elements can optionally be converted to one
		/// type. The pipeline is lazy and is rebuilt on each enumeration, which is why Count caches
		/// its result.
		/// </summary>
		class ExpressionList : IEnumerable<Base>
		{
			public ExpressionList(IList items, IEvaluationContext ctx)
				: this(items, ctx, 0, items.Count, null)
			{
				
			}

			public ExpressionList(IList items, IEvaluationContext ctx, int fromIndex, int toIndex)
				: this(items, ctx, fromIndex, toIndex, null)
			{

			}

			/// <summary>
			/// Only items in [fromIndex, toIndex) are qualified now, and items that qualify to null
			/// are dropped. Expanding them into cells happens later, during enumeration.
			/// </summary>
			public ExpressionList(IList items, IEvaluationContext ctx, int fromIndex, int toIndex, Type convertToType)
			{
				m_Values = new List<object>(toIndex + 1 - fromIndex);
				for (int i = fromIndex; i < toIndex; i++)
				{
					object value = ctx.QualifyValue(items[i]);
					if (value != null)
						m_Values.Add(value);
				}

				// The conversion closure maps any element that fails to convert to null. The Where
				// filter below then drops those, so failed conversions disappear instead of
				// producing errors.
				Func<Base, Base> convert = delegate(Base b)
				{
					object converted;
					if (!ValueConverter.TryConvert(b, convertToType, ctx, out converted))
						return null;
					return (Base)converted;
				};

				// Items is a deferred LINQ chain: Intersperse, then ValueConverter.ToBase, then
				// the optional conversion and filter. Every enumeration re-reads range values
				// through the context.
				var interspersed = Intersperse(ctx);
				var scalars = interspersed.Select<object, Base>(v => ValueConverter.ToBase(v));
				Items = scalars;
				if (convertToType != null)
					Items = scalars.Select<Base, Base>(convert).Where(delegate(Base b) { return b != null; });
			}

			/// <summary>
			/// Flattens the qualified values in order. Each reference contributes what
			/// GetRangeValues returns, matrices and value arrays contribute their elements, and any
			/// other value is yielded as is.
			/// </summary>
			IEnumerable<object> Intersperse(IEvaluationContext ctx)
			{
				foreach (object o in m_Values)
				{
					if (o is Reference)
					{
						Reference refOp = (Reference)o;
						CellRef cellRef = refOp.Value;
						// An invalid reference ends the whole enumeration here. Items after it are
						// not yielded, and GetCount stops at the same point.
						if (!cellRef.IsValid)
							break;

						// A non-enumerable result from GetRangeValues is yielded as a single
						// element.
						object qualified = ctx.GetRangeValues(cellRef);
						if (qualified is IEnumerable)
						{
							foreach (object cell in (IEnumerable)qualified)
								yield return cell;
						}
						else
						{
							yield return qualified;
						}
					}
					else if (o is Matrix)
					{
						// The first index is the column, so elements come out column by column. A
						// 2x2 matrix with [0,0]=a, [0,1]=b, [1,0]=c, [1,1]=d yields a, b, c, d.
						Matrix matrix = (Matrix)o;
						Base[,] matrixValue = matrix.Value;
						int maxColumn = matrixValue.GetUpperBound(0);
						int maxRow = matrixValue.GetUpperBound(1);
						for (int column = matrixValue.GetLowerBound(0); column <= maxColumn; column++)
							for (int row = matrixValue.GetLowerBound(1); row <= maxRow; row++)
							{
								Base matrixElement = matrixValue[column, row];
								yield return matrixElement;
							}
					}
					else if (o is ValueArray)
					{
						ValueArray z = (ValueArray)o;
						var values = z.Value;
						for (int i = 0; i < values.Length; i++)
						{
							var value = values[i];
							yield return value;
						}
					}
					else
						yield return o;
				}
			}

			/// <summary>
			/// Counts slots from the shapes alone, without reading cells or converting. A
			/// two-by-two range plus one scalar gives 5, even if some of those cells would later
			/// fail conversion.
			/// </summary>
			int GetCount()
			{
				int count = 0;
				for (int i = 0; i < m_Values.Count; i++)
				{
					object o = m_Values[i];
					if (o is Reference)
					{
						Reference refOp = (Reference)o;
						CellRef cellRef = refOp.Value;
						if (!cellRef.IsValid)
							break;
						
						count += cellRef.Width * cellRef.Height;
					}
					else if (o is Matrix)
					{
						Matrix matrix = (Matrix)o;
						count += matrix.Columns * matrix.Rows;
					}
					else if (o is ValueArray)
					{
						ValueArray z = (ValueArray)o;
						count += z.Length;
					}
					else
						count++;
				}
				return count;
			}


			IEnumerator<Base> IEnumerable<Base>.GetEnumerator()
			{
				return Items.GetEnumerator();
			}

			public IEnumerator GetEnumerator()
			{
				return Items.GetEnumerator();
			}

			/// <summary>
			/// Counts by enumerating Items once and caching the result. It therefore reflects
			/// dropped conversions, and it will not notice cells that change after the first call.
			/// </summary>
			public int Count
			{
				get 
				{ 
					if (m_Count == null)
						m_Count = Items.Count();
					return m_Count.Value;
				}
			}

			/// <summary>
			/// Cached shape-based count from GetCount. It can exceed Count when conversion drops
			/// elements.
			/// </summary>
			public int CountAll
			{
				get
				{
					if (m_CountAll == null)
						m_CountAll = GetCount();
					return m_CountAll.Value;
				}
			}

			/// <summary>
			/// Exposes the qualified but unflattened values, in argument order, with nulls already
			/// removed.
			/// </summary>
			internal List<object> Values
			{
				get { return m_Values; }
			}


			#region Fields
			readonly List<object> m_Values;
			/// <summary>
			/// Reassigned only in the constructor. It holds the deferred query, not materialised
			/// values.
			/// </summary>
			IEnumerable<Base> Items;
			int? m_Count;
			int? m_CountAll;
			#endregion
		}

		/// <summary>
		/// Computes summary statistics over already-flattened values. Non-numeric entries are
		/// skipped by each computation, except the plain count.
		/// </summary>
		static class Aggregates
		{
			/// <summary>
			/// Function numbers 1 to 11 and 101 to 111 map pairwise to the same computation, so 9
			/// and 109 both sum. This method does not tell the two ranges apart. Any other number
			/// gives the NA error.
			/// </summary>
			public static object Evaluate(string functionName, int functionNumber, List<object> values)
			{
				switch (functionNumber)
				{
					case 1:
					case 101:
						return Average(values);
					case 2:
					case 102:
						// Counts only the numeric values, leaving out logicals; the next case
						// counts all values, whatever their types.
						return new Number(values.Count(v => v is Numeric && !(v is Logical)));
					case 3:
					case 103:
						// Counts every entry, whatever its type.
						return new Number(values.Count);
					case 4:
					case 104:
						return Max(values);
					case 5:
					case 105:
						return Min(values);
					case 6:
					case 106:
						return Product(values);
					case 7:
					case 107:
						return StDev(functionName, values);
					case 8:
					case 108:
						return StDevP(values);
					case 9:
					case 109:
						return Sum(values);
					case 10:
					case 110:
						return Var(functionName, values);
					case 11:
					case 111:
						return VarP(functionName, values);
					default:
						return Error.NA;
				}
			}

			/// <summary>
			/// Needs at least one numeric value, otherwise NA with the function name. A
			/// DivideByZeroException from Statistics becomes a DIV0 error.
			/// </summary>
			public static object VarP(string functionName, IEnumerable<object> values)
			{
				List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
				if (numbers.Count < 1)
					return Error.NA.WithMessage(StringTable.Get(34893), new object[] { functionName });

				try
				{
					return new Number(Statistics.VarianceP(numbers));
				}
				catch (DivideByZeroException)
				{
					return Error.DIV0.WithMessage(StringTable.Get(34437));
				}
			}

			/// <summary>
			/// Needs at least two numeric values, otherwise NA. This is stricter than VarP.
			/// </summary>
			public static object Var(string functionName, IEnumerable<object> values)
			{
				List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
				if (numbers.Count < 2)
					return Error.NA.WithMessage(StringTable.Get(34893), new object[] { functionName });

				try
				{
					return new Number(Statistics.Variance(numbers));
				}
				catch (DivideByZeroException)
				{
					return Error.DIV0.WithMessage(StringTable.Get(34437));
				}
			}

			/// <summary>
			/// Sums every Numeric, Logical included. The result takes the type of the first numeric
			/// value when CreateNumeric knows that type, so Currency 2 followed by Number 3 gives
			/// Currency 5. Otherwise, and for empty input, the result is a plain Number, with 0 for
			/// empty input.
			/// </summary>
			public static object Sum(IEnumerable<object> values)
			{
				Base first = null;
				double sum = 0d;
				foreach (object value in values)
				{
					if (value is Numeric)
					{
						if (first == null)
							first = (Base)value;
						sum += ((Numeric)value).Value;
					}
				}

				if (first != null)
					return CreateNumeric(sum, first.GetType()) ?? new Number(sum);
				return new Number(sum);
			}

			/// <summary>
			/// Has no minimum-count check. Input with no numbers goes straight to Statistics, and
			/// only a DivideByZeroException from it is turned into DIV0.
			/// </summary>
			public static object StDevP(IEnumerable<object> values)
			{
				List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
				try
				{
					return new Number(Statistics.StandardDeviationP(numbers));
				}
				catch (DivideByZeroException)
				{
					return Error.DIV0.WithMessage(StringTable.Get(34437));
				}
			}

			/// <summary>
			/// Needs at least two numeric values, otherwise NA, matching Var.
			/// </summary>
			public static object StDev(string functionName, IEnumerable<object> values)
			{
				List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
				if (numbers.Count < 2)
					return Error.NA.WithMessage(StringTable.Get(34893), new object[] { functionName });

				try
				{
					return new Number(Statistics.StandardDeviation(numbers));
				}
				catch (DivideByZeroException)
				{
					return Error.DIV0.WithMessage(StringTable.Get(34437));
				}
			}

			/// <summary>
			/// Multiplies every Numeric, Logical included. Input with no numbers returns zero
			/// rather than one.
			/// </summary>
			public static object Product(IEnumerable<object> values)
			{
				double? product = null;
				foreach (object value in values)
				{
					if (value is Numeric)
					{
						double number = ((Numeric)value).Value;
						if (!product.HasValue)
							product = number;
						else
							product = product.Value * number;
					}
				}

				if (product.HasValue)
					return new Number(product.Value);
				return Number.Zero;
			}

			/// <summary>
			/// Logical values are skipped. Input with no other numbers returns zero instead of an
			/// error; Max behaves the same way.
			/// </summary>
			public static object Min(IEnumerable<object> values)
			{
				double? min = null;
				foreach (object value in values)
				{
					if (value is Numeric && !(value is Logical))
					{
						double number = ((Numeric)value).Value;
						if (!min.HasValue)
							min = number;
						else
							min = Math.Min(min.Value, number);
					}
				}

				if (min.HasValue)
					return new Number(min.Value);
				return Number.Zero;
			}

			public static object Max(IEnumerable<object> values)
			{
				double? max = null;
				foreach (object value in values)
				{
					if (value is Numeric && !(value is Logical))
					{
						double number = ((Numeric)value).Value;
						if (!max.HasValue)
							max = number;
						else
							max = Math.Max(max.Value, number);
					}
				}

				if (max.HasValue)
					return new Number(max.Value);
				return Number.Zero;
			}

			/// <summary>
			/// Only Number, Percent, Currency, Date and Time count, so Logical and text are
			/// skipped. For 2, 4, a logical and some text, the result is (2 + 4) / 2 = 3. Input
			/// with none of these types gives DIV0.
			/// </summary>
			public static object Average(IEnumerable<object> values)
			{
				double sum = 0d;
				int count = 0;
				foreach (object value in values)
				{
					if (!(value is Number) && !(value is Percent) && !(value is Currency) && !(value is Date) && !(value is Time))
						continue;

					sum += ((Numeric)value).Value;
					count++;
				}

				if (count == 0)
					return Error.DIV0.WithMessage(StringTable.Get(38568));
				return new Number(sum / count);
			}

			/// <summary>
			/// Returns null for any type outside the five listed, which makes Sum fall back to
			/// Number.
			/// </summary>
			static Numeric CreateNumeric(double value, Type type)
			{
				if (type == ValueTypes.Number)
					return new Number(value);
				if (type == ValueTypes.Currency)
					return new Currency(value);
				if (type == ValueTypes.Percent)
					return new Percent(value);
				if (type == ValueTypes.Time)
					return new Time(value);
				if (type == ValueTypes.Date)
					return new Date(value);
				return null;
			}
		}

		/// <summary>
		/// Computes a week number for date. A date from Monday to Wednesday is first moved three
		/// days later, so a Monday is evaluated as the following Thursday. If that Thursday falls
		/// in the next year, the Monday takes that year's week number. The count then uses
		/// Calendar.GetWeekOfYear with the first-four-day-week rule and the given first day.
		/// </summary>
		static int WeekOfYear(DateTime date, DayOfWeek firstDay, Calendar cal)
		{
			var day = cal.GetDayOfWeek(date);
			if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
			{
				date = date.AddDays(3d);
			}

			var weekNo = cal.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, firstDay);

			return weekNo;
		}

		/// <summary>
		/// Only Number and Currency count as numbers here. Percent, Date, Time, Logical, text and
		/// null all return true.
		/// </summary>
		static bool IsNonNumber(Base b)
		{
			return !(b is Number) && !(b is Currency);
		}

	}
}
