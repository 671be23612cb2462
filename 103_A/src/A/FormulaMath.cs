/*
 * Static numeric routines: rounding to digits and multiples, factorials and combinatorics,
 * hyperbolic and angle conversions, annuity, rate and depreciation formulas, statistics, and
 * conversions between binary, octal, hex and decimal text. The class shares two pieces of state, a
 * factorial table built lazily on first use and one Random instance for all random calls.
 * Permutations and Combinations get their results from Factorial, and Rate calls RateFunction on
 * each step. The hex and octal converters first parse through HexToDecimal or OctalToDecimal, then
 * check the range and format through the To*String methods. Signed text uses fixed widths of 10
 * binary digits, 10 octal digits or 10 hex digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    internal static class FormulaMath
    {
        /// <summary>
        /// Holds 0! through 170!, filled by Factorial on its first call with step 1 and reused by
        /// every later call.
        /// </summary>
        private static double[] factorials;
        /// <summary>
        /// The result takes the sign of the divisor rather than the dividend: -7 mod 3 gives
        /// remainder 1, returned as 3 - 1 = 2, and 7 mod -3 gives -3 + 1 = -2. A zero divisor gives
        /// NaN. Inputs with the same sign, or a zero dividend, fall through to the C# % operator.
        /// </summary>
        public static double Modulo(double dividend, double divisor)
        {
            if (divisor == 0d)
            {
                return double.NaN;
            }
            if (dividend < 0d && divisor > 0d)
            {
                double remainder = Math.Abs(dividend) % divisor;
                return (remainder == 0d) ? 0d : divisor - remainder;
            }
            if (dividend > 0d && divisor < 0d)
            {
                double remainder = dividend % Math.Abs(divisor);
                return (remainder == 0d) ? 0d : divisor + remainder;
            }
            return dividend % divisor;
        }

        /// <summary>
        /// Multiplies by pi before taking the root, so SqrtPi(4) is the square root of about
        /// 12.566, near 3.545.
        /// </summary>
        public static double SqrtPi(double value)
        {
            return Math.Sqrt(value * 3.1415926535897931d);
        }

        public static double Floor(double value)
        {
            return Math.Floor(value);
        }

        /// <summary>
        /// Returns NaN for a zero significance or when the signs of number and significance differ,
        /// and returns a zero number unchanged before the sign test.
        /// </summary>
        public static double CeilingToMultiple(double number, double significance, int mode)
        {
            if (IsZero(significance))
            {
                return double.NaN;
            }
            if (IsZero(number))
            {
                return number;
            }
            if (Math.Sign(number) != Math.Sign(significance))
            {
                return double.NaN;
            }
            // Mode 0 takes negative input to the floor of the quotient, toward zero, so -7 by -2
            // gives -6.
            if (mode == 0 && number < 0d)
            {
                return Floor(number / significance) * significance;
            }
            // Otherwise a step is added only when the quotient has a fractional part, so 6 by 2
            // stays 6 and 7 by 2 gives 8.
            return (Floor(number / significance) - ((number / significance - Floor(number / significance) > 0d) ? -1 : 0)) * significance;
        }

        /// <summary>
        /// Unlike CeilingToMultiple, a zero number passes the sign test, so it takes the Floor
        /// branch below and gives 0.
        /// </summary>
        public static double FloorToMultiple(double number, double significance, int mode)
        {
            if (IsZero(significance))
            {
                return double.NaN;
            }
            if (!IsZero(number) && Math.Sign(number) != Math.Sign(significance))
            {
                return double.NaN;
            }
            if (mode == 0)
            {
                // In mode 0 a negative number adds one step to the floored quotient, moving away
                // from zero: -7 by -2 gives quotient 3.5, floor 3, plus 1 is 4, times -2 is -8.
                return (Floor(number / significance) - ((number < 0d) ? -1 : 0)) * significance;
            }
            // Other modes keep the plain floor: -7 by -2 gives 3 times -2, so -6, and 7 by 2 gives
            // 6.
            return Floor(number / significance) * significance;
        }

        /// <summary>
        /// Euclid's algorithm by recursion: (12, 18) becomes (18, 12), then (12, 6), then (6, 0),
        /// giving 6.
        /// </summary>
        public static long GreatestCommonDivisor(long first, long second)
        {
            if (second != 0)
            {
                return GreatestCommonDivisor(second, first % second);
            }
            return first;
        }

        public static long LeastCommonMultiple(long first, long second)
        {
            // Dividing before multiplying keeps the product smaller: 4 and 6 give 4 / 2 * 6 = 12.
            return first / GreatestCommonDivisor(first, second) * second;
        }

        public static double Truncate(double value)
        {
            return Truncate(value, 0);
        }

        /// <summary>
        /// Cuts toward zero at the given decimal place. 3.14159 with 2 digits becomes 314.159, then
        /// 314, then 3.14. Negative digits cut to the left of the point: 1234 with -2 becomes
        /// 12.34, then 12, then 1200.
        /// </summary>
        public static double Truncate(double value, int digits)
        {
            if (digits < 0)
            {
                double scale = Math.Pow(10d, -digits);
                double result = value;
                result /= scale;
                result = Math.Truncate(result);
                result *= scale;
                return result;
            }
            double multiplier = Math.Pow(10d, digits);
            double truncated = value;
            truncated *= multiplier;
            truncated = Math.Truncate(truncated);
            truncated /= multiplier;
            return truncated;
        }

        /// <summary>
        /// An empty input returns 0. An even count averages the two middle values: {3, 1, 4, 2}
        /// sorts to 1, 2, 3, 4, and elements 2 and 1 average to 2.5.
        /// </summary>
        public static double Median(IEnumerable<double> values)
        {
            int count = values.Count();
            if (count == 0)
            {
                return 0d;
            }
            // The ordered query is deferred, so each ElementAt sorts again and values is
            // enumerated again each time. It must give the same items on every pass.
            IOrderedEnumerable<double> sorted = from value in values
                                                orderby value
                                                select value;
            if (count % 2 == 0)
            {
                return (sorted.ElementAt(count / 2) + sorted.ElementAt(count / 2 - 1)) / 2d;
            }
            return sorted.ElementAt(count / 2);
        }

        /// <summary>
        /// A number of the opposite sign to the multiple gives NaN. A zero number skips that check,
        /// and a zero multiple returns 0.
        /// </summary>
        public static double RoundToMultiple(double number, double multiple)
        {
            if (!IsZero(number) && Math.Sign(number) != Math.Sign(multiple))
            {
                return double.NaN;
            }
            if (IsZero(multiple))
            {
                return 0d;
            }
            // Rounds the quotient by the reciprocal: 7.3 to a multiple of 0.5 uses reciprocal 2,
            // Math.Round(14.6) = 15, then 15 / 2 = 7.5. Math.Round here uses its default midpoint
            // rule, which rounds to even.
            double reciprocal = 1d / multiple;
            return Math.Round(number * reciprocal) / reciprocal;
        }

        /// <summary>
        /// Multiplies the truncated number by each lower value reached in steps of step while the
        /// value stays at least 1. For 7 with step 2: 7, then 7*5 = 35, then 35*3 = 105, and 1
        /// leaves it at 105. Negative input gives NaN and zero gives 1.
        /// </summary>
        public static double MultiFactorial(double number, long step)
        {
            if (number < 0d)
            {
                return double.NaN;
            }
            if (IsZero(number))
            {
                return 1d;
            }
            number = Truncate(number);
            double result = number;
            while (number > 0d)
            {
                number -= (double)step;
                if (number >= 1d)
                {
                    result *= number;
                }
            }
            return result;
        }

        /// <summary>
        /// Any step other than 1 goes to MultiFactorial. Step 1 reads from the cached table.
        /// </summary>
        public static double Factorial(double number, long step)
        {
            if (step != 1)
            {
                return MultiFactorial(number, step);
            }
            // The table stops at 170! because 171! exceeds the largest double, so larger indexes
            // return positive infinity below.
            if (FormulaMath.factorials == null)
            {
                double[] table = new double[171];
                table[0] = 1d;
                for (int i = 1; i < table.Length; i++)
                {
                    table[i] = table[i - 1] * (double)i;
                }
                FormulaMath.factorials = table;
            }
            // The cast truncates toward zero, so 5.9 reads 5! = 120, and values between -1 and 0
            // become index 0 and return 1.
            int index = (int)number;
            if (index < 0)
            {
                return double.NaN;
            }
            if (index == 0)
            {
                return 1d;
            }
            if (index >= FormulaMath.factorials.Length)
            {
                return double.PositiveInfinity;
            }
            return FormulaMath.factorials[index];
        }

        /// <summary>
        /// Computes n! / (n - k)!, so 5 and 2 give 120 / 6 = 20. Returns NaN when any argument is
        /// negative or k exceeds n.
        /// </summary>
        public static double Permutations(double number, long chosen)
        {
            if (number < 0d || chosen < 0 || number < (double)chosen)
            {
                return double.NaN;
            }
            return Factorial(number, 1L) / Factorial(number - (double)chosen, 1L);
        }

        /// <summary>
        /// Computes n! / (k! (n - k)!), so 5 and 2 give 120 / (2 * 6) = 10, with the same NaN rules
        /// as Permutations.
        /// </summary>
        public static double Combinations(double number, long chosen)
        {
            if (number < 0d || chosen < 0 || number < (double)chosen)
            {
                return double.NaN;
            }
            return Factorial(number, 1L) / (Factorial(chosen, 1L) * Factorial(number - (double)chosen, 1L));
        }

        /// <summary>
        /// The division result is truncated toward zero, so -7 / 2 = -3.5 gives -3.
        /// </summary>
        public static double Quotient(double numerator, double denominator)
        {
            return Truncate(numerator / denominator);
        }

        /// <summary>
        /// Seeded from the current millisecond, so the seed takes one of 1000 values, and
        /// NextRandom and RandomBetween share this one sequence.
        /// </summary>
        private static Random random = new Random(DateTime.Now.Millisecond);
        public static double NextRandom()
        {
            return random.NextDouble();
        }

        /// <summary>
        /// Both bounds are included: 1 and 6 call Next(6), which yields 0 to 5, and adding 1 gives
        /// 1 to 6.
        /// </summary>
        public static int RandomBetween(int bottom, int top)
        {
            return random.Next(top - bottom + 1) + bottom;
        }

        /// <summary>
        /// Uses the logarithm form ln(x + sqrt(x^2 - 1)), defined only from 1 up. Smaller input
        /// returns NaN.
        /// </summary>
        public static double Acosh(double value)
        {
            if (value < 1d)
            {
                return double.NaN;
            }
            return Math.Log(value + Math.Sqrt(value * value - 1d));
        }

        public static double Asinh(double value)
        {
            return Math.Log(value + Math.Sqrt(value * value + 1d));
        }

        /// <summary>
        /// Uses 0.5 * ln((1 + x) / (1 - x)), defined only on the open interval (-1, 1). Anything
        /// else returns NaN.
        /// </summary>
        public static double Atanh(double value)
        {
            if (value <= -1d || value >= 1d)
            {
                return double.NaN;
            }
            return Math.Log((1d + value) / (1d - value)) / 2d;
        }

        public static double Degrees(double radians)
        {
            return radians * 180d / 3.1415926535897931d;
        }

        public static double Radians(double degrees)
        {
            return degrees * 3.1415926535897931d / 180d;
        }

        /// <summary>
        /// Rounds the magnitude up, keeps the sign, then steps one further away from zero if the
        /// result is odd: 3 becomes 4, and -1.5 becomes -2, which is already even. Zero stays 0
        /// because its sign is 0.
        /// </summary>
        public static double Even(double value)
        {
            double result = value;
            result = Math.Ceiling(Math.Abs(result)) * Math.Sign(result);
            if (!IsZero(result % 2d))
            {
                result += Math.Sign(value);
            }
            return result;
        }

        /// <summary>
        /// Rounds the magnitude up as Even does, then adds one step away from zero when TXZ.O
        /// accepts the remainder after division by 2.
        /// </summary>
        public static double Odd(double value)
        {
            double result = value;
            result = Math.Ceiling(Math.Abs(result)) * Math.Sign(result);
            if (TXZ.O(result % 2d))
            {
                result += Math.Sign(value);
            }
            return result;
        }

        public static double NaturalLog(double value)
        {
            return Math.Log(value, Math.E);
        }

        /// <summary>
        /// Midpoints go away from zero, so 2.5 gives 3. Negative digits round left of the point:
        /// 1250 with -2 becomes 12.5, then 13, then 1300.
        /// </summary>
        public static double Round(double value, int digits)
        {
            if (digits < 0)
            {
                double scale = Math.Pow(10d, -digits);
                double result = value;
                result /= scale;
                result = Math.Round(result, MidpointRounding.AwayFromZero);
                result *= scale;
                return result;
            }
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds away from zero: -1.234 with 2 digits becomes floor(-123.4) = -124, then -1.24.
        /// </summary>
        public static double RoundUp(double value, int digits)
        {
            double factor = Math.Pow(10d, digits);
            if (value < 0d)
            {
                return Math.Floor(value * factor) / factor;
            }
            return Math.Ceiling(value * factor) / factor;
        }

        /// <summary>
        /// Rounds toward zero: -1.236 with 2 digits becomes ceiling(-123.6) = -123, then -1.23.
        /// </summary>
        public static double RoundDown(double value, int digits)
        {
            double factor = Math.Pow(10d, digits);
            if (value < 0d)
            {
                return Math.Ceiling(value * factor) / factor;
            }
            return Math.Floor(value * factor) / factor;
        }

        public static double Delta(double first, double second)
        {
            // Returns 1 when the two values differ by less than the IsZero tolerance and 0
            // otherwise.
            return (!IsZero(Math.Abs(first - second))) ? 0 : 1;
        }

        /// <summary>
        /// Shared tolerance test used by the rounding, multiple and annuity methods in place of
        /// exact comparison with zero.
        /// </summary>
        private static bool IsZero(double value)
        {
            return Math.Abs(value) < 1.1102230246251567E-15;
        }

        /// <summary>
        /// The first cash flow is discounted by one full period: rate 0.1 and flows 110, 121 give
        /// 110/1.1 + 121/1.21 = 200.
        /// </summary>
        public static double NetPresentValue(double rate, IList<double> cashFlows)
        {
            double total = 0d;
            for (int i = 1; i <= cashFlows.Count(); i++)
            {
                double cashFlow = cashFlows[i - 1];
                total += cashFlow / Math.Pow(1d + rate, i);
            }
            return total;
        }

        /// <summary>
        /// Secant search for the rate at which RateFunction is zero. It starts from guess and a
        /// second point, returns as soon as the function value is within tolerance, and throws if
        /// the steps run out.
        /// </summary>
        public static double Rate(double periods, double payment, double presentValue, double futureValue, double type, double guess, double tolerance, int maxIterations)
        {
            double previousRate = guess;
            double previousValue = RateFunction(previousRate, periods, payment, presentValue, futureValue, type);
            // The second starting rate doubles the guess when the first value is at most zero and
            // halves it otherwise.
            double currentRate = (previousValue <= 0d) ? (previousRate * 2d) : (previousRate / 2d);
            double currentValue = RateFunction(currentRate, periods, payment, presentValue, futureValue, type);
            double nextRate = 0d;
            int iteration = 0;
            do
            {
                // Equal values would make the secant divide by zero, so the previous rate is moved
                // by one tolerance. If the values still match, the search throws
                // DivideByZeroException.
                if (currentValue == previousValue)
                {
                    if (currentRate > previousRate)
                    {
                        previousRate -= tolerance;
                    }
                    else
                    {
                        previousRate -= -tolerance;
                    }
                    previousValue = RateFunction(previousRate, periods, payment, presentValue, futureValue, type);
                    if (currentValue == previousValue)
                    {
                        throw new DivideByZeroException();
                    }
                }
                // The secant step draws the line through the two latest points and takes the rate
                // where that line crosses zero.
                nextRate = currentRate - (currentRate - previousRate) * currentValue / (currentValue - previousValue);
                double nextValue = RateFunction(nextRate, periods, payment, presentValue, futureValue, type);
                if (Math.Abs(nextValue) < tolerance)
                {
                    return nextRate;
                }
                double valueTemp = nextValue;
                previousValue = currentValue;
                currentValue = valueTemp;
                double rateTemp = nextRate;
                previousRate = currentRate;
                currentRate = rateTemp;
                int iterationTemp = iteration;
                // The do-while allows maxIterations + 1 secant steps before the exception below.
                iteration = checked(iterationTemp + 1);
            }
            while (iteration <= maxIterations);
            throw new Exception(ERZ.U(39512));
        }

        /// <summary>
        /// Balance equation of an annuity: present value grown over the periods, plus the grown
        /// payments, plus the future value. Payments are scaled by (1 + rate) when type is nonzero.
        /// At rate 0 it falls back to the linear sum, which is the limit of the general form.
        /// </summary>
        private static double RateFunction(double rate, double periods, double payment, double presentValue, double futureValue, double type)
        {
            if (rate == 0d)
            {
                return presentValue + payment * periods + futureValue;
            }
            double growth = Math.Pow(rate + 1d, periods);
            double typeFactor = (type != 0) ? (1d + rate) : 1d;
            return presentValue * growth + payment * typeFactor * (growth - 1d) / rate + futureValue;
        }

        /// <summary>
        /// Another secant search on the annuity equation, from rate 0 and the guess. It stops when
        /// two successive function values differ by at most tolerance or after maxIterations, and
        /// returns the last rate without raising an error.
        /// </summary>
        public static double RateByIteration(double periods, double payment, double presentValue, double futureValue, double type, double guess, double tolerance, int maxIterations)
        {
            type = ((type < 1d) ? 0 : 1);
            // A zero guess is replaced by tolerance so the two starting rates differ from the
            // rate-0 point in lowValue.
            double rate = (guess == 0d) ? tolerance : guess;
            double value;
            double growth = 0d;
            // Near zero the power form is swapped for its first-order expansion, which avoids
            // dividing by a tiny rate.
            if (Math.Abs(rate) < tolerance)
            {
                value = presentValue * (1d + periods * rate) + payment * (1d + rate * type) * periods + futureValue;
            }
            else
            {
                growth = Math.Exp(periods * Math.Log(1d + rate));
                value = presentValue * growth + payment * (1d / rate + type) * (growth - 1d) + futureValue;
            }
            // Function value at rate 0, the first secant point.
            double lowValue = presentValue + payment * periods + futureValue;
            // This reuses the value already computed for the guess.
            double highValue = value;
            int iteration = 0;
            double lowRate = 0d;
            double highRate = rate;
            double difference;
            do
            {
                rate = (highValue * lowRate - lowValue * highRate) / (highValue - lowValue);
                lowRate = highRate;
                highRate = rate;
                // When total payments exceed present minus future value, the next rate is kept
                // non-negative.
                if (periods * Math.Abs(payment) > presentValue - futureValue)
                {
                    highRate = Math.Abs(highRate);
                }
                if (Math.Abs(rate) < tolerance)
                {
                    value = presentValue * (1d + periods * rate) + payment * (1d + rate * type) * periods + futureValue;
                }
                else
                {
                    growth = Math.Exp(periods * Math.Log(1d + rate));
                    value = presentValue * growth + payment * (1d / rate + type) * (growth - 1d) + futureValue;
                }
                lowValue = highValue;
                highValue = value;
                iteration++;
                // Convergence is judged by the change in the function value between steps, not by
                // the value itself.
                double change = Math.Abs(lowValue - highValue);
                difference = change;
            }
            while (difference > tolerance && iteration < maxIterations);
            return rate;
        }

        /// <summary>
        /// Solves the annuity equation for the period count with logarithms. Any type of 1 or more
        /// means payments at the start of each period. At rate zero it is the linear count, so
        /// present value 1200 and payment -100 give 12.
        /// </summary>
        public static double NumberOfPeriods(double rate, double payment, double presentValue, double futureValue, double type)
        {
            type = ((type < 1d) ? 0 : 1);
            if (!IsZero(rate))
            {
                return Math.Log((payment * (1d + rate * type) / rate - futureValue) / (presentValue + payment * (1d + rate * type) / rate)) / Math.Log(1d + rate);
            }
            return (-presentValue - futureValue) / payment;
        }

        /// <summary>
        /// Level payment per period. Amounts paid out are negative: rate 0, 12 periods and present
        /// value 1200 give -100.
        /// </summary>
        public static double Payment(double rate, double periods, double presentValue, double futureValue, double type)
        {
            type = ((type < 1d) ? 0 : 1);
            if (!IsZero(rate))
            {
                return (-futureValue - presentValue * Math.Pow(1d + rate, periods)) / (1d + rate * type) / ((Math.Pow(1d + rate, periods) - 1d) / rate);
            }
            return (-presentValue - futureValue) / periods;
        }

        /// <summary>
        /// Discounts the future value and the payment stream to today, with the same sign rule as
        /// Payment.
        /// </summary>
        public static double PresentValue(double rate, double periods, double payment, double futureValue, double type)
        {
            type = ((type < 1d) ? 0 : 1);
            if (!IsZero(rate))
            {
                return (-payment * (1d + rate * type) * ((Math.Pow(1d + rate, periods) - 1d) / rate) - futureValue) / Math.Pow(1d + rate, periods);
            }
            return -futureValue - payment * periods;
        }

        /// <summary>
        /// With rate 0.1, 2 periods, no payment and present value -100: 100 * 1.21 = 121.
        /// </summary>
        public static double FutureValue(double rate, double periods, double payment, double presentValue, double type)
        {
            type = ((type < 1d) ? 0 : 1);
            if (!IsZero(rate))
            {
                return -presentValue * Math.Pow(rate + 1d, periods) - payment * (rate * type + 1d) * (Math.Pow(rate + 1d, periods) - 1d) / rate;
            }
            return -presentValue - payment * periods;
        }

        /// <summary>
        /// Repeats the per-period charge up to period and returns the charge for that period only.
        /// A fractional period acts as its whole part, and period 0 gives 0.
        /// </summary>
        public static double DoubleDecliningBalance(double cost, double salvage, double life, double period, double factor)
        {
            double rate = 1d - Math.Pow(salvage / cost, 1d / life);
            rate = Round(rate, 3);
            double accumulated = 0d;
            double depreciation = 0d;
            for (int i = 1; (double)i <= period; i++)
            {
                // Each charge is the book value times factor / life, capped so the total never
                // passes cost - salvage. Cost 1000, salvage 100, life 5 and factor 2 give 400,
                // then 600 * 0.4 = 240.
                depreciation = Math.Min((cost - accumulated) * (factor / life), cost - salvage - accumulated);
                accumulated += depreciation;
            }
            return depreciation;
        }

        /// <summary>
        /// Applies a fixed rate to the book value each period, prorating the first period by month
        /// / 12. Period life + 1 takes the remaining (12 - month) / 12 share.
        /// </summary>
        public static double DecliningBalance(double cost, double salvage, double life, double period, double month)
        {
            // The fixed rate is 1 - (salvage / cost)^(1 / life), rounded to three places: cost
            // 1000, salvage 100 and life 5 give 0.369. With month 12 the first charge is 369, and
            // the second is 631 * 0.369 = 232.839.
            double rate = 1d - Math.Pow(salvage / cost, 1d / life);
            rate = Round(rate, 3);
            double accumulated = 0d;
            double depreciation = 0d;
            for (int i = 1; (double)i <= period; i++)
            {
                if (i == 1)
                {
                    depreciation = cost * rate * month / 12d;
                }
                else if ((double)i == life + 1d)
                {
                    depreciation = (cost - accumulated) * rate * (12d - month) / 12d;
                }
                else
                {
                    depreciation = (cost - accumulated) * rate;
                }
                accumulated += depreciation;
            }
            return depreciation;
        }

        /// <summary>
        /// Divides by n - 1. For 2, 4, 4, 4, 5, 5, 7, 9 the mean is 5, the squared deviations sum
        /// to 32, and the result is sqrt(32 / 7), about 2.138. Average throws on an empty list
        /// before the count check, and a single value throws DivideByZeroException.
        /// </summary>
        public static double SampleStandardDeviation(IList<double> values)
        {
            double? mean = values.Average();
            if (!mean.HasValue || values.Count <= 1)
            {
                throw new DivideByZeroException();
            }
            double sumOfSquares = 0d;
            foreach (double value in values)
            {
                sumOfSquares += Math.Pow(value - mean.Value, 2d);
            }
            return Math.Sqrt(sumOfSquares / (double)(values.Count - 1));
        }

        /// <summary>
        /// Divides by n, so the same eight values give sqrt(32 / 8) = 2.
        /// </summary>
        public static double PopulationStandardDeviation(IList<double> values)
        {
            double? mean = values.Average();
            if (!mean.HasValue || values.Count == 0)
            {
                throw new DivideByZeroException();
            }
            double sumOfSquares = 0d;
            foreach (double value in values)
            {
                sumOfSquares += Math.Pow(value - mean.Value, 2d);
            }
            return Math.Sqrt(sumOfSquares / (double)values.Count);
        }

        /// <summary>
        /// Uses the single-pass form (n * sum of squares - sum^2) / (n(n - 1)): 1, 2, 3 give (42 -
        /// 36) / 6 = 1. Fewer than two values throw.
        /// </summary>
        public static double SampleVariance(IList<double> values)
        {
            if (values.Count <= 1)
            {
                throw new DivideByZeroException();
            }
            double sumOfSquares = 0d;
            double sum = 0d;
            foreach (double value in values)
            {
                sumOfSquares += value * value;
                sum += value;
            }
            sumOfSquares *= values.Count;
            sum *= sum;
            return (sumOfSquares - sum) / (double)(values.Count * (values.Count - 1));
        }

        public static double PopulationVariance(IList<double> values)
        {
            // Only an empty list is rejected; a single value gives 0.
            if (values.Count == 0)
            {
                throw new DivideByZeroException();
            }
            double sumOfSquares = 0d;
            double sum = 0d;
            foreach (double value in values)
            {
                sumOfSquares += value * value;
                sum += value;
            }
            sumOfSquares *= values.Count;
            sum *= sum;
            // For 1, 2, 3 this gives (42 - 36) / 9, about 0.667.
            return (sumOfSquares - sum) / (double)(values.Count * values.Count);
        }

        /// <summary>
        /// Negative shorts come back from Convert as 16 two's-complement digits. The last 10 are
        /// kept, so -1 gives ten 1s. Non-negative values are returned without leading zeros.
        /// </summary>
        public static string ToBinaryString(short number)
        {
            string binary = Convert.ToString(number, 2);
            if (binary.Length == 16)
            {
                return binary.Substring(6, 10);
            }
            return binary;
        }

        /// <summary>
        /// Negative longs give 16 hex digits, cut to the last 10 (40 bits), so -1 gives ten Fs.
        /// </summary>
        public static string ToHexString(long number)
        {
            string hex = Convert.ToString(number, 16).ToUpper();
            if (hex.Length == 16)
            {
                return hex.Substring(6, 10);
            }
            return hex;
        }

        /// <summary>
        /// Negative ints give 11 octal digits, and dropping the first leaves 10 (30 bits), so -1
        /// gives 7777777777.
        /// </summary>
        public static string ToOctalString(int number)
        {
            string octal = Convert.ToString(number, 8);
            if (octal.Length == 11)
            {
                return octal.Substring(1, 10);
            }
            return octal;
        }

        /// <summary>
        /// A 10-character string is read as 10-bit two's complement, with the first character as
        /// the sign. Any character other than '0' counts as a 1 bit.
        /// </summary>
        public static short BinaryToDecimal(string binary)
        {
            short result = 0;
            int sign;
            if (binary.Length == 10)
            {
                sign = ((binary[0] == '0') ? 1 : -1);
                binary = binary.Substring(1, 9);
            }
            else
            {
                sign = 1;
            }
            int position = 0;
            while (position < binary.Length)
            {
                if (binary[binary.Length - position - 1] != '0')
                {
                    result += (short)Math.Pow(2d, (double)position);
                }
                position++;
            }
            // Negative values subtract the 9 low bits from 512: 1111111111 gives 511, then -(512 -
            // 511) = -1.
            return (short)((sign > 0) ? result : (sign * (512 - result)));
        }

        /// <summary>
        /// A negative 10-bit value is rebuilt as a negative int, formatted with the ERZ.U(19501)
        /// format and padded on the left with 'F' to 10 characters.
        /// </summary>
        public static string BinaryToHex(string binary)
        {
            int sign;
            if (binary.Length == 10)
            {
                sign = ((binary[0] == '0') ? 1 : -1);
                binary = binary.Substring(1, 9);
            }
            else
            {
                sign = 1;
            }
            int number = Convert.ToInt32(binary, 2);
            if (sign < 0)
            {
                number = 512 - number;
                number = ~number + 1;
                return number.ToString(ERZ.U(19501)).PadLeft(10, 'F');
            }
            return number.ToString(ERZ.U(19501));
        }

        /// <summary>
        /// Reads the sign like BinaryToDecimal, then writes negative values as 10 octal digits.
        /// </summary>
        public static string BinaryToOctal(string binary)
        {
            int sign;
            if (binary.Length == 10)
            {
                sign = ((binary[0] == '0') ? 1 : -1);
                binary = binary.Substring(1, 9);
            }
            else
            {
                sign = 1;
            }
            int number = Convert.ToInt32(binary, 2);
            if (sign < 0)
            {
                number = 512 - number;
                number = ~number + 1;
                string octal = Convert.ToString(number, 8);
                if (octal.Length > 10)
                {
                    // Removes the leading digits below 7 from the 11-digit octal of the negative
                    // int: 1000000000 gives -512, octal 37777777000, then 7777777000.
                    string trimmed = octal.TrimStart(new char[]
                    {
                        '0',
                        '1',
                        '2',
                        '3',
                        '4',
                        '5',
                        '6'
                    });
                    octal = trimmed;
                }
                return octal.PadLeft(10, '7');
            }
            return Convert.ToString(number, 8);
        }

        /// <summary>
        /// A 10-digit value whose first digit is 8 or more is negative in 40 bits and is prefixed
        /// with ERZ.U(39553) before the 64-bit parse.
        /// </summary>
        public static long HexToDecimal(string hex)
        {
            if (hex.Length == 10 && Convert.ToInt32(hex[0].ToString(), 16) >= 8)
            {
                hex = ERZ.U(39553) + hex;
            }
            return Convert.ToInt64(hex, 16);
        }

        public static string HexToBinary(string hex)
        {
            double number = (double)HexToDecimal(hex);
            // Only values from -512 to 511, the 10-bit range, can be written as binary.
            if (number < Math.Pow(2d, 9d) * -1d || number > Math.Pow(2d, 9d) - 1d)
            {
                throw new ArgumentOutOfRangeException(ERZ.U(39566));
            }
            return ToBinaryString((short)number);
        }

        public static string HexToOctal(string hex)
        {
            double number = (double)HexToDecimal(hex);
            // Limits the value to the 30-bit range that ToOctalString writes, from -2^29 to 2^29 -
            // 1.
            if (number < Math.Pow(2d, 29d) * -1d || number > Math.Pow(2d, 29d) - 1d)
            {
                throw new ArgumentOutOfRangeException(ERZ.U(39566));
            }
            return ToOctalString((int)number);
        }

        public static int OctalToDecimal(string octal)
        {
            // A 10-digit value whose first digit is 4 or more is negative in 30 bits and is
            // prefixed with ERZ.U(28699) before the 32-bit parse.
            if (octal.Length == 10 && Convert.ToInt32(octal[0].ToString(), 8) >= 4)
            {
                octal = ERZ.U(28699) + octal;
            }
            return Convert.ToInt32(octal, 8);
        }

        public static string OctalToBinary(string octal)
        {
            double number = (double)OctalToDecimal(octal);
            // Same 10-bit range check as HexToBinary.
            if (number < Math.Pow(2d, 9d) * -1d || number > Math.Pow(2d, 9d) - 1d)
            {
                throw new ArgumentOutOfRangeException(ERZ.U(39566));
            }
            return ToBinaryString((short)number);
        }

        public static string OctalToHex(string octal)
        {
            double number = (double)OctalToDecimal(octal);
            // Limits the value to the 40-bit range that ToHexString writes.
            if (number < Math.Pow(2d, 39d) * -1d || number > Math.Pow(2d, 39d) - 1d)
            {
                throw new ArgumentOutOfRangeException(ERZ.U(39566));
            }
            return ToHexString((long)number);
        }

        /// <summary>
        /// Formats the number as text with ERZ.U(39573), then converts that text from base 10 to
        /// radix.
        /// </summary>
        public static string DecimalToBase(double number, int radix)
        {
            return ConvertBase(10, radix, number.ToString(ERZ.U(39573)));
        }

        /// <summary>
        /// Trims and uppercases the text. For radix 2 containing ERZ.U(39578) it removes matches of
        /// one pattern. Otherwise, for radix 16 with ERZ.U(19501) or any radix with ERZ.U(39586),
        /// it removes matches of another. The digits are then converted to base 10 and parsed as a
        /// double.
        /// </summary>
        public static double BaseToDecimal(string digits, int radix)
        {
            digits = digits.Trim().ToUpperInvariant();
            if (radix == 2 && digits.Contains(ERZ.U(39578)))
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(ERZ.U(39581));
                digits = regex.Replace(digits, "");
            }
            else if ((radix == 16 && digits.Contains(ERZ.U(19501))) || digits.Contains(ERZ.U(39586)))
            {
                System.Text.RegularExpressions.Regex leadingRegex = new System.Text.RegularExpressions.Regex(ERZ.U(39589));
                digits = leadingRegex.Replace(digits, "");
            }
            string converted = ConvertBase(radix, 10, digits);
            return Convert.ToDouble(converted);
        }

        /// <summary>
        /// Converts an arbitrary-length digit string between radixes with arrays of digits in the
        /// target base, so the value never has to fit a machine integer. Text equal to
        /// ERZ.U(12798), or equal radixes, is returned unchanged.
        /// </summary>
        private static string ConvertBase(int fromRadix, int toRadix, string digits)
        {
            int length = digits.Length;
            if (digits == ERZ.U(12798) || fromRadix == toRadix)
            {
                return digits;
            }
            int[] values = new int[length];
            int position = length - 1;
            int index = 0;
            // Digits are read from the right, so values[0] is the least significant. Letters of
            // either case map to 10 to 35, and any other character throws
            // InvalidOperationException.
            for (; position >= 0; position--, index++)
            {
                if (digits[position] >= '0' && digits[position] <= '9')
                {
                    values[index] = digits[position] - '0';
                }
                else if (digits[position] >= 'A' && digits[position] <= 'Z')
                {
                    values[index] = 10 + (digits[position] - 'A');
                }
                else if (digits[position] >= 'a' && digits[position] <= 'z')
                {
                    values[index] = 10 + (digits[position] - 'a');
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            // A digit not valid in the source radix throws ArgumentOutOfRangeException.
            if (values.Where((int digit) => digit >= fromRadix).Count() > 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Each source digit needs at most ceil(log from / log to) target digits, plus one
            // spare: hex to decimal uses 2 per digit, so "FF" gets 5 slots.
            int digitsPerSource = (int)Math.Ceiling(Math.Log(fromRadix) / Math.Log(toRadix));
            int resultLength = 1 + length * digitsPerSource;
            int[] power = new int[resultLength];
            int[] result = new int[resultLength];
            power[0] = 1;
            // For each source digit, power (from^i written in target digits) times the digit is
            // added into result, carrying upward. Then power is multiplied by fromRadix and
            // normalised the same way. "FF" to base 10 adds 15, then 16 * 15, and ends with digits
            // 5, 5, 2.
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < resultLength; j++)
                {
                    result[j] += power[j] * values[i];
                    int current = result[j];
                    int carry = 0;
                    int target = j;
                    do
                    {
                        carry = current / toRadix;
                        result[target++] = current - carry * toRadix;
                        if (target >= resultLength)
                        {
                            break;
                        }
                        result[target] += carry;
                        current = result[target];
                    }
                    while (current >= toRadix);
                }
                for (int j = 0; j < resultLength; j++)
                {
                    power[j] *= fromRadix;
                }
                for (int j = 0; j < resultLength; j++)
                {
                    int current = power[j];
                    int carry = 0;
                    int target = j;
                    do
                    {
                        carry = current / toRadix;
                        power[target++] = current - carry * toRadix;
                        if (target >= resultLength)
                        {
                            break;
                        }
                        power[target] += carry;
                        current = power[target];
                    }
                    while (current >= toRadix);
                }
            }
            // Written most significant first, skipping leading zeros. Digits 10 and up become
            // letters starting at 'A', so an all-zero result gives an empty string.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            bool started = false;
            for (int j = resultLength - 1; j >= 0; j--)
            {
                if (result[j] != 0)
                {
                    started = true;
                }
                if (started)
                {
                    if (result[j] < 10)
                    {
                        builder.Append((char)(result[j] + 48));
                    }
                    else
                    {
                        builder.Append((char)(result[j] + 65 - 10));
                    }
                }
            }
            return builder.ToString();
        }
    }
}
