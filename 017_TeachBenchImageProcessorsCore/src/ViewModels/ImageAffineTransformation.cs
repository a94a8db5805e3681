/*
 * Applies a user-chosen 2×2 linear transform to images, where the matrix is either typed in
 * directly or built from a rotation angle and/or scale factors. Text boxes bind to the string
 * properties; valid text is parsed into the numeric properties, and rejected text is kept and
 * reported through INotifyDataErrorInfo. For every variant except Free, UpdateMatrix writes the
 * built Matrix back into A11–A22, so Process, which reads only those four values, always follows
 * the selected variant. Picking a variant through SelectedMatrixTypeString resets labels,
 * visibility and defaults before the matrix is rebuilt.
 */
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Core.Properties;
using TeachBench.ImageProcessors.Core.Views;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    /// <summary>
    /// MEF exports the processor both as a plain IProcessor and under a contract name equal to
    /// ProcessorName; NonShared gives every import its own instance with its own matrix state.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageAffineTransformation", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Core")]
    [Editor(typeof(ImageAffineTransformationView), typeof(System.Windows.Controls.UserControl))]
    public class ImageAffineTransformation : CorePreviewableProcessor<ImageAffineTransformation, Image, ImageFormat>, INotifyDataErrorInfo
    {
        #region Nested Types

        /// <summary>
        /// Selects how the matrix is built; the member names also fill the selection list and are
        /// parsed back from SelectedMatrixTypeString.
        /// </summary>
        public enum MatrixType
        {
            Free, Rotate, RotateScale, Scale, ScaleXY
        }

        #endregion

        #region Constants

        /// <summary>
        /// Returned by ID and matching the contract name of the second export.
        /// </summary>
        public const string ProcessorName = "ImageAffineTransformation";

        #endregion

        #region Fields

        /// <summary>
        /// Only the numeric values are serialized; the paired string fields hold text that failed
        /// validation and are not persisted.
        /// </summary>
        [DataMember(Name = "A11", IsRequired = true)]
        private double _a11;
        /// <summary>
        /// Holds rejected input so the box keeps showing what was typed while an error is recorded.
        /// </summary>
        private string _a11String;

        [DataMember(Name = "A12", IsRequired = true)]
        private double _a12;
        private string _a12String;

        [DataMember(Name = "A21", IsRequired = true)]
        private double _a21;
        private string _a21String;

        [DataMember(Name = "A22", IsRequired = true)]
        private double _a22;
        private string _a22String;

        /// <summary>
        /// Angle in degrees for Rotate and RotateScale, or the (X) scale factor for Scale and
        /// ScaleXY.
        /// </summary>
        [DataMember(Name = "MatrixVal1", IsRequired = true)]
        private double _matrixVal1;
        private string _matrixVal1String;

        [DataMember(Name = "MatrixVal1Label", IsRequired = true)]
        private string _matrixVal1Label;

        /// <summary>
        /// Scale factor for RotateScale, Y scale factor for ScaleXY; unused by Matrix for the other
        /// variants.
        /// </summary>
        [DataMember(Name = "MatrixVal2", IsRequired = true)]
        private double _matrixVal2;
        private string _matrixVal2String;

        [DataMember(Name = "MatrixVal2Label", IsRequired = true)]
        private string _matrixVal2Label;

        /// <summary>
        /// Serialized visibility of the first and second value boxes.
        /// </summary>
        [DataMember(Name = "T1Visible", IsRequired = true)]
        private bool _t1Visible;

        [DataMember(Name = "T2Visible", IsRequired = true)]
        private bool _t2Visible;

        /// <summary>
        /// Exposed as MatrixTextBoxesEnabled, so true means the A boxes are editable, which
        /// UpdateViewInfo sets only for Free.
        /// </summary>
        [DataMember(Name = "MatrixReadOnly", IsRequired = true)]
        private bool _matrixReadOnly;

        [DataMember(Name = "SelectedMatrixVariant", IsRequired = true)]
        private MatrixType _selectedMatrixVariant;

        /// <summary>
        /// The variant is persisted both as the enum and as its name.
        /// </summary>
        [DataMember(Name = "SelectedMatrixType", IsRequired = true)]
        private string _selectedMatrixTypeString;

        /// <summary>
        /// Enum names in declaration order: Free, Rotate, RotateScale, Scale, ScaleXY.
        /// </summary>
        private static string[] _matrixTypeArray;

        /// <summary>
        /// Created on first access through ErrorsContainer.
        /// </summary>
        private ErrorsContainer<string> _errors;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once for all instances, so the enum names and icon bitmaps are converted a single
        /// time.
        /// </summary>
        static ImageAffineTransformation()
        {
            _matrixTypeArray = Enum.GetNames(typeof(MatrixType));
            _smallIcon = Resources.MatrixTransformation_16x16.ToBitmapSource();
            _largeIcon = Resources.MatrixTransformation_32x32.ToBitmapSource();

        }

        public ImageAffineTransformation()
            : base()
        {
            // Goes through the full setter path. Trace: Rotate is selected, MatrixVal1String "0"
            // leaves MatrixVal1 at 0, MatrixVal2String "1" changes MatrixVal2 from 0 to 1, which
            // calls UpdateMatrix; a 0° rotation gives A11=1, A12=0, A21=0, A22=1, so a new
            // instance starts as the identity.
            SelectedMatrixTypeString = "Rotate";
        }

        #endregion

        #region ICoreProcessor Members

        public override bool HasSettings { get { return true; } }

        #endregion

        #region IProcessor Members

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageAffineTransformation_Description"); }
        }

        public override string Group
        {
            get { return "Transformations"; }
        }

        public override string ID
        {
            get { return ImageAffineTransformation.ProcessorName; }
        }

        public override string Name
        {
            get { return Localization.GetString("ImageProcessors_ImageAffineTransformation_Name"); }
        }

        public override string SettingsDescription
        {
            get
            {
                // Produces the variant name followed by one line per A value, e.g. the identity
                // under Rotate yields lines "A11: 1", "A12: 0", "A21: 0", "A22: 1".
                return $"{Localization.GetString("ImageProcessors_ImageAffineTransformation_SelectedMatrixType_Title")}: {SelectedMatrixType}\r\n" + $"A11: {A11}\r\nA12: {A12}\r\nA21: {A21}\r\nA22: {A22}";
            }
        }

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get
            {
                return base.ParentProcessor;
            }
            set
            {
                // The base setter runs first so ParentProcessor below already returns the new
                // parent.
                base.ParentProcessor = value;

                if (value == null)
                {
                    // Without a parent the shown input size falls back to an empty Size.
                    this.InputSize = new Size();
                }
                else
                {
                    this.InputSize = ParentProcessor.GetOutputFormat().Size;
                }
            }
        }

        /// <summary>
        /// Expects a parent processor, since its format is read without a null check.
        /// </summary>
        public override ImageFormat GetOutputFormat()
        {
            ImageFormat format = ParentProcessor.GetOutputFormat();
            // The input extent is taken as a rectangle at the origin and mapped by Matrix, the
            // unrounded variant matrix rather than the A values.
            var area = new Area2D(new Stemmer.Cvb.Rect { Width = (int)format.Size.Width, Height = (int)format.Size.Height });
            area.Transform(Matrix);

            RectD boundingRect = area.BoundingRectangle;
            // Each side is the rounded bounding size plus one, e.g. a bounding width of 99.6 gives
            // 101; the plane data types are carried over in a new array from Array.Clone.
            return new ImageFormat(new Size(Math.Round(boundingRect.Width) + 1, Math.Round(boundingRect.Height) + 1), (DataType[])format.Planes.Clone());
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // ImageFormat.None is rejected before the plane check.
            if (check.Equals(ImageFormat.None))
                return false;
            // Every plane must be 32-bit float or 8- or 16-bit unsigned integer; one plane of any
            // other type rejects the whole image.
            return check.Planes.All(
                                                   dt =>
                                                   dt.IsFloat && dt.BitsPerPixel == 32 ||
                                                   dt.IsUnsignedInteger && (dt.BitsPerPixel == 8 || dt.BitsPerPixel == 16));
            
        }

        public override Image Process(Image image)
        {
            // Built from the A values, not from Matrix; for non-Free variants those are the Matrix
            // entries rounded to three decimals, so a 45° rotation is applied with 0.707 rather
            // than the full cosine.
            Matrix2D matrix = new Matrix2D(A11,A12,A21,A22);
            return Stemmer.Cvb.Process.LinearTransform(image, matrix);
        }

        #endregion

        #region Properties & Functions

        #region InputSize

        [LocalizedDisplayName("ImageProcessors_ImageAffineTransformation_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageAffineTransformation_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]

        public Size InputSize
        {
            // Changed only through the ParentProcessor setter.
            get;
            private set;
        }

        #endregion


        #region Affine Matrix and its Construction
        /// <summary>
        /// Copies the variant matrix through the string setters so each entry passes the number
        /// check and the three-decimal rounding in A11–A22; the A setters only refresh the preview
        /// for Free, so the preview notice here covers the other variants.
        /// </summary>
        private void UpdateMatrix()
        {
            A11String = Matrix.A11.ToString();
            A12String = Matrix.A12.ToString();
            A21String = Matrix.A21.ToString();
            A22String = Matrix.A22.ToString();
            OnPropertyChanged(() => Matrix);
            OnPropertyChanged(() => PreviewImage);
        }

        #region VM: [Free] A11 - A22

        public double A11
        {
            get { return this._a11; }
            set
            {
                // Rounds to three decimals, e.g. 1.23456 is stored as 1.235.
                double rounded = Math.Round(value,3);
                SetProperty(ref this._a11, rounded, "A11");
                // Other variants refresh the preview through MatrixVal1/MatrixVal2 and
                // UpdateMatrix; in Free a singular matrix records an error on Matrix and leaves
                // the preview unchanged.
                if(SelectedMatrixType == MatrixType.Free)
                {
                    if(IsMatrixValid())
                        OnPropertyChanged(() => PreviewImage);
                }
            }
        }
        public string A11String
        {
            get
            {
                // Shows the stored number unless the last input was rejected, in which case the
                // rejected text is returned so it stays visible.
                if (!this.HasPropertyErrors(() => this.A11String))
                {
                    return this.A11.ToString();
                }
                else return this._a11String;
            }
            set
            {
                // IsStringNumber records or clears the error before the branch is chosen.
                if (IsStringNumber(value, () => this.A11String))
                {
                    this.A11 = Double.Parse(value);
                    // Raising the change makes the box re-read the rounded value, e.g. "1.23456"
                    // is shown again as "1.235".
                    OnPropertyChanged(() => this.A11String);
                }
                else
                    this._a11String = value;
            }
        }

        /// <summary>
        /// Same rounding and Free-only preview refresh as A11.
        /// </summary>
        public double A12
        {
            get { return this._a12; }
            set 
            {
                double rounded = Math.Round(value, 3);
                SetProperty(ref this._a12, rounded, "A12");
                if (SelectedMatrixType == MatrixType.Free)
                {
                    if (IsMatrixValid())
                        OnPropertyChanged(() => PreviewImage);
                }
            }
        }
        /// <summary>
        /// Same text handling as A11String.
        /// </summary>
        public string A12String
        {
            get
            {
                if (!this.HasPropertyErrors(() => this.A12String))
                {
                    return this.A12.ToString();
                }
                else return this._a12String;
            }
            set
            {
                if (IsStringNumber(value, () => this.A12String))
                {
                    this.A12 = Double.Parse(value);
                    OnPropertyChanged(() => this.A12String);
                }
                else
                    this._a12String = value;
            }
        }

        /// <summary>
        /// Same rounding and Free-only preview refresh as A11.
        /// </summary>
        public double A21
        {
            get { return this._a21; }
            set
            {
                double rounded = Math.Round(value, 3);
                SetProperty(ref this._a21, rounded, "A21");
                if (SelectedMatrixType == MatrixType.Free)
                {
                    if (IsMatrixValid())
                        OnPropertyChanged(() => PreviewImage);
                }
            }
        }
        /// <summary>
        /// Same text handling as A11String.
        /// </summary>
        public string A21String
        {
            get
            {
                if (!this.HasPropertyErrors(() => this.A21String))
                {
                    return this.A21.ToString();
                }
                else return this._a21String;
            }
            set
            {
                if (IsStringNumber(value, () => this.A21String))
                {
                    this.A21 = Double.Parse(value);
                    OnPropertyChanged(() => this.A21String);
                }
                else
                    this._a21String = value;
            }
        }

        /// <summary>
        /// Same rounding and Free-only preview refresh as A11.
        /// </summary>
        public double A22
        {
            get { return this._a22; }
            set 
            {
                double rounded = Math.Round(value, 3);
                SetProperty(ref this._a22, rounded, "A22");
                if(SelectedMatrixType == MatrixType.Free)
                {
                    if(IsMatrixValid())
                        OnPropertyChanged(() => PreviewImage);
                }

            }
        }
        /// <summary>
        /// Same text handling as A11String.
        /// </summary>
        public string A22String
        {
            get
            {
                if (!this.HasPropertyErrors(() => this.A22String))
                {
                    return this.A22.ToString();
                }
                else return this._a22String;
            }
            set
            {
                if (IsStringNumber(value, () => this.A22String))
                {
                    this.A22 = Double.Parse(value);
                    OnPropertyChanged(() => this.A22String);
                }
                else
                    this._a22String = value;
            }
        }

        /// <summary>
        /// Built fresh on every read from the selected variant, so it always reflects the current
        /// MatrixVal1, MatrixVal2 or A values.
        /// </summary>
        public Matrix2D Matrix
        {
            get
            {
                switch (this.SelectedMatrixType)
                {
                    case MatrixType.Rotate:
                        // Pure rotation by MatrixVal1 degrees.
                        return new Matrix2D(new Angle { Deg = this.MatrixVal1 });
                    case MatrixType.Scale:
                        // Uniform scale by MatrixVal1.
                        return new Matrix2D(this.MatrixVal1);
                    case MatrixType.RotateScale:
                        // Rotation by MatrixVal1 degrees combined with the scale factor in
                        // MatrixVal2.
                        return new Matrix2D(new Angle { Deg = this.MatrixVal1 }, this.MatrixVal2);
                    case MatrixType.ScaleXY:
                        // Separate factors: MatrixVal1 along X, MatrixVal2 along Y.
                        return new Matrix2D(this.MatrixVal1, this.MatrixVal2);
                    default:
                        // Free uses the four entries as entered.
                        return new Matrix2D(A11, A12, A21, A22);
                }
            }
        }

        #endregion
        #region VM: MatrixTransformationTypes

        public double MatrixVal1
        {
            get { return this._matrixVal1; }
            set
            {
                // Angles are only wrapped for the variants that read MatrixVal1 as degrees; scale
                // factors pass through untouched.
                if ((this.SelectedMatrixType == MatrixType.Rotate) || (this.SelectedMatrixType == MatrixType.RotateScale))
                {
                    // Shifts out-of-range angles by whole turns, e.g. 190 becomes (370 % 360) −
                    // 180 = −170, −190 becomes (−370 % 360) + 180 = 170, and −180 becomes 180.
                    if (value <= -180)
                    {
                        value = ((value - 180) % 360 + 180);
                    }
                    else if (value > 180)
                    {
                        value = ((value + 180) % 360 - 180);
                    }

                }
                // An unchanged value skips the matrix rebuild and the preview refresh.
                if (this._matrixVal1 != value)
                {
                    SetProperty(ref this._matrixVal1, value, "MatrixVal1");
                    UpdateMatrix();
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        public string MatrixVal1String
        {
            get
            {
                // Returns the rejected text while an error is recorded, otherwise the current
                // number.
                if (!this.HasPropertyErrors(() => this.MatrixVal1String))
                {
                    return this.MatrixVal1.ToString();
                }
                else return this._matrixVal1String;
            }
            set
            {
                // Two stages: the text must parse, then the number must meet the current variant's
                // limits; a failure at either stage keeps the text and leaves MatrixVal1 as it
                // was.
                if (IsStringNumber(value, () => this.MatrixVal1String))
                {
                    if (Val1Valid(value))
                    {
                        this.MatrixVal1 = Double.Parse(value);
                    }
                    else
                        this._matrixVal1String = value;
                }
                else
                    this._matrixVal1String = value;
            }
        }

        /// <summary>
        /// Caption of the first value box, set by UpdateViewInfo.
        /// </summary>
        public string MatrixVal1Label
        {
            get { return this._matrixVal1Label; }
            set { SetProperty(ref this._matrixVal1Label, value, "MatrixVal1Label"); }
        }

        /// <summary>
        /// No wrapping here, since MatrixVal2 is only ever read as a scale factor.
        /// </summary>
        public double MatrixVal2
        {
            get { return this._matrixVal2; }
            set
            {
                if (this._matrixVal2 != value)
                {
                    SetProperty(ref this._matrixVal2, value, "MatrixVal2");
                    UpdateMatrix();
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        /// <summary>
        /// Same two-stage handling as MatrixVal1String, with the limits from IsVal2Valid.
        /// </summary>
        public string MatrixVal2String
        {
            get
            {
                if (!this.HasPropertyErrors(() => this.MatrixVal2String))
                {
                    return this.MatrixVal2.ToString();
                }
                else return this._matrixVal2String;
            }
            set
            {
                if (IsStringNumber(value, () => this.MatrixVal2String))
                {
                    if (IsVal2Valid(value))
                    {
                        this.MatrixVal2 = Double.Parse(value);
                    }
                    else
                        this._matrixVal2String = value;
                }
                else
                    this._matrixVal2String = value;
            }
        }

        /// <summary>
        /// Caption of the second value box; left empty for variants that use one value.
        /// </summary>
        public string MatrixVal2Label
        {
            get { return this._matrixVal2Label; }
            set { SetProperty(ref this._matrixVal2Label, value, "MatrixVal2Label"); }
        }

        #endregion
        #region VM: ViewElements

        /// <summary>
        /// Rotate and Scale show one value box, RotateScale and ScaleXY two, Free none.
        /// </summary>
        public bool T1Visible
        {
            get { return this._t1Visible; }
            set { SetProperty(ref this._t1Visible, value, "T1Visible"); }
        }

        public bool T2Visible
        {
            get { return this._t2Visible; }
            set { SetProperty(ref this._t2Visible, value, "T2Visible"); }
        }

        /// <summary>
        /// The private setter leaves UpdateViewInfo as the only place that switches editing of the
        /// A boxes.
        /// </summary>
        public bool MatrixTextBoxesEnabled
        {
            get { return this._matrixReadOnly; }
            private set { SetProperty(ref this._matrixReadOnly, value, "MatrixTextBoxesEnabled"); }
        }

        #endregion
        #region VM: Transformation Selection

        public MatrixType SelectedMatrixType
        {
            get { return this._selectedMatrixVariant; }
            // SetProperty reports a change, and the preview is only refreshed when no property has
            // a recorded error.
            set { if (SetProperty(ref this._selectedMatrixVariant, value, "SelectedMatrixType") && !ErrorsContainer.HasErrors) OnPropertyChanged(() => PreviewImage); }
        }

        public string SelectedMatrixTypeString
        {
            get { return this._selectedMatrixTypeString; }
            set
            {
                if(SetProperty(ref this._selectedMatrixTypeString, value, "SelectedMatrixTypeString"))
                {
                    // The enum is set before UpdateViewInfo because MatrixVal1 wrapping, the
                    // validators and Matrix all branch on it; a name outside the enum makes
                    // Enum.Parse throw.
                    SelectedMatrixType = (MatrixType)Enum.Parse(typeof(MatrixType), SelectedMatrixTypeString);
                    // Sets labels and visibility and writes the variant's default values through
                    // the string setters, which may already rebuild the matrix.
                    UpdateViewInfo();
                    // Texts typed for the previous variant no longer apply and are dropped.
                    this._matrixVal1String = null;
                    this._matrixVal2String = null;
                    // The current numeric values must pass the new variant's limits before the
                    // matrix is rebuilt; otherwise the A values keep their previous contents.
                    if (Val1Valid(this._matrixVal1String) &&
                        IsVal2Valid(this._matrixVal2String))
                    {
                        // Converting the current numbers back to text runs them through the new
                        // variant's limits and also replaces any error left from the previous
                        // variant; the defaults just written (0 or 1) meet every limit, e.g.
                        // Scale's 1 is neither zero nor above 10.
                        if (Val1Valid(MatrixVal1.ToString()))
                        {
                            if (IsVal2Valid(MatrixVal2.ToString()))
                            {
                                // Writes the variant's matrix into A11–A22, then records on Matrix
                                // whether those entries have a non-zero determinant.
                                UpdateMatrix();
                                IsMatrixValid();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the selection list; the same array is shared by all instances.
        /// </summary>
        public string[] MatrixTypeArray
        {
            get
            {
                return _matrixTypeArray;
            }
        }

        #endregion

        #region Helping Functions for VM


        /// <summary>
        /// Resets the view for the selected variant: angles start at 0 and scale factors at 1, so
        /// the selection begins as the identity; Free instead sets the A values to the identity.
        /// </summary>
        private void UpdateViewInfo()
        {
            switch (SelectedMatrixType)
            {
                case MatrixType.Rotate:
                    MatrixVal1Label = "Degree:";
                    MatrixVal2Label = "";
                    T1Visible = true;
                    T2Visible = false;
                    // The A boxes are editable only in Free; other variants display the computed
                    // entries.
                    MatrixTextBoxesEnabled = false;
                    MatrixVal1String = "0";
                    MatrixVal2String = "1";
                    break;
                case MatrixType.RotateScale:
                    MatrixVal1Label = "Degree:";
                    MatrixVal2Label = "Scale Factor:";
                    T1Visible = true;
                    T2Visible = true;
                    MatrixTextBoxesEnabled = false;
                    MatrixVal1String = "0";
                    MatrixVal2String = "1";
                    break;
                case MatrixType.Scale:
                    MatrixVal1Label = "Scale Factor:";
                    MatrixVal2Label = "";
                    T1Visible = true;
                    T2Visible = false;
                    MatrixTextBoxesEnabled = false;
                    MatrixVal1String = "1";
                    MatrixVal2String = "1";
                    break;
                case MatrixType.ScaleXY:
                    MatrixVal1Label = "Scale Factor X:";
                    MatrixVal2Label = "Scale Factor Y:";
                    T1Visible = true;
                    T2Visible = true;
                    MatrixTextBoxesEnabled = false;
                    MatrixVal1String = "1";
                    MatrixVal2String = "1";
                    break;
                case MatrixType.Free:
                    MatrixVal1Label = "";
                    MatrixVal2Label = "";
                    T1Visible = false;
                    T2Visible = false;
                    MatrixTextBoxesEnabled = true;
                    // Through the A setters, so each value is rounded and, being Free, a preview
                    // refresh follows when the determinant is non-zero.
                    A11 = 1;
                    A12 = 0;
                    A21 = 0;
                    A22 = 1;
                    break;
            }
            // Raised unconditionally because a setter skips its own notice when the value did not
            // change, so bound boxes could otherwise keep stale or rejected text.
            OnPropertyChanged(() => MatrixVal1String);
            OnPropertyChanged(() => MatrixVal2String);
            OnPropertyChanged(() => A11String);
            OnPropertyChanged(() => A12String);
            OnPropertyChanged(() => A21String);
            OnPropertyChanged(() => A22String);
        }
        #region Error messages

        /// <summary>
        /// The expression keys the error to the calling property, so each text box gets its own
        /// error; null, empty or non-numeric text such as "abc" fails Double.TryParse and records
        /// "must be a number".
        /// </summary>
        private bool IsStringNumber<TProperty>(string input, Expression<Func<TProperty>> propertyExpression)
        {
            double test;

            if (!Double.TryParse(input, out test))
            {
                string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBeANumber"));
                ErrorsContainer.SetErrors(propertyExpression, new[] { errorInfo });
                return false;
            }
            ErrorsContainer.ClearErrors(propertyExpression);
            return true;
        }

        private bool IsMatrixValid()
        {
            // Checks the A values, not Matrix, since they are what Process applies.
            Matrix2D testMatrix = new Matrix2D(A11, A12, A21, A22);
            double det = testMatrix.Det;
            // A determinant below 1e-6 in magnitude counts as singular, e.g. A11=1, A12=2,
            // A21=0.5, A22=1 gives 1·1 − 2·0.5 = 0.
            double epsilon = Math.Pow(10, -6);
            if (Math.Abs(det) < epsilon)
            {
                string errorInfo = string.Format(Localization.GetString("ImageProcessors_MatrixMustBeInvertible"));
                // The error is recorded on Matrix rather than on any single entry.
                ErrorsContainer.SetErrors(() => Matrix, new[] { errorInfo });

                return false;
            }
            ErrorsContainer.ClearErrors(() => Matrix);
            return true;
        }

        /// <summary>
        /// A null text counts as valid, which is what SelectedMatrixTypeString passes after
        /// clearing the stored texts; Double.Parse is reached only after IsStringNumber or a
        /// ToString round trip.
        /// </summary>
        private bool Val1Valid(string val)
        {
            if (val == null)
                return true;
            double value = Double.Parse(val);
            // For Scale, 0 is rejected at once; a value above 10, e.g. 12, records an error that
            // the final check turns into false, while e.g. 0.5 clears the error.
            if(SelectedMatrixType == MatrixType.Scale)
            {
                if (value == 0)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MatrixVal1String, new[] { errorInfo });
                    return false;
                }
                else if(value > 10)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 10);
                    ErrorsContainer.SetErrors(() => MatrixVal1String, new[] { errorInfo });
                }
                else
                {
                    ErrorsContainer.ClearErrors(() => MatrixVal1String);
                }

            }
            else if(SelectedMatrixType == MatrixType.ScaleXY)
            {
                if (value == 0)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MatrixVal1String, new[] { errorInfo });
                    return false;
                }
                else if (value > 10)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 10);
                    ErrorsContainer.SetErrors(() => MatrixVal1String, new[] { errorInfo });
                }
                else
                {
                    ErrorsContainer.ClearErrors(() => MatrixVal1String);
                }
            }
            else
            {
                 // Rotate, RotateScale and Free place no limit on the first value here, so any
                 // earlier error on it is cleared.
                 ErrorsContainer.ClearErrors(() => MatrixVal1String);
            }
            // The result is read back from the recorded errors, so the "above 10" branches return
            // false without an early return.
            if (!this.HasPropertyErrors(() => MatrixVal1String))
                return true;
            return false;
        }
        
        /// <summary>
        /// Checks the second value for the two variants that use it; like Val1Valid, a null text
        /// counts as valid.
        /// </summary>
        private bool IsVal2Valid(string val)
        {
            if (val == null)
                return true;
            double value = Double.Parse(val);
            if (SelectedMatrixType == MatrixType.RotateScale)
            {
                // Zero records an error without returning; the final error check still makes the
                // result false.
                if (value == 0)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MatrixVal2String, new[] { errorInfo });
                }
                else if (value > 10)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 10);
                    ErrorsContainer.SetErrors(() => MatrixVal2String, new[] { errorInfo });
                }
                else
                {
                    ErrorsContainer.ClearErrors(() => MatrixVal2String);
                }
            }
            else if (SelectedMatrixType == MatrixType.ScaleXY)
            {
                if (value == 0)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MatrixVal2String, new[] { errorInfo });
                }
                else if (value > 10)
                {
                    string errorInfo = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 10);
                    ErrorsContainer.SetErrors(() => MatrixVal2String, new[] { errorInfo });
                }
                else
                {
                    ErrorsContainer.ClearErrors(() => MatrixVal2String);
                }
            }
            else
            {
                // Rotate, Scale and Free do not use MatrixVal2, so any old error on it is cleared.
                ErrorsContainer.ClearErrors(() => MatrixVal2String);
            }
            if (!this.HasPropertyErrors(() => MatrixVal2String))
                return true;
            return false;
        }

        /// <summary>
        /// Created lazily; every change of a property's errors is forwarded as ErrorsChanged with
        /// that property name, which WPF bindings use to re-query GetErrors.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ErrorsContainer<string>(propertyName =>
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
        /// Hands the bindings the messages recorded for one property through the validators above.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return this.ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Hidden from the property grid; true while any property, including Matrix, has a recorded
        /// error.
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get
            {
                return this.ErrorsContainer.HasErrors;
            }
        }


        #endregion
        #endregion
        #endregion

        #endregion
    }
}
