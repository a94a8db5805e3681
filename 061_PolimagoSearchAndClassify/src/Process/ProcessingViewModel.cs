/*
 * Runs Polimago search, or search followed by classification, on images from the file-handling
 * view model, using the ROI and search settings from the search-config view model. Single-image
 * runs publish timing, hit count and average quality through bindable properties, then raise a
 * finished event carrying the result. Batch runs walk the folder's file list and append
 * semicolon-separated lines to a new CSV file. Which path runs depends on which classifiers are
 * loaded: a search classifier alone means search, both mean search and classify, and no search
 * classifier means nothing runs. Auto-advance steps through images on a timer, and each image
 * change can start a single run when auto-process is on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb;

namespace PolimagoSearchAndClassify.Process
{
	/// <summary>
	/// View model that controls the processing of searching and classifying
	/// </summary>
	internal class ProcessingViewModel : BaseViewModel
	{
		/// <summary>
		/// Field separator for every CSV line; numbers are formatted with the current culture, so a
		/// decimal comma inside a value does not split a field.
		/// </summary>
		private const string evalDivider = ";";

		private readonly SearchConfig.SearchConfigViewModel _searchConfigVM;
		private readonly FileHandling.FileHandlingViewModel _fileHandlingVM;

		// fields
		private bool _isAutoProcess;
		private bool _isAutoAdvance;
		
		private double _searchTime;
		private double _classifTime;
		private int _numSearchResults;
		private double _avgClassifScore;

		// commands
		private ICommand _singleProcessCommand;
		private ICommand _autoAdvanceCommand;
		private ICommand _batchProcessCommand;

		/// <summary>
		/// Raised only by single-image runs, never by batch processing: this one after a
		/// search-only run, the next after search and classify.
		/// </summary>
		public event EventHandler<ProcessingFinishedEventArgs> SearchProcFinished;
		public event EventHandler<ProcessingFinishedEventArgs> SearchAndClassProcFinished;

		public ProcessingViewModel(FileHandling.FileHandlingViewModel FileHandlingVM,
			SearchConfig.SearchConfigViewModel SearchConfigVM)
		{
			this._searchConfigVM = SearchConfigVM;
			this._fileHandlingVM = FileHandlingVM;

			this._fileHandlingVM.CurrentImageChanged += OnCurrentImageChanged;

			// commands
			this.SingleProcessCommand = DelegateCommand.FromAsync(() => this.SingleProcess());
			this.BatchProcessCommand = DelegateCommand.FromAsync(() => this.BatchProcess());
			this.AutoAdvanceCommand = DelegateCommand.FromAsync(() => this.AutoAdvance());

		}
		#region properties
		/// <summary>
		/// Auto-advance delay in milliseconds, passed to Task.Delay and kept in application
		/// settings; a value outside DelayMin..DelayMax is silently dropped, so with min 100 and
		/// max 5000, setting 50 keeps the old delay and raises no change notification.
		/// </summary>
		public int Delay
		{
			get => Properties.Settings.Default.AutoAdvanceDelay;
			set
			{
				if (this.Delay != value)
				{
					if (value <= DelayMax && value >= DelayMin)
					{
						Properties.Settings.Default.AutoAdvanceDelay = value;
						this.OnPropertyChanged("Delay");
					}
				}
			}
		}
		public int DelayMax
		{
			get => Properties.Settings.Default.AutoAdvanceDelayMax;
			private set
			{
				if (this.DelayMax != value)
				{
					Properties.Settings.Default.AutoAdvanceDelayMax = value;
					this.OnPropertyChanged("DelayMax");
				}
			}
		}
		public int DelayMin
		{
			get => Properties.Settings.Default.AutoAdvanceDelayMin;
			private set
			{
				if (this.DelayMin != value)
				{
					Properties.Settings.Default.AutoAdvanceDelayMin = value;
					this.OnPropertyChanged("DelayMin");
				}
			}
		}
		/// <summary>
		/// When true, each CurrentImageChanged from the file-handling view model starts a single
		/// run, provided that view model reports CanProcess.
		/// </summary>
		public bool IsAutoProcess
		{
			get => this._isAutoProcess;
			set
			{
				if (this.IsAutoProcess != value)
				{
					this._isAutoProcess = value;
					this.OnPropertyChanged("IsAutoProcess");
				}
			}
		}

		/// <summary>
		/// Read by AutoAdvance only before each wait, so clearing it during a wait still lets one
		/// more NextImage call happen before the loop ends.
		/// </summary>
		public bool IsAutoAdvance
		{
			get => this._isAutoAdvance;
			set
			{
				if (this.IsAutoAdvance != value)
				{
					this._isAutoAdvance = value;
					this.OnPropertyChanged("IsAutoAdvance");
				}
			}
		}
		
		/// <summary>
		/// The result properties hold values from the latest single-image run; a search-only run
		/// leaves ClassifTime and AvgClassifScore at their previous values.
		/// </summary>
		public double SearchTime
		{
			get => this._searchTime;
			private set
			{
				if (this.SearchTime != value)
				{
					this._searchTime = value;
					this.OnPropertyChanged("SearchTime");
				}
			}
		}

		public double ClassifTime
		{
			get => this._classifTime;
			private set
			{
				if (this.ClassifTime != value)
				{
					this._classifTime = value;
					this.OnPropertyChanged("ClassifTime");
				}
			}
		}

		public int NumSearchResults
		{
			get => this._numSearchResults;
			private set
			{
				if (this.NumSearchResults != value)
				{
					this._numSearchResults = value;
					this.OnPropertyChanged("NumSearchResults");
				}
			}
		}

		public double AvgClassifScore
		{
			get => this._avgClassifScore;
			private set
			{
				if(this.AvgClassifScore != value)
				{
					this._avgClassifScore = value;
					this.OnPropertyChanged("AvgClassifScore");
				}
			}
		}
		#endregion properties
		#region commands
		public ICommand SingleProcessCommand
		{
			get => this._singleProcessCommand;
			private set
			{
				if (this.SingleProcessCommand != value)
				{
					this._singleProcessCommand = value;
					this.OnPropertyChanged("SingleProcessCommand");
				}
			}
		}

		public ICommand AutoAdvanceCommand
		{
			get => this._autoAdvanceCommand;
			private set
			{
				if (this.AutoAdvanceCommand != value)
				{
					this._autoAdvanceCommand = value;
					this.OnPropertyChanged("AutoAdvanceCommand");
				}
			}
		}

		public ICommand BatchProcessCommand
		{
			get => this._batchProcessCommand;
			private set
			{
				if (this.BatchProcessCommand != value)
				{
					this._batchProcessCommand = value;
					this.OnPropertyChanged("BatchProcessCommand");
				}
			}
		}
		#endregion commands
		#region methods
		/// <summary>
		/// Loops until IsAutoAdvance is false, waiting Delay milliseconds before each step to the
		/// next image.
		/// </summary>
		private async Task AutoAdvance()
		{
			while (this.IsAutoAdvance)
			{
				await Task.Delay(this.Delay);
				_fileHandlingVM.NextImage();
			}
		}
		private void OnCurrentImageChanged(object sender, EventArgs e)
		{
			// An event handler cannot await, so the returned task is handed to Forget instead of
			// being awaited.
			this.AutoProcess().Forget();
		}

		private async Task AutoProcess()
		{
			if (this.IsAutoProcess && _fileHandlingVM.CanProcess)
			{
				await this.SingleProcess();
			}
		}

		/// <summary>
		/// Wrapper method to deal with different processing distinctions
		/// </summary>
		private async Task SingleProcess()
		{
			// create search parameters
			SearchParameters searchParam = new SearchParameters(this._searchConfigVM.ROI,
				this._searchConfigVM.GridStepSize, this._searchConfigVM.Threshold,
				this._searchConfigVM.Locality);
				

			// distinction between search or search and classify
			if (this._fileHandlingVM.SearchCLF != null && this._fileHandlingVM.ClassCLF == null)
			{
				// Search-only path, taken when a search classifier is loaded and no classification
				// classifier is. Busy is set inside the try, so the finally clears it even when
				// Processing.Search throws.
				try
				{
					this.OnBusyStatusChanged(true);
					this.OnReportStatus("currently processing ...");

					ProcessingResult searchRes = await Processing.Search(
						this._fileHandlingVM.CurrentImage,
						this._fileHandlingVM.SearchCLF,
						searchParam);
					this.SearchTime = searchRes.SearchTime;
					this.NumSearchResults = searchRes.SearchResults.Length;

					this.OnReportStatus("search completed");

					// Listeners get the full result, including each hit position, after the
					// summary properties have been updated.
					this.SearchProcFinished?.Invoke(this, new ProcessingFinishedEventArgs(searchRes));
				}
				finally
				{
					this.OnBusyStatusChanged(false);
				}
			}
			else if(this._fileHandlingVM.SearchCLF != null && this._fileHandlingVM.ClassCLF != null)
			{
				try
				{
					this.OnBusyStatusChanged(true);
					this.OnReportStatus("currently processing ...");

					ProcessingResult searchAndClassRes = await Processing.SearchAndClassify(
						this._fileHandlingVM.CurrentImage,
						this._fileHandlingVM.SearchCLF,
						this._fileHandlingVM.ClassCLF,
						searchParam);

					// Average throws on an empty sequence, so with zero search results the score
					// is set to 0 instead.
					if(searchAndClassRes.SearchResults.Length > 0)
					{
						this.AvgClassifScore = searchAndClassRes.ClassifResults.Average(i => i.Quality);
					}
					else
					{
						this.AvgClassifScore = 0;
					}

					this.ClassifTime = searchAndClassRes.ClassTimeAvg;
					this.SearchTime = searchAndClassRes.SearchTime;
					this.NumSearchResults = searchAndClassRes.SearchResults.Length;

					this.OnReportStatus("search and classification completed");

					this.SearchAndClassProcFinished?.Invoke(this, new ProcessingFinishedEventArgs(searchAndClassRes));
				}
				finally
				{
					this.OnBusyStatusChanged(false);
				}
			}
		}


		/// <summary>
		/// Asynchronous file process in a specific folder on search or search and classify based on the available CLF's
		/// For a search this saves a csv file with x,y position and search time
		/// for search and classification it saves for each image all results
		/// </summary>
		private async Task BatchProcess()
		{
			// The file name carries the current local time with colons and slashes turned into dots,
			// because neither is allowed in Windows file names, so each batch run writes a new file in
			// the processed folder.
			var evalFilePath = Path.Combine(this._fileHandlingVM.CurrentFolderPath, "evalFile" + DateTime.Now.ToString().Replace(":", ".").Replace("/", ".") + ".csv") ;
			// A failed header write is only reported and the batch still runs; the later
			// append-mode writers then create the file without the header.
			try
			{
				File.WriteAllText(evalFilePath, this.InitEvalFile());
			}
			catch(Exception exc)
			{
				this.OnReportStatus("Unable to write to evaluation file header. " + exc.Message);
			}

			// Parameters are captured once, so changes to the search configuration during a batch
			// do not affect it.
			SearchParameters searchParam = new SearchParameters(this._searchConfigVM.ROI,
				this._searchConfigVM.GridStepSize, this._searchConfigVM.Threshold,
				this._searchConfigVM.Locality);

			// An exception from opening an image or the writer, or from Processing, ends the whole
			// batch; the finally clears busy and the finished message is not reported.
			try
			{
				this.OnReportStatus("batch processing started");
				this.OnBusyStatusChanged(true);

				int index = 0;
				foreach (var imagePath in this._fileHandlingVM.FileList)
				{
					// index is 1-based for the progress message, e.g. 3/10 for the third file.
					index++;
					// The image is released once its lines are written. The writer is opened in
					// append mode once per image and closed after it, so lines for finished images
					// are flushed to disk even if a later image throws.
					using(var evalFileImg = Image.FromFile(imagePath))
					using(var sw = new StreamWriter(evalFilePath, true))
					{
						if (this._fileHandlingVM.SearchCLF != null && this._fileHandlingVM.ClassCLF == null)
						{
							// Progress is reported only on this search-only path;
							// search-and-classify batches show no per-image progress.
							this.OnReportStatus(string.Format("Processing image no. {0}/{1}", index, this._fileHandlingVM.FileList.Length));

							ProcessingResult searchRes = await Processing.Search(
								evalFileImg,
								this._fileHandlingVM.SearchCLF,
								searchParam);
							
							if(searchRes.SearchResults.Length > 0)
							{
								foreach(var result in searchRes.SearchResults)
								{
									// Search-only lines fill just the first four header columns:
									// file name, X, Y and the image's search time, which repeats
									// on every hit line.
									var line = Path.GetFileName(imagePath) + evalDivider + 
										result.X.ToString() + evalDivider + result.Y.ToString() +evalDivider +
										searchRes.SearchTime.ToString() ;

									// write to text file evalFilePath
									try
									{
										sw.WriteLine(line);
									}
									catch(Exception exc)
									{
										this.OnReportStatus("Unable to write to evaluation file. " + exc.Message);
									}
								}

								// per image number of search results
								var timeBuf = Path.GetFileName(imagePath) + evalDivider + evalDivider + evalDivider + evalDivider
									+ evalDivider + evalDivider + evalDivider
									+ searchRes.SearchResults.Length;

								// write to text file evalFilePath
								try
								{
									// Seven separators after the file name put the count in the
									// eighth column, NumSearchResultsPerImage, e.g.
									// img.bmp;;;;;;;3.
									sw.WriteLine(timeBuf);
								}
								catch (Exception exc)
								{
									this.OnReportStatus("Unable to write to evaluation file. " + exc.Message);
								}
							}
							else
							{
								// file name and search
								try
								{
									// With no hits, only the file name and a message are written,
									// and no count line follows.
									sw.WriteLine(Path.GetFileName(imagePath) + evalDivider +
										"No search results found!");

								}
								catch (Exception exc)
								{
									this.OnReportStatus("Unable to write to evaluation file. " + exc.Message);
								}
							}

							// continue skips the search-and-classify check; when no search
							// classifier is loaded neither branch runs, and the image is opened
							// and closed with nothing written.
							continue;
						}

						if (this._fileHandlingVM.SearchCLF != null && this._fileHandlingVM.ClassCLF != null)
						{
							ProcessingResult searchAndClassRes = await Processing.SearchAndClassify(
								evalFileImg,
								this._fileHandlingVM.SearchCLF,
								this._fileHandlingVM.ClassCLF,
								searchParam);

							// The loop indexes SearchResults with the same i, so it needs a search
							// result for each classification result.
							if(searchAndClassRes.ClassifResults.Length > 0)
							{
								List<double> avgClassQualities = new List<double>();
								for(int i = 0; i < searchAndClassRes.ClassifResults.Length; i++)
								{
									// add mean class quality
									avgClassQualities.Add(searchAndClassRes.ClassifResults[i].Quality);

									// Fills seven columns: position and search time from the
									// search, then class name, quality and ClassTimeAvg; the count
									// column stays empty.
									var line = Path.GetFileName(imagePath) + evalDivider +
									searchAndClassRes.SearchResults[i].X.ToString() + evalDivider +
									searchAndClassRes.SearchResults[i].Y.ToString() + evalDivider +
									searchAndClassRes.SearchTime.ToString() + evalDivider +
									searchAndClassRes.ClassifResults[i].Name + evalDivider +
									searchAndClassRes.ClassifResults[i].Quality.ToString() + evalDivider +
									searchAndClassRes.ClassTimeAvg.ToString();

									try
									{
										sw.WriteLine(line);
									}
									catch (Exception exc)
									{
										this.OnReportStatus("Unable to write to evaluation file. " + exc.Message);
									}
								}

								// per image number of search results
								var timeBuf = Path.GetFileName(imagePath) + evalDivider + evalDivider + evalDivider + evalDivider
									+ evalDivider + evalDivider + evalDivider
									+ searchAndClassRes.SearchResults.Length;

								// write to text file evalFilePath
								try
								{
									// Same summary layout as the search-only path, with the count
									// taken from SearchResults.
									sw.WriteLine(timeBuf);
								}
								catch (Exception exc)
								{
									this.OnReportStatus("Unable to write to evaluation file. " + exc.Message);
								}
							}
							else
							{
								// file name and no search results
								var line = Path.GetFileName(imagePath) + evalDivider + "No search results found!";

								// An empty classification result is written with the same
								// no-results text as a search that found nothing.
								try
								{
									sw.WriteLine(line);
								}
								catch (Exception exc)
								{
									this.OnReportStatus("Unable to write to evaluation file. " + exc.Message);
								}
							}
							continue;
						}
					}
				}

				// Reached only when every image was handled without an exception.
				this.OnReportStatus("batch processing finished, file has been saved to " + evalFilePath);
			}
			finally
			{
				this.OnBusyStatusChanged(false);
			}
		}

		/// <summary>
		/// Initialize the evaluation file with a parameter and header (first) line
		/// </summary>
		/// <returns>Evaluation file content</returns>
		private string InitEvalFile()
		{
			// Built in memory and written once by BatchProcess with WriteAllText, which replaces
			// any existing file of that name.
			string evalFileContent = "Parameters" + Environment.NewLine;
			evalFileContent += "Search CLF:" + evalDivider + this._fileHandlingVM.SearchCLFFileName + Environment.NewLine;
			evalFileContent += "SearchROI(top, left, width, height):" + evalDivider + this._searchConfigVM.ROI.Top +
				evalDivider + this._searchConfigVM.ROI.Left +
				evalDivider + this._searchConfigVM.ROI.Width +
				evalDivider + this._searchConfigVM.ROI.Height +
				Environment.NewLine;
			// Grid step, threshold and locality come from application settings here, while the ROI
			// and the parameters used for the search come from the search-config view model.
			evalFileContent += "Search parameters(grid step, threshold, locality):" + evalDivider +
				Properties.Settings.Default.GridStepSize + evalDivider +
				Properties.Settings.Default.Threshold + evalDivider +
				Properties.Settings.Default.Locality + Environment.NewLine;
			// A blank line separates the parameter block from the eight-column header that the
			// result lines follow.
			evalFileContent += Environment.NewLine;
			evalFileContent += "ImageFilename" + evalDivider +
				"ResultPointX" + evalDivider + "ResultPointY" + evalDivider +
				"SearchTime" + evalDivider + 
				"ClassLabel" + evalDivider + "Confidence" + evalDivider +
				"ClassificationTimeAvg" + evalDivider + 
				"NumSearchResultsPerImage" + Environment.NewLine;

			return evalFileContent;
		}
		#endregion methods
	}
}
