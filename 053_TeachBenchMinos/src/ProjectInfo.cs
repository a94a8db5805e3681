/*
 * Exports a new project descriptor for each "Teach.Minos" import: the base receives a
 * Themes.Strings instance, string keys, one extension with its description key and a 32x32 icon,
 * and a fallback help keyword is then set.
 */
using System.ComponentModel.Composition;
using TeachBench.Base;

namespace TeachBench.Minos
{
  [Export("Teach.Minos", typeof(IProjectInfo))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class ProjectInfo : ProjectInfoBase
  {
    public ProjectInfo()
      : base(new Themes.Strings(), "Minos_Project_Name", "Minos_Project_Description", "Minos_Project_Category",
      new[]
      {
        "Minos_Project_Extension_mts"
      }, new[]
      {
        "Minos_Project_ExtensionDescription_mts"
      }, Properties.Resources.Minos_32x32)
    {
      FallbackHelpKeyword = "Minos Teach Project";
    }
  }
}
