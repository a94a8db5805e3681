// Stand-in for Prism's region view registry, which the project modules import from the shell's
// container; none of them registers a view through it.
using System.ComponentModel.Composition;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionViewRegistry
    {
    }

    [Export(typeof(IRegionViewRegistry))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegionViewRegistry : IRegionViewRegistry
    {
    }
}
