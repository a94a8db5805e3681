namespace TeachBench.PolimagoCR.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using TeachBench.Base;

    /// <summary>
    /// The leave-out test settings view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LeaveOutTestSettingsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LeaveOutTestSettingsView"/> class.
        /// </summary>
        public LeaveOutTestSettingsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the settings which will be displayed here.
        /// </summary>
        [Import("Teach.PolimagoCR", typeof(ISettingsContainer))]
        public SettingsContainer Settings
        {
            // This view shares the same imported "Teach.PolimagoCR" settings container as the
            // learn settings view, so edits appear in both.
            get { return this.DataContext as SettingsContainer; }
            set { this.DataContext = value; }
        }
    }
}
