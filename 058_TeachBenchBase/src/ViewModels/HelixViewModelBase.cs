/*
 * Base view model for a HelixToolkit SharpDX 3D viewport: it owns the effects manager, a
 * perspective camera and the collection of scene elements. The constructor seeds that collection
 * with a white directional light whose direction is bound to the camera's look direction, so the
 * light follows the view. Dispose releases the effects manager and each element in Items and then
 * empties the collection, while the finalizer path skips that work.
 */
using HelixToolkit.Wpf.SharpDX;
using Microsoft.Practices.Prism.Mvvm;
using SharpDX;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Color = System.Windows.Media.Color;
using Media3D = System.Windows.Media.Media3D;

namespace TeachBench.Base.ViewModels
{
    public abstract class HelixViewModelBase : BindableBase, IDisposable
    {
        public EffectsManager EffectsManager { get; }
        public Camera Camera { get; }
        public ObservableCollection<Element3D> Items { get; private set; }

        #region Constructors

        protected HelixViewModelBase()
        {
            #region Evaluate
            EffectsManager = new DefaultEffectsManager();
            // The far plane is set to 10000 on the next line, so geometry up to that distance from
            // the camera is not clipped.
            Camera = new PerspectiveCamera();
            (Camera as HelixToolkit.Wpf.SharpDX.ProjectionCamera).FarPlaneDistance = 10000;

            Items = new ObservableCollection<Element3D>();

            //Default Items
            DirectionalLight3D direcLight1 = new DirectionalLight3D
            {
                Color = Color.FromRgb(255, 255, 255),
            };

            // The source is this view model and the path starts at Camera, so the light tracks the
            // camera's look direction; TwoWay also writes any change to the light's Direction back
            // to the camera.
            Binding binding1 = new Binding
            {
                Source = this,
                Path = new System.Windows.PropertyPath("Camera.LookDirection"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(direcLight1, DirectionalLight3D.DirectionProperty, binding1);

            Items.Add(direcLight1);
            #endregion Evaluate
        }
        #endregion Constructors

        #region DISPOSE
        private bool _disposedValue;
        /// <summary>
        /// Only the managed path (disposing true) touches EffectsManager and Items, because the
        /// finalizer passes false and those objects may already be finalized then. _disposedValue
        /// turns every later call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    EffectsManager.Dispose();
                    foreach (Element3D e in Items)
                    {
                        e.Dispose();
                    }
                    Items.Clear();
                }

                this._disposedValue = true;
            }
        }

        ~HelixViewModelBase()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose(bool disposing)" weiter oben ein.
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used.
        /// </summary>
        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose(bool disposing)" weiter oben ein.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion DISPOSE
    }
}
