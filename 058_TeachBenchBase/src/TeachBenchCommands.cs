using System.Windows.Input;

namespace TeachBench.Base {
	/// <summary>
	/// Provides the commands that are implemented by TeachBench.
	/// </summary>
	public static class TeachBenchCommands {
		/// <summary>
		/// Closes the active project.
		/// </summary>
		public static RoutedCommand CloseProject { get; private set; } = new RoutedCommand( "TeachBench.CloseProject", typeof( TeachBenchCommands ) );

		/// <summary>
		/// Opens a project.
		/// </summary>
		public static RoutedCommand OpenProject { get; private set; } = new RoutedCommand( "TeachBench.OpenProject", typeof( TeachBenchCommands ) );

		/// <summary>
		/// Opens an image using the <see cref="IImagePoolService.ShowOpenFileDialog"/> method.
		/// </summary>
		public static RoutedCommand OpenImage { get; private set; } = new RoutedCommand( "TeachBench.OpenImage", typeof( TeachBenchCommands ) );

		/// <summary>
		/// Shows the settings of TeachBench.
		/// </summary>
		public static RoutedCommand ShowSettings { get; private set; } = new RoutedCommand( "TeachBench.ShowSettings", typeof( TeachBenchCommands ) );

		/// <summary>
		/// Exports the active project to XML.
		/// </summary>
		public static RoutedCommand ExportProject { get; private set; } = new RoutedCommand( "TeachBench.ExportProject", typeof( TeachBenchCommands ) );
		
		/// <summary>
		/// Imports a project from XML.
		/// </summary>
		public static RoutedCommand ImportProject { get; private set; } = new RoutedCommand( "TeachBench.ImportProject", typeof( TeachBenchCommands ) );
	}
}
