using System.Windows.Controls;

namespace KompetencniMatice.Views.ZamView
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
