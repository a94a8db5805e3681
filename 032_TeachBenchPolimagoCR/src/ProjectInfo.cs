/*
 * Registers this project type with the host through a MEF export, giving each import its own
 * instance. It passes the base class localized resource keys for the name, description, category
 * and two file extensions with their descriptions, plus the icon and a fallback help keyword.
 * Extensions, descriptions and usages pair up by position, so the first extension is opened and
 * saved and the second is only opened.
 */
using System.ComponentModel.Composition;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.PolimagoCR.Controls;
using TeachBench.PolimagoCR.Properties;
using TeachBench.PolimagoCR.Themes;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Stemmer.Cvb.Polimago.Training;

namespace TeachBench.PolimagoCR
{
    [Export("Teach.PolimagoCR", typeof (IProjectInfo)),
     PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProjectInfo : ProjectInfoBase
    {
        public ProjectInfo()
            : base (new Strings(), 
                    "PolimagoCR_Project_Name", 
                    "PolimagoCR_Project_Description", 
                    "PolimagoCR_Project_Category", 
                    new[] 
                    { 
                        "PolimagoCR_Project_Extension_xsil",
                        "PolimagoCR_Project_Extension_sil"
                    }, 
                    new[] 
                    { 
                        "PolimagoCR_Project_ExtensionDescription_xsil",
                        "PolimagoCR_Project_ExtensionDescription_sil"
                    }, 
                    new[]
                    {
                        FileNameExtensionUsage.OpenAndSave,
                        FileNameExtensionUsage.OpenOnly
                    },
                    Properties.Resources.PolimagoCR_32x32)
        {
            FallbackHelpKeyword = "Polimago CR Project";
        }
    }
}
