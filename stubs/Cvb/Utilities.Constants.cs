// Stand-in for the imaging SDK's utility functions: the constants its stopwatch samples pass.
namespace Cvb
{
  public static partial class Utilities
  {
    /// <summary>The stopwatch unit of time (milliseconds).</summary>
    public const int tTWUTime = (int)TTWUNIT.Ms;
    /// <summary>The first stopwatch of a TIMEWATCH.</summary>
    public const int tTWStart = 0;
  }
}
