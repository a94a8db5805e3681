/*
 * Describes the DNC project type to the host through ProjectInfoBase, using resource keys for the
 * name, description, category, one file extension and its description, plus a 32x32 icon. It is
 * exported non-shared under the module name, which Project imports as Info.
 */
using System.ComponentModel.Composition;
using TeachBench.Base;
using TeachBench.DNC.Properties;
using TeachBench.DNC.Themes;

namespace TeachBench.DNC
{
    [Export( DNCModule.Name, typeof( IProjectInfo ) )]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    public class ProjectInfo : ProjectInfoBase
    {
        public ProjectInfo()
            : base( new Strings(), 
                    "DNC_Project_Name", "DNC_Project_Description", "DNC_Project_Category",
                    new[] { "DNC_Project_Extension_dnc" },
                    new[] { "DNC_Project_ExtensionDescription_dnc" },
                    Resources.DNC_32x32 )
        {
            FallbackHelpKeyword = "DNC Teach Project";
        }
    }
}
