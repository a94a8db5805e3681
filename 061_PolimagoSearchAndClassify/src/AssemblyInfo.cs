using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

[assembly: AssemblyTitle("PolimagoSearchAndClassify")]
[assembly: AssemblyConfiguration("")]

[assembly: ComVisible(false)]

[assembly: AssemblyVersion("1.142.0.0")]
