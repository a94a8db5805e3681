/*
 * A button looked up by its own default style key whose measured size is a fixed 16-unit square
 * plus its Margin, capped by the available space.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TeachBench.Base.Controls
{
    public class ConfirmButton : Button
    {
        static ConfirmButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConfirmButton), new FrameworkPropertyMetadata(typeof(ConfirmButton)));
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Each axis is min(16 + both margins, constraint). With a margin of 2 on every side
            // this gives 20x20, or 10 wide if only 10 is available.
            return new Size(
                Math.Min(16 + Margin.Left + Margin.Right, constraint.Width),
                Math.Min(16 + Margin.Top + Margin.Bottom, constraint.Height)
            );
        }
    }
}
