/*
 * Evaluates aggregate functions over formula argument values. TUB maps a numeric function code to
 * one aggregate: average, count, max, min, product, sum or one of the ORB-based statistics. Each
 * aggregate filters the flat value list by Numeric subtype and returns a Number, another Numeric,
 * Number.K or an Error. HUB.CUB is a resumable enumerator that walks an argument list and yields
 * its values one at a time. It expands references through J.GK, two-dimensional GQK grids and VQK
 * arrays along the way. VUB and IUB sum the numeric cells of a referenced range that pass a JQK
 * test, and JUB applies that test to a single value.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace A
{
  internal sealed partial class ZUB : IExpressionEvaluator
  {
    /// <summary>
    /// Every aggregate here takes an already flattened value sequence and never throws for an empty
    /// one. Each reports an empty input through Number.K, a zero sum, or an Error.
    /// </summary>
    private static class TUB
    {
      /// <summary>
      /// Codes n and n+100 select the same aggregate, so 9 and 109 both sum through XB. Any code
      /// outside 1–11 and 101–111 gives Error.SB. name is passed only to the aggregates that put it
      /// into their error text.
      /// </summary>
      public static object YB(string name, int function, List<object> values)
      {
        object result;
        switch (function)
        {
          case 1:
          case 101:
            result = TUB.MB(values);
            break;
          // Code 2 counts the numeric entries, leaving out text and logicals; code 3 counts
          // every entry.
          case 2:
          case 102:
            result = new Number((double)values.Count(value => value is Numeric && !(value is Logical)));
            break;
          // Code 3 counts every entry, including text and logical values.
          case 3:
          case 103:
            result = new Number((double)values.Count);
            break;
          case 4:
          case 104:
            result = TUB.SB(values);
            break;
          case 5:
          case 105:
            result = TUB.PB(values);
            break;
          case 6:
          case 106:
            result = TUB.DB(values);
            break;
          case 7:
          case 107:
            result = TUB.QB(name, values);
            break;
          case 8:
          case 108:
            result = TUB.FB(values);
            break;
          case 9:
          case 109:
            result = TUB.XB(values);
            break;
          case 10:
          case 110:
            result = TUB.KB(name, values);
            break;
          case 11:
          case 111:
            result = TUB.BB(name, values);
            break;
          default:
            result = Error.SB;
            break;
        }
        return result;
      }

      /// <summary>
      /// The Numeric filter has no Logical exclusion here, so every Numeric entry reaches ORB.TK.
      /// </summary>
      public static object BB(string name, IEnumerable<object> values)
      {
        List<double> list = (from item in values
                             where item is Numeric
                             select item).Select((object item) => (item as Numeric).Value).ToList<double>();
        // One numeric value is the minimum; with none, the error text is formatted with the
        // function name.
        bool num = list.Count < 1;
        object result;
        if (num)
        {
          Error error = Error.SB.YF(CPK.P(7433), new object[]
          {
            name
          });
          result = error;
        }
        else
        {
          // A DivideByZeroException from ORB becomes Error.MB instead of escaping to the caller.
          // The same pattern is used in KB, FB and QB.
          try
          {
            double num2 = ORB.TK(list);
            result = new Number(num2);
          }
          catch (DivideByZeroException)
          {
            result = Error.MB.YF(CPK.P(10897), new object[0]);
          }
        }
        return result;
      }

      public static object KB(string name, IEnumerable<object> values)
      {
        List<double> list = (from item in values
                             where item is Numeric
                             select item).Select((object item) => (item as Numeric).Value).ToList<double>();
        // KB and QB need at least two numeric values, whereas BB needs one. For example, a single
        // value 4 gives Error.SB naming the function.
        bool num = list.Count < 2;
        object result;
        if (num)
        {
          Error error = Error.SB.YF(CPK.P(7433), new object[]
          {
            name
          });
          result = error;
        }
        else
        {
          try
          {
            double num2 = ORB.HK(list);
            result = new Number(num2);
          }
          catch (DivideByZeroException)
          {
            result = Error.MB.YF(CPK.P(10897), new object[0]);
          }
        }
        return result;
      }

      /// <summary>
      /// The sum keeps the kind of the first numeric entry. For example, Currency 2 followed by
      /// Number 3 gives Currency 5. An input with no numeric entries gives Number 0.
      /// </summary>
      public static object XB(IEnumerable<object> values)
      {
        Base @base = null;
        double num = 0.0;
        using (IEnumerator<object> enumerator = values.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            object current = enumerator.Current;
            Numeric numeric = current as Numeric;
            bool flag = numeric != null;
            if (flag)
            {
              bool flag2 = @base == null;
              if (flag2)
              {
                @base = (Base)current;
              }
              num += numeric.Value;
            }
          }
        }
        bool flag3 = @base != null;
        object result;
        if (flag3)
        {
          // CreateNumeric returns null for any type outside its five, and the result then falls
          // back to a plain Number.
          result = TUB.CreateNumeric(num, @base.GetType()) ?? new Number(num);
        }
        else
        {
          result = new Number(num);
        }
        return result;
      }

      /// <summary>
      /// FB makes no count check, so an empty list goes straight to ORB.NK. Only a
      /// DivideByZeroException from it is turned into an error.
      /// </summary>
      public static object FB(IEnumerable<object> values)
      {
        List<double> list = (from item in values
                             where item is Numeric
                             select item).Select((object item) => (item as Numeric).Value).ToList<double>();
        object result;
        try
        {
          double num = ORB.NK(list);
          result = new Number(num);
        }
        catch (DivideByZeroException)
        {
          result = Error.MB.YF(CPK.P(10897), new object[0]);
        }
        return result;
      }

      public static object QB(string name, IEnumerable<object> values)
      {
        List<double> list = (from item in values
                             where item is Numeric
                             select item).Select((object item) => (item as Numeric).Value).ToList<double>();
        bool num = list.Count < 2;
        object result;
        if (num)
        {
          result = Error.SB.YF(CPK.P(7433), new object[]
          {
            name
          });
        }
        else
        {
          try
          {
            double num2 = ORB.WK(list);
            result = new Number(num2);
          }
          catch (DivideByZeroException)
          {
            result = Error.MB.YF(CPK.P(10897), new object[0]);
          }
        }
        return result;
      }

      /// <summary>
      /// Product of all Numeric entries, Logical ones included. The first value seeds the running
      /// product, so a single entry 7 gives 7, not 0 × 7.
      /// </summary>
      public static object DB(IEnumerable<object> values)
      {
        double? num = null;
        using (IEnumerator<object> enumerator = values.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            object current = enumerator.Current;
            Numeric numeric = current as Numeric;
            bool flag = numeric != null;
            if (flag)
            {
              double value = numeric.Value;
              bool flag2 = num == null;
              if (flag2)
              {
                num = new double?(value);
              }
              else
              {
                // num is never null on this branch, so the conditional always takes the
                // multiplying side.
                num = (num.HasValue ? new double?(num.GetValueOrDefault() * value) : null);
              }
            }
          }
        }
        bool hasValue = num.HasValue;
        object result;
        if (hasValue)
        {
          result = new Number(num.Value);
        }
        else
        {
          // With no numeric entries the result is the shared Number.K rather than an error.
          result = Number.K;
        }
        return result;
      }

      /// <summary>
      /// Minimum of the numeric entries, skipping Logical values. For example, Number 3, Logical,
      /// Number −1 gives −1. SB below is the same loop using Math.Max.
      /// </summary>
      public static object PB(IEnumerable<object> values)
      {
        double? num = null;
        using (IEnumerator<object> enumerator = values.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            object current = enumerator.Current;
            Numeric numeric = current as Numeric;
            bool flag = numeric != null && !(current is Logical);
            if (flag)
            {
              double value = numeric.Value;
              bool flag2 = num == null;
              if (flag2)
              {
                num = new double?(value);
              }
              else
              {
                num = new double?(Math.Min(num.Value, value));
              }
            }
          }
        }
        bool hasValue = num.HasValue;
        object result;
        if (hasValue)
        {
          result = new Number(num.Value);
        }
        else
        {
          result = Number.K;
        }
        return result;
      }

      public static object SB(IEnumerable<object> values)
      {
        double? num = null;
        using (IEnumerator<object> enumerator = values.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            object current = enumerator.Current;
            Numeric numeric = current as Numeric;
            bool flag = numeric != null && !(current is Logical);
            if (flag)
            {
              double value = numeric.Value;
              bool flag2 = num == null;
              if (flag2)
              {
                num = new double?(value);
              }
              else
              {
                num = new double?(Math.Max(num.Value, value));
              }
            }
          }
        }
        bool hasValue = num.HasValue;
        object result;
        if (hasValue)
        {
          result = new Number(num.Value);
        }
        else
        {
          result = Number.K;
        }
        return result;
      }

      /// <summary>
      /// Average over exactly five concrete types, so Logical and any other Numeric subtype are
      /// skipped in both the sum and the count. For example, Number 2, Percent 0.5 and a Logical
      /// give (2 + 0.5) / 2 = 1.25.
      /// </summary>
      public static object MB(IEnumerable<object> values)
      {
        double num = 0.0;
        int num2 = 0;
        using (IEnumerator<object> enumerator = values.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            object current = enumerator.Current;
            bool flag = current is Number || current is Percent || current is Currency || current is Date || current is Time;
            if (flag)
            {
              num += (current as Numeric).Value;
              num2++;
            }
          }
        }
        bool flag2 = num2 == 0;
        object result;
        if (flag2)
        {
          // Dividing by a zero count is avoided by returning Error.MB when no entry qualified.
          result = Error.MB.YF(CPK.P(11167), new object[0]);
        }
        else
        {
          result = new Number(num / (double)num2);
        }
        return result;
      }

      /// <summary>
      /// Compares exact types, so a subclass of one of these five gives null, not a derived
      /// instance.
      /// </summary>
      private static Numeric CreateNumeric(double value, Type type)
      {
        bool flag = type == typeof(Number);
        Numeric result;
        if (flag)
        {
          result = new Number(value);
        }
        else
        {
          bool flag2 = type == typeof(Currency);
          if (flag2)
          {
            result = new Currency(value);
          }
          else
          {
            bool flag3 = type == typeof(Percent);
            if (flag3)
            {
              result = new Percent(value);
            }
            else
            {
              bool flag4 = type == typeof(Time);
              if (flag4)
              {
                result = new Time(value);
              }
              else
              {
                bool flag5 = type == typeof(Date);
                if (flag5)
                {
                  result = new Date(value);
                }
                else
                {
                  result = null;
                }
              }
            }
          }
        }
        return result;
      }
    }

    private partial class HUB : IEnumerable<Base>, IEnumerable
    {
      private sealed partial class CUB : IEnumerable<object>, IEnumerable, IEnumerator<object>, IEnumerator, IDisposable
      {
        /// <summary>
        /// P holds the resume point. 0 is a fresh start; −1 and the single-value states 1 and 8
        /// move on to the next argument. States 3, 5 and 7 mean a value was just yielded from an
        /// inner reference enumerable, a grid or an array, and states 2, 4 and 6 are the loops that
        /// fetch the next one. U indexes the argument list V.K, and K is the value exposed by
        /// Current.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
          bool completed = false;
          try
          {
            // Resuming from a yielded grid or array cell advances its column or index here before
            // the loop re-enters the matching state. An inner enumerator advances itself, so state
            // 3 only switches back to 2.
            switch (this.P)
            {
              case 0:
                this.P = -1;
                this.U = 0;
                break;
              case 1:
              case 8:
                this.P = -1;
                this.U++;
                break;
              case 3:
                this.P = 2;
                break;
              case 5:
                this.P = 4;
                this.EB++;
                break;
              case 7:
                this.P = 6;
                this.VB++;
                break;
              default:
                completed = true;
                return false;
            }
            while (true)
            {
              // When the inner enumerator runs dry, it is disposed and U moves to the next
              // argument in the same call.
              if (this.P == 2)
              {
                if (this.MB.MoveNext())
                {
                  this.FB = this.MB.Current;
                  this.K = this.FB;
                  this.P = 3;
                  completed = true;
                  return true;
                }
                this.DisposeEnumerator();
                this.U++;
              }
              else if (this.P == 4)
              {
                // Walks the grid row by row: TB is the row and EB the column, each running from
                // its lower to its upper bound. For example, a 2×2 grid yields [0,0], [0,1],
                // [1,0], [1,1].
                while (this.TB <= this.CB)
                {
                  if (this.EB <= this.HB)
                  {
                    this.DB = this.NB[this.TB, this.EB];
                    this.K = this.DB;
                    this.P = 5;
                    completed = true;
                    return true;
                  }
                  this.TB++;
                  // At the end of a row the column resets to the lower bound of dimension 1, not
                  // to 0, so non-zero-based arrays work.
                  this.EB = this.NB.GetLowerBound(1);
                }
                this.LeaveGrid();
                this.U++;
              }
              else if (this.P == 6)
              {
                // VQK arrays are read from index 0 up to Length − 1.
                if (this.VB < this.GB.Length)
                {
                  this.SB = this.GB[this.VB];
                  this.K = this.SB;
                  this.P = 7;
                  completed = true;
                  return true;
                }
                this.LeaveArray();
                this.U++;
              }

              // All arguments consumed ends the enumeration.
              if (this.U >= this.V.K.Count)
              {
                completed = true;
                return false;
              }
              this.O = this.V.K[this.U];
              if (this.O is Reference)
              {
                this.YB = (Reference)this.O;
                this.BB = this.YB.Value;
                // An invalid reference stops the whole enumeration. The remaining arguments are
                // not visited.
                if (!this.BB.IsValid)
                {
                  completed = true;
                  return false;
                }
                this.KB = this.J.GK(this.BB);
                // A resolved value that is IEnumerable is walked item by item through MB. Any
                // other value is yielded once.
                if (this.KB is IEnumerable)
                {
                  this.XB = (IEnumerable)this.KB;
                  this.MB = this.XB.GetEnumerator();
                  this.P = 2;
                  continue;
                }
                this.K = this.KB;
                this.P = 1;
                completed = true;
                return true;
              }
              if (this.O is GQK)
              {
                this.QB = (GQK)this.O;
                this.P = 4;
                this.NB = this.QB.Value;
                this.CB = this.NB.GetUpperBound(0);
                this.HB = this.NB.GetUpperBound(1);
                this.TB = this.NB.GetLowerBound(0);
                this.EB = this.NB.GetLowerBound(1);
                continue;
              }
              if (this.O is VQK)
              {
                this.PB = (VQK)this.O;
                this.P = 6;
                this.GB = this.PB.Value;
                this.VB = 0;
                continue;
              }
              // Any argument that is not a Reference, GQK or VQK is yielded unchanged.
              this.K = this.O;
              this.P = 8;
              completed = true;
              return true;
            }
          }
          finally
          {
            // completed stays false only when an exception leaves the try block. In that case the
            // enumerator is disposed so that an open inner enumerator is released.
            if (!completed)
            {
              ((IDisposable)this).Dispose();
            }
          }
        }

        object IEnumerator<object>.Current
        {
          [DebuggerHidden]
          get
          {
            return this.K;
          }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
          throw new NotSupportedException();
        }

        /// <summary>
        /// Only states 2 and 3 own an inner enumerator that needs disposing. Grid and array states
        /// just reset P to −1.
        /// </summary>
        void IDisposable.Dispose()
        {
          switch (this.P)
          {
            case 2:
            case 3:
              this.DisposeEnumerator();
              break;
          }
          switch (this.P)
          {
            case 4:
            case 5:
              this.LeaveGrid();
              break;
          }
          switch (this.P)
          {
            case 6:
            case 7:
              this.LeaveArray();
              break;
          }
        }

        object IEnumerator.Current
        {
          [DebuggerHidden]
          get
          {
            return this.K;
          }
        }

        /// <summary>
        /// Sets P to −1 before disposing, so a second Dispose call does not reach the inner
        /// enumerator again.
        /// </summary>
        private void DisposeEnumerator()
        {
          this.P = -1;
          this.WB = (this.MB as IDisposable);
          bool flag = this.WB != null;
          if (flag)
          {
            this.WB.Dispose();
          }
        }

        private void LeaveGrid()
        {
          this.P = -1;
        }

        private void LeaveArray()
        {
          this.P = -1;
        }
      }
    }

    /// <summary>
    /// Holds an LFK that VUB, JUB and IUB reach through their fields to read cells and the locale.
    /// </summary>
    private sealed class EUB
    {
      public EUB()
      {
      }

      public LFK K;
    }

    private sealed class GUB
    {
      public GUB()
      {
      }

      public JQK K;
    }

    /// <summary>
    /// Sums a range the way IUB does and also counts the cells it added in W. W is never reset, so
    /// it accumulates over every call on the same instance.
    /// </summary>
    private sealed class VUB
    {
      public VUB()
      {
      }

      /// <summary>
      /// Only a Reference is expanded; any other value gives 0 and leaves W unchanged. For example,
      /// over a 2×2 range holding 1, text, 3 and an empty cell, where the JQK test accepts both
      /// numbers, it returns 4 and adds 2 to W.
      /// </summary>
      public double V(object value)
      {
        bool flag = value is Reference;
        double result;
        if (flag)
        {
          CellRef cellRef = ((Reference)value).Value;
          double num = 0.0;
          // The outer loop runs over columns Left..Right and the inner over rows Top..Bottom, and
          // EK receives them in that order.
          for (int i = cellRef.Left; i <= cellRef.Right; i++)
          {
            for (int j = cellRef.Top; j <= cellRef.Bottom; j++)
            {
              Base @base = this.P.K.EK(cellRef.SheetRef, i, j) as Base;
              bool flag2 = @base != null && @base is Numeric && this.K.K.BB(@base, this.P.K.Locale);
              if (flag2)
              {
                num += (@base as Numeric).Value;
                this.W++;
              }
            }
          }
          result = num;
        }
        else
        {
          result = 0.0;
        }
        return result;
      }

      public ZUB.GUB K;

      public ZUB.EUB P;

      public int W;
    }

    /// <summary>
    /// Wraps the JQK test for a single value, using the locale from the shared EUB.
    /// </summary>
    private sealed class JUB
    {
      public JUB()
      {
      }

      /// <summary>
      /// A null value is rejected before the test runs.
      /// </summary>
      public bool W(Base value)
      {
        return value != null && this.P.BB(value, this.K.K.Locale);
      }

      public ZUB.EUB K;

      public JQK P;
    }

    /// <summary>
    /// Same range sum as VUB.V without counting. Here the JQK test is held directly in P rather
    /// than through a GUB.
    /// </summary>
    private sealed class IUB
    {
      public IUB()
      {
      }

      /// <summary>
      /// A non-Reference argument contributes 0. Cells that are not Base, not Numeric or rejected
      /// by P.BB are skipped.
      /// </summary>
      public double W(object value)
      {
        bool flag = value is Reference;
        double result;
        if (flag)
        {
          CellRef cellRef = ((Reference)value).Value;
          double num = 0.0;
          for (int i = cellRef.Left; i <= cellRef.Right; i++)
          {
            for (int j = cellRef.Top; j <= cellRef.Bottom; j++)
            {
              Base @base = this.K.K.EK(cellRef.SheetRef, i, j) as Base;
              bool flag2 = @base != null && @base is Numeric && this.P.BB(@base, this.K.K.Locale);
              if (flag2)
              {
                num += (@base as Numeric).Value;
              }
            }
          }
          result = num;
        }
        else
        {
          result = 0.0;
        }
        return result;
      }

      public ZUB.EUB K;

      public JQK P;
    }
  }
}
