using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace TeachBench.Base {
	/// <summary>
	/// Provides auxiliary methods and properties for the end-user projects.
	/// </summary>
	public static class ProjectUtilities {
		/// <summary>
		/// Composes an instance of <typeparamref name="TView"/> using MEF and adds it to a specified <see cref="IRegion"/>.
		/// </summary>
		/// <typeparam name="TView">Type of the view to compose and add.</typeparam>
		/// <param name="container">Container which is used to compose the view.</param>
		/// <param name="region">Region to which the instance of <typeparamref name="TView"/> is added to.</param>
		public static TView ComposeAndAdd<TView>( this CompositionContainer container, IRegion region ) where TView : new() {
			// TView needs a public parameterless constructor; MEF fills its imports before the
			// view enters the region.
			TView view = new TView();
			// Composition throws if an import cannot be satisfied, and in that case the view is
			// never added.
			AttributedModelServices.ComposeParts( container, view );
			region.Add( view );
			return view;
		}
	}
}
