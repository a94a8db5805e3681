/*
 * Builds a folder tree with three grey test images and two predictor files, then points the CVB
 * environment variable at it. The checks show that FacesViewModel finds and classifies the face
 * while it is being constructed. In single-image mode, each run of GrabOrStepCommand then moves to
 * the next image.
 */
using System;
using System.IO;
using Faces;
using Tests.Support;
using Xunit;

namespace Tests.Faces
{
  public class FacesViewModelTests
  {
    private readonly string dir = TestImages.NewFolder();

    // A smooth, lopsided "face" around (0, 0) on a flat background, and its mirror image.
    private static byte Face(int dx, int dy) => (byte)(60 + 150 * Math.Exp(-((dx + 2) * (dx + 2) + (dy + 1) * (dy + 1)) / 18.0)
      + 80 * Math.Exp(-((dx - 3) * (dx - 3) + (dy - 3) * (dy - 3)) / 6.0));
    /// <summary>
    /// The face pattern is lopsided, so its mirror image differs from it and can train a separate
    /// "male" class.
    /// </summary>
    private static byte Mirrored(int dx, int dy) => Face(-dx, dy);

    private string Faces => Path.Combine(dir, "Tutorial", "Polimago", "Images", "Faces");

    /// <summary>
    /// Pixels within 10 of (cx, cy) take the face pattern, giving a 21 x 21 square. Every other
    /// pixel is the flat background 60.
    /// </summary>
    private void FaceImage(string name, int cx, int cy) =>
      TestImages.Grey(Path.Combine(Faces, name), 100, 80, (x, y) => Math.Abs(x - cx) <= 10 && Math.Abs(y - cy) <= 10 ? Face(x - cx, y - cy) : (byte)60);

    [Fact]
    public void StartFindsAndClassifiesTheFaceAndEachStepTheNextImage()
    {
      Directory.CreateDirectory(Faces);
      FaceImage("Test0000.bmp", 40, 30);
      FaceImage("Test0001.bmp", 60, 45);
      TestImages.Grey(Path.Combine(Faces, "Test0002.bmp"), 100, 80, (x, y) => 60);
      PredictorFiles.Write(Path.Combine(Faces, "Faces.psc"), "Search", 8, Tuple.Create("face", PredictorFiles.Window(Face, 0, 0, 8)));
      // The same face window trains both the search predictor and the "female" class, so a drawn
      // face classifies as female with confidence 1.
      PredictorFiles.Write(Path.Combine(Faces, "Gender.pcc"), "Classification", 8,
        Tuple.Create("female", PredictorFiles.Window(Face, 0, 0, 8)), Tuple.Create("male", PredictorFiles.Window(Mirrored, 0, 0, 8)));
      // The variable must be set before the view model is constructed, because the constructor
      // already searches the first image.
      Environment.SetEnvironmentVariable("CVB", dir);

      var vm = new FacesViewModel();

      // The frame is the 16 x 16 feature window at the face plus a fringe of 12 on each side.
      Assert.Equal(new[] { 20.0, 10.0, 40.0, 40.0 }, new[] { vm.OverlayX, vm.OverlayY, vm.OverlayWidth, vm.OverlayHeight });
      // For the face at (40, 30), the frame is 16 + 2 * 12 = 40 wide, and its origin is 40 - 8 -
      // 12 = 20 by 30 - 8 - 12 = 10.
      Assert.Equal(40, vm.FoundFaceSubimage.Width);
      Assert.Equal("Female (1.000)", vm.ConfidenceFemale);
      Assert.Equal(Gender.Female, vm.HigherConfidence);

      // With single-image mode on, the command steps to one file instead of starting a grab, so
      // Grabbing stays false.
      vm.SingleImageMode = true;
      vm.GrabOrStepCommand.Execute(null);

      Assert.False(vm.Grabbing);
      // The face in Test0001 is at (60, 45), so the frame origin is 60 - 20 = 40 and 45 - 20 = 25.
      Assert.Equal(new[] { 40.0, 25.0 }, new[] { vm.OverlayX, vm.OverlayY });
      Assert.Equal("Female (1.000)", vm.ConfidenceFemale);

      // A frame without a face shows no cut-out.
      vm.GrabOrStepCommand.Execute(null);

      // Test0002 is a uniform 60 everywhere.
      Assert.Null(vm.FoundFaceSubimage);
    }
  }
}
