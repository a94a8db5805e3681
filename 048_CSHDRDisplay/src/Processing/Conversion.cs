/*
 * Turns a single-plane image into a new three-plane image, one byte per channel, by mapping each
 * pixel through PseudoColor.HotColdColorMap between dMin and dMax. Pixels are reached through each
 * image's VPA tables: the row's YEntry plus the column's XEntry, added to the plane's base
 * pointer. Pixels outside the bounds become BACKCOLOR in all three planes.
 */
using System;
using Cvb;

namespace CSHDRDisplay.Processing
{
  public static class Conversion
  {
    private const byte BACKCOLOR = 0;

    public static Cvb.SharedImg CreateHeatmapImage(Cvb.SharedImg imgIn, double dMin, double dMax)
    {
      Cvb.SharedImg imgOut = null;
      imgOut = null;

      // check input image
      if (imgIn == null)
        throw new ArgumentNullException("No input image available for heat map generation.");

      // Images with more than one plane are rejected.
      int iDims = Image.ImageDimension((Image.IMG)imgIn);
      if (iDims != 1)
        throw new ArgumentException("Heat map generation is only supported for monochrome images.");

      int iDT = Image.ImageDatatype((Image.IMG)imgIn, 0);

      // throw away all but REAL BITS
      int iDTPIX = (iDT & 0xFFFF);    // mask out all but data type

      // Only values 9 through 16 pass, so 8-bit input is rejected; each pixel is then read as an
      // unsigned 16-bit value.
      if (iDTPIX <= 8 || iDTPIX > 16)
        throw new ArgumentException("Heat map generation is only supported for input images with more than 8 and less than 16 bits per pixel.");

      // get some parameters
      int iWidth = Image.ImageWidth((Image.IMG)imgIn);
      int iHeight = Image.ImageHeight((Image.IMG)imgIn);

      // Same size as the input, with planes 0, 1 and 2 taking red, green and blue; a failed
      // creation throws.
      if (!Image.CreateGenericImage(3, iWidth, iHeight, false, ref imgOut))
        throw new OutOfMemoryException("Creation of heat map image failed (most likely cause is insufficient contiguous memory).");

      IntPtr iOffs = IntPtr.Zero;
      IntPtr iPtr = IntPtr.Zero;
      Image.GetImageVPA((Image.IMG)imgIn, 0, out iPtr, out iOffs);
      IntPtr[] iPtrOut = new IntPtr[3];
      IntPtr[] iOffsOut = new IntPtr[3];

      for (int c = 0; c < 3; c++)
        Image.GetImageVPA((Image.IMG)imgOut, c, out iPtrOut[c], out iOffsOut[c]);

      unsafe
      {
        // get some pointers to VPAs
        Image.VPAEntry* xyOffsIn = (Image.VPAEntry*)iOffs.ToPointer();
        Image.VPAEntry*[] xyOffsOut = new Image.VPAEntry*[3];
        for (int c = 0; c < 3; c++)
          xyOffsOut[c] = (Image.VPAEntry*)iOffsOut[c].ToPointer();

        for (int y = 0; y < iHeight; y++)
        {
          // Row start address; each column then adds its XEntry.
          Int64 pIn = iPtr.ToInt64() + xyOffsIn[y].YEntry.ToInt64();
          byte*[] pOut = new byte*[3];

          for (int c = 0; c < 3; c++)
            pOut[c] = (byte*)(iPtrOut[c].ToInt64() + xyOffsOut[c][y].YEntry.ToInt64());

          for (int x = 0; x < iWidth; x++)
          {
            ushort val = *((ushort*)(pIn + xyOffsIn[x].XEntry.ToInt64()));

            PseudoColor color = PseudoColor.HotColdColorMap(val, dMin, dMax);

            // Out-of-range pixels are blanked; in-range ones get components scaled from 0..1 to
            // 0..255, e.g. 0.4 becomes 102.
            if (val < dMin || val > dMax)
            {
              for (int c = 0; c < 3; c++)
                *(byte*)(pOut[c] + xyOffsOut[c][x].XEntry.ToInt64()) = BACKCOLOR;
            }
            else
            {
              *(byte*)(pOut[0] + xyOffsOut[0][x].XEntry.ToInt64()) = (byte)Math.Round(color.Red * 255);
              *(byte*)(pOut[1] + xyOffsOut[1][x].XEntry.ToInt64()) = (byte)Math.Round(color.Green * 255);
              *(byte*)(pOut[2] + xyOffsOut[2][x].XEntry.ToInt64()) = (byte)Math.Round(color.Blue * 255);
            }
          }
        }
      }

      return imgOut;
    }
  }
}
