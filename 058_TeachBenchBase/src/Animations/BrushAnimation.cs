/*
 * Animates a Brush-typed property by cross-fading two brushes. The start brush is painted and the
 * end brush is laid over it, with an opacity equal to the clock's progress. From and To, when set,
 * take precedence over the origin and destination values the animation system supplies.
 * CreateInstanceCore lets the Freezable machinery clone the timeline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TeachBench.Base.Animations
{
    public class BrushAnimation : AnimationTimeline
    {
        public Brush From
        {
            get { return (Brush)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="From"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register("From", typeof(Brush), typeof(BrushAnimation));

        public Brush To
        {
            get { return (Brush)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="To"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register("To", typeof(Brush), typeof(BrushAnimation));

        public override Type TargetPropertyType
        {
            get
            {
                return typeof(Brush);
            }
        }

        /// <summary>
        /// Values that are not brushes arrive as null through the as-casts, so in that case a From
        /// or To set on the timeline is the only brush the typed overload can use.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            return GetCurrentValue(defaultOriginValue as Brush, defaultDestinationValue as Brush, animationClock);
        }
        public object GetCurrentValue(Brush defaultOriginValue, Brush defaultDestinationValue, AnimationClock animationClock)
        {
            // With no progress value, for example before the clock starts, the property shows
            // transparent.
            if (!animationClock.CurrentProgress.HasValue) return Brushes.Transparent;
            defaultOriginValue = From ?? defaultOriginValue;
            defaultDestinationValue = To ?? defaultDestinationValue;
            // At either end the brushes themselves are returned, so no composite brush is built at
            // progress 0 or 1.
            if (animationClock.CurrentProgress.Value == 0) return defaultOriginValue;
            if (animationClock.CurrentProgress.Value == 1) return defaultDestinationValue;
            // Between the ends, each call builds a new 1x1 visual that the VisualBrush stretches
            // over the target. At progress 0.25 the destination brush shows at 25% opacity over
            // the origin brush.
            return new VisualBrush(new Border()
                        {
                            Width = 1,
                            Height = 1,
                            Background = defaultOriginValue,
                            Child = new Border()
                            {
                                Background = defaultDestinationValue,
                                Opacity = animationClock.CurrentProgress.Value
                            }
                        });
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BrushAnimation();
        }
    }
}
