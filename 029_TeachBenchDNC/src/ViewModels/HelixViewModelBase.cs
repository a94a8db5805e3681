/*
 * Base for Helix 3D view models. It supplies the default effects manager and a perspective camera
 * whose far plane is set to 10000, so distant geometry stays in view.
 */
using HelixToolkit.Wpf.SharpDX;
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;

namespace TeachBench.DNC.ViewModels {
  public abstract class HelixViewModelBase : BindableBase {
    public EffectsManager EffectsManager { get; }

    public Camera Camera { get; }

    protected HelixViewModelBase() {
      EffectsManager = new DefaultEffectsManager();
      Camera = new PerspectiveCamera();
      (Camera as PerspectiveCamera).FarPlaneDistance = 10000;
    }
  }
}
