/*
 * Combines the image pool and point cloud pool view models from the service locator into Pools and
 * tracks which one is selected. Adding to either pool's Images switches SelectedPool to that pool
 * and refreshes HasImages. Selecting an image in one pool clears IsSelected on every entry of the
 * other, so a selection exists in only one pool at a time. The drag-over and drop commands pass
 * dropped file paths to MainViewModel's ImageLoadCommand.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TeachBench.ViewModels
{
    class PoolsViewModel : BindableBase
    {
        IPoolViewModel _selectedPool;
        public IEnumerable<IPoolViewModel> Pools { get; }
        public IPoolViewModel SelectedPool
        {
            get { return _selectedPool; }
            set
            {
                SetProperty(ref _selectedPool, value);
            }
        }

        public bool HasImages
        {
            // HasImages is computed, so both collection handlers raise its change notification
            // themselves.
            get { return _imagePoolVM.Images.Count > 0 || _pointCloudPoolVM.Images.Count > 0; }
        }

        readonly ImagePoolViewModel _imagePoolVM;
        readonly PointCloudPoolViewModel _pointCloudPoolVM;

        public ICommand PoolDropCommand { get; private set; }
        private void OnPoolDropCommand(DragEventArgs e)
        {
            try
            {
                // A drop without a file list, or any failure while loading, ends in the empty
                // catch, so the drop does nothing.
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                var vm = ServiceLocator.Current.GetInstance<MainViewModel>();

                foreach (var f in files)
                    vm.ImageLoadCommand.Execute(f);
            }
            catch { }
        }
        public ICommand PoolDragOverCommand { get; private set; }
        private void OnPoolDragOver(DragEventArgs e)
        {
            try
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                // GetData returns null when the dragged data holds no file list, and then the drop
                // is refused. A file list allows a copy.
                if (files == null)
                    e.Effects = DragDropEffects.None;
                else
                    e.Effects = DragDropEffects.Copy;
            }
            catch
            {
                e.Effects = DragDropEffects.None;
            }
        }


        public PoolsViewModel()
        {
            _imagePoolVM = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();
            _imagePoolVM.Images.CollectionChanged += ImagePool_CollectionChanged;
            _imagePoolVM.PropertyChanged += ImagePoolVM_PropertyChanged;
            _pointCloudPoolVM = ServiceLocator.Current.GetInstance<PointCloudPoolViewModel>();
            _pointCloudPoolVM.Images.CollectionChanged += PointCloudPool_CollectionChanged;
            _pointCloudPoolVM.PropertyChanged += PointCloudPoolVM_PropertyChanged;
            // The image pool comes first, so it is the pool that the constructor selects.
            Pools = new IPoolViewModel[] { _imagePoolVM, _pointCloudPoolVM };

            PoolDragOverCommand = new DelegateCommand<DragEventArgs>(OnPoolDragOver);
            PoolDropCommand = new DelegateCommand<DragEventArgs>(OnPoolDropCommand);
            SelectedPool = Pools.FirstOrDefault();
        }
        private void ImagePool_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasImages));
            // Only additions switch the selected pool; removals and resets keep the current
            // selection.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                SelectedPool = _imagePoolVM;
        }

        private void PointCloudPool_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasImages));
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                SelectedPool = _pointCloudPoolVM;
        }

        private void PointCloudPoolVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a non-null selection clears the other pool, so deselecting in this pool leaves
            // the image pool's selection intact.
            if (e.PropertyName == nameof(PointCloudPoolViewModel.SelectedImage) &&
                _pointCloudPoolVM.SelectedImage != null)
            {
                foreach (var img in _imagePoolVM.Images)
                    img.IsSelected = false;
            }
        }

        private void ImagePoolVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirrors the point cloud handler: a new image pool selection deselects every point
            // cloud entry.
            if (e.PropertyName == nameof(ImagePoolViewModel.SelectedImage) && 
                _imagePoolVM.SelectedImage != null)
            {
                foreach (var img in _pointCloudPoolVM.Images)
                    img.IsSelected = false;
            }
        }
    }
}
