// Stand-in for the imaging SDK's object API: a time span in microseconds.
using System;

namespace Stemmer.Cvb
{
  [Serializable]
  public partial struct UsTimeSpan : IEquatable<UsTimeSpan>, IComparable<UsTimeSpan>
  {
    public UsTimeSpan(long microseconds) { Microseconds = microseconds; }

    public long Microseconds { get; }
    public double TotalMilliseconds => Microseconds / 1000.0;
    public double TotalSeconds => Microseconds / 1e6;

    public static UsTimeSpan FromMicroseconds(long us) => new UsTimeSpan(us);
    public static UsTimeSpan FromMilliseconds(double ms) => new UsTimeSpan((long)Math.Round(ms * 1000));
    public static UsTimeSpan FromSeconds(double s) => new UsTimeSpan((long)Math.Round(s * 1e6));

    public static explicit operator TimeSpan(UsTimeSpan t) => TimeSpan.FromTicks(t.Microseconds * 10);
    public static explicit operator UsTimeSpan(TimeSpan t) => new UsTimeSpan(t.Ticks / 10);

    public static bool operator ==(UsTimeSpan a, UsTimeSpan b) => a.Microseconds == b.Microseconds;
    public static bool operator !=(UsTimeSpan a, UsTimeSpan b) => a.Microseconds != b.Microseconds;

    public int CompareTo(UsTimeSpan other) => Microseconds.CompareTo(other.Microseconds);
    public bool Equals(UsTimeSpan other) => Microseconds == other.Microseconds;
    public override bool Equals(object obj) => obj is UsTimeSpan t && Equals(t);
    public override int GetHashCode() => Microseconds.GetHashCode();
    public override string ToString() => ((TimeSpan)this).ToString();
  }
}
