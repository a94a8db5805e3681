[assembly: System.Reflection.AssemblyTitle("TeachBench.Minos")]
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]
