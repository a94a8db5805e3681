/*
 * Crops an image to a user-chosen rectangle inside the output of an upstream processor. The
 * rectangle is stored as four serialized doubles behind RectX, RectY, RectWidth and RectHeight,
 * whose setters check them against InputSize. SelectedRectangle turns those doubles into an
 * integer Rect, and GetOutputFormat and Process both use it. InputSize is changed only by the
 * ParentProcessor setter, so the bounds checks compare against whatever size that setter last
 * stored. Rejected values are recorded in a Prism ErrorsContainer, reported through
 * INotifyDataErrorInfo, and then refused by throwing.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Windows;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Rect = Stemmer.Cvb.Rect;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    #region Imports/Exports

    // MEF exports the class under the general processor contract and also under the ProcessorName
    // contract. NonShared gives each import its own instance, so every pipeline step keeps its own
    // rectangle.
    [Export(typeof(IProcessor<Image,ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image,ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    [DataContract(Namespace = "ImageProcessors.Core")]
    [Editor(typeof(Views.ImageCropperView), typeof(System.Windows.Controls.UserControl))]
    #endregion
    public class ImageCropper : CorePreviewableProcessor<ImageCropper, Image, ImageFormat>, INotifyDataErrorInfo
    {
        #region Overrides: CorePreviewableProcessor ------------------------------------------------

        public override bool HasSettings => true;
        public override string Description => Localization.GetString("ImageProcessors_ImageCropper_Description");
        public override string Group => "Transformations";
        public override string ID => ProcessorName;
        public override string Name => Localization.GetString("ImageProcessors_ImageCropper_Name");

        /// <summary>
        /// Builds four localized "title: value" lines joined with CRLF, with no break after the
        /// last one. The values print as the raw doubles, so RectX = 10 yields its title followed
        /// by ": 10".
        /// </summary>
        public override string SettingsDescription => 
            string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageCropper_RectX_Title"), RectX) +
            string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageCropper_RectY_Title"), RectY) +
            string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageCropper_RectWidth_Title"), RectWidth) +
            string.Format("{0}: {1}", Localization.GetString("ImageProcessors_ImageCropper_RectHeight_Title"), RectHeight);

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get => base.ParentProcessor;
            // Attaching a parent refreshes InputSize and may initialize the selection, so it
            // should happen before the coordinates are edited.
            set
            {
                base.ParentProcessor = value;

                // Detaching resets InputSize to a default Size and leaves the stored rectangle as
                // it is.
                if (value == null)
                    InputSize = new Size();
                else
                {
                    // InputSize follows the parent's current output size, and the coordinate
                    // setters use it as their upper bound.
                    InputSize = value.GetOutputFormat().Size;
                    var r = SelectedRectangle;
                    // An empty rectangle is replaced by one sized to the whole input, so a 640x480
                    // parent gives width 640 and height 480. A non-empty rectangle is kept even if
                    // it no longer fits the new input.
                    if (r.IsEmpty)
                    {
                        r = new Rect();
                        r.Width = (int)InputSize.Width;
                        r.Height = (int)InputSize.Height;
                        // Assigning through SelectedRectangle skips the per-coordinate validation
                        // and notifies all four coordinate properties.
                        SelectedRectangle = r;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the input image. 
        /// Should not generate any exceptions.
        /// </summary>        
        public override Image PreviewImage
        {
            get
            {
                try
                {
                    // The parent's output is fetched only while the cache is empty. Once the cache
                    // holds an image, later reads return it without asking the parent again.
                    if (ParentProcessor != null 
                        && _parentOutputImageCache == null)
                    {
                        _parentOutputImageCache = ParentProcessor.GetOutput();
                    }

                    if (_parentOutputImageCache != null)
                        return _parentOutputImageCache;
                }
                catch
                {
                }

                // Reached when there is no parent, when the parent returned null, or when
                // GetOutput threw. Exceptions are swallowed so that reading the preview never
                // fails.
                return null;            
            }
        }
        #endregion

        #region Methods: CorePreviewableProcessor -------------------------------------------------

        public override ImageFormat GetOutputFormat()
        {
            // The output size is the selection's integer width and height, and the planes come
            // unchanged from the parent. ParentProcessor is dereferenced here, so it must be set.
            return new ImageFormat(
                new Size(SelectedRectangle.Width, SelectedRectangle.Height),
                ParentProcessor.GetOutputFormat().Planes);
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // Any format except ImageFormat.None is accepted. Whether the rectangle fits is
            // enforced by the coordinate setters, not here.
            return !check.Equals(ImageFormat.None);
        }
        #endregion

        #region Overrides: IProcessor -------------------------------------------------------------

        public override Image Process(Image image)
        {
            // Cuts out SelectedRectangle, whose coordinates are the stored doubles truncated to
            // int.
            return image.SubImage(SelectedRectangle);
        }
        #endregion

        #region Constants -------------------------------------------------------------------------

        /// <summary>
        /// Serves as the processor ID and as the named MEF export contract.
        /// </summary>
        public const string ProcessorName = "ImageCropper";
        #endregion

        #region Static Constructor ------------------------------------------------------------

        static ImageCropper()
        {
            _smallIcon = Properties.Resources.Crop_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.Crop_32x32.ToBitmapSource();
            
        }
        #endregion Static Constructor

        #region Properties --------------------------------------------------------------------

        /// <summary>
        /// The coordinates are serialized as fields under these names, so deserialized values do
        /// not pass through the setter checks.
        /// </summary>
        [DataMember(Name = "Left", IsRequired = true)]
        private double _rectX;
        [DataMember(Name = "Top", IsRequired = true)]
        private double _rectY;
        [DataMember(Name = "Width", IsRequired = true)]
        private double _rectWidth;
        [DataMember(Name = "Height", IsRequired = true)]
        private double _rectHeight;

        /// <summary>
        /// Shown read-only in the property grid, and only the ParentProcessor setter changes it.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageCropper_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageCropper_InputSize_Description")]
        [Editor(typeof(DisabledEditor),typeof(DisabledEditor))]
        public Size InputSize { get; private set; }


        /// <summary>
        /// Hidden from the property grid. It exposes the doubles as an integer rectangle, so RectX
        /// 10.7 and RectWidth 99.9 give Left 10 and Width 99.
        /// </summary>
        [Browsable(false)]
        public Rect SelectedRectangle
        {
            get
            {
                return new Rect()
                {
                    Left = (int)_rectX,
                    Top = (int)_rectY,
                    Width = (int)_rectWidth,
                    Height = (int)_rectHeight
                };
            }
            // Writes the fields directly without any range or error checks, then notifies every
            // dependent property so bindings on either form refresh.
            set
            {
                _rectX = value.Left;
                _rectY = value.Top;
                _rectWidth = value.Width;
                _rectHeight = value.Height;
                OnPropertyChanged(() => SelectedRectangle);
                OnPropertyChanged(() => RectWidth);
                OnPropertyChanged(() => RectHeight);
                OnPropertyChanged(() => RectX);
                OnPropertyChanged(() => RectY);
            }
        }

        /// <summary>
        /// X Coordinate of the left upper corner of the rectangle
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageCropper_RectX_Title")]
        [LocalizedDescription("ImageProcessors_ImageCropper_RectX_Description")]
        [PropertyOrder(0)]
        public double RectX
        {
            get
            {
                return _rectX;
            }
            set
            {
                // X must be below the input width and must not be negative. Each failure records a
                // localized error for RectX and throws, leaving _rectX unchanged.
                if (value >= InputSize.Width)
                {
                    string error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), InputSize.Width);
                    ErrorsContainer.SetErrors(() => RectX, new[] { error });
                    throw new ArgumentException();
                }

                if (value < 0)
                {
                    string error = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => RectX, new[] { error });
                    throw new ArgumentException();
                }

                // A valid X that would push the right edge past the input shrinks the width first,
                // so the width setter still sees the old X. With input width 100, X 0, RectWidth
                // 50 and a new X of 70, RectWidth becomes 50 - (50 + 70 - 100) = 30 and the right
                // edge lands at 100. Because X is below the input width, the shrunk width stays
                // positive.
                if (value+RectWidth > InputSize.Width)
                    RectWidth = RectWidth - (RectWidth + value - InputSize.Width);
                else
                    ErrorsContainer.ClearErrors(() => RectX);

                // SelectedRectangle is announced only when the stored X actually changed.
                if (SetProperty(ref _rectX, value, nameof(RectX)))
                    OnPropertyChanged(() => SelectedRectangle);
            }
        }

        /// <summary>
        /// Y Coordinate of the left upper corner of the rectangle
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageCropper_RectY_Title")]
        [LocalizedDescription("ImageProcessors_ImageCropper_RectY_Description")]
        [PropertyOrder(1)]
        public double RectY
        {
            get
            {
                return _rectY;
            }
            set
            {
                // Follows the same rules as RectX on the vertical axis, checked against
                // InputSize.Height.
                if (value >= InputSize.Height)
                {
                    string error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), InputSize.Height);
                    ErrorsContainer.SetErrors(() => RectY, new[] { error });
                    throw new ArgumentException();
                }

                if (value < 0)
                {
                    string error = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => RectY, new[] { error });
                    throw new ArgumentException();
                }

                // Shrinks RectHeight before Y moves. With input height 480, RectHeight 200 and a
                // new Y of 400, RectHeight becomes 200 - (200 + 400 - 480) = 80.
                if (value + RectHeight > InputSize.Height)
                    RectHeight = RectHeight - (RectHeight + value - InputSize.Height);
                else
                    ErrorsContainer.ClearErrors(() => RectY);

                if (SetProperty(ref _rectY, value, nameof(RectY)))
                    OnPropertyChanged(() => SelectedRectangle);
            }
        }

        /// <summary>
        /// Width of the rectangle. Must be greater than 0.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageCropper_RectWidth_Title")]
        [LocalizedDescription("ImageProcessors_ImageCropper_RectWidth_Description")]
        [PropertyOrder(2)]
        public double RectWidth
        {
            get
            {
                return _rectWidth;
            }
            set
            {
                // The width is checked against the current RectX: X + width may equal the input
                // width but not exceed it, and the width must be strictly positive.
                if (RectX + value > InputSize.Width)
                {
                    string error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), InputSize.Width);
                    ErrorsContainer.SetErrors(() => RectWidth, new[] { error });
                    throw new ArgumentException();
                }

                if (value <= 0)
                {
                    string error = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => RectWidth, new[] { error });
                    throw new ArgumentException();
                }

                // Errors are cleared only after both checks pass, so a recorded error stays until
                // a valid width is entered.
                ErrorsContainer.ClearErrors(() => RectWidth);

                if (SetProperty(ref _rectWidth, value, nameof(RectWidth)))
                    OnPropertyChanged(() => SelectedRectangle);
            }
        }

        /// <summary>
        /// Height of the rectangle. Must be greater than 0.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageCropper_RectHeight_Title")]
        [LocalizedDescription("ImageProcessors_ImageCropper_RectHeight_Description")]
        [PropertyOrder(3)]
        public double RectHeight
        {
            get
            {
                return _rectHeight;
            }
            set
            {
                // Applies the RectWidth rules using RectY and InputSize.Height.
                if (RectY + value > InputSize.Height)
                {
                    string error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), InputSize.Height);
                    ErrorsContainer.SetErrors(() => RectHeight, new[] { error });
                    throw new ArgumentException();
                }

                if (value <= 0)
                {
                    string error = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => RectHeight, new[] { error });
                    throw new ArgumentException();
                }

                ErrorsContainer.ClearErrors(() => RectHeight);

                if (SetProperty(ref _rectHeight, value, nameof(RectHeight)))
                    OnPropertyChanged(() => SelectedRectangle);
            }
        }
        #endregion Properties

        #region INotifyDataErrorInfo Members

        private ErrorsContainer<string> _errors;

        /// <summary>
        /// Created lazily on first use. Its callback forwards each per-property change to
        /// ErrorsChanged so bound views can refresh their error display.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ErrorsContainer<string>(
                        propertyName =>
                            {
                                if (ErrorsChanged != null)
                                    ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                            });
                }
                return _errors;
            }
        }


        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        /// <summary>
        /// Returns the messages that the setters recorded for the given property.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        [Browsable(false)]
        public bool HasErrors
        {
            get
            {
                return ErrorsContainer.HasErrors;
            }
        }

        #endregion
    }
}
