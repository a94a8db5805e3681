// Stand-in for the imaging SDK's object API: the exception its calls throw.
using System;

namespace Stemmer.Cvb
{
  public partial class CvbException : Exception
  {
    public CvbException(string message) : base(message) { }

    public CvbException(string message, Exception inner) : base(message, inner) { }

    /// <summary>The SDK's error code (negative), 0 where none applies.</summary>
    public int ErrorCode { get; private set; }

    /// <summary>An exception for a failed native call's result code.</summary>
    public static CvbException FromCvbResult(int result, string message) => new CvbException($"{message} (error {result})") { ErrorCode = result };
  }
}
