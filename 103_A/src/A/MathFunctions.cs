/*
 * Provides static numeric helpers for rounding and remainders, factorials and combinations,
 * hyperbolic and angle conversions, time-value-of-money and depreciation formulas, sample and
 * population statistics, and signed conversion between binary, octal, decimal and hexadecimal
 * text, plus a least-squares LinearRegression class. Most helpers are independent functions that
 * report bad input by returning NaN or throwing, and they share the private IsZero tolerance. Rate
 * drives the private GetRateFormula to zero, while DecimalToText and TextToDecimal route through
 * the private FormatNumber digit-array converter. The only shared state is a lazily built
 * factorial table used by SafeFactorial and one Random instance used by GetRandom and GetBetween.
 * The signed base conversions use a fixed width of 10 digits (10 bits in binary, 30 in octal, 40
 * in hexadecimal), with the top digit carrying the sign.
 */
using A;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace A
{
    internal static class MathFunctions
    {
        /// <summary>
        /// Cache of 0! through 170!, built on first use by SafeFactorial; it has 171 entries
        /// because 170! is the largest factorial a double holds as a finite value.
        /// </summary>
        static double[] _factorials;
        /// <summary>
        /// Shared generator for GetRandom and GetBetween, seeded once from the current millisecond,
        /// which allows at most 1000 distinct seeds.
        /// </summary>
        static Random _rnd = new Random(DateTime.Now.Millisecond);

        /// <summary>
        /// Returns a remainder that takes the sign of the divisor rather than the dividend (as C# %
        /// does), and NaN for a zero divisor. Example: Mod(-7, 3) gives 3 - 1 = 2 and Mod(7, -3)
        /// gives -3 + 1 = -2; when the signs match, % is used directly, so Mod(-7, -3) is -1.
        /// </summary>
        public static double Mod(double x, double y)
        {
            if (y == 0)
                return double.NaN;

            if (x < 0 && y > 0)
                return Math.Abs(x) % y == 0 ? 0 : y - Math.Abs(x) % y;
            else if (x > 0 && y < 0)
                return x % Math.Abs(y) == 0 ? 0 : y + x % Math.Abs(y);

            return x % y;
        }

        /// <summary>
        /// Returns the square root of number times pi, not of number itself: 4 gives sqrt(4π),
        /// about 3.545. Negative input gives NaN from Math.Sqrt.
        /// </summary>
        public static double SafeSqrt(double number)
        {
            return Math.Sqrt(number * Math.PI);
        }
        public static double SafeFloor(double number)
        {
            return Math.Floor(number);
        }

        /// <summary>
        /// Works on the quotient q = number / significance and scales floor(q) back by
        /// significance. Zero significance gives NaN, a zero number is returned as is before the
        /// sign check, and differing signs give NaN. Mode 0 adds one to floor(q) only when q has a
        /// fraction and number is positive, so (2.5, 1) gives 3 and (-2.5, -1) gives -2. Any other
        /// mode adds one whenever q has a fraction, so (-2.5, -1) gives -3.
        /// </summary>
        public static double SafeFloor(double number, double significance, int mode)
        {
            if (IsZero(significance))
                return double.NaN;

            if (IsZero(number))
                return number;

            if (Math.Sign(number) != Math.Sign(significance))
                return double.NaN;

            if (mode == 0)
                return (SafeFloor(number / significance) - (number > 0 && number / significance - SafeFloor(number / significance) > 0 ? -1 : 0)) * significance;
            else
                return (SafeFloor(number / significance) - (number/ significance - SafeFloor(number / significance) > 0 ? -1 : 0)) * significance;
        }

        /// <summary>
        /// Uses the same guards as the three-argument SafeFloor. Mode 0 adds one to floor(q) only
        /// when number is negative and q has a fraction, so (2.5, 1) gives 2 and (-2.5, -1) gives
        /// -3. Any other mode returns floor(q) times significance.
        /// </summary>
        public static double SafeCeiling(double number, double significance, int mode)
        {
            if (IsZero(significance))
                return double.NaN;
            if (IsZero(number))
                return number;

            if (Math.Sign(number) != Math.Sign(significance))
                return double.NaN;

            if (mode == 0)
                return (SafeFloor(number / significance) - (number < 0 && number / significance - SafeFloor(number / significance) > 0 ? -1 : 0)) * significance;
            else
                return SafeFloor(number / significance) * significance;
        }

        /// <summary>
        /// Euclid's algorithm by recursion: Gcd(12, 18) goes to Gcd(18, 12), then Gcd(12, 6), then
        /// Gcd(6, 0), and returns 6.
        /// </summary>
        public static long Gcd(long a, long b)
        {
            return (b == 0) ? a : Gcd(b, a % b);
        }

        /// <summary>
        /// Divides by the gcd before multiplying, so 4 and 6 give 4 / 2 * 6 = 12. With both
        /// arguments zero the gcd is 0, and the long division throws DivideByZeroException.
        /// </summary>
        public static long Lcm(long a, long b)
        {
            return (a / Gcd(a, b)) * b;
        }

        public static double RoundDown(double number)
        {
            return RoundDown(number, 0);
        }

        /// <summary>
        /// Truncates toward zero at the given decimal place, and a negative digit count truncates
        /// to tens, hundreds and so on. Example: (1234.5, -2) gives Truncate(12.345) * 100 = 1200,
        /// and (-1.27, 1) gives Truncate(-12.7) / 10 = -1.2.
        /// </summary>
        public static double RoundDown(double number, int digitsAfterDecimal)
        {
            if (digitsAfterDecimal < 0)
            {
                double divider = Math.Pow(10, -digitsAfterDecimal);
                return Math.Truncate(number / divider) * divider;
            }

            double multilpier = Math.Pow(10, digitsAfterDecimal);
            return Math.Truncate(number * multilpier) / multilpier;
        }

        /// <summary>
        /// Returns 0 for an empty sequence. Otherwise it returns the middle element, or the mean of
        /// the two middle elements for an even count: {4, 1, 3, 2} sorts to 1, 2, 3, 4, and the
        /// elements at index 2 and 1 average to 2.5.
        /// </summary>
        public static double Median(IEnumerable<double> numbers)
        {
            int count = numbers.Count();
            if (count == 0)
                return 0;

            // The ordering is deferred, so each ElementAt enumerates and sorts the input again.
            // numbers must therefore yield the same items on every enumeration, as Count has
            // already walked it once.
            var orderedNumbers = numbers.OrderBy(x => x);
            if ((count % 2) == 0)
                return (orderedNumbers.ElementAt(count / 2) +
                        orderedNumbers.ElementAt(count / 2 - 1)) / 2.0;

            return orderedNumbers.ElementAt(count / 2);
        }

        /// <summary>
        /// Rounds number to the nearest multiple of significance by scaling with 1 / significance,
        /// rounding, then scaling back: (7, 5) gives Round(1.4) / 0.2 = 5.
        /// </summary>
        public static double SafeMultiplicativeInverse(double number, double significance)
        {
            // This check runs before the zero test, so a zero number with nonzero significance, or
            // a nonzero number with zero significance, returns NaN. Only when both are zero is 0.0
            // reached.
            if (Math.Sign(number) != Math.Sign(significance))
                return double.NaN;

            if (IsZero(significance))
                return 0.0;

            double multiplicativeInverse = Convert.ToDouble(1) / significance;
            // Math.Round uses its default banker's rounding here, so midpoints go to the even
            // multiple: (7.5, 5) gives 10, but (2.5, 5) gives 0.
            return Math.Round(number * multiplicativeInverse) / multiplicativeInverse;
        }

        /// <summary>
        /// Multiplies the truncated number by each value below it in steps of significance while
        /// that value stays at least 1: (7, 2) gives 7 * 5 * 3 * 1 = 105. Negative input gives NaN,
        /// and a value that truncates to 0 gives 1.
        /// </summary>
        public static double Factorial(double number, long significance)
        {
            if (number < 0)
                return double.NaN;

            number = RoundDown(number);
            if (IsZero(number))
                return 1;

            double result = number;
            while (number > 0)
            {
                number = number - significance;
                if (number >= 1)
                    result *= number;
            }
            return result;
        }

        /// <summary>
        /// With a step of 1, truncates number to int and reads the cached table: 5.9 gives 5! =
        /// 120, negatives give NaN, and anything above 170 gives positive infinity. Other steps go
        /// to Factorial.
        /// </summary>
        public static double SafeFactorial(double number, long significance)
        {
            if (significance == 1)
            {
                // The table is filled on the first call with significance 1 and reused after that.
                if (_factorials == null)
                {
                    _factorials = new double[171];
                    _factorials[0] = 1;
                    for (int i = 1; i < _factorials.Length; i++)
                        _factorials[i] = _factorials[i - 1] * i;
                }
                int n = (int)number;
                if (n < 0)
                    return double.NaN;
                if (n == 0)
                    return 1;
                if (n >= _factorials.Length)
                    return double.PositiveInfinity;
                return _factorials[n];
            }
            else
                return Factorial(number, significance);
        }

        /// <summary>
        /// Returns number! / (number - k)!, so (5, 2) gives 120 / 6 = 20. Each factorial goes
        /// through SafeFactorial, so a fractional number is truncated separately in each term.
        /// </summary>
        public static double NChooseK(double number, long k)
        {
            if (number < 0 || k < 0 || number < k)
                return double.NaN;

            return SafeFactorial(number, 1) / SafeFactorial(number - k, 1);
        }

        /// <summary>
        /// Returns number! / (k! * (number - k)!), so (5, 2) gives 120 / (2 * 6) = 10. Negative
        /// inputs, or k larger than number, give NaN.
        /// </summary>
        public static double NMultichooseK(double number, long k)
        {
            if (number < 0 || k < 0 || number < k)
                return double.NaN;

            return SafeFactorial(number, 1) / (SafeFactorial(k, 1) * SafeFactorial(number - k, 1));
        }

        /// <summary>
        /// Keeps the integer part of the division, truncated toward zero: (-7, 2) gives -3.
        /// </summary>
        public static double Quotient(double numerator, double denominator)
        {
            return RoundDown(numerator / denominator);
        }

        public static double GetRandom()
        {
            return _rnd.NextDouble();
        }

        /// <summary>
        /// Both bounds are inclusive: Next(max - min + 1) yields 0 to max - min, so (3, 5) yields
        /// 3, 4 or 5. If max is below min - 1, the argument to Next is negative and Random throws.
        /// </summary>
        public static int GetBetween(int min, int max)
        {
            return _rnd.Next(max - min + 1) + min;
        }

        /// <summary>
        /// Natural-log form of the inverse hyperbolic cosine; inputs below 1 return NaN.
        /// </summary>
        public static double ACosH(double number)
        {
            if (number < 1)
                return double.NaN;
            return Math.Log(number + Math.Sqrt(number * number - 1));
        }

        public static double ASinH(double number)
        {
            return Math.Log(number + Math.Sqrt(number * number + 1));
        }

        /// <summary>
        /// Computes ln((1 + x) / (1 - x)) / 2, which is defined only strictly between -1 and 1, so
        /// the endpoints also return NaN.
        /// </summary>
        public static double ATanH(double number)
        {
            if (number <= -1 || number >= 1)
                return double.NaN;
            return Math.Log((1 + number) / (1 - number)) / 2;
        }

        public static double Degrees(double number)
        {
            return number * 180 / Math.PI;
        }

        public static double Radians(double number)
        {
            return number * Math.PI / 180;
        }

        /// <summary>
        /// Rounds away from zero to an even integer: the magnitude is raised to the next integer,
        /// the sign is restored, and an odd result moves one further from zero. So 2.3 becomes 3
        /// and then 4, -2.3 becomes -3 and then -4, and 0 stays 0 because Math.Sign(0) is 0.
        /// </summary>
        public static double Evenify(double number)
        {
            double evenNumber = number;
            evenNumber = Math.Ceiling(Math.Abs(evenNumber)) * Math.Sign(evenNumber);
            // In C#, -3 % 2 is -1, which is also nonzero, so negative odd values are caught here
            // too.
            if (!IsZero(evenNumber % 2))
                evenNumber += Math.Sign(number);
            return evenNumber;
        }

        /// <summary>
        /// Raises the magnitude to the next integer with the sign kept, then steps one further from
        /// zero depending on XWV.V applied to the remainder modulo 2.
        /// </summary>
        public static double Oddify(double number)
        {
            double oddNumber = number;
            oddNumber = Math.Ceiling(Math.Abs(oddNumber)) * Math.Sign(oddNumber);
            if (XWV.V(oddNumber % 2))
                oddNumber += Math.Sign(number);
            return oddNumber;
        }

        public static double Log(double number)
        {
            return Math.Log(number, Math.E);
        }

        /// <summary>
        /// Rounds half away from zero, so (2.5, 0) gives 3. A negative digit count divides first,
        /// so (1250, -2) gives Round(12.5) * 100 = 1300. For nonnegative counts, Math.Round throws
        /// above 15 digits.
        /// </summary>
        public static double Round(double value, int digits)
        {
            double result;
            if (digits < 0)
            {
                var tempValue = Math.Pow(10, -digits);
                result = Math.Round(value / tempValue, MidpointRounding.AwayFromZero) * tempValue;
            }
            else
            {
                result = Math.Round(value, digits, MidpointRounding.AwayFromZero);
            }

            return result;
        }

        /// <summary>
        /// Rounds away from zero at the digit position: (1.21, 1) gives Ceiling(12.1) / 10 = 1.3,
        /// and (-1.21, 1) gives Floor(-12.1) / 10 = -1.3.
        /// </summary>
        public static double Roundup(double value, int digits)
        {
            var factor = Math.Pow(10, digits);

            return value < 0
                ? Math.Floor(value * factor) / factor
                : Math.Ceiling(value * factor) / factor;
        }

        /// <summary>
        /// Rounds toward zero at the digit position: (1.29, 1) gives 1.2, and (-1.29, 1) gives
        /// Ceiling(-12.9) / 10 = -1.2. This method is separate from RoundDown, whose name differs
        /// only in case and which uses Math.Truncate.
        /// </summary>
        public static double Rounddown(double value, int digits)
        {

            var pow = Math.Pow(10, digits);
            return value < 0
                 ? Math.Ceiling(value * pow) / pow
                 : Math.Floor(value * pow) / pow;
        }

        /// <summary>
        /// Returns 1 when the two values differ by less than the IsZero tolerance, and 0 otherwise.
        /// </summary>
        public static double Delta(double valueA, double valueB)
        {
            return IsZero(Math.Abs(valueA - valueB)) ? Convert.ToDouble(1) : Convert.ToDouble(0);
        }

        /// <summary>
        /// Tolerance test used in place of exact comparison, so any value within about 1.1E-15 of
        /// zero counts as zero.
        /// </summary>
        static bool IsZero(double number)
        {
            return Math.Abs(number) < 1.1102230246251567E-15;
        }

        /// <summary>
        /// Discounts each value by its one-based period, so even the first value is discounted
        /// once: rate 0.1 with {110, 121} gives 110 / 1.1 + 121 / 1.21 = 200. An empty list gives
        /// 0.
        /// </summary>
        public static double Npv(double rate, IList<double> values)
        {
            double sum = 0;
            int period = 1;
            while (period <= values.Count())
            {
                double value = values[period - 1];
                sum += value / Math.Pow(1 + rate, period);
                period++;
            }

            return sum;
        }

        /// <summary>
        /// Finds a root of GetRateFormula in rate by the secant method, starting from guess, and
        /// returns once |f| falls below eps. After maxIter + 1 steps it throws, because i is
        /// compared with &lt;= after being incremented. type is passed on unchanged, so
        /// GetRateFormula treats any nonzero type as payment at the start of the period.
        /// </summary>
        public static double Rate(double numPeriods, double payment, double pv, double fv, double type, double guess, double eps, int maxIter)
        {
            double x0 = guess;
            double y0 = GetRateFormula(x0, numPeriods, payment, pv, fv, type);
            // The second starting point doubles the guess when f(guess) is at most zero and halves
            // it otherwise.
            double x1 = y0 <= 0 ? x0 * 2 : x0 / 2;
            double y1 = GetRateFormula(x1, numPeriods, payment, pv, fv, type);
            double x2 = 0;
            int i = 0;
            do
            {
                // Equal function values would make the secant denominator zero, so x0 is moved by
                // eps away from x1 and evaluated again. If the values are still equal,
                // DivideByZeroException is thrown.
                if (y1 == y0)
                {
                    if (x1 > x0)
                        x0 -= eps;
                    else
                        x0 += eps;
                    y0 = GetRateFormula(x0, numPeriods, payment, pv, fv, type);
                    if (y1 == y0)
                        throw new DivideByZeroException();
                }
                // Secant step: the point where the line through (x0, y0) and (x1, y1) crosses
                // zero.
                x2 = x1 - (x1 - x0) * y1 / (y1 - y0);
                double y2 = GetRateFormula(x2, numPeriods, payment, pv, fv, type);
                if (Math.Abs(y2) < eps)
                    return x2;
                y0 = y1;
                y1 = y2;
                x0 = x1;
                x1 = x2;
                // checked makes an overflow of the counter throw OverflowException instead of
                // wrapping.
                i = checked(i + 1);
            } while (i <= maxIter);
            throw new Exception(AMV.K(50906));
        }

        /// <summary>
        /// A second secant search for the rate, with type collapsed to 0 or 1, starting from the
        /// points rate 0 (y0, the undiscounted sum) and guess (y1). It stops when two successive
        /// function values differ by at most eps, or after maxIter steps, and returns the last rate
        /// without signalling whether it converged.
        /// </summary>
        public static double SecantRate(double numPeriods, double payment, double pv, double fv, double type, double guess, double eps, int maxIter)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            double rate = guess;
            double y;
            double f = 0;
            // f = (1 + rate)^numPeriods, computed via exp and log; it stays 0 when the guess is
            // within eps of zero.
            if (Math.Abs(rate) >= eps)
                f = Math.Exp(numPeriods * Math.Log(1 + rate));

            double y0 = pv + payment * numPeriods + fv;
            // Below eps the linear form is used, as in the loop below, to avoid dividing by zero.
            double y1 = Math.Abs(rate) < eps ? pv * (1 + numPeriods * rate) + payment * (1 + rate * type) * numPeriods + fv
                : pv * f + payment * (1 / rate + type) * (f - 1) + fv;
            int i = 0;
            double x0 = 0;
            double x1 = rate;
            double delta;
            do
            {
                // Secant step through (x0, y0) and (x1, y1): the new rate becomes x1, and the old
                // x1 becomes x0.
                rate = (y1 * x0 - y0 * x1) / (y1 - y0);
                x0 = x1;
                x1 = rate;
                // When total payments outweigh pv - fv, only the stored point x1 is made
                // nonnegative; rate itself, which is evaluated and returned, keeps its sign.
                if (numPeriods * Math.Abs(payment) > pv - fv)
                    x1 = Math.Abs(x1);
                if (Math.Abs(rate) < eps)
                    y = pv * (1 + numPeriods * rate) + payment * (1 + rate * type) * numPeriods + fv;
                else
                {
                    f = Math.Exp(numPeriods * Math.Log(1 + rate));
                    y = pv * f + payment * (1 / rate + type) * (f - 1) + fv;
                }
                y0 = y1;
                y1 = y;
                i++;
                // Convergence is judged on the change in function value, not on the change in
                // rate.
                delta = Math.Abs(y0 - y1);
            } while (delta > eps && i < maxIter);
            return rate;
        }

        /// <summary>
        /// Solves the time-value equation for the number of periods; type below 1 means payment at
        /// period end, and 1 or more means at the start. Example: rate 0.1, payment -100, pv 0, fv
        /// 1000 and type 0 give ln(-2000 / -1000) / ln 1.1 = ln 2 / ln 1.1, about 7.27.
        /// </summary>
        public static double Nper(double rate, double payment, double pv, double fv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            if (!IsZero(rate))
                return Math.Log((payment * (1 + rate * type) / rate - fv) / (pv + payment * (1 + rate * type) / rate)) / Math.Log(1 + rate);

            // At a zero rate the payments simply add up: pv 1000 with payment -100 and fv 0 gives
            // 10. A zero payment here yields infinity or NaN.
            return (-pv - fv) / payment;
        }

        /// <summary>
        /// Gives the payment per period that balances pv and fv over numPeriods. With type 1, the
        /// result is divided by 1 + rate because each payment is made one period earlier. At a zero
        /// rate the amount is split evenly: pv 1200 over 12 periods gives -100.
        /// </summary>
        public static double Pmt(double rate, double numPeriods, double pv, double fv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            if (!IsZero(rate))
                return (-fv - pv * Math.Pow(1 + rate, numPeriods)) / (1 + rate * type) / ((Math.Pow(1 + rate, numPeriods) - 1) / rate);

            return (-pv - fv) / numPeriods;
        }

        /// <summary>
        /// Gives the present value that balances the payments and fv, where money paid and received
        /// carry opposite signs. At a zero rate it reduces to -fv - payment * numPeriods.
        /// </summary>
        public static double Pv(double rate, double numPeriods, double payment, double fv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            if (!IsZero(rate))
                return (-payment * (1 + rate * type) * ((Math.Pow(1 + rate, numPeriods) - 1) / rate) - fv) / Math.Pow(1 + rate, numPeriods);

            return -fv - payment * numPeriods;
        }

        /// <summary>
        /// Future value: rate 0.1, 2 periods, payment -100, pv 0 and type 0 give 100 * (1.21 - 1) /
        /// 0.1 = 210. At a zero rate it is -pv - payment * numPeriods.
        /// </summary>
        public static double Fv(double rate, double numPeriods, double payment, double pv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            if (!IsZero(rate))
                return -pv * Math.Pow(rate + 1, numPeriods) - payment * (rate * type + 1) * (Math.Pow(rate + 1, numPeriods) - 1) / rate;

            return -pv - payment * numPeriods;
        }

        /// <summary>
        /// Each loop step depreciates factor / life of the remaining book value, capped so the
        /// total never exceeds cost - salvage; the amount for the last step is returned. Example:
        /// cost 1000, salvage 100, life 5, factor 2 and period 2 take 400, then 600 * 0.4 = 240. A
        /// fractional period runs only its whole steps, and a period below 1 returns 0.
        /// </summary>
        public static double Ddb(double cost, double salvage, double life, double period, double factor)
        {
            double total = 0;
            double depreciation = 0;
            for (int i = 1; i <= period; i++)
            {
                depreciation = Math.Min((cost - total) * (factor / life), cost - salvage - total);
                total += depreciation;
            }
            return depreciation;
        }

        /// <summary>
        /// The rate is 1 - (salvage / cost)^(1 / life), rounded to three decimals. The first period
        /// is prorated by month / 12, and period life + 1 takes the remaining 12 - month months.
        /// Example: cost 10000, salvage 1000, life 2 and month 12 give rate 0.684, then 6840 in
        /// period 1 and 3160 * 0.684 = 2161.44 in period 2.
        /// </summary>
        public static double Db(double cost, double salvage, double life, double period, double month)
        {
            double rate = 1 - Math.Pow(salvage / cost, 1 / life);
            rate = Round(rate, 3);
            double total = 0;
            double depreciation = 0;
            for (int i = 1; i <= period; i++)
            {
                if (i == 1)
                    depreciation = cost * rate * month / 12;
                else if (i == life + 1)
                    depreciation = (cost - total) * rate * (12 - month) / 12;
                else
                    depreciation = (cost - total) * rate;
                total += depreciation;
            }
            return depreciation;
        }

        /// <summary>
        /// Sample standard deviation, dividing by count - 1: {2, 4, 6} has mean 4 and squared
        /// deviations summing to 8, giving sqrt(8 / 2) = 2. An empty list throws from
        /// Enumerable.Average before any check here, and a single value throws
        /// DivideByZeroException.
        /// </summary>
        public static double Stdev(IList<double> list)
        {
            double? myAverage = list.Average();
            if (myAverage != null)
            {
                if (list.Count > 1)
                {
                    double v2 = 0;
                    for (int i = 0; i < list.Count; ++i)
                        v2 += Math.Pow(list[i] - myAverage.Value, 2);
                    return Math.Sqrt(v2 / (list.Count - 1));
                }
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Population standard deviation, dividing by count: {2, 4, 6} gives sqrt(8 / 3), about
        /// 1.633. An empty list throws from Average.
        /// </summary>
        public static double Stdevp(IList<double> list)
        {
            double? myAverage = list.Average();
            if ((myAverage != null) && list.Count > 0)
            {
                double v2 = 0;
                foreach (var item in list)
                    v2 += Math.Pow((item - myAverage.Value), 2);
                return Math.Sqrt(v2 / list.Count);
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Sample variance by the one-pass formula (n * Σx² - (Σx)²) / (n * (n - 1)): {2, 4, 6}
        /// gives (3 * 56 - 144) / 6 = 4. Fewer than two values throw DivideByZeroException.
        /// </summary>
        public static double Var(IList<double> list)
        {
            if (list.Count > 1)
            {
                double v1 = 0;
                double v2 = 0;
                foreach (var item in list)
                {
                    v1 += item * item;
                    v2 += item;
                }
                v1 *= list.Count;
                v2 *= v2;
                return (v1 - v2) / (list.Count * (list.Count - 1));
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Population variance with denominator n²: {2, 4, 6} gives 24 / 9, about 2.667. An empty
        /// list throws DivideByZeroException.
        /// </summary>
        public static double Varp(IList<double> list)
        {
            if (list.Count > 0)
            {
                double v1 = 0;
                double v2 = 0;
                foreach (var item in list)
                {
                    v1 += item * item;
                    v2 += item;
                }
                v1 *= list.Count;
                v2 *= v2;
                return (v1 - v2) / (list.Count * list.Count);
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Positive values print without padding, so 5 becomes 101. A negative short prints as 16
        /// two's-complement digits, and the last 10 are kept, so -1 becomes 1111111111 and -512
        /// becomes 1000000000.
        /// </summary>
        public static string DecimalToBinary(short number)
        {
            string bin = Convert.ToString(number, 2);
            if (bin.Length == 16)
                return bin.Substring(6, 10);
            return bin;
        }

        /// <summary>
        /// Negative longs print as 16 hex digits and are cut to the last 10, a 40-bit form, so -1
        /// becomes FFFFFFFFFF.
        /// </summary>
        public static string DecimalToHexadecimal(long number)
        {
            string hex = Convert.ToString(number, 16).ToUpper();
            if (hex.Length == 16)
                return hex.Substring(6, 10);
            return hex;
        }

        /// <summary>
        /// Negative ints print as 11 octal digits, and the leading digit is dropped: -1 gives
        /// 37777777777, then 7777777777.
        /// </summary>
        public static string DecimalToOctal(int number)
        {
            string oct = Convert.ToString(number, 8);
            if (oct.Length == 11)
                return oct.Substring(1, 10);
            return oct;
        }

        /// <summary>
        /// A 10-character input is read as 10-bit two's complement: the first character is the sign
        /// and the other nine are magnitude bits. So 1111111111 gives -(512 - 511) = -1, and
        /// 1000000000 gives -512. Shorter input is read as positive, and any character other than
        /// '0' counts as a 1 bit.
        /// </summary>
        public static short BinaryToDecimal(string number)
        {
            short result = 0;

            int sign;
            if (number.Length == 10)
            {
                sign = number[0] == '0' ? 1 : -1;
                number = number.Substring(1, 9);
            }
            else
                sign = 1;

            for (int i = 0; i < number.Length; i++)
                if (number[number.Length - i - 1] != '0')
                    result += (short)Math.Pow(2, i);

            return (short)(sign > 0 ? result : sign * (512 - result));
        }

        /// <summary>
        /// For a negative input, 512 - temp recovers the magnitude and ~temp + 1 negates it; its
        /// 8-digit hex form is then padded with F to 10 digits. Example: 1111111111 gives 511, then
        /// 1, then -1, then FFFFFFFF, and finally FFFFFFFFFF.
        /// </summary>
        public static string BinaryToHexadecimal(string number)
        {
            int sign;
            if (number.Length == 10)
            {
                sign = number[0] == '0' ? 1 : -1;
                number = number.Substring(1, 9);
            }
            else
                sign = 1;

            int temp = Convert.ToInt32(number, 2);
            if (sign < 0)
            {
                temp = 512 - temp;
                temp = ~temp + 1;
                return temp.ToString("X").PadLeft(10, 'F');
            }

            return temp.ToString("X");
        }

        /// <summary>
        /// Negative input is negated the same way. A negative int prints as 11 octal digits with a
        /// leading 3, which TrimStart removes before padding with 7. Example: 1000000000 gives
        /// -512, then 37777777000, then 7777777000.
        /// </summary>
        public static string BinaryToOctal(string number)
        {
            int sign;
            if (number.Length == 10)
            {
                sign = number[0] == '0' ? 1 : -1;
                number = number.Substring(1, 9);
            }
            else
                sign = 1;

            int temp = Convert.ToInt32(number, 2);
            if (sign < 0)
            {
                temp = 512 - temp;
                temp = ~temp + 1;
                string str = Convert.ToString(temp, 8);
                if (str.Length > 10)
                    str = str.TrimStart('0', '1', '2', '3', '4', '5', '6');
                return str.PadLeft(10, '7');
            }
            return Convert.ToString(temp, 8);
        }

        public static long HexadecimalToDecimal(string number)
        {
            // Ten hex digits with a top digit of 8 or more is a negative 40-bit value,
            // sign-extended with FFFFFF to 64 bits.
            if (number.Length == 10)
            {
                int firstNumber = Convert.ToInt32(number[0].ToString(), 16);
                if (firstNumber >= 8)
                    number = "FFFFFF" + number;
            }
            // A 16-digit string parses as 64-bit two's complement, so FFFFFFFFFF becomes
            // FFFFFFFFFFFFFFFF and then -1. Strings with fewer digits parse as positive values.
            return Convert.ToInt64(number, 16);
        }

        /// <summary>
        /// Accepts only -512 to 511, the 10-bit two's-complement range, before formatting with
        /// DecimalToBinary.
        /// </summary>
        public static string HexadecimalToBinary(string number)
        {
            long num = HexadecimalToDecimal(number);
            if (num < Math.Pow(2, 9) * -1 || num > Math.Pow(2, 9) - 1)
                throw new ArgumentOutOfRangeException("Binary number is invalid");

            return DecimalToBinary((short)num);
        }

        /// <summary>
        /// Limits the value to -2^29 through 2^29 - 1, the 30-bit range that ten octal digits show.
        /// </summary>
        public static string HexadecimalToOctal(string number)
        {
            long num = HexadecimalToDecimal(number);
            if (num < Math.Pow(2, 29) * -1 || num > Math.Pow(2, 29) - 1)
                throw new ArgumentOutOfRangeException("Binary number is invalid");

            return DecimalToOctal((int)num);
        }

        /// <summary>
        /// Ten octal digits hold 30 bits, and a top digit of 4 or more marks a negative value.
        /// Prefixing 3 supplies the two upper bits of a 32-bit int, so 7777777777 becomes
        /// 37777777777 and parses as -1.
        /// </summary>
        public static int OctalToDecimal(string number)
        {
            if (number.Length == 10)
            {
                int firstNumber = Convert.ToInt32(number[0].ToString(), 8);
                if (firstNumber >= 4)
                    number = "3" + number;
            }

            return Convert.ToInt32(number, 8);
        }

        /// <summary>
        /// Accepts only -512 to 511 before formatting as 10 binary digits.
        /// </summary>
        public static string OctalToBinary(string number)
        {
            long num = OctalToDecimal(number);
            if (num < Math.Pow(2, 9) * -1 || num > Math.Pow(2, 9) - 1)
                throw new ArgumentOutOfRangeException("Binary number is invalid");
            return DecimalToBinary((short)num);
        }

        /// <summary>
        /// Goes through OctalToDecimal's int, then DecimalToHexadecimal widens a negative value to
        /// 10 digits: 7777777777 gives -1, then FFFFFFFFFF.
        /// </summary>
        public static string OctalToHexadecimal(string number)
        {
            long num = OctalToDecimal(number);
            if (num < Math.Pow(2, 39) * -1 || num > Math.Pow(2, 39) - 1)
                throw new ArgumentOutOfRangeException("Binary number is invalid");

            return DecimalToHexadecimal(num);
        }

        /// <summary>
        /// Formats number with the format string from AMV.K, then converts that decimal digit
        /// string to base characterPlace through FormatNumber, which throws on any character that
        /// is not a letter or digit.
        /// </summary>
        public static string DecimalToText(double number, int characterPlace)
        {
            return FormatNumber(10, characterPlace, number.ToString(AMV.K(50967)));
        }

        public static double TextToDecimal(string number, int charPlace)
        {
            number = number.Trim().ToUpperInvariant();
            if (charPlace == 2)
            {
                if (number.Contains(".X"))
                {
                    Regex regex = new Regex(@"[010]+(\.[010]+)?X+");
                    number = regex.Replace(number, @"");
                }
            }
            else if (charPlace == 16 && number.Contains("X") || number.Contains(".x"))
            {
                Regex regex = new Regex(@"[0123456789ABCDEF]+(\.[0123456789ABCDEF]+)?X+");
                number = regex.Replace(number, @"");
            }

            return Convert.ToDouble(FormatNumber(charPlace, 10, number));
        }

        /// <summary>
        /// Converts a digit string between bases by long-hand arithmetic on little-endian arrays of
        /// baseTo digits: factor holds baseFrom^p and sum holds the running total, with a carry
        /// pass after every addition or multiplication. Digits 0-9 and letters A-Z or a-z map to
        /// 0-35. Other characters throw InvalidOperationException, and digits not below baseFrom
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        static string FormatNumber(int baseFrom, int baseTo, string input)
        {
            var currentBase = new
            {
                Length = input.Length,
                NumbersCheck = new Func<int, bool>(o => o >= baseFrom),

            };
            // The literal 0 and equal bases return the input untouched. Other all-zero input, such
            // as 00, produces an empty string.
            if (input == "0" || baseFrom == baseTo)
                return input;
            int[] number = new int[currentBase.Length];
            // Digits are stored reversed, so number[0] is the least significant.
            for (int i = currentBase.Length - 1, j = 0; i >= 0; i-- , j++)
                if (input[i] >= 48 && input[i] <= 57)
                    number[j] = input[i] - 48;
                else if (input[i] >= 65 && input[i] <= 90)
                    number[j] = 10 + (input[i] - 65);
                else if (input[i] >= 97 && input[i] <= 122)
                    number[j] = 10 + (input[i] - 97);
                else
                    throw new InvalidOperationException();
            var numbersCheck = number.Where(currentBase.NumbersCheck);
            if (numbersCheck.Count() > 0)
                throw new ArgumentOutOfRangeException();

            // Each source digit needs at most charsTotal target digits, so bits allows length
            // times that plus one. A carry out of the last cell is not kept, because the loop
            // breaks first.
            int charsTotal = (int)Math.Ceiling(Math.Log(baseFrom) / Math.Log(baseTo));
            int bits = 1 + currentBase.Length * charsTotal;
            int[] factor = new int[bits];
            int[] sum = new int[bits];

            factor[0] = 1;

            for (int p = 0; p < currentBase.Length; p++)
            {
                for (int i = 0; i < bits; i++)
                {

                    // Adds digit p times baseFrom^p into sum, then carries upward until the digit
                    // is below baseTo. Example, 255 from base 10 to 16: after the units and tens,
                    // sum is 7, 3 (55 = 3 * 16 + 7). Adding 2 times 100 (4, 6 in base 16) gives
                    // 15, 15, which prints as FF.
                    sum[i] += factor[i] * number[p];
                    int e = sum[i];
                    int c = 0;
                    int j = i;

                    do
                    {
                        c = e / baseTo;
                        sum[j++] = e - c * baseTo;
                        if (j >= bits)
                            break;

                        sum[j] += c;
                        e = sum[j];
                    } while (e >= baseTo);
                }

                // factor becomes baseFrom^(p+1) and is then normalised so each cell is below
                // baseTo again.
                for (int i = 0; i < bits; i++)
                    factor[i] *= baseFrom;

                for (int i = 0; i < bits; i++)
                {
                    int g = factor[i];
                    int c = 0;
                    int j = i;

                    do
                    {
                        c = g / baseTo;
                        factor[j++] = g - c * baseTo;
                        if (j >= bits)
                            break;

                        factor[j] += c;
                        g = factor[j];
                    } while (g >= baseTo);
                }
            }

            var eight = new StringBuilder();
            bool flag = false;
            // Reads from the most significant cell, skips leading zeros, and writes 0-9 or A-Z.
            for (int i = bits - 1; i >= 0; i--)
            {
                if (sum[i] != 0)
                    flag = true;

                if (flag)
                {
                    if (sum[i] < 10)
                        eight.Append((char)(sum[i] + 48));
                    else
                        eight.Append((char)(sum[i] + 65 - 10));
                }
            }

            return eight.ToString();
        }

        /// <summary>
        /// Evaluates pv * (1+r)^n + payment * (1 + r * type) * ((1+r)^n - 1) / r + fv, the balance
        /// whose root Rate searches for; at r = 0 it is pv + payment * n + fv. Any nonzero type
        /// means payment at the start of the period.
        /// </summary>
        static double GetRateFormula(double rate, double numPeriods, double payment, double pv, double fv, double type)
        {
            if (rate == 0)
                return pv + payment * numPeriods + fv;

            double f1 = Math.Pow(rate + 1.0, numPeriods);
            double f2 = type == 0 ? 1.0 : 1.0 + rate;
            return pv * f1 + payment * f2 * (f1 - 1) / rate + fv;
        }
    }


    /// <summary>
    /// Ordinary least-squares line fit, computed once in the constructor. With isExp the fit is
    /// made to ln(y), so Calculate returns exp(Slope * x + Intercept) and both properties stay in
    /// log space. The two-argument constructor fits with an intercept and no transform.
    /// </summary>
    sealed class LinearRegression
    {
        private double _coefficient;
        private double _constant;
        bool _isExponential;
        public LinearRegression(IList<double> xList, IList<double> yList)
            : this(xList, yList, false, true)
        {
        }

        public LinearRegression(IList<double> xList, IList<double> yList, bool isExp, bool needsConstant)
        {
            _isExponential = isExp;
            // The count comes from yList, so xList must have at least as many items.
            double n = yList.Count;
            // Calculate sums.
            double sx = 0.0, sy = 0.0, sxx = 0.0, sxy = 0.0;
            for (int i = 0; i < n; i++)
            {
                double x = xList[i],
                       y = isExp ? Math.Log(yList[i]) : yList[i];
                sx += x;
                sy += y;
                sxx += x * x;
                sxy += x * y;
            }
            // Calculate slope and intercept.
            if (needsConstant)
            {
                // Closed-form normal equations: for x {1, 2, 3} and y {2, 4, 6}, the sums are 6,
                // 12, 14 and 28 and the denominator is 3 * 14 - 36 = 6, giving intercept 0 and
                // slope 2. When all x are equal, the denominator is 0 up to rounding, and the
                // results are infinite or NaN rather than an exception.
                _constant = (-sx * sxy + sxx * sy) / (n * sxx - sx * sx);
                _coefficient = (-sx * sy + n * sxy) / (n * sxx - sx * sx);
                return;
            }
            else
            {
                // Without a constant the line passes through the origin, with slope Σxy / Σx².
                _coefficient = sxy / sxx;
                _constant = 0;
            }
        }

        public double Calculate(double x)
        {
            if (_isExponential)
                return Math.Exp(_coefficient * x + _constant);
            return _coefficient * x + _constant;
        }

        public double Slope { get { return _coefficient; } }
        public double Intercept { get { return _constant; } }
    }
}
