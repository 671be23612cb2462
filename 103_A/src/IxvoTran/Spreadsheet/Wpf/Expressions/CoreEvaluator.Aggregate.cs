/*
 * Computes spreadsheet aggregates over lists of already evaluated argument values. SubTotal maps a
 * numeric function code to one aggregate, and VARP, VAR, SUM and STDEVP keep only the Numeric
 * entries before computing. A DivideByZeroException from the shared Functions routines becomes a
 * #DIV/0! result. Too few values gives #N/A with a message naming the function.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
  internal sealed partial class CoreEvaluator {
    private static partial class AggregateFunctions {
      public static object SubTotal(string functionName, int f, List<object> values) {
        // Codes 1–11 and 101–111 go to the same aggregate, so both ranges behave identically here;
        // for example f = 9 and f = 109 both return Sum(values). Any other code falls through to
        // Error.NA.
        switch (f) {
          case 1: case 101:   return Average(values);
          // Code 2 counts the numeric entries, leaving out logicals; code 3 counts every entry.
          case 2: case 102:   return new Number(values.Count(value => value is Numeric && !(value is Logical)));
          case 3: case 103:   return new Number(values.Count);
          case 4: case 104:   return Max(values);
          case 5: case 105:   return Min(values);
          case 6: case 106:   return Product(values);
          case 7: case 107:   return Stdev(functionName, values);
          case 8: case 108:   return Stdevp(values);
          case 9: case 109:   return Sum(values);
          case 10: case 110:  return Var(functionName, values);
          case 11: case 111:  return Varp(functionName, values);
        }
        return Error.NA;
      }
      public static object Varp(string functionName, IEnumerable<object> p) {
        var values = p.Where(x => x is Numeric).Select(x => ((Numeric) x).Value).
            ToList();
        // VARP accepts a single numeric value, while VAR below needs at least two; non-numeric
        // entries were already dropped, so {5, "x"} passes here but would fail VAR.
        if (values.Count < 1) {
            return Error.NA.WithMessage(Strings.Error_MissingArguments,
                functionName);
        }

        try {
            return new Number(Functions.Varp(values));
        } catch (DivideByZeroException) {
            return Error.Div0.WithMessage(Strings.Error_DivideByZero);
        }
      } /* VARP Function */

      public static object Var(string functionName, IEnumerable<object> p) {
        var values = p.Where(x => x is Numeric).Select(x => ((Numeric) x).Value).
            ToList();
        if (values.Count < 2) {
            return Error.NA.WithMessage(Strings.Error_InsufficientArguments,
                functionName);
        }

        try {
            return new Number(Functions.Var(values));
        } catch (DivideByZeroException) {
            return Error.Div0.WithMessage(Strings.Error_DivideByZero);
        }
      } /* VAR Function */

      public static object Sum(IEnumerable<object> p) {
        // The result takes the concrete type of the first Numeric met, and later values of other
        // Numeric types don't change it. With no Numeric input the result is a plain Number 0.
        Base resultType = null;
        double sum = 0;
        foreach (object value in p) {
          if (value is Numeric) {
              if (resultType == null) {
                  resultType = (Base) value;
              }
              sum += ((Numeric) value).Value;
          }
        }

        return resultType != null ? ChangeValueType(sum, resultType.GetType()) :
            new Number(sum);
      } /* SUM Function */
      public static object Stdevp(IEnumerable<object> p) {
        var values = p.Where(x => x is Numeric).Select(x => ((Numeric) x).Value).
            ToList();

        // Unlike VAR and VARP there is no minimum count check; an empty list is passed straight to
        // the routine, and only a DivideByZeroException is mapped to #DIV/0!.
        try {
            return new Number(Functions.Stdevp(values));
        } catch (DivideByZeroException) {
            return Error.Div0.WithMessage(Strings.Error_DivideByZero);
        }
      } /* STDEVP Function */
    } /* NestedClass */
  } /* Class */
} /* Namespace */
