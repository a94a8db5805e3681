// Stand-in for Prism's region view registry: the shared part project modules import beside the region
// manager. The modules of this tree add their views to the regions themselves and register none here.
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
