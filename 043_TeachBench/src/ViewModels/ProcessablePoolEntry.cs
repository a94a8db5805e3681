using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Progress;
using TeachBench.Base.Tasks;
using TeachBench.Base.ViewModels;
using TeachBench.Models;
using TeachBench.Properties;
using TeachBench.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;

namespace TeachBench.ViewModels
{
	/// <summary>
	/// This abstract class creates a common interface for all image sources entries in the
	/// image pool. It is used to register Processors, to respond to these and to
	/// create the ImageProcessorCollection.
	/// Every image pool entry, inheriting from this class, is required to register to be an
	/// appropriate ResultType with its associated Format.
	/// </summary>
	/// <typeparam name="ResultType"></typeparam>
	/// <typeparam name="Format"></typeparam>
	/// <seealso cref="Microsoft.Practices.Prism.Mvvm.BindableBase" />
	/// <seealso cref="TeachBench.Base.ViewModels.ISelectableObject" />
	public abstract partial class ProcessablePoolEntry<ResultType, Format> : BindableBase, ISelectableObject
		where ResultType : INativeHandle, ICloneable
	{

		#region Instance fields

		private bool _isSelected;

		private bool _isDirty;

		private ObservableCollection<IProcessor<ResultType, Format>> _processors;

		private ProgressIndicator _progressIndicator;

		#endregion

		#region Protected constructor

		/// <summary>
		/// Requires a non-null original image. The result starts as a clone, so the two never share
		/// a native handle at construction.
		/// </summary>
		protected ProcessablePoolEntry(ResultType originalImage)
		{
			if (originalImage == null)
				throw new ArgumentNullException(nameof(originalImage));

			OriginalImage = originalImage;

			// Register processors
			Processors = new ObservableCollection<IProcessor<ResultType, Format>>();

			// Initially, there are no processors and no errors. Therefore, the
			// processed image is the same as the original image.
			ResultImage = (ResultType)originalImage.Clone();

			// Initialize commands
			Func<bool> canExecuteIfHasProcessor = () => Processors.Count > 0;
			SaveImageCommand				    = new DelegateCommand(SaveImage);
			SaveProcessedImageCommand		    = new DelegateCommand(SaveProcessedImage, canExecuteIfHasProcessor);
			SaveImageWithProcessorsCommand	    = new DelegateCommand(SaveImageWithProcessors, canExecuteIfHasProcessor);
			SaveProcessorsCommand			    = new DelegateCommand(SaveProcessors, canExecuteIfHasProcessor);
			LoadProcessorsCommand			    = new DelegateCommand(LoadProcessorChain);
			CopyProcessorChainCommand		    = new DelegateCommand(CopyProcessorChainToClipboard, canExecuteIfHasProcessor);
			// Whether paste is enabled depends on clipboard text that parses as a processor chain.
			// Clipboard access can throw while another process holds it, so any failure just
			// disables the command.
			PasteProcessorChainCommand		    = new DelegateCommand(PasteProcessorChain, () =>
			{
				try
				{
					return Clipboard.ContainsText() && ImageProcessorCollection<ResultType, Format>.CanParse(Clipboard.GetText());
				}
				catch
				{
					return false;
				}
			});

			// Register to multiple events.
			(Application.Current as ITeachBenchApp).ClipboardUpdated += App_ClipboardUpdated;

			// Actions to report progress information
			ReportProcessStartAction    = () =>
			{
				// A real progress indicator is only shown for two or more processors. With zero or
				// one, the plain show is used and progress updates are dropped because
				// _progressIndicator stays null.
				if (Processors.Count > 1)
					ProgressManager.Show(out _progressIndicator);
				else
					ProgressManager.Show();
			};
			// Progress arrives as a fraction in [0,1] and is scaled and clamped to 0..100. For
			// example, 0.333 becomes 33, and 1.2 is capped at 100.
			ReportProcessProgressAction = (progress) =>
			{
				if (_progressIndicator != null)
					_progressIndicator.Value = Math.Min(100, Math.Max(0, (int)((double)progress * 100)));
			};
			// The indicator is cleared before hiding so later progress callbacks queued to the UI
			// thread become no-ops.
			ReportProcessFinishedAction = () =>
			{
				_progressIndicator = null;
				ProgressManager.Hide();
			};
		}

		#endregion

		#region Public API

		/// <summary>
		/// Gets a value indicating whether this image is selected.
		/// </summary>
		/// <value>
		///   <c>true</c> if this image is selected; otherwise, <c>false</c>.
		/// </value>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// The event only fires on a real change, so repeated sets with the same value
				// raise nothing.
				if (IsSelected != value)
				{
					SetProperty(ref _isSelected, value);
					if (IsSelectedChanged != null)
						IsSelectedChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// An event that is fired when the value of the <see cref="IsSelected"/> property changes.
		/// </summary>
		public event EventHandler IsSelectedChanged;

		/// <summary>
		/// Occurs when a new process should be started
		/// </summary>
		public void UpdateResultImage()
		{
			// Processing runs on a fresh clone of the original, so processors never receive the
			// original image itself.
			UpdateResultImage((ResultType)OriginalImage.Clone());
		}

		/// <summary>
		/// Starts a new background process and waits for completion after the other.
		/// </summary>
		public void UpdateResultImageAsync( )
		{
			AssignResultImageAsync(OriginalImage, Processors);
		}

		// This method starts a background task... and waits for the result.
		private void AssignResultImageAsync(ResultType sourceImage, System.Collections.ICollection processors)
		{
			// Create the new task...
			var task = ProcessAsync(sourceImage, processors);

			// Register an appropriate task continuation for faulted state.
			RegisterFaultContinuation(task);

			// Create a continuation to wait until the new image is available
			// Register the continuation with the UI objects and data
			_uiReporter.RegisterContinuationWith(task, image =>
			{	// Copy image...
				// This runs only on successful completion, on the UI thread. Faults are handled
				// separately by RegisterFaultContinuation, so exactly one of the two paths
				// finishes the progress display.
				ReportProcessFinishedAction();
				ResultImage = image;
				UpdateCommandsCanExecute();
			}, TaskContinuationOptions.OnlyOnRanToCompletion);


		}

		/// <summary>
		/// Gets or sets a value indicating whether processing is active.
		/// </summary>
		/// <value>
		///   <c>true</c> if is processing; otherwise, <c>false</c>.
		/// </value>
		public bool AutoProcess
		{
			get { return _autoProcess; }
			set { SetProperty(ref _autoProcess, value); }
		}

		private bool _autoProcess = true;

		/// <summary>
		/// Gets a value indicating whether this image pool entry is currently
		/// dirty.
		/// </summary>
		/// <value><c>true</c> if this image pool entry is dirty; otherwise, <c>false</c>.</value>
		public bool IsDirty
		{
			get { return _isDirty; }
			protected set { SetProperty(ref _isDirty, value); }
		}

		/// <summary>
		/// Gets the original unprocessed image.
		/// </summary>
		/// <value>The original image.</value>
		public ResultType OriginalImage { get; protected set; }

		/// <summary>
		/// Gets the result image after applying all processors hold in the <see cref="Processors"/> property.
		/// </summary>
		/// <value>The result image.</value>
		public abstract ResultType ResultImage { get; protected set; }

		/// <summary>
		/// Gets the list containing all image processors.
		/// </summary>
		/// <value>The list containing the processors.</value>
		public ObservableCollection<IProcessor<ResultType, Format>> Processors
		{
			get { return _processors; }
			private set
			{
				// The replacement is detected by reference only, and a new collection always
				// triggers a full rebuild. The CollectionChanged handler moves from the old
				// collection to the new one so the old one no longer drives processing.
				if (_processors != value)
				{
					// Unhook weak event
					if (_processors != null)
						_processors.CollectionChanged -= Processors_CollectionChanged;

					// Simply check whether the collection object changed, we do
					// not check whether the collection has the same entries
					if (value != null)
						value.CollectionChanged += Processors_CollectionChanged;

					_processors = value;
					// Command states and the property notification are refreshed before the
					// rebuild starts, because the rebuild may depend on the new count.
					UpdateCommandsCanExecute();
					OnPropertyChanged(() => Processors);
					RebuildProcessedImage();
				}
			}
		}

		/// <summary>
		/// Gets or sets a delegate that is invoked if a listed processor reports an error.
		/// </summary>
		/// <value>The report process failed action.</value>
		public Action<Exception> ReportProcessFailedAction
		{
			get { return _reportFailed; }
			set
			{
				// The report delegates are invoked without null checks, so null is rejected here
				// rather than failing later on a worker or UI thread.
				if (value == null)
					throw new ArgumentNullException();

				SetProperty(ref _reportFailed, value);
			}
		}

		private Action<Exception> _reportFailed = ReportFailedDefaultAction;

		/// <summary>
		/// Gets or sets the report process finished action.
		/// </summary>
		/// <value>The report process finished action.</value>
		public Action ReportProcessFinishedAction
		{
			get { return _reportFinished; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				SetProperty(ref _reportFinished, value);
			}
		}

		private Action _reportFinished = () => ProgressManager.Hide();

		/// <summary>
		/// Gets or sets the progress action.
		/// </summary>
		/// <value>The progress action.</value>
		public Action<object> ReportProcessProgressAction
		{
			get { return _reportProgress; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				SetProperty(ref _reportProgress, value);
			}
		}

		private Action<object> _reportProgress = param => { };

		/// <summary>
		/// Gets or sets the report start action.
		/// </summary>
		/// <value>The report start action.</value>
		public Action ReportProcessStartAction
		{
			get { return _reportProcessStart; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				SetProperty(ref _reportProcessStart, value);
			}
		}

		private Action _reportProcessStart = () => ProgressManager.Show();

		/// <summary>
		/// This method asynchronously creates a new result image by
		/// executing all processors internally.
		/// </summary>
		/// <param name="sourceImage">Image to be processed.</param>
		/// <param name="processors">Processors to be used.</param>
		/// <returns>The result of the processing operation.</returns>
		private Task<ResultType> ProcessAsync(ResultType sourceImage, System.Collections.ICollection processors)
		{
			// Notify progress indicator...
			ReportProcessStartAction();

			// ... and notify start of progress.
			ReportProgress(0.0);

			// Create an enumerator to access all processors
			var enumerator = processors.GetEnumerator( );

			// Create a task for the first processor and proceed to the next. If there are
			// no processors, return a default instance.
			if (! enumerator.MoveNext( ))
			{
				// An empty chain still goes through a task, so callers get the same async shape.
				// The result is a clone and progress reaches 1.0 even if cloning throws.
				return Task.Factory.StartNew(() =>
				{
					try
					{
						return (ResultType)sourceImage.Clone();
					}
					finally
					{
						ReportProgress(1.0);
					}
				});
			}

			// Each processor accounts for an equal share of progress. With 4 processors the delta
			// is 0.25, and the steps report 0.25, 0.5, 0.75 and 1.0.
			var deltaProgress = 1.0/processors.Count;

			// Create the first task that must complete before the next can continue.
			var task = CreateProcessorChainRoot(sourceImage, enumerator.Current as IProcessor<ResultType, Format>, deltaProgress);

			// Create all continuation tasks and register the error handlers.
			var nextTask = task;
			// The root reports one delta, so the first continuation starts at twice the delta.
			var prgress = deltaProgress * 2.0;
			while (enumerator.MoveNext())
			{
				// Each continuation consumes the previous task's result, so processors run
				// strictly in collection order. A fault skips every later step because of
				// OnlyOnRanToCompletion.
				nextTask = CreateContinuationProcessor(nextTask, enumerator.Current as IProcessor<ResultType, Format>, prgress);
				prgress += deltaProgress;
			}

			// Start the first task...
			task.Start();

			// This is not quite true, because if the last task fails, the result won't be
			// available, however, exceptions may be received by all other tasks.
			return nextTask;
		}

		/// <summary>
		/// Creates a task, that is executed only if the previous task (represent by the
		/// passes <paramref name="prevTask"/>) completed successfully. The task processes
		/// the result of <paramref name="prevTask"/> by utilizing the provided
		/// <paramref name="processor"/>.
		/// </summary>
		/// <param name="prevTask">The previous task.</param>
		/// <param name="processor">The processor.</param>
		/// <param name="progress">The progress.</param>
		/// <returns>Task.</returns>
		private Task<ResultType> CreateContinuationProcessor(Task<ResultType> prevTask, IProcessor<ResultType, Format> processor, double progress)
		{
			// Register exception handler...
			RegisterFaultContinuation(prevTask);

			// Create the continuation and return the created task object.
			return prevTask.ContinueWith(parent =>
			{
				try
				{	// Process current image with the exposed processor.
					return processor.Process(parent.Result);
				}
				catch (Exception ex)
				{	// Oops, something went wrong...
					// The exception is wrapped with the processor call list so the message shows
					// where in the chain it failed. The inner exception is kept as well.
					throw new ApplicationException(CreateProcessorCallList(processor) + Environment.NewLine + ex.Message, ex);
				}
				finally
				{	// Report process, no matter what happened.
					// Progress is reported even on failure, so the indicator advances past the
					// failed step.
					ReportProgress(progress);
				}
			}, TaskContinuationOptions.OnlyOnRanToCompletion);
		}

		/// <summary>
		/// Creates a task object that processes the supplied <paramref name="sourceImage"/> and computes a result.
		/// </summary>
		/// <param name="sourceImage">The source image.</param>
		/// <param name="processor">The processor.</param>
		/// <param name="progress">The progress</param>
		/// <returns>The task object to be started.</returns>
		private Task<ResultType> CreateProcessorChainRoot(ResultType sourceImage, IProcessor<ResultType, Format> processor, double progress)
		{
			return new Task<ResultType>(() =>
			{
				try
				{
					// Runs on a pool thread once started; the processor must tolerate being called
					// off the UI thread.
					return processor.Process(sourceImage);
				}
				catch (Exception ex)
				{
					throw new ApplicationException(CreateProcessorCallList(processor) + Environment.NewLine + ex.Message, ex);
				}
				finally
				{
					ReportProgress(progress);
				}
			});
		}

		/// <summary>
		/// Raises the <see cref="ICommand.CanExecuteChanged"/> event of all <see cref="ICommand"/> instances.
		/// </summary>
		protected virtual void UpdateCommandsCanExecute()
		{
			SaveImageCommand.TryRaiseCanExecuteChanged();
			SaveProcessedImageCommand.TryRaiseCanExecuteChanged();
			SaveImageWithProcessorsCommand.TryRaiseCanExecuteChanged();
			SaveProcessorsCommand.TryRaiseCanExecuteChanged();
			LoadProcessorsCommand.TryRaiseCanExecuteChanged();
			CopyProcessorChainCommand.TryRaiseCanExecuteChanged();
			PasteProcessorChainCommand.TryRaiseCanExecuteChanged();
		}

		private void RebuildProcessedImage()
		{
			// Invokes the children to rebuild their processor chain
			RebuildParentProcessors();

			// Rebuild yourself
			if (AutoProcess)
				AssignResultImageAsync(OriginalImage, Processors);
		}

		/// <summary>
		/// Registers for a faulted completion of a task object and processes
		/// the exception appropriately.
		/// </summary>
		/// <param name="task">The created task.</param>
		/// <returns>Task.</returns>
		private Task RegisterFaultContinuation(Task task)
		{
			return _uiReporter.RegisterContinuationWith(task, () =>
			{
				new BrokenImageProcessor();

				ReportProcessFinishedAction();
				// On failure the result is replaced by a broken-image placeholder, and only the
				// first inner exception is reported.
				ResultImage = MakeBrokenResult();

				// Report the error...
				ReportProcessFailedAction(task.Exception.InnerExceptions.First());
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		protected abstract string CreateProcessorCallList(IProcessor<ResultType, Format> processor);

		protected abstract ResultType MakeBrokenResult();

		protected abstract void RebuildParentProcessors();

		/// <summary>
		/// Error reporting must never throw out of a continuation, so failures to show the message
		/// are swallowed.
		/// </summary>
		private static void ReportFailedDefaultAction(Exception ex)
		{
			try
			{
				ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").
					ShowMessage(NotificationIcon.Error, Localization.GetString("ImagePool_ImageProcessorError"), ex.Message);
			}
			catch
			{
				// Something went really wrong...
			}
		}

		/// <summary>
		/// Progress is marshalled to the UI thread asynchronously, so updates can arrive after the
		/// finished action has run.
		/// </summary>
		private void ReportProgress(double progress)
		{
			// Note: This method might be called from a thread different from the UI thread.
			_uiReporter.BeginInvoke(ReportProcessProgressAction, progress);
		}

		#endregion

		#region Handling processors

		void Processors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Any change to the chain marks the entry dirty, including moves and resets.
			IsDirty = true;
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
				// Items appended at the end are processed incrementally, starting from the current
				// result image, so only the new processors run. Inserts anywhere else force a full
				// rebuild from the original. This relies on ResultImage already reflecting the
				// earlier processors.
				if (e.NewStartingIndex == Processors.Count - e.NewItems.Count)
				{
					if (AutoProcess)
						AssignResultImageAsync(ResultImage, e.NewItems);
					break;
				}
				RebuildProcessedImage();
				break;

				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Move:
				default:
				RebuildProcessedImage();
				break;
			}
		}

		#endregion

		#region Processor chain commands

		/// <summary>
		/// Gets the command responsible for copying the operator chain to the clipboard.
		/// </summary>
		public ICommand CopyProcessorChainCommand { get; private set; }

		private void CopyProcessorChainToClipboard()
		{
			try
			{
				Clipboard.SetText(ImageProcessorCollection<ResultType, Format>.Create(this).ToString(), TextDataFormat.UnicodeText);
			}
			catch (Exception ex)
			{	// Just ignore "Operation failed" errors
				// This specific COM error code is treated as a transient clipboard failure and
				// ignored without a message.
				if (ex is COMException && ((COMException)ex).ErrorCode == -2147221040)
					return;

				ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").
					ShowMessage(NotificationIcon.Error, Localization.GetString("SaveProcessorsWindow_ErrorHeader"), ex.Message);
			}
		}

		/// <summary>
		/// Gets the command responsible for pasting operators from the clipboard.
		/// </summary>
		public ICommand PasteProcessorChainCommand { get; private set; }

		private void PasteProcessorChain()
		{
			try
			{
				ApplyProcessorChain(ImageProcessorCollection<ResultType, Format>.Parse(Clipboard.GetText()));
			}
			catch (Exception ex)
			{
				ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").
					ShowMessage(TeachBench.Base.Interactivity.NotificationIcon.Error, Localization.GetString("OpenProcessorsWindow_ErrorHeader"), ex.Message);
			}
		}

		/// <summary>
		/// Gets the command responsible for saving the operator chain into a file.
		/// </summary>
		public ICommand SaveProcessorsCommand { get; private set; }

		private void SaveProcessors()
		{
			string path;
			if (ServiceLocator.Current.GetInstance<ImagePoolViewModel>().ShowSaveProcessors(out path))
			{
				try
				{
					// The file is overwritten, not appended to, and written as UTF-8.
					using (var writer = new StreamWriter(path, false, Encoding.UTF8))
						ImageProcessorCollection<ResultType, Format>.Create(this).Save(writer);
				}
				catch (Exception ex)
				{
					ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").
						ShowMessage(NotificationIcon.Error, Localization.GetString("SaveProcessorsWindow_ErrorHeader"), ex.Message);
				}
			}
		}

		/// <summary>
		/// Gets the command responsible for loading a processor chain from a file and
		/// overwriting our own operator collection.
		/// </summary>
		public ICommand LoadProcessorsCommand { get; private set; }

		/// <summary>
		/// Loads a processor chain from a file.
		/// </summary>
		public void LoadProcessorChain()
		{
			string path;
			if (ServiceLocator.Current.GetInstance<ImagePoolViewModel>().ShowOpenProcessors(out path))
			{
				try
				{	// Parse the selected file and update the processors list.
					using (var reader = new StreamReader(path))
						ApplyProcessorChain(ImageProcessorCollection<ResultType, Format>.Create(reader));
				}
				catch (Exception ex)
				{
					ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").
						ShowMessage(NotificationIcon.Error, Localization.GetString("OpenProcessorsWindow_ErrorHeader"), ex.Message);
				}
			}
		}

		/// <summary>
		/// Applies a processor chain by prompting the user whether to overwrite or append.
		/// </summary>
		/// <param name="procs">The new operator chain.</param>
		private void ApplyProcessorChain(IEnumerable<IProcessor<ResultType, Format>> procs)
		{
			if (Processors.Count > 0)
			{	// If a processor chain is already available, show a message dialog that gives
				// the user the option to overwrite or append processors to the chain.
				var confirmationPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
				// The "do not ask again" flag the dialog needs is ignored here.
				bool dummy = false;
				var result = confirmationPresenter.ShowConfirmationDialog(Localization.GetString("ImagePool_ApplyProcessorChainDialogTitle"),
					Localization.GetString("ImagePool_ApplyProcessorChainDialogHeader"), Localization.GetString("ImagePool_ApplyProcessorChainDialogText"),
					null, ButtonSet.YesNoCancel, ref dummy);
				// Yes overwrites and No appends. Cancel, or any other result, leaves the chain
				// unchanged.
				if (result == System.Windows.Forms.DialogResult.Yes)
					ApplyProcessorChain(procs, ApplyMacroBehaviour.Overwrite);
				else if (result == System.Windows.Forms.DialogResult.No)
					ApplyProcessorChain(procs, ApplyMacroBehaviour.Append);
			}
			else
				ApplyProcessorChain(procs, ApplyMacroBehaviour.Overwrite);
		}

		/// <summary>
		/// Applies a processor chain by using the selected <see cref="ApplyMacroBehaviour"/>.
		/// </summary>
		/// <param name="procs">The new operator chain.</param>
		/// <param name="behaviour">Indicates how to deal with existing processors.</param>
		private void ApplyProcessorChain(IEnumerable<IProcessor<ResultType, Format>> procs, ApplyMacroBehaviour behaviour)
		{
			// Both branches assign a new collection, so the Processors setter always runs its full
			// rebuild. Appending item by item would instead trigger one incremental run per item.
			if (Processors.Count > 0 && behaviour == ApplyMacroBehaviour.Overwrite)
			{	// Lets simply overwrite the old data...
				Processors = new ObservableCollection<IProcessor<ResultType, Format>>(procs);
			}
			else
			{	// Create a new collection (because we need an instance of ObservableCollection).
				var processors = new ObservableCollection<IProcessor<ResultType, Format>>(Processors);

				// Add all processors loaded from the file...
				foreach (var processor in procs)
					processors.Add(processor);

				Processors = processors;
			}
		}

		public string GetSerializedProcessors()
		{
			return ImageProcessorCollection<ResultType, Format>.Create(this).ToString();
		}

		public void SetSerializedProcessors(string xml, ApplyMacroBehaviour behaviour)
		{
			ApplyProcessorChain(ImageProcessorCollection<ResultType, Format>.Parse(xml), behaviour);
		}

		#endregion

		#region Image commands

		/// <summary>
		/// Gets the command responsible for saving the original image.
		/// </summary>
		/// <value>The command responsible for saving the original image.</value>
		public ICommand SaveImageCommand { get; private set; }

		/// <summary>
		/// Gets the command responsible for saving the processed image.
		/// </summary>
		/// <value>The command responsible for saving the processed image.</value>
		public ICommand SaveProcessedImageCommand { get; private set; }

		/// <summary>
		/// Gets the command responsible for saving the image with serialized processors.
		/// </summary>
		public ICommand SaveImageWithProcessorsCommand { get; private set; }

		protected abstract void SaveImage();

		protected abstract void SaveProcessedImage();

		protected abstract void SaveImageWithProcessors();



		#endregion

		#region Context menu commands

		private void App_ClipboardUpdated(object sender, EventArgs e)
		{
			UpdateCommandsCanExecute();
		}

		public ContextMenuMenuItemData OpenImageData { get; protected set; }

		public ContextMenuMenuItemData SaveImageData { get; protected set; }

		public ContextMenuMenuItemData SaveProcessedImageData { get; protected set; }

		public ContextMenuMenuItemData CopyProcessorChainData { get; protected set; }

		public ContextMenuMenuItemData PasteProcessorChainData { get; protected set; }

		public ContextMenuMenuItemData SaveImageWithProcessorsData { get; protected set; }

		public ContextMenuMenuItemData SaveProcessorsData { get; protected set; }


		public ContextMenuMenuItemData LoadProcessorsData { get; protected set; }

		#endregion

		#region Destructors and disposer

		/// <summary>
		/// Finalizes an instance of the ProcessablePoolEntry class.
		/// </summary>
		~ProcessablePoolEntry()
		{
			Dispose(false);
		}

		/// <summary>
		/// The reporter instance responsible for directing all notify
		/// operations to the UI thread.
		/// </summary>
		private UIReporter _uiReporter = new UIReporter();

		/// <summary>
		/// Dispose image data and result.
		/// </summary>
		public void Dispose()
		{
			// Suppressing finalization stops the finalizer from calling Dispose(false) after
			// resources were already released.
			Dispose(true);

			// GC should not call Dispose; we called already!
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}
}
