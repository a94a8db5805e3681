// Stand-in for HelixToolkit.Wpf.SharpDX: the twelve edges of an axis-aligned box as lines.
using SharpDX;

namespace HelixToolkit.Wpf.SharpDX
{
    public static class LineBuilderBoxExtensions
    {
        public static void AddBox(this LineBuilder builder, Vector3 center, double xlength, double ylength, double zlength)
        {
            var h = new Vector3((float)xlength / 2, (float)ylength / 2, (float)zlength / 2);
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = center + new Vector3((i & 1) == 0 ? -h.X : h.X, (i & 2) == 0 ? -h.Y : h.Y, (i & 4) == 0 ? -h.Z : h.Z);
            for (int i = 0; i < 8; i++)
                for (int bit = 1; bit < 8; bit <<= 1)
                    if ((i & bit) == 0)
                        builder.AddLine(corners[i], corners[i | bit]);
        }
    }
}
