using System.Windows.Controls;

namespace eTraining.Views.ZamView
{
    /// <summary>
    /// Interaction logic for ManazerZamView.xaml
    /// </summary>
    public partial class ManazerZamView : UserControl
    {
        public ManazerZamView()
        {
            InitializeComponent();
        }
    }
}
