/*
 * Provides immutable two- and three-value structs with value equality, plus a static Tuples class
 * whose generic factory methods let the compiler infer the type arguments, and a lazy Zip that
 * pairs two sequences element by element. Inside this namespace the name Tuple resolves to these
 * structs, not to System.Tuple.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX
{
  /// <summary>
  /// The fields are readonly and set only by the constructor, so a value never changes after
  /// creation; a default-constructed struct holds default(T1) and default(T2).
  /// </summary>
  public struct Tuple<T1, T2>
  {
    private readonly T1 _value1;
    private readonly T2 _value2;

    public T1 Value1
    {
      get { return _value1; }
    }

    public T2 Value2
    {
      get { return _value2; }
    }

    public Tuple (T1 value1, T2 value2)
    {
      _value1 = value1;
      _value2 = value2;
    }

    /// <summary>
    /// Compares a boxed value: any other type, including a Tuple with different type arguments, is
    /// unequal, and Value2 is compared only after Value1 has matched.
    /// </summary>
    public override bool Equals (object obj)
    {
      if (obj == null || !(obj is Tuple<T1, T2>))
        return false;

      var value = (Tuple<T1, T2>)obj;
      return EqualityComparer<T1>.Default.Equals (Value1, value.Value1) ? EqualityComparer<T2>.Default.Equals (Value2, value.Value2) : false;
    }

    /// <summary>
    /// XOR of the element hashes: (1,2) and (2,1) both hash to 3, and (1,1) and (2,2) both hash to
    /// 0, so equal hashes do not imply equal tuples.
    /// </summary>
    public override int GetHashCode ()
    {
      return EqualityComparer<T1>.Default.GetHashCode (Value1) ^ EqualityComparer<T2>.Default.GetHashCode (Value2);
    }

    /// <summary>
    /// Uses Value1 as the key and Value2 as the value.
    /// </summary>
    public KeyValuePair<T1, T2> AsKeyValuePair ()
    {
      return new KeyValuePair<T1, T2> (Value1, Value2);
    }
  }

  public struct Tuple<T1, T2, T3>
  {
    private readonly T1 _value1;
    private readonly T2 _value2;
    private readonly T3 _value3;

    public T1 Value1
    {
      get { return _value1; }
    }

    public T2 Value2
    {
      get { return _value2; }
    }

    public T3 Value3
    {
      get { return _value3; }
    }

    public Tuple (T1 value1, T2 value2, T3 value3)
    {
      _value1 = value1;
      _value2 = value2;
      _value3 = value3;
    }

    public override bool Equals (object obj)
    {
      if (obj == null || !(obj is Tuple<T1, T2, T3>))
        return false;

      var value = (Tuple<T1, T2, T3>)obj;
      return EqualityComparer<T1>.Default.Equals (Value1, value.Value1) ? EqualityComparer<T2>.Default.Equals (Value2, value.Value2) ? EqualityComparer<T3>.Default.Equals (Value3, value.Value3) : false : false;
    }

    public override int GetHashCode ()
    {
      return EqualityComparer<T1>.Default.GetHashCode (Value1) ^ EqualityComparer<T2>.Default.GetHashCode (Value2) ^ EqualityComparer<T3>.Default.GetHashCode (Value3);
    }

    /// <summary>
    /// Pairs only Value1 and Value2, because a KeyValuePair has no slot for Value3.
    /// </summary>
    public KeyValuePair<T1, T2> AsKeyValuePair ()
    {
      return new KeyValuePair<T1, T2> (Value1, Value2);
    }
  }

  public static class Tuples
  {
    /// <summary>
    /// Create tuple (unrolled private type name)
    /// </summary>
    public static Tuple<T1, T2> Tuple<T1, T2> (T1 value1, T2 value2)
    {
      return new Tuple<T1, T2> (value1, value2);
    }

    /// <summary>
    /// Both values are type defaults; for example, Default&lt;int, string&gt;() yields (0, null).
    /// </summary>
    public static Tuple<T1, T2> Default<T1, T2> ()
    {
      return new Tuple<T1, T2> (default(T1), default(T2));
    }

    public static Tuple<T1, T2, T3> Tuple<T1, T2, T3> (T1 value1, T2 value2, T3 value3)
    {
      return new Tuple<T1, T2, T3> (value1, value2, value3);
    }

    public static Tuple<T1, T2, T3> Default<T1, T2, T3> ()
    {
      return new Tuple<T1, T2, T3> (default(T1), default(T2), default(T3));
    }

    /// <summary>
    /// Lazy: nothing is read until enumeration starts, and it stops at the shorter sequence, so
    /// [1,2,3] with [a,b] yields (1,a) and (2,b). Both enumerators are disposed when the loop ends
    /// or the caller stops early. Because first is advanced before second, first may be read one
    /// item past the end of second.
    /// </summary>
    public static IEnumerable<Tuple<T1, T2>> Zip<T1, T2> (
      IEnumerable<T1> first,
      IEnumerable<T2> second)
    {
      using (var e1 = first.GetEnumerator ())
      using (var e2 = second.GetEnumerator ())
        while (e1.MoveNext() && e2.MoveNext())
          yield return Tuples.Tuple (e1.Current, e2.Current);
    }
  }
}
