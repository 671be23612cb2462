/*
 * Computes the aggregates selected by a numeric function code. Codes 1 to 11 and 101 to 111 pair
 * up on the same eleven calculations, and any other code gives an InvalidValue error. Each
 * aggregate takes values that are already evaluated, as plain objects, and filters them by runtime
 * type. Sum keeps the kind of its first numeric item. The other aggregates return plain Numbers or
 * error values. A DivideByZeroException from the Statistics helpers comes back as a DivisionByZero
 * error value instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    internal sealed partial class ExpressionEvaluator : IExpressionEvaluator {
        private static class Aggregates {
            /// <summary>
            /// The two codes in each pair run identical logic. functionName is used only in the
            /// error messages of the standard deviation and the two variance branches.
            /// </summary>
            public static object Evaluate(string functionName, int functionNumber, List<object> values) {
                switch (functionNumber) {
                    case 1:
                    case 101:
                        return Average(values);
                    case 2:
                    case 102:
                        // Counts Numeric values but skips Logical ones. For example, Number 1,
                        // Number 2 and a Logical give 2.
                        return new Number(values.Count(value => value is Numeric && !(value is Logical)));
                    // Code 3 returns the count of every value passed in, not only the numeric
                    // ones.
                    case 3:
                    case 103:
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
                        return StandardDeviation(functionName, values);
                    case 8:
                    case 108:
                        return PopulationStandardDeviation(values);
                    case 9:
                    case 109:
                        return Sum(values);
                    case 10:
                    case 110:
                        return Variance(functionName, values);
                    case 11:
                    case 111:
                        return PopulationVariance(functionName, values);
                    default:
                        return Error.InvalidValue;
                }
            }

            /// <summary>
            /// Needs at least one numeric value. With none it returns InvalidValue naming the
            /// function and never calls Statistics.
            /// </summary>
            public static object PopulationVariance(string functionName, IEnumerable<object> values) {
                List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
                if (numbers.Count < 1) {
                    return Error.InvalidValue.WithMessage(Strings.Get(45915), new object[]{
                            functionName
                        });
                }
                try {
                    return new Number(Statistics.PopulationVariance(numbers));
                } catch (DivideByZeroException) {
                    return Error.DivisionByZero.WithMessage(Strings.Get(45459));
                }
            }

            public static object Variance(string functionName, IEnumerable<object> values) {
                List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
                // Needs two numeric values, against one for PopulationVariance, so a single number
                // gives InvalidValue here.
                if (numbers.Count < 2) {
                    return Error.InvalidValue.WithMessage(Strings.Get(45915), new object[]{
                            functionName
                        });
                }
                try {
                    return new Number(Statistics.Variance(numbers));
                } catch (DivideByZeroException) {
                    return Error.DivisionByZero.WithMessage(Strings.Get(45459));
                }
            }

            /// <summary>
            /// Adds every Numeric value. Unlike Min, Max and code 2, this loop does not exclude
            /// Logical values.
            /// </summary>
            public static object Sum(IEnumerable<object> values) {
                Base first = null;
                double total = 0d;
                foreach (object value in values) {
                    if (value is Numeric) {
                        if (first == null) {
                            first = (Base)value;
                        }
                        total += ((Numeric)value).Value;
                    }
                }
                // The first numeric item's type decides the result's kind. For example, Currency 2
                // followed by Number 3 passes the total 5 to CreateNumeric with the Currency
                // item's type. No numeric input gives Number 0.
                if (first != null) {
                    // If the first type is not one CreateNumeric knows, a plain number is returned.
                    return CreateNumeric(total, first.GetType()) ?? new Number(total);
                }
                return new Number(total);
            }

            /// <summary>
            /// Has no minimum-count check, so an empty list goes straight to Statistics. Only a
            /// DivideByZeroException from there is turned into an error.
            /// </summary>
            public static object PopulationStandardDeviation(IEnumerable<object> values) {
                List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
                try {
                    return new Number(Statistics.PopulationStandardDeviation(numbers));
                } catch (DivideByZeroException) {
                    return Error.DivisionByZero.WithMessage(Strings.Get(45459));
                }
            }

            public static object StandardDeviation(string functionName, IEnumerable<object> values) {
                List<double> numbers = values.Where(v => v is Numeric).Select(v => ((Numeric)v).Value).ToList();
                // As with Variance, fewer than two numeric values give InvalidValue naming the
                // function.
                if (numbers.Count < 2) {
                    return Error.InvalidValue.WithMessage(Strings.Get(45915), new object[]{
                            functionName
                        });
                }
                try {
                    return new Number(Statistics.StandardDeviation(numbers));
                } catch (DivideByZeroException) {
                    return Error.DivisionByZero.WithMessage(Strings.Get(45459));
                }
            }

            /// <summary>
            /// The product starts from the first numeric value, not from 1. For example, 2, 3 and 4
            /// give 24, and input with no numbers gives Number.Zero, not 1.
            /// </summary>
            public static object Product(IEnumerable<object> values) {
                double? product = null;
                foreach (object value in values) {
                    if (value is Numeric) {
                        double number = ((Numeric)value).Value;
                        if (!product.HasValue) {
                            product = number;
                        }
                        else {
                            product = product.Value * number;
                        }
                    }
                }
                if (product.HasValue) {
                    return new Number(product.Value);
                }
                return Number.Zero;
            }

            /// <summary>
            /// Skips Logical values. For example, 5 and -2 give -2, and no eligible value gives
            /// Number.Zero.
            /// </summary>
            public static object Min(IEnumerable<object> values) {
                double? minimum = null;
                foreach (object value in values) {
                    if (value is Numeric && !(value is Logical)) {
                        double number = ((Numeric)value).Value;
                        if (!minimum.HasValue) {
                            minimum = number;
                        }
                        else {
                            minimum = Math.Min(minimum.Value, number);
                        }
                    }
                }
                if (minimum.HasValue) {
                    return new Number(minimum.Value);
                }
                return Number.Zero;
            }

            /// <summary>
            /// Works like Min with Math.Max. For example, 5 and -2 give 5, and nothing eligible
            /// gives Number.Zero.
            /// </summary>
            public static object Max(IEnumerable<object> values) {
                double? maximum = null;
                foreach (object value in values) {
                    if (value is Numeric && !(value is Logical)) {
                        double number = ((Numeric)value).Value;
                        if (!maximum.HasValue) {
                            maximum = number;
                        }
                        else {
                            maximum = Math.Max(maximum.Value, number);
                        }
                    }
                }
                if (maximum.HasValue) {
                    return new Number(maximum.Value);
                }
                return Number.Zero;
            }

            /// <summary>
            /// Only Number, Percent, Currency, Date and Time values are counted, so Logical and any
            /// other type are ignored. For example, 2 and 4 give 3, and no eligible value gives a
            /// DivisionByZero error.
            /// </summary>
            public static object Average(IEnumerable<object> values) {
                double total = 0d;
                int count = 0;
                foreach (object value in values) {
                    if (value is Number || value is Percent || value is Currency || value is Date || value is Time) {
                        total += ((Numeric)value).Value;
                        count++;
                    }
                }
                if (count == 0) {
                    return Error.DivisionByZero.WithMessage(Strings.Get(49590));
                }
                return new Number(total / count);
            }

            /// <summary>
            /// Builds a fresh value of the matching kind. It returns null for any type not listed,
            /// and Sum then uses a plain Number instead.
            /// </summary>
            private static Numeric CreateNumeric(double value, Type type) {
                if (type == ValueTypes.Number) {
                    return new Number(value);
                }
                if (type == ValueTypes.Currency) {
                    return new Currency(value);
                }
                if (type == ValueTypes.Percent) {
                    return new Percent(value);
                }
                if (type == ValueTypes.Time) {
                    return new Time(value);
                }
                if (type == ValueTypes.Date) {
                    return new Date(value);
                }
                return null;
            }
        }
    }
}
