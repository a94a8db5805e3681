/*
 * Checks MainViewModel's display types on an 8 x 6 raw polarization image whose 2 x 2 cells repeat
 * fixed intensities. It also checks that ImageSourceModel stops its camera stream when the source
 * image is replaced. Loaded sets the source and then calls the private UpdateDisplayImage through
 * reflection, before each test picks a display type.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Polarization;
using Stemmer.Cvb;
using Tests.Support;
using Xunit;
using Type = Polarization.MainViewModel.DisplayImageType;

namespace Tests.Polarization
{
  public class PolarizationTests
  {
    private readonly string dir = TestImages.NewFolder();

    // A raw sensor image of the standard pattern: 90° top left, 45° top right, 135° bottom left, 0° bottom right.
    private Image Raw() => Image.FromFile(TestImages.Grey(Path.Combine(dir, "raw.bmp"), 8, 6,
      (x, y) => (byte)(y % 2 == 0 ? (x % 2 == 0 ? 100 : 150) : (x % 2 == 0 ? 110 : 200))));

    /// <summary>
    /// UpdateDisplayImage is called by name, so the view model has processed the source before a
    /// display type is chosen.
    /// </summary>
    private static MainViewModel Loaded(Image source)
    {
      var vm = new MainViewModel();
      vm.ImageSource.SourceImage = source;
      Reflect.Call(vm, "UpdateDisplayImage");
      return vm;
    }

    /// <summary>
    /// A span of 2 means the main display fills the grid and the three auxiliary displays stay
    /// empty. A span of 1 goes with all three auxiliary displays filled.
    /// </summary>
    [Theory]
    [InlineData(Type.Source, 2, 0)]
    [InlineData(Type.ExtractedPlanes, 1, 3)]
    [InlineData(Type.StokesImages, 1, 3)]
    [InlineData(Type.ColorizedMode1, 2, 0)]
    [InlineData(Type.DegreeOfLinearPolarization, 2, 0)]
    public void EachDisplayTypeFillsItsDisplays(Type type, int span, int auxShown)
    {
      var source = Raw();
      var vm = Loaded(source);

      vm.SelectedDisplayImageType = type;

      Assert.Equal(span, vm.MainDisplayGridSpan);
      Assert.NotNull(vm.DisplayImage);
      // Only the Source type shows the source image object itself. Every other type shows a
      // computed image.
      Assert.Equal(type == Type.Source, vm.DisplayImage == source);
      Assert.Equal(auxShown, new[] { vm.DisplayImageAux1, vm.DisplayImageAux2, vm.DisplayImageAux3 }.Count(i => i != null));
    }

    [Fact]
    public void StokesImagesShowS0S1S2AndTheMinimumReflectionAtFullResolution()
    {
      var vm = Loaded(Raw());
      // The asserted size of 8 x 6 equals the raw image size.
      vm.PreserveResolution = true;

      vm.SelectedDisplayImageType = Type.StokesImages;

      // I0 = 200, I45 = 150, I90 = 100, I135 = 110.
      Assert.Equal(new Size2D(8, 6), vm.DisplayImage.Size);
      // S0 = (200 + 150 + 100 + 110) / 2 = 280.
      Assert.Equal(280, vm.DisplayImage.Planes[0].GetPixel(3, 3), 3);
      // S1 = I0 - I90 = 200 - 100 = 100, and S2 = I45 - I135 = 150 - 110 = 40.
      Assert.Equal(100, vm.DisplayImageAux1.Planes[0].GetPixel(3, 3), 3);
      Assert.Equal(40, vm.DisplayImageAux2.Planes[0].GetPixel(3, 3), 3);
      // The minimum reflection is (S0 - sqrt(S1² + S2²)) / 2 = (280 - 107.7) / 2, which is about
      // 86. That is why it is checked to 0 decimals.
      Assert.Equal(86, vm.DisplayImageAux3.Planes[0].GetPixel(3, 3), 0);
    }

    [Fact]
    public void LoadingANewSourceWhileGrabbingStopsTheOldCamera()
    {
      var frames = new[] { TestImages.Grey(Path.Combine(dir, "a.bmp"), 8, 6, (x, y) => 10), TestImages.Grey(Path.Combine(dir, "b.bmp"), 8, 6, (x, y) => 20) };
      // An emulator device that plays the two uniform frames.
      var device = DeviceFactory.Open(TestImages.Emu(Path.Combine(dir, "cam.emu"), frames));
      // The view model's own handler needs the WPF dispatcher, so the source model is driven alone.
      var source = new ImageSourceModel { SourceImage = device.DeviceImage };
      int snapped = 0;
      // ImageSnapped may fire on the grab thread, so the counter is incremented atomically.
      source.ImageSnapped += (s, e) => Interlocked.Increment(ref snapped);

      source.StartGrabAsync();
      // Waits up to 5 seconds for two frames, which proves that the grab is running before the
      // source is replaced.
      Assert.True(SpinWait.SpinUntil(() => snapped >= 2, 5000));
      source.SourceImage = Raw();
      // The first pause lets a frame that is already in flight land. The count must then stay the
      // same over the next 200 ms.
      Thread.Sleep(100);
      int after = snapped;
      Thread.Sleep(200);

      Assert.False(device.Stream.IsRunning);
      Assert.Equal(after, snapped);
    }
  }
}
