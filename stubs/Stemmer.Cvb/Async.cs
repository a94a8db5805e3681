// Stand-in for the imaging SDK's object API: awaitable stream calls (run on the thread pool).
using System;
using System.Threading.Tasks;
using Stemmer.Cvb.Driver;

namespace Stemmer.Cvb.Async
{
  public static partial class StreamExtensions
  {
    public static Task<StreamImage> WaitAsync(this Stream stream) => Task.Run(() => stream.Wait());
    public static Task<StreamImage> WaitForAsync(this Stream stream, TimeSpan timeout) => Task.Run(() => stream.WaitFor(timeout));
    public static Task<StreamImage> WaitForAsync(this Stream stream, UsTimeSpan timeout) => Task.Run(() => stream.WaitFor(timeout));
    public static Task<StreamImage> GetSnapshotAsync(this Stream stream) => Task.Run(() => stream.GetSnapshot());
    public static Task<StreamImage> GetTimedSnapshotAsync(this Stream stream, TimeSpan timeout) => Task.Run(() => stream.GetTimedSnapshot(timeout));
    public static Task<StreamImage> GetTimedSnapshotAsync(this Stream stream, UsTimeSpan timeout) => Task.Run(() => stream.GetTimedSnapshot(timeout));
  }
}
