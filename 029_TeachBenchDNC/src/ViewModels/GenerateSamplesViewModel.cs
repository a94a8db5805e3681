/*
 * Drives generation of samples from a CAD model at chosen rotations, and shows a live preview by
 * writing angles into a HelixCADModelViewModel. In single mode the rotation is DegX/DegY/DegZ. In
 * multiple mode, DoStep adds a stepped offset for each sample index, and PreviewStep lets the user
 * preview any index. GenerateSamples hands each CreationAngles to the project on a worker thread,
 * skips angles already in _createdSamples, and stops between samples when the cancel command is
 * used. The project's SamplesChanged event keeps that list in step with the project, and Dispose
 * detaches from it.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.DNC.Models;

namespace TeachBench.DNC.ViewModels
{
    class GenerateSamplesViewModel : BindableBase, IDisposable
    {
        #region Properties


        public HelixCADModelViewModel CADModelVM { get; }

        /// <summary>
        /// Stored as an Angle but exposed in degrees. Every edit re-evaluates the preview, which in
        /// multiple mode also includes the offset of the current PreviewStep.
        /// </summary>
        private Angle _degX;
        public double DegX
        {
            get => _degX.Deg;
            set
            {
                SetProperty(ref _degX, Angle.FromDegrees(value));
                UpdateRotationPreview(GetPreviewAngles());
            }
        }

        private Angle _degY;
        public double DegY
        {
            get => _degY.Deg;
            set
            {
                SetProperty(ref _degY, Angle.FromDegrees(value));
                UpdateRotationPreview(GetPreviewAngles());
            }
        }

        private Angle _degZ;
        public double DegZ
        {
            get => _degZ.Deg;
            set
            {
                SetProperty(ref _degZ, Angle.FromDegrees(value));
                UpdateRotationPreview(GetPreviewAngles());
            }
        }

        /// <summary>
        /// The preview properties store nothing themselves: they read and write the CAD view
        /// model's rotation. They raise PropertyChanged explicitly because that write does not pass
        /// through SetProperty.
        /// </summary>
        public double PreviewDegX
        {
            get => CADModelVM.RotateX;
            private set
            {
                CADModelVM.RotateX = value;
                OnPropertyChanged(nameof(PreviewDegX));
            }
        }

        public double PreviewDegY
        {
            get => CADModelVM.RotateY;
            private set
            {
                CADModelVM.RotateY = value;
                OnPropertyChanged(nameof(PreviewDegY));
            }
        }

        public double PreviewDegZ
        {
            get => CADModelVM.RotateZ;
            private set
            {
                CADModelVM.RotateZ = value;
                OnPropertyChanged(nameof(PreviewDegZ));
            }
        }

        private bool _generateMultiple;
        public bool GenerateMultiple
        {
            get => _generateMultiple;
            set
            {
                SetProperty(ref _generateMultiple, value);
                UpdateRotationPreview(GetPreviewAngles());
            }
        }

        private int _multiGenerationAmount;
        public int MultiGenerationAmount
        {
            get => _multiGenerationAmount;
            set
            {
                // Clamped to at least one, so a multiple run loops at least once unless it is
                // cancelled.
                if (value < 1) value = 1;
                SetProperty(ref _multiGenerationAmount, value);
            }
        }

        /// <summary>
        /// Degrees added each time the X step interval is reached. No clamp applies, so negative
        /// values turn the model the other way.
        /// </summary>
        private int _multiDegX;
        public int MultiDegX
        {
            get => _multiDegX;
            set => SetProperty(ref _multiDegX, value);
        }

        private int _multiStepX;
        public int MultiStepX
        {
            get => _multiStepX;
            set
            {
                // Negative steps become zero. Zero means DoStep never advances this axis, because
                // it tests MultiStepX > 0 before the modulo, which also avoids dividing by zero.
                if (value < 0) value = 0;
                SetProperty(ref _multiStepX, value);
            }
        }

        private int _multiDegY;
        public int MultiDegY
        {
            get => _multiDegY;
            set => SetProperty(ref _multiDegY, value);
        }

        private int _multiStepY;
        public int MultiStepY
        {
            get => _multiStepY;
            set
            {
                if (value < 0) value = 0;
                SetProperty(ref _multiStepY, value);
            }
        }

        private int _multiDegZ;
        public int MultiDegZ
        {
            get => _multiDegZ;
            set => SetProperty(ref _multiDegZ, value);
        }

        private int _multiStepZ;
        public int MultiStepZ
        {
            get => _multiStepZ;
            set
            {
                if (value < 0) value = 0;
                SetProperty(ref _multiStepZ, value);
            }
        }


        private bool _isGenerating;
        public bool IsGenerating
        {
            get => _isGenerating;
            private set => SetProperty(ref _isGenerating, value);
        }

        private string _progressMessage;
        public string ProgressMessage
        {
            get => _progressMessage;
            private set => SetProperty(ref _progressMessage, value);
        }

        private int _previewStep;
        public int PreviewStep
        {
            get => _previewStep;
            set
            {
                // The preview follows DoStep for this index directly, whatever GenerateMultiple is
                // set to.
                if (PreviewStep != value)
                {
                    SetProperty(ref _previewStep, value);
                    UpdateRotationPreview(DoStep(PreviewStep));
                }
            }
        }

        #endregion

        public ICommand GenerateSamplesCommand { get; }

        /// <summary>
        /// Starts from the command on the UI context, and each await resumes there. Only
        /// GenerateSample itself runs on a worker thread.
        /// </summary>
        private async Task GenerateSamples()
        {
            try
            {
                IsGenerating = true;
                if (GenerateMultiple)
                {
                    for (int i = 0; i < MultiGenerationAmount; i++)
                    {
                        // Cancellation is checked only before each sample, so a sample already
                        // running finishes. Returning here skips SamplesGenerated and the success
                        // message, but the finally block still resets the state.
                        if (_cancelSampleGeneration)
                            return;

                        ProgressMessage = $"Generating sample {i + 1} / {MultiGenerationAmount}";
                        await GenerateSingleSample(DoStep(i));
                    }
                }
                else
                {
                    ProgressMessage = "Generating sample...";
                    await GenerateSingleSample(GetPreviewAngles());
                }

                // Raised after either mode completes, even when every angle was already present
                // and nothing new was generated.
                SamplesGenerated?.Invoke(this, EventArgs.Empty);


                ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                    .ShowMessage(NotificationIcon.Done, "Success", "Successfully created samples");
            }
            catch (Exception ex)
            {
                // Any exception ends the run and is shown to the user, including one thrown by
                // GenerateSample on the worker and rethrown by await.
                ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                    .ShowMessage(NotificationIcon.Error, "Error creating sample(s)", ex.Message);
            }
            finally
            {
                IsGenerating = false;
                ProgressMessage = null;
                // Cleared here so that a cancel request made late in one run does not abort the
                // next run.
                _cancelSampleGeneration = false;

                // Each generated sample moved the preview to its own angles, so this returns the
                // preview to the current settings.
                UpdateRotationPreview(GetPreviewAngles());
            }
        }

        private CreationAngles GetPreviewAngles()
        {
            if (GenerateMultiple)
                return DoStep(PreviewStep);

            // The camera angles are taken from the CAD view model's current camera, so each sample
            // uses the viewpoint at the moment it is built.
            return new CreationAngles(_degX, _degY, _degZ,
                Angle.FromDegrees(CADModelVM.CamLatitude), Angle.FromDegrees(CADModelVM.CamLongitude), Angle.FromDegrees(CADModelVM.CamRoll));
        }

        /// <summary>
        /// Example: with MultiStepX = 2, MultiDegX = 10 and step = 5, i runs from 1 to 5 and hits
        /// multiples of 2 at 2 and 4, so X becomes DegX + 20. Step 0 runs no iterations and returns
        /// the base angles.
        /// </summary>
        private CreationAngles DoStep(int step)
        {
            int degX = 0;
            int degY = 0;
            int degZ = 0;

            for (int i = 1; i < step + 1; i++)
            {
                if (MultiStepX > 0 && i % MultiStepX == 0)
                    degX += MultiDegX;

                if (MultiStepY > 0 && i % MultiStepY == 0)
                    degY += MultiDegY;

                if (MultiStepZ > 0 && i % MultiStepZ == 0)
                    degZ += MultiDegZ;
            }

            // The integer offsets are added to the base rotation in degrees, and no wrapping into
            // a fixed range is applied here.
            return new CreationAngles(
                    Angle.FromDegrees(DegX + degX),
                    Angle.FromDegrees(DegY + degY),
                    Angle.FromDegrees(DegZ + degZ),
                Angle.FromDegrees(CADModelVM.CamLatitude), Angle.FromDegrees(CADModelVM.CamLongitude), Angle.FromDegrees(CADModelVM.CamRoll));
        }

        private async Task GenerateSingleSample(CreationAngles angles)
        {
            // The duplicate test relies on CreationAngles equality. Angles already generated, or
            // already in the project, are not generated again, but the preview still moves to
            // them.
            if (!_createdSamples.Contains(angles))
            {
                await Task.Run(() =>
                {
                    _project.GenerateSample(angles);
                });
                // The list is updated after await resumes, not from the worker thread.
                _createdSamples.Add(angles);
            }

            UpdateRotationPreview(angles);
        }

        private void UpdateRotationPreview(CreationAngles angles)
        {
            PreviewDegX = angles.X.Deg;
            PreviewDegY = angles.Y.Deg;
            PreviewDegZ = angles.Z.Deg;
        }

        public event EventHandler SamplesGenerated;

        public ICommand CancelSampleGenerationCommand { get; }

        private readonly DNCProject _project;
        /// <summary>
        /// Set by the cancel command and polled by GenerateSamples between samples. The volatile
        /// modifier makes each read see the latest write.
        /// </summary>
        private volatile bool _cancelSampleGeneration;
        private List<CreationAngles> _createdSamples;
        private void CancelSampleGeneration()
        {
            _cancelSampleGeneration = true;
        }

        public GenerateSamplesViewModel(DNCProject project)
        {
            _project = project ?? throw new ArgumentNullException(nameof(project));
            _project.SamplesChanged += Project_SamplesChanged;
            // Seeded from the project's existing samples so that their angles are skipped.
            _createdSamples = _project.Samples.Select(s => s.Angles).ToList();

            // The model is cast with as, so a model that is not a HelixCADModel is passed on as
            // null.
            CADModelVM = new HelixCADModelViewModel(_project.Model as HelixCADModel) { ShowSurface = true, ShowSimulatedCamera = true };
            GenerateSamplesCommand = DelegateCommand.FromAsyncHandler(() => GenerateSamples());
            CancelSampleGenerationCommand = new DelegateCommand(() => CancelSampleGeneration());

            // Assigned through the setters so that clamping and notification apply. With these
            // defaults, each of the ten samples turns every axis by a further 10 degrees.
            MultiStepX = 1;
            MultiStepY = 1;
            MultiStepZ = 1;
            MultiDegX = 10;
            MultiDegY = 10;
            MultiDegZ = 10;
            MultiGenerationAmount = 10;
        }

        #region IDisposable Support
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    CADModelVM.Dispose();
                }

                // Runs on the finalizer path as well, so the project stops calling back into this
                // view model.
                _project.SamplesChanged -= Project_SamplesChanged;
                _disposedValue = true;
            }
        }

        ~GenerateSamplesViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// The list is rebuilt rather than edited, so angles whose samples were removed from the
        /// project can be generated again.
        /// </summary>
        private void Project_SamplesChanged(object sender, EventArgs e)
        {
            _createdSamples = _project.Samples.Select(s => s.Angles).ToList();
        }
    }
}
