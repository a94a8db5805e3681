using System;



namespace TeachBench.Base
{
  /// <summary>
  /// Provides a specialized event argument object that can be used as parameter for
  /// project change events</summary>
  public class ProjectChangeEventArgs : EventArgs
  {
    #region Construction
    /// <summary>
    /// Initializes <see cref="ProjectChangeEventArgs"/> instance</summary>
    /// <param name="oldProject">
    /// The old project object</param>
    /// <param name="newProject">
    /// The new project object</param>
    public ProjectChangeEventArgs(IProject oldProject, IProject newProject)
    {
      // Cancel starts as false; a handler can set it to stop the project change.
      OldProject = oldProject;
      NewProject = newProject;
      Cancel = false;
    }

    /// <summary>
    /// Retrieves the old project object</summary>
    /// <seealso cref="NewProject"/>
    public IProject OldProject { get; private set; }

    /// <summary>
    /// Retrieves the new project object</summary>
    /// <seealso cref="OldProject"/>
    public IProject NewProject { get; private set; }

    /// <summary>
    /// Sets or retrieves whether to cancel the operation or not</summary>
    public bool Cancel { get; set; }
    #endregion
  } // class ProjectChangeEventArgs
} // namespace TeachBench.Base
