/*
 * Shows predictor test results. Classification results get the confusion-matrix grid and the
 * confidence histogram, and any other result gets only the scatter plot. When the window loads it
 * watches the grid's ItemsSource and calls AdjustCells to align cells and disable the first two
 * columns and the last row. Focusing any other matrix cell opens a popup that lists the samples
 * behind that cell, sorted by confidence, with a per-class confidence distribution and the sample
 * image where one can be shown. The popup sizes itself through the two GridLength dependency
 * properties. The threshold slider pushes its value into the view model and refreshes the grid.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Views;
using TeachBench.PolimagoCR.ViewModels;
using c = System.ComponentModel;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.SampleDatabase;
using System;
using System.Collections.Generic;
using Stemmer.Cvb.Polimago.Testing;
using Stemmer.Cvb;

namespace TeachBench.PolimagoCR.Views
{
    [Export]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    public partial class TestResultView : ChildWindow
    {
        /// <summary>
        /// Both widths default to zero, so the chart and image columns take no space until
        /// ShowDetailsPopup sets them.
        /// </summary>
        public static readonly DependencyProperty DistributionChartWidthProperty = DependencyProperty.Register( "DistributionChartWidth", typeof( GridLength ), typeof( TestResultView ), new PropertyMetadata( new GridLength( 0.0 ) ) );
        public static readonly DependencyProperty ImageDisplayWidthProperty = DependencyProperty.Register( "ImageDisplayWidth", typeof( GridLength ), typeof( TestResultView ), new PropertyMetadata( new GridLength( 0.0 ) ) );
        /// <summary>
        /// Kept in a field so that a repeated Loaded event can dispose the previous watcher before
        /// creating a new one.
        /// </summary>
        private PropertyChangeNotifier _confusionMatrixItemsSourceChangeNotifier;

        /// <summary>
        /// Pixel sizes used by ShowDetailsPopup. ITEMHEIGHT is the height per listed prediction,
        /// BARWIDTH, GAPWIDTH and AXISWIDTH build the distribution chart width, and DISPLAYWIDTH is
        /// the image column width.
        /// </summary>
        private const double ITEMHEIGHT = 105.0;
        private const double BARWIDTH = 40.0;
        private const double GAPWIDTH = 2.0;
        private const double AXISWIDTH = 20.0;
        private const double DISPLAYWIDTH = 100.0;


        public TestResultView( )
        {
            InitializeComponent( );
        }

        /// <summary>
        /// Null when DataContext is of another type. Callers cast further to
        /// ClassificationTestResultViewModel and return when that cast fails.
        /// </summary>
        public TestResultViewModelBase ViewModel
        {
            get { return DataContext as TestResultViewModelBase; }
        }

        /// <summary>
        /// this method sets the header of the columns in the data grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfusionMatrix_AutoGeneratingColumn( object sender, DataGridAutoGeneratingColumnEventArgs e )
        {
            // The header is cleared first so that finally falls back to the property name whenever
            // no display name was found. A descriptor that is not a PropertyDescriptor, or that
            // lacks a DisplayNameAttribute, throws a NullReferenceException that is swallowed
            // here; an empty DisplayName also falls back.
            e.Column.Header = string.Empty;
            try
            {
                c.DisplayNameAttribute dna = ( e.PropertyDescriptor as c.PropertyDescriptor ).Attributes[ typeof( c.DisplayNameAttribute ) ] as c.DisplayNameAttribute;
                e.Column.Header = dna.DisplayName;
            }
            catch
            {
                // ignored
            }
            finally
            {
                if( string.IsNullOrEmpty( e.Column.Header as string ) )
                {
                    e.Column.Header = e.PropertyName;
                }
            }
        }

        /// <summary>
        /// This method executes, when the child window is fully loaded.
        /// Here all not data related and GUI inherent actions are made.
        /// </summary>
        /// <param name="sender"> the view </param>
        /// <param name="e"> the parameters that tell how and from where the execution was triggered </param>
        private void ChildWindow_Loaded( object sender, RoutedEventArgs e )
        {
            // Classification results select the confusion matrix page, and every other result type
            // shows only the scatter plot.
            if( ViewModel is ClassificationTestResultViewModel )
            {
                ScatterPlotPage.Visibility = Visibility.Collapsed;
                ResultViews.SelectedItem = ConfusionMatrixPage;
            }
            else
            {
                ConfusionMatrixPage.Visibility = Visibility.Collapsed;
                ConfidenceHistogramPage.Visibility = Visibility.Collapsed;
                ResultViews.SelectedItem = ScatterPlotPage;
            }

            // Disposing the old notifier before creating a new one keeps repeated Loaded events
            // from stacking ValueChanged handlers.
            if( _confusionMatrixItemsSourceChangeNotifier != null )
            {
                _confusionMatrixItemsSourceChangeNotifier.Dispose( );
            }
            _confusionMatrixItemsSourceChangeNotifier = new PropertyChangeNotifier( ConfusionMatrix, ItemsControl.ItemsSourceProperty );
            _confusionMatrixItemsSourceChangeNotifier.ValueChanged += ( x1, x2 ) => AdjustCells( );
            // Called once now, because ItemsSource may already be set before the notifier exists.
            AdjustCells( );
        }

        private void ConfusionMatrix_ItemsSourceChanged( object sender, EventArgs e )
        {
            ClassificationTestResultViewModel classificationViewModel = ViewModel as ClassificationTestResultViewModel;
            if ( classificationViewModel != null  && classificationViewModel.ConfusionMatrix != null )
            {
                // A handler is added on each ItemsSource change, so edits to the matrix collection
                // reformat the cells.
                classificationViewModel.ConfusionMatrix.CollectionChanged += ( x1, x2 ) => AdjustCells( );
            }
        }

        /// <summary>
        /// Text in the first display column is centered and all other text is right-aligned. Cells
        /// in display columns 0 and 1, and every cell of the last row, are disabled; these are the
        /// same positions ShowDetailsPopup ignores.
        /// </summary>
        private void AdjustCells( )
        {
            if( ConfusionMatrix.ItemsSource == null )
            {
                return;
            }

            // Starts at -1 and is incremented first, so it holds the zero-based index of the
            // current item.
            int iItem = -1;
            foreach( object item in ConfusionMatrix.ItemsSource )
            {
                iItem++;

                DataGridRow row = ConfusionMatrix.ItemContainerGenerator.ContainerFromItem( item ) as DataGridRow;
                // Rows outside the viewport have no container; forcing layout and scrolling to the
                // item creates one. Row may still be null, and the row is then skipped.
                if( row == null )
                {
                    ConfusionMatrix.UpdateLayout( );
                    ConfusionMatrix.ScrollIntoView( item );
                    row = ConfusionMatrix.ItemContainerGenerator.ContainerFromItem( item ) as DataGridRow;
                }
                if( row == null )
                {
                    continue;
                }

                foreach( DataGridColumn column in ConfusionMatrix.Columns )
                {
                    int displayOrder = column.DisplayIndex;
                    // GetCellContent yields a TextBlock only for text cells; other cell contents
                    // are left untouched.
                    TextBlock textBlock = column.GetCellContent( row ) as TextBlock;
                    if( textBlock != null )
                    {
                        if( displayOrder == 0 )
                        {
                            textBlock.TextAlignment = System.Windows.TextAlignment.Center;
                        }
                        else
                        {
                            textBlock.TextAlignment = System.Windows.TextAlignment.Right;
                        }

                        // With 5 items, iItem 4 satisfies 4 + 1 >= 5, so every cell of the last
                        // row is disabled.
                        if( displayOrder == 0 || displayOrder == 1 || iItem + 1 >= ConfusionMatrix.Items.Count )
                        {
                            // The enclosing cell is disabled, not the text, so the cell cannot
                            // take focus and never raises the details popup.
                            DataGridCell parent = textBlock.FindVisualParent<DataGridCell>( );
                            if(parent != null)
                            {
                                parent.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        private void ConfusionMatrix_GotFocus( object sender, RoutedEventArgs e )
        {
            // GotFocus bubbles up from inner elements, so only focus that lands on a cell itself
            // is handled. The column is passed by DisplayIndex, that is by its on-screen position,
            // and the row by the index of CurrentItem.
            DataGridCell sourceCell = e.OriginalSource as DataGridCell;
            if( sourceCell == null )
            {
                return;
            }

            ShowDetailsPopup( sourceCell.Column.DisplayIndex, ConfusionMatrix.Items.IndexOf( ConfusionMatrix.CurrentItem ) );
        }

        /// <summary>
        /// col is the display index and row is the item index. Column 2 gathers every off-diagonal
        /// entry of the row, column 3 gathers that row's rejects, and columns from 4 up map to
        /// class col - 4.
        /// </summary>
        private void ShowDetailsPopup( int col, int row )
        {
            ClassificationTestResultViewModel cvm = ViewModel as ClassificationTestResultViewModel;
            if( cvm == null)
            {
                return;
            }

            // Leave if one of the first two columns of the data cube are selected
            // or the last row.
            if( col == 0 || col == 1 )
            {
                return;
            }
            if( row + 1 >= ConfusionMatrix.Items.Count )
            {
                return;
            }

            SampleClassificationImageList sil = cvm.Parent.Project.CurrentSil as SampleClassificationImageList;

            // Display the images in the popup immediately if either the currently loaded SIL is (still) the one the result
            // was determined on, or the SIL the result was determined on is different but has the same ordered set of
            // class labels and the same number of samples as the currently loaded one.
            bool canDisplayImages = !cvm.Parent.TestResultWasLoaded && sil != null;
            // The sample-count check runs after the label check and overrides it. For example,
            // matching labels with NumExamples 100 against NumSamples 120 still leave images
            // hidden. Without a loaded SIL, images are never shown.
            if( !canDisplayImages && sil != null )
            {
                if( cvm.TestResult.Classes.SequenceEqual( sil.Classes.Select( x => x.Label ) ) )
                {
                    canDisplayImages = true;
                }
                if( cvm.TestResult.NumExamples != sil.NumSamples )
                {
                    canDisplayImages = false;
                }
            }

            var predictions = new List<PredictionResult>( );
            if( col == 2 ) // "Others" column selected
            {
                // For row 1 with 3 classes, the entries [1,0] and [1,2] are gathered, labelled
                // with Classes[1] and Classes[i].
                for( int i=0; i < cvm.MatrixData.NumClasses; ++i )
                {
                    if( i != row )
                    {
                        predictions.AddRange( cvm.MatrixData[ row, i ].Select( x => {
                            // n starts as the raw example index and is replaced by the out value
                            // of GetIndicesForSampleIndex when a SIL is loaded; a is not used. n
                            // becomes the shown ExampleIndex, while the image is still fetched by
                            // the raw index.
                            int a, n = x.ExampleIndex;
                            if( sil != null ) sil.GetIndicesForSampleIndex( x.ExampleIndex, out a, out n );

                            return new PredictionResult( cvm.TestResult.Classes.ToArray( ), cvm.TestResult.Classes[ row ], cvm.TestResult.Classes[ i ], x, canDisplayImages ? sil.GetSampleImage( x.ExampleIndex ) : null, n );
                        } ) );
                    }
                }
            }
            else if( col == 3 ) // Reject column selected
            {
                // Rejects carry the localized reject text in place of a second class name.
                predictions.AddRange( cvm.MatrixData.Rejects( row ).Select( x => {
                    int a, n = x.ExampleIndex;
                    if( sil != null ) sil.GetIndicesForSampleIndex( x.ExampleIndex, out a, out n );

                    return new PredictionResult( cvm.TestResult.Classes.ToArray( ), cvm.TestResult.Classes[ row ], Localization.GetString( "PolimagoCR_Reject" ), x, canDisplayImages ? sil.GetSampleImage( x.ExampleIndex ) : null, n );
                } ) );
            }
            else
            {
                // Display column 5 on row 2 reads MatrixData[2, 1] and labels the entries with
                // Classes[2] and Classes[1].
                int actualClass = col - 4;
                int classifiedAs = row;
                predictions.AddRange( cvm.MatrixData[ classifiedAs, actualClass ].Select( x => {
                    int a, n = x.ExampleIndex;
                    if( sil != null ) sil.GetIndicesForSampleIndex( x.ExampleIndex, out a, out n );

                    return new PredictionResult( cvm.TestResult.Classes.ToArray( ), cvm.TestResult.Classes[ classifiedAs ], cvm.TestResult.Classes[ actualClass ], x, canDisplayImages ? sil.GetSampleImage( x.ExampleIndex ) : null, n );
                } ) );
            }

            // An empty cell opens no popup and leaves the previous sizes unchanged.
            if( predictions.Count < 1 )
            {
                return;
            }
            // Sorts by descending confidence: a result with 0.9 comes before one with 0.4.
            predictions.Sort( ( PredictionResult a, PredictionResult b ) => {
                return Math.Sign( b.Confidence - a.Confidence );
            } );

            // Three classes give 3 * 40 + 4 * 2 + 20 = 148 pixels: one bar per class, one gap
            // before each bar plus one after the last bar, and the axis.
            DistributionChartWidth = new GridLength(( cvm.TestResult.Classes.Count * BARWIDTH ) + ( ( cvm.TestResult.Classes.Count + 1 ) * GAPWIDTH ) + AXISWIDTH );
            ImageDisplayWidth = new GridLength( canDisplayImages ? DISPLAYWIDTH : 0.0 );
            // The popup grows with up to four items: 2 predictions give 210 and 7 give 420.
            ResultDetails.MaxHeight = Math.Min( predictions.Count, 4 ) * ITEMHEIGHT;
            DetailsListView.ItemsSource = predictions;
            ResultDetails.IsOpen = true;
            DetailsListView.Focus( );
        }

        public GridLength DistributionChartWidth
        {
            get { return (GridLength)GetValue( DistributionChartWidthProperty ); }
            set { SetValue( DistributionChartWidthProperty, value ); }
        }

        public GridLength ImageDisplayWidth
        {
            get { return (GridLength)GetValue( ImageDisplayWidthProperty ); }
            set { SetValue( ImageDisplayWidthProperty, value ); }
        }

        private void UpdateThreshold( )
        {
            ClassificationTestResultViewModel cvm = ViewModel as ClassificationTestResultViewModel;
            if( cvm == null )
            {
                return;
            }

            // Only classification results have a threshold. After the view model takes the new
            // value, Refresh makes the grid re-read its rows, and AdjustCells then reapplies
            // alignment and disabling to them.
            cvm.Threshold = ThresholdSlider.Value;
            ConfusionMatrix.Items.Refresh( );
            AdjustCells( );
        }

        /// <summary>
        /// Wraps one library prediction for the details list and adds the two labels, an optional
        /// image, the shown example index and a confidence distribution keyed by class name.
        /// </summary>
        public class PredictionResult : DependencyObject
        {
            private Stemmer.Cvb.Polimago.Testing.ConfusionMatrix.PredictionResult _res;

            public PredictionResult( string[ ] classNames, string className, string classifiedAs, Stemmer.Cvb.Polimago.Testing.ConfusionMatrix.PredictionResult res, Stemmer.Cvb.Image img, int exampleIndex )
            {
                _res = res;
                ClassName = className;
                ClassifiedAs = classifiedAs;
                Image = img;
                ExampleIndex = exampleIndex;

                // Pairs classNames[i] with the i-th confidence, so classNames must be at least as
                // long as the distribution. For ["a","b"] and [0.7, 0.3] the result is (a, 0.7),
                // (b, 0.3).
                ConfidenceDistribution = new List<KeyValuePair<string, double>>( _res.ConfidenceDistribution.Count );
                for( int i = 0; i < _res.ConfidenceDistribution.Count; i++ )
                {
                    ConfidenceDistribution.Add( new KeyValuePair<string, double>( classNames[ i ], _res.ConfidenceDistribution[ i ] ) );
                }
            }

            /// <summary>
            /// Read live from the wrapped result; ShowDetailsPopup sorts by this value.
            /// </summary>
            public double Confidence { get { return _res.Confidence; } }
            public List<KeyValuePair<string,double>> ConfidenceDistribution { get; private set; }
            public string ClassName { get; private set; }
            public string ClassifiedAs { get; private set; }
            public Stemmer.Cvb.Image Image { get; private set; }
            public int ExampleIndex { get; private set; }
        }

        /// <summary>
        /// The threshold is applied only when a drag ends or a key is released, not on every value
        /// change during a drag.
        /// </summary>
        private void ThresholdSlider_DragCompleted( object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e )
        {
            UpdateThreshold( );
        }

        private void ThresholdSlider_KeyUp( object sender, System.Windows.Input.KeyEventArgs e )
        {
            UpdateThreshold( );
        }
    }
}
