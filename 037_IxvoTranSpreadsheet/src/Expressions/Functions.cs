using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Implements common mathemetical functions.
    /// </summary>
    internal static class Functions
    {
        /// <summary>
        /// Compute number % divided
        /// </summary>
        /// <param name="dividend"></param>
        /// <param name="divisor"></param>
        /// <returns></returns>
        public static double Mod(double dividend, double divisor)
        {
            // Result takes the sign of the divisor, as a worksheet MOD does, unlike the C# %
            // operator which follows the dividend. Example: Mod(-7, 3) gives 3 - 1 = 2.
            double result;
            if (divisor == 0)
                return double.NaN;

            if (dividend < 0)
            {
                if (divisor > 0)
                {
                    // Negative dividend with positive divisor: Mod(-7, 3) = 3 - (7 % 3) = 2. An
                    // exact multiple such as Mod(-6, 3) comes out as 0.
                    result = Math.Abs(dividend) % divisor;
                    result = result == 0 ? 0 : divisor - result;
                    return result;
                }
            }
            if (dividend > 0 && divisor < 0)
            {
                // Positive dividend with negative divisor: Mod(7, -3) = -3 + (7 % 3) = -2.
                result = dividend % Math.Abs(divisor);
                result = result == 0 ? 0 : divisor + result;
                return result;
            }
            // Same signs, or a zero dividend, already give the sign of the divisor with plain %.
            result = dividend % divisor;
            return result;
        }

        /// <summary>
        /// Returns the positive square root of the product of number and Pi.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Sqrtpi(double number)
        {
            return Math.Sqrt(number * Math.PI);
        }

        /// <summary>
        /// Rounds a number down to the nearest integer.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Int(double number)
        {
            return Math.Floor(number);
        }

        /// <summary>
        /// Rounds a number to the nearest multiple of significance.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="factor"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static double Ceiling(double number, double factor, int mode)
        {
            if (IsZero(factor))
                return double.NaN;
            if (IsZero(number))
                return number;

            // Number and factor must share a sign, otherwise the result is NaN. The zero checks
            // come first, so a zero number returns before this test.
            if (Math.Sign(number) != Math.Sign(factor))
                return double.NaN;

            // One step is added to the floored quotient only when the quotient has a fractional
            // part, and in mode 0 only for a positive number. Example: 2.5 with factor 1 gives
            // (2 + 1) * 1 = 3, while 2 stays 2; -2.5 with factor -1 gives -2 in mode 0 and -3 in
            // any other mode.
            double quotient = number / factor;
            bool addStep = quotient - Int(quotient) > 0 && (mode != 0 || number > 0);
            return (Int(quotient) + (addStep ? 1 : 0)) * factor;
        }

        /// <summary>
        /// Rounds a number down, toward zero.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="factor"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static double Floor(double number, double factor, int mode)
        {
            if (IsZero(factor))
                return double.NaN;
            if (IsZero(number))
                return number;

            if (Math.Sign(number) != Math.Sign(factor))
                return double.NaN;

            if (mode == 0)
            {
                // Mode 0 moves negative numbers with a fractional quotient one step by adding 1
                // to the floored quotient. Example: -2.5 with factor -1 gives Int(2.5) + 1 = 3,
                // times -1 = -3.
                return (Int(number / factor) - (number < 0 && (number / factor - Int(number / factor)) > 0 ? -1 : 0)) * factor;
            }
            else
            {
                return Int(number / factor) * factor;
            }
        }

        public static long Gcd(long a, long b)
        {
            // Euclid's algorithm, one recursion per step. Gcd(x, 0) returns x, and the sign of the
            // result follows the inputs.
            return b != 0 ? Gcd(b, a % b) : a;
        }

        public static long Lcm(long a, long b)
        {
            // The division is done before the multiplication to keep the intermediate value small.
            // Example: Lcm(4, 6) = (4 / 2) * 6 = 12. Gcd(0, 0) is 0, so dividing by it throws.
            return (a / Gcd(a, b)) * b;
        }

        /// <summary>
        /// Truncates a number to an integer by removing the decimal, or fractional, part of the number.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Trunc(double number)
        {
            return Trunc(number, 0);
        }

        /// <summary>
        /// Truncates a number to an integer by removing the decimal, or fractional, part of the number.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double Trunc(double number, int digits)
        {
            double mult;

            // Negative digits truncate to the left of the decimal point. Example: Trunc(1234.5,
            // -2) = Truncate(12.345) * 100 = 1200.
            if (digits < 0)
            {
                mult = Math.Pow(10, -digits);
                return Math.Truncate(number / mult) * mult;
            }
            else
            {
                mult = Math.Pow(10, digits);
                // Example: Trunc(3.789, 2) = Truncate(378.9) / 100 = 3.78.
                return Math.Truncate(number * mult) / mult;
            }
        }

        /// <summary>
        /// Returns the median of the given numbers.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double Median(IEnumerable<double> list)
        {
            // An empty sequence returns 0, not an error. The input may be enumerated more than
            // once.
            var count = list.Count();
            if (count == 0)
                return 0;

            var sortedList = list
                .OrderBy(a => a);

            // An even count averages the two middle values. Example: {1, 2, 3, 4} gives (3 + 2) /
            // 2 = 2.5.
            if (count % 2 == 0)
                return (sortedList.ElementAt(count / 2) + sortedList.ElementAt(count / 2 - 1)) / 2;
            return sortedList.ElementAt(count / 2);
        }

        public static double Mround(double number, double multiple)
        {
            // The sign test runs before the zero test. A positive number with a zero multiple has
            // different signs, so it returns NaN rather than 0.
            if (Math.Sign(number) != Math.Sign(multiple))
                return double.NaN;

            if (IsZero(multiple))
                return 0;

            // Rounding is done on number / multiple. Example: Mround(7, 2) gives Round(3.5) = 4,
            // times 2 = 8. Math.Round uses banker's rounding, so a midpoint can round to the even
            // side.
            var m = 1 / multiple;

            return Math.Round(number * m) / m;
        }

        /// <summary>
        /// Factorial
        /// </summary>
        /// <param name="number"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public static double Fact(double number, long step)
        {
            if (number < 0)
                return double.NaN;

            number = Functions.Trunc(number);
            if (IsZero(number))
                return 1;

            // Starts from the truncated number, then multiplies by number - step, number - 2*step
            // and so on, while each factor is still at least 1. Example: Fact(7, 2) = 7*5*3*1 =
            // 105.
            var result = number;

            while (number > 0)
            {
                number -= step;

                // Factors below 1 are skipped. A fractional input such as 5.5 is truncated first,
                // so it uses 4, 3 and 2 as factors.
                if (number >= 1)
                    result *= number;
            }

            return result;
        }

        private static double[] factorials = null;

        /// <summary>
        /// The table is built once, on first use. 170! is the largest factorial a double can hold,
        /// so n of 171 or more returns infinity. The fraction is truncated toward zero before the
        /// lookup.
        /// </summary>
        public static double FactFast(double number, long step)
        {
            if (step != 1)
                return Fact(number, step);

            if (factorials == null)
            {
                // The table is filled before it is published, so another thread sees either
                // no table or a full one.
                double[] table = new double[171];
                table[0] = 1;
                for (int i = 1; i < table.Length; i++)
                    table[i] = table[i - 1] * i;
                factorials = table;
            }

            int n = (int)number;
            // A number between -1 and 0 truncates to 0, so this check passes it and the next line
            // returns 1.
            if (n < 0)
                return double.NaN;
            if (n == 0)
                return 1;

            if (n >= factorials.Length)
                return double.PositiveInfinity;

            return factorials[n];
        }

        /// <summary>
        /// Returns the number of permutations for a given number of objects.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Permut(double number, long k)
        {
            if (number < 0 || k < 0 || number < k)
                return double.NaN;
            // n! / (n-k)!. Example: Permut(5, 2) = 120 / 6 = 20.
            return FactFast(number, 1) / FactFast(number - k, 1);
        }

        /// <summary>
        /// Returns the number of combinations for a given number of items.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Combin(double number, long k)
        {
            if (number < 0 || k < 0 || number < k)
                return double.NaN;
            // n! / (k! (n-k)!). Example: Combin(5, 2) = 120 / (2 * 6) = 10.
            return FactFast(number, 1) / (FactFast(k, 1) * FactFast(number - k, 1));
        }

        /// <summary>
        /// Returns the integer portion of a division
        /// </summary>
        /// <param name="numerator"></param>
        /// <param name="deniminator"></param>
        /// <returns></returns>
        public static double Quotient(double numerator, double denominator)
        {
            // Truncates toward zero. Example: Quotient(-7, 2) = -3. A zero denominator gives an
            // infinity or NaN rather than an exception.
            return Trunc(numerator / denominator);
        }

        /// <summary>
        /// One shared generator for the whole class. System.Random is not thread-safe.
        /// </summary>
        private static Random random = new Random(DateTime.Now.Millisecond);


        /// <summary>
        /// Returns a random decimal number between 0 and 1.
        /// </summary>
        /// <returns></returns>
        public static double Rand()
        {
            return random.NextDouble();
        }

        /// <summary>
        /// Returns a random integer number between the numbers you specify.
        /// </summary>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        public static int RandBetween(int bottom, int top)
        {
            // Both ends are inclusive. Example: (1, 6) calls Next(6) + 1, giving 1 to 6. If top <
            // bottom, Next gets a negative count and throws.
            return random.Next(top - bottom + 1) + bottom;
        }

        /// <summary>
        /// Returns the inverse hyperbolic cosine of a number.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Acosh(double number)
        {
            if (number < 1) return double.NaN;
            // ln(x + sqrt(x^2 - 1)). Inputs below 1 have no real result.
            return Math.Log(number + Math.Sqrt(number * number - 1));
        }

        /// <summary>
        /// Returns the inverse hyperbolic sine of a number.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Asinh(double number)
        {
            return Math.Log(number + Math.Sqrt(number * number + 1));
        }

        /// <summary>
        /// Returns the inverse hyperbolic tangent of a number.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Atanh(double number)
        {
            if (number <= -1 || number >= 1) 
                return double.NaN;
            // ½·ln((1+x)/(1-x)), defined only on the open interval (-1, 1).
            return Math.Log((1 + number) / (1 - number)) / 2;
        }

        /// <summary>
        /// Converts radians into degrees.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Degrees(double value)
        {
            return value * 180 / Math.PI;
        }

        /// <summary>
        /// Converts degrees to radians.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Radians(double value)
        {
            return value * Math.PI / 180;
        }

        /// <summary>
        /// Returns number rounded up to the nearest even integer.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Even(double number)
        {
            double temp = number;
            temp = Math.Ceiling(Math.Abs(temp)) * Math.Sign(temp);
            // After rounding away from zero, an odd value steps one further from zero. Example:
            // 2.1 goes to 3, then to 4. Zero stays 0.
            if (!IsZero(temp % 2))
                temp += Math.Sign(number);

            return temp;
        }

        /// <summary>
        /// Returns number rounded up to the nearest odd integer. 
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static double Odd(double number)
        {
            double temp = number;
            temp = Math.Ceiling(Math.Abs(temp)) * Math.Sign(temp);
            // Zero counts as even, so Odd(0) becomes 0 + Sign(0) = 0.
            if (Util.IsZero(temp % 2))
                temp += Math.Sign(number);

            return temp;
        }

        /// <summary>
        /// Returns the natural logarithm of a number
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Ln(double value)
        {
            return Math.Log(value, Math.E);
        }

        /// <summary>
        /// Rounds half up depending on the sign
        /// </summary>
        /// <param name="number"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double Round(double number, int digits)
        {
            if (digits < 0)
            {
                double mult = Math.Pow(10, -digits);
                // Negative digits round to tens, hundreds and so on, with halves moving away from
                // zero. Example: Round(1250, -2) = Round(12.5) * 100 = 1300.
                return Math.Round(number / mult, MidpointRounding.AwayFromZero) * mult;
            }
            else
            {
                return Math.Round(number, digits, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Rounds a number up, to the next digit.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double RoundUp(double number, int digits)
        {
            double mult = Math.Pow(10, digits);

            // Rounds away from zero. Example: RoundUp(-1.21, 1) = Floor(-12.1) / 10 = -1.3.
            if (number < 0)
                return Math.Floor(number * mult) / mult;
            return Math.Ceiling(number * mult) / mult;
        }

        /// <summary>
        /// Rounds a number down, to the next digit.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double RoundDown(double number, int digits)
        {
            double mult = Math.Pow(10, digits);
            // Rounds toward zero. Example: RoundDown(-1.29, 1) = Ceiling(-12.9) / 10 = -1.2.
            if (number < 0)
                return Math.Ceiling(number * mult) / mult;

            return Math.Floor(number * mult) / mult;
        }

        /// <summary>
        /// Test whether the two specivied numbers are equal
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static double Delta(double x, double y)
        {
            return IsZero(Math.Abs(x - y)) ? 1 : 0;
        }

        private static bool IsZero(double value)
        {
            // Tolerance used for every zero and equality test in this class.
            return Math.Abs(value) < 1.1102230246251567e-15;
        }

        /// <summary>
        /// Net present value of the discounted future cash flows
        /// </summary>
        /// <param name="rate"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double Npv(double rate, IList<double> values)
        {
            double total = 0.0;
            // The first value is discounted by one full period. Example: rate 0.1 and {110} gives
            // 110 / 1.1 = 100.
            for (int i = 1; i <= values.Count(); i++)
            {
                double val = values[i - 1];
                total += val / Math.Pow(1 + rate, i);
            }
            return total;
        }

        /// <summary>
        /// Calculate the interest rate based on a cash flow
        /// </summary>
        /// <param name="nper"></param>
        /// <param name="payment"></param>
        /// <param name="pv"></param>
        /// <param name="fv"></param>
        /// <param name="type"></param>
        /// <param name="guess"></param>
        /// <param name="precision"></param>
        /// <param name="max_iterations"></param>
        /// <returns></returns>
        public static double Rate(double nper, double payment, double pv, double fv, double type, double guess, double precision, int max_iterations)
        {
            double y0, y1, y, x0, x1;

            x0 = guess;
            // Secant method on func. The second starting point doubles the guess when f(guess) is
            // at most 0 and halves it otherwise.
            y0 = func(x0, nper, payment, pv, fv, type);

            x1 = y0 <= 0 ? x0 * 2 : x0 / 2;
            y1 = func(x1, nper, payment, pv, fv, type);

            y = 0;

            int iterationsCount = 0;
            do
            {
                // Equal function values would divide by zero in the secant step, so x0 is nudged
                // by precision first. It throws if the values still match.
                if (y1 == y0)
                {
                    if (x1 > x0)
                        x0 -= precision;
                    else
                        x0 -= -precision;

                    y0 = func(x0, nper, payment, pv, fv, type);
                    if (y1 == y0)
                        throw new DivideByZeroException();
                }

                // Secant step: where the line through (x0, y0) and (x1, y1) crosses zero.
                y = x1 - (x1 - x0) * y1 / (y1 - y0);

                double fy = func(y, nper, payment, pv, fv, type);
                if (Math.Abs(fy) < precision)
                    return y;

                y0 = y1;
                y1 = fy;
                x0 = x1;
                x1 = y;

                iterationsCount++;
            }
            while (iterationsCount <= max_iterations);

            // Throws instead of returning a value when there is no convergence within
            // max_iterations + 1 rounds.
            throw new Exception("Max iterations reached!");
        }

        private static double func(double rate, double nper, double payment, double pv, double fv, double type) // simplified formula
        {
            // At rate 0 the compound terms reduce to a plain sum, which avoids dividing by rate.
            if (rate == 0)
                return pv + payment * nper + fv;

            double func1 = Math.Pow(rate + 1, nper);
            // Type 0 means payments at period end. Any other value means payments at period start,
            // which adds one period of interest to each payment.
            double func2 = type == 0 ? 1 : 1 + rate;
            return pv * func1 + payment * func2 * (func1 - 1) / rate + fv;
        }

        /// <summary>
        /// Calculates the interest rate per period of an annuity.
        /// </summary>
        /// <param name="nper"></param>
        /// <param name="payment"></param>
        /// <param name="pv"></param>
        /// <param name="fv"></param>
        /// <param name="type"></param>
        /// <param name="guess"></param>
        /// <param name="precision"></param>
        /// <param name="max_iterations"></param>
        /// <returns></returns>
        public static double Rate1(double nper, double payment, double pv, double fv, double type, double guess, double precision, int max_iterations)
        {
            // Any type below 1 is treated as end of period, and any other value as start of
            // period.
            if (type < 1)
                type = 0;
            else
                type = 1;
            var iterationCount = 0;
            var rate = guess;
            double result;
            double temp = 0;
            double productTest;
            // Near rate 0 a first-order form is used in place of the exact one, to avoid dividing
            // by a tiny rate.
            if (Math.Abs(rate) < precision)
                result = pv * (1 + nper * rate) + payment * (1 + rate * type) * nper + fv;
            else
            {
                temp = Math.Exp(nper * Math.Log(1 + rate));
                result = pv * temp + payment * (1 / rate + type) * (temp - 1) + fv;
            }
            // y0 is the balance at rate 0 and y1 the balance at the guess, giving the two starting
            // secant points x0 = 0 and x1 = guess.
            double y0 = pv + payment * nper + fv;
            double y1 = result;
            double x0 = 0;
            double x1 = rate;

            do
            {
                // Secant update, written as a weighted combination of the two previous points.
                rate = (y1 * x0 - y0 * x1) / (y1 - y0);
                x0 = x1;
                x1 = rate;
                // When total payments exceed pv - fv, the next point is forced non-negative.
                if (nper * Math.Abs(payment) > pv - fv)
                {
                    x1 = Math.Abs(x1);
                }
                if (Math.Abs(rate) < precision)
                    result = pv * (1 + nper * rate) + payment * (1 + rate * type) * nper + fv;
                else
                {
                    temp = Math.Exp(nper * Math.Log(1 + rate));
                    result = pv * temp + payment * (1 / rate + type) * (temp - 1) + fv;
                }
                y0 = y1;
                y1 = result;
                ++iterationCount;
                productTest = Math.Abs(y0 - y1);
            } while (productTest > precision && iterationCount < max_iterations);
            return rate;
        }

        /// <summary>
        /// Calculates the number of periods for an investment, based on periodic, constant
        /// payments and a constant intesrest rate.
        /// </summary>
        /// <param name="rate"></param>
        /// <param name="payment"></param>
        /// <param name="pv"></param>
        /// <param name="fv"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static double Nper(double rate, double payment, double pv, double fv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            // Solves the annuity equation for n: log((pmt(1+r·t)/r - fv) / (pv + pmt(1+r·t)/r)) /
            // log(1+r). At rate 0 it becomes -(pv + fv) / pmt.
            if (!IsZero(rate))
                return Math.Log((payment * (1 + rate * type) / rate - fv) / (pv + payment * (1 + rate * type) / rate)) / Math.Log(1 + rate);
            return (-pv - fv) / payment;
        }

        /// <summary>
        /// Returns the payment for a loan based on constant payments and a constant interest rate.
        /// </summary>
        /// <param name="rate"></param>
        /// <param name="nper"></param>
        /// <param name="pv"></param>
        /// <param name="fv"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static double Pmt(double rate, double nper, double pv, double fv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            // Uses the sign convention where money paid out is negative. Example: rate 0, nper 10,
            // pv 1000 gives -100 per period.
            if (!IsZero(rate))
                return (-fv - pv * Math.Pow(1 + rate, nper)) / (1 + rate * type) / ((Math.Pow((1 + rate), nper) - 1) / rate);
            else
                return (-pv - fv) / nper;
        }

        /// <summary>
        /// Returns the present value of an investment. The present value is the total amount that a series of
        /// future payments is worth now.
        /// </summary>
        /// <param name="rate"></param>
        /// <param name="nper"></param>
        /// <param name="payment"></param>
        /// <param name="fv"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static double Pv(double rate, double nper, double payment, double fv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            // Example at rate 0: nper 10, payment -100, fv 0 gives 1000.
            if (!IsZero(rate))
                return (-payment * (1 + rate * type) * ((Math.Pow(1 + rate, nper) - 1) / rate) - fv) / Math.Pow(1 + rate, nper);
            else
                return -fv - payment * nper;
        }

        /// <summary>
        /// Returns the future value based on periodic, constant payments and a constant interest rate.
        /// </summary>
        /// <param name="rate"></param>
        /// <param name="nper"></param>
        /// <param name="payment"></param>
        /// <param name="pv"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static double Fv(double rate, double nper, double payment, double pv, double type)
        {
            if (type < 1)
                type = 0;
            else
                type = 1;

            // Example: rate 0.1, nper 2, payment 0, pv -100 gives 100 * 1.21 = 121.
            if (!IsZero(rate))
                return -pv * Math.Pow(rate + 1, nper) -
                    payment * (rate * type + 1) * (Math.Pow(rate + 1, nper) - 1) / rate;
            else
                return -pv - payment * nper;
        }

        /// <summary>
        /// Returns the depreciation of an asset for a specifiec period using the double-declining balance.
        /// </summary>
        /// <param name="cost"></param>
        /// <param name="salvage"></param>
        /// <param name="life"></param>
        /// <param name="period"></param>
        /// <param name="factor"></param>
        /// <returns></returns>
        public static double Ddb(double cost, double salvage, double life, double period, double factor)
        {
            // The rounded value is computed and thrown away, so this line has no effect on the
            // result.
            Round(1 - Math.Pow(salvage / cost, 1 / life), 3);
            double pdep = 0;
            double depr = 0;
            for (var i = 1; i <= period; i++)
            {
                // Each period takes factor/life of the remaining book value, capped so the total
                // never falls below salvage. Example: cost 1000, salvage 100, life 5, factor 2
                // gives 400 in period 1 and 240 in period 2.
                depr = Math.Min((cost - pdep) * (factor / life), (cost - salvage - pdep));
                pdep += depr;
            }
            return depr;
        }

        /// <summary>
        /// Returns the depreciation of an asset for a specified period using the fixed-declining balance method. 
        /// </summary>
        /// <param name="cost"></param>
        /// <param name="salvage"></param>
        /// <param name="life"></param>
        /// <param name="period"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static double Db(double cost, double salvage, double life, double period, double month)
        {
            // Fixed rate 1 - (salvage/cost)^(1/life), rounded to 3 digits. Example: cost 1000,
            // salvage 100, life 10 gives 0.206.
            double rate = 1 - Math.Pow(salvage / cost, 1 / life);
            rate = Round(rate, 3);
            double depr_total = 0;
            double depr = 0;
            for (var i = 1; i <= period; i++)
            {
                if (i == 1)
                {
                    // The first year covers only `month` months, and the year after `life` covers
                    // the remaining 12 - month months.
                    depr = cost * rate * month / 12;
                }
                else if (i == life + 1)
                {
                    depr = (cost - depr_total) * rate * (12 - month) / 12;
                }
                else
                {
                    depr = (cost - depr_total) * rate;
                }
                depr_total += depr;
            }
            return depr;
        }

        /// <summary>
        /// Estimates standard deviation based on a sample.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double Stdev(IList<double> values)
        {
            // Average throws on an empty list before the count check is reached. Non-nullable
            // Average never returns null.
            double? average = values.Average();
            if (average != null)
            {
                if (values.Count > 1)
                {
                    double sum = 0;
                    foreach (double value in values)
                    {
                        sum += Math.Pow(value - average.Value, 2);
                    }
                    // Sample deviation divides by n - 1. Example: {2, 4} gives sqrt(2 / 1) ≈
                    // 1.414.
                    return Math.Sqrt(sum / (values.Count - 1));
                }
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Calculates standard deviation based on the entire population given as arguments.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double Stdevp(IList<double> values)
        {
            double? average = values.Average();
            if (average != null)
            {
                if (values.Count > 0)
                {
                    double sum = 0;
                    foreach (double value in values)
                    {
                        sum += Math.Pow(value - average.Value, 2);
                    }
                    // Population deviation divides by n. Example: {2, 4} gives sqrt(2 / 2) = 1.
                    return Math.Sqrt(sum / values.Count);
                }
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Estimates variance based on a sample.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double Var(IList<double> values)
        {
            if (values.Count > 1)
            {
                double numerator = 0.0, denominator = 0.0;
                foreach (double value in values)
                {
                    // Here "numerator" is the sum of squares and "denominator" the plain sum, used
                    // as (n·Σx² - (Σx)²) / (n(n-1)). Example: {2, 4} gives (2·20 - 36) / 2 = 2.
                    numerator += value * value;
                    denominator += value;
                }

                numerator *= values.Count;
                denominator *= denominator;

                return (numerator - denominator) / (values.Count * (values.Count - 1));
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Calculates variance based on the entire population. 
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double Varp(IList<double> values)
        {
            if (values.Count > 0)
            {
                double numerator = 0.0, denominator = 0.0;
                foreach (double value in values)
                {
                    numerator += value * value;
                    denominator += value;
                }

                numerator *= values.Count;
                denominator *= denominator;

                // Population form: (n·Σx² - (Σx)²) / n². Example: {2, 4} gives 4 / 4 = 1.
                return (numerator - denominator) / (values.Count * values.Count);
            }
            throw new DivideByZeroException();
        }

        /// <summary>
        /// Converts a decimal number to binary format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Dec2Bin(short num)
        {
            // Negative shorts print as 16-bit two's complement, so only the low 10 bits are kept.
            // That gives a 10-digit signed form covering -512..511.
            string str = Convert.ToString(num, 2);
            if (str.Length == 16)
                return str.Substring(6, 10);
            return str;
        }

        /// <summary>
        /// Converts a decimal number to hexadecimal format. 
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Dec2Hex(long num)
        {
            // Negative longs print as 16 hex digits, and only the last 10 (40 bits) are kept.
            string str = Convert.ToString(num, 16).ToUpper();
            if (str.Length == 16)
                return str.Substring(6, 10);
            return str;
        }

        /// <summary>
        /// Converts a decimal number to octal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Dec2Oct(Int32 num)
        {
            // A negative int prints as 11 octal digits, and the last 10 (30 bits) are kept.
            string str = Convert.ToString(num, 8);
            if (str.Length == 11)
                return str.Substring(1, 10);
            return str;
        }

        /// <summary>
        /// Converts a binary number to decimal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static short Bin2Dec(string num)
        {
            short result = 0;
            int sign;
            // A 10-digit input is treated as signed: the first bit is the sign and the other 9
            // bits are the value. Example: "1111111111" gives -(512 - 511) = -1.
            if (num.Length == 10)
            {
                sign = num[0] == '0' ? 1 : -1;
                num = num.Substring(1, 9);
            }
            else sign = 1;

            for (int i = 0; i < num.Length; i++)
                if (num[num.Length - i - 1] != '0')
                    result += (short)Math.Pow(2, i);

            // For a negative input, result holds the low 9 bits. Subtracting it from 512 gives the
            // magnitude.
            return (short)(sign > 0 ? result : sign * (512 - result));
        }

        /// <summary>
        /// Converts a binary number to hexadecimal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Bin2Hex(string num)
        {
            int sign;
            if (num.Length == 10)
            {
                sign = num[0] == '0' ? 1 : -1;
                num = num.Substring(1, 9);
            }
            else sign = 1;
            int result = Convert.ToInt32(num, 2);

            if (sign < 0)
            {
                // 512 - result is the magnitude, and ~x + 1 negates it into 32-bit two's
                // complement. Padding with F extends the sign to 10 hex digits. Example:
                // "1111111111" gives "FFFFFFFFFF".
                result = 512 - result;
                result = ~result + 1;
                return result.ToString("X").PadLeft(10, 'F');
            }
            else
                return result.ToString("X");
        }

        /// <summary>
        /// Converts a binary number to octal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Bin2Oct(string num)
        {
            int sign;
            if (num.Length == 10)
            {
                sign = num[0] == '0' ? 1 : -1;
                num = num.Substring(1, 9);
            }
            else sign = 1;
            int result = Convert.ToInt32(num, 2);
            if (sign < 0)
            {
                result = 512 - result;
                result = ~result + 1;
                var temp = Convert.ToString(result, 8);

                // Strips the extra leading octal digits from the 32-bit form, so the 7-padding
                // yields a 10-digit (30-bit) two's complement.
                if (temp.Length > 10) temp = temp.TrimStart('0', '1', '2', '3', '4', '5', '6');
                return temp.PadLeft(10, '7');
            }
            else
                return Convert.ToString(result, 8);
        }

        /// <summary>
        /// Converts a hexadecimal number to decimal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static long Hex2Dec(string num)
        {
            // A 10-digit value with the top bit set is negative in 40 bits. Prefixing six F digits
            // makes the 16-digit string sign-extend when parsed as Int64.
            if (num.Length == 10) if (Convert.ToInt32(num[0].ToString(), 16) >= 8) num = "FFFFFF" + num;
            return Convert.ToInt64(num, 16);
        }

        /// <summary>
        /// Converts a hexadecimal number to binary format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Hex2Bin(string num)
        {
            long number = Hex2Dec(num);
            // The result must fit the 10-bit signed range of Dec2Bin.
            if (number < Math.Pow(2, 9) * -1 || number > Math.Pow(2, 9) - 1)
                throw new ArgumentOutOfRangeException("Number must be between -512 to 511");

            return Dec2Bin((short)number);
        }

        /// <summary>
        /// Converts a hexadecimal number to octal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Hex2Oct(string num)
        {
            long number = Hex2Dec(num);
            if (number < Math.Pow(2, 29) * -1 || number > Math.Pow(2, 29) - 1)
                throw new ArgumentOutOfRangeException("Number must be between -536870912 to 536870911");

            return Dec2Oct((Int32)number);
        }

        /// <summary>
        /// Converts an octal number to decimal format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static Int32 Oct2Dec(string num)
        {
            // A 10-digit octal value whose lead digit is 4 or more is negative in 30 bits. The 3
            // prefix extends it to 32 bits for Int32 parsing.
            if (num.Length == 10) if (Convert.ToInt32(num[0].ToString(), 8) >= 4) num = "3" + num;
            return Convert.ToInt32(num, 8);
        }

        /// <summary>
        /// Converts an octal number to binary format.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Oct2Bin(string num)
        {
            long number = Oct2Dec(num);
            if (number < Math.Pow(2, 9) * -1 || number > Math.Pow(2, 9) - 1)
                throw new ArgumentOutOfRangeException("Number must be between -512 to 511");

            return Dec2Bin((short)number);
        }

        /// <summary>
        /// Converts an octal number to hexadecimal format. 
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string Oct2Hex(string num)
        {
            long number = Oct2Dec(num);
            if (number < Math.Pow(2, 39) * -1 || number > Math.Pow(2, 39) - 1)
                throw new ArgumentOutOfRangeException("Number must be between -549755813888 to 549755813887");

            return Dec2Hex(number);
        }

        /// <summary>
        /// Converts the decimal number into a representaion at the given radix.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="radix"></param>
        /// <returns></returns>
        public static string Base(double x, int radix)
        {
            // The double is printed with no decimals (rounded) before the digits are converted, so
            // any fraction is lost.
            return ChangeRadix(10, radix, x.ToString("F0"));
        }

        /// <summary>
        /// Converts a number from one radix to decimal.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="radix"></param>
        /// <returns></returns>
        public static double Decimal(string x, int radix)
        {
            x = x.Trim().ToUpperInvariant();
            // Strips everything up to and including a "B" for radix 2, or an "X" or "0X" prefix,
            // so prefixed literals are accepted.
            if (radix == 2 && x.Contains("B"))
            {
                var r = new Regex("(.*)B");
                x = r.Replace(x, "");
            }
            else if ((radix == 16 && x.Contains("X")) || x.Contains("0X"))
            {
                var r = new Regex("(.*)(X|0X)");
                x = r.Replace(x, "");
            }
            return Convert.ToDouble(ChangeRadix(radix, 10, x));
        }

        /// <summary>
        /// Returns a string representing a number in some radix
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ChangeRadix(int from, int to, string value)
        {
            // Empty input, or the same radix on both sides, is returned unchanged, without the
            // digit validation below.
            if (value == "" || from == to)
                return value;

            var fromDigitLength = value.Length;
            var valDigits = new int[fromDigitLength];

            int i = fromDigitLength - 1;
            int index = 0;
            while (i >= 0)
            {
                // Digits are stored least significant first. Letters count as 10 and up in either
                // case, and any other character throws.
                if (value[i] >= '0' && value[i] <= '9')
                    valDigits[index] = value[i] - 48;
                else if (value[i] >= 'A' && value[i] <= 'Z')
                    valDigits[index] = 10 + (value[i] - 65);
                else if (value[i] >= 'a' && value[i] <= 'z')
                    valDigits[index] = 10 + (value[i] - 97);
                else
                    throw new InvalidOperationException();

                i--;
                index++;
            }

            // Any digit not valid in the source radix is rejected.
            if (valDigits.Where(y => y >= from).Count() > 0)
                throw new ArgumentOutOfRangeException();

            // Sizes the output as enough digits in the target radix per source digit, plus one
            // spare. Example: 10 to 2 gives ceil(3.32) = 4 per digit.
            int toDigitLength = (int)Math.Ceiling(Math.Log(from) / Math.Log(to));
            var fromMulTemp = 1 + fromDigitLength * toDigitLength;

            var fromMul = new int[fromMulTemp];
            var toAns = new int[fromMulTemp];
            fromMul[0] = 1;

            // Both arrays hold numbers in the target radix, least significant first. toAns builds
            // up the sum of digit × current power, and fromMul holds from^j in the target radix.
            for (int j = 0; j < fromDigitLength; j++)
            {
                for (int k = 0; k < fromMulTemp; k++)
                {
                    toAns[k] += fromMul[k] * valDigits[j];

                    int tmp = toAns[k];
                    int carry = 0;
                    // Carry pass: keeps the digit at g below `to` and pushes the overflow upward
                    // until no carry is left or the array ends.
                    for (int g = k; ; )
                    {
                        carry = tmp / to;
                        toAns[g++] = tmp - carry * to;
                        if (g >= fromMulTemp)
                            break;
                        toAns[g] += carry;
                        tmp = toAns[g];

                        if (tmp < to)
                            break;
                    }
                }
                // Advances fromMul to the next power of the source radix, then normalizes its
                // carries the same way.
                for (int k = 0; k < fromMulTemp; k++)
                    fromMul[k] = fromMul[k] * from;

                for (int k = 0; k < fromMulTemp; k++)
                {
                    var tmp1 = fromMul[k];
                    int carry = 0;
                    for (int g = k; ; )
                    {
                        carry = tmp1 / to;
                        fromMul[g++] = tmp1 - carry * to;
                        if (g >= fromMulTemp)
                            break;
                        fromMul[g] += carry;
                        tmp1 = fromMul[g];

                        if (tmp1 < to)
                            break;
                    }
                }
            }

            StringBuilder s = new StringBuilder();
            bool bZero = false;
            // Leading zeros are skipped. An input of all zeros gives a single 0.
            for (int j = fromMulTemp - 1; j >= 0; j--)
            {
                if (toAns[j] != 0)
                    bZero = true;
                if (bZero)
                {
                    if (toAns[j] < 10)
                        s.Append((char)(toAns[j] + 48));
                    else
                        s.Append((char)(toAns[j] + 65 - 0xA));
                }
            }
            return s.Length == 0 ? "0" : s.ToString();
        }
    }
}
