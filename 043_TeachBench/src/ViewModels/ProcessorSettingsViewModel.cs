/*
 * Backs an editor for a single processor in a pool entry's chain. The entry's Processors
 * collection is captured once at construction, so Apply writes into that same instance. Choosing a
 * processor by index edits a clone, and Apply writes a fresh clone of the edited copy back at that
 * index. Assigning EditedProcessor directly edits the given object and leaves no index to apply
 * to. SetProcessor moves the error subscription, recomputes HasErrors and picks a settings view
 * for every new processor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Views;
using TeachBench.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;

namespace TeachBench.ViewModels
{
	abstract class ProcessorSettingsViewModel<ResultType, Format>
		: BindableBase
		where ResultType : INativeHandle, ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the ProcessorSettingsViewModel class.
		/// </summary>
		protected ProcessorSettingsViewModel(ProcessablePoolEntry<ResultType, Format> processedEntry)
		{
			Processors = processedEntry.Processors;
			ApplyCommand = new DelegateCommand(DialogWindow_Apply);

			// Storing the handler once means the same delegate instance is used to subscribe and
			// unsubscribe.
			_onErrorsChanged = OnErrorsChanged;
		}

		/// <summary>
		/// Handles the Click event on the OK button and applies all changes made to the
		/// processor chain.
		/// </summary>
		public ICommand ApplyCommand { get; private set; }

		void DialogWindow_Apply()
		{
			// An index of -1 means the processor came through EditedProcessor rather than from the
			// chain, so there is no slot to write back to.
			if (EditedProcessorIndex < 0)
				return;

			// Copy changed settings to edited processor
			Processors[EditedProcessorIndex] = (EditedProcessor as ICloneable).Clone() as IProcessor<ResultType, Format>;
		}

		public IProcessor<ResultType, Format> EditedProcessor
		{
			get { return _editedProcessor; }
			set
			{
				if (_editedProcessor != value)
				{
					// The index is reset before SetProcessor, so the notification raised below
					// reports -1.
					_editedProcessorIndex = -1;
					SetProcessor(value);
					OnPropertyChanged(() => EditedProcessorIndex);
					IsApplyVisible = false;
				}
			}
		}
		private IProcessor<ResultType, Format> _editedProcessor;

		public int EditedProcessorIndex
		{
			get { return _editedProcessorIndex; }
			set
			{
				if (_editedProcessorIndex != value)
				{
					// An out-of-range index throws here, before any state changes. Cloning keeps
					// edits off the live chain until Apply. Setting the same index again is
					// ignored, even if the copy holds unapplied edits.
					var editor = (Processors[value] as ICloneable).Clone() as IProcessor<ResultType, Format>;
					_editedProcessorIndex = value;
					SetProcessor(editor);
					OnPropertyChanged(() => EditedProcessorIndex);
					IsApplyVisible = true;
				}
			}
		}
		private int _editedProcessorIndex = -1;

		/// <summary>
		/// HasErrors mirrors the edited processor's validation state and is updated when the
		/// processor or its errors change.
		/// </summary>
		void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			var settingsObject = sender as INotifyDataErrorInfo;
			HasErrors = settingsObject.HasErrors;
		}

		private EventHandler<DataErrorsChangedEventArgs> _onErrorsChanged;

		public bool HasErrors
		{
			get { return _hasErrors; }
			private set { SetProperty(ref _hasErrors, value); }
		}
		private bool _hasErrors;

		void SetProcessor(IProcessor<ResultType, Format> processor)
		{
			// Passing the processor that is already being edited changes nothing. A clone taken
			// from the index setter is always a new reference, so it passes this check.
			if (processor != _editedProcessor)
			{
				// Lookup if any of the data supplied with the <see cref="EditorAttribute"/> is available.
				EditedProcessorView = GetViewForProcessor(processor);

				// Update events.
				if (processor is INotifyDataErrorInfo)
					(processor as INotifyDataErrorInfo).ErrorsChanged += _onErrorsChanged;
				if (_editedProcessor is INotifyDataErrorInfo)
					(_editedProcessor as INotifyDataErrorInfo).ErrorsChanged -= _onErrorsChanged;

				_editedProcessor = processor;
				var errorInfo = processor as INotifyDataErrorInfo;
				// HasErrors is read directly here, because ErrorsChanged only reports later
				// changes to the errors.
				HasErrors = errorInfo != null && errorInfo.HasErrors;
				OnPropertyChanged(() => EditedProcessor);
			}
		}

		public FrameworkElement EditedProcessorView
		{
			get { return _editedProcessorView; }
			private set { SetProperty(ref _editedProcessorView, value); }
		}
		private FrameworkElement _editedProcessorView;

		public bool IsApplyVisible
		{
			get { return _isApplyVisible; }
			private set { SetProperty(ref _isApplyVisible, value); }
		}
		private bool _isApplyVisible = true;

		public ObservableCollection<IProcessor<ResultType, Format>> Processors { get; private set; }

		private static FrameworkElement GetViewForProcessor(IProcessor<ResultType, Format> processor)
		{
			FrameworkElement settingsControl = null;
			// Only attributes declared directly on the processor's own type are checked, and the
			// first one found is used.
			var attribs = processor.GetType().GetCustomAttributes(typeof(EditorAttribute), false) as EditorAttribute[];
			if (attribs.Length > 0)
			{
				settingsControl = ServiceLocator.Current.GetInstance(Type.GetType(attribs[0].EditorTypeName)) as FrameworkElement;
				settingsControl.DataContext = processor;
			}
			else if (processor is IPreviewable<Image>)
			{	// Get "preview" settings
				// A processor that has no editor attribute but supports image preview gets the
				// shared preview settings view.
				settingsControl = ServiceLocator.Current.GetInstance<ImageProcessorPreviewSettingsView>();
				settingsControl.DataContext = processor;
			}
			else
			{	// For plain old objects, search for [Browsable] attributes
				// and show the standard control for the selected object
				var settingsPropertyGrid = new TeachBench.Base.Controls.SettingsPropertyGrid
				{
					SelectedObject = processor,
					AutoExpand = true,
					ShowSearchBox = false,
					ShowSortOptions = false,
					ShowTitle = false,
					BorderThickness = new Thickness(0)
				};
				// This is the fallback for any other processor: a property grid bound to the
				// processor itself.
				settingsControl = settingsPropertyGrid;
			}

			return settingsControl;
		}
	}
}
