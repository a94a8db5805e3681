// Stand-in for the imaging SDK's object API: an image shown at another size.
namespace Stemmer.Cvb
{
  public partial class Image
  {
    /// <summary>The image resampled to the given size (nearest pixel).</summary>
    public Image Map(Size2D size)
    {
      Check();
      var mapped = new Image(size, Buffers.Length, Buffers[0].DataType);
      int w = Width, h = Height;
      for (int p = 0; p < Buffers.Length; p++)
        for (int y = 0; y < size.Height; y++)
          for (int x = 0; x < size.Width; x++)
            mapped.Buffers[p].Set(x, y, Buffers[p].Get((int)((x + 0.5) * w / size.Width), (int)((y + 0.5) * h / size.Height)));
      return mapped;
    }
  }
}
