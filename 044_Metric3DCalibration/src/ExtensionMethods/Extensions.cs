/*
 * Prints an affine 3D transformation to the console, its translation first and then its matrix,
 * each as its own ToString text under a heading and followed by blank lines.
 */
using System.Text;
using Stemmer.Cvb;

namespace Metric3DCalibration.ExtensionMethods
{
    public static class Extensions
    {
        public static void ShowTransformation(this AffineMatrix3D trafo)
        {
            var str = new StringBuilder();
            str.Append("Translation:\n");
            str.Append(trafo.Translation.ToString());
            str.Append("\n\nTransformation matrix:\n");
            str.Append(trafo.Matrix.ToString());
            str.Append("\n\n");
            System.Console.Write(str.ToString());
        }
    }
}
