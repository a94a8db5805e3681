using System.Linq;
using TeachBench.ViewModels;
using Xunit;

namespace Tests.TeachBench
{
  public class LoadImageTests
  {
    /// <summary>Open Image preselects the entry that takes every image file.</summary>
    [Fact]
    public void OpenImagePreselectsAllImageFiles()
    {
      var vm = new LoadImageViewModel();
      var parts = vm.Filter.Split('|');

      Assert.StartsWith("All Image Files", parts[2 * (vm.FilterIndex - 1)]);
      Assert.Contains("*.bmp", parts[2 * (vm.FilterIndex - 1) + 1]);
    }
  }
}
