/*
 * Produces a fixed target size whatever the source size is, and can tie width and height together
 * through an aspect ratio taken from HintSize. Setting HintSize recomputes that ratio and then
 * either seeds both targets, if both are still zero, or re-derives the height from the current
 * width. The width and height setters check for positive values through ErrorContainer, which must
 * be assigned first. While PreserveAspectRatio is on, each setter also derives the other dimension
 * from the ratio and raises a change notification for it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.Models
{
    using System.Runtime.Serialization;

    [Export(typeof (ICalcSize))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("TargetSize", typeof (ICalcSize))]
    [DataContract(Namespace = "ImageProcessors.Core.Model")]
    public class CalcTargetSize : SerializableNotificationObject, ICalcSize
    {
        /// <summary>
        /// Width divided by height. It is not a data member, and only the HintSize setter changes
        /// it, so until then width and height derive one-for-one.
        /// </summary>
        private double _aspectRatio = 1;

        public const string CalculatorName = "TargetSize";
        [DataMember(Name = "PreserveAspectRatio")]
        private bool _preserveAspectRatio = true;
        [DataMember(Name = "TargetWidth")]
        private int _targetWidth;
        [DataMember(Name = "TargetHeight")]
        private int _targetHeight;
        private Size _hintSize;

        [LocalizedDisplayName("ImageProcessors_ImageResizer_Calculator_TargetSize_PreserveAspectRatio_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Calculator_TargetSize_PreserveAspectRatio_Description")]
        [PropertyOrder(1)]
        public bool PreserveAspectRatio
        {
            get { return _preserveAspectRatio; }
            set
            {
                if (_preserveAspectRatio != value)
                {
                    _preserveAspectRatio = value;
                    if (value)
                    {
                        // Reassigning the current width through its setter re-derives the height.
                        // Zeroing the field first defeats the setter's unchanged-value check,
                        // which would otherwise skip the recomputation. A width still at 0 is left
                        // alone, because the setter rejects 0.
                        var backup = TargetWidth;
                        if (backup > 0)
                        {
                            _targetWidth = 0;
                            TargetWidth = backup;
                            OnPropertyChanged(() => TargetHeight);
                        }
                    }
                }
            }
        }

        [LocalizedDisplayName("ImageProcessors_ImageResizer_Calculator_TargetSize_Width_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Calculator_TargetSize_Width_Description")]
        [PropertyOrder(2)]
        public int TargetWidth
        {
            get { return _targetWidth; }
            set
            {
                if (value <= 0)
                {
                    var message = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorContainer.SetErrors(() => TargetWidth, new[] { message });
                    throw new ArgumentOutOfRangeException(message);
                }
                ErrorContainer.ClearErrors(() => TargetWidth);
                // The height is re-derived only when the width actually changes.
                if (_targetWidth != value)
                {
                    if (PreserveAspectRatio)
                    {
                        // For example, with a ratio of 1.5 a width of 600 gives a height of 400,
                        // and a width of 601 gives 400.67, which rounds to 401.
                        _targetHeight = (int)Math.Round(value / _aspectRatio);
                        OnPropertyChanged(() => TargetHeight);
                    }
                    _targetWidth = value;
                }
            }
        }

        [LocalizedDisplayName("ImageProcessors_ImageResizer_Calculator_TargetSize_Height_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Calculator_TargetSize_Height_Description")]
        [PropertyOrder(3)]
        public int TargetHeight
        {
            get { return _targetHeight; }
            set
            {
                if (value <= 0)
                {
                    var message = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorContainer.SetErrors(() => TargetHeight, new[] { message });
                    throw new ArgumentOutOfRangeException(message);
                }
                ErrorContainer.ClearErrors(() => TargetHeight);
                // Unlike the width setter, this one re-derives the width even when the height is
                // unchanged. Rounding applies here too: with a ratio of 1.5, a height of 401 gives
                // 601.5, which rounds to the even value 602.
                if (PreserveAspectRatio)
                {
                    _targetWidth = (int)Math.Round(value * _aspectRatio);
                    OnPropertyChanged(() => TargetWidth);
                }

                _targetHeight = value;
            }
        }

        [Browsable(false)]
        public string Name
        {
            get { return CalculatorName; }
        }

        [Browsable(false)]
        public Size HintSize
        {
            get { return _hintSize; }
            set
            {
                _hintSize = value;
                // Flooring both dimensions at 1 keeps the ratio finite and non-zero. A 0x0 hint
                // yields a ratio of 1.
                if (_hintSize.Width < 1)
                    _hintSize.Width = 1;
                if (_hintSize.Height < 1)
                    _hintSize.Height = 1;

                _aspectRatio = _hintSize.Width / _hintSize.Height;
                // Seeding uses the incoming value rather than the floored copy, and the int casts
                // truncate fractions, so 800.7x600.2 gives 800x600.
                if (_targetHeight == 0 && _targetWidth == 0)
                {
                    _targetWidth = (int)value.Width;
                    _targetHeight = (int)value.Height;
                }
                else
                {
                    // This uses the same zero-then-reassign step as PreserveAspectRatio, so the
                    // height follows the new ratio while the width is kept.
                    if (PreserveAspectRatio && _targetWidth > 0)
                    {
                        // Update hight
                        var backup = TargetWidth;
                        _targetWidth = 0;
                        TargetWidth = backup;
                    }
                }
            }
        }

        public ErrorsContainer<string> ErrorContainer { private get; set; }

        /// <summary>
        /// The source is ignored. The stored targets stay 0 until they are set directly or seeded
        /// by HintSize.
        /// </summary>
        public Size CalculateSize(Size source)
        {
            return new Size(TargetWidth, TargetHeight);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
