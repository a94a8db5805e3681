/*
 * Collects the inputs for a new DNC project: a CAD model chosen through a file dialog, plus
 * resolution and fringe, which both start at 1. Loading a model replaces the previous one,
 * disposes its mesh, and builds a matching Helix view model for preview. Load errors are shown
 * through the imported message presenter rather than propagated.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.DNC.Models;

namespace TeachBench.DNC.ViewModels {
  /// <summary>
  /// NonShared gives each import its own instance, so every new-project dialog starts from fresh
  /// values.
  /// </summary>
  [Export, PartCreationPolicy(CreationPolicy.NonShared)]
  public class NewDNCProjectViewModel : BindableBase {
    private ICADModel _model;
    private HelixCADModelViewModel _modelVM;
    private double _fringe;
    private double _resolution;

    [Import("MainView")]
    public IMessagePresenter MessagePresenter { get; private set; }

    public ICommand LoadModelCommand { get; }

    private void LoadModel() {
      // The dialog's owner is the last window listed other than the main window, or null when only
      // the main window is open.
      var window = Application.Current.Windows.OfType<Window>().Where(win => win != null && win != Application.Current.MainWindow).LastOrDefault();
      try {
        var model = FileDialogs.LoadByDialog(new LoadConstructor<ICADModel>(fileName => HelixCADModel.FromFile(fileName)),
                                                             window,
                                                             Localization.GetString("DNC_LoadModel_Title"),
                                                             "Wavefront Object|*.obj|Polygon File Format|*.ply|Stereo Lithography File Format|*.stl|All Files|*.*");
        // A null result leaves the current model and its preview untouched.
        if (model != null) {
          Model = model;
        }
      } catch (Exception ex) {
        MessagePresenter.ShowMessage(NotificationIcon.Error, Localization.GetString("DNC_LoadModel_Error"), ex.Message);
      }
    }

    public ICADModel Model {
      get {
        return _model;
      }
      private set {
        // The outgoing model's native mesh is disposed before the new model is stored.
        if (Model != null) {
          Model.CvbMesh.Dispose();
        }
        if (value != null) {
          ModelVM = new HelixCADModelViewModel(value as HelixCADModel);
        } else {
          ModelVM.Dispose();
          ModelVM = null;
        }
        // Runs last, so ModelVM already matches the new model when the Model change is notified.
        SetProperty(ref _model, value);
      }
    }

    public HelixCADModelViewModel ModelVM {
      get {
        return _modelVM;
      }
      private set {
        SetProperty(ref _modelVM, value);
      }
    }

    public double Fringe {
      get {
        return _fringe;
      }
      set {
        SetProperty(ref _fringe, value);
      }
    }

    public double Resolution {
      get {
        return _resolution;
      }
      set {
        SetProperty(ref _resolution, value);
      }
    }

    public NewDNCProjectViewModel() {
      LoadModelCommand = new DelegateCommand(LoadModel);
      Resolution = 1;
      Fringe = 1;
    }
  }
}
