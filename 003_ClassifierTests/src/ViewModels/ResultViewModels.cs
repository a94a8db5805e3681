/*
 * View models that show analysis results as colour overlays over the raw data planes, with a
 * legend. ResultViewModelBase holds the analysis data, overlay and scale bitmaps, scale limits,
 * class brushes and legend choice, raising change notifications from each setter, and saves the
 * data to XML. CreateColorOverlay turns one float plane into a BGRA bitmap through a colour map
 * and builds a matching scale. SearchResultViewModel uses it for a confidence map from plane 1. It
 * also draws its own depth overlay from plane 0 and the per-step confidence planes from index 2
 * on, listing the step hues in Classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ClassifierTests.Models;
using ClassifierTests.Properties;
using ClassifierTests.Utilities;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;

namespace ClassifierTests.ViewModels
{
	public class ResultViewModelBase: ViewModelBase
	{
		private AnalysisData _data;
		private BitmapSource _scale;
		/// <summary>
		/// These start as NaN and are assigned by CreateColorOverlay and by the
		/// SearchResultViewModel constructor.
		/// </summary>
		private float _scaleMin = float.NaN;
		private float _scaleMax = float.NaN;
		private Dictionary<string, SolidColorBrush> _classes;
		private Legend _legendToShow;
		/// <summary>
		/// Width of the scale bitmap in pixels; CreateScale derives its stride from this.
		/// </summary>
		protected const int LegendWidth = 22;


		public enum Legend
		{ None, Scale, List }

		private BitmapSource _dataOverlay;

		public ResultViewModelBase()
		{
			SaveAnalysisCommand = new SimpleCommand<object>(x => OnSaveAnalysis(), x => OnCanExecuteSaveAnalysis());
		}

		public AnalysisData Data
		{
			get => _data;
			set
			{
				// Comparison is by reference: assigning the same instance raises no notification.
				if (value == _data)
					return;
				_data = value;
				OnPropertyChanged();
			}
		}

		public BitmapSource Scale
		{
			get => _scale;
			protected set
			{
				if (value == _scale)
					return;
				_scale = value;
				OnPropertyChanged();
			}
		}

		public float ScaleMin
		{
			get => _scaleMin;
			set
			{
				if (value == _scaleMin)
					return;
				_scaleMin = value;
				OnPropertyChanged();
			}
		}

		public float ScaleMax
		{
			get => _scaleMax;
			set
			{
				if (value == _scaleMax)
					return;
				_scaleMax = value;
				OnPropertyChanged();
			}
		}

		public Dictionary<string, SolidColorBrush> Classes
		{
			get => _classes;
			set
			{
				if (value == _classes)
					return;
				_classes = value;
				OnPropertyChanged();
			}
		}

		public Legend LegendToShow
		{
			get => _legendToShow;
			set
			{
				if (value == _legendToShow)
					return;
				_legendToShow = value;
				OnPropertyChanged();
			}
		}

		public BitmapSource DataOverlay
		{
			get => _dataOverlay;
			protected set
			{
				if (value == _dataOverlay)
					return;
				_dataOverlay = value;
				OnPropertyChanged();
			}
		}

		protected void CreateColorOverlay(Func<float, Color> colorMap, float min, float max,
			LinearAccessData<float> rawDataAccess, Func<float, Color> scaleColorMap = null)
		{
			var pixelFormat = PixelFormats.Bgra32;
			// Bgra32 is 32 bits per pixel, so a 640-pixel row takes (640*32+7)/8 = 2560 bytes.
			var stride = (Data.RawData.Width*pixelFormat.BitsPerPixel + 7)/8;
			var overlayBits = new byte[stride*Data.RawData.Height];
			// The limits are only stored for display. The colour map receives the raw pixel values
			// unchanged, so it must do any scaling itself.
			ScaleMin = min;
			ScaleMax = max;

			var opts = new ParallelOptions
			           {
				           MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism
			           };

			// Each row writes only the bytes from y*stride onward, so parallel rows never overlap
			// in overlayBits.
			Parallel.For(0, Data.RawData.Height, opts, y =>
			                                           {
				                                           int ptrI = y*stride;

				                                           for (int x = 0; x < Data.RawData.Width; x++)
				                                           {
					                                           var col = colorMap(rawDataAccess[x, y]);

					                                           // Bgra32 stores the bytes in the order blue, green,
					                                           // red, alpha.
					                                           overlayBits[ptrI++] = col.B;
					                                           overlayBits[ptrI++] = col.G;
					                                           overlayBits[ptrI++] = col.R;
					                                           overlayBits[ptrI++] = col.A;
				                                           }
			                                           });

			DataOverlay = BitmapSource.Create(Data.RawData.Width, Data.RawData.Height,
				96, 96, pixelFormat, null, overlayBits, stride);
			// The scale samples values from 0 to 1, while the overlay maps raw values. A separate
			// scaleColorMap lets the legend match when the two ranges differ.
			Scale = scaleColorMap != null ? CreateScale(scaleColorMap) : CreateScale(colorMap);

			LegendToShow = Legend.Scale;
		}

		protected static BitmapSource CreateScale(Func<float, Color> colorMap)
		{
			var pixelFormat = PixelFormats.Bgra32;
			// 22 pixels * 32 bits / 8 = 88 bytes per row.
			var stride = LegendWidth*pixelFormat.BitsPerPixel/8;
			var scaleBits = new byte[stride*256];

			var opts = new ParallelOptions
			           {
				           MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism
			           };

			// Row y samples (255-y)/255, so the top row shows 1.0 and the bottom row shows 0.0.
			// For example, y = 51 gives 0.8.
			Parallel.For(0, 256, opts, y =>
			                           {
				                           int ptrI = y*stride;
				                           float rVal = (255 - y)/(float) 255;

				                           var col = colorMap(rVal);

				                           for (int x = 0; x < LegendWidth; x++)
				                           {
					                           scaleBits[ptrI++] = col.B;
					                           scaleBits[ptrI++] = col.G;
					                           scaleBits[ptrI++] = col.R;
					                           scaleBits[ptrI++] = col.A;
				                           }
			                           });

			return BitmapSource.Create(LegendWidth, 256, 96, 96,
				pixelFormat, null, scaleBits, stride);
		}

		public ICommand SaveAnalysisCommand { get; }

		protected void OnSaveAnalysis()
		{
			// Any exception from the dialog or the save is shown in a message box instead of
			// propagating.
			try
			{
				FileDialogs.SaveByDialog(Data,
					(d, n) =>
					{
						d.Save(n, true);
					},
					"Save Analysis Data", "Analysis Data (*.xml)|*.xml|All Files (*.*)|*.*");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error saving analysis data");
			}
		}

		protected bool OnCanExecuteSaveAnalysis()
		{
			// Saving is always enabled.
			return true;
		}
	}

	public class SearchResultViewModel : ResultViewModelBase
	{
		private float _traceConfidenceThreshold = 0.25f;

		public SearchResultViewModel(AnalysisData data)
		{
			GenerateEndResultConfidenceMapCommand = new SimpleCommand<object>(x => OnGenerateEndResultConfidenceMap());
			GenerateSearchDepthMapCommand = new SimpleCommand<object>(x => OnGenerateSearchDepthMap());

			Data = data;
			// Initial scale limits come from element 0 of the quality ranges; the confidence map
			// later switches to element 1.
			ScaleMin = data.MinQuality[0];
			ScaleMax = data.MaxQuality[0];
		}

		public ICommand GenerateEndResultConfidenceMapCommand { get; }

		protected void OnGenerateEndResultConfidenceMap()
		{
			// Once the scale legend is showing, repeated calls do nothing. After the depth map has
			// switched to the list legend, a call rebuilds the overlay.
			if (LegendToShow == Legend.Scale)
			{
				return;
			}

			// The default 0..1 range is used, so quality values outside it are clamped to the end
			// colours.
			Func<float, Color> colorMap = val => Coloring.HotColdColorMap(val);

			CreateColorOverlay(colorMap, Data.MinQuality[1], Data.MaxQuality[1], Data.RawData.Planes[1].GetLinearAccess<float>());

			LegendToShow = Legend.Scale;
		}

		public ICommand GenerateSearchDepthMapCommand { get; }

		/// <summary>
		/// Colours each pixel by the last search step whose confidence exceeds
		/// TraceConfidenceThreshold, with one hue per step. NaN depth, or no step above the
		/// threshold, gives a transparent pixel.
		/// </summary>
		protected void OnGenerateSearchDepthMap()
		{
			// The step count is the largest depth in plane 0, truncated to int. Zero or less skips
			// drawing, but the list legend is still selected.
			var maxSearchDepth = (int)Data.RawData.Planes[0].MinMax().Max;
			if (maxSearchDepth > 0)
			{
				// This is integer division: 7 steps give 51 degrees, so steps sit at hues 0, 51,
				// 102 and so on.
				var interval = Angle.FromDegrees(360 / maxSearchDepth);

				// A transparent entry keyed "Steps" comes before the keys "1" to n. Key i+1 gets
				// the hue that the overlay uses for step index i.
				var classes = new Dictionary<string, SolidColorBrush>(maxSearchDepth)
							 { { "Steps", new SolidColorBrush(Colors.Transparent) } };
				for (int i = 0; i < maxSearchDepth; ++i)
				{
					var color = Coloring.RgbFromHsi(interval * i, 1.0f, 1.0f);
					classes.Add((i + 1).ToString(), new SolidColorBrush(color));
				}

				Classes = classes;

				var pixelFormat = PixelFormats.Bgra32;
				var stride = (Data.RawData.Width * pixelFormat.BitsPerPixel + 7) / 8;
				var overlayBits = new byte[stride * Data.RawData.Height];

				// The accessors are fetched once. Index 0 holds the depth, and index i+2 holds the
				// confidence of step i.
				var rawDataAccess = Data.RawData.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

				var opts = new ParallelOptions
				{
					MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism
				};

				Parallel.For(0, Data.RawData.Height, opts, y =>
														  {
															  int ptrI = y * stride;

															  for (int x = 0; x < Data.RawData.Width; x++)
															  {
																  Color col;
																  float val = rawDataAccess[0][x, y];
																  if (float.IsNaN(val))
																	  col = Color.FromScRgb(0, 0, 0, 0);
																  else
																  {
																	  var idx = -1;
																	  // The scan runs from step depth-1 down to 0 and
																	  // keeps the deepest step above the threshold. With
																	  // depth 3, confidences 0.4, 0.1, 0.2 and threshold
																	  // 0.25, steps 2 and 1 fail and step 0 wins, giving
																	  // hue 0.
																	  for (int i = (int)val - 1; i >= 0; --i)
																	  {
																		  if (rawDataAccess[i + 2][x, y] > TraceConfidenceThreshold)
																		  {
																			  idx = i;
																			  break;
																		  }
																	  }

																	  if (idx == -1)
																		  col = Color.FromScRgb(0, 0, 0, 0);
																	  else
																	  {
																		  col = Coloring.RgbFromHsi(idx * interval, 1.0f, 1.0f);
																	  }
																  }

																  overlayBits[ptrI++] = col.B;
																  overlayBits[ptrI++] = col.G;
																  overlayBits[ptrI++] = col.R;
																  overlayBits[ptrI++] = col.A;
															  }
														  });

				DataOverlay = BitmapSource.Create(Data.RawData.Width, Data.RawData.Height,
					96, 96, pixelFormat, null, overlayBits, stride);
			}

			LegendToShow = Legend.List;
		}

		/// <summary>
		/// The threshold is read only while the depth map is being drawn. A new value shows only
		/// when the map is generated again.
		/// </summary>
		public float TraceConfidenceThreshold
		{
			get => _traceConfidenceThreshold;
			set
			{
				if (value == _traceConfidenceThreshold)
					return;
				_traceConfidenceThreshold = value;
				OnPropertyChanged();
			}
		}
	}
}
