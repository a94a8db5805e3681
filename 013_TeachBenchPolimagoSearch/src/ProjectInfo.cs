/*
 * Publishes the Polimago search project's descriptor through MEF, passing a Strings instance,
 * string keys for name, description, category and the pts extension, and an icon to
 * ProjectInfoBase.
 */
namespace TeachBench.PolimagoSearch
{
    using Base;
    using Stemmer.Cvb;
    using Stemmer.Cvb.Polimago;
    using System.ComponentModel.Composition;
    using System.Windows;
    using Themes;
    using Properties;

    /// <summary>
    /// The contract name plus NonShared policy makes MEF create a fresh ProjectInfo for each import
    /// of this export.
    /// </summary>
    [Export("Teach.PolimagoSearch", typeof(IProjectInfo))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProjectInfo : ProjectInfoBase
    {
        public ProjectInfo()
            : base(
            new Strings(),
            "PolimagoSearch_Project_Name",
            "PolimagoSearch_Project_Description",
            "PolimagoSearch_Project_Category",
            new [] { "PolimagoSearch_Project_Extension_pts" },
            new [] { "PolimagoSearch_Project_ExtensionDescription_pts" },
            Resources.PolimagoSearch_32x32)
        {
            FallbackHelpKeyword = "Polimago Search Project";
        }
    }
}
