using System.Windows.Controls;

namespace eTraining.Views.ZamView
{
    /// <summary>
    /// Interaction logic for KartaZamView.xaml
    /// </summary>
    public partial class KartaZamView : UserControl
    {
        public KartaZamView()
        {
            InitializeComponent();
        }
    }
}
