using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    /// <summary>
    /// Represents a formula expression evaluator.
    /// </summary>
    internal sealed partial class RFD : IExpressionEvaluator
    {
        #region Functions
        /// <summary>
        /// Implements the aggregate functions selected by a numeric function code.
        /// </summary>
        private static class OFD
        {
            /// <summary>
            /// Evaluates the aggregate function identified by the given code.
            /// </summary>
            /// <param name="name">Name of the calling function.</param>
            /// <param name="function">Code of the aggregate function to evaluate.</param>
            /// <param name="operands">Operands to the function.</param>
            /// <returns>The evaluation result as an instance of an <see cref="Base"/> derived class.</returns>
            public static object W(string name, int function, List<object> operands)
            {
                // Codes 1 to 11 and 101 to 111 select the same function in pairs, and any other
                // code yields the error value.
                switch (function)
                {
                    case 1:
                    case 101:
                        return BB(operands);

                    // Code 2 counts the numeric operands, leaving out text and logicals; code 3
                    // counts the operands as passed in.
                    case 2:
                    case 102:
                        return new Number(operands.Count(value => value is Numeric && !(value is Logical)));

                    case 3:
                    case 103:
                        return new Number(operands.Count);

                    case 4:
                    case 104:
                        return WB(operands);

                    case 5:
                    case 105:
                        return I(operands);

                    case 6:
                    case 106:
                        return J(operands);

                    case 7:
                    case 107:
                        return V(name, operands);

                    case 8:
                    case 108:
                        return O(operands);

                    case 9:
                    case 109:
                        return U(operands);

                    case 10:
                    case 110:
                        return P(name, operands);

                    case 11:
                    case 111:
                        return K(name, operands);

                    default:
                        return Error.PB;
                }
            }

            /// <summary>
            /// Computes a statistic of the numeric operands; at least one numeric operand is required.
            /// </summary>
            /// <param name="name">Name of the calling function.</param>
            /// <param name="operands">List of the operands.</param>
            /// <returns>A <see cref="Number"/>, or an error when there are too few operands or a division by zero occurs.</returns>
            public static object K(string name, IEnumerable<object> operands)
            {
                // Non-numeric operands are dropped before the count check, so text and errors
                // never count towards the minimum.
                List<double> list = operands.Where(x => x is Numeric).Select(n => (n as Numeric).Value).ToList();

                // This statistic needs at least one numeric value; an empty filtered list names
                // the calling function in the error.
                if (list.Count < 1)
                {
                    return Error.PB.IQ(OED.K(45915), name);
                }

                // A division by zero inside the statistic becomes an error value instead of
                // escaping the evaluator.
                try
                {
                    return new Number(GUD.ED(list));
                }
                catch (DivideByZeroException)
                {
                    return Error.FB.IQ(OED.K(45459));
                }
            }

            /// <summary>
            /// Computes a statistic of the numeric operands; at least two numeric operands are required.
            /// </summary>
            /// <param name="name">Name of the calling function.</param>
            /// <param name="operands">List of the operands.</param>
            /// <returns>A <see cref="Number"/>, or an error when there are too few operands or a division by zero occurs.</returns>
            public static object P(string name, IEnumerable<object> operands)
            {
                List<double> list = operands.Where(x => x is Numeric).Select(n => (n as Numeric).Value).ToList();

                // This statistic needs at least two numeric values, so a single value is reported
                // as an error rather than computed.
                if (list.Count < 2)
                {
                    return Error.PB.IQ(OED.K(45915), name);
                }

                try
                {
                    return new Number(GUD.LD(list));
                }
                catch (DivideByZeroException)
                {
                    return Error.FB.IQ(OED.K(45459));
                }
            }

            /// <summary>
            /// Implements the sum function.
            /// </summary>
            /// <param name="operands">List of the operands for the sum function.</param>
            /// <returns>A numeric value of the same type as the first numeric operand, or a <see cref="Number"/> if there is none.</returns>
            public static object U(IEnumerable<object> operands)
            {
                // The first numeric operand decides the result type, so a sum whose first operand
                // is a currency stays a currency. For example, a currency 2 plus a number 3 gives
                // a currency 5.
                Base firstNumeric = null;
                double sumValue = 0;

                foreach (object operand in operands)
                {
                    if (operand is Numeric)
                    {
                        if (firstNumeric == null)
                        {
                            firstNumeric = (Base)operand;
                        }

                        // Every numeric operand adds to the sum, whatever its own type; only the
                        // first one affects the type of the result.
                        sumValue += ((Numeric)operand).Value;
                    }
                }

                // With no numeric operand the sum is a plain Number holding zero.
                if (firstNumeric != null)
                {
                    return SumToNumeric(sumValue, firstNumeric.GetType()) ?? new Number(sumValue);
                }
                return new Number(sumValue);
            }

            /// <summary>
            /// Computes a statistic of the numeric operands.
            /// </summary>
            /// <param name="operands">List of the operands.</param>
            /// <returns>A <see cref="Number"/>, or an error when a division by zero occurs.</returns>
            public static object O(IEnumerable<object> operands)
            {
                // Unlike the other statistics here, there is no minimum count check; an empty list
                // goes to the statistic as it is.
                List<double> list = operands.Where(x => x is Numeric).Select(n => (n as Numeric).Value).ToList();

                try
                {
                    return new Number(GUD.UD(list));
                }
                catch (DivideByZeroException)
                {
                    return Error.FB.IQ(OED.K(45459));
                }
            }

            /// <summary>
            /// Computes a statistic of the numeric operands; at least two numeric operands are required.
            /// </summary>
            /// <param name="name">Name of the calling function.</param>
            /// <param name="operands">List of the operands.</param>
            /// <returns>A <see cref="Number"/>, or an error when there are too few operands or a division by zero occurs.</returns>
            public static object V(string name, IEnumerable<object> operands)
            {
                List<double> list = operands.Where(x => x is Numeric).Select(n => (n as Numeric).Value).ToList();

                if (list.Count < 2)
                {
                    return Error.PB.IQ(OED.K(45915), name);
                }

                try
                {
                    return new Number(GUD.FD(list));
                }
                catch (DivideByZeroException)
                {
                    return Error.FB.IQ(OED.K(45459));
                }
            }

            /// <summary>
            /// Implements the product function.
            /// </summary>
            /// <param name="operands">List of the operands for the product function.</param>
            /// <returns>A <see cref="Number"/> holding the product of the numeric operands.</returns>
            
            public static object J(IEnumerable<object> operands)
            {
                // A null product marks that no numeric operand has been seen yet. This keeps an
                // empty input apart from a real product.
                double? product = null;

                foreach (object operand in operands)
                {
                    if (operand is Numeric)
                    {
                        double num = ((Numeric)operand).Value;

                        if (product == null)
                        {
                            // The first value seeds the product, so one operand of 7 gives 7
                            // rather than 0 times 7.
                            product = num;
                        }
                        else
                        {
                            product *= num;
                        }
                    }
                }

                if (product != null)
                {
                    return new Number((double)product);
                }

                // With no numeric operand, the result is the fixed value Number.W rather than an
                // error.
                return Number.W;
            }

            /// <summary>
            /// Implements the min function.
            /// </summary>
            /// <param name="operands">List of the operands for the min function.</param>
            /// <returns>A <see cref="Number"/> holding the smallest numeric operand.</returns>
            public static object I(IEnumerable<object> operands)
            {
                double? min = null;
                foreach (object operand in operands)
                {
                    // Logical values are numeric but are skipped here, so TRUE and FALSE never
                    // affect the minimum. The product and sum include them.
                    if (operand is Numeric && !(operand is Logical))
                    {
                        double num = ((Numeric)operand).Value;

                        // The first value seeds the minimum, so an all-positive list does not
                        // wrongly yield 0.
                        if (min == null)
                        {
                            min = num;
                        }
                        else
                        {
                            min = Math.Min((double)min, num);
                        }
                    }
                }

                if (min != null)
                {
                    return new Number((double)min);
                }

                return Number.W;
            }

            /// <summary>
            /// Implements the max function.
            /// </summary>
            /// <param name="operands">List of the operands for the max function.</param>
            /// <returns>A <see cref="Number"/> holding the largest numeric operand.</returns>
            public static object WB(IEnumerable<object> operands)
            {
                double? max = null;
                foreach (object operand in operands)
                {
                    // As with the minimum, logical values are left out of the maximum.
                    if (operand is Numeric && !(operand is Logical))
                    {
                        double num = ((Numeric)operand).Value;

                        if (max == null)
                        {
                            max = num;
                        }
                        else
                        {
                            max = Math.Max((double)max, num);
                        }
                    }
                }

                if (max != null)
                {
                    return new Number((double)max);
                }

                return Number.W;
            }

            /// <summary>
            /// Implements the average function.
            /// </summary>
            /// <param name="operands">List of the operands for the average function.</param>
            /// <returns>A <see cref="Number"/> holding the average, or an error when there are no numeric operands.</returns>
            public static object BB(IEnumerable<object> operands)
            {
                double sum = 0;
                int count = 0;
                foreach (object operand in operands)
                {
                    // Only these five types are averaged, so logical values and any other numeric
                    // type are left out of both the sum and the count.
                    if (operand is Number || operand is Percent || operand is Currency || operand is Date || operand is Time)
                    {
                        sum += ((Numeric)operand).Value;
                        count++;
                    }
                }

                // The count check guards the division below; an average of nothing returns an
                // error rather than NaN.
                if (count == 0)
                {
                    return Error.FB.IQ(OED.K(49590));
                }

                return new Number(sum / count);
            }

            /// <summary>
            /// Rebuilds a numeric value of the given runtime type, so a sum keeps the type of its
            /// first operand. A type not listed here gives null.
            /// </summary>
            private static Numeric SumToNumeric(double amount, Type returnType)
            {
                if (returnType == NLD.P)
                {
                    return new Number(amount);
                }
                else if (returnType == NLD.I)
                {
                    return new Currency(amount);
                }
                else if (returnType == NLD.J)
                {
                    return new Percent(amount);
                }
                else if (returnType == NLD.O)
                {
                    return new Time(amount);
                }
                else if (returnType == NLD.U)
                {
                    return new Date(amount);
                }

                return null;
            }
        }
        #endregion
    }
}
