// Stand-in for the imaging SDK: the stand-in controls share its object store.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ActiveX")]
