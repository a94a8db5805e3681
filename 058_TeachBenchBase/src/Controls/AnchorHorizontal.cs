/*
 * Names the two horizontal edges, left and right, that can serve as an anchor.
 */
using System.Windows;

namespace TeachBench.Base.Controls
{
    public enum AnchorHorizontal
    {
        Left, Right
    }
}
