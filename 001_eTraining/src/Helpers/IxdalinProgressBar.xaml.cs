namespace eTraining.Helpers
{
    /// <summary>
    /// Interaction logic for IxdalinProgressBar.xaml
    /// </summary>
    public partial class IxdalinProgressBar
    {
        /// <summary>
        /// A 50-wide bar sits on a 200-wide track in a clipped canvas.
        /// </summary>
        public IxdalinProgressBar()
        {
            InitializeComponent();
        }
    }
}
