/*
 * Lets the user pick rotation and scale combinations from a checkbox grid and returns them as
 * transformation matrices. BuildCheckboxGrid lays out one checkbox per rotation column and scale
 * row, tags each with its TransformationDefinition, and rebuilds the grid when the window loads or
 * either step control changes. On the button click, the checked and enabled boxes are gathered and
 * ordered by TransformationSorter so that those nearest the identity come first. They are then
 * stored in Transformations, and the dialog closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Stemmer.Cvb;
using TeachBench.Base.Views;

namespace TeachBench.Minos.Views
{
    /// <summary>
    /// Interaction logic for TransformationsWindow.xaml
    /// </summary>
    public partial class TransformationsWindow : ChildWindow
    {
        /// <summary>
        /// Settings of one grid cell: Rotation in whole degrees, Scale as a factor where 1.0 means
        /// 100%, and the Column and Row of its checkbox.
        /// </summary>
        private struct TransformationDefinition
        {
            public int Rotation;
            public double Scale;
            public int Column;
            public int Row;
        }

        private class TransformationSorter : IComparer<TransformationDefinition>
        {
            /// <summary>
            /// Orders by distance from the identity: absolute rotation in degrees plus absolute
            /// scale deviation in percent, truncated to an integer. For example 10° at 1.5 gives 10
            /// + 50 = 60, while -30° at 1.0 gives 30 and sorts first.
            /// </summary>
            public int Compare(TransformationDefinition a, TransformationDefinition b)
            {
                int aRot = a.Rotation;
                int bRot = b.Rotation;
                int aScale = (int)((a.Scale - 1) * 100);
                int bScale = (int)((b.Scale - 1) * 100);

                int normA = Math.Abs(aRot) + Math.Abs(aScale);
                int normB = Math.Abs(bRot) + Math.Abs(bScale);

                return normA - normB;
            }
        }

        public TransformationsWindow()
        {
            InitializeComponent();
            // The owner is the last listed open window other than the main window and this one;
            // with no such window, the main window is used.
            Owner = Application
                .Current
                .Windows
                .OfType<Window>()
                .Where(win => win != null && win != Application.Current.MainWindow && win != this)
                .LastOrDefault();

            if (Owner == null)
            {
                Owner = Application.Current.MainWindow;
            }
        }

        private const int CHECKBOXCELLSIZE = 17;
        private const int CHECKBOXROWSMAX = 16;
        private const int CHECKBOXCOLUMNSMAX = 36;

        private const double SCALEMIN = 50;
        private const double SCALEMAX = 200;
        private const double ROTATIONMIN = -179.9;
        private const double ROTATIONMAX = 180;

        public bool PreventNewModels
        {
            get { return PreventNewModelsCheckBox.IsChecked.Value; }
        }

        public List<Matrix2D> Transformations { get; private set; }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            BuildCheckboxGrid();
        }

        private void OrientationStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            BuildCheckboxGrid();
        }

        private void ScaleStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            BuildCheckboxGrid();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            List<TransformationDefinition> defs = new List<TransformationDefinition>();

            foreach (object x in CheckBoxGrid.Children)
            {
                CheckBox c = x as CheckBox;
                // Disabled boxes are skipped, so the fixed 0°/100% cell never reaches
                // Transformations; a box whose state or tag cannot be read is passed over by the
                // catch.
                if ((c != null) && c.IsEnabled)
                {
                    try
                    {
                        if (c.IsChecked.Value)
                        {
                            TransformationDefinition def = (TransformationDefinition)c.Tag;
                            defs.Add(def);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            defs.Sort(new TransformationSorter());

            Transformations = new List<Matrix2D>(defs.Count);
            foreach (TransformationDefinition def in defs)
            {
                Transformations.Add(new Matrix2D(Angle.FromDegrees(def.Rotation), def.Scale));
            }

            // Transformations is only assigned here, so it stays null if the window is closed any
            // other way.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Estimated rotation columns, capped at CHECKBOXCOLUMNSMAX; with a 15° step, 359.9 / 15
        /// rounds to 24.
        /// </summary>
        private int NumColumns()
        {
            int rotStep = OrientationStep.Value.Value;
            int res = (int)Math.Round((ROTATIONMAX - ROTATIONMIN) / rotStep);

            return res > CHECKBOXCOLUMNSMAX ? CHECKBOXCOLUMNSMAX : res;
        }

        /// <summary>
        /// Estimated scale rows including both ends, capped at CHECKBOXROWSMAX; with a 25% step,
        /// 150 / 25 + 1 gives 7.
        /// </summary>
        private int NumRows()
        {
            int scaleStep = ScaleStep.Value.Value;
            int res = (int)Math.Round((SCALEMAX - SCALEMIN) / scaleStep) + 1;

            return res > CHECKBOXROWSMAX ? CHECKBOXROWSMAX : res;
        }

        private void BuildCheckboxGrid()
        {
            // The step controls' change handlers can run before both controls are assigned, so
            // nothing is built until both exist.
            if ((ScaleStep == null) || (OrientationStep == null))
            {
                return;
            }

            int cols = NumColumns();
            int rows = NumRows();
            // ccol and crow are the column offset of 0° and the row offset of 100% from the low
            // end of each range.
            int ccol = (cols + 1) / 2;
            int crow = rows / 2;

            // compute min/max params to show.
            int minOr = -ccol * OrientationStep.Value.Value;
            int minSc = 100 - crow * ScaleStep.Value.Value;

            // enforce limits
            if (minOr < ROTATIONMIN)
            {
                // Clamping to -180 recomputes ccol so 0° stays aligned; with a 10° step, minOr is
                // -180 and ccol is 18.
                minOr = (int)Math.Floor(ROTATIONMIN);
                ccol = -minOr / OrientationStep.Value.Value;
            }

            // Recounts the columns that fit from minOr without passing ROTATIONMAX, replacing the
            // NumColumns estimate.
            int col = 1;
            for (int val = minOr; col < CHECKBOXCOLUMNSMAX && val + OrientationStep.Value.Value <= ROTATIONMAX; col++, val += OrientationStep.Value.Value)
            {
            }
            cols = col;

            if (minSc < SCALEMIN)
            {
                // With a 10% step, 16 rows give crow 8 and minSc 20, so minSc is raised to 50 and
                // crow becomes 5, putting 100% five rows above the bottom.
                minSc = (int)SCALEMIN;
                crow = (int)(100 - minSc) / ScaleStep.Value.Value;
            }

            int row = 1;
            for (int val = minSc; row < CHECKBOXROWSMAX && val + ScaleStep.Value.Value <= SCALEMAX; row++, val += ScaleStep.Value.Value)
            {
            }
            rows = row;

            // The grid is rebuilt from scratch, so check marks are lost whenever a step changes.
            CheckBoxGrid.Children.Clear();

            CheckBoxGrid.ColumnDefinitions.Clear();
            CheckBoxGrid.RowDefinitions.Clear();

            for (int c = 0; c < cols; c++)
            {
                CheckBoxGrid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(CHECKBOXCELLSIZE)
                });
            }

            for (int r = 0; r < rows; r++)
            {
                CheckBoxGrid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(CHECKBOXCELLSIZE)
                });
            }

            // An extra auto-sized column and row hold the scale and rotation labels.
            CheckBoxGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });
            CheckBoxGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = GridLength.Auto
            });

            for (int c = 0; c < cols; c++)
            {
                for (int r = 0; r < rows; r++)
                {
                    // Scale falls as r grows, so row 0 holds the largest scale and row rows - crow
                    // - 1 holds 100%; column ccol is 0°.
                    TransformationDefinition def = new TransformationDefinition()
                    {
                        Column = c,
                        Row = r,
                        Rotation = (c - ccol) * OrientationStep.Value.Value,
                        Scale = ((rows - r - 1 - crow) * ScaleStep.Value.Value + 100.0) / 100.0
                    };

                    CheckBox cb = new CheckBox()
                    {
                        Tag = def,
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        ToolTip = string.Format("Rotation: {0}°" + System.Environment.NewLine + "Scale: {1}%",
                                    def.Rotation, (def.Scale * 100.0).ToString("F0"))
                    };

                    // The identity cell is shown checked and locked as a fixed reference.
                    if ((c == ccol) && (r == (rows - crow - 1)))
                    {
                        cb.IsEnabled = false;
                        cb.IsChecked = true;
                    }

                    // A shaded Frame behind each cell of the identity row and column marks the
                    // axes; it is added before the checkbox so the checkbox draws on top.
                    if (c == ccol || r == (rows - crow - 1))
                    {
                        Frame f = new Frame()
                        {
                            Background = SystemColors.InactiveCaptionBrush
                        };
                        CheckBoxGrid.Children.Add(f);
                        Grid.SetRow(f, r);
                        Grid.SetColumn(f, c);
                    }

                    CheckBoxGrid.Children.Add(cb);
                    Grid.SetRow(cb, r);
                    Grid.SetColumn(cb, c);
                }
            }

            for (int c = 0; c < cols; c++)
            {
                TextBlock tb = new TextBlock()
                {
                    FontSize = 10,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Top,
                    Text = string.Format("{0}°", (c - ccol) * OrientationStep.Value.Value)
                };

                // The -90° rotation turns the label vertical so it fits the narrow column.
                tb.LayoutTransform = new System.Windows.Media.RotateTransform(-90);

                CheckBoxGrid.Children.Add(tb);
                Grid.SetColumn(tb, c);
                Grid.SetRow(tb, rows);
            }

            for (int r = 0; r < rows; r++)
            {
                TextBlock tb = new TextBlock()
                {
                    FontSize = 10,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = string.Format("{0}%", (rows - r - 1 - crow) * ScaleStep.Value.Value + 100.0)
                };

                CheckBoxGrid.Children.Add(tb);
                Grid.SetColumn(tb, cols);
                Grid.SetRow(tb, r);
            }
        }
    }
}
