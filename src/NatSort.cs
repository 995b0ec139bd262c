/*
 * Natural order of strings: runs of digits compare by their value, so "COM2" comes before "COM10".
 */
using System;

namespace IXRIMEX
{
	public static class NatSort
	{
		/// <summary>
		/// Compares runs of digits by value and all other characters one by one without regard to
		/// case, so "COM2" sorts before "COM10". A null argument throws.
		/// </summary>
		public static int NatCompare(string a, string b)
		{
			int i = 0, j = 0;
			while (i < a.Length && j < b.Length) {
				if (char.IsDigit(a[i]) && char.IsDigit(b[j])) {
					int si = i, sj = j;
					while (i < a.Length && char.IsDigit(a[i])) i++;
					while (j < b.Length && char.IsDigit(b[j])) j++;
					string na = a.Substring(si, i - si).TrimStart('0');
					string nb = b.Substring(sj, j - sj).TrimStart('0');
					// A longer run without leading zeros is the larger number, and runs of equal
					// length compare digit by digit, so runs of any length work. For example, "10"
					// against "9" compares lengths 2 and 1, which gives a positive result. "007"
					// and "7" are equal.
					int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
					if (c != 0)
						return c;
				}
				else {
					int c = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
					if (c != 0)
						return c;
					i++;
					j++;
				}
			}
			// When one string runs out, the one with characters left sorts after it, so "COM"
			// comes before "COM1".
			return (a.Length - i).CompareTo(b.Length - j);
		}
	}
}
