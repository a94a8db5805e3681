using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;

namespace TeachBench.ViewModels
{
}
