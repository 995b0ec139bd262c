/*
 * Stands in for Fraction2.Fraction, a fraction type of an outside library that no package serves.
 * Only what PhotoTag.cs calls is here: the (numerator, denominator) constructor and ToString,
 * which gives the reduced fraction, e.g. 4000 x 3000 -> "4/3". A zero denominator does not throw
 * (the caller builds the fraction before it checks the sizes): (5, 0) prints "1/0", (0, 0) "0/0".
 */
using System;

namespace Fraction2
{
	public struct Fraction
	{
		private readonly long num;
		private readonly long den;

		public Fraction(long numerator, long denominator)
		{
			long g = Gcd(Math.Abs(numerator), Math.Abs(denominator));
			if (g == 0)
				g = 1;
			if (denominator < 0)
				g = -g;
			num = numerator / g;
			den = denominator / g;
		}

		private static long Gcd(long a, long b)
		{
			while (b != 0)
			{
				long t = a % b;
				a = b;
				b = t;
			}
			return a;
		}

		public override string ToString()
		{
			return num + "/" + den;
		}
	}
}
