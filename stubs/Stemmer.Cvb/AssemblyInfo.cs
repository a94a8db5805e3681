// Stand-in for the imaging SDK's object API: the display stand-ins read the pixel buffers directly.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Stemmer.Cvb.Forms")]
[assembly: InternalsVisibleTo("Stemmer.Cvb.Wpf")]
